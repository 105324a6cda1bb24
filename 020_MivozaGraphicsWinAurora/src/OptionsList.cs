/*
 * Wraps a native handle derived from an ActivityOptions handle and implements the PageSettings
 * operations by forwarding each one to a native entry point, with that handle as the first
 * argument. Wrapper arguments are reduced to their handles, ViewType values are packed into 32-bit
 * integers and a Boolean becomes 1 or 0 before the call. Byte-array and IntPtr overloads of one
 * operation go to different native entry points. The handle is released at most once, through
 * Dispose or the finalizer.
 */
using System;
using MivaFen.Graphics;

namespace Mivoza.Graphics.Win.Aurora
{
 [System.Security.SuppressUnmanagedCodeSecurity]
 internal class OptionsList: PageSettings ,IDisposable
 {

  /// <summary>
  /// Native handle; once construction succeeds it is never zero, because the constructor throws
  /// instead.
  /// </summary>
  internal IntPtr caption;

  /// <summary>
  /// Release guard, set after the handle is freed so that the release call runs only once.
  /// </summary>
  private Boolean previousKeywords;

  internal OptionsList(ActivityOptions windowInstance)
  {

   // The source must be non-null and must still hold its handle; a zero result becomes an
   // OutOfMemoryException.
   caption=StubAttribute.LoadTextFile(windowInstance.caption);

   if(caption==IntPtr.Zero)
   {
    throw new OutOfMemoryException(ClientEventArgs.EnableEmulator(0x7D));
   }

  }

  protected virtual void OrderGroup(Boolean windowInstance)
  {

   if(!previousKeywords)
   {

    if(caption!=IntPtr.Zero)
    {
     StubAttribute.CloneEditor(caption);
    }

    previousKeywords=true;

   }

  }

  ~OptionsList()
  {
   OrderGroup(false);
  }

  /// <summary>
  /// Overrides the base method, which does nothing, so that callers holding only a PageSettings
  /// reference still free the handle.
  /// </summary>
  public override void Dispose()
  {
   OrderGroup(true);
   GC.SuppressFinalize(this);
  }

