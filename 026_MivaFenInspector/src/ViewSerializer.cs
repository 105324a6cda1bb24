/*
 * Parses a character-to-glyph mapping table from a stream: first its header fields and list of
 * encoding records, then, for each record, the subtable at that record's offset, which fills the
 * record's EnableAddin map from character codes to glyph values. QuotePackage remembers where the
 * table starts, reads all fixed-size records first, and afterwards seeks to table start plus each
 * record's DisposeOutline, so subtables may lie anywhere after the records. Formats 0, 2, 4, 6 and
 * 12 fill the map, formats 8 and 10 read nothing more, and any other format is passed over.
 * TestTemplate and EnableDrive later pick one parsed record by platform and encoding identifiers.
 */
using System;
using System.IO;
using System.ComponentModel;

namespace MivaFen.Inspector
{
    /// <summary>Represents a character to glyph mapping table.</summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class ViewSerializer : ViewCollection
    {
        /// <summary>Defines the table version.</summary>
        private ushort cancelSet;

        /// <summary>Defines the number of encoding records.</summary>
        private ushort keywordsCollection;

        /// <summary>Defines the encoding records.</summary>
        private AssistantDesigner[] logAvailable;

        /// <summary>Initializes a new instance of the ViewSerializer class.</summary>
        internal ViewSerializer()
        {
            // Four is the size of the version and record-count header read first by QuotePackage.
            this.dataLength = 4;
        }

        /// <summary>Gets or sets the table version.</summary>
        internal ushort TestAssembly
        {
            get
            {
                return this.cancelSet;
            }
            set
            {
                this.cancelSet = value;
            }
        }

        /// <summary>Gets or sets the number of encoding records.</summary>
        internal ushort NavigateQueue
        {
            get
            {
                return this.keywordsCollection;
            }
            set
            {
                this.keywordsCollection = value;
            }
        }

        /// <summary>Gets or sets the encoding records.</summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public AssistantDesigner[] SelectBookmark
        {
            get
            {
                return this.logAvailable;
            }
            set
            {
                this.logAvailable = value;
            }
        }

        /// <summary>Finds the encoding record with the given platform and encoding.</summary>
        /// <param name="lineAvailable">The platform identifier.</param>
        /// <param name="managerInitialized">The encoding identifier.</param>
        internal AssistantDesigner TestTemplate(ushort lineAvailable, ushort managerInitialized)
        {
            // Linear scan in record order; the first record matching both identifiers wins, and
            // null means no match. It relies on the record array having been set, as QuotePackage
            // does.
            for (int a = 0; a < this.logAvailable.Length; a++)
            {
                if ((byte)(this.logAvailable[a].EnableServer == lineAvailable && this.logAvailable[a].FormatCondition == managerInitialized ? 1 : 0) != 0)
                {
                    return this.logAvailable[a];
                }
            }

            return null;
        }

        /// <summary>Finds the first encoding record that matches any of the given platform and encoding pairs.</summary>
        /// <param name="lineAvailable">The platform and encoding identifiers, in pairs.</param>
        internal AssistantDesigner EnableDrive(ushort[] lineAvailable)
        {
            // Record order decides the result, not the order of the pairs: a record earlier in the
            // table that matches a later pair beats a later record matching the first pair. The
            // array must hold an even count, since each step reads the element at e + 1.
            for (int a = 0; a < this.logAvailable.Length; a++)
            {
                bool b = false;

                for (int e = 0; e < lineAvailable.Length; e += 2)
                {
                    if ((byte)(this.logAvailable[a].EnableServer == lineAvailable[e] && this.logAvailable[a].FormatCondition == lineAvailable[e + 1] ? 1 : 0) != 0)
                    {
                        b = true;
                    }
                }

                if ((byte)(b ? 1 : 0) != 0)
                {
                    return this.logAvailable[a];
                }
            }

            return null;
        }

        /// <summary>Reads the table and the mappings of its encoding records from the stream.</summary>
        /// <param name="lineAvailable">The stream to read from.</param>
        /// <param name="managerInitialized">The length of the table.</param>
        internal static ViewSerializer QuotePackage(Stream lineAvailable, uint managerInitialized)
        {
            // Saved table start; every subtable offset below is added to this position.
            long a = lineAvailable.Position;

            ViewSerializer b = new ViewSerializer();

            // BatchBuild is set only for lengths above the 4-byte header; it is true when the
            // whole declared table fits before the end of the stream, otherwise it keeps its
            // default.
            if (managerInitialized > 4)
            {
                b.BatchBuild = a + managerInitialized > lineAvailable.Length ? false : true;
            }

            b.cancelSet = ViewCollection.UpdateAddin(lineAvailable, ref b.uriToken);
            b.keywordsCollection = ViewCollection.UpdateAddin(lineAvailable, ref b.uriToken);
            // Each record is read as an 8-byte block, so the record count fixes how far the stream
            // advances before any subtable is parsed.
            b.logAvailable = new AssistantDesigner[b.keywordsCollection];

            for (int c = 0; c < b.keywordsCollection; c++)
            {
                b.logAvailable[c] = AssistantDesigner.QuotePackage(lineAvailable, 8);
            }

            for (int d = 0; d < b.NavigateQueue; d++)
            {
                // A record whose offset is not below the stream length is skipped and keeps an
                // empty map; the stream position is never restored, so it ends wherever the last
                // parsed subtable stopped.
                if ((long)b.SelectBookmark[d].DisposeOutline < lineAvailable.Length)
                {
                    lineAvailable.Seek((long)(a + b.SelectBookmark[d].DisposeOutline), SeekOrigin.Begin);

                    b.SelectBookmark[d].AddWindow = ViewCollection.UpdateAddin(lineAvailable, ref b.uriToken);

                    switch (b.SelectBookmark[d].AddWindow)
                    {
                        case 0:

                            // Format 0: the length value is read only to advance the stream; the
                            // 256 entries that follow map codes 0 through 255 in order.
                            ushort e = ViewCollection.UpdateAddin(lineAvailable, ref b.uriToken);

                            b.SelectBookmark[d].ConnectDockingPane = ViewCollection.UpdateAddin(lineAvailable, ref b.uriToken);

                            for (ushort f = 0; f < 256; f += 1)
                            {
                                b.SelectBookmark[d].EnableAddin[f] = (int)ViewCollection.UpdateOptions(lineAvailable, ref b.uriToken);
                            }

                            break;

                        case 2:

                            ushort k = ViewCollection.UpdateAddin(lineAvailable, ref b.uriToken);

                            b.SelectBookmark[d].ConnectDockingPane = ViewCollection.UpdateAddin(lineAvailable, ref b.uriToken);

                            // Format 2: 256 keys, each divided by 8, select a subheader; the
                            // largest quotient gives the subheader count minus one, e.g. keys up
                            // to 16 give m = 2 and three subheaders.
                            ushort[] l = new ushort[256];

                            int m = 0;

                            for (int n = 0; n < l.Length; n += 1)
                            {
                                l[n] = ViewCollection.UpdateAddin(lineAvailable, ref b.uriToken);
                                m = Math.Max(m, l[n] / 8);
                            }

                            ushort[] o = new ushort[m + 1];
                            ushort[] p = new ushort[m + 1];
                            short[] q = new short[m + 1];
                            ushort[] r = new ushort[m + 1];
                            long[] s = new long[m + 1];

                            for (int t = 0; t <= m; t += 1)
                            {
                                o[t] = ViewCollection.UpdateAddin(lineAvailable, ref b.uriToken);
                                p[t] = ViewCollection.UpdateAddin(lineAvailable, ref b.uriToken);
                                q[t] = (short)ViewCollection.ShowNetwork(lineAvailable, ref b.uriToken);
                                // The position is taken just before the range offset is read,
                                // because that offset counts from the offset field itself, as the
                                // seek to s + r below uses.
                                s[t] = lineAvailable.Position;
                                r[t] = ViewCollection.UpdateAddin(lineAvailable, ref b.uriToken);
                            }

                            for (int u = 0; u <= m; u += 1)
                            {
                                int v = o[u];

                                lineAvailable.Seek((long)(s[u] + r[u]), SeekOrigin.Begin);

                                for (int w = 0; w < p[u]; w += 1)
                                {
                                    // The high byte of the code is the subheader index u and the
                                    // low part is first code plus w; e.g. u = 1, first code 0x40,
                                    // w = 2 gives key 0x142.
                                    int x = (u << 8) + (v + w);

                                    int y = ViewCollection.UpdateAddin(lineAvailable, ref b.uriToken);

                                    // The signed delta is added to the read value without
                                    // wrapping, since a short is unchanged by % 65536; e.g. value
                                    // 10 with delta -3 stores 7.
                                    y += q[u] % 65536;

                                    b.SelectBookmark[d].EnableAddin[(ushort)x] = y;
                                }
                            }

                            break;

                        case 4:

                            int z = ViewCollection.UpdateAddin(lineAvailable, ref b.uriToken);

                            b.SelectBookmark[d].ConnectDockingPane = ViewCollection.UpdateAddin(lineAvailable, ref b.uriToken);

                            // Format 4: the segment count is stored doubled, so it is halved; the
                            // next two values are skipped and the following one is read but
                            // unused.
                            ushort aa = (ushort)(ViewCollection.UpdateAddin(lineAvailable, ref b.uriToken) / 2);

                            ViewCollection.UpdateAddin(lineAvailable, ref b.uriToken);
                            ViewCollection.UpdateAddin(lineAvailable, ref b.uriToken);

                            ushort ba = ViewCollection.UpdateAddin(lineAvailable, ref b.uriToken);

                            ushort[] bb = new ushort[aa];
                            ushort[] bc = new ushort[aa];
                            int[] bd = new int[aa];
                            ushort[] be = new ushort[aa];

                            for (int bf = 0; bf < aa; bf += 1)
                            {
                                bc[bf] = ViewCollection.UpdateAddin(lineAvailable, ref b.uriToken);
                            }

                            // Skips the padding value that separates the end codes from the start
                            // codes.
                            ViewCollection.UpdateAddin(lineAvailable, ref b.uriToken);

                            for (int bh = 0; bh < aa; bh += 1)
                            {
                                bb[bh] = ViewCollection.UpdateAddin(lineAvailable, ref b.uriToken);
                            }

                            for (int bi = 0; bi < aa; bi += 1)
                            {
                                bd[bi] = ViewCollection.ShowNetwork(lineAvailable, ref b.uriToken);
                            }

                            for (int bj = 0; bj < aa; bj += 1)
                            {
                                be[bj] = ViewCollection.UpdateAddin(lineAvailable, ref b.uriToken);
                            }

                            // What remains after the segment arrays and the 16 header bytes is the
                            // glyph array; e.g. length 48 with 2 segments leaves 16 bytes, i.e. 8
                            // entries. A negative remainder becomes an empty array.
                            z -= aa * 8 + 16;

                            if (z <= 0)
                            {
                                z = 0;
                            }

                            ushort[] bk = new ushort[z / 2];

                            for (int bl = 0; bl < bk.Length; bl += 1)
                            {
                                bk[bl] = ViewCollection.UpdateAddin(lineAvailable, ref b.uriToken);
                            }

                            for (int bp = 0; bp < aa; bp += 1)
                            {
                                // Segments ending at 65535 are left out; with a ushort counter the
                                // loop below could never pass an end of 65535 and would not stop.
                                if (bc[bp] != 65535)
                                {
                                    for (ushort bq = bb[bp]; bq <= bc[bp]; bq = (ushort)(bq + 1))
                                    {
                                        ushort br = 0;

                                        if (be[bp] > 0)
                                        {
                                            // The range offset counts from the segment's own
                                            // offset field, so subtracting the fields after it
                                            // gives an index into the glyph array; e.g. 2
                                            // segments, segment 1, offset 4, first code of the
                                            // segment: (4 + 4) / 2 - 3 + 0 = 1.
                                            int bs = ((be[bp] + (bp + 1) * 2) / 2 - (aa + 1) + (bq - bb[bp])) % 65536;

                                            // Indices outside the glyph array leave the value at
                                            // 0.
                                            if ((byte)(bs >= 0 ? (bs >= bk.Length ? 0 : 1) : 0) != 0)
                                            {
                                                // A zero array entry stays 0; any other entry gets
                                                // the segment delta added modulo 65536.
                                                br = bk[bs] == 0 ? (ushort)0 : (ushort)((bk[bs] + bd[bp]) % 65536);
                                            }
                                        }
                                        else
                                        {
                                            // Without a range offset the code itself plus the
                                            // delta gives the value; e.g. code 65 with delta -29
                                            // stores 36.
                                            br = (ushort)((bq + bd[bp]) % 65536);
                                        }

                                        b.SelectBookmark[d].EnableAddin[bq] = br;

                                        // Codes 0xF000 to 0xF0FF are also stored under their low
                                        // byte, e.g. 0xF041 under 0x41, but only if that low code
                                        // has no entry yet, so direct mappings are never
                                        // overwritten.
                                        if (bq >= 61440 && bq < 61696)
                                        {
                                            ushort bt = (ushort)(bq & 255);

                                            if (!b.SelectBookmark[d].EnableAddin.ContainsKey(bt))
                                            {
                                                b.SelectBookmark[d].EnableAddin[bt] = br;
                                            }
                                        }
                                    }
                                }
                            }

                            break;

                        case 6:

                            ushort bw = ViewCollection.UpdateAddin(lineAvailable, ref b.uriToken);

                            b.SelectBookmark[d].ConnectDockingPane = ViewCollection.UpdateAddin(lineAvailable, ref b.uriToken);

                            // Format 6: a first code and an entry count, followed by one value per
                            // consecutive code; the key is cast to ushort, so codes past 65535
                            // wrap.
                            ushort bx = ViewCollection.UpdateAddin(lineAvailable, ref b.uriToken);
                            ushort by = ViewCollection.UpdateAddin(lineAvailable, ref b.uriToken);

                            for (ushort bz = 0; bz < by; bz += 1)
                            {
                                b.SelectBookmark[d].EnableAddin[(ushort)(bz + bx)] = (int)ViewCollection.UpdateAddin(lineAvailable, ref b.uriToken);
                            }

                            break;

                        case 8:

                            break;

                        case 10:

                            break;

                        case 12:

                            ushort ca = ViewCollection.UpdateAddin(lineAvailable, ref b.uriToken);
                            // Format 12: a reserved value is followed by a 32-bit length; the
                            // language and group count are read only when the length exceeds the
                            // 12 header bytes, and the language is not stored.
                            uint cb = ViewCollection.ReplaceTreeNode(lineAvailable, ref b.uriToken);

                            if (cb > 12)
                            {
                                uint cc = ViewCollection.ReplaceTreeNode(lineAvailable, ref b.uriToken);
                                uint cd = ViewCollection.ReplaceTreeNode(lineAvailable, ref b.uriToken);

                                // Each group takes three 32-bit values, so the count is capped at
                                // the remaining bytes divided by 12 and a large count cannot read
                                // past the stream end.
                                long cj = Math.Min((long)cd, Math.Max(0L, (lineAvailable.Length - lineAvailable.Position) / 12L));
                                int ck = -1;

                                for (int ce = 0; ce < cj; ce += 1)
                                {
                                    int cf = (int)ViewCollection.ReplaceTreeNode(lineAvailable, ref b.uriToken);
                                    int cg = (int)ViewCollection.ReplaceTreeNode(lineAvailable, ref b.uriToken);
                                    int ch = (int)ViewCollection.ReplaceTreeNode(lineAvailable, ref b.uriToken);

                                    // ck holds the highest code mapped so far, so codes already
                                    // covered by an earlier group are skipped and the upper bound
                                    // is capped at 0x10FFFF.
                                    int cl = Math.Max(cf, ck + 1);
                                    int cm = Math.Min(cg, 0x10FFFF);

                                    // The starting value moves forward by the number of skipped
                                    // codes; e.g. after codes up to 100, a group 90 to 110
                                    // starting at 5 begins at code 101 with value 16.
                                    ch += cl - cf;

                                    for (int ci = cl; ci <= cm; ci += 1)
                                    {
                                        b.SelectBookmark[d].EnableAddin[ci] = ch;
                                        ch += 1;
                                    }

                                    ck = Math.Max(ck, cm);
                                }
                            }

                            break;
                    }
                }
            }

            return b;
        }
    }
}
