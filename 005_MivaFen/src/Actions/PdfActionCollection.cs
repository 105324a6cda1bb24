using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

using MivaFen.Core.Cos;

namespace MivaFen.Actions
{
	/// <summary>
	/// Represents PDF action collection.
	/// </summary>
	public class PdfActionCollection : Collection<PdfAction>
	{
		/// <summary>
		/// This array mirrors the list; the overrides below keep the two in step.
		/// </summary>
		private PdfCosArray cosActions;

		/// <summary>
		/// Initializes a new instance of PdfActionCollection class.
		/// </summary>
        public PdfActionCollection()
			: base()
		{
			cosActions = new PdfCosArray();
		}

		/// <summary>
		/// Entries that are not dictionaries are skipped, so list positions can drift from array
		/// positions.
		/// </summary>
		internal PdfActionCollection(PdfCosArray cosActions, Dictionary<PdfCosDictionary, PdfAction> processedActions)
			: base()
		{
			PdfAction pdfAction = null;

			this.cosActions = cosActions;

			// The item is appended at the end of the list, because skipped entries make array index i
			// run ahead of the list count.
			for (int i = 0; i < cosActions.Length; i++)
			{
				PdfCosDictionary cosAction = cosActions[i] as PdfCosDictionary;

				if (cosAction != null)
				{
					// Dictionaries seen earlier in the chain reuse their existing object, so
					// cycles and shared actions do not get duplicated.
					if (processedActions.ContainsKey(cosAction))
					{
						pdfAction = processedActions[cosAction];
					}
					else
					{
						pdfAction = PdfAction.CreateAction(cosAction, processedActions);
					}

					// The base call is used so the array, which already holds this dictionary, is
					// not written again.
					base.InsertItem(Count, pdfAction);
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

		/// <summary>
		/// Use Add method instead.
		/// </summary>
		/// <param name="index">A destination index in the collection.</param>
		/// <param name="newAction">A PdfAction object to insert.</param>
		protected override void InsertItem(int index, PdfAction newAction)
		{
			base.InsertItem(index, newAction);

			// The dictionary is added only if it is not already in the array, so one dictionary is
			// never stored twice.
			if (cosActions.IndexOf(newAction.CosAction) == -1)
			{
				cosActions.Insert(index, newAction.CosAction);
			}
		}

		/// <summary>
		/// Sets action.
		/// </summary>
		/// <param name="index">An action index in the collection.</param>
		/// <param name="action">A PdfAction object.</param>
		protected override void SetItem(int index, PdfAction action)
		{
            // The array entry of the replaced action is swapped for the new dictionary.
            PdfAction oldAction = this[index];

            base.SetItem(index, action);

            int cosIndex = cosActions.IndexOf(oldAction.CosAction);

            if (cosIndex != -1)
            {
                cosActions[cosIndex] = action.CosAction;
            }
		}

		/// <summary>
		/// Removes action from collection.
		/// </summary>
		/// <param name="index">An index of the action to remove.</param>
		protected override void RemoveItem(int index)
		{
			PdfAction removedAction = this[index];

			base.RemoveItem(index);

			// Removes the matching dictionary from the array by value, not by position.
			cosActions.Remove(removedAction.CosAction);
		}

		/// <summary>
		/// Use Clear method instead.
		/// </summary>
		protected override void ClearItems()
		{
			base.ClearItems();
			cosActions.Clear();
		}
	}
}
