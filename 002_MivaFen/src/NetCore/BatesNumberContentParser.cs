/*
 * Walks a PDF content stream in one of two modes chosen by RemoveMode. In read mode it collects
 * the Contents text of every marked-content span whose property dictionary has Subtype BatesN,
 * follows form XObjects drawn with Do through a child parser, and skips inline image data. In
 * remove mode it copies each operator's raw bytes to OutputStream unless the operator lies inside
 * such a span, using a depth count so that spans nested inside it are dropped too. The owner sets
 * Context, and in remove mode OutputStream, before calling ParseContent.
 */
namespace MivaFen.NetCore
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using MivaFen.Content;
    using MivaFen.Core;
    using MivaFen.Core.Cos;
    using MivaFen.Graphics.Operators;

    /// <summary>
    /// Represents a PDF content stream parser that parses Bates number content.
    /// </summary>
    internal class BatesNumberContentParser : PdfContentParser
    {
        private bool _keepAllContent;
        private PdfBlockStream _newContentStream;
        /// <summary>
        /// A 16 KB copy buffer through which the bytes of kept operators move from the token reader
        /// to the output.
        /// </summary>
        private byte[] _netBuffer;

        /// <summary>
        /// Nesting depth inside a Bates span: 0 outside it, 1 after its opening BDC, plus one for
        /// each marked-content span opened inside it.
        /// </summary>
        private int _batesNumberDepth;
        /// <summary>
        /// Offset of the opening BDC of the current Bates span, or -1 when none is open; it tells
        /// the span's closing EMC apart from an unrelated EMC at depth 0.
        /// </summary>
        private long _batesNumberContentStart;
        private List<string> _batesNumberList;

        internal BatesNumberContentParser()
        {
            _batesNumberList = new List<string>();
            _newContentStream = new PdfBlockStream();
            _netBuffer = new byte[1024 * 16];
            _batesNumberDepth = 0;
            _batesNumberContentStart = -1;
        }

        internal bool RemoveMode
        {
            get
            {
                return _keepAllContent;
            }

            set
            {
                _keepAllContent = value;
            }
        }

        internal PdfBlockStream OutputStream
        {
            get
            {
                return _newContentStream;
            }

            set
            {
                _newContentStream = value;
            }
        }

        internal List<string> BatesNumbers
        {
            get
            {
                return _batesNumberList;
            }
        }

        public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands)
        {
            if (_keepAllContent)
            {
                HandleRemoveOperator(op, doubleOperands, objectOperands);
            }
            else
            {
                HandleReadOperator(op, doubleOperands, objectOperands);
            }
        }

        internal void HandleReadOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands)
        {
            if (op == PdfContentStreamOperatorType.DisplayXObject)
            {
                var pdfCosName = (objectOperands[0] as PdfCosName);
                var pdfCosStream = FindXObjectInResources(context as PdfCosDictionary, pdfCosName);
                if (pdfCosStream != null)
                {
                    if (pdfCosStream.GetKeyValueAsString("/Subtype", "") == "/Form")
                    {
                        // A form already being parsed further up is skipped, else it recurses forever.
                        if (IsFormBeingParsed(pdfCosStream))
                        {
                            return;
                        }
                        var pdfContentParser = new BatesNumberContentParser();
                        // The form gets the current context as Parent only while its content is
                        // parsed, and the key is cleared afterwards so the document is not left
                        // changed.
                        pdfCosStream[PdfNames.Parent] = (context as PdfCosDictionary);
                        pdfContentParser.Context = pdfCosStream;
                        pdfContentParser.RemoveMode = _keepAllContent;
                        pdfContentParser.ParseContent(pdfCosStream.DecodedStream, false, true);
                        pdfCosStream[PdfNames.Parent] = null;
                        // Numbers from the form are appended at the point of the Do operator, so
                        // they interleave in content order with numbers drawn on the page.
                        for (var i = 0; i < pdfContentParser.BatesNumbers.Count; i++)
                        {
                            _batesNumberList.Add(pdfContentParser.BatesNumbers[i]);
                        }
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.BeginImage)
            {
                // Inline image data follows its dictionary as raw bytes, so it is read and skipped
                // here byte by byte instead of being tokenized as operators.
                var properties = tokenReader.ParseDictionary(workBuffer, 0L, 0);
                var num = tokenReader.Stream.ReadByte();
                if (num == 13)
                {
                    if (tokenReader.Stream.Peek() == 10)
                    {
                        num = tokenReader.Stream.ReadByte();
                    }
                }

                var num2 = 0;
                while (num != -1)
                {
                    if (num == 69)
                    {
                        num = tokenReader.Stream.ReadByte();
                        // The end marker counts only when the byte before it is whitespace or one
                        // of two delimiter bytes and the byte after it is whitespace, so the same
                        // two bytes inside image data do not end the skip early.
                        if (num == 73 && (PdfSyntaxHelper.IsWhiteSpace(tokenReader.Stream.Peek()) && (PdfSyntaxHelper.IsWhiteSpace(num2) || num2 == 62 || num2 == 126)))
                        {
                            break;
                        }
                    }

                    num2 = num;
                    num = tokenReader.Stream.ReadByte();
                }
            }
            else if (op == PdfContentStreamOperatorType.BeginMarkedContentPropertyList && objectOperands.Count > 1)
            {
                var pdfCosDictionary = objectOperands[1] as PdfCosDictionary;
                if (pdfCosDictionary != null && pdfCosDictionary.GetKeyValueAsString("/Subtype", "") == "/BatesN")
                {
                    var text = pdfCosDictionary.GetKeyValueAsString("/Contents", "");
                    if (text != "")
                    {
                        _batesNumberList.Add(text);
                    }
                }
            }
        }

        internal void HandleRemoveOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands)
        {
            // Length in bytes of the current operator together with its operands; a kept operator
            // is copied verbatim using this length.
            var num = operatorEndIndex - operatorStartIndex;
            if (op == PdfContentStreamOperatorType.BeginMarkedContentPropertyList)
            {
                if (_batesNumberDepth > 0)
                {
                    _batesNumberDepth++;
                }
                else if (objectOperands.Count > 1)
                {
                    var pdfCosDictionary = objectOperands[1] as PdfCosDictionary;
                    if (pdfCosDictionary != null)
                    {
                        if (pdfCosDictionary.GetKeyValueAsString("/Subtype", "") == "/BatesN")
                        {
                            _batesNumberDepth++;
                            _batesNumberContentStart = operatorStartIndex;
                        }
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.BeginMarkedContent)
            {
                if (_batesNumberDepth > 0)
                {
                    _batesNumberDepth++;
                }
            }
            else if (op == PdfContentStreamOperatorType.EndMarkedContent && _batesNumberDepth > 0)
            {
                _batesNumberDepth--;
            }

            // Trace for q, BDC with Subtype BatesN, BT, Tj, ET, EMC, Q. q is copied. BDC sets
            // depth 1 and the start offset, and is dropped. BT through ET are dropped at depth 1.
            // EMC brings depth to 0 but is dropped because a start offset is set, and the offset
            // is then reset to -1. Q is copied.
            if (_batesNumberDepth == 0)
            {
                if (op != PdfContentStreamOperatorType.EndMarkedContent || (op == PdfContentStreamOperatorType.EndMarkedContent && _batesNumberContentStart < 0L))
                {
                    base.HandleOperator(op, doubleOperands, objectOperands);
                    // Rewinding to the operator's start and reading num bytes copies its original
                    // text, operands included, and leaves the reader at the operator's end;
                    // base.HandleOperator still runs for each kept operator.
                    tokenReader.Stream.Position = operatorStartIndex;
                    while (num > 0)
                    {
                        var num2 = (int)Math.Min(num, _netBuffer.Length);
                        num2 = tokenReader.Stream.Read(_netBuffer, 0, num2);
                        _newContentStream.Write(_netBuffer, 0, num2);
                        num -= num2;
                    }
                }

                if (op == PdfContentStreamOperatorType.EndMarkedContent && _batesNumberContentStart >= 0L)
                {
                    _batesNumberContentStart = -1L;
                }
            }
        }
    }
}
