/*
 * Creates and owns one native handle built from integer arguments, and keeps two differences of
 * those arguments beside it. A flag picks one of two native creation calls, and a zero handle is
 * reported as an OutOfMemoryException. Other methods pass the handle to native calls, and other
 * wrappers such as OptionsList and DirectoryTable read the caption field to build their own
 * handles from it. The handle is released at most once, by Dispose or by the finalizer.
 */
using System;

namespace Mivoza.Graphics.Win.Aurora
{
 [System.Security.SuppressUnmanagedCodeSecurity]
 internal class ActivityOptions:IDisposable
 {

  /// <summary>
  /// Set to 4 or 1 depending on which native creation call was used; the copying constructor takes
  /// it unchanged from its source.
  /// </summary>
  private int windowInstance;
  internal IntPtr caption;

  internal int previousKeywords;
  internal int sessionInstance;

  /// <summary>
  /// Release guard that starts false and becomes true once the handle is freed. The constructor
  /// parameter with the same name hides this field and does not set it.
  /// </summary>
  private Boolean captionCollection;

  internal ActivityOptions(Int32 windowInstance,Int32 caption,Int32 previousKeywords,Int32 sessionInstance):this(windowInstance,caption,previousKeywords, sessionInstance,true)
  {
  }

  internal ActivityOptions(Int32 windowInstance,Int32 caption,Int32 previousKeywords,Int32 sessionInstance,Boolean captionCollection)
  {
   // Stores differences, not end values: arguments (10, 20, 110, 70) store 100 and 50 here, while
   // the native call still receives all four originals.
   this.previousKeywords=previousKeywords-windowInstance;
   this.sessionInstance=sessionInstance-caption;

   if(captionCollection)
   {
    this.windowInstance=4;
    this.caption=StubAttribute.SaveReference(windowInstance,caption,previousKeywords,sessionInstance);
   }
   else
   {
    this.windowInstance=1;
    this.caption=StubAttribute.SearchFunction(windowInstance,caption,previousKeywords,sessionInstance);
   }

   if(this.caption==IntPtr.Zero)
   {
    throw new OutOfMemoryException(ClientEventArgs.EnableEmulator(0x17D));
   }
  }

  internal ActivityOptions(IntPtr windowInstance,Int32 caption,Int32 previousKeywords,Int32 sessionInstance,Int32 captionCollection,Boolean childName)
  {
   // Here the differences come from the second to fifth arguments: (p, 10, 20, 110, 70) store 100
   // and 50.
   this.previousKeywords=sessionInstance-caption;
   this.sessionInstance=captionCollection-previousKeywords;

   if(childName)
   {
    this.windowInstance=4;
    this.caption=StubAttribute.EditDevice(windowInstance,caption,previousKeywords,sessionInstance,captionCollection);
   }
   else
   {
    this.windowInstance=1;
    this.caption=StubAttribute.SearchFunction(caption,previousKeywords,sessionInstance,captionCollection);
   }

   if(this.caption==IntPtr.Zero)
   {
    throw new OutOfMemoryException(ClientEventArgs.EnableEmulator(0x17D));
   }
  }

  internal ActivityOptions(ActivityOptions windowInstance,Int32 caption,Int32 previousKeywords,Int32 sessionInstance,Int32 captionCollection)
  {
   this.windowInstance=windowInstance.windowInstance;
   this.previousKeywords=sessionInstance-caption;
   this.sessionInstance=captionCollection-previousKeywords;


   // The new handle is derived from the source's handle, so the source must be non-null and not
   // yet disposed when this runs.
   this.caption=StubAttribute.DeployDeployment(windowInstance.caption,caption,previousKeywords,sessionInstance,captionCollection);

   if(this.caption==IntPtr.Zero)
   {
    throw new OutOfMemoryException(ClientEventArgs.EnableEmulator(0x17D));
   }
  }


  protected virtual void DisposeSelection(Boolean windowInstance)
  {

   // Because of this guard, a second call from Dispose or the finalizer does nothing.
   if(!captionCollection)
   {

    if(caption!=IntPtr.Zero)
    {
     StubAttribute.DeployAssistant(caption);
    }

    captionCollection=true;

   }

  }

  ~ActivityOptions()
  { DisposeSelection(false);
  }

  public void Dispose()
  {
   DisposeSelection(true);
   GC.SuppressFinalize(this);
  }

  internal void SelectComponent(Int32 windowInstance,Int32 caption)
  {

   // The caller supplies only two values; the two differences stored at construction fill the last
   // two arguments.
   StubAttribute.SplitPath(this.caption,windowInstance,caption,previousKeywords,sessionInstance);

  }

  internal void Register(Int32 windowInstance,Int32 caption,Int32 previousKeywords,Int32 sessionInstance)
  {

   // The parameters hide the fields with the same names, so all four values come from the caller
   // and the stored differences are not used.
   StubAttribute.SplitPath(this.caption,windowInstance,caption,previousKeywords,sessionInstance);

  }

  internal void CheckTemplate(Byte[] windowInstance)
  {

   StubAttribute.OrderMenuItem(caption,windowInstance);

  }

  internal void InsertPlugin(Byte[] windowInstance)
  {

   StubAttribute.DeployResource(caption,windowInstance);

  }
 }
}
