/*
 * Holds shaping logic built around the feature tags isol, fina, fin2, fin3, medi, med2 and init.
 * FreePlugin declares features on a planner, and GenerateSymbol records each feature's mask in a
 * LineSerializer. DeployDomain first has ResolveJoining write an action index into each glyph's
 * ClearTeltanex through a state table, and then ORs in the mask stored for that index. SelectPane
 * moves listed marks of combining class 220 or 230 to the front of a range. ReplaceBookmark runs
 * ApplyStretch, which acts only when buffer flag 0x1000000 is set and rebuilds the glyph arrays in
 * two passes.
 */
namespace MivaFen.Wpf
{
    using MivaFen.Graphics.Fonts.Otf;

    internal class MenuProvider : ContextInfo
    {
        /// <summary>
        /// The index i used by FreePlugin and GenerateSymbol refers to this order. Those loops read
        /// only the first seven entries, so the trailing zero is never registered.
        /// </summary>
        private static uint[] joiningFeatures = new uint[]{
                TextFileSerializer.ListBitmap((int)'i', (int)'s', (int)'o', (int)'l'),
                TextFileSerializer.ListBitmap((int)'f', (int)'i', (int)'n', (int)'a'),
                TextFileSerializer.ListBitmap((int)'f', (int)'i', (int)'n', (int)'2'),
                TextFileSerializer.ListBitmap((int)'f', (int)'i', (int)'n', (int)'3'),
                TextFileSerializer.ListBitmap((int)'m', (int)'e', (int)'d', (int)'i'),
                TextFileSerializer.ListBitmap((int)'m', (int)'e', (int)'d', (int)'2'),
                TextFileSerializer.ListBitmap((int)'i', (int)'n', (int)'i', (int)'t'),
                (uint)0
            };

        /// <summary>
        /// Codepoints checked by IsModifierCombiningMark against FormatRegistry; only glyphs in
        /// this list can be moved by SelectPane.
        /// </summary>
        private static int[] modifierCombiningMarks = new int[]{
                1620, 1621, 1624, 1756, 1763, 1767, 1768, 2250, 2251, 2253, 2254, 2255, 2259, 2291
            };

        internal MenuProvider() 
        {
            this.activeVersion = true;
            this.keywordsCache = false;
            this.keywordsPosition = true;
            this.currentWrapper = false;
            this.lastId = true;
            this.lastPath = false;
            this.firstData = false;
            this.messageInstance = true;
            this.filterCollection = true;
            this.propStoreAvailable = ContextResolver.activeVersion;
            this.colorHeader = MemoryInvoker.propStoreAvailable;
        }

        /// <summary>
        /// Only the low 8 bits of the tag are passed, with '2' and '3', to
        /// MenuToken.ConnectOptions; the unchecked block lets a large tag cast to int without
        /// throwing.
        /// </summary>
        private bool IsNumberedVariant(uint tag)
        {
            unchecked
            {
                return MenuToken.ConnectOptions((int)tag & 0xff, (int)'2', (int)'3');
            }
        }

        /// <summary>
        /// Returns BitmapResolver's type unless it is 8. For type 8 the general category decides:
        /// the result is 0 unless the category is among MenuToken's bits 12, 11 or 1, and 7
        /// otherwise. ResolveJoining gives a type-7 glyph action 7 and leaves its state untouched.
        /// </summary>
        private static int GetJoiningType(int codepoint, int category)
        {
            int type = BitmapResolver.BatchBuildServer(codepoint);
            if (type != 8)
                return type;

            if ((MenuToken.SortBookmark(category) & (MenuToken.ListBitmap(12) | MenuToken.ListBitmap(11) | MenuToken.ListBitmap(1))) == 0)
                return 0;
            else
                return 7;
        }

        private bool IsModifierCombiningMark(WindowHelper glyph)
        {
            return System.Array.IndexOf<int>(modifierCombiningMarks, glyph.FormatRegistry) >= 0;
        }

