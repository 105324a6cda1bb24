/*
 * Content-stream parser with two modes. In read mode it collects Bates numbers from marked-content
 * properties, following Form XObjects through nested parsers. In remove mode it copies each
 * operator's bytes to OutputStream, leaving out any block opened by a property list whose Subtype
 * is "Paginate", nested marked content included. The mode and OutputStream must be set before
 * ParseContent.
 */
using System;
using System.Collections.Generic;
using MivaFen.Core.Cos;
using MivaFen.Core;
using MivaFen.Content;
using MivaFen.Graphics.Operators;

namespace MivaFen.Win
{
    internal class BatesNumberContentParser : PdfContentParser
    {
        private Boolean removeMode;
        private Byte[] copyBuffer;
        private PdfBlockStream outputStream;
        /// <summary>
        /// Nesting level inside a Bates block being removed; zero means no such block is open.
        /// </summary>
        private Int32 batesNumberDepth;
        /// <summary>
        /// Where the open Bates block began; -1 means none is open, which tells its closing
        /// operator apart from unrelated ones.
        /// </summary>
        private Int64 batesNumberStart;
        private List<String> batesNumbers;

        /// <summary>
        /// The 16384-byte copy buffer caps how much of one operator is moved to the output per
        /// read.
        /// </summary>
        internal BatesNumberContentParser(PdfContentStreamContainer container, Byte[] buffer) : base(container, buffer)
        {
            this.batesNumbers = new List<String>();
            this.outputStream = new PdfBlockStream();
            this.copyBuffer = new Byte[16384];
            this.batesNumberDepth = 0;
            this.batesNumberStart = -1;
        }

        internal Boolean RemoveMode
        {
            get
            {
                return this.removeMode;
            }
            set
            {
                this.removeMode = value;
            }
        }

        internal PdfBlockStream OutputStream
        {
            get
            {
                return this.outputStream;
            }
            set
            {
                this.outputStream = value;
            }
        }

        internal List<String> BatesNumbers
        {
            get
            {
                return this.batesNumbers;
            }
        }

        /// <summary>
        /// Only the mode picked here changes how operators are handled; RemoveMode must be set
        /// before parsing starts.
        /// </summary>
        public override void HandleOperator(PdfContentStreamOperatorType op, Double[] doubleOperands, List<PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors)
        {
            if (this.removeMode)
            {
                this.HandleRemoveOperator(op, doubleOperands, objectOperands, ancestors);
            }
            else
            {
                this.HandleReadOperator(op, doubleOperands, objectOperands, ancestors);
            }
        }

