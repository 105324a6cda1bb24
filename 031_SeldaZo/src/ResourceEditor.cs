/*
 * Decodes byte sequences into codes and maps those codes to values. m_mapping says which byte
 * lengths and value bounds count as a complete code, and AllocateComponent reads codes against it.
 * m_header holds code ranges that PublishFunction and OpenStore look up by binary search, and
 * m_meta is a shared pool of values that some of those ranges point into. Ranges are added through
 * UnregisterProcess or ExtractIcon, and DeleteFile must run afterwards to sort and merge them
 * before any lookup. CheckClient, DetachDomain and AllocateRegistry each build a finished
 * instance, and a code that no local range covers is passed on to the AllocateContext parent.
 */
using System;
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;
using System.IO;

namespace SeldaZo
{
    internal partial class ResourceEditor
    {
        /// <summary>
        /// Creates all three lists here, so the read-only list properties never return null and
        /// callers can add to them straight away.
        /// </summary>
        internal ResourceEditor()
        {
            m_mapping = new List<ActivityService>();
            m_header = new List<ProcessResolver>();
            m_meta = new List<ushort>();
        }

        /// <summary>
        /// Name text for the instance; CheckClient sets it, and nothing else in this class reads
        /// it.
        /// </summary>
        private string m_dispose;
        internal string PrintResource { get { return m_dispose; } set { m_dispose = value; } }

        /// <summary>
        /// Parent editor. PublishFunction and OpenStore delegate to it when their binary search
        /// finds no local range, so a chain of editors is searched from child to root.
        /// </summary>
        private ResourceEditor m_nodeProperty;
        internal ResourceEditor AllocateContext { get { return m_nodeProperty; } set { m_nodeProperty = value; } }

        /// <summary>
        /// DetachDomain always sets this to true, and CheckClient copies its flag into it.
        /// </summary>
        private bool m_tmp_hex_debug;
        internal bool LoadView { get { return m_tmp_hex_debug; } set { m_tmp_hex_debug = value; } }

        /// <summary>
        /// Byte-length rules for AllocateComponent: an entry matches when DeleteBookmark equals the
        /// number of bytes read and the value lies within DeleteConnection..OrderAssistant
        /// inclusive.
        /// </summary>
        private List<ActivityService> m_mapping;
        internal List<ActivityService> FormatResource { get { return m_mapping; } }

        /// <summary>
        /// Code ranges keyed by DeleteConnection (start) and PrintResource (which the lookups treat
        /// as the inclusive end). AllocateContext gives the kind and LoadView gives the destination
        /// or an index into m_meta. Lookups binary-search this list, so it must be sorted by
        /// DeleteFile first.
        /// </summary>
        private List<ProcessResolver> m_header;
        internal List<ProcessResolver> JoinNode { get { return m_header; } }

        /// <summary>
        /// Value pool shared by the ranges. For handlerToken ranges, code minus start plus LoadView
        /// indexes one value here. For dataCount ranges, LoadView points at a count that is
        /// followed by that many values.
        /// </summary>
        private List<ushort> m_meta;
        internal List<ushort> ChangeActivity { get { return m_meta; } }

        /// <summary>
        /// Appends to the pool unless it already holds 65536 entries, the number of indices a
        /// ushort LoadView can address. Returns false when the value was not stored.
        /// </summary>
        private bool QuoteBuilder(ushort _dues)
        {
            if (this.m_meta.Count >= 65536)
                return false;

            m_meta.Add(_dues);
            return true;
        }

        /// <summary>
        /// Adds range ecma..gamut mapped to supp2 onward, and ignores reversed ranges. A range
        /// whose span exceeds 16383 is split recursively, with the destination advanced by the same
        /// 16383. For example, 0..40000 gives 0..16383 at supp2, then 16383..32766 at supp2+16383,
        /// then 32766..40000 at supp2+32766.
        /// </summary>
        internal void UnregisterProcess(ushort ecma, ushort gamut, PluginToken supp1, ushort supp2)
        {
            if (ecma > gamut)
                return;

            // The span test means ecma+16383 is below gamut, so that sum cannot wrap past 65535;
            // only supp2+16383 can wrap in the ushort cast.
            if (gamut - ecma > 16383)
            {
                UnregisterProcess(ecma, (ushort)(ecma + 16383), supp1, supp2);
                UnregisterProcess((ushort)(ecma + 16383), gamut, supp1, (ushort)(supp2 + 16383));
                return;
            }

            var rg = new ProcessResolver();
            rg.DeleteConnection = ecma;
            rg.OrderAssistant = (ushort)(gamut - ecma);
            rg.AllocateContext = supp1;
            rg.LoadView = supp2;

            m_header.Add(rg);
        }

