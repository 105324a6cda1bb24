/*
 * Models a PDF reset-form action. It keeps a list of field names in step with the action
 * dictionary's Fields array and exposes bit 1 of the Flags entry as a boolean. A new action starts
 * with an empty list, while a parsed action fills its list from the array's string entries.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using System;
using System.Collections.Generic;

namespace MivaFen.Actions
{
    public class PdfResetFormAction : PdfAction
    {
        protected List<string> fields;

        public PdfResetFormAction() : base(PdfActionType.ResetForm)
        {
            // Sets the S entry so that readers identify the dictionary as a reset-form action.
            CosAction[PdfNames.S] = PdfNames.ResetForm;
            fields = new List<string>();
        }

        internal PdfResetFormAction(PdfCosDictionary actionDictionary, Dictionary<PdfCosDictionary, PdfAction> parsedActions)
            : base(PdfActionType.ResetForm, actionDictionary, parsedActions)
        {
            fields = new List<string>();

            PdfCosArray cosFields = actionDictionary.GetArrayValue(PdfNames.Fields, null) as PdfCosArray;
            if (cosFields != null)
            {
                for (int index = 0; index < cosFields.Length; index++)
                {
                    // Entries that are not strings are skipped, so the list can be shorter than
                    // the array.
                    PdfCosString cosField = cosFields[index] as PdfCosString;
                    if (cosField != null)
                    {
                        fields.Add(cosField.Value);
                    }
                }
            }
        }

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
                    CosAction[PdfNames.Fields] = null;
                }
                else
                {
                    fields = value;
                    // An existing array is reused and cleared, so each assignment rebuilds the
                    // entry from the new list.
                    PdfCosArray cosFields = CosAction[PdfNames.Fields] as PdfCosArray;
                    if (cosFields == null)
                    {
                        cosFields = new PdfCosArray();
                        CosAction[PdfNames.Fields] = cosFields;
                    }
                    cosFields.Clear();
                    for (int index = 0; index < fields.Count; index++)
                    {
                        PdfCosString cosField = new PdfCosString(fields[index]);
                        cosFields.Add(cosField);
                    }
                }
            }
        }

        public bool ResetFields
        {
            get
            {
                uint flags = CosAction.GetFlagsValue(PdfNames.Flags, 0);
                // Bit 1 clear means the listed fields are reset, and set means every field except
                // those listed; for example, Flags 3 gives false.
                return (flags & 1) == 1 ? false : true;
            }
            set
            {
                // Writes the whole Flags value as either 0 or 1.
                var calc = value ? 0 : 1;
                CosAction[PdfNames.Flags] = new PdfCosNumber(calc);
            }
        }
    }
}