        /// <summary>
        /// Adds features to planner.QuoteMethod in a fixed order with NavigateActivity calls in
        /// between. The first of those calls passes a new ResourceInfo, and a SolutionManager is
        /// passed only for script ResourceToken.messageInstance, so reordering these calls changes
        /// what is passed where.
        /// </summary>
        internal override void FreePlugin(FormLoader planner)
        {
            planner.QuoteMethod.EnablePath(TextFileSerializer.ListBitmap((int)'s', (int)'t', (int)'c', (int)'h'), DriveLayout.urlList, (int)1);
            planner.QuoteMethod.NavigateActivity(new ResourceInfo());

            planner.QuoteMethod.EnablePath(TextFileSerializer.ListBitmap((int)'c', (int)'c', (int)'m', (int)'p'), DriveLayout.activeVersion, 1);
            planner.QuoteMethod.EnablePath(TextFileSerializer.ListBitmap((int)'l', (int)'o', (int)'c', (int)'l'), DriveLayout.activeVersion, 1);
            planner.QuoteMethod.NavigateActivity(null);
            // Registers each joining feature with flag 8. Under script messageInstance, 2 is added
            // for each tag that IsNumberedVariant rejects.
            for (int i = 0; i < 7; i++)
            {
                bool fallback = planner.UncheckPlugin.SortBookmark == ResourceToken.messageInstance && !IsNumberedVariant(joiningFeatures[i]);
                planner.QuoteMethod.FormatRegistry(joiningFeatures[i], (DriveLayout)(8 | (fallback ? 2 : 0)), (int)1);
                planner.QuoteMethod.NavigateActivity(null);
            }

            planner.QuoteMethod.NavigateActivity(null);
            planner.QuoteMethod.EnablePath(TextFileSerializer.ListBitmap((int)'r', (int)'l', (int)'i', (int)'g'), DriveLayout.propStoreAvailable | DriveLayout.activeVersion, (int)1);
            if (planner.UncheckPlugin.SortBookmark == ResourceToken.messageInstance)
                planner.QuoteMethod.NavigateActivity(new SolutionManager());

            planner.QuoteMethod.EnablePath(TextFileSerializer.ListBitmap((int)'c', (int)'a', (int)'l', (int)'t'), DriveLayout.activeVersion, (int)1);
            // rclt is added after its own NavigateActivity only when EditRegistry returns false
            // for it, so it is never added twice through this path.
            if (!planner.QuoteMethod.EditRegistry(TextFileSerializer.ListBitmap((int)'r', (int)'c', (int)'l', (int)'t')))
            {
                planner.QuoteMethod.NavigateActivity(null);
                planner.QuoteMethod.EnablePath(TextFileSerializer.ListBitmap((int)'r', (int)'c', (int)'l', (int)'t'), DriveLayout.activeVersion, (int)1);
            }

            planner.QuoteMethod.EnablePath(TextFileSerializer.ListBitmap((int)'l', (int)'i', (int)'g', (int)'a'), DriveLayout.activeVersion, (int)1);

            planner.QuoteMethod.EnablePath(TextFileSerializer.ListBitmap((int)'c', (int)'l', (int)'i', (int)'g'), DriveLayout.activeVersion, (int)1);
            planner.QuoteMethod.EnablePath(TextFileSerializer.ListBitmap((int)'m', (int)'s', (int)'e', (int)'t'), DriveLayout.activeVersion, (int)1);
        }

        /// <summary>
        /// Builds the per-plan data that DeployDomain reads later: whether the script is
        /// messageInstance, whether stch has a nonzero mask, and the mask of each of the seven
        /// joining features, indexed as in joiningFeatures.
        /// </summary>
        internal override object GenerateSymbol(QueueConverter plan)
        {
            LineSerializer data = new LineSerializer();
            data.ListBitmap = plan.ClearTeltanex.SortBookmark == ResourceToken.messageInstance;
            data.SortBookmark = plan.ReplaceDirectory.EditRegistry((ConditionService)(int)(TextFileSerializer.ListBitmap((int)'s', (int)'t', (int)'c', (int)'h'))) != 0;
            for (int i = 0; i < 7; ++i)
            {
                // Slot i receives the mask of tag i, the same index that ResolveJoining later
                // writes into glyphs.
                data.DisconnectPage[i] = plan.ReplaceDirectory.EditRegistry((ConditionService)(int)joiningFeatures[i]);

                LineSerializer target = data;
                bool fallback;
                unchecked
                {
                    if (data.ListBitmap == true)
                    {
                        fallback = IsNumberedVariant(joiningFeatures[i]) || (plan.ReplaceDirectory.ChangeDialog((ConditionService)(int)(joiningFeatures[i])));
                    }
                    else
                    {
                        fallback = false;
                    }
                }
                target.ListBitmap = fallback;
            }

            return data;
        }

        internal override void ReplaceBookmark(QueueConverter plan, ConnectionLayout buffer, OtfFont font)
        {
            ApplyStretch(plan, buffer, font);
        }

        internal override void DeployDomain(QueueConverter plan, ConnectionLayout buffer, OtfFont font)
        {
            // The cast requires plan.ExtractPlugin to hold a LineSerializer, as GenerateSymbol
            // returns; any other type throws InvalidCastException.
            DeployDomain((LineSerializer)plan.ExtractPlugin, buffer, plan.ClearTeltanex.SortBookmark);
        }

