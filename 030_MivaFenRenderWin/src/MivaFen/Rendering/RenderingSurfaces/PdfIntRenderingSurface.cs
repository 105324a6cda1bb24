/*
 * Base for surfaces that store each pixel as one int with alpha in the top byte. It gives them
 * shared recolouring, alpha scaling and a set of OutlineResolver objects. It also routes
 * BatchBuildDatabase to ConvertToNativeFormat, which subclasses override.
 */
using System;
using System.Runtime.CompilerServices;
using System.ComponentModel;
using MivaFen.Render.Win;

namespace MivaFen.Rendering.RenderingSurfaces
{
    /// <summary>
    /// Represents base class for int based rendering surface.
    /// </summary>
	public class PdfIntRenderingSurface : PdfRenderingSurface
	{
        /// <summary>
        /// Gets the image raw bitmap data.
        /// </summary>
        /// <value>The bitmap.</value>
        protected int[] bitmap;

        internal PdfIntRenderingSurface()
        {

		}

        /// <summary>
        /// Gets the image raw bitmap data.
        /// </summary>
        /// <value>The bitmap.</value>
		public int[] Bitmap 
        {
            get 
            { 
                return bitmap; 
            }
		}

        #region [=== PdfRenderingSurface overrides ===]

        internal override void OpenRegistry(int count)
        {
            // Fills wrapperMap with count OutlineResolver objects, each bound to this surface.
            this.wrapperMap = new OutlineResolver[count];
            for (int i = 0; i < count; i++)
            {
                wrapperMap[i] = new OutlineResolver(this);
            }
        }

        public override void SetColorForOpaquePixels(int argb)
        {
            for (int i = 0; i < Width * Height; i++)
            {
                // The long mask keeps the test correct when bit 31 is set. Pixels with a nonzero
                // top byte keep it and take the low 24 bits of argb as their colour.
                if ((bitmap[i] & 0xff000000L) != 0)
                {
                    bitmap[i] = (int)((bitmap[i] & 0xff000000L) + (argb & 0xffffff));
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void AdjustAlpha(byte alpha)
        {
            byte a = 0;

            for (int i = 0; i < bitmap.Length; i++)
            {
                a = (Byte)(bitmap[i] >> 24);
                // Same scaling as the byte surfaces: (255 + alpha byte * alpha) >> 8.
                a = (Byte)((255 + a * alpha) >> 8);
                bitmap[i] = (a << 24) + (bitmap[i] & 0xffffff);
            }
        }

        internal override void BatchBuildDatabase()
        {
            ConvertToNativeFormat();
        }

        /// <summary>
        /// Empty at this level, so a surface that does not override it gets no conversion from
        /// BatchBuildDatabase.
        /// </summary>
        internal virtual void ConvertToNativeFormat()
        {

        }

        #endregion
	}
}
