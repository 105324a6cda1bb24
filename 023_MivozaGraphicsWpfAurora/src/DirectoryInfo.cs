/*
 * Declares the drawing-context operations as virtual members with empty or default bodies.
 * ActivatorDesigner overrides each one to forward to native code, so calls on a plain
 * DirectoryInfo do nothing. Dispose is public and virtual here, so the subclass override runs
 * through a base reference.
 */
using System;
using MivaFen.Graphics;

namespace Mivoza.Graphics.Wpf.Aurora
{
    internal class DirectoryInfo
    {
        internal object urlList;

        internal DirectoryInfo()
        {
        }

        /// <summary>
        /// Does nothing at this level; the subclass override releases the native context.
        /// </summary>
        public virtual void Dispose()
        {
        }

        internal virtual void ConnectOptions(double x1, double y1, double x2, double y2, double x3, double y3)
        {
        }

        internal virtual void SortBookmark(double x1, double y1, double x2, double y2, double x3, double y3)
        {
        }

        internal virtual void ListBitmap(double x, double y, double width, double height)
        {
        }

        internal virtual void SearchAspect(int value)
        {
        }

        internal virtual void DisconnectPage(int value)
        {
        }

        internal virtual void AllocateStub(int value)
        {
        }

        internal virtual void UncheckPlugin(double m11, double m12, double m21, double m22, double offsetX, double offsetY)
        {
        }

        /// <summary>
        /// The default result is whatever a parameterless PdfMatrix holds, whereas the subclass
        /// seeds identity values before querying.
        /// </summary>
        internal virtual PdfMatrix QuoteMethod()
        {
            return new PdfMatrix();
        }

        internal virtual PdfMatrix AllocateProject()
        {
            return new PdfMatrix();
        }

        internal virtual void ChangeDialog(TreeNodeTree pen, WindowSettings path)
        {
        }

        internal virtual void EditRegistry(GroupToken brush, WindowSettings path, int mode, int flags)
        {
        }

        internal virtual void FormatRegistry(DirectoryService pattern, double opacity)
        {
        }

        internal virtual void EnablePath(WindowSettings path, TreeNodeTree pen, byte mode, byte flags)
        {
        }

        internal virtual void CloseActivity(int x, int y, int width, int height)
        {
        }

        internal virtual void NavigateActivity(GroupResolver surface)
        {
        }

        /// <summary>
        /// Only the size is set to zero; x and y come back unchanged.
        /// </summary>
        internal virtual void PrintDeployment(ref int x, ref int y, ref int width, ref int height)
        {
            width = 0;
            height = 0;
        }

        internal virtual void ToggleSelection(GroupResolver surface, int x, int y)
        {
        }

        /// <summary>
        /// Byte-array and pointer overloads are separate virtuals, and the subclass routes each one
        /// to a distinct native entry point.
        /// </summary>
        internal virtual void BatchBuildServer(byte[] data, uint width, uint height, int stride, double opacity)
        {
        }

        internal virtual void BatchBuildServer(IntPtr data, uint width, uint height, int stride, double opacity)
        {
        }

        internal virtual void JoinConfig(byte[] data, uint width, uint height, int stride, double opacity)
        {
        }

        internal virtual void JoinConfig(IntPtr data, uint width, uint height, int stride, double opacity)
        {
        }

        internal virtual void ProcessNetwork(IntPtr data, uint width, uint height, int stride, double opacity)
        {
        }

        internal virtual void ResolveMemory(byte[] data, uint width, uint height, int stride, double opacity)
        {
        }

        internal virtual void ResolveMemory(IntPtr data, uint width, uint height, int stride, double opacity)
        {
        }

        internal virtual void ExtractPath(byte[] data, uint width, uint height, int stride, byte[] mask, uint colorKey, double opacity)
        {
        }

        internal virtual void ExtractPath(IntPtr data, uint width, uint height, int stride, byte[] mask, uint colorKey, double opacity)
        {
        }

        internal virtual void OpenWindow(byte[] data, uint width, uint height, int stride, byte[] mask, double opacity)
        {
        }

        internal virtual void OpenWindow(IntPtr data, uint width, uint height, int stride, byte[] mask, double opacity)
        {
        }

        /// <summary>
        /// The subclass override packs both colors before forwarding this two-color operation.
        /// </summary>
        internal virtual void ReplaceDirectory(double x1, double y1, double x2, double y2, DirectoryQueue startColor, DirectoryQueue endColor, bool extend)
        {
        }

        internal virtual void ClearTeltanex(GroupResolver surface, double opacity)
        {
        }
    }
}
