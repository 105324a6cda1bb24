/*
 * Helpers that read a font's two tables and adjust a buffer. tableTag chooses between
 * font.DetachVector and font.BuildBitmap, and the lookups chain together: ReplaceComponent yields
 * a script index, AttachDrive turns it into a language index, and ToggleDatabase, EditSymbol and
 * AttachNetwork take both indices to reach features. On the buffer side, CopyLine fills per-entry
 * class data, HidePartition resets the offset and type fields of RemoveGroup entries, and
 * PublishReference later follows those offsets through ProcessMenu. Loop bounds, steps, special
 * values and returned flags are numbers from PaneManagerContextEditor, so their meaning is fixed
 * there. The one static mutable field is lastPropStore.
 */
using System;
using System.Collections.Generic;



namespace MivaFen.Inspector
{
    class LineHelper
    {
        /// <summary>
        /// All three constants equal 65535, which is ushort.MaxValue.
        /// </summary>
        internal const uint lineAvailable = 65535;
        internal const uint managerInitialized = 65535;
        internal const uint activeMessage = 65535;
        /// <summary>
        /// Shared fallback array that DisposeMethod returns for an out-of-range featureIndex. Every
        /// such caller gets this same instance, so writing into the result changes it for all later
        /// callers. Its length comes from SaveLine.
        /// </summary>
        internal static ushort[] lastPropStore = new ushort[PaneManagerContextEditor.SaveLine(1465054)];
        /// <summary>
        /// Finds a script record in the table chosen by tableTag. The outer loop walks scriptTags
        /// in the caller's order and the inner loop scans every record, so the first requested tag
        /// that is present wins even if a later tag sits earlier in ReduceDatabase. For example,
        /// tags {B, A} against records [A, B] give index 1 and tag B. Only the first scriptTagCount
        /// entries of scriptTags are read.
        /// </summary>
        internal static bool ReplaceComponent(NetworkDictionary font, uint tableTag, uint[] scriptTags, uint scriptTagCount, out uint scriptIndex, out uint chosenScript)
        {
            // A tableTag equal to the SaveLine value selects DetachVector, and any other value
            // selects BuildBitmap, so there is no invalid-table case here.
            var scripts = (int)tableTag == PaneManagerContextEditor.SaveLine(1464590) ? font.DetachVector.AttachProject : font.BuildBitmap.AttachProject;
            for (uint t = (uint)PaneManagerContextEditor.SaveLine(1464594); t < scriptTagCount; t += (uint)PaneManagerContextEditor.SaveLine(1464610))
            {
                for (uint i = (uint)PaneManagerContextEditor.SaveLine(1464598); i < scripts.ReduceDatabase.Length; i += (uint)PaneManagerContextEditor.SaveLine(1464606))
                {
                    if ((uint)(int)scripts.ReduceDatabase[i].CopyStore == scriptTags[t])
                    {
                        scriptIndex = i;
                        chosenScript = scriptTags[t];
                        return PaneManagerContextEditor.SaveLine(1464602) != 0;
                    }
                }
            }
            {
                // Reached when no requested tag matches. Three fixed tags are then tried in turn,
                // and each reports its own constant as chosenScript rather than anything from
                // scriptTags.
                for (uint i = (uint)PaneManagerContextEditor.SaveLine(1464614); i < scripts.ReduceDatabase.Length; i += (uint)PaneManagerContextEditor.SaveLine(1464630))
                {
                    if ((int)scripts.ReduceDatabase[i].CopyStore == PaneManagerContextEditor.SaveLine(1464618))
                    {
                        scriptIndex = i;
                        chosenScript = (uint)PaneManagerContextEditor.SaveLine(1464622);
                        return PaneManagerContextEditor.SaveLine(1464626) != 0;
                    }
                }
            }
            {
                for (uint i = (uint)PaneManagerContextEditor.SaveLine(1464634); i < scripts.ReduceDatabase.Length; i += (uint)PaneManagerContextEditor.SaveLine(1464650))
                {
                    if ((int)scripts.ReduceDatabase[i].CopyStore == PaneManagerContextEditor.SaveLine(1464638))
                    {
                        scriptIndex = i;
                        chosenScript = (uint)PaneManagerContextEditor.SaveLine(1464642);
                        return PaneManagerContextEditor.SaveLine(1464646) != 0;
                    }
                }
            }
            {
                for (uint i = (uint)PaneManagerContextEditor.SaveLine(1464654); i < scripts.ReduceDatabase.Length; i += (uint)PaneManagerContextEditor.SaveLine(1464670))
                {
                    if ((int)scripts.ReduceDatabase[i].CopyStore == PaneManagerContextEditor.SaveLine(1464658))
                    {
                        scriptIndex = i;
                        chosenScript = (uint)PaneManagerContextEditor.SaveLine(1464662);
                        return PaneManagerContextEditor.SaveLine(1464666) != 0;
                    }
                }
            }
            // No record matched any tag, so both outputs get SaveLine defaults. The flag comes
            // from SaveLine as at every other exit, so callers tell success from failure only by
            // those values.
            scriptIndex = (uint)PaneManagerContextEditor.SaveLine(1464674);
            chosenScript = (uint)PaneManagerContextEditor.SaveLine(1464678);
            return PaneManagerContextEditor.SaveLine(1464682) != 0;
        }

