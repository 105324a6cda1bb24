/*
 * Builds one ServerContext from a keyed font dictionary and uses it to turn raw byte strings into
 * text, either as a list of ProjectFactory records (SaveLine) or as one string (RebuildAddin). The
 * constructor runs CreateEncoding once. CreateEncoding picks a base encoding by name through
 * SelectBaseEncoding, or overlays a differences array through ApplyDifferences. It may then swap
 * in a matching entry from knownEncodings, wrap the result in a SymbolResolver filled by
 * ReadUnicodeMap, or replace it with a shared instance chosen from a descendant dictionary.
 * ReadUnicodeMap tokenizes a stream and passes collected bytes to the three block readers, which
 * all write into the shared encoding field.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace MivaFen.Inspector
{
    /// <summary>
    /// Holds one resolved encoding for its whole life: only CreateEncoding and the private helpers
    /// it calls assign the field, so SaveLine and RebuildAddin always work against the same object.
    /// </summary>
    internal class RegistryDictionary
    {
        /// <summary>
        /// Shared working slot for the resolution steps: each helper reads and overwrites it in
        /// turn, and the block readers mutate whatever it holds, so the order of calls in
        /// CreateEncoding decides the final value.
        /// </summary>
        private ServerContext encoding;

        internal RegistryDictionary(AddinHelper fontDictionary, VectorSettings knownEncodings)
        {
            // CreateEncoding already assigns the field itself; storing its return value here
            // writes the same final object again.
            this.encoding = CreateEncoding(fontDictionary, knownEncodings);
        }

        internal ServerContext NavigateXmlFile
        {
            get { return encoding; }
        }

        /// <summary>
        /// Splits data into codes in a way that depends on the runtime type of the encoding, and
        /// returns one record per code read, with the code in ToggleDatabase and its text in
        /// DisposeMethod. The branch order below decides which path a type that matches several
        /// checks takes.
        /// </summary>
        internal List<ProjectFactory> SaveLine(byte[] data)
        {
            var glyphs = new List<ProjectFactory>();

            // One byte is one code; the text comes straight from HidePartition with no lookahead.
            if (this.encoding is ReferenceService)
            {
                // The start index and the step both come from SaveLine, so the number of records
                // depends on those values and not just on data.Length.
                for (int i = PaneManagerContextEditor.SaveLine(2636089); i < data.Length; i += PaneManagerContextEditor.SaveLine(2636093))
                {
                    var glyph = new ProjectFactory();
                    glyph.ToggleDatabase = data[i];
                    glyph.DisposeMethod = new string(this.encoding.HidePartition(data[i]));
                    glyphs.Add(glyph);
                }
            }
            else if (this.encoding is DialogService)
            {
                var dialogEncoding = this.encoding as DialogService;
                // DialogService does its own splitting, so the whole array is handed over and its
                // records are appended unchanged.
                glyphs.AddRange(dialogEncoding.CopyLine(data));
            }
            else if (this.encoding is SymbolResolver)
            {
                var resolver = this.encoding as SymbolResolver;
                // Variable-width path: at each position a one-byte code is tried first, then a
                // code built from this byte and the next one.
                for (int i = PaneManagerContextEditor.SaveLine(2636097); i < data.Length; i += PaneManagerContextEditor.SaveLine(2636121))
                {
                    var glyph = new ProjectFactory();
                    // When OrderComponent rejects the byte, ToggleDatabase keeps whatever a new
                    // ProjectFactory starts with, unless the wide check below succeeds.
                    if (resolver.OrderComponent(data[i]))
                    {
                        glyph.ToggleDatabase = data[i];
                    }

                    // The lookahead runs only when a following byte exists, so the final byte of
                    // data can never start a wide code.
                    if (i + PaneManagerContextEditor.SaveLine(2636101) < data.Length)
                    {
                        // The wide candidate is the current byte times a multiplier from SaveLine
                        // plus the next byte, so the two bytes are combined in order, current byte
                        // first.
                        var code = data[i] * PaneManagerContextEditor.SaveLine(2636105) + data[i + PaneManagerContextEditor.SaveLine(2636109)];
                        // A wide code that ExitToolbar accepts overrides the one-byte result. The
                        // extra index advance skips the consumed second byte on top of the normal
                        // loop step.
                        if (resolver.ExitToolbar(code))
                        {
                            i += PaneManagerContextEditor.SaveLine(2636113);
                            glyph.ToggleDatabase = code;
                            // RemoveProcess is set only on the wide path, which marks records that
                            // consumed more than one byte.
                            glyph.RemoveProcess = PaneManagerContextEditor.SaveLine(2636117);
                        }
                    }

                    // The text is looked up for whichever code won. A null result leaves
                    // DisposeMethod unset, but the record is still added, so every position
                    // visited produces exactly one record.
                    var text = this.encoding.HidePartition(glyph.ToggleDatabase);
                    if (text != null)
                        glyph.DisposeMethod = new string(text);

                    glyphs.Add(glyph);
                }
            }
            else if ((this.encoding is ResourceToken ? PaneManagerContextEditor.SaveLine(2636125) : (this.encoding is RegistryQueue ? 1 : 0)) != 0)
            {
                // The bound is data.Length divided by a SaveLine value, so a trailing group too
                // short to be complete is never read.
                for (int i = PaneManagerContextEditor.SaveLine(2636129); i < data.Length / PaneManagerContextEditor.SaveLine(2636157); i += PaneManagerContextEditor.SaveLine(2636153))
                {
                    var glyph = new ProjectFactory();
                    glyph.RemoveProcess = PaneManagerContextEditor.SaveLine(2636133);
                    // Each code is built from two bytes found at positions scaled from i, the
                    // first one weighted by a SaveLine multiplier.
                    glyph.ToggleDatabase = data[PaneManagerContextEditor.SaveLine(2636137) * i] * PaneManagerContextEditor.SaveLine(2636141) + data[PaneManagerContextEditor.SaveLine(2636145) * i + PaneManagerContextEditor.SaveLine(2636149)];
                    glyph.DisposeMethod = new string(this.encoding.HidePartition(glyph.ToggleDatabase));
                    glyphs.Add(glyph);
                }
            }
            else
            {
                // Fallback for every other encoding type: each byte is its own code, and its text
                // is that byte cast to char, with no lookup.
                for (int i = PaneManagerContextEditor.SaveLine(2636161); i < data.Length; i += PaneManagerContextEditor.SaveLine(2636165))
                {
                    var glyph = new ProjectFactory();
                    glyph.ToggleDatabase = data[i];
                    glyph.DisposeMethod = ((char)data[i]).ToString();
                    glyphs.Add(glyph);
                }
            }
            // The list is never null; when no loop iteration runs, the caller gets an empty list.
            return glyphs;
        }

        /// <summary>
        /// Uses the same dispatch as SaveLine but concatenates the texts into one string. Changing
        /// how codes are split in one method without the other would make the records and the
        /// string disagree.
        /// </summary>
        internal string RebuildAddin(byte[] data)
        {
            var result = new StringBuilder();
            if (this.encoding is ReferenceService)
            {
                for (int i = PaneManagerContextEditor.SaveLine(2636177); i < data.Length; i += PaneManagerContextEditor.SaveLine(2636181))
                    result.Append(this.encoding.HidePartition(data[i]));
            }
            else if (this.encoding is DialogService)
            {
                var dialogEncoding = this.encoding as DialogService;
                // DialogService turns the whole array into text by itself through SelectMenuItem.
                result.Append(dialogEncoding.SelectMenuItem(data));
            }
            else
            {
                // Declared outside the loops, so in the variable-width path it carries over
                // between positions. A byte that is neither a one-byte nor a wide code is looked
                // up again under the previous code, or under this starting value.
                var code = PaneManagerContextEditor.SaveLine(2636185);
                if (this.encoding is SymbolResolver)
                {
                    var resolver = this.encoding as SymbolResolver;
                    for (int i = PaneManagerContextEditor.SaveLine(2636189); i < data.Length; i += PaneManagerContextEditor.SaveLine(2636209))
                    {
                        if (resolver.OrderComponent(data[i]))
                        {
                            code = data[i];
                        }

                        // As in SaveLine, only a byte that has a successor can begin a wide code.
                        if (i + PaneManagerContextEditor.SaveLine(2636193) < data.Length)
                        {
                            var wideCode = data[i] * PaneManagerContextEditor.SaveLine(2636197) + data[i + PaneManagerContextEditor.SaveLine(2636201)];
                            if (resolver.ExitToolbar(wideCode))
                            {
                                // The second byte of a wide code is skipped here so it is not
                                // decoded again on the next iteration.
                                i += PaneManagerContextEditor.SaveLine(2636205);
                                code = wideCode;
                            }
                        }

                        // A null text appends nothing, so unmapped codes simply vanish from the
                        // result.
                        var text = this.encoding.HidePartition(code);
                        if (text != null)
                            result.Append(text);
                    }
                }
                else if ((this.encoding is ResourceToken ? PaneManagerContextEditor.SaveLine(2636213) : (this.encoding is RegistryQueue ? 1 : 0)) != 0)
                {
                    // Same fixed-width grouping as SaveLine; an incomplete trailing group is
                    // dropped.
                    for (int i = PaneManagerContextEditor.SaveLine(2636217); i < data.Length / PaneManagerContextEditor.SaveLine(2636241); i += PaneManagerContextEditor.SaveLine(2636237))
                    {
                        code = data[PaneManagerContextEditor.SaveLine(2636221) * i] * PaneManagerContextEditor.SaveLine(2636225) + data[PaneManagerContextEditor.SaveLine(2636229) * i + PaneManagerContextEditor.SaveLine(2636233)];
                        result.Append(this.encoding.HidePartition(code));
                    }
                }
                else
                {
                    // Other encodings: each byte is appended as its raw char value.
                    for (int i = PaneManagerContextEditor.SaveLine(2636245); i < data.Length; i += PaneManagerContextEditor.SaveLine(2636249))
                        result.Append((char)data[i]);
                }
            }
            return result.ToString();
        }

        /// <summary>
        /// Resolves the encoding in stages, with each later stage allowed to override the earlier
        /// ones: base or differences, then known encodings by name, then the unicode-map wrap, then
        /// a fixed choice driven by the descendant's system info. It returns the field's final
        /// value.
        /// </summary>
        private ServerContext CreateEncoding(AddinHelper fontDictionary, VectorSettings knownEncodings)
        {
            // Clearing the field first means the non-null check further down reflects only what
            // this call has chosen.
            this.encoding = null;
            // isStandard later decides, together with the unicode map, whether the encoding gets
            // wrapped in a SymbolResolver.
            var isStandard = PaneManagerContextEditor.SaveLine(2636253) != 0;
            var encodingName = "";
            // The entry under SelectionLoader.windowID may be a nested dictionary (base name plus
            // differences) or a name. When the entry is missing, the default base from
            // SelectionLoader.parentTimer is used.
            if (fontDictionary[SelectionLoader.windowID] != null)
            {
                var encodingDictionary = fontDictionary[SelectionLoader.windowID] as AddinHelper;
                // In the dictionary form, encodingName stays empty, so the known-encodings search
                // is skipped and the comparison in the last stage sees an empty name.
                if (encodingDictionary != null)
                    ApplyDifferences(encodingDictionary);
                else
                {
                    // Anything that is not a DriveLoader falls back to the default name from
                    // SelectionLoader.parentTimer.
                    var name = fontDictionary[SelectionLoader.windowID] as DriveLoader;
                    if (name == null)
                        name = SelectionLoader.parentTimer;

                    encodingName = name.AddMethod;

                    // isStandard starts out true only when the name equals the default name. Even
                    // then, a descriptor that carries a font file can clear it.
                    isStandard = encodingName == SelectionLoader.parentTimer.AddMethod;
                    if (isStandard)
                    {
                        var descriptor = fontDictionary[SelectionLoader.log] as AddinHelper;
                        if (descriptor != null)
                        {
                            var firstFile = descriptor[SelectionLoader.wrapperPosition] as WindowType;
                            var secondFile = descriptor[SelectionLoader.parentFilter] as WindowType;
                            var thirdFile = descriptor[SelectionLoader.currentSession] as WindowType;
                            // The first non-null of the three file entries, in this order, counts
                            // as the font file; any one of them is enough to clear isStandard.
                            var fontFile = firstFile != null ? firstFile : (secondFile != null ? secondFile : thirdFile);
                            isStandard = (fontFile == null);
                        }
                    }

                    SelectBaseEncoding(name, PaneManagerContextEditor.SaveLine(2636257) != 0);

                    // When a base encoding was already chosen, this branch is taken only if
                    // SaveLine returns nonzero; otherwise it requires knownEncodings to be
                    // present.
                    if ((this.encoding != null ? PaneManagerContextEditor.SaveLine(2636261) : (knownEncodings != null ? 1 : 0)) != 0)
                    {
                        for (int i = PaneManagerContextEditor.SaveLine(2636265); i < knownEncodings.Count; i += PaneManagerContextEditor.SaveLine(2636269))
                        {
                            // The first entry whose SelectProcess equals the name replaces the
                            // base encoding; later matches are ignored.
                            if (encodingName == knownEncodings[i].SelectProcess)
                            {
                                this.encoding = knownEncodings[i];
                                break;
                            }
                        }
                    }
                }
            }
            else
                SelectBaseEncoding(SelectionLoader.parentTimer, PaneManagerContextEditor.SaveLine(2636273) != 0);

            // An optional stream that drives ReadUnicodeMap.
            var unicodeMap = fontDictionary[SelectionLoader.queryMap] as WindowType;

            // When isStandard is false, the wrap happens only if a map stream exists; when it is
            // true, a SaveLine value decides.
            if ((isStandard ? PaneManagerContextEditor.SaveLine(2636277) : (unicodeMap != null ? 1 : 0)) != 0)
            {
                // The wrap must come before ReadUnicodeMap, because the block readers cast the
                // field to SymbolResolver. The current encoding is passed in with as, so a base of
                // another type reaches the constructor as null.
                this.encoding = new SymbolResolver(this.encoding as ReferenceService);
                ReadUnicodeMap(unicodeMap);
            }

            // The final stage is entered when the name differs from one fixed name (subject to a
            // SaveLine value), or when the name equals it and no unicode map was found.
            if ((encodingName != IconConverterContextEditor.NavigateXmlFile(31612) ? PaneManagerContextEditor.SaveLine(2636281) : (unicodeMap == null ? 1 : 0)) != 0)
            {
                var descendants = fontDictionary[SelectionLoader.previousOptions] as SolutionList;
                if (descendants != null)
                {
                    // Only the local parameter is rebound to the first descendant dictionary; the
                    // caller's dictionary is untouched.
                    fontDictionary = descendants[PaneManagerContextEditor.SaveLine(2636285)] as AddinHelper;
                    if (fontDictionary != null)
                    {
                        var systemInfo = fontDictionary[SelectionLoader.versionToken] as AddinHelper;
                        if (systemInfo != null)
                        {
                            var registry = systemInfo.CleanPackage(SelectionLoader.variableDisposed, "");
                            var ordering = systemInfo.CleanPackage(SelectionLoader.uriAvailable, "");
                            // Two system-info strings joined by a fixed separator form one key.
                            // Only an exact match with one of two fixed keys replaces the encoding
                            // with a shared static instance, and this discards everything chosen
                            // above.
                            var collection = registry + IconConverterContextEditor.NavigateXmlFile(41087) + ordering;
                            if (collection == IconConverterContextEditor.NavigateXmlFile(45860))
                                this.encoding = AddinTable.AddAssembly;
                            else if (collection == IconConverterContextEditor.NavigateXmlFile(45879))
                                this.encoding = SymbolEventArgs.AddAssembly;
                        }
                    }
                }
            }

            return this.encoding;
        }

        /// <summary>
        /// Maps an encoding name onto a base ServerContext. createNew picks a fresh instance over
        /// the shared AddAssembly instance, but only in the branches that test it; the
        /// RegistryQueue and ViewList branches ignore the flag.
        /// </summary>
        private void SelectBaseEncoding(DriveLoader name, bool createNew)
        {
            var encodingName = name.AddMethod;
            if (encodingName == IconConverterContextEditor.NavigateXmlFile(41090) ||
                encodingName == IconConverterContextEditor.NavigateXmlFile(651673) ||
                encodingName == IconConverterContextEditor.NavigateXmlFile(32636))
            {
                // ApplyDifferences calls ProcessMenu on whatever ends up here, so this flag
                // decides whether those calls reach a private object or a shared static one.
                this.encoding = createNew ? (ServerContext)new DatabaseSettings() : TreeNodeQueue.AddAssembly;
            }
            else if (encodingName == IconConverterContextEditor.NavigateXmlFile(506651))
            {
                this.encoding = createNew ? (ServerContext)new ProjectContext() : ProjectContext.AddAssembly;
            }
            else if (encodingName == IconConverterContextEditor.NavigateXmlFile(41125))
            {
                this.encoding = createNew ? (ServerContext)new NetworkManager() : NetworkManager.AddAssembly;
            }
            else if (encodingName == IconConverterContextEditor.NavigateXmlFile(45797) ||
                encodingName == IconConverterContextEditor.NavigateXmlFile(91971) ||
                encodingName == IconConverterContextEditor.NavigateXmlFile(647482) ||
                encodingName == IconConverterContextEditor.NavigateXmlFile(91942) ||
                encodingName == IconConverterContextEditor.NavigateXmlFile(647424) ||
                encodingName == IconConverterContextEditor.NavigateXmlFile(91855) ||
                encodingName == IconConverterContextEditor.NavigateXmlFile(647639) ||
                encodingName == IconConverterContextEditor.NavigateXmlFile(91884) ||
                encodingName == IconConverterContextEditor.NavigateXmlFile(91915) ||
                encodingName == IconConverterContextEditor.NavigateXmlFile(647745) ||
                encodingName == IconConverterContextEditor.NavigateXmlFile(31612))
            {
                // This group of names gets one shared RegistryQueue instance, which sends SaveLine
                // and RebuildAddin down the fixed-width path.
                this.encoding = RegistryQueue.CopyMethod;
            }
            else if (encodingName == IconConverterContextEditor.NavigateXmlFile(647455) ||
                encodingName == IconConverterContextEditor.NavigateXmlFile(651718) ||
                encodingName == IconConverterContextEditor.NavigateXmlFile(651747) ||
                encodingName == IconConverterContextEditor.NavigateXmlFile(651776) ||
                encodingName == IconConverterContextEditor.NavigateXmlFile(647610) ||
                encodingName == IconConverterContextEditor.NavigateXmlFile(651807) ||
                encodingName == IconConverterContextEditor.NavigateXmlFile(651842) ||
                encodingName == IconConverterContextEditor.NavigateXmlFile(651873) ||
                encodingName == IconConverterContextEditor.NavigateXmlFile(651900) ||
                encodingName == IconConverterContextEditor.NavigateXmlFile(45755))
            {
                // A second group of names gets the other shared RegistryQueue instance, which uses
                // the same fixed-width path.
                this.encoding = RegistryQueue.DisposeGroup;
            }
            else if (encodingName == IconConverterContextEditor.NavigateXmlFile(647347) ||
                encodingName == IconConverterContextEditor.NavigateXmlFile(647372))
            {
                // Always a fresh ViewList, whatever createNew says.
                this.encoding = new ViewList();
            }
            else
            {
                // Unrecognised names fall back to the same choice as the first group, so the field
                // is always assigned on every path through this method.
                this.encoding = createNew ? (ServerContext)new DatabaseSettings() : TreeNodeQueue.AddAssembly;
            }
        }

        /// <summary>
        /// Sets up the base encoding named in the nested dictionary, then walks its differences
        /// list. A Component entry resets the running code, and each name entry is assigned to the
        /// running code, which then advances by a fixed step.
        /// </summary>
        private void ApplyDifferences(AddinHelper encodingDictionary)
        {
            // A missing or non-name base entry falls back to the default name from
            // SelectionLoader.parentTimer.
            var baseName = encodingDictionary[SelectionLoader.queryToken] as DriveLoader;
            if (baseName == null)
                baseName = SelectionLoader.parentTimer;

            SelectBaseEncoding(baseName, PaneManagerContextEditor.SaveLine(2636445) != 0);

            var differences = encodingDictionary[SelectionLoader.childCategory] as SolutionList;
            if (differences != null)
            {
                var code = PaneManagerContextEditor.SaveLine(2636449);
                // The loop runs up to the list's OpenQueue count, with the start and step taken
                // from SaveLine.
                for (var i = PaneManagerContextEditor.SaveLine(2636453); i < differences.OpenQueue; i += PaneManagerContextEditor.SaveLine(2636529))
                {
                    var glyphName = differences[i] as DriveLoader;
                    if (glyphName != null)
                    {
                        // A fixed number of leading characters is cut from every name before it is
                        // looked up.
                        var name = glyphName.AddMethod.Substring(PaneManagerContextEditor.SaveLine(2636457));
                        // Names that end with a fixed suffix have that suffix removed, so the
                        // suffixed form maps like the bare one.
                        if (name.EndsWith(IconConverterContextEditor.NavigateXmlFile(651929)))
                        {
                            name = name.Remove(name.Length - PaneManagerContextEditor.SaveLine(2636461));
                        }
                        char character;
                        // The known-name table is tried first; a prefixed numeric name is parsed
                        // only when the table has no entry.
                        if (BitmapStack.CharactersByName.TryGetValue(name, out character))
                        {
                            this.encoding.ProcessMenu(code, character.ToString());
                        }
                        else if (name.StartsWith(IconConverterContextEditor.NavigateXmlFile(554091)))
                        {
                            // After one prefix is cut, only a name of exactly one fixed length is
                            // parsed. Parse failures leave the code unmapped without error.
                            name = name.Substring(PaneManagerContextEditor.SaveLine(2636465));
                            if (name.Length == PaneManagerContextEditor.SaveLine(2636469))
                            {
                                int value;
                                // The number style comes from SaveLine, and the invariant culture
                                // keeps parsing independent of the machine's locale.
                                if (int.TryParse(name, (NumberStyles)PaneManagerContextEditor.SaveLine(2636477), CultureInfo.InvariantCulture, out value))
                                    this.encoding.ProcessMenu(code, ((char)value).ToString());
                            }
                        }
                        else if (name.StartsWith(IconConverterContextEditor.NavigateXmlFile(35308)))
                        {
                            // The other prefix allows any length above a minimum. Its value then
                            // goes through range checks that pick a single-char conversion or
                            // ConvertFromUtf32.
                            name = name.Substring(PaneManagerContextEditor.SaveLine(2636481));
                            if (name.Length > PaneManagerContextEditor.SaveLine(2636485))
                            {
                                int value;
                                if (int.TryParse(name, (NumberStyles)PaneManagerContextEditor.SaveLine(2636493), CultureInfo.InvariantCulture, out value))
                                {
                                    if ((value > PaneManagerContextEditor.SaveLine(2636497) ? 1 : 0) == PaneManagerContextEditor.SaveLine(2636501))
                                    {
                                        // In the lower branch, only values outside the middle band
                                        // bounded by these two SaveLine limits are mapped, as one
                                        // char each.
                                        if ((value < PaneManagerContextEditor.SaveLine(2636505) ? PaneManagerContextEditor.SaveLine(2636513) : (value > PaneManagerContextEditor.SaveLine(2636509) ? 1 : 0)) != 0)
                                            this.encoding.ProcessMenu(code, ((char)value).ToString());
                                    }
                                    else if ((value > PaneManagerContextEditor.SaveLine(2636517) ? 1 : 0) == PaneManagerContextEditor.SaveLine(2636521))
                                    {
                                        // Above the threshold the value goes through
                                        // char.ConvertFromUtf32, which can produce a two-char
                                        // string.
                                        this.encoding.ProcessMenu(code, char.ConvertFromUtf32(value));
                                    }
                                }
                            }
                        }
                        // The running code advances for every name entry, recognised or not, so an
                        // unknown name still takes up its code position.
                        code += PaneManagerContextEditor.SaveLine(2636525);
                    }
                    else
                    {
                        // Entries that are neither names nor Component are skipped, and they leave
                        // the running code unchanged.
                        var startCode = differences[i] as Component;
                        if (startCode != null)
                            code = (int)startCode.AddMethod;
                    }
                }
            }
        }

        /// <summary>
        /// Tokenizes the map stream and collects block entries in line. Three flags record which
        /// kind of block is open, and pairCount counts the hex tokens gathered for the current
        /// entry. A complete entry is passed to the matching block reader, and then line and
        /// pairCount are cleared.
        /// </summary>
        private void ReadUnicodeMap(WindowType mapStream)
        {
            // buffer holds one token, line holds the entry being built, and length is the next
            // free position in line.
            var buffer = new byte[PaneManagerContextEditor.SaveLine(2636533)];
            var line = new byte[PaneManagerContextEditor.SaveLine(2636537)];
            var length = PaneManagerContextEditor.SaveLine(2636541);

            var hexDigits = new byte[PaneManagerContextEditor.SaveLine(2636545)];
            // hexDigits is filled from a fixed table. Bytes are written back into line as pairs of
            // these digits so the block readers can parse text.
            PaneManagerContextEditor.ToggleDatabase(hexDigits, 2636549);

            var inRangeBlock = PaneManagerContextEditor.SaveLine(2636583) != 0;
            var inOffsetRangeBlock = PaneManagerContextEditor.SaveLine(2636620) != 0;
            var inCharBlock = PaneManagerContextEditor.SaveLine(2636656) != 0;

            var content = mapStream.SaveMenu as DirectoryContext;
            var running = PaneManagerContextEditor.SaveLine(2636674) != 0;
            var count = PaneManagerContextEditor.SaveLine(2636678);
            int pairCount = PaneManagerContextEditor.SaveLine(2636682);
            var reader = new ToolbarDesigner(content);
            // Keeps reading while running still has the value given by SaveLine. Stop tokens, an
            // unexpected end inside an array, or a short read end the loop.
            while ((running ? 1 : 0) == PaneManagerContextEditor.SaveLine(2636954))
            {
                ConfigInvoker tokenType;
                // ExitAssistant writes the next token into buffer, returns its byte count and
                // reports its kind through tokenType.
                count = reader.ReplaceComponent.ExitAssistant(buffer, out tokenType);
                // A count below the threshold ends parsing at once; whatever has been collected in
                // line but not yet handed on is dropped.
                if (count < PaneManagerContextEditor.SaveLine(2636686))
                {
                    return;
                }

                var kind = (int)tokenType;
                if (kind <= PaneManagerContextEditor.SaveLine(2636694))
                {
                    if (kind == 0)
                    {
                        // Inside an offset-range block, a kind-0 token is copied raw onto line and
                        // completes the entry, so ReadOffsetRangeBlock gets the hex codes and this
                        // trailing value together.
                        if (inOffsetRangeBlock)
                        {
                            for (var i = PaneManagerContextEditor.SaveLine(2636806); i < count; i += PaneManagerContextEditor.SaveLine(2636814))
                            {
                                line[length] = buffer[i];
                                length += PaneManagerContextEditor.SaveLine(2636810);
                            }

                            ReadOffsetRangeBlock(line, length);
                            pairCount = PaneManagerContextEditor.SaveLine(2636818);
                            length = PaneManagerContextEditor.SaveLine(2636822);
                        }
                    }
                    else
                    {
                        // Kinds above 0 are shifted by a SaveLine offset. Two of the resulting
                        // cases stop the loop, and one is a keyword that opens or closes a block.
                        switch (kind - PaneManagerContextEditor.SaveLine(2636698))
                        {
                            case 0:
                            case 4:
                                running = PaneManagerContextEditor.SaveLine(2636710) != 0;
                                break;
                            case 3:
                                {
                                    // The keyword bytes are turned into a string by the shared
                                    // TreeNodeQueue instance so they can be compared with fixed
                                    // keywords.
                                    var keyword = TreeNodeQueue.AddAssembly.PublishReference(buffer, PaneManagerContextEditor.SaveLine(2636902), count);
                                    if (keyword == IconConverterContextEditor.NavigateXmlFile(651936))
                                    {
                                        // Each of the first three keywords sets its block flag and
                                        // clears pairCount and length, so the new block starts
                                        // with an empty line.
                                        inCharBlock = PaneManagerContextEditor.SaveLine(2636906) != 0;
                                        pairCount = PaneManagerContextEditor.SaveLine(2636910);
                                        length = PaneManagerContextEditor.SaveLine(2636914);
                                    }
                                    if (keyword == IconConverterContextEditor.NavigateXmlFile(651959))
                                    {
                                        inRangeBlock = PaneManagerContextEditor.SaveLine(2636918) != 0;
                                        pairCount = PaneManagerContextEditor.SaveLine(2636922);
                                        length = PaneManagerContextEditor.SaveLine(2636926);
                                    }
                                    if (keyword == IconConverterContextEditor.NavigateXmlFile(647251))
                                    {
                                        inOffsetRangeBlock = PaneManagerContextEditor.SaveLine(2636930) != 0;
                                        pairCount = PaneManagerContextEditor.SaveLine(2636934);
                                        length = PaneManagerContextEditor.SaveLine(2636938);
                                    }

                                    // The last three keywords only change a flag. Any partly
                                    // collected line stays in place until another keyword or a
                                    // completed entry clears it.
                                    if (keyword == IconConverterContextEditor.NavigateXmlFile(651984))
                                        inCharBlock = PaneManagerContextEditor.SaveLine(2636942) != 0;

                                    if (keyword == IconConverterContextEditor.NavigateXmlFile(652003))
                                        inRangeBlock = PaneManagerContextEditor.SaveLine(2636946) != 0;

                                    if (keyword == IconConverterContextEditor.NavigateXmlFile(647299))
                                        inOffsetRangeBlock = PaneManagerContextEditor.SaveLine(2636950) != 0;

                                    break;
                                }
                        }
                    }
                }
                else if (kind == PaneManagerContextEditor.SaveLine(2636702))
                {
                    // Array form: tokens are read and appended until a closing or terminating kind
                    // arrives, so a target list spread over many tokens becomes one line.
                    while (((int)tokenType != PaneManagerContextEditor.SaveLine(2636766) && (int)tokenType != PaneManagerContextEditor.SaveLine(2636770)
                        ? ((((int)tokenType == PaneManagerContextEditor.SaveLine(2636774) ? 1 : 0) == PaneManagerContextEditor.SaveLine(2636778)) ? 1 : 0)
                        : PaneManagerContextEditor.SaveLine(2636782)) != 0)
                    {
                        if ((int)tokenType == PaneManagerContextEditor.SaveLine(2636714))
                        {
                            // Raw tokens are copied as they are.
                            Array.Copy(buffer, PaneManagerContextEditor.SaveLine(2636718), line, length, count);
                            length += count;
                        }
                        else if ((int)tokenType == PaneManagerContextEditor.SaveLine(2636722))
                        {
                            // Binary tokens are written between delimiter bytes as two hex
                            // characters per byte, in the same form as the hex branch below.
                            line[length] = (byte)PaneManagerContextEditor.SaveLine(2636730);
                            length += PaneManagerContextEditor.SaveLine(2636726);

                            for (var i = PaneManagerContextEditor.SaveLine(2636734); i < count; i += PaneManagerContextEditor.SaveLine(2636754))
                            {
                                // The first character comes from the byte divided by the divisor
                                // and the second from the remainder, so the high part is written
                                // before the low part.
                                line[length] = hexDigits[buffer[i] / PaneManagerContextEditor.SaveLine(2636742)];
                                length += PaneManagerContextEditor.SaveLine(2636738);
                                line[length] = hexDigits[buffer[i] % PaneManagerContextEditor.SaveLine(2636750)];
                                length += PaneManagerContextEditor.SaveLine(2636746);
                            }
                            line[length] = (byte)PaneManagerContextEditor.SaveLine(2636762);
                            length += PaneManagerContextEditor.SaveLine(2636758);
                        }
                        count = reader.ReplaceComponent.ExitAssistant(buffer, out tokenType);
                    }
                    // Only an array that ends on the expected kind is completed and passed to
                    // ReadRangeBlock, and only inside a range block. Any other ending stops the
                    // whole parse.
                    if ((int)tokenType == PaneManagerContextEditor.SaveLine(2636786))
                    {
                        Array.Copy(buffer, PaneManagerContextEditor.SaveLine(2636790), line, length, count);
                        length += count;
                        if (inRangeBlock)
                            ReadRangeBlock(line, length);
                        pairCount = PaneManagerContextEditor.SaveLine(2636794);
                        length = PaneManagerContextEditor.SaveLine(2636798);
                    }
                    else
                        running = PaneManagerContextEditor.SaveLine(2636802) != 0;
                }
                else if (kind == PaneManagerContextEditor.SaveLine(2636706))
                {
                    // A standalone hex token is wrapped in delimiters and appended as hex text,
                    // and pairCount records one more token for the current entry.
                    line[length] = (byte)PaneManagerContextEditor.SaveLine(2636830);
                    length += PaneManagerContextEditor.SaveLine(2636826);
                    for (var i = PaneManagerContextEditor.SaveLine(2636834); i < count; i += PaneManagerContextEditor.SaveLine(2636854))
                    {
                        line[length] = hexDigits[buffer[i] / PaneManagerContextEditor.SaveLine(2636842)];
                        length += PaneManagerContextEditor.SaveLine(2636838);
                        line[length] = hexDigits[buffer[i] % PaneManagerContextEditor.SaveLine(2636850)];
                        length += PaneManagerContextEditor.SaveLine(2636846);
                    }
                    line[length] = (byte)PaneManagerContextEditor.SaveLine(2636862);
                    length += PaneManagerContextEditor.SaveLine(2636858);
                    pairCount += PaneManagerContextEditor.SaveLine(2636866);
                    // At the first count, a char block has a complete entry, so it is parsed.
                    // Outside every block, the collected text is thrown away so it cannot leak
                    // into a later entry.
                    if (pairCount == PaneManagerContextEditor.SaveLine(2636870))
                    {
                        if (inCharBlock)
                        {
                            ReadCharBlock(line, length);
                            pairCount = PaneManagerContextEditor.SaveLine(2636874);
                            length = PaneManagerContextEditor.SaveLine(2636878);
                        }
                        else if (!(inRangeBlock || inOffsetRangeBlock))
                        {
                            pairCount = PaneManagerContextEditor.SaveLine(2636882);
                            length = PaneManagerContextEditor.SaveLine(2636886);
                        }
                    }
                    // Range and offset-range entries need more tokens; at this second count they
                    // are passed to their readers and the line is cleared.
                    if (pairCount == PaneManagerContextEditor.SaveLine(2636890))
                    {
                        if (inRangeBlock)
                            ReadRangeBlock(line, length);
                        else if (inOffsetRangeBlock)
                            ReadOffsetRangeBlock(line, length);
                        pairCount = PaneManagerContextEditor.SaveLine(2636894);
                        length = PaneManagerContextEditor.SaveLine(2636898);
                    }
                }
            }
        }

        /// <summary>
        /// Parses one range entry held as hex text. Source codes are stored first, then the targets
        /// are collected. Each code in the range is mapped through ProcessMenu, and its width is
        /// recorded through EditBuilder on the SymbolResolver the field must hold.
        /// </summary>
        private void ReadRangeBlock(byte[] line, int length)
        {
            var codes = new int[PaneManagerContextEditor.SaveLine(2636958)];
            var codeLengths = new int[PaneManagerContextEditor.SaveLine(2636962)];
            var codeCount = PaneManagerContextEditor.SaveLine(2636966);
            var targets = new List<List<char>>();
            var target = new List<char>();
            var value = PaneManagerContextEditor.SaveLine(2636970);
            var digits = PaneManagerContextEditor.SaveLine(2636974);
            var inHex = PaneManagerContextEditor.SaveLine(2636978) != 0;
            var readingTarget = PaneManagerContextEditor.SaveLine(2636982) != 0;
            for (int i = PaneManagerContextEditor.SaveLine(2636986); i < length; i += PaneManagerContextEditor.SaveLine(2637082))
            {
                // One delimiter byte opens hex mode and the other closes it. The closing delimiter
                // ends either a source code or a target string, depending on readingTarget.
                if (line[i] == PaneManagerContextEditor.SaveLine(2636990))
                    inHex = PaneManagerContextEditor.SaveLine(2636994) != 0;
                else if (line[i] == PaneManagerContextEditor.SaveLine(2636998))
                {
                    inHex = PaneManagerContextEditor.SaveLine(2637002) != 0;
                    if (readingTarget)
                    {
                        // On closing, any digits that never reached a full unit are added as a
                        // final char, so a short target is not lost.
                        if (digits > PaneManagerContextEditor.SaveLine(2637006))
                        {
                            target.Add((char)value);
                            value = PaneManagerContextEditor.SaveLine(2637010);
                            digits = PaneManagerContextEditor.SaveLine(2637014);
                        }
                        targets.Add(target);
                        target = new List<char>();
                    }
                    else
                    {
                        // The code's byte width is its digit count divided by a fixed divisor;
                        // EditBuilder later records it for each mapped code.
                        codeLengths[codeCount] = digits / PaneManagerContextEditor.SaveLine(2637018);
                        codes[codeCount] = value;
                        codeCount += PaneManagerContextEditor.SaveLine(2637022);
                        // Once enough source codes have been read, every further hex string counts
                        // as a target.
                        if ((codeCount < PaneManagerContextEditor.SaveLine(2637026) ? 1 : 0) == PaneManagerContextEditor.SaveLine(2637030))
                            readingTarget = PaneManagerContextEditor.SaveLine(2637034) != 0;
                    }
                    value = PaneManagerContextEditor.SaveLine(2637038);
                    digits = PaneManagerContextEditor.SaveLine(2637042);
                }
                else if (line[i] == PaneManagerContextEditor.SaveLine(2637046))
                    readingTarget = PaneManagerContextEditor.SaveLine(2637050) != 0;
                else if (line[i] == PaneManagerContextEditor.SaveLine(2637054))
                    readingTarget = PaneManagerContextEditor.SaveLine(2637058) != 0;
                else if (inHex)
                {
                    // Accumulates digits: the value is shifted left by a fixed amount and the
                    // digit value that ConfigToken.SaveLine returns for the byte is added. At the
                    // unit size, a target char is emitted and the counters are cleared.
                    value = (value << PaneManagerContextEditor.SaveLine(2637062)) + ConfigToken.SaveLine(line[i]);
                    digits += PaneManagerContextEditor.SaveLine(2637066);
                    if (digits == PaneManagerContextEditor.SaveLine(2637070) && readingTarget)
                    {
                        target.Add((char)value);
                        value = PaneManagerContextEditor.SaveLine(2637074);
                        digits = PaneManagerContextEditor.SaveLine(2637078);
                    }
                }
            }
            // With a single target, every code in the range gets that string, and its last char
            // advances by a fixed step for each later code.
            if (targets.Count == PaneManagerContextEditor.SaveLine(2637086))
            {
                var first = targets[PaneManagerContextEditor.SaveLine(2637090)];
                if (first.Count > PaneManagerContextEditor.SaveLine(2637094))
                {
                    int lastChar = first[first.Count - PaneManagerContextEditor.SaveLine(2637098)];
                    for (var code = codes[PaneManagerContextEditor.SaveLine(2637102)]; (code > codes[PaneManagerContextEditor.SaveLine(2637122)] ? 1 : 0) == PaneManagerContextEditor.SaveLine(2637126); code += PaneManagerContextEditor.SaveLine(2637118))
                    {
                        // The text is built before the last char is advanced, so the start code
                        // gets the target exactly as written.
                        var text = new string(first.ToArray());
                        this.encoding.ProcessMenu(code, text);
                        (this.encoding as SymbolResolver).EditBuilder(code, codeLengths[PaneManagerContextEditor.SaveLine(2637106)]);
                        lastChar += PaneManagerContextEditor.SaveLine(2637110);

                        first[first.Count - PaneManagerContextEditor.SaveLine(2637114)] = (char)lastChar;
                    }
                }
            }
            else
            {
                List<char> mapped = null;
                for (var code = codes[PaneManagerContextEditor.SaveLine(2637130)]; (code > codes[PaneManagerContextEditor.SaveLine(2637146)] ? 1 : 0) == PaneManagerContextEditor.SaveLine(2637150); code += PaneManagerContextEditor.SaveLine(2637142))
                {
                    // With a target list, the code's offset from the start code picks its target,
                    // and codes past the end of the list stay unmapped.
                    var index = code - codes[PaneManagerContextEditor.SaveLine(2637134)];
                    if (index < targets.Count)
                    {
                        mapped = targets[index];
                        var text = new string(mapped.ToArray());
                        this.encoding.ProcessMenu(code, text);
                        (this.encoding as SymbolResolver).EditBuilder(code, codeLengths[PaneManagerContextEditor.SaveLine(2637138)]);
                    }
                }
            }
        }

        /// <summary>
        /// Parses an offset-range entry. Hex strings give the start and end codes. Non-hex bytes
        /// after them build a base value, and each code in the range is mapped to a single char
        /// equal to the base plus its distance from the start code.
        /// </summary>
        private void ReadOffsetRangeBlock(byte[] line, int length)
        {
            var codes = new int[PaneManagerContextEditor.SaveLine(2637154)];
            var codeLengths = new int[PaneManagerContextEditor.SaveLine(2637158)];
            var codeCount = PaneManagerContextEditor.SaveLine(2637162);
            var targets = new List<List<char>>();
            var target = new List<char>();
            var value = PaneManagerContextEditor.SaveLine(2637166);
            var digits = PaneManagerContextEditor.SaveLine(2637170);
            var inHex = PaneManagerContextEditor.SaveLine(2637174) != 0;
            var readingTarget = PaneManagerContextEditor.SaveLine(2637178) != 0;
            for (int i = PaneManagerContextEditor.SaveLine(2637182); i < length; i += PaneManagerContextEditor.SaveLine(2637270))
            {
                if (line[i] == PaneManagerContextEditor.SaveLine(2637186))
                    inHex = PaneManagerContextEditor.SaveLine(2637190) != 0;
                else if (line[i] == PaneManagerContextEditor.SaveLine(2637194))
                {
                    inHex = PaneManagerContextEditor.SaveLine(2637198) != 0;
                    if (readingTarget)
                    {
                        if (digits > PaneManagerContextEditor.SaveLine(2637202))
                        {
                            target.Add((char)value);
                            value = PaneManagerContextEditor.SaveLine(2637206);
                            digits = PaneManagerContextEditor.SaveLine(2637210);
                        }
                        targets.Add(target);
                        target = new List<char>();
                    }
                    else
                    {
                        // As in ReadRangeBlock, the code width is the digit count divided by a
                        // fixed divisor.
                        codeLengths[codeCount] = digits / PaneManagerContextEditor.SaveLine(2637214);
                        codes[codeCount] = value;
                        codeCount += PaneManagerContextEditor.SaveLine(2637218);
                        if ((codeCount < PaneManagerContextEditor.SaveLine(2637222) ? 1 : 0) == PaneManagerContextEditor.SaveLine(2637226))
                            readingTarget = PaneManagerContextEditor.SaveLine(2637230) != 0;
                    }
                    value = PaneManagerContextEditor.SaveLine(2637234);
                    digits = PaneManagerContextEditor.SaveLine(2637238);
                }
                else if (inHex)
                {
                    value = (value << PaneManagerContextEditor.SaveLine(2637242)) + ConfigToken.SaveLine(line[i]);
                    digits += PaneManagerContextEditor.SaveLine(2637246);
                    if (digits == PaneManagerContextEditor.SaveLine(2637250) && readingTarget)
                    {
                        target.Add((char)value);
                        value = PaneManagerContextEditor.SaveLine(2637254);
                        digits = PaneManagerContextEditor.SaveLine(2637258);
                    }
                }
                else
                    value = value * PaneManagerContextEditor.SaveLine(2637262) + (line[i] - PaneManagerContextEditor.SaveLine(2637266));
            }
            for (var code = codes[PaneManagerContextEditor.SaveLine(2637274)]; (code > codes[PaneManagerContextEditor.SaveLine(2637290)] ? 1 : 0) == PaneManagerContextEditor.SaveLine(2637294); code += PaneManagerContextEditor.SaveLine(2637286))
            {
                // With start code 10 and base value 65, code 12 maps to char 67, and so on through
                // the range.
                var text = ((char)(value + code - codes[PaneManagerContextEditor.SaveLine(2637278)])).ToString();
                this.encoding.ProcessMenu(code, text);
                (this.encoding as SymbolResolver).EditBuilder(code, codeLengths[PaneManagerContextEditor.SaveLine(2637282)]);
            }
        }

        /// <summary>
        /// Parses a single-code entry: one source code in hex, then one target string, mapped with
        /// ProcessMenu and given a width through EditBuilder.
        /// </summary>
        private void ReadCharBlock(byte[] line, int length)
        {
            var codes = new int[PaneManagerContextEditor.SaveLine(2637298)];
            var codeLengths = new int[PaneManagerContextEditor.SaveLine(2637302)];
            var codeCount = PaneManagerContextEditor.SaveLine(2637306);
            var targets = new List<List<char>>();
            var target = new List<char>();
            var value = PaneManagerContextEditor.SaveLine(2637310);
            var digits = PaneManagerContextEditor.SaveLine(2637314);
            var inHex = PaneManagerContextEditor.SaveLine(2637318) != 0;
            var readingTarget = PaneManagerContextEditor.SaveLine(2637322) != 0;
            for (int i = PaneManagerContextEditor.SaveLine(2637326); i < length; i += PaneManagerContextEditor.SaveLine(2637394))
            {
                if (line[i] == PaneManagerContextEditor.SaveLine(2637330))
                    inHex = PaneManagerContextEditor.SaveLine(2637334) != 0;
                else if (line[i] == PaneManagerContextEditor.SaveLine(2637338))
                {
                    inHex = PaneManagerContextEditor.SaveLine(2637342) != 0;
                    // Unlike the range readers, no partial digits are flushed on closing, so only
                    // complete units end up in the target.
                    if (readingTarget)
                    {
                        targets.Add(target);
                        target = new List<char>();
                    }
                    else
                    {
                        codeLengths[codeCount] = digits / PaneManagerContextEditor.SaveLine(2637346);
                        codes[codeCount] = value;
                        codeCount += PaneManagerContextEditor.SaveLine(2637350);
                        if ((codeCount < PaneManagerContextEditor.SaveLine(2637354) ? 1 : 0) == PaneManagerContextEditor.SaveLine(2637358))
                            readingTarget = PaneManagerContextEditor.SaveLine(2637362) != 0;
                    }
                    value = PaneManagerContextEditor.SaveLine(2637366);
                    digits = PaneManagerContextEditor.SaveLine(2637370);
                }
                else if (inHex)
                {
                    value = (value << PaneManagerContextEditor.SaveLine(2637374)) + ConfigToken.SaveLine(line[i]);
                    digits += PaneManagerContextEditor.SaveLine(2637378);
                    if (digits == PaneManagerContextEditor.SaveLine(2637382) && readingTarget)
                    {
                        target.Add((char)value);
                        value = PaneManagerContextEditor.SaveLine(2637386);
                        digits = PaneManagerContextEditor.SaveLine(2637390);
                    }
                }
            }
            // The mapping is stored only when exactly the expected number of targets was
            // collected; otherwise the entry is ignored.
            if (targets.Count == PaneManagerContextEditor.SaveLine(2637398))
            {
                var text = new string(targets[PaneManagerContextEditor.SaveLine(2637402)].ToArray());
                this.encoding.ProcessMenu(codes[PaneManagerContextEditor.SaveLine(2637406)], text);
                (this.encoding as SymbolResolver).EditBuilder(codes[PaneManagerContextEditor.SaveLine(2637410)], codeLengths[PaneManagerContextEditor.SaveLine(2637414)]);
            }
        }
    }
}
