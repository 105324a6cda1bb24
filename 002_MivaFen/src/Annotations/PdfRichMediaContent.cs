/*
 * Wraps a rich media content dictionary. The asset collection from /Assets is built first, and the
 * configurations collection is given both this content and those assets. The Assets setter stores
 * the collection's dictionary under /Assets, so a new or missing asset collection is written into
 * the content. Because configurations capture the asset collection when they are built, the order
 * of these steps matters.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
namespace MivaFen.Annotations
{
    public class PdfRichMediaContent
    {
        #region Constructors

        //------------------------------------------------
        public PdfRichMediaContent()
        {
            cosDictionary           = new PdfCosDictionaryContainer();

            cosDictionary[ PdfNames.Type ]      = PdfNames.RichMediaContent;

            // The setter is used so /Assets gets the new collection's dictionary.
            this.Assets                         = new PdfRichMediaAssetCollection();

            // This must come after the assets step, because the assets field is passed in here.
            configurations                      = new PdfRichMediaConfigurationCollection( this, assets );
        }

        //------------------------------------------------
        internal PdfRichMediaContent( PdfCosDictionary cosDictionary )
        {
            this.cosDictionary              = cosDictionary;

            PdfCosDictionary assetNames     = cosDictionary[ PdfNames.Assets ] as PdfCosDictionary;

            if ( assetNames != null )
            {
                // The field is assigned directly because /Assets already holds this dictionary.
                assets = new PdfRichMediaAssetCollection( assetNames );
            }
            else
            {
                // A missing /Assets is filled with a new empty collection, which changes the
                // wrapped dictionary.
                Assets                              = new PdfRichMediaAssetCollection();
            }

            // Configurations share the asset collection built just above.
            configurations = new PdfRichMediaConfigurationCollection( this, assets );
        }

        #endregion

        #region Properties

        //-----------------------------------------------------------------------------------------
        internal PdfCosDictionary CosDictionary
        {
            get 
            {
                return cosDictionary;
            }
            set 
            {
                cosDictionary = value;
            }
        }

        //-----------------------------------------------------------------------------------------
        public PdfRichMediaConfigurationCollection Configurations
        {
            get
            {
                return configurations;
            }
        }

        //-----------------------------------------------------------------------------------------
        public PdfRichMediaAssetCollection Assets
        {
            get
            {
                return assets;
            }
            internal set
            {
                assets = value;

                if ( assets != null )
                {
                    // /Assets shares the collection's dictionary, so later asset edits appear in
                    // the content.
                    cosDictionary[ PdfNames.Assets ]   = assets.CosDictionary;
                }
                else
                {
                    cosDictionary[ PdfNames.Assets ]   = null;
                }
            }
        }

        #endregion

        #region Fields

        private PdfCosDictionary                    cosDictionary   = null;
        private PdfRichMediaConfigurationCollection configurations  = null;
        /// <summary>
        /// Shared with the configurations collection built in the constructor.
        /// </summary>
        private PdfRichMediaAssetCollection         assets          = null;

        #endregion
    }
}
