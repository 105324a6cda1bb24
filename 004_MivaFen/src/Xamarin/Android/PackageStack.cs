/*
 * Holds two boolean flags beside the dictionary passed to its base class; they are read and
 * written only through the internal properties.
 */
using MivaFen;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Xamarin.Android
{
    internal class PackageStack : DirectoryService
    {
        private bool navigateDriveFlag;
        private bool freeConfigFlag;

        /// <summary>
        /// Passes the dictionary straight to the base constructor; both flags start false, the
        /// default for bool fields.
        /// </summary>
        internal PackageStack(PdfCosDictionary dictionary)
          : base(dictionary)
        {
        }

        internal bool NavigateDrive
        {
            get
            {
                return this.navigateDriveFlag;
            }
            set
            {
                this.navigateDriveFlag = value;
            }
        }

        internal bool FreeConfig
        {
            get
            {
                return this.freeConfigFlag;
            }
            set
            {
                this.freeConfigFlag = value;
            }
        }
    }
}
