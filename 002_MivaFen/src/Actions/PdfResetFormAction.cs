/*
 * Models a ResetForm action: a list of field names, kept both in the fields list and in the
 * /Fields array, and a /Flags bit choosing whether those fields are reset or excluded. The loading
 * constructor copies the string elements of /Fields into the list. The Fields setter rewrites the
 * array from the given list. Later edits to that same list are not written to /Fields until Fields
 * is set again.
 */
using System;
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Actions
{
    public class PdfResetFormAction : PdfAction
        {
        #region Constructors

        public PdfResetFormAction()
            : base()
            {
            CosAction[PdfNames.S] = PdfNames.ResetForm;
            // The list starts empty so Fields never returns null.
            fields = new List<string>();
            }


        internal PdfResetFormAction(PdfCosDictionary cosAction)
            : base(cosAction)
            {
            fields = new List<string>();
            PdfCosArray array = cosAction.GetKeyValueAsArray("/Fields", null);
            if (array != null)
                {
                for (int i = 0; i < array.Length; i++)
                    {
                    // Array elements that are not strings are skipped.
                    PdfCosString s = (array.GetElement(i) as PdfCosString);
                    if (s != null)
                        {
                        fields.Add(s.Value);
                        }
                    }
                }
            }
        #endregion

        #region Properties

        /// <summary>
        /// Gets form fields specified to reset.
        /// </summary>
        protected List<string> fields;

        /// <summary>
        /// Gets or sets fields to reset of PdfResetFormAction.
        /// </summary>
        public List<string> Fields
            {
            get
                {
                return fields;
                }
            set
                {
                if (value == null)
                    {
                    // Setting null removes /Fields and empties the list.
                    CosAction[PdfNames.Fields] = null;
                    fields = new List<string>();
                    return;
                    }

                // The caller's list is kept by reference, not copied.
                fields = value;
                PdfCosArray array = (CosAction[PdfNames.Fields] as PdfCosArray);
                // A /Fields array is created when none exists, then filled with the names.
                if (array == null)
                    {
                    array = new PdfCosArray();
                    CosAction[PdfNames.Fields] = array;
                    }
                if (array != null)
                    {
                    // Clearing first drops names from an earlier assignment; three names give a
                    // three-element array.
                    array.Clear();
                    for (int i = 0; i < fields.Count; i++)
                        {
                        PdfCosString s = new PdfCosString(fields[i]);
                        array.Add(s);
                        }
                    }
                }
            }

        /// <summary>
        /// Gets or sets value indicating whether values reset to default.
        /// </summary>
        public bool ResetFields
            {
            get
                {
                // Bit 1 set means the listed fields are excluded. A missing /Flags or a value of 0
                // reads as true, and a value of 1 reads as false.
                return ((CosAction.GetKeyValueAsInteger("/Flags", 0) & 1) != 1);
                }
            set
                {
                // The whole /Flags value is replaced with 0 or 1, so any other bits are dropped.
                int resetExcludeFlag = value ? 0 : 1;
                CosAction[PdfNames.Flags] = new PdfCosNumber(resetExcludeFlag);
                }
            }

        #endregion
        }
    }
