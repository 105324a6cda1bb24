/*
 * Wraps an optional content membership dictionary, typed OCMD, whose OCGs entry lists the groups
 * it covers, together with a policy that decides visibility from those groups. The group
 * collection is bound to the OCGs array, so adding or removing groups through
 * OptionalContentGroups edits the dictionary directly.
 */
using System;

using MivaFen;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Graphics.OptionalContent
{
    public class PdfOptionalContentSet : PdfOptionalContentBase
    {
        private PdfOptionalContentGroupCollection _groupCollection;

        public PdfOptionalContentSet()
            : base()
        {
            // The new dictionary gets its type and an empty OCGs array, and that same array
            // instance backs the collection.
            cosOc[PdfNames.Type] = PdfNames.OCMD;
            PdfCosArray arrayObj = new PdfCosArray();
            cosOc[PdfNames.OCGs] = arrayObj;
            _groupCollection = new PdfOptionalContentGroupCollection(arrayObj);
        }

        /// <summary>
        /// When OCGs holds a single dictionary instead of an array, it is wrapped in a new one-item
        /// array and written back, so the collection always works on an array. A missing entry
        /// becomes an empty array.
        /// </summary>
        internal PdfOptionalContentSet(PdfCosDictionary cosObject)
        {
            cosOc = cosObject;
            PdfCosArray arrayObj = cosOc[PdfNames.OCGs] as PdfCosArray;

            if (arrayObj == null)
            {
                arrayObj = new PdfCosArray();

                PdfCosDictionary groupObject = cosOc[PdfNames.OCGs] as PdfCosDictionary;
                if (groupObject != null)
                {
                    arrayObj.Add(groupObject);
                }

                cosOc[PdfNames.OCGs] = arrayObj;
            }
            
            _groupCollection = new PdfOptionalContentGroupCollection(arrayObj);
            cosObject.BatchBuildDomain = false;
            arrayObj.BatchBuildDomain = false;
        }

        public PdfOptionalContentGroupCollection OptionalContentGroups
        {
            get {
                return _groupCollection;
            }
        }

        public PdfOptionalContentVisibilityPolicy VisibilityPolicy
        {
            get
            {   
                // The reading starts at AnyOn, which is also returned when the value under
                // PdfNames.P matches none of the three compared strings. The fallback passed to
                // GetKeyValueAsString also comes from BatchBuildMethod.
                PdfOptionalContentVisibilityPolicy policy = PdfOptionalContentVisibilityPolicy.AnyOn;
                string policyString = cosOc.GetKeyValueAsString(PdfNames.P, MivaFen.Wpf.MemoryInfo.BatchBuildMethod(88563));

                if (policyString == MivaFen.Wpf.MemoryInfo.BatchBuildMethod(88576))
                {
                    policy = PdfOptionalContentVisibilityPolicy.AllOn;
                }
                else if (policyString == MivaFen.Wpf.MemoryInfo.BatchBuildMethod(88589))
                {
                    policy = PdfOptionalContentVisibilityPolicy.AllOff;
                }
                else if (policyString == MivaFen.Wpf.MemoryInfo.BatchBuildMethod(88604))
                {
                    policy = PdfOptionalContentVisibilityPolicy.AnyOff;
                }
                
                return policy;
            }
            set
            {
                // Each policy writes its matching name under PdfNames.P. An undefined enum value
                // leaves the dictionary unchanged.
                switch (value)
                {
                    case PdfOptionalContentVisibilityPolicy.AllOn:
                        cosOc[PdfNames.P] = PdfNames.AllOn;
                        return;
                    case PdfOptionalContentVisibilityPolicy.AnyOn:
                        cosOc[PdfNames.P] = PdfNames.AnyOn;
                        return;
                    case PdfOptionalContentVisibilityPolicy.AllOff:
                        cosOc[PdfNames.P] = PdfNames.AllOff;
                        return;
                    case PdfOptionalContentVisibilityPolicy.AnyOff:
                        cosOc[PdfNames.P] = PdfNames.AnyOff;
                        return;
                    default:
                        break;
                }
            }
        }
    }
}
