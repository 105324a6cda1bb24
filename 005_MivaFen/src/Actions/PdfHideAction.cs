using System.Collections.Generic;

using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Actions
{
	/// <summary>
	/// Provides access to PDF Hide action.
	/// </summary>
	public class PdfHideAction : PdfAction
	{
		/// <summary>
		/// Initializes a new instance of the PdfHideAction class.
		/// </summary>
		public PdfHideAction() :
			base(PdfActionType.Hide)
		{
			CosAction[PdfNames.S] = PdfNames.Hide;
		}

		/// <summary>
		/// Initializes a new instance of PdfHideAction class.
		/// </summary>
		internal PdfHideAction(PdfCosDictionary cosAction, Dictionary<PdfCosDictionary, PdfAction> processedActions) :
			base(PdfActionType.Hide, cosAction, processedActions)
		{
		}

		/// <summary>
		/// Gets or sets the name of the field or annotation affected by the action.
		/// </summary>
		public string FieldName
		{
			get
			{
				// A missing T reads as an empty string.
				return CosAction.GetValueAsString(PdfNames.T, "");
			}

			set
			{
				CosAction[PdfNames.T] = new PdfCosString(value);
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the field or annotation is to be hidden or shown.
		/// </summary>
		public bool Hide
		{
			get
			{
				// A missing H reads as true, meaning hide.
				return CosAction.GetValueAsBool(PdfNames.H, true);
			}

			set
			{
				CosAction[PdfNames.H] = new PdfCosBoolean(value);
			}
		}
	}
}
