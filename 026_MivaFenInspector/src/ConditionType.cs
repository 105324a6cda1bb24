/*
 * Reads font tables into a shared NetworkDictionary. The static ProcessMenu copies one table of an
 * installed font out of GDI into an in-memory stream. An instance holds a list of tags.
 * JoinEmulator walks that list and asks the virtual EditSymbol and ExitAssistant whether to read
 * each table and how long it is. It hands the stream to a reader chosen by tag, keeps each result
 * with its raw bytes, and links some results into activeManager properties that later readers
 * depend on. Afterwards it may build a new lookup map from the entries of ShowConnection, and
 * ReduceDialog returns that same dictionary after running a virtual hook.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace MivaFen.Inspector
{
    [ System.ComponentModel.EditorBrowsable( System.ComponentModel.EditorBrowsableState.Never ) ]
    public class ConditionType
    {
        /// <summary>
        /// Filled once by the static constructor and shared by all instances.
        /// </summary>
        internal static Int32[] lastPropStore;

        /// <summary>
        /// Tags in the order JoinEmulator visits them. A params argument given as an existing array
        /// is kept by reference, not copied.
        /// </summary>
        protected Int32[] childVariable;

        /// <summary>
        /// Every table reader reads from here. JoinEmulator does not seek before a reader runs, so
        /// each table starts wherever the previous step left the stream.
        /// </summary>
        protected Stream messageCollection;

        /// <summary>
        /// Created once per instance, filled by JoinEmulator and returned by ReduceDialog.
        /// </summary>
        protected NetworkDictionary activeManager;

        /// <summary>
        /// Wraps CreateDC; ProcessMenu calls it with "DISPLAY" to get a screen device context.
        /// </summary>
        [ DllImport( "gdi32.dll", EntryPoint = "CreateDC" ) ]
        [ System.Security.SecurityCritical ]
        public static extern IntPtr CopyLine( string lineAvailable, string managerInitialized, string activeMessage, IntPtr lastPropStore );

        /// <summary>
        /// Wraps DeleteDC and releases the context obtained from CopyLine.
        /// </summary>
        [ DllImport( "gdi32.dll", EntryPoint = "DeleteDC" ) ]
        [ System.Security.SecurityCritical ]
        public static extern int ReplaceTextFile( IntPtr lineAvailable );

        /// <summary>
        /// Wraps DeleteObject and frees the HFONT made by Font.ToHfont, which the managed Font does
        /// not free.
        /// </summary>
        [ DllImport( "gdi32.dll", EntryPoint = "DeleteObject" ) ]
        [ System.Security.SecurityCritical ]
        public static extern int HidePartition( IntPtr lineAvailable );

        /// <summary>
        /// Wraps SelectObject; GetFontData reads from the font currently selected into the device
        /// context.
        /// </summary>
        [ DllImport( "gdi32.dll", EntryPoint = "SelectObject" ) ]
        [ System.Security.SecurityCritical ]
        public static extern IntPtr DetachStore( IntPtr lineAvailable, IntPtr managerInitialized );

        /// <summary>
        /// Wraps GetFontData; the arguments are the table tag, the offset, the buffer and its size.
        /// With a null buffer and size 0 it returns the size needed.
        /// </summary>
        [ DllImport( "gdi32.dll", EntryPoint = "GetFontData" ) ]
        [ System.Security.SecurityCritical ]
        public static extern UInt32 PublishReference( IntPtr lineAvailable, UInt32 managerInitialized, UInt32 activeMessage, [ In, Out ] byte[] lastPropStore, UInt32 childVariable );

        /// <summary>
        /// Keeps the tag list and gives each instance its own empty NetworkDictionary.
        /// </summary>
        protected ConditionType( params Int32[] lineAvailable )
        {
            this.childVariable = lineAvailable;
            this.activeManager = new NetworkDictionary();
        }

        /// <summary>
        /// Reads a table of an installed font through the GDI calls above; table 0 is the whole
        /// font file. Returns null when GDI has no data for it; otherwise the stream is at 0.
        /// </summary>
        [ System.Security.SecuritySafeCritical ]
        internal static Stream ProcessMenu( string lineAvailable, int managerInitialized )
        {
            DirectoryContext result = null;
            // The managed Font is disposed when this block ends; its HFONT copy is freed
            // separately at HidePartition.
            using( System.Drawing.Font font = new System.Drawing.Font( lineAvailable, 10 ) )
            {
                IntPtr dc = CopyLine( "DISPLAY", null, null, IntPtr.Zero );
                IntPtr handle = font.ToHfont();
                // Must come before PublishReference, or the size and bytes would come from
                // whatever font the context already holds.
                DetachStore( dc, handle );
                // The first call, without a buffer, gives the size; GDI_ERROR is all bits set.
                UInt32 length = PublishReference( dc, ( UInt32 )managerInitialized, 0, null, 0 );
                if( length != UInt32.MaxValue )
                {
                    // Example: a reported length of 4000 gives a 4000-byte buffer, which the
                    // second call fills from offset 0.
                    byte[] data = new byte[ length ];
                    PublishReference( dc, ( UInt32 )managerInitialized, 0, data, length );
                    // DirectoryContext is used here as a writable, seekable stream.
                    result = new DirectoryContext();
                    result.Write( data, 0, data.Length );
                    result.Position = 0;
                }
                // Both handles are released whether or not GDI had data.
                HidePartition( handle );
                ReplaceTextFile( dc );
            }
            return result;
        }

        /// <summary>
        /// Runs once before the type is first used; the array size and contents both come from
        /// PaneManagerContextEditor.
        /// </summary>
        static ConditionType()
        {
            Int32[] values = new Int32[ PaneManagerContextEditor.SaveLine( 1627402 ) ];
            PaneManagerContextEditor.ToggleDatabase( values, 1627406 );
            lastPropStore = values;
        }

        /// <summary>
        /// Hook that runs first in ReduceDialog with the same AssemblyService. It is empty here so
        /// that derived types can act before CopyMethod is set.
        /// </summary>
        internal virtual void DisposeMethod( AssemblyService lineAvailable )
        { }

        [ System.ComponentModel.EditorBrowsable( System.ComponentModel.EditorBrowsableState.Never ) ]
        public NetworkDictionary ReduceDialog()
        {
            // Supplies a fresh AssemblyService and a flag taken from PaneManagerContextEditor.
            return this.ReduceDialog( new AssemblyService(), PaneManagerContextEditor.SaveLine( 1627042 ) != 0 );
        }

        internal NetworkDictionary ReduceDialog( AssemblyService lineAvailable, Boolean managerInitialized )
        {
            this.DisposeMethod( lineAvailable );

            this.activeManager.CopyMethod = lineAvailable;

            // SortRegistry runs only when the flag, as 0 or 1, equals the value from
            // PaneManagerContextEditor.
            if ( ( managerInitialized ? 1 : 0 ) == PaneManagerContextEditor.SaveLine( 1627046 ) )
                this.activeManager.SortRegistry();
            // Each call returns the same activeManager object, so changes made by earlier calls
            // remain.
            return this.activeManager;
        }

        /// <summary>
        /// Default table length; derived types override it per tag. The unsigned value goes
        /// unchanged to the reader and to the raw-byte copy below.
        /// </summary>
        protected virtual UInt32 ExitAssistant( Int32 lineAvailable )
        {
            return ( UInt32 )PaneManagerContextEditor.SaveLine( 1627050 );
        }

        /// <summary>
        /// Default answer to whether a tag's table is read at all; derived types decide per tag.
        /// </summary>
        protected virtual Boolean EditSymbol( Int32 lineAvailable )
        {
            return PaneManagerContextEditor.SaveLine( 1627054 ) != 0;
        }

        internal void JoinEmulator( AssemblyService lineAvailable )
        {
            // The start and step come from PaneManagerContextEditor. With an empty tag array the
            // body never runs, but the rebuild step after the loop still does.
            for( Int32 index = PaneManagerContextEditor.SaveLine( 1627058 ); index < this.childVariable.Length; index += PaneManagerContextEditor.SaveLine( 1627210 ) )
            {
                if( this.EditSymbol( this.childVariable[ index ] ) )
                {
                    var length = this.ExitAssistant( this.childVariable[ index ] );
                    // Remembered so the table's raw bytes can be read again after its reader has
                    // moved the stream.
                    var position = this.messageCollection.Position;

                    ViewCollection table = null;

                    Int32 tag = this.childVariable[ index ];

                    // Tags are compared in this order and the first match wins. A tag that matches
                    // none leaves table null, so nothing is stored and the stream is not moved
                    // back.
                    if( tag == PaneManagerContextEditor.SaveLine( 1627074 ) )
                    {
                        table = BitmapDataTable.Read( this.messageCollection, length );
                    }
                    else if( tag == PaneManagerContextEditor.SaveLine( 1627078 ) )
                    {
                        table = OtfCblcTable.Read( this.messageCollection, length );
                    }
                    else if( tag == PaneManagerContextEditor.SaveLine( 1627082 ) )
                    {
                        table = ControlDictionary.QuotePackage( this.messageCollection, length );
                    }
                    else if( tag == PaneManagerContextEditor.SaveLine( 1627086 ) )
                    {
                        table = DiskFactory.QuotePackage( this.messageCollection, length );
                    }
                    else if( tag == PaneManagerContextEditor.SaveLine( 1627090 ) )
                    {
                        table = MenuSet.QuotePackage( this.messageCollection, length );
                    }
                    else if( tag == PaneManagerContextEditor.SaveLine( 1627094 ) )
                    {
                        table = DatabaseInvoker.QuotePackage( this.messageCollection, length );
                    }
                    else if( tag == PaneManagerContextEditor.SaveLine( 1627102 ) )
                    {
                        table = OutlineType.QuotePackage( this.messageCollection, length );
                        // The reader's result is also linked into a named property of
                        // activeManager; the `as` cast gives null if the reader returned another
                        // type.
                        this.activeManager.SelectProcess = table as OutlineType;
                    }
                    else if( tag == PaneManagerContextEditor.SaveLine( 1627106 ) )
                    {
                        table = DockingPaneInfo.QuotePackage( this.messageCollection, length, lineAvailable );
                        this.activeManager.BuildBitmap = table as DockingPaneInfo;
                    }
                    else if( tag == PaneManagerContextEditor.SaveLine( 1627110 ) )
                    {
                        table = ProjectDesigner.QuotePackage( this.messageCollection, length, lineAvailable );
                        this.activeManager.DetachVector = table as ProjectDesigner;
                    }
                    else if( tag == PaneManagerContextEditor.SaveLine( 1627114 ) )
                    {
                        // Uses EditBuilder, which this method sets in the AspectInfo branch; if
                        // EditBuilder is still null at this point, reading CopyPane throws.
                        table = Addin.QuotePackage( this.messageCollection, length, this.activeManager.EditBuilder.CopyPane );
                        this.activeManager.RemoveGroup = table as Addin;
                    }
                    else if( tag == PaneManagerContextEditor.SaveLine( 1627118 ) )
                    {
                        table = ToolboxType.QuotePackage( this.messageCollection, length );
                    }
                    else if( tag == PaneManagerContextEditor.SaveLine( 1627122 ) )
                    {
                        table = DomainOptions.QuotePackage( this.messageCollection, length );
                    }
                    else if( tag == PaneManagerContextEditor.SaveLine( 1627134 ) )
                    {
                        table = ViewSerializer.QuotePackage( this.messageCollection, length );
                        this.activeManager.ExitToolbar = table as ViewSerializer;
                    }
                    else if( tag == PaneManagerContextEditor.SaveLine( 1627138 ) )
                    {
                        table = ViewCollection.QuotePackage( this.messageCollection, length );
                    }
                    else if( tag == PaneManagerContextEditor.SaveLine( 1627142 ) )
                    {
                        table = ViewCollection.QuotePackage( this.messageCollection, length );
                    }
                    else if( tag == PaneManagerContextEditor.SaveLine( 1627146 ) )
                    {
                        table = ToolboxSite.QuotePackage( this.messageCollection, length );
                    }
                    else if( tag == PaneManagerContextEditor.SaveLine( 1627150 ) )
                    {
                        table = AspectInfo.QuotePackage( this.messageCollection, length );
                        this.activeManager.EditBuilder = table as AspectInfo;
                    }
                    else if( tag == PaneManagerContextEditor.SaveLine( 1627154 ) )
                    {
                        table = SolutionAttribute.QuotePackage( this.messageCollection, length, this.activeManager.EditBuilder.CopyPane );
                        this.activeManager.FreeView = table as SolutionAttribute;
                    }
                    else if( tag == PaneManagerContextEditor.SaveLine( 1627162 ) )
                    {
                        // Looks up a table stored earlier. If it is missing or is not a
                        // SolutionAttribute, solution is null and reading PublishEditor throws, so
                        // that table has to be read first.
                        var solution = this.activeManager.ClearResource(PaneManagerContextEditor.SaveLine(1627194)) as SolutionAttribute;

                        table = ProcessFactory.QuotePackage( this.messageCollection, length, solution.PublishEditor, this.activeManager.EditBuilder.CopyPane );
                        this.activeManager.OrderComponent = table as ProcessFactory;
                    }
                    else if( tag == PaneManagerContextEditor.SaveLine( 1627166 ) )
                    {
                        table = ToolboxTable.QuotePackage( this.messageCollection, length, this.activeManager.EditBuilder.CopyPane );
                        this.activeManager.CloneMenuItem = table as ToolboxTable;
                    }
                    else if( tag == PaneManagerContextEditor.SaveLine( 1627170 ) )
                    {
                        // Same rule: the looked-up entry must already be a stored
                        // FunctionDesigner, or reading OpenBitmap throws.
                        var designer = this.activeManager.ClearResource(PaneManagerContextEditor.SaveLine(1627198)) as FunctionDesigner;
                        
                        table = DomainType.QuotePackage( this.messageCollection, length, this.activeManager.EditBuilder.CleanCondition, designer.OpenBitmap );
                    }
                    else if( tag == PaneManagerContextEditor.SaveLine( 1627178 ) )
                    {
                        table = FunctionDesigner.QuotePackage( this.messageCollection, length );
                        this.activeManager.SaveAspect = table as FunctionDesigner;
                    }
                    else if( tag == PaneManagerContextEditor.SaveLine( 1627182 ) )
                    {
                        table = PartitionScope.QuotePackage( this.messageCollection, length );
                    }
                    else if( tag == PaneManagerContextEditor.SaveLine( 1627186 ) )
                    {
                        // The FunctionDesigner must already be stored here too, or reading
                        // designer.OpenBitmap throws.
                        var designer = this.activeManager.ClearResource(PaneManagerContextEditor.SaveLine(1627202)) as FunctionDesigner;
                        
                        table = BitmapAttribute.Parse( this.messageCollection, length, designer.OpenBitmap );
                        this.activeManager.ShowConnection = table as BitmapAttribute;
                    }
                    else if( tag == PaneManagerContextEditor.SaveLine( 1627190 ) )
                    {
                        table = ViewCollection.QuotePackage( this.messageCollection, length );
                    }

                    if( table != null )
                    {
                        // Seek back to where the reader started, so the same bytes it parsed are
                        // copied into OpenOutline.
                        this.messageCollection.Position = position;

                        // Example: stream Length 100, position 90, length 20 gives available 10,
                        // so a 10-byte array is read. A position past the end gives 0 and an empty
                        // array.
                        Int64 available = Math.Max( this.messageCollection.Length - position, 0L );
                        Byte[] data = new Byte[ Math.Min( ( Int64 )length, available ) ];
                        var read = this.messageCollection.Read( data, PaneManagerContextEditor.SaveLine( 1627206 ), data.Length );
                        table.OpenOutline = data;
                        // The parsed table, now carrying its raw bytes, is filed in DisposeGroup
                        // under its tag.
                        this.activeManager.DisposeGroup[ this.childVariable[ index ] ] = table;
                    }
                }
            }

            Boolean rebuild;
            // If ExitToolbar holds no usable SelectBookmark map, a rebuild happens only when a
            // ShowConnection table was read; otherwise the choice comes from
            // PaneManagerContextEditor.
            if( this.activeManager.ExitToolbar == null || this.activeManager.ExitToolbar.SelectBookmark == null || this.activeManager.ExitToolbar.SelectBookmark.Length == 0 )
                rebuild = this.activeManager.ShowConnection != null;
            else
                rebuild = ( Byte )PaneManagerContextEditor.SaveLine( 1627214 ) != 0;

            if( rebuild )
            {
                AssistantDesigner map = new AssistantDesigner();
                // The rebuild reads source.ExitDockingPane, so source must be non-null here.
                BitmapAttribute source = this.activeManager.ShowConnection;

                for( Int32 glyph = PaneManagerContextEditor.SaveLine( 1627218 ); glyph < source.ExitDockingPane.Length; glyph += PaneManagerContextEditor.SaveLine( 1627226 ) )
                {
                    if( source.ExitDockingPane[ glyph ] != null )
                    {
                        // Each non-null entry is turned into a code by BitmapStack.SaveLine and
                        // mapped to its index in EnableAddin.
                        Int32 code = BitmapStack.SaveLine( source.ExitDockingPane[ glyph ] );

                        // Both sides are compared as unsigned, so a negative code counts as a
                        // value of at least 2147483648 instead of falling below zero.
                        if( ( UInt32 )code > ( UInt32 )PaneManagerContextEditor.SaveLine( 1627222 ) )
                            map.EnableAddin[ code ] = glyph;
                    }
                }

                // ExitToolbar is replaced only when the map's count passes the threshold from
                // PaneManagerContextEditor; otherwise any existing ExitToolbar stays as it is.
                if( map.EnableAddin.Count > PaneManagerContextEditor.SaveLine( 1627230 ) )
                {
                    // A new ViewSerializer is created instead of editing the old one, so the old
                    // SelectBookmark array is not carried over; only the one slot set below is
                    // filled.
                    this.activeManager.ExitToolbar = new ViewSerializer();
                    this.activeManager.ExitToolbar.SelectBookmark = new AssistantDesigner[ PaneManagerContextEditor.SaveLine( 1627234 ) ];
                    this.activeManager.ExitToolbar.SelectBookmark[ PaneManagerContextEditor.SaveLine( 1627238 ) ] = map;
                }
            }
        }
    }
}
