/*
 * Treats one text string and its font, held in inherited fields, as a single run. The run can be
 * trimmed, grown from plain text spans, measured with or without explicit character positions and
 * broken into lines. It can also be written to a content stream either as encoded text alone or
 * together with full text state.
 */
using MivaFen.Core.Encodings;
using MivaFen.Graphics;
using MivaFen.Graphics.Text;

namespace MivaFen.Wpf
{
    internal class ReferenceEventArgs : FileStream
    {
        internal ReferenceEventArgs (string textRun, PdfFont cleanContext) : base (textRun, cleanContext)
        {
        }

        internal override void ProcessSelection(char[] value)
        {
            this.managerInitialized = this.managerInitialized.TrimStart(value);
        }

        internal override void ShowCondition(char[] value)
        {
            this.managerInitialized = this.managerInitialized.TrimEnd(value);
        }

        /// <summary>
        /// Only SolutionQueue spans add text; any other span kind is ignored.
        /// </summary>
        internal override void ProcessAssistant(MenuItemContext span)
        {
            if (span is SolutionQueue)
            {
                managerInitialized = managerInitialized + span.UncheckGroup;
            }
        }

        internal override double PublishComponent(double[] characterAdvance, bool format)
        {
            double width = 0;

            // Without positions, the font measures the whole string. With them, the first
            // character adds its own width, and each later character that has an entry instead
            // adds the gap between its position and the previous one. A NaN entry falls back to
            // the character's width, and characters past the array's end add their width. Example
            // with Size 10 and every GetCharWidth 500: positions 0, 7, 13 for "abc" give 5 + 7 + 6
            // = 18.
            if (characterAdvance == null || characterAdvance.Length == 0)
            {
                width = pathHeader.ReduceMenuItem(managerInitialized);
            }
            else
            {
                double previousX = characterAdvance[0];

                for (int i = 0; i < managerInitialized.Length; i++)
                {
                    double characterWidth = pathHeader.Size * pathHeader.GetCharWidth(managerInitialized[i]) / 1000d;
                    width += characterWidth;
                    if (i > 0 && i < characterAdvance.Length)
                    {
                        double x = characterAdvance[i];
                        if (double.IsNaN(x))
                        {
                            x = previousX + characterWidth;
                        }
                        width = width + x - previousX - characterWidth;
                        previousX = x;
                    }
                }
            }

            return width;
        }

        internal override PdfTextLineCollection BatchBuildPage(PdfStringLayoutOptions language)
        {
            if (language == null)
            {
                throw new System.ArgumentNullException(FunctionContext.SearchEditor(81741));
            }

            if (language.Width <= 0)
            {
                throw new System.ArgumentOutOfRangeException(FunctionContext.SearchEditor(81800));
            }

            System.Collections.Generic.List<PdfTextLine> textLines = new System.Collections.Generic.List<PdfTextLine>();

            System.Collections.Generic.List<string> chunks = ConfigLayout.ProcessSelection (managerInitialized, pathHeader, language);

            for (int i = 0; i < chunks.Count; i++)
            {
                // Each chunk gets a rectangle at the origin, as wide as the font measures the
                // chunk and as tall as the font's CleanContext.
                PdfTextLine textLine = new TextFileTree (chunks[i], pathHeader, new PdfVisualRectangle(0, 0, pathHeader.ReduceMenuItem(chunks[i]), pathHeader.CleanContext));
                textLines.Add(textLine);
            }

            return new PdfTextLineCollection(textLines);
        }

        internal override PdfTextLine SelectControl()
        {
            return new TextFileTree (managerInitialized, pathHeader, new PdfVisualRectangle(0, 0, pathHeader.ReduceMenuItem(managerInitialized), pathHeader.CleanContext));
        }

        internal override bool PrintDisk(System.IO.Stream contentStream, byte[] operator_acSend, byte[] operands, double width)
        {
            byte[] operator2 = null;
            // Both ends are trimmed here, unlike SolutionQueue, which trims only the end. A
            // positive width takes the width-aware encoding, otherwise the plain one.
            string trimmedText = managerInitialized.Trim();

            if (width > 0)
            {
                operator2 = pathHeader.BuildResource(trimmedText, width, pathHeader.FindPage);
            }
            else
            {
                operator2 = pathHeader.CleanBuilder(trimmedText, pathHeader.FindPage);
            }

            AssistantDictionary.ConnectMemory(contentStream, operator2);
            return false;
        }

        /// <summary>
        /// ReduceNode is called with the text before it is encoded with a fixed encoding and the
        /// matrix. operator2 and operands are not used, and the font's size, character spacing and
        /// horizontal scaling go out with the text.
        /// </summary>
        internal override void DeployOutline(System.IO.Stream contentStream, byte[] operator2, byte[] operands, string textRun, PdfTextRenderingMode textRenderingMode, double wordSpacing, double[] matrix, double x, double y)
        {
            pathHeader.ReduceNode(managerInitialized);

            byte[] touchUnchecked = pathHeader.CleanBuilder((PdfEncoding)XmlFileSite.ViewXmlFile, managerInitialized, matrix, pathHeader.FindPage);

            AssistantDictionary.AllocateBuilder(contentStream, touchUnchecked, textRun, pathHeader.Size, (int)textRenderingMode, pathHeader.CharacterSpacing, pathHeader.HorizontalScaling, wordSpacing, x, y);
        }
    }
}
