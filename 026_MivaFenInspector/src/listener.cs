/*
 * Translates between byte codes and characters through a family of encoder classes that share the
 * ServerContext interface. ReferenceService keeps a character string and a byte array that pair up
 * by position, and uses them to turn bytes into characters (PublishReference, HidePartition) and
 * characters into bytes (DetachStore). DialogService and its subclasses keep a code-to-string
 * dictionary instead, and walk byte arrays one code at a time, reading either one byte or a lead
 * byte plus a follower per code. ServerContext.FreeView builds a DialogService from a stream, and
 * RemoveGroup and ShowConnection pick a concrete encoder from a name or an OptionsConverter
 * object. Several classes expose one shared instance through AddAssembly: most create it in a
 * static field initializer, but SymbolEventArgs creates it on first read.
 */
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Collections.Generic;

namespace MivaFen.Inspector
{
    /// <summary>
    /// Holds three ushort values, each readable and writable through its own property; nothing is
    /// validated or derived from them.
    /// </summary>
    internal class ServerToken
    {
        private ushort lineAvailable = 0;
        private ushort managerInitialized = 0;
        private ushort activeMessage = 0;

        /// <summary>
        /// Stores the three arguments unchanged, in the same order as the properties RebuildAddin,
        /// ReplaceComponent and AttachDrive.
        /// </summary>
        internal ServerToken(ushort lineAvailable, ushort managerInitialized, ushort activeMessage)
        {
            this.lineAvailable = lineAvailable;
            this.managerInitialized = managerInitialized;
            this.activeMessage = activeMessage;
        }

        internal ushort RebuildAddin
        {
            get
            {
                return this.lineAvailable;
            }
            set
            {
                this.lineAvailable = value;
            }
        }

        internal ushort ReplaceComponent
        {
            get
            {
                return this.managerInitialized;
            }
            set
            {
                this.managerInitialized = value;
            }
        }

        internal ushort AttachDrive
        {
            get
            {
                return this.activeMessage;
            }
            set
            {
                this.activeMessage = value;
            }
        }
    }

    /// <summary>
    /// A DialogService whose CopyLine does not split bytes itself: it hands each read to an
    /// XmlFileLayout, which decides how many bytes form the next code.
    /// </summary>
    internal class SymbolEventArgs : DialogService
    {
        /// <summary>
        /// Set once in the constructor and used by every CopyLine call, both to read codes and to
        /// map them to characters.
        /// </summary>
        private XmlFileLayout childVariable;
        /// <summary>
        /// Backing field for AddAssembly; it stays null until the first read of that property.
        /// </summary>
        private static SymbolEventArgs managerInitialized = null;

        internal SymbolEventArgs() : base()
        {
            // Builds the layout through XmlFileLayout.CopyMethod from a string returned by
            // IconConverterContextEditor.NavigateXmlFile.
            this.childVariable = XmlFileLayout.CopyMethod(IconConverterContextEditor.NavigateXmlFile(46018));
        }

        /// <summary>
        /// Creates the instance the first time it is read and returns that same object on every
        /// later read.
        /// </summary>
        internal static SymbolEventArgs AddAssembly
        {
            get
            {
                if (managerInitialized == null)
                {
                    managerInitialized = new SymbolEventArgs();
                }

                return managerInitialized;
            }
        }

        /// <summary>
        /// Starts at a constant offset and asks the layout to read one code at the current
        /// position. The layout reports, through its out parameter, how many bytes it used. Each
        /// code becomes one ProjectFactory. Progress depends on that byte count: the position only
        /// moves forward when the count is positive.
        /// </summary>
        internal override List<ProjectFactory> CopyLine(byte[] lineAvailable)
        {
            List<ProjectFactory> lineReader = new List<ProjectFactory>();

            int managerInitialized = PaneManagerContextEditor.SaveLine(2544143);
            while (managerInitialized < lineAvailable.Length)
            {
                int activeMessage = 0;
                // lastPropStore receives the decoded code, and activeMessage receives the number
                // of bytes it took up.
                int lastPropStore = this.childVariable.ReplaceTextFile(lineAvailable, managerInitialized, out activeMessage);

                // Maps the code to an int through the layout. Any result other than the sentinel
                // constant is taken to be a character value.
                int levelEnabled = this.childVariable.HidePartition(lastPropStore);

                ProjectFactory dateCreated = new ProjectFactory();
                dateCreated.ToggleDatabase = lastPropStore;
                // If the mapped value equals the sentinel, the record gets an empty string rather
                // than a character.
                dateCreated.DisposeMethod = (levelEnabled != PaneManagerContextEditor.SaveLine(2544147)) ? ((char)levelEnabled).ToString() : "";

                lineReader.Add(dateCreated);

                // Moves past exactly the bytes the layout used, so the next read starts on the
                // next code.
                managerInitialized += activeMessage;
            }

            return lineReader;
        }
    }

    /// <summary>
    /// A ResourceToken that keeps two dictionaries keyed by code: the text for each code, and a
    /// separate int state that OrderComponent and ExitToolbar use to answer yes/no questions about
    /// that code.
    /// </summary>
    internal class SymbolResolver : ResourceToken
    {
        private Dictionary<int, int> messageCollection = null;
        private Dictionary<int, string> managerInitialized = null;

        /// <summary>
        /// With no source, both dictionaries start empty.
        /// </summary>
        internal SymbolResolver()
            : this(null)
        {
        }

        /// <summary>
        /// When a source is given, every code in a constant range, stepped by a constant, is copied
        /// from the source's HidePartition into the text dictionary, and each copied code gets the
        /// same initial state. With a null source both dictionaries stay empty.
        /// </summary>
        internal SymbolResolver(ReferenceService lineAvailable)
            : base()
        {
            this.managerInitialized = new Dictionary<int, string>();
            this.messageCollection = new Dictionary<int, int>();
            if (lineAvailable != null)
            {
                char[] activeMessage = null;
                for (int lastPropStore = PaneManagerContextEditor.SaveLine(2544231); lastPropStore < PaneManagerContextEditor.SaveLine(2544243); lastPropStore += PaneManagerContextEditor.SaveLine(2544239))
                {
                    activeMessage = lineAvailable.HidePartition(lastPropStore);
                    // new string on the char array copies the characters, so later changes to the
                    // source do not reach this dictionary.
                    this.managerInitialized[lastPropStore] = new string(activeMessage);
                    this.messageCollection[lastPropStore] = PaneManagerContextEditor.SaveLine(2544235);
                }
            }
        }

