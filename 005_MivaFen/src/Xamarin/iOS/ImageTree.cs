using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.iOS
{
	/// <summary>
	/// Reads an extension lookup, a small header holding a 32-bit offset to the real subtable of
	/// type lookupType.
	/// </summary>
	internal class ImageTree : EmulatorAttribute
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ImageTree"/> class.
		/// </summary>
		public ImageTree()
		{
		}

		/// <summary>
		/// Reads the <see cref="EmulatorAttribute"/> at the specified position.
		/// </summary>
		/// <param name="stream">The stream to read from.</param>
		/// <returns>The readed <see cref="EmulatorAttribute"/> object.</returns>
		internal static EmulatorAttribute UncheckXmlFile( Stream stream, QueueList owner, out ushort lookupType )
		{
			// The offset is measured from this header's start, and lookupType is set even when
			// null is returned. Types 7 and 8 are read with a null owner. Type 9 and unknown types
			// return null, so extensions are not followed when nested.
			long position = stream.Position;
			bool isValid = true;

			// Substitution format.
			ushort format = OtfTable.DetachEditor( stream, ref isValid );

			// Substitution type.
			lookupType = OtfTable.DetachEditor( stream, ref isValid );

			// Extension offset.
			uint extensionOffset = OtfTable.ExitPartition( stream, ref isValid );

			long currentPosition = stream.Seek( position + extensionOffset, SeekOrigin.Begin );

			switch ( lookupType )
			{
				case 1:
					return WindowStream.UncheckXmlFile( stream );
				case 2:
					return ReferenceContext.UncheckXmlFile( stream );
				case 3:
					return DirectoryResolver.UncheckXmlFile( stream );
				case 4:
					return LineType.UncheckXmlFile( stream );
				case 5:
					return StubSite.UncheckXmlFile( stream );
				case 6:
					return OptionsSerializer.UncheckXmlFile( stream );
				case 7:
					return OutlineSettings.UncheckXmlFile( stream, null );
				case 8:
					return SymbolDesigner.UncheckXmlFile( stream, null );
				case 9:
				// Undefined.
				default:
					return null;
			}
		}

		/// <summary>
		/// Returns a string that represents the current object.
		/// </summary>
		/// <returns>A string that represents the current object.</returns>
		public override string ToString()
		{
			return NetworkTable.AddConnection( 130965 );
		}
	}
}
