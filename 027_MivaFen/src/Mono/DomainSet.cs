/*
 * Walks a content stream and records whether RGB, CMYK or gray colour is used, through
 * colour-setting operators and colour-space names. Form XObjects of the matching subtype are
 * parsed by a nested DomainSet that shares the work buffer, and the child's flags are merged into
 * this one. Flags only ever turn on, so the three properties reflect everything seen up to that
 * point.
 */
using System.Collections.Generic;
using MivaFen.Content;
using MivaFen.Graphics;
using MivaFen.Core.Cos;
using MivaFen.Core;
using MivaFen.Graphics.Operators;
namespace MivaFen.Mono {
    internal class DomainSet : PdfContentParser {
        /// <summary>
        /// Set once a matching colour operator or colour-space name is seen, here or in a nested
        /// form, and never cleared.
        /// </summary>
        private bool hasRgbColor;
        private bool hasCmykColor;
        private bool hasGrayColor;
        #region Constructors

        internal DomainSet(PdfContentStreamContainer parentItem, byte[] buffer)
            : base(parentItem, buffer) {
        }

        #endregion

        #region Properties

        /// <summary>
        /// Reports hasRgbColor; likewise EnableConnection reports hasCmykColor and DetachOptions
        /// reports hasGrayColor.
        /// </summary>
        internal bool ViewTreeNode {
            get {
                return hasRgbColor;
            }
        }

        internal bool EnableConnection {
            get {
                return hasCmykColor;
            }
        }

        internal bool DetachOptions {
            get {
                return hasGrayColor;
            }
        }

        #endregion

        #region Methods

        public override void HandleOperator(PdfContentStreamOperatorType @operator, double[] doubleOperands, List<PdfCosObject> objectOperands) {
            if (@operator == PdfContentStreamOperatorType.DisplayXObject) {
                PdfCosName tempName1 = objectOperands[0] as PdfCosName;
                // Looks up the named XObject in the current context's resources. A form is parsed
                // only when it resolves to a stream whose checked dictionary entry equals the
                // expected name.
                PdfCosStream form1 = PdfContentStreamContainer.DetachBuilder(context as PdfCosDictionary, PdfNames.XObject, tempName1) as PdfCosStream;
                if (form1 != null && form1.SearchOutline(SymbolSerializer.PrintGroup(439), "") == SymbolSerializer.PrintGroup(14413)) {
                    DomainSet parser = new DomainSet(new PdfFormXObject(form1), workBuffer);
                    // The form's Parent is set to the current context only for the nested parse
                    // and set back to null afterwards.
                    form1[PdfNames.Parent] = context as PdfCosDictionary;
                    parser.Context = form1;
                    parser.ParseContent(form1.DecodedStream, false, true);
                    form1[PdfNames.Parent] = null;
                    // OR-merging keeps flags already set here when the child found nothing.
                    hasRgbColor = hasRgbColor || parser.ViewTreeNode;
                    hasCmykColor = hasCmykColor || parser.EnableConnection;
                    hasGrayColor = hasGrayColor || parser.DetachOptions;
                }
            } else if (@operator == PdfContentStreamOperatorType.BeginImage) {

                // Reads the inline image dictionary, then consumes the raw image bytes up to the
                // EI marker so they are not handled as operators.
                PdfCosDictionary imageDict = versionToken.CloneDirectory(workBuffer, 0L, 0);
                int tempInteger1 = versionToken.RegisterAspect.ReadByte();
                // A CR directly followed by LF is taken as a single line break before the data.
                if (tempInteger1 == (int)'\x0d' && versionToken.RegisterAspect.Peek() == (int)'\x0a')
                    tempInteger1 = versionToken.RegisterAspect.ReadByte();
                int tempInteger2 = 0x00;
                while (tempInteger1 != -1) {
                    // EI is accepted only when the byte after it passes PaneContext.RegisterAspect
                    // and the byte before the E also passes it or is '>' or '~'. Reaching end of
                    // stream (-1) also ends the scan.
                    if (tempInteger1 == 'E')
                        if ((tempInteger1 = versionToken.RegisterAspect.ReadByte()) == 'I')
                            if (PaneContext.RegisterAspect(versionToken.RegisterAspect.Peek()) && (PaneContext.RegisterAspect(tempInteger2) || tempInteger2 == '>' || tempInteger2 == '~'))
                                break;
                    // tempInteger2 keeps the previously read byte for the check before E.
                    tempInteger2 = tempInteger1;
                    tempInteger1 = versionToken.RegisterAspect.ReadByte();
                }
            } else if (@operator == PdfContentStreamOperatorType.SetStrokeColorSpace) {
                PdfCosName tempName1 = objectOperands[0] as PdfCosName;
                // Colour spaces selected by name set the same flags as the direct colour
                // operators.
                hasRgbColor = hasRgbColor || (tempName1.Value == SymbolSerializer.PrintGroup(15139));
                hasCmykColor = hasCmykColor || (tempName1.Value == SymbolSerializer.PrintGroup(15160));
                hasGrayColor = hasGrayColor || (tempName1.Value == SymbolSerializer.PrintGroup(15116));
            } else if (@operator == PdfContentStreamOperatorType.SetFillColorSpace) {
                PdfCosName tempName1 = objectOperands[0] as PdfCosName;
                hasRgbColor = hasRgbColor || (tempName1.Value == SymbolSerializer.PrintGroup(15139));
                hasCmykColor = hasCmykColor || (tempName1.Value == SymbolSerializer.PrintGroup(15160));
                hasGrayColor = hasGrayColor || (tempName1.Value == SymbolSerializer.PrintGroup(15116));
            } else if (@operator == PdfContentStreamOperatorType.SetRgbStroke || @operator == PdfContentStreamOperatorType.SetRgbFill) {
                hasRgbColor = true;
            } else if (@operator == PdfContentStreamOperatorType.SetCmykStroke || @operator == PdfContentStreamOperatorType.SetCmykFill) {
                hasCmykColor = true;
            } else if (@operator == PdfContentStreamOperatorType.SetGrayStroke || @operator == PdfContentStreamOperatorType.SetGrayFill) {
                hasGrayColor = true;
            }
        }
        #endregion
    }
}
