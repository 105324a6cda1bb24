using System.Collections.Generic;

using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Actions
{
	/// <summary>
	/// Provides access to PDF Named action.
	/// </summary>
	public class PdfNamedAction : PdfAction
	{
		/// <summary>
		/// Initializes a new instance of the PdfNamedAction class.
		/// </summary>
		public PdfNamedAction() :
			base(PdfActionType.Named)
		{
			CosAction[PdfNames.S] = PdfNames.Named;
			// New named actions default to NextPage so that N is always present.
			NamedAction = PdfActionName.NextPage;
		}

		/// <summary>
		/// Initializes a new instance of PdfNamedAction class.
		/// </summary>
		internal PdfNamedAction(PdfCosDictionary cosAction, Dictionary<PdfCosDictionary, PdfAction> processedActions) :
			base(PdfActionType.Named, cosAction, processedActions)
		{

		}

		/// <summary>
		/// Gets or sets a named action.
		/// </summary>
		public PdfActionName NamedAction
		{
			get
			{
				// A missing or unlisted name reads as FirstPage.
				PdfActionName namedAction = PdfActionName.FirstPage;
				string name = CosAction.GetValueAsString(PdfNames.N, "");

				if (name == PdfNames.FirstPage)
				{
					namedAction = PdfActionName.FirstPage;
				}
				else if (name == PdfNames.LastPage)
				{
					namedAction = PdfActionName.LastPage;
				}
				else if (name == PdfNames.NextPage)
				{
					namedAction = PdfActionName.NextPage;
				}
				else if (name == PdfNames.PrevPage)
				{
					namedAction = PdfActionName.PrevPage;
				}
				else if (name == PdfNames.Print)
				{
					namedAction = PdfActionName.Print;
				}

				return namedAction;
			}

			set
			{
				// The enum name gets the name's leading slash before the lookup, so enum members
				// must match the PDF names.
				CosAction[PdfNames.N] = PdfNames.GetMatchingName("/" + value.ToString());
			}
		}
	}
}
