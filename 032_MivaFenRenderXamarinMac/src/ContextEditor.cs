/*
 * Holds shared lookup state for a partial class derived from DockingPaneAttribute, imported
 * alongside AppKit, Foundation and the OpenType font types. The state takes four shapes:
 * dictionaries mapping strings to integers, integer arrays, jagged byte arrays and jagged string
 * arrays, plus one array of OtfEncodingRecordTable. The fields are only declared here, with no
 * logic that reads or fills them.
 */
using AppKit;
using Foundation;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Render.Xamarin.Mac
{
    partial class ContextEditor : DockingPaneAttribute
    {
        /// <summary>
        /// Every field here is static, shared by all ContextEditor instances, except
        /// sessionAvailable, categoryToken and colorCollection, which each instance holds
        /// separately. No field has an initializer, so each starts as null. Code that uses any of
        /// them must assign it first; indexing an array or looking up a dictionary key while the
        /// field is still null throws a NullReferenceException.
        /// </summary>
        private static System.Collections.Generic.Dictionary< string , int > lockID; private static int [ ] managerInstance; private static byte [ ] [ ] previousPath; private static int [ ] pathInitialized; private static string [ ] [ ] rootPath; private static System.Collections.Generic.Dictionary< string , int > userDataCollection; private static int [ ] lastHandler; private static byte [ ] [ ] dataHandle; private static System.Collections.Generic.Dictionary< string , int > colorLength; private static int [ ] keywordsID; private static byte [ ] [ ] namesSet; private static int [ ] namePosition; private static System.Collections.Generic.Dictionary< string , int > activeFilter; private static byte [ ] [ ] optionsCache; private static System.Collections.Generic.Dictionary< string , int > keywordsToken; private static int [ ] lineAvailable; private static byte [ ] [ ] lineSet; private static int [ ] userDataAvailable; private static int [ ] rootFilter; private static byte [ ] [ ] childTimer; private static System.Collections.Generic.Dictionary< string , int > managerCache; private static int [ ] lastData; private static byte [ ] [ ] fontList; private static int [ ] reasonCache; private static byte [ ] [ ] firstWindow; private static System.Collections.Generic.Dictionary< string , int > versionCount; private static int [ ] windowDisposed; private static byte [ ] [ ] lockDisposed; private static System.Collections.Generic.Dictionary< string , int > managerLength; private static int [ ] queryDisposed; private static byte [ ] [ ] activeId; private static System.Collections.Generic.Dictionary< string , int > lineEnabled; private static int [ ] managerDisposed; private static System.Collections.Generic.Dictionary< string , int > addressEnabled; private static System.Collections.Generic.Dictionary< string , int > keywordsHandle; private static System.Collections.Generic.Dictionary< string , int > syncObjectCount; private static byte [ ] [ ] cancelDisposed; private static System.Collections.Generic.Dictionary< string , int > nextAddress; private static int [ ] previousCaption; private static System.Collections.Generic.Dictionary< string , int > firstVariable; private static byte [ ] [ ] parentFilter; private static byte [ ] [ ] propStoreInitialized; private System.Collections.Generic.Dictionary< string , int > sessionAvailable; private byte [ ] [ ] categoryToken; private OtfEncodingRecordTable [ ] colorCollection; private static byte [ ] [ ] variableList;

    }

}