        /// <summary>
        /// Gives a single code (ecma == gamut) the activeCancel kind and a wider range the
        /// optionsHandle kind, then adds it as a direct destination mapping.
        /// </summary>
        internal void ExtractIcon(ushort ecma, ushort gamut, ushort supp2)
        {
            UnregisterProcess(ecma, gamut, (gamut - ecma == 0 ? PluginToken.activeCancel : PluginToken.optionsHandle), supp2);
        }

        /// <summary>
        /// Sorts m_header with the ProcessResolver.FormatResource comparison and then folds
        /// neighbouring entries in place. i1 marks the last kept entry and i2 the entry being read,
        /// and each i2 is either merged into i1 or copied to the slot after i1. Lists with zero or
        /// one entry are left unchanged.
        /// </summary>
        internal void DeleteFile()
        {
            if (m_header.Count <= 1)
                return;

            m_header.Sort(ProcessResolver.FormatResource);

            int i1 = 0;
            int i2 = 1;
            ProcessResolver rg2;

            while (i2 < m_header.Count)
            {
                rg2 = m_header[i2];
                // dataCount entries are never merged; they are always kept as their own entry.
                if (rg2.AllocateContext == PluginToken.dataCount)
                {
                    m_header[++i1] = m_header[i2];
                }
                else if (m_header[i1].PrintResource + 1 == m_header[i2].DeleteConnection)
                {
                    // Checks that the destinations continue too: the kept range's last destination
                    // plus one must equal the next range's first destination.
                    if (m_header[i1].PrintResource - m_header[i1].DeleteConnection + m_header[i1].LoadView + 1 == m_header[i2].LoadView)
                    {
                        // Example: 10..10 to 100 (activeCancel) followed by 11..11 to 101 becomes
                        // one optionsHandle range 10..11 to 100..101, as long as the merged span
                        // stays within 16383.
                        if (m_header[i1].AllocateContext == PluginToken.activeCancel || m_header[i1].AllocateContext == PluginToken.optionsHandle)
                        {
                            if (m_header[i2].PrintResource - m_header[i1].DeleteConnection <= 16383)
                            {
                                m_header[i1].AllocateContext = PluginToken.optionsHandle;
                                m_header[i1].OrderAssistant = (ushort)(m_header[i2].PrintResource - m_header[i1].DeleteConnection);

                                i2++;
                                continue;
                            }
                        }

                        // A handlerToken range grows by one code when the next single code's value
                        // can be appended to m_meta. If the pool is full, the next entry is kept
                        // separate.
                        if (m_header[i1].AllocateContext == PluginToken.handlerToken)
                        {

                            if (m_header[i2].AllocateContext == PluginToken.activeCancel)
                            {
                                if (m_header[i2].PrintResource - m_header[i1].DeleteConnection <= 16383)
                                {
                                    if (QuoteBuilder(m_header[i2].LoadView))
                                    {
                                        m_header[i1].OrderAssistant = (ushort)(m_header[i2].PrintResource - m_header[i1].DeleteConnection);

                                        i2++;
                                        continue;
                                    }
                                    else
                                    {
                                        m_header[++i1] = m_header[i2];
                                        i2++;
                                        continue;
                                    }
                                }
                            }
                        }

                        // An optionsHandle range that follows a handlerToken range is kept
                        // separate, because one range cannot mix pool indices with direct
                        // destinations.
                        if (m_header[i1].AllocateContext == PluginToken.handlerToken)
                        {
                            if (m_header[i2].AllocateContext == PluginToken.optionsHandle)
                            {
                                m_header[++i1] = m_header[i2];
                                i2++;
                                continue;
                            }
                        }
                        m_header[++i1] = m_header[i2];
                    }
                    else
                    {
                        if (m_header[i1].AllocateContext == PluginToken.activeCancel)
                        {
                            if (m_header[i2].AllocateContext == PluginToken.activeCancel)
                            {
                                if (!(QuoteBuilder(m_header[i1].LoadView) | QuoteBuilder(m_header[i2].LoadView)))
                                {
                                    m_header[i1].AllocateContext = PluginToken.handlerToken;
                                    m_header[i1].OrderAssistant = (ushort)(m_header[i2].PrintResource - m_header[i1].DeleteConnection);
                                    m_header[i1].LoadView = (ushort)(m_meta.Count - 2);
                                    i2++;
                                    continue;
                                }
                                else
                                {
                                    m_header[++i1] = m_header[i2];
                                    i2++;
                                    continue;
                                }
                            }
                        }


                        if (m_header[i1].AllocateContext == PluginToken.handlerToken)
                        {
                            if (m_header[i2].AllocateContext == PluginToken.activeCancel)
                            {
                                if (m_header[i2].PrintResource - m_header[i1].DeleteConnection <= 16383)
                                {
                                    if (!QuoteBuilder(m_header[i2].LoadView))
                                    {
                                        m_header[i1].OrderAssistant = (ushort)(m_header[i2].PrintResource - m_header[i1].DeleteConnection);
                                        i2++;
                                        continue;
                                    }
                                    else
                                    {
                                        m_header[++i1] = m_header[i2];
                                        i2++;
                                        continue;
                                    }
                                }
                            }
                        }

                        m_header[++i1] = m_header[i2];
                    }
                }
                else
                {
                    // Ranges that are not adjacent to the kept one are carried over unchanged.
                    m_header[++i1] = m_header[i2];
                }

                i2++;
            }
        }

