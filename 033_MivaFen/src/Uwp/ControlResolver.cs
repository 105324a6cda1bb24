/*
 * Groups text blocks into one block whose text is their concatenation and whose width is the sum
 * of their widths, and splits itself at a maximum width into a fitting part and a remainder.
 */
using System.Collections.Generic;
using MivaFen.Graphics.FormattedContent;

namespace MivaFen.Uwp {
internal class ControlResolver : PdfFormattedBlock {
private List<PdfFormattedTextBlock> blocks;
internal ControlResolver() : base() {
blocks = new List<PdfFormattedTextBlock>();}
internal List<PdfFormattedTextBlock> ViewBuilder { get {return blocks; } }
internal string InsertPackage { get {string text = "";
if (this.blocks.Count == 1) {
text = this.blocks[0].Text;
}
else {
for (int i = 0; i < this.blocks.Count; i++) {
text += this.blocks[i].Text;}}
return text; } }
internal override double EditOptions { get {double total = 0;
for (int i = 0; i < blocks.Count; i++) {
total += blocks[i].EditOptions;}
return total; } }
/// <summary>
/// Whole blocks go into the first part while the running width stays within maxWidth; the block
/// crossing the limit is split by its own EnableControl with the leftover width, e.g. widths 30,
/// 40, 50 with maxWidth 80 put 30 and 40 first and split 50 at 10. Only one part is returned when
/// nothing spills over.
/// </summary>
internal ControlResolver[] EnableControl(double maxWidth) {var first = new ControlResolver(); var second = new ControlResolver();
double width = 0;
int index = 0;
while (index < this.blocks.Count && width + this.blocks[index].EditOptions <= maxWidth) {
first.ViewBuilder.Add(this.blocks[index]);
width += this.blocks[index].EditOptions;
index++;}
if (index < this.blocks.Count) {
double remaining = maxWidth - width;
var parts = this.blocks[index].EnableControl(remaining);
if (parts[0] != null) {
first.ViewBuilder.Add(parts[0]);
}
if (parts.Length > 1) {
second.ViewBuilder.Add(parts[1]);
}
index++;
}
while (index < this.blocks.Count) {
second.ViewBuilder.Add(this.blocks[index]);
index++;}
if (second.ViewBuilder.Count > 0) {
return new ControlResolver[] { first, second };}
return new ControlResolver[] { first };}
public override string ToString() {return this.InsertPackage;}}
}
