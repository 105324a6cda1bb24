using System;
using System.Collections.ObjectModel;

namespace MivaFen.Inspector
{
    /// <summary>
    /// Provides root objects collection of the navigator.
    /// </summary>
    public class ComponentList: Collection<Activity>
    {
        /// <summary>
        /// Root node the list reads from and writes back to; its child under nameToken holds the
        /// pairs.
        /// </summary>
        AddinHelper lineAvailable;

        /// <summary>
        /// Creates a new instance of the ComponentList class.
        /// </summary>
        /// <param name="lineAvailable">root node of the navigator.</param>
        internal ComponentList( AddinHelper lineAvailable )
        {
            this.lineAvailable = lineAvailable;

            // Without that child the list simply starts empty; nothing is created until the first
            // insert or replace.
            AddinHelper astramappingextention = lineAvailable[SelectionLoader.nameToken] as AddinHelper;
            if( astramappingextention != null )
            {
                NavigateXmlFile( astramappingextention );
            }
        }

        void NavigateXmlFile( AddinHelper lineAvailable )
        {
            SolutionList crossgeneratorexcel = lineAvailable[SelectionLoader.currentGenerator] as SolutionList;
            if( crossgeneratorexcel != null )
            {
                // Child nodes are walked before this node's own pairs, so their entries come first
                // in the list.
                for( var spanOfValues = 0; spanOfValues < crossgeneratorexcel.OpenQueue; spanOfValues++ )
                {
                    var checkvalidationexceptionControl = crossgeneratorexcel[spanOfValues] as AddinHelper;
                    if( checkvalidationexceptionControl != null )
                    {
                        NavigateXmlFile( checkvalidationexceptionControl );
                    }
                }
            }

            SolutionList generatorpanelinfo = lineAvailable[SelectionLoader.namesSet] as SolutionList;
            if( generatorpanelinfo != null )
            {
                // Pairs are flat: number at an even slot, object right after. Stopping at
                // OpenQueue - 1 skips a trailing unpaired item.
                for( var spanOfValues = 0; spanOfValues < generatorpanelinfo.OpenQueue - 1; spanOfValues += 2 )
                {
                    var signatureString = generatorpanelinfo.AddStub( spanOfValues );
                    var getDhtmlGenerator = generatorpanelinfo[spanOfValues + 1] as AddinHelper;
                    var contentWith = new Activity( getDhtmlGenerator );
                    contentWith.RebuildAddin = (int)signatureString;
                    // base.InsertItem skips the override, so loading does not write the same pairs
                    // back into the stored list.
                    base.InsertItem( this.Count, contentWith );
                }
            }
        }

        /// <summary>
        /// With true, missing containers are created and attached; with false, null is returned and
        /// nothing is added.
        /// </summary>
        SolutionList SaveLine( bool lineAvailable )
        {
            SolutionList parametertypeonlycolumection = null;
            AddinHelper astramappingextention = this.lineAvailable[ SelectionLoader.nameToken ] as AddinHelper;
            if( astramappingextention == null && lineAvailable )
            {
                astramappingextention = new AspectStack();
                this.lineAvailable[ SelectionLoader.nameToken ] = astramappingextention;
            }

            if( astramappingextention != null )
            {
                parametertypeonlycolumection = astramappingextention[ SelectionLoader.namesSet ] as SolutionList;
                if( parametertypeonlycolumection == null && lineAvailable )
                {
                    parametertypeonlycolumection = new SolutionList();
                    astramappingextention[ SelectionLoader.namesSet ] = parametertypeonlycolumection;
                }
            }

            return parametertypeonlycolumection;
        }

        /// <summary>
        /// Inserts an element into the current instance at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index at which item should be inserted.</param>
        /// <param name="newItem">The Activity object to insert.</param>
        protected override void InsertItem( int index, Activity newItem )
        {
            if( newItem == null ) throw new ArgumentNullException( "newItem" );

            // The list is updated first, so a bad index throws before the stored pairs change.
            base.InsertItem( index, newItem );

            SolutionList elementarray = SaveLine( true );

            // 2 items for each node
            elementarray.AddAspect( 2 * index, new Component( newItem.RebuildAddin ) );
            // Entry i occupies slots 2i and 2i+1, e.g. index 3 uses slots 6 and 7.
            elementarray.AddAspect( 2 * index + 1, newItem.SaveLine );
        }

        /// <summary>
        /// Replaces the element at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index of the element to replace.</param>
        /// <param name="newItem">The Activity object to replace the old Activity at the specified index.</param>
        protected override void SetItem( int index, Activity newItem )
        {
            if( newItem == null ) throw new ArgumentNullException( "newItem" );

            base.SetItem( index, newItem );

            SolutionList elementarray = SaveLine( true );

            elementarray[ 2 * index ] = new Component( newItem.RebuildAddin );
            elementarray[ 2 * index + 1 ] = newItem.SaveLine;
        }

        /// <summary>
        /// Removes the element at the specified index of the ComponentList instance.
        /// </summary>
        /// <param name="index">The zero-base index of the element to remove.</param>
        protected override void RemoveItem( int index )
        {
            base.RemoveItem( index );

            // false here so removing never creates empty containers.
            SolutionList elementarray = SaveLine( false );

            if( elementarray != null )
            {
                // The same slot is passed twice: once the number at 2*index goes, its object moves
                // down into that slot.
                elementarray.TestSelection( 2 * index );
                elementarray.TestSelection( 2 * index );
            }
        }

        /// <summary>
        /// Removes all elements from the ComponentList.
        /// </summary>
        protected override void ClearItems()
        {
            base.ClearItems();

            SolutionList elementarray = SaveLine( false );

            if( elementarray != null )
            {
                elementarray.DeployNode();
            }
        }
    }
}