        /// <summary>
        /// Reads up to four bytes from ecma at offset gamut as a big-endian key. After each byte it
        /// scans m_mapping for an entry of that byte length whose bounds hold the key. Example:
        /// bytes 0x01 0x23 with only a two-byte entry 0..0xFFFF find no match after one byte, then
        /// return 0x0123 with supp2 = 2.
        /// </summary>
        internal int AllocateComponent(byte[] ecma, int gamut, out int supp2)
        {
            int chave_completa = 0;
            int parcial;


            int limite = Math.Min(ecma.Length - gamut, 4);
            for (int j = 0; j < limite; j++)
            {
                chave_completa = (chave_completa << 8) | ecma[j + gamut];
                parcial = 0;
                while (parcial < m_mapping.Count)
                {
                    if (m_mapping[parcial].DeleteBookmark == j + 1 && chave_completa >= m_mapping[parcial].DeleteConnection)
                        if (chave_completa <= m_mapping[parcial].OrderAssistant)
                        {
                            supp2 = j + 1;
                            return chave_completa;
                        }
                    parcial++;
                }
            }
            // No match within four bytes, or an offset at or past the end of the array, yields
            // code 0 and a consumed length of 1, so the caller still advances.
            supp2 = 1;
            return 0;

        }

        /// <summary>
        /// Binary search for the range containing ecma. The result is code minus start plus
        /// LoadView, so code 13 in range 10..20 with LoadView 100 gives 103.
        /// </summary>
        internal int PublishFunction(int ecma)
        {
            int i1 = 0;
            int i2 = m_header.Count - 1;
            while (i1 <= i2)
            {
                var halfpoint = (i1 + i2) >> 1;

                if (ecma < m_header[halfpoint].DeleteConnection)
                    i2 = halfpoint - 1;
                else if (ecma > m_header[halfpoint].PrintResource)
                    i1 = halfpoint + 1;
                else
                {
                    var result = ecma - m_header[halfpoint].DeleteConnection + m_header[halfpoint].LoadView;


                    // For handlerToken ranges that sum is a pool index, and the stored value is
                    // returned instead. An index outside the pool gives -1.
                    if (m_header[halfpoint].AllocateContext == PluginToken.handlerToken)
                    {
                        if (result < 0 || result >= this.m_meta.Count)
                            return -1;
                        return this.m_meta[result];
                    }
                    else
                        if (m_header[halfpoint].AllocateContext == PluginToken.dataCount)
                            return -1;
                        else
                            return result;
                }
            }

            // If no local range covers the code, the parent decides; without a parent the result
            // is -1.
            if (m_nodeProperty != null)
                return m_nodeProperty.PublishFunction(ecma);
            else
                return -1;
        }

