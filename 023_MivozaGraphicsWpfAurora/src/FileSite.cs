/*
 * Wraps a native handle created from a ContextTree's handle. It overrides every QueueLoader
 * virtual by passing the arguments, together with that handle, to one SymbolResolver call each.
 * Several calls also pass handles read from TextFile, LineDesigner, ContextTree and other wrapper
 * objects, which are used here only for those handle fields. Paired overloads accept either a
 * managed byte array or a raw pointer with the same offsets, count and tolerance. The handle is
 * released once, by Dispose or by the finalizer, and the constructor throws OutOfMemoryException
 * when creation returns zero.
 */
namespace Mivoza.Graphics.Wpf.Aurora
{
    using MivaFen.Graphics;

    using System;
    using System.Security;

    [SuppressUnmanagedCodeSecurity]
    internal class FileSite : QueueLoader, IDisposable
    {
        /// <summary>
        /// The constructor throws rather than keep a zero value here.
        /// </summary>
        internal IntPtr colorManagerHandle;
        private bool colorManagerHandleReleased;

        internal FileSite(ContextTree nextValues)
        {
            // nextValues must not be null, since its handle field is read directly.
            this.colorManagerHandle = SymbolResolver.CheckSelection(nextValues.contextTreeHandle);
            if (this.colorManagerHandle == IntPtr.Zero)
            {
                throw new OutOfMemoryException(ConditionInfo.ResolveXmlFile(125));
            }
        }

        /// <summary>
        /// Releases through EnablePane once; the released flag makes later calls from Dispose or
        /// the finalizer do nothing. The disposing flag does not change behaviour.
        /// </summary>
        protected virtual void JoinPackage(bool disposing)
        {
            if (!this.colorManagerHandleReleased)
            {
                if (this.colorManagerHandle != IntPtr.Zero)
                {
                    SymbolResolver.EnablePane(this.colorManagerHandle);
                }

                this.colorManagerHandleReleased = true;
            }
        }

        ~FileSite()
        {
            this.JoinPackage(false);
        }

        /// <summary>
        /// Overrides the base class's virtual Dispose, so a caller holding a QueueLoader reference
        /// also reaches this release.
        /// </summary>
        public override void Dispose()
        {
            this.JoinPackage(true);
            GC.SuppressFinalize(this);
        }

        internal override void EnableDrive(double r, double g, double b, double c, double m, double y)
        {
            SymbolResolver.DisableConnection(colorManagerHandle, r, g, b, c, m, y);
        }

        internal override void NavigateTextFile(double r, double g, double b, double c, double m, double y)
        {
            SymbolResolver.InsertNetwork(colorManagerHandle, r, g, b, c, m, y);
        }

        internal override void UnregisterDrive(double c, double m, double y, double k)
        {
            SymbolResolver.RebuildDatabase(this.colorManagerHandle, c, m, y, k);
        }

        /// <summary>
        /// Unlike the neighbouring methods, this one checks the native result: any non-zero return
        /// becomes an InvalidOperationException.
        /// </summary>
        internal override void FindXmlFile(int colorRenderingIntent)
        {
            int i = SymbolResolver.AllocateTeltanex(colorManagerHandle, colorRenderingIntent);
            if (i != 0)
            {
                throw new InvalidOperationException(ConditionInfo.ResolveXmlFile(64));
            }
        }

        internal override void ShowToolbox(int colorRenderingIntent)
        {
            SymbolResolver.DeleteDrive(colorManagerHandle, colorRenderingIntent);
        }

        internal override void ExtractFunction(int colorRenderingIntent)
        {
            SymbolResolver.Find(colorManagerHandle, colorRenderingIntent);
        }

        internal override void OpenCondition(double c, double m, double y, double k, double a, double b)
        {
            SymbolResolver.CleanReference(this.colorManagerHandle, c, m, y, k, a, b);
        }

        internal override PdfMatrix AllocateDialog()
        {
            // The identity matrix (1, 0, 0, 1, 0, 0) is passed by reference as the starting value,
            // so the native side writes its result into these locals. Any entry it leaves
            // untouched keeps its identity value in the returned PdfMatrix.
            double m00 = 1;
            double m01 = 0;
            double m10 = 0;
            double m11 = 1;
            double offsetX = 0;
            double offsetY = 0;
            SymbolResolver.AttachFile(this.colorManagerHandle, ref m00, ref m01, ref m10, ref m11, ref offsetX, ref offsetY);
            return new PdfMatrix(m00, m01, m10, m11, offsetX, offsetY);
        }

