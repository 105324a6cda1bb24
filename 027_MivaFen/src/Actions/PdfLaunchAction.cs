/*
 * Exposes a launch action's target file, parameters and new-window flag through entries of the
 * action dictionary. The file name is read from the Win dictionary first, then from an F file
 * specification dictionary, then from F as a plain value. The setter writes the same name into
 * both F and Win, so either lookup finds it. Parameters live only in Win, and NewWindow is a
 * boolean entry that reads as false when absent.
 */
using System;
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics.Text;
using MivaFen.Graphics;
namespace MivaFen.Actions
{
    public class PdfLaunchAction : PdfAction
    {
        public PdfLaunchAction() : base(PdfActionType.Launch)
        {
            CosAction[PdfNames.S] = PdfNames.Launch;
        }
        internal PdfLaunchAction(PdfCosDictionary syncObjectHandle, Dictionary<PdfCosDictionary, PdfAction> firstNode) : base(PdfActionType.Launch, syncObjectHandle, firstNode) {}
        public string FileName
        {
            get
            {
                string fileName = "";
                PdfCosDictionary fileSpecObject = CosAction[PdfNames.Win] as PdfCosDictionary;

                if (fileSpecObject != null)
                {
                    fileName = fileSpecObject.ViewCommand(PdfNames.F, "");
                }

                // An empty name from Win, or no Win at all, falls through to F.
                if(fileName == "")
                {
                    fileSpecObject = CosAction[PdfNames.F] as PdfCosDictionary;

                    if (fileSpecObject != null)
                    {
                        fileName = fileSpecObject.ViewCommand(PdfNames.F, "");
                    }
                    else
                    {
                        // F is not a dictionary here, so it is read directly from the action
                        // dictionary, giving "" if it is absent.
                        fileName = CosAction.ViewCommand(PdfNames.F, "");
                    }                    
                }
                return fileName;
            }
            set
            {
                // If F currently holds a plain string, the cast yields null and F is replaced by a
                // new Filespec dictionary.
                PdfCosDictionary fileSpecObject = CosAction[PdfNames.F] as PdfCosDictionary;

                if (fileSpecObject == null)
                {
                    fileSpecObject = new PdfCosDictionary();
                    fileSpecObject[PdfNames.Type] = PdfNames.Filespec;
                    CosAction[PdfNames.F] = fileSpecObject;
                }
                fileSpecObject[PdfNames.F] = new PdfCosString(value);

                PdfCosDictionary winspecObject = CosAction[PdfNames.Win] as PdfCosDictionary;

                if (winspecObject == null)
                {
                    winspecObject = new PdfCosDictionary();
                    CosAction[PdfNames.Win] = winspecObject;
                }
                winspecObject[PdfNames.F] = new PdfCosString(value);
            }
        }
        public string Parameters
        {
            get
            {
                string parameters = "";
                PdfCosDictionary winspecObject = CosAction[PdfNames.Win] as PdfCosDictionary;

                if (winspecObject != null)
                {
                    parameters = winspecObject.ViewCommand(PdfNames.P, "");
                }
                return parameters;
            }
            set
            {
                // If Win is created here, the FileName getter then finds a Win without F and falls
                // back to F.
                PdfCosDictionary winspecObject = CosAction[PdfNames.Win] as PdfCosDictionary;

                if (winspecObject == null)
                {
                    winspecObject = new PdfCosDictionary();
                    CosAction[PdfNames.Win] = winspecObject;
                }
                winspecObject[PdfNames.P] = new PdfCosString(value);
            }
        }
        public bool NewWindow
        {
            get
            {
                return CosAction.ViewDomain(PdfNames.NewWindow, false);
            }
            set
            {
                // Always writes an explicit entry, even for false.
                CosAction[PdfNames.NewWindow] = new PdfCosBoolean(value);
            }
        }
    }
}
