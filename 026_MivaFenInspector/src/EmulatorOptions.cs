/*
 * Holds a rectangular image as rows of T0: interleaved byte components when T0 is byte, and one
 * packed int per pixel otherwise. Every pixel routine branches on that element type. The
 * constructors settle the per-pixel element count before the base IncreaseAssistant allocates
 * rows. The other methods then read or rewrite ConnectDirectory in place: filling it with one
 * colour, blending translucent pixels, reordering channels, cutting out regions and deriving a
 * ResourceLoader. They also write rows to a stream, recording each row's start and length in
 * arrays the caller supplies.
 */
using System.IO;

namespace MivaFen.Inspector
{
    /// <summary>
    /// image settings
    /// </summary>
    public class EmulatorOptions<T0> : ProjectManager<T0> where T0 : struct
    {
        /// <summary>
        /// Initializes a new instance of the EmulatorOptions class
        /// </summary>
        /// <param name="width">image width</param>
        /// <param name="height">image height</param>
        public EmulatorOptions(int width, int height)
            : this(ConfigSetDomainLoader.ReplaceFile(29432), ConfigSetDomainLoader.ReplaceFile(29436), width, height)
        {

        }

        /// <summary>
        /// Takes both position and size from looked-up values, then goes through the same
        /// null-pixels path, so rows are allocated for this instance.
        /// </summary>
        public EmulatorOptions()
            : this(ConfigSetDomainLoader.ReplaceFile(29440), ConfigSetDomainLoader.ReplaceFile(29444), ConfigSetDomainLoader.ReplaceFile(29448), ConfigSetDomainLoader.ReplaceFile(29452))
        {

        }

        /// <summary>
        /// Passing null pixels makes the main constructor allocate fresh rows for the region
        /// instead of adopting an existing array.
        /// </summary>
        internal EmulatorOptions(int x, int y, int width, int height)
            : this(null, x, y, width, height)
        {

        }

        /// <summary>
        /// The base constructor only records size, region and the given array. This body then
        /// chooses lineEnabled and managerPosition by element type before any allocation happens.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal EmulatorOptions(T0[][] pixels, int x, int y, int width, int height)
            : base(pixels, x, y, width, height)
        {
            if (typeof(T0) == typeof(byte))
            {
                lineEnabled = (BuilderSettings)ConfigSetDomainLoader.ReplaceFile(29456);
                managerPosition = ConfigSetDomainLoader.ReplaceFile(29460);
            }
            else
            {
                lineEnabled = (BuilderSettings)ConfigSetDomainLoader.ReplaceFile(29464);
                managerPosition = ConfigSetDomainLoader.ReplaceFile(29468);
            }

            // Allocation must follow the managerPosition assignment above, because
            // IncreaseAssistant sizes each row as width times managerPosition. At the default of
            // zero, every row would be allocated empty.
            if (pixels == null)
            {
                IncreaseAssistant(x, y, width, height);
            }

            cancelEnabled = ConfigSetDomainLoader.ReplaceFile(29472) != 0;
            logMap = ConfigSetDomainLoader.ReplaceFile(29476);
        }

        internal override void IncreaseAssistant(int x, int y, int width, int height)
        {
            base.IncreaseAssistant(x, y, width, height);
        }

