#if PDFWINRENDEREN || DEBUG

using System;
using System.IO;

namespace MivaFen.Rendering.RenderingSurfaces
{
    public class PdfBgraRenderingSurface<T> : PdfRenderingSurface where T : struct
    {
        private object bitmap;

        #region ctors

        public PdfBgraRenderingSurface(int width, int height)
            : this(0, 0, width, height)
        {
        }

        public PdfBgraRenderingSurface()
            : this(0, 0, 0, 0)
        {
        }

        internal PdfBgraRenderingSurface(int x, int y, int width, int height)
            : this(null, x, y, width, height)
        {
        }

        #endregion

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal PdfBgraRenderingSurface(T[] bitmap, int x, int y, int width, int height)
        {
            hasAlphaChannel = true;
            if (typeof(T) == typeof(byte))
            {
                baseSurface = new PdfBgraByteRenderingSurface(x, y, width, height);
                this.bitmap = ((PdfBgraByteRenderingSurface)baseSurface).Bitmap;
            }
            else if (typeof(T) == typeof(int))
            {
                int[] bmp = bitmap as int[];
                baseSurface = new PdfBgraIntRenderingSurface(bmp, x, y, width, height);
                this.bitmap = ((PdfBgraIntRenderingSurface)baseSurface).Bitmap;
            }
            else
            {
                throw new ArgumentOutOfRangeException("T has invalid type");
            }
            type = baseSurface.Type;
            channelCount = baseSurface.ChannelCount;
        }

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
                bitmap = (baseSurface as PdfBgraByteRenderingSurface).Bitmap;
                return;
            }
            if (typeof(T) == typeof(int))
            {
                bitmap = (baseSurface as PdfBgraIntRenderingSurface).Bitmap;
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
                    for (int j = 0; j < buffer.Length; j += 4)
                    {
                        t = buffer[j + 2];
                        buffer[j + 2] = buffer[j];
                        buffer[j] = t;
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
                        t = buffer[j];
                        buffer[j] = buffer[j + 1];
                        buffer[j + 1] = buffer[j + 2];
                        buffer[j + 2] = buffer[j + 3];
                        buffer[j + 3] = t;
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
                    t = buffer[i + 2];
                    buffer[i + 2] = buffer[i];
                    buffer[i] = t;
                }
            }
            else
            {
                Buffer.BlockCopy(this.Bitmap as int[], y * w, buffer, offset, w);
                for (int i = offset; i < w + offset; i += 4)
                {
                    t = buffer[i];
                    buffer[i] = buffer[i + 1];
                    buffer[i + 1] = buffer[i + 2];
                    buffer[i + 2] = buffer[i + 3];
                    buffer[i + 3] = t;
                }
            }
        }
        #endregion
    }
}
#endif
