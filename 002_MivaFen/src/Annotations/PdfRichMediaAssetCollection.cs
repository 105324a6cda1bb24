/*
 * Mirrors a list of rich media assets onto the /Names array of a dictionary, which holds
 * alternating name strings and file specification dictionaries. Collection index i corresponds to
 * array slots 2i (the name) and 2i+1 (the dictionary). The reading constructor fills the list with
 * base.InsertItem, so nothing is written back. The overrides then keep the pairs in step, and they
 * ignore an insert or replace whose file specification dictionary is already present in the array.
 */
using System;
using System.Collections.ObjectModel;
using MivaFen.Core;
using MivaFen.Core.Cos;
namespace MivaFen.Annotations
{
    public class PdfRichMediaAssetCollection : Collection<PdfRichMediaAsset>
    {
        #region Constructors

        //----------------------------------------------------------------
        internal PdfRichMediaAssetCollection() 
        {
            // A new dictionary that starts with an empty /Names array, so the overrides can always
            // cast /Names to an array.
            cosDictionary = new PdfCosDictionaryContainer();

            cosDictionary[PdfNames.Names] = new PdfCosArray();
        }

        //----------------------------------------------------------------
        internal PdfRichMediaAssetCollection( PdfCosDictionary cosDictionary ) 
        {
            this.cosDictionary = cosDictionary;

            // A missing /Names array is created and stored, which changes the wrapped dictionary
            // as it is read.
            PdfCosArray list = cosDictionary[PdfNames.Names] as PdfCosArray;

            if ( list == null )
            {
                list                                = new PdfCosArray();
                cosDictionary[PdfNames.Names]       = list;
            }

            // This counts only accepted pairs. For [(a) <<..>> 5 <<..>> (c) <<..>>], the pair
            // starting with 5 is skipped and 2 assets result.
            int actualInsertIndex   = 0;

            // Integer division ignores a trailing unpaired element, so a length of 5 gives 2
            // pairs.
            for ( int i = 0; i < list.Length / 2; i++ )
            {
                PdfCosString assetNameCos   = list[ 2 * i ] as PdfCosString;

                if ( assetNameCos != null )
                {
                    PdfCosDictionary assetCos   = list[ 2 * i + 1 ] as PdfCosDictionary;

                    // The base insert is used because the pair already sits in the array.
                    if ( assetCos != null )
                        base.InsertItem( actualInsertIndex++, new PdfRichMediaAsset( assetNameCos.Value, assetCos ) );
                }
            }
        }

        #endregion

        #region Properties

        //----------------------------------------------------------------
        internal PdfCosDictionary CosDictionary 
        {
            get 
            {
                return cosDictionary;
            }
        }

        #endregion

        #region Methods

        //----------------------------------------------------------------
        protected override void InsertItem( int index, PdfRichMediaAsset newItem )
        {
            PdfCosArray list        = (PdfCosArray)cosDictionary[ PdfNames.Names ];

            // An asset whose dictionary is already listed is ignored in both lists, so adding the
            // same asset twice leaves Count unchanged.
            if ( list.IndexOf( newItem.FileSpecification.Dictionary ) == -1 )
            {
                // The name goes in before its dictionary, which keeps the even-slot/odd-slot
                // order.
                list.Insert( 2 * index, new PdfCosString( newItem.AssetName ) );
                list.Insert( 2 * index + 1, newItem.FileSpecification.Dictionary );

                base.InsertItem( index, newItem );
            }
        }

        //----------------------------------------------------------------
        protected override void SetItem( int index, PdfRichMediaAsset newItem )
        {
            PdfCosArray list        = (PdfCosArray)cosDictionary[ PdfNames.Names ];

            // Replacing an item with one whose dictionary is already listed, including the same
            // item, changes nothing.
            if ( list.IndexOf( newItem.FileSpecification.Dictionary ) == -1 )
            {
                list[ 2 * index ]         = new PdfCosString( newItem.AssetName );
                list[ 2 * index + 1 ]     = newItem.FileSpecification.Dictionary;

                base.SetItem( index, newItem );
            }
        }

        //----------------------------------------------------------------
        protected override void RemoveItem( int index )
        {
            base.RemoveItem( index );

            PdfCosArray list        = (PdfCosArray)cosDictionary[ PdfNames.Names ];

            // The odd slot is removed first so that the name is still at 2*index. For index 1,
            // slot 3 goes before slot 2.
            list.RemoveAt( 2 * index + 1 );
            list.RemoveAt( 2 * index );
        }

        //----------------------------------------------------------------
        protected override void ClearItems()
        {
            PdfCosArray list        = (PdfCosArray)cosDictionary[ PdfNames.Names ];

            // The whole array is emptied, including pairs that were skipped on load.
            list.Clear();

            base.ClearItems();
        }

        #endregion

        #region Fields

        /// <summary>
        /// This dictionary holds the /Names array that these overrides edit.
        /// </summary>
        private PdfCosDictionary        cosDictionary;

        #endregion
    }
}
