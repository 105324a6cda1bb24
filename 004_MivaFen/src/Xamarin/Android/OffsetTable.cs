/*
 * Parse reads a record count and then a status value for each record. Only records with status 1
 * read two more values and an OtfTableRecord, which is parsed with rootIdentifier.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.Android
{
	class OffsetTable : OtfTable
	{
		#region PrivateFields

		OtfTableRecord[] headerViewPosition;
		#endregion

		#region Constructors
		
		internal OffsetTable()
		{
		}

		#endregion

		#region InternalOverriden Methods

		internal static OffsetTable Parse( Stream stream )
		{
			OffsetTable offset = new OffsetTable();
			bool isValid = true;

			ushort height = Graphics.Fonts.Otf.OtfTable.ChangeXmlFile( stream, ref isValid );
			offset.headerViewPosition = new OtfTableRecord[ height ];

			for ( int i = 0; i < height; i ++ )
			{
				ushort status = Graphics.Fonts.Otf.OtfTable.ChangeXmlFile( stream, ref isValid );

				// Records with any other status stay null in headerViewPosition and read nothing
				// further.
				if ( status == 1 )
				{
					// These fields are shared across the loop, so afterwards they hold the values
					// of the last status-1 record.
					offset.rootIdentifier = OtfTable.Clean( stream, ref isValid );
					offset.eventProject = OtfTable.Clean( stream, ref isValid );
					offset.headerViewPosition[ i ] = OtfTableRecord.projectId( stream, offset.rootIdentifier );
				}
			}

			return offset;

		}

		public override string ToString()
		{
			return NodeDictionary.UpdateCondition( 151680 );
		}
		#endregion
	}
}
