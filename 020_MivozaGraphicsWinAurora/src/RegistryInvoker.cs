/*
 * Owns a native handle created from the four values of a ViewType and one double, and throws
 * OutOfMemoryException when creation returns zero. Its methods forward to native calls with that
 * handle. OptionsList reads the handle field to pass it on. The handle is freed at most once,
 * through Dispose or the finalizer.
 */
using System;
using System.Security.Permissions;

namespace Mivoza.Graphics.Win.Aurora
{
 [System.Security.SuppressUnmanagedCodeSecurity]
 internal class RegistryInvoker: IDisposable
 {

  internal IntPtr windowInstance;

  private Boolean caption;

  internal RegistryInvoker(ViewType windowInstance,double caption)
  {
   // Only the ViewType's struct is passed, by value, so this object keeps no reference to the
   // ViewType.
   this.windowInstance=StubAttribute.RegisterStub(windowInstance.windowInstance,caption);

   if(this.windowInstance==IntPtr.Zero)
   {
    throw new OutOfMemoryException(ClientEventArgs.EnableEmulator(0x142));
   }
  }

  protected virtual void ResolveAssembly(Boolean windowInstance)
  {

   if(!caption)
   {

    if(this.windowInstance!=IntPtr.Zero)
    {
     StubAttribute.AttachTextFile(this.windowInstance);
    }

    caption=true;

   }

  }

  ~RegistryInvoker()
  {
   ResolveAssembly(false);
  }

  public void Dispose()
  {
   ResolveAssembly(true);
   GC.SuppressFinalize(this);
  }

  internal void SelectFunction(double windowInstance,double caption,double previousKeywords,double sessionInstance)
  {

   StubAttribute.ResolveComponent(this.windowInstance,windowInstance,caption,previousKeywords,sessionInstance);

  }

  internal void DisconnectAspect(double windowInstance,double caption,double previousKeywords,double sessionInstance, double captionCollection, double childName, double[] lineInstance,Int32 parentMessage, Int32 categoryID, double lastNode)
  {

   // A null array is allowed and is sent with a count of 0; otherwise the count is always the
   // array's own length.
   Int32 managerCache=(lineInstance!=null)?lineInstance.Length:0;

   StubAttribute.TestLine(this.windowInstance,windowInstance,caption,previousKeywords,sessionInstance,captionCollection,childName,lineInstance,managerCache,parentMessage,categoryID,lastNode);

  }

  internal void DisposeSelection(DirectoryTable windowInstance)
  {

   // The DirectoryTable must be non-null; only its handle is passed.
   StubAttribute.ClearPane(this.windowInstance,windowInstance.windowInstance);

  }
 }
}
