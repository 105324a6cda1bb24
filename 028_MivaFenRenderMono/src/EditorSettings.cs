/*
 * Resolves an integer code to a record of parameters by binary search over sorted range tables,
 * falling back to a default record when no range matches. CopySymbol searches editBitmap with
 * openQueue as the default, and OrderRegistry searches disableMenuItem with clearMethod as the
 * default. The width of each record is taken from the default array's length: openQueue gives
 * three values per record and clearMethod gives five. DisposeControl remaps a code through
 * sortFile and the font held by processSymbol, then through the increaseDevice table. The
 * remaining members are plain stored values.
 */
using System;

namespace MivaFen.Render.Mono
{
	class EditorSettings
	{
		int insertTeltanex;
		double deleteConfig;
		double formatSymbol;
		double disposeNetwork;
		double cleanIcon;	
		double printQueue;
		double increaseToolbox;
		ProjectInfo processSymbol;
		DialogEventArgs allocateTreeNode;
		DialogEventArgs splitProcess;
		DialogEventArgs sortFile;
		ushort[] increaseDevice;
		ushort[] printWindow;
		int[] openQueue;
		int[] editBitmap;
		int[] clearMethod;
		int[] disableMenuItem;
		bool disconnectPartition;
		bool updateDirectory;

		internal EditorSettings()
		{
			// These defaults also fix the record widths ConnectCondition uses, three for openQueue
			// and five for clearMethod; the first two values of each are the inclusive range 0 to
			// 65535.
			openQueue = new int[] {0, 65535, 1000};
			clearMethod = new int[] {0, 65535, -1000, 500, 880};
			// Starts as an empty array rather than null.
			printWindow = new ushort[0];
			updateDirectory = true;
		}

		internal int InsertTeltanex
		{
			get { return insertTeltanex; }
			set { insertTeltanex = value; }
		}

		internal double DeleteConfig
		{
			get { return deleteConfig; }
			set { deleteConfig = value; }
		}

		internal double FormatSymbol
		{
			get { return formatSymbol; }
			set { formatSymbol = value; }
		}

		internal double DisposeNetwork
		{
			get { return disposeNetwork; }
			set { disposeNetwork = value; }
		}

		internal double CleanIcon
		{
			get { return cleanIcon; }
			set { cleanIcon = value; }
		}

		internal double PrintQueue
		{
			get { return printQueue; }
			set { printQueue = value; }
		}

		internal double IncreaseToolbox
		{
			get { return increaseToolbox; }
			set { increaseToolbox = value; }
		}

		internal ProjectInfo ProcessSymbol
		{
			get { return processSymbol; }
			set { processSymbol = value; }
		}

		internal bool DisconnectPartition
		{
			get { return disconnectPartition; }
			set { disconnectPartition = value; }
		}

		internal bool UpdateDirectory
		{
			get { return updateDirectory; }
			set { updateDirectory = value; }
		}

		internal DialogEventArgs AllocateTreeNode
		{
			get { return allocateTreeNode; }
			set { allocateTreeNode = value; }
		}

		internal DialogEventArgs SplitProcess
		{
			get { return splitProcess; }
			set { splitProcess = value; }
		}

		internal DialogEventArgs SortFile
		{
			get { return sortFile; }
			set { sortFile = value; }
		}

		internal ushort[] IncreaseDevice
		{
			get { return increaseDevice; }
			set { increaseDevice = value; }
		}

		internal ushort[] PrintWindow
		{
			get { return printWindow; }
			set { printWindow = value; }
		}

		internal int[] OpenQueue
		{
			get { return openQueue; }
			set { openQueue = value; }
		}

		internal int[] EditBitmap
		{
			get { return editBitmap; }
			set { editBitmap = value; }
		}

		internal int[] ClearMethod
		{
			get { return clearMethod; }
			set { clearMethod = value; }
		}

		internal int[] DisableMenuItem
		{
			get { return disableMenuItem; }
			set { disableMenuItem = value; }
		}

		/// <summary>
		/// Fills captionCollection with three values and returns true only when editBitmap has a
		/// range containing rootPath.
		/// </summary>
		internal bool CopySymbol(int rootPath, double[] captionCollection)
		{
			return ConnectCondition(rootPath, captionCollection, editBitmap, openQueue);
		}

		/// <summary>
		/// captionCollection needs at least five slots. On a miss, clearMethod is copied in and
		/// slot 3 is replaced by half the third value of the three-wide lookup; with editBitmap
		/// null that is 1000 / 2 = 500.
		/// </summary>
		internal void OrderRegistry(int rootPath, double[] captionCollection)
		{
			if (!ConnectCondition(rootPath, captionCollection, disableMenuItem, clearMethod))
			{
				double[] tParameterList = new double[3];
				ConnectCondition(rootPath, tParameterList, editBitmap, openQueue);
				captionCollection[3] = tParameterList[2] / 2;
			}
		}

		/// <summary>
		/// addressHeader is a flat array of records, each lockHandle.Length ints long, sorted by
		/// range; each record's first two ints are an inclusive low and high bound. Example with
		/// width 3 and {32,126,600, 160,255,500}: for 200 the upper index is 6 / 3 - 1 = 1, the
		/// middle record 0 ends at 126 so the lower index becomes 1, and record 1 matches, copying
		/// {160,255,500}.
		/// </summary>
		internal bool ConnectCondition(int rootPath, double[] captionCollection, int[] addressHeader, int[] lockHandle)
		{
			int tParameterCount = lockHandle.Length;
			bool tFound = false;

			if (addressHeader != null)
			{
				int tLowerIndex = 0;
				// Integer division drops any trailing partial record.
				int tUpperIndex = addressHeader.Length / tParameterCount - 1;
				while (tLowerIndex <= tUpperIndex)
				{
					int tMiddleIndex = (tLowerIndex + tUpperIndex) >> 1;
					if (rootPath < addressHeader[tParameterCount * tMiddleIndex])
					{
						tUpperIndex = tMiddleIndex - 1;
					}
					else if (rootPath > addressHeader[tParameterCount * tMiddleIndex + 1])
					{
						tLowerIndex = tMiddleIndex + 1;
					}
					else
					{
						Array.Copy(addressHeader, tParameterCount * tMiddleIndex, captionCollection, 0, tParameterCount);
						tFound = true;
						break;
					}
				}
				if (!tFound)
				{
					// On a miss, or when addressHeader is null, the default record is copied, so
					// captionCollection is always filled.
					Array.Copy(lockHandle, captionCollection, tParameterCount);
				}
			}
			else
			{
				Array.Copy(lockHandle, captionCollection, tParameterCount);
			}
			return tFound;
		}

		/// <summary>
		/// Reads processSymbol.SearchBitmap, so processSymbol must be set first. Without sortFile
		/// the code skips the remap. A code outside the bounds of increaseDevice is returned as it
		/// stands.
		/// </summary>
		internal int DisposeControl(int rootPath)
		{
			if (processSymbol.SearchBitmap != null)
			{
				if (sortFile != null)
				{
					rootPath = sortFile.PrintFile(rootPath);
					rootPath = processSymbol.SearchBitmap.TestRegistry(rootPath);
				}

				if (increaseDevice != null && rootPath < increaseDevice.Length && rootPath >= 0)
				{
					return increaseDevice[rootPath];
				}

				return rootPath;
			}

			return rootPath;
		}
	}
}
