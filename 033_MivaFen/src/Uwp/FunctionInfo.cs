/*
 * Collects every operator of a container into a collection exposed as BuildAction, without
 * rewriting anything. Allocate parses each content stream separately and stores no output.
 * TransformOperator records each operator and passes on only form XObject draws, so the base
 * RemoveProject recurses into forms and their operators are collected too.
 */
using System.Collections.Generic;

using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Graphics.Operators;
using MivaFen.Transforms;

namespace MivaFen.Uwp
{
    internal class FunctionInfo : PdfPageTransform
    {
        private PdfContentStreamOperatorCollection collectedOperators;

        internal FunctionInfo()
        {
            collectedOperators = new PdfContentStreamOperatorCollection();
        }

        internal PdfContentStreamOperatorCollection BuildAction
        {
            get
            {
                return collectedOperators;
            }
        }

        internal override void Allocate(HashSet<PdfCosDictionary> processedDictionaries)
        {
            transformedStreams.Push(new PdfBlockStream());
            outputOperators = new List<PdfContentStreamOperator>();
            Setup();
            PdfCosArray contentArray = context.ContentStreamContainer[PdfNames.Contents] as PdfCosArray;
            // If Contents is neither an array nor a stream, nothing is parsed.
            PdfCosStream singleStream = context.ContentStreamContainer[PdfNames.Contents] as PdfCosStream;
            if (singleStream != null)
            {
                contentArray = new PdfCosArray();
                contentArray.Add(singleStream);
            }
            if (contentArray != null)
            {
                XmlFileTree parser = new XmlFileTree(null, this, workBuffer);
                parser.Context = context;
                for (int i = 0; i < contentArray.Length; i++)
                {
                    PdfCosStream contentStream = contentArray[i] as PdfCosStream;
                    if (contentStream != null)
                    {
                        parser.ParseContent(contentStream.DecodedStream, false, false, processedDictionaries);
                    }
                }
                parser.HandleEndParsing();
            }
            CleanUp();
        }

        protected override void TransformOperator(PdfContentStreamOperator input, List<PdfContentStreamOperator> output)
        {
            collectedOperators.Add(input);
            PdfDisplayFormXObjectOperator displayFormXObject = input as PdfDisplayFormXObjectOperator;
            if (displayFormXObject != null)
            {
                // Passing on only form draws makes the base class descend into forms. Pattern
                // colour operators never appear in the output, so patterns are not followed.
                output.Add(displayFormXObject);
            }
        }
    }
}
