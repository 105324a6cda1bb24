#region Using Directives

using System.IO;
using System.Text;
using System.Collections.Generic;
using System.Data;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Destinations;
using MivaFen.Wpf;

#if LOGGING
using MivaFen.Logging;
#endif
#endregion

namespace MivaFen.Actions
{
    /// <summary>
    /// Represents go to action for page destinations.
    /// </summary>
    public class PdfGoToAction : PdfAction
    {
        PdfDestination destination;

        /// <summary>
        /// Creates new instance of <code>PdfGoToAction</code> class.
        /// </summary>
        public PdfGoToAction() : base(PdfActionType.GoTo)
        {
            this.CosAction[PdfNames.S] = PdfNames.GoTo;
        }

        internal PdfGoToAction(PdfCosDictionary cosAction, Dictionary<PdfCosDictionary, PdfAction> processedActions) : base(PdfActionType.GoTo, cosAction, processedActions)
        {
            PdfCosArray destinationArray = cosAction[PdfNames.D] as PdfCosArray;
            if (destinationArray != null)
            {
                if (destinationArray[0] is PdfCosNumber)
                {
                    destination = new PdfPageNumberDestination(destinationArray);
                }
                else
                {
                    destination = new PdfPageDirectDestination(destinationArray);
                }
            }
            else
            {
                PdfCosString namedDestinationString = cosAction[PdfNames.D] as PdfCosString;
                if (namedDestinationString != null)
                {
                    this.destination = new PdfNamedDestination();
                    (this.destination as PdfNamedDestination).CheckBuilder = namedDestinationString;
                }
            }
        }

        /// <summary>
        /// Gets or sets destination.
        /// </summary>
        public PdfDestination Destination
        {
            get
            {
                return this.destination;
            }
            set
            {
                if (this.destination != value)
                {
                    this.destination = value;
                    if (this.destination == null)
                    {
                        this.CosAction[PdfNames.D] = null;
                    }
                    else
                    {
                        PdfNamedDestination namedDestination = this.destination as PdfNamedDestination;
                        if (namedDestination != null)
                        {
                            this.CosAction[PdfNames.D] = namedDestination.CheckBuilder;
                        }
                        else
                        {
                            this.CosAction[PdfNames.D] = this.destination.ConnectPath;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Represents hide action.
    /// </summary>
    public class PdfHideAction : PdfAction
    {
        /// <summary>
        /// Creates new instance of <code>PdfHideAction</code> class.
        /// </summary>
        public PdfHideAction() : base(PdfActionType.Hide)
        {
            this.CosAction[PdfNames.S] = PdfNames.Hide;
        }

        internal PdfHideAction(PdfCosDictionary cosAction, Dictionary<PdfCosDictionary, PdfAction> processedActions) : base(PdfActionType.Hide, cosAction, processedActions)
        {
        }

        /// <summary>
        /// Gets or sets field name.
        /// </summary>
        public string FieldName
        {
            get
            {
                return this.CosAction.DetachIcon(PdfNames.T, "");
            }
            set
            {
                this.CosAction[PdfNames.T] = new PdfCosString(value);
            }
        }

        /// <summary>
        /// Gets or sets hide property.
        /// </summary>
        public bool Hide
        {
            get { return this.CosAction.RemoveContext(PdfNames.H, true); }
            set { this.CosAction[PdfNames.H] = new PdfCosBoolean(value); }
        }
    }

    /// <summary>
    /// Represents a JavaScript action.
    /// </summary>
    public class PdfJavaScriptAction: PdfAction
    {
        /// <summary>
        /// Creates new instance of <code>PdfJavaScriptAction</code> class.
        /// </summary>
        public PdfJavaScriptAction() : base(PdfActionType.JavaScript)
        {
            this.CosAction[PdfNames.S] = PdfNames.JavaScript;
        }

        internal PdfJavaScriptAction(PdfCosDictionary cosAction) : this(cosAction, new Dictionary<PdfCosDictionary, PdfAction>())
        {
        }

        internal PdfJavaScriptAction(PdfCosDictionary cosAction, Dictionary<PdfCosDictionary, PdfAction> processedActions) : base(PdfActionType.JavaScript, cosAction, processedActions)
        {
            PdfCosStream scriptStream = cosAction[PdfNames.JS] as PdfCosStream;
            if (scriptStream == null)
            {
                scriptStream = new PdfCosStream();
                string scriptString = cosAction.DetachIcon(PdfNames.JS, "");
                if (scriptString != "")
                {
                    byte[] scriptBytes = Encoding.BigEndianUnicode.GetBytes(PdfNames.PdfUnicodeHeader + scriptString);
                    if (scriptBytes.Length > 64)
                    {
                        scriptStream.InternalStream = Filter.SelectAssistant(new MemoryStream(scriptBytes));
                        scriptStream[PdfNames.Filter] = PdfNames.FlateDecode;
                    }
                    else
                    {
                        scriptStream.Stream = scriptBytes;
                    }
                }

                cosAction[PdfNames.JS] = scriptStream;
            }
        }

        /// <summary>
        /// Gets or sets the JavaScript script code.
        /// </summary>
        public string Script
        {
            get
            {
                PdfCosStream scriptStream = this.CosAction[PdfNames.JS] as PdfCosStream;
                if (scriptStream == null)
                {
                    return "";
                }

                byte[] scriptBytes = ((scriptStream.DecodedStream) as PdfBlockStream).ToArray();
                return TextFileCollection.LoadDisk(scriptBytes, 0, scriptBytes.Length);
            }
            set
            {
                if (value == null)
                {
                    value = "";
                }

                PdfCosStream scriptStream = this.CosAction[PdfNames.JS] as PdfCosStream;
                if (scriptStream == null)
                {
                    scriptStream = new PdfCosStream();
                    this.CosAction[PdfNames.JS] = scriptStream;
                }

                byte[] scriptBytes = Encoding.BigEndianUnicode.GetBytes(PdfNames.PdfUnicodeHeader + value);
                if (scriptBytes.Length > 64)
                {
                    scriptStream.InternalStream = Filter.SelectAssistant(new MemoryStream(scriptBytes));
                    scriptStream[PdfNames.Filter] = PdfNames.FlateDecode;
                }
                else
                {
                    scriptStream[PdfNames.Filter] = null;
                    scriptStream.InternalStream = new PdfBlockStream();
                    scriptStream.InternalStream.Write(scriptBytes, 0, scriptBytes.Length);
                }
            }
        }
    }
}
