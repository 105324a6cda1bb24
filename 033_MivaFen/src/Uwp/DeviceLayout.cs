/*
 * Reads PDF content streams in two modes: it either collects Bates numbering texts or copies the
 * stream while leaving out Bates numbering blocks. The partial TemplateAttribute class turns
 * encoded text bytes into glyphs or plain strings using one- and two-byte codes and two lookup
 * tables. DeviceLayout receives each parsed operator through HandleOperator, which sends it to
 * CleanPath for collecting or to PrintEditor for copying, depending on Exit. Set Exit, and
 * CloseLine if needed, before parsing. Read FormatSelection or CloseLine once parsing is done.
 */
namespace MivaFen.Uwp
{
	using System;
	using System.Collections.Generic;
	using System.Text;
	using MivaFen.Content;
	using MivaFen.Core;
	using MivaFen.Core.Cos;
	using MivaFen.Graphics.Operators;

	internal partial class TemplateAttribute : TeltanexCollection
    {
        int[] propStore;
        static Dictionary<int, int> timerInstance;
        /// <summary>
        /// Each byte below 128 becomes a glyph whose code and text are that byte. A lead byte in
        /// the listed ranges joins the next byte into one code, so 129 then 64 gives 129*256+64 =
        /// 33088, and the text comes from timerInstance. Bytes 161 to 223 index propStore from
        /// zero, so byte 161 reads propStore[0]. Other bytes give no glyph and are dropped.
        /// </summary>
        internal override List<PdfTextGlyph> HideControl(byte[] codes)
        {
            List<PdfTextGlyph> glyphs = new List<PdfTextGlyph>();
            PdfTextGlyph glyph;

            for (int i = 0; i < codes.Length; i++)
            {
                glyph = null;

                if (codes[i] < 128)
                {
                    glyph = new PdfTextGlyph();
                    glyph.RebuildResource = codes[i];
                    glyph.Text = ((char)codes[i]).ToString();
                }
                else if (codes[i] >= 129 && codes[i] <= 132 || codes[i] >= 135 && codes[i] <= 159 || codes[i] >= 224 && codes[i] <= 234)
                {
                    glyph = new PdfTextGlyph();
                    glyph.RebuildResource = codes[i] * 256 + codes[i + 1];
                    glyph.LoadRegistry = 2;
                    // The loop's own increment plus this i++ steps past both bytes of the pair.
                    glyph.Text = ((char)timerInstance[glyph.RebuildResource]).ToString();
                    i++;
                }
                else if (codes[i] >= 161 && codes[i] <= 223)
                {
                    glyph = new PdfTextGlyph();
                    glyph.RebuildResource = codes[i];
                    glyph.Text = ((char)propStore[codes[i] - 161]).ToString();
                }

                if (glyph != null)
                {
                    glyphs.Add(glyph);
                }
            }

            return glyphs;
        }

        /// <summary>
        /// Decodes the same way as HideControl but builds only the text, so the byte ranges in both
        /// methods must stay identical.
        /// </summary>
        internal override string ShowStub(byte[] codes)
        {
            StringBuilder text = new StringBuilder();

            for (int i = 0; i < codes.Length; i++)
            {
                if (codes[i] < 128)
                {
                    text.Append((char)codes[i]);
                }
                else if (codes[i] >= 129 && codes[i] <= 132 || codes[i] >= 135 && codes[i] <= 159 || codes[i] >= 224 && codes[i] <= 234)
                {
                    text.Append((char)timerInstance[codes[i] * 256 + codes[i + 1]]);
                    i++;
                }
                else if (codes[i] >= 161 && codes[i] <= 223)
                {
                    text.Append((char)propStore[codes[i] - 161]);
                }
            }

            return text.ToString();
        }
    }
    internal class DeviceLayout : PdfContentParser
    {
        /// <summary>
        /// False collects Bates texts through CleanPath; true copies operators through PrintEditor.
        /// </summary>
        bool copyMode;
        byte[] copyBuffer;
        PdfBlockStream outputStream;
        /// <summary>
        /// Nesting level of marked content inside a Bates numbering block; zero means operators are
        /// copied.
        /// </summary>
        int batesDepth;
        /// <summary>
        /// Stream offset of the BDC that opened the current Bates block, or -1 when no block is
        /// open.
        /// </summary>
        long batesStart;
        List<string> batesTexts;

