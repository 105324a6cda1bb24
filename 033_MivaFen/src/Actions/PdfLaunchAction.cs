/*
 * Exposes a launch action's target file, its command parameters and its new-window flag as
 * properties backed by entries of the action dictionary. The file name can live in three places: a
 * /Win dictionary, a file specification dictionary under /F, or a plain /F string. The FileName
 * getter searches them in that order. The setter writes both the /Win copy and the
 * file-specification copy, creating either dictionary when it is absent. Parameters are stored
 * only under /Win, in the same dictionary FileName uses.
 */
using System;
using System.Collections.Generic;

using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Actions
{
    /// <summary>
    /// Represents an action that launches an application, usually to open a file. 
    /// </summary>
    public class PdfLaunchAction : PdfAction
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PdfLaunchAction" /> class.
        /// </summary>
        public PdfLaunchAction()
            : base(PdfActionType.Launch)
        {
            // The base constructor supplies an empty dictionary, so the subtype entry is written
            // right after it.
            CosAction[PdfNames.S] = PdfNames.Launch;
        }

        internal PdfLaunchAction(PdfCosDictionary cosAction, Dictionary<PdfCosDictionary, PdfAction> processedActions)
            : base(PdfActionType.Launch, cosAction, processedActions)
        {

        }

        /// <summary>
        /// Gets or sets launch file name.
        /// </summary>
        public string FileName
        {
            get
            {
                string fileName = "";

                // /Win is checked first, so when both places hold a name the /Win name wins. For
                // example, a /Win /F of "a.exe" and an /F of "b.exe" gives "a.exe".
                PdfCosDictionary cosWindows = CosAction[PdfNames.Win] as PdfCosDictionary;

                if (cosWindows != null)
                {
                    fileName = cosWindows.GetStringValueOrDefault("/F", "");
                }

                // An empty /Win name counts as missing, and the lookup falls through to the /F
                // entry.
                if (fileName == "")
                {
                    PdfCosDictionary cosFileSpecification = CosAction[PdfNames.F] as PdfCosDictionary;

                    if (cosFileSpecification != null)
                    {
                        fileName = cosFileSpecification.GetStringValueOrDefault("/F", "");
                    }
                    else
                    {
                        // An /F that is not a dictionary is read as a string on the action itself,
                        // with "" as the default.
                        fileName = CosAction.GetStringValueOrDefault("/F", "");
                    }
                }

                return fileName;
            }
            set
            {
                PdfCosDictionary cosFileSpecification = CosAction[PdfNames.F] as PdfCosDictionary;

                // When /F is absent or a plain string, a new file specification dictionary
                // replaces it, so a former string /F does not survive a set.
                if (cosFileSpecification == null)
                {
                    cosFileSpecification = new PdfCosDictionary();
                    cosFileSpecification[PdfNames.Type] = PdfNames.Filespec;
                    CosAction[PdfNames.F] = cosFileSpecification;
                }

                cosFileSpecification[PdfNames.F] = new PdfCosString(value);

                PdfCosDictionary cosWindows = CosAction[PdfNames.Win] as PdfCosDictionary;

                if (cosWindows == null)
                {
                    cosWindows = new PdfCosDictionary();
                    CosAction[PdfNames.Win] = cosWindows;
                }

                // The same name is also written into /Win, so the getter's first lookup finds the
                // new value.
                cosWindows[PdfNames.F] = new PdfCosString(value);
            }
        }

        /// <summary>
        /// Gets or sets launch parameters.
        /// </summary>
        public string Parameters
        {
            get
            {
                string parameters = "";

                PdfCosDictionary cosWindows = CosAction[PdfNames.Win] as PdfCosDictionary;

                if (cosWindows != null)
                {
                    // Without a /Win dictionary there are no parameters, and "" is returned.
                    parameters = cosWindows.GetStringValueOrDefault("/P", "");
                }

                return parameters;
            }
            set
            {
                // /Win is created on demand and shared with FileName, so setting parameters before
                // a file name leaves a /Win holding only /P.
                PdfCosDictionary cosWindows = CosAction[PdfNames.Win] as PdfCosDictionary;

                if (cosWindows == null)
                {
                    cosWindows = new PdfCosDictionary();
                    CosAction[PdfNames.Win] = cosWindows;
                }

                cosWindows[PdfNames.P] = new PdfCosString(value);
            }
        }

        /// <summary>
        /// Gets or sets value that indicates whether the application that is opening document should reuse existing window to open the document.
        /// </summary>
        public bool NewWindow
        {
            get
            {
                // A missing /NewWindow entry reads as false.
                return CosAction.GetBooleanValueOrDefault("/NewWindow", false);
            }
            set
            {
                CosAction[PdfNames.NewWindow] = new PdfCosBoolean(value);
            }
        }
    }
}
