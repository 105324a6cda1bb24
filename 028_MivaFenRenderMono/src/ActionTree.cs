/*
 * Holds font metrics and code mappings, and answers lookups by character code. Width and vertical
 * tables are flat int arrays made of fixed-size records. SearchWindow searches them and falls back
 * to built-in defaults when no table is set or no record covers the code. ViewAssembly turns a
 * code into a glyph index through optional code and glyph maps and the MemoryService held by the
 * ActivityQueue in font. Because it reads through font, font must be assigned before ViewAssembly
 * is called.
 */
namespace MivaFen.Render.Mono
{
	internal class ActionTree
	{
		private int categoryList;

		private double parentValues;

		private double nodeCache;

		private double variableID;

		private double syncObjectEnabled;

		private double pathCache;

		private double childAddress;

		private ActivityQueue font;

		private bool handlerMap;

		private bool syncObjectToken;

		private StubInfo addressInstance;

		private StubInfo propStore;

		private StubInfo codeMap;

		private ushort[] glyphMap;

		private ushort[] versionCount;

		private int[] defaultWidths;

		private int[] widths;

		private int[] defaultVerticalMetrics;

		private int[] verticalMetrics;

		internal int CheckStore
		{
			get
			{
				return categoryList;
			}
			set
			{
				categoryList = value;
			}
		}

		internal double HideResource
		{
			get
			{
				return parentValues;
			}
			set
			{
				parentValues = value;
			}
		}

		internal double DeployTextFile
		{
			get
			{
				return nodeCache;
			}
			set
			{
				nodeCache = value;
			}
		}

		internal double DeleteContext
		{
			get
			{
				return variableID;
			}
			set
			{
				variableID = value;
			}
		}

		internal double UncheckDisk
		{
			get
			{
				return syncObjectEnabled;
			}
			set
			{
				syncObjectEnabled = value;
			}
		}

		internal double ResolveAspect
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

		internal double CopyPartition
		{
			get
			{
				return childAddress;
			}
			set
			{
				childAddress = value;
			}
		}

		internal ActivityQueue TestFile
		{
			get
			{
				return font;
			}
			set
			{
				font = value;
			}
		}

		internal bool DisposeBuilder
		{
			get
			{
				return handlerMap;
			}
			set
			{
				handlerMap = value;
			}
		}

		internal bool CloneGroup
		{
			get
			{
				return syncObjectToken;
			}
			set
			{
				syncObjectToken = value;
			}
		}

		internal StubInfo OpenMethod
		{
			get
			{
				return addressInstance;
			}
			set
			{
				addressInstance = value;
			}
		}

		internal StubInfo CopyStore
		{
			get
			{
				return propStore;
			}
			set
			{
				propStore = value;
			}
		}

		internal StubInfo DisableDialog
		{
			get
			{
				return codeMap;
			}
			set
			{
				codeMap = value;
			}
		}

		internal ushort[] CloneProcess
		{
			get
			{
				return glyphMap;
			}
			set
			{
				glyphMap = value;
			}
		}

		internal ushort[] DeleteDrive
		{
			get
			{
				return versionCount;
			}
			set
			{
				versionCount = value;
			}
		}

		internal int[] AddSolution
		{
			get
			{
				return defaultWidths;
			}
			set
			{
				defaultWidths = value;
			}
		}

		internal int[] CopyPlugin
		{
			get
			{
				return widths;
			}
			set
			{
				widths = value;
			}
		}

		internal int[] DetachDockingPane
		{
			get
			{
				return defaultVerticalMetrics;
			}
			set
			{
				defaultVerticalMetrics = value;
			}
		}

		internal int[] SplitBitmap
		{
			get
			{
				return verticalMetrics;
			}
			set
			{
				verticalMetrics = value;
			}
		}

		internal ActionTree()
		{
			// Every record starts with an inclusive code range. Here codes 0 through 65535 share
			// width 1000, and the length of three sets the record stride for width tables.
			defaultWidths = new int[3] { 0, 65535, 1000 };
			// The vertical default has the same range plus three values. Its length of five sets
			// the vertical stride, so metric arrays passed for vertical lookups need at least five
			// slots.
			defaultVerticalMetrics = new int[5] { 0, 65535, -1000, 500, 880 };
			versionCount = new ushort[0];
			syncObjectToken = true;
		}

		/// <summary>
		/// Fills metrics with the width record covering code, or with the default width record, and
		/// reports whether a table record was found.
		/// </summary>
		internal bool SearchActivity(int code, double[] metrics)
		{
			return SearchWindow(code, metrics, widths, defaultWidths);
		}

		internal void CloseDrive(int code, double[] metrics)
		{
			// After a failed vertical lookup, metrics already holds the copied defaults, and only
			// entry 3 is replaced with half the code's width. For example, a width of 600 gives
			// 300.
			if (!SearchWindow(code, metrics, verticalMetrics, defaultVerticalMetrics))
			{
				double[] array = new double[3];
				bool result = SearchWindow(code, array, widths, defaultWidths);
				metrics[3] = array[2] / 2.0;
			}
		}

		/// <summary>
		/// Runs a binary search over records of defaults.Length ints, sorted by range start and not
		/// overlapping. A hit copies the whole record, range included, into values and returns
		/// true. Otherwise, including when ranges is null, it copies defaults and returns false.
		/// For example, with stride 3 and ranges {0,31,500, 32,126,600}, code 40 starts with high
		/// 1. Middle 0 fails because 40 &gt; 31, so low becomes 1, and middle 1 matches, giving
		/// values {32,126,600}.
		/// </summary>
		internal bool SearchWindow(int code, double[] values, int[] ranges, int[] defaults)
		{
			int stride = defaults.Length;
			bool result = false;
			if (ranges == null)
			{
				System.Array.Copy(defaults, values, stride);
			}
			else
			{
				int low = 0;
				// This is the index of the last whole record; integer division ignores any
				// trailing ints short of a full record.
				int high = ranges.Length / stride - 1;
				while (low <= high)
				{
					int middle = (low + high) >> 1;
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
						System.Array.Copy(ranges, stride * middle, values, 0, stride);
						result = true;
						break;
					}
				}
				if (!result)
				{
					System.Array.Copy(defaults, values, stride);
				}
			}
			return result;
		}

		internal int ViewAssembly(int code)
		{
			// With no MemoryService in font, the code is returned unchanged whatever maps are set,
			// as happens after ActivityQueue.QuoteMethod fails to create one.
			if (font.ResolveSymbol != null)
			{
				// Only when a code map is present is the code translated, first by the code map
				// and then by the service.
				if (codeMap != null)
				{
					code = codeMap.ProcessDrive(code);
					code = font.ResolveSymbol.ExitPackage(code);
				}
				// The glyph map translates only codes inside its bounds. A negative or too-large
				// code, such as 12 against a ten-entry map, passes through as is.
				if (glyphMap != null && code < glyphMap.Length && code >= 0)
				{
					return glyphMap[code];
				}
				return code;
			}
			return code;
		}
	}
}
