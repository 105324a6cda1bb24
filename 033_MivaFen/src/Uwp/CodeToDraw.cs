/*
 * Holds four pieces of UWP-side state and dispatch logic that do not call one another here. A
 * wrapper builds one handler per resource of a PartitionTable and answers each query with the
 * first handler that accepts it. A state record is built from an array of code points, with
 * per-character properties decoded from one byte each. A plain holder and a fixed-size stack of
 * bracket/position pairs complete the file.
 */
namespace MivaFen.Uwp
{
           using System;
        using MivaFen;
        using MivaFen.Graphics;
        using MivaFen.Internal;
    class TeltanexEventArgs :  LineToken
    {
        /// <summary>
        /// One handler per entry of table.ShowResource, kept in the same order, so array order
        /// decides which handler is asked first.
        /// </summary>
        private StoreFactory[] handlers;
        public TeltanexEventArgs ( PartitionTable table )
        {
            // Kept so that ToggleView can hand its check to the table.
            lastData = table;
            this.handlers = new StoreFactory [ table.ShowResource.Length ];

            for ( int i = 0 ; i < this.handlers.Length ; i ++ )
            {
                // InsertSolution picks the handler kind, and each case casts the entry to the type
                // that kind expects, so an entry of the wrong type throws InvalidCastException
                // during construction. Kind 6 goes through GroupSettings.SortImage rather than a
                // constructor.
                switch ( table.ShowResource[i].InsertSolution)
                {
                    case 1 :
                        this.handlers [ i ] = new OutlineSerializer ( ( ComponentTree ) table.ShowResource  [ i ] );
                        break;

                    case 2 :
                        this.handlers[ i ] = new ProcessHelper ( ( TeltanexConverter ) table.ShowResource [ i ] );
                        break;

                    case 3 :
                        this.handlers [ i ] = new BuilderHelper ( ( TreeNodeSettings ) table.ShowResource [ i ] );
                        break;

                    case 4 :
                        this.handlers [ i ] = new DomainTable ( ( ResourceStack ) table.ShowResource [ i ] );
                        break;

                    case 5 :
                        this.handlers [ i ] = new MenuList ( ( ToolboxResolver ) table.ShowResource [ i ] );
                        break;

                    case 6 :
                        this.handlers[ i ] = GroupSettings.SortImage ( ( XmlFileSettings ) table.ShowResource[ i ] );
                        break;

                    // Kinds 7 and 8 make the whole constructor fail with NotSupportedException, so
                    // a table holding either kind cannot be wrapped.
                    case 7 :
                        throw new NotSupportedException ();

                    case 8 :
                        throw new NotSupportedException ();
                }
            }
        }

        /// <summary>
        /// Asks the handlers in array order and stops at the first HideRegistry that returns true;
        /// the result is false when none accepts or when the table had no resources.
        /// </summary>
        internal override bool EnableClient ( ConnectionLayout layout )
        {
            bool handled = false;

            for ( int i = 0 ; i < this.handlers.Length ; i ++ )
            {
                handled = this.handlers [ i ].HideRegistry ( layout );

                if ( handled )
                {
                    break;
                }
            }

            return handled;
        }

        internal override bool CloseConnection ( TextFile text )
        {
            bool handled = false;

            // A zero Allocate rejects the text at once, and this check runs before RegisterView[0]
            // is read.
            if ( text.Allocate == 0 )
            {
                return false;
            }
            // The first RegisterView value must pass the table's own check before any handler sees
            // the text, so the table can veto it even when a handler would accept.
            if ( !ToggleView ( text.RegisterView [ 0 ] ) )
            {
                return false;
            }
            // The same first-true search as EnableClient, this time through RebuildActivity.
            for ( int i = 0 ; i < this.handlers.Length ; i ++ )
            {
                handled = this.handlers [ i ].RebuildActivity ( text );

                if ( handled )
                {
                    break;
                }
            }

            return handled;
        }

        /// <summary>
        /// Defers entirely to the stored table's DisconnectProcess.
        /// </summary>
        internal override bool ToggleView ( int value )
        {
            return lastData.DisconnectProcess ( value );
        }
    }
    /// <summary>
    /// Mutable state record for one run over a code point array, whose properties read and write
    /// the fields directly with no checks. Deploy is the factory shown that fills it in.
    /// </summary>
    internal class EmulatorInvoker
    {
                private PaneSite direction;
        private int level;
        private long position;
        private StreamHelper source;
        private int start;
        private int length;
        private MethodEventArgs [ ] characters;
        private MenuItemList firstList;
        private MenuItemList secondList;
        private StubList firstStubs;
        private StubList secondStubs;
        private int index;
        private string text;
        private int count;
        public EmulatorInvoker ( )
        {
        }