        /// <summary>
        /// Like PublishFunction, but writes the results into gamut and returns how many were
        /// written. A found code writes at least gamut[0], so gamut needs room for one entry. A
        /// miss with no parent returns 0.
        /// </summary>
        internal int OpenStore(int ecma, int[] gamut)
        {
            int index1 = 0;
            int index2 = m_header.Count - 1;
            int res, i, lim;
            while (index1 <= index2)
            {
                var halfpoint = (index1 + index2) >> 1;

                if (ecma < m_header[halfpoint].DeleteConnection)
                    index2 = halfpoint - 1;
                else if (ecma > m_header[halfpoint].PrintResource)
                    index1 = halfpoint + 1;
                else
                {
                    res = ecma - m_header[halfpoint].DeleteConnection + m_header[halfpoint].LoadView;

                    if (m_header[halfpoint].AllocateContext == PluginToken.handlerToken)
                    {
                        if (res < 0 || res >= this.m_meta.Count)
                            return 0;
                        gamut[0] = this.m_meta[res];
                        return 1;
                    }
                    else
                        if (m_header[halfpoint].AllocateContext == PluginToken.dataCount)
                        {
                            // LoadView points at a count in m_meta, and the values follow it. The
                            // count is clamped to the values left in the pool and to gamut's
                            // length. Example: m_meta[5] = 3 copies m_meta[6..8] and returns 3.
                            lim = (int)m_header[halfpoint].LoadView;

                            if (lim >= m_meta.Count)
                                return 0;

                            int count = m_meta[lim];
                            count = Math.Min(count, m_meta.Count - lim - 1);
                            count = Math.Min(count, gamut.Length);

                            for (i = 0; i < count; i++)
                            {
                                gamut[i] = this.m_meta[lim + i + 1];
                            }
                            return count;
                        }
                        else
                        {
                            gamut[0] = res;
                            return 1;
                        }
                }
            }

            if (m_nodeProperty != null)
                return m_nodeProperty.OpenStore(ecma, gamut);

            return 0;
        }

        /// <summary>
        /// Builds an identity map in which every code 0..0xFFFF maps to itself. The single
        /// m_mapping entry is built from gamut and the bounds 0 and 0xFFFF. ExtractIcon splits the
        /// full range into optionsHandle chunks, each chunk's destination equal to its start, and
        /// DeleteFile then sorts them.
        /// </summary>
        internal static ResourceEditor CheckClient(bool ecma, int gamut)
        {
            var _data = new ResourceEditor();
            _data.PrintResource = ProcessEditor.RebuildConfig(144) + (ecma == true ? ProcessEditor.RebuildConfig(166) : ProcessEditor.RebuildConfig(163));
            _data.LoadView = ecma;
            _data.FormatResource.Add(new ActivityService((ushort)gamut, 0, 0xFFFF));
            _data.ExtractIcon(0, 0xFFFF, 0);
            _data.DeleteFile();

            return _data;
        }
        /// <summary>
        /// Builds an editor from the token stream in ecma's decoded content. Keyword tokens switch
        /// between a width-rule section and two range sections. Tokens inside a section are stored
        /// in parms as (value, byte length) pairs, so two tokens fill four slots and three tokens
        /// fill six. DeleteFile runs at the end to sort and merge what was added.
        /// </summary>
        internal static ResourceEditor DetachDomain(PdfCosStream ecma)
        {
            var _data = new ResourceEditor();
            _data.LoadView = true;

            var buffer = new byte[16384];
            bool isidrange = false;
            bool isbfrange = false;
            bool iswidths = false;
            var blck = ecma.DecodedStream as PdfBlockStream;
            bool _b = false;
            int l = 0;
            int i = 0;

            var parms = new ushort[128];

            Toolbox lex = new Toolbox(blck);
            WindowType id = WindowType.rootPath;
            while (_b == false)
            {
                // Parsing stops on a negative length or a rootPath token id. The keywords are
                // compared against trimmed UTF-8 text of the token.
                l = lex.JoinNode(buffer, out id);
                if (l < 0 || id == WindowType.rootPath)
                {
                    _b = true;
                    break;
                }

                var word = System.Text.Encoding.UTF8.GetString(buffer, 0, l).Trim();

                if (word == ProcessEditor.RebuildConfig(169))
                {
                    iswidths = true;
                    i = 0;
                }
                else if (word == ProcessEditor.RebuildConfig(208))
                {
                    iswidths = false;
                }
                else if (word == ProcessEditor.RebuildConfig(243))
                {
                    isidrange = true;
                    i = 0;
                }
                else if (word == ProcessEditor.RebuildConfig(268))
                {
                    isbfrange = true;
                    i = 0;
                }
                else if (word == ProcessEditor.RebuildConfig(295))
                {
                    isidrange = false;
                }
                else if (word == ProcessEditor.RebuildConfig(316))
                {
                    isbfrange = false;
                }
                else if (iswidths)
                {
                    parms[i++] = ConnectPartition(buffer, l);
                    parms[i++] = (ushort)l;

                    if (i == 4)
                    {
                        _data.FormatResource.Add(new ActivityService(parms[1], parms[0], parms[2]));
                        i = 0;
                    }
                }
                else if (isidrange || isbfrange)
                {
                    // childOutput tokens are taken as raw one- or two-byte values, and any other
                    // token is read as decimal digits. The ushort cast keeps only the low 16 bits,
                    // so 70000 becomes 4464.
                    if (id == WindowType.childOutput)
                        parms[i++] = ConnectPartition(buffer, l);
                    else
                        parms[i++] = (ushort)TestDialog(buffer, l);

                    parms[i++] = (ushort)l;

                    // In an isidrange section, two tokens add one single-code activeCancel range
                    // from the first value to the second.
                    if (i == 4)
                    {
                        if (isidrange)
                        {
                            _data.UnregisterProcess(parms[0], parms[0], PluginToken.activeCancel, parms[2]);
                            i = 0;
                        }
                        else if (!isbfrange)
                        {
                            i = 0;
                        }
                    }

                    // In an isbfrange section, three tokens add the range first..second, mapped
                    // from the third value onward as optionsHandle.
                    if (i == 6)
                    {
                        if (isbfrange)
                        {
                            _data.UnregisterProcess(parms[0], parms[2], PluginToken.optionsHandle, parms[4]);
                        }

                        i = 0;
                    }
                }
            }
            _data.DeleteFile();
            return _data;
        }

