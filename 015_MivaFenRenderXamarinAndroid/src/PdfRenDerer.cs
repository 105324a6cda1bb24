/*
 * Turns image pixels into packed ARGB int spans. Each SearchConnection override seeds the shared
 * TeltanexType with its span start. For each output pixel it reads an 8.8 fixed-point source
 * position, samples the first image strip (nearest or bilinear; RGB, RGBA or palette indices),
 * writes one int to target and advances the interpolator. The samplers here read storage row
 * Height - y - 1, so source rows are taken bottom-up. The rest of the file holds helpers: a point
 * with a distance test, a reusable chain of typed points, no-op virtual bases and a glyph table.
 */
namespace MivaFen.Render.Xamarin.Android
{
    using System;

    using global::Android.Graphics;

    using MivaFen.Content;
    using MivaFen.Core;
    using MivaFen.Graphics;

    /// <summary>
    /// Bilinear sampler for 4-byte pixels stored as R, G, B, A, with an optional second sampler
    /// whose output replaces the final alpha.
    /// </summary>
    internal class PluginTable : VectorToken
    {
        /// <summary>
        /// Null when no mask is given; when set, it is asked for the same span before this sampler
        /// writes its own.
        /// </summary>
        private VectorToken generatorEnabled; // mask

        internal PluginTable( PdfVisualImage image, TeltanexType interpolator, byte alpha, VectorToken maskSampler )
            : base( image, interpolator, alpha )
        {
            // Four bytes per source pixel; used as the stride in every offset calculation below.
            cancelLength = 4;
            generatorEnabled = maskSampler;
        }

