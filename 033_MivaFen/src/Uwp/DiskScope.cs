/*
 * Parses a colour profile held in a byte array. The header goes into a MethodStream and the tag
 * table into a PackageSet. The header is then checked against packed four-character signatures of
 * the kind used in ICC colour profiles, and the tags are turned into curve and colour
 * descriptions. Static helpers read big-endian (and optionally little-endian) integers from byte
 * offsets, write integers back out least-significant byte first, and format values as fixed-width
 * hex and as a hex dump. SortOptions writes the parsed header and then the tag table back to a
 * stream.
 */
using System;
using System.IO;
using System.Text;
namespace MivaFen.Uwp
{
    internal abstract class DiskScope
    {
        internal const int activeCategory = 8;

        /// <summary>
        /// Used as the shift that joins two 32-bit halves into a 64-bit value in DeleteToolbox.
        /// </summary>
        internal const int nextLine = 32;

        internal const int manager = 64;

        /// <summary>
        /// Serves as the hex radix in the FindDisk and SearchResource formatting, as the 16-bit
        /// shift in EnableCondition, and as the row width of the hex dump.
        /// </summary>
        internal const int idToken = 16;

        internal const int userDataToken = 2;

        internal const int lastReason = 1;

        internal const int captionMap = 1;

        internal const int idAvailable = 4;

        internal const int managerHandle = 8;

        internal const int generatorHeader = 2;

        internal const int lockToken = 2;

        internal const int userDataLength = 8;

        internal const int captionLength = 4;

        internal const int messageCount = 0;

        internal const int childOutput = 1;

        internal const int pathID = 4;

        internal const int childCaption = 0;

        internal const int lineCollection = 1;

        internal const int propStoreInstance = 8;

        internal const int nextLock = 0;

        internal const int windowMap = 2;

        /// <summary>
        /// Line separator that SearchResource appends after each dump row.
        /// </summary>
        private static readonly string windowCount = Environment.NewLine;

        /// <summary>
        /// These signature fields are filled once by the static constructor through FindAction, so
        /// each holds a four-character code packed with its first character in the high byte.
        /// </summary>
        internal static readonly int rootCaption;

        internal static readonly int reasonList;

        internal static readonly int childMessage;

        internal static readonly int versionInitialized;

        internal static readonly int nextName;

        internal static readonly int nodeList;

        internal static readonly int logLength;

        internal static readonly int rootNames;

        internal static readonly int captionDisposed;

        internal static readonly int previousLine;

        internal static readonly int queryInstance;

        internal static readonly int nameHeader;

        internal static readonly int propStoreEnabled;

        internal static readonly int nextOutput;

        internal static readonly int currentTimer;

        internal static readonly int lastVersion;

        internal static readonly int activeWindow;

        /// <summary>
        /// Raw profile bytes taken from the ViewResolver; both the header and the tag table are
        /// parsed from this one buffer.
        /// </summary>
        private readonly byte[] managerInitialized;

        /// <summary>
        /// Parsed header; the private properties below read its fields for validation.
        /// </summary>
        private MethodStream firstNode;

        /// <summary>
        /// Tag table, indexed by the packed signature values.
        /// </summary>
        private PackageSet urlList;

        /// <summary>
        /// Header field that AddStore requires to match either the "scnr" or the "mntr" code.
        /// </summary>
        private int ToggleBuilder
        {
            get
            {
                return this.firstNode.queryInstance;
            }
        }

        /// <summary>
        /// Header field that AddStore requires to match the "XYZ " code.
        /// </summary>
        private int DisconnectDomain
        {
            get
            {
                return this.firstNode.captionDisposed;
            }
        }

        /// <summary>
        /// Header field that AddStore requires to match the "acsp" code.
        /// </summary>
        private int EditPackage
        {
            get
            {
                return this.firstNode.nameHeader;
            }
        }

        internal virtual MethodStream DeployGroup
        {
            get
            {
                return this.firstNode;
            }
        }

