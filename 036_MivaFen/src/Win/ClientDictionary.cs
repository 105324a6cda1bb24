/*
 * Runs the streams in a page's Contents array through a VectorTree parser and collects content
 * stream operators. Each operator handed to TransformOperator is appended to a collection exposed
 * through DetachCondition, and only form XObject display operators are copied to the output list.
 * EnableNetwork wraps the parse in Setup and CleanUp.
 */
using System.Collections.Generic;
using MivaFen;
using MivaFen.Core.Cos;
using MivaFen.Core;
using MivaFen.Transforms;
using MivaFen.Graphics;
using MivaFen.Graphics.Operators;
namespace MivaFen.Win
{
    class ClientDictionary : PdfPageTransform
    {
        private PdfContentStreamOperatorCollection variableCount;

        internal ClientDictionary() 
            : base()
        {
            variableCount = new PdfContentStreamOperatorCollection();
        }

        internal PdfContentStreamOperatorCollection DetachCondition
        {
            get { return variableCount; }
        }

        internal override void EnableNetwork()
        {
            // Output state is rebuilt on each call, but the collected operator collection is
            // created only in the constructor, so repeated calls keep appending to it.
            transformedStreams.Push(new PdfBlockStream());
            outputOperators = new List<PdfContentStreamOperator>();
            Setup();

            // Parsing happens only when Contents is an array; any other value skips straight to
            // CleanUp.
            var resetWorkflow = context.ContentStreamContainer[PdfNames.Contents] as PdfCosArray;
            if (resetWorkflow != null)
            {
                VectorTree vectorTree = new VectorTree(null, this, workBuffer);

                vectorTree.Context = context;
                for (int i = 0; i < resetWorkflow.Length; i++)
                {
                    // Array elements that are not streams are skipped.
                    var someArray = resetWorkflow[i] as PdfCosStream;
                    if (someArray != null)
                    {
                        vectorTree.ParseContent(someArray.DecodedStream, false, false);
                    }
                }
                vectorTree.HandleEndParsing();
            }
            CleanUp();
        }

        protected override void TransformOperator(PdfContentStreamOperator input, List<PdfContentStreamOperator> output)
        {
            variableCount.Add(input);
            var globalInfo = input as PdfDisplayFormXObjectOperator;
            if (globalInfo != null)
            {
                output.Add(globalInfo);
            }
        }
    }
}
