/*
 * Keeps a line of PDF text as a string together with the font it is drawn in, and works on that
 * pair for the text-layout and output paths of the base class. Trimming and appending change the
 * stored string in place, so later width, layout and write calls see the edited text. Widths and
 * line rectangles come from font measurements, and line breaking is handed to a splitter that
 * returns plain strings. Output encodes the text through the font and hands the bytes, with size,
 * spacing and scaling, to a page writer.
 */
namespace MivaFen.Wpf
{
    using System.Collections.Generic;
    using System.IO;
    using MivaFen.Core.Encodings;
    using MivaFen.Graphics;
    using MivaFen.Graphics.Text;

    /// <summary>
    /// The core pdf text line.
    /// </summary>
    internal class ConfigQueue : ViewQueue
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ConfigQueue"/> class.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <param name="font">The font.</param>
        internal ConfigQueue(string text, PdfFont font)
            : base(text, font)
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// Removes the specified characters from the start of the text.
        /// </summary>
        /// <param name="symptom">The charactersToTrim.</param>
        internal override void CloneSelection(char[] symptom)
        {
            activeNode = activeNode.TrimStart(symptom);
        }

        /// <summary>
        /// Removes the specified characters from the end of the text.
        /// </summary>
        /// <param name="symptom">The charactersToTrim.</param>
        internal override void NavigateMemory(char[] symptom)
        {
            activeNode = activeNode.TrimEnd(symptom);
        }

        /// <summary>
        /// Appends the given string to the end of the current string.
        /// </summary>
        /// <param name="element">The str.</param>
        internal override void UnregisterBuilder(DockingPaneDictionary element)
        {
            var text = element as AddinTable;
            if (text != null)
            {
                // Only an AddinTable element adds anything; any other element leaves the text
                // unchanged.
                activeNode = activeNode + text.OrderMenu;
            }
        }

        /// <summary>
        /// Gets the width of text.
        /// </summary>
        /// <param name="contentPipeline">The characterSpacingList.</param>
        /// <param name="width">Unused flag.</param>
        /// <returns>The width of the text.</returns>
        internal override double DisablePackage(double[] contentPipeline, bool width)
        {
            double totalWidth = 0;
            if (contentPipeline == null || contentPipeline.Length == 0)
            {
                // With no spacing list, the font measures the whole string in one call.
                totalWidth = previousVersion.AddProcess(activeNode);
            }
            else
            {
                double previousPosition = contentPipeline[0];
                for (int i = 0; i < activeNode.Length; i++)
                {
                    var character = activeNode[i];
                    // Glyph widths are in thousandths of the font size, so a width of 500 at size
                    // 12 gives 6.
                    double charWidth = (previousVersion.Size * previousVersion.GetCharWidth(character) / 1000d);
                    totalWidth = totalWidth + charWidth;
                    if (i > 0 && i < contentPipeline.Length)
                    {
                        double position = contentPipeline[i];
                        if (double.IsNaN(position))
                        {
                            // A NaN position means no explicit placement, so the step falls back
                            // to the character's own width.
                            position = previousPosition + charWidth;
                        }

                        // The character width added above cancels out here, so each positioned
                        // step adds only position minus previous position. For widths 4, 6, 3 and
                        // positions 0, 5, 12 the total is 4, then 9, then 16: the first glyph's
                        // width plus the 12-unit span. Characters past the end of the list add
                        // their plain width.
                        totalWidth = totalWidth + position - previousPosition - charWidth;
                        previousPosition = position;
                    }
                }
            }

            return totalWidth;
        }

        internal override PdfTextLineCollection AllocateAction(PdfStringLayoutOptions options)
        {
            if (options == null)
            {
                throw new System.ArgumentNullException(FormSerializer.CloseTeltanex(81425));
            }
            if (options.Width <= 0)
            {
                // A zero or negative width is rejected before any line breaking is tried.
                throw new System.ArgumentOutOfRangeException(FormSerializer.CloseTeltanex(81484));
            }
            List<PdfTextLine> lines = new List<PdfTextLine>();
            List<string> textLines = ConnectionInvoker.CloneSelection(activeNode, previousVersion, options);
            for (int i = 0; i < textLines.Count; i++)
            {
                // Each rectangle starts at the origin, is as wide as the font measures that line,
                // and is as tall as the font's DisposeTextFile value.
                PdfTextLine line = new DomainProvider(textLines[i], previousVersion, new PdfVisualRectangle(0, 0, previousVersion.AddProcess(textLines[i]), previousVersion.DisposeTextFile));
                lines.Add(line);
            }

            return new PdfTextLineCollection(lines);
        }

        internal override PdfTextLine UncheckBookmark()
        {
            // The whole string becomes one line, measured the same way as the wrapped lines.
            return new DomainProvider(activeNode, previousVersion, new PdfVisualRectangle(0, 0, previousVersion.AddProcess(activeNode), previousVersion.DisposeTextFile));
        }

        internal override bool ListMenu(Stream dateFilter, byte[] flag, byte[] code, double stretch)
        {
            byte[] content = null;
            string text = activeNode.Trim();
            if (stretch > 0)
            {
                // A positive stretch picks the stretched encoding; zero or negative falls back to
                // plain encoding. The text is trimmed first in both cases.
                content = previousVersion.AttachFunction(text, stretch, previousVersion.PrintMemory);
            }
            else
            {
                content = previousVersion.AttachAssistant(text, previousVersion.PrintMemory);
            }

            PageFactory.AllocateForm(dateFilter, content);
            // The result is false on every call, after the bytes are written.
            return false;
        }

        /// <inheritdoc />
        internal override void Change(Stream stream, byte[] flag, byte[] code, string mapping, PdfTextRenderingMode mode, double lcid, double[] prefixes, double revisionCount, double value)
        {
            // The font receives the text through ShowDisk before the bytes are built.
            previousVersion.ShowDisk(activeNode);
            byte[] content = previousVersion.AttachAssistant((PdfEncoding)AssistantToken.PrintMemory, activeNode, prefixes, previousVersion.PrintMemory);
            // The rendering mode is passed as its integer value, together with the font's size,
            // character spacing and horizontal scaling.
            PageFactory.UnregisterFunction(stream, content, mapping, previousVersion.Size, (int)mode, previousVersion.CharacterSpacing, previousVersion.HorizontalScaling, lcid, revisionCount, value);
        }

        #endregion
    }
}
