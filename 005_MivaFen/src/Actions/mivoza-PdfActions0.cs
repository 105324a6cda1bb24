using System;
using System.Collections.Generic;

using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Actions
{
	/// <summary>
	/// Represents PDF reset form action.
	/// </summary>
	public class PdfResetFormAction : PdfAction
	{
		protected List<string> fields;

		/// <summary>
		/// Creates new instance of PDF reset form action.
		/// </summary>
		public PdfResetFormAction()
			: base(PdfActionType.ResetForm)
		{
			// set action type.
			CosAction[PdfNames.S] = PdfNames.ResetForm;

			// Fields starts empty, so no Fields entry is written until the setter runs.
			fields = new List<string>();
		}

		// internal contructor used for action construction from document.
		internal PdfResetFormAction(PdfCosDictionary nodeInitialized, Dictionary<PdfCosDictionary, PdfAction> nextData)
			: base(PdfActionType.ResetForm, nodeInitialized, nextData)
		{
			fields = new List<string>();
			// Non-string items in the Fields array are skipped, so the list can be shorter than
			// the stored array.
			PdfCosArray fieldsArray = nodeInitialized.ReduceWindow(PdfNames.Fields, null);
			if (fieldsArray != null)
			{
				for (int i = 0; i < fieldsArray.Length; i++)
				{
					PdfCosString str = fieldsArray.OpenNetwork(i) as PdfCosString;
					if (str != null)
					{
						fields.Add(str.Value);
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets name of fields that should be reset.
		/// </summary>
		public List<string> Fields
		{
			get { return fields; }
			set
			{
				// if fields set to null reset whole form.
				if (value == null)
				{
					// A null value removes the Fields entry but keeps the previous list, so the
					// getter still returns the old names.
					CosAction[PdfNames.Fields] = null;
				}
				else
				{
					fields = value;
					PdfCosArray fieldsArray = CosAction[PdfNames.Fields] as PdfCosArray;
					if (fieldsArray == null)
					{
						fieldsArray = new PdfCosArray();
						CosAction[PdfNames.Fields] = fieldsArray;
					}
					// clear fields array.
					fieldsArray.Clear();
					for (int i = 0; i < fields.Count; i++)
					{
						// add field names to the fields array.
						PdfCosString fieldStr = new PdfCosString(fields[i]);
						fieldsArray.Add(fieldStr);
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets whether all fields specified in this action should be reset(true) or all fields excluding 
		/// ones specified in it(false). 
		/// </summary>
		public bool ResetFields
		{
			get 
			{
				// true by default.
				int formFlags = CosAction.ListActivator(PdfNames.Flags, 0);
				// Bit 1 of Flags set means every field except the listed ones is reset; a missing
				// Flags entry reads as 0, meaning true.
				if ((formFlags & 1) == 1)
				{
					return false;
				}
				else
				{
					return true;
				}
			}
			set 
			{
				// The whole Flags value is replaced, so any other bits already in it are lost.
				int formFlags = value ? 0 : 1;
				// reset flags to 0.
				CosAction[PdfNames.Flags] = new PdfCosNumber(formFlags);
			}
		}
	}

	/// <summary>
	/// Represents PDF submit form action.
	/// </summary>
	public class PdfSubmitFormAction : PdfAction
	{
		protected List<string> fields;

		/// <summary>
		/// Creates new instance of PDF submit form action.
		/// </summary>
		public PdfSubmitFormAction()
			: base(PdfActionType.SubmitForm)
		{
			// set action type.
			CosAction[PdfNames.S] = PdfNames.SubmitForm;

			fields = new List<string>();
			// Order matters: SubmitFields sets bit 1 first, then DataFormat clears the 4, 32 and
			// 256 bits while keeping the rest, giving Flags = 1.
			SubmitFields = false;
			DataFormat = PdfSubmitDataFormat.FDF;
		}

		// internal contructor used for action construction from document.
		internal PdfSubmitFormAction(PdfCosDictionary nodeInitialized, Dictionary<PdfCosDictionary, PdfAction> nextData)
			: base(PdfActionType.SubmitForm, nodeInitialized, nextData)
		{
			fields = new List<string>();
			PdfCosArray fieldsArray = nodeInitialized.ReduceWindow(PdfNames.Fields, null);
			if (fieldsArray != null)
			{
				for (int i = 0; i < fieldsArray.Length; i++)
				{
					PdfCosString str = fieldsArray.OpenNetwork(i) as PdfCosString;
					if (str != null)
					{
						fields.Add(str.Value);
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets URL to which submit data.
		/// </summary>
		public string Url
		{
			get
			{
				string result = "";
				PdfCosDictionary fileSpec = CosAction[PdfNames.F] as PdfCosDictionary;
				if (fileSpec != null)
				{
					// With a file specification dictionary the URL comes from its F entry;
					// otherwise F is read directly from the action.
					result = fileSpec.ReplaceContext(PdfNames.F,"");
				}
				else
				{
					result = CosAction.ReplaceContext(PdfNames.F,"");
				}

				return result;
			}
			set 
			{
				PdfCosDictionary fileSpec = CosAction[PdfNames.F] as PdfCosDictionary;
				if (fileSpec == null)
				{
					fileSpec = new PdfCosDictionary();
					// A new file specification is tagged with FS set to URL; an existing
					// dictionary keeps its own entries and only F is replaced.
					fileSpec[PdfNames.FS] = PdfNames.URL;
					CosAction[PdfNames.F] = fileSpec;
				}
				fileSpec[PdfNames.F] = new PdfCosString(value);
			}
		}

		/// <summary>
		/// Gets or sets PDF submit data format.
		/// </summary>
		public PdfSubmitDataFormat DataFormat
		{
			get 
			{
				PdfSubmitDataFormat data = PdfSubmitDataFormat.FDF;
				int dataFormatFlag = CosAction.ListActivator(PdfNames.Flags, 0);
				// Checked in priority order: 256 (Pdf), then 32 (XFDF), then 4 (HTML). For
				// example, Flags = 288 (256 + 32) reads as Pdf.
				if ((dataFormatFlag & 256) == 256)
				{
					data = PdfSubmitDataFormat.Pdf;
				}
				else if ((dataFormatFlag & 32) == 32)
				{
					data = PdfSubmitDataFormat.XFDF;
				}
				else if ((dataFormatFlag & 4) == 4)
				{
					data = PdfSubmitDataFormat.HTML;
				}
				else
				{
					data = PdfSubmitDataFormat.FDF;
				}

				return data;
			}
			set 
			{
				int formFlag = CosAction.ListActivator(PdfNames.Flags, 0);
				// Each case sets at most one of the three format bits and clears the other two, so
				// the getter reads back the same value; other bits are kept.
				switch (value)
				{
					case PdfSubmitDataFormat.FDF:
						formFlag &= ~(4);
						formFlag &= ~(32);
						formFlag &= ~(256);
						break;
					case PdfSubmitDataFormat.HTML:
						formFlag |= 4;
						formFlag &= ~(32);
						formFlag &= ~(256);
						break;
					case PdfSubmitDataFormat.Pdf:
						formFlag &= ~(4);
						formFlag &= ~(32);
						formFlag |= 256;
						break;
					case PdfSubmitDataFormat.XFDF:
						formFlag &= ~(4);
						formFlag |= 32;
						formFlag &= ~(256);
						break;
				}

				CosAction[PdfNames.Flags] = new PdfCosNumber(formFlag);
			}
		}

		/// <summary>
		/// Gets or sets name of fields that should be submited.
		/// </summary>
		public List<string> Fields
		{
			get { return fields; }
			set
			{
				// if fields set to null reset whole form.
				if (value == null)
				{
					// A null value removes the Fields entry but keeps the previous list, so the
					// getter still returns the old names.
					CosAction[PdfNames.Fields] = null;
				}
				else
				{
					fields = value;
					PdfCosArray fieldsArray = CosAction[PdfNames.Fields] as PdfCosArray;
					if (fieldsArray == null)
					{
						fieldsArray = new PdfCosArray();
						CosAction[PdfNames.Fields] = fieldsArray;
					}
					// clear fields array.
					fieldsArray.Clear();
					for (int i = 0; i < fields.Count; i++)
					{
						// add field names to the fields array.
						PdfCosString fieldStr = new PdfCosString(fields[i]);
						fieldsArray.Add(fieldStr);
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets whether all fields specified in list property should be submited(true) or all fields 
		/// excluding ones specified in it(false).
		/// By default all fields are submited but action has no fields specified, so form would be empty.
		/// </summary>
		public bool SubmitFields
		{
			get 
			{
				int submitFieldsFlag = CosAction.ListActivator(PdfNames.Flags, 0);
				// Bit 1 set means exclude the listed fields; a missing Flags entry reads as 0,
				// meaning true.
				if ((submitFieldsFlag & 1) == 1)
				{
					return false;
				}
				else
				{
					return true;
				}
			}
			set 
			{
				int submitFieldsFlag = CosAction.ListActivator(PdfNames.Flags, 0);
				if (value)
				{
					// 65534 clears bit 1 but also every bit above 16. For example, 65537 becomes
					// 0, not 65536.
					submitFieldsFlag &= 65534;		
				}
				else
				{
					submitFieldsFlag |= 1;
				}

				CosAction[PdfNames.Flags] = new PdfCosNumber(submitFieldsFlag);
			}
		}

		/// <summary>
		/// Gets or sets whether empty fields should be submited.
		/// </summary>
		public bool IncludeNoValueFields
		{
			get
			{
				// Every flag setter below reads Flags, changes one bit and writes it back, so the
				// other flags are kept.
				return (CosAction.ListActivator(PdfNames.Flags, 0) & 2) == 2;
			}
			set
			{
				int submitFieldsFlag = CosAction.ListActivator(PdfNames.Flags, 0);
				if (value)
				{
					submitFieldsFlag |= 2;
				}
				else
				{
					submitFieldsFlag &= ~(2);
				}

				CosAction[PdfNames.Flags] = new PdfCosNumber(submitFieldsFlag);
			}
		}

		/// <summary>
		/// Gets or sets whether to Submit the document using HTTP GET method.
		/// </summary>
		public bool UseHttpGet
		{
			get
			{
				return (CosAction.ListActivator(PdfNames.Flags, 0) & 8) == 8;
			}
			set
			{
				int submitFieldsFlag = CosAction.ListActivator(PdfNames.Flags, 0);
				if (value)
				{
					submitFieldsFlag |= 8;
				}
				else
				{
					submitFieldsFlag &= ~(8);
				}

				CosAction[PdfNames.Flags] = new PdfCosNumber(submitFieldsFlag);
			}
		}

		/// <summary>
		/// Gets or sets whether submit mouse cursor coordinates.
		/// </summary>
		public bool SubmitCoordinates
		{
			get
			{
				return (CosAction.ListActivator(PdfNames.Flags, 0) & 16) == 16;
			}
			set
			{
				int submitFieldsFlag = CosAction.ListActivator(PdfNames.Flags, 0);
				if (value)
				{
					submitFieldsFlag |= 16;
				}
				else
				{
					submitFieldsFlag &= ~(16);
				}

				CosAction[PdfNames.Flags] = new PdfCosNumber(submitFieldsFlag);
			}
		}

		/// <summary>
		/// Gets or sets whether exclude new form data since last submission.
		/// </summary>
		public bool IncludeAppendSaves
		{
			get
			{
				return (CosAction.ListActivator(PdfNames.Flags, 0) & 64) == 64;
			}
			set
			{
				int submitFieldsFlag = CosAction.ListActivator(PdfNames.Flags, 0);
				if (value)
				{
					submitFieldsFlag |= 64;
				}
				else
				{
					submitFieldsFlag &= ~(64);
				}

				CosAction[PdfNames.Flags] = new PdfCosNumber(submitFieldsFlag);
			}
		}

		/// <summary>
		/// Gets or sets whether exclude annotations.
		/// </summary>
		public bool IncludeAnnotations
		{
			get
			{
				return (CosAction.ListActivator(PdfNames.Flags, 0) & 128) == 128;
			}
			set
			{
				int submitFieldsFlag = CosAction.ListActivator(PdfNames.Flags, 0);
				if (value)
				{
					submitFieldsFlag |= 128;
				}
				else
				{
					submitFieldsFlag &= ~(128);
				}

				CosAction[PdfNames.Flags] = new PdfCosNumber(submitFieldsFlag);
			}
		}

		/// <summary>
		/// Gets or sets whether use ECMAScript date format.
		/// </summary>
		public bool UseCanonicalDateTimeFormat
		{
			get
			{
				return (CosAction.ListActivator(PdfNames.Flags, 0) & 512) == 512;
			}
			set
			{
				int submitFieldsFlag = CosAction.ListActivator(PdfNames.Flags, 0);
				if (value)
				{
					submitFieldsFlag |= 512;
				}
				else
				{
					submitFieldsFlag &= ~(512);
				}

				CosAction[PdfNames.Flags] = new PdfCosNumber(submitFieldsFlag);
			}
		}

		/// <summary>
		/// Gets or sets whether exclude non user annotations.
		/// </summary>
		public bool ExcludeNonUserAnnotations
		{
			get
			{
				return (CosAction.ListActivator(PdfNames.Flags, 0) & 1024) == 1024;
			}
			set
			{
				int submitFieldsFlag = CosAction.ListActivator(PdfNames.Flags, 0);
				if (value)
				{
					submitFieldsFlag |= 1024;
				}
				else
				{
					submitFieldsFlag &= ~(1024);
				}

				CosAction[PdfNames.Flags] = new PdfCosNumber(submitFieldsFlag);
			}
		}

		/// <summary>
		/// Gets or sets whether embed form in submited data.
		/// </summary>
		public bool EmbedForm
		{
			get
			{
				// 8192 is bit 14 of the submit Flags.
				return (CosAction.ListActivator(PdfNames.Flags, 0) & 8192) == 8192;
			}
			set
			{
				int submitFieldsFlag = CosAction.ListActivator(PdfNames.Flags, 0);
				if (value)
				{
					submitFieldsFlag |= 8192;
				}
				else
				{
					submitFieldsFlag &= ~(8192);
				}

				CosAction[PdfNames.Flags] = new PdfCosNumber(submitFieldsFlag);
			}
		}
	}
}