        /// <summary>
        /// Writes length pixels into target from targetIndex, filtering the four neighbours of each
        /// mapped position; (x, y) is shifted by timerHeader/propStoreEnabled before mapping.
        /// </summary>
        internal override void SearchConnection( int[] target, int targetIndex, int x, int y, int length )
        {
            // Must run before the loop: it rebuilds both steppers for this span, and RemoveStream
            // reads from them.
            optionsHandle.EnableMenu( x + timerHeader, y + propStoreEnabled, length );

            // Assumes the whole image sits in strip 0 and that ImageStream is a PdfImageStream;
            // otherwise the cast yields null and indexing throws.
            byte[] pixels = ( fontCache.ImageStream as PdfImageStream ).Strips[0];

            int w = fontCache.Width;
            int h = fontCache.Height;

            // Fixed-point accumulators for R, G, B, A; reused for every pixel and reset at the top
            // of the loop.
            int[] argb = new int[4];

            int[] mask = new int[length];

            int offset;
            int start = targetIndex;

            if ( generatorEnabled != null )
            {
                // Fills mask with the mask sampler's packed ARGB for the same span; only its low
                // byte is used afterwards.
                generatorEnabled.SearchConnection( mask, 0, x, y, length );
            }

            int fx;
            int fy;

            int tmp;

            // The body runs before length is tested, so one pixel is written even when length is 0
            // or less.
            do
            {
                fx = 0;
                fy = 0;

                optionsHandle.RemoveStream( ref fx, ref fy );

                // The bilinear samplers subtract this fixed-point offset before splitting; the
                // nearest-neighbour samplers below do not.
                fx -= containerInitialized;
                fy -= dataInstance;

                // Splits 8.8 fixed point: for fx = 832 (0x340), ix = 3 and the fraction fx & 0xFF
                // is 64, i.e. a quarter of the way towards column 4.
                int ix = fx >> 8;
                int iy = fy >> 8;

                // Starting at 32768, half of 1 << 16, makes the final >> 16 round to nearest
                // instead of truncating.
                argb[0] = argb[1] = argb[2] = argb[3] = 32768;

                fx &= 0xFF;
                fy &= 0xFF;

                // x
                int ux = ix;

                // Out-of-range neighbours are clamped to the edge column or row, so edge pixels
                // repeat instead of reading outside the strip.
                if ( ux < 0 )
                {
                    ux = 0;
                }

                if ( ux >= w )
                {
                    ux = w - 1;
                }

                // y
                int uy = iy;

                if ( uy < 0 )
                {
                    uy = 0;
                }

                if ( uy >= h )
                {
                    uy = h - 1;
                }

                // Row uy is taken from the bottom of the stored data; the offset is in bytes, four
                // per pixel.
                offset = ( ( fontCache.Height - uy - 1 ) * w + ux ) * cancelLength; // scanlines, inversion

                // Weight of the top-left neighbour. The four weights are (n−fx)(n−fy), fx(n−fy),
                // (n−fx)fy and fx·fy, with n = namePosition; they add up to n², and the >> 16
                // below divides by that.
                tmp = ( namePosition - fx ) * ( namePosition - fy );

                // A neighbour with alpha 0 adds white to R, G and B and nothing to alpha, rather
                // than its stored colour.
                if ( pixels[offset + 3] == 0 ) // masked
                {
                    argb[0] += tmp * 0xFF;
                    argb[1] += tmp * 0xFF;
                    argb[2] += tmp * 0xFF;
                }
                else
                {
                    argb[0] += tmp * pixels[offset++];
                    argb[1] += tmp * pixels[offset++];
                    argb[2] += tmp * pixels[offset++];
                    argb[3] += tmp * pixels[offset];
                }

                // x
                ux = ix + 1;

                if ( ux < 0 )
                {
                    ux = 0;
                }

                if ( ux >= w )
                {
                    ux = w - 1;
                }

                offset = ( ( fontCache.Height - uy - 1 ) * w + ux ) * cancelLength; // scanlines, inversion

                // Top-right neighbour: same row uy, column ix + 1 (clamped), weighted by fx.
                tmp = fx * ( namePosition - fy );

                if ( pixels[offset + 3] == 0 ) // masked
                {
                    argb[0] += tmp * 0xFF;
                    argb[1] += tmp * 0xFF;
                    argb[2] += tmp * 0xFF;
                }
                else
                {
                    argb[0] += tmp * pixels[offset++];
                    argb[1] += tmp * pixels[offset++];
                    argb[2] += tmp * pixels[offset++];
                    argb[3] += tmp * pixels[offset];
                }

                // x
                ux = ix;

                if ( ux < 0 )
                {
                    ux = 0;
                }

                if ( ux >= w )
                {
                    ux = w - 1;
                }

                // y
                uy = iy + 1;

                if ( uy < 0 )
                {
                    uy = 0;
                }

                if ( uy >= h )
                {
                    uy = h - 1;
                }

                offset = ( ( fontCache.Height - uy - 1 ) * w + ux ) * cancelLength; // scanlines, inversion

                tmp = ( namePosition - fx ) * fy;

                if ( pixels[offset + 3] == 0 ) // masked
                {
                    argb[0] += tmp * 0xFF;
                    argb[1] += tmp * 0xFF;
                    argb[2] += tmp * 0xFF;
                }
                else
                {
                    argb[0] += tmp * pixels[offset++];
                    argb[1] += tmp * pixels[offset++];
                    argb[2] += tmp * pixels[offset++];
                    argb[3] += tmp * pixels[offset];
                }

                // x
                ux = ix + 1;

                if ( ux < 0 )
                {
                    ux = 0;
                }

                if ( ux >= w )
                {
                    ux = w - 1;
                }

                offset = ( ( fontCache.Height - uy - 1 ) * w + ux ) * cancelLength; // scanlines, inversion

                tmp = fx * fy;

                if ( pixels[offset + 3] == 0 ) // masked
                {
                    argb[0] += tmp * 0xFF;
                    argb[1] += tmp * 0xFF;
                    argb[2] += tmp * 0xFF;
                }
                else
                {
                    argb[0] += tmp * pixels[offset++];
                    argb[1] += tmp * pixels[offset++];
                    argb[2] += tmp * pixels[offset++];
                    argb[3] += tmp * pixels[offset];
                }

                // The filtered alpha (0–255) is scaled by urlDisposed/255; e.g. sampled alpha 255
                // with urlDisposed 128 gives 128. R, G and B go into bits 16, 8 and 0.
                target[targetIndex] = ( ( argb[3] >> 16 ) * urlDisposed / 0xFF << 24 ) + ( ( argb[0] >> 16 ) << 16 ) + ( ( argb[1] >> 16 ) << 8 ) + ( argb[2] >> 16 );

                targetIndex++;

                // Returns the same interpolator after advancing its steppers by one output pixel.
                optionsHandle = TeltanexType.NavigateRegistry( optionsHandle );

                length--;
            }
            while ( length > 0 );

            // Overrides only the alpha byte of each written pixel with the mask's low byte times
            // urlDisposed. For mask 255 and urlDisposed 255: (65025 + 255) >> 8 = 255; for mask 0
            // the result is 0.
            if ( generatorEnabled != null )
            {
                for ( int i = 0; i < mask.Length; i++ )
                {
                    target[start + i] = ( target[start + i] & 0x00FFFFFF ) + ( ( ( mask[i] & 0xFF ) * urlDisposed + 0xFF ) >> 8 << 24 );
                }
            }
        }
    }

