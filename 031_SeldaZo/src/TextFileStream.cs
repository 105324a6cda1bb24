/*
 * Base for span renderers. It holds the image, the ConditionSet that maps device pixels to image
 * space, the opacity and shared fixed-point constants. Subclasses override DisablePackage to write
 * count packed pixels from (x, y), and ToggleToolbar to precompute scale data; both do nothing by
 * default.
 */
using MivaFen.Graphics;
using MivaFen.Content;
using MivaFen.Core;
namespace SeldaZo
{
    internal class TextFileStream
    {
        /// <summary>
        /// 256 is one in 8.8 fixed point, and the bilinear samplers form their neighbour weights
        /// from it.
        /// </summary>
        protected const int handlerPosition = 256;
        protected const int syncObjectList = 8;
        protected const int firstId = 255;
        protected ConditionSet nameMap;
        protected PdfVisualImage currentNode;
        protected int versionEnabled;
        protected int variableSet;
        protected double activeCaption;
        protected double variableCache;
        /// <summary>
        /// Bytes per texel in the strip data, used as the index stride by subclasses that read raw
        /// bytes.
        /// </summary>
        protected int namesLength;
        protected byte queryEnabled;
        internal TextFileStream(PdfVisualImage image, ConditionSet mapper, byte opacity)
        {
            currentNode = image;
            nameMap = mapper;
            queryEnabled = opacity;
            // 0.5 is added to device coordinates so each pixel is sampled at its centre. 128 is
            // half a texel in 8.8, which the bilinear samplers subtract.
            activeCaption = (variableCache = 0.5);
            versionEnabled = (variableSet = 128);
        }
        internal ConditionSet RebuildTeltanex
        {
            get
            {
                return nameMap;
            }
            set
            {
                nameMap = value;
            }
        }
        internal PdfVisualImage HideAddin
        {
            get
            {
                return currentNode;
            }
        }
        internal virtual void ToggleToolbar()
        {
        }
        internal virtual void DisablePackage(int[] pixels, int offset, int x, int y, int count)
        {
        }
    }
}
