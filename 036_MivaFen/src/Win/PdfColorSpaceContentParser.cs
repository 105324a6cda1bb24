using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Graphics.Operators;
using System.Collections.Generic;

namespace MivaFen.Win {

    /// <summary>
    /// Represents a PDF content stream parser which parses and handles
    /// PDF document content and figures out PDF color space information.
    /// </summary>
    internal class PdfColorSpaceContentParser : PdfContentParser {
        /// <summary>
        /// Sets the RGB, CMYK and gray flags from colour operators, recursing into form XObjects so
        /// colours used inside nested forms count for the page.
        /// </summary>
        public override void HandleOperator (PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors) {
            if (op == PdfContentStreamOperatorType.DisplayXObject) {
                var resourceName = objectOperands[0] as PdfCosName;
                var xObjectStream = PdfContentStreamContainer.AllocateSelection(this.context as PdfCosDictionary, PdfNames.XObject, resourceName) as PdfCosStream;

                if (xObjectStream != null && xObjectStream.EditAspect(PluginQueue.DeployAspect(1103), "") == PluginQueue.DeployAspect(14802)) {
                    // Skipping a form already on the current ancestor chain stops infinite
                    // recursion on forms that draw themselves directly or indirectly.
                    if (ancestors.Contains(xObjectStream))
                        return;

                    ancestors.Add(xObjectStream);
                    var formParser = new PdfColorSpaceContentParser(new PdfFormXObject(xObjectStream), this.workBuffer);
                    // The parent link is set only for the nested parse so inherited resources can
                    // be resolved, and cleared afterwards.
                    xObjectStream[PdfNames.Parent] = this.context as PdfCosDictionary;
                    formParser.Context = xObjectStream;
                    formParser.ParseContent(xObjectStream.DecodedStream, false, true, ancestors);
                    xObjectStream[PdfNames.Parent] = null;
                    // Flags only ever go from false to true, so results from nested forms are
                    // merged with OR.
                    this.usesRgb = this.usesRgb || formParser.UsesRgb;
                    this.usesCmyk = this.usesCmyk || formParser.UsesCmyk;
                    this.usesGray = this.usesGray || formParser.UsesGray;
                    // Removed after parsing so the same form may appear again in sibling positions
                    // without being treated as a cycle.
                    ancestors.Remove(xObjectStream);
                }
            }

            else if (op == PdfContentStreamOperatorType.BeginImage) {
                // Inline image data is skipped byte by byte because it is binary and must not be
                // parsed as operators.
                var imageDictionary = this.timerPosition.HideBuilder(workBuffer, 0L, 0);
                var currentByte = this.timerPosition.IncreaseXmlFile.ReadByte();

                // A CR LF pair after the image dictionary counts as one delimiter, so the LF is
                // consumed too.
                if (currentByte == 13) {
                    if (this.timerPosition.IncreaseXmlFile.Peek() == 10)
                        currentByte = this.timerPosition.IncreaseXmlFile.ReadByte();
                }

                int previousByte = 0;

                while (currentByte != -1) {
                    if (currentByte == 69) {
                        currentByte = this.timerPosition.IncreaseXmlFile.ReadByte();

                        if (currentByte == 73) {
                            // The end marker is accepted only when followed by whitespace and
                            // preceded by whitespace or a filter terminator, so matching bytes
                            // inside image data do not end the scan.
                            if (MenuResolver.IncreaseXmlFile(this.timerPosition.IncreaseXmlFile.Peek()) && (MenuResolver.IncreaseXmlFile(previousByte) || previousByte == '>' || previousByte == '~'))
                                break;
                        }
                    }

                    previousByte = currentByte;
                    currentByte = this.timerPosition.IncreaseXmlFile.ReadByte();
                }

                return;
            }

            else if (op == PdfContentStreamOperatorType.SetStrokeColorSpace) {
                var colorSpace = objectOperands[0] as PdfCosName;
                // The stroke and fill colour space names are compared the same way; a missing name
                // operand leaves colorSpace null.
                this.usesRgb = this.usesRgb || colorSpace.Value == PluginQueue.DeployAspect(14929);
                this.usesCmyk = this.usesCmyk || colorSpace.Value == PluginQueue.DeployAspect(14950);
                this.usesGray = this.usesGray || colorSpace.Value == PluginQueue.DeployAspect(14906);
            }

            else if (op == PdfContentStreamOperatorType.SetFillColorSpace) {
                var colorSpace = objectOperands[0] as PdfCosName;
                this.usesRgb = this.usesRgb || colorSpace.Value == PluginQueue.DeployAspect(14929);
                this.usesCmyk = this.usesCmyk || colorSpace.Value == PluginQueue.DeployAspect(14950);
                this.usesGray = this.usesGray || colorSpace.Value == PluginQueue.DeployAspect(14906);
            }

            else if (op == PdfContentStreamOperatorType.SetRgbStroke || op == PdfContentStreamOperatorType.SetRgbFill) {
                this.usesRgb = true;
            }

            else if (op == PdfContentStreamOperatorType.SetCmykStroke || op == PdfContentStreamOperatorType.SetCmykFill) {
                this.usesCmyk = true;
            }

            else if (op == PdfContentStreamOperatorType.SetGrayStroke || op == PdfContentStreamOperatorType.SetGrayFill) {
                this.usesGray = true;
            }
        }

        internal PdfColorSpaceContentParser(PdfContentStreamContainer container, byte[] buffer)
            : base(container, buffer) { }

        internal bool UsesRgb {
            get { return this.usesRgb; }
        }

        internal bool UsesCmyk {
            get { return this.usesCmyk; }
        }

        internal bool UsesGray {
            get { return this.usesGray; }
        }

        /// <summary>
        /// All three flags start false and become true once a matching colour is seen.
        /// </summary>
        private bool usesRgb;
        private bool usesCmyk;
        private bool usesGray;
    }
}
