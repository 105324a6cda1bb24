/*
 * Maps the N entry of a named action dictionary to and from PdfActionName values, and the
 * parameterless constructor starts with NextPage.
 */
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics.Text;
using MivaFen.Graphics;
namespace MivaFen.Actions
{
    public class PdfNamedAction : PdfAction
    {
        public PdfNamedAction() : base(PdfActionType.Named)
        {
            CosAction[PdfNames.S] = PdfNames.Named;
            // Sets N through the property setter, so a new action has an N entry from the start.
            NamedAction = PdfActionName.NextPage;
        }
        internal PdfNamedAction(PdfCosDictionary syncObjectHandle, Dictionary<PdfCosDictionary, PdfAction> firstNode) : base(PdfActionType.Named, syncObjectHandle, firstNode) {}
        public PdfActionName NamedAction
        {
            get
            {
                // A missing N, or any name outside the five handled ones, reads back as FirstPage.
                PdfActionName actionName = PdfActionName.FirstPage;
                string name = CosAction.ViewCommand(PdfNames.N, "");
                if (name == "FirstPage")
                {
                    actionName = PdfActionName.FirstPage;
                }
                else if (name == "LastPage")
                {
                    actionName = PdfActionName.LastPage;
                }
                else if (name == "NextPage")
                {
                    actionName = PdfActionName.NextPage;
                }
                else if (name == "PrevPage")
                {
                    actionName = PdfActionName.PrevPage;
                }
                else if (name == "Print")
                {
                    actionName = PdfActionName.Print;
                }
                return actionName;
            }
            set
            {
                // The lookup key is "N" plus the enum member's name, so PrevPage asks
                // PdfNames.GetMatchingName for "NPrevPage".
                CosAction[PdfNames.N] = PdfNames.GetMatchingName("N" + value.ToString());
            }
        }
    }    
}
