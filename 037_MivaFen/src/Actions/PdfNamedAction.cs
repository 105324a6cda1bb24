using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Actions
{
    /// <summary>
    /// Represents a PDF action that executes action defined outside of the PDF document.
    /// </summary>
    public class PdfNamedAction : PdfAction
    {
        /// <summary>
        /// Creates a new instance of <see cref="PdfNamedAction" /> class.
        /// </summary>    
        public PdfNamedAction()
            : base(PdfActionType.Named)
        {
            CosAction[PdfNames.S] = PdfNames.Named;
            // A newly created action defaults to NextPage, whereas a loaded dictionary keeps
            // whatever N it holds.
            NamedAction = PdfActionName.NextPage;
        }

        internal PdfNamedAction(PdfCosDictionary actionDictionary, Dictionary<PdfCosDictionary, PdfAction> loadedActions)
            : base(PdfActionType.Named, actionDictionary, loadedActions)
        {
        }

        /// <summary>
        /// Gets or sets the name of named action to obtain an action to be performed.
        /// </summary>      
        public PdfActionName NamedAction
        {
            get
            {
                // An N that is missing or not one of the five recognised names reads as FirstPage.
                var retVal = PdfActionName.FirstPage;

                var namedAction = CosAction.GetKeyValueAsString(PdfNames.N, "");

                if (namedAction == "FirstPage")
                {
                    retVal = PdfActionName.FirstPage;
                }
                else if (namedAction == "LastPage")
                {
                    retVal = PdfActionName.LastPage;
                }
                else if (namedAction == "NextPage")
                {
                    retVal = PdfActionName.NextPage;
                }
                else if (namedAction == "PrevPage")
                {
                    retVal = PdfActionName.PrevPage;
                }
                else if (namedAction == "Print")
                {
                    retVal = PdfActionName.Print;
                }

                return retVal;
            }
            set
            {
                // The enum member name is prefixed with "Pdf" to find the matching name constant,
                // so enum members must keep names that line up with those constants.
                CosAction[PdfNames.N] = PdfNames.GetMatchingName("Pdf" + value.ToString());
            }
        }
    }
}
