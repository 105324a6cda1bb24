/*
 * Holds values with no logic of its own: two strings, a string array, a PdfCosArray and six longs,
 * each behind an internal property whose getter and setter read and write one backing field
 * directly without checks. No call order is required; any property may be read or set at any time,
 * and every reference-typed one accepts null.
 */
using MivaFen.Core.Cos;

namespace MivaFen.Xamarin.Android
{
	internal class VectorResolver
	{
		private string namesInitialized;

        /// <summary>
        /// Does no work, so each field keeps its declared initial value: the reference-typed fields
        /// start null and the six long fields start at long.MaxValue.
        /// </summary>
        internal VectorResolver()
        {
        }

        internal string DisposeWindow
        {
            get
            {
                return namesInitialized;
            }
            set
            {
                namesInitialized = value;
            }
        }

        private string previousGenerator;

        internal string ChangeSymbol
        {
            get
            {
                return previousGenerator;
            }
            set
            {
                previousGenerator = value;
            }
        }

        private string[] childUri;

        internal string[] ClearView
        {
            get
            {
                return childUri;
            }
            // Stores the array reference itself, so later changes the caller makes to that array's
            // elements show through the getter.
            set
            {
                childUri = value;
            }
        }

        private PdfCosArray urlInitialized;

        internal PdfCosArray ClonePartition
        {
            get
            {
                return urlInitialized;
            }
            set
            {
                urlInitialized = value;
            }
        }

	/// <summary>
	/// Starts at long.MaxValue rather than zero, so reading it before any set returns long.MaxValue
	/// and a zero read means zero was assigned; the five long fields below start the same way.
	/// </summary>
	private long windowPosition = long.MaxValue;

        internal long OrderNetwork
        {
            get
            {
                return windowPosition;
            }
            set
            {
                windowPosition = value;
            }
        }

	private long userDataHandle = long.MaxValue;

        internal long ChangeEmulator
        {
            get
            {
                return userDataHandle;
            }
            set
            {
                userDataHandle = value;
            }
        }

	private long manager = long.MaxValue;

        internal long DeployGroup
        {
            get
            {
                return manager;
            }
            set
            {
                manager = value;
            }
        }

	private long currentKeywords = long.MaxValue;

        internal long CloneAssembly
        {
            get
            {
                return currentKeywords;
            }
            set
            {
                currentKeywords = value;
            }
        }

	private long cancelInstance = long.MaxValue;

        internal long DeleteWindow
        {
            get
            {
                return cancelInstance;
            }
            set
            {
                cancelInstance = value;
            }
        }

	private long addressHandle = long.MaxValue;

        internal long CheckCondition
        {
            get
            {
                return addressHandle;
            }
            set
            {
                addressHandle = value;
            }
        }
    }
}
