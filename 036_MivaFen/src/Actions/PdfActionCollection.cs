namespace MivaFen.Actions
{
	using System;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using MivaFen.Annotations;
	using MivaFen.Core;
	using MivaFen.Core.Cos;

	public class PdfActionCollection : Collection<PdfAction>
	{
		private PdfCosArray cosActions;

		public PdfActionCollection()
		{
			// Constructs an empty collection

			cosActions = new PdfCosArray();
		}

		internal PdfActionCollection(PdfCosArray cosActions, Dictionary<PdfCosDictionary, PdfAction> processedActions)
		{
			// Constructs collection from existing cos array
			// processedActions - dictionary containing already processed actions

			PdfAction action = null;

			this.cosActions = cosActions;

			for (int i = 0; i < cosActions.Length; i++)
			{
				PdfCosDictionary cosAction = cosActions[i] as PdfCosDictionary;

				if (cosAction != null)
				{
					// check whether this action was already processed
					// and use previous result if any

					if (processedActions.ContainsKey(cosAction))
					{
						action = processedActions[cosAction];
					}
					else
					{
						action = PdfAction.CreateAction(cosAction, processedActions);
					}

					// Non-dictionary entries are skipped, so the action is appended at the end of
					// the collection; the base insert avoids writing to the array being read.
					base.InsertItem(Count, action);
				}
			}
		}

		internal PdfCosArray CosActions
		{
			get
			{
				return cosActions;
			}
		}

		protected override void InsertItem(int index, PdfAction newAction)
		{
			base.InsertItem(index, newAction);

			// The dictionary is only inserted if absent, so adding an action already in the array
			// does not duplicate it.
			if (cosActions.IndexOf(newAction.CosAction) == -1)
			{
				cosActions.Insert(index, newAction.CosAction);
			}
		}

		protected override void SetItem(int index, PdfAction action)
		{
			PdfAction oldAction = this[index];

			base.SetItem(index, action);

			int cosIndex = cosActions.IndexOf(oldAction.CosAction);

			if (cosIndex != -1)
			{
				cosActions[cosIndex] = action.CosAction;
			}
		}

		protected override void RemoveItem(int index)
		{
			PdfAction removedAction = this[index];

			base.RemoveItem(index);

			// Removal is by dictionary, which removes the first matching entry in the array.
			cosActions.Remove(removedAction.CosAction);
		}

		protected override void ClearItems()
		{
			base.ClearItems();

			cosActions.Clear();
		}
	}
}
