/*
 * Parses header bytes into option objects and builds a BookmarkType holding an array of
 * XmlFileInvoker entries from them. HideConnection reads a 7-byte block into a ClientOptions.
 * GenerateActivity then fills a StoreContext, sends it down one of two paths depending on a flag
 * bit, and hands off to CleanFunction, which allocates and initialises the array kept in the
 * returned BookmarkType. CheckPath reads a longer block, starting at an offset the caller gives,
 * into a ServerToken and a RegistryLayout and passes them to CloseView. Each reader compares
 * nextReason.caption, the available length, before reading and throws OutlineResolver when it is
 * too short.
 */
using System;

namespace MivaFen.Win{
internal class ReferenceFactory   {

  public ReferenceFactory()
   {
  }

  internal static BookmarkType CleanFunction(ToolboxSite activeMessage,
  ClientOptions nextReason,           
  XmlFileInvoker  activeLock)
  {
    // The array length is caption+1, so a caption of 0 still gives one entry.
    uint stream=unchecked((uint) (nextReason.caption+1));
    uint alarm_time=unchecked((uint)nextReason.nextReason);   
    uint region_offset=unchecked((uint)nextReason.activeLock);
    XmlFileInvoker [] nextReason2=null;	
    int progress=0;    
    int mask=0;                   

		BookmarkType   palette=new BookmarkType();

    nextReason2=new XmlFileInvoker[stream] ;
    palette.nextReason=nextReason2;
		// The returned object records the entry count and the two sizing values that every entry
		// was created with.
		palette.activeMessage=unchecked((int) stream);
		palette.activeLock=unchecked((int)alarm_time);
		palette.caption=unchecked((int)region_offset);		

		for(progress=0;progress<stream;progress++)
    {
     // Entry progress is built with the same two sizes and then filled by ExtractOutline at offset
     // -progress*alarm_time; with alarm_time 64, entry 2 gets -128.
     nextReason2[progress]=XmlFileInvoker.GeneratePane(activeMessage,unchecked((int) alarm_time),unchecked((int)region_offset));

  	mask = XmlFileInvoker.
  	ExtractOutline(activeMessage,
    nextReason2[progress],
    activeLock,
    -progress*unchecked((int)alarm_time),
    0,
      SolutionEventArgs.colorAvailable);
    }
  
return palette;    

  }

  internal static BookmarkType 
  GenerateActivity(ToolboxSite activeMessage,
  ComponentContext nextReason,
  ClientOptions activeLock,
  byte [] caption,
  int colorAvailable,
  int  @lock,
  byte [] parentReason)
  {
    StoreContext      currentMessage       =new StoreContext();
    XmlFileInvoker    activeColor     =null;    
    WindowProvider activeFont=null;

    // Sized by nextReason times (caption+1); for example, nextReason 4 and caption 2 give 12. This
    // same object goes to the branch below and then to CleanFunction.
    activeColor=XmlFileInvoker.GeneratePane(activeMessage,
    unchecked((int) activeLock.nextReason)*
    unchecked((int) (activeLock.caption+1)),   
    unchecked((int) activeLock.activeLock));

    currentMessage.activeMessage       =activeLock.activeMessage;
    currentMessage.nextReason  =activeLock.colorAvailable;
    currentMessage.activeLock =false;
    currentMessage.caption    =false;

    // Byte 0 is nextReason negated and truncated to a byte, so nextReason 3 stores 253; the other
    // bytes are fixed.
    currentMessage.colorAvailable[0]        =unchecked((byte)(-(int)activeLock.nextReason));
    currentMessage.colorAvailable[1]        =0;
    currentMessage.colorAvailable[2]        =253; 
    currentMessage.colorAvailable[3]        =255;
    currentMessage.colorAvailable[4]        =2;
    currentMessage.colorAvailable[5]        =254;
    currentMessage.colorAvailable[6]        =254;
    currentMessage.colorAvailable[7]        =254;

    // The bit-0 flag picks the path. When it is set, RegistryLoader.ViewFunction works on the data
    // directly. When it is clear, NodeToken.ProcessTeltanex runs with a WindowProvider built from
    // the same bytes and with the extra buffer.
    if(activeLock.activeMessage)
    { 
      int  nextOffset=RegistryLoader.
      ViewFunction(activeMessage,
      nextReason,              
      currentMessage,
      caption,                
      colorAvailable,         
      @lock,                 
      activeColor);
    }
    else
    {
    activeFont=NodeCollection.CloseView(caption,colorAvailable);

   int  pindx=NodeToken.ProcessTeltanex
   (
      	activeMessage,
        nextReason,
        currentMessage,
        activeFont,
        activeColor,
  		  parentReason);
    }
      
    // The result comes from CleanFunction, built from the same options and activeColor.
    return CleanFunction(activeMessage,activeLock,activeColor );

  }

