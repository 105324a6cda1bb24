/*
 * Scans a content stream and records whether device RGB, CMYK or gray color is used, in three
 * flags that only ever change from false to true. HandleOperator sets them from color-space and
 * direct color operators. For Form XObjects it runs a nested parser that shares the work buffer
 * and the ancestors set, then merges that parser's flags into its own. Inline image data is read
 * past byte by byte up to its end marker. The flags are complete only once parsing has finished.
 */
using MivaFen.Content;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Graphics.Operators;
using System.Collections.Generic;
using System;
using MivaFen.Core;

namespace MivaFen.Wpf
{
	internal class ComponentSettings : PdfContentParser
	{
        /// <summary>
        /// Each flag only turns from false to true, so a stream that mixes color models leaves
        /// several flags set.
        /// </summary>
        private bool usesRgb = false;
        private bool usesCmyk = false;
        private bool usesGray = false;

		internal ComponentSettings (PdfContentStreamContainer container, byte[] buffer) : base (container, buffer)
		{
		}

        /// <summary>
        /// Returns the RGB flag.
        /// </summary>
        internal bool RebuildConnection
        {
            get
            {
                return usesRgb;
            }
        }

        internal bool GeneratePlugin
        {
            get
            {
                return usesCmyk;
            }
        }

        internal bool ViewContext
        {
            get
            {
                return usesGray;
            }
        }

        /// <summary>
        /// Operators that are not tested below are ignored and change no flag.
        /// </summary>
        public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<MivaFen.Core.Cos.PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors)
        {
            if (op == PdfContentStreamOperatorType.DisplayXObject)
            {
                var xobjectName = objectOperands[0] as PdfCosName;

                // Looks the name up under the XObject key of the current context; when the result
                // is not a stream it is null, and the operator is ignored.
                var xobject = PdfContentStreamContainer.DeleteDialog(context as PdfCosDictionary, PdfNames.XObject, xobjectName) as PdfCosStream;

                if (xobject != null)
                {
                    var subtype = xobject.DetachIcon("Subtype", "");

                    if (subtype == "Form")
                    {
                        // A form that is already on the current nesting path is skipped, so a form
                        // that draws itself does not recurse forever.
                        if (ancestors.Contains(xobject))
                        {
                            return;
                        }

                        // The form is added before the nested parse and removed after it, so the
                        // set holds only the chain of forms being parsed; a form drawn twice in
                        // sequence is scanned both times.
                        ancestors.Add(xobject);

                        var xformParser = new ComponentSettings(new PdfFormXObject(xobject), workBuffer);
                        // Parent points at the calling context only while the nested parse runs
                        // and is set back to null afterwards.
                        xobject[PdfNames.Parent] = context as PdfCosDictionary;
                        xformParser.Context = xobject;
                        xformParser.ParseContent(xobject.DecodedStream, false, true, ancestors);
                        xobject[PdfNames.Parent] = null;
                        // OR-merge: the nested form's findings can add to this parser's flags but
                        // never clear them.
                        this.usesRgb = this.usesRgb || xformParser.RebuildConnection;
                        this.usesCmyk = this.usesCmyk || xformParser.GeneratePlugin;
                        this.usesGray = this.usesGray || xformParser.ViewContext;

                        ancestors.Remove(xobject);

                        return;
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.BeginImage)
            {
                // After the inline image dictionary is read, the raw data bytes are consumed up to
                // an EI marker.
                var imageDictionary = outputList.CheckBuilder(workBuffer, 0, 0);
                int c = outputList.AttachEmulator.ReadByte();

                // A CR LF pair after the dictionary is consumed as one separator; a lone CR counts
                // as the byte already read.
                if (c == '\r')
                {
                    if (outputList.AttachEmulator.Peek() == '\n')
                    {
                        c = outputList.AttachEmulator.ReadByte();
                    }
                }

                // prevC starts at 0, so an EI at the very start of the data ends the scan only if
                // PathSite.AttachEmulator accepts 0.
                int prevC = 0;
                while (c != -1)
                {
                    // EI ends the data only when PathSite.AttachEmulator accepts the next byte,
                    // and it also accepts the previous byte or that byte is '>' or '~'; otherwise
                    // the bytes count as image data. End of stream (-1) also stops the loop.
                    if (c == 'E')
                    {
                        c = outputList.AttachEmulator.ReadByte();
                        if (c == 'I')
                        {
                            if (PathSite.AttachEmulator(outputList.AttachEmulator.Peek()))
                            {
                                if (PathSite.AttachEmulator(prevC) || prevC == '>' || prevC == '~')
                                {
                                    break;
                                }
                            }
                        }
                    }

                    prevC = c;
                    c = outputList.AttachEmulator.ReadByte();
                }
            }
            else if (op == PdfContentStreamOperatorType.SetStrokeColorSpace)
            {
                // Only the three device color space names set a flag; any other name leaves all
                // flags unchanged.
                var colorSpace = objectOperands[0] as PdfCosName;
                this.usesRgb = this.usesRgb || colorSpace.Value == "DeviceRGB";
                this.usesCmyk = this.usesCmyk || colorSpace.Value == "DeviceCMYK";
                this.usesGray = this.usesGray || colorSpace.Value == "DeviceGray";
            }
            else if (op == PdfContentStreamOperatorType.SetFillColorSpace)
            {
                var colorSpace = objectOperands[0] as PdfCosName;
                this.usesRgb = this.usesRgb || colorSpace.Value == "DeviceRGB";
                this.usesCmyk = this.usesCmyk || colorSpace.Value == "DeviceCMYK";
                this.usesGray = this.usesGray || colorSpace.Value == "DeviceGray";
            }
            else if (op == PdfContentStreamOperatorType.SetRgbStroke ||
                     op == PdfContentStreamOperatorType.SetRgbFill)
            {
                // A direct RGB color operator counts as RGB use whatever the current color space
                // is.
                this.usesRgb = true;
            }
            else if (op == PdfContentStreamOperatorType.SetCmykStroke ||
                     op == PdfContentStreamOperatorType.SetCmykFill)
            {
                this.usesCmyk = true;
            }
            else if (op == PdfContentStreamOperatorType.SetGrayStroke ||
                     op == PdfContentStreamOperatorType.SetGrayFill)
            {
                this.usesGray = true;
            }
        }
	}
}
