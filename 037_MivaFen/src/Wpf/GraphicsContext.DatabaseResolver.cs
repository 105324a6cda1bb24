/*
 * Reads a table header of four ushorts followed by a run of ActivatorInvoker lists. ViewDrive
 * reads GeneratePath, GenerateBuilder, JoinXmlFile and PublishEditor in that order. It then reads
 * PublishEditor lists directly after the header, with no seek. The stream must therefore be at the
 * table start on entry, and it ends just past the last list.
 */
namespace MivaFen.Wpf
{
    using System.IO;
    using MivaFen.Graphics.Fonts.Otf;

    // https://docs.microsoft.com/en-us/typography/opentype/spec/avar
    internal class DatabaseResolver : OtfTable
    {
        private ushort handlerHeader;
        private ushort timerID;
        private ushort currentLine;
        private ushort rootLog;

        private ActivatorInvoker[] lastOutput;

        internal DatabaseResolver()
        {
            this.tag = 0x61766172;
        }

        internal ushort GeneratePath
        {
            get
            {
                return this.handlerHeader;
            }

            set
            {
                this.handlerHeader = value;
            }
        }

        internal ushort GenerateBuilder
        {
            get
            {
                return this.timerID;
            }

            set
            {
                this.timerID = value;
            }
        }

        internal ushort JoinXmlFile
        {
            get
            {
                return this.currentLine;
            }

            set
            {
                this.currentLine = value;
            }
        }

        internal ushort PublishEditor
        {
            get
            {
                return this.rootLog;
            }

            set
            {
                this.rootLog = value;
            }
        }

        internal ActivatorInvoker[] ReplaceBitmap
        {
            get
            {
                return this.lastOutput;
            }

            set
            {
                this.lastOutput = value;
            }
        }

        internal static DatabaseResolver ViewDrive(Stream handlerHeader, uint timerID)
        {
            DatabaseResolver attributes = new DatabaseResolver();

            // timerID is the expected table length, and a positive value checks that it fits in
            // the stream. For example, position 200, length 64 and stream length 240 set IsValid
            // to false.
            if (timerID > 0)
            {
                attributes.IsValid = (handlerHeader.Position + timerID) <= handlerHeader.Length;
            }

            attributes.handlerHeader = OtfTable.IncreaseCommand(handlerHeader, ref attributes.isValid);
            attributes.timerID = OtfTable.IncreaseCommand(handlerHeader, ref attributes.isValid);
            attributes.currentLine = OtfTable.IncreaseCommand(handlerHeader, ref attributes.isValid);
            attributes.rootLog = OtfTable.IncreaseCommand(handlerHeader, ref attributes.isValid);
            // The fourth header value sizes the array, so up to 65535 lists may be read. Each list
            // reads its own count, so where the stream ends after this loop depends on the
            // contents of every list.
            attributes.lastOutput = new ActivatorInvoker[attributes.rootLog];

            for (int i = 0; i < attributes.rootLog; i++)
            {
                attributes.lastOutput[i] = ActivatorInvoker.ViewDrive(handlerHeader, 0);
            }

            return attributes;
        }
    }
}
