/*
 * Builds parallel per-code slots for an editor and a NetworkDictionary, then replays them into a
 * LineService. DisposeMethod creates a stream and tries ExitAssistant first, falling back to
 * EditSymbol, and returns null if both fail. ExitAssistant walks the static kindCodes table and
 * asks the editor for a kind value per code. It gets a SymbolScope from AttachNetwork, which
 * dispatches to ReduceDialog or JoinEmulator, and turns each scope into an AssistantLoader through
 * a ConfigTree. CopyLine is meant to follow a successful build: it walks the filled slots and
 * hands each kind and loader on.
 */
using System;
using System.Collections.Generic;

namespace MivaFen.Inspector
{
    class MenuStream
    {
        /// <summary>
        /// Number of filled slots. ExitAssistant sets it, and the AttachDrive property exposes it
        /// and can overwrite it.
        /// </summary>
        private int count;
        /// <summary>
        /// kinds, scopes and loaders are parallel, so slot n of each describes the same accepted
        /// code. Each has one slot per kindCodes entry, so a build never fills more slots than
        /// there are codes.
        /// </summary>
        private int[] kinds;
        private SymbolScope[] scopes;
        private AssistantLoader[] loaders;
        /// <summary>
        /// Shared code table, filled once by the static constructor. Every instance sizes its
        /// arrays from it.
        /// </summary>
        private static uint[] kindCodes;

        /// <summary>
        /// The static constructor has finished before this body runs, so kindCodes.Length is
        /// already fixed here. count starts at a value from SaveLine and is replaced when
        /// ExitAssistant runs.
        /// </summary>
        internal MenuStream( )
        {
            count = PaneManagerContextEditor.SaveLine( 1490373 );
            kinds = new int[ kindCodes.Length ];
            scopes = new SymbolScope[ kindCodes.Length ];
            loaders = new AssistantLoader[ kindCodes.Length ];
        }

        /// <summary>
        /// Each table entry is the result of StubLayout.AttachDrive over four values from SaveLine,
        /// stored at an index that also comes from SaveLine.
        /// </summary>
        static MenuStream( )
        {
            uint[] codes = new uint[ PaneManagerContextEditor.SaveLine( 1490377 ) ];
            codes[ PaneManagerContextEditor.SaveLine( 1490381 ) ] = StubLayout.AttachDrive( ( uint )PaneManagerContextEditor.SaveLine( 1490385 ), ( uint )PaneManagerContextEditor.SaveLine( 1490389 ), ( uint )PaneManagerContextEditor.SaveLine( 1490393 ), ( uint )PaneManagerContextEditor.SaveLine( 1490397 ) );
            codes[ PaneManagerContextEditor.SaveLine( 1490401 ) ] = StubLayout.AttachDrive( ( uint )PaneManagerContextEditor.SaveLine( 1490405 ), ( uint )PaneManagerContextEditor.SaveLine( 1490409 ), ( uint )PaneManagerContextEditor.SaveLine( 1490413 ), ( uint )PaneManagerContextEditor.SaveLine( 1490417 ) );
            codes[ PaneManagerContextEditor.SaveLine( 1490421 ) ] = StubLayout.AttachDrive( ( uint )PaneManagerContextEditor.SaveLine( 1490425 ), ( uint )PaneManagerContextEditor.SaveLine( 1490429 ), ( uint )PaneManagerContextEditor.SaveLine( 1490433 ), ( uint )PaneManagerContextEditor.SaveLine( 1490437 ) );
            codes[ PaneManagerContextEditor.SaveLine( 1490441 ) ] = StubLayout.AttachDrive( ( uint )PaneManagerContextEditor.SaveLine( 1490445 ), ( uint )PaneManagerContextEditor.SaveLine( 1490449 ), ( uint )PaneManagerContextEditor.SaveLine( 1490453 ), ( uint )PaneManagerContextEditor.SaveLine( 1490457 ) );
            codes[ PaneManagerContextEditor.SaveLine( 1490461 ) ] = StubLayout.AttachDrive( ( uint )PaneManagerContextEditor.SaveLine( 1490465 ), ( uint )PaneManagerContextEditor.SaveLine( 1490469 ), ( uint )PaneManagerContextEditor.SaveLine( 1490473 ), ( uint )PaneManagerContextEditor.SaveLine( 1490477 ) );
            codes[ PaneManagerContextEditor.SaveLine( 1490481 ) ] = StubLayout.AttachDrive( ( uint )PaneManagerContextEditor.SaveLine( 1490485 ), ( uint )PaneManagerContextEditor.SaveLine( 1490489 ), ( uint )PaneManagerContextEditor.SaveLine( 1490493 ), ( uint )PaneManagerContextEditor.SaveLine( 1490497 ) );
            codes[ PaneManagerContextEditor.SaveLine( 1490501 ) ] = StubLayout.AttachDrive( ( uint )PaneManagerContextEditor.SaveLine( 1490505 ), ( uint )PaneManagerContextEditor.SaveLine( 1490509 ), ( uint )PaneManagerContextEditor.SaveLine( 1490513 ), ( uint )PaneManagerContextEditor.SaveLine( 1490517 ) );
            kindCodes = codes;
        }

