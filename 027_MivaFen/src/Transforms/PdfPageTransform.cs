/*
 * Base class for content stream rewriting. DisposeMethod gathers a container's content, hands it
 * to a ProjectStack processor, and writes the rewritten bytes back. SelectTreeNode takes one
 * operator, lets the virtual TransformOperator fill outputOperators, and serializes that list onto
 * the stream at the top of transformedStreams. It then descends into form XObjects and tiling
 * patterns by swapping context and calling DisposeMethod again, so nested content gets its own
 * pushed stream. Subclasses override TransformOperator, TransformShading, Setup and CleanUp, and
 * context must be set before DisposeMethod runs.
 */
using System;
using System.Collections.Generic;

using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Graphics;
using MivaFen.Graphics.Operators;

namespace MivaFen.Transforms
{
public class PdfPageTransform
{
protected PdfContentStreamContainer context;
/// <summary>
/// Scratch buffer of 8192 bytes, also handed to the processor and used by subclasses for color
/// conversion output.
/// </summary>
protected byte[] workBuffer;
protected bool enableExtendedOperatorInformation;
protected List<PdfContentStreamOperator> outputOperators;
/// <summary>
/// Holds one stream per container being rewritten. Nested form or pattern visits push above the
/// page's stream and pop it when done.
/// </summary>
protected Stack<PdfBlockStream> transformedStreams;
public PdfPageTransform()
{
transformedStreams = new Stack<PdfBlockStream>();
workBuffer = new byte[8192];
enableExtendedOperatorInformation = false;
}

public PdfContentStreamContainer Context { get { return context; } internal set { context = value; } }

public bool EnableExtendedOperatorInformation { get { return enableExtendedOperatorInformation; } set { enableExtendedOperatorInformation = value; } }
internal virtual void DisposeMethod(HashSet<PdfCosDictionary> visitedObjects)
{
// Create content stream
transformedStreams.Push(new PdfBlockStream());
// output operators
outputOperators = new List<PdfContentStreamOperator>();
// Prepare
Setup();
// Transform document tree
PdfCosArray contents = context.ContentStreamContainer[PdfNames.Contents] as PdfCosArray;
               // A single Contents stream is wrapped in an array; a container without Contents, such as
               // a form or pattern, is treated as its own single content stream.
               if (contents == null)
{
contents = new PdfCosArray();
PdfCosStream singleContents = context.ContentStreamContainer[PdfNames.Contents] as PdfCosStream;
if (singleContents != null)
{
contents.Add(singleContents);
}
else
{
contents.Add(Context.ContentStreamContainer);
}
}
if (contents != null)
{
Mono.ProjectStack processor = new Mono.ProjectStack(context, this, workBuffer);
processor.Context = context;

                          // Streams are joined with a space between them, so a token ending one
                          // stream cannot merge with a token starting the next.
                          PdfBlockStream combinedContent = new PdfBlockStream();
for(int i = 0; i < contents.Length; i++)
{
PdfCosStream contentStream = contents[i] as PdfCosStream;
if (contentStream != null)
{
combinedContent.HideTeltanex(contentStream.DecodedStream);
combinedContent.WriteByte((byte)' ');
}
}
combinedContent.Position = 0;
processor.ParseContent(combinedContent, false, false, visitedObjects);
processor.HandleEndParsing();
}
// Flush transformed content to content stream
PdfBlockStream transformedStream = transformedStreams.Pop();
PdfCosName filter = null;
// Output longer than 16 bytes is passed through Filter.UncheckNode and marked FlateDecode. Shorter
// output is stored as is, with a null filter.
if (transformedStream.Length > 16)
{
transformedStream = Filter.UncheckNode(transformedStream);
filter = PdfNames.FlateDecode;
}
// A page gets a fresh Contents stream. Any other container, such as a form or pattern, is itself a
// stream whose data and Filter are replaced in place.
PdfPage page = context as PdfPage;
if (page != null)
{
PdfCosStream pageContents = new PdfCosStream();
pageContents[PdfNames.Filter] = filter;
pageContents.InternalStream = transformedStream;
context.ContentStreamContainer[PdfNames.Contents] = pageContents;
page.UncheckDomain(3);
}
else
{
((PdfCosStream)context.ContentStreamContainer).InternalStream = transformedStream;
context.ContentStreamContainer[PdfNames.Filter] = filter;
}

// Content container cleanup
CleanUp();
}
internal virtual void SelectTreeNode(PdfContentStreamOperator contentOperator, HashSet<PdfCosDictionary> visitedObjects)
{
contentOperator.Context = context;

                       TransformOperator(contentOperator, outputOperators);

                     PdfBlockStream transformedStream = transformedStreams.Peek();
             for (int i = 0; i < outputOperators.Count; i++)
{
outputOperators[i].PublishActivator(transformedStream);
transformedStream.WriteByte((byte)'\n');
}
// Hook On Special content
PdfDisplayFormXObjectOperator displayFormXObjectOperator = contentOperator as PdfDisplayFormXObjectOperator;
if (displayFormXObjectOperator != null)
{
// Recursion happens only if TransformOperator produced some output for the form operator, so a
// subclass can drop a form to skip its content.
if (outputOperators.Count > 0)
{
outputOperators.Clear();
// Switch context
PdfContentStreamContainer formSavedContext = context;
context = displayFormXObjectOperator.FormXObject;
// Visit Content Stream
DisposeMethod(visitedObjects);
// Restore contaxt
context = formSavedContext;
}
}
// Hook On Shading pattern
PdfSetStrokeColorNOperator setStrokeColorNOperator = contentOperator as PdfSetStrokeColorNOperator;
if (setStrokeColorNOperator != null)
{
// IndexOf checks that this very operator instance is still in the output, meaning
// TransformOperator passed it through rather than replacing it. Only then is the tiling pattern's
// content visited.
if (outputOperators.IndexOf(setStrokeColorNOperator) != -1)
{
if (setStrokeColorNOperator.PatternID != null)
{
PdfTilingPattern strokeTilingPattern = PdfPattern.DeployDatabase(context.GetPatternResource(setStrokeColorNOperator.PatternID)) as PdfTilingPattern;
if (strokeTilingPattern != null)
{
outputOperators.Clear();
// Switch context
PdfContentStreamContainer strokeSavedContext = context;
context = strokeTilingPattern.PatternContainer;
// Visit Content Stream
DisposeMethod(visitedObjects);
// Restore contaxt
context = strokeSavedContext;
}
}
}
}
PdfSetFillColorNOperator setFillColorNOperator = contentOperator as PdfSetFillColorNOperator;
if (setFillColorNOperator != null)
{
if (outputOperators.IndexOf(setFillColorNOperator) != -1)
{
if (setFillColorNOperator.PatternID != null)
{
PdfPattern fillPattern = PdfPattern.DeployDatabase(context.GetPatternResource(setFillColorNOperator.PatternID));
PdfTilingPattern fillTilingPattern = fillPattern as PdfTilingPattern;
if (fillTilingPattern != null)
{
outputOperators.Clear();
// Switch context
PdfContentStreamContainer fillSavedContext = context;
context = fillTilingPattern.PatternContainer;
// Visit Content Stream
DisposeMethod(visitedObjects);
// Restore contaxt
context = fillSavedContext;
}
else
{
// Shading patterns have no content stream, so they are handed to TransformShading instead of being
// recursed into.
PdfShadingPattern shadingPattern = fillPattern as PdfShadingPattern;
if (shadingPattern != null)
{
TransformShading(shadingPattern.Shading);
}
}
}
}
}

// Cleared so the next operator starts with an empty output list.
outputOperators.Clear();
}
protected virtual void TransformOperator(PdfContentStreamOperator input, List<PdfContentStreamOperator> output)
{
output.Add(input);
}
protected virtual void TransformShading(PdfShading shading)
{
}
protected virtual void Setup()
{
}
protected virtual void CleanUp()
{
}
}
}
