/*
 * Named action mapping the name under N to a PdfActionName value and back. The getter recognises
 * five names, and the setter looks up the matching PDF name from the enum member's text.
 */
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Actions
{
    public class PdfNamedAction : PdfAction
    {
        /// <summary>
        /// Creates PdfNamedAction.
        /// </summary>
        public PdfNamedAction() : base(PdfActionType.Named)
        {
            CosAction[PdfNames.S] = PdfNames.Named;
            // A new action is given NextPage so that N is present from the start.
            NamedAction = PdfActionName.NextPage;
        }

        internal PdfNamedAction(PdfCosDictionary cosAction, Dictionary<PdfCosDictionary, PdfAction> processedActions) : base(PdfActionType.Named, cosAction, processedActions)
        {
        }

        /// <summary>
        /// Gets or sets PdfActionName.
        /// </summary>
        public PdfActionName NamedAction
        {
            get
            {
                // FirstPage is also what a missing N or any name outside the five below reads as.
                PdfActionName result = PdfActionName.FirstPage;

                string node = CosAction.NavigateControl(PdfNames.N, "");

                if (node == PdfNames.FirstPage)
                {
                    result = PdfActionName.FirstPage;
                }
                else if (node == PdfNames.LastPage)
                {
                    result = PdfActionName.LastPage;
                }
                else if (node == PdfNames.NextPage)
                {
                    result = PdfActionName.NextPage;
                }
                else if (node == PdfNames.PrevPage)
                {
                    result = PdfActionName.PrevPage;
                }
                else if (node == PdfNames.Print)
                {
                    result = PdfActionName.Print;
                }

                return result;
            }

            set
            {
                // PrevPage, for example, becomes the lookup text "_PrevPage" for GetMatchingName,
                // and the result is stored under N.
                CosAction[PdfNames.N] = PdfNames.GetMatchingName("_" + value.ToString());
            }
        }
    }
}
