/*
 * Holds an image as one flat pixel array and hands its storage to a pixel store in sessionEnabled.
 * That store is a VectorSet when T is byte and a LineStack when T is int; any other T throws
 * ArgumentOutOfRangeException. Size, the flattening flag, rebuilding, options and the size check
 * all pass straight through to that store. Meanwhile byteData caches the store's array so
 * TestOutline and the row copiers can read it directly. FormatTeltanex and QuoteComponent slice
 * row i out of that array at byte offset i * ReplaceComponent * 4 and reorder each pixel's bytes.
 */
using System;
using System.ComponentModel;
using System.Drawing.Imaging;
using System.IO;
namespace MivaFen.Inspector
{
    /// <summary>
    /// An image held in a single flat pixel array.
    /// </summary>
    public class TeltanexTable<T> : FormAttribute where T : struct
    {
        /// <summary>
        /// Cached reference to the store's array, typed as object so one field can hold either
        /// byte[] or int[]; it is re-read after every rebuild.
        /// </summary>
        private object byteData;

        #region Constructors
        /// <summary>
        /// Construct a new instance of TeltanexTable.
        /// </summary>
        /// <param name="formatFile">The width.</param>
        /// <param name="managerInitialized">The height.</param>
        public TeltanexTable(int formatFile, int managerInitialized) : this(0, 0, formatFile, managerInitialized) { }

        /// <summary>
        /// Construct a new instance of TeltanexTable.
        /// </summary>
        public TeltanexTable() : this(0, 0, 0, 0) { }

        /// <summary>
        /// Passes a null array on to the main constructor.
        /// </summary>
        internal TeltanexTable(int formatFile, int managerInitialized, int constraintStart, int formatLine) : this(null, formatFile, managerInitialized, constraintStart, formatLine) { }

