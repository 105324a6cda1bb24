/*
 * Sets up an instance from TIFF image parameters by storing the compression, width, height,
 * samples per pixel, the list of output byte arrays and the row spacing in fields, and computes
 * how many whole bytes one bit per pixel needs across the width.
 */
using System.Collections.Generic;

namespace MivaFen.Xamarin.iOS
{
	internal partial class ConnectionFactory
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ConnectionFactory" /> class.
		/// </summary>
		/// <param name="compression">The TIFF image compression.</param>
		/// <param name="width">The TIFF image width.</param>
		/// <param name="height">The TIFF image height.</param>
		/// <param name="samplesPerPixel">The samples per pixel.</param>
		/// <param name="data">The output pixel data.</param>
		/// <param name="rowSpacing">The row spacing.</param>
		internal ConnectionFactory(Imaging.Tiff.TiffCompression compression, int width, int height, int samplesPerPixel, List<byte[]> data, int rowSpacing)
		{
			// The arguments go into fields whose names do not match them: compression into
			// currentLog, width into wrapperHeader, height into syncObjectCollection, samples into
			// urlCount, and row spacing into address.
			currentLog = compression;
			wrapperHeader = width;
			syncObjectCollection = height;
			urlCount = samplesPerPixel;
			// The caller's list is stored by reference, not copied, so the caller and this
			// instance share it.
			rootQuery = data;
			address = rowSpacing;

			userDataCount = false;

			// Rounds up to whole bytes: a width of 10 gives (10 + 7) / 8 = 2, and a width of 8
			// gives 1.
			childPath = (width + 7) / 8;
		}

		#region Private fields.

		private const byte variableCount = 0;

		private const byte propStoreHandle = 1;

		private const byte optionsInitialized = 2;

		private const byte rootVersion = 3;

		private const byte generatorID = 4;

		private const byte generatorCollection = 5;

		private const byte currentValues = 6;

		private const byte nextFont = 7;

		private const byte wrapperToken = 8;

		private const byte timerMap = 9;

		private const byte lastWrapper = 10;

		private const byte containerHandle = 11;

		private const byte lineAvailable = 12;

		private const int cancelMap = 1;

		private int handlerPosition;

		private int wrapperHeader;

		private int syncObjectCollection;

		private int urlCount;

		private List<byte[]> rootQuery;

		private int address;

		private int childPath;

		private byte[] firstId;

		private int idCount;

		private int lastVariable;

		private int lineHandle;

		private Imaging.Tiff.TiffCompression currentLog;

		private int previousLog;

		private int activeReason;

		private int[] colorMap;

		private byte[] rootHandler;

		private bool userDataCount;

		private byte[] reasonLength;

		private int nextReason;

		private int firstUserData;

		private int variableInstance;

		private int logEnabled;

		private int nameDisposed;

		private int activeFont;

		private int valuesHandle;
		#endregion Private fields.
	}
}