        /// <summary>
        /// Resolves a language record inside the script at scriptIndex, such as the index
        /// ReplaceComponent produced. The search order mirrors ReplaceComponent: requested tags in
        /// caller order, then one fixed tag, then defaults.
        /// </summary>
        internal static bool AttachDrive(NetworkDictionary font, uint tableTag, uint scriptIndex, uint[] languageTags, uint languageTagCount, out uint languageIndex)
        {
            // The guard turns the equality test into 0 or 1 and compares that with a SaveLine
            // value, so that value decides whether a matching or a non-matching scriptIndex
            // proceeds.
            if (((int)scriptIndex == PaneManagerContextEditor.SaveLine(1464686) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1464690))
            {
                var scripts = (int)tableTag == PaneManagerContextEditor.SaveLine(1464694) ? font.DetachVector.AttachProject : font.BuildBitmap.AttachProject;
                {
                    for (uint t = (uint)PaneManagerContextEditor.SaveLine(1464698); t < languageTagCount; t += (uint)PaneManagerContextEditor.SaveLine(1464714))
                    {
                        // scriptIndex is used without a bounds check. The loop bound is the count
                        // field AttachControl, not the length of AllocateOutline, so the two must
                        // agree for the indexing below to stay in range.
                        for (uint i = (uint)PaneManagerContextEditor.SaveLine(1464702); i < scripts.ReduceDatabase[scriptIndex].DisableDockingPane.AttachControl; i += (uint)PaneManagerContextEditor.SaveLine(1464710))
                        {
                            if ((uint)(int)scripts.ReduceDatabase[scriptIndex].DisableDockingPane.AllocateOutline[i].ExtractComponent == languageTags[t])
                            {
                                languageIndex = i;
                                return PaneManagerContextEditor.SaveLine(1464706) != 0;
                            }
                        }
                    }
                }
                {
                    // If no requested tag matches, a single fixed tag is looked for among the same
                    // language records before giving up.
                    for (uint i = (uint)PaneManagerContextEditor.SaveLine(1464718); i < scripts.ReduceDatabase[scriptIndex].DisableDockingPane.AttachControl; i += (uint)PaneManagerContextEditor.SaveLine(1464730))
                    {
                        if ((int)scripts.ReduceDatabase[scriptIndex].DisableDockingPane.AllocateOutline[i].ExtractComponent == PaneManagerContextEditor.SaveLine(1464722))
                        {
                            languageIndex = i;
                            return PaneManagerContextEditor.SaveLine(1464726) != 0;
                        }
                    }
                }
            }
            languageIndex = (uint)PaneManagerContextEditor.SaveLine(1464734);
            return PaneManagerContextEditor.SaveLine(1464738) != 0;
        }

