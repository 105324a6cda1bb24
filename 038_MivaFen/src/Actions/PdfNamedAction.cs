using MivaFen.Core;
using MivaFen.Core.Cos;
using System.Collections.Generic;

namespace MivaFen.Actions
{
    /// <summary>
    /// PdfActionName enum represents predefined names.
    /// </summary>
    public enum PdfActionName
    {
        /// <summary>
        /// Open first page.
        /// </summary>
        FirstPage,

        /// <summary>
        /// Open last page.
        /// </summary>
        LastPage,

        /// <summary>
        /// Go to next page
        /// </summary>
        NextPage,

        /// <summary>
        /// Go to prev page.
        /// </summary>
        PrevPage,

        /// <summary>
        /// Print document.
        /// </summary>
        Print
    }

    /// <summary>
    /// Represents named action.
    /// </summary>
    public class PdfNamedAction : PdfAction
    {
        /// <summary>
        /// Initializes a new instance of the PdfNamedAction class.
        /// </summary>
        public PdfNamedAction()
            : base(PdfActionType.Named)
        {
            // add subtype
            this.CosAction[PdfNames.S] = PdfNames.Named;
            // A new named action starts as NextPage so the N entry is always present.
            this.NamedAction = PdfActionName.NextPage;
        }

        /// <summary>
        /// Initializes a new instance of the PdfNamedAction class.
        /// </summary>
        /// <param name="cosActionDictionary">The cos action dictionary.</param>
        /// <param name="actionsMap">The actions map.</param>
        internal PdfNamedAction(PdfCosDictionary cosActionDictionary, Dictionary<PdfCosDictionary, PdfAction> actionsMap)
            : base(PdfActionType.Named, cosActionDictionary, actionsMap)
        {
        }

        /// <summary>
        /// Gets or sets the named action.
        /// </summary>
        /// <value>The named action.</value>
        public PdfActionName NamedAction
        {
            get
            {
                // FirstPage is the fallback, so a missing or unrecognised name reads as FirstPage
                // and cannot be told apart from a real FirstPage.
                PdfActionName namedAction = PdfActionName.FirstPage;
                // Compares the raw N value against each known name; only the five names in
                // PdfActionName are mapped.
                string name = this.CosAction.GetString(MivaFen.PdfConstants.NKey, "");
                if (name == MivaFen.PdfConstants.FirstPage)
                {
                    namedAction = PdfActionName.FirstPage;
                }
                else if (name == MivaFen.PdfConstants.LastPage)
                {
                    namedAction = PdfActionName.LastPage;
                }
                else if (name == MivaFen.PdfConstants.NextPage)
                {
                    namedAction = PdfActionName.NextPage;
                }
                else if (name == MivaFen.PdfConstants.PrevPage)
                {
                    namedAction = PdfActionName.PrevPage;
                }
                else if (name == MivaFen.PdfConstants.Print)
                {
                    namedAction = PdfActionName.Print;
                }
                return namedAction;
            }

            set
            {
                // The stored name is PdfPrefix followed by the enum member's text, so enum member
                // names must match the constant names for the getter to read them back.
                this.CosAction[PdfNames.N] = PdfNames.GetMatchingName(MivaFen.PdfConstants.PdfPrefix + value.ToString());
            }
        }
    }
}