        /// <summary>
        /// Runs in a fixed order. Joining actions come first. For script namesCollection, the
        /// glyphs in the checked codepoint set then copy their predecessor's action. Last, every
        /// glyph ORs in the mask stored at its action index.
        /// </summary>
        internal static void DeployDomain(LineSerializer data, ConnectionLayout buffer, ResourceToken script)
        {
            ResolveJoining(buffer);

            if (script == ResourceToken.namesCollection)
                InheritVariationSelectors(buffer);

            int count = buffer.DetachDevice;
            WindowHelper[] info = buffer.ClearTeltanex;
            for (int i = 0; i < count; i++)
                info[i].CloseActivity |= data.DisconnectPage[(int)info[i].ClearTeltanex];
        }

        /// <summary>
        /// Runs a state machine over the buffer. The leading context codepoints in
        /// NavigateDomain[0] set the starting state. For each glyph whose type is not 7,
        /// ConditionEditor.urlList[state][type] supplies three things: a revised action for the
        /// previous joining glyph (ConnectOptions), an action for this glyph (SortBookmark) and the
        /// next state (ListBitmap). The trailing context in NavigateDomain[1] can then revise the
        /// last joining glyph.
        /// </summary>
        private static void ResolveJoining(ConnectionLayout buffer)
        {
            int count = buffer.DetachDevice;
            WindowHelper[] info = buffer.ClearTeltanex;

            // int.MaxValue means that no joining glyph has been seen yet.
            int previous = int.MaxValue;
            int state = 0;
            int i = 0;
            // Only the first context codepoint whose type is not 7 counts, and only the state it
            // leads to is kept, since it has no entry in info to write an action into.
            for (; i < buffer.ToggleCondition[0]; i++)
            {
                int type = GetJoiningType(buffer.NavigateDomain[0][i], ActionManager.UncheckPlugin(buffer.NavigateDomain[0][i]));
                if (type != 7)
                {
                    state = ConditionEditor.urlList[state][type].ListBitmap;
                    break;
                }
            }

            for (int j = 0; j < count; j++)
            {
                int type = GetJoiningType(info[j].FormatRegistry, info[j].IncreasePlugin());
                if (type == 7)
                {
                    info[j].ClearTeltanex = (int)7;
                    continue;
                }

                ConditionEditor.PathFactory entry = ConditionEditor.urlList[state][type];

                // An action other than 7 replaces the previous joining glyph's action, and the
                // range from previous up to j + 1 goes to SaveResource.
                if (entry.ConnectOptions != 7 && previous != int.MaxValue)
                {
                    info[previous].ClearTeltanex = entry.ConnectOptions;
                    buffer.SaveResource(previous, j + 1);
                }
                else if (previous == int.MaxValue)
                {
                    // With no earlier joining glyph, a type of 2 or more sends the range from 0 up
                    // to j + 1 to ClearTemplate.
                    if (type >= 2)
                    { 
                        buffer.ClearTemplate(0, j + 1);
                    }
                }
                else if (type >= 2 || 2 <= state && state <= 5)
                {
                    // Otherwise OrderTextFile covers previous up to j + 1 when the type is 2 or
                    // more or the state is between 2 and 5.
                    buffer.OrderTextFile(previous, j + 1);
                }

                info[j].ClearTeltanex = entry.SortBookmark;
                previous = j;
                state = entry.ListBitmap;
            }

            // Only the first trailing codepoint whose type is not 7 matters, because the loop
            // breaks after handling it; it can only revise the last joining glyph or mark a range,
            // never add an action of its own.
            for (int k = 0; k < buffer.ToggleCondition[1]; k++)
            {
                int type = GetJoiningType(buffer.NavigateDomain[1][k], ActionManager.UncheckPlugin(buffer.NavigateDomain[1][k]));
                if (type != 7)
                {
                    ConditionEditor.PathFactory entry = ConditionEditor.urlList[state][type];

                    if (entry.ConnectOptions != 7 && previous != int.MaxValue)
                    {
                        info[previous].ClearTeltanex = entry.ConnectOptions;
                        buffer.SaveResource(previous, count); 
                        break;
                    }
                    
                    if (2 <= state && state <= 5)
                    {
                        buffer.OrderTextFile(previous, count);
                    }
                    break;
                }

            }
        }