                internal PaneSite UnregisterStub
        {
            get
            {
                return direction;
            }
            set
            {
                direction = value;
            }
        }
        internal int ReduceComponent
        {
            get
            {
                return level;
            }
            set
            {
                level = value;
            }
        }
        internal long SortImage
        {
            get
            {
                return position;
            }
            set
            {
                position = value;
            }
        }
        internal StreamHelper UncheckAssembly
        {
            get
            {
                return source;
            }
            set
            {
                source = value;
            }
        }
        internal int RebuildAssembly
        {
            get
            {
                return start;
            }
            set
            {
                start = value;
            }
        }
        internal int ShowPlugin
        {
            get
            {
                return length;
            }
            set
            {
                length = value;
            }
        }
        internal MethodEventArgs [ ] CleanServer
        {
            get
            {
                return characters;
            }
            set
            {
                characters = value;
            }
        }
        internal MenuItemList BuildAction
        {
            get
            {
                return firstList;
            }
            set
            {
                firstList = value;
            }
        }
        internal MenuItemList GenerateServer
        {
            get
            {
                return secondList;
            }
            set
            {
                secondList = value;
            }
        }
        internal StubList EnableXmlFile
        {
            get
            {
                return firstStubs;
            }
            set
            {
                firstStubs = value;
            }
        }
        internal StubList EditToolbar
        {
            get
            {
                return secondStubs;
            }
            set
            {
                secondStubs = value;
            }
        }
        internal int DisconnectBookmark
        {
            get
            {
                return index;
            }
            set
            {
                index = value;
            }
        }
        internal string PublishReference
        {
            get
            {
                return text;
            }
            set
            {
                text = value;
            }
        }
        internal int CloneProcess
        {
            get
            {
                return count;
            }
            set
            {
                count = value;
            }
        }
        /// <summary>
        /// Builds the per-character records first, then sets the starting state: the whole array as
        /// the range (start 0, length equal to the array size), position and level zero, both list
        /// pairs and stub pairs null, and text null. For 4 code points, length is 4 and characters
        /// holds records indexed 0 to 3; count is not assigned and keeps its default of 0.
        /// </summary>
        internal static EmulatorInvoker Deploy ( int [ ] codePoints , StreamHelper source )
        {
            EmulatorInvoker result = new EmulatorInvoker ( );
            MethodEventArgs [ ] characters = ClearPlugin ( codePoints );

            result.direction = PaneSite.lastData;
            result.position = 0;
            result.level = 0;
            result.source = source;
            result.start = 0;
            result.length = codePoints.Length;
            result.characters = characters;
            result.firstList = null;
            result.secondList = null;
            result.firstStubs = null;
            result.secondStubs = null;
            // Index starts at -1, below every valid array position.
            result.index = -1;
            result.text = null;

            return result;
        }
        /// <summary>
        /// Makes one MethodEventArgs per code point and fills it from the property byte returned by
        /// PathSite.SortImage for that code point.
        /// </summary>
        private static MethodEventArgs [ ] ClearPlugin ( int [ ] codePoints )
        {
            MethodEventArgs  [ ] characters = new MethodEventArgs [ codePoints.Length ];

            for ( int i = 0 ; i < characters.Length ; i ++ )
            {
                characters [ i ] = new MethodEventArgs ( );
                characters [ i ].SelectBitmap = codePoints [ i ];

                byte properties = PathSite.SortImage ( codePoints [ i ] );

                // The low five bits (mask 31, values 0 to 31) give the Control class.
                characters [ i ].SelectLine = ( Control ) ( properties & 31 );

                // Bits 5 and 6 give a magnitude from 0 to 3, and bit 7 gives its sign. For
                // example, a byte of 163 gives class 3, magnitude 1 and sign 1, so the paired
                // value becomes the code point minus 1 with XmlFileType.lastData.
                int offset = ( properties >> 5 ) & 3;

                if ( offset != 0 )
                {
                    int sign = ( properties >> 7 ) & 1;
                    int factor = 1;

                    XmlFileType bracketType = XmlFileType.versionID;

                    if (sign == 1 )
                    {
                        factor = -1;
                        bracketType = XmlFileType.lastData;
                    }

                    offset = factor * offset;
                    // Only a nonzero magnitude sets SortImage and UncheckAssembly; with magnitude
                    // 0, both keep whatever the new record already holds.
                    characters [ i ].SortImage = codePoints [ i ] + offset;

                    characters [ i ].UncheckAssembly = bracketType;
                }

                // BatchBuildDrive starts as a copy of the decoded class.
                characters [ i ].BatchBuildDrive = characters [ i ].SelectLine;
                characters [ i ].UnregisterStub = false;
                characters [ i ].ReduceComponent = false;

                // Because of the else-if, at most one of UnregisterStub and ReduceComponent is
                // set: the first for childContainer or pathInstance, the second for
                // childPropStore, nodeCollection or idCount.
                if ( characters [ i ].SelectLine == Control.childContainer || characters [ i ].SelectLine == Control.pathInstance )
                {
                    characters [ i ].UnregisterStub = true;
                }
                else if ( characters [ i ].SelectLine == Control.childPropStore || characters [ i ].SelectLine == Control.nodeCollection || characters [ i ].SelectLine == Control.idCount )
                {
                    characters [ i ].ReduceComponent = true;
                }

                characters [ i ].RebuildAssembly = 0;
                characters [ i ].ShowPlugin = 0;
                // Both CleanServer and BuildAction start as the record's own position i in the
                // array.
                characters [ i ].CleanServer = i;
                characters [ i ].BuildAction = i;
            }

            return characters;
        }
    }
    /// <summary>
    /// Plain holder of an int, a DiskList and a flag, with no logic of its own.
    /// </summary>
    internal class IconSettings
    {
                private int value;
        private DiskList list;
        private bool flag;
        public IconSettings ( )
        {
        }
        internal int CloseConnection
        {
            get
            {
                return this.value;
            }
            set
            {
                this.value = value;
            }
        }
        internal DiskList HideRegistry
        {
            get
            {
                return list;
            }
            set
            {
                list = value;
            }
        }
        internal bool RebuildActivity
        {
            get
            {
                return flag;
            }
            set
            {
                flag = value;
            }
        }
    }
    /// <summary>
    /// Stack of at most 63 bracket/position pairs, in which count is the number in use and
    /// entries[count - 1] is the top.
    /// </summary>
    internal class AssistantConverter
    {
        private ComponentEventArgs [ ] entries;
        private int count;
        internal AssistantConverter ( )
        {
            entries = new ComponentEventArgs [ 63 ];

            count = 0;
        }

