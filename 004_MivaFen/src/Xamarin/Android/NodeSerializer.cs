/*
 * Reads a count of ushort triples (start, end, value). RemoveToolbox scans them in order and
 * returns the value of the first triple whose inclusive range holds the offset, or -1 if none
 * does. With the triple (10, 20, 3), offsets 10 to 20 give 3 and 21 gives -1.
 */
using MivaFen.Graphics.Fonts.Otf;
using System.IO;

namespace MivaFen.Xamarin.Android
{
	class NodeSerializer : ConfigTable
	{
		#region PrivateFields

		ushort[] errorZone;
		#endregion

		#region Constructors

		internal NodeSerializer()
		{
			rootWrapper = 2;
		}
		#endregion

		#region InternalMethods

		internal static NodeSerializer FormatOutline( Stream stream )
		{
			NodeSerializer format = new NodeSerializer();

			ushort groupCount = OtfTable.ChangeXmlFile( stream, ref format.isValid );

			// When the count read fails, errorZone stays null.
			if ( format.isValid )
			{
				format.errorZone = new ushort[ groupCount * 3 ];
				OtfTable.DeploySelection( stream, format.errorZone, ref format.isValid );
			}

			return format;
		}

		internal override int RemoveToolbox( int offset )
		{
			for ( int i = 0; i < errorZone.Length; i += 3 )
			{
				if ( errorZone[ i ] <= offset && offset <= errorZone[ i + 1 ] )
				{
					return errorZone[ i + 2 ];
				}
			}

			return -1;
		}
		#endregion
	}
}
