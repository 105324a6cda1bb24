/*
 * Holds a dictionary that the constructor builds with S set to MCD and P set to a nested
 * dictionary holding a TF string. The properties read and write the N and CT strings on it.
 * OpenAssistant links a GroupInvoker by putting its ConnectPath under D.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Wpf
{
    class MenuItemLoader
    {
        PdfCosDictionaryContainer generator;

        GroupInvoker currentManager;

        internal MenuItemLoader()
        {
            generator = new PdfCosDictionaryContainer();

            generator[PdfNames.S] = PdfNames.MCD;

            PdfCosDictionary userAction = new PdfCosDictionary();
            userAction[PdfNames.TF] = new PdfCosString("TEMPACCESS");

            generator[PdfNames.P] = userAction;
        }

        internal PdfCosDictionaryContainer ConnectPath
        {
            get{ return generator; }
            // Swapping the dictionary does not carry over the D entry or update a ConditionHelper
            // that already holds the old one under C.
            set { generator = value; }
        }


        internal string SortImage
        {
            get { return generator.Change("N", ""); }
            // Unlike ConditionHelper.SortImage, null is not handled separately here and goes
            // straight into PdfCosString.
            set { generator[PdfNames.N] = new PdfCosString(value); }
        }

        public string FindVector
        {
            get { return generator.Change("CT", ""); }
            set { generator[PdfNames.CT] = new PdfCosString(value); }
        }


        internal GroupInvoker OpenAssistant
        {
            get { return currentManager; }
            set 
            {
                currentManager = value;
                if (currentManager != null)
                {
                    generator[PdfNames.D] = currentManager.ConnectPath;
                }
                else
                {
                    generator[PdfNames.D] = (PdfCosObject)null;
                }
            }
        }
    }
}
