using System.IO;
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Mono;

namespace MivaFen.Imaging.Gif
{
    public class GifDecoder
    {
        private byte[] tempDataBytes;

        private RegistryScope ds;
        private int width;
        private int height;
        private byte[] globalColorTable;
        private byte backColorIndex;
        private List<XmlFileQueue> masks;

        public GifDecoder()
        {
            this.tempDataBytes = new byte[1024];
            this.masks = new List<XmlFileQueue>();
        }

        internal List<XmlFileQueue> DisconnectFile { get { return this.masks; } }

        public void Decode(Stream input)
        {
            this.ds = new RegistryScope(input);

            if (!DisposeMethod(input))
            {
                throw new GifDecodeException(MivaFen.Mono.ClientSettings.CloneDirectory(27962));
            }

            this.ReadScreenDescriptor(this.ds);

            if (this.globalColorTable != null)
            {

                if (input.Read(globalColorTable, 0, globalColorTable.Length) != globalColorTable.Length)
                {
                    throw new GifDecodeException(MivaFen.Mono.ClientSettings.CloneDirectory(28005));
                }
            }


            int gcTransparentColorIndex = -1;

            bool done = false;

            while (!done)
            {
                int code = input.ReadByte();

                switch (code)
                {
                    case 0x2c: // Image separator
                        {
                            XmlFileQueue rec = new XmlFileQueue(this.backColorIndex, gcTransparentColorIndex, this.globalColorTable);
                            if (rec.CloneTextFile(input))
                            {
                                this.masks.Add(rec);
                            }
                            else
                            {
                                done = true;
                            }
                            gcTransparentColorIndex = -1;
                        }
                        break;

                    case 0x21: // Extension
                        code = input.ReadByte();
                        switch (code)
                        {
                            case 0xf9: // Graphics control extension

                                int blockSize = input.ReadByte();
                                int packedFields = input.ReadByte();
                                int delayTime = input.ReadByte() | (input.ReadByte() << 8);
                                gcTransparentColorIndex = input.ReadByte();

                                if ((packedFields & 1) != 1)
                                {
                                    gcTransparentColorIndex = -1;
                                }

                                int terminator = input.ReadByte();
                                break;

                            case 0x01:  // Plain Text Extension
                                gcTransparentColorIndex = -1;
                                break;

                            case 0xff: // Application extension

                                break;

                            case 0xfe: // Comment extension

                                break;
                        }
                        break;

                    case 0x3b: // Trailer
                    case -1:
                        done = true;
                        break;
                }
            }
        }

        internal static bool DisposeMethod(Stream input)
        {
            byte[] header = new byte[6];
            int read = input.Read(header, 0, 6);

            if (header[0] == 71 && header[1] == 73 &&
                header[2] == 70 && header[3] == 56 &&
                (header[4] == 55 || header[4] == 57 && header[5] == 97))
            {
                return true;
            }
            return false;
        }

        private void ReadScreenDescriptor(RegistryScope reader)
        {
            this.width = reader.DeployDatabase();
            this.height = reader.DeployDatabase();

            byte packedFields = (byte)reader.DisconnectFile();

            bool hasGlobalColorTable = (packedFields & 0x80) == 0x80;
            int colorCount = 1 << ((packedFields & 0x07) + 1);

            // Get global color table
            if (hasGlobalColorTable)
            {
                this.globalColorTable = new byte[3 * colorCount];
            }

            this.backColorIndex = (byte)(((packedFields >> 4) & 0x07) + 1);

            int backgroundColor = reader.DisconnectFile();
            int pixelAspectRatio = reader.DisconnectFile();
        }
    }
}
