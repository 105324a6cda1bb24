/*
 * Wraps a hide action: FieldName reads and writes /T as a string, and Hide reads and writes /H as
 * a boolean, treating a missing /H as true.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
namespace MivaFen.Actions
{
    public class PdfHideAction : PdfAction
    {
        #region Constructors

        //--------------------
        public PdfHideAction()
        {
            // /S is set so the new dictionary is read back as a hide action.
            this.CosAction[ PdfNames.S ]      = PdfNames.Hide;
        }

        //--------------------------------------------------------------
        internal PdfHideAction( PdfCosDictionary cosDictionary )
            : base( cosDictionary )
        {
        }

        #endregion

        #region Properties

        //--------------------------------
        public string FieldName
        {
            get
            {
                // A missing /T reads as "".
                return CosAction.GetKeyValueAsString( "/T", "" );
            }
            set
            {
                CosAction[ PdfNames.T ]   = new PdfCosString( value );
            }
        }

        //------------------------------
        public bool Hide
        {
            get
            {
                // A missing /H reads as true.
                return CosAction.GetKeyValueAsBool( "/H", true );
            }
            set
            {
                CosAction[ PdfNames.H ] = new PdfCosBoolean( value );
            }
        }

        #endregion
    }
}