        internal int AttachDrive
        {
            get { return( count ); }
            set { count = value; }
        }

        /// <summary>
        /// ToggleDatabase, EditConfig and RemoveProcess return the live arrays, so a caller writing
        /// through them changes this stream.
        /// </summary>
        internal int[] ToggleDatabase
        {
            get { return( kinds ); }
        }

        internal SymbolScope[] EditConfig
        {
            get { return( scopes ); }
        }

        internal AssistantLoader[] RemoveProcess
        {
            get { return( loaders ); }
        }

        /// <summary>
        /// Builds a fresh stream on every call and keeps it only if a build strategy reports
        /// success. EditSymbol runs only when ExitAssistant finds nothing.
        /// </summary>
        internal static MenuStream DisposeMethod( MethodHelper editor, NetworkDictionary dictionary )
        {
            MenuStream stream = new MenuStream( );
            if( stream.ExitAssistant( editor, dictionary ) )
                return( stream );
            if( stream.EditSymbol( editor, dictionary ) )
                return( stream );
            return( null );
        }

        /// <summary>
        /// Walks kindCodes with a start and stride taken from SaveLine. kinds[found] is written
        /// before the scope check, so a rejected code's kind is overwritten by the next candidate.
        /// found advances only when a scope results.
        /// </summary>
        private bool ExitAssistant( MethodHelper editor, NetworkDictionary dictionary )
        {
            // This one ConfigTree, built from the dictionary's DetachVector, converts every
            // accepted scope into its loader.
            ConfigTree tree = new ConfigTree( dictionary.DetachVector );
            int found = PaneManagerContextEditor.SaveLine( 1490121 );
            for( int i = PaneManagerContextEditor.SaveLine( 1490125 ); i < kindCodes.Length; i += PaneManagerContextEditor.SaveLine( 1490137 ) ) {
                kinds[ found ] = editor.SaveAspect.ReduceDialog( ( TeltanexSite )kindCodes[ i ] );
                // The unsigned cast makes a negative kind compare as a very large value, so
                // negatives pass this test along with large positives.
                if( ( uint )kinds[ found ] > ( uint )PaneManagerContextEditor.SaveLine( 1490129 ) ) {
                    scopes[ found ] = AttachNetwork( editor, dictionary, i );
                    if( scopes[ found ] != null ) {
                        loaders[ found ] = tree.ReplaceComponent( scopes[ found ] );
                        found += PaneManagerContextEditor.SaveLine( 1490133 );
                    }
                }
            }
            // Slots from found onward never received a non-null scope, and CopyLine's null check
            // relies on that.
            count = found;
            return( found > PaneManagerContextEditor.SaveLine( 1490141 ) );
        }

        /// <summary>
        /// Ignores both arguments and returns a fixed outcome from SaveLine, so the fallback in
        /// DisposeMethod behaves the same on every call.
        /// </summary>
        private bool EditSymbol( MethodHelper editor, NetworkDictionary dictionary )
        {
            return( PaneManagerContextEditor.SaveLine( 1490145 ) != 0 );
        }

        /// <summary>
        /// Picks a builder by code position. Positions below one bound use the ReduceDialog mapping
        /// table. The three positions after a base each use a fixed SelectionManager layout set
        /// with its own kind, so base plus 1 uses lineAvailable. Any other position yields null and
        /// leaves the code unfilled.
        /// </summary>
        private SymbolScope AttachNetwork( MethodHelper editor, NetworkDictionary dictionary, int index )
        {
            if( index < PaneManagerContextEditor.SaveLine( 1490149 ) )
                return( ReduceDialog( editor, dictionary, index ) );
            switch( index - PaneManagerContextEditor.SaveLine( 1490153 ) ) {
                case 0:
                    return( JoinEmulator( editor, dictionary, SelectionManager.activeMessage, PaneManagerContextEditor.SaveLine( 1490157 ) ) );
                case 1:
                    return( JoinEmulator( editor, dictionary, SelectionManager.lineAvailable, PaneManagerContextEditor.SaveLine( 1490161 ) ) );
                case 2:
                    return( JoinEmulator( editor, dictionary, SelectionManager.managerInitialized, PaneManagerContextEditor.SaveLine( 1490165 ) ) );
            }
            return( null );
        }

