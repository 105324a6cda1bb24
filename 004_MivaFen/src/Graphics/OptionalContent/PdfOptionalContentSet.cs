/*
 * Wraps an optional content membership dictionary, which combines a set of groups with a policy
 * that decides visibility from their states. The group collection is built over the OCGs array in
 * the dictionary, so adding or removing groups through OptionalContentGroups edits that array
 * directly. The collection rejects nested sets. VisibilityPolicy reads and writes the P entry.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Graphics.OptionalContent
{
    /// <summary>
    /// Class representing optional content groups collection with additional visibility policy.
    /// </summary>
    public class PdfOptionalContentSet : PdfOptionalContentBase
    {
        private PdfOptionalContentGroupCollection _optionalContentGroupCollection;

        /// <summary>
        /// Creates an instance of <see cref="PdfOptionalContentSet"/> class.
        /// </summary>
        public PdfOptionalContentSet()
        {
            cosOc[PdfNames.Type] = PdfNames.OCMD;
            var cosArrayOptionalContentGroups = new PdfCosArray();
            cosOc[PdfNames.OCGs] = cosArrayOptionalContentGroups;
            // The collection receives the same array object just stored under OCGs, so changes
            // made through it appear in the dictionary.
            _optionalContentGroupCollection = new PdfOptionalContentGroupCollection(cosArrayOptionalContentGroups);
        }

        internal PdfOptionalContentSet(PdfCosDictionary cosOCMDDictionary)
        {
            cosOc = cosOCMDDictionary;
            var cosOCGArray = cosOCMDDictionary[PdfNames.OCGs] as PdfCosArray;
            // OCGs may hold a single group dictionary instead of an array. In that case it is
            // wrapped in a new one-element array. When OCGs is neither an array nor a dictionary,
            // the array starts empty.
            if (cosOCGArray == null)
            {
                cosOCGArray = new PdfCosArray();
                var optionalContentDictionary = cosOCMDDictionary[PdfNames.OCGs] as PdfCosDictionary;
                if (optionalContentDictionary != null)
                {
                    cosOCGArray.Add(optionalContentDictionary);
                }
                // The new array replaces the original entry, so after this constructor the
                // dictionary holds an array under OCGs.
                cosOCMDDictionary[PdfNames.OCGs] = cosOCGArray;
            }
            _optionalContentGroupCollection = new PdfOptionalContentGroupCollection(cosOCGArray);
            cosOCMDDictionary.IsInDirectObject = false;
            cosOCGArray.IsInDirectObject = false;
            
        }

        /// <summary>
        /// Gets the collection of <see cref="PdfOptionalContentGroup"/> objects.
        /// </summary>
        /// <value>The optional content groups collection.</value>
        public PdfOptionalContentGroupCollection OptionalContentGroups
        {
            get
            {
                return _optionalContentGroupCollection;
            }
        }

        /// <summary>
        /// Gets or sets the visibility policy of an optional content set.
        /// </summary>
        /// <value>The visibility policy of an optional content set.</value>
        public PdfOptionalContentVisibilityPolicy VisibilityPolicy
        {
            get
            {
                // A missing P entry reads as AnyOn through the fallback, and any name other than
                // the three matched below also yields AnyOn.
                PdfOptionalContentVisibilityPolicy visibilityPolicy = PdfOptionalContentVisibilityPolicy.AnyOn;
                string cosVisibilityPolicyName = cosOc.GetKeyValueAsString(PdfNames.P, "AnyOn");
                switch (cosVisibilityPolicyName)
                {
                    case "AllOn":
                        visibilityPolicy = PdfOptionalContentVisibilityPolicy.AllOn;
                        break;
                    case "AllOff":
                        visibilityPolicy = PdfOptionalContentVisibilityPolicy.AllOff;
                        break;
                    case "AnyOff":
                        visibilityPolicy = PdfOptionalContentVisibilityPolicy.AnyOff;
                        break;
                }

                return visibilityPolicy;
            }
            set
            {
                // Each of the four policies is written as its matching name. Any other value
                // leaves P unchanged.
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
                    default:
                        break;
                }
            }
        }

    }
}
