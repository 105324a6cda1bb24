using System.Collections.Generic;

using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Actions
{
    /// <summary>
    /// Represents an action that resets fields in a PDF file to their default values.
    /// </summary>
    public class PdfResetFormAction : PdfAction
    {
        /// <summary>
        /// The names of the fields affected by this action.
        /// </summary>
        protected List<string> fields;

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfResetFormAction" /> class.
        /// </summary>
        public PdfResetFormAction()
            : base(PdfActionType.ResetForm)
        {
            CosAction[PdfNames.S] = PdfNames.ResetForm;

            fields = new List<string>();
        }

        internal PdfResetFormAction(PdfCosDictionary cosAction, Dictionary<PdfCosDictionary, PdfAction> processedActions)
            : base(PdfActionType.ResetForm, cosAction, processedActions)
        {
            fields = new List<string>();

            // Only string entries in Fields are kept; other entries, such as field references, are
            // skipped.
            PdfCosArray cosFields = cosAction.GetArrayValueOrDefault("/Fields", null);

            if (cosFields != null)
            {
                for (int i = 0; i < cosFields.Length; i++)
                {
                    PdfCosString cosField = cosFields.GetItemAt(i) as PdfCosString;

                    if (cosField != null)
                    {
                        fields.Add(cosField.Value);
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets list of fields to reset.
        /// </summary>
        public List<string> Fields
        {
            get
            {
                return fields;
            }
            set
            {
                // Null removes Fields from the dictionary but leaves the previous list in place,
                // so the getter still returns it.
                if (value == null)
                {
                    CosAction[PdfNames.Fields] = null;
                }
                else
                {
                    // The caller's list is kept by reference; later changes to it do not reach the
                    // dictionary until Fields is assigned again.
                    fields = value;

                    PdfCosArray cosFields = CosAction[PdfNames.Fields] as PdfCosArray;

                    if (cosFields == null)
                    {
                        cosFields = new PdfCosArray();
                        CosAction[PdfNames.Fields] = cosFields;
                    }

                    // The existing array is cleared and refilled, so every holder of that array
                    // sees the new names.
                    cosFields.Clear();

                    for (int i = 0; i < fields.Count; i++)
                    {
                        PdfCosString cosField = new PdfCosString(fields[i]);
                        cosFields.Add(cosField);
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets value that indicates whether to reset or exclude fields from reset. 
        /// </summary>
        public bool ResetFields
        {
            get
            {
                // Bit 1 of Flags set means the listed fields are excluded from the reset, so a
                // missing Flags reads as true.
                return (CosAction.GetIntegerValueOrDefault("/Flags", 0) & (1)) != 1;
            }
            set
            {
                // This overwrites the whole Flags value, so any other bits are lost.
                int Flags = value ? 0 : 1;
                CosAction[PdfNames.Flags] = new PdfCosNumber(Flags);
            }
        }
    }
}
