/*
 * Static lookup helpers over a font's two layout tables: a tableTag of 1196643650 picks
 * font.PublishActivity, and in most methods any other value picks font.ReducePackage. The script,
 * language and feature searches return an index, or 65535 when nothing matches, and each index
 * feeds the next search. So ChangePage runs first, then EditComponent, then PrintDockingPane,
 * FindDisk or OpenPackage. The later methods act on a SolutionTree layout: RemoveServer fills
 * per-item values through the font's converter, SplitXmlFile clears per-entry offsets, and
 * SortResource folds linked entries together through CleanMethod and then scales them by the font.
 */
using System.Collections.Generic;
using System;
using System.Runtime.CompilerServices;
using MivaFen.Graphics.Fonts.Otf;
namespace MivaFen.Xamarin.Android
{
    internal class PartitionLayout {
        /// <summary>
        /// All three equal the 65535 not-found value, which the methods below write as a literal
        /// rather than through these constants.
        /// </summary>
        internal const uint versionCache = 65535u;
        internal const uint currentHandler = 65535u;
        internal const uint activeTimer = 65535u;
        /// <summary>
        /// Shared zero-length array that PrintImage returns for an out-of-range feature index, so
        /// callers get an empty result instead of null.
        /// </summary>
        internal static ushort[] optionsCount = new ushort[0];

        /// <summary>
        /// Looks for a script record whose NavigateOutline matches a requested tag. The caller's
        /// tag order decides priority, not the record order: with scriptTags [A, B], where only B
        /// is present at record 3, this returns true with scriptIndex 3 and foundTag B. If no
        /// requested tag matches, it tries three fallbacks in a fixed order and returns false, so
        /// callers can tell that a usable index did not come from their own tags.
        /// </summary>
        internal static bool ChangePage(OtfFont font, uint tableTag, uint[] scriptTags, uint scriptTagCount, out uint scriptIndex, out uint foundTag) {
            TeltanexContext selected;
            if (tableTag != 1196643650) {
                PaneEditor gposTable = font.ReducePackage;
                selected = gposTable.RebuildMemory;
            } else {
                QueueQueue gsubTable = font.PublishActivity;
                selected = gsubTable.RebuildMemory;
            }
            TeltanexContext scripts = selected;
            // The outer loop runs over the requested tags, so an earlier tag wins even if a later
            // one sits in an earlier record.
            for (uint tagIndex = 0; tagIndex < scriptTagCount; tagIndex++) {
                for (uint recordIndex = 0; recordIndex < scripts.ReduceQueue.Length; recordIndex++) {
                    TemplateLoader[] records = scripts.ReduceQueue;
                    if ((uint) records[(int) recordIndex].NavigateOutline == scriptTags[(int) tagIndex]) {
                        scriptIndex = recordIndex;
                        foundTag = scriptTags[(int) tagIndex];
                        return true;
                    }
                }
            }
            // From here on every hit returns false, and foundTag is a fixed value rather than one
            // read from the record.
            uint index;
            for (index = 0; index < scripts.ReduceQueue.Length; index++) {
                TemplateLoader[] records = scripts.ReduceQueue;
                if (records[(int) index].NavigateOutline == StubContext.propStoreCollection) {
                    scriptIndex = index;
                    foundTag = 1145457748;
                    return false;
                }
            }
            for (index = 0; index < scripts.ReduceQueue.Length; index++) {
                TemplateLoader[] records = scripts.ReduceQueue;
                if ((int) records[(int) index].NavigateOutline == 1684434036) {
                    scriptIndex = index;
                    foundTag = 1684434036;
                    return false;
                }
            }
            for (index = 0; index < scripts.ReduceQueue.Length; index++) {
                TemplateLoader[] records = scripts.ReduceQueue;
                if (records[(int) index].NavigateOutline == StubContext.nextAddress) {
                    scriptIndex = index;
                    foundTag = 1818326126;
                    return false;
                }
            }
            // No record matched either a requested tag or a fallback, so both outputs get the
            // 65535 not-found value.
            scriptIndex = 65535;
            foundTag = 65535;
            return false;
        }

