/*
 * Wraps a go-to action and turns its /D entry into a destination object when it is wrapped.
 * Through the Destination setter, /D is rewritten in the form that fits the destination's type.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Destinations;
namespace MivaFen.Actions
{
    public class PdfGoToAction : PdfAction
    {
        #region Constructors

        //-----------------------
        public PdfGoToAction()
        {
            // /S is set so the new dictionary is identified as a go-to action.
            this.CosAction[ PdfNames.S ]      = PdfNames.GoTo;
        }

        //---------------------------------------------------------------
        internal PdfGoToAction( PdfCosDictionary cosDictionary )
            : base( cosDictionary )
        {
            // /D is read as an array first, then as a string. Any other form leaves destination
            // null.
            PdfCosArray directNodeList  = cosDictionary[ PdfNames.D ] as PdfCosArray;

            if ( directNodeList != null )
            {
                // The first element decides the type. For example, [3 /Fit] starts with a number
                // and becomes a page-number destination, and any other first element becomes a
                // direct destination.
                if ( directNodeList[ 0 ] is PdfCosNumber )
                {
                    destination    = new PdfPageNumberDestination( directNodeList );
                }
                else
                {
                    destination    = new PdfPageDirectDestination( directNodeList );
                }
            }
            else
            {
                PdfCosString namedNode  = cosDictionary[ PdfNames.D ] as PdfCosString;

                if ( namedNode != null )
                {
                    // A string /D is kept as the name object of a named destination.
                    destination        = new PdfNamedDestination();
                    (destination as PdfNamedDestination).NameObject   = namedNode;
                }
            }
        }

        #endregion

        #region Properties

        //----------------------------------------
        public PdfDestination Destination
        {
            get
            {
                return destination;
            }
            set
            {
                // Assigning the same object again does nothing, so /D is not rewritten.
                if ( destination != value )
                {
                    destination = value;

                    if ( destination == null )
                    {
                        CosAction[ PdfNames.D ]   = null;
                    }
                    else
                    {
                        PdfNamedDestination namedDestination   = destination as PdfNamedDestination;

                        if ( namedDestination != null )
                        {
                            // A named destination is stored as its name object, while all other
                            // types are stored as their array.
                            CosAction[ PdfNames.D ] = namedDestination.NameObject;
                        }
                        else
                        {
                            CosAction[ PdfNames.D ]   = destination.CosArray;
                        }
                    }
                }
            }
        }

        #endregion

        #region Fields

        /// <summary>
        /// This stays null when /D was missing or in a form that was not handled.
        /// </summary>
        private PdfDestination  destination = null;

        #endregion
    }
}