    /// <summary>
    /// Bilinear sampler for 3-byte R, G, B pixels; the output alpha is always urlDisposed.
    /// </summary>
    internal class BuilderEditor : VectorToken
    {
        internal BuilderEditor( PdfVisualImage image, TeltanexType interpolator, byte alpha )
            : base( image, interpolator, alpha )
        {
            cancelLength = 3;
        }

        /// <summary>
        /// Same stepping, clamping, bottom-up rows and weights as PluginTable.SearchConnection, but
        /// with no per-pixel alpha, masked case or mask pass.
        /// </summary>
        internal override void SearchConnection( int[] target, int targetIndex, int x, int y, int length )
        {
            optionsHandle.EnableMenu( x + timerHeader, y + propStoreEnabled, length );

            byte[] pixels = ( fontCache.ImageStream as PdfImageStream ).Strips[0];

            int w = fontCache.Width;
            int h = fontCache.Height;

            int[] argb = new int[3];

            int fx;
            int fy;

            int ix;
            int iy;

            int offset;
            int tmp;

            do
            {
                fx = 0;
                fy = 0;

                optionsHandle.RemoveStream( ref fx, ref fy );

                fx -= containerInitialized;
                fy -= dataInstance;

                ix = fx >> 8;
                iy = fy >> 8;

                // Three accumulators only, each starting at the 32768 rounding bias.
                argb[0] = argb[1] = argb[2] = 32768;

                fx &= 0xFF;
                fy &= 0xFF;

                // x
                int ux = ix;

                if ( ux < 0 )
                {
                    ux = 0;
                }

                if ( ux >= w )
                {
                    ux = w - 1;
                }

                // y
                int uy = iy;

                if ( uy < 0 )
                {
                    uy = 0;
                }

                if ( uy >= h )
                {
                    uy = h - 1;
                }

                offset = ( ( fontCache.Height - uy - 1 ) * w + ux ) * cancelLength; // scanlines, inversion

                tmp = ( namePosition - fx ) * ( namePosition - fy );

                argb[0] += tmp * pixels[offset++];
                argb[1] += tmp * pixels[offset++];
                argb[2] += tmp * pixels[offset];

                // x
                ux = ix + 1;

                if ( ux < 0 )
                {
                    ux = 0;
                }

                if ( ux >= w )
                {
                    ux = w - 1;
                }

                offset = ( ( fontCache.Height - uy - 1 ) * w + ux ) * cancelLength; // scanlines, inversion

                tmp = fx * ( namePosition - fy );

                argb[0] += tmp * pixels[offset++];
                argb[1] += tmp * pixels[offset++];
                argb[2] += tmp * pixels[offset];

                // x
                ux = ix;

                if ( ux < 0 )
                {
                    ux = 0;
                }

                if ( ux >= w )
                {
                    ux = w - 1;
                }

                // y
                uy = iy + 1;

                if ( uy < 0 )
                {
                    uy = 0;
                }

                if ( uy >= h )
                {
                    uy = h - 1;
                }

                offset = ( ( fontCache.Height - uy - 1 ) * w + ux ) * cancelLength; // scanlines, inversion

                tmp = ( namePosition - fx ) * fy;

                argb[0] += tmp * pixels[offset++];
                argb[1] += tmp * pixels[offset++];
                argb[2] += tmp * pixels[offset];

                // x
                ux = ix + 1;

                if ( ux < 0 )
                {
                    ux = 0;
                }

                if ( ux >= w )
                {
                    ux = w - 1;
                }

                offset = ( ( fontCache.Height - uy - 1 ) * w + ux ) * cancelLength; // scanlines, inversion

                tmp = fx * fy;

                argb[0] += tmp * pixels[offset++];
                argb[1] += tmp * pixels[offset++];
                argb[2] += tmp * pixels[offset];

                // Every pixel gets the constant alpha urlDisposed; the colour channels are the
                // rounded weighted averages.
                target[targetIndex] = ( urlDisposed << 24 ) + ( ( argb[0] >> 16 ) << 16 ) + ( ( argb[1] >> 16 ) << 8 ) + ( argb[2] >> 16 );

                targetIndex++;

                optionsHandle = TeltanexType.NavigateRegistry( optionsHandle );

                length--;
            }
            while ( length > 0 );
        }
    }