        /// <summary>
        /// Looks up featureTag only among the features that the chosen language record lists in
        /// HideDomain. It returns the feature index stored there, not the position within
        /// HideDomain. For example, HideDomain {7, 3} where feature 3 carries featureTag gives
        /// featureIndex 3.
        /// </summary>
        internal static bool ToggleDatabase(NetworkDictionary font, uint tableTag, uint scriptIndex, uint languageIndex, uint featureTag, out uint featureIndex)
        {
            ActivatorCollection scripts = null;
            Node features = null;
            // tableTag has to match one of the two SaveLine values. Otherwise scripts and features
            // stay null and the range check below dereferences them.
            if ((int)tableTag == PaneManagerContextEditor.SaveLine(1464742))
            {
                scripts = font.DetachVector.AttachProject;
                features = font.DetachVector.TestDirectory;
            }
            else if ((int)tableTag == PaneManagerContextEditor.SaveLine(1464746))
            {
                scripts = font.BuildBitmap.AttachProject;
                features = font.BuildBitmap.TestDirectory;
            }
            // Both indices are range-checked before use. Because they are unsigned, the
            // lower-bound tests reject something only if SaveLine yields a value above zero.
            if (scriptIndex >= (uint)PaneManagerContextEditor.SaveLine(1464750) && scriptIndex < scripts.ReduceDatabase.Length && languageIndex >= (uint)PaneManagerContextEditor.SaveLine(1464754) && languageIndex < scripts.ReduceDatabase[scriptIndex].DisableDockingPane.AllocateOutline.Length)
            {
                ConnectionLayout language = scripts.ReduceDatabase[scriptIndex].DisableDockingPane.AllocateOutline[languageIndex].FormatAspect;
                // A language with no HideDomain array has no features listed, so it falls through
                // to the not-found default.
                if (language.HideDomain != null)
                {
                    int count = language.HideDomain.Length;
                    for (uint i = (uint)PaneManagerContextEditor.SaveLine(1464762); i < count; i += (uint)PaneManagerContextEditor.SaveLine(1464770))
                    {
                        int index = language.HideDomain[i];
                        if (featureTag == (uint)(int)features.OrderClient[index].BuildBuilder)
                        {
                            featureIndex = (uint)index;
                            return PaneManagerContextEditor.SaveLine(1464766) != 0;
                        }
                    }
                }
            }
            featureIndex = (uint)PaneManagerContextEditor.SaveLine(1464774);
            return PaneManagerContextEditor.SaveLine(1464778) != 0;
        }

        /// <summary>
        /// Unlike ToggleDatabase, this scans every feature in the table regardless of script or
        /// language. It returns the position of the first record whose BuildBuilder equals
        /// featureTag, so with duplicate tags the lowest index wins.
        /// </summary>
        internal static bool EditConfig(NetworkDictionary font, uint tableTag, uint featureTag, out uint featureIndex)
        {
            var features = (int)tableTag == PaneManagerContextEditor.SaveLine(1464782) ? font.DetachVector.TestDirectory : font.BuildBitmap.TestDirectory;
            for (int count = features.OrderClient.Length, i = PaneManagerContextEditor.SaveLine(1464786); i < count; i += PaneManagerContextEditor.SaveLine(1464794))
            {
                if (featureTag == (uint)(int)features.OrderClient[i].BuildBuilder)
                {
                    featureIndex = (uint)i;
                    return PaneManagerContextEditor.SaveLine(1464790) != 0;
                }
            }
            featureIndex = (uint)PaneManagerContextEditor.SaveLine(1464798);
            return PaneManagerContextEditor.SaveLine(1464802) != 0;
        }

