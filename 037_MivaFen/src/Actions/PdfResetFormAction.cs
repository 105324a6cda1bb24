using System;
using System.Collections.Generic;
using System.Linq;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Actions
{
    /// <summary>
    /// Represents an interactive PDF action that resets form values.
    /// </summary>
    public class PdfResetFormAction : PdfAction
    {
        #region Instance members

        /// <summary>
        /// Contains names of the fields to be reset or excluded from resetting.
        /// </summary>
        protected List<string> fields;

        /// <summary>
        /// Creates a new instance of <see cref="PdfResetFormAction" /> class.
        /// </summary>      
        public PdfResetFormAction()
            : base(PdfActionType.ResetForm)
        {
            CosAction[PdfNames.S] = PdfNames.ResetForm;
            // A new action starts with an empty list, so Fields is never null right after
            // construction.
            fields = new List<string>();
        }

        internal PdfResetFormAction(PdfCosDictionary actionDictionary, Dictionary<PdfCosDictionary, PdfAction> loadedActions)
            : base(PdfActionType.ResetForm, actionDictionary, loadedActions)
        {
            fields = new List<string>();

            // Only string entries are kept, and any other element types in the array are skipped
            // silently.
            var fieldsArray = actionDictionary.GetKeyValueAsCosArray(PdfNames.Fields);

            if (fieldsArray != null)
            {
                for (var i = 0; i < fieldsArray.Length; i++)
                {
                    var fieldName = fieldsArray[i] as PdfCosString;

                    if (fieldName != null)
                    {
                        fields.Add(fieldName.Value);
                    }
                }
            }
        }

        /// <summary>
        /// Represent an array of names of the fields to be reset or excluded from resetting, depending on the value of the resetFields property.
        /// </summary>
        public List<string> Fields
        {
            get
            {
                return fields;
            }
            set
            {
                // Assigning null removes the Fields entry but leaves the previous list in the
                // field, so the getter still returns the old names.
                if (value == null)
                {
                    CosAction[PdfNames.Fields] = null;

                    return;
                }

                // The caller's list is stored as given, so later changes to it do not reach the
                // array until Fields is assigned again.
                fields = value;

                var array = CosAction[PdfNames.Fields] as PdfCosArray;

                if (array == null)
                {
                    array = new PdfCosArray();
                    CosAction[PdfNames.Fields] = array;
                }

                // The existing array is cleared and refilled so that it mirrors the list exactly.
                array.Clear();

                for (var i = 0; i < fields.Count; i++)
                {
                    var fieldName = new PdfCosString(fields[i]);
                    array.Add(fieldName);
                }
            }
        }

        /// <summary>
        /// If true, the Fields array indicates the fields to be reset; otherwise, the array indicates the fields to be excluded from resetting.
        /// </summary>
        public bool ResetFields
        {
            get
            {
                var value = true;

                var flags = CosAction.GetKeyValueAsInt(PdfNames.Flags, 0);

                // Bit 1 of Flags inverts the meaning of Fields: when set, the listed fields are
                // excluded from resetting.
                if ((flags & 0x00000001) == 0x00000001)
                {
                    value = false;
                }

                return value;
            }
            set
            {
                // The whole Flags value is overwritten, so any other bits that were set are lost.
                var flags = value ? 0 : 1;

                CosAction[PdfNames.Flags] = new PdfCosNumber(flags);
            }
        }

        #endregion
    }
}
