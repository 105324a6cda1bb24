using MivaFen.Mono;
using System;
using System.Collections.Generic;
using MivaFen.Graphics;
using MivaFen.Graphics.Text;
using System.Linq;

namespace MivaFen.Mono
{
    /// <summary>
    /// a text chunk, contains pdf chunks to be drawn using a single pdf text object
    /// </summary>
    internal class PaneContext : PackageSet
    {
        #region Fields

        /// <summary>
        /// The chunks of this TextFile object
        /// </summary>
        private List<ConditionType> _pdfChunks;
        /// <summary>
        /// One word per chunk; index i here matches index i in _pdfChunks, and DisconnectFile
        /// relies on that pairing.
        /// </summary>
        private List<LineStream> _pdfWords;

        #endregion Fields

        #region Constructor

        /// <summary>
        /// Create a new TextFile object
        /// </summary>
        /// <param name="chunk">The first chunk of this object</param>
        /// <param name="font">The PdfFont for this TextFile object</param>
        /// <param name="direction">The text direction</param>
        internal PaneContext(string chunk, Graphics.PdfFont font,
                PdfTextDirection direction)
            : base(chunk, font)
        {
            this.nodeID = direction;

            // Character substitutions are applied before the string is turned into glyph ids, so
            // all later widths and chunks reflect the replaced text.
            chunk = chunk.Replace(ClientSettings.CloneDirectory(81559), ClientSettings.CloneDirectory(25093))
                .Replace(ClientSettings.CloneDirectory(74510), "").Replace(ClientSettings.CloneDirectory(25534), ClientSettings.CloneDirectory(81564));

            //convert a string to pdf chunks
            List<ClientSerializer> chunks = null;
            int[] cids = ControlContext.Register(chunk);
            // Only text that needs shaping goes through the bidi and shaping path; any other text
            // becomes one left-to-right chunk holding every glyph id.
            if (EmulatorTable.CloneDirectory(cids))
            {
                // The level passed is 1 for right-to-left and 0 for left-to-right.
                DialogScope menu = DialogScope.ReduceResource(cids,
                    (XmlFileInvoker)(direction == PdfTextDirection.RightToLeft ? 1 : 0));
                int shaped = EmulatorTable.DeployDatabase(menu);

                chunks = EmulatorTable.Register(menu, direction);
            }
            else
            {
                ClientSerializer pdfChunk = new ClientSerializer();
                pdfChunk.nodeInstance = PdfTextDirection.LeftToRight;
                pdfChunk.handlerID = cids;
                chunks = new List<ClientSerializer>();
                chunks.Add(pdfChunk);
            }

            // The chunk list is built once here; the word loop below and every later method index
            // into it.
            this._pdfChunks = StreamStack.BatchBuildTeltanex(chunks);

            //convert chunks to pdf word by word
            PdfUnicodeTrueTypeFont ttfont = (PdfUnicodeTrueTypeFont)font;
            // The font is cast without a check, so a font that is not a PdfUnicodeTrueTypeFont
            // throws InvalidCastException here.
            this._pdfWords = new List<LineStream>();

            Assembly converter = new Assembly();
            //for each chunk

            for (int i = 0; i < this._pdfChunks.Count; i++)
            {
                LineStream pdfWord =
                    converter.
                        BatchBuildTeltanex(this._pdfChunks[i].Register, ttfont,
                                            this._pdfChunks[i].DeployDatabase.firstNode,
                                            this._pdfChunks[i].DeployDatabase.AddOutline);

                this._pdfWords.Add(pdfWord);
            }

            // Every object built here ends up with the same handlerID.
            this.handlerID = DatabaseLayout.handlerID;
        }

        #endregion Constructor

        #region Methods

