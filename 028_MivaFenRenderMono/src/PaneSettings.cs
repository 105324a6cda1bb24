/*
 * Declares state with no logic of its own for a partial class built on BitmapInfo: a few
 * per-instance tables plus many static groups, each pairing a string-to-int map with an int array
 * and a jagged byte array.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Mono
{
	internal partial class PaneSettings : BitmapInfo
	{
		/// <summary>
		/// These instance fields have no initializers, so each object starts with all three set to
		/// null until something assigns them.
		/// </summary>
		Dictionary < string , int > sessionCache; byte[][] filterDisposed; MivaFen . Graphics . Fonts . Otf . OtfEncodingRecordTable [ ] filterInstance;
		/// <summary>
		/// Static fields are declared three per line in the same map, int array and jagged byte
		/// array pattern, are shared by every instance, and also stay null until assigned.
		/// </summary>
		static Dictionary < string , int > handlerPosition; static int [ ] managerCollection; static byte [ ] [ ] urlMap;
		static Dictionary < string , int > namesInitialized; static int [ ] logToken; static byte [ ] [ ] currentSyncObject;
		static Dictionary < string , int > variableCount; static int [ ] childReason; static byte [ ] [ ] previousUri;
		static Dictionary < string , int > variableHandle; static int [ ] firstHandler; static byte [ ] [ ] queryAvailable;
		static Dictionary < string , int > windowPosition; static int [ ] timerCount; static byte [ ] [ ] parentLog;
		static Dictionary < string , int > currentName; static int [ ] propStoreInstance; static byte [ ] [ ] addressInstance;
		/// <summary>
		/// The @ prefix lets the reserved word lock serve as a field name.
		/// </summary>
		static Dictionary < string , int > activeQuery; static int [ ] versionList; static byte [ ] [ ] @lock;
		static Dictionary < string , int > outputInitialized; static int [ ] userDataList; static byte [ ] [ ] cancelLength;
		static Dictionary < string , int > filterSet; static int [ ] nameInstance; static byte [ ] [ ] containerCollection;
		static Dictionary < string , int > activeColor; static int [ ] nameToken; static byte [ ] [ ] colorHeader;
		static Dictionary < string , int > previousNames; static int [ ] currentOutput; static byte [ ] [ ] categoryHandle;
		static Dictionary < string , int > sessionAvailable; static int [ ] childOutput; static byte [ ] [ ] versionMap;
		static Dictionary < string , int > messageCollection; static int [ ] previousOptions; static byte [ ] [ ] rootName;
		static Dictionary < string , int > captionInstance; static int [ ] addressLength; static byte [ ] [ ] variableMap;

		/// <summary>
		/// Being jagged, each inner string array can have its own length or be null.
		/// </summary>
		static string [ ] [ ] namesCount;
		
}}