        /// <summary>
        /// Reads SelectTemplate from the LoadContext of the table chosen by tableTag; ReduceDialog
        /// checks lookupIndex against the same field of DetachVector.
        /// </summary>
        internal static uint RemoveProcess(NetworkDictionary font, uint tableTag)
        {
            return ((int)tableTag == PaneManagerContextEditor.SaveLine(1464806) ? font.DetachVector.LoadContext : font.BuildBitmap.LoadContext).SelectTemplate;
        }

        /// <summary>
        /// Returns the UncheckAddin array of the feature at featureIndex, or the shared
        /// lastPropStore when featureIndex is past the end. The array returned is held by the font
        /// or by that static field, not a copy.
        /// </summary>
        internal static ushort[] DisposeMethod(NetworkDictionary font, uint tableTag, uint featureIndex, uint start)
        {
            var features = ((int)tableTag != PaneManagerContextEditor.SaveLine(1464810) ? font.BuildBitmap.TestDirectory : font.DetachVector.TestDirectory);
            return featureIndex < features.OrderClient.Length ? features.OrderClient[featureIndex].AttachActivity.UncheckAddin : lastPropStore;
        }

        /// <summary>
        /// scriptIndex is passed by ref and left as the caller set it; only chosenScript and the
        /// result are written.
        /// </summary>
        internal static bool ExitAssistant(NetworkDictionary font, uint tableTag, int[] scriptTags, ref uint scriptIndex, out uint chosenScript)
        {
            chosenScript = (uint)PaneManagerContextEditor.SaveLine(1464814);
            return PaneManagerContextEditor.SaveLine(1464818) != 0;
        }

        /// <summary>
        /// Reports the language record's FreeNode as featureIndex and, unless that equals a
        /// SaveLine value, the BuildBuilder tag of that feature. Out-of-range script or language
        /// indices leave language null and produce SaveLine defaults for both outputs.
        /// </summary>
        internal static bool EditSymbol(NetworkDictionary font, uint tableTag, uint scriptIndex, uint languageIndex, out uint featureIndex, out uint featureTag)
        {
            var features = (int)tableTag != PaneManagerContextEditor.SaveLine(1464822) ? font.BuildBitmap.TestDirectory : font.DetachVector.TestDirectory;
            var scripts = (int)tableTag != PaneManagerContextEditor.SaveLine(1464826) ? font.BuildBitmap.AttachProject : font.DetachVector.AttachProject;
            ConnectionLayout language = null;
            if (scriptIndex >= (uint)PaneManagerContextEditor.SaveLine(1464830) && scriptIndex < scripts.ReduceDatabase.Length && languageIndex >= (uint)PaneManagerContextEditor.SaveLine(1464838) && languageIndex < scripts.ReduceDatabase[scriptIndex].DisableDockingPane.AllocateOutline.Length)
            {
                language = scripts.ReduceDatabase[scriptIndex].DisableDockingPane.AllocateOutline[languageIndex].FormatAspect;
            }
            if (language != null)
            {
                featureIndex = language.FreeNode;
                // The equality check keeps that one value from indexing OrderClient; any other
                // FreeNode is used as an index without a bounds check.
                featureTag = (uint)((int)featureIndex == PaneManagerContextEditor.SaveLine(1464846) ? PaneManagerContextEditor.SaveLine(1464850) : (int)features.OrderClient[language.FreeNode].BuildBuilder);
            }
            else
            {
                featureIndex = (uint)PaneManagerContextEditor.SaveLine(1464854);
                featureTag = (uint)PaneManagerContextEditor.SaveLine(1464858);
            }
            // The result depends only on whether featureIndex equals the SaveLine value, not on
            // which branch set it.
            return ((int)featureIndex == PaneManagerContextEditor.SaveLine(1464862) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1464866);
        }

