/*
 * Maps an int index to a byte from a shared table, and classifies TemplateToken values. The static
 * constructor fills idAvailable once, before either method can read it. Its length comes from
 * SaveLine and its contents are written by PaneManagerContextEditor.ToggleDatabase. SelectMenuItem
 * splits the index into a category by its high bits and tests it with PackageTable.RebuildAddin
 * against value pairs for that category. It then reads the table at an offset derived from the
 * pair that accepted it. DisableAssistant returns one fixed result for a listed set of token
 * values and another for all others.
 */
namespace MivaFen.Inspector
{
    class VectorResolver
    {
        const int lineAvailable = 4;
        const int managerInitialized = 5;
        const int activeMessage = 3;
        const int lastPropStore = 3;
        const int childVariable = 1;
        const int messageCollection = 2;
        const int activeManager = 7;
        const int addressAvailable = 0;
        const int lockMap = 8;
        const int rootUri = 0;
        const int currentName = 739;
        const int categoryEnabled = 904;
        const int childAddress = 998;
        const int logHeader = 1050;
        const int sessionEnabled = 1098;
        const int dataHeader = 1146;
        const int categorySet = 1182;
        const int nextWrapper = 1338;
        const int managerEnabled = 1355;

        /// <summary>
        /// Byte table shared by every SelectMenuItem lookup. Each accepting pair reaches it through
        /// its own subtract-and-add offset.
        /// </summary>
        internal static byte[] idAvailable;

        static VectorResolver( )
        {
            byte[] table = new byte[ PaneManagerContextEditor.SaveLine( 1490805 ) ];
            PaneManagerContextEditor.ToggleDatabase( table, 1490809 );
            idAvailable = table;
        }

