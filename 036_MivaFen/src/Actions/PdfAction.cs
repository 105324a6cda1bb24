/*
 * Wraps one COS action dictionary and turns its Next entry into a PdfActionCollection of follow-up
 * actions. CreateAction picks a subclass from the S entry, and every constructor path ends in the
 * three-argument constructor, which records the new object in a map shared across the whole Next
 * graph. PdfActionCollection checks that map before creating an action, so a dictionary reached
 * twice, or a Next chain that loops back, yields the existing object instead of being built again.
 */
namespace MivaFen.Actions
{
	using System;
	using System.Collections.Generic;
	using MivaFen.Core;
	using MivaFen.Core.Cos;

	public class PdfAction
	{
		protected PdfActionType type;
		private PdfCosDictionary cosAction;
		private PdfActionCollection actions = null;

		protected PdfAction(PdfActionType type) : this(type, new PdfCosDictionary())
		{
		}

		protected PdfAction(PdfActionType type, PdfCosDictionary cosAction) : this(type, cosAction, new Dictionary<PdfCosDictionary, PdfAction>())
		{
		}

		protected PdfAction(PdfActionType type, PdfCosDictionary cosAction, Dictionary<PdfCosDictionary, PdfAction> processedActions)
		{
			this.type = type;

			this.cosAction = cosAction;

			// Registration comes before Next is read. Otherwise a Next chain pointing back to this
			// dictionary would build a new action for it and never stop.
			processedActions[cosAction] = this;

			PdfCosArray nextActionsArray = cosAction[PdfNames.Next] as PdfCosArray;

			if(nextActionsArray == null)
			{
				PdfCosDictionary nextAction = cosAction[PdfNames.Next] as PdfCosDictionary;

				if(nextAction != null)
				{
					nextActionsArray = new PdfCosArray();

					nextActionsArray.Add(nextAction);

					// A lone Next dictionary is rewritten in the dictionary itself as a
					// one-element array. The collection and the stored Next entry then share that
					// array, so later edits through Actions reach the document.
					cosAction[PdfNames.Next] = nextActionsArray;
				}	
			}

			// With no Next array or dictionary, actions stays null, so Actions returns null rather
			// than an empty collection.
			if(nextActionsArray != null)
			{
				actions = new PdfActionCollection(nextActionsArray, processedActions);
			}
		}

		public PdfActionType Type
		{
			get
			{
				return type;
			}
		}

		public PdfCosDictionary CosAction
		{
			get
			{
				return cosAction;
			}
		}

		/// <summary>
		/// The actions that should be performed after the action represented by this action dictionary.
		/// </summary>
		public PdfActionCollection Actions
		{
			get
			{
				return actions;
			}

			set
			{
				if (value != null)
				{
					// The collection's own array becomes the Next value, so later Add or Remove
					// calls on it stay in step with the dictionary.
					cosAction[PdfNames.Next] = value.CosActions;
				}
				else
				{
					cosAction[PdfNames.Next] = null;
				}

				actions = value;
			}
		}

		public static PdfAction CreateAction(PdfCosDictionary cosAction)
		{
			return CreateAction(cosAction, new Dictionary<PdfCosDictionary, PdfAction>());
		}

		internal static PdfAction CreateAction(PdfCosDictionary cosAction, Dictionary<PdfCosDictionary, PdfAction> processedActions)
		{
			PdfAction action = null;

			// A null dictionary returns null. An S value matching none of the names below falls
			// through to a base action of type Unknown.
			if (cosAction != null)
			{
				string actionType = cosAction.ClearEditor("S", "");

				if (actionType == "GoTo")
				{
					action = new PdfGoToAction(cosAction, processedActions);
				}
				else if (actionType == "GoToR")
				{
					action = new PdfRemoteGoToAction(cosAction, processedActions);
				}
				else if (actionType == "Launch")
				{
					action = new PdfLaunchAction(cosAction, processedActions);
				}
				else if (actionType == "URI")
				{
					action = new PdfUriAction(cosAction, processedActions);
				}
				else if (actionType == "JavaScript")
				{
					action = new PdfJavaScriptAction(cosAction, processedActions);
				}
				else if (actionType == "SubmitForm")
				{
					action = new PdfSubmitFormAction(cosAction, processedActions);
				}
				else if (actionType == "ResetForm")
				{
					action = new PdfResetFormAction(cosAction, processedActions);
				}
				else if (actionType == "Hide")
				{
					action = new PdfHideAction(cosAction, processedActions);
				}
				else if (actionType == "Named")
				{
					action = new PdfNamedAction(cosAction, processedActions);
				}
				else if (actionType == "GoTo3DView")
				{
					action = new PdfGoTo3DViewAction(cosAction, processedActions);
				}
				else if(actionType == "SetOCGState")
				{
					action = new PdfSetOptionalContentGroupStateAction(cosAction, processedActions);
				}
				else
				{
					action = new PdfAction(PdfActionType.Unknown, cosAction, processedActions);
				}
			}

			return action;
		}
	}
}
