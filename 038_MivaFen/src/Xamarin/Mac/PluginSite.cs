/*
 * Holds a COS options dictionary and exposes its entries as properties. The constructor seeds it
 * with an S entry and a nested P dictionary. The string properties write entries named by PdfNames
 * keys and read entries through SaveTeltanex with decoded keys. Assigning OrderMenuItem also links
 * that invoker's own dictionary under D.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Xamarin.Mac
{
    class PluginSite
    {
        /// <summary>
        /// Every property reads from or writes to this dictionary; replacing it through
        /// UpdateSelection discards the entries set up in the constructor.
        /// </summary>
        PdfCosDictionaryContainer activeOptions;

        NodeInvoker parentFilter;

        internal PluginSite()
        {
            activeOptions = new PdfCosDictionaryContainer();

            activeOptions[PdfNames.S] = PdfNames.MCD;

            // Nested dictionary stored under P, holding a single TF string entry.
            PdfCosDictionary childContainer = new PdfCosDictionary();

            childContainer[PdfNames.TF] = new PdfCosString(TreeNodeService.ClearVector(27058));

            activeOptions[PdfNames.P] = childContainer;
        }

        internal PdfCosDictionaryContainer UpdateSelection
        {
            get
            {
                return activeOptions;
            }
            set
            {
                activeOptions = value;
            }
        }

        internal string IncreaseDevice
        {
            get
            {
                // Passes an empty string as the second argument to SaveTeltanex.
                return activeOptions.SaveTeltanex(TreeNodeService.ClearVector(16535), "");
            }
            set
            {
                activeOptions[PdfNames.N] = new PdfCosString(value);
            }
        }

        public string CheckNode
        {
            get
            {
                return activeOptions.SaveTeltanex(TreeNodeService.ClearVector(27051), "");
            }
            set
            {
                activeOptions[PdfNames.CT] = new PdfCosString(value);
            }
        }

        internal NodeInvoker OrderMenuItem
        {
            get
            {
                return parentFilter;
            }
            set
            {
                parentFilter = value;

                // Keeps D in step with the field: D holds the invoker's UpdateSelection
                // dictionary, or is set to null when the invoker is cleared.
                if (parentFilter != null)
                {
                    activeOptions[PdfNames.D] = parentFilter.UpdateSelection;
                }
                else
                {
                    activeOptions[PdfNames.D] = null;
                }
            }
        }
    }
}