        internal virtual PackageSet DisconnectIcon
        {
            get
            {
                return this.urlList;
            }
        }

        static DiskScope()
        {
            // Each code must be exactly four ASCII characters, because FindAction reads four
            // bytes. For example, "RGB " gives 0x52474220.
            DiskScope.nameHeader = DiskScope.FindAction("acsp");
            DiskScope.propStoreEnabled = DiskScope.FindAction("psca");
            DiskScope.captionDisposed = DiskScope.FindAction("scnr");
            DiskScope.versionInitialized = DiskScope.FindAction("mntr");
            DiskScope.lastVersion = DiskScope.FindAction("RGB ");
            DiskScope.nextName = DiskScope.FindAction("Gray");
            DiskScope.activeWindow = DiskScope.FindAction("XYZ ");
            DiskScope.nodeList = DiskScope.FindAction("kTRC");
            DiskScope.nextOutput = DiskScope.FindAction("rXYZ");
            DiskScope.logLength = DiskScope.FindAction("gXYZ");
            DiskScope.rootCaption = DiskScope.FindAction("bXYZ");
            DiskScope.currentTimer = DiskScope.FindAction("rTRC");
            DiskScope.rootNames = DiskScope.FindAction("gTRC");
            DiskScope.reasonList = DiskScope.FindAction("bTRC");
            DiskScope.childMessage = DiskScope.FindAction("cprt");
            DiskScope.previousLine = DiskScope.FindAction("wtpt");
            DiskScope.queryInstance = DiskScope.FindAction("desc");
        }

        /// <summary>
        /// The constructor parses and validates at once, so a buffer that fails the header checks
        /// throws here and no instance is created.
        /// </summary>
        protected internal DiskScope(ViewResolver activeCategory)
        {
            this.managerInitialized = activeCategory.SplitTemplate;
            this.AddStore(this.managerInitialized);
        }

        /// <summary>
        /// Reads the first four bytes of what ProjectConverter.JoinTemplate returns, as a
        /// big-endian int.
        /// </summary>
        internal static int ViewFunction(string activeCategory)
        {
            return DiskScope.EnableCondition(ProjectConverter.JoinTemplate(activeCategory), 0);
        }

        /// <summary>
        /// Reads three consecutive big-endian ints at offset, offset+4 and offset+8. That is 12
        /// bytes, matching EditorOptions.activeCategory.
        /// </summary>
        internal static EditorOptions IncreaseGroup(byte[] activeCategory, int nextLine)
        {
            int nextLine2 = DiskScope.EnableCondition(activeCategory, nextLine);
            int managerHandle = DiskScope.EnableCondition(activeCategory, nextLine + 4);
            int captionDisposed = DiskScope.EnableCondition(activeCategory, nextLine + 8);
            return new EditorOptions(nextLine2, managerHandle, captionDisposed);
        }

        /// <summary>
        /// Takes four single bytes at offset..offset+3 without any conversion.
        /// </summary>
        internal static AspectDictionary SelectBookmark(byte[] activeCategory, int nextLine)
        {
            byte lastOutput = activeCategory[nextLine];
            byte userDataToken = activeCategory[nextLine + 1];
            byte queryTrack = activeCategory[nextLine + 2];
            byte messageMap = activeCategory[nextLine + 3];
            return new AspectDictionary(lastOutput, userDataToken, queryTrack, messageMap);
        }

        /// <summary>
        /// Reads six consecutive big-endian shorts, 12 bytes in all.
        /// </summary>
        internal static ToolboxResolver ChangeMethod(byte[] activeCategory, int nextLine)
        {
            short flowMap2 = DiskScope.UpdatePackage(activeCategory, nextLine);
            short timerEnabled = DiskScope.UpdatePackage(activeCategory, nextLine + 2);
            short flowMap = DiskScope.UpdatePackage(activeCategory, nextLine + 4);
            short recentFiles = DiskScope.UpdatePackage(activeCategory, nextLine + 6);
            short searchContainer = DiskScope.UpdatePackage(activeCategory, nextLine + 8);
            short workbenchWindow = DiskScope.UpdatePackage(activeCategory, nextLine + 10);
            return new ToolboxResolver(flowMap2, timerEnabled, flowMap, recentFiles, searchContainer, workbenchWindow);
        }

