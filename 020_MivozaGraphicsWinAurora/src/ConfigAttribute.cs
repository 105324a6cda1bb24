/*
 * Owns one handle that ViewInfo creates from a PathList's handle, twelve doubles and an integer
 * option, and releases it at most once through ViewInfo.BuildComponent, whether by Dispose or by
 * the finalizer. LineOptions, Memory and ReferenceInfo read the handle to attach this object to
 * their own.
 */
using System;
using System.Security;
namespace Mivoza.Graphics.Win.Aurora {
    [SuppressUnmanagedCodeSecurity]
    internal class ConfigAttribute : IDisposable{
   internal IntPtr userDataCount;
   private Boolean disposed;
   internal  ConfigAttribute(PathList pathList, Double value1, Double value2, Double value3, Double value4, Double value5, Double value6, Double value7, Double value8, Double value9, Double value10, Double value11, Double value12, Int32 option){
      this.userDataCount = ViewInfo.SaveActivity(pathList.previousUserData, value1, value2, value3, value4, value5, value6, value7, value8, value9, value10, value11, value12, option);
      // A zero handle means creation failed, so the constructor throws before an unusable object
      // can exist.
      if (this.userDataCount == IntPtr.Zero) {
         throw new OutOfMemoryException(BookmarkStack.ConnectConfig(255));
      }
   }
   protected virtual void InsertToolbox(Boolean disposing){
      // The disposed flag makes repeated calls harmless; the stored handle is not cleared, so it
      // must not be used after release.
      if (!this.disposed) {
         if (this.userDataCount != IntPtr.Zero) {
            ViewInfo.BuildComponent(this.userDataCount);
         }
         this.disposed = true;
      }
   }
   ~ConfigAttribute(){
      this.InsertToolbox(false);
   }
   public void Dispose(){
      this.InsertToolbox(true);
      GC.SuppressFinalize(this);
   }
}
}
