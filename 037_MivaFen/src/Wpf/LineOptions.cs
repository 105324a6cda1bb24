/*
 * Holds a fixed static table of seven rows, each an ordered run of six ControlResolver entries
 * made of two bytes and a short. Every row has the same length, so a column index from 0 to 5 is
 * valid in any row. Entries can't change after construction because their properties only have
 * getters, but the outer array field itself is not readonly.
 */
namespace MivaFen.Wpf
{
	internal class LineOptions
	{
		/// <summary>
		/// Every row starts with (7,7,0) and (7,0,2) and ends with an entry whose short is 6. Rows
		/// 0, 1 and 6 differ only in their fifth entry. Rows 2 and 3 share second byte 1 with
		/// shorts 1, 3, 4 and 6 and differ only in the first byte. Rows 4 and 5 repeat row 1 with
		/// the first byte of entries three to six changed to 5 and to 0.
		/// </summary>
		internal static LineOptions.ControlResolver[][] generator = new LineOptions.ControlResolver[][]
		{
			new LineOptions.ControlResolver[]
			{
				new LineOptions.ControlResolver(7, 7, 0),
				new LineOptions.ControlResolver(7, 0, 2),
				new LineOptions.ControlResolver(7, 0, 1),
				new LineOptions.ControlResolver(7, 0, 2),
				new LineOptions.ControlResolver(7, 0, 1),
				new LineOptions.ControlResolver(7, 0, 6)
			},
			new LineOptions.ControlResolver[]
			{
				new LineOptions.ControlResolver(7, 7, 0),
				new LineOptions.ControlResolver(7, 0, 2),
				new LineOptions.ControlResolver(7, 0, 1),
				new LineOptions.ControlResolver(7, 0, 2),
				new LineOptions.ControlResolver(7, 2, 5),
				new LineOptions.ControlResolver(7, 0, 6)
			},
			new LineOptions.ControlResolver[]
			{
				new LineOptions.ControlResolver(7, 7, 0),
				new LineOptions.ControlResolver(7, 0, 2),
				new LineOptions.ControlResolver(6, 1, 1),
				new LineOptions.ControlResolver(6, 1, 3),
				new LineOptions.ControlResolver(6, 1, 4),
				new LineOptions.ControlResolver(6, 1, 6)
			},
			new LineOptions.ControlResolver[]
			{
				new LineOptions.ControlResolver(7, 7, 0),
				new LineOptions.ControlResolver(7, 0, 2),
				new LineOptions.ControlResolver(4, 1, 1),
				new LineOptions.ControlResolver(4, 1, 3),
				new LineOptions.ControlResolver(4, 1, 4),
				new LineOptions.ControlResolver(4, 1, 6)
			},
			new LineOptions.ControlResolver[]
			{
				new LineOptions.ControlResolver(7, 7, 0),
				new LineOptions.ControlResolver(7, 0, 2),
				new LineOptions.ControlResolver(5, 0, 1),
				new LineOptions.ControlResolver(5, 0, 2),
				new LineOptions.ControlResolver(5, 2, 5),
				new LineOptions.ControlResolver(5, 0, 6)
			},
			new LineOptions.ControlResolver[]
			{
				new LineOptions.ControlResolver(7, 7, 0),
				new LineOptions.ControlResolver(7, 0, 2),
				new LineOptions.ControlResolver(0, 0, 1),
				new LineOptions.ControlResolver(0, 0, 2),
				new LineOptions.ControlResolver(0, 2, 5),
				new LineOptions.ControlResolver(0, 0, 6)
			},
			new LineOptions.ControlResolver[]
			{
				new LineOptions.ControlResolver(7, 7, 0),
				new LineOptions.ControlResolver(7, 0, 2),
				new LineOptions.ControlResolver(7, 0, 1),
				new LineOptions.ControlResolver(7, 0, 2),
				new LineOptions.ControlResolver(7, 3, 5),
				new LineOptions.ControlResolver(7, 0, 6)
			}
		};

		/// <summary>
		/// Immutable triple: the first byte is read back as SortImage, the second as FindVector and
		/// the short as OpenAssistant.
		/// </summary>
		internal class ControlResolver
		{
			internal ControlResolver(byte generator, byte currentManager, short parentAddress)
			{
				this.generator = generator;
				this.currentManager = currentManager;
				this.parentAddress = parentAddress;
			}

			internal byte SortImage
			{
				get
				{
					return this.generator;
				}
			}

			internal byte FindVector
			{
				get
				{
					return this.currentManager;
				}
			}

			internal short OpenAssistant
			{
				get
				{
					return this.parentAddress;
				}
			}

			private byte generator;

			private byte currentManager;

			private short parentAddress;
		}
	}
}
