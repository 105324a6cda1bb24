/*
 * Owns a handle made by ViewInfo from a color struct and a width, and passes that handle along
 * with further arguments to ViewInfo for each operation. Dispose or the finalizer frees the handle
 * once through ViewInfo.AddServer, guarded by the disposed flag. ReferenceInfo reads the handle
 * when drawing.
 */
using System;
using System.Security;
namespace Mivoza.Graphics.Win.Aurora {
    [SuppressUnmanagedCodeSecurity]
    internal class LineOptions : IDisposable{
   internal IntPtr userDataCount;
   private Boolean disposed;
   internal  LineOptions(AssistantSite color, Double width){
      this.userDataCount = ViewInfo.FindDatabase(color.userDataCount, width);
      if (this.userDataCount == IntPtr.Zero) {
         throw new OutOfMemoryException(BookmarkStack.ConnectConfig(322));
      }
   }
   protected virtual void InsertToolbox(Boolean disposing){
      if (!this.disposed) {
         if (this.userDataCount != IntPtr.Zero) {
            ViewInfo.AddServer(this.userDataCount);
         }
         this.disposed = true;
      }
   }
   ~LineOptions(){
      this.InsertToolbox(false);
   }
   public void Dispose(){
      this.InsertToolbox(true);
      GC.SuppressFinalize(this);
   }
   internal void FindDomain(Double value1, Double value2, Double value3, Double value4){
      ViewInfo.FreeTreeNode(this.userDataCount, value1, value2, value3, value4);
   }
   internal void GenerateAssistant(Double value1, Double value2, Double value3, Double value4, Double value5, Double value6, Double[] values, Int32 option1, Int32 option2, Double value7){
      // A null array is allowed and is sent with a count of 0; otherwise the count is the array
      // length, so three values give 3.
      Int32 valueCount = values != null ? values.Length : 0;
      ViewInfo.DeployQueue(this.userDataCount, value1, value2, value3, value4, value5, value6, values, valueCount, option1, option2, value7);
   }
   /// <summary>
   /// config must not be null, because its handle is read directly.
   /// </summary>
   internal void EditActivity(ConfigAttribute config){
      ViewInfo.ChangeDatabase(this.userDataCount, config.userDataCount);
   }
}
}
