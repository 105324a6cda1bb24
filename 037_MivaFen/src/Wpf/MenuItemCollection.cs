/*
 * A line element for one shaped run drawn with a Unicode TrueType font. Width comes from the run's
 * per-glyph advances scaled by font size over units per em. Writing turns each glyph into four hex
 * digits between ASCII '<' (60) and '>' (62) in the caller's buffer, inserts kerning numbers for x
 * offsets and advance differences, and writes glyphs with a y offset on their own with moves
 * around them. When the run asks for it, the output is wrapped in a "Span" with ActualText holding
 * the element text.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Graphics.Text;

namespace MivaFen.Wpf
{
    internal class MenuItemCollection : ContextEventArgs
    {
        #region Fields

        private readonly GroupAttribute shapedRun;

        #endregion Fields

        #region Constructors

        internal MenuItemCollection(string text, GroupAttribute run, PdfFont font) :
            base(text, font)
        {
            this.shapedRun = run;
            // Direction is right-to-left whenever the run's value differs from
            // CommandScope.currentManager.
            childName = run.RegisterSymbol != CommandScope.currentManager ? PdfTextDirection.RightToLeft : PdfTextDirection.LeftToRight;
            syncObjectLength = WindowToken.childName;
        }

        #endregion Constructors

        #region Properties

        internal GroupAttribute ResolveProject
        {
            get { return shapedRun; }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Adds each glyph's advance, and the x offset of glyphs whose advance is nonzero; without
        /// offsets those x offsets are subtracted. The loop runs over HideCommand but indexes
        /// SplitAddin, so both must have at least that many entries.
        /// </summary>
        internal override double SplitAddin(bool includeOffsets)
        {
            double result = 0;
            double dosDrop = 0;

            var fnt = (PdfUnicodeTrueTypeFont)this.rootGenerator;
            double rat = 1000.0 / fnt.AttachBuilder;

            for (int i = 0; i < shapedRun.HideCommand.Length; ++i)
            {
                result += shapedRun.SplitAddin[i].SearchGroup;
                if (shapedRun.SplitAddin[i].SearchGroup != 0)
                {
                    dosDrop += shapedRun.SplitAddin[i].SplitAddin;
                }
            }
            if (!includeOffsets)
            {
                result -= dosDrop;
            }
            // Net scale is size / units per em. Example: 2048 units, total advance 4096 and size
            // 12 give 4096 * 12 / 2048 = 24.
            return result * rat * rootGenerator.Size / 1000;
        }

        internal override bool ConnectVector(System.IO.Stream stream, byte[] buffer, byte[] scratch, double availableWidth)
        {
            var fnt = (PdfUnicodeTrueTypeFont)this.rootGenerator;
            double rat = 1000.0 / fnt.AttachBuilder;

            double width = 0;
            double shift = 0;
            // rat is replaced by size / units per em, so the font-unit widths below become moves
            // in text space directly; shift stays 0 throughout.
            rat = rootGenerator.Size / fnt.AttachBuilder;
            int bufCt = 0;

            // This opens a span carrying the element text as ActualText; each exit path below
            // closes it with PrintAddin.
            if (this.shapedRun.ResolveProject)
            {
                var dict = new PdfCosDictionary();
                dict[PdfNames.ActualText] = new PdfCosString(keywordsHandle);
                DomainScope.IncreaseAspect(stream, "Span", dict);
            }

            // skip bidi and joiner control characters
            for (int i = 0; i < this.shapedRun.HideCommand.Length; ++i)
            {
                // Code points in this list are neither written nor counted in width.
                int b4 = this.shapedRun.SearchGroup[i];
                if (
                   b4 == 8204 //ZWNJ
                   || b4 == 8205 //ZWJ
                   || b4 == 8206 //LRM
                   || b4 == 8207 //RLM
                   || b4 == 8234 //LRE
                   || b4 == 8235 //RLE
                   || b4 == 8236 //PDF
                   || b4 == 8237 //LRO
                   || b4 == 8238 //RLO
                   || b4 == 8294 //LRI
                   || b4 == 8295 //RLI
                   || b4 == 8296 //FSI
                   || b4 == 8297 //PDI
                   )
                {
                    continue;
                }
                // The glyph and its single code point are passed to the font before any bytes are
                // written.
                fnt.BuildDialog(this.shapedRun.HideCommand[i], new int[] { b4 });
                // A glyph with a nonzero y offset is written alone: the pending string is flushed
                // first, the position moves by the offsets, a six-byte string is written, the move
                // is undone, and a positive advance is then applied as a move.
                if (this.shapedRun.SplitAddin[i].ShowIcon != 0)
                {
                    if (bufCt > 0)
                    {
                        buffer[bufCt++] = 62;
                        DomainScope.FreeStub(stream, buffer, bufCt);
                        DomainScope.ExtractView(stream, width * rat, shift * rat);
                        bufCt = 0;
                        width = 0;
                    }
                    DomainScope.ExtractView(stream, this.shapedRun.SplitAddin[i].SplitAddin * rat, this.shapedRun.SplitAddin[i].ShowIcon * rat);
                    buffer[0] = 60;
                    buffer[5] = 62;
                    // Fills four bytes starting at index 1, between the '<' and '>' set just
                    // above.
                    NodeContext.ShowStub(this.shapedRun.HideCommand[i], buffer, 1);
                    DomainScope.FreeStub(stream, buffer, 6);
                    DomainScope.ExtractView(stream, -this.shapedRun.SplitAddin[i].SplitAddin * rat, -this.shapedRun.SplitAddin[i].ShowIcon * rat);
                    if (this.shapedRun.SplitAddin[i].SearchGroup > 0)
                    {
                        DomainScope.ExtractView(stream, this.shapedRun.SplitAddin[i].SearchGroup * rat, this.shapedRun.SplitAddin[i].HideCommand * rat);
                    }
                }
                else
                {
                    if (bufCt == 0)
                    {
                        buffer[bufCt++] = 60;
                    }
                    // x offset in thousandths of an em, rounded by adding 0.5 before truncation.
                    // Example: offset 205 at 2048 units gives 100.1 + 0.5, truncated to 100.
                    int num = (int)(this.shapedRun.SplitAddin[i].SplitAddin * 1000 / fnt.AttachBuilder + 0.5);

                    // The number -num goes before the glyph and -iqh + num after it, so the net is
                    // -iqh: the x offset is undone and only the advance difference remains.
                    if (this.shapedRun.SplitAddin[i].SplitAddin != 0)
                    {
                        buffer[bufCt++] = 62;
                        bufCt = NodeContext.SearchGroup(-num, buffer, bufCt, scratch);
                        buffer[bufCt++] = 60;
                    }
                    NodeContext.ShowStub(this.shapedRun.HideCommand[i], buffer, bufCt);
                    // ShowStub writes four bytes, so the index is moved past them here.
                    bufCt += 4;

                    if (num != 0 || (
                        this.shapedRun.SplitAddin[i].SearchGroup !=
                        this.shapedRun.SplitAddin[i].RemoveStream))
                    {
                        int iqh =
                            (int)((this.shapedRun.SplitAddin[i].SearchGroup -
                            this.shapedRun.SplitAddin[i].RemoveStream) * 1000 / fnt.AttachBuilder + 0.5);
                        buffer[bufCt++] = 62;
                        bufCt = NodeContext.SearchGroup(-iqh + num, buffer, bufCt, scratch);
                        buffer[bufCt++] = 60;
                    }
                    // Only advances of glyphs in the pending string are collected; they become the
                    // move made when the string is flushed.
                    width += this.shapedRun.SplitAddin[i].SearchGroup;
                }
            }
            // Flushes any pending string and closes the span before the final move; with nothing
            // pending the span is still closed.
            if (bufCt > 0)
            {
                buffer[bufCt++] = 62;
                DomainScope.FreeStub(stream, buffer, bufCt);
                if (this.shapedRun.ResolveProject)
                {
                    DomainScope.PrintAddin(stream);
                }
                DomainScope.ExtractView(stream, width * rat, shift * rat);
            }
            else if (this.shapedRun.ResolveProject)
            {
                DomainScope.PrintAddin(stream);
            }
            return true;
        }

        #endregion Methods
    }
}
