/*
 * Stores one value per cell of a rows-by-columns grid in layers: a grid-wide default, per-column
 * values, per-row values and per-cell values kept in a dictionary. A byte code per cell in nodeID
 * records which layer answers that cell, and IncreaseIcon follows that code to return the
 * effective value. Setters raise codes so that a cell value beats a row value, which beats a
 * column value, which beats the default. The address mode decides which setters and getters may
 * run.
 */
using System;
using System.Collections.Generic;

namespace MivaFen.Xamarin.Android
{
    internal class PageInfo
	{
		/// <summary>
		/// Codes 0 to 3 stand for default, column, row and cell as IncreaseIcon reads them. As
		/// address modes, 1 forbids column access, 0 forbids row access, and only 2 allows cell
		/// access.
		/// </summary>
		internal const byte outputList = 1;
		internal const byte activeCancel = 0;
		internal const byte optionsMap = 3;
		internal const byte reasonHeader = 2;
		internal const byte pathEnabled = 0;
		internal const byte lastName = 1;
		internal const byte parentValues = 2;

		internal object[] nextOptions;
		internal object nextManager;
		/// <summary>
		/// messageCount is the column count and lastGenerator the row count; both size nodeID and
		/// every copy made of it.
		/// </summary>
		internal int messageCount;
		internal int lastGenerator;
		internal int address;
		internal byte[][] nodeID;
		/// <summary>
		/// Per-cell values keyed by OpenNode(127737) + row + OpenNode(511906) + column, created on
		/// the first cell write.
		/// </summary>
		internal Dictionary<object, object> colorAvailable;
		internal object[] generatorEnabled;

		internal PageInfo(int rowCount, int columnCount, byte initType)
		{
			lastGenerator = rowCount;
			messageCount = columnCount;
			nodeID = new byte[rowCount][];
			
			for (int i = 0; i < rowCount; i++)
			{
				nodeID[i] = new byte[columnCount];
			}

			// Only codes 1, 0 and 2 set address. Any other initType, including 3, leaves it at 0,
			// the mode that forbids row access.
			switch (initType)
			{
				case outputList:
					address = outputList;
					return;
				case activeCancel:
					address = activeCancel;
					return;
				case reasonHeader:
					address = reasonHeader;
					return;
				default:
					return;
			}
		}

		// Summary:
		//     Returns an independent copy of the current grid.
		internal virtual PageInfo DisconnectNetwork
		{
			get
			{
				return (PageInfo)DisposeIcon();
			}
		}

		// Summary:
		//     Returns an independent copy of the current grid.
		internal virtual object DisposeIcon()
		{
			PageInfo parameterGrid;
			try
			{
				parameterGrid = (PageInfo)this.MemberwiseClone();
			}
			catch (Exception e)
			{
				throw new Exception(FunctionResolver.OpenNode(511156));
			}

			// nodeID is rebuilt cell by cell so the copy's codes change independently;
			// MemberwiseClone alone would leave both objects sharing the same rows.
			parameterGrid.nodeID = new byte[lastGenerator][];
			for (int i = 0; i < lastGenerator; i++)
			{
				parameterGrid.nodeID[i] = new byte[messageCount];
			}

			for (int i = 0; i < lastGenerator; i++)
			{
				for (int j = 0; j < messageCount; j++)
				{
					parameterGrid.nodeID[i][j] = this.nodeID[i][j];
				}
			}

			// The column and row arrays and the cell dictionary become new containers, but the
			// stored values themselves are shared with the original.
			if (this.nextOptions != null)
			{
				parameterGrid.nextOptions = (object[])this.nextOptions.Clone();
			}

			if (this.generatorEnabled != null)
			{
				parameterGrid.generatorEnabled = new object[lastGenerator];

				for (int i = 0; i < lastGenerator; i++)
				{
					parameterGrid.generatorEnabled[i] = this.generatorEnabled[i];
				}
			}

			if (this.colorAvailable != null)
			{
				parameterGrid.colorAvailable = new Dictionary<object, object>();
				foreach (string str in this.colorAvailable.Keys)
				{
					object value = this.colorAvailable[str];
					parameterGrid.colorAvailable[str] = value;
				}
			}

			return parameterGrid;
		}