        /// <summary>
        /// True only when the number of codes with text equals a constant; codes that have only a
        /// state entry do not count.
        /// </summary>
        internal bool SaveAspect
        {
            get
            {
                return (this.managerInitialized.Count == PaneManagerContextEditor.SaveLine(2544151));
            }
        }

        /// <summary>
        /// Codes with no state entry return the default constant. For a known code, a state equal
        /// to one constant forces a fixed answer; any other state answers whether the code also has
        /// text.
        /// </summary>
        internal bool OrderComponent(int lineAvailable)
        {
            bool managerInitialized = PaneManagerContextEditor.SaveLine(2544155) != 0;
            if (this.messageCollection.ContainsKey(lineAvailable))
            {
                if (this.messageCollection[lineAvailable] == PaneManagerContextEditor.SaveLine(2544159))
                {
                    managerInitialized = PaneManagerContextEditor.SaveLine(2544163) != 0;
                }
                else
                {
                    managerInitialized = this.managerInitialized.ContainsKey(lineAvailable);
                }
            }

            return managerInitialized;
        }

        /// <summary>
        /// The condition depends only on the state dictionary. An absent code uses a constant. A
        /// present code is tested on whether its state equals a constant. When the condition holds,
        /// the default result is replaced by another constant.
        /// </summary>
        internal bool ExitToolbar(int lineAvailable)
        {
            bool managerInitialized = PaneManagerContextEditor.SaveLine(2544167) != 0;
            if (!this.messageCollection.ContainsKey(lineAvailable) ? PaneManagerContextEditor.SaveLine(2544175) != 0 : this.messageCollection[lineAvailable] == PaneManagerContextEditor.SaveLine(2544171))
            {
                managerInitialized = PaneManagerContextEditor.SaveLine(2544179) != 0;
            }

            return managerInitialized;
        }

        /// <summary>
        /// Overwrites or adds the state for a code, whether or not the code has text.
        /// </summary>
        internal void EditBuilder(int lineAvailable, int managerInitialized)
        {
            this.messageCollection[lineAvailable] = managerInitialized;
        }

        /// <summary>
        /// Adds or replaces the text for a code without touching its state. A code added only here
        /// therefore takes the default branch in OrderComponent.
        /// </summary>
        internal override void ProcessMenu(int lineAvailable, string managerInitialized)
        {
            this.managerInitialized[lineAvailable] = managerInitialized;
        }

        /// <summary>
        /// Ignores the character and always returns the same constant.
        /// </summary>
        internal override int ReplaceTextFile(char lineAvailable)
        {
            return PaneManagerContextEditor.SaveLine(2544183);
        }

        /// <summary>
        /// This class does no byte/char conversion: the DetachStore overloads and PublishReference
        /// return null or a constant regardless of input.
        /// </summary>
        internal override byte[] DetachStore(string lineAvailable)
        {
            return null;
        }

        internal override int DetachStore(string lineAvailable, byte[] managerInitialized, int activeMessage)
        {
            return PaneManagerContextEditor.SaveLine(2544227);
        }

        internal override string PublishReference(byte[] lineAvailable, int managerInitialized, int activeMessage)
        {
            return null;
        }
    }

    /// <summary>
    /// Holds two ushort values, a ProcessList and a fourth ushort. ToggleDatabase derives one value
    /// from the first two; DisposeMethod compares two instances by their first value.
    /// </summary>
    internal class DirectoryCollection
    {
        private ushort lineAvailable = 0;
        private ushort managerInitialized = 0;
        private ProcessList activeMessage;
        private ushort lastPropStore = 0;

        internal DirectoryCollection()
        {
        }

        internal DirectoryCollection(ushort lineAvailable, ushort managerInitialized, ProcessList activeMessage, ushort lastPropStore)
        {
            this.lineAvailable = lineAvailable;
            this.managerInitialized = managerInitialized;
            this.activeMessage = activeMessage;
            this.lastPropStore = lastPropStore;
        }

        internal ushort ReplaceComponent
        {
            get
            {
                return this.lineAvailable;
            }
            set
            {
                this.lineAvailable = value;
            }
        }

        internal ushort AttachDrive
        {
            get
            {
                return this.managerInitialized;
            }
            set
            {
                this.managerInitialized = value;
            }
        }

        /// <summary>
        /// The sum is worked out in int and then cast back to ushort, so it wraps: for example
        /// 65000 + 1000 = 66000 becomes 464.
        /// </summary>
        internal ushort ToggleDatabase
        {
            get
            {
                return (ushort)(this.lineAvailable + this.managerInitialized);
            }
        }

        internal ProcessList EditConfig
        {
            get
            {
                return this.activeMessage;
            }
            set
            {
                this.activeMessage = value;
            }
        }

        internal ushort RemoveProcess
        {
            get
            {
                return this.lastPropStore;
            }
            set
            {
                this.lastPropStore = value;
            }
        }

        /// <summary>
        /// Its signature fits a Comparison&lt;DirectoryCollection&gt;. Both ushorts are promoted to
        /// int before subtracting, so nothing wraps: 5 and 10 give -5, which sorts the first
        /// instance ahead of the second. A null argument throws NullReferenceException.
        /// </summary>
        internal static int DisposeMethod(DirectoryCollection lineAvailable, DirectoryCollection managerInitialized)
        {
            return lineAvailable.ReplaceComponent - managerInitialized.ReplaceComponent;
        }
    }

    /// <summary>
    /// A ResourceToken that stores each code's text in a dictionary, and decodes byte arrays by
    /// taking a code as either one byte or a lead byte plus a follower.
    /// </summary>
    internal class DialogService : ResourceToken
    {
        private Dictionary<int, string> managerInitialized = null;

        internal DialogService()
            : base()
        {
            this.managerInitialized = new Dictionary<int, string>();
        }

        /// <summary>
        /// Adds or replaces the text for a code; the last write for the same code wins.
        /// </summary>
        internal override void ProcessMenu(int lineAvailable, string managerInitialized)
        {
            this.managerInitialized[lineAvailable] = managerInitialized;
        }