        private static void InheritVariationSelectors(ConnectionLayout buffer)
        {
            int count = buffer.DetachDevice;
            WindowHelper[] info = buffer.ClearTeltanex;
            // Starts at 1 so that every glyph has a predecessor. Because the loop runs forward, a
            // run of matching glyphs all take the action of the glyph just before the run.
            for (int i = 1; i < count; i++)
            {
                if (MenuToken.ConnectOptions(info[i].FormatRegistry, 0x180B, 0x180D, 0x180F, 0x180F))
                    info[i].ClearTeltanex = info[i - 1].ClearTeltanex;
            }
        }

        /// <summary>
        /// Scans start..end (end exclusive) by CloneDisk class for a run of class 220 and then a
        /// run of class 230, each made only of glyphs in modifierCombiningMarks. Each run is
        /// rotated to the front of the range, and the moved glyphs get class 25 or 26 through
        /// RemoveActivity. The scan only skips classes below the target, so it finds a run only
        /// when the classes ascend. Example: classes 220, 230, 230 with both 230 glyphs listed move
        /// those two glyphs to indices 0 and 1.
        /// </summary>
        internal override void SelectPane(QueueConverter plan, ConnectionLayout buffer, int start, int end)
        {
            WindowHelper[] info = buffer.ClearTeltanex;

            int i = start;
            for (int combiningClass = 220; combiningClass <= 230; combiningClass += 10)
            {
                while (i < end && info[i].CloneDisk() < combiningClass)
                    i++;

                if (i == end || info[i].CloneDisk() > combiningClass)
                    continue;

                int j = i;
                while (j < end && info[j].CloneDisk() == combiningClass && IsModifierCombiningMark(info[j]))
                {
                    j++;
                }

                if (i != j)
                {
                    WindowHelper[] temp = new WindowHelper[32];
                    buffer.ResolveDomain(start, j);
                    // The run is copied out, the glyphs from start to i shift right by the run
                    // length, and the run is written back at start, rotating start..j.
                    System.Array.Copy(info, i, temp, 0, j - i);
                    System.Array.Copy(info, start, info, start + j - i, i - start);
                    System.Array.Copy(temp, 0, info, start, j - i);
                    int newStart = start + j - i;
                    int newClass = combiningClass == 220 ? 25 : 26;
                    // start advances to newStart here, so a run of class 230 is placed after the
                    // glyphs already moved for class 220.
                    for (; start < newStart; start++)
                        info[start].RemoveActivity(newClass);

                    i = j;
                }
            }
        }

