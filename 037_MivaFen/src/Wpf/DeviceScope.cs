/*
 * Reads an extension subtable, which wraps a subtable of another lookup type behind an offset
 * measured from the extension's own start. UncheckOutline reads the format, the wrapped type and
 * the offset, seeks to that offset, and hands the stream to the parser for the wrapped type. It
 * returns the wrapped type through extensionType so that FunctionQueue can record it on the
 * subtable.
 */
using System;
namespace MivaFen.Wpf
{
    #pragma warning disable
    internal class DeviceScope : DeviceSet
    {
        #region Constructors

        public DeviceScope()
        {
        }

        #endregion Constructors

        #region Internal Methods

        internal static DeviceSet UncheckOutline(System.IO.Stream stream, ToolboxFactory gsubTable, out ushort extensionType)
        {
            long tableStart = stream.Position;

            bool isValid = true;

            ushort format = MivaFen.Graphics.Fonts.Otf.OtfTable.BuildTreeNode(stream, ref isValid);
            extensionType = MivaFen.Graphics.Fonts.Otf.OtfTable.BuildTreeNode(stream, ref isValid);
            uint extensionOffset = MivaFen.Graphics.Fonts.Otf.OtfTable.UnregisterDialog(stream, ref isValid);
            long subtablePosition = stream.Seek(tableStart + extensionOffset, System.IO.SeekOrigin.Begin);
            // Types 1 to 6 yield a parsed subtable. Type 7, an extension inside an extension, and
            // unknown types return null, and type 8 throws NotImplementedException.
            switch (extensionType)
            {
                case 1:
                    return AspectService.UncheckOutline(stream);
                case 2:
                    return DirectoryEditor.UncheckOutline(stream);
                case 3:
                    return ConnectionDesigner.UncheckOutline(stream);
                case 4:
                    return RegistryOptions.UncheckOutline(stream);
                case 5:
                    return ViewResolver.UncheckOutline(stream, gsubTable);
                case 6:
                    return DatabaseHelper.UncheckOutline(stream, gsubTable);
                case 7:
                    return null;
                case 8:
                    throw new NotImplementedException();
                default:
                    return null;
            }
        }

        #endregion Internal Methods

        #region Public Methods

        public override string ToString()
        {
            return FunctionContext.SearchEditor(132076);
        }
        #endregion Public Methods
    }
}
