/*
 * Owns a ViewInfo buffer handle for a rectangle given by two corners, recording its width and
 * height and whether the rgba flag chose four bytes per pixel or one. A buffer can be made fresh,
 * made over caller-supplied memory, or taken from another PathList, and ConfigAttribute,
 * ReferenceInfo and others read the handle from previousUserData. The handle is released once
 * through ViewInfo.ClearBuilder.
 */
using System;
using System.Security;
namespace Mivoza.Graphics.Win.Aurora {
    [SuppressUnmanagedCodeSecurity]
    internal class PathList : IDisposable{
   private Int32 bytesPerPixel;
   internal IntPtr previousUserData;
   internal Int32 propStoreID;
   internal Int32 optionsPosition;
   private Boolean disposed;
   internal  PathList(Int32 x1, Int32 y1, Int32 x2, Int32 y2) : this(x1, y1, x2, y2, true) { }
   internal  PathList(Int32 x1, Int32 y1, Int32 x2, Int32 y2, Boolean rgba){
      // Width and height are corner differences, so corners (10,20) and (110,70) give 100 by 50;
      // the second corner is expected to lie right of and below the first so that both stay
      // positive.
      this.propStoreID = x2 - x1;
      this.optionsPosition = y2 - y1;
      if (rgba) {
         this.bytesPerPixel = 4;
         this.previousUserData = ViewInfo.TestActivity(x1, y1, x2, y2);
      }else {
         this.bytesPerPixel = 1;
         this.previousUserData = ViewInfo.ToggleDeployment(x1, y1, x2, y2);
      }
      if (this.previousUserData == IntPtr.Zero) {
         throw new OutOfMemoryException(BookmarkStack.ConnectConfig(381));
      }
   }
   /// <summary>
   /// The data pointer reaches ViewInfo only when rgba is true; with rgba false, a new one-byte
   /// buffer is made exactly as in the constructor above.
   /// </summary>
   internal  PathList(IntPtr data, Int32 x1, Int32 y1, Int32 x2, Int32 y2, Boolean rgba){
      this.propStoreID = x2 - x1;
      this.optionsPosition = y2 - y1;
      if (rgba) {
         this.bytesPerPixel = 4;
         this.previousUserData = ViewInfo.ToggleXmlFile(data, x1, y1, x2, y2);
      }else {
         this.bytesPerPixel = 1;
         this.previousUserData = ViewInfo.ToggleDeployment(x1, y1, x2, y2);
      }
      if (this.previousUserData == IntPtr.Zero) {
         throw new OutOfMemoryException(BookmarkStack.ConnectConfig(381));
      }
   }
   /// <summary>
   /// Builds the new handle from the source's handle and the given corners, and copies the source's
   /// bytes-per-pixel setting.
   /// </summary>
   internal  PathList(PathList source, Int32 x1, Int32 y1, Int32 x2, Int32 y2){
      this.bytesPerPixel = source.bytesPerPixel;
      this.propStoreID = x2 - x1;
      this.optionsPosition = y2 - y1;
      this.previousUserData = ViewInfo.TestBookmark(source.previousUserData, x1, y1, x2, y2);
      if (this.previousUserData == IntPtr.Zero) {
         throw new OutOfMemoryException(BookmarkStack.ConnectConfig(381));
      }
   }
   protected virtual void EditActivity(Boolean disposing){
      if (!this.disposed) {
         if (this.previousUserData != IntPtr.Zero) {
            ViewInfo.ClearBuilder(this.previousUserData);
         }
         this.disposed = true;
      }
   }
   ~PathList(){
      this.EditActivity(false);
   }
   public void Dispose(){
      this.EditActivity(true);
      GC.SuppressFinalize(this);
   }
   /// <summary>
   /// Sends the stored width and height, so the whole extent is used with its origin at x, y;
   /// BuildDialog lets the caller choose the size instead.
   /// </summary>
   internal void GeneratePackage(Int32 x, Int32 y){
      ViewInfo.ViewToolbox(this.previousUserData, x, y, this.propStoreID, this.optionsPosition);
   }
   internal void BuildDialog(Int32 x, Int32 y, Int32 width, Int32 height){
      ViewInfo.ViewToolbox(this.previousUserData, x, y, width, height);
   }
   internal void HideEmulator(Byte[] data){
      ViewInfo.SplitPackage(this.previousUserData, data);
   }
   internal void FormatPath(Byte[] data){
      ViewInfo.DeployDockingPane(this.previousUserData, data);
   }
}
}
