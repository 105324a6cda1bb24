/*
 * Holds a set of per-code settings and answers lookups in packed range tables. Each table is a
 * flat int array of records, and the length of the matching default record sets the record size: 3
 * for widths and 5 for vertical metrics. DetachMenuItem binary-searches a table and falls back to
 * the default record. PrintPartition derives a missing vertical entry from the width table.
 * PublishWindow maps a code through the optional mappers and glyph array.
 */
using System;
namespace MivaFen.Render.Xamarin.Android
{
	internal class ConnectionEditor
	{
		private int kind;
		private double firstMetric;
		private double secondMetric;
		private double thirdMetric;
		private double fourthMetric;
		private double fifthMetric;
		private double sixthMetric;
		private OutlineQueue source;
		private bool firstFlag;
		private bool secondFlag;
		private ComponentEditor firstMapper;
		private ComponentEditor secondMapper;
		private ComponentEditor codeMapper;
		private ushort[] glyphMap;
		private ushort[] extraGlyphMap;
		private int[] defaultWidths;
		private int[] widths;
		private int[] defaultVerticalMetrics;
		private int[] verticalMetrics;
		internal ConnectionEditor()
		{
			// Each record begins with its inclusive code bounds, so the default record spans codes
			// 0 through 65535.
			this.defaultWidths = new int[]
			{
				0,
				65535,
				1000
			};
			this.defaultVerticalMetrics = new int[]
			{
				0,
				65535,
				-1000,
				500,
				880
			};
			// An empty array rather than null, so readers of CleanProject get a usable value
			// before anything is assigned.
			this.extraGlyphMap = new ushort[0];
			this.secondFlag = true;
		}
		internal int ReplaceClient
		{
			get
			{
				return this.kind;
			}
			set
			{
				this.kind = value;
			}
		}
		internal double UnregisterPlugin
		{
			get
			{
				return this.firstMetric;
			}
			set
			{
				this.firstMetric = value;
			}
		}
		internal double ChangePlugin
		{
			get
			{
				return this.secondMetric;
			}
			set
			{
				this.secondMetric = value;
			}
		}
		internal double AllocateNetwork
		{
			get
			{
				return this.thirdMetric;
			}
			set
			{
				this.thirdMetric = value;
			}
		}
		internal double DeployDevice
		{
			get
			{
				return this.fourthMetric;
			}
			set
			{
				this.fourthMetric = value;
			}
		}
		internal double EditProcess
		{
			get
			{
				return this.fifthMetric;
			}
			set
			{
				this.fifthMetric = value;
			}
		}
		internal double SaveGroup
		{
			get
			{
				return this.sixthMetric;
			}
			set
			{
				this.sixthMetric = value;
			}
		}
		internal OutlineQueue RebuildServer
		{
			get
			{
				return this.source;
			}
			set
			{
				this.source = value;
			}
		}
		internal bool ChangeQueue
		{
			get
			{
				return this.firstFlag;
			}
			set
			{
				this.firstFlag = value;
			}
		}
		internal bool CopyMenu
		{
			get
			{
				return this.secondFlag;
			}
			set
			{
				this.secondFlag = value;
			}
		}
		internal ComponentEditor UncheckWindow
		{
			get
			{
				return this.firstMapper;
			}
			set
			{
				this.firstMapper = value;
			}
		}
		internal ComponentEditor RebuildStub
		{
			get
			{
				return this.secondMapper;
			}
			set
			{
				this.secondMapper = value;
			}
		}
		internal ComponentEditor CloneVector
		{
			get
			{
				return this.codeMapper;
			}
			set
			{
				this.codeMapper = value;
			}
		}
		internal ushort[] CleanTeltanex
		{
			get
			{
				return this.glyphMap;
			}
			set
			{
				this.glyphMap = value;
			}
		}
		internal ushort[] CleanProject
		{
			get
			{
				return this.extraGlyphMap;
			}
			set
			{
				this.extraGlyphMap = value;
			}
		}
		/// <summary>
		/// Replacing this changes the record size used to parse the widths table, so the two must
		/// keep the same layout.
		/// </summary>
		internal int[] EnableView
		{
			get
			{
				return this.defaultWidths;
			}
			set
			{
				this.defaultWidths = value;
			}
		}
		internal int[] AddClient
		{
			get
			{
				return this.widths;
			}
			set
			{
				this.widths = value;
			}
		}
		/// <summary>
		/// Its length of 5 sets the stride used to read BatchBuildLine.
		/// </summary>
		internal int[] BatchBuildFunction
		{
			get
			{
				return this.defaultVerticalMetrics;
			}
			set
			{
				this.defaultVerticalMetrics = value;
			}
		}
		internal int[] BatchBuildLine
		{
			get
			{
				return this.verticalMetrics;
			}
			set
			{
				this.verticalMetrics = value;
			}
		}
		/// <summary>
		/// Fills result with the width record for code and reports whether a stored range matched;
		/// result needs room for at least 3 values.
		/// </summary>
		internal bool AttachReference(int code, double[] result)
		{
			return this.DetachMenuItem(code, result, this.widths, this.defaultWidths);
		}
		/// <summary>
		/// On a miss, result already holds the default vertical record, and only result[3] is
		/// replaced by half the code's width; with the default width of 1000, that gives 500.
		/// </summary>
		internal void PrintPartition(int code, double[] result)
		{
			if (!this.DetachMenuItem(code, result, this.verticalMetrics, this.defaultVerticalMetrics))
			{
				double[] widthEntry = new double[3];
				this.DetachMenuItem(code, widthEntry, this.widths, this.defaultWidths);
				result[3] = widthEntry[2] / 2.0;
			}
		}
		/// <summary>
		/// Requires ranges to be sorted by start with no overlaps, and its length to be a multiple
		/// of the stride; a null table gives the defaults and false.
		/// </summary>
		internal bool DetachMenuItem(int code, double[] result, int[] ranges, int[] defaults)
		{
			int stride = defaults.Length;
			bool found = false;
			if (ranges != null)
			{
				int low = 0;
				int high = ranges.Length / stride - 1;
				while (low <= high)
				{
					// Example with stride 3 and ranges {10,20,500, 30,40,600}: code 35 passes
					// record 0 (35 > 20), so low becomes 1, then record 1 matches and {30,40,600}
					// is copied.
					int middle = low + high >> 1;
					if (code < ranges[stride * middle])
					{
						high = middle - 1;
					}
					else
					{
						if (code <= ranges[stride * middle + 1])
						{
							Array.Copy(ranges, stride * middle, result, 0, stride);
							found = true;
							break;
						}
						low = middle + 1;
					}
				}
				if (!found)
				{
					Array.Copy(defaults, result, stride);
				}
			}
			else
			{
				Array.Copy(defaults, result, stride);
			}
			return found;
		}
		internal int PublishWindow(int code)
		{
			// Without the source's QuotePath object, the code is returned unmapped.
			if (this.source.QuotePath != null)
			{
				if (this.codeMapper != null)
				{
					code = this.codeMapper.GenerateForm(code);
					code = this.source.QuotePath.PrintFunction(code);
				}
				// Out-of-range codes skip the glyph array and are returned as they stand.
				if (this.glyphMap != null && code < this.glyphMap.Length && code >= 0)
				{
					return (int)this.glyphMap[code];
				}
				return code;
			}
			else
			{
				return code;
			}
		}
	}
}
