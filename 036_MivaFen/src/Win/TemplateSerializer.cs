/*
 * Runs a page's content streams through an OptionsResolver that is handed this transform. Every
 * operator it receives is recorded in a collection, and only form XObject display operators are
 * passed on as output. DetachPane sets up fresh output, parses the Contents entry (a single stream
 * or an array of streams) in order with one resolver, then ends parsing and calls CleanUp. The
 * recorded collection is exposed through ResolveConfig.
 */
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Graphics.Operators;
using MivaFen.Transforms;

namespace MivaFen.Win
{
    internal class TemplateSerializer : PdfPageTransform
    {
        /// <summary>
        /// This collection is created once per instance and is never cleared by DetachPane, so
        /// running the transform on several pages accumulates all their operators.
        /// </summary>
        PdfContentStreamOperatorCollection dataPosition;

        internal TemplateSerializer()
        {
            dataPosition = new PdfContentStreamOperatorCollection();
        }

        internal PdfContentStreamOperatorCollection ResolveConfig
        {
            get { return dataPosition; }
        }
        
        internal override void DetachPane(HashSet<PdfCosDictionary> reasonSet)
        {
            // A new block stream and operator list are set up before Setup, so each call starts
            // with empty output.
            transformedStreams.Push(new PdfBlockStream());
            outputOperators = new List<PdfContentStreamOperator>();
            Setup();

            PdfCosObject contentsEntry = context.ContentStreamContainer[PdfNames.Contents];
            PdfCosArray contents = contentsEntry as PdfCosArray;
            // A page whose Contents entry is a single stream parses that stream.
            PdfCosStream singleContent = contentsEntry as PdfCosStream;
            if (contents == null && singleContent != null)
            {
                contents = new PdfCosArray();
                contents.Add(singleContent);
            }

            if (contents != null)
            {
                OptionsResolver resolver = new OptionsResolver(null, this, workBuffer);
                resolver.Context = context;
                
                // Entries that are not streams are skipped. One resolver parses every stream in
                // array order, and HandleEndParsing runs once after the last.
                for (int i = 0; i < contents.Length; i++)
                {
                    PdfCosStream contentStream = contents[i] as PdfCosStream;

                    if (contentStream != null)
                    {
                        resolver.ParseContent(contentStream.DecodedStream, false, false, reasonSet);
                    }
                }

                resolver.HandleEndParsing();
            }

            // CleanUp runs even when Contents is neither an array nor a stream, so such a page
            // still completes the transform.
            CleanUp();
        }

        protected override void TransformOperator(PdfContentStreamOperator input, List<PdfContentStreamOperator> output)
        {
            // Every operator is recorded, but only form XObject display operators reach output.
            // For example, a page with text and one form draw records all its operators and
            // outputs just that one draw.
            dataPosition.Add(input);
            PdfDisplayFormXObjectOperator displayOperator = input as PdfDisplayFormXObjectOperator;
            if (displayOperator != null)
            {
                output.Add(displayOperator);
            }
        }
    }
}
