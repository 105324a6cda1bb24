/*
 * Walks a container's Contents array through a ProjectStack processor and records every operator
 * handed to TransformOperator in a list exposed as TestAction. Only form XObject display operators
 * are forwarded to the output list. Unlike the base DisposeMethod, nothing is written back to the
 * container afterwards.
 */
using System.Collections.Generic;

using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Graphics.Operators;

using MivaFen.Transforms;

namespace MivaFen.Mono
{
internal class DeploymentStack : PdfPageTransform
{
private PdfContentStreamOperatorCollection collectedOperators;

internal DeploymentStack() { collectedOperators = new PdfContentStreamOperatorCollection(); }

internal PdfContentStreamOperatorCollection TestAction { get { return collectedOperators; } }

internal override void DisposeMethod(HashSet<PdfCosDictionary> visitedObjects)
{
// Create content stream
transformedStreams.Push(new PdfBlockStream());
// output operators
outputOperators = new List<PdfContentStreamOperator>();
// Prepare
Setup();
// Transform document tree
PdfCosArray contents = context.ContentStreamContainer[PdfNames.Contents] as PdfCosArray;
if (contents != null)
{
// Each stream is parsed separately with the same processor, and entries that are not streams are
// skipped. HandleEndParsing runs once, after the last stream.
ProjectStack processor = new ProjectStack(null, this, workBuffer);
processor.Context = context;
int index = 0;
while (index < contents.Length)
{
PdfCosStream contentStream = contents[index] as PdfCosStream;
if (contentStream != null)
{
processor.ParseContent(contentStream.DecodedStream, false, false, visitedObjects);
}
index++;
}
processor.HandleEndParsing();
}
// Content container cleanup
CleanUp();
}

protected override void TransformOperator(PdfContentStreamOperator input, List<PdfContentStreamOperator> output)
{
// Every operator is recorded here, including the ones that are not forwarded to the output.
collectedOperators.Add(input);
// Hook On Special content
PdfDisplayFormXObjectOperator displayFormXObjectOperator = input as PdfDisplayFormXObjectOperator;
if (displayFormXObjectOperator != null)
{
output.Add(displayFormXObjectOperator);
}
}
}
}
