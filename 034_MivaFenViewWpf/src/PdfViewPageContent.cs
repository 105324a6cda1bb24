/*
 * Holds one rendered page region for a docking pane request. A raw 32-bit pixel buffer is assigned
 * through PixelBuffer, and the first read of PageBitmap turns it into a WPF bitmap and then drops
 * the buffer. Unless the request asks for overscan, that conversion trims a one-pixel border.
 * DisposeContent releases the bitmap and detaches the image from its display.
 */
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace MivaFen.View.Wpf
{
    // ReSharper disable once InconsistentNaming
    internal class PdfViewPageContent
    {
        private WriteableBitmap _bitmap;
        private Image _image;
        internal DockingPaneToken Request;
        private int[] _pixels;
        private double _scale;

        internal PdfViewPageContent(DockingPaneToken newRequest)
        {
            Request = newRequest;
        }

        internal WriteableBitmap PageBitmap
        {
            get
            {
                if (_bitmap == null)
                {                    
                    // Without overscan, the requested area carries a one-pixel margin on each
                    // side, so both dimensions shrink by two; for example, 102x102 becomes
                    // 100x100.
                    var originalWidth = Request.RequestEndX - Request.RequestStartX;
                    var width = originalWidth;
                    var height = Request.RequestEndY - Request.RequestStartY;

                    if (!(Request.RequestOverscan))
                    {
                        width -= 2;
                        height -= 2;
                    }

                    var pixels = _pixels;

                    if (!(Request.RequestOverscan))
                    {
                        pixels = new int[width * height];

                        for (var p = 0; p < height; p++)
                        {
                            // Offsets are in bytes (4 per Bgra32 pixel). Row p is read from source
                            // row p+1, column 1, so for originalWidth 102, row 0 starts at byte
                            // (1*102+1)*4 = 412.
                            System.Buffer.BlockCopy(_pixels, ((p + 1) * originalWidth + 1) * 4, pixels, p * width * 4, width * 4);
                        }
                    }

                    _bitmap = new WriteableBitmap(width, height, 96.0, 96.0, System.Windows.Media.PixelFormats.Bgra32, null);
                    _bitmap.WritePixels(new System.Windows.Int32Rect(0, 0, width, height), pixels, width * 4, 0);
                    // The buffer is released once converted, so PixelBuffer reads null afterwards
                    // and later reads return the cached bitmap.
                    _pixels = null;
                }

                return _bitmap;
            }
        }

        internal Image Image
        {
            get { return _image; }
            set { _image = value; }
        }

        internal void ShowToolbox(object[] _)
        {

        }

        internal void DisposeContent()
        {
            if (_bitmap != null)
            {
                _bitmap = null;                
            }

            if (_image != null)
            {
                _image.Source = null;
                _image = null;
                // The page view reference on the request is cleared only when an image was
                // attached.
                Request.RenderingPageView = null;
            }
        }

        internal int[] PixelBuffer { get { return _pixels; } set { _pixels = value; } }

        internal double PageScale { get { return _scale; } set { _scale = value; } }
    }
}
