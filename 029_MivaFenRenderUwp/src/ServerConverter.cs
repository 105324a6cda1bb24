/*
 * Holds the brush state shared by the image brushes: source image, transformation matrix,
 * transparency byte and sampling offsets. The constructor sets the offsets to half-pixel values.
 * DeleteEditor and AllocateCommand do nothing here, so a brush of exactly this type leaves the
 * output buffer untouched.
 */
using MivaFen.Graphics;
using MivaFen.Content;

namespace MivaFen.Render.Uwp
{
    /// <summary>
    /// Base class for brushes.
    /// </summary>
    internal class ServerConverter
    {
        /// <summary>
        /// 256 is 1 &lt;&lt; 8, and 255 is 256 - 1.
        /// </summary>
        protected const int lastKeywords = 256;
        protected const int wrapperMap = 8;
        protected const int reasonLength = 255;

        /// <summary>
        /// Matrix.
        /// </summary>
        protected NodeTable messageCollection;

        /// <summary>
        /// Bitmap.
        /// </summary>
        protected Content.PdfVisualImage timerID;

        protected int userDataCount;
        protected int userDataID;

        protected double urlDisposed;
        protected double pathPosition;

        protected int filterEnabled;

        /// <summary>
        /// Transparency.
        /// </summary>
        protected byte propStoreSet;

        /// <summary>
        /// Initializes base brush.
        /// </summary>
        /// <param name="keywordsSet">Source bitmap.</param>
        /// <param name="handlerInstance">Transformation matrix.</param>
        /// <param name="wrapperCollection">Transparency.</param>
        internal ServerConverter(Content.PdfVisualImage keywordsSet, NodeTable handlerInstance, byte wrapperCollection)
        {
            timerID = keywordsSet;
            messageCollection = handlerInstance;
            propStoreSet = wrapperCollection;
            // 0.5 is half a pixel in floating point.
            urlDisposed = pathPosition = 0.5;
            // 128 is the same half in units of 1/256, i.e. lastKeywords / 2.
            userDataCount = userDataID = 128;
        }


        /// <summary>
        /// Gets or sets transformation matrix.
        /// </summary>
        internal NodeTable EnablePlugin
        {
            get
            {
                return messageCollection;
            }
            set
            {
                messageCollection = value;
            }
        }


        /// <summary>
        /// Gets source bitmap.
        /// </summary>
        internal MivaFen.Content.PdfVisualImage TestOutline
        {
            get
            {
                return timerID;
            }
        }

        /// <summary>
        /// Empty hook that overrides may fill; calling it here has no effect.
        /// </summary>
        internal virtual void DeleteEditor()
        {
        }

        /// <summary>
        /// Overrides write sessionLength packed pixels into keywordsSet from index handlerInstance,
        /// for the destination position given by wrapperCollection and pathInitialized.
        /// </summary>
        internal virtual void AllocateCommand(int[] keywordsSet, int handlerInstance, int wrapperCollection, int pathInitialized, int sessionLength)
        {

        }
    }
}