  internal override void SelectFunction(double windowInstance,double caption,double previousKeywords,double sessionInstance,double captionCollection,double childName)
  {

   StubAttribute.RebuildClient(this.caption,windowInstance,caption,previousKeywords,sessionInstance,captionCollection,childName);

  }
  internal override void DisconnectAspect(double windowInstance,double caption,double previousKeywords,double sessionInstance, double captionCollection, double childName)
  {

   StubAttribute.FindLine(this.caption,windowInstance,caption,previousKeywords,sessionInstance,captionCollection,childName);

  }
  internal override void DisposeSelection(double windowInstance,double caption,double previousKeywords,double sessionInstance)
  {

   StubAttribute.TestActivator(this.caption,windowInstance,caption,previousKeywords,sessionInstance);

  }
  internal override void SelectComponent(Int32 windowInstance)
  {

   // The native call reports failure with a nonzero result, which is raised as an
   // InvalidOperationException; zero means success.
   if(StubAttribute.DisposeMenuItem(caption,windowInstance)!=0)
   {
    throw new InvalidOperationException(ClientEventArgs.EnableEmulator(0x40));
   }

  }
  internal override void Register(Int32 windowInstance)
  {

   StubAttribute.ChangeActivator(caption,windowInstance);

  }
  internal override void CheckTemplate(Int32 windowInstance)
  {

   StubAttribute.SavePackage(caption,windowInstance);

  }
  internal override void InsertPlugin(double windowInstance,double caption,double previousKeywords,double sessionInstance, double captionCollection, double childName)
  {

   StubAttribute.DisposeForm(this.caption,windowInstance,caption,previousKeywords,sessionInstance,captionCollection,childName);

  }
  internal override PdfMatrix PrintLine()
  {

   // The six values start as 1, 0, 0, 1, 0, 0 and are passed by reference for the native call to
   // fill in; any value it leaves untouched keeps that starting value in the returned matrix.
   Double windowInstance=1.0;
   Double caption=0.0;
   Double previousKeywords=0.0;
   Double sessionInstance=1.0;
   Double captionCollection=0.0;
   Double childName=0.0;

   StubAttribute.DisposeOptions(this.caption,ref windowInstance,ref caption,ref previousKeywords,ref sessionInstance,ref captionCollection,ref childName);

   return new PdfMatrix(windowInstance,caption,previousKeywords,sessionInstance,captionCollection,childName);

  }
  internal override PdfMatrix UncheckDirectory()
  {

   // Same starting values and fill-in pattern as PrintLine, read through a different native entry
   // point.
   Double windowInstance=1.0;
   Double caption=0.0;
   Double previousKeywords=0.0;
   Double sessionInstance=1.0;
   Double captionCollection=0.0;
   Double childName=0.0;

   StubAttribute.ChangeCommand(this.caption,ref windowInstance,ref caption,ref previousKeywords,ref sessionInstance,ref captionCollection,ref childName);

   return new PdfMatrix(windowInstance,caption,previousKeywords,sessionInstance,captionCollection,childName);

  }
  internal override void GenerateAction(RegistryInvoker windowInstance,MenuItemManager caption)
  {

   // Both wrappers must be non-null, since only their handles are passed.
   StubAttribute.TestAspect(this.caption,windowInstance.windowInstance,caption.windowInstance);

  }
  internal override void RemoveMethod(StubCollection windowInstance,MenuItemManager caption,Int32 previousKeywords,Int32 sessionInstance)
  {

   StubAttribute.UncheckActivity(this.caption,windowInstance.windowInstance,caption.windowInstance,previousKeywords,sessionInstance);

  }
  internal override void ResolveMenu(DirectoryTable windowInstance,double caption)
  {

   StubAttribute.SaveTemplate(this.caption,windowInstance.windowInstance,caption);

  }
  internal override void ToggleNetwork(MenuItemManager windowInstance,RegistryInvoker caption,Byte previousKeywords,Byte sessionInstance)
  {

   // The RegistryInvoker is optional and is sent as a zero handle when null, while the
   // MenuItemManager must be non-null.
   IntPtr captionC=(caption!=null)?caption.windowInstance:IntPtr.Zero;

   StubAttribute.RebuildImage(this.caption,windowInstance.windowInstance,captionC,previousKeywords,sessionInstance);

  }
  internal override void TestTeltanex(Int32 windowInstance,Int32 caption,Int32 previousKeywords,Int32 sessionInstance)
  {

   // Turns the last two values from extents into end positions: (10, 20, 100, 50) is passed as 10,
   // 20, 110, 70, the reverse of the subtraction in ReduceAssistant and the ActivityOptions
   // constructors.
   StubAttribute.CloneVector(this.caption,windowInstance,caption,windowInstance+previousKeywords,caption+sessionInstance);

  }
  internal override void CopyComponent(ActivityOptions windowInstance)
  {

   // A null ActivityOptions is allowed and is sent as a zero handle.
   if(windowInstance!=null)
   {
    StubAttribute.BuildQueue(caption,windowInstance.caption);
   }
   else
   {
    StubAttribute.BuildQueue(caption,IntPtr.Zero);
   }

  }
  internal override void ReduceAssistant(ref Int32 windowInstance,ref Int32 caption,ref Int32 previousKeywords,ref Int32 sessionInstance)
  {
   // The native call returns two points. The second point becomes offsets from the first, so a
   // result of 10, 20, 110, 70 leaves the ref arguments as 10, 20, 100, 50.
   Int32 captionC=0;
   Int32 sessionInstanceC=0;

   StubAttribute.ConnectCondition(this.caption,ref windowInstance,ref caption,ref captionC,ref sessionInstanceC);
   previousKeywords=captionC-windowInstance;
   sessionInstance=sessionInstanceC-caption;
  }
  internal override void RebuildNetwork(ActivityOptions windowInstance,Int32 caption,Int32 previousKeywords)
  {

   // The ActivityOptions must be non-null; only its handle is passed.
   StubAttribute.FindVector(this.caption,windowInstance.caption,caption,previousKeywords);

  }
  internal override void SearchVector(Byte[] windowInstance,UInt32 caption,UInt32 previousKeywords,Int32 sessionInstance,double captionCollection)
  {

   // The IntPtr overload below takes the same parameters but calls a different native entry point.
   StubAttribute.EditNetwork(this.caption,windowInstance,caption,previousKeywords,sessionInstance,captionCollection);

  }
  internal override void SearchVector(IntPtr windowInstance,UInt32 caption,UInt32 previousKeywords,Int32 sessionInstance,double captionCollection)
  {

   StubAttribute.RemoveReference(this.caption,windowInstance,caption,previousKeywords,sessionInstance,captionCollection);

  }
  internal override void FindRegistry(Byte[] windowInstance,UInt32 caption,UInt32 previousKeywords,Int32 sessionInstance,double captionCollection)
  {

   StubAttribute.SelectPackage(this.caption,windowInstance,caption,previousKeywords,sessionInstance,captionCollection);

  }
  internal override void FindRegistry(IntPtr windowInstance,UInt32 caption,UInt32 previousKeywords,Int32 sessionInstance,double captionCollection)
  {

   StubAttribute.SortDatabase(this.caption,windowInstance,caption,previousKeywords,sessionInstance,captionCollection);

  }
  internal override void ToggleMethod(IntPtr windowInstance,UInt32 caption,UInt32 previousKeywords,Int32 sessionInstance,double captionCollection)
  {

   StubAttribute.ClearOptions(this.caption,windowInstance,caption,previousKeywords,sessionInstance,captionCollection);

  }
  internal override void UnregisterWindow(Byte[] windowInstance,UInt32 caption,UInt32 previousKeywords,Int32 sessionInstance,double captionCollection)
  {

   StubAttribute.JoinBookmark(this.caption,windowInstance,caption,previousKeywords,sessionInstance,captionCollection);

  }
  internal override void UnregisterWindow(IntPtr windowInstance,UInt32 caption,UInt32 previousKeywords,Int32 sessionInstance,double captionCollection)
  {

   StubAttribute.ClearCondition(this.caption,windowInstance,caption,previousKeywords,sessionInstance,captionCollection);

  }
  internal override void UpdateAddin(Byte[] windowInstance,UInt32 caption,UInt32 previousKeywords,Int32 sessionInstance,Byte[] captionCollection,UInt32 childName,double lineInstance)
  {

   StubAttribute.RebuildDirectory(this.caption,windowInstance,caption,previousKeywords,sessionInstance,captionCollection,childName,lineInstance);

  }
  internal override void UpdateAddin(IntPtr windowInstance,UInt32 caption,UInt32 previousKeywords,Int32 sessionInstance,Byte[] captionCollection,UInt32 childName,double lineInstance)
  {

   StubAttribute.QuoteComponent(this.caption,windowInstance,caption,previousKeywords,sessionInstance,captionCollection,childName,lineInstance);

  }
  internal override void FindMenu(Byte[] windowInstance,UInt32 caption,UInt32 previousKeywords,Int32 sessionInstance,Byte[] captionCollection,double childName)
  {

   StubAttribute.UncheckServer(this.caption,windowInstance,caption,previousKeywords,sessionInstance,captionCollection,childName);

  }
  internal override void FindMenu(IntPtr windowInstance,UInt32 caption,UInt32 previousKeywords,Int32 sessionInstance,Byte[] captionCollection,double childName)
  {

   StubAttribute.DisconnectTreeNode(this.caption,windowInstance,caption,previousKeywords,sessionInstance,captionCollection,childName);

  }
  internal override void IncreaseDockingPane(double windowInstance,double caption,double previousKeywords,double sessionInstance,ViewType captionCollection,ViewType childName, Boolean lineInstance)
  {

   // Each ViewType is packed by EnableEmulator and the Boolean becomes 1 or 0, so the native call
   // receives only plain numbers.
   StubAttribute.AddConfig(this.caption,windowInstance,caption,previousKeywords,sessionInstance,captionCollection.EnableEmulator(),childName.EnableEmulator(),(lineInstance==true)?1:0);

  }
  internal override void CloneToolbar(ActivityOptions windowInstance,double caption)
  {

   // The ActivityOptions must be non-null and must still hold its handle.
   StubAttribute.DetachDockingPane(this.caption,windowInstance.caption,caption);

  }
 }
}
