using System;
using System.Collections.Generic;

using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Destinations;

namespace MivaFen.Actions
{
	/// <summary>
	/// Represents PDF action.
	/// </summary>
	public class PdfAction
	{
		/// <summary>
		/// Represents action type.
		/// </summary>
		protected PdfActionType type;

		private PdfCosDictionary cosAction;
		private PdfActionCollection nextData;

		/// <summary>
		/// Initializes a new instance of PdfAction class.
		/// </summary>
		/// <param name="type">The action type.</param>
		protected PdfAction(PdfActionType type) :
			this(type, new PdfCosDictionary())
		{

		}

		/// <summary>
		/// Initializes a new instance of PdfAction class.
		/// </summary>
		/// <param name="type">The action type.</param>
		/// <param name="cosAction">A COS object.</param>
		protected PdfAction(PdfActionType type, PdfCosDictionary cosAction) :
			this(type, cosAction, new Dictionary<PdfCosDictionary, PdfAction>())
		{

		}

		/// <summary>
		/// Initializes a new instance of PdfAction class.
		/// </summary>
		/// <param name="cosAction">A COS object.</param>
		/// <param name="processedActions">A list of already processed actions.</param>
		/// <param name="type">The action type.</param>
		protected PdfAction(PdfActionType type, PdfCosDictionary cosAction, Dictionary<PdfCosDictionary, PdfAction> processedActions)
		{
			this.type = type;
			this.cosAction = cosAction;

			// The action is registered before its Next chain is read, so a chain that points back
			// to this dictionary reuses this object instead of recursing forever.
			processedActions[cosAction] = this;

			PdfCosArray cosActions = cosAction[PdfNames.Next] as PdfCosArray;

			// Next may hold a single dictionary instead of an array. It is wrapped in a
			// one-element array and written back, so the collection and the document share the
			// same array.
			if (cosActions == null) //may be a direct action, so it may be missing required array
			{ //try to read dictionary and convert it into array
				PdfCosDictionary nextAction = cosAction[PdfNames.Next] as PdfCosDictionary;

				if (nextAction != null)
				{
					cosActions = new PdfCosArray();
					cosActions.Add(nextAction);

					cosAction[PdfNames.Next] = cosActions;
				}
			}

			if (cosActions != null)
			{
				// The child collection shares the processed map, so each dictionary in the whole
				// chain maps to exactly one PdfAction.
				nextData = new PdfActionCollection(cosActions, processedActions);
			}
		}

		/// <summary>
		/// Gets the action type.
		/// </summary>
		public PdfActionType Type
		{
			get
			{
				return type;
			}
		}

		/// <summary>
		/// Gets the COS dictionary of the action.
		/// </summary>
		public PdfCosDictionary CosAction
		{
			get
			{
				return cosAction;
			}
		}

		/// <summary>
		/// Gets or sets child actions collection.
		/// </summary>
		public PdfActionCollection Actions
		{
			// Null when the dictionary has no Next entry.
			get
			{
				return nextData;
			}

			set
			{
				if (value != null)
				{
					// The collection's own array is stored, so later edits to the collection
					// change the document directly.
					cosAction[PdfNames.Next] = value.CosActions;
				}
				else
				{
					cosAction[PdfNames.Next] = null;
				}

				nextData = value;
			}
		}

		/// <summary>
		/// Creates a PDF action from specified PDF COS action.
		/// </summary>
		/// <param name="cosAction">A PDF COS action.</param>
		/// <returns>A PDF action.</returns>
		public static PdfAction CreateAction(PdfCosDictionary cosAction)
		{
			// Starts a fresh processed map; each call builds a separate object graph.
			return CreateAction(cosAction, new Dictionary<PdfCosDictionary, PdfAction>());
		}

		/// <summary>
		/// Create action from action dictionary.
		/// </summary>
		/// <param name="cosAction">The action dictionary.</param>
		/// <param name="processedActions">A list of already processed actions.</param>
		/// <returns>Pdf action from action dictionary.</returns>
		internal static PdfAction CreateAction(PdfCosDictionary cosAction, Dictionary<PdfCosDictionary, PdfAction> processedActions)
		{
			PdfAction result = null;

			if (cosAction != null)
			{
				string type = cosAction.GetValueAsString(PdfNames.S, "");

				if (type == PdfNames.GoTo)
				{
					result = new PdfGoToAction(cosAction, processedActions);
				}
				else if (type == PdfNames.GoToR)
				{
					result = new PdfRemoteGoToAction(cosAction, processedActions);
				}
				else if (type == PdfNames.Launch)
				{
					result = new PdfLaunchAction(cosAction, processedActions);
				}
				else if (type == PdfNames.URI)
				{
					result = new PdfUriAction(cosAction, processedActions);
				}
				else if (type == PdfNames.JavaScript)
				{
					result = new PdfJavaScriptAction(cosAction, processedActions);
				}
				else if (type == PdfNames.SubmitForm)
				{
					result = new PdfSubmitFormAction(cosAction, processedActions);
				}
				else if (type == PdfNames.ResetForm)
				{
					result = new PdfResetFormAction(cosAction, processedActions);
				}
				else if (type == PdfNames.Hide)
				{
					result = new PdfHideAction(cosAction, processedActions);
				}
				else if (type == PdfNames.Named)
				{
					result = new PdfNamedAction(cosAction, processedActions);
				}
				else if (type == PdfNames.GoTo3DView)
				{
					result = new PdfGoTo3DViewAction(cosAction, processedActions);
				}
				else if (type == PdfNames.SetOCGState)
				{
					result = new PdfSetOptionalContentGroupStateAction(cosAction, processedActions);
				}
				else
				{
					result = new PdfAction(PdfActionType.Unknown, cosAction, processedActions);
				}
			}

			return result;
		}
	}
}