    /// <summary>
    /// Maps a horizontal span of length pixels through matrix and yields source positions as 8.8
    /// fixed-point ints, one per step.
    /// </summary>
    internal class TeltanexType
    {
        private const int FixedShift = 8;

        /// <summary>
        /// 256: one source pixel in fixed point, so the low 8 bits of a position are its fraction.
        /// </summary>
        private const int FixedOne = 1 << FixedShift;

        private PdfMatrix matrix;
        private PackageHelper xStepper;
        private PackageHelper yStepper;

        internal TeltanexType( PdfMatrix matrix )
        {
            this.matrix = matrix;
        }

        private TeltanexType( PdfMatrix matrix, double x, double y, int length )
            : this (matrix)
        {
            EnableMenu( x, y, length );
        }

        internal PdfMatrix ExtractDisk
        {
            get
            {
                return matrix;
            }
        }

        /// <summary>
        /// Transforms the span's start (x, y) and its end (x + length, y), rounds both to fixed
        /// point and seeds one stepper per axis. With an identity matrix, x = 10, y = 5 and length
        /// = 4 give starts 2560, 1280 and ends 3584, 1280.
        /// </summary>
        internal void EnableMenu( double x, double y, int length )
        {
            double x1 = x;
            double y1 = y;

            matrix.TransformPoint( ref x1, ref y1 );

            // Adding 0.5 before the cast rounds non-negative values to nearest.
            int x2 = ( int )( x1 * FixedOne + 0.5 );
            int y2 = ( int )( y1 * FixedOne + 0.5 );

            x1 = x + length;
            y1 = y;

            matrix.TransformPoint( ref x1, ref y1 );

            int x3 = ( int )( x1 * FixedOne + 0.5 );
            int y3 = ( int )( y1 * FixedOne + 0.5 );

            xStepper = new PackageHelper( x2, x3, length );
            yStepper = new PackageHelper( y2, y3, length );
        }

        /// <summary>
        /// Restarts both steppers from their current values towards the transformed (x, y), over
        /// length steps, without going back to the span start.
        /// </summary>
        internal void RebuildToolbar( double x, double y, int length )
        {
            matrix.TransformPoint( ref x, ref y );

            xStepper = new PackageHelper( xStepper.NavigateRegistry, ( int )( x * FixedOne + 0.5 ), length );
            yStepper = new PackageHelper( yStepper.NavigateRegistry, ( int )( y * FixedOne + 0.5 ), length );
        }

        /// <summary>
        /// Advances the instance's steppers in place and returns that same instance, which callers
        /// assign back to their own field.
        /// </summary>
        public static TeltanexType NavigateRegistry( TeltanexType interpolator )
        {
            interpolator.xStepper = PackageHelper.RemoveStream( interpolator.xStepper );
            interpolator.yStepper = PackageHelper.RemoveStream( interpolator.yStepper );

            return interpolator;
        }

        /// <summary>
        /// Reads the current fixed-point position; EnableMenu must have run first, or the steppers
        /// are null.
        /// </summary>
        internal void RemoveStream( ref int x, ref int y )
        {
            x = xStepper.NavigateRegistry;
            y = yStepper.NavigateRegistry;
        }
    }

    /// <summary>
    /// Palette sampler for packed indices of 1, 2 or 4 bits per pixel; each row starts on a byte
    /// boundary.
    /// </summary>
    internal class DriveSet : ClientHelper
    {
        private int bitMask;
        private int pixelsPerByte;
        private int bytesPerRow;
        private int bitsPerComponent;

        internal DriveSet( PdfVisualImage image, TeltanexType interpolator, byte[] palette, byte alpha )
            : base (image, interpolator, palette, alpha)
        {
            cancelLength = 1;

            bitsPerComponent = image.BitsPerComponent;
            // Number of indices packed into one byte, e.g. 8 / 2 = 4 for 2-bit data.
            pixelsPerByte = 8 / bitsPerComponent;

            switch ( bitsPerComponent )
            {
                case 1:
                    bitMask = 1; // 0x1
                    // Rows round up to whole bytes: a width of 10 at 1 bit needs (10 + 7) / 8 = 2
                    // bytes.
                    bytesPerRow = ( image.Width + 7 ) / 8;
                    break;

                case 2:
                    bitMask = 3; // 0b11
                    bytesPerRow = ( image.Width + 3 ) / 4;
                    break;

                case 4:
                    bitMask = 15; // 0xF
                    bytesPerRow = ( image.Width + 1 ) / 2;
                    break;

                default:
                    bitMask = 255; // 0xFF
                    break;
            }
        }

