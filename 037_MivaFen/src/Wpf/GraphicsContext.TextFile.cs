/*
 * Reads a table whose five-ushort header ends in three offsets, each counted from the table start,
 * and parses the structure at each offset. ViewDrive records the start position and reads the
 * header. It then seeks to SplitFile for an ActionInfo, to SearchMemory for a PartitionEventArgs
 * that also receives the requested font features, and to SelectView for a ConfigType. The offsets
 * must be read before any seek, and the stream is left wherever ConfigType stops reading, not at
 * the end of the table.
 */
namespace MivaFen.Wpf
{
    using System.IO;
    using MivaFen.Graphics;
    using MivaFen.Graphics.Fonts.Otf;

    // https://docs.microsoft.com/en-us/typography/opentype/spec/gsub
    internal class TextFile : OtfTable
    {
        private ushort handlerHeader;
        private ushort timerID;
        private ushort uriMap;
        private ushort reasonHeader;
        private ushort messageToken;

        private ActionInfo firstVersion;
        private PartitionEventArgs outputInstance;
        private ConfigType variableInstance;

        internal TextFile()
        {
            this.tag = 0x47535542;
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

        internal ushort SplitFile
        {
            get
            {
                return this.uriMap;
            }

            set
            {
                this.uriMap = value;
            }
        }

        internal ushort SearchMemory
        {
            get
            {
                return this.reasonHeader;
            }

            set
            {
                this.reasonHeader = value;
            }
        }

        internal ushort SelectView
        {
            get
            {
                return this.messageToken;
            }

            set
            {
                this.messageToken = value;
            }
        }

        internal ActionInfo DeleteIcon
        {
            get
            {
                return this.firstVersion;
            }

            set
            {
                this.firstVersion = value;
            }
        }

        internal PartitionEventArgs PublishFunction
        {
            get
            {
                return this.outputInstance;
            }

            set
            {
                this.outputInstance = value;
            }
        }

        internal ConfigType FindView
        {
            get
            {
                return this.variableInstance;
            }

            set
            {
                this.variableInstance = value;
            }
        }

        internal static TextFile ViewDrive(Stream handlerHeader, uint timerID, PdfTrueTypeFontFeatures uriMap)
        {
            // Table start; each offset below is added to this value, so start 1000 and offset 10
            // seek to 1010.
            long anchorType = handlerHeader.Position;
            TextFile eventArgs = new TextFile();

            if (timerID > 0)
            {
                eventArgs.IsValid = (anchorType + timerID) <= handlerHeader.Length;
            }

            eventArgs.handlerHeader = OtfTable.IncreaseCommand(handlerHeader, ref eventArgs.isValid);
            eventArgs.timerID = OtfTable.IncreaseCommand(handlerHeader, ref eventArgs.isValid);
            eventArgs.uriMap = OtfTable.IncreaseCommand(handlerHeader, ref eventArgs.isValid);
            eventArgs.reasonHeader = OtfTable.IncreaseCommand(handlerHeader, ref eventArgs.isValid);
            eventArgs.messageToken = OtfTable.IncreaseCommand(handlerHeader, ref eventArgs.isValid);

            // The seeks use SeekOrigin.Begin with absolute positions, so how far the previous
            // structure read has no effect on where the next one starts.
            handlerHeader.Seek(anchorType + eventArgs.uriMap, SeekOrigin.Begin);
            eventArgs.firstVersion = ActionInfo.ViewDrive(handlerHeader, 0);

            handlerHeader.Seek(anchorType + eventArgs.reasonHeader, SeekOrigin.Begin);
            eventArgs.outputInstance = PartitionEventArgs.ViewDrive(handlerHeader, 0, uriMap);

            long spaceCount = handlerHeader.Seek(anchorType + eventArgs.messageToken, SeekOrigin.Begin);
            // ConfigType gets null for its third argument and this partly built TextFile.
            // DeleteIcon and PublishFunction are already set at this point, while FindView is
            // assigned only after the call returns.
            eventArgs.variableInstance = ConfigType.ViewDrive(handlerHeader, 0, null, eventArgs);

            return eventArgs;
        }
    }
}
