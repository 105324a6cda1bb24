#region Using Directives

using System;
using System.Collections.Generic;
using MivaFen.Annotations;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Destinations;

#if LOGGING
using MivaFen.Logging;
#endif
#endregion

namespace MivaFen.Actions
{
    /// <summary>
    /// Base class for all actions.
    /// </summary>
    public class PdfAction
    {
        /// <summary>
        /// Get type of action.
        /// </summary>
        protected PdfActionType type;
        PdfCosDictionary cosAction;
        PdfActionCollection nextActions;

        /// <summary>
        /// Creates new instance of <code>PdfAction</code> class.
        /// </summary>
        /// <param name="type">Type of action.</param>
        protected PdfAction(PdfActionType type) : this (type, new PdfCosDictionary())
        {
        }

        /// <summary>
        /// Creates new instance of <code>PdfAction</code> class.
        /// </summary>
        /// <param name="type">Type of action.</param>
        protected PdfAction(PdfActionType type, PdfCosDictionary cosAction) : this(type, cosAction, new Dictionary<PdfCosDictionary, PdfAction>())
        {
        }

        /// <summary>
        /// Creates new instance of <code>PdfAction</code> class.
        /// </summary>
        /// <param name="type">Type of action.</param>
        protected PdfAction(PdfActionType type, PdfCosDictionary cosAction, Dictionary<PdfCosDictionary, PdfAction> processedActions)
        {
            this.type = type;
            this.cosAction = cosAction;
            processedActions[cosAction] = this;

            PdfCosArray nextActionsArray = this.cosAction[PdfNames.Next] as PdfCosArray;
            if (nextActionsArray == null)
            {
                PdfCosDictionary nextActionDictionary = this.cosAction[PdfNames.Next] as PdfCosDictionary;
                if (nextActionDictionary != null)
                {
                    nextActionsArray = new PdfCosArray();
                    nextActionsArray.Add(nextActionDictionary);
                    this.cosAction[PdfNames.Next] = nextActionsArray;
                }
            }

            if (nextActionsArray != null)
            {
                this.nextActions = new PdfActionCollection(nextActionsArray, processedActions);
            }
        }

        /// <summary>
        /// Gets type of action.
        /// </summary>
        public PdfActionType Type
        {
            get { return this.type; }
        }

        /// <summary>
        /// Gets raw action for advanced mode.
        /// </summary>
        public PdfCosDictionary CosAction
        {
            get { return this.cosAction; }
        }

        /// <summary>
        /// Get or set next actions.
        /// </summary>
        public PdfActionCollection Actions
        {
            get { return this.nextActions; }
            set
            {
                if (value != null)
                {
                    this.cosAction[PdfNames.Next] = value.BatchBuildMethod;
                }
                else
                {
                    this.cosAction[PdfNames.Next] = null;
                }

                this.nextActions = value;
            }
        }

        /// <summary>
        /// Creates action from dictionary.
        /// </summary>
        public static PdfAction CreateAction(PdfCosDictionary cosAction)
        {
            return CheckBuilder(cosAction, new Dictionary<PdfCosDictionary, PdfAction>());
        }