        /// <summary>
        /// Copies `manager` bytes starting at `nextLine`, reversed when leadLine is true, and
        /// decodes them with ProjectConverter.LoadDrive. For offset 10 with length 4 and leadLine
        /// true, chars[0] is byte 13 and chars[3] is byte 10.
        /// </summary>
        internal static string RegisterDrive(byte[] activeCategory, int nextLine, int manager, bool leadLine)
        {
            byte[] chars = new byte[manager];
            int step = leadLine ? -1 : 1;
            int start = leadLine ? nextLine + manager - 1 : nextLine;
            int target = 0;
            int source = start;
            while (target < manager)
            {
                chars[target] = activeCategory[source];
                source += step;
                target++;
            }
            return new string(ProjectConverter.LoadDrive(chars));
        }

        /// <summary>
        /// When `manager` is true the first byte is the low byte, so bytes 0x12 0x34 give 0x3412;
        /// when it is false they give 0x1234. Results of 0x8000 and above wrap to negative shorts.
        /// </summary>
        internal static short UpdatePackage(byte[] activeCategory, int nextLine, bool manager)
        {
            int first = (int)(activeCategory[nextLine] & 255);
            int second = (int)(activeCategory[nextLine + 1] & 255);
            return (short)(manager ? (second << 8 | first) : (first << 8 | second));
        }

        /// <summary>
        /// Always big-endian: bytes 0xFF 0x00 give (short)0xFF00, which is -256.
        /// </summary>
        internal static short UpdatePackage(byte[] activeCategory, int nextLine)
        {
            int high = (int)(activeCategory[nextLine] & 255);
            int low = (int)(activeCategory[nextLine + 1] & 255);
            return (short)(high << 8 | low);
        }

        /// <summary>
        /// Writes the int least-significant byte first into a new 4-byte array.
        /// </summary>
        internal static byte[] ChangeIcon(int activeCategory)
        {
            return DiskScope.ChangeIcon(activeCategory, new byte[4]);
        }

        /// <summary>
        /// A null buffer is replaced by a new 4-byte array. A caller-supplied buffer needs at least
        /// 4 bytes and gets only indexes 0 to 3 overwritten. For example, 0x01020304 becomes {04,
        /// 03, 02, 01}.
        /// </summary>
        internal static byte[] ChangeIcon(int activeCategory, byte[] nextLine)
        {
            if (nextLine == null)
            {
                nextLine = new byte[4];
            }
            for (int i = 0; i < 4; i++)
            {
                nextLine[i] = (byte)(activeCategory & 255);
                activeCategory >>= 8;
            }
            return nextLine;
        }

        /// <summary>
        /// The 64-bit counterpart of ChangeIcon: eight bytes, least significant first.
        /// </summary>
        internal static byte[] EditBitmap(long activeCategory)
        {
            return DiskScope.EditBitmap(activeCategory, new byte[8]);
        }

        /// <summary>
        /// A null buffer gets a new 8-byte array; any other buffer needs at least 8 bytes.
        /// </summary>
        internal static byte[] EditBitmap(long activeCategory, byte[] nextLine)
        {
            if (nextLine == null)
            {
                nextLine = new byte[8];
            }
            for (int i = 0; i < 8; i++)
            {
                nextLine[i] = (byte)(activeCategory & 255L);
                activeCategory >>= 8;
            }
            return nextLine;
        }

