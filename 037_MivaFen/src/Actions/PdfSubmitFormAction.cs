using System;
using System.Collections.Generic;
using System.Linq;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Actions
{
    /// <summary>
    /// Represents an interactive PDF action that transmits selected form data to a remote web server.
    /// </summary>
    public class PdfSubmitFormAction : PdfAction
    {
        #region Instance members

        /// <summary>
        /// Contains names of the fields to be inlcuded or excluded from submit.
        /// </summary>
        protected List<string> fields;

        /// <summary>
        /// Creates a new instance of <see cref="PdfSubmitFormAction" /> class.
        /// </summary>
        public PdfSubmitFormAction()
            : base(PdfActionType.SubmitForm)
        {
            CosAction[PdfNames.S] = PdfNames.SubmitForm;
            fields = new List<string>();
            // The Flags bits are built up one setter at a time, each of which preserves bits it
            // does not own: SubmitFields sets bit 1 first, and DataFormat then clears the format
            // bits.
            SubmitFields = false;
            DataFormat = PdfSubmitDataFormat.FDF;

        }

        internal PdfSubmitFormAction(PdfCosDictionary actionDictionary, Dictionary<PdfCosDictionary, PdfAction> loadedActions)
            : base(PdfActionType.SubmitForm, actionDictionary, loadedActions)
        {
            fields = new List<string>();

            // Only string entries of Fields are loaded, and any other element types are dropped.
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
        /// Gets or sets the URL of the server that will process the submission.
        /// </summary>
        public string Url
        {
            get
            {
                var value = "";

                // F is read as a URL specification dictionary, or as a plain string when it is not
                // a dictionary.
                var specification = CosAction[PdfNames.F] as PdfCosDictionary;

                if (specification != null)
                {
                    value = specification.GetKeyValueAsString(PdfNames.F, "");
                }
                else
                {
                    value = CosAction.GetKeyValueAsString(PdfNames.F, "");
                }

                return value;
            }
            set
            {
                var specification = CosAction[PdfNames.F] as PdfCosDictionary;

                if (specification == null)
                {
                    specification = new PdfCosDictionary();
                    // A newly created specification is marked with FS = URL so that F is read as a
                    // URL rather than a file path.
                    specification[PdfNames.FS] = PdfNames.URL;
                    CosAction[PdfNames.F] = specification;
                }

                specification[PdfNames.F] = new PdfCosString(value);
            }
        }

        /// <summary>
        /// Gets or sets the type of submitted data.
        /// </summary>
        public PdfSubmitDataFormat DataFormat
        {
            get
            {
                var dataFormat = PdfSubmitDataFormat.FDF;

                var value = CosAction.GetKeyValueAsInt(PdfNames.Flags, 0);

                // When several format bits are set, the order of checks decides the result: 0x100
                // (Pdf) wins over 0x20 (XFDF), which wins over 0x04 (HTML); no format bit means
                // FDF.
                if ((value & 0x00000100) == 0x00000100)
                {
                    dataFormat = PdfSubmitDataFormat.Pdf;
                }
                else if ((value & 0x00000020) == 0x00000020)
                {
                    dataFormat = PdfSubmitDataFormat.XFDF;
                }
                else if ((value & 0x00000004) == 0x00000004)
                {
                    dataFormat = PdfSubmitDataFormat.HTML;
                }
                else
                {
                    dataFormat = PdfSubmitDataFormat.FDF;
                }

                return dataFormat;
            }
            set
            {
                // Each setter reads the current Flags and changes only its own bits, so the
                // independent options can be combined; for example, HTML with UseHttpGet gives
                // 0x04 | 0x08 = 0x0C.
                int newValue = CosAction.GetKeyValueAsInt(PdfNames.Flags, 0);

                switch (value)
                {
                    case PdfSubmitDataFormat.FDF:
                        // FDF is represented by the absence of all three format bits, so each of
                        // them is cleared.
                        newValue = newValue & ~0x00000004;
                        newValue = newValue & ~0x00000020;
                        newValue = newValue & ~0x00000100;
                        break;

                    case PdfSubmitDataFormat.HTML:
                        newValue = newValue | 0x00000004;
                        newValue = newValue & ~0x00000020;
                        newValue = newValue & ~0x00000100;
                        break;

                    case PdfSubmitDataFormat.Pdf:
                        newValue = newValue & ~0x00000004;
                        newValue = newValue & ~0x00000020;
                        newValue = newValue | 0x00000100;
                        break;

                    case PdfSubmitDataFormat.XFDF:
                        newValue = newValue | 0x00000020;
                        newValue = newValue & ~0x00000004;
                        newValue = newValue & ~0x00000100;
                        break;
                }
                CosAction[PdfNames.Flags] = new PdfCosNumber(newValue);
            }
        }

        /// <summary>
        /// Represent an array of names of the fields to be inlcuded or excluded from submit, depending on the value of the submitFields property.
        /// </summary>
        public List<string> Fields
        {
            get
            {
                return fields;
            }
            set
            {
                // Null removes the Fields entry from the dictionary but leaves the previous list
                // in the field.
                if (value == null)
                {
                    CosAction[PdfNames.Fields] = null;

                    return;
                }

                // The list is stored by reference, so later edits to it are not written out until
                // Fields is assigned again.
                fields = value;

                var array = CosAction[PdfNames.Fields] as PdfCosArray;

                if (array == null)
                {
                    array = new PdfCosArray();
                    CosAction[PdfNames.Fields] = array;
                }

                array.Clear();

                for (var i = 0; i < fields.Count; i++)
                {
                    var fieldName = new PdfCosString(fields[i]);
                    array.Add(fieldName);
                }
            }
        }

        /// <summary>
        /// If true, the Fields array indicates the fields to be include; otherwise, the array indicates the fields to be exclude from submit.
        /// </summary>
        public bool SubmitFields
        {
            get
            {
                var value = CosAction.GetKeyValueAsInt(PdfNames.Flags, 0);

                // Bit 1 set means the listed fields are excluded; a missing Flags entry reads as
                // 0, which means the list is included.
                return !((value & 0x00000001) == 0x00000001);
            }
            set
            {
                // Unlike the reset action, only bit 1 is touched here, so the format and option
                // bits survive.
                int newValue = CosAction.GetKeyValueAsInt(PdfNames.Flags, 0);

                if (value)
                {
                    newValue = newValue & ~0x00000001;
                }
                else
                {
                    newValue = newValue | 0x00000001;
                }

                CosAction[PdfNames.Flags] = new PdfCosNumber(newValue);
            }
        }

        /// <summary>
        /// If true, include fields that have no value.
        /// </summary>
        public bool IncludeNoValueFields
        {
            get
            {
                var value = CosAction.GetKeyValueAsInt(PdfNames.Flags, 0);

                // Bit 2 (0x02) covers fields that have no value.
                return (value & 0x00000002) == 0x00000002;
            }
            set
            {
                int newValue = CosAction.GetKeyValueAsInt(PdfNames.Flags, 0);

                if (value)
                {
                    newValue = newValue | 0x00000002;
                }
                else
                {
                    newValue = newValue & ~0x00000002;
                }

                CosAction[PdfNames.Flags] = new PdfCosNumber(newValue);
            }
        }

        /// <summary>
        /// If true, submit using an HTTP GET request; if false, submit using HTTP POST.
        /// </summary>
        public bool UseHttpGet
        {
            get
            {
                var value = CosAction.GetKeyValueAsInt(PdfNames.Flags, 0);

                // Bit 4 (0x08) selects GET instead of POST.
                return (value & 0x00000008) == 0x00000008;
            }
            set
            {
                int newValue = CosAction.GetKeyValueAsInt(PdfNames.Flags, 0);

                if (value)
                {
                    newValue = newValue | 0x00000008;
                }
                else
                {
                    newValue = newValue & ~0x00000008;
                }

                CosAction[PdfNames.Flags] = new PdfCosNumber(newValue);
            }
        }

        /// <summary>
        /// If true, submit mouse coordinates when submitting a form.
        /// Coordinates are relative to the field receiving the mouse action, with the origin at the top left corner of the field’s rectangle with x and y values increasing to the right and down, respectively
        /// </summary>
        public bool SubmitCoordinates
        {
            get
            {
                var value = CosAction.GetKeyValueAsInt(PdfNames.Flags, 0);

                // Bit 5 (0x10) covers the mouse coordinates.
                return (value & 0x00000010) == 0x00000010;
            }
            set
            {
                int newValue = CosAction.GetKeyValueAsInt(PdfNames.Flags, 0);

                if (value)
                {
                    newValue = newValue | 0x00000010;
                }
                else
                {
                    newValue = newValue & ~0x00000010;
                }

                CosAction[PdfNames.Flags] = new PdfCosNumber(newValue);
            }
        }

        /// <summary>
        /// If true, include incremental changes to the file (see 7.5.6, “Incremental Updates”) when generating the FDF file for submission.
        /// Meaningful only when the form is being submitted in Forms Data Format.
        /// </summary>
        public bool IncludeAppendSaves
        {
            get
            {
                var value = CosAction.GetKeyValueAsInt(PdfNames.Flags, 0);

                // Bit 7 (0x40) covers incremental saves.
                return (value & 0x00000040) == 0x00000040;
            }
            set
            {
                int newValue = CosAction.GetKeyValueAsInt(PdfNames.Flags, 0);

                if (value)
                {
                    newValue = newValue | 0x00000040;
                }
                else
                {
                    newValue = newValue & ~0x00000040;
                }

                CosAction[PdfNames.Flags] = new PdfCosNumber(newValue);
            }
        }

        /// <summary>
        /// If true, include all markup annotations along with form field data when generating the FDF file for submission.
        /// </summary>
        public bool IncludeAnnotations
        {
            get
            {
                var value = CosAction.GetKeyValueAsInt(PdfNames.Flags, 0);

                // Bit 8 (0x80) covers annotations.
                return (value & 0x00000080) == 0x00000080;
            }
            set
            {
                int newValue = CosAction.GetKeyValueAsInt(PdfNames.Flags, 0);

                if (value)
                {
                    newValue = newValue | 0x00000080;
                }
                else
                {
                    newValue = newValue & ~0x00000080;
                }

                CosAction[PdfNames.Flags] = new PdfCosNumber(newValue);
            }
        }

        /// <summary>
        /// If true, convert field values expressed as dates into the canonical format (described in the Acrobat JavaScript Scripting Guide).
        /// </summary>
        public bool UseCanonicalDateTimeFormat
        {
            get
            {
                var value = CosAction.GetKeyValueAsInt(PdfNames.Flags, 0);

                // Bit 10 (0x200) covers the canonical date format.
                return (value & 0x00000200) == 0x00000200;
            }
            set
            {
                int newValue = CosAction.GetKeyValueAsInt(PdfNames.Flags, 0);

                if (value)
                {
                    newValue = newValue | 0x00000200;
                }
                else
                {
                    newValue = newValue & ~0x00000200;
                }

                CosAction[PdfNames.Flags] = new PdfCosNumber(newValue);
            }
        }

        /// <summary>
        /// If true, exclude all non user annotations.
        /// </summary>
        public bool ExcludeNonUserAnnotations
        {
            get
            {
                var value = CosAction.GetKeyValueAsInt(PdfNames.Flags, 0);

                // Bit 11 (0x400) covers non-user annotations.
                return (value & 0x00000400) == 0x00000400;
            }
            set
            {
                int newValue = CosAction.GetKeyValueAsInt(PdfNames.Flags, 0);

                if (value)
                {
                    newValue = newValue | 0x00000400;
                }
                else
                {
                    newValue = newValue & ~0x00000400;
                }

                CosAction[PdfNames.Flags] = new PdfCosNumber(newValue);
            }
        }

        /// <summary>
        /// Governs whether to the submitted FDF is a document data or full PDF.
        /// </summary>
        public bool EmbedForm
        {
            get
            {
                var value = CosAction.GetKeyValueAsInt(PdfNames.Flags, 0);

                // 0x2000 is a separate bit from the 0x100 Pdf format bit, so both can be set
                // independently.
                return (value & 0x00002000) == 0x00002000;
            }
            set
            {
                int newValue = CosAction.GetKeyValueAsInt(PdfNames.Flags, 0);

                if (value)
                {
                    newValue = newValue | 0x00002000;
                }
                else
                {
                    newValue = newValue & ~0x00002000;
                }

                CosAction[PdfNames.Flags] = new PdfCosNumber(newValue);
            }
        }
        #endregion
    }
}