        /// <param name="red">Red component value</param>
        /// <param name="green">Green component value</param>
        /// <param name="blue">Blue component value</param>
        /// <param name="alpha">Opacity component value</param>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override void ShowEditor(byte red, byte green, byte blue, byte alpha)
        {
            // Byte rows hold the four components of a pixel side by side. Each one is written at
            // the pixel index plus a looked-up offset, and the index advances by a looked-up step
            // per pixel.
            if (typeof(T0) == typeof(byte))
            {
                var gray = ConnectDirectory as byte[][];
                for (int row = ConfigSetDomainLoader.ReplaceFile(28760); row < gray.Length; row += ConfigSetDomainLoader.ReplaceFile(28784))
                {
                    byte[] items = gray[row];
                    for (int index = ConfigSetDomainLoader.ReplaceFile(28764); index < items.Length; index += ConfigSetDomainLoader.ReplaceFile(28780))
                    {
                        items[index] = red;
                        items[index + ConfigSetDomainLoader.ReplaceFile(28768)] = green;
                        items[index + ConfigSetDomainLoader.ReplaceFile(28772)] = blue;
                        items[index + ConfigSetDomainLoader.ReplaceFile(28776)] = alpha;
                    }
                }
            }
            else
            {
                // For int elements, the four components are combined once into a single value,
                // each shifted by a looked-up amount and then added. That value is then stored in
                // every element of every row.
                int color = (alpha << ConfigSetDomainLoader.ReplaceFile(28788)) + (red << ConfigSetDomainLoader.ReplaceFile(28792)) + (green << ConfigSetDomainLoader.ReplaceFile(28796)) + blue;
                var gray = ConnectDirectory as int[][];
                for (int row = ConfigSetDomainLoader.ReplaceFile(28800); row < gray.Length; row += ConfigSetDomainLoader.ReplaceFile(28812))
                {
                    int[] items = gray[row];
                    for (int index = ConfigSetDomainLoader.ReplaceFile(28804); index < items.Length; index += ConfigSetDomainLoader.ReplaceFile(28808))
                    {
                        items[index] = color;
                    }
                }
            }
        }

