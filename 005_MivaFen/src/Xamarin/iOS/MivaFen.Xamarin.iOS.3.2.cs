/*
 * Turns PDF content stream operators into graphics state changes and into text fragment styling.
 * TemplateSet.HandleOperator reads the top of the graphics state stack and sends color, matrix and
 * line operators to their handlers. Every other operator goes to the base class. AllocateBookmark
 * later reads that state and gives a text fragment a brush, a pen, or both, chosen by the text
 * rendering mode. DiskEditor is the shared context: the color space operators read its
 * CheckTextFile dictionary, and it holds two caches keyed by dictionary that JoinLine empties.
 */
using System;
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;


namespace MivaFen.Xamarin.iOS {
internal class TemplateSet : ControlEventArgs {
public TemplateSet (byte[] activeValues) : base (activeValues) {
}

internal TemplateSet (PdfContentStreamContainer activeValues, MivaFen.Graphics.PdfGraphicsState urlDisposed, int keywordsMap, byte[] versionSet) : base (activeValues, urlDisposed, keywordsMap, versionSet) {
}

public override void HandleOperator (MivaFen.Graphics.Operators.PdfContentStreamOperatorType op, double[] doubleOperands, List<MivaFen.Core.Cos.PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors)
{
// Operators that IsValidOperator rejects are dropped with no effect, so no handler below sees
// their operands.
if (!IsValidOperator (op, doubleOperands, objectOperands)) {
return;
}
// Only the two color space branches use the editor. They pass its CheckTextFile dictionary and
// take the color space name from the first object operand. The other handlers work on the peeked
// state alone.
DiskEditor editor = context as DiskEditor;
// Peek leaves the current state on the stack, and each handler receives that top state.
var state = graphicsState.Peek ();
if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.SetStrokeColorSpace) {
HandleSetStrokeColorSpace (state, editor.CheckTextFile, objectOperands [0] as PdfCosName);
} else if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.SetFillColorSpace) {
HandleSetFillColorSpace (state, editor.CheckTextFile, objectOperands [0] as PdfCosName);
} else if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.SetStrokeColor || op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.SetStrokeColorN) {
HandleSetStrokeColor (state, doubleOperands);
} else if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.SetFillColor || op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.SetFillColorN) {
HandleSetFillColor (state, doubleOperands);
} else if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.SetRgbStroke) {
HandleSetRgbStroke (state, doubleOperands);
} else if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.SetRgbFill) {
HandleSetRgbFill (state, doubleOperands);
} else if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.SetCmykStroke) {
HandleSetCmykStroke (state, doubleOperands);
} else if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.SetCmykFill) {
HandleSetCmykFill (state, doubleOperands);
} else if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.SetGrayStroke) {
HandleSetGrayStroke (state, doubleOperands);
} else if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.SetGrayFill) {
HandleSetGrayFill (state, doubleOperands);
} else if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.ConcatenateMatrix) {
HandleConcatenateMatrix (state, doubleOperands);
} else if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.SetLineWidth) {
HandleSetLineWidth (state, doubleOperands);
} else if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.SetLineCap) {
HandleSetLineCap (state, doubleOperands);
} else if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.SetLineJoin) {
HandleSetLineJoin (state, doubleOperands);
} else {
base.HandleOperator (op, doubleOperands, objectOperands, ancestors);
}
}