		/// <summary>
		/// Moves each nodeID row, taken as flat position i*versionCache + j2 of a rootContainer by
		/// versionCache layout, to j2*versionCache + (rootContainer - i - 1). With a 2 by 2 layout,
		/// positions 0, 1, 2, 3 go to 1, 3, 0, 2. Row values follow the same mapping and cell keys
		/// are renamed to match. Column values and the default stay where they are.
		/// </summary>
		internal virtual void AttachPartition(TextFileService size)
		{
			byte[][] nodeIDTransposed = new byte[lastGenerator][];
			int j, k;
			TextFileService sizeSwapped = new TextFileService(size.rootContainer, size.versionCache);

			for (int i = 0; i < sizeSwapped.rootContainer; i++)
			{
				for (int j2 = 0; j2 < sizeSwapped.versionCache; j2++)
				{
					k = j2;
					j = sizeSwapped.rootContainer - i - 1;

					nodeIDTransposed[k * size.versionCache + j] = this.nodeID[i * sizeSwapped.versionCache + j2];
				}
			}

			this.nodeID = nodeIDTransposed;
			if (this.generatorEnabled != null)
			{
				object[] valueTransposed = new object[lastGenerator];
				for (int i = 0; i < sizeSwapped.rootContainer; i++)
				{
					for (int j2 = 0; j2 < sizeSwapped.versionCache; j2++)
					{
						k = j2;
						j = sizeSwapped.rootContainer - i - 1;

						valueTransposed[k * size.versionCache + j] = this.generatorEnabled[i * sizeSwapped.versionCache + j2];
					}
				}
				this.generatorEnabled = valueTransposed;
			}

			if (this.colorAvailable != null)
			{
				if (this.colorAvailable.Count > 0)
				{
					Dictionary<object, object> valueHashtableTransposed = new Dictionary<object, object>();

					foreach (string key in this.colorAvailable.Keys)
					{
						object value = this.colorAvailable[key];

						int testIndex;
						int tindex;
						int cindex;
						int testNum;
						int oldtestrow, oldcolumn;
						// get the test number (e.g. from t1c2 to get 1)
						cindex = key.IndexOf('c');
						tindex = key.IndexOf('t');
						// int.Parse throws unless the key holds a number between a 't' and a later
						// 'c'.
						testIndex = int.Parse(key.Substring(tindex + 1, cindex - (tindex + 1)));
						oldcolumn = testIndex % sizeSwapped.versionCache;
						oldtestrow = testIndex / sizeSwapped.versionCache;

						k = oldcolumn;
						j = sizeSwapped.rootContainer - oldtestrow - 1;
						// The parsed number moves by the same formula as nodeID rows: in a 2 by 2
						// layout, 1 becomes 3. The key's part from 'c' onward is kept.
						testNum = j + k * size.versionCache;

						valueHashtableTransposed[FunctionResolver.OpenNode(127737) + testNum + key.Substring(cindex)] = value;
					}
					this.colorAvailable = valueHashtableTransposed;
				}
			}
		}

		// Summary:
		//     Sets the default value.
		internal virtual void FreeConfig(object value)
		{
			nextManager = value;
		}

		// Summary:
		//     Returns the default value.
		internal virtual object SearchConnection()
		{
			return nextManager;
		}

		// Summary:
		//     Sets the value for the specified column.
		internal virtual void DisableOptions(int column, object value)
		{
			// Throws in mode 1. Every row's code in this column is raised to at least 1, so cells
			// already served by a row (2) or a cell value (3) keep their source.
			if (address == outputList)
			{
				throw new Exception(FunctionResolver.OpenNode(511233) + value + FunctionResolver.OpenNode(511280));
			}

			if (this.nextOptions == null)
			{
				nextOptions = new object[messageCount];
			}

			for (int j = 0; j < lastGenerator; j++)
			{
				if (nodeID[j][column] < 1)
				{
					nodeID[j][column] = 1;
				}
			}
			this.nextOptions[column] = value;
		}

		// Summary:
		//     Returns the value at the specified column position.
		internal virtual object BatchBuildTreeNode(int column)
		{
			// Throws in mode 1. A missing array or a null slot falls back to the default.
			if (address == outputList)
			{
				throw new Exception(FunctionResolver.OpenNode(511434));
			}
			if (this.nextOptions == null || this.nextOptions[column] == null)
			{
				return SearchConnection();
			}
			else
			{
				return this.nextOptions[column];
			}
		}

		// Summary:
		//     Sets the value for the specified row.
		internal virtual void AllocateDevice(int row, object value)
		{
			// Throws in mode 0. Codes in the row rise to 2, overriding column codes but not cell
			// codes, so a column written after a row leaves those cells on the row value.
			if (address == activeCancel)
			{
				throw new Exception(FunctionResolver.OpenNode(511233) + value + FunctionResolver.OpenNode(511497));
			}
			
			if (this.generatorEnabled == null)
			{
				generatorEnabled = new object[lastGenerator];
			}

			for (int testnum = 0; testnum < messageCount; testnum++)
			{
				if (nodeID[row][testnum] < 2)
				{
					nodeID[row][testnum] = 2;
				}
			}
			this.generatorEnabled[row] = value;
		}

		// Summary:
		//     Returns the value at the specified row position.
		internal virtual object IncreaseDeployment(int row)
		{
			if (address == activeCancel)
			{
				throw new Exception(FunctionResolver.OpenNode(511434));
			}
			if (this.generatorEnabled == null || this.generatorEnabled[row] == null)
			{
				return SearchConnection();
			}
			else
			{
				return this.generatorEnabled[row];
			}
		}