        /// <summary>
        /// y is the storage row that ClientHelper has already flipped and clamped. The leftmost
        /// pixel sits in the high bits: for 2 bits and x = 5, offset = y * bytesPerRow + 1, index
        /// 1, shift (4 - 1 - 1) * 2 = 4, result (byte &gt;&gt; 4) &amp; 3.
        /// </summary>
        internal override int DisposeIcon( int x, int y )
        {
            byte[] pixels = ( fontCache.ImageStream as PdfImageStream ).Strips[0];

            int offset = y * bytesPerRow + x / pixelsPerByte;

            int index = x % pixelsPerByte;

            int shift = ( pixelsPerByte - 1 - index ) * bitsPerComponent;

            return ( pixels[offset] >> shift ) & bitMask;
        }
    }

    /// <summary>
    /// Palette sampler for one index byte per pixel, with rows exactly Width bytes long; the
    /// palette comes from the image.
    /// </summary>
    internal class NetworkManager : ClientHelper
    {
        internal NetworkManager( PdfVisualImage image, TeltanexType interpolator, byte alpha )
            : base (image, interpolator, image.Palette, alpha)
        {
            cancelLength = 1;
        }

        internal override int DisposeIcon( int x, int y )
        {
            byte[] pixels = ( fontCache.ImageStream as PdfImageStream ).Strips[0];

            return pixels[y * fontCache.Width + x];
        }
    }

    /// <summary>
    /// Nearest-neighbour base for palette images. A subclass supplies the index through
    /// DisposeIcon, and this class turns it into a colour.
    /// </summary>
    internal class ClientHelper : VectorToken
    {
        /// <summary>
        /// Four bytes per entry ordered R, G, B, A; an index i reads bytes 4i through 4i + 3.
        /// </summary>
        private byte[] palette;

        internal ClientHelper( PdfVisualImage image, TeltanexType interpolator, byte[] palette, byte alpha )
            : base( image, interpolator, alpha)
        {
            cancelLength = 1;
            this.palette = palette;
        }

        /// <summary>
        /// Returns index 0, so this base class draws every pixel with the first palette entry.
        /// </summary>
        internal virtual int DisposeIcon( int x, int y )
        {
            return 0;
        }

        internal override void SearchConnection( int[] target, int targetIndex, int x, int y, int length )
        {
            optionsHandle.EnableMenu( x + timerHeader, y + propStoreEnabled, length );

            int w = fontCache.Width;
            int h = fontCache.Height;

            int index;

            int fx;
            int fy;

            do
            {
                fx = 0;
                fy = 0;

                optionsHandle.RemoveStream( ref fx, ref fy );

                // The position is truncated to whole pixels; no offset is subtracted here, unlike
                // the bilinear samplers.
                int ix = fx >> 8;
                int iy = fy >> 8;

                // x
                if ( ix < 0 )
                {
                    ix = 0;
                }

                if ( ix >= w )
                {
                    ix = w - 1;
                }

                // y
                if ( iy < 0 )
                {
                    iy = 0;
                }

                if ( iy >= h )
                {
                    iy = h - 1;
                }

                // The row is flipped here, so DisposeIcon receives the storage row, not the mapped
                // one.
                index = DisposeIcon( ix, fontCache.Height - iy - 1 );

                // Alpha comes only from the palette entry's fourth byte; urlDisposed is not
                // applied.
                target[targetIndex] = ( palette[4 * index + 3] << 24 ) + ( palette[4 * index] << 16 ) + ( palette[4 * index + 1] << 8 ) + palette[4 * index + 2];

                targetIndex++;

                optionsHandle = TeltanexType.NavigateRegistry( optionsHandle );

                length--;
            }
            while ( length > 0 );
        }
    }

    /// <summary>
    /// Nearest-neighbour sampler for 4-byte R, G, B, A pixels that keeps each pixel's own alpha.
    /// </summary>
    internal class MethodSet : VectorToken
    {
        internal MethodSet ( PdfVisualImage image, TeltanexType interpolator, byte alpha )
            : base( image, interpolator, alpha )
        {
            cancelLength = 4;
        }

