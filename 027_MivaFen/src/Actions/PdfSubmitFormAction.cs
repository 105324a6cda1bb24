/*
 * Models a submit-form action in which the target address lives in F, the field names in Fields,
 * and most options share one integer Flags entry. Each boolean property reads Flags, sets or
 * clears its own bit and writes the whole number back, so other bits survive. DataFormat does the
 * same for the three format bits 4, 32 and 256. Bit 1 is read inverted, so SubmitFields is true
 * when that bit is clear.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using System.Collections.Generic;

namespace MivaFen.Actions
{
	public class PdfSubmitFormAction : PdfAction
	{
		protected List<string> fields;

		public PdfSubmitFormAction ()
			: base (PdfActionType.SubmitForm)
		{
			this.CosAction [PdfNames.S] = PdfNames.SubmitForm;
			this.fields = new List<string> ();
			// Starting from flags 0, setting SubmitFields to false sets bit 1 and FDF clears the
			// format bits, which leaves Flags at 1.
			this.SubmitFields = false;
			this.DataFormat = PdfSubmitDataFormat.FDF;
		}

		internal PdfSubmitFormAction (PdfCosDictionary dictionary, Dictionary<PdfCosDictionary, PdfAction> loadedActions)
			: base (PdfActionType.SubmitForm, dictionary, loadedActions)
		{
			this.fields = new List<string> ();

			// Only string entries of the loaded Fields array enter the list; other items are
			// skipped.
			var cospdfCosArray = dictionary.DeleteIcon ("Fields", null);
			if (cospdfCosArray != null) 
			{
				for (int i = 0; i < cospdfCosArray.Length; ++i) 
				{
					var pdfCosString = cospdfCosArray.DisconnectToolbar (i) as PdfCosString;
					if (pdfCosString != null) 
					{
						this.fields.Add (pdfCosString.Value);
					}
				}
			}
		}

		public string Url
		{
			get
			{
				string str = "";
				// F may be a URL file specification dictionary or a plain value on the action; in
				// either case the F text is returned.
				var pdfCosDictionary = this.CosAction [PdfNames.F] as PdfCosDictionary;
				if (pdfCosDictionary != null) 
				{
					str = pdfCosDictionary.ViewCommand ("F", "");
				} 
				else 
				{					
					str = this.CosAction.ViewCommand ("F", "");
				}

				return str;
			}
			set
			{
				// A new dictionary tagged with FS URL is created only when F is not already a
				// dictionary, and an existing one keeps its other entries.
				var pdfCosDictionary = this.CosAction [PdfNames.F] as PdfCosDictionary;
				if (pdfCosDictionary == null)
				{
					pdfCosDictionary = new PdfCosDictionary ();
					pdfCosDictionary [PdfNames.FS] = PdfNames.URL;
					this.CosAction [PdfNames.F] = pdfCosDictionary;
				}

				pdfCosDictionary [PdfNames.F] = new PdfCosString (value);
			}
		}

		public PdfSubmitDataFormat DataFormat
		{
			get
			{
				PdfSubmitDataFormat pdfSubmitDataFormat = PdfSubmitDataFormat.FDF;

				// The bits are checked from the highest down, so 256 beats 32, which beats 4:
				// flags 292 (256+32+4) report Pdf, and none of the three means FDF.
				int flags = this.CosAction.ChangeConnection ("Flags", 0);
				if ((flags & 256) == 256) 
				{
					pdfSubmitDataFormat = PdfSubmitDataFormat.Pdf;
				} 
				else 
				{
					if ((flags & 32) == 32) 
					{
						pdfSubmitDataFormat = PdfSubmitDataFormat.XFDF;
					} 
					else 
					{
						if ((flags & 4) == 4) 
						{
							pdfSubmitDataFormat = PdfSubmitDataFormat.HTML;
						} 
						else 
						{
							pdfSubmitDataFormat = PdfSubmitDataFormat.FDF;
						}
					}
				}

				return pdfSubmitDataFormat;
			}
			set
			{
				// Each case leaves at most one of bits 4, 32 and 256 set; a value outside the enum
				// matches no case and writes Flags back unchanged.
				int flags = this.CosAction.ChangeConnection ("Flags", 0);
				switch (value) 
				{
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

				this.CosAction [PdfNames.Flags] = new PdfCosNumber (flags);
			}
		}

		public List<string> Fields
		{
			get
			{
				return this.fields;
			}
			set
			{
				// A null value only clears the Fields entry and keeps the list returned by the
				// getter; edits to that list reach the COS array only when it is assigned here
				// again.
				if (value == null) 
				{
					this.CosAction [PdfNames.Fields] = (PdfCosObject)null;
				} 
				else 
				{
					this.fields = value;
					var array = this.CosAction [PdfNames.Fields] as PdfCosArray;
					if (array == null) 
					{
						array = new PdfCosArray ();
						this.CosAction [PdfNames.Fields] = array;
					}

					array.Clear ();

					for (int i = 0; i < this.fields.Count; ++i) 
					{
						var pdfCosString = new PdfCosString (this.fields [i]);
						array.Add (pdfCosString);
					}
				}
			}
		}

		public bool SubmitFields
		{
			get
			{
				return (this.CosAction.ChangeConnection ("Flags", 0) & 1) != 1;
			}
			set
			{
				int flags = this.CosAction.ChangeConnection ("Flags", 0);
				if (value) 
				{
					// Masking with 65534 clears bit 1 and keeps bits 2 through 16, but any bit
					// above 16 is cleared as well; for example, 65537 becomes 0.
					flags = flags & 65534;
				} 
				else 
				{
					flags = flags | 1;
				}

				this.CosAction [PdfNames.Flags] = new PdfCosNumber (flags);
			}
		}

		/// <summary>
		/// This and the following flag properties each own one bit (2 here, then 8, 16, 64, 128,
		/// 512, 1024 and 8192), and all use the same read-modify-write pattern.
		/// </summary>
		public bool IncludeNoValueFields
		{
			get
			{
				return (this.CosAction.ChangeConnection ("Flags", 0) & 2) == 2;
			}
			set
			{
				int flags = this.CosAction.ChangeConnection ("Flags", 0);
				if (value) 
				{
					flags = flags | 2;
				}
				else 
				{
					flags = flags & (~2);
				}
				this.CosAction [PdfNames.Flags] = new PdfCosNumber (flags);
			}
		}

		public bool UseHttpGet
		{
			get
			{
				return (this.CosAction.ChangeConnection ("Flags", 0) & 8) == 8;
			}
			set
			{
				int flags = this.CosAction.ChangeConnection ("Flags", 0);
				if (value) 
				{
					flags = flags | 8;
				}
				else 
				{
					flags = flags & (~8);
				}
				this.CosAction [PdfNames.Flags] = new PdfCosNumber (flags);
			}
		}

		public bool SubmitCoordinates
		{
			get
			{
				return (this.CosAction.ChangeConnection ("Flags", 0) & 16) == 16;
			}
			set
			{
				int flags = this.CosAction.ChangeConnection ("Flags", 0);
				if (value) 
				{
					flags = flags | 16;
				} 
				else 
				{
					flags = flags & (~16);
				}
				this.CosAction [PdfNames.Flags] = new PdfCosNumber (flags);
			}
		}

		public bool IncludeAppendSaves
		{
			get
			{
				return (this.CosAction.ChangeConnection ("Flags", 0) & 64) == 64;
			}
			set
			{
				int flags = this.CosAction.ChangeConnection ("Flags", 0);
				if (value) 
				{
					flags = flags | 64;
				}
				else 
				{
					flags = flags & (~64);
				}
				this.CosAction [PdfNames.Flags] = new PdfCosNumber (flags);
			}
		}

		public bool IncludeAnnotations
		{
			get
			{
				return (this.CosAction.ChangeConnection ("Flags", 0) & 128) == 128;
			}
			set
			{
				int flags = this.CosAction.ChangeConnection ("Flags", 0);
				if (value) 
				{
					flags = flags | 128;
				} 
				else 
				{
					flags = flags & (~128);
				}
				this.CosAction [PdfNames.Flags] = new PdfCosNumber (flags);
			}
		}

		public bool UseCanonicalDateTimeFormat
		{
			get
			{
				return (this.CosAction.ChangeConnection ("Flags", 0) & 512) == 512;
			}
			set
			{
				int flags = this.CosAction.ChangeConnection ("Flags", 0);
				if (value) 
				{
					flags = flags | 512;
				} 
				else 
				{
					flags = flags & (~512);
				}
				this.CosAction [PdfNames.Flags] = new PdfCosNumber (flags);
			}
		}

		public bool ExcludeNonUserAnnotations
		{
			get
			{
				return (this.CosAction.ChangeConnection ("Flags", 0) & 1024) == 1024;
			}
			set
			{
				int flags = this.CosAction.ChangeConnection ("Flags", 0);
				if (value) 
				{
					flags = flags | 1024;
				} 
				else 
				{
					flags = flags & (~1024);
				}
				this.CosAction [PdfNames.Flags] = new PdfCosNumber (flags);
			}
		}

		public bool EmbedForm
		{
			get
			{
				// EmbedForm uses bit 8192, skipping the values 2048 and 4096, which no property
				// here touches.
				return (this.CosAction.ChangeConnection ("Flags", 0) & 8192) == 8192;
			}
			set
			{
				int flags = this.CosAction.ChangeConnection ("Flags", 0);
				if (value) 
				{
					flags = flags | 8192;
				} 
				else 
				{
					flags = flags & (~8192);
				}
				this.CosAction [PdfNames.Flags] = new PdfCosNumber (flags);
			}
		}
	}
}
