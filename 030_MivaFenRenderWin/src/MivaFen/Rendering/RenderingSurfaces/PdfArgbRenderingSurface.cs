#if PDFWINRENDEREN || DEBUG

using System;
using System.IO;

namespace MivaFen.Rendering.RenderingSurfaces
{
    public class PdfArgbRenderingSurface<T> : PdfRenderingSurface where T : struct
    {
        private object bitmap;

        #region Constructors

        public PdfArgbRenderingSurface(int width, int height)
            : this(0, 0, width, height)
        {
        }

        public PdfArgbRenderingSurface()
            : this(0, 0, 0, 0)
        {
        }

        internal PdfArgbRenderingSurface(int x, int y, int width, int height)
            : this(null, x, y, width, height)
        {
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal PdfArgbRenderingSurface(T[] bitmap, int x, int y, int width, int height)
        {
            hasAlphaChannel = true;
            if (typeof(T) == typeof(byte))
            {
                baseSurface = new PdfArgbByteRenderingSurface(x, y, width, height);
                this.bitmap = ((PdfArgbByteRenderingSurface)baseSurface).Bitmap;
            }
            else if (typeof(T) == typeof(int))
            {
                int[] bmp = bitmap as int[];
                baseSurface = new PdfArgbIntRenderingSurface(bmp, x, y, width, height);
                this.bitmap = ((PdfArgbIntRenderingSurface)baseSurface).Bitmap;
            }
            else
            {
                throw new ArgumentOutOfRangeException("T has invalid type");
            }
            type = baseSurface.Type;
            channelCount = baseSurface.ChannelCount;
        }

        #endregion

        #region Width, Height

        public override int Width
        {
            get
            {
                return baseSurface.Width;
            }
        }

        public override int Height
        {
            get
            {
                return baseSurface.Height;
            }
        }

        #endregion

        public T[] Bitmap
        {
            get
            {
                return bitmap as T[];
            }
        }

        internal override bool ChangePlugin
        {
            get
            {
                return baseSurface.ChangePlugin;
            }
            set
            {
                baseSurface.ChangePlugin = value;
            }
        }

        internal override void AllocatePartition(int x, int y, int width, int height)
        {
            baseSurface.AllocatePartition(x, y, width, height);

            if (typeof(T) == typeof(byte))
            {
                bitmap = (baseSurface as PdfArgbByteRenderingSurface).Bitmap;
                return;
            }
            if (typeof(T) == typeof(int))
            {
                bitmap = (baseSurface as PdfArgbIntRenderingSurface).Bitmap;
                return;
            }
        }

        internal override PdfUserCore EditDatabase()
        {
            return baseSurface.EditDatabase();
        }

        internal override bool IncreaseSelection(int x, int y)
        {
            return baseSurface.IncreaseSelection(x, y);
        }

        #region IMask implementation

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override IMaskRenderingSurface ConvertToSoftMask(bool luminosity)
        {
            return baseSurface.ConvertToSoftMask(luminosity);
        }

        #endregion

        #region Private members

        internal override void DisposeSymbol(Stream stream, int[] positions, int[] lengths)
        {
            int w = Bounds.Width;
            int h = Bounds.Height;

            int pitch = w * 4;

            byte t;

            byte[] buffer = new byte[pitch];

            if (typeof(T) == typeof(byte))
            {
                byte[] bmp = Bitmap as byte[];
                for (int i = 0; i < h; i++)
                {
                    Buffer.BlockCopy(bmp, i * pitch, buffer, 0, pitch);
                    for (int j = 0; j < pitch; j += 4)
                    {
                        t = buffer[j];
                        buffer[j] = buffer[j + 1];
                        buffer[j + 1] = buffer[j + 2];
                        buffer[j + 2] = buffer[j + 3];
                        buffer[j + 3] = t;
                    }
                    stream.Write(buffer, 0, pitch);
                }
            }
            else
            {
                int[] bmp = Bitmap as int[];
                for (int i = 0; i < h; i++)
                {
                    Buffer.BlockCopy(bmp, i * pitch, buffer, 0, pitch);
                    for (int j = 0; j < buffer.Length; j += 4)
                    {
                        t = buffer[j + 2];
                        buffer[j + 2] = buffer[j];
                        buffer[j] = t;
                    }
                    stream.Write(buffer, 0, pitch);
                }
            }
        }

        #endregion

        #region Exporting

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override void ReadProcessedImageLine(int y, byte[] buffer, int offset, int count)
        {
            int w = Bounds.Width * 4;
            byte t;
            if (typeof(T) == typeof(byte))
            {
                Buffer.BlockCopy(this.Bitmap as byte[], y * w, buffer, offset, w);
                for (int i = offset; i < w + offset; i += 4)
                {
                    t = buffer[i];
                    buffer[i] = buffer[i + 1];
                    buffer[i + 1] = buffer[i + 2];
                    buffer[i + 2] = buffer[i + 3];
                    buffer[i + 3] = t;
                }
            }
            else
            {
                Buffer.BlockCopy(this.Bitmap as int[], y * w, buffer, offset, w);
                for (int i = offset; i < w + offset; i += 4)
                {
                    t = buffer[i + 2];
                    buffer[i + 2] = buffer[i];
                    buffer[i] = t;
                }
            }
        }

        #endregion
    }
}
#endif