        /// <summary>
        /// Only the int branch hands the given array to its store; the byte branch builds a
        /// VectorSet from the region values alone.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal TeltanexTable(T[] byteData, int imageIndex, int reOps, int componentHeight, int lineBitmap)
        {

            currentName = true;
            if (typeof(T) == typeof(byte))
            {
                sessionEnabled = new VectorSet(imageIndex, reOps, componentHeight, lineBitmap);
                this.byteData = (sessionEnabled as VectorSet).TestOutline;
            }
            else if (typeof(T) == typeof(int))
            {
                int[] newImageArray = byteData as int[];
                sessionEnabled = new LineStack(newImageArray, imageIndex, reOps, componentHeight, lineBitmap);
                this.byteData = (sessionEnabled as LineStack).TestOutline;
            }
            else
            {
                throw new ArgumentOutOfRangeException("For TeltanexTable<T>, currently only Extend<T> is supported.");
            }
            // activeManager and addressAvailable are copied from the store, so they follow
            // whichever store was chosen above.
            activeManager = sessionEnabled.PublishPane;
            addressAvailable = sessionEnabled.NavigateAssembly;
        }
        /// <summary>
        /// Gets the image width.
        /// </summary>
        public override int SelectIcon
        {
            get
            {
                return sessionEnabled.SelectIcon;
            }
        }
        /// <summary>
        /// Gets the image height.
        /// </summary>
        public override int SaveDevice
        {
            get
            {
                return sessionEnabled.SaveDevice;
            }
        }
        /// <summary>
        /// Returns the cached array as T[]; because byteData was set in the branch matching T, this
        /// is byte[] or int[] as T says.
        /// </summary>
        public T[] TestOutline
        {
            get
            {
                return byteData as T[];
            }
        }
        internal override bool ExtractStub
        {
            get
            {
                return sessionEnabled.ExtractStub;
            }
            set
            {
                sessionEnabled.ExtractStub = value;
            }
        }
        /// <summary>
        /// After the store rebuilds, the cached array is read again so TestOutline and the row
        /// copiers see the store's current array rather than an earlier one.
        /// </summary>
        internal override void BuildBitmap(int lineBitmap, int managerInitialized, int constraintStart, int formatLine)
        {
            sessionEnabled.BuildBitmap(lineBitmap, managerInitialized, constraintStart, formatLine);
            if (typeof(T) == typeof(byte))
            {
                byteData = (sessionEnabled as VectorSet).TestOutline;
            }
            else if (typeof(T) == typeof(int))
            {
                byteData = (sessionEnabled as LineStack).TestOutline;
            }
        }
        /// <summary>
        /// Returns the options of the underlying pixel store.
        /// </summary>
        /// <returns>The options.</returns>
        internal override AddinOptions AttachCommand()
        {
            return sessionEnabled.AttachCommand();
        }
        /// <summary>
        /// Determines whether the pixel store is too small for the given size.
        /// </summary>
        /// <param name="componentHeight">The width.</param>
        /// <param name="imageIndex">The height.</param>
        /// <returns>True when the store is too small.</returns>
        internal override bool ViewVector(int componentHeight, int imageIndex)
        {

            return sessionEnabled.ViewVector(componentHeight, imageIndex);
        }
        /// <summary>
        /// Writes lockMap.AttachDrive rows of ReplaceComponent * 4 bytes each, reading row i from
        /// byte offset i times that row size in the flat array. A scratch buffer is reused for
        /// every row, so the stored pixels stay unchanged.
        /// </summary>
        internal override void FormatTeltanex(Stream lineImagenot, int[] hBitmapIcon, int[] lineDepth)
        {
            int lineWidth = lockMap.ReplaceComponent;
            int lineHeight = lockMap.AttachDrive;
            int lineSystemnot = lineWidth * 4;
            byte[] lineCreated = new byte[lineSystemnot];
            if (typeof(T) == typeof(byte))
            {
                byte[] everyImage = this.TestOutline as byte[];

                for (int charMap = 0; charMap < lineHeight; charMap++)
                {
                    Buffer.BlockCopy(everyImage, charMap * lineSystemnot, lineCreated, 0, lineSystemnot);
                    for (int lineConfig = 0; lineConfig < lineCreated.Length; lineConfig += 4)
                    {
                        // Byte pixels here get bytes 0 and 2 swapped, whereas ImageManager's byte
                        // rows are rotated instead.
                        byte buffer = lineCreated[lineConfig + 2];
                        lineCreated[lineConfig + 2] = lineCreated[lineConfig];
                        lineCreated[lineConfig] = buffer;
                    }
                    lineImagenot.Write(lineCreated, 0, lineSystemnot);
                }
            }
            else
            {
                int[] everyImage = this.TestOutline as int[];
                for (int charMap = 0; charMap < lineHeight; charMap++)
                {
                    // Buffer.BlockCopy offsets count bytes for int arrays too, so row i still
                    // starts at i * lineSystemnot.
                    Buffer.BlockCopy(everyImage, charMap * lineSystemnot, lineCreated, 0, lineSystemnot);
                    for (int lineConfig = 0; lineConfig < lineCreated.Length; lineConfig += 4)
                    {
                        // Rotates each four-byte group left by one.
                        byte buffer = lineCreated[lineConfig];
                        lineCreated[lineConfig] = lineCreated[lineConfig + 1];
                        lineCreated[lineConfig + 1] = lineCreated[lineConfig + 2];
                        lineCreated[lineConfig + 2] = lineCreated[lineConfig + 3];
                        lineCreated[lineConfig + 3] = buffer;
                    }
                    lineImagenot.Write(lineCreated, 0, lineSystemnot);
                }
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Copies row lineBitmap into formatLine at offset managerInitialized, taking
        /// ReplaceComponent * 4 bytes, and reorders only that span in the caller's buffer.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void QuoteComponent(int lineBitmap, byte[] formatLine, int managerInitialized, int octValue)
        {
            int lineSystemnot = lockMap.ReplaceComponent * 4;
            if (typeof(T) == typeof(byte))
            {
                var everyImage = byteData as byte[];
                Buffer.BlockCopy(everyImage, lineBitmap * lineSystemnot, formatLine, managerInitialized, lineSystemnot);
                for (int charMap = managerInitialized; charMap < lineSystemnot + managerInitialized; charMap += 4)
                {
                    // Swaps bytes 0 and 2 of each pixel, matching this class's FormatTeltanex for
                    // byte pixels.
                    var alphaPixel = formatLine[charMap + 2];
                    formatLine[charMap + 2] = formatLine[charMap];
                    formatLine[charMap] = alphaPixel;
                }
            }
            else
            {
                var everyImage = byteData as int[];
                Buffer.BlockCopy(everyImage, lineBitmap * lineSystemnot, formatLine, managerInitialized, lineSystemnot);
                for (int charMap = managerInitialized; charMap < lineSystemnot + managerInitialized; charMap += 4)
                {
                    // Rotates each four bytes left by one, the same as this class's FormatTeltanex
                    // for int pixels.
                    var alphaPixel = formatLine[charMap];
                    formatLine[charMap] = formatLine[charMap + 1];
                    formatLine[charMap + 1] = formatLine[charMap + 2];
                    formatLine[charMap + 2] = formatLine[charMap + 3];
                    formatLine[charMap + 3] = alphaPixel;
                }
            }
        }

        #endregion

    }
}
