/*
 * Holds a fixed lookup table of seven rows, each with six entries, where every entry packs two
 * byte values and one short value behind read-only properties. The class computes nothing: the
 * static initializer builds the table once, the instance constructor does no work, and readers
 * index keywordsToken[row][column] directly.
 */
namespace MivaFen.Uwp
{
	internal class ClientResolver
	{
		#region ClientResolver
		public ClientResolver()
		{
		}
		#endregion

		#region Private
		/// <summary>
		/// All seven rows start with the same two entries, (7, 7, 0) and (7, 0, 2), and differ only
		/// in columns 2 through 5. The arrays are static and mutable, so writing into a row changes
		/// it for every reader.
		/// </summary>
		internal static BookmarkConverter[][] keywordsToken = new BookmarkConverter[7][]
		{
			new BookmarkConverter[6]
			{
				new BookmarkConverter(7, 7, 0),
				new BookmarkConverter(7, 0, 2),
				new BookmarkConverter(7, 0, 1),
				new BookmarkConverter(7, 0, 2),
				new BookmarkConverter(7, 0, 1),
				new BookmarkConverter(7, 0, 6)
			},
			new BookmarkConverter[6]
			{
				new BookmarkConverter(7, 7, 0),
				new BookmarkConverter(7, 0, 2),
				new BookmarkConverter(7, 0, 1),
				new BookmarkConverter(7, 0, 2),
				new BookmarkConverter(7, 2, 5),
				new BookmarkConverter(7, 0, 6)
			},
			new BookmarkConverter[6]
			{
				new BookmarkConverter(7, 7, 0),
				new BookmarkConverter(7, 0, 2),
				new BookmarkConverter(6, 1, 1),
				new BookmarkConverter(6, 1, 3),
				new BookmarkConverter(6, 1, 4),
				new BookmarkConverter(6, 1, 6)
			},
			new BookmarkConverter[6]
			{
				new BookmarkConverter(7, 7, 0),
				new BookmarkConverter(7, 0, 2),
				new BookmarkConverter(4, 1, 1),
				new BookmarkConverter(4, 1, 3),
				new BookmarkConverter(4, 1, 4),
				new BookmarkConverter(4, 1, 6)
			},
			new BookmarkConverter[6]
			{
				new BookmarkConverter(7, 7, 0),
				new BookmarkConverter(7, 0, 2),
				new BookmarkConverter(5, 0, 1),
				new BookmarkConverter(5, 0, 2),
				new BookmarkConverter(5, 2, 5),
				new BookmarkConverter(5, 0, 6)
			},
			new BookmarkConverter[6]
			{
				new BookmarkConverter(7, 7, 0),
				new BookmarkConverter(7, 0, 2),
				new BookmarkConverter(0, 0, 1),
				new BookmarkConverter(0, 0, 2),
				new BookmarkConverter(0, 2, 5),
				new BookmarkConverter(0, 0, 6)
			},
			new BookmarkConverter[6]
			{
				new BookmarkConverter(7, 7, 0),
				new BookmarkConverter(7, 0, 2),
				new BookmarkConverter(7, 0, 1),
				new BookmarkConverter(7, 0, 2),
				new BookmarkConverter(7, 3, 5),
				new BookmarkConverter(7, 0, 6)
			}
		};
		#endregion

		#region Nested
		/// <summary>
		/// Immutable triple: the constructor stores its three arguments, and CheckLine,
		/// GenerateServer and ExitAssembly return them unchanged, in that order.
		/// </summary>
		internal class BookmarkConverter
		{
			#region BookmarkConverter
			internal BookmarkConverter(byte keywordsToken, byte idInitialized, short pathAvailable)
			{
				this.keywordsToken = keywordsToken;
				this.idInitialized = idInitialized;
				this.pathAvailable = pathAvailable;
			} 
			#endregion

			#region Properties
			internal byte CheckLine
			{
				get
				{
					return this.keywordsToken;
				}
			}

			internal byte GenerateServer
			{
				get
				{
					return this.idInitialized;
				}
			}

			internal short ExitAssembly
			{
				get
				{
					return this.pathAvailable;
				}
			}
			#endregion

			// Private
			private byte keywordsToken;

			private byte idInitialized;

			private short pathAvailable;
		}
		#endregion
	}
}
