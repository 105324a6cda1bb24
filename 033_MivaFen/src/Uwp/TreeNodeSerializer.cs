/*
 * Runs a MethodLoader over every stream in the page's Contents array and records each operator
 * that reaches TransformOperator in a collection exposed through BatchBuildImage. Of those
 * operators, only form XObject displays are also added to the output list.
 */
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics.Operators;

namespace MivaFen.Uwp
{
    internal class TreeNodeSerializer : Transforms.PdfPageTransform
    {
        /// <summary>
        /// Filled for the life of the serializer. AddMenu never clears it, so a second call appends
        /// its operators to those from the first call.
        /// </summary>
        private PdfContentStreamOperatorCollection collectedOperators;

        internal TreeNodeSerializer()
        {
            collectedOperators = new PdfContentStreamOperatorCollection();
        }

        internal PdfContentStreamOperatorCollection BatchBuildImage
        {
            get
            {
                return collectedOperators;
            }
        }

        /// <summary>
        /// Prepares a fresh block stream and output list before parsing and calls CleanUp
        /// afterwards. When Contents is not an array, for example a single stream, nothing is
        /// parsed.
        /// </summary>
        internal override void AddMenu(HashSet<PdfCosDictionary> ancestors)
        {
            transformedStreams.Push(new PdfBlockStream());
            outputOperators = new List<PdfContentStreamOperator>();
            Setup();

            PdfCosArray contentArray = context.ContentStreamContainer[PdfNames.Contents] as PdfCosArray;

            if (contentArray != null)
            {
                MethodLoader parser = new MethodLoader(null, this, workBuffer);
                parser.Context = context;

                for (int i = 0; i < contentArray.Length; i++)
                {
                    PdfCosStream contentStream = contentArray[i] as PdfCosStream;
                    if (contentStream != null)
                    {
                        parser.ParseContent(contentStream.DecodedStream, false, false, ancestors);
                    }
                }

                // HandleEndParsing runs once, after all streams in the array are parsed.
                parser.HandleEndParsing();
            }

            CleanUp();
        }

        protected override void TransformOperator(PdfContentStreamOperator input, List<PdfContentStreamOperator> output)
        {
            collectedOperators.Add(input);

            PdfDisplayFormXObjectOperator displayFormXObjectOperator = input as PdfDisplayFormXObjectOperator;

            if (displayFormXObjectOperator != null)
            {
                output.Add(displayFormXObjectOperator);
            }
        }
    }
}
