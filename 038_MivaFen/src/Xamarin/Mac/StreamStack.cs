/*
 * Reads a lookup header that points to another subtable, then hands the stream to the parser for
 * that subtable's type.
 */
using System.IO;

namespace MivaFen.Xamarin.Mac
{
    internal class StreamStack : DatabaseContext
    {
        public StreamStack()
        {
        }

        internal static DatabaseContext IncreaseNetwork(Stream stream, DirectoryLoader lookupList, out ushort lookupType)
        {
            var initialPosition = stream.Position;
            var valid = true;
            // The first field is read only to advance the stream; the type and a subtable offset
            // follow it.
            Graphics.Fonts.Otf.OtfTable.ClearBuilder(stream, ref valid);
            lookupType = Graphics.Fonts.Otf.OtfTable.ClearBuilder(stream, ref valid);
            var subTableOffset = Graphics.Fonts.Otf.OtfTable.ResolveNetwork(stream, ref valid);
            // The offset is relative to where this header began, and the stream is left at the
            // subtable start.
            var position = stream.Seek(initialPosition + subTableOffset, SeekOrigin.Begin);
            // Types 1 to 8 each have their own parser, and types 7 and 8 get null as their second
            // argument. Any other type returns null, but lookupType is still set, so the caller
            // can see which type it was.
            switch (lookupType)
            {
                case 1:
                    return ConditionOptions.IncreaseNetwork(stream);
                case 2:
                    return TreeNodeProvider.IncreaseNetwork(stream);
                case 3:
                    return ViewDictionary.IncreaseNetwork(stream);
                case 4:
                    return StoreSite.IncreaseNetwork(stream);
                case 5:
                    return QueueService.IncreaseNetwork(stream);
                case 6:
                    return TeltanexEditor.IncreaseNetwork(stream);
                case 7:
                    return DiskSerializer.IncreaseNetwork(stream, null);
                case 8:
                    return XmlFileToken.IncreaseNetwork(stream, null);
            }
            return null;
        }

        public override string ToString()
        {
            return AssistantResolver.AllocateStore(131263);
        }
    }
}
