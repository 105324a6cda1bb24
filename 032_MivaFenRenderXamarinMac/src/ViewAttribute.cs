/*
 * Looks up numeric records by code and maps codes to output indices. ExtractIcon binary-searches a
 * flat int table of fixed-width records, each starting with an inclusive start and end code, and
 * copies the matching record or a default into a double array. RebuildXmlFile and QuoteForm call
 * it with the two table-and-default pairs held here. ClearOptions maps a code through EditIcon,
 * the SplitToolbar template tree and GenerateBuilder.
 */
using System;

namespace MivaFen.Render.Xamarin.Mac
{
	internal class ViewAttribute
	{
		private int firstGenerator;

		private double childData;

		private double addressDisposed;

		private double sessionList;

		private double nextOptions;

		private double currentNames;

		private double childManager;

		private MenuService rootMessage;

		private bool nextVariable;

		private bool captionID;

		private EditorLayout lineToken;

		private EditorLayout parentOutput;

		private EditorLayout address;

		private ushort[] rootSession;

		private ushort[] categoryAvailable;

		private int[] lineCount;

		private int[] windowSet;

		private int[] reasonSet;

		private int[] rootOptions;

		internal int DisableMethod
		{
			get
			{
				return firstGenerator;
			}
			set
			{
				firstGenerator = value;
			}
		}

		internal double BatchBuildDatabase
		{
			get
			{
				return childData;
			}
			set
			{
				childData = value;
			}
		}

		internal double TestCondition
		{
			get
			{
				return addressDisposed;
			}
			set
			{
				addressDisposed = value;
			}
		}

		internal double PrintMemory
		{
			get
			{
				return sessionList;
			}
			set
			{
				sessionList = value;
			}
		}

		internal double ReduceMemory
		{
			get
			{
				return nextOptions;
			}
			set
			{
				nextOptions = value;
			}
		}

		internal double OpenDatabase
		{
			get
			{
				return currentNames;
			}
			set
			{
				currentNames = value;
			}
		}

		internal double ToggleTreeNode
		{
			get
			{
				return childManager;
			}
			set
			{
				childManager = value;
			}
		}

		internal MenuService SplitToolbar
		{
			get
			{
				return rootMessage;
			}
			set
			{
				rootMessage = value;
			}
		}

		internal bool AddDockingPane
		{
			get
			{
				return nextVariable;
			}
			set
			{
				nextVariable = value;
			}
		}

		internal bool ListVector
		{
			get
			{
				return captionID;
			}
			set
			{
				captionID = value;
			}
		}

		internal EditorLayout AddPackage
		{
			get
			{
				return lineToken;
			}
			set
			{
				lineToken = value;
			}
		}

		internal EditorLayout SplitMemory
		{
			get
			{
				return parentOutput;
			}
			set
			{
				parentOutput = value;
			}
		}

		internal EditorLayout EditIcon
		{
			get
			{
				return address;
			}
			set
			{
				address = value;
			}
		}

		internal ushort[] GenerateBuilder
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

		internal ushort[] TestProcess
		{
			get
			{
				return categoryAvailable;
			}
			set
			{
				categoryAvailable = value;
			}
		}

		internal int[] CheckOutline
		{
			get
			{
				return lineCount;
			}
			set
			{
				lineCount = value;
			}
		}

		internal int[] UnregisterDirectory
		{
			get
			{
				return windowSet;
			}
			set
			{
				windowSet = value;
			}
		}

		internal int[] AddActivity
		{
			get
			{
				return reasonSet;
			}
			set
			{
				reasonSet = value;
			}
		}

		internal int[] CloseQueue
		{
			get
			{
				return rootOptions;
			}
			set
			{
				rootOptions = value;
			}
		}

		/// <summary>
		/// The default records fix entry widths: three values for CheckOutline with
		/// UnregisterDirectory, five for AddActivity with CloseQueue. Both tables start null, so
		/// lookups return these defaults until tables are assigned.
		/// </summary>
		internal ViewAttribute()
		{
			lineCount = new int[3]
			{
				0,
				65535,
				1000
			};
			reasonSet = new int[5]
			{
				0,
				65535,
				-1000,
				500,
				880
			};
			categoryAvailable = new ushort[0];
			captionID = true;
		}

		/// <summary>
		/// childData needs at least three slots; returns false when the default was copied.
		/// </summary>
		internal bool RebuildXmlFile(int firstGenerator, double[] childData)
		{
			return ExtractIcon(firstGenerator, childData, windowSet, lineCount);
		}

		/// <summary>
		/// childData needs at least five slots. On no match, the default stays but slot 3 becomes
		/// half the third value of the three-wide lookup; with default tables that is 1000 / 2.0 =
		/// 500.
		/// </summary>
		internal void QuoteForm(int firstGenerator, double[] childData)
		{
			if (!ExtractIcon(firstGenerator, childData, rootOptions, reasonSet))
			{
				double[] widthEntry = new double[3];
				ExtractIcon(firstGenerator, widthEntry, windowSet, lineCount);
				childData[3] = widthEntry[2] / 2.0;
			}
		}

		internal bool ExtractIcon(int firstGenerator, double[] childData, int[] addressDisposed, int[] sessionList)
		{
			// Record width comes from the default array, so the table length must be a multiple of
			// it.
			int entrySize = sessionList.Length;
			bool found = false;
			if (addressDisposed == null)
			{
				// With no table the default is copied and false returned.
				Array.Copy(sessionList, childData, entrySize);
			}
			else
			{
				// Needs records sorted by start with non-overlapping ranges. Example, width 3,
				// table {0,31,500, 32,126,600}, code 40: middle 0 fails 40 <= 31 so low becomes 1;
				// middle 1 has 32 <= 40 <= 126, so {32,126,600} is copied.
				int low = 0;
				int high = addressDisposed.Length / entrySize - 1;
				while (low <= high)
				{
					int middle = low + high >> 1;
					if (firstGenerator < addressDisposed[entrySize * middle])
					{
						high = middle - 1;
						continue;
					}
					if (firstGenerator <= addressDisposed[entrySize * middle + 1])
					{
						Array.Copy(addressDisposed, entrySize * middle, childData, 0, entrySize);
						found = true;
						break;
					}
					low = middle + 1;
				}
				if (!found)
				{
					Array.Copy(sessionList, childData, entrySize);
				}
			}
			return found;
		}

		/// <summary>
		/// SplitToolbar must be set, as its DeleteProcess is read unconditionally. Without a tree
		/// the code returns unchanged; with one, it passes through EditIcon and the tree only when
		/// EditIcon is set, then is replaced by the GenerateBuilder entry when it indexes that
		/// array.
		/// </summary>
		internal int ClearOptions(int firstGenerator)
		{
			if (rootMessage.DeleteProcess != null)
			{
				if (address != null)
				{
					firstGenerator = address.ListTemplate(firstGenerator);
					firstGenerator = rootMessage.DeleteProcess.DeployConnection(firstGenerator);
				}
				if (rootSession != null && firstGenerator < rootSession.Length && firstGenerator >= 0)
				{
					return rootSession[firstGenerator];
				}
				return firstGenerator;
			}
			return firstGenerator;
		}
	}
}
