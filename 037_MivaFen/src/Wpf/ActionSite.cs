/*
 * Reads a small header from a binary stream: a ushort, a ushort type code and a uint offset. It
 * then jumps to the offset and hands the stream to one of eight subtable parsers picked by that
 * code, returning null for any other code.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Wpf
{
    internal class ActionSite : TeltanexStack
    {
        public ActionSite()
            : base()
        {}

        internal static TeltanexStack ShowRegistry(Stream optionsFile, TeltanexLoader optionsHandle, out ushort handlerToken)
        {
            // The offset is counted from here, so a header at position 100 with offset 12 makes
            // the chosen parser start at 112.
            long signPos = optionsFile.Position;
            bool tmp = true;
            ushort extensionFormat = IncreaseTreeNode(optionsFile, ref tmp);
            // This is written to the out parameter before dispatch, so the caller still learns the
            // code when null comes back.
            handlerToken = IncreaseTreeNode(optionsFile, ref tmp);
            uint extensionOffset = ExtractPlugin(optionsFile, ref tmp);
            optionsFile.Seek(signPos + extensionOffset, SeekOrigin.Begin);

            switch (handlerToken)
            {
                case 1:
                    return BitmapSerializer.ShowRegistry(optionsFile);
                case 2:
                    return Menu.ShowRegistry(optionsFile);
                case 3:
                    return PaneManager.ShowRegistry(optionsFile);
                case 4:
                    return TextFileOptions.ShowRegistry(optionsFile);
                case 5:
                    return DiskQueue.ShowRegistry(optionsFile);
                case 6:
                    return ComponentInfo.ShowRegistry(optionsFile);
                case 7:
                    return PaneOptions.ShowRegistry(optionsFile, null);
                case 8:
                    return RegistryManager.ShowRegistry(optionsFile, null);
                default:
                    return null;
            }
        }

        public override string ToString()
        {
            return StubEventArgs.RebuildConfig(130631);
        }
    }
}
