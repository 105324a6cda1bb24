/*
 * Collects the content-stream operators of a page into a collection that callers read through
 * Operators. FormatBookmark pushes a fresh output stream, calls Setup, passes each stream of the
 * page's Contents entry to one parser in array order, ends parsing and calls CleanUp.
 * TransformOperator records each operator it receives and forwards only form XObject display
 * operators.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics.Operators;
using MivaFen.Transforms;
using System.Collections.Generic;

namespace MivaFen.Win {

    internal class PdfOperatorCollectorTransform : PdfPageTransform {
        private PdfContentStreamOperatorCollection operators;
        internal PdfOperatorCollectorTransform ()
            : base() {
            this.operators = new PdfContentStreamOperatorCollection();
        }

        internal PdfContentStreamOperatorCollection Operators {
            get { return this.operators; }
        }

        internal override void FormatBookmark (HashSet<PdfCosDictionary> ancestors) {
            this.transformedStreams.Push(new PdfBlockStream());

            this.outputOperators = new List<PdfContentStreamOperator>();
            this.Setup();

            var contentsEntry = this.context.ContentStreamContainer[PdfNames.Contents];
            var pageStreams = contentsEntry as PdfCosArray;
            // A page whose Contents entry is a single stream parses that stream.
            var singleStream = contentsEntry as PdfCosStream;
            // An array wins; wrapping a lone stream in a new array lets one loop handle both
            // shapes, and any other Contents value leaves nothing to parse.
            if (pageStreams == null && singleStream != null) {
                pageStreams = new PdfCosArray();
                pageStreams.Add(singleStream);
            }

            if (pageStreams != null) {
                var parser = new ToolboxType(null, this, workBuffer);
                parser.Context = context;

                for (var pageStreamIndex = 0; pageStreamIndex < pageStreams.Length; pageStreamIndex++) {
                    // Array entries that are not streams are skipped.
                    var pageStream = pageStreams[pageStreamIndex] as PdfCosStream;

                    if (pageStream != null)
                        parser.ParseContent(pageStream.DecodedStream, false, false, ancestors);
                }

                // Runs once after the loop, so parsing ends even for an empty array.
                parser.HandleEndParsing();
            }

            this.CleanUp();
        }

        protected override void TransformOperator (PdfContentStreamOperator input, List<PdfContentStreamOperator> output) {
            // Recording happens before filtering, so the collection holds more than the output
            // list.
            this.operators.Add(input);

            var formOperator = input as PdfDisplayFormXObjectOperator;

            if (formOperator != null)
                output.Add(formOperator);
        }
    }
}
