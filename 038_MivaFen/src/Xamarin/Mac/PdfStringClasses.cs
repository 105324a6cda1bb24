/*
 * Turns a string into positioned glyph runs, lays the runs out as lines and writes them to a PDF
 * content stream. StoreEditor shapes text with a PdfUnicodeTrueTypeFont into one StoreSettings run
 * per direction segment, then splits those runs into PaneToken items. PaneToken measures its run
 * in font units scaled by font size and writes it as hex glyph strings with per-glyph offset
 * numbers. StreamService holds a list of ViewContext items and either wraps them into lines of the
 * line classes or draws them in stored order. ItemReader hands items out first to last;
 * ReverseItemReader hands them out reversed, with runs of left-to-right items kept in their order.
 */
using System;
using System.IO;
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;

namespace MivaFen.Xamarin.Mac
{
    /// <summary>
    /// One shaped glyph run (StoreSettings) together with its text.
    /// </summary>
    internal class PaneToken : ViewContext
    {
        private StoreSettings storeSettings;

        internal PaneToken(string text, StoreSettings settings, PdfFont font)
            : base(text, font)
        {
            storeSettings = settings;
            // RightToLeft unless the run's PrintServer equals ServerConverter.queryHeader.
            this.lockHeader = (storeSettings.PrintServer != ServerConverter.queryHeader) ? Graphics.Text.PdfTextDirection.RightToLeft : Graphics.Text.PdfTextDirection.LeftToRight;
            urlHandle = ConditionEditor.lockHeader;
        }

        internal StoreSettings PrintActivity
        {
            get
            {
                return storeSettings;
            }
        }

        /// <summary>
        /// Adds up each glyph's ProcessLine value in font units. When includeAdvance is false, it
        /// subtracts the DisconnectCommand value of every glyph whose ProcessLine is nonzero.
        /// </summary>
        internal override double DisconnectCommand(bool includeAdvance)
        {
            double width = 0;
            double advanceWidth = 0;
            PdfUnicodeTrueTypeFont trueTypeFont = (PdfUnicodeTrueTypeFont)logHandle;
            double kw = (1000.0 / trueTypeFont.ListSelection);

            for (int index = 0; index < storeSettings.BuildActivity.Length; index++)
            {
                width += storeSettings.DisconnectCommand[index].ProcessLine;

                if (storeSettings.DisconnectCommand[index].ProcessLine != 0)
                {
                    advanceWidth += storeSettings.DisconnectCommand[index].DisconnectCommand;
                }
            }

            if (includeAdvance == false)
            {
                width -= advanceWidth;
            }

            // Net effect is width * Size / ListSelection. For example, 1024 units with
            // ListSelection 2048 and Size 12 give 1024 * 1000 / 2048 = 500, then 500 * 12 / 1000 =
            // 6.
            return width * kw * logHandle.Size / 1000;
        }

