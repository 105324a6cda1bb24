/*
 * A grid stored as a jagged array, one array per row, built on ProjectManager<T>. T = byte keeps
 * the channels as separate bytes, and any other T follows the int path, where each element is one
 * packed value. The base constructor takes the buffer; when none is given, IncreaseAssistant
 * allocates one through the base. ShowEditor fills every element with one colour. ShowMenu
 * rewrites the byte order of every pixel and, when RebuildBookmark is set, first mixes pixels by
 * their alpha value. UncheckControl builds a new grid and can copy a window into it. FreeSolution
 * and SplitSymbol write reordered rows to a stream or a caller buffer.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.IO;

namespace MivaFen.Inspector
{
	/// <summary>
	/// Defines generic 2D array. The class allows implementation of 2D arrays with underlying memory represented as array of rows with logical coordinates of values set independently of memory layout of underlying buffer.
	/// </summary>
	[SuppressMessage("Microsoft.Naming", "CA1710:IdentifiersShouldHaveCorrectSuffix")]
	public class NodeDictionary<T> : ProjectManager<T> where T : struct
	{
		#region Constructors

		/// <summary>
		/// Initializes Grid class.
		/// </summary>
		/// <param name="width">Logical width of values.</param>
		/// <param name="height">Logical height of values.</param>
		public NodeDictionary(int width, int height)
			: this(ConfigSetDomainLoader.ReplaceFile(26528), ConfigSetDomainLoader.ReplaceFile(26532), width, height)
		{
		}

		/// <summary>
		/// Initializes Grid class.
		/// </summary>
		public NodeDictionary()
			: this(ConfigSetDomainLoader.ReplaceFile(26536), ConfigSetDomainLoader.ReplaceFile(26540), ConfigSetDomainLoader.ReplaceFile(26544), ConfigSetDomainLoader.ReplaceFile(26548))
		{
		}

		/// <summary>
		/// A null jagged buffer tells the main constructor to allocate rows through
		/// IncreaseAssistant.
		/// </summary>
		internal NodeDictionary(int x, int y, int width, int height)
			: this((T[][]) null, x, y, width, height)
		{
		}

		/// <exclude />
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal NodeDictionary(T[][] buffer, int x, int y, int width, int height) : base(buffer, x, y, width, height)
		{
            // Any T other than byte takes the else branch. Unlike the flat grids, no unsupported
            // type is rejected here. managerPosition is the per-pixel multiplier that
            // DisableEditor applies to width.
            if (typeof(T) == typeof(byte))
            {
                lineEnabled = (BuilderSettings)ConfigSetDomainLoader.ReplaceFile(26552);
                managerPosition = ConfigSetDomainLoader.ReplaceFile(26556);
            }
            else
            {
                lineEnabled = (BuilderSettings)ConfigSetDomainLoader.ReplaceFile(26560);
                managerPosition = ConfigSetDomainLoader.ReplaceFile(26564);
            }

			// Rows are allocated only when no buffer was passed. A supplied buffer is kept as the
			// base received it.
			if (buffer == null)
			{
				IncreaseAssistant(x, y, width, height);
			}
			// A nonzero loaded value enables cancelEnabled.
			cancelEnabled = ConfigSetDomainLoader.ReplaceFile(26568) != 0;

			logMap = ConfigSetDomainLoader.ReplaceFile(26572);
		}

		#endregion

		#region Methods

		/// <summary>
		/// Adds nothing to the base; it only passes the logical rectangle through.
		/// </summary>
		internal override void IncreaseAssistant(int x, int y, int width, int height)
		{
			base.IncreaseAssistant(x, y, width, height);
		}

        /// <exclude />
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void ShowEditor(byte red, byte green, byte blue, byte alpha)
        {
            // On the byte path, each step through a row writes red, green, blue and alpha at i and
            // at three loaded offsets. The stride comes from a loaded value.
            if (typeof(T) == typeof(byte))
            {
                byte[][] rows = ConnectDirectory as byte[][];
                for (int line = ConfigSetDomainLoader.ReplaceFile(26020); line < rows.Length; line += ConfigSetDomainLoader.ReplaceFile(26044))
                {
                    byte[] row = rows[line];
                    for (int i = ConfigSetDomainLoader.ReplaceFile(26024); i < row.Length; i += ConfigSetDomainLoader.ReplaceFile(26040))
                    {
                        row[i] = red;
                        row[i + ConfigSetDomainLoader.ReplaceFile(26028)] = green;
                        row[i + ConfigSetDomainLoader.ReplaceFile(26032)] = blue;
                        row[i + ConfigSetDomainLoader.ReplaceFile(26036)] = alpha;
                    }
                }
            }
            else
            {
                // The four bytes are merged into one int by shifting each one and adding the
                // results. Every element of every row then gets that same value.
                int color = (alpha << ConfigSetDomainLoader.ReplaceFile(26048)) + (red << ConfigSetDomainLoader.ReplaceFile(26052)) + (green << ConfigSetDomainLoader.ReplaceFile(26056)) + blue;
                int[][] rows = ConnectDirectory as int[][];
                for (int line = ConfigSetDomainLoader.ReplaceFile(26060); line < rows.Length; line += ConfigSetDomainLoader.ReplaceFile(26072))
                {
                    int[] row = rows[line];
                    for (int i = ConfigSetDomainLoader.ReplaceFile(26064); i < row.Length; i += ConfigSetDomainLoader.ReplaceFile(26068))
                    {
                        row[i] = color;
                    }
                }
            }
        }

		internal override void ShowMenu()
		{
			if (typeof(T) == typeof(byte))
			{
				byte[][] rows = ConnectDirectory as byte[][];
				// RebuildBookmark chooses between two paths: alpha-weighted mixing plus
				// reordering, or plain reordering.
				if (RebuildBookmark)
				{
					for (int line = ConfigSetDomainLoader.ReplaceFile(26076); line < rows.Length; line += ConfigSetDomainLoader.ReplaceFile(26168))
					{
						byte[] row = rows[line];
						for (int i = ConfigSetDomainLoader.ReplaceFile(26080); i < row.Length; i += ConfigSetDomainLoader.ReplaceFile(26164))
						{
							// The byte at a loaded offset acts as the weight. Values at or above a
							// loaded threshold are only reordered. Below it, one loaded value sets
							// all four bytes to a constant and any other value is mixed.
							byte alpha = row[i + ConfigSetDomainLoader.ReplaceFile(26084)];
							if (alpha < ConfigSetDomainLoader.ReplaceFile(26088))
							{
								if (alpha == ConfigSetDomainLoader.ReplaceFile(26092))
								{
									byte value = (byte) ConfigSetDomainLoader.ReplaceFile(26108);
									row[i + ConfigSetDomainLoader.ReplaceFile(26104)] = value;
									row[i + ConfigSetDomainLoader.ReplaceFile(26100)] = value;
									row[i + ConfigSetDomainLoader.ReplaceFile(26096)] = value;
									row[i] = value;
								}
								else
								{
									byte first = row[i];
									byte second = row[i + ConfigSetDomainLoader.ReplaceFile(26112)];
									byte third = row[i + ConfigSetDomainLoader.ReplaceFile(26116)];
									// Each channel becomes (alpha * channel + (K - alpha) * M) >>
									// s, with K, M and s loaded. That is a weighted mix of the
									// channel and a fixed M. For example, if alpha were half of K,
									// the sum before the shift would be half channel and half M.
									int offset = (ConfigSetDomainLoader.ReplaceFile(26120) - alpha) * ConfigSetDomainLoader.ReplaceFile(26124);
									first = (byte) (alpha * first + offset >> ConfigSetDomainLoader.ReplaceFile(26128));
									second = (byte) (alpha * second + offset >> ConfigSetDomainLoader.ReplaceFile(26132));
									third = (byte) (alpha * third + offset >> ConfigSetDomainLoader.ReplaceFile(26136));
									// The mixed first and third values are stored in each other's
									// places, so mixing also reorders them. The fourth slot is set
									// to a constant.
									row[i] = third;
									row[i + ConfigSetDomainLoader.ReplaceFile(26140)] = second;
									row[i + ConfigSetDomainLoader.ReplaceFile(26144)] = first;
									row[i + ConfigSetDomainLoader.ReplaceFile(26148)] = (byte) ConfigSetDomainLoader.ReplaceFile(26152);
								}
							}
							else
							{
								// Pixels at or above the threshold only move: row[i] goes to one
								// offset and another offset's byte comes into i.
								byte swap = row[i + ConfigSetDomainLoader.ReplaceFile(26156)];
								row[i + ConfigSetDomainLoader.ReplaceFile(26160)] = row[i];
								row[i] = swap;
							}
						}
					}
				}
				else
				{
					for (int line = ConfigSetDomainLoader.ReplaceFile(26172); line < rows.Length; line += ConfigSetDomainLoader.ReplaceFile(26192))
					{
						byte[] row = rows[line];
						for (int i = ConfigSetDomainLoader.ReplaceFile(26176); i < row.Length; i += ConfigSetDomainLoader.ReplaceFile(26188))
						{
							byte swap = row[i + ConfigSetDomainLoader.ReplaceFile(26180)];
							row[i + ConfigSetDomainLoader.ReplaceFile(26184)] = row[i];
							row[i] = swap;
						}
					}
				}
			}
			else
			{
				// On the int path each element is unpacked into four bytes by shifting and
				// masking. The cast to byte keeps the low eight bits.
				int[][] rows = ConnectDirectory as int[][];
				if (RebuildBookmark)
				{
					for (int line = ConfigSetDomainLoader.ReplaceFile(26196); line < rows.Length; line += ConfigSetDomainLoader.ReplaceFile(26280))
					{
						int[] row = rows[line];
						for (int i = ConfigSetDomainLoader.ReplaceFile(26200); i < row.Length; i += ConfigSetDomainLoader.ReplaceFile(26276))
						{
							byte first = (byte) (row[i] >> ConfigSetDomainLoader.ReplaceFile(26204) & ConfigSetDomainLoader.ReplaceFile(26208));
							byte second = (byte) (row[i] >> ConfigSetDomainLoader.ReplaceFile(26212) & ConfigSetDomainLoader.ReplaceFile(26216));
							byte third = (byte) (row[i] & ConfigSetDomainLoader.ReplaceFile(26220));
							byte alpha = (byte) (row[i] >> ConfigSetDomainLoader.ReplaceFile(26224));
							if (alpha < ConfigSetDomainLoader.ReplaceFile(26228))
							{
								if (alpha == ConfigSetDomainLoader.ReplaceFile(26232))
								{
									byte value = (byte) ConfigSetDomainLoader.ReplaceFile(26236);
									third = value;
									second = value;
									first = value;
								}
								else
								{
									int offset = (ConfigSetDomainLoader.ReplaceFile(26240) - alpha) * ConfigSetDomainLoader.ReplaceFile(26244);
									first = (byte) (alpha * first + offset >> ConfigSetDomainLoader.ReplaceFile(26248));
									second = (byte) (alpha * second + offset >> ConfigSetDomainLoader.ReplaceFile(26252));
									third = (byte) (alpha * third + offset >> ConfigSetDomainLoader.ReplaceFile(26256));
								}
							}
							// Every element is repacked, including those that were not mixed.
							// third and first swap shift positions, and a loaded constant is added
							// in place of the alpha value that was read.
							row[i] = (third << ConfigSetDomainLoader.ReplaceFile(26260)) + (second << ConfigSetDomainLoader.ReplaceFile(26264)) + (first << ConfigSetDomainLoader.ReplaceFile(26268)) + ConfigSetDomainLoader.ReplaceFile(26272);
						}
					}
				}
				else
				{
					// Without mixing, the four fields are repacked in a new order. alpha is added
					// unshifted, so it ends up in the low bits.
					for (int line = ConfigSetDomainLoader.ReplaceFile(26284); line < rows.Length; line += ConfigSetDomainLoader.ReplaceFile(26336))
					{
						int[] row = rows[line];
						for (int i = ConfigSetDomainLoader.ReplaceFile(26288); i < row.Length; i += ConfigSetDomainLoader.ReplaceFile(26332))
						{
							byte alpha = (byte) (row[i] >> ConfigSetDomainLoader.ReplaceFile(26292) & ConfigSetDomainLoader.ReplaceFile(26296));
							byte first = (byte) (row[i] >> ConfigSetDomainLoader.ReplaceFile(26300) & ConfigSetDomainLoader.ReplaceFile(26304));
							byte second = (byte) (row[i] >> ConfigSetDomainLoader.ReplaceFile(26308) & ConfigSetDomainLoader.ReplaceFile(26312));
							byte third = (byte) (row[i] & ConfigSetDomainLoader.ReplaceFile(26316));
							row[i] = (third << ConfigSetDomainLoader.ReplaceFile(26320)) + (second << ConfigSetDomainLoader.ReplaceFile(26324)) + (first << ConfigSetDomainLoader.ReplaceFile(26328)) + alpha;
						}
					}
				}
			}
		}

		/// <summary>
		/// If there are fewer rows than height, the result is a loaded constant. Otherwise it
		/// checks whether one row is shorter than width * managerPosition and compares that flag
		/// with another loaded constant. Only that one row is checked.
		/// </summary>
		internal override bool DisableEditor(int width, int height)
		{
			T[][] rows = ConnectDirectory;
			return (rows.Length < height ? ConfigSetDomainLoader.ReplaceFile(26348) : (rows[ConfigSetDomainLoader.ReplaceFile(26340)].Length < width * managerPosition ? 1 : 0) == ConfigSetDomainLoader.ReplaceFile(26344) ? 1 : 0) != 0;
		}

		/// <exclude />
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override OptionsTable UncheckControl(int x, int y, int width, int height, bool copyData)
		{
			// The result is built with a null buffer, so it gets fresh rows. With copyData false
			// it comes back sized but unfilled.
			NodeDictionary<T> result = new NodeDictionary<T>(x, y, width, height);
			if (copyData)
			{
				if (typeof(T) == typeof(byte))
				{
					byte[][] source = ConnectDirectory as byte[][];
					byte[][] target = result.ConnectDirectory as byte[][];
					for (int line = ConfigSetDomainLoader.ReplaceFile(26352); line < height; line += ConfigSetDomainLoader.ReplaceFile(26368))
					{
						Array.Copy(source[y - rootAddress.firstContainer + line], (x - rootAddress.logID) * ConfigSetDomainLoader.ReplaceFile(26356), target[line], ConfigSetDomainLoader.ReplaceFile(26360), width * ConfigSetDomainLoader.ReplaceFile(26364));
					}
				}
				else
				{
					int[][] source = ConnectDirectory as int[][];
					int[][] target = result.ConnectDirectory as int[][];
					for (int line = ConfigSetDomainLoader.ReplaceFile(26372); line < height; line += ConfigSetDomainLoader.ReplaceFile(26380))
					{
						// In int rows each pixel is one element, so the column offset and the
						// width are used without scaling.
						Array.Copy(source[y - rootAddress.firstContainer + line], x - rootAddress.logID, target[line], ConfigSetDomainLoader.ReplaceFile(26376), width);
					}
				}
			}

			return result;
		}

		/// <summary>
		/// Rows are written using the logical variableLength and lastFilter. offsets and lengths
		/// must each have at least lastFilter entries, and the stream must support Position.
		/// </summary>
		internal override void FreeSolution(Stream stream, int[] offsets, int[] lengths)
		{
			int rowLength = variableLength * ConfigSetDomainLoader.ReplaceFile(26384);
			byte[] buffer = new byte[rowLength];
			if (typeof(T) == typeof(byte))
			{
				byte[][] rows = ConnectDirectory as byte[][];
				for (int line = ConfigSetDomainLoader.ReplaceFile(26388); line < lastFilter; line += ConfigSetDomainLoader.ReplaceFile(26420))
				{
					// Buffer.BlockCopy counts bytes, so one row is copied whole into the reused
					// buffer before its bytes are exchanged.
					Buffer.BlockCopy(rows[line], ConfigSetDomainLoader.ReplaceFile(26392), buffer, ConfigSetDomainLoader.ReplaceFile(26396), rowLength);
					for (int i = ConfigSetDomainLoader.ReplaceFile(26400); i < buffer.Length; i += ConfigSetDomainLoader.ReplaceFile(26412))
					{
						byte swap = buffer[i + ConfigSetDomainLoader.ReplaceFile(26404)];
						buffer[i + ConfigSetDomainLoader.ReplaceFile(26408)] = buffer[i];
						buffer[i] = swap;
					}
					// The position is recorded before the Write, so offsets[line] marks where that
					// row begins. It is cast from long to int.
					offsets[line] = (int) stream.Position;
					stream.Write(buffer, ConfigSetDomainLoader.ReplaceFile(26416), rowLength);
					lengths[line] = rowLength;
				}
			}
			else
			{
				int[][] rows = ConnectDirectory as int[][];
				for (int line = ConfigSetDomainLoader.ReplaceFile(26424); line < lastFilter; line += ConfigSetDomainLoader.ReplaceFile(26472))
				{
					Buffer.BlockCopy(rows[line], ConfigSetDomainLoader.ReplaceFile(26428), buffer, ConfigSetDomainLoader.ReplaceFile(26432), rowLength);
					for (int i = ConfigSetDomainLoader.ReplaceFile(26436); i < buffer.Length; i += ConfigSetDomainLoader.ReplaceFile(26464))
					{
						// A four-slot cycle: the byte at i is saved, i is filled from one offset,
						// another offset is filled from a third, and the saved byte goes into the
						// last slot.
						byte swap = buffer[i];
						buffer[i] = buffer[i + ConfigSetDomainLoader.ReplaceFile(26440)];
						buffer[i + ConfigSetDomainLoader.ReplaceFile(26444)] = buffer[i + ConfigSetDomainLoader.ReplaceFile(26448)];
						buffer[i + ConfigSetDomainLoader.ReplaceFile(26452)] = buffer[i + ConfigSetDomainLoader.ReplaceFile(26456)];
						buffer[i + ConfigSetDomainLoader.ReplaceFile(26460)] = swap;
					}
					offsets[line] = (int) stream.Position;
					stream.Write(buffer, ConfigSetDomainLoader.ReplaceFile(26468), rowLength);
					lengths[line] = rowLength;
				}
			}
		}

        /// <exclude />
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void SplitSymbol(int line, byte[] buffer, int offset, int count)
        {
            // rowLength comes from rootAddress.JoinControl, not from variableLength. If the two
            // differ, this method and FreeSolution copy different row sizes.
            int rowLength = rootAddress.JoinControl * ConfigSetDomainLoader.ReplaceFile(26476);
            if (typeof(T) == typeof(byte))
            {
                byte[][] rows = ConnectDirectory as byte[][];
                Buffer.BlockCopy(rows[line], ConfigSetDomainLoader.ReplaceFile(26480), buffer, offset, rowLength);
                // Reordering runs only over the copied span, from offset to offset + rowLength.
                for (int i = offset; i < rowLength + offset; i += ConfigSetDomainLoader.ReplaceFile(26492))
                {
                    byte swap = buffer[i + ConfigSetDomainLoader.ReplaceFile(26484)];
                    buffer[i + ConfigSetDomainLoader.ReplaceFile(26488)] = buffer[i];
                    buffer[i] = swap;
                }
            }
            else
            {
                int[][] rows = ConnectDirectory as int[][];
                Buffer.BlockCopy(rows[line], ConfigSetDomainLoader.ReplaceFile(26496), buffer, offset, rowLength);
                // Uses the same four-slot cycle as FreeSolution, but on the caller's buffer
                // instead of a scratch row.
                for (int i = offset; i < rowLength + offset; i += ConfigSetDomainLoader.ReplaceFile(26524))
                {
                    byte swap = buffer[i];
                    buffer[i] = buffer[i + ConfigSetDomainLoader.ReplaceFile(26500)];
                    buffer[i + ConfigSetDomainLoader.ReplaceFile(26504)] = buffer[i + ConfigSetDomainLoader.ReplaceFile(26508)];
                    buffer[i + ConfigSetDomainLoader.ReplaceFile(26512)] = buffer[i + ConfigSetDomainLoader.ReplaceFile(26516)];
                    buffer[i + ConfigSetDomainLoader.ReplaceFile(26520)] = swap;
                }
            }
        }

        #endregion
    }
}
