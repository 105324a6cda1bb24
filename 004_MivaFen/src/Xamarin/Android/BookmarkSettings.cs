/*
 * Parses a table from a stream by reading a version first. Only for version 1 does it read a count
 * and that many offsets, then seek to each offset and parse a GroupStack there into
 * DetachTreeNode. Any other version yields null.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.Android
{
	class BookmarkSettings : OtfTable
	{
		#region Fields

		GroupStack[] data;

		#endregion

		#region Constructors

		internal BookmarkSettings()
		{
		}

		#endregion

		#region Properties

		internal GroupStack[] DetachTreeNode
		{
			get 
			{
				return data;
			}
			set
			{
				data = value;
			}
		}

		#endregion

		internal static BookmarkSettings ClearSymbol( Stream stream )
		{
			// Offsets are relative to where the table starts, so the starting position is kept
			// before any read.
			long tableStartPosition = stream.Position;
			bool success = true;

			BookmarkSettings table = null;

			ushort version = OtfTable.ChangeXmlFile( stream, ref success );

			if ( version == 1 )
			{
				table = new BookmarkSettings();

				ushort count = OtfTable.ChangeXmlFile( stream, ref table.isValid );
				uint[] offsets = new uint[ count ];
				OtfTable.AllocateControl( stream, offsets, ref table.isValid );

				table.data = new GroupStack[ count ];

				for ( int i = 0; i < count; i ++ )
				{
					// A table starting at 200 with an offset of 16 seeks to 216.
					stream.Seek( tableStartPosition + offsets[ i ], SeekOrigin.Begin );
					table.data[ i ] = GroupStack.ClearSymbol( stream );
				}		
			}

			return table;
		}
	}
}
