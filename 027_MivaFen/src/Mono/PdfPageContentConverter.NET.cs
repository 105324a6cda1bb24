/*
 * Scans a content stream and records which color families it uses, as three flags that only ever
 * turn on. The base parser calls HandleOperator for each operator. Color-space and set-color
 * operators set flags. Form XObjects are parsed by a nested instance whose flags are merged back.
 * Inline image data is skipped byte by byte, and the shared ancestors set stops a form that draws
 * itself from being parsed again.
 */
namespace MivaFen.Mono
{
    using System;
    using System.Collections.Generic;
    using System.Drawing.Drawing2D;
    using MivaFen;
    using MivaFen.Core;
    using MivaFen.Core.Cos;
    using MivaFen.Content;
    using MivaFen.Graphics;
    using MivaFen.Graphics.Operators;

    internal class ColorSpaceUsageParser : PdfContentParser
    {
        /// <summary>
        /// Each flag starts false and is only ever ORed toward true, so read the flags after
        /// ParseContent returns.
        /// </summary>
        private bool usesRgbColor;
        private bool usesCmykColor;
        private bool usesGrayColor;

        internal ColorSpaceUsageParser(PdfContentStreamContainer container, byte[] buffer) : base(container, buffer)
        {
        }

        internal bool UsesRgbColor
        {
            get
            {
                return usesRgbColor;
            }
        }

        internal bool UsesCmykColor
        {
            get
            {
                return usesCmykColor;
            }
        }

        internal bool UsesGrayColor
        {
            get
            {
                return usesGrayColor;
            }
        }

        public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors)
        {
            if (op == PdfContentStreamOperatorType.DisplayXObject)
            {
                PdfCosName name = objectOperands[0] as PdfCosName;
                // The operand name is looked up under the XObject key of the current context; a
                // lookup that yields no stream is ignored.
                PdfCosStream xObject = PdfContentStreamContainer.InsertEmulator(this.context as PdfCosDictionary, PdfNames.XObject, name) as PdfCosStream;
                if (xObject != null)
                {
                    string subtype = xObject.ViewCommand(ClientSettings.CloneDirectory(439), "");
                    if (subtype == ClientSettings.CloneDirectory(14729))
                    {
                        // A form already on the chain being parsed is skipped, so a form drawing
                        // itself, directly or through another form, cannot recurse forever.
                        if (ancestors.Contains(xObject))
                        {
                            return;
                        }

                        ancestors.Add((PdfCosDictionary)xObject);
                        // The nested parser shares this work buffer and the same ancestors set, so
                        // the cycle guard spans every depth.
                        ColorSpaceUsageParser formParser = new ColorSpaceUsageParser(new PdfFormXObject(xObject), this.workBuffer);
                        // Parent points at the current context only for the nested parse and is
                        // cleared right after it.
                        xObject[PdfNames.Parent] = this.context as PdfCosDictionary;
                        formParser.Context = xObject;
                        formParser.ParseContent(xObject.DecodedStream, false, true, ancestors);
                        xObject[PdfNames.Parent] = null;
                        // Merging with OR lets a form add a color family but never clear one.
                        this.usesRgbColor = this.usesRgbColor || formParser.UsesRgbColor;
                        this.usesCmykColor = this.usesCmykColor || formParser.UsesCmykColor;
                        this.usesGrayColor = this.usesGrayColor || formParser.UsesGrayColor;
                        // Removing the form once its parse ends lets it be drawn again at a
                        // sibling position, which is not a cycle.
                        ancestors.Remove(xObject);
                    }
                }

                return;
            }

            if (op == PdfContentStreamOperatorType.BeginImage)
            {
                // Inline image data is not interpreted; its bytes are read past so parsing resumes
                // after the end marker.
                this.firstLine.DisposeMethod(this.workBuffer, 0L, 0);
                int read = this.firstLine.DeployDatabase.ReadByte();

                // A CR LF pair counts as one break, so the scan starts at the LF.
                if (read == '\r')
                {
                    if (this.firstLine.DeployDatabase.Peek() == '\n')
                    {
                        read = this.firstLine.DeployDatabase.ReadByte();
                    }
                }

                int prevRead = 0;
                while (read != -1)
                {
                    if (read == 'E')
                    {
                        read = this.firstLine.DeployDatabase.ReadByte();
                        if (read == 'I')
                        {
                            if (ComponentTable.DeployDatabase(this.firstLine.DeployDatabase.Peek()) && (ComponentTable.DeployDatabase(prevRead) || prevRead == 0x3E || prevRead == 0x7E))
                            {
                                break;
                            }
                        }
                    }

                    prevRead = read;
                    read = this.firstLine.DeployDatabase.ReadByte();
                }

                return;
            }

            if (op == PdfContentStreamOperatorType.SetStrokeColorSpace)
            {
                PdfCosName colorSpace = objectOperands[0] as PdfCosName;
                // Each flag turns on when the operand name equals its looked-up name; a name
                // matching none changes nothing.
                this.usesRgbColor = this.usesRgbColor || colorSpace.Value == ClientSettings.CloneDirectory(15455);
                this.usesCmykColor = this.usesCmykColor || colorSpace.Value == ClientSettings.CloneDirectory(15476);
                this.usesGrayColor = this.usesGrayColor || colorSpace.Value == ClientSettings.CloneDirectory(15432);
                return;
            }

            if (op == PdfContentStreamOperatorType.SetFillColorSpace)
            {
                PdfCosName colorSpace = objectOperands[0] as PdfCosName;
                this.usesRgbColor = this.usesRgbColor || colorSpace.Value == ClientSettings.CloneDirectory(15455);
                this.usesCmykColor = this.usesCmykColor || colorSpace.Value == ClientSettings.CloneDirectory(15476);
                this.usesGrayColor = this.usesGrayColor || colorSpace.Value == ClientSettings.CloneDirectory(15432);
                return;
            }

            // Direct set-color operators imply their color family whatever the current color space
            // is.
            if (op == PdfContentStreamOperatorType.SetRgbStroke || op == PdfContentStreamOperatorType.SetRgbFill)
            {
                this.usesRgbColor = true;
                return;
            }

            if (op == PdfContentStreamOperatorType.SetCmykStroke || op == PdfContentStreamOperatorType.SetCmykFill)
            {
                this.usesCmykColor = true;
                return;
            }

            if (op == PdfContentStreamOperatorType.SetGrayStroke || op == PdfContentStreamOperatorType.SetGrayFill)
            {
                this.usesGrayColor = true;
                return;
            }

            return;
        }
    }
}