		// Summary:
		//     Sets the value for the specified cell.
		internal virtual void SplitXmlFile(int row, int column, object value)
		{
			// Only mode 2 accepts cell writes. The code becomes 3 unconditionally, so later row or
			// column writes never displace it.
			if (address != reasonHeader)
			{
				throw new Exception(FunctionResolver.OpenNode(511233) + value + FunctionResolver.OpenNode(511651) + (
					address == activeCancel ? 
						FunctionResolver.OpenNode(511805) 
						: FunctionResolver.OpenNode(511704)));
			}

			if (this.colorAvailable == null)
			{
				this.colorAvailable = new Dictionary<object, object>();
			}
			nodeID[row][column] = optionsMap;
            this.colorAvailable[FunctionResolver.OpenNode(127737) + row + FunctionResolver.OpenNode(511906) + column] = value;
		}

		// Summary:
		//     Returns the value at the specified row and column position.
		internal virtual object SearchAction(int row, int column)
		{
			if (address != reasonHeader)
			{
				throw new Exception(FunctionResolver.OpenNode(511434));
			}
			return IncreaseIcon(row, column);
		}

		// Summary:
		//     Indicates whether the cell uses the default, column, row or cell value.
        internal virtual byte UpdateMethod(int row, int column)
		{
			return nodeID[row][column];
		}

		// Summary:
		//     Returns whether a value is set for the specified column.
		internal virtual bool OrderTeltanex(int column)
		{
			if (this.nextOptions == null || this.nextOptions[column] == null)
				return false;

			return true;
		}

		// Summary:
		//     Returns whether a value is set for the specified row.
        internal virtual bool TestActivity(int row)
		{
			if (this.generatorEnabled == null || this.generatorEnabled[row] == null)
				return false;

			return true;
		}

		// Summary:
		//     Returns whether a value is set for the specified cell.
		internal virtual bool TestContext(int row, int column)
		{
			// Builds the same key SplitXmlFile writes; a stored null counts as unset.
			string key = FunctionResolver.OpenNode(127737) + row + FunctionResolver.OpenNode(511906) + column;
            if (this.colorAvailable == null || !this.colorAvailable.ContainsKey(key) || this.colorAvailable[key] == null)
				return false;

			return true;
		}

		/// <summary>
		/// Parses an index list that follows a one-character prefix into a bool array of length
		/// count. Numbers are separated by ',' or '-', and a dash range is filled in when it ends
		/// at a comma or at the end of the text. For "t1,3-5" with count 6, entries 1, 3, 4 and 5
		/// become true.
		/// </summary>
		internal static bool[] InsertBookmark(string spec, int count)
		{
			int n = spec.Length;
			char c;
			int lastnum = -1;
			int lastindex = -1;
			bool dashfound = false;
			bool[] list = new bool[count];

			// start at 1 because the first char is the type prefix
			for (int i = 1; i < n; i++)
			{
				c = spec[i];

				if (char.IsDigit(c))
				{
					if (lastnum == -1)
						lastnum = 0;
					lastnum = lastnum * 10 + (c - '0');
				}
				else
				{
					// A separator with no number before it, or any other character, throws; so
					// does a number outside 0 to count-1.
					if (lastnum == -1 || (c != ',' && c != '-'))
					{
						throw new ArgumentException(FunctionResolver.OpenNode(509352) + spec);
					}
					else if (lastnum < 0 || lastnum >= count)
					{
						throw new ArgumentException(FunctionResolver.OpenNode(511911) + spec + FunctionResolver.OpenNode(511978) + lastnum);
					}

					if (c == ',')
					{
						if (dashfound)
						{
							// Fills only the indexes strictly between the range ends, so a
							// descending range such as 5-3 sets just its two ends.
							for (int j = lastindex + 1; j < lastnum; j++)
							{
								list[j] = true;
							}
						}
						dashfound = false;
					}
					else
						dashfound = true;

					list[lastnum] = true;
					lastindex = lastnum;
					lastnum = -1;
				}
			}

			// Text ending in a separator, or with nothing after the prefix, leaves lastnum at -1
			// and throws here.
			if (lastnum < 0 || lastnum >= count)
			{
				throw new ArgumentException(FunctionResolver.OpenNode(511911) + spec + FunctionResolver.OpenNode(511978) + lastnum);
			}

			if (dashfound)
			{
				for (int j = lastindex + 1; j < lastnum; j++)
				{
					list[j] = true;
				}
			}
			list[lastnum] = true;
			return list;
		}

		// Summary:
		//     Returns the effective value of the specified cell.
		protected internal virtual object IncreaseIcon(int row, int column)
		{
			// Codes 1 and 2 may still fall back to the default when their slot is null. Code 3
			// uses the dictionary indexer, which throws KeyNotFoundException for an absent key,
			// and any other code throws ArgumentException.
			switch (this.nodeID[row][column])
			{
				case activeCancel:
					return SearchConnection();

				case outputList:
					return BatchBuildTreeNode(column);

				case reasonHeader:
					return IncreaseDeployment(row);

				case optionsMap:
					return this.colorAvailable[FunctionResolver.OpenNode(127737) + row + FunctionResolver.OpenNode(511906) + column];

				default:
					throw new ArgumentException(FunctionResolver.OpenNode(511987));
			}
		}
    }
}
