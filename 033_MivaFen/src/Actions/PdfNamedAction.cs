using System.Collections.Generic;

using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Actions
{
    /// <summary>
    /// Represents a predefined named action, such as moving to another page or printing the document. 
    /// </summary>
    public class PdfNamedAction : PdfAction
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PdfNamedAction" /> class.
        /// </summary>
        public PdfNamedAction()
            : base(PdfActionType.Named)
        {
            CosAction[PdfNames.S] = PdfNames.Named;
            // New actions default to NextPage, so N is never absent on a newly created action.
            NamedAction = PdfActionName.NextPage;
        }

        internal PdfNamedAction(PdfCosDictionary cosAction, Dictionary<PdfCosDictionary, PdfAction> processedActions)
            : base(PdfActionType.Named, cosAction, processedActions)
        {
        }

        /// <summary>
        /// Gets or sets <see cref="Actions.PdfActionName" /> to perform.
        /// </summary>
        public PdfActionName NamedAction
        {
            get
            {
                // A missing or unrecognised N reads as FirstPage, so this getter cannot tell such
                // a value from an explicit FirstPage.
                PdfActionName pdfActionName = PdfActionName.FirstPage;
                string actionName = CosAction.GetStringValueOrDefault("/N", "");

                if (actionName == "/FirstPage")
                {
                    pdfActionName = PdfActionName.FirstPage;
                }
                else if (actionName == "/LastPage")
                {
                    pdfActionName = PdfActionName.LastPage;
                }
                else if (actionName == "/NextPage")
                {
                    pdfActionName = PdfActionName.NextPage;
                }
                else if (actionName == "/PrevPage")
                {
                    pdfActionName = PdfActionName.PrevPage;
                }
                else if (actionName == "/Print")
                {
                    pdfActionName = PdfActionName.Print;
                }

                return pdfActionName;
            }
            // The enum member name gets a leading slash to form the PDF name, for example PrevPage
            // becomes /PrevPage, so the enum names must match the PDF names.
            set
            {
                // value.ToString() enum names mapped to PDF names matching enum names 
                CosAction[PdfNames.N] = PdfNames.GetMatchingName("/" + value.ToString());
            }
        }
    }
}
