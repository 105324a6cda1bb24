/*
 * Reads an inclusive range of 16-bit codes and a 32-bit offset, then parses an EmulatorConverter
 * at the caller's base plus that offset, sized by how many codes the range covers. Unlike
 * XmlFileProvider, it does not move the stream back afterwards.
 */
using System.IO;

namespace MivaFen.Mono {
    internal class DirectoryEditor : MivaFen.Graphics.Fonts.Otf.OtfTable {
        private ushort parentValues;
        private ushort lineHeader;
        private EmulatorConverter versionAvailable;

        internal DirectoryEditor() {
        }

        internal ushort TestComponent {
            get {return parentValues;}
        }

        internal ushort OpenDrive {
            get {return lineHeader;}
        }

        internal EmulatorConverter OpenView {
            get {return versionAvailable;}
        }

        internal static DirectoryEditor RegisterStore (Stream addressCache, uint assetCounter, uint actionMessage) {
            long pos = addressCache.Position;

            DirectoryEditor itemTempl = new DirectoryEditor();

            if (assetCounter > 0u) {
                itemTempl.IsValid = pos + assetCounter <= addressCache.Length;
            }

            itemTempl.parentValues = ExtractProcess(addressCache, ref itemTempl.isValid);
            itemTempl.lineHeader = ExtractProcess(addressCache, ref itemTempl.isValid);

            uint messageData = SearchNetwork(addressCache, ref itemTempl.isValid);

            // actionMessage is the base that the offset is measured from. A base of 300 and an
            // offset of 20 seek to 320.
            long pos1 = addressCache.Seek((long)(actionMessage + messageData), SeekOrigin.Begin);

            // The count is inclusive, so codes 10 to 14 give 14 - 10 + 1 = 5.
            itemTempl.versionAvailable = EmulatorConverter.RegisterStore(addressCache, (uint)itemTempl.lineHeader - (uint)itemTempl.parentValues + 1u);

            return itemTempl;
        }
    }
}
