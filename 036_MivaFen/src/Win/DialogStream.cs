/*
 * Declares an internal class that holds only named integer constants and has no methods, so what
 * each number means comes from the code that uses it.
 */
namespace MivaFen.Win
{
	internal class DialogStream
	{
		/// <summary>
		/// The values run 0 and 1, skip 2 through 6, then rise one at a time from 7 to 36. No two
		/// names share a number.
		/// </summary>
		public const int lastFont = 0;
		public const int lastPath = 1;
		public const int wrapperCount = 7;
		public const int propStoreHeader = 8;
		public const int handlerHandle = 9;
		public const int wrapperMap = 10;
		public const int rootUrl = 11;
		public const int urlHandle = 12;
		public const int previousNode = 13;
		public const int handlerInstance = 14;
		public const int nameHandle = 15;
		public const int pathSet = 16;
		public const int lockEnabled = 17;
		public const int versionEnabled = 18;
		public const int userDataCollection = 19;
		public const int lastManager = 20;

		public const int sessionPosition = 21;
		public const int fontInitialized = 22;
		public const int currentReason = 23;

		public const int lineHandle = 24;
		public const int idID = 25;
		public const int syncObject = 26;
		public const int parentId = 27;
		public const int queryToken = 28;
		public const int messageSet = 29;
		public const int versionHandle = 30;
		public const int cancelList = 31;
		public const int nextNames = 32;
		public const int userData = 33;
		public const int outputAvailable = 34;
		public const int url = 35;
		public const int urlPosition = 36;

		/// <summary>
		/// From here the values are sparse, jumping from 36 to 84, so code that walks a numeric
		/// range must not expect every number in it to have a name.
		/// </summary>
		public const int namesCount = 84;
		public const int childNames = 91;
		public const int windowMap = 103;
		public const int versionCache = 107;

		public const int valuesEnabled = 118;

		public const int addressAvailable = 122;
		public const int dataHeader = 129;
		public const int urlHeader = 130;
		public const int childKeywords = 132;

		public const int previousContainer = 200;

		public const int syncObjectCollection = 202;

		public const int userDataPosition = 214;

		/// <summary>
		/// From 214 to 232 the values rise in steps of two, and then 232, 233 and 234 are
		/// consecutive.
		/// </summary>
		public const int queryList = 216;
		public const int addressInstance = 218;
		public const int firstUrl = 220;
		public const int nextColor = 222;
		public const int queryHeader = 224;
		public const int uriPosition = 226;
		public const int wrapperCollection = 228;
		public const int activeFont = 230;
		public const int filterInitialized = 232;
		public const int timerHeader = 233;
		public const int activeLock = 234;

		public const int versionID = 240;
		/// <summary>
		/// 255 is the largest value, so every constant here fits in an unsigned byte (0 to 255).
		/// </summary>
		public const int namesCache = 255;
	}
}