        internal override int ReplaceTextFile(char lineAvailable)
        {
            return PaneManagerContextEditor.SaveLine(2544247);
        }

        /// <summary>
        /// An unknown code gives an empty array rather than null, so callers can append or wrap the
        /// result without a null check.
        /// </summary>
        internal override char[] HidePartition(int lineAvailable)
        {
            string managerInitialized = "";
            return this.managerInitialized.TryGetValue(lineAvailable, out managerInitialized) ? managerInitialized.ToCharArray() : "".ToCharArray();
        }

        /// <summary>
        /// Encoding text back to bytes is not supported here: this overload returns null and the
        /// three-argument overload returns a constant.
        /// </summary>
        internal override byte[] DetachStore(string lineAvailable)
        {
            return null;
        }

        internal override int DetachStore(string lineAvailable, byte[] managerInitialized, int activeMessage)
        {
            return PaneManagerContextEditor.SaveLine(2544251);
        }

        internal override string PublishReference(byte[] lineAvailable, int managerInitialized, int activeMessage)
        {
            return null;
        }

        /// <summary>
        /// Walks the bytes from a constant start. A byte below the threshold is a complete code by
        /// itself. Any other byte is a lead byte, combined with the follower as lead times a
        /// constant plus follower. Each code becomes a ProjectFactory whose text comes from
        /// HidePartition, so codes without a mapping get empty text rather than being dropped.
        /// </summary>
        internal virtual List<ProjectFactory> CopyLine(byte[] lineAvailable)
        {
            List<ProjectFactory> lineReader = new List<ProjectFactory>();

            for (int managerInitialized = PaneManagerContextEditor.SaveLine(2544255); managerInitialized < lineAvailable.Length; managerInitialized += PaneManagerContextEditor.SaveLine(2544279))
            {
                ProjectFactory dateCreated = new ProjectFactory();
                // This threshold test is the only thing that decides whether a code is one byte or
                // two.
                if (lineAvailable[managerInitialized] < PaneManagerContextEditor.SaveLine(2544259))
                {
                    dateCreated.ToggleDatabase = lineAvailable[managerInitialized];
                    dateCreated.DisposeMethod = new string(this.HidePartition(lineAvailable[managerInitialized]));
                }
                else
                {
                    // With multiplier m, lead byte a and follower b, the code is a*m+b. If a lead
                    // byte is the last byte in the array, reading the follower goes past the end
                    // and throws IndexOutOfRangeException.
                    dateCreated.ToggleDatabase = (lineAvailable[managerInitialized] * PaneManagerContextEditor.SaveLine(2544263)) + lineAvailable[managerInitialized + PaneManagerContextEditor.SaveLine(2544267)];
                    // RemoveProcess is set only for two-byte codes, which lets callers tell the
                    // two forms apart.
                    dateCreated.RemoveProcess = PaneManagerContextEditor.SaveLine(2544271);
                    dateCreated.DisposeMethod = new string(this.HidePartition(dateCreated.ToggleDatabase));
                    // Adds an extra step on top of the loop's own step, so the follower is not
                    // read again as a code.
                    managerInitialized += PaneManagerContextEditor.SaveLine(2544275);
                }

                lineReader.Add(dateCreated);
            }

            return lineReader;
        }

        /// <summary>
        /// Decodes the same way as CopyLine but joins the text straight into one string. Unmapped
        /// codes add nothing, so the result can be shorter than the number of codes read.
        /// </summary>
        internal virtual string SelectMenuItem(byte[] lineAvailable)
        {
            StringBuilder dateCreated = new StringBuilder();
            for (int managerInitialized = PaneManagerContextEditor.SaveLine(2544283); managerInitialized < lineAvailable.Length; managerInitialized += PaneManagerContextEditor.SaveLine(2544303))
            {
                if (lineAvailable[managerInitialized] < PaneManagerContextEditor.SaveLine(2544287))
                {
                    dateCreated.Append(this.HidePartition(lineAvailable[managerInitialized]));
                }
                else
                {
                    // The same lead-times-constant-plus-follower formula as CopyLine, with the
                    // same need for a follower byte to be present.
                    dateCreated.Append(this.HidePartition((lineAvailable[managerInitialized] * PaneManagerContextEditor.SaveLine(2544291)) + lineAvailable[managerInitialized + PaneManagerContextEditor.SaveLine(2544295)]));
                    managerInitialized += PaneManagerContextEditor.SaveLine(2544299);
                }
            }

            return dateCreated.ToString();
        }
    }

    /// <summary>
    /// A DialogService that decodes from two fixed tables instead of its dictionary. It splits
    /// bytes by value ranges into pass-through bytes, two-byte codes looked up in addressAvailable,
    /// single bytes looked up in activeManager, and bytes that are skipped.
    /// </summary>
    internal class ViewList : DialogService
    {
        /// <summary>
        /// Per-instance table that maps a single byte in the accepted range, after a constant
        /// offset is subtracted, to a character value.
        /// </summary>
        private int[] activeManager;
        /// <summary>
        /// Built once from lockMap: each even-positioned entry is a key, and the entry after it is
        /// the character value for that key.
        /// </summary>
        private static Dictionary<int, int> addressAvailable = null;
        private static int[] lockMap;

        internal ViewList()
            : base()
        {
            // PaneManagerContextEditor.ToggleDatabase fills the new array in place from the given
            // id before it is stored.
            int[] lastPropStore = new int[PaneManagerContextEditor.SaveLine(2544471)];
            PaneManagerContextEditor.ToggleDatabase(lastPropStore, 2544475);
            this.activeManager = lastPropStore;
        }

        /// <summary>
        /// Runs once, before the first use of ViewList, so every instance shares the same pair
        /// table.
        /// </summary>
        static ViewList()
        {
            int[] lastPropStore = new int[PaneManagerContextEditor.SaveLine(2544729)];
            PaneManagerContextEditor.ToggleDatabase(lastPropStore, 2544733);
            lockMap = lastPropStore;
            addressAvailable = new Dictionary<int, int>();
            // Steps through lockMap pair by pair. A repeated key keeps its last value, and lockMap
            // is expected to have an even length so the +offset read stays inside the array.
            for (int managerInitialized = PaneManagerContextEditor.SaveLine(2626625); managerInitialized < lockMap.Length; managerInitialized += PaneManagerContextEditor.SaveLine(2626633))
            {
                addressAvailable[lockMap[managerInitialized]] = lockMap[managerInitialized + PaneManagerContextEditor.SaveLine(2626629)];
            }
        }

