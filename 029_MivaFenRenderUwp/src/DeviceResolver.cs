/*
 * Holds a flat set of numeric, flag, matrix and point fields with fixed starting values and no
 * behaviour of its own. The constructor sets ten of the uint fields to 65535, `previousNames` to 2
 * and `propStoreInitialized` to 8720. Every other field keeps its declared or default value.
 */
namespace MivaFen.Render.Uwp
{
	internal class DeviceResolver
	{	
		internal uint valuesDisposed;
        internal uint activeTimer;
        internal uint currentContainer;
        internal uint previousReason;
        internal uint timerCollection;
        internal uint generatorCount;
		internal uint currentValues;
        internal uint rootPath;
        internal uint userDataInitialized;
        internal uint childQuery;
        internal bool rootData;
		internal double colorInitialized;
        internal double previousNode;
        internal double urlMap;
        internal int windowInstance;
		internal int previousNames;
        internal MivaFen.Graphics.PdfMatrix containerCollection;
		internal bool addressToken;
        internal MivaFen.Graphics.PdfPoint queryCollection;
        internal uint namesAvailable;
		internal double[] queryToken;
        internal double namesCount;
        internal uint childUserData;
        internal uint urlSet;
        internal uint userDataCache;
        internal uint previousKeywords;
        internal uint nodeSet;
		internal int activeCaption;
        internal uint propStoreInitialized;
        internal uint reasonInstance;
        internal uint activePath;
		internal uint wrapperAvailable;
        /// <summary>
        /// This is the only field with an initializer, so it starts at 1, while the other uint
        /// fields not set in the constructor start at 0.
        /// </summary>
        internal uint variableDisposed = 1;
        internal int keywordsAvailable;
        internal int nodeDisposed;
        internal int messageHeader;
        internal int captionCount;

		/// <summary>
		/// Explicitly nulling `containerCollection` matches its default, so the constructor's only
		/// effect is the numeric starting values.
		/// </summary>
		internal DeviceResolver()
        {
			containerCollection = null;
			previousNames = 2;
			propStoreInitialized = 8720;
			// 65535 is the largest 16-bit unsigned value, although these fields are uint and can
			// hold more.
			valuesDisposed = 65535;
			activeTimer = 65535;
			currentContainer = 65535;
			previousReason = 65535;
			timerCollection = 65535;
			generatorCount = 65535;
			currentValues = 65535;
			rootPath = 65535;
			userDataInitialized = 65535;
			childQuery = 65535;
        }
    }
}