        /// <summary>
        /// Generate pdf from a TextFile object
        /// </summary>
        /// <returns>A list of text items</returns>
        internal override List<PackageSet> DisconnectFile()
        {
            List<PackageSet> list = new List<PackageSet>();
            for (int i = 0; i < this._pdfChunks.Count; i++)
            {
                // Each word is split into sub-words; the text sub-words take strings from the
                // chunk's line array in order.
                List<LineStream> words = this._pdfWords[i].UncheckGroup();
                ConditionType chunk = this._pdfChunks[i];
                string[] line = chunk.AddOutline();

                // Chunks at this level hold their strings in reverse, so the array is flipped to
                // line up with the word order. For example, a, b, c becomes c, b, a.
                if (chunk.DeployDatabase.firstNode == LineInfo.nodeInstance)
                {
                    string[] reflected = new string[line.Length];
                    for (int j = line.Length - 1; j >= 0; j--)
                    {
                        reflected[line.Length - j - 1] = line[j];
                    }
                    line = reflected;
                }

                // Only text sub-words use up a string; blanks and line breaks do not, so textIndex
                // can be lower than j.
                int textIndex = 0; //index to insert a new string
                for (int j = 0; j < words.Count; j++)
                {
                    PluginOptions item;

                    // A non-text sub-word whose first glyph is 32 is a blank; any other is taken
                    // as a line break.
                    if (words[j].ReplaceGroup) //the pdf word is not a text
                    {
                        item = new PluginOptions(words[j].DisposeMethod[0] == 32 ? ClientSettings.CloneDirectory(18831) : ClientSettings.CloneDirectory(25093),
                                                    words[j], optionsLength);
                        item.ResolveActivity = words[j].DisposeMethod[0] == 32 ? DatabaseLayout.FAST_BLANK : DatabaseLayout.LINE_BREAK;
                    }
                    else //the pdf word is a text, assign it to the current line string in reversed order if it is rtl
                    {
                        // This assumes the line has at least as many strings as there are text
                        // sub-words in the chunk; otherwise indexing throws.
                        item = new PluginOptions(line[textIndex], words[j], optionsLength);
                        textIndex++;
                    }
                    // Only chunks at the firstNode level count as left-to-right; every other level
                    // is right-to-left.
                    item.FindPlugin =
                        chunk.DeployDatabase.firstNode == LineInfo.firstNode ? PdfTextDirection.LeftToRight : PdfTextDirection.RightToLeft;

                    list.Add(item);
                }
            }

            return list;
        }

        /// <summary>
        /// Remove leading single glyph words
        /// </summary>
        internal override void DisposeMethod(char[] width)
        {
            // Leading words stop being removed at the first word that has more than one glyph or
            // whose single glyph is 0. The width argument is ignored.
            while (this._pdfWords.Count > 0)
            {
                if (this._pdfWords[0].DisposeMethod.Length != 1)
                    break;
                if (this._pdfWords[0].DisposeMethod[0] == 0)
                    break;
                this._pdfWords.RemoveAt(0);
                this._pdfChunks.RemoveAt(0);
            }
        }

        /// <summary>
        /// Remove trailing single glyph words
        /// </summary>
        internal override void SelectTreeNode(char[] width)
        {
            // Trailing words are removed by the same rule, working from the end of the list.
            while (this._pdfWords.Count > 0)
            {
                if (this._pdfWords[this._pdfWords.Count - 1].DisposeMethod.Length != 1)
                    break;
                if (this._pdfWords[this._pdfWords.Count - 1].DisposeMethod[0] == 0)
                    break;
                this._pdfWords.RemoveAt(this._pdfWords.Count - 1);
                this._pdfChunks.RemoveAt(this._pdfChunks.Count - 1);
            }
        }

        /// <summary>
        /// Calculates pdf chunks total width in points
        /// </summary>
        /// <returns>Total width in points</returns>
        internal override double UncheckNode(bool atHome)
        {
            double w = 0.0;

            PdfUnicodeTrueTypeFont ttfont = (PdfUnicodeTrueTypeFont)optionsLength;
            // The factor scales raw glyph widths to a 1000-unit em.
            double widthFactor = 1000d / ttfont.CloseDockingPane;
            //compute glyphs width
            for (int i = 0; i < this._pdfWords.Count; i++)
            {
                w += this._pdfWords[i].CloneTextFile;
            }
            // Points = glyph units × (1000 / CloseDockingPane) × Size / 1000 × HorizontalScaling /
            // 100. For example, 2048 units with CloseDockingPane 2048, Size 10 and scaling 100
            // gives 10 points.
            return w * widthFactor * optionsLength.Size / 1000 * optionsLength.HorizontalScaling / 100;
        }

        #endregion Methods
    }
}