        /// <summary>
        /// Pushes a pair and returns 1, or returns 0 and changes nothing when all 63 slots are in
        /// use. Entry objects are created once per slot and then reused, so a slot freed by
        /// ToggleView is overwritten in place, and an entry fetched earlier through CloseConnection
        /// changes with it.
        /// </summary>
        internal int EnableClient ( int bracket , int position )
        {
            if ( this.count < 63 )
            {
                if ( this.entries [ this.count ] == null )
                {
                   this.entries [ this.count ] = new ComponentEventArgs ( );
                }

                this.entries [ this.count ].EnableClient = bracket;
                this.entries [ this.count ].ToggleView = position;

                this.count ++;

                return 1;
            }

            return 0;
        }

        /// <summary>
        /// Drops amount entries from the top without clearing them. With count 5, an amount of 2
        /// leaves 3, and an amount of 5 or 7 leaves 0.
        /// </summary>
        internal void ToggleView ( int amount )
        {
            if ( count > amount )
            {
                count -= amount;
            }
            else
            {
                count = 0;
            }
        }

        /// <summary>
        /// Depth is counted from the top, so depth 1 is the most recent push. With count 3, depth 1
        /// reads index 2 and returns 1; depth 4 gives index -1, so it returns 0 and leaves entry as
        /// the caller passed it.
        /// </summary>
        internal int CloseConnection ( ref ComponentEventArgs entry , int depth )
        {
            int index = this.count - depth;

            if ( index >= 0 )
            {
                entry = this.entries [ index ];

                return 1;
            }

            return 0;
        }
    }
}