        /// <summary>
        /// Writes the run into buffer and flushes it to stream in pieces. The caller must size
        /// buffer to hold a whole pending string with its numbers. The method always returns true.
        /// </summary>
        internal override bool ListDatabase(System.IO.Stream stream, byte[] buffer, byte[] numberBuffer, double justifyWidth)
        {
            PdfUnicodeTrueTypeFont trueTypeFont = (PdfUnicodeTrueTypeFont)logHandle;
            double kw = (1000.0 / trueTypeFont.ListSelection);

            double width = 0;
            double advanceWidth = 0;
            // kw is replaced by Size / ListSelection, which turns font units straight into the
            // offsets passed to FreeDialog. For example, Size 12 with ListSelection 1000 gives
            // 0.012.
            kw = (logHandle.Size / trueTypeFont.ListSelection);

            int stringIndex = 0;
            // When PrintActivity is set, the output is enclosed in a section whose dictionary
            // holds ActualText with parentManager. Both ending branches close it with OrderStub.
            if (storeSettings.PrintActivity)
            {
                PdfCosDictionary pdfCosDictionary = new PdfCosDictionary();
                pdfCosDictionary[PdfNames.ActualText] = new PdfCosString(parentManager);
                DirectoryDictionary.FormatTeltanex(stream, FileCollection.DetachQueue(82339), pdfCosDictionary);
            }

            for (int glyphIndex = 0; glyphIndex < storeSettings.BuildActivity.Length; glyphIndex++)
            {
                int glyph = storeSettings.ProcessLine[glyphIndex];

                // Skips entries equal to a Unicode joiner or bidirectional formatting code point
                // (U+200C to U+200F, U+202A to U+202E, U+2066 to U+2069). Nothing is drawn or
                // measured for them.
                if ((glyph == 0x200C) || (glyph == 0x200D) || (glyph == 0x200E) || (glyph == 0x200F) ||
                    (glyph == 0x202A) || (glyph == 0x202B) || (glyph == 0x202C) || (glyph == 0x202D) || (glyph == 0x202E) ||
                    (glyph == 0x2066) || (glyph == 0x2067) || (glyph == 0x2068) || (glyph == 0x2069))
                {
                    continue;
                }

                trueTypeFont.SortWindow(storeSettings.BuildActivity[glyphIndex], new int[] { glyph });
                 
                // A glyph with a nonzero DisconnectPlugin offset is drawn on its own. Any pending
                // string is flushed first, and its accumulated width is applied, so the glyph
                // starts at the right place.
                if (storeSettings.DisconnectCommand[glyphIndex].DisconnectPlugin != 0)
                {
                    if (stringIndex > 0)
                    {
                        buffer[stringIndex++] = 0x3E;
                        DirectoryDictionary.SearchResource(stream, buffer, stringIndex);

                        DirectoryDictionary.FreeDialog(stream, width * kw, advanceWidth * kw);
                        stringIndex = 0;
                        // Only width is reset; advanceWidth stays as it was.
                        width = 0;
                    }

                    // The glyph is drawn between an offset and the same offset negated, so it
                    // doesn't move the glyphs after it. It is written as six bytes: '<', four
                    // characters filled at positions 1 to 4, then '>'.
                    DirectoryDictionary.FreeDialog(stream, storeSettings.DisconnectCommand[glyphIndex].DisconnectCommand * kw, storeSettings.DisconnectCommand[glyphIndex].DisconnectPlugin * kw);

                    buffer[0] = 0x3C;
                    buffer[5] = 0x3E;
                    int currentIndex = 1;
                    ResourceTable.DetachQueue(storeSettings.BuildActivity[glyphIndex], buffer, currentIndex);

                    DirectoryDictionary.SearchResource(stream, buffer, 6);

                    DirectoryDictionary.FreeDialog(stream, -storeSettings.DisconnectCommand[glyphIndex].DisconnectCommand * kw, -storeSettings.DisconnectCommand[glyphIndex].DisconnectPlugin * kw);

                    // A positive ProcessLine then advances past the glyph.
                    if (storeSettings.DisconnectCommand[glyphIndex].ProcessLine > 0)
                    {
                        DirectoryDictionary.FreeDialog(stream, storeSettings.DisconnectCommand[glyphIndex].ProcessLine * kw, storeSettings.DisconnectCommand[glyphIndex].BuildActivity * kw);
                    }
                }
                else
                {
                    // '<' opens a new pending hex string only at its start.
                    if (stringIndex == 0)
                    {
                        buffer[stringIndex++] = 0x3C;
                    }

                    // wi is DisconnectCommand in thousandths of the font size, rounded. For
                    // example, 50 units with ListSelection 2048 give 50000 / 2048 = 24.41, and
                    // adding 0.5 then truncating gives 24.
                    int wi = (int)((storeSettings.DisconnectCommand[glyphIndex].DisconnectCommand * 1000.0) / trueTypeFont.ListSelection + 0.5);

                    // A nonzero value closes the string, writes -wi as a number and reopens the
                    // string, so the number lands before the glyph.
                    if (storeSettings.DisconnectCommand[glyphIndex].DisconnectCommand != 0)
                    {
                        buffer[stringIndex++] = 0x3E;
                        stringIndex = ResourceTable.ProcessLine(-wi, buffer, stringIndex, numberBuffer);
                        buffer[stringIndex++] = 0x3C;
                    }

                    // Four characters are written at stringIndex, which is why it then moves on by
                    // four.
                    ResourceTable.DetachQueue(storeSettings.BuildActivity[glyphIndex], buffer, stringIndex);
                    stringIndex += 4;

                    // The number written after the glyph is wi - wh. It cancels the earlier -wi
                    // and adds the difference between ProcessLine and ConnectActivity, converted
                    // as before. For example, wi 24 with equal ProcessLine and ConnectActivity
                    // gives wh 0, so 24 is written and the two numbers sum to zero.
                    if ((wi != 0) || (storeSettings.DisconnectCommand[glyphIndex].ProcessLine != storeSettings.DisconnectCommand[glyphIndex].ConnectActivity))
                    {
                        int wh = (int)(((storeSettings.DisconnectCommand[glyphIndex].ProcessLine - storeSettings.DisconnectCommand[glyphIndex].ConnectActivity) * 1000.0) / trueTypeFont.ListSelection + 0.5);
                        buffer[stringIndex++] = 0x3E;
                        stringIndex = ResourceTable.ProcessLine(-wh + wi, buffer, stringIndex, numberBuffer);
                        buffer[stringIndex++] = 0x3C;
                    }

                    // The accumulated width is applied when the string is flushed.
                    width += storeSettings.DisconnectCommand[glyphIndex].ProcessLine;
                }
            }

            // Closes and writes the pending string. The section is closed before the final move.
            if (stringIndex > 0)
            {
                buffer[stringIndex++] = 0x3E;
                DirectoryDictionary.SearchResource(stream, buffer, stringIndex);
                if (storeSettings.PrintActivity)
                {
                    DirectoryDictionary.OrderStub(stream);
                }
                DirectoryDictionary.FreeDialog(stream, width * kw, advanceWidth * kw);
            }
            else if (storeSettings.PrintActivity)
            {
                DirectoryDictionary.OrderStub(stream);
            }

            return true;
        }
    }

