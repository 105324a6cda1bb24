/*
 * Declares storage on a partial class derived from ActivityType: repeated static triples of a
 * string-to-int dictionary, an int array and a jagged byte array, plus one static jagged string
 * array and three per-instance fields. No field has an initializer, so each holds null until
 * assigned.
 */
using Foundation;
using AppKit;
using System.Drawing;
using MivaFen;

namespace MivaFen.Render.Xamarin.Mac
{
internal partial class ProjectDictionary : ActivityType
{
static System.Collections.Generic.Dictionary< string, int > currentFilter ;
static int [ ] firstPath ;
/// <summary>
/// Jagged, so each row is a separate array with its own length, and each row is null until set.
/// </summary>
static byte [ ][ ] syncObjectLength ;
static System.Collections.Generic.Dictionary< string, int > activePath ;
static int [ ] uriHeader ;
static byte [ ][ ] activeFilter ;
static System.Collections.Generic.Dictionary< string, int > previousHandler ;
static int [ ] nameSet ;
static byte [ ][ ] pathCount ;
static System.Collections.Generic.Dictionary< string, int > filterHeader ;
static int [ ] nodeSet ;
static byte [ ][ ] windowInstance ;
/// <summary>
/// The only string field; as a jagged array, its rows may differ in length.
/// </summary>
static string [ ][ ] uri ;
/// <summary>
/// The first of three instance fields, so each object gets its own copy, unlike the statics, which
/// all instances share.
/// </summary>
System.Collections.Generic.Dictionary< string, int > cancelAvailable ;
byte [ ][ ] keywordsDisposed ;
MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable [ ] optionsToken ;
/// <summary>
/// The static triple pattern resumes here and runs to the end.
/// </summary>
static System.Collections.Generic.Dictionary< string, int > lastData ;
static int [ ] timer ;
static byte [ ][ ] rootPropStore ;
static System.Collections.Generic.Dictionary< string, int > containerID ;
static int [ ] activeSession ;
static byte [ ][ ] addressAvailable ;
static System.Collections.Generic.Dictionary< string, int > lineToken ;
static int [ ] childLog ;
static byte [ ][ ] namesList ;
static System.Collections.Generic.Dictionary< string, int > dataID ;
static int [ ] handlerSet ;
static byte [ ][ ] wrapperCollection ;
static System.Collections.Generic.Dictionary< string, int > nextData ;
static int [ ] nodeHeader ;
static byte [ ][ ] urlHeader ;
static System.Collections.Generic.Dictionary< string, int > rootMessage ;
static int [ ] firstVariable ;
static byte [ ][ ] firstFilter ;
static System.Collections.Generic.Dictionary< string, int > userDataInitialized ;
static int [ ] windowHandle ;
static byte [ ][ ] cancelHandle ;
static System.Collections.Generic.Dictionary< string, int > messageAvailable ;
static int [ ] urlSet ;
static byte [ ][ ] userDataMap ;
static System.Collections.Generic.Dictionary< string, int > dataEnabled ;
static int [ ] lastLock ;
static byte [ ][ ] propStoreMap ;
static System.Collections.Generic.Dictionary< string, int > previousValues ;
static int [ ] previousPath ;
static byte [ ][ ] nodeToken ;
}
}
