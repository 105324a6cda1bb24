/*
 * Keeps a list of action wrappers and a PDF array of action dictionaries in step, so list edits
 * reach the /Next entry that owns the array. The internal constructor fills the list from an
 * existing array through base.InsertItem, which skips the sync step because those dictionaries are
 * already in the array. The overridden insert, set, remove and clear steps then mirror each change
 * onto the array.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using MivaFen.Core.Cos;

namespace MivaFen.Actions
{
    public class PdfActionCollection : Collection<PdfAction>
    {
        #region Constructors

        //--------------------------------
        public PdfActionCollection()
        {
            // A fresh array that belongs to no dictionary until PdfAction.Actions is assigned this
            // collection.
            cosArray = new PdfCosArray();
        }

        //------------------------------------------------------------------
        internal PdfActionCollection( PdfCosArray cosArray )
        {
            this.cosArray = cosArray;

            // Entries that are not dictionaries are skipped, so a collection index can differ from
            // the matching array index.
            for ( int index = 0; index < cosArray.Length; index++ )
            {
                PdfCosDictionary action = cosArray[ index ] as PdfCosDictionary;

                if ( action != null )
                {
                    PdfAction pdfAction = PdfAction.CreateAction( action );

                    // Appends at the current count, so skipped entries leave no gaps. An
                    // unrecognized action is stored as a null item.
                    base.InsertItem( Count, pdfAction );
                }
            }
        }

        #endregion

        #region Properties

        //------------------------------------------
        internal PdfCosArray CosActions
        {
            get
            {
                return cosArray;
            }
        }

        #endregion

        #region Methods

        //---------------------------------------------------------------------
        protected override void InsertItem( int index, PdfAction newAction )
        {
            base.InsertItem( index, newAction );

            // The dictionary is added to the array only when it is missing. Inserting the same
            // action object twice gives two list items but only one array entry.
            if ( cosArray.IndexOf( newAction.CosAction ) == -1 )
                cosArray.Insert( index, newAction.CosAction );
        }

        //------------------------------------------------------------------
        protected override void SetItem( int index, PdfAction action )
        {
            // The old item is read before it is replaced, because its dictionary is needed to find
            // the slot in the array.
            PdfAction oldAction = this[ index ];

            base.SetItem( index, action );

            // A null item, stored for an unrecognized action, has no dictionary, so the array is
            // left unchanged.
            int position = oldAction != null ? cosArray.IndexOf( oldAction.CosAction ) : -1;

            if ( position != -1 )
            {
                cosArray[ position ] = action.CosAction;
            }
        }

        //-------------------------------------------------
        protected override void RemoveItem( int index )
        {
            // The item is captured before the base removal, which would otherwise drop the
            // reference.
            PdfAction removedAction = this[ index ];

            base.RemoveItem( index );

            // For a null item the array keeps its unrecognized dictionary.
            if ( removedAction != null )
                cosArray.Remove( removedAction.CosAction );
        }

        //----------------------------
        protected override void ClearItems()
        {
            base.ClearItems();

            // This also removes array entries that were skipped on load or held as null items.
            cosArray.Clear();
        }


        #endregion

        #region Fields

        /// <summary>
        /// This array is shared with the owning action's /Next entry.
        /// </summary>
        private PdfCosArray cosArray;

        #endregion
    }
}