        /// <summary>
        /// The shift amount from SaveLine sets how many low bits are dropped to form the category.
        /// Because &gt;&gt; on int keeps the sign, a negative index gives a negative category and
        /// lands in the default branch.
        /// </summary>
        internal static int SelectMenuItem( int index )
        {
            int category = index >> PaneManagerContextEditor.SaveLine( 1490545 );
            switch( category )
            {
                case 0:
                    // When RebuildAddin accepts, index minus a base gives the table offset, so
                    // with base B, index B+3 reads idAvailable[3]. The later categories also add a
                    // second value, which places their entries elsewhere in the same table.
                    if( PackageTable.RebuildAddin( index, PaneManagerContextEditor.SaveLine( 1490569 ), PaneManagerContextEditor.SaveLine( 1490573 ) ) )
                        return( idAvailable[ index - PaneManagerContextEditor.SaveLine( 1490577 ) ] );
                    break;
                case 1:
                    if( PackageTable.RebuildAddin( index, PaneManagerContextEditor.SaveLine( 1490581 ), PaneManagerContextEditor.SaveLine( 1490585 ) ) )
                        return( idAvailable[ index - PaneManagerContextEditor.SaveLine( 1490589 ) + PaneManagerContextEditor.SaveLine( 1490593 ) ] );
                    break;
                case 2:
                    if( PackageTable.RebuildAddin( index, PaneManagerContextEditor.SaveLine( 1490597 ), PaneManagerContextEditor.SaveLine( 1490601 ) ) )
                        return( idAvailable[ index - PaneManagerContextEditor.SaveLine( 1490605 ) + PaneManagerContextEditor.SaveLine( 1490609 ) ] );
                    break;
                default:
                    // Higher categories are matched against values from SaveLine rather than case
                    // labels. A category matching none of them falls through to the fallback
                    // return.
                    if( category == PaneManagerContextEditor.SaveLine( 1490553 ) )
                    {
                        if( PackageTable.RebuildAddin( index, PaneManagerContextEditor.SaveLine( 1490613 ), PaneManagerContextEditor.SaveLine( 1490617 ) ) )
                            return( idAvailable[ index - PaneManagerContextEditor.SaveLine( 1490621 ) + PaneManagerContextEditor.SaveLine( 1490625 ) ] );
                    }
                    else if( category == PaneManagerContextEditor.SaveLine( 1490557 ) )
                    {
                        // This category has four candidate pairs tried in order. The first one
                        // that accepts decides the offset, so where pairs overlap, the earlier one
                        // wins.
                        if( PackageTable.RebuildAddin( index, PaneManagerContextEditor.SaveLine( 1490629 ), PaneManagerContextEditor.SaveLine( 1490633 ) ) )
                            return( idAvailable[ index - PaneManagerContextEditor.SaveLine( 1490637 ) + PaneManagerContextEditor.SaveLine( 1490641 ) ] );
                        if( PackageTable.RebuildAddin( index, PaneManagerContextEditor.SaveLine( 1490645 ), PaneManagerContextEditor.SaveLine( 1490649 ) ) )
                            return( idAvailable[ index - PaneManagerContextEditor.SaveLine( 1490653 ) + PaneManagerContextEditor.SaveLine( 1490657 ) ] );
                        if( PackageTable.RebuildAddin( index, PaneManagerContextEditor.SaveLine( 1490661 ), PaneManagerContextEditor.SaveLine( 1490665 ) ) )
                            return( idAvailable[ index - PaneManagerContextEditor.SaveLine( 1490669 ) + PaneManagerContextEditor.SaveLine( 1490673 ) ] );
                        if( PackageTable.RebuildAddin( index, PaneManagerContextEditor.SaveLine( 1490677 ), PaneManagerContextEditor.SaveLine( 1490681 ) ) )
                            return( idAvailable[ index - PaneManagerContextEditor.SaveLine( 1490685 ) + PaneManagerContextEditor.SaveLine( 1490689 ) ] );
                    }
                    else if( category == PaneManagerContextEditor.SaveLine( 1490561 ) )
                    {
                        if( PackageTable.RebuildAddin( index, PaneManagerContextEditor.SaveLine( 1490693 ), PaneManagerContextEditor.SaveLine( 1490697 ) ) )
                            return( idAvailable[ index - PaneManagerContextEditor.SaveLine( 1490701 ) + PaneManagerContextEditor.SaveLine( 1490705 ) ] );
                    }
                    else if( category == PaneManagerContextEditor.SaveLine( 1490565 ) )
                    {
                        if( PackageTable.RebuildAddin( index, PaneManagerContextEditor.SaveLine( 1490709 ), PaneManagerContextEditor.SaveLine( 1490713 ) ) )
                            return( idAvailable[ index - PaneManagerContextEditor.SaveLine( 1490717 ) + PaneManagerContextEditor.SaveLine( 1490721 ) ] );
                    }
                    break;
            }
            // An index that no check accepts gets this fixed value from SaveLine. Table hits are
            // bytes widened to int, so they always lie between 0 and 255.
            return( PaneManagerContextEditor.SaveLine( 1490725 ) );
        }

        /// <summary>
        /// Compares the token's underlying int, so values not named in TemplateToken are tested the
        /// same way. Thirteen listed values give one fixed result from SaveLine, and every other
        /// value gives the second.
        /// </summary>
        internal static bool DisableAssistant(TemplateToken type)
        {
            int value = ( int )type;
            bool matches =
                value == PaneManagerContextEditor.SaveLine( 1490737 ) ||
                value == PaneManagerContextEditor.SaveLine( 1490741 ) ||
                value == PaneManagerContextEditor.SaveLine( 1490745 ) ||
                value == PaneManagerContextEditor.SaveLine( 1490749 ) ||
                value == PaneManagerContextEditor.SaveLine( 1490753 ) ||
                value == PaneManagerContextEditor.SaveLine( 1490757 ) ||
                value == PaneManagerContextEditor.SaveLine( 1490765 ) ||
                value == PaneManagerContextEditor.SaveLine( 1490769 ) ||
                value == PaneManagerContextEditor.SaveLine( 1490773 ) ||
                value == PaneManagerContextEditor.SaveLine( 1490781 ) ||
                value == PaneManagerContextEditor.SaveLine( 1490785 ) ||
                value == PaneManagerContextEditor.SaveLine( 1490789 ) ||
                value == PaneManagerContextEditor.SaveLine( 1490793 );
            if( matches )
                return( PaneManagerContextEditor.SaveLine( 1490797 ) != 0 );
            return( PaneManagerContextEditor.SaveLine( 1490801 ) != 0 );
        }
    }
}
