/*
 * Shared state for samplers that fill a run of packed 32-bit pixels from an image, steered by a
 * coordinate mapper that derived classes query and replace per pixel; the base SaveXmlFile and
 * DeleteDrive do nothing.
 */
using MivaFen.Content;

namespace MivaFen.Render.Uwp
{
    #region ==================================================================
    // Class ConfigTable
    //
    /// <summary>
    /// Base class for all sampler classes.
    /// </summary>
    internal class ConfigTable
    {
        /// <summary>
        /// 256 is one axis weight plus its complement, so the four bilinear weights of every sample
        /// total 256*256 = 65536.
        /// </summary>
        protected const int propStoreToken = 255 + 1;
        protected const int managerCache = 8;
        protected const int firstSession = 255;

        protected ConfigProvider timerAvailable;
        protected PdfVisualImage syncObjectHandle;
        protected int versionEnabled;
        protected int firstAddress;
        protected double dataPosition;
        protected double namesCount;
        protected int categoryCache; 
        protected byte handlerMap;

        internal ConfigTable(PdfVisualImage image, ConfigProvider mapper, byte alpha)
        {
            syncObjectHandle = image;
            timerAvailable = mapper;
            handlerMap = alpha;

            // Half-pixel offsets: 0.5 moves the span start to pixel centres, and 128 is half a
            // pixel in the 8-bit fraction of mapped positions.
            dataPosition = namesCount = 0.5;
            versionEnabled = firstAddress = 128;
        }

        internal ConfigProvider PrintPartition { get { return timerAvailable; } set { timerAvailable = value; } }
        internal PdfVisualImage SplitTemplate { get { return syncObjectHandle; } }

        internal virtual void DeleteDrive()
        {
        }
        internal virtual void SaveXmlFile(int[] pixels, int offset, int x, int y, int count)
        {
        }
    };
    #endregion
}
