using System.Collections.Generic;
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics.Operators;
using MivaFen.Transforms;

namespace MivaFen.NetCore
{
    /// <summary>
    /// Provides page content stream parsing services
    /// </summary>
    internal class PdfOperatorCollectorTransform : PdfPageTransform
    {
        /// <summary>
        /// Collects every operator of the page in order, for callers that read Operators.
        /// </summary>
        PdfContentStreamOperatorCollection streamOps;

        internal PdfOperatorCollectorTransform()
        {
            streamOps = new PdfContentStreamOperatorCollection();
        }

        internal PdfContentStreamOperatorCollection Operators
        {
            get
            {
                return streamOps;
            }
        }


        /// <summary>
        /// Parses each content stream one after another without joining them or writing anything
        /// back, so the page itself is left unchanged.
        /// </summary>
        internal override void Transform()
        {
            transformedStreams.Push(new PdfBlockStream());
            outputOperators = new List<PdfContentStreamOperator>();

            Setup();

            PdfCosObject contentsEntry = context.ContentStreamContainer[PdfNames.Contents];
            var contents = contentsEntry as PdfCosArray;
            // A page whose Contents entry is a single stream parses that stream.
            PdfCosStream singleStream = contentsEntry as PdfCosStream;
            if (contents == null && singleStream != null)
            {
                contents = new PdfCosArray();
                contents.Add(singleStream);
            }

            if (contents != null)
            {
                PageTransformContentParser parser = new PageTransformContentParser(this);
                parser.Context = context;

                for (int i = 0; i < contents.Length; i++)
                {
                    PdfCosStream contentStream = contents[i] as PdfCosStream;
                    if (contentStream != null)
                    {
                        parser.ParseContent(contentStream.DecodedStream, false, false);
                    }
                }

                parser.HandleEndParsing();
            }

            CleanUp();
        }




        /// <summary>
        /// Parses a collection of content stream operators and transforms them to new 
        /// content stream operators
        /// </summary>
        /// <param name="input">Operators to transform</param>
        /// <param name="output">Outputs transformed operators</param>
        protected override void TransformOperator(PdfContentStreamOperator input, List<PdfContentStreamOperator> output)
        {
            streamOps.Add(input);

            PdfDisplayFormXObjectOperator newSymbol = input as PdfDisplayFormXObjectOperator;
            if (newSymbol != null)
            {
                // Only form XObject operators are passed on, so ProcessOperator also descends into
                // forms and their operators are collected too.
                output.Add(newSymbol);
            }
        }
    }
}