        /// <summary>
        /// Same pattern one level down, searching the language records of the script chosen by
        /// ChangePage. A scriptIndex of 65535 skips the search and yields 65535. The loop bound
        /// comes from BatchBuildControl.AddContext while the records are read from GenerateAddin,
        /// so AddContext must not exceed that array's length.
        /// </summary>
        internal static bool EditComponent(OtfFont font, uint tableTag, uint scriptIndex, uint[] languageTags, uint languageTagCount, out uint languageIndex) {
            if (scriptIndex != 65535) {
                TeltanexContext scripts = tableTag == 1196643650 ? font.PublishActivity.RebuildMemory : font.ReducePackage.RebuildMemory;
                uint tagIndex, recordIndex;
                for (tagIndex = 0; tagIndex < languageTagCount; tagIndex++) {
                    for (recordIndex = 0; recordIndex < scripts.ReduceQueue[(int) scriptIndex].BatchBuildControl.AddContext; recordIndex++) {
                        if ((uint) scripts.ReduceQueue[(int) scriptIndex].BatchBuildControl.GenerateAddin[(int) recordIndex].DeployFile == languageTags[(int) tagIndex]) {
                            languageIndex = recordIndex;
                            return true;
                        }
                    }
                }
                // Fallback pass: a record tagged 1684434036 is accepted, but the method returns
                // false because no requested language matched.
                for (recordIndex = 0; recordIndex < scripts.ReduceQueue[(int) scriptIndex].BatchBuildControl.AddContext; recordIndex++) {
                    if (scripts.ReduceQueue[(int) scriptIndex].BatchBuildControl.GenerateAddin[(int) recordIndex].DeployFile == (BuilderHelper) 1684434036) {
                        languageIndex = recordIndex;
                        return false;
                    }
                }
            }
            languageIndex = 65535;
            return false;
        }

        /// <summary>
        /// Searches only the features listed by the chosen language system (DeployAspect), matching
        /// each listed feature record's QuoteLine against featureTag. The first listed index that
        /// matches is returned.
        /// </summary>
        internal static bool PrintDockingPane(OtfFont font, uint tableTag, uint scriptIndex, uint languageIndex, uint featureTag, out uint featureIndex) {
            TeltanexContext scripts = null;
            Partition features = null;
            if (tableTag == 1196643650) {
                scripts = font.PublishActivity.RebuildMemory;
                features = font.PublishActivity.AttachIcon;
            } else if (tableTag == 1196445523) {
                scripts = font.ReducePackage.RebuildMemory;
                features = font.ReducePackage.AttachIcon;
            }
            // Out-of-range script or language indexes, including the 65535 not-found value, fall
            // through to the not-found result.
            if (scriptIndex >= 0 && scriptIndex < scripts.ReduceQueue.Length && languageIndex >= 0 && languageIndex < scripts.ReduceQueue[(int) scriptIndex].BatchBuildControl.GenerateAddin.Length) {
                ushort[] indices;
                // A language system without a feature list yields not-found.
                if (scripts.ReduceQueue[(int) scriptIndex].BatchBuildControl.GenerateAddin[(int) languageIndex].TestBookmark.DeployAspect != null) {
                    indices = scripts.ReduceQueue[(int) scriptIndex].BatchBuildControl.GenerateAddin[(int) languageIndex].TestBookmark.DeployAspect;
                    int count = indices.Length;
                    int index;
                    for (int i = 0; i < count; i++) {
                        index = scripts.ReduceQueue[(int) scriptIndex].BatchBuildControl.GenerateAddin[(int) languageIndex].TestBookmark.DeployAspect[i];
                        if (featureTag == (uint) features.ListProcess[index].QuoteLine) {
                            featureIndex = (uint) index;
                            return true;
                        }
                    }
                }
            }
            featureIndex = 65535;
            return false;
        }

