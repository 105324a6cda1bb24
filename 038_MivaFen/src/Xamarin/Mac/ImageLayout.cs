/*
 * Reads the header and directory chain of a TIFF stream into a list of AspectStack objects exposed
 * through DetachQueue. The two leading bytes choose a DeploymentOptions reader that supplies every
 * later number, and the version must be 42. Directory entries are read by ReadEntry and stored by
 * tag, following directory offsets until one is zero or out of range or has a negative count.
 * Afterwards all directories go through whole passes in order: QuoteImage, ListSelection, then
 * ReplaceMenuItem if expand is set and CheckAssistant if validate is set.
 */
using System.Collections.Generic;
using System.IO;

namespace MivaFen.Xamarin.Mac
{
    internal class ImageLayout
    {
        #region Constructors

        internal ImageLayout()
        {
            this.directories = new List<AspectStack>();
        }

        #endregion Constructors

        #region Properties

        internal List<AspectStack> DetachQueue
        {
            get
            {
                return this.directories;
            }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Reads from the current position with no base offset, and with expansion and validation
        /// both on.
        /// </summary>
        internal void ExtractWindow(Stream stream)
        {
            this.ExtractWindow(stream, 0, true, true);
        }

        internal void ExtractWindow(Stream stream, long baseOffset, bool expand, bool validate)
        {
            DeploymentOptions reader = null;

            // 73,73 and 77,77 are the two TIFF byte-order marks, and each gets its own reader;
            // anything else throws.
            int first = stream.ReadByte();
            int second = stream.ReadByte();

            if (first == 73 && second == 73)
            {
                reader = new PathResolver(stream);
            }
            else if (first == 77 && second == 77)
            {
                reader = new DialogSite(stream);
            }
            else
            {
                throw new Imaging.Tiff.TiffDecodeException(FileCollection.DetachQueue(27388));
            }

            int version = reader.ExtractWindow();

            if (version != 42)
            {
                throw new Imaging.Tiff.TiffDecodeException(string.Format(FileCollection.DetachQueue(27467), version));
            }

            // baseOffset is added to every directory and value offset, so a TIFF that starts
            // partway into the stream can be read. The first offset follows the header; each later
            // one is read where the entry loop stopped.
            while (true)
            {
                uint directoryOffset = reader.ChangeNode();

                if ((directoryOffset <= 0) || (baseOffset + (long)((ulong)directoryOffset) >= stream.Length))
                {
                    break;
                }

                stream.Seek(baseOffset + directoryOffset, SeekOrigin.Begin);

                short entryCount = reader.ExtractWindow();

                if (entryCount < 0)
                {
                    break;
                }

                var directory = new AspectStack(reader, !expand);
                this.directories.Add(directory);

                for (; entryCount > 0; entryCount--)
                {
                    // A zero tag makes ReadEntry return null, which ends this directory early.
                    ResourceInfo entry = this.ReadEntry(reader, baseOffset);

                    if (entry == null)
                    {
                        break;
                    }

                    directory.PrintActivity[entry.ChangeNode] = entry;
                }
            }

            for (int i = 0; i < this.directories.Count; i++)
            {
                this.directories[i].QuoteImage();
            }

            for (int i = 0; i < this.directories.Count; i++)
            {
                this.directories[i].ListSelection();
            }

            if (expand)
            {
                for (int i = 0; i < this.directories.Count; i++)
                {
                    this.directories[i].ReplaceMenuItem();
                }
            }

            if (validate)
            {
                for (int i = 0; i < this.directories.Count; i++)
                {
                    this.directories[i].CheckAssistant();
                }
            }
        }

        #endregion Methods

        #region Members

        private List<AspectStack> directories;

        #endregion Members

        private ResourceInfo ReadEntry(DeploymentOptions reader, long baseOffset)
        {
            ushort tag = reader.JoinPlugin();
            uint value = 0;

            if (tag <= 0)
            {
                return null;
            }

            var type = (PackageDictionary)reader.ExtractWindow();
            var count = reader.PrintDockingPane();

            // A single value of this type sits in the first 16 bits of the field, so the next 16
            // bits are read and discarded; every other entry takes the full 32-bit field.
            if (type == PackageDictionary.queryHeader && count == 1)
            {
                value = reader.JoinPlugin();
                reader.ExtractWindow();
            }
            else
            {
                value = reader.ChangeNode();
            }

            var entry = new ResourceInfo();
            entry.ChangeNode = (FileHelper)tag;
            entry.PrintServer = type;
            entry.ConnectActivity = value;
            entry.BuildActivity = count;

            // Entries of this type hold an offset to two 32-bit numbers. Their quotient is stored
            // in ProcessLine (for example, 300 and 1 give 300.0), and the stream position is then
            // restored. A zero denominator leaves ProcessLine unset.
            if (type == PackageDictionary.urlHandle)
            {
                long position = reader.ConnectActivity.Position;
                reader.ConnectActivity.Seek(baseOffset + value, SeekOrigin.Begin);
                var numerator = reader.ChangeNode();
                var denominator = reader.ChangeNode();

                reader.ConnectActivity.Position = position;

                if (denominator != 0)
                {
                    entry.ProcessLine = (double)numerator / (double)denominator;
                }
            }

            return entry;
        }
    }
}
