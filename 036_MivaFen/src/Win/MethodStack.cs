/*
 * Scans a content stream and records whether it uses DeviceRGB, DeviceCMYK or DeviceGray, either
 * by naming those spaces or through the direct RGB, CMYK and gray color operators. Form XObjects
 * drawn from the stream are scanned by a child MethodStack whose flags are OR-ed into this one, so
 * the result covers nested forms. The shared ancestors set stops a form from being entered while
 * it is already being scanned. Inline image data is skipped byte by byte up to its end marker. The
 * three flags only ever change from false to true.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using MivaFen.Content;
using MivaFen.Graphics;
using MivaFen.Graphics.Operators;

using MivaFen.Core;
using MivaFen.Core.IO;
using MivaFen.Core.Cos;

namespace MivaFen.Win
{
    internal class MethodStack : PdfContentParser
    {
        bool _IsRGB;
        bool _IsCMYK;
        bool _IsG;
        
        internal MethodStack(PdfContentStreamContainer context, byte[] imageData)
            : base(context, imageData)
        {
        }

        internal bool IsRGBUsed { get { return _IsRGB; } }
        internal bool IsCMYKUsed { get { return _IsCMYK; } }
        internal bool IsGrayUsed { get { return _IsG; } }

        public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors)
        {
            if (op == PdfContentStreamOperatorType.DisplayXObject)
            {
                PdfCosName xObjectName = objectOperands[0] as PdfCosName;
                
                // Lookups that do not yield a stream, such as a missing name, are ignored.
                PdfCosStream xObject = PdfContentStreamContainer.FormatCondition(context as PdfCosDictionary, PdfNames.XObject, xObjectName) as PdfCosStream;

                if (xObject != null)
                {
                    if (xObject.ClearEditor("Subtype", "") == "Form")
                    {
                        // A form already on the current chain would otherwise recurse forever; for
                        // example, a form whose content draws itself is entered once, and the
                        // inner draw returns here.
                        if (ancestors.Contains(xObject))
                        {
                            return;
                        }

                        bool ancestorsAdded = ancestors.Add(xObject);


                        MethodStack pageTransform = new MethodStack(new PdfFormXObject(xObject), workBuffer);

                        // Parent is set to the drawing context only for the duration of the child
                        // parse and is cleared again afterwards.
                        xObject[PdfNames.Parent] = context as PdfCosDictionary;

                        pageTransform.Context = xObject;


                        pageTransform.ParseContent(xObject.DecodedStream, false, true, ancestors);


                        xObject[PdfNames.Parent] = null;
                        
                        _IsRGB = _IsRGB || pageTransform.IsRGBUsed;
                        _IsCMYK = _IsCMYK || pageTransform.IsCMYKUsed;
                        _IsG = _IsG || pageTransform.IsGrayUsed;



                        // Removing the form keeps ancestors limited to the current nesting chain,
                        // so a form drawn by two sibling streams is scanned both times.
                        ancestors.Remove(xObject);
                    }
                }
            }
            else if(op == PdfContentStreamOperatorType.BeginImage)
            {
                var inlineImage = containerToken.FindTemplate(workBuffer, 0, 0);

                int token = containerToken.OrderDockingPane.ReadByte();

                // A CR (13) followed by an LF (10) after FindTemplate returns is consumed as one
                // line break before the data bytes start.
                if (token == 13)
                {
                    if (containerToken.OrderDockingPane.Peek() == 10)
                    {
                        token = containerToken.OrderDockingPane.ReadByte();
                    }
                }

                int lastChar = 0;

                // Scanning stops at 'E' then 'I' only when PaneAttribute.OrderDockingPane accepts
                // the following byte and either accepts the preceding byte or that byte is '>' or
                // '~', so an 'EI' pair inside image data is passed over; the end of the stream
                // (-1) also stops the loop.
                while (token != -1)
                {
                    if (token == 'E')
                    {
                        token = containerToken.OrderDockingPane.ReadByte();

                        if (token == 'I')
                        {
                            if (PaneAttribute.OrderDockingPane(containerToken.OrderDockingPane.Peek()))
                            {
                                if (PaneAttribute.OrderDockingPane(lastChar) || lastChar == '>' || lastChar == '~')
                                {
                                    break;
                                }
                            }
                        }
                    }

                    lastChar = token;

                    token = containerToken.OrderDockingPane.ReadByte();
                }
            }
            else if (op == PdfContentStreamOperatorType.SetStrokeColorSpace)
            {
                // Only the three device names set a flag; a space named from resources, such as
                // CS0, leaves all flags unchanged.
                PdfCosName colorSpaceName = objectOperands[0] as PdfCosName;

                _IsRGB = _IsRGB || colorSpaceName.Value == "DeviceRGB" ;
                _IsCMYK = _IsCMYK || colorSpaceName.Value == "DeviceCMYK";
                _IsG = _IsG || colorSpaceName.Value == "DeviceGray";
            }
            else if (op == PdfContentStreamOperatorType.SetFillColorSpace)
            {
                PdfCosName colorSpaceName = objectOperands[0] as PdfCosName;

                _IsRGB = _IsRGB || colorSpaceName.Value == "DeviceRGB";
                _IsCMYK = _IsCMYK || colorSpaceName.Value == "DeviceCMYK";
                _IsG = _IsG || colorSpaceName.Value == "DeviceGray";
            }
            else if (op == PdfContentStreamOperatorType.SetRgbStroke || op == PdfContentStreamOperatorType.SetRgbFill)
            {
                _IsRGB = true;
            }
            else if (op == PdfContentStreamOperatorType.SetCmykStroke || op == PdfContentStreamOperatorType.SetCmykFill)
            {
                _IsCMYK = true;
            }
            else if (op == PdfContentStreamOperatorType.SetGrayStroke || op == PdfContentStreamOperatorType.SetGrayFill)
            {
                _IsG = true;
            }
        }
    }
}
