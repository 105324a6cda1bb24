/*
 * Models a reset-form action whose Fields entry lists field names and whose Flags entry decides
 * whether those fields are reset or excluded. The loading constructor copies only string entries
 * from Fields into a list and skips other items.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using System.Collections.Generic;

namespace MivaFen.Actions
{
	public class PdfResetFormAction : PdfAction
	{
		protected List<string> fields;

		public PdfResetFormAction ()
			: base (PdfActionType.ResetForm)
		{
			this.CosAction [PdfNames.S] = PdfNames.ResetForm;
			this.fields = new List<string> ();
		}

		internal PdfResetFormAction (PdfCosDictionary dictionary, Dictionary<PdfCosDictionary, PdfAction> loadedActions)
			: base (PdfActionType.ResetForm, dictionary, loadedActions)
		{
			this.fields = new List<string> ();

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

		/// <summary>
		/// The getter hands out the live list; changes made through it reach the COS array only
		/// when the list is assigned back here, which clears and refills the existing array.
		/// </summary>
		public List<string> Fields
		{
			get
			{
				return this.fields;
			}
			set
			{
				// A null value only touches the Fields entry; the list returned by the getter
				// stays as it was.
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
						var pdfCosString = new PdfCosString (fields [i]);
						array.Add (pdfCosString);
					}
				}
			}
		}

		public bool ResetFields
		{
			get
			{
				return (this.CosAction.ChangeConnection ("Flags", 0) & 1) != 1;
			}
			set
			{
				// The whole Flags value becomes 0 or 1, so true writes 0 and false writes 1.
				var flags = !value ? 1 : 0;
				this.CosAction [PdfNames.Flags] = new PdfCosNumber (flags);
			}
		}
	}
}
