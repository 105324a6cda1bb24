/*
 * Wraps a PDF action dictionary and gives typed access to the follow-up actions listed under its
 * /Next key. The wrapping constructor rewrites a single /Next dictionary as a one-element array,
 * so PdfActionCollection always has an array to keep in step. CreateAction reads /S and builds the
 * matching subclass, and those subclasses pass the same dictionary back to the base constructor.
 * Type reads the same /S value independently and maps it to an enum, while every subclass property
 * reads from and writes to the dictionary held here.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
namespace MivaFen.Actions
{
    public abstract class PdfAction
    {
        #region Constructors

        //----------------------------------------------------------------
        protected PdfAction() : this(new PdfCosDictionary())
        {
        }

        //-----------------------------------------------------
        protected PdfAction( PdfCosDictionary cosAction )
        {
            // The wrapper keeps the caller's dictionary itself, so subclass property setters write
            // straight into the document's object.
            cosDictionary = cosAction;

            // /Next may hold either one action dictionary or an array of them, and the array form
            // is tried first.
            PdfCosArray nextList    = cosAction[ PdfNames.Next ] as PdfCosArray;

            if ( nextList == null )
            {
                // A missing /Next, or one of any other type, leaves both casts null, and the
                // Actions property stays null.
                PdfCosDictionary nextAction   = cosAction[ PdfNames.Next ] as PdfCosDictionary;

                if ( nextAction != null )
                {
                    // A lone dictionary is wrapped in a one-element array and written back. For
                    // example, /Next << /S /URI >> becomes /Next [ << /S /URI >> ], so edits made
                    // through the collection land in the dictionary.
                    nextList    = new PdfCosArray();
                    nextList.Add( nextAction );

                    cosAction[ PdfNames.Next ] = nextList;
                }
            }

            if ( nextList != null )
            {
                // The collection calls CreateAction for each dictionary in the array, so chains
                // nested through /Next are wrapped as well.
                actions       = new PdfActionCollection( nextList );
            }
        }

        #endregion

        #region Properties

        //----------------------------------------------------------------
        public PdfCosDictionary CosAction
        {
            get
            {
                return cosDictionary;
            }
        }

        //---------------------------------------------------
        public PdfActionCollection Actions
        {
            get
            {
                return actions;
            }
            set
            {
                // The field and /Next are updated together, so that Actions and the dictionary
                // keep referring to the same list.
                actions = value;

                if ( value != null )
                {
                    // /Next is pointed at the collection's own array, so items added to the
                    // collection later also appear in the dictionary.
                    cosDictionary[ PdfNames.Next ] = value.CosActions;
                }
                else
                {
                    cosDictionary[ PdfNames.Next ] = null;
                }
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Gets the type of this action, from its /S name (Unknown for a name no action class has).
        /// </summary>
        public PdfActionType Type
        {
            get
            {
                // A missing /S reads as the fallback "" and therefore maps to Unknown.
                switch (this.cosDictionary.GetKeyValueAsString("/S", ""))
                {
                    case "/GoTo": return PdfActionType.GoTo;
                    case "/GoToR": return PdfActionType.RemoteGoTo;
                    case "/Launch": return PdfActionType.Launch;
                    case "/URI": return PdfActionType.Uri;
                    case "/JavaScript": return PdfActionType.JavaScript;
                    case "/SubmitForm": return PdfActionType.SubmitForm;
                    case "/ResetForm": return PdfActionType.ResetForm;
                    case "/Hide": return PdfActionType.Hide;
                    case "/Named": return PdfActionType.Named;
                    case "/GoTo3DView": return PdfActionType.GoTo3DView;
                    case "/SetOCGState": return PdfActionType.SetOcgState;
                    case "/Rendition": return PdfActionType.Rendition;
                    default: return PdfActionType.Unknown;
                }
            }
        }

        //-------------------------------------------------------------------
        public static PdfAction CreateAction( PdfCosDictionary cosAction )
        {
            // A null dictionary falls through and yields null.
            PdfAction action    = null;

            if ( cosAction != null )
            {
                // /S is compared as a name string that includes its leading slash, such as
                // "/GoTo".
                string actionType   = cosAction.GetKeyValueAsString( "/S", "" );

                if ( actionType == "/GoTo" )
                    action          = new PdfGoToAction( cosAction );
                else if ( actionType == "/GoToR" )
                    action          = new PdfRemoteGoToAction( cosAction );
                else if ( actionType == "/Launch" )
                    action          = new PdfLaunchAction( cosAction );
                else if ( actionType == "/URI" )
                    action          = new PdfUriAction( cosAction );
                else if ( actionType == "/JavaScript" )
                    action          = new PdfJavaScriptAction( cosAction );
                else if ( actionType == "/SubmitForm" )
                    action          = new PdfSubmitFormAction( cosAction );
                else if ( actionType == "/ResetForm" )
                    action          = new PdfResetFormAction( cosAction );
                else if ( actionType == "/Hide" )
                    action          = new PdfHideAction( cosAction );
                else if ( actionType == "/Named" )
                    action          = new PdfNamedAction( cosAction );
                else if ( actionType == "/GoTo3DView" )
                    action          = new PdfGoTo3DViewAction( cosAction );
                else if ( actionType == "/SetOCGState" )
                    action          = new PdfSetOptionalContentGroupStateAction( cosAction, null );
            }

            // The result is null for a null input and for any /S value not matched above. Callers
            // such as PdfActionCollection store that null as is.
            return action;
        }

        #endregion

        #region Fields

        /// <summary>
        /// This is the shared backing dictionary that every subclass reads and writes through
        /// CosAction.
        /// </summary>
        private PdfCosDictionary    cosDictionary;
        /// <summary>
        /// This stays null unless /Next held an array or a dictionary, or unless the Actions setter
        /// was used.
        /// </summary>
        private PdfActionCollection actions;

        #endregion
    }
}