  internal static int 
HideConnection(ToolboxSite activeMessage,
ComponentContext nextReason,
byte [] activeLock)
  {
    ClientOptions  subframe=new ClientOptions();
    byte [] pictures=null;    	  
    int code=0;                              

    // Needs at least 7 bytes in total, the size of the block read below; otherwise it throws with
    // nextReason.activeMessage in the message.
    if (nextReason.caption  < 7) 
    {
      throw new OutlineResolver(String.Format(ImageEditor.HideConnection(541394),nextReason.activeMessage));
    }

    byte   camera_number = activeLock[0];                      
    // Bit 0 becomes a flag and bits 1-2 become a value from 0 to 3; byte 0x05 gives true and 2.
    subframe.activeMessage    =(camera_number & 1) !=0;
    subframe.colorAvailable   =(camera_number & 6)>>1;
    subframe.nextReason       =activeLock[1];
    subframe.activeLock      =activeLock[2];
    subframe.caption           =unchecked((uint)PluginSite.GenerateActivity(activeLock,3));

    // code now points just past the 7-byte block. It is the offset handed to GenerateActivity,
    // with caption-7 as the remaining length.
    code +=7;

    // An extra buffer, sized by NodeToken.CleanFunction from the 2-bit value, exists only when the
    // flag is clear; otherwise null is passed.
    if (!subframe.activeMessage) pictures = 
    new byte[NodeToken.CleanFunction(subframe.colorAvailable)];
  
    nextReason.parentReason=GenerateActivity(activeMessage, nextReason, subframe,
    activeLock,
    code,
    unchecked((int)nextReason.caption)-code,
     pictures);

    // 1 means no BookmarkType was stored, 0 means one was.
    return (nextReason.parentReason==null)? 1:0;

  }

  internal static int 
CloseView(ToolboxSite activeMessage,
ComponentContext nextReason,
RegistryLayout activeLock,                   
byte [] caption,  
int  colorAvailable,  
int  @lock,            
XmlFileInvoker  parentReason,
byte [] currentMessage)
  {
    // Ignores every argument and always returns 0, so CheckPath returns 0 whenever it does not
    // throw.
    return (0);

  }

  internal static int 
CheckPath(ToolboxSite activeMessage,
ComponentContext nextReason,
byte [] activeLock,
int caption)
  {    
    // code is the running read offset, starting at the caller's position caption.
    int                code            = caption;    
    ServerToken        mark            =new ServerToken();
    RegistryLayout     region_offset   =new RegistryLayout();       
    XmlFileInvoker     parentReason    =null;
    byte []            currentMessage  =null;        

    // These first two checks compare the total length against 17 and 18, not the length left after
    // code.
    if (nextReason.caption < 17) 
    {
      throw new OutlineResolver(String.Format(ImageEditor.HideConnection(541394),nextReason.activeMessage));
    }
    
    // Fills mark from the 17 bytes at caption; its first two fields later size parentReason.
    ComponentContext.DisconnectControl(mark,activeLock,caption);
    code +=17;

    if (nextReason.caption < 18) 
    {
      throw new OutlineResolver(String.Format(ImageEditor.HideConnection(541394),nextReason.activeMessage));
    }

    // One flag byte is split into fields: 0xB5 gives currentMessage true, activeColor 2, childFont
    // false, containerAvailable 3 and nodeDisposed true.
    region_offset.activeMessage          = activeLock[code];
    region_offset.currentMessage         =(region_offset.activeMessage &1)!=0;
    region_offset.activeColor            =(region_offset.activeMessage &6)>>1;    
    region_offset.childFont         =(region_offset.activeMessage &8)>>3 !=0;
    region_offset.containerAvailable=unchecked((SolutionEventArgs)((region_offset.activeMessage &0x70)>>4));
    region_offset.nodeDisposed      =(region_offset.activeMessage &0x80)>>7 !=0;

    code    ++;

    if ((nextReason.caption-code) < 16) 
    {
      throw new OutlineResolver(String.Format(ImageEditor.HideConnection(541394),nextReason.activeMessage));
    }

    // Four values are read at 4-byte steps, covering the 16 bytes just checked.
    region_offset.nextReason  =unchecked((uint)PluginSite.GenerateActivity  (activeLock, code  ));
    region_offset.activeLock = unchecked((uint)PluginSite.GenerateActivity  (activeLock, code+4));
    region_offset.caption   =    PluginSite.GenerateActivity(activeLock, code+8 );                                            
    region_offset.colorAvailable   =    PluginSite.GenerateActivity(activeLock, code+12);

    code+=16;
    if ((nextReason.caption-code) < 4) 
    {
      throw new OutlineResolver(String.Format(ImageEditor.HideConnection(541394),nextReason.activeMessage));
    }

    // Two values are read 2 bytes apart, covering the 4 bytes checked above; in all, 38 bytes past
    // the start are consumed.
    region_offset.@lock =    unchecked((uint)PluginSite.HideConnection(activeLock, code  ));
    region_offset.parentReason  =    unchecked((uint)PluginSite.HideConnection(activeLock, code+2));
    code+=4;

    // As in HideConnection, the buffer exists only when the bit-0 flag is clear.
    if (!region_offset.currentMessage) currentMessage= new byte[NodeToken.CleanFunction(region_offset.activeColor)];
    
    parentReason=XmlFileInvoker.GeneratePane(activeMessage,
    unchecked((int)(mark.activeMessage)),
    unchecked((int)(mark.nextReason)));

    return CloseView(activeMessage,nextReason,region_offset,activeLock,
    code,
    unchecked((int)nextReason.caption - code),  parentReason,currentMessage);

  }
}				
}
