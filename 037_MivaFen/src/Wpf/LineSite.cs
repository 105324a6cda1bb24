/*
 * Collects the operators of a content container without rewriting it. Every parsed operator is
 * appended to the collection exposed as ToggleQueue. Only form XObject operators are passed on, so
 * the base SelectAssistant still descends into forms but never into patterns.
 */
using System.Collections.Generic;
using System.Windows;
using MivaFen.Graphics.Operators;
using MivaFen.Transforms;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Wpf
{
    internal class LineSite : PdfPageTransform
    {
        private PdfContentStreamOperatorCollection firstVersion;

        internal LineSite()
            : base()
        {
            this.firstVersion = new PdfContentStreamOperatorCollection();
        }

        internal PdfContentStreamOperatorCollection ToggleQueue
        {
            get
            {
                return this.firstVersion;
            }
        }

        /// <summary>
        /// Unlike the base pass, this one parses each stream separately instead of concatenating
        /// them. A Contents entry that is neither an array nor a stream parses nothing, and the
        /// written output is never stored back into the container.
        /// </summary>
        internal override void CloseConnection(HashSet<PdfCosDictionary> handlerHeader)
        {
            this.transformedStreams.Push(new PdfBlockStream());
            this.outputOperators = new List<PdfContentStreamOperator>();
            Setup();
            PdfCosArray arrayObject;
            PdfCosObject contentsEntry = this.context.ContentStreamContainer[PdfNames.Contents];
            arrayObject = contentsEntry as PdfCosArray;
            // A page whose Contents entry is a single stream parses that stream.
            PdfCosStream singleStream = contentsEntry as PdfCosStream;
            if (arrayObject == null && singleStream != null)
            {
                arrayObject = new PdfCosArray();
                arrayObject.Add(singleStream);
            }
            if (arrayObject != null)
            {
                // Each content stream is parsed on its own.
                CommandEditor parser = new CommandEditor(null, this, this.workBuffer);
                parser.Context = context;

                for (int i = 0; i < arrayObject.Length; i++)
                {
                    PdfCosStream stream = arrayObject[i] as PdfCosStream;
                    if (stream != null)
                    {
                        parser.ParseContent(stream.DecodedStream, false, false, handlerHeader);
                    }
                }
                parser.HandleEndParsing();
            }
            CleanUp();
        }

        protected override void TransformOperator(PdfContentStreamOperator input, List<PdfContentStreamOperator> output)
        {
            // Added before any filtering, so the collection holds every operator of each parsed
            // stream in parse order.
            this.firstVersion.Add(input);

            PdfDisplayFormXObjectOperator show;
            show = input as PdfDisplayFormXObjectOperator;
            // Returning a form operator keeps the output list non-empty, which is what makes the
            // base SelectAssistant descend into that form.
            if (show != null)
                output.Add(show as PdfContentStreamOperator);
        }
    }
}