        private SymbolScope ReduceDialog( MethodHelper editor, NetworkDictionary dictionary, int index )
        {
            int[] sources = new int[ PaneManagerContextEditor.SaveLine( 1490169 ) ];
            int[] targets = new int[ PaneManagerContextEditor.SaveLine( 1490173 ) ];
            int found = PaneManagerContextEditor.SaveLine( 1490177 );
            for( int code = PaneManagerContextEditor.SaveLine( 1490181 ); code < PaneManagerContextEditor.SaveLine( 1490217 ); code += PaneManagerContextEditor.SaveLine( 1490213 ) ) {
                // The row is chosen by the code's offset from a base and the column by index, so
                // index must be a valid column in every row visited.
                int mappedCode = QueueConverter.activeMessage[ code - PaneManagerContextEditor.SaveLine( 1490185 ) ][ index ];
                int source = dictionary.AddStub( code, null );
                int target = dictionary.AddStub( mappedCode, null );
                // A pair is usable only when a mapped code exists, both ids are valid, the ids
                // differ and the source id is within a bound. Equal ids would map a code onto
                // itself.
                bool usable = mappedCode != 0 && source != PaneManagerContextEditor.SaveLine( 1490189 ) && target != PaneManagerContextEditor.SaveLine( 1490193 ) && source != target && source <= PaneManagerContextEditor.SaveLine( 1490197 );
                // A usable pair is kept only if its target also stays within a bound. For an
                // unusable pair, the decision is a fixed value from SaveLine.
                bool skip = usable ? target > PaneManagerContextEditor.SaveLine( 1490201 ) : PaneManagerContextEditor.SaveLine( 1490205 ) != 0;
                if( !skip ) {
                    sources[ found ] = source;
                    targets[ found ] = target;
                    found += PaneManagerContextEditor.SaveLine( 1490209 );
                }
            }
            // With no kept pairs there is nothing to map, so no scope is built and ExitAssistant
            // leaves the slot unfilled.
            if( found == PaneManagerContextEditor.SaveLine( 1490221 ) )
                return( null );

            AssistantHelper helper = new AssistantHelper( );
            helper.AddWindow = ( ushort )PaneManagerContextEditor.SaveLine( 1490225 );
            // Only the found pairs are passed, so unused slots are left out of the attribute.
            helper.SaveToolbar = new PathAttribute( sources, found );
            // targets is passed whole, so any entries beyond found keep their default value of
            // zero.
            helper.FindStream = targets;
            SymbolScope scope = new SymbolScope( );
            scope.ExtractResource = ( ushort )PaneManagerContextEditor.SaveLine( 1490229 );
            scope.ResolveConfig = new ServerEventArgs[ PaneManagerContextEditor.SaveLine( 1490233 ) ];
            scope.ResolveConfig[ PaneManagerContextEditor.SaveLine( 1490237 ) ] = helper;
            return( scope );
        }