        internal void HandleReadOperator(PdfContentStreamOperatorType op, Double[] doubleOperands, List<PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors)
        {
            if (op == PdfContentStreamOperatorType.DisplayXObject)
            {
                PdfCosName name = objectOperands[0] as PdfCosName;
                // Looks the XObject up by name in the current context's resources.
                PdfCosStream stream = PdfContentStreamContainer.FormatCondition(this.context as PdfCosDictionary, PdfNames.XObject, name) as PdfCosStream;
                if (stream != null)
                {
                    if (stream.ClearEditor("Subtype", "") == "Form")
                    {
                        // Skips any form already being parsed higher up the chain, so a form that
                        // draws itself cannot recurse forever.
                        if (ancestors.Contains(stream))
                        {
                            return;
                        }
                        ancestors.Add(stream);
                        BatesNumberContentParser formParser = new BatesNumberContentParser(this.contentStreamContainer, this.workBuffer);
                        // Parent points to the calling context only while the form is parsed and
                        // is cleared afterward.
                        stream[PdfNames.Parent] = (this.context as PdfCosDictionary);
                        formParser.Context = stream;
                        formParser.RemoveMode = this.removeMode;
                        formParser.ParseContent(stream.DecodedStream, false, true, ancestors);
                        stream[PdfNames.Parent] = null;
                        // The form's numbers are appended after any found so far, which keeps
                        // content order for the last-wins rule in ReadBatesNumber.
                        Int32 i = 0;
                        while (i < formParser.BatesNumbers.Count)
                        {
                            this.batesNumbers.Add(formParser.BatesNumbers[i]);
                            i++;
                        }
                        ancestors.Remove(stream);
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.BeginImage)
            {
                // Inline image data is skipped by reading raw bytes from here.
                this.containerToken.FindTemplate(this.workBuffer, 0, 0);
                Int32 previous = this.containerToken.OrderDockingPane.ReadByte();
                // A byte 13 directly followed by a byte 10 is read as one pair before the scan
                // starts.
                if (previous == 13)
                {
                    if (this.containerToken.OrderDockingPane.Peek() == 10)
                    {
                        previous = this.containerToken.OrderDockingPane.ReadByte();
                    }
                }
                Int32 current = 0;
                // Stops when the pair 69, 73 appears with the byte before it accepted by
                // PaneAttribute.OrderDockingPane or equal to 62 or 126, and the byte after it
                // accepted by the same check; a -1 read ends the scan.
                while (previous != -1)
                {
                    if (previous == 69)
                    {
                        previous = this.containerToken.OrderDockingPane.ReadByte();
                        if (previous == 73 && PaneAttribute.OrderDockingPane(this.containerToken.OrderDockingPane.Peek()) &&
                            (PaneAttribute.OrderDockingPane(current) || current == 62 || current == 126))
                        {
                            return;
                        }
                    }
                    current = previous;
                    previous = this.containerToken.OrderDockingPane.ReadByte();
                }
            }
            else if (op == PdfContentStreamOperatorType.BeginMarkedContentPropertyList)
            {
                // The properties dictionary is the second operand; operators with fewer operands
                // are ignored.
                if (objectOperands.Count > 1)
                {
                    PdfCosDictionary dictionary = objectOperands[1] as PdfCosDictionary;
                    if (dictionary != null && dictionary.ClearEditor("Subtype", "") == "Paginate")
                    {
                        // Only a non-empty DistinctAttributeID is recorded, so a marked block
                        // without it adds nothing.
                        String batesNumber = dictionary.ClearEditor("DistinctAttributeID", "");
                        if (batesNumber != "")
                        {
                            this.batesNumbers.Add(batesNumber);
                        }
                    }
                }
            }
        }

        internal void HandleRemoveOperator(PdfContentStreamOperatorType op, Double[] doubleOperands, List<PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors)
        {
            // Taken before the base call, so it is the operator's byte span as the parser reported
            // it.
            Int64 length = this.operatorEndIndex - this.operatorStartIndex;
            if (op == PdfContentStreamOperatorType.BeginMarkedContentPropertyList)
            {
                // Inside an open Bates block, every nested begin raises the depth, so the matching
                // end lowers it without closing the block early.
                if (this.batesNumberDepth > 0)
                {
                    this.batesNumberDepth++;
                }
                else
                {
                    if (objectOperands.Count > 1)
                    {
                        PdfCosDictionary properties = objectOperands[1] as PdfCosDictionary;
                        if (properties != null)
                        {
                            if (properties.ClearEditor("Subtype", "") == "Paginate")
                            {
                                // The opening operator itself is dropped, because depth is already
                                // non-zero when the copy check below runs.
                                this.batesNumberDepth++;
                                this.batesNumberStart = this.operatorStartIndex;
                            }
                        }
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.BeginMarkedContent)
            {
                if (this.batesNumberDepth > 0)
                {
                    this.batesNumberDepth++;
                }
            }
            else if (op == PdfContentStreamOperatorType.EndMarkedContent)
            {
                if (this.batesNumberDepth > 0)
                {
                    this.batesNumberDepth--;
                }
            }
            // An operator is copied only outside a Bates block; for "BDC(Paginate) BT … ET EMC"
            // every operator from the opening to the closing one is left out.
            if (this.batesNumberDepth == 0)
            {
                // The one operator left out at depth zero is the end that just closed a Bates
                // block; an end with no open block is copied like any other operator.
                if ((op != PdfContentStreamOperatorType.EndMarkedContent) || (op == PdfContentStreamOperatorType.EndMarkedContent && this.batesNumberStart < 0))
                {
                    base.HandleOperator(op, doubleOperands, objectOperands, ancestors);
                    // The reader is moved back to where the operator started so that its bytes are
                    // read again and copied unchanged.
                    this.containerToken.OrderDockingPane.Position = this.operatorStartIndex;
                    while (length > 0)
                    {
                        // For example, a 20000-byte span is copied as 16384 bytes and then 3616; a
                        // read that returns fewer bytes just means another loop pass.
                        Int32 count = (Int32)Math.Min(length, this.copyBuffer.Length);
                        count = this.containerToken.OrderDockingPane.Read(this.copyBuffer, 0, count);
                        this.outputStream.Write(this.copyBuffer, 0, count);
                        length -= count;
                    }
                }
                // Resets the start marker after the closing operator, so the next end at depth
                // zero is copied again.
                if (op == PdfContentStreamOperatorType.EndMarkedContent && this.batesNumberStart >= 0)
                {
                    this.batesNumberStart = -1;
                }
            }
        }
    }
}