        internal override PdfMatrix ExtractPane()
        {
            // Same identity seeding as AllocateDialog, filled by a different native call.
            double m00 = 1;
            double m01 = 0;
            double m10 = 0;
            double m11 = 1;
            double offsetX = 0;
            double offsetY = 0;
            SymbolResolver.EnableForm(colorManagerHandle, ref m00, ref m01, ref m10, ref m11, ref offsetX, ref offsetY);
            return new PdfMatrix(m00, m01, m10, m11, offsetX, offsetY);
        }

        internal override void CopyFunction(ConditionSerializer other, TextFile sourceConverter)
        {
            // Passes the handles of other and sourceConverter; neither argument is checked for
            // null.
            SymbolResolver.AllocateCondition(this.colorManagerHandle, other.colorManagerHandle, sourceConverter.colorManagerHandle);
        }

        internal override void RemoveClient(Plugin other, TextFile sourceConverter, int elementCount, int sourceStride)
        {
            SymbolResolver.ToggleSelection(this.colorManagerHandle, other.colorManagerHandle, sourceConverter.colorManagerHandle, elementCount, sourceStride);
        }

        internal override void OrderToolbar(LineDesigner tinyXmlTransform, double intent)
        {
            SymbolResolver.ReplaceAssistant(this.colorManagerHandle, tinyXmlTransform.tinyXmlTransformHandle, intent);
        }

        internal override void BatchBuildFunction(TextFile sourceConverter, ConditionSerializer destinationConverter, byte printerSourceChannels, byte printerDestinationChannels)
        {
            // A null destination converter is sent as a zero handle, while sourceConverter must be
            // non-null because its handle is read.
            IntPtr destinationHandle = destinationConverter != null ? destinationConverter.colorManagerHandle : IntPtr.Zero;
            SymbolResolver.CleanActivator(this.colorManagerHandle, sourceConverter.colorManagerHandle, destinationHandle, printerSourceChannels, printerDestinationChannels);
        }

        internal override void IncreaseDevice(int elementCount, int channels, int sourceStride, int destinationStride)
        {
            // The native call receives end positions rather than strides: elementCount 4 with
            // sourceStride 6 sends 10, and channels 3 with destinationStride 5 sends 8.
            SymbolResolver.AttachClient(this.colorManagerHandle, elementCount, channels, elementCount + sourceStride, channels + destinationStride);
        }

        internal override void ClearView(ContextTree converter)
        {
            // A null converter is sent as a zero handle instead of throwing.
            if (converter != null)
            {
                SymbolResolver.ReduceProject(colorManagerHandle, converter.contextTreeHandle);
            }
            else
            {
                SymbolResolver.ReduceProject(colorManagerHandle, IntPtr.Zero);
            }
        }

        /// <summary>
        /// Reverses the encoding in IncreaseDevice. The native call updates elementCount and
        /// channels and returns end positions, and each stride is the end minus the count: 10 and 4
        /// give sourceStride 6.
        /// </summary>
        internal override void DisposeServer(ref int elementCount, ref int channels, ref int sourceStride, ref int destinationStride)
        {
            int elementCountOut = 0;
            int channelsOut = 0;
            SymbolResolver.EnableEditor(this.colorManagerHandle, ref elementCount, ref channels, ref elementCountOut, ref channelsOut);
            sourceStride = elementCountOut - elementCount;
            destinationStride = channelsOut - channels;
        }

        internal override void AllocateAssembly(ContextTree sourceConverter, int elementCount, int channels)
        {
            // sourceConverter must be non-null; elementCount and channels are passed as given
            // rather than taken from it.
            SymbolResolver.PrintPartition(this.colorManagerHandle, sourceConverter.contextTreeHandle, elementCount, channels);
        }

        /// <summary>
        /// The byte-array and pointer overloads of each processing method go to separate native
        /// entry points with otherwise identical arguments. Offsets are unsigned, and count is
        /// passed through unchecked.
        /// </summary>
        internal override void DeployCommand(byte[] buffer, uint sourceOffset, uint destinationOffset, int count, double mismatchTolerance)
        {
            SymbolResolver.RemoveMenu(this.colorManagerHandle, buffer, sourceOffset, destinationOffset, count, mismatchTolerance);
        }

