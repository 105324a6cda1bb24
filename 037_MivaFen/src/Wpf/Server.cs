/*
 * Represents a span whose glyphs, per-glyph metrics and character codes come from a ToolboxScope.
 * It measures the span from the stored advances and writes it as hex glyph segments with numeric
 * adjustments between them. Direction follows the scope's ProcessAssistant value. Writing may wrap
 * the output in a marked-content dictionary that carries the span text as ActualText. Glyphs with
 * a nonzero DeployOutline value are written one by one between a pair of opposite ExitComponent
 * calls.
 */
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Encodings;
using MivaFen.Graphics;
using MivaFen.Graphics.Text;

namespace MivaFen.Wpf
{
    internal class Server : MenuItemContext
    {
        private ToolboxScope registerMemory;

        internal Server(string value, ToolboxScope registerMemory, PdfFont cleanContext) : base(value, cleanContext)
        {
            this.registerMemory = registerMemory;
            // Only the Visible value means left-to-right; every other value gives right-to-left.
            lockMap = registerMemory.ProcessAssistant == SelectionSet.Visible ? PdfTextDirection.LeftToRight : PdfTextDirection.RightToLeft;
            firstWindow = ActivityResolver.CleanBuilder;
        }

        internal ToolboxScope RegisterMemory
        {
            get { return registerMemory; }
        }

        /// <summary>
        /// Adds up each glyph's BatchBuildPage value and, for glyphs where that value is nonzero,
        /// their PrintDisk value; when logicalOrder is false, the second total is taken off. The
        /// scale works out to width × Size ÷ AttachBitmap: with AttachBitmap 2048, Size 12 and a
        /// total of 1024, the result is 6.
        /// </summary>
        internal override double PrintDisk(bool logicalOrder)
        {
            double width = 0;
            PdfUnicodeTrueTypeFont font = (PdfUnicodeTrueTypeFont)CleanContext;
            double textSpaceToPdf = 1000d / font.AttachBitmap;

            double whiteSpaces = 0;

            for (int i = 0; i < registerMemory.SelectControl.Length; i++)
            {
                width += registerMemory.PrintDisk[i].BatchBuildPage;
                if (registerMemory.PrintDisk[i].BatchBuildPage != 0)
                {
                    whiteSpaces += registerMemory.PrintDisk[i].PrintDisk;
                }
            }

            if (logicalOrder == false) width -= whiteSpaces;

            return width * textSpaceToPdf * CleanContext.Size / 1000d;
        }

