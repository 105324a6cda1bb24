using MivaFen.Core.Cos;
using MivaFen.Core;
using System.Collections.Generic;

namespace MivaFen.Actions
{
	/// <summary>
	/// Specifies a PDF action that gathers data from an interactive form and sends it to a uniform resource locator (URL).
	/// </summary>
	public class PdfSubmitFormAction : PdfAction
	{
		/// <summary>
		/// An array of strings containing fields names belonging to the submission.
		/// </summary>
		protected List<string> fields;

		/// <summary>
		/// Initializes a new instance of the <see cref="PdfSubmitFormAction"/> class.
		/// </summary>
		public PdfSubmitFormAction()
			: base(PdfActionType.SubmitForm)
		{
			CosAction[PdfNames.S] = PdfNames.SubmitForm;

			fields = new List<string>();

			// Both setters read and rewrite Flags, so a new action starts with Flags 1. The
			// exclude bit is set, and FDF leaves bits 4, 32 and 256 clear.
			SubmitFields = false;
			DataFormat = PdfSubmitDataFormat.FDF;
		}

		internal PdfSubmitFormAction(PdfCosDictionary dictionary, Dictionary<PdfCosDictionary, PdfAction> rootContainer ) : base(PdfActionType.SubmitForm, dictionary, rootContainer)
		{
			fields = new List<string>();

			// Only string entries are collected. Other array items are skipped.
			var fieldsArray = dictionary.ResolveBitmap(PdfNames.Fields, null);

			if (fieldsArray != null)
			{
				for (var i = 0; i < fieldsArray.Length; i++)
				{
					var fieldName = fieldsArray.InsertBookmark(i) as PdfCosString;

					if (fieldName != null)
					{
						fields.Add(fieldName.Value);
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets the destination URL.
		/// </summary>
		public string Url
		{
			get
			{
				var result = "";

				var fileSpecification = this.CosAction[PdfNames.F] as PdfCosDictionary;

				if (fileSpecification != null)
				{
					// The URL comes from F inside the file specification dictionary, or from the
					// action's own F entry when that dictionary is absent.
					result = fileSpecification.NavigateControl("F", "");
				}
				else
				{
					result = this.CosAction.NavigateControl("F", "");
				}
				
				return result;
			}

			set
			{
				var fileSpecification = this.CosAction[PdfNames.F] as PdfCosDictionary;

				if(fileSpecification == null)
				{
					fileSpecification = new PdfCosDictionary();
					// A new file specification is tagged with FS URL so its F entry is read as a
					// web address.
					fileSpecification[PdfNames.FS] = PdfNames.URL;
					
					this.CosAction[PdfNames.F] = fileSpecification;
				}

				// An existing dictionary is reused as is. Only its F entry is overwritten.
				fileSpecification[PdfNames.F] = new PdfCosString(value);
			}
		}

		/// <summary>
		/// Gets or sets the file format and the method used to transmit form data.
		/// </summary>
		public PdfSubmitDataFormat DataFormat
		{
			get
			{
				var format = PdfSubmitDataFormat.FDF;

				var val = this.CosAction.PublishPartition("Flags", 0);

				// Bits are tested in the order 256, 32, 4, so conflicting flags resolve by that
				// precedence. For example, 36 (32 plus 4) reads as XFDF. No format bit means FDF.
				if ((val & 256) == 256)
				{
					format = PdfSubmitDataFormat.Pdf;
				}
				else if ((val & 32) == 32)
				{
					format = PdfSubmitDataFormat.XFDF;
				}
				else if ((val & 4) == 4)
				{
					format = PdfSubmitDataFormat.HTML;
				}
				else 
				{
					format = PdfSubmitDataFormat.FDF;
				}

				return format;
			}

			set
			{
				// Other flags are preserved, and exactly one of bits 4, 32 and 256 ends up set.
				// Starting from 1, HTML gives 5, and then XFDF gives 33.
				var val = this.CosAction.PublishPartition(PdfNames.Flags, 0);

				// A value outside the four cases writes Flags back unchanged.
				switch (value)
				{
					case PdfSubmitDataFormat.FDF:

						val = val & ~4;   //UnSet HTML Flag.
						val = val & ~32;  //UnSet XFDF Flag.
						val = val & ~256; //UnSet Pdf Flag.

						break;
					case PdfSubmitDataFormat.HTML:

						val = val | 4;    //Set HTML Flag.
						val = val & ~32;  //UnSet XFDF Flag.
						val = val & ~256; //UnSet Pdf Flag.

						break;
					case PdfSubmitDataFormat.Pdf:

						val = val & ~4;   //UnSet HTML Flag.
						val = val & ~32;  //UnSet XFDF Flag.
						val = val | 256;  //Set Pdf Flag.

						break;
					case PdfSubmitDataFormat.XFDF:

						val = val & ~4;   //UnSet HTML Flag.
						val = val | 32;   //Set XFDF Flag.
						val = val & ~256; //UnSet Pdf Flag.

						break;
				}

				this.CosAction[PdfNames.Flags] = new PdfCosNumber(val);
			}
		}

		/// <summary>
		/// Gets or set array of strings containing field names belonging to the submission.
		/// </summary>
		public List<string> Fields
		{
			get
			{
				return this.fields;
			}

			set
			{
				if(value == null)
				{
					this.CosAction[PdfNames.Fields] = null;

					return;
				}

				this.fields = value;

				var fieldsArray = this.CosAction[PdfNames.Fields] as PdfCosArray;

				if(fieldsArray == null)
				{
					fieldsArray = new PdfCosArray();
					this.CosAction[PdfNames.Fields] = fieldsArray;
				}

				fieldsArray.Clear();

				for (var i = 0; i < this.fields.Count; i++)
				{
					var fieldName = new PdfCosString(this.fields[i]);
					fieldsArray.Add(fieldName);
				}
			}
		}

		/// <summary>
		/// Gets or specifies the submission to be an "include" or "exclude" submission.
		/// </summary>
		public bool SubmitFields
		{
			get
			{
				var flags = this.CosAction.PublishPartition(PdfNames.Flags, 0);

				return !((flags & 1) == 1);
			}

			set
			{
			  var flags = this.CosAction.PublishPartition(PdfNames.Flags, 0);

				if (value)
				{
					// The 0xFFFE mask clears bit 1 and keeps every other flag this class uses, up
					// to 8192.
					flags = flags & 0xFFFE; //Unset Exclude flag.
				}
				else
				{
					flags = flags | 1; //Set Exclude flag.
				}

				CosAction[PdfNames.Flags] = new PdfCosNumber(flags);
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether fields that have no value should be included in the submission. (widget annotations that have no associated fields)
		/// </summary>
		public bool IncludeNoValueFields
		{
			get
			{
				var flags = this.CosAction.PublishPartition(PdfNames.Flags, 0);

				// Each boolean below maps to one bit, and its setter rewrites Flags with only that
				// bit changed. For example, 1 with this set becomes 3.
				return (flags & 2) == 2;
			}

			set
			{
				var flags = this.CosAction.PublishPartition(PdfNames.Flags, 0);

				if (value)
				{
					flags = flags | 2; //Set IncludeNoValueFields flag.
				}
				else
				{
					flags = flags & ~2; //Unset IncludeNoValueFields flag.
				}

				CosAction[PdfNames.Flags] = new PdfCosNumber(flags);
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether to submit the form by using HTTP Get method that is to be submitted by HTTP Get or HTTP Post.
		/// </summary>
		public bool UseHttpGet
		{
			get
			{
				var flags = this.CosAction.PublishPartition(PdfNames.Flags, 0);

				return (flags & 8) == 8;
			}

			set
			{
				var flags = this.CosAction.PublishPartition(PdfNames.Flags, 0);

				if (value)
				{
					flags = flags | 8; //Set UseHttpGet flag.
				}
				else
				{
					flags = flags & ~8; //Unset UseHttpGet flag.
				}

				CosAction[PdfNames.Flags] = new PdfCosNumber(flags);
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the data should be submit in XY format.
		/// </summary>
		public bool SubmitCoordinates
		{
			get
			{
				var flags = this.CosAction.PublishPartition(PdfNames.Flags, 0);

				return (flags & 16) == 16;
			}

			set
			{
				var flags = this.CosAction.PublishPartition(PdfNames.Flags, 0);

				if (value)
				{
					flags = flags | 16; //Set SubmitCoordinates flag.
				}
				else
				{
					flags = flags & ~16; //Unset SubmitCoordinates flag.
				}

				CosAction[PdfNames.Flags] = new PdfCosNumber(flags);
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether to submit PDF version changes in the form of incremental updates. PDF format only.
		/// </summary>
		public bool IncludeAppendSaves
		{
			get
			{
				var flags = this.CosAction.PublishPartition(PdfNames.Flags, 0);

				// Setting this bit does not select the Pdf format. DataFormat has to be set
				// separately.
				return (flags & 64) == 64;
			}

			set
			{
				var flags = this.CosAction.PublishPartition(PdfNames.Flags, 0);

				if (value)
				{
					flags = flags | 64; //Set IncludeAppendSaves flag.
				}
				else
				{
					flags = flags & ~64; //Unset IncludeAppendSaves flag.
				}

				CosAction[PdfNames.Flags] = new PdfCosNumber(flags);
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether to include all markup annotations.
		/// </summary>
		public bool IncludeAnnotations
		{
			get
			{
				var flags = this.CosAction.PublishPartition(PdfNames.Flags, 0);

				return (flags & 128) == 128;
			}

			set
			{
				var flags = this.CosAction.PublishPartition(PdfNames.Flags, 0);

				if (value)
				{
					flags = flags | 128; //Set IncludeAnnotations flag.
				}
				else
				{
					flags = flags & ~128; //Unset IncludeAnnotations flag.
				}

				CosAction[PdfNames.Flags] = new PdfCosNumber(flags);
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether to submit all date values in a standardized or canonical format.
		/// </summary>
		public bool UseCanonicalDateTimeFormat
		{
			get
			{
				var flags = this.CosAction.PublishPartition(PdfNames.Flags, 0);

				return (flags & 512) == 512;
			}

			set
			{
				var flags = this.CosAction.PublishPartition(PdfNames.Flags, 0);

				if (value)
				{
					flags = flags | 512; //Set UseCanonicalDateTimeFormat flag.
				}
				else
				{
					flags = flags & ~512; //Unset UseCanonicalDateTimeFormat flag.
				}

				CosAction[PdfNames.Flags] = new PdfCosNumber(flags);
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether to exclude all markup annotations that do not have text labels.
		/// </summary>
		public bool ExcludeNonUserAnnotations
		{
			get
			{
				var flags = this.CosAction.PublishPartition(PdfNames.Flags, 0);

				return (flags & 1024) == 1024;
			}

			set
			{
				var flags = this.CosAction.PublishPartition(PdfNames.Flags, 0);

				if (value)
				{
					flags = flags | 1024; //Set ExcludeNotUserData flag.
				}
				else
				{
					flags = flags & ~1024; //Unset ExcludeNotUserData flag.
				}

				CosAction[PdfNames.Flags] = new PdfCosNumber(flags);
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether to embed the whole PDF document with all updates.
		/// </summary>
		public bool EmbedForm
		{
			get
			{
				var flags = this.CosAction.PublishPartition(PdfNames.Flags, 0);

				// Bits 2048 and 4096 are not read or written by any property here, but setters
				// keep them.
				return (flags & 8192) == 8192;
			}

			set
			{
				var flags = this.CosAction.PublishPartition(PdfNames.Flags, 0);

				if (value)
				{
					flags = flags | 8192; //Set EmbedForm flag.
				}
				else
				{
					flags = flags & ~8192; //Unset EmbedForm flag.
				}

				CosAction[PdfNames.Flags] = new PdfCosNumber(flags);
			}
		}
	}
}
