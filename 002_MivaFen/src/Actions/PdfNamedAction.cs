/*
 * Maps a Named action's /N name to and from PdfActionName. The getter compares the stored name
 * text with five known names, and the setter builds the name by putting "/" before the enum
 * member's text.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Actions
{
    public class PdfNamedAction : PdfAction
        {

        #region Constructors

        public PdfNamedAction()
            : base()
            {
            CosAction[PdfNames.S] = PdfNames.Named;
            // New actions start as NextPage, so /N is always present.
            NamedAction = PdfActionName.NextPage;
            }


        internal PdfNamedAction(PdfCosDictionary cosAction)
            : base(cosAction)
            {
            }
        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets a name of action.
        /// </summary>
        public PdfActionName NamedAction
            {
            get
                {
                // A missing or unrecognised /N reads as FirstPage.
                PdfActionName a = PdfActionName.FirstPage;
                string n = CosAction.GetKeyValueAsString("/N", "");
                if (n == "/FirstPage")
                    {
                    a = PdfActionName.FirstPage;
                    }
                else if (n == "/LastPage")
                    {
                    a = PdfActionName.LastPage;
                    }
                else if (n == "/NextPage")
                    {
                    a = PdfActionName.NextPage;
                    }
                else if (n == "/PrevPage")
                    {
                    a = PdfActionName.PrevPage;
                    }
                else if (n == "/Print")
                    {
                    a = PdfActionName.Print;
                    }
                return a;
                }
            set
                {
                // For example, PrevPage becomes "/PrevPage", which GetMatchingName turns into a
                // name object.
                CosAction[PdfNames.N] = PdfNames.GetMatchingName("/" + value.ToString());
                }
            }

        #endregion
        }
    }
