/*
 * Parses a table with two-level indexing: a ushort array of base indices and a uint array of
 * values. A pair of indices then maps to one value. DisconnectOptions reads five header fields,
 * fills the base-index array directly after them, and seeks to a 32-bit offset from the table
 * start to fill the values. ReplaceAssistant adds its second argument to a base index to pick the
 * value.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;
namespace MivaFen.Xamarin.Android
{
    internal class XmlFileContext:OtfTable
    {
        private ushort activeTimer;
        private ushort activeNames;
        private uint[] dataEnabled;
        private ushort[] messageCollection;
        internal XmlFileContext()
        {
            tag = 1129333068;
        }
        internal uint[] IncreaseOptions
        {
            get
            {
                return this.dataEnabled;
            }
        }
        internal static XmlFileContext DisconnectOptions(Stream lockHeader, uint lastVariable)
        {
            long lockInstance = lockHeader.Position;
            XmlFileContext builder = new XmlFileContext();
            if (lastVariable > 0)
            {
                builder.IsValid = lockInstance + lastVariable <= lockHeader.Length;
            }
            builder.activeTimer = OtfTable.FormatContext(lockHeader, ref builder.isValid);
            builder.activeNames = OtfTable.FormatContext(lockHeader, ref builder.isValid);
            ushort loginType = OtfTable.FormatContext(lockHeader, ref builder.isValid);
            builder.messageCollection = new ushort[loginType];
            ushort version = OtfTable.FormatContext(lockHeader, ref builder.isValid);
            // Both arrays are sized here, before the offset is read, but are filled only after it.
            builder.dataEnabled = new uint[version];
            uint edition = OtfTable.RemoveAssistant(lockHeader, ref builder.isValid);
            OtfTable.CheckVector(lockHeader, builder.messageCollection, ref builder.isValid);
            long configuration = lockHeader.Seek((long)lockInstance + edition, SeekOrigin.Begin);
            OtfTable.GenerateResource(lockHeader, builder.dataEnabled, ref builder.isValid);
            return builder;
        }
        internal uint ReplaceAssistant(int lockHeader, int lastVariable)
        {
            if (lockHeader < 0 || lockHeader >= this.messageCollection.Length)
            {
                return 0;
            }
            // For example, base index 40 at entry 2 with a second argument of 5 selects
            // dataEnabled[45]. A negative second argument works as long as the sum stays inside
            // the array; otherwise 0 is returned.
            int musicCodeQuery = this.messageCollection[lockHeader] + lastVariable;
            if (musicCodeQuery < 0 || musicCodeQuery >= this.dataEnabled.Length)
            {
                return 0;
            }
            return this.dataEnabled[musicCodeQuery];
        }
    }
}
