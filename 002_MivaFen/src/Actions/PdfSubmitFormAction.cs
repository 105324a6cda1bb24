using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Actions
{
    /// <summary>
    /// Action that submits form data; each option is a bit of the /Flags number.
    /// </summary>
    public class PdfSubmitFormAction : PdfAction
        {
        #region Constructors

        public PdfSubmitFormAction()
            : base()
            {
            CosAction[PdfNames.S] = PdfNames.SubmitForm;
            fields = new List<string>();
            // Sets bit 1, the exclude bit, so a new action submits all fields.
            SubmitFields = false;
            DataFormat = PdfSubmitDataFormat.FDF;
            }


        internal PdfSubmitFormAction(PdfCosDictionary cosAction)
            : base(cosAction)
            {
            fields = new List<string>();
            // Only string entries in /Fields are collected; other entries are ignored.
            PdfCosArray array = cosAction.GetKeyValueAsArray("/Fields", null);
            if (array != null)
                {
                for (int i = 0; i < array.Length; i++)
                    {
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

        protected List<string> fields;

        /// <summary>
        /// Gets or sets the destination of submited data.
        /// </summary>
        public string Url
            {
            get
                {
                string filename = "";

                PdfCosDictionary dic = (CosAction[PdfNames.F] as PdfCosDictionary);
                if (dic != null)
                    {
                    filename = dic.GetKeyValueAsString("/F", "");
                    }
                else
                    filename = CosAction.GetKeyValueAsString("/F", "");

                return filename;
                }
            set
                {
                // A new specification is marked with the URL file system, so /F is taken as a URL
                // rather than a local path.
                PdfCosDictionary dic = (CosAction[PdfNames.F] as PdfCosDictionary);
                if (dic == null)
                    {
                    dic = new PdfCosDictionary();
                    dic[PdfNames.FS] = PdfNames.URL;
                    CosAction[PdfNames.F] = dic;
                    }
                dic[PdfNames.F] = new PdfCosString(value);
                }
            }

        /// <summary>
        /// Gets or sets the format in which the data will be submited by the PdfSubmitFormAction
        /// on execution.
        /// </summary>
        public PdfSubmitDataFormat DataFormat
            {
            get
                {
                PdfSubmitDataFormat dform = PdfSubmitDataFormat.FDF;

                int flags = CosAction.GetKeyValueAsInteger("/Flags", 0);
                // Bits are tested in this order: 256 for PDF, then 32 for XFDF, then 4 for HTML.
                // When several are set, the first one found wins, and FDF is used when none are
                // set.
                if ((flags & 256) == 256)
                    {
                    dform = PdfSubmitDataFormat.Pdf;
                    }
                else if ((flags & 32) == 32)
                    {
                    dform = PdfSubmitDataFormat.XFDF;
                    }
                else if ((flags & 4) == 4)
                    {
                    dform = PdfSubmitDataFormat.HTML;
                    }
                else
                    {
                    dform = PdfSubmitDataFormat.FDF;
                    }
                return dform;
                }
            set
                {
                // Only the three format bits are changed; every other flag keeps its value.
                int flags = CosAction.GetKeyValueAsInteger("/Flags", 0);

                switch (value)
                    {
                    // For example, flags 37 (32|4|1) set to FDF become 1.
                    case PdfSubmitDataFormat.FDF:
                        {
                        flags = flags & (~4);
                        flags = flags & (~32);
                        flags = flags & (~256);
                        break;
                        }
                    case PdfSubmitDataFormat.HTML:
                        {
                        flags = flags | 4;
                        flags = flags & (~32);
                        flags = flags & (~256);
                        break;
                        }
                    case PdfSubmitDataFormat.Pdf:
                        {
                        flags = flags & (~4);
                        flags = flags & (~32);
                        flags = flags | 256;
                        break;
                        }
                    case PdfSubmitDataFormat.XFDF:
                        {
                        flags = flags & (~4);
                        flags = flags | 32;
                        flags = flags & (~256);
                        break;
                        }
                    }

                CosAction[PdfNames.Flags] = new PdfCosNumber(flags);
                }
            }

        /// <summary>
        /// Gets or sets fields submited on executing PdfSubmitFormAction.
        /// </summary>
        public List<string> Fields
            {
            get
                {
                return fields;
                }
            set
                {
                // Setting null removes /Fields and empties the list.
                if (value == null)
                    {
                    CosAction[PdfNames.Fields] = null;
                    fields = new List<string>();
                    return;
                    }

                fields = value;
                PdfCosArray array = (CosAction[PdfNames.Fields] as PdfCosArray);
                // Names are written into the /Fields array, which is created when there is none.
                if (array == null)
                    {
                    array = new PdfCosArray();
                    CosAction[PdfNames.Fields] = array;
                    }
                if (array != null)
                    {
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
        /// Gets or sets value indicating whether PdfSubmitFormAction submit all form fields or
        /// fields specified in Fields property.
        /// </summary>
        /// <remarks>If includeOrExclude flag is <c>false</c>, then all form fields will be submited.</remarks>
        public bool SubmitFields
            {
            get
                {
                // Bit 1 set means the listed fields are excluded, so this returns true when the
                // bit is clear.
                return ((CosAction.GetKeyValueAsInteger("/Flags", 0) & 1) != 1);
                }
            set
                {
                int s = CosAction.GetKeyValueAsInteger("/Flags", 0);
                if (value)
                    {
                    // Masking with 65534 clears bit 1 but also drops any bits above 16 bits; 8192
                    // and lower survive.
                    s = s & 65534;
                    }
                else
                    {
                    s = s | 1;
                    }
                CosAction[PdfNames.Flags] = new PdfCosNumber(s);
                }
            }

        /// <summary>
        /// Gets or sets value indicating whether to submit non value fields.
        /// </summary>
        /// <remarks>This flag is valid of FDF format.</remarks>
        public bool IncludeNoValueFields
            {
            get
                {
                // Bit 2 means fields without a value are included.
                return ((CosAction.GetKeyValueAsInteger("/Flags", 0) & 2) == 2);
                }
            set
                {
                int s = CosAction.GetKeyValueAsInteger("/Flags", 0);
                if (value)
                    {
                    s = s | 2;
                    }
                else
                    {
                    s = s & (~2);
                    }
                CosAction[PdfNames.Flags] = new PdfCosNumber(s);
                }
            }

        /// <summary>
        /// Gets or sets value indicating whether to submit the data using HTTP GET request instead of POST.
        /// </summary>
        public bool UseHttpGet
            {
            get
                {
                // Bit 8 selects the GET method.
                return ((CosAction.GetKeyValueAsInteger("/Flags", 0) & 8) == 8);
                }
            set
                {
                int s = CosAction.GetKeyValueAsInteger("/Flags", 0);
                if (value)
                    {
                    s = s | 8;
                    }
                else
                    {
                    s = s & (~8);
                    }
                CosAction[PdfNames.Flags] = new PdfCosNumber(s);
                }
            }

        /// <summary>
        /// Gets or sets value indicating whether to include the coordinates of the mouse click
        /// that caused the PdfSubmitFormAction to be executed.
        /// </summary>
        public bool SubmitCoordinates
            {
            get
                {
                // Bit 16 includes the click coordinates.
                return ((CosAction.GetKeyValueAsInteger("/Flags", 0) & 16) == 16);
                }
            set
                {
                int s = CosAction.GetKeyValueAsInteger("/Flags", 0);
                if (value)
                    {
                    s = s | 16;
                    }
                else
                    {
                    s = s & (~16);
                    }
                CosAction[PdfNames.Flags] = new PdfCosNumber(s);
                }
            }

        /// <summary>
        /// Gets or sets value indicating whether to submit PDF with incremental update.
        /// </summary>
        /// <remarks>This flag is valid for PDF format.</remarks>
        public bool IncludeAppendSaves
            {
            get
                {
                // Bit 64 includes incremental updates and applies to the PDF format.
                return ((CosAction.GetKeyValueAsInteger("/Flags", 0) & 64) == 64);
                }
            set
                {
                int s = CosAction.GetKeyValueAsInteger("/Flags", 0);
                if (value)
                    {
                    s = s | 64;
                    }
                else
                    {
                    s = s & (~64);
                    }
                CosAction[PdfNames.Flags] = new PdfCosNumber(s);
                }
            }

        /// <summary>
        /// Gets or sets value indicating whether to include all annotations.
        /// </summary>
        /// <remarks>This flag is valid for PDF format.</remarks>
        public bool IncludeAnnotations
            {
            get
                {
                // Bit 128 includes annotations and applies to the PDF format.
                return ((CosAction.GetKeyValueAsInteger("/Flags", 0) & 128) == 128);
                }
            set
                {
                int s = CosAction.GetKeyValueAsInteger("/Flags", 0);
                if (value)
                    {
                    s = s | 128;
                    }
                else
                    {
                    s = s & (~128);
                    }
                CosAction[PdfNames.Flags] = new PdfCosNumber(s);
                }
            }

        /// <summary>
        /// Gets or sets value indicating whether to submit date fields in Canonical format.
        /// </summary>
        public bool UseCanonicalDateTimeFormat
            {
            get
                {
                // Bit 512 submits dates in canonical form.
                return ((CosAction.GetKeyValueAsInteger("/Flags", 0) & 512) == 512);
                }
            set
                {
                int s = CosAction.GetKeyValueAsInteger("/Flags", 0);
                if (value)
                    {
                    s = s | 512;
                    }
                else
                    {
                    s = s & (~512);
                    }
                CosAction[PdfNames.Flags] = new PdfCosNumber(s);
                }
            }

        /// <summary>
        /// Gets or sets value indicating whether to exclude annotations whose name begins with .
        /// underscore (_) character that were created in Acrobat or Adobe Reader.
        /// </summary>
        public bool ExcludeNonUserAnnotations
            {
            get
                {
                // Bit 1024 excludes annotations that were not created by the user.
                return ((CosAction.GetKeyValueAsInteger("/Flags", 0) & 1024) == 1024);
                }
            set
                {
                int s = CosAction.GetKeyValueAsInteger("/Flags", 0);
                if (value)
                    {
                    s = s | 1024;
                    }
                else
                    {
                    s = s & (~1024);
                    }
                CosAction[PdfNames.Flags] = new PdfCosNumber(s);
                }
            }

        /// <summary>
        /// Gets or sets value indicating whether to include PDF file in submission.
        /// </summary>
        public bool EmbedForm
            {
            get
                {
                // Bit 8192 embeds the form.
                return ((CosAction.GetKeyValueAsInteger("/Flags", 0) & 8192) == 8192);
                }
            set
                {
                int s = CosAction.GetKeyValueAsInteger("/Flags", 0);
                if (value)
                    {
                    s = s | 8192;
                    }
                else
                    {
                    s = s & (~8192);
                    }
                CosAction[PdfNames.Flags] = new PdfCosNumber(s);
                }
            }
        #endregion
        }
    }
