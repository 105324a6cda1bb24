/*
 * Builds a text-lookup table from values that ConfigSetDomainLoader.ReplaceFile returns for fixed
 * offsets. ClosePartition runs the base setup first, then sets the flags, fills the jagged
 * nodePosition grid, and adds 38 PaneLayout entries to the inherited windowPosition table.
 * SortMemory later reads those entries back by the keys listed in keywordsToken. It reduces their
 * DetachDirectory values to a row and column in nodePosition and returns the one character found
 * there. ClosePartition must therefore run before SortMemory, which otherwise indexes a null grid.
 */
namespace MivaFen.Inspector
{
	public class TextFileTree : ContextService
	{
		/// <summary>
		/// A jagged grid of characters that SortMemory reads by row x and column z; it stays null
		/// until ClosePartition runs.
		/// </summary>
		private char[][] nodePosition = null;

		public TextFileTree()
		{
		}

		public TextFileTree(string logID) : base(logID)
		{
		}

		/// <summary>
		/// Same pattern as NewClearedBlock but for a char row: the length is read at lengthOffset,
		/// the row is handed to ClearFile with dataOffset, and the same array is returned.
		/// </summary>
		private static char[] NewRow(int lengthOffset, int dataOffset)
		{
			char[] row = new char[ConfigSetDomainLoader.ReplaceFile(lengthOffset)];
			ConfigSetDomainLoader.ClearFile(row, dataOffset);
			return row;
		}

		private static byte[] NewClearedBlock(int lengthOffset, int dataOffset)
		{
			byte[] block = new byte[ConfigSetDomainLoader.ReplaceFile(lengthOffset)];
			ConfigSetDomainLoader.ClearFile(block, dataOffset);
			return block;
		}

		// entryOffsets holds pairs of (index offset, value offset)
		private static byte[] NewBlock(int lengthOffset, params int[] entryOffsets)
		{
			// Every byte not named by a pair stays 0.
			byte[] block = new byte[ConfigSetDomainLoader.ReplaceFile(lengthOffset)];
			// The i + 1 bound drops a trailing unpaired offset. With four offsets, the loop runs
			// for i = 0 and i = 2 and sets two bytes. With two offsets it sets one byte. If two
			// pairs name the same index, the later value wins.
			for (int i = 0; i + 1 < entryOffsets.Length; i += 2)
				block[ConfigSetDomainLoader.ReplaceFile(entryOffsets[i])] = (byte)ConfigSetDomainLoader.ReplaceFile(entryOffsets[i + 1]);
			return block;
		}

