using System;
using System.Collections.Generic;

using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Actions
{
    /// <summary>
    /// Represents an action that is performed as a result of user interaction. 
    /// </summary>
    public class PdfAction
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PdfAction" /> class.
        /// </summary>
        /// <param name="type"><see cref="T:MivaFen.Actions.PdfActionType" /> of the action.</param>
        protected PdfAction(PdfActionType type)
            :this(type, new PdfCosDictionary())
        {

        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfAction" /> class.
        /// </summary>
        /// <param name="type"><see cref="T:MivaFen.Actions.PdfActionType" /> of the action.</param>
        /// <param name="cosAction">Underlying low level PDF object.</param>
        protected PdfAction(PdfActionType type, PdfCosDictionary cosAction)
            : this(type, cosAction, new Dictionary<PdfCosDictionary, PdfAction>())
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfAction" /> class.
        /// </summary>
        /// <param name="type"><see cref="T:MivaFen.Actions.PdfActionType" /> of the action.</param>
        /// <param name="cosAction">Underlying low level PDF object.</param>
        /// <param name="processedActions">Collection of processed actions.</param>
        protected PdfAction(PdfActionType type, PdfCosDictionary cosAction, Dictionary<PdfCosDictionary, PdfAction> processedActions)
        {
            // Type and dictionary are set before the chain is read, so a later action in the chain
            // that points back here can be resolved to this fully bound instance.
            this.type = type;
            this.cosAction = cosAction;

            // This action is registered before its Next chain is built, so a chain that points
            // back to this dictionary reuses this instance instead of recursing forever.
            processedActions[cosAction] = this;

            // Next may hold either an array of actions or a single action dictionary; both shapes
            // are handled below.
            PdfCosArray cosNextActions = cosAction[PdfNames.Next] as PdfCosArray;

            if (cosNextActions == null)
            {
                PdfCosDictionary cosNextAction = cosAction[PdfNames.Next] as PdfCosDictionary;

                if (cosNextAction != null)
                {
                    // A single Next dictionary is wrapped in a new array and written back, so the
                    // document and the collection share one array from here on.
                    cosNextActions = new PdfCosArray();
                    cosNextActions.Add(cosNextAction);
                    cosAction[PdfNames.Next] = cosNextActions;
                }
            }

            // With no Next entry, Actions stays null rather than an empty collection.
            if (cosNextActions != null)
            {
                lastActions = new PdfActionCollection(cosNextActions, processedActions);
            }
        }

        /// <summary>
        /// The type of this action.
        /// </summary>
        protected PdfActionType type;

        /// <summary>
        /// Gets the type of this <see cref="PdfAction" />
        /// </summary>
        /// <value>The <see cref="T:MivaFen.Actions.PdfActionType" /> of this action.</value>
        public PdfActionType Type
        {
            get
            {
                return type;
            }
        }

        private PdfCosDictionary cosAction;

        /// <summary>
        /// Gets the actual instance of <see cref="T:MivaFen.Core.Cos.PdfCosDictionary" /> representing this action. 
        /// Values from the dictionary may be retrieved or new can be set.
        /// </summary>
        /// <value>Underlying low level PDF object.</value>
        public PdfCosDictionary CosAction
        {
            get
            {
                return cosAction;
            }
        }

        private PdfActionCollection lastActions;

        /// <summary>
        ///  Gets or sets the sequence of actions to be performed after the action is performed. 
        /// </summary>
        public PdfActionCollection Actions
        {
            get
            {
                return lastActions;
            }
            // Assigning a collection writes its own array into Next, so later edits to that
            // collection reach the document; null removes Next.
            set
            {
                if (value != null)
                {
                    cosAction[PdfNames.Next] = value.CosActions;
                }
                else
                {
                    cosAction[PdfNames.Next] = null;
                }

                lastActions = value;
            }
        }

        /// <summary>
        /// Creates new instance of <see cref="PdfAction" /> from underlying PDF object.
        /// </summary>
        /// <param name="cosAction">Underlying low level PDF object.</param>
        /// <returns>New instance of <see cref="PdfAction" />.</returns>
        public static PdfAction CreateAction(PdfCosDictionary cosAction)
        {
            return CreateAction(cosAction, new Dictionary<PdfCosDictionary, PdfAction>());
        }

        /// <summary>
        /// The processed map is shared across the whole chain, so each dictionary yields exactly
        /// one action object even when several Next entries reference it.
        /// </summary>
        internal static PdfAction CreateAction(PdfCosDictionary cosAction, Dictionary<PdfCosDictionary, PdfAction> processedActions)
        {
            PdfAction action = null;

            // A null dictionary gives a null action rather than throwing.
            if (cosAction != null)
            {
                // The S entry selects the subclass; a missing or unrecognised S yields a plain
                // action of type Unknown that still keeps its Next chain.
                string actionTypeName = cosAction.GetStringValueOrDefault("/S", "");

                if (actionTypeName == "/GoTo")
                {
                    action = new PdfGoToAction(cosAction, processedActions);
                }
                else if (actionTypeName == "/GoToR")
                {
                    action = new PdfRemoteGoToAction(cosAction, processedActions);
                }
                else if (actionTypeName == "/Launch")
                {
                    action = new PdfLaunchAction(cosAction, processedActions);
                }
                else if (actionTypeName == "/URI")
                {
                    action = new PdfUriAction(cosAction, processedActions);
                }
                else if (actionTypeName == "/JavaScript")
                {
                    action = new PdfJavaScriptAction(cosAction, processedActions);
                }
                else if (actionTypeName == "/SubmitForm")
                {
                    action = new PdfSubmitFormAction(cosAction, processedActions);
                }
                else if (actionTypeName == "/ResetForm")
                {
                    action = new PdfResetFormAction(cosAction, processedActions);
                }
                else if (actionTypeName == "/Hide")
                {
                    action = new PdfHideAction(cosAction, processedActions);
                }
                else if (actionTypeName == "/Named")
                {
                    action = new PdfNamedAction(cosAction, processedActions);
                }
                else if (actionTypeName == "/GoTo3DView")
                {
                    action = new PdfGoTo3DViewAction(cosAction, processedActions);
                }
                else if (actionTypeName == "/SetOCGState")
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
