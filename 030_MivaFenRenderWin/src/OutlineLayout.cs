/*
 * Holds per-layout settings and lookup tables, and resolves numeric component codes against them.
 * ReduceBookmark does the shared lookup. It runs a binary search over a flat int table of
 * fixed-width records, each starting with an inclusive low/high range, and copies either the
 * matching record or a default record into the caller's row. UnregisterContext and BuildNetwork
 * each feed it a table and a default, and BuildNetwork falls back to the first pair to derive one
 * column. DisableImage maps a code through CopyPath, the ReduceMemory of FindMenuItem and the
 * TestMemory table, taking each step only when its object is present.
 */
using System;

namespace MivaFen.Render.Win
{
	internal class OutlineLayout
	{
		private int editComponent;

		private double registerPage;

		private double deleteOptions;

		private double splitContext;

		private double cloneXmlFile;

		private double formatConnection;

		private double deleteConfig;

		private PathManager findMenuItem;

		private bool generateMemory;

		private bool cloneResource = true;

		private VectorInvoker increaseAssembly;

		private VectorInvoker navigateLine;

		private VectorInvoker copyPath;

		private ushort[] testMemory;

		private ushort[] navigateEditor = new ushort[0];

		/// <summary>
		/// Default record for the AllocateDevice table. Its length of three sets the record width
		/// used when that table is searched.
		/// </summary>
		private int[] connectSymbol = new int[]
		{
			0,
			65535,
			1000
		};

		private int[] allocateDevice;

		/// <summary>
		/// Default record for the CheckBitmap table, which makes that table five ints wide. The
		/// first two entries span 0 to 65535 as low and high bounds.
		/// </summary>
		private int[] selectFunction = new int[]
		{
			0,
			65535,
			-1000,
			500,
			880
		};

		private int[] checkBitmap;

		internal int EditComponent
		{
			get
			{
				return this.editComponent;
			}
			set
			{
				this.editComponent = value;
			}
		}

		internal double RegisterPage
		{
			get
			{
				return this.registerPage;
			}
			set
			{
				this.registerPage = value;
			}
		}

		internal double DeleteOptions
		{
			get
			{
				return this.deleteOptions;
			}
			set
			{
				this.deleteOptions = value;
			}
		}

		internal double SplitContext
		{
			get
			{
				return this.splitContext;
			}
			set
			{
				this.splitContext = value;
			}
		}

		internal double CloneXmlFile
		{
			get
			{
				return this.cloneXmlFile;
			}
			set
			{
				this.cloneXmlFile = value;
			}
		}

		internal double FormatConnection
		{
			get
			{
				return this.formatConnection;
			}
			set
			{
				this.formatConnection = value;
			}
		}

		internal double DeleteConfig
		{
			get
			{
				return this.deleteConfig;
			}
			set
			{
				this.deleteConfig = value;
			}
		}

		internal PathManager FindMenuItem
		{
			get
			{
				return this.findMenuItem;
			}
			set
			{
				this.findMenuItem = value;
			}
		}

		internal bool GenerateMemory
		{
			get
			{
				return this.generateMemory;
			}
			set
			{
				this.generateMemory = value;
			}
		}

		internal bool CloneResource
		{
			get
			{
				return this.cloneResource;
			}
			set
			{
				this.cloneResource = value;
			}
		}

		internal VectorInvoker IncreaseAssembly
		{
			get
			{
				return this.increaseAssembly;
			}
			set
			{
				this.increaseAssembly = value;
			}
		}

		internal VectorInvoker NavigateLine
		{
			get
			{
				return this.navigateLine;
			}
			set
			{
				this.navigateLine = value;
			}
		}

		internal VectorInvoker CopyPath
		{
			get
			{
				return this.copyPath;
			}
			set
			{
				this.copyPath = value;
			}
		}

		internal ushort[] TestMemory
		{
			get
			{
				return this.testMemory;
			}
			set
			{
				this.testMemory = value;
			}
		}

		internal ushort[] NavigateEditor
		{
			get
			{
				return this.navigateEditor;
			}
			set
			{
				this.navigateEditor = value;
			}
		}

		internal int[] ConnectSymbol
		{
			get
			{
				return this.connectSymbol;
			}
			set
			{
				this.connectSymbol = value;
			}
		}

		internal int[] AllocateDevice
		{
			get
			{
				return this.allocateDevice;
			}
			set
			{
				this.allocateDevice = value;
			}
		}

		internal int[] SelectFunction
		{
			get
			{
				return this.selectFunction;
			}
			set
			{
				this.selectFunction = value;
			}
		}

		internal int[] CheckBitmap
		{
			get
			{
				return this.checkBitmap;
			}
			set
			{
				this.checkBitmap = value;
			}
		}

		/// <summary>
		/// Returns true when AllocateDevice holds a record covering component. row receives that
		/// record or ConnectSymbol, so it needs at least three slots.
		/// </summary>
		internal bool UnregisterContext(int component, double[] row)
		{
			return this.ReduceBookmark(component, row, this.allocateDevice, this.connectSymbol);
		}

		internal void BuildNetwork(int component, double[] row)
		{
			// row needs at least five slots. On a miss, row already holds SelectFunction, and only
			// its fourth entry is replaced by half the third value of the AllocateDevice lookup.
			// With no AllocateDevice match that value comes from ConnectSymbol, giving 1000 / 2.0
			// = 500.
			if (!this.ReduceBookmark(component, row, this.checkBitmap, this.selectFunction))
			{
				double[] array = new double[3];
				this.ReduceBookmark(component, array, this.allocateDevice, this.connectSymbol);
				row[3] = array[2] / 2.0;
			}
		}

		internal bool ReduceBookmark(int component, double[] row, int[] data, int[] default_data)
		{
			// Record width comes from the default, so data must hold records of exactly this many
			// ints, sorted by ascending, non-overlapping [low, high] ranges, for the search to
			// find the right one.
			int num = default_data.Length;
			bool result = false;
			if (data == null)
			{
				Array.Copy(default_data, row, num);
			}
			else
			{
				int i = 0;
				// Index of the last whole record. An empty table gives -1 and skips the loop, and
				// trailing ints short of a full record are ignored.
				int num2 = data.Length / num - 1;
				while (i <= num2)
				{
					int num3 = i + num2 >> 1;
					if (component < data[num * num3])
					{
						num2 = num3 - 1;
					}
					else
					{
						// With width 3 and data {0,31,250, 32,126,600}, component 40 is above
						// record 0's high bound of 31, so the search moves to record 1, where 32
						// <= 40 <= 126. It copies {32,126,600}, widened to doubles, into row.
						if (component <= data[num * num3 + 1])
						{
							Array.Copy(data, num * num3, row, 0, num);
							result = true;
							break;
						}
						i = num3 + 1;
					}
				}
				if (!result)
				{
					Array.Copy(default_data, row, num);
				}
			}
			return result;
		}

		internal int DisableImage(int component)
		{
			int result;
			// findMenuItem must be set before this is called. If it carries no ReduceMemory, the
			// code is returned unchanged.
			if (this.findMenuItem.ReduceMemory != null)
			{
				if (this.copyPath != null)
				{
					component = this.copyPath.OrderComponent(component);
					component = this.findMenuItem.ReduceMemory.SearchToolbar(component);
				}
				// This table lookup runs even when copyPath is null. Negative or out-of-range
				// codes fall through unchanged.
				if (this.testMemory != null && component < this.testMemory.Length && component >= 0)
				{
					result = (int)this.testMemory[component];
				}
				else
				{
					result = component;
				}
			}
			else
			{
				result = component;
			}
			return result;
		}
	}
}
