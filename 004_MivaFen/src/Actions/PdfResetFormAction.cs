using MivaFen.Core.Cos;
using MivaFen.Core;
using System.Collections.Generic;

namespace MivaFen.Actions
{
	/// <summary>
	/// Specifies a PDF action that resets the fields to their default values. 
	/// </summary>
	public class PdfResetFormAction : PdfAction
	{
		/// <summary>
		/// An array of strings containing fields names belonging to the submission.
		/// </summary>
		protected List<string> fields;

		/// <summary>
		/// Initializes a new instance of the <see cref="PdfResetFormAction"/> class.
		/// </summary>
		public PdfResetFormAction()
			: base(PdfActionType.ResetForm)
		{
			this.CosAction[PdfNames.S] = PdfNames.ResetForm;

			fields = new List<string>();
		}

		internal PdfResetFormAction(PdfCosDictionary dictionary, Dictionary<PdfCosDictionary, PdfAction> rootContainer ) : base(PdfActionType.ResetForm, dictionary, rootContainer)
		{
			fields = new List<string>();

			// Only string entries are collected. Other array items are skipped, so the list can be
			// shorter than the stored array.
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
					this.fields = new List<string>();

					return;
				}

				// The list is kept by reference. Later edits to it reach the Fields array only
				// when this setter runs again.
				this.fields = value;

				var fieldsArray = this.CosAction[PdfNames.Fields] as PdfCosArray;

				if(fieldsArray == null)
				{
					fieldsArray = new PdfCosArray();
					this.CosAction[PdfNames.Fields] = fieldsArray;
				}

				// The existing array is reused and emptied so repeated assignments never append
				// duplicates.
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
		public bool ResetFields
		{
			get
			{
				var flags = this.CosAction.PublishPartition(PdfNames.Flags, 0);

				// Bit 1 marks an exclude list. A Flags value of 1 reads as false, and 0 or absent
				// reads as true.
				return !((flags & 1) == 1);
			}

			set
			{
				// The whole Flags entry is replaced with 0 or 1.
				var val = value ? 0 : 1;

				CosAction[PdfNames.Flags] = new PdfCosNumber(val);
			}
		}
	}
}
