/*
 * Reads one binary table from a stream into a BitmapAttribute: a fixed header, then a name for
 * each of entryCount entries. Parse notes where the table starts and flags a declared length that
 * runs past the stream's end. It then reads nine header fields through ViewCollection helpers,
 * passing uriToken by reference to every read. The first header value selects how names are filled
 * in: by position in the built-in pathEnabled table, by index into that table or into a list of
 * length-prefixed ASCII strings that follows, by a per-entry delta, or not at all. The properties
 * only wrap the parsed fields.
 */
namespace MivaFen.Inspector
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.IO;
    using System.Text;

    [EditorBrowsable(EditorBrowsableState.Never)]
    public class BitmapAttribute : ViewCollection
    {
        /// <summary>
        /// Built-in name table. In the 0x00010000, 0x00020000 and 0x00025000 layouts, an index
        /// below its length resolves to the entry at that position. In the 0x00020000 layout, an
        /// index at or past its length addresses a custom string read later from the stream.
        /// </summary>
        private static string[] pathEnabled = new string[]
        {
            "", "", "", "", "", "", "", "", "", "",
            "", "", "", "", "", "", "", "", "", "",
            "", "", "", "", "", "", "", "", "", "",
            "", "", "", "", "", "", "", "", "", "",
            "", "", "", "", "", "", "", "", "", "",
            "", "", "", "", "", "", "", "", "", "",
            "", "", "", "", "", "", "", "", "", "",
            "", "", "", "", "", "", "", "", "", "",
            "", "", "", "", "", "", "", "", "", "",
            "", "", "", "", "", "", "", "", "", "",
            "", "", "", "", "", "", "", "", "", "",
            "", "", "", "", "", "", "", "", "", "",
            "", "", "", "", "", "", "", "", "", "",
            "", "", "", "", "", "", "", "", "", "",
            "", "", "", "", "", "", "", "", "", "",
            "", "", "", "", "", "", "", "", "", "",
            "", "", "", "", "", "", "", "", "", "",
            "", "", "", "", "", "", "", "", "", "",
            "", "", "", "", "", "", "", "", "", "",
            "", "", "", "", "", "", "", "", "", "",
            "", "", "", "", "", "", "", "", "", "",
            "", "", "", "", "", "", "", "", "", "",
            "", "", "", "", "", "", "", "", "", "",
            "", "", "", "", "", "", "", "", "", "",
            "", "", "", "", "", "", "", "", "", "",
            "", "", "", "", "", "", "", ""
        };

        // Constructors

        #region BitmapAttribute()

        internal BitmapAttribute()
        {
            // Fixed header size: nine fields read at the start of Parse, 4+4+2+2+4+4+4+4+4 bytes.
            this.dataLength = 32;
        }

        #endregion  // BitmapAttribute()

        /// <summary>
        /// First header value. Parse switches on it to choose the name layout, and any value
        /// outside the listed cases leaves every name at its initial value.
        /// </summary>
        private uint size;
        internal uint TestAssembly
        {
            get
            {
                return this.size;
            }
            set
            {
                this.size = value;
            }
        }

        private double prev;
        internal double RemoveStore
        {
            get
            {
                return this.prev;
            }
            set
            {
                this.prev = value;
            }
        }

        private short root;
        [EditorBrowsable(EditorBrowsableState.Never)]
        public short GenerateFile
        {
            get
            {
                return this.root;
            }
            set
            {
                this.root = value;
            }
        }

        private short info;
        [EditorBrowsable(EditorBrowsableState.Never)]
        public short TestDatabase
        {
            get
            {
                return this.info;
            }
            set
            {
                this.info = value;
            }
        }

        private uint encrypt;
        internal uint RegisterLine
        {
            get
            {
                return this.encrypt;
            }
            set
            {
                this.encrypt = value;
            }
        }

        private uint id1;
        internal uint DisconnectPath
        {
            get
            {
                return this.id1;
            }
            set
            {
                this.id1 = value;
            }
        }

        private uint id2;
        internal uint CopyDeployment
        {
            get
            {
                return this.id2;
            }
            set
            {
                this.id2 = value;
            }
        }

        private uint index;
        internal uint GenerateAspect
        {
            get
            {
                return this.index;
            }
            set
            {
                this.index = value;
            }
        }

        private uint offset;
        internal uint SaveAddin
        {
            get
            {
                return this.offset;
            }
            set
            {
                this.offset = value;
            }
        }

        private ushort end;
        internal ushort OpenBitmap
        {
            get
            {
                return this.end;
            }
            set
            {
                this.end = value;
            }
        }

        private ushort[] size1;
        internal ushort[] FreeAssembly
        {
            get
            {
                return this.size1;
            }
            set
            {
                this.size1 = value;
            }
        }

        private string[] val;
        [EditorBrowsable(EditorBrowsableState.Never)]
        public string[] ExitDockingPane
        {
            get
            {
                return this.val;
            }
            set
            {
                this.val = value;
            }
        }

        #region BitmapAttribute.Parse(Stream stream, uint length, int entryCount)

        /// <summary>
        /// The stream must be positioned at the table start. length is the table's byte size
        /// measured from that position and bounds the custom-string loop. entryCount fixes the
        /// length of ExitDockingPane however many names the stream supplies.
        /// </summary>
        internal static BitmapAttribute Parse(Stream stream, uint length, int entryCount)
        {
            // The start position is saved before any read, so both checks against offset + length
            // measure from the table start and not from wherever the reads have reached.
            long offset = stream.Position;

            BitmapAttribute result = new BitmapAttribute();

            // BatchBuild is set when the declared table end lies past the stream's end. For
            // example, offset 100 and length 64 against a stream length of 150 give 164 > 150, so
            // it is true. It is only evaluated when length is above 20.
            if (length > 20U)
            {
                result.BatchBuild = (offset + length > stream.Length ? true : false);
            }

            // These reads must follow the field order in the stream, because each helper consumes
            // bytes from the current position.
            result.size = ViewCollection.ReplaceTreeNode(stream, ref result.uriToken);
            result.prev = ViewCollection.CheckPath(stream, ref result.uriToken);
            result.root = ViewCollection.ShowNetwork(stream, ref result.uriToken);
            result.info = ViewCollection.ShowNetwork(stream, ref result.uriToken);
            result.encrypt = ViewCollection.ReplaceTreeNode(stream, ref result.uriToken);
            result.id1 = ViewCollection.ReplaceTreeNode(stream, ref result.uriToken);
            result.id2 = ViewCollection.ReplaceTreeNode(stream, ref result.uriToken);
            result.index = ViewCollection.ReplaceTreeNode(stream, ref result.uriToken);
            result.offset = ViewCollection.ReplaceTreeNode(stream, ref result.uriToken);

            // Every slot gets the same initial string first, so slots that no layout assigns (past
            // count, or with an out-of-range index) still hold a non-null value.
            result.val = new string[entryCount];
            for (int i = 0; i < result.val.Length; i++)
            {
                result.val[i] = "";
            }

            int count = 0;

            switch (result.size)
            {
                case 0x00010000U:

                    // The clamp limits only the copy; val keeps its original entryCount length,
                    // and any slots beyond the table keep their initial value.
                    if (entryCount > pathEnabled.Length)
                    {
                        entryCount = pathEnabled.Length;
                    }

                    for (int i = 0; i < entryCount; i++)
                    {
                        result.val[i] = pathEnabled[i];
                    }

                    break;

                case 0x00020000U:

                    // count is read from the stream and capped at entryCount, so writes to val[i]
                    // stay in bounds.
                    count = ViewCollection.UpdateAddin(stream, ref result.uriToken);

                    if (count > entryCount)
                    {
                        count = entryCount;
                    }

                    Dictionary<int, int> offsets = new Dictionary<int, int>();

                    for (int i = 0; i < count; i++)
                    {
                        // Each entry reads one index. Negative indices are ignored. With a table
                        // length of L, an index of L + 3 at i = 5 stores offsets[3] = 5, so val[5]
                        // later takes the fourth custom string.
                        int type = ViewCollection.UpdateAddin(stream, ref result.uriToken);
                        if (type >= 0 && type < pathEnabled.Length)
                        {
                            result.val[i] = pathEnabled[type];
                        }

                        // If several entries name the same custom string, the dictionary keeps
                        // only the last entry index, so only that slot receives the string.
                        if (type >= pathEnabled.Length)
                        {
                            offsets[type - pathEnabled.Length] = i;
                        }
                    }

                    List<string> items = new List<string>();

                    // The buffer starts as the ViewCollection.InsertDevice array and is replaced
                    // by a larger array only when a string is longer than the current one, so it
                    // is reused across iterations.
                    byte[] buffer = ViewCollection.InsertDevice;
                    long tableEnd = offset + length;
                    // Strings are read until uriToken goes false, the position reaches the table
                    // end at offset + length, or a negative length is read. Each one is decoded as
                    // ASCII from the first length3 bytes of the buffer.
                    while (result.uriToken && stream.Position < tableEnd)
                    {
                        int length3 = ViewCollection.UpdateOptions(stream, ref result.uriToken);
                        if (!result.uriToken || length3 < 0)
                        {
                            break;
                        }

                        if (length3 > buffer.Length)
                        {
                            buffer = new byte[length3];
                        }

                        ViewCollection.BuildPlugin(stream, buffer, 0, length3, ref result.uriToken);

                        items.Add(Encoding.ASCII.GetString(buffer, 0, length3));
                    }

                    // A key with no matching string, because fewer strings were read than the key
                    // needs, is skipped and its slot keeps its initial value.
                    foreach (KeyValuePair<int, int> pair in offsets)
                    {
                        if (pair.Key < items.Count)
                        {
                            result.val[pair.Value] = items[pair.Key];
                        }
                    }

                    break;

                case 0x00025000U:

                    count = ViewCollection.UpdateAddin(stream, ref result.uriToken);

                    if (count > entryCount)
                    {
                        count = entryCount;
                    }

                    for (int i = 0; i < count; i++)
                    {
                        // The stored value is a delta from the entry's own position. At i = 2, a
                        // read value of 7 gives 9, so val[2] takes pathEnabled[9]. Results outside
                        // the table are skipped.
                        int value = ViewCollection.UpdateOptions(stream, ref result.uriToken) + i;
                        if (value >= 0 && value < pathEnabled.Length)
                        {
                            result.val[i] = pathEnabled[value];
                        }
                    }

                    break;

                // This layout reads no names, so every slot keeps its initial value.
                case 0x00030000U:

                    break;
            }

            return result;
        }

        #endregion  // BitmapAttribute.Parse(Stream stream, uint length, int entryCount)
    }
}