        internal override void SearchConnection( int[] target, int targetIndex, int x, int y, int length )
        {
            optionsHandle.EnableMenu( x + timerHeader, y + propStoreEnabled, length );

            byte[] pixels = ( fontCache.ImageStream as PdfImageStream ).Strips[0];

            int w = fontCache.Width;
            int h = fontCache.Height;

            do
            {
                int offset;

                int fx = 0;
                int fy = 0;

                optionsHandle.RemoveStream( ref fx, ref fy );

                int ix = fx >> 8;
                int iy = fy >> 8;

                if ( ix < 0 )
                {
                    ix = 0;
                }

                if ( ix >= w )
                {
                    ix = w - 1;
                }

                if ( iy < 0 )
                {
                    iy = 0;
                }

                if ( iy >= h )
                {
                    iy = h - 1;
                }

                offset = ( ( fontCache.Height - iy - 1 ) * w + ix ) * cancelLength; // scanlines, inversion

                // Reorders the stored R, G, B, A bytes into an int with alpha in the top byte,
                // red, green, then blue.
                target[targetIndex] = ( pixels[offset + 3] << 24 ) + ( pixels[offset] << 16 ) + ( pixels[offset + 1] << 8 ) + pixels[offset + 2];

                targetIndex++;

                optionsHandle = TeltanexType.NavigateRegistry( optionsHandle );

                length--;
            }
            while ( length > 0 );
        }
    }

    /// <summary>
    /// Nearest-neighbour sampler for 3-byte R, G, B pixels with constant alpha urlDisposed.
    /// </summary>
    internal class TeltanexService : VectorToken
    {
        internal TeltanexService( PdfVisualImage image, TeltanexType interpolator, byte alpha )
            : base( image, interpolator, alpha )
        {
            cancelLength = 3;
        }

        internal override void SearchConnection( int[] target, int targetIndex, int x, int y, int length )
        {
            optionsHandle.EnableMenu( x + timerHeader, y + propStoreEnabled, length );

            byte[] pixels = ( fontCache.ImageStream as PdfImageStream ).Strips[0];

            int w = fontCache.Width;
            int h = fontCache.Height;

            do
            {
                int offset;

                int fx = 0;
                int fy = 0;

                optionsHandle.RemoveStream( ref fx, ref fy );

                int ix = fx >> 8;
                int iy = fy >> 8;

                if ( ix < 0 )
                {
                    ix = 0;
                }

                if ( ix >= w )
                {
                    ix = w - 1;
                }

                if ( iy < 0 )
                {
                    iy = 0;
                }

                if ( iy >= h )
                {
                    iy = h - 1;
                }

               offset = ( ( fontCache.Height - iy - 1 ) * w + ix ) * cancelLength; // scanlines, inverting

                target[targetIndex] = ( urlDisposed << 24 ) + ( pixels[offset] << 16 ) + ( pixels[offset + 1] << 8 ) + pixels[offset + 2];

                targetIndex++;

                optionsHandle = TeltanexType.NavigateRegistry( optionsHandle );

                length--;
            }
            while ( length > 0 );
        }
    }

    /// <summary>
    /// Palette index lookup over messageCount, one entry per pixel.
    /// </summary>
    internal class BitmapScope : MenuInvoker
    {
        internal BitmapScope( PdfVisualImage image, TeltanexType interpolator, ToolbarScope scope, byte alpha )
            : base( image, interpolator, scope, image.Palette, alpha )
        {
            cancelLength = 1;
        }

        /// <summary>
        /// Clamps x below lastGenerator and y below address, but indexes with fontCache.Width as
        /// the row stride.
        /// </summary>
        internal override int DisposeIcon( int x, int y )
        {
            if ( x < 0 )
            {
                x = 0;
            }

            if ( x >= lastGenerator )
            {
                x = lastGenerator - 1;
            }

            if ( y < 0 )
            {
                y = 0;
            }

            if ( y >= address )
            {
                y = address - 1;
            }

            return messageCount[y * fontCache.Width + x];
        }
    }

    /// <summary>
    /// A point (rootContainer, containerCache) that can store its distance to another point.
    /// </summary>
    internal class TemplateService
    {
        internal const double versionCache = 9.9999998245167e-15;
        internal double rootContainer;
        internal double containerCache;
        internal double cancelEnabled;

