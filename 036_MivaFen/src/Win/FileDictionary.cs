/*
 * Stores the compression method, image width and height, samples per pixel, bits per sample and a
 * list of extra compression parameter buffers for a TIFF image. The constructor sets all of these
 * once, clears a flag and derives a row length in bytes from the width. The other fields start at
 * their default values.
 */
using System.Collections.Generic;
using MivaFen.Imaging.Tiff;

namespace MivaFen.Win
{
    internal partial class FileDictionary
    {
		int activeMessage;
		int nextReason;
		int activeLock;
		List<byte[]> caption;
		/// <summary>Initializes a new instance of <see langword="FileDictionary"/> class.</summary>
		/// <param name="compression">Data compression method.</param>
		/// <param name="width">Image width.</param>
		/// <param name="height">Image height.</param>
		/// <param name="samplesPerPixel">Number of samples per pixel.</param>
		/// <param name="parameters">Additional compression parameters.</param>
		/// <param name="bitsPerSample">Number of bits per sample.</param>
		internal FileDictionary(TiffCompression compression, int width, int height, int samplesPerPixel, List<byte[]> parameters, int bitsPerSample)
		{
			nextMessage = compression;
			activeMessage = width;
			nextReason = height;
			activeLock = samplesPerPixel;
			// Keeps the caller's list reference rather than a copy, so later changes to that list
			// are seen here.
			caption = parameters;
			colorAvailable = bitsPerSample;
			currentMessage = false;
			// Rounds the width up to whole bytes at one bit per pixel: width 10 gives (10 + 7) / 8
			// = 2, width 8 gives 1, width 0 gives 0.
			@lock = (width + 7) / 8;
		}

		int colorAvailable;
		int @lock;
		byte[] parentReason;
		bool currentMessage;

		const int activeColor = 1;
		const byte childFont = 0;
		const byte containerAvailable = 1;
		const byte nodeDisposed = 2;
		const byte userDataID = 3;
		const byte lastReason = 4;
		const byte pathMap = 5;
		const byte fontMap = 6;
		const byte urlHandle = 7;
		const byte wrapperDisposed = 8;
		const byte lockHeader = 9;
		const byte dataCount = 10;
		const byte versionHeader = 11;
		const byte generatorAvailable = 12;
		int propStoreInitialized;
		int previousColor;
		int idCache;
		int[] uriCount;
		int parentUri;
		int rootMessage;
		int queryToken;
		int logMap;
		int messageAvailable;
		int nextUrl;
		int valuesToken;
		byte[] outputToken;
		int previousFont;
		TiffCompression nextMessage;
		int cancelCount;
		int lastOutput;
		byte[] optionsCount;
    }
}
