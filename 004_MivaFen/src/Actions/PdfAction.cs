/*
 * Wraps PDF action dictionaries in typed objects and keeps each action's Next chain in step with
 * the underlying COS data. CreateAction starts a parse: RebuildToolbar picks a subclass from the S
 * entry, and each subclass constructor chains into the base constructor. The base constructor
 * registers the new wrapper in a shared dictionary-to-action map and then builds a
 * PdfActionCollection from Next. That collection calls RebuildToolbar again for each dictionary it
 * has not yet seen, so an action reached twice within one parse is wrapped once. Later edits to
 * the collection are mirrored into the COS array that Next points to.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Actions
{
    public class PdfAction
    {
        /// <summary>
        /// Assigned only by the constructors and exposed read-only through Type.
        /// </summary>
        protected PdfActionType type;

        /// <summary>
        /// Every property of this class and its subclasses reads and writes this dictionary
        /// directly, so setting a property edits the document object rather than a copy held here.
        /// </summary>
        private PdfCosDictionary cosDictionary;

        /// <summary>
        /// Stays null when the dictionary had neither an array nor a dictionary under Next at
        /// construction and nothing has been assigned, so callers of Actions must allow for null.
        /// </summary>
        private PdfActionCollection nextActions;

        /// <summary>
        /// Used by the public subclass constructors, which then write their own S entry into the
        /// new empty dictionary.
        /// </summary>
        protected PdfAction(PdfActionType type) : this(type, new PdfCosDictionary())
        {
        }

        protected PdfAction(PdfActionType type, PdfCosDictionary cosAction) : this(type, cosAction, new Dictionary<PdfCosDictionary, PdfAction>())
        {
        }

        /// <summary>
        /// The map is shared across one whole parse so that every wrapper built during it can be
        /// found again by its dictionary.
        /// </summary>
        protected PdfAction(PdfActionType type, PdfCosDictionary cosAction, Dictionary<PdfCosDictionary, PdfAction> processedActions)
        {
            this.type = type;
            this.cosDictionary = cosAction;

            // Registration has to come before Next is read: if a Next chain leads back to this
            // dictionary, the collection finds it in the map and reuses this object instead of
            // constructing it again without end.
            processedActions[cosAction] = this;

            PdfCosArray actionArray = cosAction[PdfNames.Next] as PdfCosArray;

            if (actionArray == null)
            {
                // A single Next dictionary is rewritten into a one-element array and stored back,
                // so reading an action changes the document and the collection can always bind to
                // an array.
                PdfCosDictionary actionDictionary = cosAction[PdfNames.Next] as PdfCosDictionary;

                if (actionDictionary != null)
                {
                    actionArray = new PdfCosArray();
                    actionArray.Add(actionDictionary);
                    cosAction[PdfNames.Next] = actionArray;
                }
            }

            if (actionArray != null)
            {
                // This recurses through RebuildToolbar for each dictionary in the array that is
                // not already in the map.
                nextActions = new PdfActionCollection(actionArray, processedActions);
            }
        }

        /// <summary>
        /// Gets action PdfActionType.
        /// </summary>
        public PdfActionType Type
        {
            get
            {
                return type;
            }
        }

        /// <summary>
        /// Gets action PdfCosDictionary.
        /// </summary>
        public PdfCosDictionary CosAction
        {
            get
            {
                return cosDictionary;
            }
        }

        /// <summary>
        /// Gets or sets next actions.
        /// </summary>
        public PdfActionCollection Actions
        {
            get
            {
                return nextActions;
            }

            set
            {
                // Next and the collection are pointed at the same array, so later list edits reach
                // the document; null is assigned to Next when the collection is cleared.
                if (value != null)
                {
                    cosDictionary[PdfNames.Next] = value.OpenNode;
                }
                else
                {
                    cosDictionary[PdfNames.Next] = null;
                }

                nextActions = value;
            }
        }

        /// <summary>
        /// Creates PdfAction from PdfCosDictionary. Creates specific PdfAction based on action cos dictionary content.
        /// </summary>
        public static PdfAction CreateAction(PdfCosDictionary cosAction)
        {
            // Each call starts a fresh map, so reuse of wrappers extends only across the actions
            // reached from this one dictionary.
            return RebuildToolbar(cosAction, new Dictionary<PdfCosDictionary, PdfAction>());
        }

        internal static PdfAction RebuildToolbar(PdfCosDictionary cosAction, Dictionary<PdfCosDictionary, PdfAction> processedActions)
        {
            // Stays null for null input, which is what CreateAction returns in that case.
            PdfAction result = null;

            if (cosAction != null)
            {
                // S is compared with each known action name in turn; any other value ends in the
                // Unknown wrapper, which still parses Next.
                string actionType = cosAction.NavigateControl(PdfNames.S, "");

                if (actionType == PdfNames.GoTo)
                {
                    result = new PdfGoToAction(cosAction, processedActions);
                }
                else if (actionType == PdfNames.GoToR)
                {
                    result = new PdfRemoteGoToAction(cosAction, processedActions);
                }
                else if (actionType == PdfNames.Launch)
                {
                    result = new PdfLaunchAction(cosAction, processedActions);
                }
                else if (actionType == PdfNames.Uri)
                {
                    result = new PdfUriAction(cosAction, processedActions);
                }
                else if (actionType == PdfNames.JavaScript)
                {
                    result = new PdfJavaScriptAction(cosAction, processedActions);
                }
                else if (actionType == PdfNames.SubmitForm)
                {
                    result = new PdfSubmitFormAction(cosAction, processedActions);
                }
                else if (actionType == PdfNames.ResetForm)
                {
                    result = new PdfResetFormAction(cosAction, processedActions);
                }
                else if (actionType == PdfNames.Hide)
                {
                    result = new PdfHideAction(cosAction, processedActions);
                }
                else if (actionType == PdfNames.Named)
                {
                    result = new PdfNamedAction(cosAction, processedActions);
                }
                else if (actionType == PdfNames.GoTo3DView)
                {
                    result = new PdfGoTo3DViewAction(cosAction, processedActions);
                }
                else if (actionType == PdfNames.SetOCGState)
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

    /// <summary>
    /// List of actions backed by a COS array; once assigned through PdfAction.Actions, that array
    /// is the Next value, so insertions, replacements and removals here change the document.
    /// </summary>
    public class PdfActionCollection : System.Collections.ObjectModel.Collection<PdfAction>
    {
        private PdfCosArray cosArray;

        /// <summary>
        /// The new array is attached to nothing until the collection is assigned to an action's
        /// Actions property.
        /// </summary>
        public PdfActionCollection()
        {
            cosArray = new PdfCosArray();
        }

        internal PdfActionCollection(PdfCosArray cosArray, Dictionary<PdfCosDictionary, PdfAction> processedActions)
        {
            PdfAction currentAction = null;

            this.cosArray = cosArray;
            
            // Entries that are not dictionaries are skipped.
            for (int index = 0; index < cosArray.Length; index++)
            {
                var cosAction = cosArray[index] as PdfCosDictionary;

                if (cosAction != null)
                {
                    // A dictionary already wrapped in this parse is reused, which is what stops
                    // cyclic Next chains.
                    if (processedActions.ContainsKey(cosAction))
                    {
                        currentAction = processedActions[cosAction];
                    }
                    else
                    {
                        currentAction = PdfAction.RebuildToolbar(cosAction, processedActions);
                    }

                    // base.InsertItem bypasses the override below, because these dictionaries are
                    // already in the array and must not be inserted again.
                    base.InsertItem(index, currentAction);
                }
            }
        }

        internal PdfCosArray OpenNode
        {
            get
            {
                return cosArray;
            }
        }

        protected override void InsertItem(int index, PdfAction newAction)
        {
            base.InsertItem(index, newAction);

            // An action whose dictionary is already in the array joins the list but is not added
            // to the array a second time.
            if (cosArray.IndexOf(newAction.CosAction) == -1)
            {
                cosArray.Insert(index, newAction.CosAction);
            }
        }

        protected override void SetItem(int index, PdfAction action)
        {
            // Captured before base.SetItem, since afterwards this index returns the new action.
            PdfAction oldAction = this[index];

            base.SetItem(index, action);

            // The new dictionary takes the old one's array position: an old dictionary at position
            // 2 is removed and the new one inserted at 2. If the old one is not found, the array
            // is left as it is.
            int cosIndex = cosArray.IndexOf(oldAction.CosAction);

            if (cosIndex != -1)
            {
                cosArray.Remove(oldAction.CosAction);
                cosArray.Insert(cosIndex, action.CosAction);
            }
        }

        protected override void RemoveItem(int index)
        {
            // Read before removal for the same reason as in SetItem.
            PdfAction removedAction = this[index];

            base.RemoveItem(index);

            // Removed by value, not by index, since list and array positions need not match.
            cosArray.Remove(removedAction.CosAction);
        }

        protected override void ClearItems()
        {
            base.ClearItems();

            cosArray.Clear();
        }
    }
}
