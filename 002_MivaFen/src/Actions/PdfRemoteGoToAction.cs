using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Destinations;

namespace MivaFen.Actions
{
    /// <summary>
    /// Action that jumps to a destination in another document.
    /// </summary>
    public class PdfRemoteGoToAction : PdfAction
        {
        private string namedDestination;
        private PdfPageNumberDestination destination;


        public PdfRemoteGoToAction()
            : base()
            {
            CosAction[PdfNames.S] = PdfNames.GoToR;
            }


        internal PdfRemoteGoToAction(PdfCosDictionary cosAction)
            : base(cosAction)
            {
            // /D may be an explicit page array or a named destination string; only the array form
            // is exposed through Destination.
            PdfCosArray array = (cosAction[PdfNames.D] as PdfCosArray);
            if (array != null)
                {
                destination = new PdfPageNumberDestination(array);
                }
            else
                {
                PdfCosString dest = (cosAction[PdfNames.D] as PdfCosString);
                if (dest != null)
                    {
                    namedDestination = dest.Value;
                    }
                }
            }

        internal string NamedDestination
            {
            get
                {
                return namedDestination;
                }
            }


        /// <summary>
        /// Gets or sets destination of action.
        /// </summary>
        public PdfPageNumberDestination Destination
            {
            get
                {
                return destination;
                }
            set
                {
                // The dictionary is written only when the reference changes, so setting the same
                // object again does nothing.
                if (destination != value)
                    {
                    destination = value;
                    if (destination == null)
                        {
                        // Clearing the destination removes /D.
                        CosAction[PdfNames.D] = null;
                        return;
                        }

                    CosAction[PdfNames.D] = destination.CosArray;
                    }
                }
            }

        /// <summary>
        /// Gets or sets documets file name of PdfRemoteGoToAction.
        /// </summary>
        public string FileName
            {
            get
                {
                string path = "";

                PdfCosDictionary dic = (CosAction[PdfNames.F] as PdfCosDictionary);
                if (dic != null)
                    {
                    // The Unicode /UF name is preferred, and /F is used when /UF is empty.
                    path = dic.GetKeyValueAsString(PdfNames.UF, "");
                    if (path == "")
                        {
                        path = dic.GetKeyValueAsString(PdfNames.F, "");
                        }
                    }
                else
                    {
                    // When there is no file specification dictionary, a direct /UF entry is
                    // read, and a direct /F string is used when /UF is empty.
                    path = CosAction.GetKeyValueAsString(PdfNames.UF, "");
                    if (path == "")
                        {
                        path = CosAction.GetKeyValueAsString(PdfNames.F, "");
                        }
                    }
                return path;
                }
            set
                {
                PdfCosDictionary dic = (CosAction[PdfNames.F] as PdfCosDictionary);
                if (dic == null)
                    {
                    dic = new PdfCosDictionary();
                    dic[PdfNames.Type] = PdfNames.Filespec;
                    CosAction[PdfNames.F] = dic;
                    }
                // Both /F and /UF are written, so the getter returns the value whichever key it
                // prefers.
                dic[PdfNames.F] = new PdfCosString(value);
                dic[PdfNames.UF] = new PdfCosString(value);
                }
            }

        /// <summary>
        /// Gets or sets value indicating whether to open the destination document in a new window.
        /// </summary>
        /// <remarks>If this flag is <c>false</c>, the destination document will replace the current document in the same window.</remarks>
        public bool NewWindow
            {
            get
                {
                return CosAction.GetKeyValueAsBool("/NewWindow", false);
                }
            set
                {
                CosAction[PdfNames.NewWindow] = new PdfCosBoolean(value);
                }
            }
        }
    }
