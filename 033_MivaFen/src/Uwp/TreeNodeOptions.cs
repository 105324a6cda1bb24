/*
 * Walks PDF content-stream operators in one of two modes chosen by ConnectDisk. With the flag off,
 * HandleOperator gathers the non-empty /Contents text of marked-content property dictionaries
 * whose /Subtype is /BatesN into UncheckEmulator. In that mode it descends into form XObjects
 * through child parsers and steps over inline image data. With the flag on, it follows
 * marked-content nesting from an opening /BatesN span to its matching end and copies the raw bytes
 * of every operator outside such spans into ExitPath, so the spans are left out. The nesting depth
 * and span start persist between calls, so one instance must see the operators in stream order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Graphics.Operators;

namespace MivaFen.Uwp
{
    /// <summary>
    /// Parser variant that collects Bates numbers or hides Bates-numbered text (marked content spans) in the output stream.
    /// </summary>
    internal class TreeNodeOptions : PdfContentParser
    {
        /// <summary>
        /// Read on every HandleOperator call: true selects filtering into ExitPath, false selects
        /// Bates number collection.
        /// </summary>
        private Boolean _bypassPdfContentStream;
        /// <summary>
        /// Scratch buffer for copying an operator's bytes, at most 16384 bytes per read.
        /// </summary>
        private byte[] _readBuffer;
        private PdfBlockStream _skippedContentRangeOutputStream;
        /// <summary>
        /// Nesting depth inside the current /BatesN span; zero means no span is open and operators
        /// are kept.
        /// </summary>
        private Int32 _markersStackLevel;
        /// <summary>
        /// Input position of the operator that opened the current /BatesN span, or -1 when none has
        /// opened; it lets the span's closing EMC be dropped.
        /// </summary>
        private Int64 _batesMarkerStart;
        private List<String> _batesNumbersStrings;

        internal TreeNodeOptions(PdfContentStreamContainer parentLine, byte[] childLock) : base(parentLine, childLock)
        {
            // A new instance starts outside any span, with an empty output stream and no collected
            // numbers.
            _batesNumbersStrings = new List<string>();

            _skippedContentRangeOutputStream = new PdfBlockStream();
            _readBuffer = new byte[16384];
            _markersStackLevel = 0;
            _batesMarkerStart = -1;
        }

        /// <summary>
        /// If set to true, Bates number marked content is filtered out of the output stream.
        /// </summary>
        internal Boolean ConnectDisk
        {
            get { return _bypassPdfContentStream; }
            set { _bypassPdfContentStream = value; }
        }

        /// <summary>
        /// Output stream where parsed content will be written.
        /// </summary>
        internal PdfBlockStream ExitPath
        {
            get { return _skippedContentRangeOutputStream; }
            set { _skippedContentRangeOutputStream = value; }
        }

        /// <summary>
        /// Bates numbers encountered during parsing.
        /// </summary>
        internal List<String> UncheckEmulator
        {
            get { return _batesNumbersStrings; }
        }


        /// <summary>
        /// Handle pdf content stream operator.
        /// </summary>
        public override void HandleOperator(PdfContentStreamOperatorType op, Double[] doubleOperands, List<PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors)
        {
            if (_bypassPdfContentStream)
            {
                ProcessOperatorIfRangeDeleted(op, doubleOperands, objectOperands, ancestors);
            }
            else
            {
                ProcessOperatorTraceBypass(op, doubleOperands, objectOperands, ancestors);
            }
        }

        /// <summary>
        /// Collect Bates numbers from the operator, recursing into form XObjects and skipping inline images.
        /// </summary>
        internal void ProcessOperatorTraceBypass(PdfContentStreamOperatorType op, Double[] doubleOperands, List<PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors)
        {
            if (op == PdfContentStreamOperatorType.DisplayXObject)
            {
                PdfCosName xobjectResName = objectOperands[0] as PdfCosName;

                // Resolves the operand name among the XObject resources of the current context; a
                // missing or non-stream entry becomes null and the operator is ignored.
                PdfCosStream xobj = PdfContentStreamContainer.BuildStore(context as PdfCosDictionary, PdfNames.XObject, xobjectResName) as PdfCosStream;

                if ((xobj != null) && (xobj.NavigateDialog("/Subtype", "") == "/Form"))
                {
                    // Stops a form that draws itself, directly or through other forms, from
                    // recursing without end.
                    if (ancestors.Contains(xobj))
                    {
                        return;
                    }

                    Boolean addedXObj = ancestors.Add(xobj);

                    // The child shares the container and work buffer but keeps its own Bates list,
                    // which is merged into this one after it finishes.
                    TreeNodeOptions fps = new TreeNodeOptions(contentStreamContainer, workBuffer);

                    // The form is linked to the current context only for the nested parse and
                    // unlinked right after.
                    xobj[PdfNames.Parent] = context as PdfCosDictionary;

                    fps.Context = xobj;
                    fps.ConnectDisk = this._bypassPdfContentStream;

                    fps.ParseContent(xobj.DecodedStream, false, true, ancestors);

                    xobj[PdfNames.Parent] = null;

                    for (int i = 0; i < fps.UncheckEmulator.Count; i++)
                    {
                        _batesNumbersStrings.Add(fps.UncheckEmulator[i]);
                    }

                    // Removing the form again lets a later Do of the same form be parsed again and
                    // add its numbers again; only self-reference is blocked.
                    Boolean removedXObj = ancestors.Remove(xobj);

                }
            }
            else if (op == PdfContentStreamOperatorType.BeginImage)
            {
                // After the inline image dictionary is read, the loop below consumes the raw image
                // bytes from the input up to and including the EI terminator.
                PdfCosDictionary iDict = outputDisposed.DisposeOutline(workBuffer, 0, 0);

                Int32 b = outputDisposed.QuotePlugin.ReadByte();

                // A CR LF pair after the dictionary counts as a single separator before the data.
                if (b == 13)
                {
                    if (outputDisposed.QuotePlugin.Peek() == 10)
                    {
                        b = outputDisposed.QuotePlugin.ReadByte();
                    }
                }

                Int32 prev = 0;

                while (b != -1)
                {
                    if (b == 69)
                    {
                        b = outputDisposed.QuotePlugin.ReadByte();

                        if (b == 73)
                        {
                            Int32 b0 = outputDisposed.QuotePlugin.Peek();

                            if ((RegistryTable.QuotePlugin(b0)) && ((RegistryTable.QuotePlugin(prev)) || (prev == '>') || (prev == '~')))
                            {
                                break;
                            }
                        }
                    }

                    prev = b;

                    b = outputDisposed.QuotePlugin.ReadByte();
                }
            }
            else
            {
                if (op == PdfContentStreamOperatorType.BeginMarkedContentPropertyList)
                {
                    if (objectOperands.Count > 1)
                    {
                        // Only an inline property dictionary is checked; a named property resource
                        // casts to null and is skipped.
                        PdfCosDictionary mcDict = objectOperands[1] as PdfCosDictionary;

                        if ((mcDict != null) && (mcDict.NavigateDialog("/Subtype", "") == "/BatesN"))
                        {
                            String batesN = mcDict.NavigateDialog("/Contents", "");

                            if (batesN != "")
                            {
                                _batesNumbersStrings.Add(batesN);
                            }
                        }
                    }
                }
            }

        }


        /// <summary>
        /// Filter operators if the /BatesN marked content is deleted.
        /// </summary>
        internal void ProcessOperatorIfRangeDeleted(PdfContentStreamOperatorType op, Double[] doubleOperands, List<PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors)
        {
            // Byte length of the current operator in the input, from the start and end indexes the
            // base parser supplies.
            Int64 opLength = operatorEndIndex - operatorStartIndex;

            if (op == PdfContentStreamOperatorType.BeginMarkedContentPropertyList)
            {
                // Inside a span, every BDC deepens the nesting whatever its subtype, so its EMC is
                // matched correctly.
                if (_markersStackLevel > 0)
                {
                    _markersStackLevel++;
                }
                else
                {
                    if (objectOperands.Count > 1)
                    {
                        PdfCosDictionary mcDict = objectOperands[1] as PdfCosDictionary;

                        if (mcDict != null)
                        {
                            // Only at depth zero can a /BatesN dictionary open a span, and its
                            // start is recorded here.
                            if (mcDict.NavigateDialog("/Subtype", "") == "/BatesN")
                            {
                                _markersStackLevel++;
                                _batesMarkerStart = operatorStartIndex;
                            }
                        }
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.BeginMarkedContent)
            {
                if (_markersStackLevel > 0)
                {
                    _markersStackLevel++;
                }
            }
            else if (op == PdfContentStreamOperatorType.EndMarkedContent)
            {
                // An EMC outside any span leaves the depth at zero and is kept.
                if (_markersStackLevel > 0)
                {
                    _markersStackLevel--;
                }
            }

            // Example: a BDC carrying /Subtype /BatesN sets the depth to 1 and is dropped. A Tj at
            // depth 1 is dropped. A nested BMC and its EMC move the depth to 2 and back to 1, both
            // dropped. The final EMC returns the depth to 0 and reaches this block, but it is not
            // copied.
            if (_markersStackLevel == 0)
            {
                // Keeps every operator at depth zero except the EMC that closes a /BatesN span.
                if ((op != PdfContentStreamOperatorType.EndMarkedContent) || ((op == PdfContentStreamOperatorType.EndMarkedContent) && (_batesMarkerStart < 0)))
                {
                    base.HandleOperator(op, doubleOperands, objectOperands, ancestors);

                    // Rewinds to the operator's start so its original bytes are copied verbatim,
                    // in chunks no larger than the buffer.
                    outputDisposed.QuotePlugin.Position = operatorStartIndex;

                    while (opLength > 0)
                    {
                        Int32 rcCount = (Int32)(Math.Min(opLength, _readBuffer.Length));

                        rcCount = outputDisposed.QuotePlugin.Read(_readBuffer, 0, rcCount);
                        _skippedContentRangeOutputStream.Write(_readBuffer, 0, rcCount);

                        opLength -= rcCount;
                    }
                }

                // Clearing the start after the closing EMC means a later unrelated EMC at depth
                // zero is copied again.
                if ((op == PdfContentStreamOperatorType.EndMarkedContent) && (_batesMarkerStart >= 0))
                {
                    _batesMarkerStart = -1;
                }
            }
        }

    }
}
