/*
 * Wraps a handle created by one of four SolutionProvider functions, chosen by the constructor used
 * and its alwaysCaption flag. The handle is released once through SolutionProvider.EnableServer.
 * Each constructor also stores two differences of its arguments, _value and _k. SortOutline
 * supplies these as the last two arguments to SolutionProvider.ShowPlugin. EditorService and
 * EmulatorStream read the handle directly.
 */
using System;
using System.Security;
using System.Security.Cryptography;

namespace Mivoza.Graphics.Wpf.Aurora
{
    [SuppressUnmanagedCodeSecurity]
    internal class NetworkToken : IDisposable
    {
        #region Fields
        private int _type;
        internal System.IntPtr _data;
        internal int _value;
        internal int _k;
        private bool _disposed = false;
        #endregion


        #region Constructors
        /// <summary>
        /// Delegates with alwaysCaption set to true, so the handle comes from FormatNode and _type
        /// is 4. Passing false instead selects EnableResource and _type 1.
        /// </summary>
        internal NetworkToken(
         int width,
         int fontSize,
         int height,
         int userdefinedProperty) : this(width, fontSize, height, userdefinedProperty, true)
        {
        }

        internal NetworkToken(
          int width,
          int fontSize,
          int height,
          int userdefinedProperty,
          bool alwaysCaption)
        {
            // Example: width 10, fontSize 5, height 50 and userdefinedProperty 25 give _value 40
            // and _k 20.
            this._value = height - width;
            this._k = userdefinedProperty - fontSize;

            if (alwaysCaption)
            {
                this._type = 4;
                this._data = SolutionProvider.FormatNode(width, fontSize, height, userdefinedProperty);
            }
            else
            {
                this._type = 1;
                this._data = SolutionProvider.EnableResource(width, fontSize, height, userdefinedProperty);
            }

            // A zero handle from either branch becomes an OutOfMemoryException. All three full
            // constructors pass the same number to PageService.ListVector.
            if (this._data == System.IntPtr.Zero) throw new OutOfMemoryException(PageService.ListVector(381));
        }

        internal NetworkToken(
          IntPtr image,
          int width,
          int fontSize,
          int height,
          int userdefinedProperty,
          bool alwaysCaption)
        {
            this._value = height - width;
            this._k = userdefinedProperty - fontSize;

            // When alwaysCaption is false, image is not used and the handle comes from
            // EnableResource, the same as in the image-less constructor.
            if (alwaysCaption)
            {
                this._type = 4;
                this._data = SolutionProvider.DisableLine(image, width, fontSize, height, userdefinedProperty);
            }
            else
            {
                this._type = 1;
                this._data = SolutionProvider.EnableResource(width, fontSize, height, userdefinedProperty);
            }

            if (this._data == System.IntPtr.Zero) throw new OutOfMemoryException(PageService.ListVector(381));
        }

        internal NetworkToken(
            NetworkToken imageTransform,
            int width,
            int fontSize,
            int height,
            int userdefinedProperty)
        {
            // The imageTransform argument must be non-null. Its _type is copied and its handle is
            // passed to UnregisterEditor, while the new token gets its own _value and _k from
            // these arguments.
            this._type = imageTransform._type;
            this._value = height - width;
            this._k = userdefinedProperty - fontSize;

            this._data = SolutionProvider.UnregisterEditor(imageTransform._data, width, fontSize, height, userdefinedProperty);

            if (this._data == System.IntPtr.Zero) throw new OutOfMemoryException(PageService.ListVector(381));
        }

        protected virtual void DeleteClient(bool disposing)
        {
            // The _disposed flag limits release to one call; the disposing flag does not change
            // the work.
            if (!_disposed)
            {
                if (this._data != System.IntPtr.Zero)
                {
                    SolutionProvider.EnableServer(this._data);

                }
                _disposed = true;
            }
        }

        ~NetworkToken()
        {
            DeleteClient(false);
        }

        public void Dispose()
        {
            DeleteClient(true);
            GC.SuppressFinalize(this);
        }
        #endregion


        #region Methods
        internal void SortOutline(int xMin, int yMin)
        {
            // This is equivalent to PrintDevice(xMin, yMin, _value, _k). With the example values
            // above, SortOutline(3, 4) sends 3, 4, 40 and 20.
            SolutionProvider.ShowPlugin(this._data, xMin, yMin, this._value, this._k);
        }

        internal void PrintDevice(int x, int y, int w, int h)
        {
            SolutionProvider.ShowPlugin(this._data, x, y, w, h);
        }

        internal void UnregisterToolbar(byte[] xdir)
        {
            SolutionProvider.AllocateDrive(this._data, xdir);
        }

        internal void UncheckDeployment(byte[] pattern)
        {
            SolutionProvider.SaveAddin(this._data, pattern);
        }
        #endregion
    }
}
