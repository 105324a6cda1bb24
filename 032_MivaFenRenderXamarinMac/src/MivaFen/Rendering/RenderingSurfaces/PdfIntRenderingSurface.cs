using System.ComponentModel;
using MivaFen.Render.Xamarin.Mac;

namespace MivaFen.Rendering.RenderingSurfaces
{
	/// <summary>
	/// Provides int access for the underlying rendering surface.
	/// </summary>
    public class PdfIntRenderingSurface : PdfRenderingSurface
    {
        #region Fields

        /// <summary>
        /// Contains a reference to bitmap.
        /// </summary>
        protected int[] bitmap;
        #endregion

        #region Constructors 

        internal PdfIntRenderingSurface()
        { }

        #endregion
        #region Read-Only Properties 

        /// <summary>
        /// Gets the bitmap.
        /// </summary>
        public int[] Bitmap
        {
            get
            {
                return this.bitmap;
            }
        }        

        #endregion 

        #region Methods 

        internal override void ListDatabase(int count)
        {
            // Creates one DatabaseSite per requested count, each bound to this surface. Any
            // earlier array is replaced.
            parentManager = new DatabaseSite[count];
            for (int j = 0; j < count; j++)
            {
                parentManager[j] = new DatabaseSite(this);
            }
        }

        /// <summary>
        /// Sets the a bitmap surface's opaque pixels to the specified ARGB value.
        /// </summary>
        /// <param name="argb">the color converted to an ARGB integer value.</param>
        public override void SetColorForOpaquePixels(int argb)
        {
            for (int j = 0; j < Width * Height; j++)
            {
                // Pixels with any alpha keep that alpha and take argb's RGB. Fully transparent
                // pixels are left untouched.
                if ((bitmap[j] & 0xFF000000) != 0)
                {
                    bitmap[j] = (int)((bitmap[j] & 0xFF000000) + (argb & 0x00FFFFFF));
                }
            }
        }

        /// <summary>
        /// Adjusts alpha values.
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public override void AdjustAlpha(byte alpha)
        {
            byte alphaVal = 0;
            for (int i = 0; i < bitmap.Length; i++)
            {
                alphaVal = (byte)(bitmap[i] >> 24);
                alphaVal = (byte)((255 + (alphaVal * alpha)) >> 8);
                // Same scaling as the byte surface. For example, alpha 255 on a pixel with alpha
                // 128 gives (255 + 32640) >> 8 = 128.
                bitmap[i] = (alphaVal << 24) + (bitmap[i] & 0x00FFFFFF);
            }
        }

        internal override void DisconnectPlugin()
        {
            PrintActivity();
        }

        internal virtual void PrintActivity()
        { }

        #endregion 

    }
}
