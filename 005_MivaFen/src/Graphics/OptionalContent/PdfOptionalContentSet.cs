using System;
using MivaFen.Core.Cos;

namespace MivaFen.Graphics.OptionalContent
{
    /// <summary>
    /// The visibility of content controlled by an optional content membership dictionary (OCMD) is determined by the visibility of a
    /// group of one or more OCGs or OCMDs. The visibility is mediated by use of a visibility expression, which allows for logical operations
    /// such as “All Off,” “Any On,” “Not,” “And,” and “Or.”
    /// </summary>
    public class PdfOptionalContentSet : PdfOptionalContentBase
    {
        private readonly PdfOptionalContentGroupCollection ocgCollection;

        #region PdfOCMD public properties

        /// <summary>
        /// Initializes an instance of the PdfOptionalContentSet class.
        /// </summary>
        public PdfOptionalContentSet()
        {
            // A new set starts with an empty OCGs array, which the collection fills.
            cosOc[Core.PdfNames.Type] = Core.PdfNames.OCMD;
            var ocgArray = new PdfCosArray();
            cosOc[Core.PdfNames.OCGs] = ocgArray;
            ocgCollection = new PdfOptionalContentGroupCollection(ocgArray);
        }

        internal PdfOptionalContentSet(PdfCosDictionary cosOc)
        {
            this.cosOc = cosOc;
            var ocgArray = cosOc[Core.PdfNames.OCGs] as PdfCosArray;
            // OCGs may be stored as a single dictionary. It is wrapped in an array so the
            // collection can always work on one.
            if (ocgArray == null)
            {
                ocgArray = new PdfCosArray();
                var ocgObj = cosOc[Core.PdfNames.OCGs] as PdfCosDictionary;
                if (ocgObj != null)
                {
                    ocgArray.Add(ocgObj);
                }
                cosOc[Core.PdfNames.OCGs] = ocgArray;
            }
            ocgCollection = new PdfOptionalContentGroupCollection(ocgArray);
            // Both the wrapped dictionary and the array get SplitCommand set to false. Newly
            // created sets leave the flag unchanged.
            cosOc.SplitCommand = false;
            ocgArray.SplitCommand = false;
        }

        /// <summary>
        /// Gets a collection of OCGs.
        /// </summary>
        public PdfOptionalContentGroupCollection OptionalContentGroups
        {
            get { return ocgCollection; }
        }

        /// <summary>
        /// Gets or sets visibility policy for a group of OCGs.
        /// </summary>
        public PdfOptionalContentVisibilityPolicy VisibilityPolicy
        {
            get
            {
                var result = PdfOptionalContentVisibilityPolicy.AnyOn;
                // When the P entry is missing, the policy is AnyOn.
                var policy = cosOc.GetKeyValueAsString(Core.PdfNames.P, Wp.SelectionResolver("PdfOptionalContentSet_VisibilityPolicy_Key_AnyOn"));
                if (policy == Wp.SelectionResolver("PdfOptionalContentSet_VisibilityPolicy_Key_AllOn"))
                {
                    result = PdfOptionalContentVisibilityPolicy.AllOn;
                }
                else if (policy == Wp.SelectionResolver("PdfOptionalContentSet_VisibilityPolicy_Key_AllOff"))
                {
                    result = PdfOptionalContentVisibilityPolicy.AllOff;
                }
                else if (policy == Wp.SelectionResolver("PdfOptionalContentSet_VisibilityPolicy_Key_AnyOff"))
                {
                    // An unrecognised value also reads back as AnyOn.
                    result = PdfOptionalContentVisibilityPolicy.AnyOff;
                }
                return result;
            }
            set
            {
                switch (value)
                {
                    case PdfOptionalContentVisibilityPolicy.AllOn:
                        {
                            cosOc[Core.PdfNames.P] = Core.PdfNames.AllOn;
                            break;
                        }
                    case PdfOptionalContentVisibilityPolicy.AnyOn:
                        {
                            cosOc[Core.PdfNames.P] = Core.PdfNames.AnyOn;
                            break;
                        }
                    case PdfOptionalContentVisibilityPolicy.AllOff:
                        {
                            cosOc[Core.PdfNames.P] = Core.PdfNames.AllOff;
                            break;
                        }
                    case PdfOptionalContentVisibilityPolicy.AnyOff:
                        {
                            cosOc[Core.PdfNames.P] = Core.PdfNames.AnyOff;
                            break;
                        }
                }
            }
        }

        #endregion
    }
}