        /// <summary>
        /// Masking each short with 65535 removes sign extension before the halves are combined.
        /// When `manager` is true the second 16-bit half becomes the high word, giving full
        /// little-endian order.
        /// </summary>
        internal static int EnableCondition(byte[] activeCategory, int nextLine, bool manager)
        {
            int first = (int)(DiskScope.UpdatePackage(activeCategory, nextLine, manager) & 65535);
            int second = (int)(DiskScope.UpdatePackage(activeCategory, nextLine + 2, manager) & 65535);
            int result;
            if (!manager)
            {
                result = (first << DiskScope.idToken | second);
            }
            else
            {
                result = (second << DiskScope.idToken | first);
            }
            return result;
        }

        /// <summary>
        /// Big-endian 32-bit read. For example, bytes 00 01 00 02 give 0x00010002.
        /// </summary>
        internal static int EnableCondition(byte[] activeCategory, int nextLine)
        {
            int high = (int)(DiskScope.UpdatePackage(activeCategory, nextLine) & 65535);
            int low = (int)(DiskScope.UpdatePackage(activeCategory, nextLine + 2) & 65535);
            return high << DiskScope.idToken | low;
        }

        /// <summary>
        /// The low word is masked with 0xFFFFFFFF so a negative int does not sign-extend into the
        /// high 32 bits. Bytes at offset..offset+3 form the high half.
        /// </summary>
        internal static long DeleteToolbox(byte[] activeCategory, int nextLine)
        {
            long high = (long)DiskScope.EnableCondition(activeCategory, nextLine) & 0xFFFFFFFFL;
            long low = (long)DiskScope.EnableCondition(activeCategory, nextLine + 4) & 0xFFFFFFFFL;
            return high << DiskScope.nextLine | low;
        }

        /// <summary>
        /// Produces two lowercase hex digits. Values below 16 get a leading "0", so 0x0A becomes
        /// "0a".
        /// </summary>
        internal static string FindDisk(byte activeCategory)
        {
            string text = (activeCategory < 0 || (int)activeCategory >= DiskScope.idToken) ? "" : "0";
            text += Convert.ToString((int)activeCategory, DiskScope.idToken);
            if (text.Length > 2)
            {
                text = text.Substring(text.Length - 2);
            }
            return text;
        }

        /// <summary>
        /// Pads to four hex digits by magnitude. A negative short widens to an 8-digit int string
        /// that is then cut to its last four: -32768 gives "ffff8000" and then "8000".
        /// </summary>
        internal static string FindDisk(short activeCategory)
        {
            string text;
            if (activeCategory < 0 || (int)activeCategory >= DiskScope.idToken)
            {
                if (activeCategory < 0 || (int)activeCategory >= 256)
                {
                    if (activeCategory < 0 || (int)activeCategory >= 4096)
                    {
                        text = (Convert.ToString((int)activeCategory, DiskScope.idToken) ?? "");
                    }
                    else
                    {
                        text = "0" + Convert.ToString((int)activeCategory, DiskScope.idToken);
                    }
                }
                else
                {
                    text = "00" + Convert.ToString((int)activeCategory, DiskScope.idToken);
                }
            }
            else
            {
                text = "000" + Convert.ToString((int)activeCategory, DiskScope.idToken);
            }
            if (text.Length > 4)
            {
                text = text.Substring(text.Length - 4);
            }
            return text;
        }

