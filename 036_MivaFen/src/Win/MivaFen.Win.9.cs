/*
 * Builds pieces used to lay out a two-dimensional symbol and its caption text. PluginHelper
 * computes a grid that records which codeword bit goes in each cell. VectorScope appends
 * polynomial check symbols to a codeword array, and MenuItemService derives counts and totals from
 * fixed sizes. PaneLayout is a growable byte buffer, ComponentStack names four directions, and
 * WindowSerializer holds settings that it packs into a flag word. TemplateHelper splits one
 * element string into FNC1 and numeric pieces, each marked with its text direction, and
 * EmulatorOptions orders such elements by direction.
 */
using System;
using System.Collections.Generic;
using System.Text;
using MivaFen.Graphics;
using MivaFen.Graphics.Text;
namespace MivaFen.Win
{
	internal class PluginHelper
	{
		/// <summary>
		/// Set by GetMatrix before any fill helper runs; the private helpers read these and assume
		/// GetMatrix has set them.
		/// </summary>
		private int width;
		private int height;
		/// <summary>
		/// Column-major grid: cell (x, y) lives at x * height + y, with x in 0..width-1 and y in
		/// 0..height-1.
		/// </summary>
		private int[] data;
		internal PluginHelper()
		{
		}
		/// <summary>
		/// Wraps negative coordinates to the far edge. A negative x gains width and shifts y by 4 -
		/// (width + 4) % 8; for width 10 that is 4 - 6, so y drops by 2. A negative y is wrapped
		/// the same way using height, and it may be the result of the x step.
		/// </summary>
		private void SetData(int x, int y, int dataIndex, int val)
		{
			if (x < 0)
			{
				x += this.width;
				y = y + 4 - (this.width + 4) % 8;
			}
			if (y < 0)
			{
				y += this.height;
				x = x + 4 - (this.height + 4) % 8;
			}
			// Encodes codeword and bit as one number: codeword 3, bit 5 gives 35. Codeword numbers
			// start at 1, so every placed cell holds at least 11 and 0 means free.
			this.data[x * this.height + y] = 10 * dataIndex + val;
		}
		/// <summary>
		/// Places the eight bits of one codeword in the 3x3 block ending at (ax, ay), leaving out
		/// (ax-2, ay). Bit 1 goes at (ax-2, ay-2) and bit 8 at (ax, ay). Coordinates that fall off
		/// the grid wrap through SetData.
		/// </summary>
		private void FillTriangle(int ax, int ay, int dataIndex)
		{
			this.SetData(ax - 2, ay - 2, dataIndex, 1);
			this.SetData(ax - 2, ay - 1, dataIndex, 2);
			this.SetData(ax - 1, ay - 2, dataIndex, 3);
			this.SetData(ax - 1, ay - 1, dataIndex, 4);
			this.SetData(ax - 1, ay, dataIndex, 5);
			this.SetData(ax, ay - 2, dataIndex, 6);
			this.SetData(ax, ay - 1, dataIndex, 7);
			this.SetData(ax, ay, dataIndex, 8);
		}
		/// <summary>
		/// Fixed eight-cell pattern for one codeword: x = width-1 at y = 0..2, then (0, height-2),
		/// (0, height-1) and x = 1..3 on row y = height-1.
		/// </summary>
		private void FillTop_Center(int dataIndex)
		{
			this.SetData(this.width - 1, 0, dataIndex, 1);
			this.SetData(this.width - 1, 1, dataIndex, 2);
			this.SetData(this.width - 1, 2, dataIndex, 3);
			this.SetData(0, this.height - 2, dataIndex, 4);
			this.SetData(0, this.height - 1, dataIndex, 5);
			this.SetData(1, this.height - 1, dataIndex, 6);
			this.SetData(2, this.height - 1, dataIndex, 7);
			this.SetData(3, this.height - 1, dataIndex, 8);
		}
		/// <summary>
		/// Fixed pattern: x = width-3..width-1 on y = 0, then x = 0 at y = height-4..height-1, then
		/// (1, height-1).
		/// </summary>
		private void FillTop_Left(int dataIndex)
		{
			this.SetData(this.width - 3, 0, dataIndex, 1);
			this.SetData(this.width - 2, 0, dataIndex, 2);
			this.SetData(this.width - 1, 0, dataIndex, 3);
			this.SetData(0, this.height - 4, dataIndex, 4);
			this.SetData(0, this.height - 3, dataIndex, 5);
			this.SetData(0, this.height - 2, dataIndex, 6);
			this.SetData(0, this.height - 1, dataIndex, 7);
			this.SetData(1, this.height - 1, dataIndex, 8);
		}
		/// <summary>
		/// Fixed pattern: x = width-3..width-1 on y = 0, then (0, height-2), (0, height-1) and x =
		/// 1..3 on y = height-1.
		/// </summary>
		private void FillTop_Right(int dataIndex)
		{
			this.SetData(this.width - 3, 0, dataIndex, 1);
			this.SetData(this.width - 2, 0, dataIndex, 2);
			this.SetData(this.width - 1, 0, dataIndex, 3);
			this.SetData(0, this.height - 2, dataIndex, 4);
			this.SetData(0, this.height - 1, dataIndex, 5);
			this.SetData(1, this.height - 1, dataIndex, 6);
			this.SetData(2, this.height - 1, dataIndex, 7);
			this.SetData(3, this.height - 1, dataIndex, 8);
		}
		/// <summary>
		/// Fixed pattern: the two cells at x = width-1 on the first and last y, then the 2x3 block
		/// x = 0..1, y = height-3..height-1.
		/// </summary>
		private void FillCorner(int dataIndex)
		{
			this.SetData(this.width - 1, 0, dataIndex, 1);
			this.SetData(this.width - 1, this.height - 1, dataIndex, 2);
			this.SetData(0, this.height - 3, dataIndex, 3);
			this.SetData(0, this.height - 2, dataIndex, 4);
			this.SetData(0, this.height - 1, dataIndex, 5);
			this.SetData(1, this.height - 3, dataIndex, 6);
			this.SetData(1, this.height - 2, dataIndex, 7);
			this.SetData(1, this.height - 1, dataIndex, 8);
		}
		/// <summary>
		/// Walks the grid along alternating diagonals and gives each free cell a codeword-bit
		/// value. The special edge patterns are placed when the cursor reaches their trigger
		/// positions. Returns a freshly allocated array on each call, so arrays from earlier calls
		/// are not touched again.
		/// </summary>
		internal int[] GetMatrix(int width, int height)
		{
			this.width = width;
			this.height = height;
			this.data = new int[width * height];
			for (int i = 0; i < width; i++)
			{
				for (int j = 0; j < height; j++)
				{
					this.data[i * height + j] = 0;
				}
			}
			// num is the next codeword number; (num2, num3) is the cursor as (x, y), starting at
			// (4, 0).
			int num = 1;
			int num2 = 4;
			int num3 = 0;
			do
			{
				// Each edge pattern fires at most once, because the cursor passes a trigger
				// position at most once. Each one uses up one codeword number.
				if (num2 == width && num3 == 0)
				{
					this.FillTop_Center(num++);
				}
				// These two conditions cannot both hold: height % 8 == 4 implies height % 4 == 0.
				if (num2 == width - 2 && num3 == 0 && height % 4 != 0)
				{
					this.FillTop_Left(num++);
				}
				if (num2 == width - 2 && num3 == 0 && height % 8 == 4)
				{
					this.FillTop_Right(num++);
				}
				if (num2 == width + 4 && num3 == 2 && height % 8 == 0)
				{
					this.FillCorner(num++);
				}
				// Moves up-left two steps at a time. It places a block only where the cursor is
				// inside the grid and the cell is still 0, so cells already set by an edge pattern
				// are skipped.
				do
				{
					if (num2 < width && num3 >= 0 && this.data[num2 * height + num3] == 0)
					{
						this.FillTriangle(num2, num3, num++);
					}
					num2 -= 2;
					num3 += 2;
				}
				while (num2 >= 0 && num3 < height);
				// Moves to the start of the opposite diagonal, one x and three y further on.
				num2++;
				num3 += 3;
				// Moves down-right, with the same in-range and free-cell checks mirrored.
				do
				{
					if (num2 >= 0 && num3 < height && this.data[num2 * height + num3] == 0)
					{
						this.FillTriangle(num2, num3, num++);
					}
					num2 += 2;
					num3 -= 2;
				}
				while (num2 < width && num3 >= 0);
				// Moves to the start of the next up-left diagonal.
				num2 += 3;
				num3++;
			}
			while (num2 < width || num3 < height);
			// If the walk left the last cell free, that cell and (width-2, height-2) get a raw 1
			// rather than an encoded codeword-bit value.
			if (this.data[width * height - 1] == 0)
			{
				this.data[width * height - 1] = 1;
				this.data[width * height - height - 2] = 1;
			}
			return this.data;
		}
	}
	/// <summary>
	/// Read-only view of eight sizes fixed by the constructor. Several properties return a field
	/// named after a different constructor argument, so match them by the assignments.
	/// </summary>
	internal class MenuItemService
	{
		private int branchCount;
		private int fillValue;
		private int shadowColor;
		private int lineWidth;
		private int borderColor;
		private int halfCutoutLength;
		private int branchFillValue;
		private int branchLineWidth;
		internal int WindowSizeRow
		{
			get
			{
				return this.branchCount;
			}
		}
		internal int WindowSizeColumn
		{
			get
			{
				return this.fillValue;
			}
		}
		internal int NumberBranches
		{
			get
			{
				// Integer division: rows 40 and ShadowColor 10 give (40 - 20) / 10 = 2. A
				// ShadowColor of 0 throws DivideByZeroException.
				return (this.branchCount - 2 * this.shadowColor) / this.shadowColor;
			}
		}
		internal int NumberLeaves
		{
			get
			{
				// Same rule along columns: columns 30 and lineWidth 7 give (30 - 14) / 7 = 2, with
				// the remainder dropped.
				return (this.fillValue - 2 * this.lineWidth) / this.lineWidth;
			}
		}
		internal int LineWidth
		{
			get
			{
				return this.lineWidth;
			}
		}
		internal int ShadowColor
		{
			get
			{
				return this.shadowColor;
			}
		}
		internal int NumberBranchesTotalWidth
		{
			get
			{
				// Continuing the example above: 2 * 10 = 20.
				return this.NumberBranches * this.shadowColor;
			}
		}
		internal int NumberLeavesTotalWidth
		{
			get
			{
				return this.NumberLeaves * this.lineWidth;
			}
		}
		internal int BorderColor
		{
			get
			{
				// Returns the constructor's branchFillValue argument.
				return this.branchFillValue;
			}
		}
		internal int HalfCutoutLength
		{
			get
			{
				return this.halfCutoutLength;
			}
		}
		internal int BranchFillValue
		{
			get
			{
				// Returns the constructor's branchLineWidth argument.
				return this.branchLineWidth;
			}
		}
		internal int BranchBorderColor
		{
			get
			{
				// Returns the constructor's borderColor argument.
				return this.borderColor;
			}
		}
		internal MenuItemService(int windowSizeRow, int windowSizeColumn, int lineWidth, int shadowColor, int branchFillValue, int halfCutoutLength, int branchLineWidth, int borderColor)
		{
			this.branchCount = windowSizeRow;
			this.fillValue = windowSizeColumn;
			this.lineWidth = lineWidth;
			this.shadowColor = shadowColor;
			this.branchFillValue = branchFillValue;
			this.halfCutoutLength = halfCutoutLength;
			this.branchLineWidth = branchLineWidth;
			this.borderColor = borderColor;
		}
	}
	/// <summary>
	/// Byte buffer whose backing array may be longer than the bytes in use.
	/// </summary>
	internal sealed class PaneLayout
	{
		private const int ExpansionSize = 32;
		private byte[] bytes;
		/// <summary>
		/// Number of bytes in use, reported by Length(); the backing array can be longer.
		/// </summary>
		private int capacity;
		internal PaneLayout()
		{
			// No array yet; the first Add allocates 32 bytes.
			this.bytes = null;
			this.capacity = 0;
		}
		internal PaneLayout(int capacity)
		{
			// The in-use count starts at capacity, so Add appends after that many zero bytes.
			this.bytes = new byte[capacity];
			this.capacity = capacity;
		}
		internal PaneLayout(byte[] data)
		{
			// Keeps the caller's array itself, so writes show in it until Add grows the buffer. A
			// null argument throws at Length.
			this.bytes = data;
			this.capacity = this.bytes.Length;
		}
		internal int ReadByte(int index)
		{
			// Masking keeps the result in 0..255.
			return (int)(this.bytes[index] & 255);
		}
		internal void WriteByte(int index, int b)
		{
			// Keeps the low eight bits: 300 is stored as 44.
			this.bytes[index] = (byte)b;
		}
		internal int Length()
		{
			return this.capacity;
		}
		internal bool IsEmpty()
		{
			return this.capacity == 0;
		}
		internal void Add(int dataByte)
		{
			// Grows to the larger of 32 and twice the count: a full 32-byte buffer becomes 64
			// bytes. A count of 0 always triggers Grow, which does nothing if the array is already
			// 32 bytes or longer.
			if (this.capacity == 0 || this.capacity >= this.bytes.Length)
			{
				int minCapacity = Math.Max(ExpansionSize, this.capacity << 1);
				this.Grow(minCapacity);
			}
			this.bytes[this.capacity] = (byte)dataByte;
			this.capacity++;
		}
		internal void Grow(int minCapacity)
		{
			// Only enlarges and copies the old bytes; the in-use count is unchanged, and a smaller
			// minCapacity does nothing.
			if (this.bytes == null || this.bytes.Length < minCapacity)
			{
				byte[] array = new byte[minCapacity];
				if (this.bytes != null)
				{
					Array.Copy(this.bytes, 0, array, 0, this.bytes.Length);
				}
				this.bytes = array;
			}
		}
		/// <summary>
		/// Replaces the contents with a new copy of count bytes starting at pos. It throws if pos +
		/// count runs past data.
		/// </summary>
		internal void ArrayCopy(byte[] data, int pos, int count)
		{
			this.bytes = new byte[count];
			this.capacity = count;
			for (int i = 0; i < count; i++)
			{
				this.bytes[i] = data[pos + i];
			}
		}
	}
	/// <summary>
	/// Four fixed direction instances, each with a Value of 0..3 and a delta.
	/// </summary>
	internal sealed class ComponentStack
	{
		internal static readonly ComponentStack Left = new ComponentStack(0, 1, "Left");
		internal static readonly ComponentStack Up = new ComponentStack(1, 0, "Up");
		internal static readonly ComponentStack Right = new ComponentStack(2, 3, "Right");
		internal static readonly ComponentStack Down = new ComponentStack(3, 2, "Down");
		/// <summary>
		/// Must stay below the four instances, because static fields initialize in text order and
		/// the array would otherwise capture nulls. Index 0 maps to Up, 1 to Left, 2 to Down and 3
		/// to Right.
		/// </summary>
		private static readonly ComponentStack[] OPPOSITE = new ComponentStack[]
		{
			ComponentStack.Up,
			ComponentStack.Left,
			ComponentStack.Down,
			ComponentStack.Right
		};
		private int value;
		/// <summary>
		/// Equals the Value of the instance that ValueOf returns for this instance's Value; for
		/// example, Left has delta 1, and ValueOf(0) is Up, whose Value is 1.
		/// </summary>
		private int delta;
		private string name;
		private ComponentStack(int value, int delta, string name)
		{
			this.value = value;
			this.delta = delta;
			this.name = name;
		}
		internal int Value()
		{
			return this.value;
		}
		internal int GetDelta()
		{
			return this.delta;
		}
		internal string Name()
		{
			return this.name;
		}
		public override string ToString()
		{
			return this.name;
		}
		/// <summary>
		/// Maps 0..3 through OPPOSITE and throws IndexOutOfRangeException for any other value.
		/// </summary>
		internal static ComponentStack ValueOf(int d)
		{
			if (d < 0 || d >= ComponentStack.OPPOSITE.Length)
			{
				throw new IndexOutOfRangeException();
			}
			return ComponentStack.OPPOSITE[d];
		}
	}
	/// <summary>
	/// Reed-Solomon style encoder over the field in symbol: it computes check symbols from
	/// generator polynomials it builds lazily.
	/// </summary>
	internal sealed class VectorScope
	{
		private GroupSettings symbol;
		/// <summary>
		/// Cache of generator polynomials indexed by degree; it only grows, so later calls reuse
		/// earlier products.
		/// </summary>
		private List<ReferenceLayout> polys;
		internal VectorScope(GroupSettings sym)
		{
			this.symbol = sym;
			this.polys = new List<ReferenceLayout>();
			// Degree 0 is the constant polynomial 1.
			this.polys.Add(new ReferenceLayout(sym, new int[]
			{
				1
			}));
		}
		/// <summary>
		/// Extends the cache from its last entry up to the requested degree. Each step multiplies
		/// by the factor with coefficients 1 and symbol.Exp(i - 1), so degree d is the product of d
		/// such factors.
		/// </summary>
		private ReferenceLayout GetPolynomial(int degree)
		{
			if (degree >= this.polys.Count)
			{
				ReferenceLayout polynomial = this.polys[this.polys.Count - 1];
				for (int i = this.polys.Count; i <= degree; i++)
				{
					ReferenceLayout referenceLayout = polynomial.Multiply(new ReferenceLayout(this.symbol, new int[]
					{
						1,
						this.symbol.Exp(i - 1)
					}));
					this.polys.Add(referenceLayout);
					polynomial = referenceLayout;
				}
			}
			return this.polys[degree];
		}
		/// <summary>
		/// Treats the leading entries of to as data and overwrites the last ecNum entries with
		/// check symbols. It returns without changes when ecNum is 0 or no data entries remain.
		/// </summary>
		internal void Encode(int[] to, int ecNum)
		{
			if (ecNum == 0)
			{
				return;
			}
			int num = to.Length - ecNum;
			if (num <= 0)
			{
				return;
			}
			ReferenceLayout polynomial = this.GetPolynomial(ecNum);
			int[] array = new int[num];
			Array.Copy(to, 0, array, 0, num);
			ReferenceLayout referenceLayout = new ReferenceLayout(this.symbol, array);
			// Shifts the data up by ecNum places and divides by the generator. The coefficients of
			// the second element Divide returns become the check symbols.
			int[] coefficients = referenceLayout.MultiplyByMonomial(ecNum, 1).Divide(polynomial)[1].GetCoefficients();
			// A short result is left-padded with zeros. For example, length 8, ecNum 5 and four
			// coefficients give to[3] = 0 and the coefficients in to[4..7].
			int num2 = ecNum - coefficients.Length;
			for (int i = 0; i < num2; i++)
			{
				to[num + i] = 0;
			}
			Array.Copy(coefficients, 0, to, num + num2, coefficients.Length);
		}
	}
	/// <summary>
	/// Settings holder whose constructor supplies defaults; ReduceBookmark derives a flag word from
	/// several of them.
	/// </summary>
	internal class WindowSerializer
	{
		private string splitContext;
		private string cloneXmlFile;
		private string formatConnection;
		private string deleteConfig;
		private double findMenuItem;
		private bool generateMemory;
		private string cloneResource;
		private double[] increaseAssembly;
		private double navigateLine;
		private double copyPath;
		private string testMemory = "ECC200";
		private double navigateEditor;
		private double connectSymbol;
		private double allocateDevice;
		private double selectFunction;
		private double checkBitmap;
		private double unregisterContext;
		private Dictionary<int, double> buildNetwork;
		private double disableImage;
		private double viewActivator;
		private int formatCommand;
		private int replaceStream;
		internal string SplitContext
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
		internal string CloneXmlFile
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
		internal string FormatConnection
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
		internal string DeleteConfig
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
		internal double FindMenuItem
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
		internal string CloneResource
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
		internal double[] IncreaseAssembly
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
		internal double NavigateLine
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
		internal double CopyPath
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
		internal string TestMemory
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
		internal double NavigateEditor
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
		internal double ConnectSymbol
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
		internal double AllocateDevice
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
		internal double SelectFunction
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
		internal double CheckBitmap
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
		internal double UnregisterContext
		{
			get
			{
				return this.unregisterContext;
			}
			set
			{
				this.unregisterContext = value;
			}
		}
		/// <summary>
		/// Returns the one dictionary created in the constructor, so callers fill it in place.
		/// </summary>
		internal Dictionary<int, double> BuildNetwork
		{
			get
			{
				return this.buildNetwork;
			}
		}
		/// <summary>
		/// ORs bits together. The defaults give 4. GenerateMemory set to true with SplitContext
		/// "[FNC1]0101" gives 1 | 4 | 131072 = 131077.
		/// </summary>
		internal int ReduceBookmark
		{
			get
			{
				int num = 0;
				if (this.GenerateMemory)
				{
					num |= 1;
				}
				if (this.TestMemory == "ECC000" || this.TestMemory == "ECC050")
				{
					num |= 32;
				}
				else
				{
					num |= 4;
				}
				if (this.FindMenuItem < 0.0)
				{
					num |= 64;
				}
				// Setting SplitContext to null makes this line throw NullReferenceException; the
				// constructor starts it as empty.
				if (this.SplitContext.IndexOf("[FNC1]") >= 0 || this.SplitContext.EndsWith("<GS>"))
				{
					num |= 131072;
				}
				if (this.DeleteConfig == "Macro05")
				{
					num |= 262144;
				}
				return num;
			}
		}
		internal double DisableImage
		{
			get
			{
				return this.disableImage;
			}
			set
			{
				this.disableImage = value;
			}
		}
		internal double ViewActivator
		{
			get
			{
				return this.viewActivator;
			}
			set
			{
				this.viewActivator = value;
			}
		}
		internal int FormatCommand
		{
			get
			{
				return this.formatCommand;
			}
			set
			{
				this.formatCommand = value;
			}
		}
		internal int ReplaceStream
		{
			get
			{
				return this.replaceStream;
			}
			set
			{
				this.replaceStream = value;
			}
		}
		internal WindowSerializer()
		{
			this.splitContext = "";
			this.cloneXmlFile = "";
			this.formatConnection = "";
			this.deleteConfig = "";
			this.findMenuItem = 0.0;
			this.generateMemory = false;
			this.cloneResource = "";
			this.increaseAssembly = new double[]
			{
				-50.0,
				-200.0,
				1000.0,
				900.0
			};
			this.navigateLine = -100.0;
			this.copyPath = 50.0;
			this.testMemory = "ECC200";
			this.navigateEditor = 700.0;
			this.connectSymbol = 480.0;
			this.allocateDevice = 800.0;
			this.selectFunction = -200.0;
			this.checkBitmap = 0.0;
			this.unregisterContext = 80.0;
			this.buildNetwork = new Dictionary<int, double>();
		}
	}
	/// <summary>
	/// Ordered list of elements; Add decides where each new element goes from its direction and the
	/// direction of the previous one.
	/// </summary>
	internal class EmulatorOptions : StreamTree
	{
		internal EmulatorOptions()
		{
		}
		/// <summary>
		/// Concatenates the element texts from the last element to the first.
		/// </summary>
		public override string Text
		{
			get
			{
				StringBuilder stringBuilder = new StringBuilder();
				for (int num = this.gs1ElementList.Count - 1; num >= 0; num--)
				{
					stringBuilder.Append(this.gs1ElementList[num].Text);
				}
				return stringBuilder.ToString();
			}
		}
		internal override bool StartsWithFNC1
		{
			get
			{
				// Split marks an "[FNC1]" piece with BitmapStream.Unknown, so this reports whether
				// the list opens with such a piece.
				return this.gs1ElementList.Count > 0 && this.gs1ElementList[0].ElementStringCodePoint == BitmapStream.Unknown;
			}
		}
		internal override int FirstHashSection
		{
			get
			{
				// Index of the first non-numeric element, or Count when all are numeric.
				int num = 0;
				while (num < this.gs1ElementList.Count && this.gs1ElementList[num].IsNumeric)
				{
					num++;
				}
				return num;
			}
		}
		internal override int LastHashSection
		{
			get
			{
				// Index of the last non-numeric element, or -1 when all are numeric.
				int num = this.gs1ElementList.Count - 1;
				while (num >= 0 && this.gs1ElementList[num].IsNumeric)
				{
					num--;
				}
				return num;
			}
		}
		internal override StreamTree NewList()
		{
			return new EmulatorOptions();
		}
		internal override double MinimumLength
		{
			get
			{
				// Sums the elements from FirstHashSection to LastHashSection, including numeric
				// ones between them. For [numeric, A, numeric, B, numeric] that covers indexes 1
				// to 3; an all-numeric list gives 0.
				double result = 0.0;
				int lastHashSection = this.LastHashSection;
				for (int i = this.FirstHashSection; i <= lastHashSection; i++)
				{
					result += this.gs1ElementList[i].GetMinimumLength(false);
				}
				return result;
			}
		}
		/// <summary>
		/// A right-to-left element always goes to the front. A left-to-right element goes to the
		/// front when it starts a new run; otherwise it goes after the run so far. Adding L1, L2,
		/// R1, L3 gives [L3, R1, L1, L2].
		/// </summary>
		internal override void Add(AspectSettings gs1Element)
		{
			if (gs1Element.Type == PdfTextDirection.RightToLeft)
			{
				this.gs1ElementList.Insert(0, gs1Element);
			}
			else if (this.allNumericSet == null || this.allNumericSet.Type == PdfTextDirection.RightToLeft)
			{
				this.gs1ElementList.Insert(0, gs1Element);
				this.allNumericSetIdx = 1;
			}
			else
			{
				this.gs1ElementList.Insert(this.allNumericSetIdx, gs1Element);
				this.allNumericSetIdx++;
			}
			this.allNumericSet = gs1Element;
		}
	}
	internal class TemplateHelper : AspectSettings
	{
		private List<StreamStack> gs1ElementStringList;
		private List<BuilderCollection> stringCodePoints;
		/// <summary>
		/// Prepares runs and per-run code points once, so Split and GetMinimumLength do no shaping
		/// work. font must be a PdfUnicodeTrueTypeFont or the cast below throws.
		/// </summary>
		internal TemplateHelper(string elementString, PdfFont font, PdfTextDirection type) : base(elementString, font)
		{
			this.type = type;
			// Each "[FNC1]" becomes one "-" and parentheses are dropped: "(01)123[FNC1]" becomes
			// "01123-".
			string text = elementString.Replace("[FNC1]", "-").Replace("(", "").Replace(")", "");
			List<FunctionSite> list = null;
			int[] array = QueueContext.ConvertStringToCodepoints(text);
			// Mixed-direction text is reordered into runs, with the base direction taken from
			// type; other text becomes a single left-to-right run.
			if (WindowInfo.IsBidi(array))
			{
				StubTable stubTable = StubTable.AddRTLMarkers(array, (type == PdfTextDirection.RightToLeft) ? ContextLayout.RTL : ContextLayout.LTR);
				WindowInfo.CalcEmbeddingLevel(stubTable);
				list = WindowInfo.Sort(stubTable, type);
			}
			else
			{
				FunctionSite functionSite = new FunctionSite();
				functionSite.Direction = PdfTextDirection.LeftToRight;
				functionSite.Codepoints = array;
				list = new List<FunctionSite>();
				list.Add(functionSite);
			}
			PdfUnicodeTrueTypeFont pdfUnicodeTrueTypeFont = (PdfUnicodeTrueTypeFont)font;
			this.stringCodePoints = new List<BuilderCollection>();
			PathOptions pathOptions = new PathOptions();
			// gs1ElementStringList and stringCodePoints are filled in step, and Split pairs their
			// entries by index.
			this.gs1ElementStringList = PackageOptions.Partition(list);
			for (int i = 0; i < this.gs1ElementStringList.Count; i++)
			{
				BuilderCollection builderCollection = pathOptions.GetCodepoints(this.gs1ElementStringList[i].Value, pdfUnicodeTrueTypeFont, this.gs1ElementStringList[i].Text.Direction, this.gs1ElementStringList[i].Text.DisableSubstitution);
				this.stringCodePoints.Add(builderCollection);
			}
			this.ElementStringCodePoint = BitmapStream.Text;
		}
		/// <summary>
		/// Turns each run into one element per code-point subset, taking numeric strings in order
		/// for the subsets that are not FNC1.
		/// </summary>
		internal override List<AspectSettings> Split()
		{
			List<AspectSettings> list = new List<AspectSettings>();
			for (int i = 0; i < this.gs1ElementStringList.Count; i++)
			{
				List<BuilderCollection> subSets = this.stringCodePoints[i].GetSubSets();
				StreamStack streamStack = this.gs1ElementStringList[i];
				string[] array = streamStack.GetAllNumericSubSets();
				// The numeric strings of a right-to-left run are reversed so they line up with its
				// subsets.
				if (streamStack.Text.Direction == PaneService.RightToLeft)
				{
					string[] array2 = new string[array.Length];
					for (int j = array.Length - 1; j >= 0; j--)
					{
						array2[array.Length - j - 1] = array[j];
					}
					array = array2;
				}
				int num = 0;
				for (int k = 0; k < subSets.Count; k++)
				{
					DirectoryStream gs1Element;
					if (subSets[k].IsFnc1)
					{
						// An FNC1 subset that starts with a space (32) gets empty text and
						// BitmapStream.First; any other gets "[FNC1]" and BitmapStream.Unknown.
						gs1Element = new DirectoryStream((subSets[k].SetCodePoints[0] == 32) ? "" : "[FNC1]", subSets[k], this.Font);
						gs1Element.ElementStringCodePoint = ((subSets[k].SetCodePoints[0] == 32) ? BitmapStream.First : BitmapStream.Unknown);
					}
					else
					{
						// Needs at least as many numeric strings as non-FNC1 subsets, or indexing
						// the array throws.
						gs1Element = new DirectoryStream(array[num], subSets[k], this.Font);
						num++;
					}
					gs1Element.Type = ((streamStack.Text.Direction == PaneService.LeftToRight) ? PdfTextDirection.LeftToRight : PdfTextDirection.RightToLeft);
					list.Add(gs1Element);
				}
			}
			return list;
		}
		internal override void EnsureEqualParity(char[] partition)
		{
			// Drops leading single-code-point entries until one holds code point 0 or an entry has
			// more than one code point.
			while (this.stringCodePoints.Count > 0 && this.stringCodePoints[0].SetCodePoints.Length == 1)
			{
				if (this.stringCodePoints[0].SetCodePoints[0] == 0)
				{
					return;
				}
				this.stringCodePoints.RemoveAt(0);
			}
		}
		internal override void EliminateXssaStrings(char[] codePoints)
		{
			// Drops trailing single-code-point entries whose code point is not 0, stopping at the
			// first entry that fails this test.
			while (this.stringCodePoints.Count > 0 && this.stringCodePoints[this.stringCodePoints.Count - 1].SetCodePoints.Length == 1 && this.stringCodePoints[this.stringCodePoints.Count - 1].SetCodePoints[0] != 0)
			{
				this.stringCodePoints.RemoveAt(this.stringCodePoints.Count - 1);
			}
		}
		internal override double GetMinimumLength(bool includeAI)
		{
			double num = 0.0;
			PdfUnicodeTrueTypeFont pdfUnicodeTrueTypeFont = (PdfUnicodeTrueTypeFont)this.Font;
			// Rescales font units to a 1000-unit scale. Quiet widths summing to 2048 with Grid
			// 2048, Size 12 and HorizontalScaling 100 give 1000 * 12 / 1000 * 100 / 100 = 12.
			double num2 = 1000.0 / (double)pdfUnicodeTrueTypeFont.Grid;
			for (int i = 0; i < this.stringCodePoints.Count; i++)
			{
				num += this.stringCodePoints[i].QuietZoneWidth;
			}
			return num * num2 * this.Font.Size / 1000.0 * this.Font.HorizontalScaling / 100.0;
		}
	}
}
