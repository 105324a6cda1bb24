/*
 * Collects blocks in an order where each run of text blocks with a nonzero leading value is
 * reversed.
 */
using MivaFen.Graphics.FormattedContent;

namespace MivaFen.Uwp {
internal class ProcessLayout : ControlCollection {
internal ProcessLayout() : base() {}
/// <summary>
/// A nonzero block arriving first or after a zero block is appended and its index saved; later
/// nonzero blocks are inserted at that index, so A, B, C become C, B, A. Other blocks are simply
/// appended.
/// </summary>
internal override void CopyAction(PdfFormattedBlock block) {PdfFormattedTextBlock textBlock = block as PdfFormattedTextBlock;
if (textBlock != null && textBlock.CopyPane.Count > 0) {
if ((int)textBlock.CopyPane[0].IncreaseXmlFile == 0) {
this.keywordsToken.Add(textBlock);
}
else if (filterCollection == null || (int)filterCollection.CopyPane[0].IncreaseXmlFile == 0) {
this.keywordsToken.Add(textBlock);
optionsList = this.keywordsToken.Count - 1;
}
else {
this.keywordsToken.Insert(optionsList, textBlock);
}
filterCollection = textBlock;
}
else {
this.keywordsToken.Add(block);}}
internal override ControlCollection FormatBitmap() {return new ProcessLayout();}}
}
