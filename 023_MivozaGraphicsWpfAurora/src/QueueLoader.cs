/*
 * Base type whose virtual methods form the operation set that FileSite overrides with native
 * calls. Here every method does nothing or returns a default, so calls on a plain instance have no
 * effect beyond the defaults from the matrix and stride methods. Callers can hold a QueueLoader
 * reference and reach the native work when the object is a FileSite.
 */
namespace Mivoza.Graphics.Wpf.Aurora
{
    using MivaFen.Graphics;

    using System;

    internal class QueueLoader
    {
        internal object AliasMap;

        internal QueueLoader()
        {
        }

        /// <summary>
        /// Public and virtual so that FileSite's override, which releases its native handle, runs
        /// through a QueueLoader reference; the base version releases nothing.
        /// </summary>
        public virtual void Dispose()
        {
        }

        internal virtual void EnableDrive(double r, double g, double b, double c, double m, double y)
        {
        }

        internal virtual void NavigateTextFile(double r, double g, double b, double c, double m, double y)
        {
        }

        internal virtual void UnregisterDrive(double c, double m, double y, double k)
        {
        }

        /// <summary>
        /// FileSite's override throws InvalidOperationException on a non-zero native result, while
        /// this base version never throws.
        /// </summary>
        internal virtual void FindXmlFile(int colorRenderingIntent)
        {
        }

        internal virtual void ShowToolbox(int colorRenderingIntent)
        {
        }

        internal virtual void ExtractFunction(int colorRenderingIntent)
        {
        }

        internal virtual void OpenCondition(double c, double m, double y, double k, double a, double b)
        {
        }

        /// <summary>
        /// Returns a default-constructed PdfMatrix, whereas FileSite seeds the identity matrix
        /// before asking the native side.
        /// </summary>
        internal virtual PdfMatrix AllocateDialog()
        {
            return new PdfMatrix();
        }

        internal virtual PdfMatrix ExtractPane()
        {
            return new PdfMatrix();
        }

        internal virtual void CopyFunction(ConditionSerializer other, TextFile sourceConverter)
        {
        }

        internal virtual void RemoveClient(Plugin other, TextFile sourceConverter, int elementCount, int sourceStride)
        {
        }

        internal virtual void OrderToolbar(LineDesigner tinyXmlTransform, double intent)
        {
        }

        internal virtual void BatchBuildFunction(TextFile sourceConverter, ConditionSerializer destinationConverter, byte printerSourceChannels, byte printerDestinationChannels)
        {
        }

        internal virtual void IncreaseDevice(int elementCount, int channels, int sourceStride, int destinationStride)
        {
        }

        internal virtual void ClearView(ContextTree converter)
        {
        }

        /// <summary>
        /// Zeroes both strides but leaves elementCount and channels as the caller passed them, so a
        /// caller using a base instance sees zero strides.
        /// </summary>
        internal virtual void DisposeServer(ref int elementCount, ref int channels, ref int sourceStride, ref int destinationStride)
        {
            sourceStride = 0;
            destinationStride = 0;
        }

        internal virtual void AllocateAssembly(ContextTree sourceConverter, int elementCount, int channels)
        {
        }

        /// <summary>
        /// The methods from here down come in byte-array and pointer pairs with offsets, count and
        /// tolerance, matching FileSite's overrides. In the base class all of them ignore their
        /// arguments.
        /// </summary>
        internal virtual void DeployCommand(byte[] buffer, uint sourceOffset, uint destinationOffset, int count, double mismatchTolerance)
        {
        }

        internal virtual void DeployCommand(IntPtr data, uint sourceOffset, uint destinationOffset, int count, double mismatchTolerance)
        {
        }

        internal virtual void UpdateClient(byte[] buffer, uint sourceOffset, uint destinationOffset, int count, double mismatchTolerance)
        {
        }

        internal virtual void UpdateClient(IntPtr data, uint sourceOffset, uint destinationOffset, int count, double mismatchTolerance)
        {
        }

        internal virtual void NavigateFunction(IntPtr data, uint sourceOffset, uint destinationOffset, int count, double mismatchTolerance)
        {
        }

        internal virtual void EnableCondition(byte[] buffer, uint sourceOffset, uint destinationOffset, int count, double mismatchTolerance)
        {
        }

        internal virtual void EnableCondition(IntPtr data, uint sourceOffset, uint destinationOffset, int count, double mismatchTolerance)
        {
        }

        internal virtual void PrintIcon(byte[] buffer, uint sourceOffset, uint destinationOffset, int count, byte[] alpha, uint alphaOffset, double mismatchTolerance)
        {
        }

        internal virtual void PrintIcon(IntPtr data, uint sourceOffset, uint destinationOffset, int count, byte[] alpha, uint alphaOffset, double mismatchTolerance)
        {
        }

        internal virtual void UpdateMethod(byte[] buffer, uint sourceOffset, uint destinationOffset, int count, byte[] alpha, double mismatchTolerance)
        {
        }

        internal virtual void UpdateMethod(IntPtr data, uint sourceOffset, uint destinationOffset, int count, byte[] alpha, double mismatchTolerance)
        {
        }

        /// <summary>
        /// The base ignores both rectangles, while FileSite's override reads each one, so a null
        /// rectangle is harmless only on a base instance.
        /// </summary>
        internal virtual void SelectToolbar(double r, double g, double b, double c, ProcessToken srcRect, ProcessToken dstRect, bool attachAlpha)
        {
        }

        internal virtual void CloneDrive(ContextTree domain, double intent)
        {
        }
    }
}
