/*
 * Text element that keeps its string in childLog and its font in childMessage, both inherited from
 * the base class. It trims or extends that string, measures its width, splits it into laid-out
 * lines, and writes it to a stream as data produced by the font.
 */
using MivaFen.Graphics;
using MivaFen.Graphics.Text;

namespace MivaFen.Xamarin.Mac
{
    internal class WindowDesigner : TextFileConverter
    {
        internal WindowDesigner(string className, PdfFont font) : base(className, font) { }

        internal override void ProcessControl(char[] splitChars)
        {
            childLog = childLog.TrimStart(splitChars);
        }

        internal override void UpdateSymbol(char[] splitChars)
        {
            childLog = childLog.TrimEnd(splitChars);
        }

        internal override void DisconnectForm(MemorySite site)
        {
            var loader = site as TreeNodeLoader;

            if (loader != null)
            {
                // Sites of any other type, and null, leave the text unchanged.
                childLog += loader.UpdateCommand;
            }
        }

        internal override double BuildPlugin(double[] characterAdvance, bool createControl)
        {
            double width = 0;

            // Without per-character positions, the font measures the whole string in one call.
            if (characterAdvance == null || characterAdvance.Length == 0)
            {
                width = childMessage.ListIcon(childLog);
            }
            else
            {
                double ncharWidth = characterAdvance[0];

                double charWidth, advWidth;

                for (int i = 0; i < childLog.Length; i++)
                {
                    // The font's character width is divided by 1000 and scaled by Size.
                    advWidth = childMessage.Size * childMessage.GetCharWidth(childLog[i]) / 1000.0;
                    width += advWidth;

                    // Each later character replaces its own advance with the gap between its given
                    // position and the previous one. With full positions, the total is therefore
                    // the first advance plus the last position minus the first. For example,
                    // advances of 5 and positions 0, 6, 13 give 5, 11, then 18. Positions beyond
                    // the text are ignored, and characters beyond the array keep their font
                    // advances.
                    if (i > 0 && i < characterAdvance.Length)
                    {
                        charWidth = characterAdvance[i];

                        if (double.IsNaN(charWidth))
                        {
                            // A NaN position is taken as the previous position plus this advance,
                            // which makes the correction below zero.
                            charWidth = ncharWidth + advWidth;
                        }

                        width += (charWidth - ncharWidth) - advWidth;

                        ncharWidth = charWidth;
                    }
                }
            }

            return width;
        }

        internal override PdfTextLineCollection OpenVector(PdfStringLayoutOptions layoutOptions)
        {
            // A missing options object and a non-positive width both throw before any layout work
            // starts.
            if (layoutOptions == null)
            {
                throw new System.ArgumentNullException(nameof(layoutOptions));
            }

            if (layoutOptions.Width <= 0)
            {
                throw new System.ArgumentOutOfRangeException(nameof(layoutOptions));
            }

            System.Collections.Generic.List<PdfTextLine> lines = new System.Collections.Generic.List<PdfTextLine>();

            var layoutLines = BitmapAttribute.ProcessControl(childLog, childMessage, layoutOptions);

            for (int i = 0; i < layoutLines.Count; i++)
            {
                // Each line gets a rectangle at the origin, as wide as ListIcon reports for that
                // line and as tall as RemoveOutline.
                PdfTextLine textLine = new BitmapProvider(layoutLines[i], childMessage, new PdfVisualRectangle(0, 0, childMessage.ListIcon(layoutLines[i]), childMessage.RemoveOutline));

                lines.Add(textLine);
            }

            return new PdfTextLineCollection(lines);
        }

        internal override bool AllocateToolbox(System.IO.Stream stream, byte[] name, byte[] style, double size)
        {
            byte[] gid = null;

            string text = childLog.Trim();

            // The trimmed text is passed along with the size only when the size is positive;
            // otherwise ExitClient converts it without one. The method returns false in every
            // case.
            if (size > 0)
            {
                gid = childMessage.CleanToolbox(text, size, childMessage.ReduceWindow);
            }
            else
            {
                gid = childMessage.ExitClient(text, childMessage.ReduceWindow);
            }

            BitmapStack.QuotePartition(stream, gid);

            return false;
        }

        internal override void ProcessMemory(System.IO.Stream stream, byte[] name, byte[] style, string reStyleKey, PdfTextRenderingMode textRenderingMode, double fontSize, double[] characters, double horizontalScaling, double verticalScaling)
        {
            // DisposeClient receives the untrimmed text before ExitClient converts it together
            // with the given character positions.
            childMessage.DisposeClient(childLog);
            byte[] data = childMessage.ExitClient(StoreHelper.ReduceWindow, childLog, characters, childMessage.ReduceWindow);
            BitmapStack.ViewPane(stream, data, reStyleKey, childMessage.Size, (int)textRenderingMode, childMessage.CharacterSpacing, childMessage.HorizontalScaling, fontSize, horizontalScaling, verticalScaling);
        }
    }
}
