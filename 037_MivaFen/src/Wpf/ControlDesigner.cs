/*
 * Parses a fixed record made of a uint value, kept as a BitmapDesigner, and a ushort offset. It
 * then reads the MethodInvoker found at that offset from a caller-given base and restores the
 * stream so the caller can read the next record.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Wpf
{
    internal class ControlDesigner : OtfTable
    {
        private BitmapDesigner _CFF_FORMAT_HEADER;
        private ushort _SIZE_OFFSET;


        internal ControlDesigner() : base() { }

        internal BitmapDesigner ChangeMenu
        {
            get
            {
                return _CFF_FORMAT_HEADER;
            }
            set
            {
                _CFF_FORMAT_HEADER = value;
            }
        }

        internal ushort DisableAssembly
        {
            get
            {
                return _SIZE_OFFSET;
            }
            set
            {
                _SIZE_OFFSET = value;
            }
        }
 
        internal MethodInvoker PublishBitmap { get; set; }

        internal static ControlDesigner ShowRegistry(Stream optionsFile, int optionsHandle, long handlerToken)
        {
            ControlDesigner temp = new ControlDesigner();
            if (optionsHandle > 0)
            { 
                // A positive length marks the record invalid when fewer bytes remain than it
                // claims.
                temp.IsValid = optionsFile.Position + optionsHandle <= optionsFile.Length;
            }

            temp.ChangeMenu = (BitmapDesigner)ExtractPlugin(optionsFile, ref temp.isValid);
            temp.DisableAssembly = IncreaseTreeNode(optionsFile, ref temp.isValid);

            long pos = optionsFile.Position;
            // The offset is relative to handlerToken, so base 200 and offset 16 reads at 216.
            long name = optionsFile.Seek(handlerToken + temp.DisableAssembly, SeekOrigin.Begin);
            temp.PublishBitmap = MethodInvoker.ShowRegistry(optionsFile, 0);
            optionsFile.Position = pos;
            return temp;
        }
    }
}