        /// <summary>
        /// Handles each position in one of four ways: a byte below the first threshold passes
        /// through as its own character; a lead byte in the two-byte ranges is combined with its
        /// follower and looked up in addressAvailable; an accepted single byte is looked up in
        /// activeManager; anything else is skipped. Skipped bytes produce no record, so the list
        /// can be shorter than the input.
        /// </summary>
        internal override List<ProjectFactory> CopyLine(byte[] lineAvailable)
        {
            List<ProjectFactory> lineReader = new List<ProjectFactory>();

            for (int managerInitialized = PaneManagerContextEditor.SaveLine(2544307); managerInitialized < lineAvailable.Length; managerInitialized += PaneManagerContextEditor.SaveLine(2544387))
            {
                ProjectFactory dateCreated = null;
                if (lineAvailable[managerInitialized] < PaneManagerContextEditor.SaveLine(2544311))
                {
                    dateCreated = new ProjectFactory();
                    dateCreated.ToggleDatabase = lineAvailable[managerInitialized];
                    dateCreated.DisposeMethod = ((char)lineAvailable[managerInitialized]).ToString();
                }
                else
                {
                    bool levelEnabled;
                    // The lead-byte test accepts two inclusive ranges; values outside both are
                    // sorted out by the further comparisons below.
                    if (lineAvailable[managerInitialized] >= PaneManagerContextEditor.SaveLine(2544315) && lineAvailable[managerInitialized] <= PaneManagerContextEditor.SaveLine(2544319) || lineAvailable[managerInitialized] >= PaneManagerContextEditor.SaveLine(2544323) && lineAvailable[managerInitialized] <= PaneManagerContextEditor.SaveLine(2544327))
                    {
                        levelEnabled = PaneManagerContextEditor.SaveLine(2544347) != 0;
                    }
                    else if (lineAvailable[managerInitialized] < PaneManagerContextEditor.SaveLine(2544331))
                    {
                        levelEnabled = PaneManagerContextEditor.SaveLine(2544343) != 0;
                    }
                    else
                    {
                        levelEnabled = (lineAvailable[managerInitialized] > PaneManagerContextEditor.SaveLine(2544335) ? 1 : 0) == PaneManagerContextEditor.SaveLine(2544339);
                    }

                    if (levelEnabled)
                    {
                        dateCreated = new ProjectFactory();
                        dateCreated.ToggleDatabase = (lineAvailable[managerInitialized] * PaneManagerContextEditor.SaveLine(2544351)) + lineAvailable[managerInitialized + PaneManagerContextEditor.SaveLine(2544355)];
                        dateCreated.RemoveProcess = PaneManagerContextEditor.SaveLine(2544359);
                        // Indexing the dictionary directly means a two-byte code that lockMap does
                        // not list throws KeyNotFoundException rather than being skipped.
                        dateCreated.DisposeMethod = ((char)addressAvailable[dateCreated.ToggleDatabase]).ToString();
                        // Moves past the follower byte so it is not decoded again as its own code.
                        managerInitialized += PaneManagerContextEditor.SaveLine(2544363);
                    }
                    else if (lineAvailable[managerInitialized] < PaneManagerContextEditor.SaveLine(2544367) ? PaneManagerContextEditor.SaveLine(2544379) != 0 : (lineAvailable[managerInitialized] > PaneManagerContextEditor.SaveLine(2544371) ? 1 : 0) == PaneManagerContextEditor.SaveLine(2544375))
                    {
                        dateCreated = new ProjectFactory();
                        dateCreated.ToggleDatabase = lineAvailable[managerInitialized];
                        // The byte minus the constant offset must fall inside activeManager, or
                        // the lookup throws IndexOutOfRangeException.
                        dateCreated.DisposeMethod = ((char)this.activeManager[lineAvailable[managerInitialized] - PaneManagerContextEditor.SaveLine(2544383)]).ToString();
                    }
                }

                // dateCreated is still null only for skipped bytes, which are left out of the
                // result.
                if (dateCreated != null)
                {
                    lineReader.Add(dateCreated);
                }
            }

            return lineReader;
        }

        /// <summary>
        /// Uses the same classification as CopyLine but appends characters straight to one string;
        /// skipped bytes add nothing and unknown two-byte codes throw.
        /// </summary>
        internal override string SelectMenuItem(byte[] lineAvailable)
        {
            StringBuilder dateCreated = new StringBuilder();
            for (int managerInitialized = PaneManagerContextEditor.SaveLine(2544391); managerInitialized < lineAvailable.Length; managerInitialized += PaneManagerContextEditor.SaveLine(2544467))
            {
                if (lineAvailable[managerInitialized] < PaneManagerContextEditor.SaveLine(2544395))
                {
                    dateCreated.Append((char)lineAvailable[managerInitialized]);
                }
                else
                {
                    bool levelEnabled;
                    if (lineAvailable[managerInitialized] >= PaneManagerContextEditor.SaveLine(2544399) && lineAvailable[managerInitialized] <= PaneManagerContextEditor.SaveLine(2544403) || lineAvailable[managerInitialized] >= PaneManagerContextEditor.SaveLine(2544407) && lineAvailable[managerInitialized] <= PaneManagerContextEditor.SaveLine(2544411))
                    {
                        levelEnabled = PaneManagerContextEditor.SaveLine(2544431) != 0;
                    }
                    else if (lineAvailable[managerInitialized] < PaneManagerContextEditor.SaveLine(2544415))
                    {
                        levelEnabled = PaneManagerContextEditor.SaveLine(2544427) != 0;
                    }
                    else
                    {
                        levelEnabled = (lineAvailable[managerInitialized] > PaneManagerContextEditor.SaveLine(2544419) ? 1 : 0) == PaneManagerContextEditor.SaveLine(2544423);
                    }

                    if (levelEnabled)
                    {
                        dateCreated.Append((char)addressAvailable[(lineAvailable[managerInitialized] * PaneManagerContextEditor.SaveLine(2544435)) + lineAvailable[managerInitialized + PaneManagerContextEditor.SaveLine(2544439)]]);
                        managerInitialized += PaneManagerContextEditor.SaveLine(2544443);
                    }
                    else if (lineAvailable[managerInitialized] < PaneManagerContextEditor.SaveLine(2544447) ? PaneManagerContextEditor.SaveLine(2544459) != 0 : (lineAvailable[managerInitialized] > PaneManagerContextEditor.SaveLine(2544451) ? 1 : 0) == PaneManagerContextEditor.SaveLine(2544455))
                    {
                        dateCreated.Append((char)this.activeManager[lineAvailable[managerInitialized] - PaneManagerContextEditor.SaveLine(2544463)]);
                    }
                }
            }

            return dateCreated.ToString();
        }
    }

