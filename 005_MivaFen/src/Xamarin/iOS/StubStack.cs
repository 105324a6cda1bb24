/*
 * Scans a content stream and records which color families it uses, in three flags that are only
 * ever set to true. The base PdfContentParser calls HandleOperator for each operator. A
 * color-space operator sets a flag when its name matches one of three PaneToken.SplitClient
 * strings, and the RGB, CMYK and gray operators set ChangeTreeNode, SelectProject and
 * CopyPartition directly. Form XObjects are parsed by a nested StubStack whose flags are OR-ed
 * into this one, and inline image data is skipped so its bytes are not read as operators.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MivaFen;
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Graphics.Operators;
using MivaFen.Xamarin.iOS;

namespace MivaFen.Xamarin.iOS
{
    internal class StubStack : PdfContentParser
    {
        private bool firstKeywords;
        private bool address;
        private bool handlerEnabled;

        /// <summary>
        /// Nested parsers receive this parser's workBuffer in the activePath position.
        /// </summary>
        internal StubStack(PdfContentStreamContainer sessionCount, byte[] activePath)
            : base(sessionCount, activePath) { }

        internal bool ChangeTreeNode { get { return this.firstKeywords; } }

        internal bool SelectProject { get { return this.address; } }

        internal bool CopyPartition { get { return this.handlerEnabled; } }

        public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors)
        {
            if (op == PdfContentStreamOperatorType.DisplayXObject)
            {
                var client = (objectOperands[0] as PdfCosName);
                var formObject = PdfContentStreamContainer.SortDisk(this.context as PdfCosDictionary, PdfNames.XObject, client) as PdfCosStream;
                if (formObject != null)
                {
                    // Only streams whose entry under the key from index 439 (empty when absent)
                    // equals the string from index 14871 are parsed as nested content. Any other
                    // XObject is ignored.
                    if (formObject.BatchBuildMenuItem(PaneToken.SplitClient(439), "") == PaneToken.SplitClient(14871))
                    {
                        // ancestors holds the forms on the current nesting path, so a form that
                        // draws itself, directly or through other forms, is skipped instead of
                        // recursing without end.
                        if (ancestors.Contains(formObject))
                            return;
                        ancestors.Add(formObject);
                        var stubStack = new StubStack(new PdfFormXObject(formObject), this.workBuffer);
                        // Parent points at the current context only while the nested parse runs
                        // and is reset to null afterwards. The form is then removed from
                        // ancestors, so a later use of it outside this path is still scanned.
                        formObject[PdfNames.Parent] = (this.context as PdfCosDictionary);
                        stubStack.Context = formObject;
                        stubStack.ParseContent(formObject.DecodedStream, false, true, ancestors);
                        formObject[PdfNames.Parent] = null;
                        this.firstKeywords = this.firstKeywords || stubStack.ChangeTreeNode;
                        this.address = this.address || stubStack.SelectProject;
                        this.handlerEnabled = this.handlerEnabled || stubStack.CopyPartition;
                        ancestors.Remove(formObject);
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.BeginImage)
            {
                PdfCosDictionary cosDictionary = this.nameMap.LoadDialog(this.workBuffer, 0, 0);
                // After the inline image dictionary, a CR directly followed by LF is consumed as a
                // pair, so the LF becomes the first byte examined below.
                var counts = this.nameMap.AttachServer.ReadByte();
                if(counts == '\x0d')
                {
                    if (this.nameMap.AttachServer.Peek() == '\x0a')
                    {
                        counts = this.nameMap.AttachServer.ReadByte();
                    }
                }
                // abPoint keeps the byte read just before the current one. counts is -1 at the end
                // of the stream, which ends the skip without finding a marker.
                int abPoint = 0;
                while (counts != -1)
                {
                    // The end marker is only accepted when the next byte passes the
                    // TeltanexConverter check and the byte before it passes that check or is '>' or
                    // '~'. This keeps matching bytes inside the image data from ending the skip
                    // early.
                    if (counts == '\x45')
                    {
                        counts = this.nameMap.AttachServer.ReadByte();
                        if (counts == '\x49')
                        {
                            if (TeltanexConverter.AttachServer(this.nameMap.AttachServer.Peek()))
                            {
                                if (TeltanexConverter.AttachServer(abPoint) || abPoint == '\x3e' || abPoint == '\x7e')
                                {
                                    return;
                                }
                            }
                        }
                    }
                    abPoint = counts;
                    counts = this.nameMap.AttachServer.ReadByte();
                }
            }
            else if (op == PdfContentStreamOperatorType.SetStrokeColorSpace)
            {
                PdfCosName name1 = (objectOperands[0] as PdfCosName);
                // The name is compared with three strings, and a match sets the matching flag. A
                // name that matches none leaves every flag as it was.
                this.firstKeywords = this.firstKeywords || name1.Value == PaneToken.SplitClient(15597);
                this.address = this.address || name1.Value == PaneToken.SplitClient(15618);
                this.handlerEnabled = this.handlerEnabled || name1.Value == PaneToken.SplitClient(15574);
            }
            else if (op == PdfContentStreamOperatorType.SetFillColorSpace)
            {
                PdfCosName name2 = (objectOperands[0] as PdfCosName);
                this.firstKeywords = this.firstKeywords || name2.Value == PaneToken.SplitClient(15597);
                this.address = this.address || name2.Value == PaneToken.SplitClient(15618);
                this.handlerEnabled = this.handlerEnabled || name2.Value == PaneToken.SplitClient(15574);
            }
            else if (op == PdfContentStreamOperatorType.SetRgbStroke || op == PdfContentStreamOperatorType.SetRgbFill)
            {
                // Direct color operators set their flag without looking at operands: RGB sets
                // ChangeTreeNode, CMYK sets SelectProject and gray sets CopyPartition.
                this.firstKeywords = true;
            }
            else if (op == PdfContentStreamOperatorType.SetCmykStroke || op == PdfContentStreamOperatorType.SetCmykFill)
            {
                this.address = true;
            }
            else
            {
                if (op == PdfContentStreamOperatorType.SetGrayStroke || op == PdfContentStreamOperatorType.SetGrayFill)
                    this.handlerEnabled = true;
            }
        }
    }
}
