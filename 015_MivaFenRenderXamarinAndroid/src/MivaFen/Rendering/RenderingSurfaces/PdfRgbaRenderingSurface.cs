using System;
using System.Linq;
using MivaFen.Render.Xamarin.Android;
using MivaFen.Rendering.Core;
using System.IO;
using MivaFen.Imaging.Tiff;
using System.ComponentModel;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Rendering.RenderingSurfaces
{
    /// <summary>
    /// The RenderingSurface that allows to manipulate a bitmap in RGBA format.
    /// </summary>
    /// <typeparam name="T">The output format.</typeparam>
    public class PdfRgbaRenderingSurface<T> : PdfRenderingSurface where T : struct
    {
        #region Fields

        /// <summary>
        /// A cached reference to the inner surface's array. It must be refreshed whenever the inner
        /// surface reallocates, as OpenReference does.
        /// </summary>
        private object bitmapData;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the PdfRgbaRenderingSurface class.
        /// </summary>
        /// <param name="width">The width of the RenderingSurface.</param>
        /// <param name="height">The height of the RenderingSurface.</param>
        public PdfRgbaRenderingSurface(int width, int height)
            : this(0,0, width, height)
        { 
        }       
        
        /// <summary>
        /// Initializes a new instance of the PdfRgbaRenderingSurface class.
        /// </summary>
        public PdfRgbaRenderingSurface()
            : this(0,0,0,0)
        { 
        }

        internal PdfRgbaRenderingSurface(int x, int y, int width, int height)
            : this((T[])null, x, y, width, height)
        {
        }
    
        /// <summary>
        /// Initializes a new instance of the PdfRgbaRenderingSurface class.
        /// </summary>
        /// <param name="bitmap">The bitmap.</param>
        /// <param name="x">The x location.</param>
        /// <param name="y">The y location.</param>
        /// <param name="width">The width.</param>
        /// <param name="height">The height.</param>        
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal PdfRgbaRenderingSurface(T[] bitmap, int x, int y, int width, int height)
        {
            // Always set, whatever the element type. The element type picks which concrete RGBA
            // surface actually holds the data.
            this.hasAlphaChannel = true;

            if (typeof(T) == typeof(byte))
            {
                // For byte elements the bitmap argument is ignored and a fresh buffer is created;
                // only the int branch wraps a supplied array.
                this.baseSurface = new PdfRgbaByteRenderingSurface(x, y, width, height);
                this.bitmapData = (this.baseSurface as PdfRgbaByteRenderingSurface).Bitmap;
            }
            else if (typeof(T) == typeof(int))
            {
                int[] intValsArr = bitmap as int[];
                this.baseSurface = new PdfRgbaIntRenderingSurface(intValsArr, x, y, width, height);
                this.bitmapData = (this.baseSurface as PdfRgbaIntRenderingSurface).Bitmap;
            }
            else
            {
                // Only byte and int element types are supported; any other struct type fails at
                // construction.
                throw new ArgumentOutOfRangeException(TemplateDesigner.OpenNode(30625));
            }


            // This wrapper has no Bounds of its own from the inner surface. Type and channel count
            // are copied once here, while Width and Height are forwarded live.
            this.type = this.baseSurface.Type;
            this.channelCount = this.baseSurface.FreeConfig;
        }          

        #endregion

        #region Properties

        /// <summary>
        /// Gets the width of PdfRgbaRenderingSurface.
        /// </summary>
        public override int Width
        {
            get
            {
                return this.baseSurface.Width;
            }
        }

        /// <summary>
        /// Gets the height of PdfRgbaRenderingSurface.
        /// </summary>
        public override int Height
        {
            get
            {
                return this.baseSurface.Height;
            }
        }

        /// <summary>
        /// Gets the bitmap representing this PdfRgbaRenderingSurface.
        /// </summary>
        public T[] Bitmap
        {
            get
            {
                return (this.bitmapData as T[]);
            }           
        }

        internal override bool SplitTeltanex
        {
            get
            {
                return this.baseSurface.SplitTeltanex;
            }
            set
            {
                this.baseSurface.SplitTeltanex = value;
            }
        }

        #endregion

        #region Methods

        #region Internal
        
        internal override void OpenReference(int x, int y, int width, int height)
        {
            // After resizing, the inner surface holds a new array, so the cached reference is
            // replaced to keep Bitmap in step with it.
            this.baseSurface.OpenReference(x, y, width, height);

            if (typeof(T) == typeof(byte))
            {
                this.bitmapData = (this.baseSurface as PdfRgbaByteRenderingSurface).Bitmap;
            }
            else if (typeof(T) == typeof(int))
            {
                this.bitmapData = (this.baseSurface as PdfRgbaIntRenderingSurface).Bitmap;
            }
        }

        internal override ControlService PrintCommand()
        {
            return this.baseSurface.PrintCommand();
        }

        internal override bool SearchView(int width, int height)
        {
            return this.baseSurface.SearchView(width, height);
        }

        internal override void SortCommand(Stream stream, int[] stripOffsets, int[] stripByteCounts)
        {
            // Reads this wrapper's own Bounds, not the inner surface's, so the wrapper's Bounds
            // must be kept in agreement with the data size.
            int width = this.Bounds.Width;
            int height = this.Bounds.Height;
            int totalBytesInRow = width * 4;           

            if (typeof(T) == typeof(byte))
            {
                byte[] byteArray = this.Bitmap as byte[];
                stream.Write(byteArray, 0, totalBytesInRow * height);
            }
            else
            {
                byte rightEntry;
                byte[] buffer = new byte[totalBytesInRow];
                int[] intArray = this.Bitmap as int[];


                for (int y = 0; y < height; y++)
                {
                    // Buffer.BlockCopy offsets are in bytes, so row y of 4-byte ints starts at
                    // byte y * width * 4.
                    System.Buffer.BlockCopy(intArray, y * totalBytesInRow, buffer, 0, totalBytesInRow);

                    // Each 4-byte pixel is reversed in place (bytes 0..3 become 3..0), which
                    // undoes the byte order in which the int elements are laid out in memory.
                    for (int i = 0; i < buffer.Length; i += 4)
                    {
                        rightEntry = buffer[i + 3]; //alpha
                        buffer[i + 3] = buffer[i];
                        buffer[i] = rightEntry;

                        rightEntry = buffer[i + 1]; //blue
                        buffer[i + 1] = buffer[i + 2];
                        buffer[i + 2] = rightEntry;
                    }

                    stream.Write(buffer, 0, totalBytesInRow);
                }
            }
        }

        /// <summary>
        /// Stores the image data of a processed image line in the specified byte array.
        /// </summary>
        /// <param name="y">The index of a processed image line for which to read data.</param>
        /// <param name="buffer">The image data.</param>
        /// <param name="offset">The image data offset.</param>
        /// <param name="count">The amount of bytes to read from the processed image line starting at <paramref name="offset"/> position.</param>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public override void ReadProcessedImageLine(int y, byte[] buffer, int offset, int count)
        {
            int totalBytesInRow = this.Bounds.Width * 4;

            if (typeof(T) == typeof(byte))
            {
                byte[] byteArray = this.Bitmap as byte[];
                System.Buffer.BlockCopy(byteArray, y * totalBytesInRow, buffer, offset, totalBytesInRow);
                
            }
            else
            {
                byte rightEntry;
                int[] intArray = this.Bitmap as int[];
                System.Buffer.BlockCopy(intArray, y * totalBytesInRow, buffer, offset, totalBytesInRow);
                

                // The same reversal as in SortCommand, applied inside the caller's buffer starting
                // at offset. The count argument is ignored: a full row of width * 4 bytes is
                // always written.
                for (int i = offset; i < totalBytesInRow + offset; i += 4)
                {
                    rightEntry = buffer[i + 3]; //alpha
                    buffer[i + 3] = buffer[i];
                    buffer[i] = rightEntry;

                    rightEntry = buffer[i + 1]; //blue
                    buffer[i + 1] = buffer[i + 2];
                    buffer[i + 2] = rightEntry;
                }               
            }
        }

        #endregion

        #endregion
    }
}
