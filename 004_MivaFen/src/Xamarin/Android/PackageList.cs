/*
 * Holds the state of a PackageList built from a TIFF compression value, several integers and a
 * list of byte arrays. The constructor stores these and derives one byte count, while the
 * remaining fields keep their defaults (zero, null or false) until other code sets them.
 */
using System.Collections.Generic;

namespace MivaFen.Xamarin.Android;

partial class PackageList
{
	private int versionCache;

	private int currentHandler;

	private int activeTimer;

	private List<byte[]> optionsCount;

	private int sessionSet;

	private int nodeCache;

	private byte[] lastWrapper;

	private bool lineDisposed;

	private const int containerPosition = 1;

	private const byte messageHandle = 0;

	private const byte rootCancel = 1;

	private const byte rootReason = 2;

	private const byte currentCategory = 3;

	private const byte previousTimer = 4;

	private const byte idPosition = 5;

	private const byte windowPosition = 6;

	private const byte valuesHeader = 7;

	private const byte windowList = 8;

	private const byte optionsDisposed = 9;

	private const byte pathToken = 10;

	private const byte userDataDisposed = 11;

	private const byte parentFont = 12;

	private int lockLength;

	private int childOutput;

	private int categoryCache;

	private int[] uriSet;

	private int previousValues;

	private int logLength;

	private int captionSet;

	private int managerPosition;

	private int propStoreCollection;

	private int lastPropStore;

	private int categoryID;

	private byte[] nodeList;

	private int rootUrl;

	private MivaFen.Imaging.Tiff.TiffCompression childMessage;

	private int keywordsCount;

	private int versionID;

	private byte[] addressHeader;

	/// <summary>
	/// Each argument goes into a differently named field: parameter versionCache fills
	/// childMessage, currentHandler fills versionCache, and so on down the list.
	/// </summary>
	internal PackageList(MivaFen.Imaging.Tiff.TiffCompression versionCache, int currentHandler, int activeTimer, int optionsCount, List<byte[]> sessionSet, int nodeCache)
	{
		this.childMessage = versionCache;
		this.versionCache = currentHandler;
		this.currentHandler = activeTimer;
		this.activeTimer = optionsCount;
		// Only the reference is stored, so later changes to the caller's list are visible through
		// optionsCount.
		this.optionsCount = sessionSet;
		this.sessionSet = nodeCache;
		this.lineDisposed = false;
		// Divides the parameter currentHandler by eight, rounding up. For example, 10 gives
		// (10+7)/8 = 2, 8 gives 1 and 0 gives 0.
		this.nodeCache = (currentHandler + 7) / 8;
	}
}