        /// <summary>
        /// Unlike PrintDockingPane, this ignores script and language and scans every feature record
        /// of the table in order, returning the first one whose tag matches.
        /// </summary>
        internal static bool UpdateQueue(OtfFont font, uint tableTag, uint featureTag, out uint featureIndex) {
            Partition features = tableTag == 1196643650 ? font.PublishActivity.AttachIcon : font.ReducePackage.AttachIcon;
            int count = features.ListProcess.Length;
            for (int i = 0; i < count; i++) {
                if (featureTag == (uint) features.ListProcess[i].QuoteLine) {
                    featureIndex = (uint) i;
                    return true;
                }
            }
            featureIndex = 65535;
            return false;
        }

        /// <summary>
        /// Returns the lookup count of the selected table; RebuildIcon uses the same value as its
        /// upper bound for lookupIndex.
        /// </summary>
        internal static uint FindCommand(OtfFont font, uint tableTag) {
            StoreSite lookups = tableTag == 1196643650 ? font.PublishActivity.ExtractConnection : font.ReducePackage.ExtractConnection;
            return lookups.SelectSolution;
        }

        /// <summary>
        /// Returns the AllocateEmulator array of the feature at featureIndex. An index of 65535, or
        /// any other out-of-range value, returns the shared empty optionsCount array.
        /// </summary>
        internal static ushort[] PrintImage(OtfFont font, uint tableTag, uint featureIndex, uint options) {
            Partition selected;
            if (tableTag != 1196643650) {
                PaneEditor gposTable = font.ReducePackage;
                selected = gposTable.AttachIcon;
            } else {
                QueueQueue gsubTable = font.PublishActivity;
                selected = gsubTable.AttachIcon;
            }
            Partition features = selected;
            if (featureIndex < features.ListProcess.Length) {
                ComponentTable feature = features.ListProcess[(int) featureIndex].PrintProject;
                return feature.AllocateEmulator;
            }
            return optionsCount;
        }

        internal static bool TestAction(OtfFont font, uint tableTag, int[] values, ref uint index, out uint result) {
            result = 65535;
            return false;
        }

        /// <summary>
        /// Reads the language system's CloneFile as requiredIndex. 65535 there means there is none,
        /// so requiredTag becomes 0; otherwise requiredTag is that feature record's QuoteLine. It
        /// returns true only when an index is present, and invalid script or language indexes give
        /// 65535, 0 and false.
        /// </summary>
        internal static bool FindDisk(OtfFont font, uint tableTag, uint scriptIndex, uint languageIndex, out uint requiredIndex, out uint requiredTag) {
            Partition selectedFeatures;
            if (tableTag != 1196643650) {
                PaneEditor gposTable = font.ReducePackage;
                selectedFeatures = gposTable.AttachIcon;
            } else {
                QueueQueue gsubTable = font.PublishActivity;
                selectedFeatures = gsubTable.AttachIcon;
            }
            Partition features = selectedFeatures;
            TeltanexContext selectedScripts;
            if (tableTag != 1196643650) {
                selectedScripts = font.ReducePackage.RebuildMemory;
            } else {
                QueueQueue gsubTable = font.PublishActivity;
                selectedScripts = gsubTable.RebuildMemory;
            }
            TeltanexContext scripts = selectedScripts;
            DeploymentOptions languageSystem = null;
            if (scriptIndex >= 0 && scriptIndex < scripts.ReduceQueue.Length && languageIndex >= 0 && languageIndex < scripts.ReduceQueue[(int) scriptIndex].BatchBuildControl.GenerateAddin.Length) {
                languageSystem = scripts.ReduceQueue[(int) scriptIndex].BatchBuildControl.GenerateAddin[(int) languageIndex].TestBookmark;
            }
            if (languageSystem != null) {
                requiredIndex = languageSystem.CloneFile;
                requiredTag = (uint) (requiredIndex == 65535 ? 0 : (int) features.ListProcess[(int) languageSystem.CloneFile].QuoteLine);
            } else {
                requiredIndex = 65535;
                requiredTag = 0;
            }
            return !(requiredIndex == 65535);
        }

