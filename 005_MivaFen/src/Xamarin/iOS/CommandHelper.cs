/*
 * Holds the state of one partial class: a TiffCompression value, many integer fields, a list of
 * byte arrays and several byte buffers, plus a fixed set of byte codes. The constructor fills only
 * some of these fields, so the rest stay at their defaults (zero, null or false) until other code
 * sets them.
 */
using System.Collections.Generic;
using MivaFen.Imaging.Tiff;
namespace MivaFen.Xamarin.iOS
{
	internal partial class CommandHelper
	{
		private int versionHandle;

		private int firstColor;
		private int generatorList;
		        /// <summary>
		        /// Set from the constructor's nextCategory argument.
		        /// </summary>
		        private List<byte[]> queryInstance;
		private int nextCategory;
		private int managerCollection;
		private byte[] cancelHandle;
		private bool addressID;
		        /// <summary>
		        /// Set from the constructor's previousMessage argument.
		        /// </summary>
		        private TiffCompression lastId;
		private int previousMessage;
		private int filterPosition;
		private int filterCollection;
		        private byte[] urlCache;
		private int childId;
		private int nameToken;
		private int parentPropStore;
		private int[] currentTimer;
		private int currentQuery;
		private int uriDisposed;
		private int uriHeader;
		private int containerEnabled;
		private int rootManager;
		        private byte[] timerCount;
		private int activeWrapper;
		private int childCaption;
		/// <summary>
		/// Argument names do not match field names; for example, the firstColor argument is stored
		/// in previousMessage and also sizes managerCollection.
		/// </summary>
		internal CommandHelper(TiffCompression previousMessage, int firstColor, int generatorList, int queryInstance, List<byte[]> nextCategory, int managerCollection)
		{
			lastId = previousMessage;
			this.previousMessage = firstColor;
			this.firstColor = generatorList;
			this.generatorList = queryInstance;
			this.queryInstance = nextCategory;
			this.nextCategory = managerCollection;
			addressID = false;
			// Rounds up a division by eight, so 12 gives 19/8 = 2, 16 gives 23/8 = 2, and 0 gives
			// 0.
			this.managerCollection = (firstColor + 7) / 8;
		}
		private const int reasonList = 1;
		/// <summary>
		/// Consecutive byte codes from 0 to 12, each distinct.
		/// </summary>
		private const byte urlAvailable = 0;
		private const byte syncObjectDisposed = 1;
		private const byte colorHandle = 2;
		private const byte nextSyncObject = 3;
		private const byte outputLength = 4;
		private const byte logPosition = 5;
		private const byte firstPropStore = 6;
		private const byte keywordsID = 7;
		private const byte syncObject = 8;
		private const byte parentWindow = 9;
		private const byte urlInitialized = 10;
		private const byte keywordsHeader = 11;
		private const byte syncObjectID = 12;
	}
}