    /// <summary>
    /// Text shaped into glyph runs. textSegments and glyphRuns are filled in step, one
    /// StoreSettings per segment at the same index.
    /// </summary>
    internal class StoreEditor : ViewContext
    {
        private System.Collections.Generic.List<TextFileDesigner> textSegments;
        private System.Collections.Generic.List<StoreSettings> glyphRuns;

        internal StoreEditor(string text, PdfFont font, Graphics.Text.PdfTextDirection direction)
            : base(text, font)
        {
            lockHeader = direction;
            // Some substrings are replaced or removed before shaping.
            string h = text.Replace(FileCollection.DetachQueue(82325), FileCollection.DetachQueue(25235)).Replace(FileCollection.DetachQueue(75000), "").Replace(FileCollection.DetachQueue(25676), FileCollection.DetachQueue(82330));

            List<StreamHelper> streamHelpers = null;
            int[] components = ResourceTable.ExtractWindow(h);
            // When DiskLoader.DetachQueue accepts the code points, DiskLoader splits them into
            // direction segments using Pane 1 for right-to-left and 0 otherwise. If not, the whole
            // text becomes a single left-to-right segment.
            if (DiskLoader.DetachQueue(components))
            {
                DeploymentScope scope = DeploymentScope.OpenStream(components, (Pane)((direction == Graphics.Text.PdfTextDirection.RightToLeft) ? 1 : 0));
                int line = DiskLoader.JoinPlugin(scope);
                streamHelpers = DiskLoader.ExtractWindow(scope, direction);
            }
            else
            {
                StreamHelper helper = new StreamHelper();
                helper.currentCategory = Graphics.Text.PdfTextDirection.LeftToRight;
                helper.urlHandle = components;
                streamHelpers = new List<StreamHelper>();
                streamHelpers.Add(helper);
            }

            // The cast throws InvalidCastException unless font is a PdfUnicodeTrueTypeFont.
            PdfUnicodeTrueTypeFont ff = (PdfUnicodeTrueTypeFont)font;
            glyphRuns = new List<StoreSettings>();
            PageType psp = new PageType();
            textSegments = ToolboxSet.GeneratePlugin(streamHelpers);
            for (int index = 0; index < textSegments.Count; index++)
            {
                StoreSettings ppi = psp.GeneratePlugin(textSegments[index].ExtractWindow, ff, textSegments[index].JoinPlugin.queryHeader, textSegments[index].JoinPlugin.PrintDockingPane);
                glyphRuns.Add(ppi);
            }

            urlHandle = ConditionEditor.urlHandle;
        }

