/*
 * Holds a CBDT-tagged table as raw bytes, with a MemoryStream over them so later calls can seek to
 * any offset inside the table. DeployToolbar jumps to an offset and reads an optional metrics
 * block chosen by a format value. It then reads a uint-prefixed data block and returns it. The
 * instance must come from CheckDialog, since only CheckDialog sets up the stream that
 * DeployToolbar uses.
 */
namespace MivaFen.Win
{
    using System.IO;
    using MivaFen.Graphics.Fonts.Otf;

    internal class TextFileSettings : OtfTable
    {

        const int lastFont = 4;

        internal TextFileSettings()
        {
            tag = (int)OtfTableTag.CBDT;
        }

        internal static TextFileSettings CheckDialog(Stream value, uint length)
        {
            long startPosition = value.Position;
            TextFileSettings result = new TextFileSettings();

            if (length > 0)
            {
                result.IsValid = ((startPosition + length) <= value.Length);
            }

            result.tableData = new byte[length];
            int bytesRead = value.Read(result.tableData, 0, (int)length);
            // Wrapping the copied bytes lets DeployToolbar seek within the table without moving
            // the source stream.
            result.lastPath = new MemoryStream(result.tableData);

            return result;
        }

        MemoryStream lastPath;

        /// <summary>
        /// The parameters lastFont and lastPath hide the constant and the field of the same names.
        /// lastFont is the seek offset and lastPath picks the case, while this.lastPath is the
        /// stream.
        /// </summary>
        internal byte[] DeployToolbar(uint lastFont, ushort lastPath, out SymbolDictionary caption, out PaneStack value)
        {
            caption = null;
            value = null;
            byte[] signature = null;
            bool parameter = true;
            
            long position = this.lastPath.Seek(lastFont, SeekOrigin.Begin);
            
            // Any value other than 17, 18 or 19 returns null with both outputs also null. Case 17
            // reads a SymbolDictionary, case 18 a PaneStack, and case 19 no metrics block.
            switch (lastPath)
            {
                
                case 17:
                    caption = SymbolDictionary.CheckDialog(this.lastPath, 0);
                    signature = new byte[this.ReadDataLength(ref parameter)];
                    int value1 = this.lastPath.Read(signature, 0, signature.Length);
                    break;
                    
                case 18:
                    value = PaneStack.CheckDialog(this.lastPath, 0);
                    signature = new byte[this.ReadDataLength(ref parameter)];
                    int value2 = this.lastPath.Read(signature, 0, signature.Length);
                    break;
                    
                case 19:        
                    signature = new byte[this.ReadDataLength(ref parameter)];     
                    int value3 = this.lastPath.Read(signature, 0, signature.Length);
                    break;
                
            }

            return signature;
        }

        private uint ReadDataLength(ref bool isValid)
        {
            uint dataLength = OtfTable.EnableFile(this.lastPath, ref isValid);
            // If the prefix claims more bytes than remain, 0 is returned, so the caller allocates
            // an empty array. For example, with length 100, position 90 and a prefix of 20, the
            // result is 0.
            if (dataLength > this.lastPath.Length - this.lastPath.Position)
            {
                isValid = false;
                return 0;
            }

            return dataLength;
        }
    }
}