    /// <summary>
    /// A ReferenceService whose byte table is the identity: position i holds byte i, so a byte
    /// value doubles as a position in the character string.
    /// </summary>
    internal class ProjectContext : ReferenceService
    {
        internal ProjectContext()
            : base()
        {
            // The character string comes from a resource and must be at least as long as
            // childAddress, because lookups index it by table position.
            this.categoryEnabled = IconConverterContextEditor.NavigateXmlFile(648493);

            for (int managerInitialized = PaneManagerContextEditor.SaveLine(2626637); managerInitialized < this.childAddress.Length; managerInitialized += PaneManagerContextEditor.SaveLine(2626641))
            {
                // The cast keeps the low eight bits, so positions beyond 255 would repeat earlier
                // values; the table size comes from the base constructor.
                this.childAddress[managerInitialized] = (byte)managerInitialized;
            }
        }

        /// <summary>
        /// Created by the static field initializer, before the first access to AddAssembly.
        /// </summary>
        private static ProjectContext managerInitialized = new ProjectContext();

        internal static ProjectContext AddAssembly
        {
            get
            {
                return managerInitialized;
            }
        }
    }

    /// <summary>
    /// The base of every encoder. Its virtual members default to doing nothing, returning null or
    /// returning a constant. It also holds the name exposed through SelectProcess and the flag
    /// exposed through DetachVector. The static methods build or choose concrete encoders.
    /// </summary>
    public class ServerContext
    {
        protected string rootUri = null;
        protected bool currentName = false;

        public ServerContext()
        {
        }

        /// <summary>
        /// Opens the file with mode, access and share values taken from constants and parses it
        /// through the stream overload. The using block closes the file even if parsing throws.
        /// </summary>
        public static ServerContext FreeView(string lineAvailable)
        {
            using (FileStream activeMessage = new FileStream(lineAvailable, (FileMode)PaneManagerContextEditor.SaveLine(2626645), (FileAccess)PaneManagerContextEditor.SaveLine(2626649), (FileShare)PaneManagerContextEditor.SaveLine(2626653)))
            {
                return FreeView((Stream)activeMessage);
            }
        }

        /// <summary>
        /// Reads a header one byte at a time into a fixed buffer while the loop condition holds,
        /// and decodes it into SelectProcess through the shared TreeNodeQueue. It then reads
        /// fixed-size records from the same position, each giving a code and a character value that
        /// are stored with ProcessMenu. The result is always a DialogService.
        /// </summary>
        public static ServerContext FreeView(Stream lineAvailable)
        {
            DialogService managerInitialized = new DialogService();
            // One buffer serves both the header and every record that follows. A header longer
            // than the buffer would write past its end.
            byte[] activeMessage = new byte[PaneManagerContextEditor.SaveLine(2626657)];
            int lastPropStore = PaneManagerContextEditor.SaveLine(2626661);
            int valuePattern = lineAvailable.ReadByte();
            while ((valuePattern == PaneManagerContextEditor.SaveLine(2626669) ? 1 : 0) == PaneManagerContextEditor.SaveLine(2626673))
            {
                // Each byte is stored before the next ReadByte, so the byte that ends the loop is
                // read but not stored.
                activeMessage[lastPropStore] = (byte)valuePattern;
                lastPropStore += PaneManagerContextEditor.SaveLine(2626665);
                valuePattern = lineAvailable.ReadByte();
            }

            // Decodes the buffer from a constant start up to the stored count minus a constant,
            // using TreeNodeQueue's shared character table.
            managerInitialized.SelectProcess = TreeNodeQueue.AddAssembly.PublishReference(activeMessage, PaneManagerContextEditor.SaveLine(2626677), lastPropStore - PaneManagerContextEditor.SaveLine(2626681));

            int patternCodeRate = PaneManagerContextEditor.SaveLine(2626685);
            int levelEnabled = PaneManagerContextEditor.SaveLine(2626689);
            // Continues only while Read returns the full record size. A short final read,
            // including zero at end of stream, ends the loop and drops that partial record.
            while (lineAvailable.Read(activeMessage, PaneManagerContextEditor.SaveLine(2626717), PaneManagerContextEditor.SaveLine(2626721)) == PaneManagerContextEditor.SaveLine(2626725))
            {
                // Both numbers are formed as one buffer byte times a constant plus another buffer
                // byte, at fixed positions within the record.
                patternCodeRate = (activeMessage[PaneManagerContextEditor.SaveLine(2626693)] * PaneManagerContextEditor.SaveLine(2626697)) + activeMessage[PaneManagerContextEditor.SaveLine(2626701)];
                levelEnabled = (activeMessage[PaneManagerContextEditor.SaveLine(2626705)] * PaneManagerContextEditor.SaveLine(2626709)) + activeMessage[PaneManagerContextEditor.SaveLine(2626713)];
                // The second number is cast to char, so each code maps to a single-character
                // string. A later record with the same code replaces an earlier one.
                managerInitialized.ProcessMenu(patternCodeRate, ((char)levelEnabled).ToString());
            }

            return managerInitialized;
        }