/// <summary>
/// Sets the fragment's Brush and Pen from the state. The two mode groups overlap: for
/// FillStrokeText, for example, both blocks run and the fragment gets a brush and a pen. Modes in
/// neither group leave both properties unchanged.
/// </summary>
protected override void AllocateBookmark (MivaFen.Content.PdfTextFragment activeValues, MivaFen.Graphics.PdfGraphicsState urlDisposed)
{
if (urlDisposed.TextRenderingMode == MivaFen.Graphics.Text.PdfTextRenderingMode.Fill || urlDisposed.TextRenderingMode == MivaFen.Graphics.Text.PdfTextRenderingMode.FillAndClipText || urlDisposed.TextRenderingMode == MivaFen.Graphics.Text.PdfTextRenderingMode.FillStrokeText || urlDisposed.TextRenderingMode == MivaFen.Graphics.Text.PdfTextRenderingMode.FillStrokeAndClipText) {
// A brush is set only when both the fill color space and the fill color are present.
if (urlDisposed.FillColorSpace != null) {
if (urlDisposed.FillColor != null) {
// In a Pattern color space, the color resolved by SearchActivity is cast to PdfPatternColor to
// build a pattern brush. Any other space wraps the resolved color in a plain PdfBrush.
if (urlDisposed.FillColorSpace.Type == MivaFen.Graphics.PdfColorSpaceType.Pattern) {
activeValues.Brush = new MivaFen.Graphics.PdfPatternBrush (urlDisposed.FillColorSpace.SearchActivity (urlDisposed.FillColor) as MivaFen.Graphics.PdfPatternColor);
} else {
activeValues.Brush = new MivaFen.Graphics.PdfBrush (urlDisposed.FillColorSpace.SearchActivity (urlDisposed.FillColor));
}
}
}
}
if (urlDisposed.TextRenderingMode == MivaFen.Graphics.Text.PdfTextRenderingMode.StrokeText || urlDisposed.TextRenderingMode == MivaFen.Graphics.Text.PdfTextRenderingMode.StrokeAndClipText || urlDisposed.TextRenderingMode == MivaFen.Graphics.Text.PdfTextRenderingMode.FillStrokeText || urlDisposed.TextRenderingMode == MivaFen.Graphics.Text.PdfTextRenderingMode.FillStrokeAndClipText) {
if (urlDisposed.StrokeColorSpace != null && urlDisposed.StrokeColor != null) {
if (urlDisposed.StrokeColorSpace.Type == MivaFen.Graphics.PdfColorSpaceType.Pattern) {
// Pattern and plain pens both take the state's line width.
activeValues.Pen = new MivaFen.Graphics.PdfPatternPen (urlDisposed.StrokeColorSpace.SearchActivity (urlDisposed.StrokeColor) as MivaFen.Graphics.PdfPatternColor, urlDisposed.LineWidth);
} else {
activeValues.Pen = new MivaFen.Graphics.PdfPen (urlDisposed.StrokeColorSpace.SearchActivity (urlDisposed.StrokeColor), urlDisposed.LineWidth);
}
// Line cap and join are copied only here, after a pen of either kind has been built.
activeValues.Pen.LineCap = urlDisposed.LineCap;
activeValues.Pen.LineJoin = urlDisposed.LineJoin;
}
}
}
}

}
namespace MivaFen.Xamarin.iOS {
/// <summary>
/// Context shared by TemplateSet's operator handling: a current dictionary, two caches keyed by
/// dictionary, an encoding collection and a text extraction context.
/// </summary>
internal class DiskEditor {
MivaFen.Core.Cos.PdfCosDictionary nextData;
Dictionary<PdfCosDictionary, ComponentResolver> variable;
Dictionary<PdfCosDictionary, MivaFen.Graphics.PdfFontMetrics> handlerInstance;
Core.Encodings.PdfEncodingCollection namesSet;
Content.PdfTextExtractionContext lastUrl;
/// <summary>
/// The caches and the extraction context start empty. SaveProcess stays null until it is assigned.
/// </summary>
internal DiskEditor (MivaFen.Core.Cos.PdfCosDictionary activeValues)
{
nextData = activeValues;
variable = new Dictionary<PdfCosDictionary, ComponentResolver> ();
handlerInstance = new Dictionary<PdfCosDictionary, MivaFen.Graphics.PdfFontMetrics> ();
lastUrl = new Content.PdfTextExtractionContext ();
}

internal MivaFen.Core.Cos.PdfCosDictionary CheckTextFile {
get {
return nextData;
}
set {
nextData = value;
}
}

internal Dictionary<PdfCosDictionary, ComponentResolver> SearchActivity {
get {
return variable;
}
}

internal Dictionary<PdfCosDictionary, MivaFen.Graphics.PdfFontMetrics> IncreaseTextFile {
get {
return handlerInstance;
}
}

internal Core.Encodings.PdfEncodingCollection SaveProcess {
get {
return namesSet;
}
set {
namesSet = value;
}
}

internal Content.PdfTextExtractionContext BatchBuildEditor {
get {
return lastUrl;
}
set {
lastUrl = value;
}
}

/// <summary>
/// Empties both caches and drops the current dictionary. SaveProcess and BatchBuildEditor keep
/// their values.
/// </summary>
internal void JoinLine ()
{
variable.Clear ();
handlerInstance.Clear();
nextData = null;
}

}
}
