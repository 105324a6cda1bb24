/*
 * Holds per-code metric tables and maps character codes through an optional chain of mappings.
 * Range tables are flat int arrays of fixed-size records that begin with an inclusive low and high
 * code. ConnectActivator binary-searches these tables and falls back to a default record.
 * SaveXmlFile runs a code through codeMap, then through the DatabaseLoader's FindCommand, then
 * through glyphMap. DatabaseLoader.SplitXmlFile builds that loader; if loading fails, FindCommand
 * stays null and codes pass through unmapped.
 */
using System;
using System.IO;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.Android
{
	internal class ConfigSerializer
	{
		private int kind;

		private double ascent;

		private double descent;

		private double leading;

		private double capHeight;

		private double italicAngle;

		private double missingWidth;

		private DatabaseLoader program;

		private bool firstFlag;

		private bool secondFlag;

		private ViewHelper encoding;

		private ViewHelper unicodeMap;

		private ViewHelper codeMap;

		private ushort[] glyphMap;

		private ushort[] extraMap;

		private int[] defaultWidth;

		private int[] widths;

		private int[] defaultVerticalMetrics;

		private int[] verticalMetrics;

		/// <summary>
		/// Each default record spans codes 0 to 65535, so any code outside the tables still gets a
		/// full record of the right length.
		/// </summary>
		internal ConfigSerializer()
		{
			// Stride 3: low, high, then one value.
			this.defaultWidth = new int[3]
			{
				0,
				65535,
				1000
			};
			// Stride 5: low, high, then three values; the fourth slot, 500, is half of the width
			// default of 1000.
			this.defaultVerticalMetrics = new int[5]
			{
				0,
				65535,
				-1000,
				500,
				880
			};
			this.extraMap = new ushort[0];
			this.secondFlag = true;
		}

		internal int ReduceIcon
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

		internal double ViewLine
		{
			get
			{
				return this.ascent;
			}
			set
			{
				this.ascent = value;
			}
		}

		internal double SortClient
		{
			get
			{
				return this.descent;
			}
			set
			{
				this.descent = value;
			}
		}

		internal double PrintTreeNode
		{
			get
			{
				return this.leading;
			}
			set
			{
				this.leading = value;
			}
		}

		internal double RebuildToolbox
		{
			get
			{
				return this.capHeight;
			}
			set
			{
				this.capHeight = value;
			}
		}

		internal double RegisterWindow
		{
			get
			{
				return this.italicAngle;
			}
			set
			{
				this.italicAngle = value;
			}
		}

		internal double RegisterContext
		{
			get
			{
				return this.missingWidth;
			}
			set
			{
				this.missingWidth = value;
			}
		}

		internal DatabaseLoader PublishActivity
		{
			get
			{
				return this.program;
			}
			set
			{
				this.program = value;
			}
		}

		internal bool ReducePackage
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

		internal bool DisposeActivity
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

		internal ViewHelper UncheckActivator
		{
			get
			{
				return this.encoding;
			}
			set
			{
				this.encoding = value;
			}
		}

		internal ViewHelper FreeTreeNode
		{
			get
			{
				return this.unicodeMap;
			}
			set
			{
				this.unicodeMap = value;
			}
		}

		internal ViewHelper ExitAssembly
		{
			get
			{
				return this.codeMap;
			}
			set
			{
				this.codeMap = value;
			}
		}

		internal ushort[] EditTeltanex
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

		internal ushort[] ExitSolution
		{
			get
			{
				return this.extraMap;
			}
			set
			{
				this.extraMap = value;
			}
		}

		internal int[] RebuildGroup
		{
			get
			{
				return this.defaultWidth;
			}
			set
			{
				this.defaultWidth = value;
			}
		}

		internal int[] ViewResource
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

		internal int[] ToggleBookmark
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

		internal int[] ShowNetwork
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
		/// Fills result with the stride-3 record from widths that covers code, or with defaultWidth
		/// if none does.
		/// </summary>
		internal bool FindToolbar(int code, double[] result)
		{
			return this.ConnectActivator(code, result, this.widths, this.defaultWidth);
		}

		/// <summary>
		/// result needs at least five slots.
		/// </summary>
		internal void DeployBuilder(int code, double[] result)
		{
			if (!this.ConnectActivator(code, result, this.verticalMetrics, this.defaultVerticalMetrics))
			{
				// On a miss, result already holds defaultVerticalMetrics; only slot 3 is then
				// replaced with half the width value. For example, with widths null the width is
				// 1000, so result[3] becomes 500.
				double[] widthEntry = new double[3];
				this.ConnectActivator(code, widthEntry, this.widths, this.defaultWidth);
				result[3] = widthEntry[2] / 2.0;
			}
		}

		/// <summary>
		/// Needs ranges sorted by low code with no overlap, and result at least defaults.Length
		/// long. Returns true only on a real hit; a null table or a miss copies defaults.
		/// </summary>
		internal bool ConnectActivator(int code, double[] result, int[] ranges, int[] defaults)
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
				// Integer division drops any trailing partial record.
				int high = ranges.Length / stride - 1;
				while (low <= high)
				{
					int middle = (low + high) >> 1;
					if (code < ranges[stride * middle])
					{
						high = middle - 1;
						continue;
					}
					if (code > ranges[stride * middle + 1])
					{
						low = middle + 1;
						continue;
					}
					// For example, with ranges {10,20,500, 30,40,600} and code 35: middle 0 fails
					// since 35 > 20, then middle 1 matches and 30,40,600 is copied.
					Array.Copy(ranges, stride * middle, result, 0, stride);
					found = true;
					break;
				}
				if (!found)
				{
					Array.Copy(defaults, result, stride);
				}
			}
			return found;
		}

		/// <summary>
		/// PublishActivity must be set before this call, because program is dereferenced. Without a
		/// FindCommand, the code is returned unchanged.
		/// </summary>
		internal int SaveXmlFile(int code)
		{
			if (this.program.FindCommand != null)
			{
				if (this.codeMap != null)
				{
					code = this.codeMap.SplitXmlFile(code);
					code = this.program.FindCommand.ListDrive(code);
				}
				// Out-of-range or negative results skip glyphMap and return the code as mapped so
				// far.
				if (this.glyphMap != null && code < this.glyphMap.Length && code >= 0)
				{
					return this.glyphMap[code];
				}
				return code;
			}
			return code;
		}
	}
	/// <summary>
	/// Carries the object in FindCommand, together with flags, point data, boxes and indices, that
	/// ConfigSerializer.SaveXmlFile uses for mapping.
	/// </summary>
	internal class DatabaseLoader
	{
		private PathSite font;

		private bool firstFlag;

		private bool secondFlag;

		private bool thirdFlag;

		private double[] points;

		private bool isShared;

		private BoundingBox[] boxes;

		private int[] indices;

		public DatabaseLoader()
		{
		}

		internal PathSite FindCommand
		{
			get
			{
				return this.font;
			}
			set
			{
				this.font = value;
			}
		}

		internal bool PrintImage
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

		internal bool TestAction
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

		internal bool FindDisk
		{
			get
			{
				return this.thirdFlag;
			}
			set
			{
				this.thirdFlag = value;
			}
		}

		internal double[] OpenPackage
		{
			get
			{
				return this.points;
			}
			set
			{
				this.points = value;
			}
		}

		internal bool RebuildIcon
		{
			get
			{
				return this.isShared;
			}
			set
			{
				this.isShared = value;
			}
		}

		internal BoundingBox[] DisconnectCommand
		{
			get
			{
				return this.boxes;
			}
			set
			{
				this.boxes = value;
			}
		}

		internal int[] RemoveServer
		{
			get
			{
				return this.indices;
			}
			set
			{
				this.indices = value;
			}
		}

		/// <summary>
		/// Transforms a clone, so the stored points are never changed by the matrix.
		/// </summary>
		internal double[] CloneDomain(int index, PdfMatrix matrix, double[] output)
		{
			output = (double[])this.points.Clone();
			matrix.TransformPoints(output);
			return output;
		}

		/// <summary>
		/// Any exception thrown while loading is caught here, so the caller always gets a loader,
		/// with FindCommand null on failure.
		/// </summary>
		internal static DatabaseLoader SplitXmlFile(Stream stream, string name, string path, int index, bool shared, bool firstOption, bool secondOption)
		{
			DatabaseLoader loader = new DatabaseLoader();
			try
			{
				loader.FindCommand = PathSite.UncheckSolution(stream, name, path, index, firstOption, secondOption);
			}
			catch
			{
			}
			// Set even when loading failed.
			loader.RebuildIcon = shared;
			return loader;
		}
	}
}
