/*
 * Blends source pixels into a destination buffer with a soft-light formula, weighted by one
 * coverage byte per pixel. The four AddClient overrides share the same per-pixel routine and
 * differ only in layout. Int arrays hold one ARGB pixel per element, and byte arrays hold four R,
 * G, B, A bytes per pixel. The source is either an array read from an offset or one colour applied
 * to every pixel. Each pixel is read, blended channel by channel as doubles between 0 and 1,
 * rounded back to bytes and written in place; pixels with zero coverage or zero source alpha are
 * left as they were.
 */
using System;

namespace MivaFen.Render.Xamarin.Mac
{
    /// <summary>
    /// Holds no fields, so calls share no state; all the work happens inside the AddClient
    /// overrides.
    /// </summary>
    internal class StreamProvider : SelectionProvider
    {
        public StreamProvider()
        {
        }

		/// <summary>
		/// Blends num source pixels from app into dest, using coverage bytes from alpha. Each array
		/// is read at its own offset plus i, so each must hold at least that offset plus num
		/// elements.
		/// </summary>
		internal override void AddClient(int[] dest, int destOffset, int num, int[] app, int appOffset, byte[] alpha, int aaOffset)
        {
            byte da, dr, dg, db, sa, sg, sb;
            // A num of 0 or less writes nothing.
            for (int i = 0; i < num; i++)
            {
                // A coverage of 0 skips the pixel entirely, leaving dest unchanged and skipping
                // all the floating-point work.
                if (alpha[aaOffset + i] != 0)
                {
                    // Unpacks the source as ARGB: alpha in the top byte, then red, green and blue.
                    // The & 0xFF drops the sign bits that >> carries down for negative ints.
                    sa = (byte)(((app[appOffset + i]) >> 24) & 0xFF);
                    byte sr = (byte)(((app[appOffset + i]) >> 16) & 0xFF);
                    sg = (byte)(((app[appOffset + i]) >> 8) & 0xFF);
                    sb = (byte)((app[appOffset + i]) & 0xFF);

                    // Scales each source channel by coverage and divides by 65025 (255 times 255),
                    // so the result lies between 0 and 1. For example, red 255 at coverage 255
                    // gives 1.0, and red 128 at coverage 128 gives 16384 / 65025, about 0.252.
                    double sri = (sr * alpha[aaOffset + i]) / 65025.0;
                    double sgi = (sg * alpha[aaOffset + i]) / 65025.0;
                    double sbi = (sb * alpha[aaOffset + i]) / 65025.0;
                    double alphai = (sa * alpha[aaOffset + i]) / 65025.0;

                    // Coverage is already nonzero here, so this passes only when the source alpha
                    // byte is nonzero; otherwise the pixel keeps its old value.
                    if (alphai > 0)
                    {
                        da = (byte)(((dest[destOffset + i]) >> 24) & 0xFF);
                        dr = (byte)(((dest[destOffset + i]) >> 16) & 0xFF);
                        dg = (byte)(((dest[destOffset + i]) >> 8) & 0xFF);
                        db = (byte)((dest[destOffset + i]) & 0xFF);

                        // Destination channels are normalised to 0..1 by dividing by 255 only, not
                        // by destination alpha.
                        double drn = (dr) / 255.0;
                        double dgn = (dg) / 255.0;
                        double dbn = (db) / 255.0;
                        int dan;
                        // A destination alpha of 0 is replaced by 1, so dani is 1/255 rather than
                        // 0 and the drn / dani divisions below stay finite. The real da is still
                        // used for the output alpha.
                        if (da == 0)
                        {
                            dan = 1;
                        }
                        else
                        {
                            dan = da;
                        }
                        double dani = (dan) / 255.0;

                        // Scales the integer source alpha by coverage for the output alpha only,
                        // since the blend itself uses alphai. (sa * c + 255) >> 8 approximates sa
                        // * c / 255: for example, sa 255 and coverage 128 give (32640 + 255) >> 8
                        // = 128. At full coverage the step is skipped and sa is kept.
                        if (alpha[aaOffset + i] < 255)
                        {
                            sa = (byte)(((sa * alpha[aaOffset + i]) + 255) >> 8);
                        }

                        // Red follows a three-case soft-light formula. The first case applies when
                        // twice the source is below source alpha, the second when the destination
                        // is at most one eighth of dani, and the square-root case otherwise. Each
                        // case also adds the source over the uncovered destination (1 - dani) and
                        // the destination under the uncovered source (1 - alphai).
                        if (2 * sri < alphai)
                        {
                            drn = (drn * (alphai + (1 - drn / dani) * ((2 * sri) - alphai))) + (sri * (1 - dani)) + (drn * (1 - alphai));
                        }
                        else if (8 * drn <= dani)
                        {
                            drn = (drn * (alphai + (1 - drn / dani) * ((2 * sri) - alphai) * (3 - 8 * drn / dani))) + (sri * (1 - dani)) + (drn * (1 - alphai));
                        }
                        else
                        {
                            // Math.Sqrt(drn / dani) * dani equals the square root of drn * dani.
                            // drn / dani cannot be negative, since drn is at least 0 and dani is
                            // positive.
                            drn = (drn * alphai + (Math.Sqrt(drn / dani) * dani - drn) * ((2 * sri) - alphai)) + (sri * (1 - dani)) + (drn * (1 - alphai));
                        }

                        // Green and blue repeat the red cases with their own channel values; all
                        // three channels share the same alphai and dani.
                        if (2 * sgi < alphai)
                        {
                            dgn = (dgn * (alphai + (1 - dgn / dani) * ((2 * sgi) - alphai))) + (sgi * (1 - dani)) + (dgn * (1 - alphai));
                        }
                        else if (8 * dgn <= dani)
                        {
                            dgn = (dgn * (alphai + (1 - dgn / dani) * ((2 * sgi) - alphai) * (3 - 8 * dgn / dani))) + (sgi * (1 - dani)) + (dgn * (1 - alphai));
                        }
                        else
                        {
                            dgn = (dgn * alphai + (Math.Sqrt(dgn / dani) * dani - dgn) * ((2 * sgi) - alphai)) + (sgi * (1 - dani)) + (dgn * (1 - alphai));
                        }

                        if (2 * sbi < alphai)
                        {
                            dbn = (dbn * (alphai + (1 - dbn / dani) * ((2 * sbi) - alphai))) + (sbi * (1 - dani)) + (dbn * (1 - alphai));
                        }
                        else if (8 * dbn <= dani)
                        {
                            dbn = (dbn * (alphai + (1 - dbn / dani) * ((2 * sbi) - alphai) * (3 - 8 * dbn / dani))) + (sbi * (1 - dani)) + (dbn * (1 - alphai));
                        }
                        else
                        {
                            dbn = (dbn * alphai + (Math.Sqrt(dbn / dani) * dani - dbn) * ((2 * sbi) - alphai)) + (sbi * (1 - dani)) + (dbn * (1 - alphai));
                        }

                        // Converts back to 0..255, adding 0.5 so the truncating cast rounds to
                        // nearest. For example, 0.5 * 255 + 0.5 = 128.0 gives 128.
                        dr = (byte)((drn * 255) + .5);
                        dg = (byte)((dgn * 255) + .5);
                        db = (byte)((dbn * 255) + .5);

                        // Output alpha is the union sa + da - sa * da / 255 in integer form. For
                        // sa 128 and da 128 that is 256 - ((16384 + 255) >> 8) = 256 - 64 = 192.
                        da = (byte)(sa + da - ((sa * da + 255) >> 8));
                        // Repacks as ARGB. Shifting da left by 24 sets the int's sign bit whenever
                        // da is 128 or more, and the masking on unpack strips it again.
                        dest[destOffset + i] = (da << 24) | (dr << 16) | (dg << 8) | db;
                    }
                }
            }
        }

