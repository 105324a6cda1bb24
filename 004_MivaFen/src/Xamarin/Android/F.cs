/*
 * Parses font sub-tables from a seekable stream into OtfTable subclasses, each built by a static
 * ViewStream factory that reads fields through OtfTable helpers and passes the table's isValid
 * flag by reference. Most readers note the stream position on entry and seek to offsets measured
 * from it or from a base the caller supplies. The stream must therefore sit at the start of the
 * table when a reader is called, and it is left wherever the last read stopped. XmlFileType reads
 * a shared header and hands off to one of five subclasses, and TreeNodeInvoker wraps one such
 * table. PathContext picks three strings out of a record list with fallbacks, and FileStream maps
 * an id range to a byte buffer, inflating gzip data the first time it is asked for.
 */
using System;
using System.IO;
using System.Text;
using System.Linq;
using System.Collections.Generic;

using MivaFen;
using MivaFen.Core;
using MivaFen.Core.Filters;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.Android
{
    /// <summary>
    /// Holds two ushort bounds and the XmlFileType table they size; the table is read from an
    /// offset relative to a base the caller passes in.
    /// </summary>
    internal class TreeNodeInvoker : OtfTable
    {
        private ushort windowCount;
        private ushort variableToken;
        private XmlFileType captionHandle;

        internal TreeNodeInvoker()
        {
        }
        internal ushort UpdateMemory
        {
            get
            {
                return this.windowCount;
            }
        }
        internal ushort BatchBuildIcon
        {
            get
            {
                return this.variableToken;
            }
        }
        internal XmlFileType JoinEditor
        {
            get
            {
                return this.captionHandle;
            }
        }
        /// <summary>
        /// wrapperHandle is the declared table length, and 0 skips the bounds check; previousReason
        /// is the absolute base that the stored offset is added to.
        /// </summary>
        internal static TreeNodeInvoker ViewStream(Stream handlerID, uint wrapperHandle, uint previousReason)
        {
            long position = handlerID.Position;

            TreeNodeInvoker table = new TreeNodeInvoker();

            if (wrapperHandle > 0)
            {
                // Marks the table invalid up front when the declared length runs past the end of
                // the stream; the fields below are still read.
                table.IsValid = ((position + wrapperHandle) <= handlerID.Length);
            }

            table.windowCount = OtfTable.EditResource(handlerID, ref (table).isValid);
            table.variableToken = OtfTable.EditResource(handlerID, ref (table).isValid);
            uint offset = OtfTable.FormatMenu(handlerID, ref (table).isValid);

            // The offset is relative to previousReason, not to this table's own start, so the
            // caller must pass the right base.
            long endPosition = handlerID.Seek(previousReason + offset, SeekOrigin.Begin);

            // The inner table is sized as an inclusive span of the two bounds: windowCount 10 and
            // variableToken 14 give 14 - 10 + 1 = 5.
            table.captionHandle = XmlFileType.ViewStream(handlerID, (uint)table.variableToken - (uint)table.windowCount + 1);

            return table;
        }
    }

    /// <summary>
    /// Base for the five variants chosen by the header's format value; every variant keeps the
    /// parsed header so callers can read it through FormatTemplate.
    /// </summary>
    internal class XmlFileType : OtfTable
    {
        protected TreeNodeAttribute propStoreHandle;

        internal XmlFileType()
        {
        }
        internal TreeNodeAttribute FormatTemplate
        {
            get
            {
                return this.propStoreHandle;
            }
        }
        /// <summary>
        /// Reads the header first, then lets the chosen subclass go on reading from where the
        /// header ended; only variants 1 and 3 receive the length argument.
        /// </summary>
        internal static XmlFileType ViewStream(Stream handlerID, uint wrapperHandle)
        {
            XmlFileType table = null;

            TreeNodeAttribute header = TreeNodeAttribute.ViewStream(handlerID, 0);

            // Any format value other than 1 to 5 leaves table null, so callers get null and must
            // check for it.
            switch (header.ExtractBookmark)
            {
                case 1:
                    table = ToolboxAttribute.ViewStream(handlerID, wrapperHandle);
                    break;
                case 2:
                    table = EditorDesigner.ViewStream(handlerID);
                    break;
                case 3:
                    table = FormCollection.ViewStream(handlerID, wrapperHandle);
                    break;
                case 4:
                    table = OutlineDesigner.ViewStream(handlerID);
                    break;
                case 5:
                    table = StubSet.ViewStream(handlerID);
                    break;
            }

            if (table != null)
            {
                // The header is attached after the subclass is built because the subclass
                // factories create their own instance and never see it.
                table.propStoreHandle = header;
            }

            return table;
        }

        /// <summary>
        /// Default lookup that returns 0 for every input; StubSet overrides it and the other
        /// subclasses may too.
        /// </summary>
        internal virtual uint ExitProcess(ushort handlerID, ushort wrapperHandle)
        {
            return 0;
        }
    }

    /// <summary>
    /// Format 5 variant: a uint multiplier, an AddinContext, and a counted ushort array that
    /// ExitProcess searches.
    /// </summary>
    internal class StubSet : XmlFileType
    {
        private uint addressToken;
        private AddinContext idEnabled;
        private ushort[] parentData;

        internal StubSet()
        {
        }
        internal static StubSet ViewStream(Stream handlerID)
        {
            StubSet table = new StubSet();

            table.addressToken = OtfTable.FormatMenu(handlerID, ref (table).isValid);

            table.idEnabled = AddinContext.ViewStream(handlerID, 0);

            // The count comes straight from the stream, so it is checked against the bytes
            // actually left before any array is allocated.
            uint count = OtfTable.FormatMenu(handlerID, ref (table).isValid);

            // Math.Max guards against a position already past Length, which would otherwise give a
            // negative remainder.
            long remaining = Math.Max(0L, handlerID.Length - handlerID.Position);

            // Widening to long keeps count * 2 from overflowing. With 7 bytes left and count 10,
            // 20 > 7, so the table is marked invalid and count drops to 7 / 2 = 3.
            if ((long)count * sizeof(ushort) > remaining)
            {
                table.IsValid = false;
                count = (uint)(remaining / sizeof(ushort));
            }

            table.parentData = new ushort[count];

            // Fills the whole array in place; the array length decides how many values are read.
            OtfTable.PrintAddin(handlerID, table.parentData, ref (table).isValid);

            return table;
        }

        /// <summary>
        /// Returns the position of handlerID in parentData scaled by addressToken. For parentData
        /// {5, 9, 12} and addressToken 4, looking up 9 finds index 1 and returns 4; a missing value
        /// returns 0, and so does a match at index 0. wrapperHandle is not used.
        /// </summary>
        internal override uint ExitProcess(ushort handlerID, ushort wrapperHandle)
        {
            int index = System.Array.IndexOf<ushort>(this.parentData, handlerID);

            return (index != -1) ? (uint)(index * this.addressToken) : 0;
        }
    }

    /// <summary>
    /// Reads a five-ushort header, and three of its fields are offsets from the table start to the
    /// sub-tables it then parses.
    /// </summary>
    internal class OptionsAttribute : OtfTable
    {
        private ushort handlerID;
        private ushort wrapperHandle;
        private ushort address;
        private ushort parentCancel;
        private ushort messageCollection;
        private PathHelper colorInitialized;
        private ResourceList captionList;
        private PageProvider url;

        internal OptionsAttribute()
        {
            // The tag number identifies this table type to the OtfTable code; it is set in every
            // instance.
            this.tag = 1196643650;
        }
        internal ushort EditDirectory
        {
            get
            {
                return this.handlerID;
            }
            set
            {
                this.handlerID = value;
            }
        }
        internal ushort CleanOptions
        {
            get
            {
                return this.wrapperHandle;
            }
            set
            {
                this.wrapperHandle = value;
            }
        }
        internal ushort IncreaseDeployment
        {
            get
            {
                return this.address;
            }
            set
            {
                this.address = value;
            }
        }
        internal ushort EnableComponent
        {
            get
            {
                return this.parentCancel;
            }
            set
            {
                this.parentCancel = value;
            }
        }
        internal ushort DisconnectControl
        {
            get
            {
                return this.messageCollection;
            }
            set
            {
                this.messageCollection = value;
            }
        }
        internal PathHelper RemoveConnection
        {
            get
            {
                return this.colorInitialized;
            }
            set
            {
                this.colorInitialized = value;
            }
        }
        internal ResourceList DisableProject
        {
            get
            {
                return this.captionList;
            }
            set
            {
                this.captionList = value;
            }
        }
        internal PageProvider CleanXmlFile
        {
            get
            {
                return this.url;
            }
            set
            {
                this.url = value;
            }
        }

        /// <summary>
        /// previousReason is passed through untouched to the ResourceList reader.
        /// </summary>
        internal static OptionsAttribute ViewStream(Stream handlerID, uint wrapperHandle, PdfTrueTypeFontFeatures previousReason)
        {
            long position = handlerID.Position;

            OptionsAttribute opt = new OptionsAttribute();

            if (wrapperHandle > 0)
            {
                opt.IsValid = ((position + wrapperHandle) <= handlerID.Length);
            }

            opt.handlerID = OtfTable.EditResource(handlerID, ref (opt).isValid);
            opt.wrapperHandle = OtfTable.EditResource(handlerID, ref (opt).isValid);
            opt.address = OtfTable.EditResource(handlerID, ref (opt).isValid);
            opt.parentCancel = OtfTable.EditResource(handlerID, ref (opt).isValid);
            opt.messageCollection = OtfTable.EditResource(handlerID, ref (opt).isValid);

            // Each sub-table is reached by seeking from the saved start position, so the order of
            // the three reads does not matter, but each must seek first because the previous
            // reader leaves the stream elsewhere.
            handlerID.Seek(position + opt.address, SeekOrigin.Begin);

            opt.colorInitialized = PathHelper.ViewStream(handlerID, 0);

            handlerID.Seek(position + opt.parentCancel, SeekOrigin.Begin);

            opt.captionList = ResourceList.ViewStream(handlerID, 0, previousReason);

            handlerID.Seek(position + opt.messageCollection, SeekOrigin.Begin);

            // The PageProvider reader gets this partly built table, so the earlier fields and
            // sub-tables are already set when it runs.
            opt.url = PageProvider.ViewStream(handlerID, 0, null, opt);

            return opt;
        }
    }

    /// <summary>
    /// A counted list of MenuService entries read back to back, plus two derived flags.
    /// </summary>
    internal class TeltanexCollection : OtfTable
    {
        private ushort dataList;
        private MenuService[] keywordsToken;

        internal TeltanexCollection()
        {
            this.tag = 1801810542;
        }
        internal MenuService[] SortActivator
        {
            get
            {
                return this.keywordsToken;
            }
        }
        /// <summary>
        /// True as soon as any entry reports OpenTeltanex; an empty list gives false. The array is
        /// only set by ViewStream, so reading this on an instance built with the constructor alone
        /// would hit a null array.
        /// </summary>
        internal bool TestNetwork
        {
            get
            {
                for (int i = 0; i < keywordsToken.Length; i++)
                {
                    if (keywordsToken[i].OpenTeltanex)
                    {
                        return true;
                    }
                }

                return false;
            }
        }
        /// <summary>
        /// Always false, whatever was parsed.
        /// </summary>
        internal bool AddResource
        {
            get
            {
                return false;
            }
        }

        internal static TeltanexCollection ViewStream(Stream handlerID, uint wrapperHandle, ushort previousReason)
        {
            long position = handlerID.Position;

            TeltanexCollection table = new TeltanexCollection();

            if (wrapperHandle > 0)
            {
                table.IsValid = ((position + wrapperHandle) <= handlerID.Length);
            }

            table.dataList = OtfTable.EditResource(handlerID, ref (table).isValid);

            // Entries follow the count directly with no offsets, so each MenuService read starts
            // where the previous one ended.
            ushort count = OtfTable.EditResource(handlerID, ref (table).isValid);

            table.keywordsToken = new MenuService[count];

            for (int i = 0; i < count; i++)
            {
                table.keywordsToken[i] = MenuService.ViewStream(handlerID, 0, previousReason);
            }

            return table;
        }
    }

    /// <summary>
    /// Gets three strings from a counted list of IconEditor records whose data sits in a storage
    /// area at an offset from the table start.
    /// </summary>
    internal class PathContext : OtfTable
    {
        private string idDisposed;
        private string outputLength;
        private string handlerPosition;  
        private ushort dataList;
        private ushort childFont;
        private ushort handlerInstance;
        private IconEditor[] dataInitialized;

        /// <summary>
        /// All three strings start out as the same placeholder value, and the lookups below test
        /// against that value to tell an unset string from a parsed one.
        /// </summary>
        internal PathContext()
        {
            this.tag = 1851878757;
            this.handlerPosition = QueueTree.EditDockingPane(891);
            this.idDisposed = QueueTree.EditDockingPane(891);
            this.outputLength = QueueTree.EditDockingPane(891);
        }
        internal string SortConfig
        {
            get
            {
                return this.idDisposed;
            }
            set
            {
                this.idDisposed = value;
            }
        }
        internal string ToggleQueue
        {
            get
            {
                return this.outputLength;
            }
            set
            {
                this.outputLength = value;
            }
        }
        internal string RebuildBuilder
        {
            get
            {
                return this.handlerPosition;
            }
            set
            {
                this.handlerPosition = value;
            }
        }
        internal ushort IncreaseLine
        {
            get
            {
                return this.dataList;
            }
            set
            {
                this.dataList = value;
            }
        }
        internal ushort DisposePartition
        {
            get
            {
                return this.childFont;
            }
            set
            {
                this.childFont = value;
            }
        }
        internal ushort AttachReference
        {
            get
            {
                return this.handlerInstance;
            }
            set
            {
                this.handlerInstance = value;
            }
        }
        internal IconEditor[] InsertActivator
        {
            get
            {
                return this.dataInitialized;
            }
            set
            {
                this.dataInitialized = value;
            }
        }

        /// <summary>
        /// Fallback order is outputLength, then idDisposed, then handlerPosition; if all three
        /// still hold the placeholder, the placeholder is returned.
        /// </summary>
        internal string PrintProject()
        {
            string str = this.outputLength;

            if (str == QueueTree.EditDockingPane(891))
            {
                str = idDisposed;
            }

            if (str == QueueTree.EditDockingPane(891))
            {
                str = handlerPosition;
            }

            return str;
        }
        /// <summary>
        /// Same fallback as PrintProject but starts from idDisposed: idDisposed, then outputLength,
        /// then handlerPosition.
        /// </summary>
        internal string FreePlugin()
        {
            string str = this.idDisposed;

            if (str == QueueTree.EditDockingPane(891))
            {
                str = this.outputLength;
            }

            if (str == QueueTree.EditDockingPane(891))
            {
                str = this.handlerPosition;
            }

            return str;
        }

        internal static PathContext ViewStream(Stream handlerID, uint wrapperHandle)
        {
            long position = handlerID.Position;

            PathContext table = new PathContext();

            if (wrapperHandle > 0)
            {
                table.IsValid = ((position + wrapperHandle) <= handlerID.Length);
            }

            // dataList is stored but not used further here; childFont is the record count and
            // handlerInstance is the storage offset from the table start.
            table.dataList = OtfTable.EditResource(handlerID, ref (table).isValid);
            table.childFont = OtfTable.EditResource(handlerID, ref (table).isValid);
            table.handlerInstance = OtfTable.EditResource(handlerID, ref (table).isValid);
            table.dataInitialized = new IconEditor[table.childFont];

            // Records are read back to back before any seek, because the string reads below move
            // the stream.
            for (int i = 0; i < table.childFont; i++)
            {
                table.dataInitialized[i] = IconEditor.ViewStream(handlerID, 0);
            }

            Dictionary<int, string> dictionary = new Dictionary<int, string>();

            for (int i = 0; i < table.childFont; i++)
            {
                int platformId = table.dataInitialized[i].ClearPage;
                int encodingId = table.dataInitialized[i].SortGroup;
                int numBytes = table.dataInitialized[i].RebuildConnection;
                int offset = table.dataInitialized[i].ProcessPane;

                // String data sits at table start + storage offset + record offset: a table at 100
                // with storage at 54 and record offset 12 is read from 166.
                handlerID.Seek(position + table.handlerInstance + offset, SeekOrigin.Begin);

                byte[] buffer = new byte[numBytes];
                // The read happens before the key is checked, so records that the switch skips
                // still cost a seek and a read.
                int bytesRead = handlerID.Read(buffer, 0, numBytes);
                string key;

                // Only records keyed 1, 4 or 6 go on; every other key goes to the next record.
                switch (encodingId)
                {
                    case 1:

                        break;
                    case 4:

                        break;
                    case 6:

                        break;
                    default:
                        continue;
                }

                // Platforms 0 and 3 hold UTF-16 text in big-endian order, which needs an even byte
                // count; odd lengths and every other platform go through the single-byte decoder
                // instead.
                if (platformId == 0 || platformId == 3)
                {
                    key = numBytes % 2 == 0 ? Encoding.BigEndianUnicode.GetString(buffer, 0, buffer.Length) : BookmarkStack.EnableSymbol.GenerateDevice(buffer, 0, buffer.Length);                    
                }
                else
                {
                    key = BookmarkStack.EnableSymbol.GenerateDevice(buffer, 0, buffer.Length);
                }

                // The first record found for a key wins, and later duplicates are ignored.
                if (!dictionary.ContainsKey(encodingId))
                {
                    dictionary[encodingId] = key;
                }

                // Once all three keys are filled, the remaining records are skipped.
                if (dictionary.Count == 3)
                {
                    break;
                }
            }

            // Key 1 fills idDisposed, key 6 fills outputLength and key 4 fills handlerPosition,
            // each with every occurrence of a fixed substring removed; a key that never appeared
            // leaves the constructor's placeholder in place.
            if (dictionary.ContainsKey(1))
            {
                table.idDisposed = dictionary[1].Replace(QueueTree.EditDockingPane(127094), "");
            }

            if (dictionary.ContainsKey(6))
            {
                table.outputLength = dictionary[6].Replace(QueueTree.EditDockingPane(127094), "");
            }

            if (dictionary.ContainsKey(4))
            {
                table.handlerPosition = dictionary[4].Replace(QueueTree.EditDockingPane(127094), "");
            }

            return table;
        }
    }

    /// <summary>
    /// Keeps a list of EditorResolver entries, each with an inclusive id range and a byte buffer,
    /// read from an offset given in the table header.
    /// </summary>
    internal class FileStream : OtfTable
    {
        private EditorResolver[] firstTimer;

        internal FileStream()
        {
            this.tag = 1398163232;
        }

        internal static FileStream ViewStream(Stream handlerID, uint wrapperHandle)
        {
            long position = handlerID.Position;

            FileStream table = new FileStream();

            if (wrapperHandle > 0)
            {
                table.IsValid = ((position + wrapperHandle) <= handlerID.Length);
            }

            // The version value is read only to move past it.
            ushort version = OtfTable.EditResource(handlerID, ref (table).isValid);
            uint offset = OtfTable.FormatMenu(handlerID, ref (table).isValid);
            handlerID.Seek(position + offset, SeekOrigin.Begin);

            ushort count = OtfTable.EditResource(handlerID, ref (table).isValid);

            table.firstTimer = new EditorResolver[count];

            for (int i = 0; i < count; i++)
            {
                // Each entry gets the absolute start of the list, so offsets inside an entry are
                // resolved from there and not from the table start.
                table.firstTimer[i] = EditorResolver.ViewStream(handlerID, 0, (uint)(position + offset));
            }

            return table;
        }

        /// <summary>
        /// Returns the buffer of the first entry whose inclusive range holds the id, or null if no
        /// range does. A range of 10 to 20 matches 10, 15 and 20 but not 21.
        /// </summary>
        internal byte[] CleanConfig(ushort handlerID)
        {
            for (int i = 0; i < this.firstTimer.Length; i++)
            {
                if (firstTimer[i].RegisterPackage <= handlerID && handlerID <= firstTimer[i].JoinActivator)
                {
                    byte[] buffer = firstTimer[i].QuoteXmlFile;

                    // These are the gzip header bytes (magic 1f 8b, method 8). Data that starts
                    // with them is inflated and written back into the entry, so later calls return
                    // the inflated bytes without checking again.
                    if (buffer != null && buffer.Length > 3 && buffer[0] == 0x1f && buffer[1] == 0x8b && buffer[2] == 0x08)
                    {
                        PdfBlockStream dxqs = Filter.OpenImage(new MemoryStream(buffer));
                        buffer = dxqs.ToArray();
                        firstTimer[i].QuoteXmlFile = buffer;
                    }

                    return buffer;
                }
            }

            return null;
        }
    }
}
