/*
 * Holds range tables and settings used to turn an integer code into metric values or into a
 * translated code. Range tables are flat int arrays of fixed-width records, [first, last,
 * values...], searched by QuoteActivator. The record width is taken from the matching default
 * record. FindForm reads three-wide records, and DisconnectWindow reads five-wide records, falling
 * back to the three-wide table for one value. SelectDeployment remaps a code through optional
 * translators and then an optional ushort table.
 */
using System;

namespace MivaFen.Render.Xamarin.iOS
{
	internal class CommandStream
	{
		private int previousOutput;
		private double activeLock;
		private double lastNames;
		private double firstColor;
		private double rootSession;
		private double nextCategory;
		private double lastPath;
		private OutlineDesigner childGenerator;
		private bool uriID;
		private bool pathCache;
		private ActivityEditor lastHandler;
		private ActivityEditor wrapperCollection;
		private ActivityEditor valuesList;
		private ushort[] logHeader;
		private ushort[] syncObjectDisposed;
		private int[] currentQuery;
		private int[] nameAvailable;
		private int[] nextLock;
		private int[] firstUserData;

		/// <summary>
		/// The two range tables start null, so every lookup returns the defaults until a table is
		/// assigned.
		/// </summary>
		internal CommandStream()
		{
			currentQuery = new int[] { 0, 65535, 1000 };
			nextLock = new int[] { 0, 65535, -1000, 500, 880 };
			syncObjectDisposed = new ushort[0];
			pathCache = true;
		}

		internal int CopyDevice
		{
			get
			{
				return previousOutput;
			}

			set
			{
				previousOutput = value;
			}
		}

		internal double CleanAssistant
		{
			get
			{
				return activeLock;
			}

			set
			{
				activeLock = value;
			}
		}

		internal double OrderTemplate
		{
			get
			{
				return lastNames;
			}

			set
			{
				lastNames = value;
			}
		}

		internal double BatchBuildMenuItem
		{
			get
			{
				return firstColor;
			}

			set
			{
				firstColor = value;
			}
		}

		internal double RemoveBitmap
		{
			get
			{
				return rootSession;
			}

			set
			{
				rootSession = value;
			}
		}

		internal double DisconnectCondition
		{
			get
			{
				return nextCategory;
			}

			set
			{
				nextCategory = value;
			}
		}

		internal double InsertCommand
		{
			get
			{
				return lastPath;
			}

			set
			{
				lastPath = value;
			}
		}

		internal OutlineDesigner EditIcon
		{
			get
			{
				return childGenerator;
			}

			set
			{
				childGenerator = value;
			}
		}

		internal bool ReduceAddin
		{
			get
			{
				return uriID;
			}

			set
			{
				uriID = value;
			}
		}

		internal bool ClosePane
		{
			get
			{
				return pathCache;
			}

			set
			{
				pathCache = value;
			}
		}

		internal ActivityEditor NavigateDrive
		{
			get
			{
				return lastHandler;
			}

			set
			{
				lastHandler = value;
			}
		}

		internal ActivityEditor CloseContext
		{
			get
			{
				return wrapperCollection;
			}

			set
			{
				wrapperCollection = value;
			}
		}

		internal ActivityEditor PrintDatabase
		{
			get
			{
				return valuesList;
			}

			set
			{
				valuesList = value;
			}
		}

		internal ushort[] ClearSymbol
		{
			get
			{
				return logHeader;
			}

			set
			{
				logHeader = value;
			}
		}

		internal ushort[] ConnectVector
		{
			get
			{
				return syncObjectDisposed;
			}

			set
			{
				syncObjectDisposed = value;
			}
		}

		internal int[] NavigatePath
		{
			get
			{
				return currentQuery;
			}

			set
			{
				currentQuery = value;
			}
		}

		internal int[] SplitPage
		{
			get
			{
				return nameAvailable;
			}

			set
			{
				nameAvailable = value;
			}
		}

		internal int[] DetachOptions
		{
			get
			{
				return nextLock;
			}

			set
			{
				nextLock = value;
			}
		}

		internal int[] EnableFile
		{
			get
			{
				return firstUserData;
			}

			set
			{
				firstUserData = value;
			}
		}

		/// <summary>
		/// The caller's metrics array needs at least three slots, because QuoteActivator copies a
		/// whole record into it.
		/// </summary>
		internal bool FindForm(int code, double[] metrics)
		{
			return QuoteActivator(code, metrics, nameAvailable, currentQuery);
		}

		/// <summary>
		/// Metrics needs at least five slots. On a miss, it first receives the five-value defaults,
		/// then slot 3 is replaced. For example, a three-wide record whose last value is 1000 gives
		/// metrics[3] = 500.
		/// </summary>
		internal void DisconnectWindow(int code, double[] metrics)
		{
			if (!QuoteActivator(code, metrics, firstUserData, nextLock))
			{
				double[] horizontalMetrics = new double[3];
				QuoteActivator(code, horizontalMetrics, nameAvailable, currentQuery);
				metrics[3] = horizontalMetrics[2] / 2;
			}
		}

		/// <summary>
		/// Ranges must be sorted by first code, with inclusive, non-overlapping [first, last]
		/// spans. Any trailing partial record is ignored by the integer division. Example with
		/// defaults {0,65535,1000} and ranges {32,126,500, 200,300,600}: code 250 checks record 0,
		/// moves low to 1, matches, and returns true with result {200,300,600}. Code 150 returns
		/// false with result {0,65535,1000}.
		/// </summary>
		internal bool QuoteActivator(int code, double[] result, int[] ranges, int[] defaults)
		{
			int stride = defaults.Length;
			bool found = false;
			if (ranges == null)
			{
				Array.Copy(defaults, result, stride);
			}
			else
			{
				int low = 0;
				int high = ranges.Length / stride - 1;
				while (low <= high)
				{
					int middle = (low + high) >> 1;
					// The first column of each record is compared against the code, and the second
					// column is compared only when the code is at or above the first.
					if (code < ranges[stride * middle])
					{
						high = middle - 1;
					}
					else if (code > ranges[stride * middle + 1])
					{
						low = middle + 1;
					}
					else
					{
						Array.Copy(ranges, stride * middle, result, 0, stride);
						found = true;
						break;
					}
				}

				if (!found)
				{
					Array.Copy(defaults, result, stride);
				}
			}

			return found;
		}

		/// <summary>
		/// EditIcon must be set before this is called, since its RebuildTextFile is read
		/// unconditionally.
		/// </summary>
		internal int SelectDeployment(int code)
		{
			if (childGenerator.RebuildTextFile != null)
			{
				// Both translation steps run only when PrintDatabase is set, and their output
				// feeds the table lookup below.
				if (valuesList != null)
				{
					code = valuesList.ShowDatabase(code);
					code = childGenerator.RebuildTextFile.QuoteStream(code);
				}

				// Codes outside the ushort table, including negative ones, pass through unchanged
				// instead of being looked up.
				if (logHeader != null && code < logHeader.Length && code >= 0)
				{
					return logHeader[code];
				}
				else
				{
					return code;
				}
			}
			else
			{
				return code;
			}
		}
	}
}