        /// <summary>
        /// Reads one whitespace-delimited token into gamut and returns its length. Leading spaces,
        /// LF, CR and tabs are skipped, and the first whitespace byte after the token ends it and
        /// is consumed. The token also ends at the end of the stream or when gamut is full.
        /// </summary>
        private static int IncreaseDomain(Stream ecma, byte[] gamut)
        {
            int place = 0;
            int _res = 0;
            bool invalid = false;

            while (place < gamut.Length)
            {
                _res = ecma.ReadByte();

                if (_res == -1)
                    break;

                if (_res == (int)32 || _res == (int)10 || _res == (int)13 || _res == (int)9)
                {
                    if (invalid == true)
                        break;
                    else
                        continue;
                }

                gamut[place++] = (byte)_res;
                invalid = true;
            }
            return place;
        }

        /// <summary>
        /// Big-endian value of a one- or two-byte token, so 0x12 0x34 gives 4660. Any other length
        /// gives 0.
        /// </summary>
        private static ushort ConnectPartition(byte[] ecma, int gamut)
        {
            ushort res = 0;

            if (gamut == 1)
            {
                res = ecma[0];
            }
            else if (gamut == 2)
            {
                res = (ushort)(256 * ecma[0] + ecma[1]);
            }
            return res;
        }

        /// <summary>
        /// Decimal value of ASCII digits, read from the last digit back: "123" gives 3 + 20 + 100.
        /// Non-digit bytes are not checked, and length 0 gives 0.
        /// </summary>
        private static int TestDialog(byte[] ecma, int gamut)
        {
            int val = 0;
            int placeval = 1;
            for (int i = gamut - 1; i >= 0; i--)
            {
                val += ((ecma[i] - 48) * placeval);
                placeval *= 10;
            }

            return val;
        }

