/*
 * Groups the code points of laid-out text by writing script and by bidi level.
 * DriveSite.BlockReview walks each OutlineLayout's code points and classifies each one with
 * WrapWorker. It cuts a MemoryTree wherever the classified script changes and tags each piece with
 * a TreeNodeInfo holding a direction and a script-derived RegistrySite. Separately,
 * ConditionManager holds one line's per-character data in parallel arrays (code point, original
 * position, level, measured string). Its Split method keeps level-zero stretches together and
 * gives every non-zero-level character a piece of its own.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Resources;
using System.Text;
namespace MivaFen.Uwp
{
    /// <summary>
    /// Entry i of chars, runPositions, levels and stringsInLine always describes the same
    /// character, so any edit must keep the four arrays the same length and order. Both
    /// constructors allocate new arrays instead of keeping the caller's.
    /// </summary>
    internal class ConditionManager
    {
        private ActivatorStream dir;
        private byte[] levels;
        private int[] chars;
        private int[] runPositions;
        private DiskEventArgs[] stringsInLine;
        private bool isVisual;

        /// <summary>
        /// Reads only the first size entries of bidiChars and charStrings, and both must hold at
        /// least size elements or the loop or Array.Copy throws. Direction starts as Unknown until
        /// a caller sets it.
        /// </summary>
        internal ConditionManager(WindowConverter[] bidiChars, DiskEventArgs[] charStrings, int size)
        {
            this.dir = ActivatorStream.Unknown;
            this.runPositions = new int[size];
            this.chars = new int[size];
            this.levels = new byte[size];
            for (int i = 0; i < this.runPositions.Length; i++)
            {
                this.chars[i] = bidiChars[i].LS;
                this.runPositions[i] = bidiChars[i].OriginalPos;
                this.levels[i] = bidiChars[i].OriginalLevel;
            }
            this.stringsInLine = new DiskEventArgs[size];
            Array.Copy(charStrings, 0, this.stringsInLine, 0, size);
        }
        /// <summary>
        /// Slice constructor used by Split: copies entries start through start+length-1 of every
        /// parallel array. For example, start=2 and length=1 copies index 2 alone.
        /// </summary>
        internal ConditionManager(int[] chars, int[] runPositions, byte[] levels, DiskEventArgs[] stringsInLine, int start, int length)
        {
            this.dir = ActivatorStream.Unknown;
            this.chars = new int[length];
            this.runPositions = new int[length];
            this.levels = new byte[length];
            Array.Copy(chars, start, this.chars, 0, length);
            Array.Copy(runPositions, start, this.runPositions, 0, length);
            Array.Copy(levels, start, this.levels, 0, length);
            this.stringsInLine = new DiskEventArgs[length];
            Array.Copy(stringsInLine, start, this.stringsInLine, 0, length);
        }
        #region Properties
        internal ActivatorStream Direction
        {
            get { return this.dir; }
            set { this.dir = value; }
        }
        internal byte[] Levels
        {
            get { return this.levels; }
        }
        internal int[] Chars
        {
            get { return this.chars; }
        }
        internal int[] RunPositions
        {
            get { return this.runPositions; }
        }
        internal DiskEventArgs[] Strings
        {
            get { return this.stringsInLine; }
        }
        /// <summary>
        /// Sums the Width of every string in the line, so an empty manager reports 0.
        /// </summary>
        internal Double Width
        {
            get {
                double w = 0;
                for (int i = 0; i < this.stringsInLine.Length; i++)
                {
                    w += this.stringsInLine[i].Width;
                }
                return w;
            }
        }
        internal bool IsRotated
        {
            get
            {
                // True only for a one-entry manager whose level is non-zero, which is exactly what
                // Split produces for a non-zero-level character. A single level-0 entry or any
                // longer run gives false.
                if (this.levels.Length == 1 && this.levels[0] != 0) return true;
                return false;
            }
        }
        internal bool VisualRun
        {
            get { return this.isVisual; }
            set { this.isVisual = value; }
        }
        #endregion Properties
        #region internal methods
        /// <summary>
        /// Returns pieces in original index order. Runs of consecutive level-0 entries form one
        /// piece, and each non-zero-level entry forms its own piece. For levels [0,0,2,0,0] the
        /// pieces are indexes 0..1, 2, and 3..4. Every piece inherits dir, but only the level-zero
        /// groups copy VisualRun. An empty manager yields an empty list.
        /// </summary>
        internal List<ConditionManager> Split()
        {
            List<ConditionManager> gs = new List<ConditionManager>();
            var seqStart = 0;
            var seqLength = 0;
            for (int i = 0; i < this.runPositions.Length; i++)
            {
                if (this.levels[i] != 0)
                {
                    // The pending level-zero group is flushed before the single entry is added, so
                    // the output keeps the characters' original order.
                    if (seqLength > 0)
                    {
                        gs.Add(new ConditionManager(this.chars, this.runPositions, this.levels, this.stringsInLine, seqStart, seqLength) { VisualRun = this.isVisual, dir = this.dir });
                        seqLength = 0;
                    }
                    gs.Add(new ConditionManager(this.chars, this.runPositions, this.levels, this.stringsInLine, i, 1) { dir = this.dir });
                    continue;
                }
                else
                {
                    if (seqLength == 0)
                        seqStart = i;
                    seqLength++;
                }
            }
            // Flushes a level-zero group that reaches the end of the line, since the loop only
            // flushes when it meets a non-zero level.
            if (seqLength > 0)
            {
                gs.Add(new ConditionManager(this.chars, this.runPositions, this.levels, this.stringsInLine, seqStart, seqLength) { VisualRun = this.isVisual, dir = this.dir });
                seqLength = 0;
            }
            return gs;
        }
        #endregion internal methods
    }
    /// <summary>
    /// Pairs a sequence of code points with its script and direction properties. It keeps the array
    /// reference it is given rather than copying it.
    /// </summary>
    internal class MemoryTree
    {
        private int[] chars;
        private TreeNodeInfo p;

        #region Properties
        internal int[] Chars
        {
            get { return this.chars; }
        }
        internal TreeNodeInfo Properties
        {
            get { return this.p; }
        }
        #endregion Properties
        internal MemoryTree(int[] chars, TreeNodeInfo properties)
        {
            this.chars = chars;
            this.p = properties;
        }
        /// <summary>
        /// char.ConvertFromUtf32 turns each code point into one or two UTF-16 chars and throws for
        /// surrogate or out-of-range values. The text is then split on spaces and newlines with
        /// empty pieces dropped: "a  b\n" gives ["a","b"], and text of only spaces gives an empty
        /// array.
        /// </summary>
        internal string[] GetStrings()
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < this.chars.Length; i++)
                sb.Append(char.ConvertFromUtf32(this.chars[i]));
            return sb.ToString().Split(new char[] { ' ', '\n' }, StringSplitOptions.RemoveEmptyEntries);
        }
    }
    internal class DriveSite
    {
        /// <summary>
        /// A character with an Undefined script, or any character seen while no script is known
        /// yet, joins the current run. A run is cut only when two different defined scripts meet,
        /// and the finished run is tagged with lastScript. For example, in left-to-right text "ab"
        /// followed by an Arabic letter, a and b are Latin; the Arabic letter differs, so "ab" is
        /// emitted as Latin and a new run starts with it.
        /// </summary>
        internal static List<MemoryTree> BlockReview(List<OutlineLayout> charsList)
        {
            List<MemoryTree> ents = new List<MemoryTree>();
            ActionToken lastScript = ActionToken.Undefined;
            List<int> currentChars = new List<int>();
            for (int i = 0; i < charsList.Count; i++)
            {
                var chars = charsList[i].Chars;
                for (int j = 0; j < chars.Length; j++)
                {
                    var script = WrapWorker(chars[j], charsList[i].SourceDirection);
                    if (script == ActionToken.Undefined || lastScript == ActionToken.Undefined || script == lastScript)
                        currentChars.Add(chars[j]);
                    else
                    {
                        // SourceDirection RightToLeft maps to RightToLeft and every other value
                        // maps to LeftToRight. The language string is left empty.
                        var prop = new TreeNodeInfo(charsList[i].SourceDirection == Graphics.Text.PdfTextDirection.RightToLeft ? ActivatorStream.RightToLeft : ActivatorStream.LeftToRight, lastScript, "");
                        var ent = new MemoryTree(currentChars.ToArray(), prop);
                        ents.Add(ent);
                        currentChars.Clear();
                        currentChars.Add(chars[j]);
                    }

                    // Undefined characters never update lastScript. So in right-to-left mode,
                    // characters in the Latin range stay inside the surrounding Hebrew or Arabic
                    // run.
                    if (script != ActionToken.Undefined)
                        lastScript = script;
                }
                // Each layout entry ends with a flush, which adds a MemoryTree even when the entry
                // had no characters.
                var lprop = new TreeNodeInfo(charsList[i].SourceDirection == Graphics.Text.PdfTextDirection.RightToLeft ? ActivatorStream.RightToLeft : ActivatorStream.LeftToRight, lastScript, "");
                var lent = new MemoryTree(currentChars.ToArray(), lprop);
                ents.Add(lent);
                currentChars.Clear();
                // Resetting lastScript keeps runs from ever spanning two layout entries.
                lastScript = ActionToken.Undefined;
            }
            return ents;
        }
        /// <summary>
        /// Code points 0 through 0x24F count as Latin only when mode is not RightToLeft; otherwise
        /// they are Undefined. In left-to-right mode this makes spaces and ASCII digits Latin too.
        /// The else-if chain then tests the ranges for each named script, and a value matched by no
        /// range, including any negative value, stays Undefined.
        /// </summary>
        internal static ActionToken WrapWorker(int ch, MivaFen.Graphics.Text.PdfTextDirection mode)
        {
            ActionToken script = ActionToken.Undefined;
            if (ch >= 0 && ch <= 0x024f) { script = mode == MivaFen.Graphics.Text.PdfTextDirection.RightToLeft ? ActionToken.Undefined : ActionToken.Latin; }

            if ((ch >= 0x0590 && ch <= 0x05FF) || (ch >= 0xFB00 && ch <= 0xFB4F)) script = ActionToken.Hebrew;
            else if ((ch >= 0x0600 && ch <= 0x06FF) || (ch >= 0x0870 && ch <= 0x089F) || (ch >= 0x08A0 && ch <= 0x08FF) || (ch >= 0xFB50 && ch <= 0xFDFF) || (ch >= 0xFE70 && ch <= 0xFEFF) || (ch >= 0x10EC0 && ch <= 0x10EFF)) script = ActionToken.Arabic;
            else if ((ch >= 0x0900 && ch <= 0x097F) || (ch >= 0xA8E0 && ch <= 0xA8FF) || (ch >= 0x11B00 && ch <= 0x11B5F)) script = ActionToken.Devanagari;
            else if (ch >= 0x0980 && ch <= 0x09FF) script = ActionToken.Bengali;
            else if (ch >= 0x0A00 && ch <= 0x0A7F) script = ActionToken.Gurmukhi;
            else if (ch >= 0x0A80 && ch <= 0x0AFF) script = ActionToken.Gujarati;
            else if (ch >= 0x0B00 && ch <= 0x0B7F) script = ActionToken.Oriya;
            else if (ch >= 0x0B80 && ch <= 0x0BFF) script = ActionToken.Tamil;
            else if (ch >= 0x0C00 && ch <= 0x0C7F) script = ActionToken.Telugu;
            else if (ch >= 0x0C80 && ch <= 0x0CFF) script = ActionToken.Kannada;
            else if ((ch >= 0x0D00 && ch <= 0x0D7F)) script = ActionToken.Malayalam;
            else if (ch >= 0x0E00 && ch <= 0x0E7F) script = ActionToken.Thai;
            else if (ch >= 0x0E80 && ch <= 0x0EFF) script = ActionToken.Lao;
            else if ((ch >= 0x1000 && ch <= 0x109F) || (ch >= 0xAA60 && ch <= 0xAA7F) || (ch >= 0xA9E0 && ch <= 0xA9FF)) script = ActionToken.Myanmar;
            else if ((ch >= 0x1780 && ch <= 0x17FF) || (ch >= 0x19E0 && ch <= 0x19FF)) script = ActionToken.Khmer;

            return script;
        }
    }
    /// <summary>
    /// Holds a direction, a script, a language string and a RegistrySite derived from the script.
    /// </summary>
    internal class TreeNodeInfo
    {
        private ActionToken script;
        internal ActivatorStream dir;
        private RegistrySite extended;
        internal string language;

        internal TreeNodeInfo(ActivatorStream d, ActionToken s, string l)
        {
            this.dir = d;
            this.script = s;
            // Each listed script maps to the RegistrySite member of the same name. Undefined and
            // any unlisted value map to Other.
            switch (s)
            {
                case ActionToken.Latin: this.extended = RegistrySite.Latin; break;
                case ActionToken.Arabic: this.extended = RegistrySite.Arabic; break;
                case ActionToken.Hebrew: this.extended = RegistrySite.Hebrew; break;
                case ActionToken.Devanagari: this.extended = RegistrySite.Devanagari; break;
                case ActionToken.Bengali: this.extended = RegistrySite.Bengali; break;
                case ActionToken.Gurmukhi: this.extended = RegistrySite.Gurmukhi; break;
                case ActionToken.Gujarati: this.extended = RegistrySite.Gujarati; break;
                case ActionToken.Oriya: this.extended = RegistrySite.Oriya; break;
                case ActionToken.Tamil: this.extended = RegistrySite.Tamil; break;
                case ActionToken.Telugu: this.extended = RegistrySite.Telugu; break;
                case ActionToken.Kannada: this.extended = RegistrySite.Kannada; break;
                case ActionToken.Malayalam: this.extended = RegistrySite.Malayalam; break;
                case ActionToken.Thai: this.extended = RegistrySite.Thai; break;
                case ActionToken.Lao: this.extended = RegistrySite.Lao; break;
                case ActionToken.Myanmar: this.extended = RegistrySite.Myanmar; break;
                case ActionToken.Khmer: this.extended = RegistrySite.Khmer; break;
                default: this.extended = RegistrySite.Other; break;
            }
            this.language = l;
        }
        internal ActionToken Script
        {
            get { return this.script; }
        }
        /// <summary>
        /// Returns the RegistrySite derived from the script, not the string stored in the language
        /// field.
        /// </summary>
        internal RegistrySite Language
        {
            get { return this.extended; }
        }
    }
}
