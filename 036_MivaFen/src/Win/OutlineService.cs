/*
 * Wraps a dictionary container whose S entry starts as MCD and whose P entry holds a dictionary
 * with a TF string, and exposes its N and CT strings and its D entry as properties. Reads of N and
 * CT fall back to an empty string when the entry is absent.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Win
{
    internal class OutlineService
    {
        PdfCosDictionaryContainer dictionary;

        ViewSettings viewSettings;

        internal OutlineService()
        {
            dictionary = new PdfCosDictionaryContainer();
            dictionary[PdfNames.S] = PdfNames.MCD;
            var p = new PdfCosDictionary();
            p[PdfNames.TF] = new PdfCosString("TRMgd");
            dictionary[PdfNames.P] = p;
        }
        internal PdfCosDictionaryContainer CloseView
        {
            get
            {
                return dictionary;
            }
            set
            {
                // Replacing the container does not write the current view settings into it;
                // RemoveFunction keeps returning the earlier object.
                dictionary = value;
            }
        }
        internal string CheckPath
        {
            get
            {
                return dictionary.ReduceControl("N", "");
            }
            set
            {
                dictionary[PdfNames.N] = new PdfCosString(value);
            }

        }
        public string GeneratePane
        {
            get
            {
                return dictionary.ReduceControl("CT", "");
            }
            set
            {
                dictionary[PdfNames.CT] = new PdfCosString(value);
            }
        }

        internal ViewSettings RemoveFunction
        {
            get { return viewSettings; }
            set
            {
                // This setter has no change check and writes on every assignment, even of the same
                // object; null stores null under D.
                viewSettings = value;

                if (viewSettings != null)
                {
                    dictionary[PdfNames.D] = viewSettings.CloseView;
                }
                else
                {
                    dictionary[PdfNames.D] = null;
                }
            }
        }
    }
}
