/*
 * Declares storage for one part of a partial class deriving from MenuItemSite. It has three
 * per-instance fields and many static fields, mostly repeating a string-to-int dictionary, an int
 * array and a jagged byte array. None has an initializer here, so each starts as null until other
 * code assigns it.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Mono
{
	internal partial class MemoryAttribute : MenuItemSite
	{
		/// <summary>
		/// Per-instance state: each MemoryAttribute object holds its own dictionary, jagged byte
		/// array and OtfEncodingRecordTable array.
		/// </summary>
		private Dictionary < string, int > previousFilter;
private byte [] [] currentCaption;
private Mivoza . Pdf . Graphics . Fonts . Otf . OtfEncodingRecordTable [] firstVersion;
/// <summary>
/// Static fields from here on are shared by every instance, so a change made through one object is
/// seen by all of them.
/// </summary>
private static Dictionary < string, int > nodeCache;
private static int [] keywordsHandle;
private static byte [] [] categoryHeader;
private static Dictionary < string, int > lineCache;
private static int [] colorAvailable;
private static byte [] [] activeUserData;
private static Dictionary < string, int > lineID;
private static int [] previousFont;
private static byte [] [] timerLength;
private static Dictionary < string, int > sessionDisposed;
private static int [] childAddress;
private static byte [] [] optionsCount;
/// <summary>
/// The only jagged string array, breaking the repeating dictionary, int array, byte array pattern.
/// </summary>
private static string [] [] variableInitialized;
private static Dictionary < string, int > optionsList;
private static int [] firstId;
private static byte [] [] keywordsAvailable;
private static Dictionary < string, int > userDataHandle;
private static int [] lastFont;
private static byte [] [] containerHandle;
private static Dictionary < string, int > sessionToken;
private static int [] nameSet;
private static byte [] [] uri;
private static Dictionary < string, int > versionInstance;
private static int [] urlCount;
private static byte [] [] previousMessage;
private static Dictionary < string, int > managerPosition;
private static int [] firstCategory;
private static byte [] [] activePath;
private static Dictionary < string, int > captionHeader;
private static int [] propStoreDisposed;
private static byte [] [] windowCollection;
private static Dictionary < string, int > nextHandler;
private static int [] previousVariable;
private static byte [] [] idList;
private static Dictionary < string, int > activeSyncObject;
private static int [] managerDisposed;
private static byte [] [] syncObjectInstance;
private static Dictionary < string, int > nextData;
private static int [] nodePosition;
private static byte [] [] versionToken;
private static Dictionary < string, int > uriHeader;
private static int [] timerSet;
/// <summary>
/// Allocating a jagged array's outer array leaves each inner element null until it is filled.
/// </summary>
private static byte [] [] lastColor;
	}
}
