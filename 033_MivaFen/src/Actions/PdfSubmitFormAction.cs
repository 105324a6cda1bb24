/*
 * Models a submit-form action over its COS dictionary, where most settings share one /Flags
 * integer. Each flag property reads /Flags, which counts as 0 when absent, changes only its own
 * bit or bits, and stores a new number back, so setters can run in any order without disturbing
 * one another. DataFormat owns bits 4, 32 and 256 together. Field names are kept in a managed list
 * beside the /Fields array, and Url writes a URL file specification under /F.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using System;
using System.Collections.Generic;
using System.Text;

namespace MivaFen.Actions
{
	/// <summary>
	/// Every value except FDF maps to one flag bit in DataFormat: HTML to 4, XFDF to 32 and Pdf to
	/// 256. FDF means all three bits are clear.
	/// </summary>
	public enum PdfSubmitDataFormat
	{
		HTML,
		FDF,
		XFDF,
		Pdf
	}

	public class PdfSubmitFormAction : PdfAction
	{
		/// <summary>
		/// Managed list of field names; the internal constructor fills it from /Fields and the
		/// Fields setter replaces it.
		/// </summary>
		protected System.Collections.Generic.List<string> fields;

		public PdfSubmitFormAction()
			: base(MivaFen.Actions.PdfActionType.SubmitForm)
		{
			CosAction[MivaFen.Core.PdfNames.S] = MivaFen.Core.PdfNames.SubmitForm;
            fields = new System.Collections.Generic.List<string>();
			// This sets bit 1, so a new action starts with /Flags 1. The DataFormat assignment
			// then clears bits 4, 32 and 256 and leaves the value at 1.
			this.SubmitFields = false;
			this.DataFormat = PdfSubmitDataFormat.FDF;
		}

        internal PdfSubmitFormAction(MivaFen.Core.Cos.PdfCosDictionary versionID,
                                                System.Collections.Generic.Dictionary<MivaFen.Core.Cos.PdfCosDictionary, MivaFen.Actions.PdfAction> lastData)
            : base(MivaFen.Actions.PdfActionType.SubmitForm, versionID, lastData)
        {
            fields = new System.Collections.Generic.List<string>();
            // Only string entries of /Fields are copied and any other item type is skipped, so the
            // list may hold fewer names than the array.
            var cosFields = versionID.GetArray("/Fields", null);

            if(cosFields != null)
            {
                for(var i = 0; i<cosFields.Length; i++)
                {
                    var cosField = cosFields.GetItem(i) as MivaFen.Core.Cos.PdfCosString;

                    if(cosField != null)
                    {
                        fields.Add(cosField.Value);
                    }
                }
            }
        }

        public string Url
        {
            get
            {
                // A dictionary under /F is read as a file specification and its inner /F string is
                // returned. Otherwise /F itself is read as a string, and an absent entry yields an
                // empty string.
                string data = "";
                var d = CosAction[MivaFen.Core.PdfNames.F] as MivaFen.Core.Cos.PdfCosDictionary;

                if(d != null)
                {
                    data = d.GetString("/F", "");
                }
                else
                {
                    data = CosAction.GetString("/F", "");
                }

                return data;
            }
            set
            {
                var d = CosAction[MivaFen.Core.PdfNames.F] as MivaFen.Core.Cos.PdfCosDictionary;

                // When /F is missing or is not a dictionary, a new one with /FS /URL replaces it,
                // so a plain /F string is discarded before the URL is stored inside.
                if(d == null)
                {
                    d = new PdfCosDictionary();
                    d[MivaFen.Core.PdfNames.FS] = MivaFen.Core.PdfNames.URL;
                    CosAction[MivaFen.Core.PdfNames.F] = d;
                }

                d[MivaFen.Core.PdfNames.F] = new MivaFen.Core.Cos.PdfCosString(value);
            }
        }

		public PdfSubmitDataFormat DataFormat
		{
			get
			{
				var dataFormat = PdfSubmitDataFormat.FDF;
				var flags = CosAction.GetInteger("/Flags", 0);

				// Bits are tested from highest to lowest, so 256 wins over 32 and 32 wins over 4;
				// for example, flags 36 (32 + 4) read as XFDF.
				if((flags & 256) == 256)
				{
					dataFormat = PdfSubmitDataFormat.Pdf;
				}
				else if((flags & 32) == 32)
				{
					dataFormat = PdfSubmitDataFormat.XFDF;
				}
				else if((flags & 4) == 4)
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
				var flags = CosAction.GetInteger("/Flags", 0);

                // Each case clears the other two format bits and sets its own while keeping all
                // other bits. A value outside the enum matches no case, so /Flags is written back
                // unchanged.
                switch(value)
                {
					case PdfSubmitDataFormat.FDF:
						flags &= ~4;
						flags &= ~32;
						flags &= ~256;
						break;
                    case PdfSubmitDataFormat.HTML:
						flags |= 4;
						flags &= ~32;
						flags &= ~256;
						break;
					case PdfSubmitDataFormat.Pdf:
						flags &= ~4;
						flags &= ~32;
						flags |= 256;
						break;
					case PdfSubmitDataFormat.XFDF:
						flags &= ~4;
						flags |= 32;
						flags &= ~256;
						break;
				}

				CosAction[MivaFen.Core.PdfNames.Flags] = new MivaFen.Core.Cos.PdfCosNumber(flags); 
			}
		}

		public System.Collections.Generic.List<string> Fields
		{
			get
			{
				// Returns the managed list itself, so adding to it does not change the /Fields
				// array.
				return fields;
			}
			set
			{
                // Null assigns null to /Fields and leaves the managed list as it was.
                if(value == null)
                {
                    CosAction[MivaFen.Core.PdfNames.Fields] = null;
                    return;
                }

                fields = value;

                var cosfields = CosAction[MivaFen.Core.PdfNames.Fields] as MivaFen.Core.Cos.PdfCosArray;

                // The array is rebuilt from the new list only when a /Fields array already exists;
                // otherwise only the managed list changes.
                if(cosfields != null)
                {
                    cosfields.Clear();

                    for (var i = 0; i < fields.Count; i++)
                    {
                        var f = new MivaFen.Core.Cos.PdfCosString(fields[i]);
                        cosfields.Add(f);
                    }
                }
			}
		}

		public bool SubmitFields
		{
			get
			{
                var flags = CosAction.GetInteger("/Flags", 0);
                // Reads true when bit 1 is clear, so an absent /Flags counts as submitting fields.
                return ((flags & 1) != 1);
			}
			set
			{
				var flags = CosAction.GetInteger("/Flags", 0);

                if(value)
                {
					// The mask 65534 keeps every bit from 2 to 32768 and clears bit 1, so flags 37
					// become 36.
					flags &= 65534;
                }
                else
                {
					flags |= 1;
                }

				CosAction[MivaFen.Core.PdfNames.Flags] = new MivaFen.Core.Cos.PdfCosNumber(flags);
			}
		}

		public bool IncludeNoValueFields
		{
			get
			{
                var flags = CosAction.GetInteger("/Flags", 0);
                // This property and the boolean properties after it each own one bit: 2 here, then
                // 8, 16, 64, 128, 512, 1024 and 8192. Setting a property ORs its bit in, and
                // clearing it ANDs with the complement.
                return ((flags & 2) == 2);
			}
			set
			{
				var flags = CosAction.GetInteger("/Flags", 0);
                 
                if(value)
                {
					flags |= 2;
                }
                else
                {
					flags &= ~2;
                }

				CosAction[MivaFen.Core.PdfNames.Flags] = new MivaFen.Core.Cos.PdfCosNumber(flags);
			}
		}

		public bool UseHttpGet
		{
			get
			{
                var flags = CosAction.GetInteger("/Flags", 0);
                return ((flags & 8) == 8);
			}
			set
			{
				var flags = CosAction.GetInteger("/Flags", 0);
                 
                if(value)
                {
					flags |= 8;
                }
                else
                {
					flags &= ~8;
                }

				CosAction[MivaFen.Core.PdfNames.Flags] = new MivaFen.Core.Cos.PdfCosNumber(flags);
			}
		}

		public bool SubmitCoordinates
		{
			get
			{
                var flags = CosAction.GetInteger("/Flags", 0);
                return ((flags & 16) == 16);
			}
			set
			{
				var flags = CosAction.GetInteger("/Flags", 0);
                 
                if(value)
                {
					flags |= 16;
                }
                else
                {
					flags &= ~16;
                }

				CosAction[MivaFen.Core.PdfNames.Flags] = new MivaFen.Core.Cos.PdfCosNumber(flags);
			}
		}

		public bool IncludeAppendSaves
		{
			get
			{
                var flags = CosAction.GetInteger("/Flags", 0);
                return ((flags & 64) == 64);
			}
			set
			{
				var flags = CosAction.GetInteger("/Flags", 0);
                 
                if(value)
                {
					flags |= 64;
                }
                else
                {
					flags &= ~64;
                }

				CosAction[MivaFen.Core.PdfNames.Flags] = new MivaFen.Core.Cos.PdfCosNumber(flags);
			}
		}

		public bool IncludeAnnotations
		{
			get
			{
                var flags = CosAction.GetInteger("/Flags", 0);
                return ((flags & 128) == 128);
			}
			set
			{
				var flags = CosAction.GetInteger("/Flags", 0);
                 
                if(value)
                {
					flags |= 128;
                }
                else
                {
					flags &= ~128;
                }

				CosAction[MivaFen.Core.PdfNames.Flags] = new MivaFen.Core.Cos.PdfCosNumber(flags);
			}
		}

		public bool UseCanonicalDateTimeFormat
		{
			get
			{
                var flags = CosAction.GetInteger("/Flags", 0);
                return ((flags & 512) == 512);
			}
			set
			{
				var flags = CosAction.GetInteger("/Flags", 0);
                 
                if(value)
                {
					flags |= 512;
                }
                else
                {
					flags &= ~512;
                }

				CosAction[MivaFen.Core.PdfNames.Flags] = new MivaFen.Core.Cos.PdfCosNumber(flags);
			}
		}

		public bool ExcludeNonUserAnnotations
		{
			get
			{
                var flags = CosAction.GetInteger("/Flags", 0);
                return ((flags & 1024) == 1024);
			}
			set
			{
				var flags = CosAction.GetInteger("/Flags", 0);
                 
                if(value)
                {
					flags |= 1024;
                }
                else
                {
					flags &= ~1024;
                }

				CosAction[MivaFen.Core.PdfNames.Flags] = new MivaFen.Core.Cos.PdfCosNumber(flags);
			}
		}

		public bool EmbedForm
		{
			get
			{
                var flags = CosAction.GetInteger("/Flags", 0);
                // Bit 8192 lies outside the bits DataFormat touches, so changing the format leaves
                // this bit as it is.
                return ((flags & 8192) == 8192);
			}
			set
			{
				var flags = CosAction.GetInteger("/Flags", 0);
                 
                if(value)
                {
					flags |= 8192;
                }
                else
                {
					flags &= ~8192;
                }

				CosAction[MivaFen.Core.PdfNames.Flags] = new MivaFen.Core.Cos.PdfCosNumber(flags);
			}
		}
	}
}
