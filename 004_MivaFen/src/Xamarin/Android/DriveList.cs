/*
 * Static lookups over the script, language and feature lists of an OtfFont, plus steps that
 * prepare and finish a Deployment's layouts. The methods that read a table by tableTag take
 * BatchBuildConfig for 1196643650 and, except CheckComponent, ChangeMemory for any other tag.
 * Misses mostly come back as 65535 in the out index, so a script index from CheckDatabase can go
 * straight to DisconnectAssistant, and both results to CheckComponent, FormatAssembly or
 * ReduceTreeNode. EditNetwork resolves chained layout offsets through the recursive ListServer
 * when bit 8 of versionInstance is set, as AddinInfo does when it overwrites.
 */
using System;
using System.Collections.Generic;
namespace MivaFen.Xamarin.Android {
    internal class DriveList {
        internal const uint rootSyncObject = 65535;
        internal const uint childReason = 65535;
        internal const uint uriLength = 65535;
        /// <summary>
        /// Shared empty result of AttachControl, so that method returns this array rather than null
        /// for an out-of-range feature index.
        /// </summary>
        internal static ushort[] timerList = new ushort[0];
        /// <summary>
        /// Finds a script entry. The outer loop runs over the caller's tags, so priority follows
        /// their order, not table order: with tags {A, B}, B at entry 0 and A at entry 3, it
        /// returns index 3 and tag A. Only this case returns true.
        /// </summary>
        internal static bool CheckDatabase(MivaFen.Graphics.Fonts.Otf.OtfFont font, uint tableTag, uint[] tags, uint tagCount, out uint scriptIndex, out uint scriptTag) {
            MivaFen.Xamarin.Android.NodeResolver list = tableTag == 1196643650 ? font.BatchBuildConfig.FreeAspect : font.ChangeMemory.FreeAspect;
            for (uint i = 0; i < tagCount; i++) {
                for (uint j = 0; j < list.ProcessSolution.Length; j++) {
                    if ((uint)list.ProcessSolution[j].JoinBookmark == tags[i]) {
                        scriptIndex = j;
                        scriptTag = tags[i];
                        return true;
                    }
                }
            }
            // Fallbacks are tried in a fixed order, each returning false but still setting a
            // usable index and tag, so false with scriptIndex other than 65535 means a fallback
            // entry was chosen.
            for (uint i = 0; i < list.ProcessSolution.Length; i++) {
                if (list.ProcessSolution[i].JoinBookmark == MivaFen.Xamarin.Android.DeviceOptions.colorHeader) {
                    scriptIndex = i;
                    scriptTag = 1145457748;
                    return false;
                }
            }
            for (uint i = 0; i < list.ProcessSolution.Length; i++) {
                MivaFen.Xamarin.Android.DeviceOptions tag = list.ProcessSolution[i].JoinBookmark;
                if (tag == (MivaFen.Xamarin.Android.DeviceOptions)1684434036) {
                    scriptIndex = i;
                    scriptTag = 1684434036;
                    return false;
                }
            }
            for (uint i = 0; i < list.ProcessSolution.Length; i++) {
                MivaFen.Xamarin.Android.DeviceOptions tag = list.ProcessSolution[i].JoinBookmark;
                if (tag == MivaFen.Xamarin.Android.DeviceOptions.firstSession) {
                    scriptIndex = i;
                    scriptTag = 1818326126;
                    return false;
                }
            }
            // Nothing matched: both outs get 65535, which DisconnectAssistant treats as no script.
            scriptIndex = 65535;
            scriptTag = 65535;
            return false;
        }
        /// <summary>
        /// Same pattern for the languages of one script: a requested tag, in caller order, gives
        /// true; otherwise the entry with value 1684434036 comes back with false. The loops are
        /// bounded by SelectMenuItem, not by the length of SaveSolution.
        /// </summary>
        internal static bool DisconnectAssistant(MivaFen.Graphics.Fonts.Otf.OtfFont font, uint tableTag, uint scriptIndex, uint[] tags, uint tagCount, out uint languageIndex) {
            if (scriptIndex != 65535) {
                MivaFen.Xamarin.Android.NodeResolver list = tableTag == 1196643650 ? font.BatchBuildConfig.FreeAspect : font.ChangeMemory.FreeAspect;
                for (uint i = 0; i < tagCount; i++) {
                    for (uint j = 0; j < list.ProcessSolution[(int)scriptIndex].ExitProject.SelectMenuItem; j++) {
                        if ((uint)list.ProcessSolution[(int)scriptIndex].ExitProject.SaveSolution[j].ResolveStore == tags[(int)i]) {
                            languageIndex = j;
                            return true;
                        }
                    }
                }
                for (uint i = 0; i < list.ProcessSolution[(int)scriptIndex].ExitProject.SelectMenuItem; i++) {
                    MivaFen.Xamarin.Android.DeviceEventArgs tag = list.ProcessSolution[(int)scriptIndex].ExitProject.SaveSolution[(int)i].ResolveStore;
                    if (tag == (MivaFen.Xamarin.Android.DeviceEventArgs)1684434036) {
                        languageIndex = i;
                        return false;
                    }
                }
            }
            languageIndex = 65535;
            return false;
        }
        /// <summary>
        /// Looks up featureTag among the features that the chosen language lists in SearchGroup and
        /// returns the index into the whole feature list, not the position within the group.
        /// languageIndex 65535 selects the script's ConnectPane entry instead of a listed language.
        /// </summary>
        internal static bool CheckComponent(MivaFen.Graphics.Fonts.Otf.OtfFont font, uint tableTag, uint scriptIndex, uint languageIndex, uint featureTag, out uint featureIndex) {
            MivaFen.Xamarin.Android.NodeResolver list = null;
            MivaFen.Xamarin.Android.CommanselneNoer features = null;
            // Callers must pass one of these two tags, since list and features stay null for any
            // other.
            if (tableTag == 1196643650) {
                list = font.BatchBuildConfig.FreeAspect;
                features = font.BatchBuildConfig.NavigateSolution;
            }
            else {
                if (tableTag == 1196445523) {
                    list = font.ChangeMemory.FreeAspect;
                    features = font.ChangeMemory.NavigateSolution;
                }
            }
            if (scriptIndex >= 0 && scriptIndex < list.ProcessSolution.Length && languageIndex >= 0 && (languageIndex < list.ProcessSolution[(int)scriptIndex].ExitProject.SaveSolution.Length || languageIndex == 65535)) {
                MivaFen.Xamarin.Android.ViewLayout language = languageIndex < list.ProcessSolution[(int)scriptIndex].ExitProject.SaveSolution.Length ? list.ProcessSolution[(int)scriptIndex].ExitProject.SaveSolution[(int)languageIndex].RebuildLine : list.ProcessSolution[(int)scriptIndex].ExitProject.ConnectPane;
                // A language without SearchGroup yields the 65535 miss, as does an out-of-range
                // script or language index.
                if (language != null && language.SearchGroup != null) {
                    ushort[] indices = language.SearchGroup;
                    int count = indices.Length;
                    for (uint i = 0; i < count; i++) {
                        ushort[] group = language.SearchGroup;
                        int index = group[(int)i];
                        if (featureTag == (uint)features.DisableNetwork[index].ChangeTemplate) {
                            featureIndex = (uint)index;
                            return true;
                        }
                    }
                }
            }
            featureIndex = 65535;
            return false;
        }
        /// <summary>
        /// Scans the whole feature list of the chosen table, ignoring script and language, and
        /// returns the first feature with the tag.
        /// </summary>
        internal static bool Replace(MivaFen.Graphics.Fonts.Otf.OtfFont font, uint tableTag, uint featureTag, out uint featureIndex) {
            MivaFen.Xamarin.Android.CommanselneNoer features = tableTag == 1196643650 ? font.BatchBuildConfig.NavigateSolution : font.ChangeMemory.NavigateSolution;
            int count = features.DisableNetwork.Length;
            for (int i = 0; i < count; i++) {
                if (featureTag == (uint)features.DisableNetwork[i].ChangeTemplate) {
                    featureIndex = (uint)i;
                    return true;
                }
            }
            featureIndex = 65535;
            return false;
        }
        /// <summary>
        /// Returns DisableSymbol of the table's CleanConfig, the same value FreeXmlFile uses as the
        /// exclusive upper bound for a lookup index.
        /// </summary>
        internal static uint CloneDockingPane(MivaFen.Graphics.Fonts.Otf.OtfFont font, uint tableTag) {
            MivaFen.Xamarin.Android.TeltanexTree lookups = tableTag == 1196643650 ? font.BatchBuildConfig.CleanConfig : font.ChangeMemory.CleanConfig;
            return lookups.DisableSymbol;
        }
        /// <summary>
        /// Returns the DisconnectRegistry array of one feature; an index past the end gives the
        /// shared empty timerList instead of throwing.
        /// </summary>
        internal static ushort[] AttachControl(MivaFen.Graphics.Fonts.Otf.OtfFont font, uint tableTag, uint featureIndex, uint reserved) {
            MivaFen.Xamarin.Android.CommanselneNoer features = tableTag == 1196643650 ? font.BatchBuildConfig.NavigateSolution : font.ChangeMemory.NavigateSolution;
            if (featureIndex < (uint)features.DisableNetwork.Length) {
                return features.DisableNetwork[(int)featureIndex].UpdatePackage.DisconnectRegistry;
            }
            return MivaFen.Xamarin.Android.DriveList.timerList;
        }
        internal static bool ShowControl(MivaFen.Graphics.Fonts.Otf.OtfFont font, uint tableTag, int[] values, ref uint index, out uint result) {
            result = 65535;
            return false;
        }
        /// <summary>
        /// Reads the required feature of an explicitly listed language. Unlike CheckComponent, it
        /// has no fallback to ConnectPane, so languageIndex 65535 gives no result.
        /// </summary>
        internal static bool FormatAssembly(MivaFen.Graphics.Fonts.Otf.OtfFont font, uint tableTag, uint scriptIndex, uint languageIndex, out uint requiredIndex, out uint requiredTag) {
            MivaFen.Xamarin.Android.CommanselneNoer features = tableTag == 1196643650 ? font.BatchBuildConfig.NavigateSolution : font.ChangeMemory.NavigateSolution;
            MivaFen.Xamarin.Android.NodeResolver list = tableTag == 1196643650 ? font.BatchBuildConfig.FreeAspect : font.ChangeMemory.FreeAspect;
            MivaFen.Xamarin.Android.ViewLayout language = null;
            if (scriptIndex >= 0 && scriptIndex < list.ProcessSolution.Length && languageIndex >= 0 && languageIndex < list.ProcessSolution[(int)scriptIndex].ExitProject.SaveSolution.Length) {
                language = list.ProcessSolution[(int)scriptIndex].ExitProject.SaveSolution[(int)languageIndex].RebuildLine;
            }
            if (language != null) {
                ushort required = language.AllocateStore;
                requiredIndex = required;
                uint tag;
                // AllocateStore 65535 means the language has no required feature, so the tag is
                // reported as 0. The method returns true only when a required index other than
                // 65535 was found.
                if (requiredIndex == 65535) {
                    tag = 0;
                }
                else {
                    ushort index = language.AllocateStore;
                    tag = (uint)features.DisableNetwork[(int)index].ChangeTemplate;
                }
                requiredTag = tag;
            }
            else {
                requiredIndex = 65535;
                requiredTag = 0;
            }
            return !(requiredIndex == 65535);
        }
        /// <summary>
        /// Adds a tag-to-index entry to featureMap for each feature of the language, overwriting
        /// existing keys. Any out-of-range languageIndex, including 65535, falls back to
        /// ConnectPane, and an out-of-range scriptIndex adds nothing.
        /// </summary>
        internal static void ReduceTreeNode(MivaFen.Graphics.Fonts.Otf.OtfFont font, uint tableTag, uint scriptIndex, uint languageIndex, Dictionary<int, int> featureMap) {
            MivaFen.Xamarin.Android.CommanselneNoer features = tableTag == 1196643650 ? font.BatchBuildConfig.NavigateSolution : font.ChangeMemory.NavigateSolution;
            MivaFen.Xamarin.Android.NodeResolver list = tableTag == 1196643650 ? font.BatchBuildConfig.FreeAspect : font.ChangeMemory.FreeAspect;
            MivaFen.Xamarin.Android.ViewLayout language = null;
            if (scriptIndex >= 0 && scriptIndex < list.ProcessSolution.Length) {
                if (languageIndex >= 0 && languageIndex < list.ProcessSolution[(int)scriptIndex].ExitProject.SaveSolution.Length) {
                    language = list.ProcessSolution[(int)scriptIndex].ExitProject.SaveSolution[(int)languageIndex].RebuildLine;
                }
                else {
                    language = list.ProcessSolution[(int)scriptIndex].ExitProject.ConnectPane;
                }
            }
            if (language != null) {
                ushort[] indices = language.SearchGroup;
                int count = indices.Length;
                // Walking backwards makes the earliest entry win on duplicate tags: group [5, 9]
                // with both features tagged T leaves featureMap[T] = 5.
                for (int i = count - 1; i >= 0; i--) {
                    ushort[] group = language.SearchGroup;
                    int index = group[i];
                    MivaFen.Xamarin.Android.Assembly feature = features.DisableNetwork[index];
                    featureMap[(int)feature.ChangeTemplate] = index;
                }
            }
        }
        /// <summary>
        /// Applies lookup lookupIndex of BatchBuildConfig, whatever table the other lookups used,
        /// through the BuilderProvider that LineList returns, with glyphs, start, length and flag
        /// packed into AddinSettings. It returns false for a lookupIndex at or past DisableSymbol.
        /// </summary>
        internal static bool FreeXmlFile(MivaFen.Graphics.Fonts.Otf.OtfFont font, int lookupIndex, int[] glyphs, int start, int length, bool flag) {
            MivaFen.Xamarin.Android.ResourceService table = font.BatchBuildConfig;
            if (lookupIndex >= table.CleanConfig.DisableSymbol) {
                return false;
            }
            MivaFen.Xamarin.Android.AddinSettings settings = new MivaFen.Xamarin.Android.AddinSettings(font, glyphs, start, length, flag);
            MivaFen.Xamarin.Android.LineList lines = new MivaFen.Xamarin.Android.LineList(table);
            MivaFen.Xamarin.Android.BuilderProvider provider = lines.CheckDatabase(lookupIndex);
            return provider.CheckDatabase(settings);
        }
        /// <summary>
        /// Calls ListDomain with a new ToolboxHelper, passing true only when ConnectMenu is exactly
        /// 1.
        /// </summary>
        internal static void DeleteEditor(MivaFen.Xamarin.Android.Deployment deployment) {
            deployment.ListDomain(new MivaFen.Xamarin.Android.BookmarkFactory.ToolboxHelper(), deployment.ConnectMenu == 1);
        }
        /// <summary>
        /// Resets every item: ShowMenu is recomputed from its DeleteEditor value by the font's
        /// SortPane, and EditNetwork is cleared to 0. ClearMenuItem does exactly this.
        /// </summary>
        internal static void CloseEditor(MivaFen.Graphics.Fonts.Otf.OtfFont font, MivaFen.Xamarin.Android.Deployment deployment) {
            MivaFen.Xamarin.Android.BuilderSettings settings = font.FormatDatabase;
            int count = deployment.ChangeMemory;
            MivaFen.Xamarin.Android.BookmarkFactory[] items = deployment.BatchBuildConfig;
            for (int i = 0; i < count; i++) {
                items[i].ShowMenu = settings.SortPane(items[i].DeleteEditor);
                items[i].EditNetwork = 0;
            }
        }
        internal static void ClearMenuItem(MivaFen.Graphics.Fonts.Otf.OtfFont font, MivaFen.Xamarin.Android.Deployment deployment) {
            MivaFen.Xamarin.Android.DriveList.CloseEditor(font, deployment);
        }
        /// <summary>
        /// Clears the offset and flags that ListServer reads, so after this call ListServer returns
        /// at once for every layout.
        /// </summary>
        internal static void AddAspect(MivaFen.Graphics.Fonts.Otf.OtfFont font, MivaFen.Xamarin.Android.Deployment deployment) {
            int count = deployment.ChangeMemory;
            for (int i = 0; i < count; i++) {
                deployment.FindCommand[i].ReduceTreeNode = 0;
                deployment.FindCommand[i].FreeXmlFile = 0;
            }
        }
        internal static void ShowMenu(MivaFen.Graphics.Fonts.Otf.OtfFont font, MivaFen.Xamarin.Android.Deployment deployment) {
        }
        /// <summary>
        /// Finishes a deployment in three steps. SearchDatabase runs first unless
        /// DisconnectDockingPane is set. Chained offsets are resolved next when bit 8 of
        /// versionInstance is set. Finally the scaled FormatAssembly term is added.
        /// </summary>
        internal static void EditNetwork(MivaFen.Graphics.Fonts.Otf.OtfFont font, MivaFen.Xamarin.Android.Deployment deployment) {
            int count = deployment.ChangeMemory;
            if (!deployment.DisconnectDockingPane) {
                deployment.SearchDatabase();
            }
            MivaFen.Xamarin.Android.ProcessLayout[] layouts = deployment.FindCommand;
            MivaFen.Xamarin.Android.TeltanexHelper helper = deployment.CheckMenuItem.childReason;
            if ((deployment.versionInstance & 8) != 0) {
                for (int i = 0; i < count; i++) {
                    // Depth 64 caps how many links one chain may follow.
                    DriveList.ListServer(layouts, count, i, helper, 64);
                }
            }
            if (font.CheckMenuItem != 0) {
                for (int i = 0; i < count; i++) {
                    if (layouts[i].FormatAssembly != 0) {
                        // Math.Round rounds halves to even: PublishVector 0.25 and FormatAssembly
                        // 10 give 2.5, which adds 2, not 3.
                        layouts[i].ShowControl += (int)Math.Round(font.PublishVector * layouts[i].FormatAssembly);
                    }
                }
            }
        }
        /// <summary>
        /// Folds the values of the layout that ReduceTreeNode points to into this one, resolving
        /// that target first so chains add up from the far end. The offset is zeroed before
        /// anything else, so each layout is handled once and revisits stop. An offset leading to
        /// count or beyond, or a depth of 0, drops the link unresolved.
        /// </summary>
        internal static void ListServer(MivaFen.Xamarin.Android.ProcessLayout[] layouts, int count, int index, MivaFen.Xamarin.Android.TeltanexHelper helper, int depth) {
            int offset = layouts[index].ReduceTreeNode;
            int flags = layouts[index].FreeXmlFile;
            if (offset == 0) {
                return;
            }
            layouts[index].ReduceTreeNode = 0;
            int target = index + offset;
            if (target >= count) {
                return;
            }
            if (depth == 0) {
                return;
            }
            DriveList.ListServer(layouts, count, target, helper, depth - 1);
            // Flag bit 2 copies a single field, chosen by direction; otherwise both fields are
            // copied, and the CloneDockingPane and AttachControl values of the layouts in between
            // are applied as a correction.
            if ((flags & 2) != 0) {
                if (PackageStream.ShowControl(helper)) {
                    layouts[index].FormatAssembly += layouts[target].FormatAssembly;
                }
                else {
                    layouts[index].ShowControl += layouts[target].ShowControl;
                }
            }
            else {
                layouts[index].ShowControl += layouts[target].ShowControl;
                layouts[index].FormatAssembly += layouts[target].FormatAssembly;
                // Example with index 5 and offset -2, so target 3: these two helper kinds subtract
                // the values of layouts 3 and 4, while the other branch adds those of layouts 4
                // and 5.
                if (helper == MivaFen.Xamarin.Android.TeltanexHelper.childReason || helper == MivaFen.Xamarin.Android.TeltanexHelper.timerList) {
                    for (int i = target; i < index; i++) {
                        layouts[index].ShowControl -= layouts[i].CloneDockingPane;
                        layouts[index].FormatAssembly -= layouts[i].AttachControl;
                    }
                }
                else {
                    for (int i = target + 1; i < index + 1; i++) {
                        layouts[index].ShowControl += layouts[i].CloneDockingPane;
                        layouts[index].FormatAssembly += layouts[i].AttachControl;
                    }
                }
            }
        }
        /// <summary>
        /// Builds a ServerLoader for provider, font and deployment and runs it over the font's
        /// CloseTemplate scope.
        /// </summary>
        internal static void CloneLine(MivaFen.Xamarin.Android.AssistantProvider provider, MivaFen.Graphics.Fonts.Otf.OtfFont font, MivaFen.Xamarin.Android.Deployment deployment) {
            MivaFen.Xamarin.Android.ClientScope scope = font.CloseTemplate;
            MivaFen.Xamarin.Android.ServerLoader loader = new MivaFen.Xamarin.Android.ServerLoader(provider, font, deployment);
            loader.CheckDatabase(scope);
        }
    }
}
