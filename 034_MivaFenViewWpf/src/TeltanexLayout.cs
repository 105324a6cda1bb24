/*
 * A BitmapSource backed by an in-memory array of 32-bit Bgra32 pixels, with the same dpi on both
 * axes and no palette. ShowCondition returns the array itself, so writes to it change what
 * CopyPixels delivers afterwards. The DecodeFailed event is kept in a field that is updated
 * without locks.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace MivaFen.View.Wpf
{
    class TeltanexLayout : BitmapSource
    {
        private Int32 width;
        private Int32 height;
        private EventHandler<ExceptionEventArgs> decodeFailed;
        private Double dpi;
        /// <summary>
        /// One int per pixel; the three-argument constructor allocates width times height entries.
        /// </summary>
        private Int32[] pixelData;

        internal TeltanexLayout(Int32 width, Int32 height, Double dpi) :
            this(width, height, dpi, new Int32[width * height])
        {
            
        }

        internal TeltanexLayout(Int32 width, Int32 height, Double dpi, Int32[] pixelData)
        {
            this.width = width;
            this.height = height;
            this.dpi = dpi;
            // The array is stored as given, not copied, so the caller and this bitmap share it.
            this.pixelData = pixelData;
        }

        internal Int32[] ShowCondition
        {
            get
            {
                return this.pixelData;
            }
        }

        public override Int32 PixelWidth
        {
            get
            {
                return this.width;
            }
        }

        public override Int32 PixelHeight
        {
            get
            {
                return this.height;
            }
        }

        public override Double DpiX
        {
            get
            {
                return this.dpi;
            }
        }

        public override Double DpiY
        {
            get
            {
                return this.dpi;
            }
        }

        public override PixelFormat Format
        {
            get
            {
                return PixelFormats.Bgra32;
            }
        }

        public override BitmapPalette Palette
        {
            get
            {
                return null;
            }
        }

        public override event EventHandler<ExceptionEventArgs> DecodeFailed
        {
            add
            {
                EventHandler<ExceptionEventArgs> previousHandler;
                EventHandler<ExceptionEventArgs> currentHandler = this.decodeFailed;
                // Lock-free add: the new handler is combined with the current list and swapped in
                // only if no other thread replaced the field in the meantime; otherwise the loop
                // retries with the newer value.
                do
                {
                    previousHandler = currentHandler;
                    EventHandler<ExceptionEventArgs> newHandler = (EventHandler<ExceptionEventArgs>)Delegate.Combine(previousHandler, value);
                    currentHandler = System.Threading.Interlocked.CompareExchange<EventHandler<ExceptionEventArgs>>(ref this.decodeFailed, newHandler, previousHandler);
                }
                while (currentHandler != previousHandler);
            }

            remove
            {
                EventHandler<ExceptionEventArgs> previousHandler;
                // Same retry loop as add, but the handler is removed from the list instead.
                EventHandler<ExceptionEventArgs> currentHandler = this.decodeFailed;
                do
                {
                    previousHandler = currentHandler;
                    EventHandler<ExceptionEventArgs> newHandler = (EventHandler<ExceptionEventArgs>)Delegate.Remove(previousHandler, value);
                    currentHandler = System.Threading.Interlocked.CompareExchange<EventHandler<ExceptionEventArgs>>(ref this.decodeFailed, newHandler, previousHandler);
                }
                while (currentHandler != previousHandler);
            }
        }

        protected override Freezable CreateInstanceCore()
        {
            return this;
        }

        public override void CopyPixels(Int32Rect sourceRect, Array pixels, Int32 stride, Int32 offset)
        {
            // Buffer.BlockCopy counts in bytes, so the whole pixel array is copied starting offset
            // bytes into pixels; 5000 pixels copy 20000 bytes, and pixels must have room for that
            // many bytes after offset.
            Buffer.BlockCopy(this.pixelData, 0, pixels, offset, this.pixelData.Length * sizeof(Int32));
        }
    }
}