        internal override void ShowMenu()
        {
            if (typeof(T0) == typeof(byte))
            {
                // Only when RebuildBookmark is set are byte rows touched at all; otherwise this
                // method leaves byte images unchanged.
                if (RebuildBookmark)
                {
                    var gray = ConnectDirectory as byte[][];
                    for (int row = ConfigSetDomainLoader.ReplaceFile(28816); row < gray.Length; row += ConfigSetDomainLoader.ReplaceFile(28900))
                    {
                        byte[] items = gray[row];
                        for (int index = ConfigSetDomainLoader.ReplaceFile(28820); index < items.Length; index += ConfigSetDomainLoader.ReplaceFile(28896))
                        {
                            byte alpha = items[index + ConfigSetDomainLoader.ReplaceFile(28824)];
                            // Only pixels whose alpha is below a looked-up limit change. Alpha
                            // equal to a second looked-up value sets all four bytes to one
                            // constant instead of blending.
                            if (alpha < ConfigSetDomainLoader.ReplaceFile(28828))
                            {
                                if (alpha == ConfigSetDomainLoader.ReplaceFile(28832))
                                {
                                    items[index] = items[index + ConfigSetDomainLoader.ReplaceFile(28836)] = items[index + ConfigSetDomainLoader.ReplaceFile(28840)] = items[index + ConfigSetDomainLoader.ReplaceFile(28844)] = (byte)ConfigSetDomainLoader.ReplaceFile(28848);
                                }
                                else
                                {
                                    byte r = items[index];
                                    byte g = items[index + ConfigSetDomainLoader.ReplaceFile(28852)];
                                    byte b = items[index + ConfigSetDomainLoader.ReplaceFile(28856)];
                                    // With alpha a, channel c, looked-up base B, factor F and
                                    // shift s, each channel becomes (a*c + (B-a)*F) >> s. The
                                    // background term therefore carries the weight that the colour
                                    // loses.
                                    int background = (ConfigSetDomainLoader.ReplaceFile(28860) - alpha) * ConfigSetDomainLoader.ReplaceFile(28864);

                                    r = (byte)((alpha * r + background) >> ConfigSetDomainLoader.ReplaceFile(28868));
                                    g = (byte)((alpha * g + background) >> ConfigSetDomainLoader.ReplaceFile(28872));
                                    b = (byte)((alpha * b + background) >> ConfigSetDomainLoader.ReplaceFile(28876));

                                    items[index] = r;
                                    items[index + ConfigSetDomainLoader.ReplaceFile(28880)] = g;
                                    items[index + ConfigSetDomainLoader.ReplaceFile(28884)] = b;
                                    // After blending, the alpha slot is overwritten with a
                                    // looked-up constant rather than keeping the original alpha.
                                    items[index + ConfigSetDomainLoader.ReplaceFile(28888)] = (byte)ConfigSetDomainLoader.ReplaceFile(28892);
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                var rgb = ConnectDirectory as int[][];
                if (RebuildBookmark)
                {
                    for (int row = ConfigSetDomainLoader.ReplaceFile(28904); row < rgb.Length; row += ConfigSetDomainLoader.ReplaceFile(28988))
                    {
                        int[] color = rgb[row];
                        for (int index = ConfigSetDomainLoader.ReplaceFile(28908); index < color.Length; index += ConfigSetDomainLoader.ReplaceFile(28984))
                        {
                            // Unpacks three channels by shift and mask, and alpha by a plain
                            // shift. These values then go through the same limit checks and blend
                            // formula as the byte path.
                            byte r = (byte)((color[index] >> ConfigSetDomainLoader.ReplaceFile(28912)) & ConfigSetDomainLoader.ReplaceFile(28916));
                            byte g = (byte)((color[index] >> ConfigSetDomainLoader.ReplaceFile(28920)) & ConfigSetDomainLoader.ReplaceFile(28924));
                            byte b = (byte)((color[index]) & ConfigSetDomainLoader.ReplaceFile(28928));
                            byte alpha = (byte)(color[index] >> ConfigSetDomainLoader.ReplaceFile(28932));

                            if (alpha < ConfigSetDomainLoader.ReplaceFile(28936))
                            {
                                if (alpha == ConfigSetDomainLoader.ReplaceFile(28940))
                                {
                                    b = g = r = (byte)ConfigSetDomainLoader.ReplaceFile(28944);
                                }
                                else
                                {
                                    int background = (ConfigSetDomainLoader.ReplaceFile(28948) - alpha) * ConfigSetDomainLoader.ReplaceFile(28952);

                                    r = (byte)((alpha * r + background) >> ConfigSetDomainLoader.ReplaceFile(28956));
                                    g = (byte)((alpha * g + background) >> ConfigSetDomainLoader.ReplaceFile(28960));
                                    b = (byte)((alpha * b + background) >> ConfigSetDomainLoader.ReplaceFile(28964));
                                }
                            }

                            // Every pixel is repacked, blended or not, with a looked-up constant
                            // added in the last position. The alpha extracted above is never put
                            // back on this path.
                            color[index] = (r << ConfigSetDomainLoader.ReplaceFile(28968)) + (g << ConfigSetDomainLoader.ReplaceFile(28972)) + (b << ConfigSetDomainLoader.ReplaceFile(28976)) + ConfigSetDomainLoader.ReplaceFile(28980);
                        }
                    }
                }
                else //rgb/argb
                {
                    // Without RebuildBookmark, int pixels keep all four bytes but in a new order.
                    // The byte extracted as o is added unshifted at the bottom, while r, g and b
                    // are each shifted by looked-up amounts.
                    for (int row = ConfigSetDomainLoader.ReplaceFile(28992); row < rgb.Length; row += ConfigSetDomainLoader.ReplaceFile(29044))
                    {
                        int[] color = rgb[row];
                        for (int index = ConfigSetDomainLoader.ReplaceFile(28996); index < color.Length; index += ConfigSetDomainLoader.ReplaceFile(29040))
                        {
                            byte o = (byte)((color[index] >> ConfigSetDomainLoader.ReplaceFile(29000)) & ConfigSetDomainLoader.ReplaceFile(29004));
                            byte r = (byte)((color[index] >> ConfigSetDomainLoader.ReplaceFile(29008)) & ConfigSetDomainLoader.ReplaceFile(29012));
                            byte g = (byte)((color[index] >> ConfigSetDomainLoader.ReplaceFile(29016)) & ConfigSetDomainLoader.ReplaceFile(29020));
                            byte b = (byte)((color[index]) & ConfigSetDomainLoader.ReplaceFile(29024));
                            color[index] = (r << ConfigSetDomainLoader.ReplaceFile(29028)) + (g << ConfigSetDomainLoader.ReplaceFile(29032)) + (b << ConfigSetDomainLoader.ReplaceFile(29036)) + o;
                        }
                    }
                }
            }
        }

        internal override bool DisableEditor(int width, int height)
        {
            var gray = ConnectDirectory;
            // With fewer rows than height, the result is whether a looked-up value is nonzero.
            // Otherwise one row at a looked-up index is compared with width times managerPosition,
            // and the 1-or-0 outcome is tested against another looked-up value.
            return gray.Length < height ? ConfigSetDomainLoader.ReplaceFile(29056) != 0 : (gray[ConfigSetDomainLoader.ReplaceFile(29048)].Length < width * managerPosition ? 1 : 0) == ConfigSetDomainLoader.ReplaceFile(29052);
        }

        /// <summary>
        /// Creates an image from a region of this image
        /// </summary>
        /// <param name="x">x-coordinate of the upper left corner of the region in image pixels</param>
        /// <param name="y">y-coordinate of the upper left corner of the region in image pixels</param>
        /// <param name="width">width of the region in image pixels</param>
        /// <param name="height">height of the region in image pixels</param>
        /// <param name="copyPixels">whether the pixels of the region are copied</param>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override OptionsTable UncheckControl(int x, int y, int width, int height, bool copyPixels)
        {
            // The result gets its own zeroed rows for the requested region through the null-pixels
            // constructor. When copyPixels is false, it is returned with that fresh storage
            // untouched.
            var result = new EmulatorOptions<T0>(x, y, width, height);
            if (copyPixels)
            {
                if (typeof(T0) == typeof(byte))
                {
                    var image = ConnectDirectory as byte[][];
                    var cache = result.ConnectDirectory as byte[][];
                    for (int row = ConfigSetDomainLoader.ReplaceFile(29060); row < height; row += ConfigSetDomainLoader.ReplaceFile(29076))
                    {
                        // The source row is y minus this image's top (rootAddress.firstContainer)
                        // plus row. For example, with firstContainer 10 and y 12, result row 0
                        // reads source row 2. The column is x minus rootAddress.logID, scaled for
                        // byte rows. A region reaching outside this image makes the indexing or
                        // Array.Copy throw.
                        System.Array.Copy(image[y - rootAddress.firstContainer + row], (x - rootAddress.logID) * ConfigSetDomainLoader.ReplaceFile(29064), cache[row], ConfigSetDomainLoader.ReplaceFile(29068), width * ConfigSetDomainLoader.ReplaceFile(29072));
                    }
                }
                else
                {
                    var image = ConnectDirectory as int[][];
                    var cache = result.ConnectDirectory as int[][];
                    for (int row = ConfigSetDomainLoader.ReplaceFile(29080); row < height; row += ConfigSetDomainLoader.ReplaceFile(29088))
                    {
                        // Int rows hold one element per pixel, so the column offset and width are
                        // used unscaled.
                        System.Array.Copy(image[y - rootAddress.firstContainer + row], x - rootAddress.logID, cache[row], ConfigSetDomainLoader.ReplaceFile(29084), width);
                    }
                }
            }

            return result;
        }

        internal ResourceLoader OpenIcon()
        {
            // The loader covers the same bounds as this image. palSource comes from an as-cast, so
            // it is null unless T0 is byte.
            var result = new ResourceLoader(rootAddress.logID, rootAddress.firstContainer, rootAddress.JoinControl, rootAddress.DetachDirectory);
            var palSource = ConnectDirectory as byte[][];
            var palReceiver = result.ConnectDirectory;

            for (int srcIndex = ConfigSetDomainLoader.ReplaceFile(29092); srcIndex < lastFilter; srcIndex += ConfigSetDomainLoader.ReplaceFile(29168))
            {
                for (int dstIndex = ConfigSetDomainLoader.ReplaceFile(29096); dstIndex < variableLength; dstIndex += ConfigSetDomainLoader.ReplaceFile(29164))
                {
                    // One destination slot per pixel receives a weighted sum of three source bytes
                    // from the same pixel. The weights are read through
                    // ConfigSetDomainLoader.DetachDirectory, and the sum is cast to byte. The next
                    // line copies one further source byte across unchanged.
                    palReceiver[srcIndex][ConfigSetDomainLoader.ReplaceFile(29100) * dstIndex] = (byte)((ConfigSetDomainLoader.DetachDirectory(29104) * palSource[srcIndex][ConfigSetDomainLoader.ReplaceFile(29112) * dstIndex] + ConfigSetDomainLoader.DetachDirectory(29116) * palSource[srcIndex][ConfigSetDomainLoader.ReplaceFile(29124) * dstIndex + ConfigSetDomainLoader.ReplaceFile(29128)] + ConfigSetDomainLoader.DetachDirectory(29132) * palSource[srcIndex][ConfigSetDomainLoader.ReplaceFile(29140) * dstIndex + ConfigSetDomainLoader.ReplaceFile(29144)]));

                    palReceiver[srcIndex][ConfigSetDomainLoader.ReplaceFile(29148) * dstIndex + ConfigSetDomainLoader.ReplaceFile(29152)] = palSource[srcIndex][ConfigSetDomainLoader.ReplaceFile(29156) * dstIndex + ConfigSetDomainLoader.ReplaceFile(29160)];
                }
            }

            return result;
        }
        /// <summary>
        /// Writes rows top to bottom straight into the stream without compression. Each row's start
        /// position goes into offsets and its byte count into lengths, both indexed by row, so each
        /// array needs at least lastFilter entries.
        /// </summary>
        internal override void FreeSolution(Stream stream, int[] offsets, int[] lengths)
        {
            if (typeof(T0) == typeof(byte))
            {
                var image = ConnectDirectory as byte[][];
                for (int index = ConfigSetDomainLoader.ReplaceFile(29172); index < lastFilter; index += ConfigSetDomainLoader.ReplaceFile(29188))
                {
                    offsets[index] = (int)stream.Position;
                    stream.Write(image[index], ConfigSetDomainLoader.ReplaceFile(29176), variableLength * ConfigSetDomainLoader.ReplaceFile(29180));
                    lengths[index] = variableLength * ConfigSetDomainLoader.ReplaceFile(29184);
                }
            }
            else
            {
                // One scratch buffer is allocated once and refilled for every row. BlockCopy
                // copies the ints' bytes in the machine's memory order, and the inner loop
                // reorders the bytes within each step-sized group through a temporary before the
                // row is written.
                byte[] bits = new byte[variableLength * ConfigSetDomainLoader.ReplaceFile(29192)];

                var image = ConnectDirectory as int[][];
                for (int index = ConfigSetDomainLoader.ReplaceFile(29196); index < lastFilter; index += ConfigSetDomainLoader.ReplaceFile(29256))
                {
                    System.Buffer.BlockCopy(image[index], ConfigSetDomainLoader.ReplaceFile(29200), bits, ConfigSetDomainLoader.ReplaceFile(29204), variableLength * ConfigSetDomainLoader.ReplaceFile(29208));
                    for (int bitsIndex = ConfigSetDomainLoader.ReplaceFile(29212); bitsIndex < bits.Length; bitsIndex += ConfigSetDomainLoader.ReplaceFile(29240))
                    {
                        byte t = bits[bitsIndex + ConfigSetDomainLoader.ReplaceFile(29216)];
                        bits[bitsIndex + ConfigSetDomainLoader.ReplaceFile(29220)] = bits[bitsIndex];
                        bits[bitsIndex] = t;

                        t = bits[bitsIndex + ConfigSetDomainLoader.ReplaceFile(29224)];
                        bits[bitsIndex + ConfigSetDomainLoader.ReplaceFile(29228)] = bits[bitsIndex + ConfigSetDomainLoader.ReplaceFile(29232)];
                        bits[bitsIndex + ConfigSetDomainLoader.ReplaceFile(29236)] = t;
                    }

                    // The offset is captured before the write. The length is computed from
                    // variableLength rather than from how far the stream moved.
                    offsets[index] = (int)stream.Position;
                    stream.Write(bits, ConfigSetDomainLoader.ReplaceFile(29244), variableLength * ConfigSetDomainLoader.ReplaceFile(29248));
                    lengths[index] = variableLength * ConfigSetDomainLoader.ReplaceFile(29252);
                }
            }
        }

        /// <summary>
        /// Writes one encoded block per row. The row count comes from rootAddress.DetachDirectory,
        /// and the byte count per row is rootAddress.JoinControl times a looked-up factor. The
        /// compression value chooses between PackageCollection.RegisterResource and a QueueInvoker
        /// over a new FormSet.
        /// </summary>
        internal override void BuildControl(Stream stream, FileConverter compression, int[] offsets, int[] lengths)
        {
            int length = rootAddress.JoinControl * ConfigSetDomainLoader.ReplaceFile(29260);
            int offset = rootAddress.DetachDirectory;

            if (typeof(T0) == typeof(byte))
            {
                var image = ConnectDirectory as byte[][];

                if ((int)compression == ConfigSetDomainLoader.ReplaceFile(29264))
                {
                    for (int index = ConfigSetDomainLoader.ReplaceFile(29268); index < offset; index += ConfigSetDomainLoader.ReplaceFile(29276))
                    {
                        offsets[index] = (int)stream.Position;
                        MemoryStream source = new MemoryStream(image[index], ConfigSetDomainLoader.ReplaceFile(29272), length);
                        // The returned count serves as the row's length and also sets the stream
                        // just past it. For example, a row starting at 100 with a result of 40
                        // leaves Position at 140. The next row's offset therefore does not depend
                        // on where the call left the stream.
                        long offsetIndex = PackageCollection.RegisterResource(source, stream);
                        stream.Position = offsets[index] + offsetIndex;
                        lengths[index] = (int)offsetIndex;
                    }
                }
                else
                {
                    for (int index = ConfigSetDomainLoader.ReplaceFile(29280); index < offset; index += ConfigSetDomainLoader.ReplaceFile(29288))
                    {
                        offsets[index] = (int)stream.Position;
                        MemoryStream source = new MemoryStream(image[index], ConfigSetDomainLoader.ReplaceFile(29284), length);
                        // A new encoder is built for each row. The row's length is however far the
                        // stream advanced, so Position 100 before and 160 after gives 60.
                        QueueInvoker encoder = new QueueInvoker(new FormSet());
                        encoder.PrintActivity(source, stream);
                        lengths[index] = (int)(stream.Position - offsets[index]);
                    }
                }
            }
            else
            {
                // The byte buffer is sized to exactly one row and shared by all rows. Because
                // MemoryStream(bytes) wraps the whole array, each row supplies exactly length
                // bytes to either encoder.
                byte[] bytes = new byte[length];
                var image = ConnectDirectory as int[][];

                if ((int)compression == ConfigSetDomainLoader.ReplaceFile(29292))
                {
                    for (int index = ConfigSetDomainLoader.ReplaceFile(29296); index < offset; index += ConfigSetDomainLoader.ReplaceFile(29340))
                    {
                        offsets[index] = (int)stream.Position;
                        System.Buffer.BlockCopy(image[index], ConfigSetDomainLoader.ReplaceFile(29300), bytes, ConfigSetDomainLoader.ReplaceFile(29304), length);
                        // Applies the same in-group byte reordering as FreeSolution, so int rows
                        // reach the stream in one layout on both compression paths.
                        for (int bytesIndex = ConfigSetDomainLoader.ReplaceFile(29308); bytesIndex < bytes.Length; bytesIndex += ConfigSetDomainLoader.ReplaceFile(29336))
                        {
                            byte t = bytes[bytesIndex + ConfigSetDomainLoader.ReplaceFile(29312)];
                            bytes[bytesIndex + ConfigSetDomainLoader.ReplaceFile(29316)] = bytes[bytesIndex];
                            bytes[bytesIndex] = t;

                            t = bytes[bytesIndex + ConfigSetDomainLoader.ReplaceFile(29320)];
                            bytes[bytesIndex + ConfigSetDomainLoader.ReplaceFile(29324)] = bytes[bytesIndex + ConfigSetDomainLoader.ReplaceFile(29328)];
                            bytes[bytesIndex + ConfigSetDomainLoader.ReplaceFile(29332)] = t;
                        }

                        MemoryStream source = new MemoryStream(bytes);
                        long offsetIndex = PackageCollection.RegisterResource(source, stream);
                        stream.Position = offsets[index] + offsetIndex;
                        lengths[index] = (int)offsetIndex;
                    }

                }
                else
                {
                    for (int index = ConfigSetDomainLoader.ReplaceFile(29344); index < offset; index += ConfigSetDomainLoader.ReplaceFile(29388))
                    {
                        offsets[index] = (int)stream.Position;
                        System.Buffer.BlockCopy(image[index], ConfigSetDomainLoader.ReplaceFile(29348), bytes, ConfigSetDomainLoader.ReplaceFile(29352), length);
                        // Same reordering as the compressed branch; only the encoder that consumes
                        // the buffer differs.
                        for (int bytesIndex = ConfigSetDomainLoader.ReplaceFile(29356); bytesIndex < bytes.Length; bytesIndex += ConfigSetDomainLoader.ReplaceFile(29384))
                        {
                            byte t = bytes[bytesIndex + ConfigSetDomainLoader.ReplaceFile(29360)];
                            bytes[bytesIndex + ConfigSetDomainLoader.ReplaceFile(29364)] = bytes[bytesIndex];
                            bytes[bytesIndex] = t;

                            t = bytes[bytesIndex + ConfigSetDomainLoader.ReplaceFile(29368)];
                            bytes[bytesIndex + ConfigSetDomainLoader.ReplaceFile(29372)] = bytes[bytesIndex + ConfigSetDomainLoader.ReplaceFile(29376)];
                            bytes[bytesIndex + ConfigSetDomainLoader.ReplaceFile(29380)] = t;
                        }

                        MemoryStream source = new MemoryStream(bytes);
                        QueueInvoker encoder = new QueueInvoker(new FormSet());
                        encoder.PrintActivity(source, stream);
                        lengths[index] = (int)(stream.Position - offsets[index]);
                    }
                }
            }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override void SplitSymbol(int row, byte[] buffer, int offset, int size)
        {
            // Copies a single row into the caller's buffer starting at offset. The row's byte
            // count is rootAddress.JoinControl times a looked-up factor, so the buffer must hold
            // offset plus that many bytes.
            int length = rootAddress.JoinControl * ConfigSetDomainLoader.ReplaceFile(29392);

            if (typeof(T0) == typeof(byte))
            {
                var image = ConnectDirectory as byte[][];
                System.Buffer.BlockCopy(image[row], ConfigSetDomainLoader.ReplaceFile(29396), buffer, offset, length);
            }
            else
            {
                var image = ConnectDirectory as int[][];
                System.Buffer.BlockCopy(image[row], ConfigSetDomainLoader.ReplaceFile(29400), buffer, offset, length);

                // Int rows are reordered in place only within offset to offset plus length, so
                // caller bytes outside that range are left as they were.
                for (int index = offset; index < length + offset; index += ConfigSetDomainLoader.ReplaceFile(29428))
                {
                    byte t = buffer[index + ConfigSetDomainLoader.ReplaceFile(29404)];
                    buffer[index + ConfigSetDomainLoader.ReplaceFile(29408)] = buffer[index];
                    buffer[index] = t;

                    t = buffer[index + ConfigSetDomainLoader.ReplaceFile(29412)];
                    buffer[index + ConfigSetDomainLoader.ReplaceFile(29416)] = buffer[index + ConfigSetDomainLoader.ReplaceFile(29420)];
                    buffer[index + ConfigSetDomainLoader.ReplaceFile(29424)] = t;
                }
            }
        }
    }
}
