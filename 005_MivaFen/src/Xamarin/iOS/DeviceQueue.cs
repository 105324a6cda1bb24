/*
 * Scans a PDF content stream one operator at a time and sets three flags once RGB, CMYK or gray
 * colour operators, or matching colour space names, appear. A form XObject drawn by the stream is
 * parsed by a nested instance that shares the work buffer and the ancestors set. The nested
 * instance's flags are OR-ed into the caller's, so the result covers the whole nesting. Inline
 * image data is skipped byte by byte, so binary samples are never read as operators. The flags
 * only go from false to true, so read the three properties after parsing finishes.
 */
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Graphics.Operators;
using System.Collections.Generic;

namespace MivaFen.Xamarin.iOS
{
    internal class DeviceQueue : PdfContentParser
    {
        /// <summary>
        /// Set once an RGB fill or stroke operator, a matching colour space name, or a nested form
        /// using either has been seen; read through RebuildControl.
        /// </summary>
        private bool m_Rgb;
        /// <summary>
        /// The same latch for CMYK operators and names, read through GenerateSelection.
        /// </summary>
        private bool m_Cmyk;
        /// <summary>
        /// The same latch for gray operators and names, read through ShowAction.
        /// </summary>
        private bool m_Gray;

        internal DeviceQueue(PdfContentStreamContainer container, byte[] memory)
            : base(container, memory)
        {
        }

        internal bool RebuildControl
        {
            get
            {
                return m_Rgb;
            }
        }

        internal bool GenerateSelection
        {
            get
            {
                return m_Cmyk;
            }
        }

        internal bool ShowAction
        {
            get
            {
                return m_Gray;
            }
        }

        public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors)
        {
            if (op == PdfContentStreamOperatorType.DisplayXObject)
            {
                var name = objectOperands[0] as PdfCosName;
                // The name operand is resolved against the XObject resources of the current
                // context; a missing entry, or one that is not a stream, gives null and the
                // operator is ignored.
                var xObject = PdfContentStreamContainer.TestDomain(context as PdfCosDictionary, PdfNames.XObject, name) as PdfCosStream;
                if (xObject != null)
                {
                    // The subtype defaults to empty when the entry is absent, so such a stream is
                    // not treated as a form.
                    string subtype = xObject.RegisterActivator(SolutionQueue.TestLine(439), string.Empty);
                    if (subtype == SolutionQueue.TestLine(14871))
                    {
                        // form xobject object
                        if (ancestors.Contains(xObject))
                        {
                            // A form already on the current nesting path would recurse without
                            // end, so a form that draws itself, directly or through others, is
                            // skipped.
                            return;
                        }

                        // The form is added before the nested parse and removed after it, so the
                        // set holds only the chain of forms being parsed now; the same form drawn
                        // twice side by side is parsed both times.
                        ancestors.Add(xObject);

                        var formXObject = new PdfFormXObject(xObject);
                        var formStream = new DeviceQueue(formXObject, workBuffer);
                        // Parent points back at the enclosing context only while the nested parse
                        // runs, and it is cleared right after so the link does not stay in the
                        // stream's dictionary.
                        xObject[PdfNames.Parent] = context as PdfCosDictionary;                        
                        formStream.Context = xObject;
                        formStream.ParseContent(xObject.DecodedStream, false, true, ancestors);
                        xObject[PdfNames.Parent] = null;                        

                        // A colour used anywhere inside the form also counts for the caller.
                        m_Rgb = m_Rgb || formStream.RebuildControl;
                        m_Cmyk = m_Cmyk || formStream.GenerateSelection;
                        m_Gray = m_Gray || formStream.ShowAction;

                        ancestors.Remove(xObject);
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.BeginImage)
            {
                // since inline image might contain some unknown binary we need to read the binary response raw

                var dictionary = optionsLength.ReplaceToolbar(workBuffer, 0L, 0);

                // The first byte after the inline dictionary is always consumed as the separator;
                // when it is CR followed by LF, the LF is consumed as well.
                int random = optionsLength.CopyPackage.ReadByte();
                if (random == '\r')
                {
                    if (optionsLength.CopyPackage.Peek() == '\n')
                    {
                        random = optionsLength.CopyPackage.ReadByte();
                    }
                }

                // Holds the byte read before the current one, starting at 0, so the end check can
                // look one byte back.
                int char1 = 0;

                // End of stream (-1) also stops the loop, so an unterminated image consumes the
                // rest of the stream.
                while (random != -1) // loop the stream until the end of the inline image
                {
                    if (random == 'E')
                    {
                        random = optionsLength.CopyPackage.ReadByte();
                        if (random == 'I')
                        {
                            // Example: for the bytes '\n' 'E' 'I' ' ', char1 is '\n' and the
                            // peeked byte is a space, so the loop stops with the stream just after
                            // 'I', because Peek does not consume. An 'E' 'I' pair inside binary
                            // data without accepted bytes on both sides is kept as data.
                            if (MethodInfo.CopyPackage(optionsLength.CopyPackage.Peek()))
                            {
                                // [space] [newline or return] E I [newline or return or space]
                                if (MethodInfo.CopyPackage(char1) || char1 == '>' || char1 == '~')
                                {
                                    break;
                                }
                            }
                        }
                    }

                    // When 'E' is followed by a byte other than 'I', that byte becomes char1 and
                    // the scan goes on after it.
                    char1 = random;
                    random = optionsLength.CopyPackage.ReadByte();
                }
            }
            else if (op == PdfContentStreamOperatorType.SetStrokeColorSpace)
            {
                var name = objectOperands[0] as PdfCosName;
                // The name is compared with three looked-up strings; each flag is set by its own
                // match and never reset.
                m_Rgb = m_Rgb || (name.Value == SolutionQueue.TestLine(15597));
                m_Cmyk = m_Cmyk || (name.Value == SolutionQueue.TestLine(15618));
                m_Gray = m_Gray || (name.Value == SolutionQueue.TestLine(15574));
            }
            else if (op == PdfContentStreamOperatorType.SetFillColorSpace)
            {
                var name = objectOperands[0] as PdfCosName;
                m_Rgb = m_Rgb || (name.Value == SolutionQueue.TestLine(15597));
                m_Cmyk = m_Cmyk || (name.Value == SolutionQueue.TestLine(15618));
                m_Gray = m_Gray || (name.Value == SolutionQueue.TestLine(15574));
            }
            else if (op == PdfContentStreamOperatorType.SetRgbStroke || op == PdfContentStreamOperatorType.SetRgbFill)
            {
                // The operator itself fixes the colour model, so no operands are read.
                m_Rgb = true;
            }
            else if (op == PdfContentStreamOperatorType.SetCmykStroke || op == PdfContentStreamOperatorType.SetCmykFill)
            {
                m_Cmyk = true;
            }
            else if (op == PdfContentStreamOperatorType.SetGrayStroke || op == PdfContentStreamOperatorType.SetGrayFill)
            {
                m_Gray = true;
            }
        }
    }
}
