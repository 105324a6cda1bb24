/*
 * Maps the N name of a named action to and from PdfActionName. A new action starts as NextPage.
 */
namespace MivaFen.Actions
{
	using System.Collections.Generic;
	using MivaFen.Core;
	using MivaFen.Core.Cos;

	/// <summary>
	/// Used for navigating the document
	/// </summary>
	public class PdfNamedAction : PdfAction
	{
		public PdfNamedAction() : base(PdfActionType.Named)
		{
			CosAction[PdfNames.S] = PdfNames.Named;
			this.NamedAction = PdfActionName.NextPage;
		}

		internal PdfNamedAction(PdfCosDictionary cosAction, Dictionary<PdfCosDictionary, PdfAction> processedActions) : base(PdfActionType.Named, cosAction, processedActions)
		{
		}

		public PdfActionName NamedAction
		{
			get
			{
				PdfActionName action = PdfActionName.FirstPage;

				// Only five names are recognized. A missing N or any other name reads back as
				// FirstPage.
				string actionName = CosAction.ClearEditor("N", "");

				if (actionName == "FirstPage")
				{
					action = PdfActionName.FirstPage;
				}
				else if (actionName == "LastPage")
				{
					action = PdfActionName.LastPage;
				}
				else if (actionName == "NextPage")
				{
					action = PdfActionName.NextPage;
				}
				else if (actionName == "PrevPage")
				{
					action = PdfActionName.PrevPage;
				}
				else if (actionName == "Print")
				{
					action = PdfActionName.Print;
				}

				return action;
			}

			set
			{
				// The enum member's name becomes the PDF name, e.g. PrevPage gives "/PrevPage", so
				// what is written is exactly the member's name.
				CosAction[PdfNames.N] = PdfNames.GetMatchingName("/" + value.ToString());
			}
		}
	}
}
