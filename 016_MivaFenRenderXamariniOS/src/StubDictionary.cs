/*
 * Carries the data for one page render: a DirectoryHelper, several flags, a size array, bounding
 * boxes and an int array, each behind a plain get/set property. UnregisterBitmap builds one from a
 * stream, and QuoteDockingPane maps the stored size array through a PdfMatrix.
 */
using MivaFen.Graphics;
using System.IO;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.iOS
{
    internal class StubDictionary
    {
        private DirectoryHelper _enabledRecycle;

        private bool _enabledCache;

        private bool _enabledBuffer;

        private bool _enabledInterpolation;

        private double[] _size;

        private bool _enabledExtras;

        private BoundingBox[] _boxes;

        private int[] _pagesCollection;

        internal DirectoryHelper ChangeIcon
        {
            get
            {
                return _enabledRecycle;
            }
            set
            {
                _enabledRecycle = value;
            }
        }

        internal bool AttachControl
        {
            get
            {
                return _enabledCache;
            }
            set
            {
                _enabledCache = value;
            }
        }

        internal bool UncheckImage
        {
            get
            {
                return _enabledBuffer;
            }
            set
            {
                _enabledBuffer = value;
            }
        }

        internal bool HideView
        {
            get
            {
                return _enabledInterpolation;
            }
            set
            {
                _enabledInterpolation = value;
            }
        }

        internal double[] ReduceOptions
        {
            get
            {
                return _size;
            }
            set
            {
                _size = value;
            }
        }

        internal bool ExtractMemory
        {
            get
            {
                return _enabledExtras;
            }
            set
            {
                _enabledExtras = value;
            }
        }

        internal BoundingBox[] ResolveLine
        {
            get
            {
                return _boxes;
            }
            set
            {
                _boxes = value;
            }
        }

        internal int[] ToggleDatabase
        {
            get
            {
                return _pagesCollection;
            }
            set
            {
                _pagesCollection = value;
            }
        }

        internal double[] QuoteDockingPane(int widthIn, PdfMatrix matrix, double[] numbers)
        {
            // widthIn and the passed array are not read. The result is a copy of ReduceOptions, so
            // the stored array stays unchanged, and a null ReduceOptions throws here.
            numbers = (double[])_size.Clone();
            matrix.TransformPoints(numbers);
            return numbers;
        }

        internal static StubDictionary UnregisterBitmap(Stream input, string alphaColor, string betaColor, int pageNumber, bool renderText, bool renderAnnotations, bool renderForms)
        {
            var result = new StubDictionary();
            // Any exception from ExitBitmap is swallowed, leaving ChangeIcon null, and the caller
            // gets an object either way.
            try
            {
                result.ChangeIcon = DirectoryHelper.ExitBitmap(input, alphaColor, betaColor, pageNumber, renderAnnotations, renderForms);
            }
            catch { }
            // renderText is stored on the result rather than passed to ExitBitmap, and it is set
            // even when loading failed.
            result.ExtractMemory = renderText;
            return result;
        }
    }
}
