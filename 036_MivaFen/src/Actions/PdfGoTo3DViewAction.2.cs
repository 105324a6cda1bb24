namespace MivaFen.Actions
{
	using System.Collections.Generic;
	using MivaFen.Core.Cos;
	using MivaFen.Core;

	/// <summary>
	/// This action sets the current view of a 3D annotation.
	/// </summary>
	public class PdfGoTo3DViewAction : PdfAction
	{
		public PdfGoTo3DViewAction() : base(PdfActionType.GoTo3DView)
		{
			CosAction[PdfNames.S] = PdfNames.GoTo3DView;
		}

		/// <summary>
		/// No extra entries are parsed; the view data stays in the raw dictionary.
		/// </summary>
		internal PdfGoTo3DViewAction(PdfCosDictionary cosAction, Dictionary<PdfCosDictionary, PdfAction> processedActions) : base(PdfActionType.GoTo3DView, cosAction, processedActions)
		{
		}
	}
}
