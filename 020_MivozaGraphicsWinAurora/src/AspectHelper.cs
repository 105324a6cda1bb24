/*
 * Defines a set of overridable drawing operations whose default bodies do nothing, so callers can
 * hold any subclass and invoke these calls without checking what backs them. ReferenceInfo
 * overrides every one of them and forwards each to ViewInfo together with its own handle. The
 * operations take one of three kinds of input: coordinates as doubles or ints; a byte array or raw
 * pointer with width, height and stride; or handle-owning objects such as LineOptions, Memory,
 * ConfigAttribute, GroupHelper and PathList. The defaults hold no state and need no particular
 * call order, and Dispose here releases nothing.
 */
using System;
using MivaFen.Graphics;
namespace Mivoza.Graphics.Win.Aurora {
    internal class AspectHelper{
   internal Object userDataCount;
   internal  AspectHelper(){ }
   public virtual void Dispose(){ }
   internal virtual void FindDomain(Double value1, Double value2, Double value3, Double value4, Double value5, Double value6){ }
   internal virtual void GenerateAssistant(Double value1, Double value2, Double value3, Double value4, Double value5, Double value6){ }
   internal virtual void EditActivity(Double value1, Double value2, Double value3, Double value4){ }
   internal virtual void GeneratePackage(Int32 value){ }
   internal virtual void BuildDialog(Int32 value){ }
   internal virtual void HideEmulator(Int32 value){ }
   internal virtual void FormatPath(Double value1, Double value2, Double value3, Double value4, Double value5, Double value6){ }
   /// <summary>
   /// The default builds a PdfMatrix with its parameterless constructor instead of asking any
   /// backend, and SortPath below does the same.
   /// </summary>
   internal virtual PdfMatrix QuoteFunction(){
      return new PdfMatrix();
   }
   internal virtual PdfMatrix SortPath(){
      return new PdfMatrix();
   }
   internal virtual void JoinPath(LineOptions lineOptions, GroupHelper group){ }
   internal virtual void EnableAspect(Memory memory, GroupHelper group, Int32 x, Int32 y){ }
   internal virtual void DisableDialog(ConfigAttribute config, Double value){ }
   internal virtual void DeleteSolution(GroupHelper group, LineOptions lineOptions, Byte value1, Byte value2){ }
   internal virtual void DisableIcon(Int32 x, Int32 y, Int32 width, Int32 height){ }
   internal virtual void DeployClient(PathList pathList){ }
   /// <summary>
   /// The default reports an empty size: width and height become 0, while x and y keep whatever
   /// values the caller passed in.
   /// </summary>
   internal virtual void JoinAspect(ref Int32 x, ref Int32 y, ref Int32 width, ref Int32 height){
      width = 0;
      height = 0;
   }
   internal virtual void EnableLine(PathList pathList, Int32 x, Int32 y){ }
   /// <summary>
   /// Each pixel operation comes as a managed-array overload and a raw-pointer overload, and the
   /// base versions of both ignore every argument.
   /// </summary>
   internal virtual void CheckBookmark(Byte[] data, UInt32 width, UInt32 height, Int32 stride, Double value){ }
   internal virtual void CheckBookmark(IntPtr data, UInt32 width, UInt32 height, Int32 stride, Double value){ }
   internal virtual void RemoveDeployment(Byte[] data, UInt32 width, UInt32 height, Int32 stride, Double value){ }
   internal virtual void RemoveDeployment(IntPtr data, UInt32 width, UInt32 height, Int32 stride, Double value){ }
   internal virtual void LoadComponent(IntPtr data, UInt32 width, UInt32 height, Int32 stride, Double value){ }
   internal virtual void LoadAssembly(Byte[] data, UInt32 width, UInt32 height, Int32 stride, Double value){ }
   internal virtual void LoadAssembly(IntPtr data, UInt32 width, UInt32 height, Int32 stride, Double value){ }
   internal virtual void JoinDevice(Byte[] data, UInt32 width, UInt32 height, Int32 stride, Byte[] secondData, UInt32 secondValue, Double value){ }
   internal virtual void JoinDevice(IntPtr data, UInt32 width, UInt32 height, Int32 stride, Byte[] secondData, UInt32 secondValue, Double value){ }
   internal virtual void BatchBuildForm(Byte[] data, UInt32 width, UInt32 height, Int32 stride, Byte[] secondData, Double value){ }
   internal virtual void BatchBuildForm(IntPtr data, UInt32 width, UInt32 height, Int32 stride, Byte[] secondData, Double value){ }
   internal virtual void ExitDirectory(Double value1, Double value2, Double value3, Double value4, AssistantSite firstColor, AssistantSite secondColor, Boolean flag){ }
   internal virtual void ConnectCondition(PathList pathList, Double value){ }
}
}
