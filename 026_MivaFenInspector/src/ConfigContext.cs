/*
 * Holds a plain stretch of text in one font that is not shaped. It measures itself with the font's
 * DetachVector, trims itself in place, wraps into lines of Directory items, writes its encoded
 * bytes to a stream, and splits into word and break pieces. Each piece it creates is another
 * ConfigContext over a substring, sharing the same font.
 */
namespace MivaFen.Inspector
{
    internal class ConfigContext : BuilderList
    {
        internal ConfigContext(string text, ResourceSite font) : base(text, font)
        {
            this.lastPropStore = (PackageTree)PaneManagerContextEditor.SaveLine(1401322);
        }

        /// <summary>
        /// Trimming replaces messageCollection itself, so later measuring, wrapping and writing all
        /// see the shortened text.
        /// </summary>
        internal override void RemoveProcess(char[] trimChars)
        {
            this.messageCollection = this.messageCollection.TrimStart(trimChars);
        }

        internal override void DisposeMethod(char[] trimChars)
        {
            this.messageCollection = this.messageCollection.TrimEnd(trimChars);
        }

        internal override double ExitAssistant(bool includeTrailing)
        {
            return (double) this.activeManager.DetachVector(this.messageCollection);
        }

        /// <summary>
        /// Checks options first: null throws ArgumentNullException, and a ReplaceTextFile value
        /// that fails the comparison with a fixed bound throws ArgumentOutOfRangeException before
        /// any splitting. PageAttribute.ReplaceComponent then breaks the text into line strings.
        /// Each line becomes a Directory whose NetworkScope carries that line's measured width and
        /// the font's SaveAspect after two fixed values.
        /// </summary>
        internal override BuilderTree EditSymbol(OptionsLoader options)
        {
            if (options == null)
            {
                throw new System.ArgumentNullException(IconConverterContextEditor.NavigateXmlFile(101970));
            }
            bool isInvalidWidth = (!(options.ReplaceTextFile <= PaneManagerContextEditor.AttachDrive(1401198)) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1401206);
            if (isInvalidWidth)
            {
                throw new System.ArgumentOutOfRangeException(IconConverterContextEditor.NavigateXmlFile(102029));
            }
            System.Collections.Generic.List<PaneQueue> lines = new System.Collections.Generic.List<PaneQueue>();
            System.Collections.Generic.List<string> lineTexts = PageAttribute.ReplaceComponent(this.messageCollection, this.activeManager, options);
            int i = PaneManagerContextEditor.SaveLine(1401210);
            while (i < lineTexts.Count)
            {
                NetworkScope startEntity = new NetworkScope(PaneManagerContextEditor.AttachDrive(1401214), PaneManagerContextEditor.AttachDrive(1401222), this.activeManager.DetachVector(lineTexts[i]), this.activeManager.SaveAspect);
                PaneQueue item = new Directory(lineTexts[i], this.activeManager, startEntity);
                lines.Add(item);
                i += PaneManagerContextEditor.SaveLine(1401230);
            }
            return new BuilderTree(lines);
        }

        internal override bool AttachNetwork(System.IO.Stream stream, byte[] buffer, byte[] numberBuffer, double targetWidth)
        {
            byte[] encoded = null;
            string trimmed = this.messageCollection.TrimEnd(new char[PaneManagerContextEditor.SaveLine(1401234)]);
            // A targetWidth above a fixed threshold selects FreeView, which also receives the
            // width; otherwise EditBuilder encodes the text without it.
            bool isJustified = targetWidth > PaneManagerContextEditor.AttachDrive(1401238);
            if (isJustified)
            {
                encoded = this.activeManager.FreeView(trimmed, targetWidth, this.activeManager.RemoveGroup);
            }
            else
            {
                encoded = this.activeManager.EditBuilder(trimmed, this.activeManager.RemoveGroup);
            }
            SelectionLayout.ExitImage(stream, encoded);
            return PaneManagerContextEditor.SaveLine(1401246) != 0;
        }

        /// <summary>
        /// Scans messageCollection once, treating two specific characters as breaks. Other
        /// characters grow a pending word, whose start is recorded when the count is at its initial
        /// value. At each break the pending word is emitted first, then a piece for the break
        /// itself, with JoinEmulator set by which of the two characters it was. The last word is
        /// flushed after the loop, so text that does not end in a break still yields it. Pieces
        /// keep text order.
        /// </summary>
        internal override System.Collections.Generic.List<BuilderList> EditConfig()
        {
            System.Collections.Generic.List<BuilderList> result = new System.Collections.Generic.List<BuilderList>();
            int start = PaneManagerContextEditor.SaveLine(1401250);
            int length = PaneManagerContextEditor.SaveLine(1401254);
            int j = PaneManagerContextEditor.SaveLine(1401258);
            while (j < this.messageCollection.Length)
            {
                bool isBreak = this.messageCollection[j] == PaneManagerContextEditor.SaveLine(1401262) ? (byte)PaneManagerContextEditor.SaveLine(1401270) != 0 : this.messageCollection[j] == PaneManagerContextEditor.SaveLine(1401266);
                if (isBreak)
                {
                    bool hasWord = length > PaneManagerContextEditor.SaveLine(1401274);
                    if (hasWord)
                    {
                        ConfigContext configContext = new ConfigContext(this.messageCollection.Substring(start, length), this.activeManager);
                        configContext.JoinEmulator = (PackageTree)PaneManagerContextEditor.SaveLine(1401278);
                        result.Add(configContext);
                        length = PaneManagerContextEditor.SaveLine(1401282);
                    }
                    ConfigContext configContext2 = new ConfigContext(this.messageCollection.Substring(j, PaneManagerContextEditor.SaveLine(1401286)), this.activeManager);
                    configContext2.JoinEmulator = (PackageTree)((this.messageCollection[j] == PaneManagerContextEditor.SaveLine(1401290)) ? PaneManagerContextEditor.SaveLine(1401298) : PaneManagerContextEditor.SaveLine(1401294));
                    result.Add(configContext2);
                }
                else
                {
                    bool isWordStart = length == PaneManagerContextEditor.SaveLine(1401302);
                    if (isWordStart)
                    {
                        start = j;
                    }
                    length += PaneManagerContextEditor.SaveLine(1401306);
                }
                j += PaneManagerContextEditor.SaveLine(1401310);
            }
            bool hasLastWord = length > PaneManagerContextEditor.SaveLine(1401314);
            if (hasLastWord)
            {
                ConfigContext configContext3 = new ConfigContext(this.messageCollection.Substring(start, length), this.activeManager);
                configContext3.JoinEmulator = (PackageTree)PaneManagerContextEditor.SaveLine(1401318);
                result.Add(configContext3);
            }
            return result;
        }
    }
}
