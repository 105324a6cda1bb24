/*
 * Parses a subtable like AspectCollection's, but with an extra offset to a BookmarkLayout, and
 * rewrites UInt16 sequences by class rather than by raw value. sessionAvailable only decides
 * whether a value can start a match. BookmarkLayout.DisableDrive then maps that value to the index
 * of a rule list, and each following value is mapped the same way and compared with the rule's
 * ConnectSelection. Matches emit values passed through editors from
 * DisableAssistant.EditStore.CopyXmlFile, which the caller sets after RemoveEmulator returns.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.Android
{
    internal class ServerInfo : EditorCollection
    {
        NodeStream sessionAvailable;
        /// <summary>
        /// DisableDrive maps a value to a class number, which is used both to pick a rule list and
        /// to compare with rule entries.
        /// </summary>
        BookmarkLayout parentContainer;
        MenuItemResolver[][] variableList;

        internal ServerInfo()
        {
        }

        internal BookmarkLayout NavigateComponent
        {
            get
            {
                return this.parentContainer;
            }
        }
        internal MenuItemResolver[][] RegisterXmlFile
        {
            get
            {
                return this.variableList;
            }
        }

        internal static ServerInfo RemoveEmulator(Stream versionCache)
        {
            // Header order is type, NodeStream offset, BookmarkLayout offset, list count, then the
            // list offsets, all relative to this position.
            long pos = versionCache.Position;

            ServerInfo ret = new ServerInfo();

            //type
            ret.address = OtfTable.ToggleEmulator(versionCache, ref ret.isValid);

            UInt16 context_rules_begin_16 = OtfTable.ToggleEmulator(versionCache, ref ret.isValid);
            UInt16 class_def_begin_16 = OtfTable.ToggleEmulator(versionCache, ref ret.isValid);
            UInt16 contextual_total = OtfTable.ToggleEmulator(versionCache, ref ret.isValid);

            UInt16[] contextuals = new UInt16[contextual_total];
            OtfTable.ExtractPartition(versionCache, contextuals, ref ret.isValid);

            if (context_rules_begin_16 > 0)
            {
                long pos4 = versionCache.Seek(pos + context_rules_begin_16, SeekOrigin.Begin);

                ret.sessionAvailable = NodeStream.UnregisterAssembly(versionCache);
            }

            // SortOutline needs parentContainer for any value accepted by sessionAvailable, so it
            // expects this offset to be nonzero.
            if (class_def_begin_16 > 0)
            {
                long pos3 = versionCache.Seek(pos + class_def_begin_16, SeekOrigin.Begin);
                ret.parentContainer = BookmarkLayout.UnregisterAssembly(versionCache);
            }

            ret.variableList = new MenuItemResolver[contextual_total][];
            for (int i = 0; i < contextual_total; i++)
            {
                if (contextuals[i] != 0)
                {
                    long pos2 = versionCache.Seek(pos + contextuals[i], SeekOrigin.Begin);
                    UInt16 rule_set_total = OtfTable.ToggleEmulator(versionCache, ref ret.isValid);

                    UInt16[] rule_sets = new UInt16[rule_set_total];
                    OtfTable.ExtractPartition(versionCache, rule_sets, ref ret.isValid);

                    ret.variableList[i] = new MenuItemResolver[rule_set_total];
                    for (int j = 0; j < rule_set_total; j++)
                    {
                        // Rule offsets are measured from the rule list: pos 50, contextuals[i] 10
                        // and rule_sets[j] 4 seek to 64.
                        long pos1 = versionCache.Seek(pos + contextuals[i] + rule_sets[j], SeekOrigin.Begin);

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
                int idx = sessionAvailable.CheckDeployment(values[i]);
                if (idx != -1)
                {
                    // The index from sessionAvailable is only a gate, and the rule list comes from
                    // the class of the value.
                    int idx2 = parentContainer.DisableDrive(values[i]);
                    // The null test skips lists whose offset was zero.
                    if (idx2 != -1 && idx2 < variableList.Length && variableList[idx2] != null)
                    {
                        MenuItemResolver[] rules = variableList[idx2];

                        foreach (MenuItemResolver rs in rules)
                        {
                            int j, k;
                            for (j = 0, k = i + 1; k < values.Length && j < rs.ConnectSelection.Length; j++, k++)
                            {
                                // Reusing idx2 here is harmless because rules already holds the
                                // chosen list. For example, if values[i+1] maps to class 4, a rule
                                // whose ConnectSelection starts with 4 keeps matching.
                                idx2 = parentContainer.DisableDrive(values[k]);
                                if (idx2 != rs.ConnectSelection[j])
                                    break;
                            }

                            if (j == rs.ConnectSelection.Length)
                            {
                                Int32[] lookups = rs.ExtractQueue;

                                for (j = 0; j < lookups.Length; j += 2)
                                {

                                    int input_index = lookups[j];
                                    int lookup_code = lookups[j + 1];

                                    // Pairs with an index below zero or past the matched span emit
                                    // nothing.
                                    if (input_index < 0 || input_index > rs.ConnectSelection.Length)
                                        continue;

                                    // For index > 0 this takes the matched glyph from values,
                                    // not the class value stored in the rule.
                                    int ch = values[i + input_index];

                                    DirectoryEditor editor = LookupEditor(DisableAssistant.EditStore.CopyXmlFile, lookup_code);
                                    if (editor != null)
                                        ch = (Char)editor.FormatActivity(ch);
                                    // One output per pair, so the emitted count follows the pair
                                    // list, not the matched length.
                                    ret.Add((UInt16)ch);
                                }

                                found = true;
                                // Jumps past the matched values, and the loop's increment moves to
                                // the first value after the span. The break means the first
                                // matching rule in list order wins.
                                i = i + rs.ConnectSelection.Length;
                                break;
                            }
                        }
                    }
                }

                // Values that start no match are copied through unchanged.
                if (!found)
                    ret.Add(values[i]);
            }

            return ret.ToArray();
        }
        /// <summary>
        /// Returns null for a null list, an out-of-range code or a non-editor entry, which leaves
        /// the value unchanged.
        /// </summary>
        private static DirectoryEditor LookupEditor(System.Collections.IList lookups, int code)
        {
            if (lookups == null || code < 0 || code >= lookups.Count)
                return null;
            return lookups[code] as DirectoryEditor;
        }
        public override string ToString()
        {
            return "ServerInfo";
        }
    }
}
