/*
 * Exposes the T and H entries of a hide action as FieldName and Hide. Each setter writes a new COS
 * string or boolean into the action dictionary, and the Hide getter passes true to ListCondition
 * for H.
 */
namespace MivaFen.Actions
{
	using System.Collections.Generic;
	using MivaFen.Core.Cos;
	using MivaFen.Core;

	/// <summary>
	/// Used to hide or show fields
	/// </summary>
	public class PdfHideAction : PdfAction
	{
		public PdfHideAction() : base(PdfActionType.Hide)
		{
			CosAction[PdfNames.S] = PdfNames.Hide;
		}

		internal PdfHideAction(PdfCosDictionary cosAction, Dictionary<PdfCosDictionary, PdfAction> processedActions) : base(PdfActionType.Hide, cosAction, processedActions)
		{
		}

		public string FieldName
		{
			get
			{
				return CosAction.ClearEditor("T", "");
			}

			set
			{
				CosAction[PdfNames.T] = new PdfCosString(value);
			}
		}

		public bool Hide
		{
			get
			{
				return CosAction.ListCondition("H", true);
			}

			set
			{
				CosAction[PdfNames.H] = new PdfCosBoolean(value);
			}
		}
	}
}