		/// <summary>
		/// Same blend as the array overload, but every pixel takes the single ARGB colour app, so
		/// there is no source array or source offset.
		/// </summary>
		internal override void AddClient(int[] dest, int destOffset, int num, int app, byte[] alpha, int aaOffset)
        {
            byte da, dr, dg, db;
            // The colour is unpacked once before the loop because it does not change from pixel to
            // pixel.
            byte saVal = (byte)(((app) >> 24) & 0xFF);
            byte srVal = (byte)(((app) >> 16) & 0xFF);
            byte sgVal = (byte)(((app) >> 8) & 0xFF);
            byte sbVal = (byte)((app) & 0xFF);

            // Coverage is still read per pixel at aaOffset + i, so alpha must hold aaOffset plus
            // num bytes.
            for (int i = 0; i < num; i++)
            {
                if (alpha[aaOffset + i] != 0)
                {
                    double sri = (srVal * alpha[aaOffset + i]) / 65025.0;
                    double sgi = (sgVal * alpha[aaOffset + i]) / 65025.0;
                    double sbi = (sbVal * alpha[aaOffset + i]) / 65025.0;
                    double alphai = (saVal * alpha[aaOffset + i]) / 65025.0;

                    if (alphai > 0)
                    {
                        da = (byte)(((dest[destOffset + i]) >> 24) & 0xFF);
                        dr = (byte)(((dest[destOffset + i]) >> 16) & 0xFF);
                        dg = (byte)(((dest[destOffset + i]) >> 8) & 0xFF);
                        db = (byte)((dest[destOffset + i]) & 0xFF);

                        double drn = (dr) / 255.0;
                        double dgn = (dg) / 255.0;
                        double dbn = (db) / 255.0;
                        int dan;
                        if (da == 0)
                        {
                            dan = 1;
                        }
                        else
                        {
                            dan = da;
                        }
                        double dani = (dan) / 255.0;

                        // sa is copied from saVal for each pixel because the coverage scaling
                        // below overwrites it; scaling saVal itself would compound from one pixel
                        // to the next.
                        byte sa = saVal;
                        if (alpha[aaOffset + i] < 255)
                        {
                            sa = (byte)(((sa * alpha[aaOffset + i]) + 255) >> 8);
                        }

                        // Same three soft-light cases as the array overload, applied to the fixed
                        // source channels.
                        if (2 * sri < alphai)
                        {
                            drn = (drn * (alphai + (1 - drn / dani) * ((2 * sri) - alphai))) + (sri * (1 - dani)) + (drn * (1 - alphai));
                        }
                        else if (8 * drn <= dani)
                        {
                            drn = (drn * (alphai + (1 - drn / dani) * ((2 * sri) - alphai) * (3 - 8 * drn / dani))) + (sri * (1 - dani)) + (drn * (1 - alphai));
                        }
                        else
                        {
                            drn = (drn * alphai + (Math.Sqrt(drn / dani) * dani - drn) * ((2 * sri) - alphai)) + (sri * (1 - dani)) + (drn * (1 - alphai));
                        }

                        if (2 * sgi < alphai)
                        {
                            dgn = (dgn * (alphai + (1 - dgn / dani) * ((2 * sgi) - alphai))) + (sgi * (1 - dani)) + (dgn * (1 - alphai));
                        }
                        else if (8 * dgn <= dani)
                        {
                            dgn = (dgn * (alphai + (1 - dgn / dani) * ((2 * sgi) - alphai) * (3 - 8 * dgn / dani))) + (sgi * (1 - dani)) + (dgn * (1 - alphai));
                        }
                        else
                        {
                            dgn = (dgn * alphai + (Math.Sqrt(dgn / dani) * dani - dgn) * ((2 * sgi) - alphai)) + (sgi * (1 - dani)) + (dgn * (1 - alphai));
                        }

                        if (2 * sbi < alphai)
                        {
                            dbn = (dbn * (alphai + (1 - dbn / dani) * ((2 * sbi) - alphai))) + (sbi * (1 - dani)) + (dbn * (1 - alphai));
                        }
                        else if (8 * dbn <= dani)
                        {
                            dbn = (dbn * (alphai + (1 - dbn / dani) * ((2 * sbi) - alphai) * (3 - 8 * dbn / dani))) + (sbi * (1 - dani)) + (dbn * (1 - alphai));
                        }
                        else
                        {
                            dbn = (dbn * alphai + (Math.Sqrt(dbn / dani) * dani - dbn) * ((2 * sbi) - alphai)) + (sbi * (1 - dani)) + (dbn * (1 - alphai));
                        }

                        dr = (byte)((drn * 255) + .5);
                        dg = (byte)((dgn * 255) + .5);
                        db = (byte)((dbn * 255) + .5);

                        // Uses the coverage-scaled per-pixel sa, not saVal, so partly covered
                        // pixels add less alpha.
                        da = (byte)(sa + da - ((sa * da + 255) >> 8));
                        dest[destOffset + i] = (da << 24) | (dr << 16) | (dg << 8) | db;
                    }
                }
            }
        }