        /// <summary>
        /// Creates action from dictionary, sharing the already processed actions.
        /// </summary>
        internal static PdfAction CheckBuilder(PdfCosDictionary cosAction, Dictionary<PdfCosDictionary, PdfAction> processedActions)
        {
            PdfAction action = null;
            if (cosAction != null)
            {
                string actionName = cosAction.DetachIcon(PdfNames.S, "");

                if (actionName == PdfNames.GoTo)
                {
                    action = new PdfGoToAction(cosAction, processedActions);
                }
                else if (actionName == PdfNames.GoToR)
                {
                    action = new PdfRemoteGoToAction(cosAction, processedActions);
                }
                else if (actionName == PdfNames.Launch)
                {
                    action = new PdfLaunchAction(cosAction, processedActions);
                }
                else if (actionName == PdfNames.URI)
                {
                    action = new PdfUriAction(cosAction, processedActions);
                }
                else if (actionName == PdfNames.JavaScript)
                {
                    action = new PdfJavaScriptAction(cosAction, processedActions);
                }
                else if (actionName == PdfNames.SubmitForm)
                {
                    action = new PdfSubmitFormAction(cosAction, processedActions);
                }
                else if (actionName == PdfNames.ResetForm)
                {
                    action = new PdfResetFormAction(cosAction, processedActions);
                }
                else if (actionName == PdfNames.Hide)
                {
                    action = new PdfHideAction(cosAction, processedActions);
                }
                else if (actionName == PdfNames.Named)
                {
                    action = new PdfNamedAction(cosAction, processedActions);
                }
                else if (actionName == PdfNames.GoTo3DView)
                {
                    action = new PdfGoTo3DViewAction(cosAction, processedActions);
                }
                else if (actionName == PdfNames.SetOCGState)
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

    /// <summary>
    /// Represents collection of actions.
    /// </summary>
    public class PdfActionCollection : System.Collections.ObjectModel.Collection<PdfAction>
    {
        PdfCosArray cosArray;

        /// <summary>
        /// Creates new instance of <code>PdfActionCollection</code> class.
        /// </summary>    
        public PdfActionCollection() : base()
        {
            this.cosArray = new PdfCosArray();
        }

        /// <summary>
        /// Creates new instance of <code>PdfActionCollection</code> class.
        /// </summary>
        internal PdfActionCollection(PdfCosArray cosArray, Dictionary<PdfCosDictionary, PdfAction> processedActions) : base()
        {
            PdfAction action = null;
            this.cosArray = cosArray;
            for (int i = 0; i < cosArray.Length; i++)
            {
                PdfCosDictionary actionDictionary = cosArray[i] as PdfCosDictionary;
                if (actionDictionary != null)
                {
                    if (processedActions.ContainsKey(actionDictionary))
                    {
                        action = processedActions[actionDictionary];
                    }
                    else
                    { 
                        action = PdfAction.CheckBuilder(actionDictionary, processedActions);
                    }

                    base.InsertItem(i, action);
                }
            }
        }

        internal PdfCosArray BatchBuildMethod
        {
            get { return this.cosArray; }
        }

        /// <summary>
        /// Inserts new action.
        /// </summary>
        protected override void InsertItem(int index, PdfAction newAction)
        {
            base.InsertItem(index, newAction);
            if (this.cosArray.IndexOf(newAction.CosAction) == -1)
            { 
                this.cosArray.Insert(index, newAction.CosAction);
            }
        }

        /// <summary>
        /// Set item at index as specified action.
        /// </summary>
        protected override void SetItem(int index, PdfAction action)
        {
            PdfAction oldAction = this[index];
            base.SetItem(index, action);
            int cosIndex = this.cosArray.IndexOf(oldAction.CosAction);
            if (cosIndex != -1)
            {
                this.cosArray.RemoveAt(cosIndex);
            }
            else
            {
                cosIndex = index;
            }
            this.cosArray.Insert(cosIndex, action.CosAction);
        }

        /// <summary>
        /// Removes item at index.
        /// </summary>
        protected override void RemoveItem(int index)
        {
            PdfAction removedAction = this[index];
            base.RemoveItem(index);
            this.cosArray.Remove(removedAction.CosAction);
        }

        /// <summary>
        /// Removes all items form collection.
        /// </summary>
        protected override void ClearItems()
        {
            base.ClearItems();
            this.cosArray.Clear();
        }
    }

    /// <summary>
    /// Represents action which can be used to set the current view of the 3D artwork.
    /// </summary>
    public class PdfGoTo3DViewAction : PdfAction
    {
        Pdf3DView view;
        Pdf3DAnnotation targetAnnotation;

        /// <summary>
        /// Creates new instance of <code>PdfGoTo3DViewAction</code> class.
        /// </summary>
        public PdfGoTo3DViewAction() : base(PdfActionType.GoTo3DView)
        {
            CosAction[PdfNames.S] = PdfNames.GoTo3DView;
        }

        internal PdfGoTo3DViewAction(PdfCosDictionary cosAction, Dictionary<PdfCosDictionary, PdfAction> processedActions) : base(PdfActionType.GoTo3DView, cosAction, processedActions)
        {
        }

        /// <summary>
        /// Gets or sets the target view to be set.        
        /// </summary>
        /// <value>
        /// <para>Null reference if the Target view is not specified by 3D views dictionary defined on the target 3D annotation.</para>
        /// <para>The Default value is null.</para>
        /// </value>
        public Pdf3DView View
        {
            get { return this.view; }
            set
            {
                this.view = value;
                if (value != null)
                {
                    CosAction[PdfNames.V] = value.CheckBuilder;
                }
                else
                {
                    CosAction[PdfNames.V] = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets target view to be set, specified by zero-relative index.
        /// </summary>
        /// <value>
        /// <para>Target view to be set, specified by zero-relative index in the 3D views dictionary defined on the target 3D annotation.</para>
        /// <para>Default value is -1. -1 value means that the instance has no view index associated.</para>
        /// </value>
        public int ViewIndex
        {
            get
            {
                return CosAction.AddQueue(PdfNames.V, -1);
            }
            set
            {
                if (value < 0)
                {
                    CosAction[PdfNames.V] = null;
                }
                else
                {
                    CosAction[PdfNames.V] = new PdfCosNumber(value);
                }
            }
        }

        /// <summary>
        /// Gets or sets the name string of the target view.
        /// </summary>
        /// <value>
        /// <para>Name string of the target view in the 3D views dictionary defined on the target 3D annotation.</para>
        /// <para>The Default value is null.</para>
        /// <para>Supported standard values: "Annotation", "Model", "Best Fit", "Current View", "Initial View" or any custom string.</para>
        /// </value>
        public string ViewName
        {
            get
            {
                return this.CosAction.DetachIcon(PdfNames.V, "");
            }
            set
            {
                if (value != null)
                {
                    if (value == PdfNames.BestFit || value == PdfNames.Current || value == PdfNames.Initial || value == PdfNames.Model || value == PdfNames.Annot)
                    {
                        this.CosAction[PdfNames.V] = new PdfCosName(value);
                    }
                    else
                    {
                        this.CosAction[PdfNames.V] = new PdfCosString(value);
                    }
                }
                else
                {
                    this.CosAction[PdfNames.V] = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets the target 3D annotation whose view is to be set.
        /// </summary>
        /// <value>
        /// <para>Null reference if target 3D annotation is current page's 3D annotation with its view set by the view name or index or the current target 3D annotation is the annotation on the target page indicated by the view.</para>
        /// <para>The Default value is null.</para>
        /// </value>
        public Pdf3DAnnotation TargetAnnotation
        {
            get { return this.targetAnnotation; }
            set
            {
                this.targetAnnotation = value;
                if (this.targetAnnotation != null)
                {
                    CosAction[PdfNames.TA] = this.targetAnnotation.SearchConnection;
                }
                else
                {
                    CosAction[PdfNames.TA] = null;
                }
            }
        }
    }
}
