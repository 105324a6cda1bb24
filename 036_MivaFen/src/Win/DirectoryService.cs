/*
 * Wraps a PDF dictionary through its StreamScope base and adds two boolean flags, which this type
 * only stores and returns without reading or writing the dictionary.
 */
using MivaFen.Core.Cos;

namespace MivaFen.Win
{
    internal class DirectoryService : StreamScope
    {
        internal DirectoryService(PdfCosDictionary dictionary)
            : base(dictionary)
        {
        }

        internal bool PrimaryFlag
        {
            get
            {
                return primaryFlag;
            }

            set
            {
                primaryFlag = value;
            }
        }

        internal bool SecondaryFlag
        {
            get
            {
                return secondaryFlag;
            }

            set
            {
                secondaryFlag = value;
            }
        }

        bool primaryFlag;
        bool secondaryFlag;
    }
}