        /// <summary>
        /// Builds a TemplateSite in two passes. The first resolves each layout's key to a
        /// dictionary id. The second resolves each kept layout's conditions, dropping any condition
        /// that cannot be fully mapped.
        /// </summary>
        private SymbolScope JoinEmulator( MethodHelper editor, NetworkDictionary dictionary, SelectionManager.PathLayout[] layouts, int kind )
        {
            int[] ids = new int[ layouts.Length ];
            int[] positions = new int[ layouts.Length ];
            int found = PaneManagerContextEditor.SaveLine( 1490241 );
            // This scratch buffer is sized from one layout entry's item list and reused for every
            // condition, so every entry's item list must fit in that length.
            int[] buffer = new int[ layouts[ PaneManagerContextEditor.SaveLine( 1490245 ) ].RebuildAddin[ PaneManagerContextEditor.SaveLine( 1490249 ) ].SaveLine.Length ];
            int length = PaneManagerContextEditor.SaveLine( 1490253 );
            for( int i = PaneManagerContextEditor.SaveLine( 1490257 ); i < ids.Length; i += PaneManagerContextEditor.SaveLine( 1490269 ) ) {
                int id = dictionary.AddStub( layouts[ i ].SaveLine, null );
                // positions records each kept layout's original index, because ids is compacted
                // and its slots no longer line up with layouts.
                if( id != PaneManagerContextEditor.SaveLine( 1490261 ) ) {
                    ids[ found ] = id;
                    positions[ found ] = i;
                    found += PaneManagerContextEditor.SaveLine( 1490265 );
                }
            }

            TemplateSite site = new TemplateSite( );
            site.SaveToolbar = new PathAttribute( ids, found );
            List<ConditionTree[]> groups = new List<ConditionTree[]>( );
            for( int n = PaneManagerContextEditor.SaveLine( 1490273 ); n < found; n += PaneManagerContextEditor.SaveLine( 1490337 ) ) {
                SelectionManager.PathLayout layout = layouts[ positions[ n ] ];
                List<ConditionTree> conditions = new List<ConditionTree>( );
                for( int j = PaneManagerContextEditor.SaveLine( 1490277 ); j < layout.RebuildAddin.Length; j += PaneManagerContextEditor.SaveLine( 1490329 ) ) {
                    ConditionTree condition = new ConditionTree( );
                    int id = dictionary.AddStub( layout.RebuildAddin[ j ].RebuildAddin, null );
                    // A condition whose key has no id is skipped before buffer or length are
                    // touched.
                    if( id == PaneManagerContextEditor.SaveLine( 1490281 ) )
                        continue;
                    condition.FindTeltanex = id;
                    int[] items = layout.RebuildAddin[ j ].SaveLine;
                    bool complete = PaneManagerContextEditor.SaveLine( 1490285 ) != 0;
                    length = PaneManagerContextEditor.SaveLine( 1490289 );
                    for( int k = PaneManagerContextEditor.SaveLine( 1490293 ); k < items.Length; k += PaneManagerContextEditor.SaveLine( 1490313 ) ) {
                        int item = layout.RebuildAddin[ j ].SaveLine[ k ];
                        int mapped = dictionary.AddStub( item, null );
                        // A zero item fails or passes by a fixed value, while a nonzero item fails
                        // when it has no id. The first failure stops the scan of that entry.
                        bool failed = item == 0 ? PaneManagerContextEditor.SaveLine( 1490301 ) != 0 : mapped == PaneManagerContextEditor.SaveLine( 1490297 );
                        if( failed ) {
                            complete = PaneManagerContextEditor.SaveLine( 1490305 ) != 0;
                            break;
                        }
                        buffer[ length ] = mapped;
                        length += PaneManagerContextEditor.SaveLine( 1490309 );
                    }
                    // The complete flag is set at the start and on failure from SaveLine values.
                    // Here it decides whether the condition is dropped.
                    if( ( complete ? 1 : 0 ) == PaneManagerContextEditor.SaveLine( 1490317 ) )
                        continue;
                    // Only the mapped prefix is copied, so each condition owns an exact-length
                    // array and the buffer can be reused.
                    condition.JoinForm = new int[ length ];
                    Array.Copy( buffer, PaneManagerContextEditor.SaveLine( 1490321 ), condition.JoinForm, PaneManagerContextEditor.SaveLine( 1490325 ), length );
                    conditions.Add( condition );
                }
                // A layout left with no conditions is passed to ConnectFunction instead of getting
                // an empty group. As a result, groups holds one array per layout that kept
                // conditions, in layout order.
                if( conditions.Count == PaneManagerContextEditor.SaveLine( 1490333 ) ) {
                    site.SaveToolbar.ConnectFunction( ids[ n ] );
                } else {
                    groups.Add( conditions.ToArray( ) );
                }
            }
            // Returns no scope when no layout kept any condition.
            if( groups.Count == PaneManagerContextEditor.SaveLine( 1490341 ) )
                return( null );

            site.ReplaceNetwork = groups.ToArray( );
            SymbolScope scope = new SymbolScope( );
            scope.ExtractResource = ( ushort )PaneManagerContextEditor.SaveLine( 1490345 );
            scope.ResolveConfig = new ServerEventArgs[ PaneManagerContextEditor.SaveLine( 1490349 ) ];
            scope.ResolveConfig[ PaneManagerContextEditor.SaveLine( 1490353 ) ] = site;
            return( scope );
        }

        /// <summary>
        /// Replays the slots into a new LineService, using a fresh ConfigTree built from the same
        /// DetachVector. For each slot with a scope, it first passes the kind with a fixed flag,
        /// then hands over the loader if there is one.
        /// </summary>
        internal void CopyLine( NetworkDictionary dictionary, PackageSettings settings )
        {
            ConfigTree tree = new ConfigTree( dictionary.DetachVector );
            LineService service = new LineService( PaneManagerContextEditor.SaveLine( 1490357 ), dictionary, settings, null );
            for( int i = PaneManagerContextEditor.SaveLine( 1490361 ); i < scopes.Length; i += PaneManagerContextEditor.SaveLine( 1490369 ) ) {
                if( scopes[ i ] != null ) {
                    service.CloneMenuItem( kinds[ i ], PaneManagerContextEditor.SaveLine( 1490365 ) != 0 );
                    if( loaders[ i ] != null ) {
                        DriveResolver.ProcessMenu( service, tree, loaders[ i ] );
                    }
                }
            }
        }
    }
}
