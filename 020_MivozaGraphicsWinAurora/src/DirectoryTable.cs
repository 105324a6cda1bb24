/*
 * Owns a native handle built from an ActivityOptions handle, thirteen doubles and an integer, and
 * turns a zero result into an OutOfMemoryException. OptionsList and RegistryInvoker read the
 * handle field to pass it on to their own native calls. The handle is freed at most once, through
 * Dispose or the finalizer.
 */
using System;
using System.Security.Permissions;

namespace Mivoza.Graphics.Win.Aurora
{
 [System.Security.SuppressUnmanagedCodeSecurity]
 internal class DirectoryTable:IDisposable
 {

  internal IntPtr windowInstance;
  private Boolean caption;

  internal DirectoryTable(ActivityOptions windowInstance,double caption,double previousKeywords,double sessionInstance,double captionCollection,double childName,double lineInstance,double parentMessage,double categoryID,double lastNode,double managerCache,double managerLength,double firstPropStore,Int32 pathList)
  {
   // The ActivityOptions must be non-null and must still hold its handle when this runs.
   this.windowInstance=StubAttribute.JoinAssistant(windowInstance.caption,caption,previousKeywords,sessionInstance,captionCollection,childName,lineInstance,parentMessage,categoryID,lastNode,managerCache,managerLength,firstPropStore,pathList);

   if(this.windowInstance==IntPtr.Zero)
   {
    throw new OutOfMemoryException(ClientEventArgs.EnableEmulator(0xFF));
   }
  }

  protected virtual void ResolveAssembly(Boolean windowInstance)
  {

   if(!caption)
   {

    if(this.windowInstance!=IntPtr.Zero)
    {
     StubAttribute.FormatAssistant(this.windowInstance);
    }

    caption=true;

   }

  }

  ~DirectoryTable()
  {
   ResolveAssembly(false);
  }

  public void Dispose()
  {
   ResolveAssembly(true);
   GC.SuppressFinalize(this);
  }
 }
}
