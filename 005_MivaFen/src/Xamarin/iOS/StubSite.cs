/*
 * Reads an extension-style record: a word that is not used here, a type word returned to the
 * caller, and a 32-bit offset relative to the record start. It then seeks to that offset and reads
 * the subtable with the reader for types 1 to 6. Type 7 and unknown types return null, but the
 * type is still returned through urlCount.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.iOS
{
	internal class StubSite : ContextFactory
	{
		public StubSite () { }

		internal static ContextFactory DisconnectSolution (Stream wrapperHeader, ProjectQueue syncObjectCollection, out ushort urlCount)
		{
			long start = wrapperHeader.Position;
			bool valid = true;

			ushort type = OtfTable.FreeDrive (wrapperHeader, ref valid);
			urlCount = OtfTable.FreeDrive (wrapperHeader, ref valid);
			uint offset = OtfTable.UncheckConfig (wrapperHeader, ref valid);

			// The offset is measured from the start of this record, so the stream position at
			// entry must be the record start.
			wrapperHeader.Seek (start + offset, SeekOrigin.Begin);

			switch (urlCount) {
			case 1:
				return NetworkSite.DisconnectSolution (wrapperHeader);
			case 2:
				return ClientCollection.DisconnectSolution (wrapperHeader);
			case 3:
				return ResourceInfo.DisconnectSolution (wrapperHeader);
			case 4:
				return VectorProvider.DisconnectSolution (wrapperHeader);
			case 5:
				return PackageInvoker.DisconnectSolution (wrapperHeader, syncObjectCollection);
			case 6:
				return ConnectionToken.DisconnectSolution (wrapperHeader, syncObjectCollection);
			// Type 7 falls through to the null return, the same as unlisted types.
			case 7:
				break;
			}

			return null;
		}

		public override string ToString () {
			return ActivatorInfo.CheckClient (130822);
		}
	}
}