        /// <summary>
        /// Fills featureIndices with tag-to-index pairs for the features the language record lists.
        /// An out-of-range languageIndex within a valid script falls back to the script's ClearView
        /// record, and an out-of-range scriptIndex leaves the dictionary untouched. Existing keys
        /// are overwritten, not rejected.
        /// </summary>
        internal static void AttachNetwork(NetworkDictionary font, uint tableTag, uint scriptIndex, uint languageIndex, Dictionary<int, int> featureIndices)
        {
            var features = (int)tableTag != PaneManagerContextEditor.SaveLine(1464870) ? font.BuildBitmap.TestDirectory : font.DetachVector.TestDirectory;
            var scripts = (int)tableTag != PaneManagerContextEditor.SaveLine(1464874) ? font.BuildBitmap.AttachProject : font.DetachVector.AttachProject;
            ConnectionLayout language = null;
            if (scriptIndex >= (uint)PaneManagerContextEditor.SaveLine(1464878) && scriptIndex < scripts.ReduceDatabase.Length)
            {
                if (languageIndex >= (uint)PaneManagerContextEditor.SaveLine(1464886) && languageIndex < scripts.ReduceDatabase[scriptIndex].DisableDockingPane.AllocateOutline.Length)
                {
                    language = scripts.ReduceDatabase[scriptIndex].DisableDockingPane.AllocateOutline[languageIndex].FormatAspect;
                }
                else
                {
                    language = scripts.ReduceDatabase[scriptIndex].DisableDockingPane.ClearView;
                }
            }
            if (language != null)
            {
                // HideDomain is not null-checked here as it is in ToggleDatabase, so the chosen
                // record must carry the array.
                var count = language.HideDomain.Length;
                // The counter starts near the end and is reduced each step, so entries earlier in
                // HideDomain are written last and win when two features share a tag. For example,
                // HideDomain {2, 5} with both tagged X leaves featureIndices[X] = 2.
                for (var i = count - PaneManagerContextEditor.SaveLine(1464894); (i < PaneManagerContextEditor.SaveLine(1464902) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1464906); i -= PaneManagerContextEditor.SaveLine(1464898))
                {
                    var index = language.HideDomain[i];
                    var feature = features.OrderClient[index];
                    featureIndices[(int)feature.BuildBuilder] = index;
                }
            }
        }

        /// <summary>
        /// Applies one lookup of DetachVector, whatever BuildBitmap holds, using the given glyphs,
        /// start, length and zeroContext. A lookupIndex that fails the check against
        /// LoadContext.SelectTemplate returns early. Otherwise a fresh context and a fresh
        /// ConfigTree are built on each call, and the lookup's own result is returned.
        /// </summary>
        internal static bool ReduceDialog(NetworkDictionary font, int lookupIndex, int[] glyphs, int start, int length, bool zeroContext)
        {
            var table = font.DetachVector;
            if ((lookupIndex < table.LoadContext.SelectTemplate ? 1 : 0) == PaneManagerContextEditor.SaveLine(1464910))
            {
                return PaneManagerContextEditor.SaveLine(1464914) != 0;
            }
            var context = new XmlFileSerializer(font, glyphs, start, length, zeroContext);
            var accelerator = new ConfigTree(table);
            var lookup = accelerator.ReplaceComponent(lookupIndex);
            return lookup.ReplaceComponent(context);
        }

        internal static void JoinEmulator(PackageSettings buffer)
        {
            // The flag is computed from ResolveNetwork as it stands on entry, before FindPartition
            // runs.
            buffer.FindPartition(new VectorTree.XmlFileOptions(), buffer.ResolveNetwork == PaneManagerContextEditor.SaveLine(1464918));
        }

