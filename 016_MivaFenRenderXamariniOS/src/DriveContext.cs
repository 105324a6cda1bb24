/*
 * Declares the fields of a partial class derived from RegistryCollection, mixing static tables
 * shared by every instance with per-instance ones; none gets an initializer, so each starts null.
 */
using System.Collections.Generic;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Render.Xamarin.iOS
{
	internal partial class DriveContext : RegistryCollection
	{
		/// <summary>
		/// Static, so one set of these maps is shared across all DriveContext instances.
		/// </summary>
		static Dictionary<string, int> previousPath, filterToken, cancelToken, keywordsPosition, rootOptions, colorHandle, colorInstance, propStore, filterSet, logSet, firstQuery, handler, childFont, currentSession;
		private Dictionary<string, int> syncObjectInitialized;
		static int[] nameHeader, propStoreInitialized, fontCollection, uriLength, logCount, windowAvailable, dataPosition, lineSet, nextQuery, valuesCache, colorToken, rootUrl, firstReason, dataToken;
		/// <summary>
		/// Per-instance, unlike the static byte arrays below.
		/// </summary>
		private byte[][] userDataAvailable;
		private OtfEncodingRecordTable[] childUrl;
		static byte[][] parentLine, nodeMap, parentWrapper, previousGenerator, reasonHandle, urlPosition, lastKeywords, firstFilter, keywordsID, previousContainer, parentNames, filterAvailable, nodeHandle, nextUri;
		static string[][] urlLength;
	}
}