        internal TemplateService( double x, double y )
        {
            rootContainer = x;
            containerCache = y;
            cancelEnabled = 0;
        }

        /// <summary>
        /// Stores the Euclidean distance to other in cancelEnabled and returns true only when it
        /// exceeds versionCache; e.g. points (0,0) and (3,4) store 5 and return true, while
        /// identical points return false.
        /// </summary>
        internal bool EnableMenu( TemplateService other )
        {
            double dx = other.rootContainer - rootContainer;
            double dy = other.containerCache - containerCache;

            cancelEnabled = Math.Sqrt( dx * dx + dy * dy );

            return cancelEnabled > TemplateService.versionCache;
        }
    }

    /// <summary>
    /// A singly linked chain of MemoryDesigner nodes that starts at a sentinel at (0,0) with type
    /// 0; its nodes are reused across passes to avoid new allocations.
    /// </summary>
    internal class ClientType
    {
        private MemoryDesigner first;
        private MemoryDesigner current;

        internal ClientType()
        {
            QuoteSolution();
        }

        /// <summary>
        /// Moves to the node after current, creating it only if the chain ends there, and
        /// overwrites its coordinates and type. A reused node keeps its old cancelEnabled.
        /// </summary>
        internal MemoryDesigner NavigateMenuItem( double x, double y, int type )
        {
            MemoryDesigner next = current.activeCancel;

            if ( next == null )
            {
                next = new MemoryDesigner( x, y, type );

                current.activeCancel = next;
            }
            else
            {
                next.rootContainer = x;
                next.containerCache = y;
                next.outputList = type;
            }

            current = current.activeCancel;

            return next;
        }

        /// <summary>
        /// Rewinds to the sentinel so the next NavigateMenuItem calls overwrite existing nodes in
        /// order; nodes past the last overwritten one stay linked.
        /// </summary>
        internal void OrderMenuItem()
        {
            current = first;
        }

        /// <summary>
        /// Replaces the whole chain with a fresh sentinel; the old nodes are no longer reachable
        /// from this list.
        /// </summary>
        internal void QuoteSolution()
        {
            first = current = new MemoryDesigner( 0, 0, 0 );
        }
    }

    /// <summary>
    /// A chain node: a point plus an int type and a link to the next node.
    /// </summary>
    internal class MemoryDesigner : TemplateService
    {
        internal int outputList;
        internal MemoryDesigner activeCancel;

        internal MemoryDesigner( double x, double y, int type )
            : base( x, y )
        {
            outputList = type;
        }
    }

    /// <summary>
    /// Base class whose virtual members do nothing; DisposeIcon returns 0 and leaves x and y
    /// unchanged.
    /// </summary>
    internal class BuilderStack
    {
        internal virtual void TestOptions( double x, double y, int type )
        {
        }

        internal virtual void DisconnectNetwork( int type )
        {
        }

        internal virtual int DisposeIcon( ref double x, ref double y )
        {
            return 0;
        }

        internal virtual void SplitXmlFile()
        {
        }
    }

    /// <summary>
    /// Base class with no-op virtuals; ExtractMethod returns 0 without changing x or y.
    /// </summary>
    internal class ImageSite
    {
        internal virtual int ExtractMethod( ref double x, ref double y )
        {
	        return 0;
        }

        internal virtual void AttachDatabase( int type )
        {
        }
    }

    /// <summary>
    /// Both constructors are private, so instances can only be made from inside this class.
    /// </summary>
    internal class CommandStream
    {
        internal float versionCache;
        internal float rootContainer;
        internal int containerCache;

        private CommandStream()
        {
        }

        private CommandStream( float x, float y, int type = 0 )
        {
            versionCache = x;
            rootContainer = y;
            containerCache = type;
        }
    }

    /// <summary>
    /// A table mapping a ushort code to a glyph through containerCache.
    /// </summary>
    internal class Directory
    {
        internal uint versionCache;
        internal ushort[] rootContainer;
        internal ushort[] containerCache;
        internal uint cancelEnabled;

        public Directory()
        {
        }

        /// <summary>
        /// Codes up to and including cancelEnabled index containerCache, so it needs cancelEnabled
        /// + 1 entries; larger codes give 0.
        /// </summary>
        internal ushort QuoteSolution( ushort code )
        {
            ushort glyph = 0;

            if ( code <= cancelEnabled )
            {
                glyph = containerCache[code];
            }

            return glyph;
        }
    }
}