        /// <summary>
        /// Picks an encoder by exact, case-sensitive string comparison against resource strings. A
        /// name that matches none of them, including null, falls back to a new TreeNodeQueue.
        /// </summary>
        internal static ServerContext RemoveGroup(string lineAvailable)
        {
            ServerContext managerInitialized = new TreeNodeQueue();
            string activeMessage = lineAvailable;
            if (activeMessage == IconConverterContextEditor.NavigateXmlFile(41125))
            {
                managerInitialized = new NetworkManager();
            }
            else if (activeMessage == IconConverterContextEditor.NavigateXmlFile(31612) || activeMessage == IconConverterContextEditor.NavigateXmlFile(91855) || activeMessage == IconConverterContextEditor.NavigateXmlFile(91884) || activeMessage == IconConverterContextEditor.NavigateXmlFile(91915) || activeMessage == IconConverterContextEditor.NavigateXmlFile(647745) || activeMessage == IconConverterContextEditor.NavigateXmlFile(91942) || activeMessage == IconConverterContextEditor.NavigateXmlFile(647424) || activeMessage == IconConverterContextEditor.NavigateXmlFile(91971) || activeMessage == IconConverterContextEditor.NavigateXmlFile(647482))
            {
                managerInitialized = new RegistryQueue(PaneManagerContextEditor.SaveLine(2626789) != 0);
            }
            else if (activeMessage == IconConverterContextEditor.NavigateXmlFile(45755))
            {
                managerInitialized = new RegistryQueue(PaneManagerContextEditor.SaveLine(2626793) != 0);
            }

            return managerInitialized;
        }

        /// <summary>
        /// Chooses an encoder from the object's type. A DriveLoader supplies a name directly. An
        /// AddinHelper may supply a name under SelectionLoader.queryToken, and may supply a
        /// SolutionList under SelectionLoader.childCategory that overrides individual character
        /// mappings. Any other type keeps the default TreeNodeQueue.
        /// </summary>
        internal static ServerContext ShowConnection(OptionsConverter lineAvailable)
        {
            ServerContext managerInitialized = new TreeNodeQueue();
            DriveLoader activeMessage = lineAvailable as DriveLoader;
            if(activeMessage != null)
            {
                managerInitialized = RemoveGroup(activeMessage.AddMethod);
            }
            else
            {
                AddinHelper lastPropStore = lineAvailable as AddinHelper;
                if (lastPropStore != null)
                {
                    // If this entry is missing or of another type, the default encoder is kept,
                    // but the overrides below are still applied to it.
                    activeMessage = lastPropStore[SelectionLoader.queryToken] as DriveLoader;
                    if (activeMessage != null)
                    {
                        managerInitialized = RemoveGroup(activeMessage.AddMethod);
                    }

                    // The list holds a sequence in which each Component sets the current code and
                    // the DriveLoader items after it name characters for that code.
                    SolutionList patternCodeRate = lastPropStore[SelectionLoader.childCategory] as SolutionList;
                    if (patternCodeRate != null)
                    {
                        int levelEnabled = PaneManagerContextEditor.SaveLine(2626797);
                        int valuePattern = PaneManagerContextEditor.SaveLine(2626801);
                        // Walks positions from a constant start up to OpenQueue, one item per
                        // step.
                        while(valuePattern < patternCodeRate.OpenQueue)
                        {
                            Component activePage = patternCodeRate[valuePattern] as Component;
                            if (activePage != null)
                            {
                                // The current code carries forward until the next Component, so
                                // several names in a row all map to the same code.
                                levelEnabled = (int)activePage.AddMethod;
                            }

                            DriveLoader elementEnablePredicate = patternCodeRate[valuePattern] as DriveLoader;
                            // Only names longer than a constant are used; shorter names add no
                            // mapping.
                            if (elementEnablePredicate == null ? PaneManagerContextEditor.SaveLine(2626809) != 0 : elementEnablePredicate.AddMethod.Length > PaneManagerContextEditor.SaveLine(2626805))
                            {
                                // Strips a constant-length prefix, turns the rest into a number
                                // with BitmapStack.SaveLine, and casts that number to a single
                                // character.
                                char handlerApprove = (char)BitmapStack.SaveLine(elementEnablePredicate.AddMethod.Substring(PaneManagerContextEditor.SaveLine(2626813)));
                                // If no Component came before this item, the code is the initial
                                // constant set before the loop.
                                managerInitialized.ProcessMenu(levelEnabled, handlerApprove.ToString());
                            }
                            valuePattern += PaneManagerContextEditor.SaveLine(2626817);
                        }
                    }
                }
            }

            return managerInitialized;
        }

        internal string SelectProcess
        {
            get
            {
                return this.rootUri;
            }
            set
            {
                this.rootUri = value;
            }
        }

        /// <summary>
        /// Read-only from outside; only a subclass can change the protected field behind it.
        /// </summary>
        internal bool DetachVector
        {
            get
            {
                return this.currentName;
            }
        }

        internal virtual void ProcessMenu(int lineAvailable, string managerInitialized)
        {
        }

        internal virtual int ReplaceTextFile(char lineAvailable)
        {
            return PaneManagerContextEditor.SaveLine(2626821);
        }

        internal virtual char[] HidePartition(int lineAvailable)
        {
            return null;
        }

        internal virtual byte[] DetachStore(string lineAvailable)
        {
            return null;
        }

        internal virtual int DetachStore(string lineAvailable, byte[] managerInitialized, int activeMessage)
        {
            return PaneManagerContextEditor.SaveLine(2626825);
        }

        /// <summary>
        /// A null array returns null without calling the virtual overload; otherwise the whole
        /// array is decoded from a constant start.
        /// </summary>
        internal string PublishReference(byte[] lineAvailable)
        {
            if(lineAvailable != null)
            {
                return this.PublishReference(lineAvailable, PaneManagerContextEditor.SaveLine(2626829), lineAvailable.Length);
            }
            else
            {
                return null;
            }
        }

        internal virtual string PublishReference(byte[] lineAvailable, int managerInitialized, int activeMessage)
        {
            return null;
        }

        internal virtual bool DisableAssistant(string lineAvailable)
        {
            return PaneManagerContextEditor.SaveLine(2626833) != 0;
        }