		protected override void ClosePartition()
		{
			// The base setup runs first, so any value it gives these fields or windowPosition keys
			// is replaced by the assignments below.
			base.ClosePartition();

			this.outputList = (char)ConfigSetDomainLoader.ReplaceFile(1278268);
			this.firstPath = (char)ConfigSetDomainLoader.ReplaceFile(1278272);
			this.activeCancel = ConfigSetDomainLoader.ReplaceFile(1278276) != 0;
			this.managerCount = TextFileTokenDomainLoader.CloneDialog(49227);

			// The outer length is read from the table, and only six rows are assigned; any row
			// index not named below stays null, and SortMemory throws if it lands on one.
			this.nodePosition = new char[ConfigSetDomainLoader.ReplaceFile(1278280)][];
			this.nodePosition[ConfigSetDomainLoader.ReplaceFile(1278284)] = NewRow(1278288, 1278292);
			this.nodePosition[ConfigSetDomainLoader.ReplaceFile(1278305)] = NewRow(1278309, 1278313);
			this.nodePosition[ConfigSetDomainLoader.ReplaceFile(1278326)] = NewRow(1278330, 1278334);
			this.nodePosition[ConfigSetDomainLoader.ReplaceFile(1278347)] = NewRow(1278351, 1278355);
			this.nodePosition[ConfigSetDomainLoader.ReplaceFile(1278368)] = NewRow(1278372, 1278376);
			this.nodePosition[ConfigSetDomainLoader.ReplaceFile(1278389)] = NewRow(1278393, 1278397);
			// Each PaneLayout gets a key character, an int that SortMemory reads back through
			// DetachDirectory, and a byte block. Six of these entries carry two preset bytes from
			// NewBlock, the last two carry one, and the rest get cleared blocks.
			base.windowPosition[(char)ConfigSetDomainLoader.ReplaceFile(1278410)] = new PaneLayout((char)ConfigSetDomainLoader.ReplaceFile(1278414), ConfigSetDomainLoader.ReplaceFile(1278418), NewBlock(1278422, 1278426, 1278430, 1278434, 1278438));
			base.windowPosition[(char)ConfigSetDomainLoader.ReplaceFile(1278442)] = new PaneLayout((char)ConfigSetDomainLoader.ReplaceFile(1278446), ConfigSetDomainLoader.ReplaceFile(1278450), NewClearedBlock(1278454, 1278458));
			base.windowPosition[(char)ConfigSetDomainLoader.ReplaceFile(1278463)] = new PaneLayout((char)ConfigSetDomainLoader.ReplaceFile(1278467), ConfigSetDomainLoader.ReplaceFile(1278471), NewClearedBlock(1278475, 1278479));
			base.windowPosition[(char)ConfigSetDomainLoader.ReplaceFile(1278484)] = new PaneLayout((char)ConfigSetDomainLoader.ReplaceFile(1278488), ConfigSetDomainLoader.ReplaceFile(1278492), NewClearedBlock(1278496, 1278500));
			base.windowPosition[(char)ConfigSetDomainLoader.ReplaceFile(1278505)] = new PaneLayout((char)ConfigSetDomainLoader.ReplaceFile(1278509), ConfigSetDomainLoader.ReplaceFile(1278513), NewClearedBlock(1278517, 1278521));
			base.windowPosition[(char)ConfigSetDomainLoader.ReplaceFile(1278526)] = new PaneLayout((char)ConfigSetDomainLoader.ReplaceFile(1278530), ConfigSetDomainLoader.ReplaceFile(1278534), NewClearedBlock(1278538, 1278542));
			base.windowPosition[(char)ConfigSetDomainLoader.ReplaceFile(1278547)] = new PaneLayout((char)ConfigSetDomainLoader.ReplaceFile(1278551), ConfigSetDomainLoader.ReplaceFile(1278555), NewClearedBlock(1278559, 1278563));
			base.windowPosition[(char)ConfigSetDomainLoader.ReplaceFile(1278568)] = new PaneLayout((char)ConfigSetDomainLoader.ReplaceFile(1278572), ConfigSetDomainLoader.ReplaceFile(1278576), NewBlock(1278580, 1278584, 1278588, 1278592, 1278596));
			base.windowPosition[(char)ConfigSetDomainLoader.ReplaceFile(1278600)] = new PaneLayout((char)ConfigSetDomainLoader.ReplaceFile(1278604), ConfigSetDomainLoader.ReplaceFile(1278608), NewClearedBlock(1278612, 1278616));
			base.windowPosition[(char)ConfigSetDomainLoader.ReplaceFile(1278621)] = new PaneLayout((char)ConfigSetDomainLoader.ReplaceFile(1278625), ConfigSetDomainLoader.ReplaceFile(1278629), NewClearedBlock(1278633, 1278637));
			base.windowPosition[(char)ConfigSetDomainLoader.ReplaceFile(1278642)] = new PaneLayout((char)ConfigSetDomainLoader.ReplaceFile(1278646), ConfigSetDomainLoader.ReplaceFile(1278650), NewClearedBlock(1278654, 1278658));
			base.windowPosition[(char)ConfigSetDomainLoader.ReplaceFile(1278663)] = new PaneLayout((char)ConfigSetDomainLoader.ReplaceFile(1278667), ConfigSetDomainLoader.ReplaceFile(1278671), NewClearedBlock(1278675, 1278679));
			base.windowPosition[(char)ConfigSetDomainLoader.ReplaceFile(1278684)] = new PaneLayout((char)ConfigSetDomainLoader.ReplaceFile(1278688), ConfigSetDomainLoader.ReplaceFile(1278692), NewClearedBlock(1278696, 1278700));
			base.windowPosition[(char)ConfigSetDomainLoader.ReplaceFile(1278705)] = new PaneLayout((char)ConfigSetDomainLoader.ReplaceFile(1278709), ConfigSetDomainLoader.ReplaceFile(1278713), NewClearedBlock(1278717, 1278721));
			base.windowPosition[(char)ConfigSetDomainLoader.ReplaceFile(1278726)] = new PaneLayout((char)ConfigSetDomainLoader.ReplaceFile(1278730), ConfigSetDomainLoader.ReplaceFile(1278734), NewBlock(1278738, 1278742, 1278746, 1278750, 1278754));
			base.windowPosition[(char)ConfigSetDomainLoader.ReplaceFile(1278758)] = new PaneLayout((char)ConfigSetDomainLoader.ReplaceFile(1278762), ConfigSetDomainLoader.ReplaceFile(1278766), NewClearedBlock(1278770, 1278774));
			base.windowPosition[(char)ConfigSetDomainLoader.ReplaceFile(1278779)] = new PaneLayout((char)ConfigSetDomainLoader.ReplaceFile(1278783), ConfigSetDomainLoader.ReplaceFile(1278787), NewClearedBlock(1278791, 1278795));
			base.windowPosition[(char)ConfigSetDomainLoader.ReplaceFile(1278800)] = new PaneLayout((char)ConfigSetDomainLoader.ReplaceFile(1278804), ConfigSetDomainLoader.ReplaceFile(1278808), NewClearedBlock(1278812, 1278816));
			base.windowPosition[(char)ConfigSetDomainLoader.ReplaceFile(1278821)] = new PaneLayout((char)ConfigSetDomainLoader.ReplaceFile(1278825), ConfigSetDomainLoader.ReplaceFile(1278829), NewClearedBlock(1278833, 1278837));
			base.windowPosition[(char)ConfigSetDomainLoader.ReplaceFile(1278842)] = new PaneLayout((char)ConfigSetDomainLoader.ReplaceFile(1278846), ConfigSetDomainLoader.ReplaceFile(1278850), NewClearedBlock(1278854, 1278858));
			base.windowPosition[(char)ConfigSetDomainLoader.ReplaceFile(1278863)] = new PaneLayout((char)ConfigSetDomainLoader.ReplaceFile(1278867), ConfigSetDomainLoader.ReplaceFile(1278871), NewClearedBlock(1278875, 1278879));
			base.windowPosition[(char)ConfigSetDomainLoader.ReplaceFile(1278884)] = new PaneLayout((char)ConfigSetDomainLoader.ReplaceFile(1278888), ConfigSetDomainLoader.ReplaceFile(1278892), NewBlock(1278896, 1278900, 1278904, 1278908, 1278912));
			base.windowPosition[(char)ConfigSetDomainLoader.ReplaceFile(1278916)] = new PaneLayout((char)ConfigSetDomainLoader.ReplaceFile(1278920), ConfigSetDomainLoader.ReplaceFile(1278924), NewClearedBlock(1278928, 1278932));
			base.windowPosition[(char)ConfigSetDomainLoader.ReplaceFile(1278937)] = new PaneLayout((char)ConfigSetDomainLoader.ReplaceFile(1278941), ConfigSetDomainLoader.ReplaceFile(1278945), NewClearedBlock(1278949, 1278953));
			base.windowPosition[(char)ConfigSetDomainLoader.ReplaceFile(1278958)] = new PaneLayout((char)ConfigSetDomainLoader.ReplaceFile(1278962), ConfigSetDomainLoader.ReplaceFile(1278966), NewClearedBlock(1278970, 1278974));
			base.windowPosition[(char)ConfigSetDomainLoader.ReplaceFile(1278979)] = new PaneLayout((char)ConfigSetDomainLoader.ReplaceFile(1278983), ConfigSetDomainLoader.ReplaceFile(1278987), NewClearedBlock(1278991, 1278995));
			base.windowPosition[(char)ConfigSetDomainLoader.ReplaceFile(1279000)] = new PaneLayout((char)ConfigSetDomainLoader.ReplaceFile(1279004), ConfigSetDomainLoader.ReplaceFile(1279008), NewClearedBlock(1279012, 1279016));
			base.windowPosition[(char)ConfigSetDomainLoader.ReplaceFile(1279021)] = new PaneLayout((char)ConfigSetDomainLoader.ReplaceFile(1279025), ConfigSetDomainLoader.ReplaceFile(1279029), NewClearedBlock(1279033, 1279037));
			base.windowPosition[(char)ConfigSetDomainLoader.ReplaceFile(1279042)] = new PaneLayout((char)ConfigSetDomainLoader.ReplaceFile(1279046), ConfigSetDomainLoader.ReplaceFile(1279050), NewBlock(1279054, 1279058, 1279062, 1279066, 1279070));
			base.windowPosition[(char)ConfigSetDomainLoader.ReplaceFile(1279074)] = new PaneLayout((char)ConfigSetDomainLoader.ReplaceFile(1279078), ConfigSetDomainLoader.ReplaceFile(1279082), NewClearedBlock(1279086, 1279090));
			base.windowPosition[(char)ConfigSetDomainLoader.ReplaceFile(1279095)] = new PaneLayout((char)ConfigSetDomainLoader.ReplaceFile(1279099), ConfigSetDomainLoader.ReplaceFile(1279103), NewClearedBlock(1279107, 1279111));
			base.windowPosition[(char)ConfigSetDomainLoader.ReplaceFile(1279116)] = new PaneLayout((char)ConfigSetDomainLoader.ReplaceFile(1279120), ConfigSetDomainLoader.ReplaceFile(1279124), NewClearedBlock(1279128, 1279132));
			base.windowPosition[(char)ConfigSetDomainLoader.ReplaceFile(1279137)] = new PaneLayout((char)ConfigSetDomainLoader.ReplaceFile(1279141), ConfigSetDomainLoader.ReplaceFile(1279145), NewClearedBlock(1279149, 1279153));
			base.windowPosition[(char)ConfigSetDomainLoader.ReplaceFile(1279158)] = new PaneLayout((char)ConfigSetDomainLoader.ReplaceFile(1279162), ConfigSetDomainLoader.ReplaceFile(1279166), NewClearedBlock(1279170, 1279174));
			base.windowPosition[(char)ConfigSetDomainLoader.ReplaceFile(1279179)] = new PaneLayout((char)ConfigSetDomainLoader.ReplaceFile(1279183), ConfigSetDomainLoader.ReplaceFile(1279187), NewClearedBlock(1279191, 1279195));
			base.windowPosition[(char)ConfigSetDomainLoader.ReplaceFile(1279200)] = new PaneLayout((char)ConfigSetDomainLoader.ReplaceFile(1279204), ConfigSetDomainLoader.ReplaceFile(1279208), NewBlock(1279212, 1279216, 1279220, 1279224, 1279228));
			base.windowPosition[(char)ConfigSetDomainLoader.ReplaceFile(1279232)] = new PaneLayout((char)ConfigSetDomainLoader.ReplaceFile(1279236), ConfigSetDomainLoader.ReplaceFile(1279240), NewBlock(1279244, 1279248, 1279252));
			base.windowPosition[(char)ConfigSetDomainLoader.ReplaceFile(1279256)] = new PaneLayout((char)ConfigSetDomainLoader.ReplaceFile(1279260), ConfigSetDomainLoader.ReplaceFile(1279264), NewBlock(1279268, 1279272, 1279276));
		}