        /// <summary>
        /// For each of the first ExitToolbar entries of OrderComponent, sets DetachStore to the
        /// class font.SelectProcess.AddPane gives for the entry's JoinEmulator, and resets
        /// PublishReference. Earlier contents of both fields are discarded. ExitToolbar must not
        /// exceed the array's length.
        /// </summary>
        internal static void CopyLine(NetworkDictionary font, PackageSettings buffer)
        {
            var glyphClasses = font.SelectProcess;
            var count = buffer.ExitToolbar;
            var infos = buffer.OrderComponent;
            for (int i = PaneManagerContextEditor.SaveLine(1464922); i < count; i += PaneManagerContextEditor.SaveLine(1464930))
            {
                infos[i].DetachStore = glyphClasses.AddPane(infos[i].JoinEmulator);
                infos[i].PublishReference = (byte)PaneManagerContextEditor.SaveLine(1464926);
            }
        }

        internal static void ReplaceTextFile(NetworkDictionary font, PackageSettings buffer)
        {
            // Has the same effect as CopyLine.
            CopyLine(font, buffer);
        }

        /// <summary>
        /// Resets AttachNetwork and ReduceDialog on each of the first ExitToolbar RemoveGroup
        /// entries. ProcessMenu later reads these same fields as the entry's offset to a target and
        /// its type flags.
        /// </summary>
        internal static void HidePartition(NetworkDictionary font, PackageSettings buffer)
        {
            var count = buffer.ExitToolbar;
            for (int i = PaneManagerContextEditor.SaveLine(1464934); i < count; i += PaneManagerContextEditor.SaveLine(1464946))
            {
                buffer.RemoveGroup[i].AttachNetwork = (short)PaneManagerContextEditor.SaveLine(1464938);
                buffer.RemoveGroup[i].ReduceDialog = (byte)PaneManagerContextEditor.SaveLine(1464942);
            }
        }

        internal static void DetachStore(NetworkDictionary font, PackageSettings buffer)
        {

        }

        internal static void PublishReference(NetworkDictionary font, PackageSettings buffer)
        {
            var count = buffer.ExitToolbar;
            // ViewPane runs before positions is read, so any change it makes to RemoveGroup is
            // seen by both passes below.
            if ((buffer.SelectProcess ? 1 : 0) == PaneManagerContextEditor.SaveLine(1464950))
            {
                buffer.ViewPane();
            }
            var positions = buffer.RemoveGroup;
            var direction = buffer.DetachVector.managerInitialized;
            // Offset chains are resolved only when categorySet has a bit in the SaveLine mask.
            // Every entry is visited in index order, but ProcessMenu clears an entry's offset once
            // it is handled, so an entry already reached through a chain is not added again.
            if ((uint)(buffer.categorySet & PaneManagerContextEditor.SaveLine(1464954)) > (uint)PaneManagerContextEditor.SaveLine(1464958))
            {
                for (int i = PaneManagerContextEditor.SaveLine(1464962); i < count; i += PaneManagerContextEditor.SaveLine(1464970))
                {
                    ProcessMenu(positions, count, i, direction, PaneManagerContextEditor.SaveLine(1464966));
                }
            }
            // In the second pass, when font.QuoteComponent matches, each entry whose EditSymbol
            // passes the unsigned threshold gets that value times ChangeDomain added to
            // ExitAssistant. For example, EditSymbol 10 and ChangeDomain 0.25 add Math.Round(2.5)
            // = 2, because Math.Round rounds halves to even. Negative EditSymbol values compare as
            // large unsigned numbers.
            if ((font.QuoteComponent == PaneManagerContextEditor.AttachDrive(1464974) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1464982))
            {
                for (int i = PaneManagerContextEditor.SaveLine(1464986); i < count; i += PaneManagerContextEditor.SaveLine(1464994))
                {
                    if ((uint)positions[i].EditSymbol > (uint)PaneManagerContextEditor.SaveLine(1464990))
                    {
                        positions[i].ExitAssistant += (int)System.Math.Round(font.ChangeDomain * positions[i].EditSymbol);
                    }
                }
            }
        }

