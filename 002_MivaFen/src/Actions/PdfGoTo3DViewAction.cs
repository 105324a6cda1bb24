/*
 * Wraps an action whose /V entry selects a 3D view in one of three forms: a view dictionary, an
 * integer index or a name. View, ViewIndex and ViewName all write the same /V key, so whichever is
 * set last decides what is stored. View and TargetAnnotation cache their objects in fields that
 * only their setters fill, so on a wrapped existing action they read null. ViewIndex and ViewName
 * read /V directly instead.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Annotations;

namespace MivaFen.Actions
{
    public class PdfGoTo3DViewAction : PdfAction
    {
        #region Constructors

        //----------------------------
        public PdfGoTo3DViewAction() 
        {
            // Setting /S lets CreateAction and Type recognize the dictionary when it is read back.
            this.CosAction[ PdfNames.S ]      = PdfNames.GoTo3DView;
        }

        //--------------------------------------------------------------------
        internal PdfGoTo3DViewAction( PdfCosDictionary cosDictionary ) 
                : base( cosDictionary )
        {
        }

        #endregion

        #region Properties

        //---------------------------------------
        public Pdf3DView View
        {
            get
            {
                return view;
            }
            set
            {
                view = value;

                if ( value != null )
                {
                    // /V then shares the view's dictionary, so later edits to the view show up in
                    // the action.
                    CosAction[ PdfNames.V ]       = view.CosDictionary;
                }
                else
                {
                    CosAction[ PdfNames.V ]       = null;
                }
            }
        }

        //--------------------------
        public int ViewIndex
        {
            get
            {
                // The getter returns -1 when /V is absent, as set by the fallback passed in.
                return CosAction.GetKeyValueAsInteger( "/V", -1 );
            }
            set
            {
                // A negative value clears /V. For example, ViewIndex = -1 stores null, and the
                // getter then returns -1 again.
                if ( value >= 0 )
                {
                    CosAction[ PdfNames.V ]     = new PdfCosNumber( value );
                }
                else
                {
                    CosAction[ PdfNames.V ]     = null;
                }
            }
        }

        //-------------------------
        public string ViewName
        {
            get
            {
                // The getter returns "" when /V is absent.
                return CosAction.GetKeyValueAsString( "/V", "" );
            }
            set
            {
                if ( value != null )
                {
                    // Exactly these five values are stored as name objects. "/F" becomes a name,
                    // while "Front" becomes a string.
                    if ( value == "/F" ||
                         value == "/L" ||
                         value == "/N" ||
                         value == "/P" ||
                         value == "/D" )
                        CosAction[ PdfNames.V ]     = new PdfCosName( value );
                    else
                        CosAction[ PdfNames.V ]     = new PdfCosString( value );
                }
                else
                {
                    CosAction[ PdfNames.V ]     = null;
                }
            }
        }

        //---------------------------------------------
        public Pdf3DAnnotation TargetAnnotation
        {
            get
            {
                return targetAnnotation;
            }
            set
            {
                targetAnnotation = value;

                if ( value != null )
                {
                    // /TA references the annotation's own dictionary, not a copy.
                    CosAction[ PdfNames.TA ]     = targetAnnotation.CosAnnotation;
                }
                else
                {
                    CosAction[ PdfNames.TA ]     = null;
                }
            }
        }

        #endregion

        #region Fields

        /// <summary>
        /// This is set only through View, so it is null on an action read from an existing
        /// dictionary.
        /// </summary>
        private Pdf3DView           view;
        /// <summary>
        /// This is set only through TargetAnnotation, for the same reason.
        /// </summary>
        private Pdf3DAnnotation     targetAnnotation;

        #endregion
    }
}
