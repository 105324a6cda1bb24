/*
 * Content stream parser that records which colour families a stream uses, exposing three flags
 * through ProcessFile, ResolveDomain and CopyIcon. Explicit colour operators set them, and so do
 * colour space names given to the stroke and fill colour space operators. Drawing a qualifying
 * form XObject runs a child parser of the same type over the form's stream and ORs its flags into
 * this one, with the shared ancestors set stopping recursion cycles. Inline image data is read
 * past byte by byte up to its closing EI, so parsing can continue after it.
 */
using System.Collections.Generic;
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Graphics.Operators;

namespace MivaFen.Win
{
    internal class StubContext : PdfContentParser
    {
        /// <summary>
        /// These flags only ever go from false to true; once set they stay set for the rest of the
        /// parse.
        /// </summary>
        private bool _hasRgb;
        private bool _hasCmyk;
        private bool _hasGray;

        internal StubContext(PdfContentStreamContainer container, byte[] buffer) : base(container, buffer)
        {
        }

        internal bool ProcessFile { get { return _hasRgb; } }

        internal bool ResolveDomain { get { return _hasCmyk; } }

        internal bool CopyIcon { get { return _hasGray; } }

        public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors)
        {
            if (op == PdfContentStreamOperatorType.DisplayXObject)
            {
                PdfCosName xObjectName = objectOperands[0] as PdfCosName;

                // The name is looked up in the XObject resources of the current context; a missing
                // entry or a result that is not a stream is ignored.
                PdfCosStream xObject = PdfContentStreamContainer.FormatXmlFile(context as PdfCosDictionary, PdfNames.XObject, xObjectName) as PdfCosStream;

                if (xObject != null)
                {
                    // Only streams whose value for key BitmapSet.OpenNode(1103) equals
                    // BitmapSet.OpenNode(14486) are parsed; other XObjects add no flags.
                    if (xObject.SaveClient(BitmapSet.OpenNode(1103), "") == BitmapSet.OpenNode(14486))
                    {
                        // ancestors holds the forms on the current nesting path, so a form that
                        // draws itself, directly or through another form, is skipped instead of
                        // being parsed forever.
                        if (ancestors.Contains(xObject))
                        {
                            // reference cycle!!!
                            return;
                        }

                        bool added = ancestors.Add(xObject);

                        // The child shares this parser's work buffer and the same ancestors set.
                        StubContext childParser = new StubContext(new PdfFormXObject(xObject), workBuffer);

                        // The form carries a Parent entry pointing at the current context only
                        // while the child parses it; the entry is set back to null afterwards.
                        xObject[PdfNames.Parent] = context as PdfCosDictionary;

                        childParser.Context = xObject;
                        childParser.ParseContent(xObject.DecodedStream, false, true, ancestors);

                        xObject[PdfNames.Parent] = null;

                        _hasRgb = _hasRgb || childParser.ProcessFile;
                        _hasCmyk = _hasCmyk || childParser.ResolveDomain;
                        _hasGray = _hasGray || childParser.CopyIcon;

                        // Removing the form once it is done limits the check to the current path,
                        // so a form drawn twice one after the other is parsed both times.
                        ancestors.Remove(xObject);
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.BeginImage)
            {
                // The image data is not decoded; bytes are read and dropped until the data ends or
                // a closing EI is recognised.
                PdfCosDictionary imageDictionary = cancelInitialized.GenerateConfig(workBuffer, 0L, 0);

                int previous, current;

                current = cancelInitialized.UpdatePage.ReadByte();

                if (current == '\r')
                {
                    if (cancelInitialized.UpdatePage.Peek() == '\n')
                    {
                        current = cancelInitialized.UpdatePage.ReadByte();
                    }
                }

                previous = 0;

                // EI ends the data only when the byte after it passes NetworkDictionary.UpdatePage
                // and the byte before it passes the same check or is '>' or '~'; an EI inside the
                // binary data that fails these tests is treated as data. Reading -1 also ends the
                // scan.
                while (current != -1)
                {
                    if (current == 'E')
                    {
                        current = cancelInitialized.UpdatePage.ReadByte();
                        if (current == 'I')
                        {
                            if (NetworkDictionary.UpdatePage(cancelInitialized.UpdatePage.Peek()))
                            {
                                if (NetworkDictionary.UpdatePage(previous) || previous == '>' || previous == '~')
                                {
                                    return;
                                }
                            }
                        }
                    }
                    previous = current;
                    current = cancelInitialized.UpdatePage.ReadByte();
                }
            }
            else if (op == PdfContentStreamOperatorType.SetStrokeColorSpace)
            {
                PdfCosName strokeColorSpace = objectOperands[0] as PdfCosName;

                // The operand name is compared with three strings from BitmapSet, one per flag; a
                // name matching none of them sets no flag.
                _hasRgb = _hasRgb || strokeColorSpace.Value == BitmapSet.OpenNode(14613);
                _hasCmyk = _hasCmyk || strokeColorSpace.Value == BitmapSet.OpenNode(14634);
                _hasGray = _hasGray || strokeColorSpace.Value == BitmapSet.OpenNode(14590);

            }
            else if (op == PdfContentStreamOperatorType.SetFillColorSpace)
            {
                PdfCosName fillColorSpace = objectOperands[0] as PdfCosName;

                _hasRgb = _hasRgb || fillColorSpace.Value == BitmapSet.OpenNode(14613);
                _hasCmyk = _hasCmyk || fillColorSpace.Value == BitmapSet.OpenNode(14634);
                _hasGray = _hasGray || fillColorSpace.Value == BitmapSet.OpenNode(14590);

            }
            else if (op == PdfContentStreamOperatorType.SetRgbStroke || op == PdfContentStreamOperatorType.SetRgbFill)
            {
                // The explicit colour-setting operators mark their family directly, whatever
                // colour space was set before.
                _hasRgb = true;
            }
            else if (op == PdfContentStreamOperatorType.SetCmykStroke || op == PdfContentStreamOperatorType.SetCmykFill)
            {
                _hasCmyk = true;
            }
            else if (op == PdfContentStreamOperatorType.SetGrayStroke || op == PdfContentStreamOperatorType.SetGrayFill)
            {
                _hasGray = true;
            }
        }
    }
}