        /// <summary>
        /// Folds the values of the entry at index + offset into positions[index]. It resolves that
        /// target's own chain first by recursion, so accumulated values carry through, and depth
        /// caps how many links are followed.
        /// </summary>
        internal static void ProcessMenu(EmulatorEditor[] positions, int count, int index, DirectoryScope direction, int depth)
        {
            var offset = positions[index].AttachNetwork;
            var type = positions[index].ReduceDialog;
            // An offset equal to the SaveLine value means nothing is attached, and the entry is
            // left as it is.
            if (offset == PaneManagerContextEditor.SaveLine(1464998))
            {
                return;
            }
            // The offset is cleared before the range and depth checks. A second visit therefore
            // sees the cleared value, and a link dropped below for range or depth is gone for
            // good.
            positions[index].AttachNetwork = (short)PaneManagerContextEditor.SaveLine(1465002);
            var target = index + offset;
            // target must be below count. Otherwise the entry keeps its values, with its offset
            // already cleared.
            if ((target < count ? 1 : 0) == PaneManagerContextEditor.SaveLine(1465006))
            {
                return;
            }
            if (depth == PaneManagerContextEditor.SaveLine(1465010))
            {
                return;
            }
            // The target is resolved first, so its sums already include its own chain before they
            // are added here.
            ProcessMenu(positions, count, target, direction, depth - PaneManagerContextEditor.SaveLine(1465014));
            // Type flags in the mask select a one-axis case, where
            // PackageTable.ExitAssistant(direction) decides whether only EditSymbol or only
            // ExitAssistant is taken from the target.
            if ((uint)(type & PaneManagerContextEditor.SaveLine(1465018)) > (uint)PaneManagerContextEditor.SaveLine(1465022))
            {
                if (PackageTable.ExitAssistant(direction))
                {
                    positions[index].EditSymbol += positions[target].EditSymbol;
                }
                else
                {
                    positions[index].ExitAssistant += positions[target].ExitAssistant;
                }
            }
            else
            {
                // Otherwise both values are added. The RemoveProcess and DisposeMethod amounts of
                // the entries between target and index are then subtracted or added, depending on
                // direction.
                positions[index].ExitAssistant += positions[target].ExitAssistant;
                positions[index].EditSymbol += positions[target].EditSymbol;
                if ((byte)((int)direction == PaneManagerContextEditor.SaveLine(1465026) ? PaneManagerContextEditor.SaveLine(1465034) : (int)direction == PaneManagerContextEditor.SaveLine(1465030) ? 1 : 0) != 0)
                {
                    // Covers entries from target through index - 1. For example, index 5 with
                    // offset -2 gives target 3 and subtracts entries 3 and 4; with a target above
                    // index the loop does not run.
                    for (int j = target; j < index; j += PaneManagerContextEditor.SaveLine(1465038))
                    {
                        positions[index].ExitAssistant -= positions[j].RemoveProcess;
                        positions[index].EditSymbol -= positions[j].DisposeMethod;
                    }
                }
                else
                {
                    // Start and end are both shifted by SaveLine values, so this range differs
                    // from the one in the other branch.
                    for (int j = target + PaneManagerContextEditor.SaveLine(1465042); j < index + PaneManagerContextEditor.SaveLine(1465050); j += PaneManagerContextEditor.SaveLine(1465046))
                    {
                        positions[index].ExitAssistant += positions[j].RemoveProcess;
                        positions[index].EditSymbol += positions[j].DisposeMethod;
                    }
                }
            }
        }

        /// <summary>
        /// Hands font.CloneMenuItem to a SymbolSettings built over plan, font and buffer, and a new
        /// applier is created on every call.
        /// </summary>
        internal static void SelectMenuItem(MethodHelper plan, NetworkDictionary font, PackageSettings buffer)
        {
            var lookups = font.CloneMenuItem;
            var applier = new SymbolSettings(plan, font, buffer);
            applier.ReplaceComponent(lookups);
        }
    }
}