        internal override void DeployCommand(IntPtr data, uint sourceOffset, uint destinationOffset, int count, double mismatchTolerance)
        {
            SymbolResolver.DeleteStub(this.colorManagerHandle, data, sourceOffset, destinationOffset, count, mismatchTolerance);
        }

        internal override void UpdateClient(byte[] buffer, uint sourceOffset, uint destinationOffset, int count, double mismatchTolerance)
        {
            SymbolResolver.RegisterTreeNode(this.colorManagerHandle, buffer, sourceOffset, destinationOffset, count, mismatchTolerance);
        }

        internal override void UpdateClient(IntPtr data, uint sourceOffset, uint destinationOffset, int count, double mismatchTolerance)
        {
            SymbolResolver.RemoveOutline(this.colorManagerHandle, data, sourceOffset, destinationOffset, count, mismatchTolerance);
        }

        internal override void NavigateFunction(IntPtr data, uint sourceOffset, uint destinationOffset, int count, double mismatchTolerance)
        {
            SymbolResolver.DisableDockingPane(this.colorManagerHandle, data, sourceOffset, destinationOffset, count, mismatchTolerance);
        }

        internal override void EnableCondition(byte[] buffer, uint sourceOffset, uint destinationOffset, int count, double mismatchTolerance)
        {
            SymbolResolver.CheckCommand(this.colorManagerHandle, buffer, sourceOffset, destinationOffset, count, mismatchTolerance);
        }

        internal override void EnableCondition(IntPtr data, uint sourceOffset, uint destinationOffset, int count, double mismatchTolerance)
        {
            SymbolResolver.EnableContext(this.colorManagerHandle, data, sourceOffset, destinationOffset, count, mismatchTolerance);
        }

        /// <summary>
        /// Here the alpha array carries its own offset, while UpdateMethod passes alpha without
        /// one.
        /// </summary>
        internal override void PrintIcon(byte[] buffer, uint sourceOffset, uint destinationOffset, int count, byte[] alpha, uint alphaOffset, double mismatchTolerance)
        {
            SymbolResolver.IncreaseMemory(this.colorManagerHandle, buffer, sourceOffset, destinationOffset, count, alpha, alphaOffset, mismatchTolerance);
        }

        internal override void PrintIcon(IntPtr data, uint sourceOffset, uint destinationOffset, int count, byte[] alpha, uint alphaOffset, double mismatchTolerance)
        {
            SymbolResolver.BatchBuildAssistant(this.colorManagerHandle, data, sourceOffset, destinationOffset, count, alpha, alphaOffset, mismatchTolerance);
        }

        internal override void UpdateMethod(byte[] buffer, uint sourceOffset, uint destinationOffset, int count, byte[] alpha, double mismatchTolerance)
        {
            SymbolResolver.ViewTreeNode(this.colorManagerHandle, buffer, sourceOffset, destinationOffset, count, alpha, mismatchTolerance);
        }

        internal override void UpdateMethod(IntPtr data, uint sourceOffset, uint destinationOffset, int count, byte[] alpha, double mismatchTolerance)
        {
            SymbolResolver.RebuildOptions(this.colorManagerHandle, data, sourceOffset, destinationOffset, count, alpha, mismatchTolerance);
        }

        internal override void SelectToolbar(double r, double g, double b, double c, ProcessToken srcRect, ProcessToken dstRect, bool attachAlpha)
        {
            // ProcessToken.ResolveXmlFile packs each rectangle into one 32-bit value, and the flag
            // is sent as 1 or 0. Both rectangles must be non-null.
            SymbolResolver.UncheckDatabase(this.colorManagerHandle, r, g, b, c, srcRect.ResolveXmlFile(), dstRect.ResolveXmlFile(), attachAlpha ? 1 : 0);
        }

        internal override void CloneDrive(ContextTree domain, double intent)
        {
            // domain must be non-null, since its handle is read directly.
            SymbolResolver.SelectAssistant(this.colorManagerHandle, domain.contextTreeHandle, intent);
        }
    }
}
