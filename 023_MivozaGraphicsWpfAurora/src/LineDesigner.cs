/*
 * Creates one native handle from a ContextTree's handle plus rendering intents, six matrix values,
 * two thresholds and an option value. It releases that handle once, through Dispose or the
 * finalizer. FileSite.OrderToolbar reads tinyXmlTransformHandle from an instance of this class.
 */
namespace Mivoza.Graphics.Wpf.Aurora
{
    using MivaFen.Graphics;

    using System;
    using System.Security;

    [SuppressUnmanagedCodeSecurity]
    internal class LineDesigner : IDisposable
    {
        internal IntPtr tinyXmlTransformHandle;
        private bool tinyXmlTransformHandleReleased;

        internal LineDesigner(ContextTree sourceConverter, double sourceRenderingIntent, double destinationRenderingIntent, double proofingRenderingIntent, double matrix00, double matrix01, double matrix10, double matrix11, double matrixOffsetX, double matrixOffsetY, double contentStreamCompressionThreshold, double maxContentStreamCompressionThreshold, double grayRenderingIntent, int colorOptimization)
        {
            this.tinyXmlTransformHandle = SymbolResolver.RebuildProcess(sourceConverter.contextTreeHandle, sourceRenderingIntent, destinationRenderingIntent, proofingRenderingIntent, matrix00, matrix01, matrix10, matrix11, matrixOffsetX, matrixOffsetY, contentStreamCompressionThreshold, maxContentStreamCompressionThreshold, grayRenderingIntent, colorOptimization);
            // A zero handle from the native call becomes an OutOfMemoryException, so construction
            // does not complete with a zero handle.
            if (this.tinyXmlTransformHandle == IntPtr.Zero)
            {
                throw new OutOfMemoryException(ConditionInfo.ResolveXmlFile(255));
            }
        }

        /// <summary>
        /// The released flag makes DeployXmlFile run at most once, whichever of Dispose and the
        /// finalizer arrives first; disposing does not change behaviour.
        /// </summary>
        protected virtual void IncreaseConfig(bool disposing)
        {
            if (!this.tinyXmlTransformHandleReleased)
            {
                if (this.tinyXmlTransformHandle != IntPtr.Zero)
                {
                    SymbolResolver.DeployXmlFile(this.tinyXmlTransformHandle);
                }

                this.tinyXmlTransformHandleReleased = true;
            }
        }

        ~LineDesigner()
        {
            this.IncreaseConfig(false);
        }

        public void Dispose()
        {
            this.IncreaseConfig(true);
            GC.SuppressFinalize(this);
        }
    }
}
