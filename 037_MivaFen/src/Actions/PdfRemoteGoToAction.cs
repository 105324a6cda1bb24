using System;
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Destinations;

namespace MivaFen.Actions
{
    /// <summary>
    /// Represents a PDF action that jumps to a destination in another PDF document.
    /// </summary>
    public class PdfRemoteGoToAction : PdfAction
    {
        private string nameValue = null;
        private PdfPageNumberDestination connectionPath = null;

        /// <summary>
        /// Creates a new instance of <see cref="PdfRemoteGoToAction" /> class.
        /// </summary>      
        public PdfRemoteGoToAction()
            : base(PdfActionType.RemoteGoTo)
        {
            CosAction[PdfNames.S] = PdfNames.GoToR;
        }

        /// <summary>
        /// D is read once at load time: an array becomes a page number destination, while a string
        /// becomes a named destination exposed only through DestinationName.
        /// </summary>
        internal PdfRemoteGoToAction(PdfCosDictionary actionDictionary, Dictionary<PdfCosDictionary, PdfAction> loadedActions)
            : base(PdfActionType.RemoteGoTo, actionDictionary, loadedActions)
        {
            var array = actionDictionary[PdfNames.D] as PdfCosArray;

            if (array != null)
            {
                connectionPath = new PdfPageNumberDestination(array);

                // An array destination wins, so nameValue stays null whenever D is an array.
                return;
            }

            var name = actionDictionary[PdfNames.D] as PdfCosString;

            if (name != null)
            {
                nameValue = name.Value;
            }
        }

        internal string DestinationName
        {
            get { return nameValue; }
        }

        /// <summary>
        /// Gets or sets a new page number destination to jump to in another PDF document when the action is triggered.
        /// </summary> 
        public PdfPageNumberDestination Destination
        {
            get
            {
                return connectionPath;
            }
            set
            {
                // Assigning the same instance again is a no-op and leaves D untouched.
                if (connectionPath != value)
                {
                    connectionPath = value;

                    if (connectionPath == null)
                    {
                        // Clearing the destination writes null to D rather than leaving the old
                        // value behind.
                        CosAction[PdfNames.D] = null;

                        return;
                    }

                    CosAction[PdfNames.D] = connectionPath.ConnectPath;
                }
            }
        }

        /// <summary>
        /// Gets or sets the name of the remote PDF document to jump to when the action is triggered.
        /// </summary>  
        public string FileName
        {
            get
            {
                var fileName = "";

                var specification = CosAction[PdfNames.F] as PdfCosDictionary;

                if (specification != null)
                {
                    // UF is preferred over F, and F is read only when UF is empty.
                    fileName = specification.GetKeyValueAsString(PdfNames.UF, "");

                    if (fileName == "")
                    {
                        fileName = specification.GetKeyValueAsString(PdfNames.F, "");
                    }
                }
                else
                {
                    // When F is not a dictionary, it is read as a plain F string.
                    fileName = CosAction.GetKeyValueAsString(PdfNames.F, "");
                }

                return fileName;
            }
            set
            {
                var specification = CosAction[PdfNames.F] as PdfCosDictionary;

                if (specification == null)
                {
                    specification = new PdfCosDictionary();
                    specification[PdfNames.Type] = PdfNames.Filespec;
                    CosAction[PdfNames.F] = specification;
                }

                // F and UF both receive the same value so that either one can be read back.
                specification[PdfNames.F] = new PdfCosString(value);
                specification[PdfNames.UF] = new PdfCosString(value);
            }
        }

        /// <summary>
        /// If true, the file is opened in a new window. If false, the file replaces the current document in the same window. The default is determined by the viewer application.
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