        /// <summary>
        /// Returns a predefined editor chosen by name. It first switches on length, then tests one
        /// character at a position that every name of that length has, and only then compares the
        /// full string. Some factories are reachable from more than one name.
        /// </summary>
        internal static ResourceEditor AllocateRegistry(string ecma)
        {
            if (ecma != null)
            {
                int _h = ecma.Length;

                #region Tree

                switch (_h)
                {
                    case 15:
                        if (ecma[4] == 'C')
                        {
                            if (ecma == ProcessEditor.RebuildConfig(403))
                                return ClearXmlFile();
                        }
                        else if (ecma[4] == 'J')
                        {
                            if (ecma == ProcessEditor.RebuildConfig(434))
                                return GenerateXmlFile();
                        }
                        else if (ecma[4] == 'b')
                        {
                            if (ecma == ProcessEditor.RebuildConfig(372))
                                return FreeBitmap();
                        }
                        break;
                    case 18:
                        if (ecma[7] == 'J')
                        {
                            if (ecma == ProcessEditor.RebuildConfig(465) || ecma == ProcessEditor.RebuildConfig(502))
                                return SavePartition();
                        }
                        else if (ecma[7] == 'K')
                        {
                            if (ecma == ProcessEditor.RebuildConfig(539))
                                return DisconnectProcess();
                        }
                        break;
                    case 12:
                        if (ecma[4] == 'm')
                        {
                            if (ecma == ProcessEditor.RebuildConfig(676))
                                return RegisterContext();
                        }
                        else if (ecma[4] == 'p')
                        {
                            if (ecma == ProcessEditor.RebuildConfig(651))
                                return NavigateDialog();
                        }
                        else if (ecma[4] == 's')
                        {
                            if (ecma == ProcessEditor.RebuildConfig(601) || ecma == ProcessEditor.RebuildConfig(626))
                                return QuoteIcon();
                        }
                        else if (ecma[4] == 'v')
                        {
                            if (ecma == ProcessEditor.RebuildConfig(576))
                                return IncreaseComponent();
                        }
                        break;
                    case 13:
                        if (ecma[4] == 'G')
                        {
                            if (ecma == ProcessEditor.RebuildConfig(728))
                                return ReplaceFunction();
                            if (ecma == ProcessEditor.RebuildConfig(755))
                                return TestCommand();
                        }
                        else if (ecma[4] == 'K')
                        {
                            if (ecma == ProcessEditor.RebuildConfig(782))
                                return HideNode();
                        }
                        else if (ecma[4] == 's')
                        {
                            if (ecma == ProcessEditor.RebuildConfig(701))
                                return FormatMenu();
                        }
                        break;
                    case 14:
                        if (ecma[4] == 'C')
                        {
                            if (ecma == ProcessEditor.RebuildConfig(809))
                                return JoinXmlFile();
                        }
                        else if (ecma[4] == 'G')
                        {
                            if (ecma == ProcessEditor.RebuildConfig(838))
                                return QuoteDialog();
                        }
                        else if (ecma[4] == 'J')
                        {
                            if (ecma == ProcessEditor.RebuildConfig(867))
                                return GenerateXmlFile();
                            if (ecma == ProcessEditor.RebuildConfig(896))
                                return IncreaseFile();
                        }
                        else if (ecma[4] == 'K')
                        {
                            if (ecma == ProcessEditor.RebuildConfig(925))
                                return ReduceCondition();
                        }
                        break;
                    case 10:
                        if (ecma[1] == 'E')
                        {
                            if (ecma == ProcessEditor.RebuildConfig(975))
                                return DisableComponent();
                            if (ecma == ProcessEditor.RebuildConfig(996))
                                return ReduceContext();
                        }
                        else if (ecma[1] == 'G')
                        {
                            if (ecma == ProcessEditor.RebuildConfig(954))
                                return ToggleConnection();
                        }
                        else if (ecma[1] == 'K')
                        {
                            if (ecma == ProcessEditor.RebuildConfig(1017))
                                return CloseTreeNode();
                        }
                        break;
                    case 8:
                        if (ecma[7] == 'H')
                        {
                            if (ecma == ProcessEditor.RebuildConfig(1061))
                                return CopyMenu();
                        }
                        else if (ecma[7] == 'V')
                        {
                            if (ecma == ProcessEditor.RebuildConfig(1078))
                                return CopyMenu();
                        }
                        break;
                    case 16:
                        if (ecma == ProcessEditor.RebuildConfig(339))
                            return IncreaseEditor();
                        break;
                    case 11:
                        if (ecma == ProcessEditor.RebuildConfig(1038))
                            return ToggleConnection();
                        break;
                    case 17:
                        if (ecma == ProcessEditor.RebuildConfig(1095))
                            return DisposeProcess();
                        break;
                }
                #endregion
            }

            // Reached for null, for a name of unknown length and for any name that fails the full
            // comparison. The message includes the name.
            throw new NotSupportedException(ProcessEditor.RebuildConfig(1130) + ecma + ProcessEditor.RebuildConfig(1149));
        }
    }
}
