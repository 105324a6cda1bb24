/*
 * Wraps a PDF stream that holds an embedded file. Setting the data replaces the stream contents,
 * declares them FlateDecode, records the input length in DL and in the Size entry of Params, and
 * stamps the modification date. The subtype and the two dates are stored as entries of the stream
 * and of its Params dictionary, which is created on first write.
 */
using System;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;

namespace MivaFen.Xamarin.iOS
{
	internal class XmlFileType
	{
        private PdfCosStream stream;

        internal XmlFileType()
        {
            stream = new PdfCosStream();
        }


        internal XmlFileType(PdfCosStream stream)
        {
            this.stream = stream;
        }

        internal PdfCosStream SplitClient
        {
            get
            {
                return stream;
            }
        }

        internal byte[] UncheckTemplate
        {
            get
            {
				return (stream.DecodedStream as PdfBlockStream).ToArray();
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException(PaneToken.SplitClient(373), PaneToken.SplitClient(390));
                }

                // The bytes pass through Filter.OpenAddin before being stored, and the Filter
                // entry is set to FlateDecode in the same step, so the data and its declared
                // filter change together.
                stream.InternalStream = Filter.OpenAddin(new MemoryStream(value));
                stream[PdfNames.Filter] = PdfNames.FlateDecode;
                // DL and Size both take the length of the input array, not of the stored result,
                // so a 1000-byte array records 1000 in each.
                stream[PdfNames.DL] = new PdfCosNumber(value.Length);

                PdfCosDictionary parameters = stream[PdfNames.Params] as PdfCosDictionary;

                if (parameters == null)
                {
                    parameters = new PdfCosDictionary();
                    stream[PdfNames.Params] = parameters;
                }

                parameters[PdfNames.Size] = new PdfCosNumber(value.Length);
                // Writing data also rewrites ModDate through the DisposeDialog setter, using local
                // time.
                DisposeDialog = DateTime.Now;
            }
        }

        internal string AttachServer
        {
            get
            {
                string subtype = stream.BatchBuildMenuItem(PaneToken.SplitClient(439), "");

                // A missing entry gives an empty string. Otherwise the first character is dropped
                // before TeltanexConverter converts the rest.
                if (subtype.Length > 0)
                {
                    subtype = TeltanexConverter.BatchBuildAction(subtype.Substring(1));
                }

                return subtype;
            }
            set
            {
                // The value goes through TeltanexConverter before it is stored, and the setter
                // relies on that step coming first.
                TeltanexConverter.DisposeDialog(value);
                stream[PdfNames.Subtype] = new PdfCosName(PaneToken.SplitClient(131) + value);
            }
        }

        internal DateTime EnableToolbar
        {
            get
            {
                // Returns DateTime.MinValue when Params is absent or the entry is empty; otherwise
                // ClientContext parses the stored text.
                DateTime result = DateTime.MinValue;
                PdfCosDictionary parameters = stream[PdfNames.Params] as PdfCosDictionary;

                if (parameters != null)
                {
                    string dateText = parameters.BatchBuildMenuItem(PaneToken.SplitClient(250), "");

                    if (dateText != "")
                    {
                        result = ClientContext.NavigateNode(dateText);
                    }
                }

                return result;
            }
            set
            {
                PdfCosDictionary parameters = stream[PdfNames.Params] as PdfCosDictionary;

                // Params is created on first write, so a date can be set on a stream that has none
                // yet.
                if (parameters == null)
                {
                    parameters = new PdfCosDictionary();
                    stream[PdfNames.Params] = parameters;
                }

                // ClientContext turns the date into text, which is stored as a string under
                // CreationDate.
                parameters[PdfNames.CreationDate] = new PdfCosString(ClientContext.EnableForm(value));
            }
        }

        public DateTime DisposeDialog
        {
            get
            {
                // As for the creation date, a missing Params dictionary or an empty entry yields
                // DateTime.MinValue.
                DateTime result = DateTime.MinValue;
                PdfCosDictionary parameters = stream[PdfNames.Params] as PdfCosDictionary;

                if (parameters != null)
                {
                    string dateText = parameters.BatchBuildMenuItem(PaneToken.SplitClient(277), "");

                    if (dateText != "")
                    {
                        result = ClientContext.NavigateNode(dateText);
                    }
                }

                return result;
            }
            set
            {
                PdfCosDictionary parameters = stream[PdfNames.Params] as PdfCosDictionary;

                if (parameters == null)
                {
                    parameters = new PdfCosDictionary();
                    stream[PdfNames.Params] = parameters;
                }

                parameters[PdfNames.ModDate] = new PdfCosString(ClientContext.EnableForm(value));
            }
        }
    }
}