        /// <summary>
        /// Expands every run of glyphs with action 8 or 9 so that it covers the measured width of
        /// the glyphs just before it. Action-8 glyphs appear once and action-9 glyphs repeat. Step
        /// 0 only counts the glyphs that will be added and grows the arrays; step 1 walks backward
        /// and writes from the new end, so copies never overwrite glyphs not yet read. For
        /// directions other than DirectoryFactory.propStoreAvailable, DetachFile is called both
        /// before and after.
        /// </summary>
        private void ApplyStretch(QueueConverter plan, ConnectionLayout buffer, OtfFont font)
        {
            if ((buffer.outputAvailable & 0x1000000) == 0)
                return;
            bool rightToLeft = buffer.DeployControl.colorHeader == DirectoryFactory.propStoreAvailable;
            if (!rightToLeft)
                buffer.DetachFile();

            // sign follows the sign of the font's FormatStub, and every width comparison below is
            // multiplied by it; FormatStub -1000 gives sign -1.
            int sign = font.FormatStub < 0 ? -1 : +1;
            int extraGlyphs = 0;

            for (int step = 0; step <= 1; step++)
            {
                int count = buffer.DetachDevice;
                WindowHelper[] info = buffer.ClearTeltanex;
                OutlineDictionary[] pos = buffer.FormatStub;

                int newLength = count + extraGlyphs;
                int writeIndex = newLength;

                // In step 1 writeIndex starts at the enlarged length, so glyphs copied from right
                // to left land past every entry still to be read.
                for (int index = count; index > 0; index--)
                {
                    if (!MenuToken.ConnectOptions((int)info[index - 1].ClearTeltanex, 8, 9))
                    {
                        if (step == 1)
                        { // copy it as it is.
                            writeIndex--;
                            info[writeIndex] = info[index - 1];
                            pos[writeIndex] = pos[index - 1];
                        }
                        continue;
                    }

                    int totalWidth = 0;
                    int fixedWidth = 0, repeatingWidth = 0;
                    int fixedCount = 0, repeatingCount = 0;
                    int end = index;
                    // Gathers the whole run backward, summing font advances (SaveLine) separately
                    // for fixed glyphs (8) and repeating glyphs (9).
                    while (index != 0 && MenuToken.ConnectOptions((int)info[index - 1].ClearTeltanex, 8, 9))
                    {
                        index--;
                        int glyphWidth = font.SaveLine(info[index].FormatRegistry);
                        if (info[index].ClearTeltanex == 8)
                        {
                            fixedWidth += glyphWidth;
                            fixedCount++;
                        }
                        else
                        {
                            repeatingWidth += glyphWidth;
                            repeatingCount++;
                        }
                    }

                    int start = index;
                    int context = index;
                    // The target width is the sum of the advances of the glyphs before the run
                    // that are outside any run and for which RegisterOptions is true or
                    // IsWordCategory accepts the category.
                    while (context != 0 && !MenuToken.ConnectOptions((int)info[context - 1].ClearTeltanex, 8, 9) && (info[context - 1].RegisterOptions() || IsWordCategory(info[context - 1].IncreasePlugin())))
                    {
                        context--;
                        totalWidth += pos[context].AllocateStub;
                    }

                    index++;  // back up

                    int copies = 0;
                    // Example with sign 1: totalWidth 1000, fixedWidth 200, repeatingWidth 150 and
                    // one repeating glyph give remaining 800 and copies 800/150-1 = 4. Since
                    // 800-150*5 = 50 is still uncovered, copies becomes 5, excess is 6*150-800 =
                    // 100, overlap is 100/5 = 20 and remaining becomes 0.
                    int remaining = totalWidth - fixedWidth;
                    if (sign * remaining > sign * repeatingWidth && sign * repeatingWidth > 0)
                        copies = sign * remaining / (sign * repeatingWidth) - 1;

                    int overlap = 0;
                    if ((sign * remaining - sign * repeatingWidth * (copies + 1)) > 0 && repeatingCount > 0)
                    {
                        copies++; // round up!
                        int excess = (copies + 1) * sign * repeatingWidth - sign * remaining;
                        if (excess > 0)
                        {
                            overlap = excess / (copies * repeatingCount);
                            remaining = 0;
                        }
                    }

                    // Step 0 stops here after adding the number of glyphs this run will add.
                    if (step == 0)
                    {
                        extraGlyphs += copies * repeatingCount;
                        continue;
                    }

                    buffer.ResolveLine(context, end);

                    // Half of any width still uncovered becomes the first offset, splitting the
                    // leftover around the run; after overlap is applied, remaining is 0.
                    int offset = remaining / 2;
                    for (int k = end; k > start; k--)
                    {
                        int advance = font.SaveLine(info[k - 1].FormatRegistry);
                        int repeat = 1;
                        if (info[k - 1].ClearTeltanex == 9)
                            repeat += copies;

                        // Each output copy gets zero advance and an offset that moves by the
                        // glyph's advance, less overlap after the first copy. For right-to-left
                        // order the offset moves before it is stored, and for other directions
                        // after.
                        pos[k - 1].AllocateStub = 0;
                        for (int n = 0; n < repeat; n++)
                        {
                            if (rightToLeft)
                            {
                                offset -= advance;
                                if (n > 0)
                                    offset += overlap;
                            }

                            pos[k - 1].QuoteMethod = offset;
                            writeIndex--;
                            info[writeIndex] = info[k - 1];
                            pos[writeIndex] = pos[k - 1];

                            if (rightToLeft != true)
                            {
                                offset += advance;
                                if (n > 0)
                                    offset -= overlap;
                            }
                        }
                    }
                }

                // EditStream and FreePlugin receive the enlarged length before step 1 writes
                // positions up to it.
                if (step == 0)
                {
                    buffer.EditStream(count + extraGlyphs);
                    buffer.FreePlugin(count + extraGlyphs);
                }
                else
                {
                    // Step 1 sets the glyph count to the expanded length computed from step 0's
                    // total.
                    buffer.DetachDevice = newLength;
                }
            }

            if (!rightToLeft)
                buffer.DetachFile();

        }


        /// <summary>
        /// True when the category has any of the fourteen MenuToken.ListBitmap bits combined here.
        /// </summary>
        private bool IsWordCategory(int category)
        {
            return (MenuToken.SortBookmark(category) & (MenuToken.ListBitmap(2) | MenuToken.ListBitmap(3) | MenuToken.ListBitmap(6) | MenuToken.ListBitmap(7) | MenuToken.ListBitmap(10) | MenuToken.ListBitmap(11) | MenuToken.ListBitmap(12) | MenuToken.ListBitmap(13) | MenuToken.ListBitmap(14) | MenuToken.ListBitmap(15) | MenuToken.ListBitmap(23) | MenuToken.ListBitmap(24) | MenuToken.ListBitmap(25) | MenuToken.ListBitmap(26))) != 0;
        }
    }
}