        /// <summary>
        /// Writes a tag-to-feature-index entry into the caller's dictionary for every feature of
        /// the language system, overwriting existing keys without clearing the others.
        /// </summary>
        internal static void OpenPackage(OtfFont font, uint tableTag, uint scriptIndex, uint languageIndex, Dictionary<int, int> featureIndexByTag) {
            Partition selectedFeatures;
            if (tableTag != 1196643650) {
                selectedFeatures = font.ReducePackage.AttachIcon;
            } else {
                QueueQueue gsubTable = font.PublishActivity;
                selectedFeatures = gsubTable.AttachIcon;
            }
            Partition features = selectedFeatures;
            TeltanexContext selectedScripts;
            if (tableTag != 1196643650) {
                PaneEditor gposTable = font.ReducePackage;
                selectedScripts = gposTable.RebuildMemory;
            } else {
                selectedScripts = font.PublishActivity.RebuildMemory;
            }
            TeltanexContext scripts = selectedScripts;
            DeploymentOptions languageSystem = null;
            // When languageIndex is out of range but the script is valid, the script's
            // DisposeAction language system is used instead.
            if (scriptIndex >= 0 && scriptIndex < scripts.ReduceQueue.Length) {
                if (languageIndex >= 0 && languageIndex < scripts.ReduceQueue[(int) scriptIndex].BatchBuildControl.GenerateAddin.Length) {
                    languageSystem = scripts.ReduceQueue[(int) scriptIndex].BatchBuildControl.GenerateAddin[(int) languageIndex].TestBookmark;
                } else {
                    languageSystem = scripts.ReduceQueue[(int) scriptIndex].BatchBuildControl.DisposeAction;
                }
            }
            if (languageSystem != null) {
                ushort[] indices = languageSystem.DeployAspect;
                int count = indices.Length;
                int index;
                // Walking backwards makes the earliest listed index win when two features share a
                // tag: for DeployAspect [5, 9] with the same tag, 9 is written first and then
                // replaced by 5.
                for (int i = count - 1; i >= 0; i--) {
                    index = languageSystem.DeployAspect[i];
                    featureIndexByTag[(int) features.ListProcess[index].QuoteLine] = index;
                }
            }
        }

        /// <summary>
        /// Always works on PublishActivity, whatever table the other methods were given. It returns
        /// false without doing anything when lookupIndex is not below the lookup count. Otherwise
        /// it wraps the values range and option in a TextFileCollection and returns the result of
        /// the chosen lookup's ConnectServer.
        /// </summary>
        internal static bool RebuildIcon(OtfFont font, int lookupIndex, int[] values, int offset, int count, bool option) {
            QueueQueue gsubTable = font.PublishActivity;
            if (lookupIndex >= gsubTable.ExtractConnection.SelectSolution) {
                return false;
            }
            TextFileCollection context = new TextFileCollection(font, values, offset, count, option);
            WindowStack lookups = new WindowStack(gsubTable);
            AspectInfo lookup = lookups.ChangePage(lookupIndex);
            return lookup.ConnectServer(context);
        }

        internal static void DisconnectCommand(SolutionTree layout) {
            // The second argument is true only when FindToolbar equals exactly 1.
            layout.DeleteRegistry(new EditorDictionary.TreeNodeList(), layout.FindToolbar == 1);
        }

        /// <summary>
        /// For the first DisposeActivity items, this maps each item's DisconnectCommand through the
        /// font's converter into UncheckPane and resets SortResource to 0. The ReducePackage array
        /// must hold at least that many items.
        /// </summary>
        internal static void RemoveServer(OtfFont font, SolutionTree layout) {
            FormConverter converter = font.RegisterContext;
            int count = layout.DisposeActivity;
            EditorDictionary[] items = layout.ReducePackage;
            for (int i = 0; i < count; i++) {
                items[i].UncheckPane = converter.CopyPlugin(items[i].DisconnectCommand);
                items[i].SortResource = 0;
            }
        }

        /// <summary>
        /// Does exactly what RemoveServer does.
        /// </summary>
        internal static void CloneDomain(OtfFont font, SolutionTree layout) {
            RemoveServer(font, layout);
        }

        /// <summary>
        /// Zeroes the offset (OpenPackage) and flags (RebuildIcon) that CleanMethod reads, so a
        /// later CleanMethod call returns at once for every entry.
        /// </summary>
        internal static void SplitXmlFile(OtfFont font, SolutionTree layout) {
            for (int i = layout.DisposeActivity - 1; i >= 0; i--) {
                layout.ExitAssembly[i].OpenPackage = 0;
                layout.ExitAssembly[i].RebuildIcon = 0;
            }
        }

