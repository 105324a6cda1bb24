/*
 * Wraps an optional content membership dictionary: a set of groups plus a policy P that decides
 * visibility from their states. OptionalContentGroups is backed by the dictionary's OCGs array, so
 * adding or removing groups there edits the dictionary at once. Optional content sets cannot be
 * added to it.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Graphics.OptionalContent
{
    /// <summary>
    /// Represents the optional content set (OCMD) in optional content properties dictionary.
    /// </summary>
    public class PdfOptionalContentSet : PdfOptionalContentBase
    {
        PdfOptionalContentGroupCollection optionalContentGroups;

        /// <summary>
        /// Initializes a new instance of the PdfOptionalContentSet class.
        /// </summary>
        public PdfOptionalContentSet()
        {
            //Create and initialize default dictionary with Optional content membership dictionary type.
            cosOc[PdfNames.Type] = PdfNames.OCMD;

            // The collection shares this array, so the array is stored under OCGs and then handed
            // to the collection.
            PdfCosArray cosOCGs = new PdfCosArray();
            cosOc[PdfNames.OCGs] = cosOCGs;

            optionalContentGroups = new PdfOptionalContentGroupCollection(cosOCGs);
        }

        internal PdfOptionalContentSet(PdfCosDictionary cosOcmd)
        {
            cosOc = cosOcmd;

            PdfCosArray cosOCGs = cosOcmd[PdfNames.OCGs] as PdfCosArray;

            // When OCGs is a single dictionary, it is wrapped in a one-element array and stored
            // back, so the collection always works on an array. Any other non-array value is
            // replaced with an empty array.
            if (cosOCGs == null)
            {
                cosOCGs = new PdfCosArray();
                PdfCosDictionary dicOC = cosOcmd[PdfNames.OCGs] as PdfCosDictionary;

                if (dicOC != null)
                {
                    cosOCGs.Add(dicOC);
                }

                cosOcmd[PdfNames.OCGs] = cosOCGs;
            }

            optionalContentGroups = new PdfOptionalContentGroupCollection(cosOCGs);

            cosOcmd.IncreaseAssistant = false;
            cosOCGs.IncreaseAssistant = false;
        }

        /// <summary>
        /// Gets the collection of optional content groups for optional content set.
        /// </summary>
        public PdfOptionalContentGroupCollection OptionalContentGroups
        {
            get
            {
                return optionalContentGroups;
            }
        }

        /// <summary>
        /// Gets or sets visibility policy controlling how to downselect group list.
        /// </summary>
        public PdfOptionalContentVisibilityPolicy VisibilityPolicy
        {
            get
            {
                PdfOptionalContentVisibilityPolicy optionalContentVisibilityPolicy = PdfOptionalContentVisibilityPolicy.AnyOn;

                // A missing P reads as AnyOn, as does any value not matched below.
                switch (cosOc.GetKeyValueAsString(PdfNames.P, "/AnyOn"))
                {
                    case "/AllOn":
                        optionalContentVisibilityPolicy = PdfOptionalContentVisibilityPolicy.AllOn;
                        break;

                    case "/AllOff":
                        optionalContentVisibilityPolicy = PdfOptionalContentVisibilityPolicy.AllOff;
                        break;

                    case "/AnyOff":
                        optionalContentVisibilityPolicy = PdfOptionalContentVisibilityPolicy.AnyOff;
                        break;
                }

                return optionalContentVisibilityPolicy;
            }
            set
            {
                // Each of the four policies writes its name under P. AnyOn is written explicitly,
                // even though reading treats a missing entry the same way.
                switch (value)
                {
                    case PdfOptionalContentVisibilityPolicy.AllOn:
                        cosOc[PdfNames.P] = PdfNames.AllOn;
                        break;

                    case PdfOptionalContentVisibilityPolicy.AnyOn:
                        cosOc[PdfNames.P] = PdfNames.AnyOn;
                        break;

                    case PdfOptionalContentVisibilityPolicy.AllOff:
                        cosOc[PdfNames.P] = PdfNames.AllOff;
                        break;

                    case PdfOptionalContentVisibilityPolicy.AnyOff:
                        cosOc[PdfNames.P] = PdfNames.AnyOff;
                        break;
                }
            }
        }
    }
}