		/// <summary>
		/// Byte-array form of the array overload. Pixel i occupies four bytes at offset + 4 * i in
		/// R, G, B, A order in both app and dest, while coverage stays one byte per pixel at
		/// aaOffset + i. Both byte arrays must therefore hold their offset plus 4 * num bytes.
		/// </summary>
		internal override void AddClient(byte[] dest, int destOffset, int num, byte[] app, int appOffset, byte[] alpha, int aaOffset)
        {
            byte da, dr, dg, db, sa, sg, sb;
            for (int i = 0; i < num; i++)
            {
                if (alpha[aaOffset + i] != 0)
                {
                    // Reads R, G, B, A by position, not by the ARGB bit layout the int overloads
                    // use.
                    byte sr = app[appOffset + (4 * i)];
                    sg = app[appOffset + (4 * i) + 1];
                    sb = app[appOffset + (4 * i) + 2];
                    sa = app[appOffset + (4 * i) + 3];

                    double sri = (sr * alpha[aaOffset + i]) / 65025.0;
                    double sgi = (sg * alpha[aaOffset + i]) / 65025.0;
                    double sbi = (sb * alpha[aaOffset + i]) / 65025.0;
                    double alphai = (sa * alpha[aaOffset + i]) / 65025.0;

                    if (alphai > 0)
                    {
                        // The destination is read with the same four-byte stride and channel order
                        // as the source.
                        dr = dest[destOffset + (4 * i)];
                        dg = dest[destOffset + (4 * i) + 1];
                        db = dest[destOffset + (4 * i) + 2];
                        da = dest[destOffset + (4 * i) + 3];

                        double drn = (dr) / 255.0;
                        double dgn = (dg) / 255.0;
                        double dbn = (db) / 255.0;
                        int dan;
                        if (da == 0)
                        {
                            dan = 1;
                        }
                        else
                        {
                            dan = da;
                        }
                        double dani = (dan) / 255.0;

                        if (alpha[aaOffset + i] < 255)
                        {
                            sa = (byte)(((sa * alpha[aaOffset + i]) + 255) >> 8);
                        }

                        if (2 * sri < alphai)
                        {
                            drn = (drn * (alphai + (1 - drn / dani) * ((2 * sri) - alphai))) + (sri * (1 - dani)) + (drn * (1 - alphai));
                        }
                        else if (8 * drn <= dani)
                        {
                            drn = (drn * (alphai + (1 - drn / dani) * ((2 * sri) - alphai) * (3 - 8 * drn / dani))) + (sri * (1 - dani)) + (drn * (1 - alphai));
                        }
                        else
                        {
                            drn = (drn * alphai + (Math.Sqrt(drn / dani) * dani - drn) * ((2 * sri) - alphai)) + (sri * (1 - dani)) + (drn * (1 - alphai));
                        }

                        if (2 * sgi < alphai)
                        {
                            dgn = (dgn * (alphai + (1 - dgn / dani) * ((2 * sgi) - alphai))) + (sgi * (1 - dani)) + (dgn * (1 - alphai));
                        }
                        else if (8 * dgn <= dani)
                        {
                            dgn = (dgn * (alphai + (1 - dgn / dani) * ((2 * sgi) - alphai) * (3 - 8 * dgn / dani))) + (sgi * (1 - dani)) + (dgn * (1 - alphai));
                        }
                        else
                        {
                            dgn = (dgn * alphai + (Math.Sqrt(dgn / dani) * dani - dgn) * ((2 * sgi) - alphai)) + (sgi * (1 - dani)) + (dgn * (1 - alphai));
                        }

                        if (2 * sbi < alphai)
                        {
                            dbn = (dbn * (alphai + (1 - dbn / dani) * ((2 * sbi) - alphai))) + (sbi * (1 - dani)) + (dbn * (1 - alphai));
                        }
                        else if (8 * dbn <= dani)
                        {
                            dbn = (dbn * (alphai + (1 - dbn / dani) * ((2 * sbi) - alphai) * (3 - 8 * dbn / dani))) + (sbi * (1 - dani)) + (dbn * (1 - alphai));
                        }
                        else
                        {
                            dbn = (dbn * alphai + (Math.Sqrt(dbn / dani) * dani - dbn) * ((2 * sbi) - alphai)) + (sbi * (1 - dani)) + (dbn * (1 - alphai));
                        }

                        dr = (byte)((drn * 255) + .5);
                        dg = (byte)((dgn * 255) + .5);
                        db = (byte)((dbn * 255) + .5);

                        // Same integer alpha union as the int overloads, written as the fourth
                        // byte of the pixel.
                        da = (byte)(sa + da - ((sa * da + 255) >> 8));
                        // Channels are written back in the R, G, B, A order they were read,
                        // overwriting all four bytes of the pixel.
                        dest[destOffset + (4 * i)] = dr;
                        dest[destOffset + (4 * i) + 1] = dg;
                        dest[destOffset + (4 * i) + 2] = db;
                        dest[destOffset + (4 * i) + 3] = da;
                    }
                }
            }
        }