        /// <summary>
        /// Splits each segment's run into PaneToken items through StoreSettings.TestStub and pairs
        /// them with the segment's strings.
        /// </summary>
        internal override List<ViewContext> ConnectActivity()
        {
            List<ViewContext> ret = new List<ViewContext>();

            for (int index = 0; index < textSegments.Count; index++)
            {
                List<StoreSettings> s = glyphRuns[index].TestStub();
                TextFileDesigner sd = textSegments[index];
                string[] strings = sd.PrintDockingPane();
                // For segments whose queryHeader equals ServerConverter.currentCategory, the
                // strings are reversed, so ["a", "b", "c"] becomes ["c", "b", "a"].
                if (sd.JoinPlugin.queryHeader == ServerConverter.currentCategory)
                {
                    string[] orderedStrings = new string[strings.Length];
                    for (int stringIndex = strings.Length - 1; stringIndex >= 0; stringIndex--)
                    {
                        orderedStrings[strings.Length - stringIndex - 1] = strings[stringIndex];
                    }

                    strings = orderedStrings;
                }

                int stringIndex2 = 0;
                for (int index2 = 0; index2 < s.Count; index2++)
                {
                    PaneToken t;
                    // A sub-run with ListDatabase set gets its text from DetachQueue, chosen by
                    // whether its first value is 0x20 (space), and consumes no string. Every other
                    // sub-run takes the next string, so there must be at least as many strings as
                    // such sub-runs.
                    if (s[index2].ListDatabase)
                    {
                        t = new PaneToken((s[index2].ConnectActivity[0] == 0x20) ? FileCollection.DetachQueue(18973) : FileCollection.DetachQueue(25235), s[index2], logHandle);
                        // A sub-run starting with a space gets the default TestStub. Any other
                        // gets queryHeader, the value the line classes and
                        // StreamService.ProcessLine test to end a line.
                        t.TestStub = (s[index2].ConnectActivity[0] == 0x20) ? default(ConditionEditor) : ConditionEditor.queryHeader;
                    }
                    else
                    {
                        t = new PaneToken(strings[stringIndex2], s[index2], logHandle);
                        stringIndex2++;
                    }

                    // LTR when the segment's queryHeader equals ServerConverter.queryHeader,
                    // otherwise RTL.
                    t.AllocateResource = (sd.JoinPlugin.queryHeader == ServerConverter.queryHeader) ? Graphics.Text.PdfTextDirection.LeftToRight : Graphics.Text.PdfTextDirection.RightToLeft;
                    ret.Add(t);
                }
            }

            return ret;
        }

        /// <summary>
        /// Drops leading runs that have exactly one ConnectActivity value and whose value is
        /// nonzero. It stops at the first run that doesn't match.
        /// </summary>
        internal override void ProcessLine(char[] id)
        {
            while (glyphRuns.Count > 0)
            {
                if (glyphRuns[0].ConnectActivity.Length != 1)
                {
                    break;
                }
                
                if (glyphRuns[0].ConnectActivity[0] == 0)
                {
                    break;
                }
                
                glyphRuns.RemoveAt(0);
            }
        }

        /// <summary>
        /// Same trim as ProcessLine, but from the end.
        /// </summary>
        internal override void BuildActivity(char[] id)
        {
            while (glyphRuns.Count > 0)
            {
                if (glyphRuns[glyphRuns.Count - 1].ConnectActivity.Length != 1 || glyphRuns[glyphRuns.Count - 1].ConnectActivity[0] == 0)
                {
                    break;
                }

                glyphRuns.RemoveAt(glyphRuns.Count - 1);
            }
        }

        /// <summary>
        /// Both values of includeAdvance give the same result: the sum of every run's
        /// DisconnectPlugin, scaled by Size / ListSelection and HorizontalScaling / 100. For
        /// example, 2048 units with ListSelection 2048, Size 10 and scaling 100 give 10.
        /// </summary>
        internal override double DisconnectCommand(bool includeAdvance)
        {
            double width = 0;
            PdfUnicodeTrueTypeFont trueTypeFont = (PdfUnicodeTrueTypeFont)logHandle;
            double kw = (1000.0 / trueTypeFont.ListSelection);
            for (int index = 0; index < glyphRuns.Count; index++)
            {
                width += glyphRuns[index].DisconnectPlugin;
            }
            return width * kw * logHandle.Size / 1000 * logHandle.HorizontalScaling / 100;
        }
    }