        internal DeviceLayout(PdfContentStreamContainer container, byte[] buffer) :
            base(container, buffer)
        {
            batesTexts = new List<string>();
            outputStream = new PdfBlockStream();
            // Operator bytes are copied in chunks of up to 16 * 1024 = 16384 bytes.
            copyBuffer = new byte[16 * 1024];
            batesDepth = 0;
            batesStart = -1;
        }

        internal bool Exit
        {
            get
            {
                return copyMode;
            }

            set
            {
                copyMode = value;
            }
        }

        internal PdfBlockStream CloseLine
        {
            get
            {
                return outputStream;
            }
            
            set
            {
                outputStream = value;
            }
        }

        /// <summary>
        /// The list is returned live, so texts added by later parsing show up in it.
        /// </summary>
        internal List<string> FormatSelection
		{
			get
			{
                return batesTexts;
			}
		}

		public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors)
        {
            if (copyMode)
            {
                PrintEditor(op, doubleOperands, objectOperands, ancestors);
            }
            else
            {
                CleanPath(op, doubleOperands, objectOperands, ancestors);
            }
        }

        internal void CleanPath(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors)
        {
            if (op == PdfContentStreamOperatorType.DisplayXObject)
            {
                //Parse form XObjects to get their Bates numbering texts.
                PdfCosName name = objectOperands[0] as PdfCosName;
                // Looks up the named XObject through the current context; names that resolve to
                // nothing, or to something other than a stream, are ignored.
                PdfCosStream form = PdfContentStreamContainer.UpdatePage(context as PdfCosDictionary, PdfNames.XObject, name) as PdfCosStream;

                if (form != null)
                {
                    if (form.OrderComponent("/Subtype", "") == "/Form")
                    {
                        // The ancestors set holds the forms now being parsed, so a form that draws
                        // itself, directly or through other forms, is not parsed again.
                        if (ancestors.Contains(form))
                        {
                            return;
                        }

                        ancestors.Add(form);
                        // The nested parser shares the container and work buffer, inherits the
                        // mode, and sets Parent on the form only for the duration of its parse.
                        DeviceLayout parser = new DeviceLayout(contentStreamContainer, workBuffer);
                        form[PdfNames.Parent] = context as PdfCosDictionary;
                        parser.Context = form;
                        parser.Exit = copyMode;
                        parser.ParseContent(form.DecodedStream, false, true, ancestors);
                        form[PdfNames.Parent] = null;

                        // Texts found inside the form are appended after those already collected,
                        // which keeps document order.
                        for (int i = 0; i < parser.FormatSelection.Count; i++)
						{
                            batesTexts.Add(parser.FormatSelection[i]);
                        }

                        // Removing the form again lets a sibling draw it later without the cycle
                        // check blocking it.
                        ancestors.Remove(form);
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.BeginImage)
            {
                //skip inline images.
                PdfCosDictionary imageDictionary = session.ReplaceAspect(workBuffer, 0, 0);
                // A single CR or CRLF after the image dictionary is consumed before the data scan.
                int ch = session.CleanSymbol.ReadByte();

                if (ch == '\r')
                {
                    if (session.CleanSymbol.Peek() == '\n')
                    {
                        ch = session.CleanSymbol.ReadByte();
                    }
                }

                int previous = 0;

                while (ch != -1)
                {
                    if (ch == 'E')
                    {
                        //E I
                        ch = session.CleanSymbol.ReadByte();

                        if (ch == 'I' && (GroupEditor.CleanSymbol(session.CleanSymbol.Peek()) && (GroupEditor.CleanSymbol(previous) || previous == '>' || previous == 126)))
                        {
                            break;
                        }
                    }

                    previous = ch;
                    ch = session.CleanSymbol.ReadByte();
                }
            }
            else if (op == PdfContentStreamOperatorType.BeginMarkedContentPropertyList)
            {
                // The properties dictionary is the second operand, so a BDC with one operand is
                // skipped.
                if (objectOperands.Count > 1)
                {
                    PdfCosDictionary properties = objectOperands[1] as PdfCosDictionary;

                    if (properties != null && properties.OrderComponent("/Subtype", "") == "/BatesN")
                    {
                        //get Bates numbering text
                        string contents = properties.OrderComponent("/Contents", "");

                        // Empty or missing /Contents adds nothing.
                        if (contents != "")
                        {
                            batesTexts.Add(contents);
                        }
                    }
                }
            }
        }

        internal void PrintEditor(PdfContentStreamOperatorType op, double[] doubleOperands, System.Collections.Generic.List<PdfCosObject> objectOperands, System.Collections.Generic.HashSet<PdfCosDictionary> ancestors)
        {
            // The operator's byte length is taken before any branch, because the copy below needs
            // it.
            long remaining = operatorEndIndex - operatorStartIndex;

            if (op == PdfContentStreamOperatorType.BeginMarkedContentPropertyList)
            {
                // Inside a Bates block every BDC and BMC adds one level, so the matching EMC can
                // be found.
                if (batesDepth > 0)
                {
                    batesDepth++;
                }
                else if (objectOperands.Count > 1)
                {
                    PdfCosDictionary properties = objectOperands[1] as PdfCosDictionary;

                    if (properties != null)
                    {
                        if (properties.OrderComponent("/Subtype", "") == "/BatesN")
                        {
                            //Don't write marked content for Bates numbering, as it may have texts and prevent numbering from update/replacements.
                            parentCategoryStart(operatorStartIndex);
                        }
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.BeginMarkedContent)
            {
                if (batesDepth > 0)
                {
                    batesDepth++;
                }
            }
            else if (op == PdfContentStreamOperatorType.EndMarkedContent)
            {
                if (batesDepth > 0)
                {
                    batesDepth--;
                }
            }

            // Trace: BDC with /BatesN sets depth 1 and is not copied; the text operators inside
            // are skipped; their EMC drops depth to 0, and since batesStart is still set it is not
            // copied and batesStart is reset to -1.
            if (batesDepth == 0)
            {
                // An EMC outside any Bates block is copied normally.
                if(op != PdfContentStreamOperatorType.EndMarkedContent || op == PdfContentStreamOperatorType.EndMarkedContent && batesStart < 0)
				{
                    //The EMC that closes Bates numbering marked content is not copied.
                    base.HandleOperator(op, doubleOperands, objectOperands, ancestors);

                    //Copy original instructions
                    session.CleanSymbol.Position = operatorStartIndex;

                    // Read may return fewer bytes than asked for, so remaining is reduced by what
                    // was actually read. A 40000-byte operator is copied as 16384, 16384 and 7232.
                    while (remaining > 0)
                    {
                        int count = (int)Math.Min(remaining, copyBuffer.Length);
                        count = session.CleanSymbol.Read(copyBuffer, 0, count);
                        outputStream.Write(copyBuffer, 0, count);
                        remaining -= count;
                    }
                }

                if (op == PdfContentStreamOperatorType.EndMarkedContent && batesStart >= 0)
                {
                    batesStart = -1;
                }
            }
        }

        /// <summary>
        /// Opens a Bates block at depth 1 and records where its BDC starts; PrintEditor's depth
        /// check then skips everything up to the closing EMC.
        /// </summary>
        void parentCategoryStart(long position)
        {
            batesDepth++;
            batesStart = position;
        }
    }
}
