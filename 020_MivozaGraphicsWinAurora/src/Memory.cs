/*
 * Wraps a ViewInfo handle created from a single color, released once through ViewInfo.ClearImage
 * by Dispose or the finalizer. Its two operations forward either four doubles or a
 * ConfigAttribute's handle together with its own, and ReferenceInfo.EnableAspect reads the handle
 * to draw with this object.
 */
using System;
using System.Security;
namespace Mivoza.Graphics.Win.Aurora {
    [SuppressUnmanagedCodeSecurity]
    internal class Memory : IDisposable{
   internal IntPtr userDataCount;
   private Boolean disposed;
   internal  Memory(AssistantSite color){
      this.userDataCount = ViewInfo.ReplacePath(color.userDataCount);
      // Creation failure shows up as a zero handle and is turned into an OutOfMemoryException.
      if (this.userDataCount == IntPtr.Zero) {
         throw new OutOfMemoryException(BookmarkStack.ConnectConfig(1));
      }
   }
   protected virtual void InsertToolbox(Boolean disposing){
      if (!this.disposed) {
         if (this.userDataCount != IntPtr.Zero) {
            ViewInfo.ClearImage(this.userDataCount);
         }
         this.disposed = true;
      }
   }
   ~Memory(){
      this.InsertToolbox(false);
   }
   public void Dispose(){
      this.InsertToolbox(true);
      GC.SuppressFinalize(this);
   }
   internal void FindDomain(Double value1, Double value2, Double value3, Double value4){
      ViewInfo.CopyMethod(this.userDataCount, value1, value2, value3, value4);
   }
   internal void GenerateAssistant(ConfigAttribute config){
      ViewInfo.NavigateProcess(this.userDataCount, config.userDataCount);
   }
}
}