        internal static void UncheckPane(OtfFont font, SolutionTree layout) {
        }

        /// <summary>
        /// Runs NavigateXmlFile first when ExitSolution is false. Then, when bit 8 of valuesHeader
        /// is set, it merges each entry with its linked entries through CleanMethod, allowing up to
        /// 64 hops.
        /// </summary>
        internal static void SortResource(OtfFont font, SolutionTree layout) {
            int count = layout.DisposeActivity;
            if (!layout.ExitSolution) {
                layout.NavigateXmlFile();
            }
            ActivatorService[] entries = layout.ExitAssembly;
            ConfigResolver mode = layout.RebuildGroup.currentHandler;
            if ((layout.valuesHeader & 8) != 0) {
                for (int i = 0; i < count; i++) {
                    CleanMethod(entries, count, i, mode, 64);
                }
            }
            // Scales each nonzero FindDisk by font.RebuildGroup and adds it to TestAction.
            // Math.Round rounds midpoints to even, so a product of 2.5 adds 2.
            if (font.ExitSolution != 0F) {
                for (int i = 0; i < count; i++) {
                    if (entries[i].FindDisk != 0) {
                        entries[i].TestAction += (int) Math.Round(font.RebuildGroup * entries[i].FindDisk);
                    }
                }
            }
        }

        /// <summary>
        /// OpenPackage holds a relative offset to a target entry, and RebuildIcon holds flags. The
        /// offset is cleared before recursing, so each entry is merged at most once and any cycle
        /// stops at an entry that is already cleared. Because the recursion into the target runs
        /// first, the target already carries its own chain's sums when they are added here. depth
        /// caps the chain length, and at depth 0 the cleared offset is dropped without adding
        /// anything.
        /// </summary>
        internal static void CleanMethod(ActivatorService[] entries, int count, int index, ConfigResolver mode, int depth) {
            int offset = entries[index].OpenPackage;
            int flags = entries[index].RebuildIcon;
            if (offset == 0) {
                return;
            }
            entries[index].OpenPackage = 0;
            int target = index + offset;
            if (target >= count) {
                return;
            }
            if (depth == 0) {
                return;
            }
            CleanMethod(entries, count, target, mode, depth - 1);
            // With flag bit 2 set, only one axis is accumulated, and
            // DockingPaneEventArgs.PrintImage(mode) chooses which.
            if ((flags & 2) != 0) {
                if (DockingPaneEventArgs.PrintImage(mode)) {
                    entries[index].FindDisk += entries[target].FindDisk;
                } else {
                    entries[index].TestAction += entries[target].TestAction;
                }
            } else {
                entries[index].TestAction += entries[target].TestAction;
                entries[index].FindDisk += entries[target].FindDisk;
                // The adjustment loops only run when the offset is negative. For example, with
                // index 5 and offset -2 the target is 3. In these two modes the FindCommand and
                // PrintImage values of entries 3 and 4 are subtracted; in other modes those of
                // entries 4 and 5 are added.
                if (mode == ConfigResolver.currentHandler || mode == ConfigResolver.optionsCount) {
                    for (int i = target; i < index; i++) {
                        entries[index].TestAction -= entries[i].FindCommand;
                        entries[index].FindDisk -= entries[i].PrintImage;
                    }
                } else {
                    for (int i = target + 1; i < index + 1; i++) {
                        entries[index].TestAction += entries[i].FindCommand;
                        entries[index].FindDisk += entries[i].PrintImage;
                    }
                }
            }
        }

        /// <summary>
        /// Builds an OptionsResolver over the stream, font and layout and runs it on the font's
        /// DisposeActivity pane.
        /// </summary>
        internal static void ReduceIcon(ResourceStream stream, OtfFont font, SolutionTree layout) {
            Pane pane = font.DisposeActivity;
            OptionsResolver resolver = new OptionsResolver(stream, font, layout);
            resolver.ChangePage(pane);
        }

    }
}
