/*
 * Collects every operator of a container's content streams into a collection exposed by
 * UpdateTemplate, without writing transformed content back. SelectDisk parses each content stream
 * separately, and TransformOperator records each operator while forwarding only form XObject
 * operators.
 */
using System.Collections.Generic;

using MivaFen.Content;
using MivaFen.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics.Operators;
using MivaFen.Core.Filters;

namespace MivaFen.Win
{
    internal class TreeNodeStack : MivaFen.Transforms.PdfPageTransform
    {
        #region Methods


        PdfContentStreamOperatorCollection operators;
        internal TreeNodeStack()
        {
            operators = new PdfContentStreamOperatorCollection();
        }

        #region Props
        internal PdfContentStreamOperatorCollection UpdateTemplate
        {
            get
            {
                return operators;
            }
        }
        #endregion

        internal override void SelectDisk(HashSet<PdfCosDictionary> processedObjects)
        {

            transformedStreams.Push(new PdfBlockStream());

            outputOperators = new List<PdfContentStreamOperator>();

            Setup();

            // Only a Contents array is parsed; a container without one adds no operators.
            PdfCosArray arr = context.ContentStreamContainer[PdfNames.Contents] as PdfCosArray;



            if (arr != null)
            {
                NetworkStack parserImpl = new NetworkStack(null, this, workBuffer);

                parserImpl.Context = context;

                for (int i = 0; i < arr.Length; i++)
                {
                    PdfCosStream comp = arr[i] as PdfCosStream;

                    if (comp != null)
                    {
                        parserImpl.ParseContent(comp.DecodedStream, false, false, processedObjects);
                    }
                }
                parserImpl.HandleEndParsing();
            }
            CleanUp();
        }


        protected override void TransformOperator(PdfContentStreamOperator input, List<PdfContentStreamOperator> output)
        {
            operators.Add(input);

            PdfDisplayFormXObjectOperator xObjOp = input as PdfDisplayFormXObjectOperator;

            if (xObjOp != null)
            {
                // Emitting the form operator is what makes the base FindComponent recurse into the
                // form, whose operators then join the same collection.
                output.Add(xObjOp);
            }
        }
        #endregion
    }
}
