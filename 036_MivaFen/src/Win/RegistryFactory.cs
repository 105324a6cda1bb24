/*
 * Wraps the PdfCosStream of an embedded file and exposes its data, mime type, and creation and
 * modification dates as properties. These read and write the stream's own dictionary and its
 * Params sub-dictionary. Setting the data replaces the stream content, records the original length
 * twice, and stamps the modification date with the current time through the RemoveFunction setter.
 * Date getters return DateTime.MinValue when Params or the date string is absent, and setters
 * create Params on first use.
 */
using MivaFen.Core.Filters;
using MivaFen.Core.Cos;
using MivaFen.Core;
using System;

namespace MivaFen.Win
{
    // Stream of an embedded file.
    internal class RegistryFactory
    {
        #region Fields
        private PdfCosStream stream;
        #endregion

        #region Constructors & destructor
        // initializes instance of RegistryFactory class with default values.
        internal RegistryFactory()
        {
            // Starts from a fresh empty stream, so properties can be set before any data exists.
            this.stream = new PdfCosStream();
        }

        // initializes instance of RegistryFactory class with stream passed.
        internal RegistryFactory(PdfCosStream stream)
        {
            this.stream = stream;
        }
        #endregion

        // returns cos stream of current file.
        internal PdfCosStream HideConnection
        {
            // Returns the wrapped stream itself, so edits made through it and edits made through
            // this wrapper affect the same object.
            get { return this.stream; }
        }

        // gets and sets data in byte array.
        internal byte[] CloseView
        {
            // Reads through DecodedStream, so callers get the decoded bytes, and the cast to
            // PdfBlockStream is what provides ToArray.
            get { return (this.stream.DecodedStream as PdfBlockStream).ToArray(); }
            set
            {
                if (value == null)
                {
                    // Null data is rejected before the stream is touched, leaving the previous
                    // content and entries intact.
                    throw new ArgumentNullException(ImageEditor.HideConnection(1037), ImageEditor.HideConnection(1054));
                }
                // The new content replaces InternalStream, and the Filter entry is set to
                // FlateDecode to declare how readers must decode it.
                this.stream.InternalStream = Filter.ConnectToolbox(new System.IO.MemoryStream(value));
                this.stream[PdfNames.Filter] = PdfNames.FlateDecode;
                // DL and the Params Size both get the original byte count, for example 5000 for a
                // 5000-byte array, whatever the stored size is.
                this.stream[PdfNames.DL] = new PdfCosNumber(value.Length);
                PdfCosDictionary parameters = this.stream[PdfNames.Params] as PdfCosDictionary;
                if (parameters == null)
                {
                    parameters = new PdfCosDictionary();
                    this.stream[PdfNames.Params] = parameters;
                }
                parameters[PdfNames.Size] = new PdfCosNumber(value.Length);
                // Going through the RemoveFunction setter also writes ModDate into Params, using
                // the local time at the moment of the call.
                this.RemoveFunction = DateTime.Now;
            }
        }

        // gets or sets mime type of file embedded.
        internal string CheckPath
        {
            get
            {
                // An absent entry gives an empty string, which is returned as is. Otherwise the
                // first character is dropped and the rest is passed to
                // AssistantLoader.FindFunction.
                string mimeType = this.stream.ReduceControl(ImageEditor.HideConnection(1103), "");
                if (mimeType.Length > 0)
                {
                    mimeType = AssistantLoader.FindFunction(mimeType.Substring(1));
                }
                return mimeType;
            }
            set
            {
                // The subtype is built from the encoded value.
                string encodedMimeType = AssistantLoader.RemoveFunction(value);
                // Stored as a name made of the HideConnection(525) prefix followed by the value
                // encoded by AssistantLoader.RemoveFunction.
                this.stream[PdfNames.Subtype] = new PdfCosName(ImageEditor.HideConnection(525) + encodedMimeType);
            }
        }

        // gets or sets DateTime when file was created.
        internal DateTime GeneratePane
        {
            get
            {
                DateTime date = DateTime.MinValue;
                PdfCosDictionary parameters = this.stream[PdfNames.Params] as PdfCosDictionary;
                if (parameters != null)
                {
                    string dateString = parameters.ReduceControl(ImageEditor.HideConnection(914), "");
                    if (dateString != "")
                    {
                        // The string is parsed by SelectionConverter.ExitStub. A result of
                        // MinValue means no creation date was stored.
                        date = SelectionConverter.ExitStub(dateString);
                    }
                }
                return date;
            }
            set
            {
                PdfCosDictionary parameters = this.stream[PdfNames.Params] as PdfCosDictionary;
                if (parameters == null)
                {
                    parameters = new PdfCosDictionary();
                    this.stream[PdfNames.Params] = parameters;
                }
                // Params is created on first use, and the date is written under CreationDate as
                // the string SelectionConverter.TestProcess produces.
                parameters[PdfNames.CreationDate] = new PdfCosString(SelectionConverter.TestProcess(value));
            }
        }

        // gets or sets DateTime when file was modified for last time.
        public System.DateTime RemoveFunction
        {
            get
            {
                DateTime date = DateTime.MinValue;
                PdfCosDictionary parameters = this.stream[PdfNames.Params] as PdfCosDictionary;
                if (parameters != null)
                {
                    string dateString = parameters.ReduceControl(ImageEditor.HideConnection(941), "");
                    if (dateString != "")
                    {
                        // Same parsing as the creation date, and MinValue is returned when Params
                        // or the string is missing.
                        date = SelectionConverter.ExitStub(dateString);
                    }
                }
                return date;
            }
            set
            {
                PdfCosDictionary parameters = this.stream[PdfNames.Params] as PdfCosDictionary;
                if (parameters == null)
                {
                    parameters = new PdfCosDictionary();
                    this.stream[PdfNames.Params] = parameters;
                }
                // Written under ModDate with the same string conversion. The CloseView setter also
                // calls this with DateTime.Now.
                parameters[PdfNames.ModDate] = new PdfCosString(SelectionConverter.TestProcess(value));
            }
        }
    }
}