        /// <summary>
        /// Pads to eight hex digits by magnitude. Negative values already produce eight digits from
        /// Convert.ToString, so they pass through unchanged.
        /// </summary>
        internal static string FindDisk(int activeCategory)
        {
            string text;
            if (activeCategory < 0 || activeCategory >= DiskScope.idToken)
            {
                if (activeCategory < 0 || activeCategory >= 256)
                {
                    if (activeCategory < 0 || activeCategory >= 4096)
                    {
                        if (activeCategory < 0 || activeCategory >= 65536)
                        {
                            if (activeCategory < 0 || activeCategory >= 1048576)
                            {
                                if (activeCategory < 0 || activeCategory >= 16777216)
                                {
                                    if (activeCategory < 0 || activeCategory >= 268435456)
                                    {
                                        text = (Convert.ToString(activeCategory, DiskScope.idToken) ?? "");
                                    }
                                    else
                                    {
                                        text = "0" + Convert.ToString(activeCategory, DiskScope.idToken);
                                    }
                                }
                                else
                                {
                                    text = "00" + Convert.ToString(activeCategory, DiskScope.idToken);
                                }
                            }
                            else
                            {
                                text = "000" + Convert.ToString(activeCategory, DiskScope.idToken);
                            }
                        }
                        else
                        {
                            text = "0000" + Convert.ToString(activeCategory, DiskScope.idToken);
                        }
                    }
                    else
                    {
                        text = "00000" + Convert.ToString(activeCategory, DiskScope.idToken);
                    }
                }
                else
                {
                    text = "000000" + Convert.ToString(activeCategory, DiskScope.idToken);
                }
            }
            else
            {
                text = "0000000" + Convert.ToString(activeCategory, DiskScope.idToken);
            }
            if (text.Length > 8)
            {
                text = text.Substring(text.Length - 8);
            }
            return text;
        }

        /// <summary>
        /// Builds a hex dump of 16 bytes per row. Each row has an offset label, the hex bytes with
        /// a space after every second byte, and a text column that shows letters, '$' and '_' and
        /// prints '.' for everything else. A final row holding the remaining bytes is always
        /// appended, so an empty array still yields one row labelled "0".
        /// </summary>
        internal static string SearchResource(byte[] activeCategory)
        {
            int rows = activeCategory.Length / DiskScope.idToken;
            int remainder = activeCategory.Length % DiskScope.idToken;
            StringBuilder result = new StringBuilder();
            byte[] label = new byte[8];
            StringBuilder offsetPart;
            for (int i = 0; i < rows; i++)
            {
                StringBuilder hexPart = new StringBuilder();
                StringBuilder textPart = new StringBuilder();
                for (int j = 0; j < 8; j++)
                {
                    label[j] = 0;
                }
                // The row offset is written in hex ASCII and right-aligned in the 8-byte label,
                // whose leading bytes stay 0. Row 2, for example, gives "20" in the last two
                // bytes.
                byte[] bytes = Encoding.UTF8.GetBytes(Convert.ToString(i * DiskScope.idToken, DiskScope.idToken));
                int source = 0;
                int target = label.Length - bytes.Length;
                while (source < bytes.Length)
                {
                    label[target] = bytes[source];
                    target++;
                    source++;
                }
                offsetPart = new StringBuilder(new string(ProjectConverter.LoadDrive(label)));
                int offset = i * DiskScope.idToken;
                for (int k = 0; k < DiskScope.idToken; k++)
                {
                    byte db = activeCategory[offset++];
                    // `offset` has already been incremented at this point, so the space follows
                    // bytes at odd positions, grouping the hex as byte pairs.
                    hexPart.Append(DiskScope.FindDisk(db)).Append((offset % 2 == 0) ? " " : "");
                    if (char.IsLetter((char)db) || ((char)db).CompareTo('$') == 0 || ((char)db).CompareTo('_') == 0)
                    {
                        textPart.Append((char)db);
                    }
                    else
                    {
                        textPart.Append(".");
                    }
                }
                result.Append(offsetPart).Append(" :  ").Append(hexPart).Append(":  ").Append(textPart).Append(DiskScope.windowCount);
            }
            StringBuilder lastHexPart = new StringBuilder();
            StringBuilder lastTextPart = new StringBuilder();
            for (int l = 0; l < 8; l++)
            {
                label[l] = 0;
            }
            byte[] bytes2 = Encoding.UTF8.GetBytes(Convert.ToString(rows * DiskScope.idToken, DiskScope.idToken));
            int source2 = 0;
            int target2 = label.Length - bytes2.Length;
            while (source2 < bytes2.Length)
            {
                label[target2] = bytes2[source2];
                target2++;
                source2++;
            }
            // The last row's label is decoded with Encoding.UTF8, while full rows use
            // ProjectConverter.LoadDrive.
            offsetPart = new StringBuilder(Encoding.UTF8.GetString(label, 0, label.Length));
            int lastOffset = rows * DiskScope.idToken;
            for (int m = 0; m < remainder; m++)
            {
                byte db2 = activeCategory[lastOffset++];
                lastHexPart.Append(DiskScope.FindDisk(db2)).Append((lastOffset % 2 == 0) ? " " : "");
                if (char.IsLetter((char)db2) || ((char)db2).CompareTo('$') == 0 || ((char)db2).CompareTo('_') == 0)
                {
                    lastTextPart.Append((char)db2);
                }
                else
                {
                    lastTextPart.Append(".");
                }
            }
            // Each missing byte slot in the last row is filled with two spaces, plus one more on
            // even slots.
            for (int n = remainder; n < DiskScope.idToken; n++)
            {
                lastHexPart.Append("  ").Append((n % 2 == 0) ? " " : "");
            }
            result.Append(offsetPart).Append(" :  ").Append(lastHexPart).Append(":  ").Append(lastTextPart).Append(DiskScope.windowCount);
            return result.ToString();
        }