        /// <summary>
        /// The second parameter is the byte buffer the output is assembled in and must hold every
        /// byte written between flushes; the third is handed to AssistantEditor.BatchBuildPage
        /// along with it.
        /// </summary>
        internal override bool TestAssembly(System.IO.Stream contentStream, byte[] operands, byte[] operatorUncheck, double width)
        {
            PdfUnicodeTrueTypeFont font = (PdfUnicodeTrueTypeFont)CleanContext;

            double textSpaceToPdf = 1000d / font.AttachBitmap;

            double operand = 0;
            double whiteSpaces = 0;

            // Replaces the earlier value, so scaled offsets come out as Size ÷ AttachBitmap per
            // unit.
            textSpaceToPdf = CleanContext.Size / font.AttachBitmap;

            int o = 0;

            // Opens the ActualText wrapper; each exit path below closes it with ClonePane under
            // the same condition.
            if (this.registerMemory.RegisterMemory == true)
            {
                PdfCosDictionary markedDictionary = new PdfCosDictionary();
                markedDictionary[PdfNames.ActualText] = new PdfCosString(generatorDisposed);
                AssistantDictionary.GenerateCommand(contentStream, FunctionContext.SearchEditor(81730), markedDictionary);
            }

            for (int i = 0; i < this.registerMemory.SelectControl.Length; i++)
            {
                int characterCode = this.registerMemory.BatchBuildPage[i];

                // Entries whose character code is 8204–8207, 8234–8238 or 8294–8297 are skipped:
                // nothing is written for them and they add nothing to the running advance.
                if (characterCode == 8204) continue;
                if (characterCode == 8205) continue;
                if (characterCode == 8206) continue;
                if (characterCode == 8207) continue;
                if (characterCode == 8234) continue;
                if (characterCode == 8235) continue;
                if (characterCode == 8236) continue;
                if (characterCode == 8237) continue;
                if (characterCode == 8238) continue;
                if (characterCode == 8294) continue;
                if (characterCode == 8295) continue;
                if (characterCode == 8296) continue;
                if (characterCode == 8297) continue;
                
                font.ListStream(this.registerMemory.SelectControl[i], new[] { this.registerMemory.BatchBuildPage[i] });

                // shaping
                if (this.registerMemory.PrintDisk[i].DeployOutline != 0)
                {
                    if (o > 0)
                    {
                        operands[o++] = (byte)'>';
                        AssistantDictionary.ConnectMemory(contentStream, operands, o);
                        AssistantDictionary.ExitComponent(contentStream, operand * textSpaceToPdf, whiteSpaces * textSpaceToPdf);
                        o = 0;
                        operand = 0;
                    }

                    AssistantDictionary.ExitComponent(contentStream, this.registerMemory.PrintDisk[i].PrintDisk * textSpaceToPdf, this.registerMemory.PrintDisk[i].DeployOutline * textSpaceToPdf);
                    operands[0] = (byte)'<';
                    operands[5] = (byte)'>';
                    AssistantEditor.SearchEditor(this.registerMemory.SelectControl[i], operands, 1);
                    AssistantDictionary.ConnectMemory(contentStream, operands, 6);
                    AssistantDictionary.ExitComponent(contentStream, -this.registerMemory.PrintDisk[i].PrintDisk * textSpaceToPdf, -this.registerMemory.PrintDisk[i].DeployOutline * textSpaceToPdf);
                    if (this.registerMemory.PrintDisk[i].BatchBuildPage > 0)
                    {
                        AssistantDictionary.ExitComponent(contentStream, this.registerMemory.PrintDisk[i].BatchBuildPage * textSpaceToPdf, this.registerMemory.PrintDisk[i].SelectControl * textSpaceToPdf);
                    }
                    continue;
                }

                if (o == 0) operands[o++] = (byte)'<';

                // The PrintDisk offset in thousandths of AttachBitmap, rounded by adding 0.5: with
                // AttachBitmap 1000 and an offset of 50 this is 50, written as -50 before the
                // glyph.
                int negKreturn = (int)(this.registerMemory.PrintDisk[i].PrintDisk * 1000d / font.AttachBitmap + .5);
                if (this.registerMemory.PrintDisk[i].PrintDisk != 0)
                {
                    operands[o++] = (byte)'>';
                    o = AssistantEditor.BatchBuildPage(-negKreturn, operands, o, operatorUncheck);
                    operands[o++] = (byte)'<';
                }

                AssistantEditor.SearchEditor(this.registerMemory.SelectControl[i], operands, o);
                o += 4;

                // After the glyph, the pre-glyph shift is undone and the gap between
                // BatchBuildPage and PublishComponent is applied. Continuing the example with
                // BatchBuildPage 600 and PublishComponent 500: negkern is 100, and -100 + 50 = -50
                // is written.
                if (negKreturn != 0 || this.registerMemory.PrintDisk[i].BatchBuildPage != this.registerMemory.PrintDisk[i].PublishComponent)
                {
                    int negkern = (int)((this.registerMemory.PrintDisk[i].BatchBuildPage - this.registerMemory.PrintDisk[i].PublishComponent) * 1000d / font.AttachBitmap + .5);
                    operands[o++] = (byte)'>';
                    o = AssistantEditor.BatchBuildPage(-negkern + negKreturn, operands, o, operatorUncheck);
                    operands[o++] = (byte)'<';
                }

                // Accumulates raw advances for the ExitComponent that follows each flush;
                // whiteSpaces stays 0 throughout.
                operand += this.registerMemory.PrintDisk[i].BatchBuildPage;
            }

            // Closes and writes any open segment; the result is always true.
            if (o > 0)
            {
                operands[o++] = (byte)'>';
                AssistantDictionary.ConnectMemory(contentStream, operands, o);
                if (this.registerMemory.RegisterMemory == true)
                {
                    AssistantDictionary.ClonePane(contentStream);
                }
                AssistantDictionary.ExitComponent(contentStream, operand * textSpaceToPdf, whiteSpaces * textSpaceToPdf);
            }
            else
            {
                if (this.registerMemory.RegisterMemory == true)
                {
                    AssistantDictionary.ClonePane(contentStream);
                }
            }

            return true;
        }
    }
}
