/*
 * Owns a native handle created from two integers and throws OutOfMemoryException if creation
 * returns zero. Each method forwards to a native call with the handle as its first argument.
 * OptionsList reads the handle field when it receives a MenuItemManager argument. The handle is
 * released at most once, through Dispose or the finalizer.
 */
using System;
using System.Security.Permissions;

namespace Mivoza.Graphics.Win.Aurora
{
 [System.Security.SuppressUnmanagedCodeSecurity]
 internal class MenuItemManager:IDisposable
 {

  internal IntPtr windowInstance;

  /// <summary>
  /// Release guard, set after the native release call so that repeated disposal does nothing.
  /// </summary>
  private Boolean caption;

  internal MenuItemManager(Int32 windowInstance,Int32 caption)
  {
   this.windowInstance=StubAttribute.AttachEmulator(windowInstance,caption);

   if(this.windowInstance==IntPtr.Zero)
   {
    throw new OutOfMemoryException(ClientEventArgs.EnableEmulator(0xC2));
   }
  }

  protected virtual void ResolveAssembly(Boolean windowInstance)
  {

   if(!caption)
   {

    if(this.windowInstance!=IntPtr.Zero)
    {
     StubAttribute.ProcessReference(this.windowInstance);
    }

    caption=true;

   }

  }

  ~MenuItemManager()
  {
   ResolveAssembly(false);
  }

  public void Dispose()
  {
   ResolveAssembly(true);
   GC.SuppressFinalize(this);
  }

  internal void SelectFunction(double windowInstance,double caption)
  {

   StubAttribute.TestClient(this.windowInstance,windowInstance,caption);

  }
  internal void DisconnectAspect(double windowInstance,double caption)
  {

   StubAttribute.RemoveXmlFile(this.windowInstance,windowInstance,caption);

  }
  internal void DisposeSelection(double windowInstance,double caption,double previousKeywords,double sessionInstance,double captionCollection,double childName)
  {

   StubAttribute.UnregisterNode(this.windowInstance,windowInstance,caption,previousKeywords,sessionInstance,captionCollection,childName);

  }
  internal void SelectComponent()
  {

   StubAttribute.ChangeToolbox(windowInstance);

  }
  internal void Register(Byte[] windowInstance,Double[] caption)
  {

   // Both arrays must be non-null, because their Length values are read and passed as the counts.
   StubAttribute.RegisterActivity(this.windowInstance,windowInstance,windowInstance.Length,caption,caption.Length);

  }
 }
}
