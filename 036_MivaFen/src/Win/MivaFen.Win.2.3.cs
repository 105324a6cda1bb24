/*
 * Wraps text runs for PDF line layout, packs per-character script and shaping flags into bit
 * fields, and splits laid-out lines into runs that share one script. BookmarkSite.AllocateTextFile
 * walks each LineLayout's code points and uses RebuildEmulator to classify each one by Unicode
 * range. It closes a run whenever the classified script changes, and labels each run with a
 * CommandOptions. CommandOptions maps that classification to a second ServerTree value.
 * AssistantSerializer keeps one character's state: DeployEmulator must run before the break-class,
 * joiner and upper-bit accessors read meaningful data from _scriptAttributes. PaneScope pairs
 * those run properties with a shaping object.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using MivaFen.Graphics;
using MivaFen.Graphics.Text;

namespace MivaFen.Win
{

    /// <summary>
    /// Text line whose content, width and drawing are all taken from one GroupInvoker built from
    /// the given text and font; the bounds go to the PdfTextLine base.
    /// </summary>
    internal class StreamScope : PdfTextLine
    {

        GroupInvoker  _textRun;

        internal StreamScope(string  text, PdfFont  font, PdfVisualRectangle bounds) : base(bounds)
        {

            this._textRun = new GroupInvoker (text, font);

        }

        /// <summary>
        /// Returns the run's GenerateDeployment string unchanged, so trailing white space is kept
        /// here even though UncheckConfig drops it.
        /// </summary>
        public override string Text
        {

            get
            {

                return this._textRun .GenerateDeployment ;

            }

        }

        /// <summary>
        /// TrimEnd with an empty char array removes trailing white space, so the value comes from
        /// ClearToolbox on the run's IncreaseSymbol member applied to the text without it; for
        /// example "ab  " is passed as "ab".
        /// </summary>
        internal override double UncheckConfig
        {

            get
            {

                return _textRun.IncreaseSymbol.ClearToolbox(this._textRun .GenerateDeployment.TrimEnd( new char[] { }));

            }

        }

        /// <summary>
        /// True when Text ends with either of the two strings produced by
        /// TreeNodeStream.RebuildEmulator; an empty Text can only match if one of them is empty.
        /// </summary>
        internal override bool UnregisterPartition
        {

            get
            {

                return Text.EndsWith(TreeNodeStream.RebuildEmulator(72035)) || Text.EndsWith(TreeNodeStream.RebuildEmulator(23853));

            }

        }

        /// <summary>
        /// Forwards all arguments unchanged to the run's BatchBuildWindow; this class adds nothing
        /// to the output.
        /// </summary>
        internal override void ClearStub(Stream  stream, byte[] data, byte[]  extraData, double  value)
        {

            this._textRun.BatchBuildWindow (stream, data, extraData, value);

        }
    }

    /// <summary>
    /// Per-character state record: a code point plus several packed bit fields whose layouts are
    /// fixed by the masks in the methods below, so any new flag must avoid the bits already in use.
    /// </summary>
    internal class AssistantSerializer
    {

        byte  _previousDisk;

        /// <summary>
        /// Code point of the character; DeployEmulator compares it with ZWJ, ZWNJ and CGJ values,
        /// and ToString prints it as a number.
        /// </summary>
        int  _listMethod;

        int  _viewVector;

        int  _generatorDisk;

        int  _increaseSymbol;

        /// <summary>
        /// Packed attributes: bits 0-4 break class, 0x20 joiner, 0x40 ignorable, 0x80 flag, and
        /// bits 8 and up an extra value whose meaning depends on the break class, as UpdateFunction
        /// and OrderDisk show.
        /// </summary>
        short  _scriptAttributes;

        /// <summary>
        /// Flag word tested bit by bit: 0x2 ShowDevice, 0x4 InsertEditor, 0x8 CheckView, 0x10
        /// CheckPackage, 0x20 BatchBuildMenuItem, 0x40 BuildProject.
        /// </summary>
        short  _saveToolbox;

        /// <summary>
        /// Packed byte: bits 5-7 a level read by CleanMenuItem, bit 4 (writeTable) the flag
        /// HideXmlFile tests, and bits 0-3 a value.
        /// </summary>
        byte  _editDialog;

        byte  _toggleRegistry;

        byte  _unregisterEmulator;

        byte  _closeMemory;

        int  _openBuilder;

        /// <summary>
        /// Used as bit 0x10 in three places: _saveToolbox (CheckPackage), _editDialog (HideXmlFile)
        /// and lineInfo.timerDisposed for CGJ in DeployEmulator.
        /// </summary>
        internal const int writeTable = 16;

        internal AssistantSerializer() { }

        /// <summary>
        /// Copies every field of other through SearchDisk, so the new instance starts with
        /// identical packed state.
        /// </summary>
        internal AssistantSerializer(AssistantSerializer  other)
        {

            this.SearchDisk(other);

        }

        internal byte  InsertDisk { get => this._previousDisk ; set => this. _previousDisk   = value; }

        internal int  ListMethod { get => this._listMethod ; set => this. _listMethod   = value; }

        internal int  ViewVector { get => this._viewVector ; set => this. _viewVector   = value; }

        internal int  GenerateDeployment { get => this._generatorDisk ; set => this. _generatorDisk   = value; }

        internal int  IncreaseSymbol { get => this._increaseSymbol ; set => this. _increaseSymbol   = value; }

        internal short  SaveToolbox { get => this._saveToolbox ; set => this. _saveToolbox   = value; }

        internal byte  EditDialog { get => this._editDialog ; set => this. _editDialog   = value; }

        internal byte  ToggleRegistry { get => this._toggleRegistry ; set => this. _toggleRegistry   = value; }

        internal byte  UnregisterEmulator { get => this._unregisterEmulator ; set => this. _unregisterEmulator   = value; }

        internal byte  CloseMemory { get => this._closeMemory ; set => this. _closeMemory   = value; }

        /// <summary>
        /// Shares its backing field with UnregisterEmulator, like ExitContext, TestPage and
        /// AllocatePartition; a write through any of them changes all of them, just as HideMethod,
        /// DisposeMethod and BatchBuildDialog share CloseMemory's field.
        /// </summary>
        internal byte  ClearToolbox { get => this._unregisterEmulator ; set => this. _unregisterEmulator   = value; }

        internal byte  ExitContext { get => this._unregisterEmulator ; set => this. _unregisterEmulator   = value; }

        internal byte  HideMethod { get => this._closeMemory ; set => this. _closeMemory   = value; }

        internal byte  TestPage { get => this._unregisterEmulator ; set => this. _unregisterEmulator   = value; }

        internal byte  DisposeMethod { get => this._closeMemory ; set => this. _closeMemory   = value; }

        internal byte  AllocatePartition { get => this._unregisterEmulator ; set => this. _unregisterEmulator   = value; }

        internal byte  BatchBuildDialog { get => this._closeMemory ; set => this. _closeMemory   = value; }

        internal int  OpenBuilder { get => this._openBuilder ; set => this. _openBuilder   = value; }

        /// <summary>
        /// Prints the code point as a decimal number, for example 8205 for ZWJ, not the character
        /// itself.
        /// </summary>
        public override string ToString()
        {

            return this._listMethod .ToString();

        }

        /// <summary>
        /// Copies _scriptAttributes straight from the field because no property exposes it; all
        /// other fields go through their getters.
        /// </summary>
        internal void SearchDisk(AssistantSerializer  source)
        {

            this._listMethod = source.ListMethod;

            this._previousDisk = source.InsertDisk;

            this._viewVector = source.ViewVector;

            this._generatorDisk = source.GenerateDeployment;

            this._increaseSymbol = source.IncreaseSymbol;

            this._scriptAttributes = source._scriptAttributes;

            this._saveToolbox = source.SaveToolbox;

            this._editDialog = source.EditDialog;

            this._toggleRegistry = source.ToggleRegistry;

            this._unregisterEmulator = source.UnregisterEmulator;

            this._closeMemory = source.CloseMemory;

            this._openBuilder = source.OpenBuilder;

        }

        /// <summary>
        /// Fills the packed script attributes from the code point. The low 5 bits hold the break
        /// class, 0x20, 0x100 and 0x200 mark joiner kinds, 0x40 marks ignorable marks, 0x80 is set for the
        /// class tested just below, and bits 8 and up hold a value from QueueList. Code points
        /// below 128 keep only the break class and set no flags in lineInfo.
        /// </summary>
        internal void DeployEmulator(StubDictionary lineInfo)
        {

            // The break class fills bits 0-4 of the packed value; the OR below assumes it fits in
            // those five bits.
            int  breakClass =

            QueueList .QuoteRegistry(this._listMethod);

            int  chainAttributes = breakClass;

            if (this._listMethod >= 128)
            {

                // Bit 1 on lineInfo marks non-ASCII input, and bit 2 below marks that
                // QueueList.UncheckConfig matched at least one character.
                lineInfo.timerDisposed |= 1;

                if (QueueList.UncheckConfig(this._listMethod))
                {

                    lineInfo.timerDisposed |= 2;

                    chainAttributes |= 32;

                    // ZWNJ carries both 0x20 and 0x200; CloseDisk tests 0x200.
                    if (this._listMethod ==

                    8204 /*ZWNJ*/)

                    {

                        chainAttributes |= 0x200;

                    }

                    else if (this._listMethod ==

                    8205 /*ZWJ*/)

                    {

                        // ZWJ carries both 0x20 and 0x100; OpenDomain tests 0x100 alone and
                        // CloseDisk tests 0x200.
                        chainAttributes |= 0x100;

                    }

                    else if (TextFileTree.CopyEmulator(this._listMethod, 6155, 6157, 6159, 6159 /*Mongolian free variation selectors*/))

                    { 

                        // The Mongolian selector range test above passes 6159 twice, so only
                        // 6155-6157 and 6159 match, and 6158 does not.
                        chainAttributes |= 0x40;

                    }

                    else if (TextFileTree.CopyEmulator(this._listMethod, 917536, 917631))
                    {

                        // Same ignorable flag for the 917536-917631 range, which gets no lineInfo
                        // bit of its own.
                        chainAttributes |= 0x40;

                    }

                    else if (this._listMethod == 0x34f /*CGJ*/)

                    {

                        // CGJ is the only case that also raises writeTable on lineInfo, so callers
                        // can tell its presence apart from other ignorable marks.
                        lineInfo.timerDisposed |= writeTable;

                        chainAttributes |= 0x40;

                    }

                }

                // Tested on breakClass rather than on the joiner flags, so a character can get
                // 0x80 and an upper value whether or not it is a joiner.
                if (AssemblySettings.OpenBuilder(breakClass))
                {

                    chainAttributes |= 0x80;

                    // Shifting by 8 sits the QueueList value above the flag byte; UpdateFunction
                    // reads it back only while FindActivity is true for the same break class.
                    chainAttributes |= QueueList.BatchBuildWindow(this._listMethod) << 8;

                }

            }

            // The cast keeps only the low 16 bits of chainAttributes, so any upper value wider
            // than 8 bits is cut off.
            this._scriptAttributes = (short) chainAttributes;

        }

        /// <summary>
        /// Low five bits only; for example a stored 0x1A3 gives break class 3.
        /// </summary>
        internal int RegisterDeployment()
        {
          
            return this._scriptAttributes & 0x1f;

        }
        /// <summary>
        /// Replaces the break class but keeps only bits 5-7 (0x20, 0x40, 0x80); the joiner bits
        /// 0x100 and 0x200 and the upper value are dropped. Example: 0x1A1 with value 3 becomes
        /// 0x83.
        /// </summary>
        internal void OrderBitmap(int  value)
        {

            this._scriptAttributes = (short)

            (value | (this._scriptAttributes & 0xe0));

        }
       
        /// <summary>
        /// Returns 0, not the stored bits, when the break class fails FindActivity, so ToolbarScope
        /// sorts such items as if their value were 0.
        /// </summary>
        internal int UpdateFunction()
        {

            if (!this.FindActivity()) return 0;

            return this._scriptAttributes >> 8;

        }

        /// <summary>
        /// Does nothing unless FindActivity holds; otherwise it overwrites bits 8 and up, including
        /// 0x100 and 0x200, and keeps the low byte.
        /// </summary>
        internal void IncreaseAssistant(int  value)
        {

            if (!this.FindActivity()) return;

            this._scriptAttributes = (short)

            ((value << 8) | (this._scriptAttributes & 0xff));

        }

        /// <summary>
        /// Uses the same AssemblySettings.OpenBuilder test that DeployEmulator used to decide on
        /// 0x80 and the upper value.
        /// </summary>
        internal bool FindActivity()

        {

            return AssemblySettings.OpenBuilder(_scriptAttributes & 0x1f);

        }

        /// <summary>
        /// Reads bit 0x8 of _saveToolbox; no method here sets it, so it reflects whatever was
        /// assigned through SaveToolbox or copied in.
        /// </summary>
        internal bool CheckView()

        {

            return (this._saveToolbox & 8) != 0;

        }

        /// <summary>
        /// Break class 0x1d is the one case where bits 8 and up are read as a StreamSerializer by
        /// OrderDisk and RegisterComponent.
        /// </summary>
        internal bool ProcessRegistry()
        {

            return RegisterDeployment() == 0x1d;

        }

        /// <summary>
        /// Falls back to StreamSerializer.previousMessage for any other break class instead of
        /// reading the upper bits.
        /// </summary>
        internal StreamSerializer OrderDisk()
        {

            if (!ProcessRegistry()) return StreamSerializer.previousMessage;

            return (StreamSerializer)(this._scriptAttributes >> 8);

        }
        /// <summary>
        /// Ignored unless the break class is 0x1d; otherwise the enum value goes into bits 8 and up
        /// and the low byte is kept.
        /// </summary>
        internal void RegisterComponent(StreamSerializer  value)
        {

            if (!ProcessRegistry()) return;

            this._scriptAttributes =

            (short)

            (((int)value << 8) |

            (this._scriptAttributes & 0xff));

        }
        
         /// <summary>
         /// Sets the 0x80 flag by hand; DeploymentProvider reads it on the second item of a pair.
         /// </summary>
         internal void SplitDrive()

         {

            _scriptAttributes |= unchecked( (short)

            0x80);

        }

        /// <summary>
        /// Clears only 0x80 and leaves the break class and the other flags as they are.
        /// </summary>
        internal void PublishComponent()

        {

            this._scriptAttributes &= unchecked((short)

            ~0x80);

        }

        internal bool RebuildPartition()

        {

            return (_scriptAttributes & 0x80) != 0;

        }

        /// <summary>
        /// Break class 1 is the class whose joiner bits OpenDomain, CloseDisk and OrderResource
        /// consult.
        /// </summary>
        internal bool ConnectVector()

        {

            return RegisterDeployment() == 0x1;

        }

        /// <summary>
        /// With break class 1, true for ZWJ, the only character DeployEmulator gives 0x100.
        /// </summary>
        internal bool OpenDomain()

        {

            return ConnectVector() && (_scriptAttributes & 0x100) != 0;

        }

        /// <summary>
        /// With break class 1, true for ZWNJ, which alone gets 0x200 in DeployEmulator.
        /// </summary>
        internal bool CloseDisk()

        {

            return ConnectVector() && (_scriptAttributes & 0x200) != 0;

        }

        internal bool OrderResource()

        {

            // True for ZWNJ or ZWJ, which set 0x200 and 0x100 in DeployEmulator.
            return ConnectVector() && (_scriptAttributes & (0x200 | 0x100)) != 0;

        }

        /// <summary>
        /// Same bit that UnregisterSelection requires before it returns the stored _editDialog
        /// value.
        /// </summary>
        internal bool InsertEditor()

        {

            return (this._saveToolbox & 0x4) != 0;

        }

        internal bool BatchBuildMenuItem()

        {

            return (this._saveToolbox & 0x20) != 0;

        }
        internal bool BuildProject()
        {

            return (this._saveToolbox & 0x40) != 0;

        }

        /// <summary>
        /// Clears 0x20 and 0x40 together, so afterwards both BatchBuildMenuItem and BuildProject
        /// are false and SearchCommand is false.
        /// </summary>
        internal void TestPartition()
        {

            this._saveToolbox &= unchecked((short)~0x60);

        }

        /// <summary>
        /// True only when bit 0x20 is set and bit 0x40 is clear in _saveToolbox.
        /// </summary>
        internal bool SearchCommand ()
        {
            return BatchBuildMenuItem() && !BuildProject ();

        }

        /// <summary>
        /// Joiner flag 0x20 from DeployEmulator, suppressed once CheckPackage's writeTable bit is
        /// set in _saveToolbox.
        /// </summary>
        internal bool BatchBuildQueue ()
        {

            return (_scriptAttributes & 0x20) != 0 && !CheckPackage();

        }

        internal bool CheckPackage()
        {

            return (_saveToolbox & writeTable) != 0;

        }

        /// <summary>
        /// Clears the writeTable bit, which re-enables BatchBuildQueue and ConnectImage for
        /// joiners.
        /// </summary>
        internal void AllocateTreeNode ()
        {

            this._saveToolbox &= unchecked((short)~0x10);

        }

        internal bool ShowDevice()
        {

            return (this._saveToolbox & 0x2) != 0;

        }

        /// <summary>
        /// Unlike BatchBuildQueue, also demands that 0x40 be clear, so a character marked both
        /// joiner and ignorable does not qualify.
        /// </summary>
        internal bool ConnectImage ()
        {

            return (this._scriptAttributes & 0x60 ) == 0x20 && !CheckPackage();

        }

        /// <summary>
        /// Same as calling the two-argument overload with lowBits 0.
        /// </summary>
        internal void ReplaceWindow(int  value)
        {

            this.ReplaceWindow(value, 0);

        }
       
        /// <summary>
        /// The low three bits of _generatorDisk are reset only when the value actually changes.
        /// Example: _generatorDisk 0x2D, a new value and lowBits 2 give 0x2A; the same value leaves
        /// 0x2D untouched.
        /// </summary>
        internal void ReplaceWindow (int  value, int  lowBits)
        {

            if (this._increaseSymbol != value)

            {

                this._generatorDisk = (this._generatorDisk & ~0x7) | (lowBits & 0x7);

            }

            this._increaseSymbol = value;

        }
        
        /// <summary>
        /// Clears only the ignorable flag 0x40, which can make ConnectImage true for a joiner.
        /// </summary>
        internal void RebuildToolbox()
        {

            this._scriptAttributes &= unchecked((short)~

            0x40);

        }

        /// <summary>
        /// Level from bits 5-7, so the result is 0-7.
        /// </summary>
        internal int CleanMenuItem ()
        {

            return this._editDialog >> 5;

        }

        /// <summary>
        /// Returns the stored low nibble only when _saveToolbox has 0x4 and _editDialog has the
        /// writeTable bit; every other case yields 1.
        /// </summary>
        internal int UnregisterSelection()
        {

            if ((this._saveToolbox & 0x4) != 0)

            {

                if (this.HideXmlFile ())

                {

                    return this._editDialog & 0xf;

                }

            }

            return 1;

        }

        /// <summary>
        /// The opposite choice: 0 while the writeTable bit is set, the low nibble otherwise.
        /// </summary>
        internal int RemoveServer()
        {

            if (this.HideXmlFile())

            {

                return 0;

            }

            return

            this._editDialog & 0xf;

        }

        /// <summary>
        /// Packs and sets the writeTable bit. Example: level 2, value 5 gives 64+16+5 = 85, so
        /// CleanMenuItem returns 2 and RemoveServer returns 0. Levels above 7 lose their high bits
        /// in the byte cast.
        /// </summary>
        internal void CloneActivity ( int  level, int  value)
        {

            this._editDialog = (byte)

            ((level << 5) | writeTable | (value & 0xf));

        }
        
        internal void DisconnectAddin(int  value)
        {

            this.SearchNetwork(0, value);

        }

        /// <summary>
        /// Same packing as CloneActivity but without the writeTable bit, so HideXmlFile turns false
        /// and RemoveServer returns the value.
        /// </summary>
        internal void SearchNetwork ( int  level, int  value)
        {

            this._editDialog = (byte)

            ((level << 5) |

            (value & 0xf));

        }

        private bool HideXmlFile()
        {

            return (this._editDialog & writeTable) != 0;

        }

        /// <summary>
        /// Base pair test that rejects every pair; the subclasses override AllocateTextFile with a
        /// real condition.
        /// </summary>
        internal class PluginAttribute
        {

            public PluginAttribute() { }

            internal virtual bool AllocateTextFile(AssistantSerializer first, AssistantSerializer  second)
            {

                return false;

            }

        }

        /// <summary>
        /// Looks only at the second item's 0x80 flag and ignores first.
        /// </summary>
        internal class DeploymentProvider : PluginAttribute
        {

            public DeploymentProvider() { }

            internal override bool AllocateTextFile(AssistantSerializer  first, AssistantSerializer  second)
            {

                return second.RebuildPartition();

            }

        }
        /// <summary>
        /// Pairs match when both IncreaseSymbol values are equal.
        /// </summary>
        internal class MemoryTree : PluginAttribute
        {

            public MemoryTree() { }

            internal override bool AllocateTextFile(AssistantSerializer first, AssistantSerializer  second)
            {

                return first.IncreaseSymbol == second.IncreaseSymbol;

            }

        }

        /// <summary>
        /// Orders by UpdateFunction, so every item failing FindActivity ties at 0 with items whose
        /// stored value is 0.
        /// </summary>
        internal class ToolbarScope : IComparer<AssistantSerializer>
        {

            public ToolbarScope() { }

            public int Compare(AssistantSerializer  x,AssistantSerializer  y)
            {

                int  xAttrs = x.UpdateFunction();

                int yAttrs = y.UpdateFunction();

                return xAttrs < yAttrs ? -1 : xAttrs == yAttrs ? 0 : 1;

            }

        }

        /// <summary>
        /// Base single-item test that rejects every item; ComponentSerializer overrides it.
        /// </summary>
        internal class GroupEventArgs
        {

            public GroupEventArgs() { }

            internal virtual bool AllocateTextFile(AssistantSerializer item)
            {

                return false;

            }

        }

        /// <summary>
        /// Accepts items for which BatchBuildQueue holds: a joiner without the writeTable bit in
        /// _saveToolbox.
        /// </summary>
        internal class ComponentSerializer : GroupEventArgs
        {

            public ComponentSerializer() { }

            internal override bool AllocateTextFile(AssistantSerializer item)
            {

                return item.BatchBuildQueue();

            }

        }

    }

    /// <summary>
    /// Represents a run of text with the same script properties.
    /// </summary>
    internal class TreeNodeCollection
    {

        /// <summary>
        /// Stored as given, not copied, so a caller who changes the array changes the run.
        /// </summary>
        int[] _codePoints;

        CommandOptions _properties;

        internal TreeNodeCollection(int[] codePoints, CommandOptions properties)
        {

            this._codePoints = codePoints;

            this._properties = properties;

        }

        /// <summary>
        /// The code points.
        /// </summary>
        internal int[] ReplaceReference { get => this._codePoints; }

        /// <summary>
        /// Character properties.
        /// </summary>
        internal CommandOptions CopyEmulator { get => this._properties; }

        /// <summary>
        /// Rebuilds the text from the code points and splits on spaces and newlines, dropping empty
        /// pieces. Example: 72,105,32,32,10,111 gives "Hi" and "o". char.ConvertFromUtf32 throws on
        /// surrogate values or values above 0x10FFFF.
        /// </summary>
        internal string[] FormatReference()
        {

            StringBuilder input = new StringBuilder();

            for (int i = 0; i < this._codePoints.Length; i++)
            input = input.Append(char.ConvertFromUtf32(this._codePoints[i]));

            return input.ToString().Split(
            new char[] { ' ', '\n' }, 

            StringSplitOptions.RemoveEmptyEntries);

        }

    }

    /// <summary>
    /// Groups characters in to runs.
    /// </summary>
    internal class BookmarkSite
    {

        public BookmarkSite() { }

        /// <summary>
        /// Walks each line's code points and starts a new run when a classified script differs from
        /// the last one seen. Unclassified characters join the current run. Runs never span two
        /// lines, and every line adds one final run, which is empty for a line with no code points.
        /// </summary>
        internal static List<TreeNodeCollection> AllocateTextFile (List<LineLayout> lines)
        {

            List<TreeNodeCollection> runs = new List<TreeNodeCollection>();

            // wrapperInitialized stands for "not yet known", so leading unclassified characters
            // attach to the first classified run.
            AssistantTree last_script = AssistantTree.wrapperInitialized;

            List<int> codePoints = new List<int>();

            for (int i = 0; i <lines.Count; i++)

            {

                int[] cps = lines[i].handlerDisposed;

                for (int j = 0; j < cps.Length; j++)

                {

                    // Classification depends on the line's direction as well as the code point,
                    // because code points 0-0x24f are unclassified on right-to-left lines.
                    AssistantTree    current_script = RebuildEmulator(cps[j], lines[i].fontCollection);

                    if (current_script == AssistantTree.wrapperInitialized || last_script == AssistantTree.wrapperInitialized || current_script == last_script)

                    {

                        codePoints.Add(cps[j]);

                    }

                    else

                    {

                        // The closed run is labeled with last_script, the script of the characters
                        // just gathered, not the character that caused the break. Example: "abc א"
                        // on a left-to-right line closes "abc " as fontCollection, and the space
                        // counts as fontCollection here.
                        CommandOptions prop = new CommandOptions((SelectionContext)(lines[i].fontCollection == PdfTextDirection.RightToLeft ? 2 : 1), last_script, "");

                        TreeNodeCollection cr = new TreeNodeCollection(codePoints.ToArray(), prop);

                        runs.Add(cr);

                        codePoints.Clear();

                        codePoints.Add(cps[j]);

                    }

                    // Unclassified characters never update last_script, so a Hebrew, space, Hebrew
                    // sequence on a right-to-left line stays one run.
                    if (current_script != AssistantTree.wrapperInitialized)

                        last_script = current_script;

                }

                // A line made only of unclassified characters yields one run labeled
                // wrapperInitialized, which CommandOptions maps to colorHandle.
                CommandOptions _properties = new CommandOptions((SelectionContext)(lines[i].fontCollection == PdfTextDirection.RightToLeft ? 2 : 1), last_script, "");

                TreeNodeCollection lastRun = new TreeNodeCollection(codePoints.ToArray(), _properties);

                runs.Add(lastRun);

                codePoints.Clear();

                // Reset so the next line's script is not compared with this one's.
                last_script = AssistantTree.wrapperInitialized;

            }

            return runs;

        }

        /// <summary>
        /// Maps a code point to a script kind by fixed Unicode block ranges. Anything outside the
        /// listed blocks, for example Cyrillic at 0x400 or CJK, comes back as wrapperInitialized.
        /// </summary>
        internal static AssistantTree RebuildEmulator (int  codePoint, PdfTextDirection  direction)
        {

            AssistantTree    output = AssistantTree.wrapperInitialized;

            // Negative values skip this block and fall through to the range tests, none of which
            // matches, so they return wrapperInitialized.
            if (codePoint >= 0)

            {

                // Latin blocks up to 0x24f return early; the direction test makes them neutral on
                // right-to-left lines so they do not split Hebrew or Arabic runs.
                if (codePoint <= 0x24f)

                {

                    if (direction == PdfTextDirection.RightToLeft)

                    {

                        output = AssistantTree.wrapperInitialized;

                    }

                    else

                    {

                        output = AssistantTree.fontCollection;

                        //latin extended

                    }

                    return output;

                }

            }

            // The tests are checked in order and their ranges do not overlap, so at most one
            // branch assigns output.
            if ((codePoint >= 0x590 && codePoint <= 0x5ff) /*hebrew*/ || (codePoint >= 0xfb00 && codePoint <= 0xfb4f) /*alphabetic presentation forms*/)

            { 

                output = AssistantTree.nextSyncObject;

            }

            else if (((codePoint >= 0x600 && codePoint <= 0x6ff) /*arabic*/ || (codePoint >= 0x870 && codePoint <= 0x89f) /*arabic extended-b*/ || (codePoint >= 0x8a0 && codePoint <= 0x8ff) /*arabic extended-a*/ || (codePoint >= 0xfb50 && codePoint <= 0xfDff) /*arabic presentation forms-a*/ || (codePoint >= 0xfE70 && codePoint <= 0xfEff) /*arabic presentation forms-b*/ || (codePoint >= 0x10ec0 && codePoint <= 0x10eff) /*arabic extended-c*/)

            ) output = AssistantTree.generatorCollection;

            else if ((codePoint >= 0x900 && codePoint <= 0x97F) /*devanagari*/ || (codePoint >= 0xa8e0 && codePoint <= 0xa8ff) /*devanagari extended*/ || (codePoint >= 0x11b00 && codePoint <= 0x11b5f) /*devanagari extended-a*/)

            {

                output = AssistantTree.windowCollection;

            }

            else if(codePoint >= 0x980 && codePoint <= 0x9FF)//bengali

            {

                output = AssistantTree.uriLength;                

            }

            else if(codePoint >= 0xa00 && codePoint <= 0xa7f)//gurmukhi

            {

                output = AssistantTree.captionEnabled;

            }

            else if(codePoint >= 0xa80 && codePoint <= 0xaff)//gujarati

            {

                output = AssistantTree.dataInitialized;

            }

            else if (codePoint >= 0xb00 && codePoint <= 0xb7f)//oriya

            {

                output = AssistantTree.namesMap;

            }

            else if (codePoint >= 0xb80 && codePoint <= 0xbff)//tamil

            {

                output = AssistantTree.handlerDisposed;

            }

            else if (codePoint >= 0xc00 && codePoint <= 0xc7f)//telugu

            {

                output = AssistantTree.uriInstance;

            }

            else if (codePoint >= 0xc80 && codePoint <= 0xcff)//kannada

            {

                output = AssistantTree.activeSession;

            }

            else if (codePoint >= 0xd00 && codePoint <= 0xd7f)//malayalam

            {

                output = AssistantTree.activeName;

            }

            else if (codePoint >= 0xE00 && codePoint <= 0xe7f)//thai

            {

                output = AssistantTree.timerDisposed;

            }

            else if (codePoint >= 0xe80 && codePoint <= 0xeff)//lao

            {

                output = AssistantTree.dataPosition;

            }

            else if ((codePoint >= 0x1000 && codePoint <= 0x109f) /*myanmar*/ || (codePoint >= 0xaa60 && codePoint <= 0xaa7F) /*myanmar extended-a*/ || (codePoint >= 0xa9e0 && codePoint <= 0xa9ff) /*myanmar extended-b*/)

            {

                output = AssistantTree.activeNode;

            }

            else if ((codePoint >= 0x1780 && codePoint <= 0x17ff) /*khmer*/ || (codePoint >= 0x19e0 && codePoint <= 0x19ff) /*khmer symbols*/)

            {

                output = AssistantTree.lastReason;

            }

            // Code points 0x250-0x58f, between Latin Extended and Hebrew, reach here unchanged as
            // wrapperInitialized.
            return output;

        }

    }

    /// <summary>
    /// Run properties: the direction value, the script kind from RebuildEmulator, a ServerTree
    /// value derived from it, and a language string that BookmarkSite passes empty.
    /// </summary>
    internal class CommandOptions
    {

        internal SelectionContext script;

        AssistantTree   scriptSimple;

        ServerTree  scriptNormal;

        internal string language;

        internal CommandOptions(SelectionContext script, AssistantTree   scriptKind, string language)
        {

            this.script = script;

            this.scriptSimple = scriptKind;

            // Has one case for each script kind RebuildEmulator can return other than
            // wrapperInitialized, so only wrapperInitialized and kinds from elsewhere reach the
            // default.
            switch (scriptKind)

            {

                case 

                    AssistantTree.fontCollection:

                    this.scriptNormal = ServerTree.userDataDisposed; 
                    
                    break;

                case 

                AssistantTree.generatorCollection:

                this.scriptNormal = ServerTree.windowCollection;

                    break;

                case

                    AssistantTree.uriLength:

                    this.scriptNormal = ServerTree.activeName;
                    
                    break;

                case

                    AssistantTree.windowCollection:

                    this.scriptNormal = ServerTree.filterInstance;
                    
                    break;

                case

                    AssistantTree.dataInitialized:

                    this.scriptNormal = ServerTree.colorEnabled;
                    
                    break;

                case

                    AssistantTree.captionEnabled:

                    this.scriptNormal = ServerTree.optionsDisposed;
                    
                    break;

                case

                    AssistantTree.activeSession:

                    this.scriptNormal = ServerTree.keywordsCollection;
                    
                    break;

                case 

                    AssistantTree.nextSyncObject:

                    this.scriptNormal = ServerTree.currentUri;
                    
                    break;

                case AssistantTree.lastReason:

                    this.scriptNormal = ServerTree.parentId;
                    
                    break;

                case AssistantTree.handlerDisposed:

                    this.scriptNormal = ServerTree.logEnabled;
                    
                    break;

                case AssistantTree.uriInstance:

                    this.scriptNormal = ServerTree.fontHandle;
                    
                    break;

                case AssistantTree.namesMap:

                    this.scriptNormal = ServerTree.activeTimer;
                    
                    break;

                case AssistantTree.activeName:

                    this.scriptNormal = ServerTree.rootPath;
                    
                    break;

                case AssistantTree.timerDisposed:

                    this.scriptNormal = ServerTree.lockPosition;
                    
                    break;

                case AssistantTree.dataPosition:

                    this.scriptNormal = ServerTree.timerInstance;
                    
                    break;

                case AssistantTree.activeNode:

                    this.scriptNormal = ServerTree.childCategory;
                    
                    break;

                // Covers wrapperInitialized, so runs with no classified character get colorHandle.
                default:

                    this.scriptNormal = ServerTree.colorHandle;

                    break;

            }

            this.language = language;

        }

        internal AssistantTree FormatReference
        {

            get => this.scriptSimple;

        }

        internal ServerTree UnregisterPartition
        {

            get => this.scriptNormal;

        }

    }

    /// <summary>
    /// Plain integer constants; requestQueue and pluginHandler are both 0, so the two cannot be
    /// told apart by value.
    /// </summary>
    internal class DialogCollection
    {

        internal const int pluginHandler = 0;

        internal const int externalLoader  = 1;

        internal const int updateScope = 2;

        internal const int requestQueue = 0;

        public DialogCollection() { }

    }

    /// <summary>
    /// Single-bit values from 1 to 64 plus four high bits, which lets them be combined with OR;
    /// requestQueue equals requestParent, so the two are interchangeable in any mask.
    /// </summary>
    internal class Directory
    {

        internal const int currentRoot = 0;

        internal const int loadFile = 1;

        internal const int updateReference = 2;

        internal const int activeProject = 4;

        internal const int searchMap = 8;

        internal const int blockScope = 16;

        internal const int flushLayout = 32;

        internal const int replaceBookmark = 64;

        internal const int requestParent = 0x1000000;

        internal const int requestCatalog = 0x2000000;

        internal const int requestMessage = 0x4000000;

        internal const int prepareRoot = 0x8000000;

        internal const int requestQueue = 0x1000000;

        public Directory() { }

    }

    internal class EditorToken
    {

        internal const int productLog = 64;

        internal const int validatePane = 536870911;

        public EditorToken() { }

    }

    /// <summary>
    /// Holds the run properties and a shaping object. ReplaceReference stays null until
    /// FormatReference has been called.
    /// </summary>
    internal class PaneScope
    {

        CommandOptions _properties;

        ActivatorInfo   _shaping;

        internal PaneScope()
        {

            this._shaping =

            new ActivatorInfo();

        }

        internal CommandOptions ReplaceReference { get => this._properties; }

        internal ActivatorInfo CopyEmulator { get => this._shaping; }

        /// <summary>
        /// Stores the properties before preparing the shaping object, and reports true on every
        /// call, so the result carries no failure information.
        /// </summary>
        internal bool FormatReference(MivaFen.Graphics.Fonts.Otf.OtfFont  font, CommandOptions properties)
        {

            this._properties = properties;

            // Passes the font with null and 0 for the other two arguments; the properties just
            // stored are not passed to the shaping call.
            this._shaping .RebuildEmulator (font, null, 0);

            return true;

        }

    }

}
