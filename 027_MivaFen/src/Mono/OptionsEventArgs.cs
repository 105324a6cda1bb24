/*
 * Wraps a PDF stream holding embedded data and keeps its dictionary in step with the content.
 * Setting the bytes rewrites the data, filter and length entries and stamps the modification time.
 * Creation and modification times live as strings in a Params subdictionary, which every setter
 * creates if missing. The date getters return DateTime.MinValue when Params or the entry is absent
 * or empty.
 */
using System;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;

namespace MivaFen.Mono
{
    internal class OptionsEventArgs
    {
        private PdfCosStream stream;

        internal OptionsEventArgs()
        {
            stream = new PdfCosStream();
        }

        internal OptionsEventArgs(PdfCosStream stream)
        {
            this.stream = stream;
        }

        internal PdfCosStream UncheckAction => stream;

        internal byte[] HidePackage
        {
            get => (stream.DecodedStream as PdfBlockStream).ToArray();
            set
            {
                // Null is rejected before anything changes, leaving the stream as it was.
                if (value == null)
                {
                    throw new ArgumentNullException(SolutionList.UncheckAction(373), SolutionList.UncheckAction(390)); 
                }
                stream.InternalStream = Filter.ChangeRegistry(new MemoryStream(value));
                // Both length entries get the unencoded size: 1000 input bytes give DL 1000 and
                // Size 1000, whatever size is actually stored.
                stream[PdfNames.Filter] = PdfNames.FlateDecode;
                stream[PdfNames.DL] = new PdfCosNumber(value.Length);
                if (!(stream[PdfNames.Params] is PdfCosDictionary pdfCosDictionary))
                {
                    pdfCosDictionary = new PdfCosDictionary();
                    stream[PdfNames.Params] = pdfCosDictionary;
                }
                pdfCosDictionary[PdfNames.Size] = new PdfCosNumber(value.Length);
                // Writing content also updates the modification date through the OrderDeployment
                // setter.
                OrderDeployment = DateTime.Now;
            }
        }

        internal string UncheckDevice
        {
            get
            {
                // An empty result means no subtype. Otherwise the first character is dropped and
                // NodeToken.QuoteFunction handles the rest.
                var subtype = stream.DisposeReference(SolutionList.UncheckAction(439), "");
                if (subtype.Length > 0)
                {
                    subtype = NodeToken.QuoteFunction(subtype.Substring(1));
                }
                return subtype;
            }
            set
            {
                // NodeToken.OrderDeployment is called with the value before the name is built from
                // a SolutionList prefix plus that value.
                NodeToken.OrderDeployment(value);
                stream[PdfNames.Subtype] = new PdfCosName(SolutionList.UncheckAction(131) + value);
            }
        }

        internal DateTime JoinServer
        {
            get
            {
                var minValue = DateTime.MinValue;
                // Read with SelectionDictionary.ReplaceSymbol and written in the setter with
                // SelectionDictionary.FormatControl, so both sides share one string format.
                if (stream[PdfNames.Params] is PdfCosDictionary pdfCosDictionary && pdfCosDictionary.DisposeReference(SolutionList.UncheckAction(250), "") is { Length: > 0 } text)
                {
                    minValue = SelectionDictionary.ReplaceSymbol(text);
                }
                return minValue;
            }
            set
            {
                if (!(stream[PdfNames.Params] is PdfCosDictionary pdfCosDictionary))
                {
                    pdfCosDictionary = new PdfCosDictionary();
                    stream[PdfNames.Params] = pdfCosDictionary;
                }
                pdfCosDictionary[PdfNames.CreationDate] = new PdfCosString(SelectionDictionary.FormatControl(value));
            }
        }

        public DateTime OrderDeployment
        {
            get
            {
                var minValue = DateTime.MinValue;
                if (stream[PdfNames.Params] is PdfCosDictionary pdfCosDictionary && pdfCosDictionary.DisposeReference(SolutionList.UncheckAction(277), "") is { Length: > 0 } text)
                {
                    minValue = SelectionDictionary.ReplaceSymbol(text);
                }
                return minValue;
            }
            set
            {
                if (!(stream[PdfNames.Params] is PdfCosDictionary pdfCosDictionary))
                {
                    pdfCosDictionary = new PdfCosDictionary();
                    stream[PdfNames.Params] = pdfCosDictionary;
                }
                pdfCosDictionary[PdfNames.ModDate] = new PdfCosString(SelectionDictionary.FormatControl(value));
            }
        }
    }
}
