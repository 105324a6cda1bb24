/*
 * Models a remote go-to action, whose target page lies in another file named by /F. The reading
 * constructor splits an existing /D into either a page-number destination or a destination name.
 * FileName and NewWindow read and write dictionary entries directly. File names are kept under
 * both /F and /UF of a file specification dictionary, and the getter prefers /UF.
 */
using System.Collections.Generic;

using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Destinations;

namespace MivaFen.Actions
{
    /// <summary>
    /// Represents an action that changes the view to a destination (page,location, and magnification factor)in another document.
    /// </summary>
    public class PdfRemoteGoToAction : PdfAction
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PdfRemoteGoToAction" /> class.
        /// </summary>
        public PdfRemoteGoToAction()
            : base(PdfActionType.RemoteGoTo)
        {
            // Only the subtype is written here. /D and /F stay unset until Destination and
            // FileName are assigned.
            CosAction[PdfNames.S] = PdfNames.GoToR;
        }

        internal PdfRemoteGoToAction(PdfCosDictionary cosAction, Dictionary<PdfCosDictionary, PdfAction> processedActions)
            : base(PdfActionType.RemoteGoTo, cosAction, processedActions)
        {
            // Unlike the local go-to action, an array /D is always read as a page-number
            // destination, whatever its first element is.
            PdfCosArray cosDestination = cosAction[PdfNames.D] as PdfCosArray;

            if (cosDestination != null)
            {
                destination = new PdfPageNumberDestination(cosDestination);
            }
            else
            {
                PdfCosString cosStringDestination = cosAction[PdfNames.D] as PdfCosString;

                if (cosStringDestination != null)
                {
                    // A string /D is kept only as plain text, reachable through the internal
                    // NamedDestination property. In that case the public Destination stays null.
                    namedDestination = cosStringDestination.Value;
                }
            }
        }

        private string namedDestination;

        internal string NamedDestination
        {
            get
            {
                return namedDestination;
            }
        }

        private PdfPageNumberDestination destination;

        /// <summary>
        /// Gets or sets destination to jump.
        /// </summary>
        public PdfPageNumberDestination Destination
        {
            get
            {
                return destination;
            }
            set
            {
                // Assigning the same instance again does nothing. A null value sets /D to null.
                if (this.destination != value)
                {
                    this.destination = value;

                    if (destination != null)
                    {
                        CosAction[PdfNames.D] = destination.cosObject;
                    }
                    else
                    {
                        CosAction[PdfNames.D] = null;
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets file name to jump.
        /// </summary>
        public string FileName
        {
            get
            {
                string fileName = "";

                PdfCosDictionary cosFileSpecification = CosAction[PdfNames.F] as PdfCosDictionary;

                if (cosFileSpecification != null)
                {
                    // /UF is read before /F, and an empty /UF falls back to /F. For example, a /UF
                    // of "" with an /F of "doc.pdf" yields "doc.pdf".
                    fileName = cosFileSpecification.GetKeyValueAsString(PdfNames.UF, "");

                    if (fileName == "")
                    {
                        fileName = cosFileSpecification.GetKeyValueAsString(PdfNames.F, "");
                    }
                }
                else
                {
                    // When /F is not a dictionary, it is read directly as the file name string on
                    // the action.
                    fileName = CosAction.GetKeyValueAsString(PdfNames.F, "");
                }

                return fileName;
            }
            set
            {
                PdfCosDictionary cosFileSpecification = CosAction[PdfNames.F] as PdfCosDictionary;

                // A plain string /F, or a missing one, is replaced here by a new file
                // specification dictionary typed /Filespec.
                if (cosFileSpecification == null)
                {
                    cosFileSpecification = new PdfCosDictionary();
                    cosFileSpecification[PdfNames.Type] = PdfNames.Filespec;
                    CosAction[PdfNames.F] = cosFileSpecification;
                }

                // Both keys receive the same value, so the getter returns it whether it reads /UF
                // or /F.
                cosFileSpecification[PdfNames.F] = new PdfCosString(value);
                cosFileSpecification[PdfNames.UF] = new PdfCosString(value);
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
