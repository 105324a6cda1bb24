/*
 * Exposes binary content and metadata kept in a PdfCosStream, which is either created here or
 * supplied by the caller. Writing data replaces the stream's internal content, marks it
 * FlateDecode, records the original length in two places and stamps the modification date. The
 * Subtype name and the CreationDate and ModDate entries of the Params dictionary are read and
 * written through conversion helpers in ComponentTable and ControlContext.
 */
using System;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;

namespace MivaFen.Mono
{
    internal class TeltanexSettings
    {
        private readonly PdfCosStream cosStream;
        internal TeltanexSettings()
        {
            cosStream = new PdfCosStream();
        }
        internal TeltanexSettings(PdfCosStream cosStream)
        {
            this.cosStream = cosStream;
        }

        internal PdfCosStream CloneDirectory
        {
            get
            {
                return cosStream;
            }
        }

        /// <summary>
        /// The getter casts DecodedStream to PdfBlockStream and copies its decoded content out with
        /// ToArray.
        /// </summary>
        internal byte[] Register
        {
            get
            {
                PdfBlockStream stream = cosStream.DecodedStream as PdfBlockStream;

                return stream.ToArray();
            }

            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("data", "Binary data can not be null.");
                }

                // The raw bytes pass through Filter.UncheckNode before becoming the internal
                // stream, and the Filter entry names FlateDecode. DL and Params Size both hold the
                // original byte count, for example 1000 for a 1000-byte array.
                MemoryStream dataStream = new MemoryStream(value);
                cosStream.InternalStream = Filter.UncheckNode(dataStream);
                cosStream[PdfNames.Filter] = PdfNames.FlateDecode;
                cosStream[PdfNames.DL] = new PdfCosNumber(value.Length);

                // Params is created on demand here and in the date setters, so an existing
                // dictionary keeps its other entries.
                PdfCosDictionary paramsDictionary = cosStream[PdfNames.Params] as PdfCosDictionary;
                if (paramsDictionary == null)
                {
                    paramsDictionary = new PdfCosDictionary();
                    cosStream[PdfNames.Params] = paramsDictionary;
                }

                paramsDictionary[PdfNames.Size] = new PdfCosNumber(value.Length);

                // Every data assignment also sets ModDate to the local current time.
                ListPage = DateTime.Now;
            }
        }
        internal string DeployDatabase
        {
            get
            {
                // Reads Subtype with an empty default. A non-empty value has its first character,
                // the slash the setter writes, dropped before ComponentTable.DisconnectFile
                // converts it.
                string result = cosStream.ViewCommand("Subtype", "");

                if (result.Length > 0)
                {
                    result = ComponentTable.DisconnectFile(result.Substring(1));
                }

                return result;
            }

            set
            {
                // Converts through ComponentTable.ListPage and prefixes the slash that the getter
                // strips.
                string name = ComponentTable.ListPage(value);

                cosStream[PdfNames.Subtype] = new PdfCosName("/" + name);
            }
        }
        internal DateTime AddOutline
        {
            get
            {
                // DateTime.MinValue is returned when Params is absent or has no CreationDate.
                DateTime date = DateTime.MinValue;

                PdfCosDictionary paramsDictionary = cosStream[PdfNames.Params] as PdfCosDictionary;
                if (paramsDictionary != null)
                {
                    string dateString = paramsDictionary.ViewCommand("CreationDate", "");

                    if (dateString != "")
                    {
                        date = ControlContext.CloneTextFile(dateString);
                    }
                }

                return date;
            }

            set
            {
                PdfCosDictionary paramsDictionary = cosStream[PdfNames.Params] as PdfCosDictionary;
                if (paramsDictionary == null)
                {
                    paramsDictionary = new PdfCosDictionary();
                    cosStream[PdfNames.Params] = paramsDictionary;
                }

                // Stored as a string formatted by ControlContext.DeleteNode and parsed back by
                // ControlContext.CloneTextFile.
                paramsDictionary[PdfNames.CreationDate] = new PdfCosString(ControlContext.DeleteNode(value));
            }
        }
        public DateTime ListPage
        {
            get
            {
                // Mirrors AddOutline for the ModDate entry, yielding DateTime.MinValue when that
                // entry is absent.
                DateTime date = DateTime.MinValue;

                PdfCosDictionary paramsDictionary = cosStream[PdfNames.Params] as PdfCosDictionary;
                if (paramsDictionary != null)
                {
                    String dateString = paramsDictionary.ViewCommand("ModDate", "");
                    if (dateString != "")
                    {
                        date = ControlContext.CloneTextFile(dateString);
                    }
                }

                return date;
            }

            set
            {
                PdfCosDictionary paramsDictionary = cosStream[PdfNames.Params] as PdfCosDictionary;
                if (paramsDictionary == null)
                {
                    paramsDictionary = new PdfCosDictionary();
                    cosStream[PdfNames.Params] = paramsDictionary;
                }

                paramsDictionary[PdfNames.ModDate] = new PdfCosString(ControlContext.DeleteNode(value));
            }
        }
    }
}