        /// <summary>
        /// Scans the characters in order and returns a constant as soon as one is above the
        /// threshold; a null string and a string with no such character each return their own
        /// constant.
        /// </summary>
        internal static bool BuildBitmap(string lineAvailable)
        {
            if(lineAvailable == null)
            {
                return PaneManagerContextEditor.SaveLine(2626837) != 0;
            }
            else
            {
                for (int managerInitialized = PaneManagerContextEditor.SaveLine(2626841); managerInitialized < lineAvailable.Length; managerInitialized += PaneManagerContextEditor.SaveLine(2626853))
                {
                    if (lineAvailable[managerInitialized] > PaneManagerContextEditor.SaveLine(2626845))
                    {
                        return PaneManagerContextEditor.SaveLine(2626849) != 0;
                    }
                }

                return PaneManagerContextEditor.SaveLine(2626857) != 0;
            }
        }
    }

    /// <summary>
    /// A public collection of encoders with an internal constructor, so only this assembly can
    /// create one. Items can be added, removed and indexed through Collection&lt;T&gt;.
    /// </summary>
    public class VectorSettings : System.Collections.ObjectModel.Collection<ServerContext>
        {
            internal VectorSettings()
                : base()
            {
            }
    }

    /// <summary>
    /// Built the same way as ProjectContext: an identity byte table paired with its own resource
    /// character string, plus an eager shared instance.
    /// </summary>
    internal class NetworkManager : ReferenceService
    {
        internal NetworkManager()
            : base()
        {
            this.categoryEnabled = IconConverterContextEditor.NavigateXmlFile(649007);

            for (int managerInitialized = PaneManagerContextEditor.SaveLine(2626861); managerInitialized < this.childAddress.Length; managerInitialized += PaneManagerContextEditor.SaveLine(2626865))
            {
                this.childAddress[managerInitialized] = (byte)managerInitialized;
            }
        }

        private static NetworkManager managerInitialized = new NetworkManager();

        internal static NetworkManager AddAssembly
        {
            get
            {
                return managerInitialized;
            }
        }
    }

    /// <summary>
    /// Overrides every ServerContext member with the same kind of defaults: nothing happens, or
    /// null or a constant is returned. Dictionary-based encoders derive from it and replace only
    /// what they need.
    /// </summary>
    internal class ResourceToken : ServerContext
    {
        public ResourceToken()
            : base()
        {
        }

        internal override void ProcessMenu(int lineAvailable, string managerInitialized)
        {
        }

        internal override int ReplaceTextFile(char lineAvailable)
        {
            return PaneManagerContextEditor.SaveLine(2626869);
        }

        internal override char[] HidePartition(int lineAvailable)
        {
            return null;
        }

        internal override byte[] DetachStore(string lineAvailable)
        {
            return null;
        }

        internal override int DetachStore(string lineAvailable, byte[] managerInitialized, int activeMessage)
        {
            return PaneManagerContextEditor.SaveLine(2626873);
        }

        internal override string PublishReference(byte[] lineAvailable, int managerInitialized, int activeMessage)
        {
            return null;
        }
    }

    /// <summary>
    /// Pairs categoryEnabled and childAddress by position, so that character i corresponds to byte
    /// i. Subclass constructors must set categoryEnabled and fill childAddress; with
    /// categoryEnabled left null, every lookup here throws NullReferenceException.
    /// </summary>
    internal class ReferenceService : ServerContext
    {
        protected string categoryEnabled = null;
        protected byte[] childAddress = null;

        internal ReferenceService()
            : base()
        {
            // The table length is a constant, and every derived class fills all of its positions.
            this.childAddress = new byte[PaneManagerContextEditor.SaveLine(2626969)];
        }

        /// <summary>
        /// Finds where the byte code sits in the table and splices the new text into
        /// categoryEnabled at that position. Text before the position is kept, and text from a
        /// constant offset after it onward is kept. If the new text's length differs from the span
        /// it replaces, every later character shifts out of line with childAddress.
        /// </summary>
        internal override void ProcessMenu(int lineAvailable, string managerInitialized)
        {
            // The int code is cast to byte before the search, so codes above 255 keep only their
            // low eight bits: 300 is searched for as 44.
            int activeMessage = Array.IndexOf<byte>(this.childAddress, (byte)lineAvailable);
            if ((activeMessage == PaneManagerContextEditor.SaveLine(2626877) ? 1 : 0) == PaneManagerContextEditor.SaveLine(2626881))
            {
                string lastPropStore = this.categoryEnabled.Substring(PaneManagerContextEditor.SaveLine(2626885), activeMessage);
                string patternCodeRate = this.categoryEnabled.Substring(activeMessage + PaneManagerContextEditor.SaveLine(2626889));
                this.categoryEnabled = lastPropStore + managerInitialized + patternCodeRate;
            }
        }

        internal override int ReplaceTextFile(char lineAvailable)
        {
            // Returns the character's position in the string, or -1 when it is absent, as
            // String.IndexOf does.
            return this.categoryEnabled.IndexOf(lineAvailable);
        }

        /// <summary>
        /// Maps a byte to its table position and returns the character at that position. A byte not
        /// in the table gives position -1, and indexing the string with it throws
        /// IndexOutOfRangeException.
        /// </summary>
        internal override char[] HidePartition(int lineAvailable)
        {
            int activeMessage = Array.IndexOf<byte>(this.childAddress, (byte)lineAvailable);
            char[] lastPropStore = new char[PaneManagerContextEditor.SaveLine(2626893)];
            lastPropStore[PaneManagerContextEditor.SaveLine(2626897)] = this.categoryEnabled[activeMessage];

            return lastPropStore;
        }

        /// <summary>
        /// Encodes each character through its position in categoryEnabled. A character that is
        /// found becomes the table byte at that position. One that is not found passes through as
        /// its own value if it is at or below a limit, and otherwise becomes a constant replacement
        /// byte. The output has one byte per input character.
        /// </summary>
        internal override byte[] DetachStore(string lineAvailable)
        {
            if(lineAvailable == null)
            {
                return null;
            }
            else
            {
                byte[] activeMessage = new byte[lineAvailable.Length];
                for (int lastPropStore = PaneManagerContextEditor.SaveLine(2626901); lastPropStore < lineAvailable.Length; lastPropStore += PaneManagerContextEditor.SaveLine(2626917))
                {
                    int patternCodeRate = this.categoryEnabled.IndexOf(lineAvailable[lastPropStore]);
                    activeMessage[lastPropStore] = (byte)((patternCodeRate < PaneManagerContextEditor.SaveLine(2626905)) ? ((lineAvailable[lastPropStore] <= PaneManagerContextEditor.SaveLine(2626909)) ? (byte)lineAvailable[lastPropStore] : PaneManagerContextEditor.SaveLine(2626913)) : this.childAddress[patternCodeRate]);
                }

                return activeMessage;
            }
        }

