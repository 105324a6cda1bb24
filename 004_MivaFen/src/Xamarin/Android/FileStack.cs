/*
 * Reads one record from a stream: two header values go into rootWrapper and managerHandle, with a
 * group offset and a count read between them. It then reads count DockingPaneStack entries in
 * sequence, each parsed with managerHandle. If the group offset is nonzero, it seeks to that
 * offset relative to the record start and parses a GroupStack into valuesID.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.Android
{
	class FileStack : Connection
	{
		#region PrivateFields

		private DockingPaneStack[] tileSettings;
		#endregion

		#region Constructors

		internal FileStack()
		{

		}

		#endregion

		internal DockingPaneStack[] CloseEmulator
		{
			get 
			{
				return tileSettings;
			}
		}

		internal static FileStack FormatOutline( Stream stream )
		{
			long position = stream.Position;
			FileStack rule = new FileStack();

			rule.rootWrapper = OtfTable.Clean( stream, ref rule.isValid );
			ushort lookupGroupIndex = OtfTable.ChangeXmlFile( stream, ref rule.isValid );
			rule.managerHandle = OtfTable.Clean( stream, ref rule.isValid );
			ushort lookupCount = OtfTable.ChangeXmlFile( stream, ref rule.isValid );
			rule.tileSettings = new DockingPaneStack[ lookupCount ];

			for ( int i = 0; i < lookupCount; i ++ )
			{
				rule.tileSettings[ i ] = DockingPaneStack.FindToolbar( stream, rule.managerHandle ); 
			}

			// A zero offset means no group, and valuesID is left unset.
			if ( lookupGroupIndex > 0 )
			{
				stream.Seek( position + lookupGroupIndex, SeekOrigin.Begin );
				rule.valuesID = GroupStack.ClearSymbol( stream );
			}

			return rule;
		}

		public override string ToString()
		{
			return NodeDictionary.UpdateCondition( 131689 );
		}
	}
}
