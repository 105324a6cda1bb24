/*
 * Parses a subtable made of a type word, an offset to a NodeStream and a counted list of offsets
 * to rule lists, then uses it to rewrite UInt16 sequences. CloneComponent seeks to each offset
 * relative to its entry position and fills variableList with one MenuItemResolver array per
 * offset. SortOutline asks sessionAvailable which list applies to each value and tries that list's
 * rules on the values that follow. On a match it emits values passed through editors taken from
 * DisableAssistant.EditStore.CopyXmlFile.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.Android
{
    internal class AspectCollection : EditorCollection
    {
        /// <summary>
        /// Its CheckDeployment result picks the rule list in variableList for a value, and -1 is
        /// treated as no match.
        /// </summary>
        NodeStream sessionAvailable;
        /// <summary>
        /// Indexed like the offset list, and an entry stays null where its offset is zero.
        /// </summary>
        MenuItemResolver[][] variableList;

        internal AspectCollection()
        {
        }

        internal NodeStream CloseNetwork
        {
            get
            {
                return this.sessionAvailable;
            }
        }
        internal MenuItemResolver[][] RegisterXmlFile
        {
            get
            {
                return this.variableList;
            }
        }

        internal static AspectCollection CloneComponent(Stream versionCache)
        {
            // Every offset read below is relative to this position. That position is the start of
            // the type word, because the caller rewinds before calling.
            long pos = versionCache.Position;

            AspectCollection ret = new AspectCollection();

            //type
            ret.address = OtfTable.ToggleEmulator(versionCache, ref ret.isValid);

            UInt16 context_rules_begin_16 = OtfTable.ToggleEmulator(versionCache, ref ret.isValid);

            UInt16 contextual_total = OtfTable.ToggleEmulator(versionCache, ref ret.isValid);

            UInt16[] contextuals = new UInt16[contextual_total];
            OtfTable.ExtractPartition(versionCache, contextuals, ref ret.isValid);

            // Every header field is read before this first seek, since seeking gives up the
            // sequential read position.
            if (context_rules_begin_16 > 0)
            {
                long res = versionCache.Seek(pos + context_rules_begin_16, SeekOrigin.Begin);

                ret.sessionAvailable = NodeStream.UnregisterAssembly(versionCache);
            }

            ret.variableList = new MenuItemResolver[contextual_total][];
            for (int i = 0; i < contextual_total; i++)
            {
                if (contextuals[i] != 0)
                {
                    long res = versionCache.Seek(pos + contextuals[i], SeekOrigin.Begin);

                    UInt16 rule_set_total = OtfTable.ToggleEmulator(versionCache, ref ret.isValid);

                    UInt16[] rule_sets = new UInt16[rule_set_total];
                    OtfTable.ExtractPartition(versionCache, rule_sets, ref ret.isValid);

                    ret.variableList[i] = new MenuItemResolver[rule_set_total];
                    for (int j = 0; j < rule_set_total; j++)
                    {
                        // Rule offsets count from the rule list, not from the subtable. With pos
                        // 100, contextuals[i] 20 and rule_sets[j] 6, the seek goes to 126.
                        res = versionCache.Seek(pos + contextuals[i] + rule_sets[j], SeekOrigin.Begin);

                        ret.variableList[i][j] = MenuItemResolver.UnregisterAssembly(versionCache);
                    }
                }
            }

            return ret;
        }

        internal override Boolean DisconnectMemory(Int32 value)
        {
            return sessionAvailable.DisconnectMemory(value);
        }

        internal override UInt16[] SortOutline(params UInt16[] values)
        {
            List<UInt16> ret = new List<UInt16>(values.Length);

            Boolean found;

            for (int i = 0; i < values.Length; i++)
            {
                found = false;

                Int32 idx = sessionAvailable.CheckDeployment(values[i]);
                if (idx != -1 && idx < variableList.Length)
                {

                    MenuItemResolver[] rules = variableList[idx];

                    foreach (MenuItemResolver rs in rules)
                    {
                        int j, k;
                        // The value at i is already matched through sessionAvailable, so
                        // ConnectSelection is compared with the values after it. If the values run
                        // out first, j stays short and the rule fails.
                        for (j = 0, k = i + 1; k < values.Length && j < rs.ConnectSelection.Length; j++, k++)
                        {
                            if (values[k] != rs.ConnectSelection[j])
                                break;
                        }

                        if (j == rs.ConnectSelection.Length)
                        {
                            Int32[] lookups = rs.ExtractQueue;

                            for (j = 0; j < lookups.Length; j += 2)
                            {

                                int input_index = lookups[j];
                                int lookup_code = lookups[j + 1];

                                // Index 0 names values[i], and index n names
                                // ConnectSelection[n-1], which equals values[i+n] after a match.
                                // Pairs outside that range emit nothing.
                                if (input_index < 0 || input_index > rs.ConnectSelection.Length)
                                    continue;

                                int ch = input_index == 0 ? values[i] : rs.ConnectSelection[input_index - 1];

                                DirectoryEditor editor = LookupEditor(DisableAssistant.EditStore.CopyXmlFile, lookup_code);
                                if (editor != null)
                                    ch = (Char)editor.FormatActivity(ch);
                                // Each pair emits one value, so a match of three values with a
                                // single pair shrinks to one output value.
                                ret.Add((UInt16)ch);
                            }

                            found = true;
                            // Skips the matched values. With i at 0 and two entries in
                            // ConnectSelection, i becomes 2 and the loop's increment resumes at 3.
                            // The break keeps only the first matching rule.
                            i = i + rs.ConnectSelection.Length;
                            break;
                        }
                    }
                }

                if (!found)
                    ret.Add(values[i]);
            }

            return ret.ToArray();
        }
        private static DirectoryEditor LookupEditor(System.Collections.IList lookups, int code)
        {
            if (lookups == null || code < 0 || code >= lookups.Count)
                return null;
            return lookups[code] as DirectoryEditor;
        }
        public override string ToString()
        {
            return "AspectCollection";
        }
    }
}