        /// <summary>
        /// If a "kTRC" tag exists, the result is a single-curve token. Otherwise an "rTRC" tag is
        /// required, or the method throws, and it is combined with the green and blue curves and
        /// the red, green and blue XYZ tags. Only the red curve is checked before the six-argument
        /// factory is called.
        /// </summary>
        internal virtual OptionsToken EnablePane()
        {
            ProcessSite incomingName = (ProcessSite)this.urlList[DiskScope.nodeList];
            OptionsToken result;
            if (incomingName != null)
            {
                result = OptionsToken.CheckEmulator(incomingName);
            }
            else
            {
                ProcessSite processSite = (ProcessSite)this.urlList[DiskScope.currentTimer];
                if (processSite == null)
                {
                    throw new Exception();
                }
                ProcessSite objectMap = (ProcessSite)this.urlList[DiskScope.rootNames];
                ProcessSite browserList = (ProcessSite)this.urlList[DiskScope.reasonList];
                ReferenceHelper backgroundDocument = (ReferenceHelper)this.urlList[DiskScope.nextOutput];
                ReferenceHelper landmarkCondition = (ReferenceHelper)this.urlList[DiskScope.logLength];
                ReferenceHelper linkQueue = (ReferenceHelper)this.urlList[DiskScope.rootCaption];
                result = OptionsToken.CheckEmulator(processSite, objectMap, browserList, backgroundDocument, landmarkCondition, linkQueue);
            }
            return result;
        }

        /// <summary>
        /// Writes the header first and the tag table second, which matches the order they are
        /// parsed from the buffer.
        /// </summary>
        internal virtual void SortOptions(Stream activeCategory)
        {
            this.DeployGroup.ResolveAction(activeCategory);
            this.DisconnectIcon.SaveIcon(activeCategory);
        }

        /// <summary>
        /// Both parsers read the same buffer. Validation runs after both have been built, and it
        /// throws unless the header's signature is "acsp", its class is "scnr" or "mntr", and its
        /// connection field is "XYZ ".
        /// </summary>
        private void AddStore(byte[] activeCategory)
        {
            this.firstNode = new MethodStream(activeCategory);
            this.urlList = PackageSet.DeleteNetwork(activeCategory);
            if (this.EditPackage != DiskScope.nameHeader || (this.ToggleBuilder != DiskScope.captionDisposed && this.ToggleBuilder != DiskScope.versionInitialized) || this.DisconnectDomain != DiskScope.activeWindow)
            {
                throw new Exception();
            }
        }

        /// <summary>
        /// Reverses the UTF-8 bytes and reads them with BitConverter.ToInt32. On a little-endian
        /// machine this puts the first character in the high byte. Strings shorter than four bytes
        /// cannot be read.
        /// </summary>
        private static int FindAction(string activeCategory)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(activeCategory);
            Array.Reverse<byte>(bytes);
            return BitConverter.ToInt32(bytes, 0);
        }
    }
}
