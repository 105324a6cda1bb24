using System;
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Actions
{
    /// <summary>
    /// Represents a PDF action that launches an application or a document in the operating system’s default application for that document type.
    /// If the file to be launched is itself a PDF document, PDF viewers should display it in the same manner as any ordinary PDF file included in a link annotation.
    /// </summary>
    public class PdfLaunchAction : PdfAction
    {
        /// <summary>
        /// Creates a new instance of <see cref="PdfLaunchAction" /> class.
        /// </summary>    
        public PdfLaunchAction()
            : base(PdfActionType.Launch)
        {
            // The S entry is what identifies the dictionary as a launch action when it is read
            // back, so it is written as soon as the action is created.
            CosAction[PdfNames.S] = PdfNames.Launch;
        }

        internal PdfLaunchAction(PdfCosDictionary actionDictionary, Dictionary<PdfCosDictionary, PdfAction> loadedActions)
            : base(PdfActionType.Launch, actionDictionary, loadedActions)
        {
        }

        /// <summary>
        /// Gets or sets the launch-file name or URL.
        /// </summary>      
        public string FileName
        {
            get
            {
                // An empty string stands for "no file name", both as the fallback from lookups and
                // as the result when nothing is found.
                var fileName = "";

                var winLaunchParams = CosAction[PdfNames.Win] as PdfCosDictionary;

                // The value stored under the Win parameters takes precedence; the file
                // specification or plain F string is only consulted when that lookup yields an
                // empty string.
                if (winLaunchParams != null)
                {
                    fileName = winLaunchParams.GetKeyValueAsString(PdfNames.F, "");
                }

                if (fileName == "")
                {
                    // F may hold either a file specification dictionary or a plain string, so the
                    // dictionary form is tried first and the plain string is read only when it is
                    // absent.
                    var specification = CosAction[PdfNames.F] as PdfCosDictionary;

                    if (specification != null)
                    {
                        fileName = specification.GetKeyValueAsString(PdfNames.F, "");
                    }
                    else
                    {
                        fileName = CosAction.GetKeyValueAsString(PdfNames.F, "");
                    }
                }

                return fileName;
            }
            set
            {
                // An existing specification dictionary is reused, so keys already in it other than
                // F are kept.
                var specification = CosAction[PdfNames.F] as PdfCosDictionary;

                if (specification == null)
                {
                    specification = new PdfCosDictionary();
                    specification[PdfNames.Type] = PdfNames.Filespec;
                    CosAction[PdfNames.F] = specification;
                }

                // The name is written both to the specification and to the Win parameters, which
                // keeps the getter's two sources in agreement.
                specification[PdfNames.F] = new PdfCosString(value);

                var winLaunchParams = CosAction[PdfNames.Win] as PdfCosDictionary;

                if (winLaunchParams == null)
                {
                    winLaunchParams = new PdfCosDictionary();
                    CosAction[PdfNames.Win] = winLaunchParams;
                }

                winLaunchParams[PdfNames.F] = new PdfCosString(value);
            }
        }

        /// <summary>
        /// Gets or sets a parameter string to be passed to the launched application.
        /// </summary>      
        public string Parameters
        {
            get
            {
                var parameters = "";

                // Parameters live only in the Win dictionary, so without it the getter returns an
                // empty string.
                var winLaunchParams = CosAction[PdfNames.Win] as PdfCosDictionary;

                if (winLaunchParams != null)
                {
                    parameters = winLaunchParams.GetKeyValueAsString(PdfNames.P, "");
                }

                return parameters;
            }
            set
            {
                var winLaunchParams = CosAction[PdfNames.Win] as PdfCosDictionary;

                if (winLaunchParams == null)
                {
                    winLaunchParams = new PdfCosDictionary();
                    CosAction[PdfNames.Win] = winLaunchParams;
                }

                winLaunchParams[PdfNames.P] = new PdfCosString(value);
            }
        }

        /// <summary>
        /// If true, the application to be launched will be opened in a new window.
        /// </summary>    
        public bool NewWindow
        {
            get
            {
                return CosAction.RemoveContext(PdfNames.NewWindow, false);
            }
            set
            {
                CosAction[PdfNames.NewWindow] = new PdfCosBoolean(value);
            }
        }
    }
}
