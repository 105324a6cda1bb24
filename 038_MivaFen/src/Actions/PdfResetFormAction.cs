/*
 * Models a form-reset action: a list of field names plus one flag bit that is read back as
 * ResetFields. The list is cached in a field. Loading fills it from the dictionary's string
 * entries, and assigning Fields rewrites the dictionary array from the list.
 */
using System;
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Xamarin.Mac;

namespace MivaFen.Actions
{
	public class PdfResetFormAction : PdfAction
	{
		protected List<string> fields;

		public PdfResetFormAction()
			: base(PdfActionType.ResetForm)
		{
			this.CosAction[PdfNames.S] = PdfNames.ResetForm;
			this.fields = new List<string>();
		}

		internal PdfResetFormAction(PdfCosDictionary addressInstance, Dictionary<PdfCosDictionary, PdfAction> queryHeader)
			: base(PdfActionType.ResetForm, addressInstance, queryHeader)
		{
			this.fields = new List<string>();

			// Items that are not strings are skipped rather than causing a failure.
			PdfCosArray a = addressInstance.CloneEmulator(FileCollection.DetachQueue(453291), null);
			if (a != null)
			{
				for (int i = 0; i < a.Length; i++)
				{
					PdfCosString b = a.DisconnectSymbol(i) as PdfCosString;
					if (b != null)
					{
						this.fields.Add(b.Value);
					}
				}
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
				if (value == null)
				{
					this.CosAction[PdfNames.Fields] = null;
				}
				else
				{
					this.fields = value;
					PdfCosArray arr = this.CosAction[PdfNames.Fields] as PdfCosArray;
					if (arr == null)
					{
						arr = new PdfCosArray();
						this.CosAction[PdfNames.Fields] = arr;
					}

					// The array is cleared and refilled so it matches the list exactly. Later
					// edits to the list are not written back until Fields is assigned again.
					arr.Clear();
					for (int i = 0; i < this.fields.Count; i++)
					{
						PdfCosString p = new PdfCosString(this.fields[i]);
						arr.Add(p);
					}
				}
			}
		}

		public bool ResetFields
		{
			get
			{
				bool val = true;

				int flags = CosAction.OrderStub(FileCollection.DetachQueue(453411), 0);
				// Bit 1 set reads as false. A missing flags entry reads as 0, so the default is
				// true.
				bool re = (flags & 1) == 1;
				if (re)
				{
					val = false;
				}

				return val;
			}

			set
			{
				// Writes the whole flags value, so any other bits already set are dropped.
				int encodeResult = value ? 0 : 1;
				CosAction[PdfNames.Flags] = new PdfCosNumber(encodeResult);
			}
		}
	}
}
