/*
 * Implements every AspectHelper operation against one ViewInfo handle created from a PathList's
 * handle. Each override forwards its arguments, plus the handles of any LineOptions, Memory,
 * ConfigAttribute, GroupHelper or PathList it receives, to a matching ViewInfo call. Where the
 * shapes differ, it converts between width/height and right/bottom edges, packs colors into 32-bit
 * values, or turns ref outputs into PdfMatrix objects. The handle is released once through
 * ViewInfo.ExtractClient by Dispose or the finalizer, and no other member should be called after
 * that.
 */
using MivaFen.Graphics;
using System;
using System.Security;
namespace Mivoza.Graphics.Win.Aurora {
    [SuppressUnmanagedCodeSecurity]
    internal class ReferenceInfo : AspectHelper, IDisposable{
   internal IntPtr previousUserData;
   private Boolean disposed;
   /// <summary>
   /// pathList must be non-null; only its handle is read, and the PathList itself is not kept by
   /// this object.
   /// </summary>
   internal  ReferenceInfo(PathList pathList){
      this.previousUserData = ViewInfo.RegisterProject(pathList.previousUserData);
      if (this.previousUserData == IntPtr.Zero) {
         throw new OutOfMemoryException(BookmarkStack.ConnectConfig(125));
      }
   }
   protected virtual void DeployEditor(Boolean disposing){
      if (!this.disposed) {
         if (this.previousUserData != IntPtr.Zero) {
            ViewInfo.ExtractClient(this.previousUserData);
         }
         this.disposed = true;
      }
   }
   ~ReferenceInfo(){
      this.DeployEditor(false);
   }
   /// <summary>
   /// Overrides the base Dispose so code holding an AspectHelper reference also releases this
   /// handle; SuppressFinalize stops the finalizer from repeating the release.
   /// </summary>
   public override void Dispose(){
      this.DeployEditor(true);
      GC.SuppressFinalize(this);
   }
   internal override void FindDomain(Double value1, Double value2, Double value3, Double value4, Double value5, Double value6){
      ViewInfo.DeployDeployment(this.previousUserData, value1, value2, value3, value4, value5, value6);
   }
   internal override void GenerateAssistant(Double value1, Double value2, Double value3, Double value4, Double value5, Double value6){
      ViewInfo.JoinStub(this.previousUserData, value1, value2, value3, value4, value5, value6);
   }
   internal override void EditActivity(Double value1, Double value2, Double value3, Double value4){
      ViewInfo.CopyDisk(this.previousUserData, value1, value2, value3, value4);
   }
   internal override void GeneratePackage(Int32 value){
      // A nonzero result from ViewInfo is treated as failure and raised as
      // InvalidOperationException, while zero means success.
      if (ViewInfo.InsertEmulator(this.previousUserData, value) != 0) {
         throw new InvalidOperationException(BookmarkStack.ConnectConfig(64));
      }
   }
   internal override void BuildDialog(Int32 value){
      ViewInfo.ReplaceStream(this.previousUserData, value);
   }
   internal override void HideEmulator(Int32 value){
      ViewInfo.EditNode(this.previousUserData, value);
   }
   internal override void FormatPath(Double value1, Double value2, Double value3, Double value4, Double value5, Double value6){
      ViewInfo.ReduceEditor(this.previousUserData, value1, value2, value3, value4, value5, value6);
   }
   internal override PdfMatrix QuoteFunction(){
      // The six values start as the identity matrix and are filled by ViewInfo through ref, so the
      // identity comes back whenever the call leaves them untouched.
      Double m11 = 1.0;
      Double m12 = 0.0;
      Double m21 = 0.0;
      Double m22 = 1.0;
      Double offsetX = 0.0;
      Double offsetY = 0.0;
      ViewInfo.BuildDockingPane(this.previousUserData, ref m11, ref m12, ref m21, ref m22, ref offsetX, ref offsetY);
      return new PdfMatrix(m11, m12, m21, m22, offsetX, offsetY);
   }
   internal override PdfMatrix SortPath(){
      // Same pattern as QuoteFunction, but the values are read through ViewInfo.CloneActivator.
      Double m11 = 1.0;
      Double m12 = 0.0;
      Double m21 = 0.0;
      Double m22 = 1.0;
      Double offsetX = 0.0;
      Double offsetY = 0.0;
      ViewInfo.CloneActivator(this.previousUserData, ref m11, ref m12, ref m21, ref m22, ref offsetX, ref offsetY);
      return new PdfMatrix(m11, m12, m21, m22, offsetX, offsetY);
   }
   internal override void JoinPath(LineOptions lineOptions, GroupHelper group){
      // Both arguments must be non-null, because their handles are read without a check.
      ViewInfo.OpenEmulator(this.previousUserData, lineOptions.userDataCount, group.userDataCount);
   }
   internal override void EnableAspect(Memory memory, GroupHelper group, Int32 x, Int32 y){
      ViewInfo.CloseLine(this.previousUserData, memory.userDataCount, group.userDataCount, x, y);
   }
   internal override void DisableDialog(ConfigAttribute config, Double value){
      ViewInfo.FindPath(this.previousUserData, config.userDataCount, value);
   }
   internal override void DeleteSolution(GroupHelper group, LineOptions lineOptions, Byte value1, Byte value2){
      // lineOptions may be null, in which case IntPtr.Zero is passed; group must not be null.
      IntPtr lineHandle = lineOptions != null ? lineOptions.userDataCount : IntPtr.Zero;
      ViewInfo.BatchBuildTextFile(this.previousUserData, group.userDataCount, lineHandle, value1, value2);
   }
   internal override void DisableIcon(Int32 x, Int32 y, Int32 width, Int32 height){
      // ViewInfo takes edges rather than a size, so x 10, y 20, width 30 and height 40 are sent as
      // 10, 20, 40, 60.
      ViewInfo.ResolveSelection(this.previousUserData, x, y, x + width, y + height);
   }
   internal override void DeployClient(PathList pathList){
      // A null pathList is sent as IntPtr.Zero rather than rejected.
      if (pathList != null) {
         ViewInfo.ChangeDomain(this.previousUserData, pathList.previousUserData);
      }else {
         ViewInfo.ChangeDomain(this.previousUserData, IntPtr.Zero);
      }
   }
   internal override void JoinAspect(ref Int32 x, ref Int32 y, ref Int32 width, ref Int32 height){
      Int32 right = 0;
      Int32 bottom = 0;
      // x and y go in with the caller's values and come back as set by ViewInfo, which also
      // reports the right and bottom edges.
      ViewInfo.CloseWindow(this.previousUserData, ref x, ref y, ref right, ref bottom);
      // Edges are turned back into a size, so x 10 and right 110 give width 100.
      width = right - x;
      height = bottom - y;
   }
   internal override void EnableLine(PathList pathList, Int32 x, Int32 y){
      ViewInfo.UncheckAspect(this.previousUserData, pathList.previousUserData, x, y);
   }
   /// <summary>
   /// Each byte-array and pointer pair of overloads reaches a different ViewInfo entry point with
   /// the same remaining arguments.
   /// </summary>
   internal override void CheckBookmark(Byte[] data, UInt32 width, UInt32 height, Int32 stride, Double value){
      ViewInfo.CloseToolbar(this.previousUserData, data, width, height, stride, value);
   }
   internal override void CheckBookmark(IntPtr data, UInt32 width, UInt32 height, Int32 stride, Double value){
      ViewInfo.UncheckToolbox(this.previousUserData, data, width, height, stride, value);
   }
   internal override void RemoveDeployment(Byte[] data, UInt32 width, UInt32 height, Int32 stride, Double value){
      ViewInfo.DeleteTeltanex(this.previousUserData, data, width, height, stride, value);
   }
   internal override void RemoveDeployment(IntPtr data, UInt32 width, UInt32 height, Int32 stride, Double value){
      ViewInfo.ConnectSolution(this.previousUserData, data, width, height, stride, value);
   }
   internal override void LoadComponent(IntPtr data, UInt32 width, UInt32 height, Int32 stride, Double value){
      ViewInfo.FreeQueue(this.previousUserData, data, width, height, stride, value);
   }
   internal override void LoadAssembly(Byte[] data, UInt32 width, UInt32 height, Int32 stride, Double value){
      ViewInfo.QuoteGroup(this.previousUserData, data, width, height, stride, value);
   }
   internal override void LoadAssembly(IntPtr data, UInt32 width, UInt32 height, Int32 stride, Double value){
      ViewInfo.RemovePackage(this.previousUserData, data, width, height, stride, value);
   }
   internal override void JoinDevice(Byte[] data, UInt32 width, UInt32 height, Int32 stride, Byte[] secondData, UInt32 secondValue, Double value){
      ViewInfo.DisconnectToolbox(this.previousUserData, data, width, height, stride, secondData, secondValue, value);
   }
   internal override void JoinDevice(IntPtr data, UInt32 width, UInt32 height, Int32 stride, Byte[] secondData, UInt32 secondValue, Double value){
      ViewInfo.RemoveTeltanex(this.previousUserData, data, width, height, stride, secondData, secondValue, value);
   }
   internal override void BatchBuildForm(Byte[] data, UInt32 width, UInt32 height, Int32 stride, Byte[] secondData, Double value){
      ViewInfo.ClearTreeNode(this.previousUserData, data, width, height, stride, secondData, value);
   }
   internal override void BatchBuildForm(IntPtr data, UInt32 width, UInt32 height, Int32 stride, Byte[] secondData, Double value){
      ViewInfo.AttachDirectory(this.previousUserData, data, width, height, stride, secondData, value);
   }
   internal override void ExitDirectory(Double value1, Double value2, Double value3, Double value4, AssistantSite firstColor, AssistantSite secondColor, Boolean flag){
      // Both colors are packed with AssistantSite.ConnectConfig, so opaque red becomes 0xFF0000FF,
      // and the flag is sent as 1 or 0; neither color may be null.
      ViewInfo.AddImage(this.previousUserData, value1, value2, value3, value4, firstColor.ConnectConfig(), secondColor.ConnectConfig(), flag ? 1 : 0);
   }
   internal override void ConnectCondition(PathList pathList, Double value){
      // pathList must not be null here, unlike in DeployClient.
      ViewInfo.ReplaceView(this.previousUserData, pathList.previousUserData, value);
   }
}
}
