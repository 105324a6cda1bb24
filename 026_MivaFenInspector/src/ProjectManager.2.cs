/*
 * Abstract base that keeps pixel rows in the untyped field logID and exposes them as T0[][]
 * through ConnectDirectory. Width is held in variableLength, height in lastFilter and bounds in
 * rootAddress. The constructors only record a given array, which may be null. IncreaseAssistant
 * allocates width times managerPosition elements per row, so a derived type must set
 * managerPosition first. The methods branch between byte rows and int rows: scaling alpha by an
 * opacity, filling idCache with per-image helpers, and writing raw rows to a stream.
 */
namespace MivaFen.Inspector
{
    public abstract class ProjectManager<T0> : OptionsTable where T0 : struct
    {
        /// <summary>
        /// Number of elements per pixel, used to size each row. It stays zero until a derived class
        /// sets it.
        /// </summary>
        protected int managerPosition;

        /// <summary>
        /// Holds the rows as object; ConnectDirectory casts it with as, so an array of any other
        /// type reads as null there.
        /// </summary>
        protected object logID;

        public ProjectManager(int width, int height)
            : this(ConfigSetDomainLoader.ReplaceFile(29968), ConfigSetDomainLoader.ReplaceFile(29972), width, height)
        {

        }

        public ProjectManager()
            : this(ConfigSetDomainLoader.ReplaceFile(29976), ConfigSetDomainLoader.ReplaceFile(29980), ConfigSetDomainLoader.ReplaceFile(29984), ConfigSetDomainLoader.ReplaceFile(29988))
        {

        }

