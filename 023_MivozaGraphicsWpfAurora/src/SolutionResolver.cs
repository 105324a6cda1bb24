namespace Mivoza.Graphics.Wpf.Aurora
{
    using System;
    using System.Security;
    using MivaFen.Graphics;
    
    /// <summary>
    /// Owns a native context made from a bitmap's handle. Every member passes that handle to
    /// DirectoryProvider.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    internal class SolutionResolver : TemplateService, IDisposable
    {
        internal IntPtr nextNode;
        private Boolean disposed;
        
        /// <summary>
        /// A zero handle throws OutOfMemoryException, so every later call gets a nonzero context.
        /// </summary>
        internal SolutionResolver(PluginTree bitmap)
        {
            this.nextNode = DirectoryProvider.TestDrive(bitmap.nextNode);
            if (this.nextNode == IntPtr.Zero)
            {
                throw new OutOfMemoryException(DirectoryHelper.JoinBuilder(125));
            }
        }
        
        protected virtual void Dispose(Boolean disposing)
        {
            if (!this.disposed)
            {
                if (this.nextNode != IntPtr.Zero)
                {
                    DirectoryProvider.SelectTemplate(this.nextNode);
                }

                this.disposed = true;
            }
        }
        
        ~SolutionResolver()
        {
            Dispose(false);
        }
        
        public override void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        internal override void ShowSymbol(Double m11, Double m12, Double m21, Double m22, Double dx, Double dy)
        {
            DirectoryProvider.DeployActivator(this.nextNode, m11, m12, m21, m22, dx, dy);
        }

        internal override void AllocateCommand(Double m11, Double m12, Double m21, Double m22, Double dx, Double dy)
        {
            DirectoryProvider.EditTreeNode(this.nextNode, m11, m12, m21, m22, dx, dy);
        }

        internal override void UncheckDisk(Double x1, Double y1, Double x2, Double y2)
        {
            DirectoryProvider.RegisterDialog(this.nextNode, x1, y1, x2, y2);
        }

        /// <summary>
        /// Only this setter checks the native result. Any nonzero value is raised as
        /// InvalidOperationException.
        /// </summary>
        internal override void ConnectNode(Int32 value)
        {
            if (DirectoryProvider.PublishStore(this.nextNode, value) != 0)
            {
                throw new InvalidOperationException(DirectoryHelper.JoinBuilder(64));
            }
        }
        
        internal override void ShowAspect(Int32 value)
        {
            DirectoryProvider.ExtractPackage(this.nextNode, value);
        }

        internal override void DetachAssembly(Int32 value)
        {
            DirectoryProvider.ReplaceMemory(this.nextNode, value);
        }

        internal override void ChangeWindow(Double m11, Double m12, Double m21, Double m22, Double dx, Double dy)
        {
            DirectoryProvider.UnregisterDirectory(this.nextNode, m11, m12, m21, m22, dx, dy);
        }

        /// <summary>
        /// The outputs start as the identity matrix (1, 0, 0, 1, 0, 0), which is returned for any
        /// value the native call leaves unchanged.
        /// </summary>
        internal override PdfMatrix DeleteAssembly()
        {
            Double m11 = 1.0;
            Double m12 = 0.0;
            Double m21 = 0.0;
            Double m22 = 1.0;
            Double dx = 0.0;
            Double dy = 0.0;
            DirectoryProvider.ShowWindow(this.nextNode, ref m11, ref m12, ref m21, ref m22, ref dx, ref dy);
            return new PdfMatrix(m11, m12, m21, m22, dx, dy);
        }

        /// <summary>
        /// Starts from the identity matrix for the same reason as DeleteAssembly.
        /// </summary>
        internal override PdfMatrix FormatTreeNode()
        {
            Double m11 = 1.0;
            Double m12 = 0.0;
            Double m21 = 0.0;
            Double m22 = 1.0;
            Double dx = 0.0;
            Double dy = 0.0;
            DirectoryProvider.JoinTextFile(this.nextNode, ref m11, ref m12, ref m21, ref m22, ref dx, ref dy);
            return new PdfMatrix(m11, m12, m21, m22, dx, dy);
        }
        
        internal override void FindActivator(ProjectEventArgs pen, ResourceLoader path)
        {
            DirectoryProvider.DisableMenuItem(this.nextNode, pen.fontToken, path.fontToken);
        }

        internal override void ListDomain(ActionCollection brush, ResourceLoader path, Int32 option1, Int32 option2)
        {
            DirectoryProvider.ResolveEditor(this.nextNode, brush.fontToken, path.fontToken, option1, option2);
        }

        internal override void ConnectNetwork(StoreTable shading, Double value)
        {
            DirectoryProvider.SearchTreeNode(this.nextNode, shading.fontToken, value);
        }
        
        internal override void UnregisterMenuItem(ResourceLoader path, ProjectEventArgs pen, Byte option1, Byte option2)
        {
            // A null pen becomes a zero handle. The path is dereferenced, so it must not be null.
            IntPtr penHandle = pen != null ? pen.fontToken : IntPtr.Zero;
            DirectoryProvider.DisconnectPlugin(this.nextNode, path.fontToken, penHandle, option1, option2);
        }

        /// <summary>
        /// The native call takes edges, not a size: x 10 and width 5 give right edge 15. Int32
        /// addition is unchecked by default, so very large sizes wrap.
        /// </summary>
        internal override void UpdateDialog(Int32 x, Int32 y, Int32 width, Int32 height)
        {
            DirectoryProvider.DisposeAspect(this.nextNode, x, y, (x + width), (y + height));
        }

        /// <summary>
        /// A null bitmap is passed as a zero handle.
        /// </summary>
        internal override void HideDeployment(PluginTree bitmap)
        {
            if (bitmap != null)
            {
                DirectoryProvider.EditDevice(this.nextNode, bitmap.nextNode);
            }
            else
            {
                DirectoryProvider.EditDevice(this.nextNode, IntPtr.Zero);
            }
        }

        /// <summary>
        /// The native call returns edges, which are turned back into a size: x 10 and right 25 give
        /// width 15.
        /// </summary>
        internal override void QuoteOutline(ref Int32 x, ref Int32 y, ref Int32 width, ref Int32 height)
        {
            Int32 right = 0;
            Int32 bottom = 0;
            DirectoryProvider.DetachActivity(this.nextNode, ref x, ref y, ref right, ref bottom);
            width = (right - x);
            height = (bottom - y);
        }

        internal override void QuoteAction(PluginTree bitmap, Int32 x, Int32 y)
        {
            DirectoryProvider.FindMenu(this.nextNode, bitmap.nextNode, x, y);
        }

        /// <summary>
        /// Each Byte[] overload has an IntPtr twin that reaches a separate native entry point with
        /// the same parameters. Stride is signed; width and height are unsigned.
        /// </summary>
        internal override void ReduceAssembly(Byte[] data, UInt32 width, UInt32 height, Int32 stride, Double alpha)
        {
            DirectoryProvider.ExitBuilder(this.nextNode, data, width, height, stride, alpha);
        }

        internal override void ReduceAssembly(IntPtr data, UInt32 width, UInt32 height, Int32 stride, Double alpha)
        {
            DirectoryProvider.EnableFunction(this.nextNode, data, width, height, stride, alpha);
        }

        internal override void UncheckTextFile(Byte[] data, UInt32 width, UInt32 height, Int32 stride, Double alpha)
        {
            DirectoryProvider.ChangeNode(this.nextNode, data, width, height, stride, alpha);
        }

        internal override void UncheckTextFile(IntPtr data, UInt32 width, UInt32 height, Int32 stride, Double alpha)
        {
            DirectoryProvider.ShowStream(this.nextNode, data, width, height, stride, alpha);
        }

        internal override void ReplaceDirectory(IntPtr data, UInt32 width, UInt32 height, Int32 stride, Double alpha)
        {
            DirectoryProvider.InsertPath(this.nextNode, data, width, height, stride, alpha);
        }

        internal override void DisposeEditor(Byte[] data, UInt32 width, UInt32 height, Int32 stride, Double alpha)
        {
            DirectoryProvider.SortContext(this.nextNode, data, width, height, stride, alpha);
        }

        internal override void DisposeEditor(IntPtr data, UInt32 width, UInt32 height, Int32 stride, Double alpha)
        {
            DirectoryProvider.DetachAction(this.nextNode, data, width, height, stride, alpha);
        }

        internal override void EditForm(Byte[] data, UInt32 width, UInt32 height, Int32 stride, Byte[] mask, UInt32 maskStride, Double alpha)
        {
            DirectoryProvider.DisconnectComponent(this.nextNode, data, width, height, stride, mask, maskStride, alpha);
        }

        internal override void EditForm(IntPtr data, UInt32 width, UInt32 height, Int32 stride, Byte[] mask, UInt32 maskStride, Double alpha)
        {
            DirectoryProvider.LoadConfig(this.nextNode, data, width, height, stride, mask, maskStride, alpha);
        }

        internal override void ToggleFunction(Byte[] data, UInt32 width, UInt32 height, Int32 stride, Byte[] mask, Double alpha)
        {
            DirectoryProvider.DisposeComponent(this.nextNode, data, width, height, stride, mask, alpha);
        }

        internal override void ToggleFunction(IntPtr data, UInt32 width, UInt32 height, Int32 stride, Byte[] mask, Double alpha)
        {
            DirectoryProvider.TestPackage(this.nextNode, data, width, height, stride, mask, alpha);
        }
        
        /// <summary>
        /// The colors go as JoinBuilder values, not handles, and extend goes as 1 or 0.
        /// </summary>
        internal override void QuoteProcess(Double x1, Double y1, Double x2, Double y2, DirectoryQueue startColor, DirectoryQueue endColor, Boolean extend)
        {
            DirectoryProvider.DeleteGroup(this.nextNode, x1, y1, x2, y2, startColor.JoinBuilder(), endColor.JoinBuilder(), extend == true ? 1 : 0);
        }

        internal override void JoinQueue(PluginTree bitmap, Double value)
        {
            DirectoryProvider.ProcessToolbar(this.nextNode, bitmap.nextNode, value);
        }
    }
}