    /// <summary>
    /// List of items with a paragraph direction. items keeps the list passed in, so PrintServer
    /// also adds to the caller's list.
    /// </summary>
    internal class StreamService : DialogType
    {
        private System.Collections.Generic.List<ViewContext> items;

        internal StreamService(System.Collections.Generic.List<ViewContext> list, Graphics.Text.PdfTextDirection dir)
            : base("", null)
        {
            items = list;
            this.addressInstance = dir;
        }

        internal System.Collections.Generic.List<ViewContext> AllocateResource
        {
            get
            {
                return items;
            }
        }

        internal override void PrintServer(ViewContext txt)
        {
            items.Add(txt);
        }

        /// <summary>
        /// Removes leading items whose TestStub is the default or queryHeader, stopping at the
        /// first other item.
        /// </summary>
        internal override void PrintDockingPane(char[] id)
        {
            while (items.Count > 0)
            {
                if (items[0].TestStub != default(ConditionEditor) && items[0].TestStub != ConditionEditor.queryHeader)
                {
                    break;
                }
                items.RemoveAt(0);
            }
        }

        /// <summary>
        /// Same trim from the end.
        /// </summary>
        internal override void ChangeNode(char[] id)
        {
            while (items.Count > 0)
            {
                if ((items[items.Count - 1].TestStub != default(ConditionEditor)) && (items[items.Count - 1].TestStub != ConditionEditor.queryHeader))
                    break;
                items.RemoveAt(items.Count - 1);
            }
        }

        internal override double ConnectActivity(double[] ret, bool includeAdvance)
        {
            double width = 0;
            for (int index = 0; index < items.Count; index++)
            {
                width += items[index].DisconnectCommand(includeAdvance);
            }
            return width;
        }

        /// <summary>
        /// Greedy wrapping against slo.Width. For example, with width 100 and items aa (40), a
        /// ToggleForm gap (5) and bb (60): aa leaves 60 and the gap leaves 55. bb does not fit, so
        /// a new line starts with bb and 40 remains. The gap stays at the end of line one, where
        /// PrintActivity trims it.
        /// </summary>
        internal override Graphics.Text.PdfTextLineCollection ProcessLine(PdfStringLayoutOptions slo)
        {
            List<Graphics.Text.PdfTextLine> textBlocks = new List<Graphics.Text.PdfTextLine>();

            EmulatorContext txtBlock = null;
            ItemReader itemSet = null;

            if (this.addressInstance == Graphics.Text.PdfTextDirection.LeftToRight)
            {
                txtBlock = new PageEventArgs();
                itemSet = new ForwardItemReader(items);
            }
            else
            {
                txtBlock = new AssemblyManager();
                itemSet = new ReverseItemReader(items);
            }

            // The first line is added before the loop, so the result is never empty; an empty list
            // gives one empty line.
            textBlocks.Add(txtBlock);

            double width = slo.Width;
            // forceNewLine marks a fresh line. The first item on it is placed even if it is wider
            // than the width, so no item can produce an empty line.
            bool forceNewLine = true;

            ViewContext lati = null;
            while ((lati = itemSet.ExtractWindow()) != null)
            {
                double curWidth = lati.DisconnectCommand(true);

                // ToggleForm items never cause a wrap, even when they overflow.
                if (lati.ToggleForm)
                {
                    forceNewLine = false;
                    txtBlock.DisconnectPlugin(lati);
                    width -= curWidth;
                    // A queryHeader item ends the line after joining it. The next line starts
                    // fresh with the full width.
                    if (lati.TestStub == ConditionEditor.queryHeader)
                    {
                        txtBlock = txtBlock.DisconnectCommand();
                        textBlocks.Add(txtBlock);
                        width = slo.Width;
                        forceNewLine = true;
                    }
                }
                else
                {
                    if ((curWidth > width) && (forceNewLine == false))
                    {
                        txtBlock = txtBlock.DisconnectCommand();
                        textBlocks.Add(txtBlock);
                        width = slo.Width;
                    }
                    txtBlock.DisconnectPlugin(lati);
                    width -= curWidth;
                    forceNewLine = false;
                }
            }

            return new Graphics.Text.PdfTextLineCollection(textBlocks);
        }