        internal ProjectManager(int x, int y, int width, int height)
            : this(null, x, y, width, height)
        {

        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal ProjectManager(T0[][] pixels, int x, int y, int width, int height)
        {
            variableLength = width;
            lastFilter = height;
            // rootAddress stores the right and bottom edges as x plus width and y plus height; for
            // example, x 5 and width 20 give 25.
            rootAddress = new SolutionAttribute(x, y, x + variableLength, y + lastFilter);
            this.logID = pixels;
        }

        /// <summary>
        /// Builds count helper objects: BitmapHelper when this is a ProjectManager&lt;byte&gt;, and
        /// ImageCollection otherwise. A count of zero leaves idCache as an empty array.
        /// </summary>
        internal override void NavigateFunction(int count)
        {
            var byteImage = this as ProjectManager<byte>;
            if (byteImage != null)
            {
                this.idCache = new BitmapHelper[count];

                for (int index = ConfigSetDomainLoader.ReplaceFile(29828); index < count; index += ConfigSetDomainLoader.ReplaceFile(29832))
                {
                    idCache[index] = new BitmapHelper(byteImage);
                }
            }
            else
            {
                this.idCache = new ImageCollection[count];

                for (int index = ConfigSetDomainLoader.ReplaceFile(29836); index < count; index += ConfigSetDomainLoader.ReplaceFile(29840))
                {
                    idCache[index] = new ImageCollection(this as ProjectManager<int>);
                }
            }
        }

        public T0[][] ConnectDirectory
        {
            get
            {
                return this.logID as T0[][];
            }
        }

        internal override void IncreaseAssistant(int x, int y, int width, int height)
        {
            variableLength = width;
            lastFilter = height;
            rootAddress = new SolutionAttribute(x, y, x + variableLength, y + lastFilter);
            // Replaces any earlier rows with new zeroed arrays; the previous contents are not
            // carried over.
            T0[][] rows = new T0[height][];

            for (int row = ConfigSetDomainLoader.ReplaceFile(29844); row < height; row += ConfigSetDomainLoader.ReplaceFile(29848))
            {
                rows[row] = new T0[width * managerPosition];
            }

            this.logID = rows;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override void EnableLine(byte opacity)
        {
            if (typeof(T0) == typeof(byte))
            {
                var pixels = this.logID as byte[][];
                for (int srcIndex = ConfigSetDomainLoader.ReplaceFile(29852); srcIndex < lastFilter; srcIndex += ConfigSetDomainLoader.ReplaceFile(29888))
                {
                    for (int dstIndex = ConfigSetDomainLoader.ReplaceFile(29856); dstIndex < variableLength; dstIndex += ConfigSetDomainLoader.ReplaceFile(29884))
                    {
                        // For byte rows, one slot per pixel becomes a looked-up constant plus the
                        // old value times opacity, shifted right. All other bytes of the pixel are
                        // left unchanged.
                        pixels[srcIndex][ConfigSetDomainLoader.ReplaceFile(29860) * dstIndex + ConfigSetDomainLoader.ReplaceFile(29864)] = (byte)(ConfigSetDomainLoader.ReplaceFile(29868) + pixels[srcIndex][ConfigSetDomainLoader.ReplaceFile(29872) * dstIndex + ConfigSetDomainLoader.ReplaceFile(29876)] * opacity >> ConfigSetDomainLoader.ReplaceFile(29880));
                    }
                }
            }
            else
            {
                var pixels = this.logID as int[][];
                for (int srcIndex = ConfigSetDomainLoader.ReplaceFile(29892); srcIndex < lastFilter; srcIndex += ConfigSetDomainLoader.ReplaceFile(29924))
                {
                    for (int dstIndex = ConfigSetDomainLoader.ReplaceFile(29896); dstIndex < variableLength; dstIndex += ConfigSetDomainLoader.ReplaceFile(29920))
                    {
                        // For int rows, alpha is taken from the top of each pixel by a shift. It
                        // is scaled the same way, then recombined with the rest of the pixel kept
                        // by a looked-up mask.
                        byte alpha = (byte)((pixels[srcIndex][dstIndex] >> ConfigSetDomainLoader.ReplaceFile(29900)));

                        alpha = (byte)((ConfigSetDomainLoader.ReplaceFile(29904) + alpha * opacity) >> ConfigSetDomainLoader.ReplaceFile(29908));

                        pixels[srcIndex][dstIndex] = (alpha << ConfigSetDomainLoader.ReplaceFile(29912)) + (pixels[srcIndex][dstIndex] & ConfigSetDomainLoader.ReplaceFile(29916));
                    }
                }
            }
        }

        internal override ServerManager ToggleProcess(int x, int y, int width, int height)
        {
            return new DialogConverter(x, y, width, height);
        }

        /// <summary>
        /// Always builds a DirectoryInfo&lt;int&gt;, whatever T0 is.
        /// </summary>
        internal override OptionsTable FormatEditor(int x, int y, int width, int height)
        {
            return new DirectoryInfo<int>(x, y, width, height);
        }

        internal override int ReplaceBookmark()
        {
            return ConfigSetDomainLoader.ReplaceFile(29928);
        }

        /// <summary>
        /// Writes rows in order without recording offsets. Byte rows go out whole. Int rows pass
        /// through one reused buffer in memory byte order, without the reordering that FreeSolution
        /// applies.
        /// </summary>
        internal override void ClearFunction(System.IO.Stream stream)
        {
            if (typeof(T0) == typeof(byte))
            {
                var palSource = this.logID as byte[][];
                for (int index = ConfigSetDomainLoader.ReplaceFile(29932); index < lastFilter; index += ConfigSetDomainLoader.ReplaceFile(29940))
                {
                    stream.Write(palSource[index], ConfigSetDomainLoader.ReplaceFile(29936), palSource[index].Length);
                }
            }
            else //argb
            {
                var palSource = this.logID as int[][];
                byte[] bytes = new byte[variableLength * ConfigSetDomainLoader.ReplaceFile(29944)];
                for (int index = ConfigSetDomainLoader.ReplaceFile(29948); index < lastFilter; index += ConfigSetDomainLoader.ReplaceFile(29964))
                {
                    System.Buffer.BlockCopy(palSource[index], ConfigSetDomainLoader.ReplaceFile(29952), bytes, ConfigSetDomainLoader.ReplaceFile(29956), bytes.Length);
                    stream.Write(bytes, ConfigSetDomainLoader.ReplaceFile(29960), bytes.Length);
                }
            }
        }
    }
}