		/// <summary>
		/// Returns null when activeCancel is false. Otherwise it sums the high part (a right shift)
		/// and the low part (a mask) of DetachDirectory for each keyed PaneLayout into x and z. It
		/// reduces both with a modulus and returns a new char array with one slot set to
		/// nodePosition[x][z]. All other slots of that array stay '\0'.
		/// </summary>
		internal protected override char[] SortMemory()
		{
			if (this.activeCancel)
			{
				char[] output = new char[ConfigSetDomainLoader.ReplaceFile(1279280)];
				int x = ConfigSetDomainLoader.ReplaceFile(1279284);
				int z = ConfigSetDomainLoader.ReplaceFile(1279288);
				// Both the start index and the step are read from the table, so with a step of 2
				// only every other key in keywordsToken is visited; if keywordsToken is empty, x
				// and z keep their starting values.
				for (int i = ConfigSetDomainLoader.ReplaceFile(1279292); i < this.keywordsToken.Length; i += ConfigSetDomainLoader.ReplaceFile(1279304))
				{
					// The cast needs every visited key to map to a PaneLayout; an entry of any
					// other type throws InvalidCastException.
					PaneLayout symb = (PaneLayout)this.windowPosition[this.keywordsToken[i]];
					x += (symb.DetachDirectory >> ConfigSetDomainLoader.ReplaceFile(1279296));
					z += (symb.DetachDirectory & ConfigSetDomainLoader.ReplaceFile(1279300));
				}

				// C# % keeps the sign of the dividend, so the sums must be non-negative for x and
				// z to index the grid. For example, with a modulus of 6, a sum of 13 gives row 1,
				// while a sum of -13 gives -1 and throws.
				x %= ConfigSetDomainLoader.ReplaceFile(1279308);
				z %= ConfigSetDomainLoader.ReplaceFile(1279312);
				// x must land on a row that ClosePartition filled, and z must be less than that
				// row's length, or the lookup throws.
				output[ConfigSetDomainLoader.ReplaceFile(1279316)] = this.nodePosition[x][z];
				return output;
			}
			else
				return null;
		}
	}
}
