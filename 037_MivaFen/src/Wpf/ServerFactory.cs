/*
 * Scans a page or form content stream and records whether it sets RGB, CMYK or gray color,
 * reporting the results through RegisterToolbar, SaveClient and UnregisterStream. The base parser
 * calls HandleOperator for each operator, and color operators set the matching flag. Painting a
 * form XObject starts a nested ServerFactory on the form's decoded stream, and its flags are
 * merged back afterwards. The ancestors set is shared down the nesting so that a form drawing
 * itself is skipped. Flags only ever change from false to true.
 */
using System;
using System.Collections.Generic;
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Graphics.Operators;

namespace MivaFen.Wpf
{
    internal class ServerFactory : PdfContentParser
    {
        private bool usesRgb;
        private bool usesCmyk;
        private bool usesGray;

        internal ServerFactory(PdfContentStreamContainer container, byte[] buffer)
            : base(container, buffer)
        { }

        internal bool RegisterToolbar
        {
            get
            {
                return usesRgb;
            }
        }
        internal bool SaveClient
        {
            get
            {
                return usesCmyk;
            }
        }
        internal bool UnregisterStream
        {
            get
            {
                return usesGray;
            }
        }
        public override void HandleOperator(PdfContentStreamOperatorType op, Double[] doubleOperands, List<PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors)
        {
            if (op == PdfContentStreamOperatorType.DisplayXObject)
            {
                PdfCosName resourceName = objectOperands[0] as PdfCosName;
                // Resolves the operand name in the XObject resources of the current context. A
                // missing entry, or one that is not a stream, is ignored.
                PdfCosStream stream = PdfContentStreamContainer.NavigateTeltanex(context as PdfCosDictionary, PdfNames.XObject, resourceName) as PdfCosStream;

                if (stream != null)
                {
                    // Only a stream whose entry named by ReferenceConverter.ShowStub(510) equals
                    // ReferenceConverter.ShowStub(14802) is parsed as content; other XObjects are
                    // passed over.
                    if (stream.Change(ReferenceConverter.ShowStub(510), "") == ReferenceConverter.ShowStub(14802))
                    {
                        if (ancestors.Contains(stream))
                        {
                            //invalid recursive reference
                            return;
                        }

                        // The stream stays in ancestors only while its content is parsed and is
                        // removed afterwards. A form drawn twice in a row is therefore scanned
                        // both times, but a form reached from inside itself is not.
                        bool added = ancestors.Add(stream);
                        // The nested parser reuses workBuffer and takes the form stream as its
                        // Context, so name lookups in the form's content resolve against the form.
                        ServerFactory formDetector = new ServerFactory(new PdfFormXObject(stream), workBuffer);
                        // Parent points at the drawing context only during the nested parse and is
                        // set back to null afterwards.
                        stream[PdfNames.Parent] = context as PdfCosDictionary;
                        formDetector.Context = stream;
                        formDetector.ParseContent(stream.DecodedStream, false, true, ancestors);
                        stream[PdfNames.Parent] = null;

                        // Merging with OR keeps any color already seen at this level.
                        usesRgb = usesRgb || formDetector.RegisterToolbar;
                        usesCmyk = usesCmyk || formDetector.SaveClient;
                        usesGray = usesGray || formDetector.UnregisterStream;

                        ancestors.Remove(stream);
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.BeginImage)
            {
                // Inline image data is raw bytes rather than operators. After the image dictionary
                // is read, the bytes are consumed by hand up to the closing EI.
                PdfCosDictionary parameters = this.previousLog.RemoveStream(this.workBuffer, 0, 0);

                // A single CR, or a CR LF pair, directly after the dictionary is dropped before
                // the data starts.
                int currentByte = previousLog.SortImage.ReadByte();
                if (currentByte == (int)PdfSpecChars.CARRIARGE_RETURN)
                {
                    if (previousLog.SortImage.Peek() == (int)PdfSpecChars.LINE_FEED)
                    {
                        currentByte = previousLog.SortImage.ReadByte();
                    }
                }

                int previousByte = 0;
                // Reaching the end of the stream (-1) also ends the loop, so unterminated data is
                // consumed to the end.
                while (currentByte != -1)
                {
                    if (currentByte == (int)'E')
                    {
                        currentByte = previousLog.SortImage.ReadByte();
                        if (currentByte == (int)'I')
                        {
                            if (TemplateHelper.SortImage(previousLog.SortImage.Peek()))
                            {
                                if (TemplateHelper.SortImage(previousByte) || previousByte == (int)PdfSpecChars.GREATER_THEN || previousByte == (int)'~')
                                {
                                    break;
                                }
                            }
                        }
                    }

                    previousByte = currentByte;
                    currentByte = previousLog.SortImage.ReadByte();
                }
            }
            else if (op == PdfContentStreamOperatorType.SetStrokeColorSpace)
            {
                PdfCosName resourceName = objectOperands[0] as PdfCosName;
                // The name is tested against three values from ReferenceConverter, one per flag;
                // any other name sets no flag.
                usesRgb = usesRgb || resourceName.Value == ReferenceConverter.ShowStub(14929);
                usesCmyk = usesCmyk || resourceName.Value == ReferenceConverter.ShowStub(14950);
                usesGray = usesGray || resourceName.Value == ReferenceConverter.ShowStub(14906);
            }
            else if (op == PdfContentStreamOperatorType.SetFillColorSpace)
            {
                PdfCosName resourceName = objectOperands[0] as PdfCosName;
                usesRgb = usesRgb || resourceName.Value == ReferenceConverter.ShowStub(14929);
                usesCmyk = usesCmyk || resourceName.Value == ReferenceConverter.ShowStub(14950);
                usesGray = usesGray || resourceName.Value == ReferenceConverter.ShowStub(14906);
            }
            else if (op == PdfContentStreamOperatorType.SetRgbStroke || op == PdfContentStreamOperatorType.SetRgbFill)
            {
                // Operators that give RGB, CMYK or gray components directly mark their color model
                // without looking at the operands.
                usesRgb = true;
            }
            else if (op == PdfContentStreamOperatorType.SetCmykStroke || op == PdfContentStreamOperatorType.SetCmykFill)
            {
                usesCmyk = true;
            }
            else if (op == PdfContentStreamOperatorType.SetGrayStroke || op == PdfContentStreamOperatorType.SetGrayFill)
            {
                usesGray = true;
            }
        }
    }
}