        /// <summary>
        /// Single-colour source into a byte buffer. app is unpacked as ARGB like the int overloads,
        /// while dest is read and written as R, G, B, A bytes.
        /// </summary>
        internal override void AddClient(byte[] dest, int destOffset, int num, int app, byte[] alpha, int aaOffset)
        {
            byte da, dr, dg, db;
            byte saVal = (byte)(((app) >> 24) & 0xFF);
            byte srVal = (byte)(((app) >> 16) & 0xFF);
            byte sgVal = (byte)(((app) >> 8) & 0xFF);
            byte sbVal = (byte)((app) & 0xFF);

            for (int i = 0; i < num; i++)
            {
                if (alpha[aaOffset + i] != 0)
                {
                    double sri = (srVal * alpha[aaOffset + i]) / 65025.0;
                    double sgi = (sgVal * alpha[aaOffset + i]) / 65025.0;
                    double sbi = (sbVal * alpha[aaOffset + i]) / 65025.0;
                    double alphai = (saVal * alpha[aaOffset + i]) / 65025.0;

                    if (alphai > 0)
                    {
                        // Only dest uses the four-byte stride here; coverage is still indexed one
                        // byte per pixel.
                        dr = dest[destOffset + (4 * i)];
                        dg = dest[destOffset + (4 * i) + 1];
                        db = dest[destOffset + (4 * i) + 2];
                        da = dest[destOffset + (4 * i) + 3];

                        double drn = (dr) / 255.0;
                        double dgn = (dg) / 255.0;
                        double dbn = (db) / 255.0;
                        int dan;
                        if (da == 0)
                        {
                            dan = 1;
                        }
                        else
                        {
                            dan = da;
                        }
                        double dani = (dan) / 255.0;

                        // Fresh copy for each pixel, for the same reason as in the int
                        // single-colour overload.
                        byte sa = saVal;
                        if (alpha[aaOffset + i] < 255)
                        {
                            sa = (byte)(((sa * alpha[aaOffset + i]) + 255) >> 8);
                        }

                        if (2 * sri < alphai)
                        {
                            drn = (drn * (alphai + (1 - drn / dani) * ((2 * sri) - alphai))) + (sri * (1 - dani)) + (drn * (1 - alphai));
                        }
                        else if (8 * drn <= dani)
                        {
                            drn = (drn * (alphai + (1 - drn / dani) * ((2 * sri) - alphai) * (3 - 8 * drn / dani))) + (sri * (1 - dani)) + (drn * (1 - alphai));
                        }
                        else
                        {
                            drn = (drn * alphai + (Math.Sqrt(drn / dani) * dani - drn) * ((2 * sri) - alphai)) + (sri * (1 - dani)) + (drn * (1 - alphai));
                        }

                        if (2 * sgi < alphai)
                        {
                            dgn = (dgn * (alphai + (1 - dgn / dani) * ((2 * sgi) - alphai))) + (sgi * (1 - dani)) + (dgn * (1 - alphai));
                        }
                        else if (8 * dgn <= dani)
                        {
                            dgn = (dgn * (alphai + (1 - dgn / dani) * ((2 * sgi) - alphai) * (3 - 8 * dgn / dani))) + (sgi * (1 - dani)) + (dgn * (1 - alphai));
                        }
                        else
                        {
                            dgn = (dgn * alphai + (Math.Sqrt(dgn / dani) * dani - dgn) * ((2 * sgi) - alphai)) + (sgi * (1 - dani)) + (dgn * (1 - alphai));
                        }

                        if (2 * sbi < alphai)
                        {
                            dbn = (dbn * (alphai + (1 - dbn / dani) * ((2 * sbi) - alphai))) + (sbi * (1 - dani)) + (dbn * (1 - alphai));
                        }
                        else if (8 * dbn <= dani)
                        {
                            dbn = (dbn * (alphai + (1 - dbn / dani) * ((2 * sbi) - alphai) * (3 - 8 * dbn / dani))) + (sbi * (1 - dani)) + (dbn * (1 - alphai));
                        }
                        else
                        {
                            dbn = (dbn * alphai + (Math.Sqrt(dbn / dani) * dani - dbn) * ((2 * sbi) - alphai)) + (sbi * (1 - dani)) + (dbn * (1 - alphai));
                        }

                        dr = (byte)((drn * 255) + .5);
                        dg = (byte)((dgn * 255) + .5);
                        db = (byte)((dbn * 255) + .5);

                        // With sa 255 at full coverage, this gives 255 whatever da was, so a fully
                        // covered opaque source leaves the pixel opaque.
                        da = (byte)(sa + da - ((sa * da + 255) >> 8));
                        dest[destOffset + (4 * i)] = dr;
                        dest[destOffset + (4 * i) + 1] = dg;
                        dest[destOffset + (4 * i) + 2] = db;
                        dest[destOffset + (4 * i) + 3] = da;
                    }
                }
            }
        }
    }
}
