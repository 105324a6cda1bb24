/*
 * Models an action that opens a destination in another file, backed by an action dictionary. When
 * loaded from an existing dictionary, the destination entry is read either as an explicit page
 * destination array or as a named destination string. The file name lives in a file specification
 * sub-dictionary that is created on first assignment. Reading the file name also accepts a plain
 * entry stored directly on the action.
 */
using System;
using System.Collections.Generic;
using MivaFen.Core.Cos;
using MivaFen.Core;
using MivaFen.Destinations;
using MivaFen.Xamarin.Mac;

namespace MivaFen.Actions
{
	public class PdfRemoteGoToAction : PdfAction
	{
		private string urlHandle;
		private PdfPageNumberDestination currentCategory;

		public PdfRemoteGoToAction()
			: base(PdfActionType.RemoteGoTo)
		{
			this.CosAction[PdfNames.S] = PdfNames.GoToR;
		}

		internal PdfRemoteGoToAction(PdfCosDictionary addressInstance, Dictionary<PdfCosDictionary, PdfAction> queryHeader)
			: base(PdfActionType.RemoteGoTo, addressInstance, queryHeader)
		{
			// The destination entry is either an array or a string, and each cast yields null for
			// the other form, so at most one field is filled.
			PdfCosArray a = addressInstance[PdfNames.D] as PdfCosArray;
			if (a != null)
			{
				this.currentCategory = new PdfPageNumberDestination(a);
			}

			PdfCosString b = addressInstance[PdfNames.D] as PdfCosString;
			if (b != null)
			{
				this.urlHandle = b.Value;
			}
		}

		internal string ProcessLine
		{
			get { return urlHandle; }
		}

		public PdfPageNumberDestination Destination
		{
			get
			{
				return currentCategory;
			}

			set
			{
				// Assigning the same instance again skips rewriting the dictionary.
				if (currentCategory != value)
				{
					currentCategory = value;

					if (currentCategory == null)
					{
						this.CosAction[PdfNames.D] = null;
					}
					else
					{
						this.CosAction[PdfNames.D] = currentCategory.ChangeNode;
					}
				}
			}
		}

		public string FileName
		{
			get
			{
				string a = "";
				PdfCosDictionary b = this.CosAction[PdfNames.F] as PdfCosDictionary;

				if (b != null)
				{
					// Prefers the Unicode name entry and falls back to the plain one when it is
					// empty or missing.
					a = b.GetKeyValueAsString(PdfNames.UF, "");

					if (a == "")
					{
						a = b.GetKeyValueAsString(PdfNames.F, "");
					}
				}
				else
				{
					a = this.CosAction.GetKeyValueAsString(PdfNames.F, "");
				}

				return a;
			}

			set
			{
				PdfCosDictionary a = this.CosAction[PdfNames.F] as PdfCosDictionary;
				if (a == null)
				{
					a = new PdfCosDictionary();
					a[PdfNames.Type] = PdfNames.Filespec;
					this.CosAction[PdfNames.F] = a;
				}

				a[PdfNames.F] = new PdfCosString(value);
				a[PdfNames.UF] = new PdfCosString(value);
			}
		}

		public bool NewWindow
		{
			get
			{
				return this.CosAction.EditActivator(FileCollection.DetachQueue(455007), false);
			}

			set
			{
				this.CosAction[PdfNames.NewWindow] = new PdfCosBoolean(value);
			}
		}
	}
}