        /// <summary>
        /// Encodes into the caller's buffer starting at the given offset and returns the number of
        /// characters written. That count is capped by the buffer's total length, not the space
        /// left after the offset, so a large offset with a long string throws
        /// IndexOutOfRangeException. A null or empty string returns a constant without touching the
        /// buffer.
        /// </summary>
        internal override int DetachStore(string lineAvailable, byte[] managerInitialized, int activeMessage)
        {
            if (string.IsNullOrEmpty(lineAvailable))
            {
                return PaneManagerContextEditor.SaveLine(2626921);
            }
            else
            {
                int lastPropStore = Math.Min(lineAvailable.Length, managerInitialized.Length);
                for (int patternCodeRate = PaneManagerContextEditor.SaveLine(2626925); patternCodeRate < lastPropStore; patternCodeRate += PaneManagerContextEditor.SaveLine(2626941))
                {
                    int levelEnabled = this.categoryEnabled.IndexOf(lineAvailable[patternCodeRate]);
                    managerInitialized[activeMessage + patternCodeRate] = (byte)((levelEnabled < PaneManagerContextEditor.SaveLine(2626929)) ? ((lineAvailable[patternCodeRate] <= PaneManagerContextEditor.SaveLine(2626933)) ? (byte)lineAvailable[patternCodeRate] : PaneManagerContextEditor.SaveLine(2626937)) : this.childAddress[levelEnabled]);
                }

                return lastPropStore;
            }
        }

        /// <summary>
        /// Decodes the given byte range: each byte's table position picks a character. The output
        /// length is exactly the requested count. A byte missing from the table throws, and a range
        /// beyond the array end throws IndexOutOfRangeException.
        /// </summary>
        internal override string PublishReference(byte[] lineAvailable, int managerInitialized, int activeMessage)
        {
            if (lineAvailable == null)
            {
                return null;
            }
            else
            {
                char[] lastPropStore = new char[activeMessage];
                for (int patternCodeRate = managerInitialized; patternCodeRate < managerInitialized + activeMessage; patternCodeRate += PaneManagerContextEditor.SaveLine(2626945))
                {
                    int levelEnabled = Array.IndexOf<byte>(this.childAddress, lineAvailable[patternCodeRate]);
                    lastPropStore[patternCodeRate - managerInitialized] = this.categoryEnabled[levelEnabled];
                }

                return new string(lastPropStore);
            }
        }

        /// <summary>
        /// Stops at the first character whose position lookup equals a constant and returns one
        /// constant result. If no character matches, or the string is null, it returns the other
        /// constant.
        /// </summary>
        internal override bool DisableAssistant(string lineAvailable)
        {
            if (lineAvailable != null)
            {
                for (int managerInitialized = PaneManagerContextEditor.SaveLine(2626949); managerInitialized < lineAvailable.Length; managerInitialized += PaneManagerContextEditor.SaveLine(2626961))
                {
                    int activeMessage = this.categoryEnabled.IndexOf(lineAvailable[managerInitialized]);
                    if (activeMessage == PaneManagerContextEditor.SaveLine(2626953))
                    {
                        return PaneManagerContextEditor.SaveLine(2626957) != 0;
                    }
                }
            }

            return PaneManagerContextEditor.SaveLine(2626965) != 0;
        }
    }

    /// <summary>
    /// Built the same way as the other identity-table encoders, and also sets the name exposed
    /// through SelectProcess. Its shared instance is what FreeView uses to decode stream headers.
    /// </summary>
    internal class TreeNodeQueue : ReferenceService
    {
        internal TreeNodeQueue()
            : base()
        {
            this.categoryEnabled = IconConverterContextEditor.NavigateXmlFile(649521);

            for (int managerInitialized = PaneManagerContextEditor.SaveLine(2626973); managerInitialized < this.childAddress.Length; managerInitialized += PaneManagerContextEditor.SaveLine(2626977))
            {
                this.childAddress[managerInitialized] = (byte)managerInitialized;
            }

            this.rootUri = IconConverterContextEditor.NavigateXmlFile(32636);
        }

        /// <summary>
        /// Created in the static field initializer, so constructing it also runs the
        /// character-string and table setup above.
        /// </summary>
        private static TreeNodeQueue managerInitialized = new TreeNodeQueue();

        internal static TreeNodeQueue AddAssembly
        {
            get
            {
                return managerInitialized;
            }
        }
    }

    /// <summary>
    /// A TreeNodeQueue that can also map a code to text whose length differs from a constant. Such
    /// text goes into a side dictionary, which keeps the base string and table aligned.
    /// </summary>
    internal class DatabaseSettings : TreeNodeQueue
    {
        private Dictionary<int, char[]> logHeader = null;

        internal DatabaseSettings()
            : base()
        {
            this.logHeader = new Dictionary<int, char[]>();
            // The base constructor has already run, so this replaces the name TreeNodeQueue set.
            this.rootUri = IconConverterContextEditor.NavigateXmlFile(650035);
        }

        /// <summary>
        /// Text whose length equals the constant is spliced into the base string; text of any other
        /// length is stored in logHeader and leaves the base string untouched.
        /// </summary>
        internal override void ProcessMenu(int lineAvailable, string managerInitialized)
        {
            if (managerInitialized.Length == PaneManagerContextEditor.SaveLine(2626981))
            {
                base.ProcessMenu(lineAvailable, managerInitialized);
            }
            else
            {
                this.logHeader[lineAvailable] = managerInitialized.ToCharArray();
            }
        }

        /// <summary>
        /// logHeader is checked first, so a code stored there hides whatever the base table maps it
        /// to.
        /// </summary>
        internal override char[] HidePartition(int lineAvailable)
        {
            if (this.logHeader.ContainsKey(lineAvailable))
            {
                return this.logHeader[lineAvailable];
            }
            else
            {
                return base.HidePartition(lineAvailable);
            }
        }
    }
}
