using MivaFen.Core;
using MivaFen.Core.Cos;
using System.Collections.Generic;

namespace MivaFen.Actions
{
    /// <summary>
    /// Represents launch action.
    /// </summary>
    public class PdfLaunchAction : PdfAction
    {
        /// <summary>
        /// Initializes a new instance of the PdfLaunchAction class.
        /// </summary>
        public PdfLaunchAction()
            : base(PdfActionType.Launch)
        {
            // add subtype
            CosAction[PdfNames.S] = PdfNames.Launch;
        }

        /// <summary>
        /// Initializes a new instance of the PdfLaunchAction class.
        /// </summary>
        /// <param name="cosActionDictionary">The cos action dictionary.</param>
        /// <param name="actionsMap">The actions map.</param>
        internal PdfLaunchAction(PdfCosDictionary cosActionDictionary, Dictionary<PdfCosDictionary, PdfAction> actionsMap)
            : base(PdfActionType.Launch, cosActionDictionary, actionsMap)
        {
        }

        /// <summary>
        /// Gets or sets the file name of document to launch.
        /// </summary>
        /// <value>The name of the file.</value>
        public string FileName
        {
            get
            {
                // An empty string means no file name was found; it is also what the getter returns
                // when none of the three places holds one.
                string fileName = "";
                // The Win dictionary is read first, so a Windows-specific name takes precedence
                // over the F entry.
                PdfCosDictionary winDictionary = this.CosAction[PdfNames.Win] as PdfCosDictionary;
                if (winDictionary != null)
                {
                    fileName = winDictionary.GetString(PdfConstants.FilespecFKey, "");
                }

                // check other file in action dictionary
                if (fileName == "")
                {
                    // F may be a file specification dictionary or a plain string; the string form
                    // is read from the action dictionary itself.
                    PdfCosDictionary dictionary = this.CosAction[PdfNames.F] as PdfCosDictionary;
                    if (dictionary != null)
                    {
                        fileName = dictionary.GetString(PdfConstants.FilespecFKey, "");
                    }
                    else
                    {
                        fileName = this.CosAction.GetString(PdfConstants.FilespecFKey, "");
                    }
                }
                return fileName;
            }
            
            // Writes the same name to both F and Win so either lookup in the getter finds it.
            set
            {
                // add file
                PdfCosDictionary dictionary = this.CosAction[PdfNames.F] as PdfCosDictionary;
                if (dictionary == null)
                {
                    dictionary = new PdfCosDictionary();
                    // A newly created F entry is marked as a file specification; an existing F
                    // dictionary is reused as is.
                    dictionary[PdfNames.Type] = PdfNames.Filespec;
                    this.CosAction[PdfNames.F] = dictionary;
                }
                
                dictionary[PdfNames.F] = new PdfCosString(value);

                // add windows
                PdfCosDictionary winDictionary = this.CosAction[PdfNames.Win] as PdfCosDictionary;
                if (winDictionary == null)
                {
                    winDictionary = new PdfCosDictionary();
                    this.CosAction[PdfNames.Win] = winDictionary;
                }
                
                winDictionary[PdfNames.F] = new PdfCosString(value);
            }
        }

        /// <summary>
        /// Gets or sets the parameters of launch action.
        /// </summary>
        /// <value>The parameters.</value>
        public string Parameters
        {
            get
            {
                string parameters = "";
                // Parameters live only in the Win dictionary; without one the getter returns an
                // empty string.
                PdfCosDictionary winDictionary = this.CosAction[PdfNames.Win] as PdfCosDictionary;
                if (winDictionary != null)
                {
                    parameters = winDictionary.GetString(PdfConstants.WinPKey, "");
                }
                return parameters;
            }

            // Setting parameters creates the Win dictionary if absent, without giving it a file
            // name.
            set
            {
                PdfCosDictionary winDictionary = this.CosAction[PdfNames.Win] as PdfCosDictionary;
                if (winDictionary == null)
                {
                    winDictionary = new PdfCosDictionary();
                    this.CosAction[PdfNames.Win] = winDictionary;
                }

                winDictionary[PdfNames.P] = new PdfCosString(value);
            }
        }

        /// <summary>
        /// Gets or sets the state of the new window.
        /// </summary>
        /// <value>The new window.</value>
        public bool NewWindow
        {
            get
            {
                // A missing NewWindow entry reads as false.
                return this.CosAction.GetBoolean(PdfConstants.NewWindow, false);
            }

            set
            {
                this.CosAction[PdfNames.NewWindow] = new PdfCosBoolean(value);
            }
        }
    }
}
