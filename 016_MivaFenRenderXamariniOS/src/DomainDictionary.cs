#if MONOTOUCH || __IOS__ || XAMARIN_IOS
using System;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.iOS
{
    /// <summary>
    /// Represents conversion device for output rendering devices using Gray8 pixel format (@mask, 8bit gray)
    /// </summary>
    class DomainDictionary : DriveSite
    {
        PdfGray8StripRenderingSurface outputBitmap;

        /// <summary>
        /// Constructs instance of PdfOutputConversionDeviceG8 class (internal)
        /// </summary>
        ///
        /// <param name="outputBitmap">the output bitmap</param>
        internal DomainDictionary(PdfGray8StripRenderingSurface outputBitmap)
        {
            this.outputBitmap = outputBitmap;
        }

        internal override IMaskRenderingSurface DetachDirectory()
        {
            return this.outputBitmap;
        }

        /// <summary>
        /// Renders the spans of a row
        /// </summary>
        ///
        /// <param name="model">the model</param>
        internal override void FormatEditor(ActivatorToken model)
        {
            int y = model.RemovePane;
            int count = model.ConnectContext();
            for (int i = 1; i <= count; i++)
            {
                ReferenceScope span = model.optionsMap[i];
                Buffer.BlockCopy(model.session, span.activeAddress, this.outputBitmap.Bitmap[y - this.outputBitmap.Bounds.Y1], span.parentReason - this.outputBitmap.Bounds.X1, span.sessionEnabled);
            }
        }
    }
}
#endif