        /// <summary>
        /// Builds one unwrapped line of the paragraph's direction holding every item.
        /// </summary>
        internal override Graphics.Text.PdfTextLine BuildActivity()
        {
            EmulatorContext textBlock = null;
            ItemReader itemSet = null;

            if (this.addressInstance == Graphics.Text.PdfTextDirection.LeftToRight)
            {
                textBlock = new PageEventArgs();
                itemSet = new ForwardItemReader(items);
            }
            else
            {
                textBlock = new AssemblyManager();
                itemSet = new ReverseItemReader(items);
            }

            ViewContext lati = null;
            while ((lati = itemSet.ExtractWindow()) != null)
            {
                textBlock.DisconnectPlugin(lati);
            }

            return textBlock;
        }

        internal override bool DisconnectCommand(System.IO.Stream stream, byte[] buffer, byte[] numberBuffer, double justifyWidth)
        {
            // A plain EmulatorContext appends without reordering, so items are drawn in stored
            // order.
            EmulatorContext rtt = new EmulatorContext();
            for (int index = 0; index < items.Count; index++)
            {
                rtt.DisconnectPlugin(items[index]);
            }

            rtt.BuildActivity(stream, buffer, numberBuffer, justifyWidth);
            return false;
        }

        /// <summary>
        /// Writes text state from the first item's font, including its character spacing,
        /// horizontal scaling and size, then draws the items. The list must not be empty.
        /// </summary>
        internal override void DisconnectPlugin(Stream stream, byte[] buffer, byte[] numberBuffer, string fontName, Graphics.Text.PdfTextRenderingMode renderingMode, double value, double[] values, double secondValue, double thirdValue)
        {
            DirectoryDictionary.PublishPage(stream, (int)renderingMode, items[0].EnableMemory.CharacterSpacing, items[0].EnableMemory.HorizontalScaling, value, secondValue, thirdValue);
            DirectoryDictionary.RegisterConfig(stream, fontName, items[0].EnableMemory.Size);

            DisconnectCommand(stream, buffer, numberBuffer, 0);

            DirectoryDictionary.SortPage(stream);
        }

        /// <summary>
        /// Cursor over a list that returns null once every item has been handed out.
        /// </summary>
        private class ItemReader
        {
            protected List<ViewContext> content;
            protected int dataIndex;

            internal ItemReader(List<ViewContext> content)
            {
                this.content = content;
                this.dataIndex = 0;
            }

            internal virtual ViewContext ExtractWindow()
            {
                ViewContext txt = null;

                if (this.dataIndex < content.Count)
                    txt = content[this.dataIndex++];

                return txt;
            }

        }

        private class ForwardItemReader : ItemReader
        {
            internal ForwardItemReader(List<ViewContext> content)
                : base(content)
            {

            }

        }

        /// <summary>
        /// Works on a reversed copy, so the caller's list is unchanged, then restores the order of
        /// each run of left-to-right items. For example, [A(L), B(L), x(R), y(R)] reverses to [y,
        /// x, B, A], and the run B, A becomes A, B, giving [y, x, A, B].
        /// </summary>
        private class ReverseItemReader : ItemReader
        {
            internal ReverseItemReader(List<ViewContext> content)
                : base(content)
            {
                this.content = new List<ViewContext>();
                this.content.AddRange(content);
                this.content.Reverse();
                for (int index = 0; index < this.content.Count; index++)
                {
                    if (this.content[index].AllocateResource == Graphics.Text.PdfTextDirection.LeftToRight)
                    {
                        int nextIndex = index + 1;
                        while (nextIndex < this.content.Count && (this.content[nextIndex].AllocateResource == Graphics.Text.PdfTextDirection.LeftToRight))
                        {
                            nextIndex++;
                        }

                        int l = nextIndex - index;
                        if (l > 1)
                        {
                            this.content.Reverse(index, l);
                        }

                        // Jumps to the run's last index, so the loop's increment moves past the
                        // whole run.
                        index = (index + l) - 1;
                    }
                }
            }
        }
    }
}
