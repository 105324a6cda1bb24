/*
 * Forwards every ToolbarInfo operation to a native object created from an OutlineEventArgs
 * surface's handle, passing the stored handle first in each LineService call. A zero handle at
 * creation throws OutOfMemoryException. Dispose or the finalizer releases the handle once, and
 * disposing this object doesn't dispose the surface. Other wrappers are passed by their handle
 * fields. Where the managed shape differs from the native one, the method converts it: rectangle
 * sizes become corners and corners become sizes, null references become IntPtr.Zero, colors become
 * packed integers, and booleans become 1 or 0.
 */
using System;
using System.Security;
using MivaFen.Graphics;

namespace Mivoza.Graphics.Win.Aurora
{
    [SuppressUnmanagedCodeSecurity]
    internal class NodeDesigner
        : ToolbarInfo, IDisposable
    {
        internal IntPtr wrapperSet;

        private Boolean disposed;

        internal NodeDesigner(OutlineEventArgs surface)
        {
            this.wrapperSet = LineService.OpenTextFile(surface.wrapperSet);

            if (this.wrapperSet == IntPtr.Zero)
            {
                throw new OutOfMemoryException(SolutionToken.JoinLine(125));
            }
        }

        /// <summary>
        /// The disposed flag stops a second release when both Dispose and the finalizer run; the
        /// handle field itself stays set.
        /// </summary>
        protected virtual void GeneratePackage(Boolean disposing)
        {
            if (this.disposed == false)
            {
                if (this.wrapperSet != IntPtr.Zero)
                {
                    LineService.ConnectFile(this.wrapperSet);
                }

                disposed = true;
            }
        }

        ~NodeDesigner()
        {
            this.GeneratePackage(false);
        }

        /// <summary>
        /// Overrides the base's public Dispose, which here also fulfills IDisposable.
        /// </summary>
        public override void Dispose()
        {
            this.GeneratePackage(true);
            GC.SuppressFinalize(this);
        }

        internal override void CloneStore(Double m11, double m12, double m21, double m22, double dx, double dy)
        {
            LineService.ResolvePackage(this.wrapperSet, m11, m12, m21, m22, dx, dy);
        }

        internal override void SearchQueue(Double m11, double m12, double m21, double m22, double dx, double dy)
        {
            LineService.UpdateMenu(this.wrapperSet, m11, m12, m21, m22, dx, dy);
        }

        internal override void InsertOutline(double x, double y, double width, double height)
        {
            LineService.ExtractProcess(this.wrapperSet, x, y, width, height);
        }

        /// <summary>
        /// Unlike ProcessResource and DetachPane, this setter treats a nonzero native result as
        /// failure and throws InvalidOperationException with text from SolutionToken.
        /// </summary>
        internal override void IncreaseStream(int value)
        {
            if (LineService.CloneRegistry(this.wrapperSet, value) != 0)
            {
                throw new InvalidOperationException(SolutionToken.JoinLine(64));
            }
        }

        internal override void ProcessResource(int value)
        {
            LineService.CloseDatabase(this.wrapperSet, value);
        }

        internal override void DetachPane(int value)
        {
            LineService.LoadConnection(this.wrapperSet, value);
        }

        internal override void ReplaceEmulator(Double m11, double m12, double m21, double m22, double dx, double dy)
        {
            LineService.FreeTemplate(this.wrapperSet, m11, m12, m21, m22, dx, dy);
        }

        /// <summary>
        /// The six locals start as the identity matrix (1, 0, 0, 1, 0, 0). The native call
        /// overwrites them by reference, and whatever it leaves is returned as a new PdfMatrix.
        /// </summary>
        internal override PdfMatrix ReplaceMenuItem()
        {
            double m11 = 1;
            double m12 = 0;
            double m21 = 0;
            double m22 = 1;
            double dx = 0;
            double dy = 0;

            LineService.ProcessSymbol(this.wrapperSet, ref m11, ref m12, ref m21, ref m22, ref dx, ref dy);

            return new PdfMatrix(m11, m12, m21, m22, dx, dy);
        }

        /// <summary>
        /// Reads a second matrix the same way as ReplaceMenuItem, through a different native call,
        /// with the same identity starting values.
        /// </summary>
        internal override PdfMatrix PublishDatabase()
        {
            double m11 = 1;
            double m12 = 0;
            double m21 = 0;
            double m22 = 1;
            double dx = 0;
            double dy = 0;

            LineService.HideProject(this.wrapperSet, ref m11, ref m12, ref m21, ref m22, ref dx, ref dy);

            return new PdfMatrix(m11, m12, m21, m22, dx, dy);
        }

        internal override void SaveTreeNode(NodeAttribute pen, TeltanexService path)
        {
            LineService.BuildXmlFile(this.wrapperSet, pen.reasonSet, path.reasonSet);
        }

        internal override void ShowStore(DeviceSet brush, TeltanexService path, int firstOption, int secondOption)
        {
            LineService.ReplaceFile(this.wrapperSet, brush.reasonSet, path.reasonSet, firstOption, secondOption);
        }

        internal override void DisconnectView(XmlFileLoader pattern, double value)
        {
            LineService.CleanAssembly(this.wrapperSet, pattern.reasonSet, value);
        }

        /// <summary>
        /// A null pen is sent as IntPtr.Zero; path must not be null, since its handle is read
        /// unconditionally.
        /// </summary>
        internal override void DisconnectClient(TeltanexService path, NodeAttribute pen, Byte firstFlag, byte secondFlag)
        {
            var penHandle = pen != null ? pen.reasonSet : IntPtr.Zero;

            LineService.ExtractStub(this.wrapperSet, path.reasonSet, penHandle, firstFlag, secondFlag);
        }

        /// <summary>
        /// Converts position and size into corners: x 10, y 20, width 30, height 40 becomes 10, 20,
        /// 40, 60.
        /// </summary>
        internal override void ExtractConfig(int x, int y, int width, int height)
        {
            LineService.BuildPlugin(this.wrapperSet, x, y, x + width, y + height);
        }

        /// <summary>
        /// A null surface is sent as IntPtr.Zero rather than dereferenced.
        /// </summary>
        internal override void NavigateMemory(OutlineEventArgs surface)
        {
            if (surface != null)
            {
                LineService.ClosePartition(this.wrapperSet, surface.wrapperSet);
            }
            else
            {
                LineService.ClosePartition(this.wrapperSet, IntPtr.Zero);
            }
        }

        /// <summary>
        /// The native call returns left, top, right and bottom. x and y are written by reference,
        /// and width and height are derived, so 10, 20, 40, 60 gives width 30 and height 40; the
        /// incoming width and height are ignored.
        /// </summary>
        internal override void IncreaseControl(ref int x, ref int y, ref int width, ref int height)
        {
            var right = 0;
            var bottom = 0;

            LineService.CopyStream(this.wrapperSet, ref x, ref y, ref right, ref bottom);

            width = right - x;
            height = bottom - y;
        }

        internal override void OrderOptions(OutlineEventArgs surface, int x, int y)
        {
            LineService.SelectReference(this.wrapperSet, surface.wrapperSet, x, y);
        }

        /// <summary>
        /// Each pixel operation has a byte-array overload and an IntPtr overload that go to
        /// separate native entry points; the array or pointer is passed unchanged with width,
        /// height and stride.
        /// </summary>
        internal override void ListFile(Byte[] data, UInt32 width, UInt32 height, int stride, Double value)
        {
            LineService.ReplaceResource(this.wrapperSet, data, width, height, stride, value);
        }

        internal override void ListFile(IntPtr data, UInt32 width, UInt32 height, int stride, Double value)
        {
            LineService.BatchBuildMenuItem(this.wrapperSet, data, width, height, stride, value);
        }

        internal override void ResolveConfig(Byte[] data, UInt32 width, UInt32 height, int stride, Double value)
        {
            LineService.ResolveSelection(this.wrapperSet, data, width, height, stride, value);
        }

        internal override void ResolveConfig(IntPtr data, UInt32 width, UInt32 height, int stride, Double value)
        {
            LineService.CloseFunction(this.wrapperSet, data, width, height, stride, value);
        }

        internal override void FormatDisk(IntPtr data, UInt32 width, UInt32 height, int stride, Double value)
        {
            LineService.ReduceDevice(this.wrapperSet, data, width, height, stride, value);
        }

        internal override void ListClient(Byte[] data, UInt32 width, UInt32 height, int stride, Double value)
        {
            LineService.DeployVector(this.wrapperSet, data, width, height, stride, value);
        }

        internal override void ListClient(IntPtr data, UInt32 width, UInt32 height, int stride, Double value)
        {
            LineService.DeployAssembly(this.wrapperSet, data, width, height, stride, value);
        }

        /// <summary>
        /// extraLength is passed as given rather than taken from extraData, so the caller must keep
        /// the two in step.
        /// </summary>
        internal override void ResolveTeltanex(Byte[] data, UInt32 width, UInt32 height, int stride, Byte[] extraData, UInt32 extraLength, double value)
        {
            LineService.RebuildConfig(this.wrapperSet, data, width, height, stride, extraData, extraLength, value);
        }

        internal override void ResolveTeltanex(IntPtr data, UInt32 width, UInt32 height, int stride, Byte[] extraData, UInt32 extraLength, double value)
        {
            LineService.ListDeployment(this.wrapperSet, data, width, height, stride, extraData, extraLength, value);
        }

        /// <summary>
        /// This variant passes extraData without any length.
        /// </summary>
        internal override void CleanDialog(Byte[] data, UInt32 width, UInt32 height, int stride, Byte[] extraData, double value)
        {
            LineService.GenerateDeployment(this.wrapperSet, data, width, height, stride, extraData, value);
        }

        internal override void CleanDialog(IntPtr data, UInt32 width, UInt32 height, int stride, Byte[] extraData, double value)
        {
            LineService.RegisterVector(this.wrapperSet, data, width, height, stride, extraData, value);
        }

        /// <summary>
        /// Both colors are packed into 0xRRGGBBAA integers by ToolbarFactory.JoinLine, and the flag
        /// becomes 1 or 0; neither color may be null.
        /// </summary>
        internal override void ProcessDockingPane(double x, double y, double width, double height, ToolbarFactory firstColor, ToolbarFactory secondColor, Boolean flag)
        {
            LineService.DeleteConnection(this.wrapperSet, x, y, width, height, firstColor.JoinLine(), secondColor.JoinLine(), flag != false ? 1 : 0);
        }

        /// <summary>
        /// Unlike NavigateMemory, this method requires a surface, because its handle is read
        /// directly.
        /// </summary>
        internal override void DeleteMenu(OutlineEventArgs surface, double value)
        {
            LineService.OpenBitmap(this.wrapperSet, surface.wrapperSet, value);
        }
    }
}
