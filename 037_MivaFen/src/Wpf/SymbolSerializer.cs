/*
 * Stores a TIFF image's compression, width, height, samples per pixel, bits per sample and raw
 * data when the object is constructed; the remaining working fields keep their default values.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media.Effects;
using MivaFen.Imaging.Tiff;

namespace MivaFen.Wpf
{
	internal partial class SymbolSerializer
	{
		const int firstVersion = 1;
		const byte syncObjectID = 0;
		const byte wrapperSet = 1;
		const byte variableInstance = 2;
		const byte queryInstance = 3;
		const byte namesCache = 4;
		const byte optionsCount = 5;
		const byte namesID = 6;
		const byte activeName = 7;
		const byte categoryLength = 8;
		const byte outputToken = 9;
		const byte previousVersion = 10;
		const byte parentWrapper = 11;
		const byte addressMap = 12;

		private int windowHeader;
		private int wrapperLength;
		private int lockCount;
		private int userDataAvailable;
		private int userDataInitialized;
		private int valuesAvailable;
		private int lockCollection;
		private int uriHandle;
		private byte[] keywordsAvailable;
		private List<byte[]> colorHandle;
		private byte[] queryID;
		private int[] previousWrapper;
		private int nodePosition;
		private int nodeList;
		private int lineSet;
		private int syncObjectCount;
		private int previousData;

		private int sessionCount;
		private int timerDisposed;
		private TiffCompression namesHeader;
		private int rootLock;
		private int outputInitialized;
		private int activePath;
		private byte[] rootHandler;
		private bool urlMap;

		/// <summary>
		/// The constructor does no validation, so zero or negative dimensions are stored exactly as
		/// given.
		/// </summary>
		internal SymbolSerializer(TiffCompression compression, int width, int height, int samplesPerPixel, List<byte[]> imageData, int bitsPerSample)
		{
			namesHeader = compression;
			this.userDataAvailable = width;
			this.userDataInitialized = height;
			this.valuesAvailable = samplesPerPixel;
			// Keeps a reference to the caller's list, so later changes to that list are visible
			// here.
			this.colorHandle = imageData;
			this.timerDisposed = bitsPerSample;
			urlMap = false;
			// Whole bytes needed to hold one bit per pixel across the width, rounded up: width 10
			// gives (10 + 7) / 8 = 2, and width 8 gives 1.
			this.activePath = (width + 7) / 8;
		}
	}
}
