/*
 * Applies a designer's MenuStream, or a newly built one, to a dictionary and settings.
 * NavigateXmlFile returns false when the designer's AttachDrive is off or no stream can be had,
 * and otherwise calls CopyLine and returns true.
 */
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraSplashScreen;

namespace MivaFen.Inspector
{
    class IconSettings: BuilderEventArgs
    {
        public IconSettings( )
        {

        }
        public bool NavigateXmlFile( MethodHelper editor, NetworkDictionary readXmlFile, PackageSettings contentManager )
        {
            OptionsDesigner CreatePackage = ( OptionsDesigner )editor.EditBuilder;
            if( !CreatePackage.AttachDrive )
                return( false );
            bool refreshDocument = false;
            MenuStream diffData = null;
            // The body runs once, because refreshDocument is reset to false at the top and nothing
            // sets it to true.
            do {
                refreshDocument = false;
                diffData = CreatePackage.ToggleDatabase;
                // A stream the designer already holds is reused. One is built only when there is
                // none.
                if( diffData == null ) {
                    diffData = MenuStream.DisposeMethod( editor, readXmlFile );
                    if( diffData == null ) {
                        return( false );
                    }
                } //     if (diffData == null)
            }
            while( refreshDocument );
            diffData.CopyLine( readXmlFile, contentManager );
            return( true );
        }
    }
}
