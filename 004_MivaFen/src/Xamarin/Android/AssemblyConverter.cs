/*
 * Parses a PDF content stream and records whether it uses RGB, CMYK or gray color, through color
 * space operators or direct color operators. Operators arrive through HandleOperator; each form
 * XObject the stream draws is parsed by a nested instance that shares the work buffer, and its
 * flags are merged into this one. The flags only change from false to true, and the three
 * properties expose them after ParseContent has run.
 */
using System.Collections.Generic;

using MivaFen.Core.Cos;
using MivaFen.Core;
using MivaFen.Content;
using MivaFen.Graphics;
using MivaFen.Graphics.Operators;

namespace MivaFen.Xamarin.Android
{
    class AssemblyConverter : PdfContentParser
    {
        bool usesRgb;
        bool usesCmyk;
        bool usesGray;

        internal AssemblyConverter(PdfContentStreamContainer container, byte[] buffer)
            : base(container, buffer)
        {
        }

        internal bool CheckResource
        {
            get { return usesRgb; }
        }

        internal bool RemoveActivity
        {
            get { return usesCmyk; }
        }

        internal bool DisableConnection
        {
            get { return usesGray; }
        }

        public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors)
        {
            if (op == PdfContentStreamOperatorType.DisplayXObject)
            {
                PdfCosName xobjectName = objectOperands[0] as PdfCosName;
                // Looks the name up among the XObject resources of the current context; if the
                // result is not a stream, the operator is ignored.
                PdfCosStream xobjectStream = PdfContentStreamContainer.ClosePackage(context as PdfCosDictionary, PdfNames.XObject, xobjectName) as PdfCosStream;

                if (xobjectStream != null)
                {
                    string xobjectSubType = xobjectStream.FreeAction(TemplateToken.ListMethod(439), "");

                    // Only this subtype is followed, parsed as a form XObject with its own content
                    // stream; other XObjects add no flags.
                    if (xobjectSubType == TemplateToken.ListMethod(14555))
                    {
                        // ancestors holds the forms on the current nesting path, so a form that
                        // draws itself, directly or through others, is skipped instead of
                        // recursing forever. It is removed after parsing, so one form drawn twice
                        // side by side is parsed both times.
                        if (ancestors.Contains(xobjectStream))
                            return;

                        ancestors.Add(xobjectStream);

                        AssemblyConverter streamParser = new AssemblyConverter(new PdfFormXObject(xobjectStream), workBuffer);
                        // Parent points at the current context only while the nested parse runs
                        // and is cleared afterwards.
                        xobjectStream[PdfNames.Parent] = (PdfCosObject)(context as PdfCosDictionary);
                        streamParser.Context = xobjectStream;
                        streamParser.ParseContent(xobjectStream.DecodedStream, false, true, ancestors);
                        xobjectStream[PdfNames.Parent] = null;

                        // OR-merging keeps any color use found inside the form.
                        usesRgb = usesRgb || streamParser.CheckResource;
                        usesCmyk = usesCmyk || streamParser.RemoveActivity;
                        usesGray = usesGray || streamParser.DisableConnection;

                        ancestors.Remove(xobjectStream);
                    }
                }
            }

            else if (op == PdfContentStreamOperatorType.BeginImage)
            {
                // Reads and discards inline image bytes until byte 69 is followed by 73, then by a
                // byte FreeBitmap accepts, with the byte before 69 also accepted by it or equal to
                // 62 or 126. A leading 13 is consumed together with a following 10. The loop also
                // ends at -1.
                reasonLength.Replace(workBuffer, 0, 0);

                int b = reasonLength.FreeBitmap.ReadByte();
                if (b == 13)
                {
                    if (reasonLength.FreeBitmap.Peek() == 10)
                        b = reasonLength.FreeBitmap.ReadByte();
                }

                // Holds the byte read just before the current one, for the preceding-byte test.
                int a = 0;

                while (b != -1)
                {
                    if (b == 69)
                    {
                        b = reasonLength.FreeBitmap.ReadByte();

                        if (b == 73)
                        {
                            if (TeltanexInvoker.FreeBitmap(reasonLength.FreeBitmap.Peek()))
                            {
                                if (TeltanexInvoker.FreeBitmap(a) || a == 62 || a == 126)
                                    break;
                            }
                        }
                    }

                    a = b;
                    b = reasonLength.FreeBitmap.ReadByte();
                }
            }
            else if (op == PdfContentStreamOperatorType.SetStrokeColorSpace)
            {
                // A color space name equal to one of three looked-up names sets the matching flag;
                // any other name leaves the flags unchanged.
                PdfCosName colorSpaceName = objectOperands[0] as PdfCosName;

                usesRgb = usesRgb || colorSpaceName.Value == TemplateToken.ListMethod(14613);
                usesCmyk = usesCmyk || colorSpaceName.Value == TemplateToken.ListMethod(14634);
                usesGray = usesGray || colorSpaceName.Value == TemplateToken.ListMethod(14590);
            }
            else if (op == PdfContentStreamOperatorType.SetFillColorSpace)
            {
                PdfCosName colorSpaceName = objectOperands[0] as PdfCosName;

                usesRgb = usesRgb || colorSpaceName.Value == TemplateToken.ListMethod(14613);
                usesCmyk = usesCmyk || colorSpaceName.Value == TemplateToken.ListMethod(14634);
                usesGray = usesGray || colorSpaceName.Value == TemplateToken.ListMethod(14590);
            }
            else if (op == PdfContentStreamOperatorType.SetRgbStroke || op == PdfContentStreamOperatorType.SetRgbFill)
            {
                // Direct color operators imply their color model whatever color space is set.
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
