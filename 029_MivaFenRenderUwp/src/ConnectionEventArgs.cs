/*
 * Maps PDF content-string bytes to character identifiers through a CMap-style table: codespace
 * entries decide how many bytes make one code, and sorted ranges turn each code into one result or
 * a list of results. A map is filled in one of three ways: ReplaceEditor parses a CMap stream,
 * DeployPackage builds an identity map, or RegisterFile picks a predefined builder by name. Ranges
 * are added through FindXmlFile or DisconnectQueue in any order. CloneFunction must then sort and
 * merge them, because the lookups DeleteVector and ViewActivator binary-search the list. Values
 * that don't follow arithmetically from a range's base are kept out of line in messageList and
 * addressed by index. A lookup that misses in this map falls through to the parent map in
 * handlerInstance.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Render.Uwp
{
    // Holds the encoding mapping tables.
    internal partial class ConnectionEventArgs
    {
        /// <summary>
        /// Name of the map, exposed as UnregisterNetwork; DeployPackage sets it to "Identity-H" or
        /// "Identity-V".
        /// </summary>
        string keywordsSet;
        /// <summary>
        /// Parent map, exposed as FormatDomain; DeleteVector and ViewActivator recurse into it when
        /// no local range holds the code, and null ends the chain.
        /// </summary>
        ConnectionEventArgs handlerInstance;
        /// <summary>
        /// Flag exposed as CopyDeployment; DeployPackage stores its horizontal argument here and
        /// ReplaceEditor sets it to true.
        /// </summary>
        bool wrapperCollection;
        /// <summary>
        /// Codespace entries: each carries a byte length (CloseConfig) and an inclusive low/high
        /// value pair (DisconnectBitmap, CleanAspect) that DisconnectMenuItem tests.
        /// </summary>
        List<NetworkDesigner> pathInitialized;
        /// <summary>
        /// Mapping ranges; the binary searches in DeleteVector and ViewActivator expect this list
        /// in the order left by CloneFunction.
        /// </summary>
        List<RegistryScope> sessionLength;
        /// <summary>
        /// Out-of-line values addressed by ushort index: wrapperCollection ranges hold one value
        /// per code here, pathInitialized ranges point at a count followed by that many values.
        /// </summary>
        List<ushort> messageList;

        /// <summary>
        /// All three lists start empty and the name and parent stay null, so a fresh map resolves
        /// nothing until ranges are added and compacted.
        /// </summary>
        internal ConnectionEventArgs()
        {
            pathInitialized = new List<NetworkDesigner>();
            sessionLength = new List<RegistryScope>();
            messageList = new List<ushort>();
        }

        internal string UnregisterNetwork
        {
            get
            {
                return this.keywordsSet;
            }
            set
            {
                keywordsSet = value;
            }
        }

        internal ConnectionEventArgs FormatDomain
        {
            get
            {
                return handlerInstance;
            }
            set
            {
                handlerInstance = value;
            }
        }

        internal bool CopyDeployment
        {
            get
            {
                return wrapperCollection;
            }
            set
            {
                wrapperCollection = value;
            }
        }

        /// <summary>
        /// Returns the live list, not a copy; DeployPackage and ReplaceEditor add codespace entries
        /// straight into it.
        /// </summary>
        internal List<NetworkDesigner> AddMenu
        {
            get
            {
                return pathInitialized;
            }
        }

        internal List<RegistryScope> AddPlugin
        {
            get
            {
                return sessionLength;
            }
        }

        /// <summary>
        /// Range entries store positions in this list, so reordering or removing items would make
        /// wrapperCollection and pathInitialized lookups read the wrong values.
        /// </summary>
        internal List<ushort> ExitDockingPane
        {
            get
            {
                return messageList;
            }
        }

        /// <summary>
        /// Appends one value and reports success; once the list holds 65536 entries it refuses, so
        /// every index stays representable as a ushort. Callers treat false as "cannot merge" and
        /// keep the entry separate.
        /// </summary>
        bool CheckGroup(ushort cid)
        {
            if (messageList.Count >= (1 << 16))
                return false;
      
            messageList.Add(cid);

            return true;
        }

        /// <summary>
        /// Records the inclusive codes src..dst as mapping to res, res+1, and so on under the given
        /// kind. Reversed bounds are dropped without error. Nothing is sorted here; CloneFunction
        /// has to run before any lookup.
        /// </summary>
        internal void FindXmlFile(ushort src, ushort dst, QueueSerializer kind, ushort res)
        {
            if (src > dst) // sanity check
                return;

            if ((dst - src) > ((1 << 14) - 1))
            { // ranges longer than 16383 codes are split
                // Example: src=0, dst=40000, res=0 gives 0..16383 with res 0, then 16383..40000
                // with res 16383, which splits again into 16383..32766 and 32766..40000. Each
                // meeting code lies in both pieces but maps to the same result, because res
                // advances by the same 16383 as src.
                FindXmlFile(src, (ushort)(src + ((1 << 14) - 1)), kind, res);
                FindXmlFile((ushort)(src + ((1 << 14) - 1)), dst, kind, (ushort)(res + ((1 << 14) - 1)));
                return;
            }

            RegistryScope r = new RegistryScope();
            r.DisconnectBitmap = src;
            // Stores the span rather than the end, so a single code has span 0.
            r.CleanAspect = (ushort)(dst - src);
            r.FormatDomain = kind;
            r.CopyDeployment = res;

            sessionLength.Add(r);
        }

        /// <summary>
        /// Chooses the kind from the span: src==dst gives keywordsSet, a single code, while any
        /// wider range gives handlerInstance. For example (0x20, 0x7E, 1) becomes a handlerInstance
        /// range.
        /// </summary>
        internal void DisconnectQueue(ushort src, ushort dst, ushort res)
        {
            FindXmlFile(src, dst, ((dst - src) == 0) ? QueueSerializer.keywordsSet : QueueSerializer.handlerInstance, res);
        }

        /// <summary>
        /// Sorts with RegistryScope.AddMenu, then compacts in place. i marks the last kept entry
        /// and j walks the rest; each j is either folded into entry i or copied to slot ++i. Lists
        /// with zero or one entry are returned unchanged.
        /// </summary>
        internal void CloneFunction()
        {
            if (sessionLength.Count <= 1)
                return;

            sessionLength.Sort(new Comparison<RegistryScope>(RegistryScope.AddMenu));

            int i = 0;
            // The switch below tests nr, the entry at index 1 after sorting, once for the whole
            // loop. When nr's kind is pathInitialized, every entry is copied forward without
            // merging.
            RegistryScope nr = sessionLength[1];
            for (int j = 1; j < sessionLength.Count; ++j)
            {
                switch (nr.FormatDomain)
                {
                    case QueueSerializer.pathInitialized:
                        {
                            sessionLength[++i] = sessionLength[j];
                        }
                        break;

                    default:
                        {
                            // Merging needs j to start right after i ends. For example, i covering
                            // 10..12 may absorb j only if j starts at 13.
                            if (sessionLength[i].UnregisterNetwork + 1 == sessionLength[j].DisconnectBitmap) // can merge
                            {
                                // Checks whether j's result continues i's results. For i = 10..12
                                // with results 100..102, this needs j.CopyDeployment ==
                                // 12-10+100+1 = 103.
                                if (sessionLength[i].UnregisterNetwork - sessionLength[i].DisconnectBitmap + sessionLength[i].CopyDeployment + 1 == sessionLength[j].CopyDeployment)
                                {

                                    // Only i's kind is tested here. If the combined span stays
                                    // within 16383, i becomes a handlerInstance range reaching j's
                                    // end. For example, i 10→100 and j 11→101 become 10..11 with
                                    // span 1.
                                    if (sessionLength[i].FormatDomain == QueueSerializer.keywordsSet ||
                                        sessionLength[i].FormatDomain == QueueSerializer.handlerInstance)
                                    {
                                        if (sessionLength[j].UnregisterNetwork - sessionLength[i].DisconnectBitmap <= ((1 << 14) - 1))
                                        {
                                            sessionLength[i].FormatDomain = QueueSerializer.handlerInstance;
                                            sessionLength[i].CleanAspect = (ushort)(sessionLength[j].UnregisterNetwork - sessionLength[i].DisconnectBitmap);
                                            break;
                                        }
                                    }

                                    // A wrapperCollection i absorbs a single j by appending j's
                                    // result to messageList. It is read back at index
                                    // i.CopyDeployment + (code - i start), so this holds only
                                    // while i's values sit at the tail of the list. If the list is
                                    // full, j is kept as its own entry.
                                    if (sessionLength[i].FormatDomain == QueueSerializer.wrapperCollection && sessionLength[j].FormatDomain == QueueSerializer.keywordsSet)
                                    {
                                        if (sessionLength[j].UnregisterNetwork - sessionLength[i].DisconnectBitmap <= ((1 << 14) - 1))
                                        {
                                            if (CheckGroup(sessionLength[j].CopyDeployment))
                                            {
                                                sessionLength[i].CleanAspect = (ushort)(sessionLength[j].UnregisterNetwork - sessionLength[i].DisconnectBitmap);
                                                break;
                                            }
                                            else
                                            {
                                                sessionLength[++i] = sessionLength[j];
                                            }
                                            break;
                                        }
                                    }

                                    // A wrapperCollection entry followed by a range is never
                                    // merged; the range is copied forward.
                                    if (sessionLength[i].FormatDomain == QueueSerializer.wrapperCollection && sessionLength[j].FormatDomain == QueueSerializer.handlerInstance)
                                    {
                                        sessionLength[++i] = sessionLength[j];
                                        break;
                                    }

                                    // can not merge
                                    sessionLength[++i] = sessionLength[j];
                                }
                                else
                                {
                                    // Adjacent codes whose results don't continue each other go
                                    // out of line. Two singles become one wrapperCollection entry:
                                    // for i 5→200 and j 6→50, messageList gains 200 and 50 at
                                    // indexes n and n+1, and i becomes 5..6 with CopyDeployment n.
                                    // DeleteVector(6) then reads messageList[6-5+n] = 50.
                                    if (sessionLength[i].FormatDomain == QueueSerializer.keywordsSet)
                                    {
                                        if (sessionLength[j].FormatDomain == QueueSerializer.keywordsSet)
                                        {
                                            // The non-short-circuit & runs both appends even if
                                            // the first fails; if either fails, j is kept
                                            // separately instead.
                                            if (CheckGroup(sessionLength[i].CopyDeployment) & CheckGroup(sessionLength[j].CopyDeployment))
                                            {
                                                sessionLength[i].FormatDomain = QueueSerializer.wrapperCollection;
                                                sessionLength[i].CleanAspect = (ushort)(sessionLength[j].UnregisterNetwork - sessionLength[i].DisconnectBitmap);
                                                sessionLength[i].CopyDeployment = (ushort)(messageList.Count - 2);
                                                break;
                                            }
                                            else
                                            {
                                                sessionLength[++i] = sessionLength[j];
                                            }
                                            break;
                                        }
                                    }

                                    // An existing wrapperCollection entry takes a further adjacent
                                    // single the same way, one appended value per code, as long as
                                    // the total span stays within 16383.
                                    if (sessionLength[i].FormatDomain == QueueSerializer.wrapperCollection)
                                    {
                                        if (sessionLength[j].FormatDomain == QueueSerializer.keywordsSet)
                                        {
                                            if (sessionLength[j].UnregisterNetwork - sessionLength[i].DisconnectBitmap <= ((1 << 14) - 1))
                                            {
                                                if (CheckGroup(sessionLength[j].CopyDeployment))
                                                {
                                                    sessionLength[i].CleanAspect = (ushort)(sessionLength[j].UnregisterNetwork - sessionLength[i].DisconnectBitmap);
                                                    break;
                                                }
                                                else
                                                {
                                                    sessionLength[++i] = sessionLength[j];
                                                }
                                                break;
                                            }
                                        }
                                    }

                                    // can not merge
                                    sessionLength[++i] = sessionLength[j];
                                }
                            }
                            else
                            {
                                // A gap between i's end and j's start always keeps j as a separate
                                // entry.
                                sessionLength[++i] = sessionLength[j];
                            }
                        }
                        break;
                }
            }            
            // Slots past i are leftovers from compaction, so the list shrinks to the i+1 entries
            // kept.
            sessionLength.RemoveRange(i + 1, sessionLength.Count - i - 1);
        }

        /// <summary>
        /// Reads one code big-endian from buffer at offset, one byte at a time up to four. After
        /// each byte it tests the codespace entries whose byte length equals the bytes read so far,
        /// and the first entry whose low/high bounds hold the value wins. For example, bytes 0x81
        /// 0x40 against a two-byte entry 0x8140..0x9FFC give 0x8140 with length 2. If nothing
        /// matches, or offset is at or past the end, it returns 0 with length 1 so the caller still
        /// moves forward by one byte.
        /// </summary>
        internal int DisconnectMenuItem(byte[] buffer, int offset, out int length)
        {
            int sum = 0;

            int bcount = Math.Min(buffer.Length - offset, 4);
            for (int i = 0; i < bcount; ++i)
            {
                sum = (sum << 8) | buffer[i + offset];

                for (int j = 0; j < pathInitialized.Count; ++j)
                {
                    if (pathInitialized[j].CloseConfig == i + 1)
                    {
                        if (sum >= pathInitialized[j].DisconnectBitmap)
                        {
                            if (sum <= pathInitialized[j].CleanAspect)
                            {
                                length = i + 1;

                                return sum;
                            }
                        }
                    }
                }
            }

            length = 1;
            return 0;
        }

        /// <summary>
        /// Binary search over the ranges left by CloneFunction, comparing against each entry's
        /// start and its UnregisterNetwork bound. For a range 0x20..0x7E with base 1, cid 0x41
        /// gives 65-32+1 = 34. A wrapperCollection entry returns the stored value at that index
        /// instead. A pathInitialized entry returns -1 because it carries several values (see
        /// ViewActivator). A miss falls through to the parent map, or gives -1 when there is none.
        /// </summary>
        internal int DeleteVector(int cid)
        {
            // check if in this level
            int bottom = 0;
            int top = sessionLength.Count - 1;
            while (bottom <= top)
            {
                int r = (bottom + top) >> 1;
                RegistryScope m = sessionLength[r];

                if (cid < m.DisconnectBitmap)
                {
                    top = r - 1;
                    continue;
                }
                else if (cid > m.UnregisterNetwork)
                {
                    bottom = r + 1;
                    continue;
                }

                // found
                int mapped = cid - m.DisconnectBitmap + m.CopyDeployment;

                if (m.FormatDomain == QueueSerializer.wrapperCollection)
                {
                    return messageList[mapped];
                }
                else if (m.FormatDomain == QueueSerializer.pathInitialized)
                {
                    return -1;
                }
                else
                {
                    return mapped;
                }
            }

            // Recursion walks the parent chain; a child's ranges always win over its parent's for
            // the same code.
            if (handlerInstance != null)
                return handlerInstance.DeleteVector(cid);
            else
                return -1;
        }

        /// <summary>
        /// Same search as DeleteVector, but it writes the results into destination and returns how
        /// many it wrote. Single codes, ranges and wrapperCollection entries yield one value. A
        /// miss with no parent returns 0 and leaves destination untouched.
        /// </summary>
        internal int ViewActivator(int cid, int[] destination)
        {
            // check if in this level
            int bottom = 0;
            int top = sessionLength.Count - 1;
            while (bottom <= top)
            {
                int r = (bottom + top) >> 1;
                RegistryScope m = sessionLength[r];

                if (cid < m.DisconnectBitmap)
                {
                    top = r - 1;
                    continue;
                }
                else if (cid > m.UnregisterNetwork)
                {
                    bottom = r + 1;
                    continue;
                }

                // found
                int mapped = cid - m.DisconnectBitmap + m.CopyDeployment;

                if (m.FormatDomain == QueueSerializer.wrapperCollection)
                {
                    destination[0] = messageList[mapped];

                    return 1;
                }
                else if (m.FormatDomain == QueueSerializer.pathInitialized)
                {
                    // cm is the entry's own CopyDeployment, not offset by the code, so every code
                    // in a pathInitialized entry yields the same list. If messageList holds 2, 7,
                    // 9 from cm, destination gets 7 and 9 and the call returns 2; destination must
                    // hold at least that many slots.
                    int cm = m.CopyDeployment;
                    int count = messageList[cm];
                    for (int i = 0; i < count; ++i)
                        destination[i] = messageList[cm + i + 1];

                    return messageList[cm];
                }
                else
                {
                    destination[0] = mapped;

                    return 1;
                }
            }

            if (handlerInstance != null)
                return handlerInstance.ViewActivator(cid, destination);
            else
                return 0;
        }

        /// <summary>
        /// Builds an identity map: one codespace of codeLength bytes over 0..65535, and one range
        /// mapping every code to itself. DisconnectQueue sees a span of 65535, picks
        /// handlerInstance, and FindXmlFile splits the range into chunks of at most 16383 codes.
        /// CloneFunction then orders them for lookup.
        /// </summary>
        internal static ConnectionEventArgs DeployPackage(bool horizontal, int codeLength)
        {
            ConnectionEventArgs ret = new ConnectionEventArgs();
            ret.UnregisterNetwork = "Identity-" + ((horizontal) ? "H" : "V");
            ret.CopyDeployment = horizontal;

            ret.AddMenu.Add(new NetworkDesigner((ushort)codeLength, 0, ushort.MaxValue));

            ret.DisconnectQueue(0, ushort.MaxValue, 0);
            ret.CloneFunction();

            return ret;
        }


        /// <summary>
        /// Parses a CMap stream token by token into a new map, then compacts it. Only codespace,
        /// cidchar and cidrange sections are read; tokens outside them are ignored.
        /// </summary>
        internal static ConnectionEventArgs ReplaceEditor(PdfCosStream stream)
        {
            ConnectionEventArgs cm = new ConnectionEventArgs();
            cm.CopyDeployment = true;


            // Receives one token per tokenizer call, so a single token can hold at most 16384
            // bytes.
            byte[] testCmd = new byte[16384];

            bool inCidMap = false;
            bool inCidRange = false;
            bool inCodeSpacerange = false;

            PdfBlockStream cstream = stream.DecodedStream as PdfBlockStream;

            bool eos = false;
            int length = 0;
            int outCount = 0;
            // Collects the tokens of one entry as value/length pairs: even slots hold values and
            // odd slots hold byte lengths. It is reset by each begin keyword and after each
            // complete entry.
            ushort[] outCodes = new ushort[128];

            NetworkTable ct = new NetworkTable(cstream);
            ActivatorQueue lastOp = ActivatorQueue.keywordsInstance;

            while (!eos)
            {
                // ct.AddPlugin fills testCmd with the next token, returns its byte length and
                // reports its kind through lastOp. A negative length or the keywordsInstance kind
                // ends parsing.
                length = ct.AddPlugin(testCmd, out lastOp);

                if ((length < 0) || (lastOp == ActivatorQueue.keywordsInstance))
                {
                    eos = true;
                    break;
                }

                // process the operational command
                string cmd = Encoding.UTF8.GetString(testCmd, 0, length).Trim();

                // Keywords are matched before any data handling, so keyword tokens never become
                // values. Each begin keyword resets outCount, which drops any half-collected
                // entry.
                if (cmd == "begincodespacerange")
                {
                    inCodeSpacerange = true;
                    outCount = 0; // reset
                    continue;
                }
                else if (cmd == "endcodespacerange")
                {
                    inCodeSpacerange = false;
                    continue;
                }

                if (cmd == "begincidchar")
                {
                    inCidMap = true;
                    outCount = 0; // reset
                    continue;
                }

                if (cmd == "begincidrange")
                {
                    inCidRange = true;
                    outCount = 0; // reset
                    continue;
                }

                if (cmd == "endcidchar")
                {
                    inCidMap = false;
                    continue;
                }

                if (cmd == "endcidrange")
                {
                    inCidRange = false;
                    continue;
                }

                if (inCodeSpacerange)
                {
                    // Each codespace entry takes two tokens, low then high. outCodes[0] and [2]
                    // hold their values and [1] the low token's byte length, which becomes the
                    // entry's code length. Only 1- or 2-byte tokens convert; longer ones give 0.
                    outCodes[outCount++] = BatchBuildImage(testCmd, length);
                    outCodes[outCount++] = (ushort)length;

                    if (outCount == 4)
                    {
                        cm.AddMenu.Add(new NetworkDesigner(outCodes[1], outCodes[0], outCodes[2]));
                        outCount = 0;
                    }
                }
                else if (inCidMap | inCidRange)
                {
                    // Tokens that the tokenizer reports as timerID are taken as raw code bytes;
                    // all other tokens are read as decimal text. For example, bytes 0x00 0x41 give
                    // 65 and the text "34" gives 34, so a cidchar entry records FindXmlFile(65,
                    // 65, keywordsSet, 34).
                    if (lastOp == ActivatorQueue.timerID)
                    {
                        outCodes[outCount++] = BatchBuildImage(testCmd, length);
                    }
                    else
                    {
                        outCodes[outCount++] = (ushort)ConnectWindow(testCmd, length);
                    }

                    outCodes[outCount++] = (ushort)length;

                    // A cidchar entry is complete after two tokens: the code and its result.
                    if (outCount == 4)
                    {
                        if (inCidMap)
                        {
                            cm.FindXmlFile(outCodes[0], outCodes[0], QueueSerializer.keywordsSet, outCodes[2]);
                            outCount = 0;
                        }
                        else if (!inCidRange)
                        {
                            outCount = 0;
                        }

                    }

                    // A cidrange entry is complete after three tokens: low code, high code and
                    // first result, taken from outCodes[0], [2] and [4].
                    if (outCount == 6)
                    {
                        if (inCidRange)
                        {
                            cm.FindXmlFile(outCodes[0], outCodes[2], QueueSerializer.handlerInstance, outCodes[4]);
                        }
                        outCount = 0;
                    }
                }
            }

            // The binary-search lookups need the sorted, merged list, so compaction runs before
            // the map is handed out.
            cm.CloneFunction();
            return cm;
        }

        /// <summary>
        /// Reads one whitespace-delimited token from s into buf, byte by byte. Leading spaces,
        /// tabs, CR and LF are skipped. The whitespace byte after the token is consumed and ends
        /// it, and reading also stops at end of stream or when buf is full. Returns the bytes
        /// stored, which is 0 if only whitespace remained.
        /// </summary>
        static int ResolveIcon(Stream s, byte[] buf)
        {
            int offset = 0;
            int bcode;
            bool bstart = false;
            while (offset < buf.Length)
            {
                bcode = s.ReadByte();
                if (bcode == -1)
                    break;

                if (bcode == ' ' || bcode == '\n' || bcode == '\r' || bcode == '\t')
                {
                    if (!bstart)
                        continue;
                    else
                        break;
                }

                else
                {
                    buf[offset++] = (byte)bcode;
                    bstart = true;
                }
            }

            return offset;
        }

        /// <summary>
        /// Decodes 1 or 2 bytes big-endian; for example 0x12 0x34 gives 0x1234 = 4660. Any other
        /// length gives 0.
        /// </summary>
        static ushort BatchBuildImage(byte[] buf, int length)
        {
            ushort ret = 0;

            if (length == 1)
            {
                ret = buf[0];
            }
            else if (length == 2)
            {
                ret = (ushort)((buf[0] * (1 << 8)) + buf[1]);
            }

            return ret;
        }

        /// <summary>
        /// Decodes ASCII decimal digits with the rightmost byte least significant; "507" gives 7 +
        /// 0*10 + 5*100 = 507. A length of 0 gives 0.
        /// </summary>
        static int ConnectWindow(byte[] buf, int length)
        {
            int ret = 0;
            int bottom = 1;
            for (int i = length - 1; i >= 0; --i)
            {
                ret += (buf[i] - 0x30) * bottom;
                bottom *= 10;
            }

            return ret;
        }

        /// <summary>
        /// Returns a predefined map for a name given with its leading slash. Lookup narrows by
        /// length, then by one character, then by exact comparison. Horizontal and vertical forms
        /// of some names share one builder, for example both /GBK2K names. A null or unknown name
        /// always ends in NotSupportedException.
        /// </summary>
        internal static ConnectionEventArgs RegisterFile(string cmaps)
        {
            ConnectionEventArgs builtIn = null;

            if (cmaps != null)
            {
                // The character index probed differs per length group (4, 7 or 1), each picked so
                // that names of equal length differ at that position.
                switch (cmaps.Length)
                {
                    case 15:

                        switch (cmaps[4])
                        {
                            case 'C':

                                if (cmaps == "/UniCNS-UTF16-H")
                                {
                                    builtIn = DeleteEditor();
                                }

                                break;

                            case 'J':

                                switch (cmaps)
                                {
                                    case "/UniJIS-UTF16-H":
                                        builtIn = ViewComponent();
                                        break;
                                }

                                break;

                            case 'b':

                                if (cmaps == "/Adobe-GB1-UCS2")
                                {
                                    builtIn = ProcessAddin();
                                }

                                break;
                        }

                        break;

                    case 18:

                        switch (cmaps[7])
                        {
                            case 'J':

                                if (cmaps == "/Adobe-Japan1-UCS2" || cmaps == "/Adobe-Japan2-UCS2")
                                {
                                    builtIn = SelectAddin();
                                }

                                break;

                            case 'K':

                                if (cmaps == "/Adobe-Korea1-UCS2")
                                {
                                    builtIn = AllocateBookmark();
                                }

                                break;
                        }

                        break;

                    case 12:

                        switch (cmaps[4])
                        {
                            case 'm':

                                if (cmaps == "/KSCms-UHC-H")
                                {
                                    builtIn = AddDrive();
                                }

                                break;

                            case 'p':

                                if (cmaps == "/KSCpc-EUC-H")
                                {
                                    builtIn = UpdateMemory();
                                }

                                break;

                            case 's':

                                if (cmaps == "/90ms-RKSJ-H" || cmaps == "/90ms-RKSJ-V")
                                {
                                    builtIn = TestControl();
                                }

                                break;

                            case 'v':

                                if (cmaps == "/83pv-RKSJ-H")
                                {
                                    builtIn = SplitTreeNode();
                                }

                                break;
                        }

                        break;

                    case 13:

                        switch (cmaps[4])
                        {
                            case 'G':

                                if (cmaps == "/UniGB-UCS2-H")
                                {
                                    builtIn = EnablePlugin();
                                }
                                else
                                {
                                    switch (cmaps)
                                    {
                                        case "/UniGB-UCS2-V":
                                            builtIn = TestOutline();
                                            break;
                                    }
                                }

                                break;

                            case 'K':

                                if (cmaps == "/UniKS-UCS2-H")
                                {
                                    builtIn = ClosePlugin();
                                }

                                break;

                            case 's':

                                switch (cmaps)
                                {
                                    case "/90msp-RKSJ-H":
                                        builtIn = RemoveVector();
                                        break;
                                }

                                break;
                        }

                        break;

                    case 14:

                        switch (cmaps[4])
                        {
                            case 'C':

                                if (cmaps == "/UniCNS-UCS2-H")
                                {
                                    builtIn = AllocateCommand();
                                }

                                break;

                            case 'G':

                                if (cmaps == "/UniGB-UTF16-H")
                                {
                                    builtIn = ChangeSelection();
                                }

                                break;

                            // These two branches assign nothing, so names of length 14 with 'H' or
                            // 'I' at index 4 reach the exception.
                            case 'H':
                                break;

                            case 'I':
                                break;

                            case 'J':

                                if (cmaps == "/UniJIS-UCS2-H")
                                {
                                    builtIn = ViewComponent();
                                }
                                else
                                {
                                    switch (cmaps)
                                    {
                                        case "/UniJIS-UCS2-V":
                                            builtIn = FindPane();
                                            break;
                                    }
                                }

                                break;

                            case 'K':

                                switch (cmaps)
                                {
                                    case "/UniKS-UTF16-H":
                                        builtIn = ToggleMenuItem();
                                        break;
                                }

                                break;
                        }

                        break;

                    case 10:

                        switch (cmaps[1])
                        {
                            case 'E':

                                if (cmaps == "/ETen-B5-H")
                                {
                                    builtIn = SelectPane();
                                }
                                else
                                {
                                    switch (cmaps)
                                    {
                                        case "/ETen-B5-V":
                                            builtIn = DeployEditor();
                                            break;
                                    }
                                }

                                break;

                            case 'G':

                                if (cmaps == "/GBK-EUC-H")
                                {
                                    builtIn = NavigatePackage();
                                }

                                break;

                            case 'K':

                                if (cmaps == "/KSC-EUC-H")
                                {
                                    builtIn = EnableRegistry();
                                }

                                break;
                        }

                        break;

                    case 8:

                        switch (cmaps[7])
                        {
                            case 'H':

                                if (cmaps == "/GBK2K-H")
                                {
                                    builtIn = BatchBuildForm();
                                }

                                break;

                            case 'V':

                                if (cmaps == "/GBK2K-V")
                                {
                                    builtIn = BatchBuildForm();
                                }

                                break;
                        }

                        break;

                    case 16:

                        if (cmaps == "/Adobe-CNS1-UCS2")
                        {
                            builtIn = EnableConnection();
                        }

                        break;

                    case 11:

                        switch (cmaps)
                        {
                            case "/GBKp-EUC-H":
                                builtIn = NavigatePackage();
                                break;
                        }

                        break;

                    case 17:

                        if (cmaps == "/UniJIS-UCS2-HW-H")
                        {
                            builtIn = QuoteNode();
                        }

                        break;
                }
            }

            // Reached both for unknown names and for a null argument, since the length switch is
            // skipped when cmaps is null.
            if (builtIn == null)
            {
                throw new NotSupportedException("Encoding " + cmaps + " is not supported");
            }

            return builtIn;
        }
    }
}
