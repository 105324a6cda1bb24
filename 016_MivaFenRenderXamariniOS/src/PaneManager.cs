using MivaFen.Graphics;
using MivaFen.Core.Cos;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
#if WPFUI
#endif
#if GPU
using MivaFen.Render.Silverlight;
#endif

namespace MivaFen.Render.Xamarin.iOS
{
    /// <summary>
    /// Screen blender
    /// </summary>
    internal class PaneManager : SymbolHelper
    {
        public PaneManager()
        {
        }

        internal override void TestDrive(int[] destination, int destinationOffset, int count, int[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            byte Sa, Sr, Sg, Sb, Da, Dr, Dg, Db, Pr, Pg, Pb, Qr, Qg, Qb;
            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    Sa = (byte)((source[sourceOffset + i] >> 24) & 0xFF);
                    Sr = (byte)((source[sourceOffset + i] >> 16) & 0xFF);
                    Sg = (byte)((source[sourceOffset + i] >> 8) & 0xFF);
                    Sb = (byte)(source[sourceOffset + i] & 0xFF);

                    if (mask[maskOffset + i] < 255)
                    {
                        // colors adjustment for mask/blendcolor
                        Sr = (byte)((Sr * mask[maskOffset + i] + 255) >> 8);
                        Sg = (byte)((Sg * mask[maskOffset + i] + 255) >> 8);
                        Sb = (byte)((Sb * mask[maskOffset + i] + 255) >> 8);
                        Sa = (byte)((Sa * mask[maskOffset + i] + 255) >> 8);
                    }

                    if (Sa > 0)
                    {
                        // not fully transparent
                        unchecked
                        {
                            Pr = (byte)((Sr * Sa + 255) >> 8);
                            Pg = (byte)((Sg * Sa + 255) >> 8);
                            Pb = (byte)((Sb * Sa + 255) >> 8);
                            Da = (byte)((destination[destinationOffset + i] >> 24) & 0xFF);
                            Dr = (byte)((destination[destinationOffset + i] >> 16) & 0xFF);
                            Dg = (byte)((destination[destinationOffset + i] >> 8) & 0xFF);
                            Db = (byte)(destination[destinationOffset + i] & 0xFF);
                            Qr = (byte)((Dr * Da + 255) >> 8);
                            Qg = (byte)((Dg * Da + 255) >> 8);
                            Qb = (byte)((Db * Da + 255) >> 8);
                            Dr = (byte)(Pr + Qr - ((Pr * Qr + 255) >> 8));
                            Dg = (byte)(Pg + Qg - ((Pg * Qg + 255) >> 8));
                            Db = (byte)(Pb + Qb - ((Pb * Qb + 255) >> 8));
                            Da = (byte)(Sa + Da - ((Sa * Da + 255) >> 8));
                            Dr = (byte)System.Math.Min(255, (Dr * 255 + Da / 2) / Da);
                            Dg = (byte)System.Math.Min(255, (Dg * 255 + Da / 2) / Da);
                            Db = (byte)System.Math.Min(255, (Db * 255 + Da / 2) / Da);
                            destination[destinationOffset + i] = (Da << 24) + (Dr << 16) + (Dg << 8) + Db;
                        }
                    }
                }
            }
        }

        internal override void TestDrive(int[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte Sa, Sr, Sg, Sb, Da, Dr, Dg, Db, Pr, Pg, Pb, Qr, Qg, Qb;
            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    Sa = (byte)((color >> 24) & 0xFF);
                    Sr = (byte)((color >> 16) & 0xFF);
                    Sg = (byte)((color >> 8) & 0xFF);
                    Sb = (byte)(color & 0xFF);

                    if (mask[maskOffset + i] < 255)
                    {
                        // colors adjustment for mask/blendcolor
                        Sr = (byte)((Sr * mask[maskOffset + i] + 255) >> 8);
                        Sg = (byte)((Sg * mask[maskOffset + i] + 255) >> 8);
                        Sb = (byte)((Sb * mask[maskOffset + i] + 255) >> 8);
                        Sa = (byte)((Sa * mask[maskOffset + i] + 255) >> 8);
                    }

                    if (Sa > 0)
                    {
                        // not fully transparent
                        unchecked
                        {
                            Pr = (byte)((Sr * Sa + 255) >> 8);
                            Pg = (byte)((Sg * Sa + 255) >> 8);
                            Pb = (byte)((Sb * Sa + 255) >> 8);
                            Da = (byte)((destination[destinationOffset + i] >> 24) & 0xFF);
                            Dr = (byte)((destination[destinationOffset + i] >> 16) & 0xFF);
                            Dg = (byte)((destination[destinationOffset + i] >> 8) & 0xFF);
                            Db = (byte)(destination[destinationOffset + i] & 0xFF);
                            Qr = (byte)((Dr * Da + 255) >> 8);
                            Qg = (byte)((Dg * Da + 255) >> 8);
                            Qb = (byte)((Db * Da + 255) >> 8);
                            Dr = (byte)(Pr + Qr - ((Pr * Qr + 255) >> 8));
                            Dg = (byte)(Pg + Qg - ((Pg * Qg + 255) >> 8));
                            Db = (byte)(Pb + Qb - ((Pb * Qb + 255) >> 8));
                            Da = (byte)(Sa + Da - ((Sa * Da + 255) >> 8));
                            Dr = (byte)System.Math.Min(255, (Dr * 255 + Da / 2) / Da);
                            Dg = (byte)System.Math.Min(255, (Dg * 255 + Da / 2) / Da);
                            Db = (byte)System.Math.Min(255, (Db * 255 + Da / 2) / Da);
                            destination[destinationOffset + i] = (Da << 24) + (Dr << 16) + (Dg << 8) + Db;
                        }
                    }
                }
            }
        }

        internal override void TestDrive(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            byte Sa, Sr, Sg, Sb, Da, Dr, Dg, Db, Pr, Pg, Pb, Qr, Qg, Qb;
            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    Sr = source[sourceOffset + 4 * i];
                    Sg = source[sourceOffset + 4 * i + 1];
                    Sb = source[sourceOffset + 4 * i + 2];
                    Sa = source[sourceOffset + 4 * i + 3];

                    if (mask[maskOffset + i] < 255)
                    {
                        // colors adjustment for mask/blendcolor
                        Sr = (byte)((Sr * mask[maskOffset + i] + 255) >> 8);
                        Sg = (byte)((Sg * mask[maskOffset + i] + 255) >> 8);
                        Sb = (byte)((Sb * mask[maskOffset + i] + 255) >> 8);
                        Sa = (byte)((Sa * mask[maskOffset + i] + 255) >> 8);
                    }

                    if (Sa > 0)
                    {
                        // not fully transparent
                        unchecked
                        {
                            Pr = (byte)((Sr * Sa + 255) >> 8);
                            Pg = (byte)((Sg * Sa + 255) >> 8);
                            Pb = (byte)((Sb * Sa + 255) >> 8);
                            Dr = destination[destinationOffset + 4 * i];
                            Dg = destination[destinationOffset + 4 * i + 1];
                            Db = destination[destinationOffset + 4 * i + 2];
                            Da = destination[destinationOffset + 4 * i + 3];
                            Qr = (byte)((Dr * Da + 255) >> 8);
                            Qg = (byte)((Dg * Da + 255) >> 8);
                            Qb = (byte)((Db * Da + 255) >> 8);
                            Dr = (byte)(Pr + Qr - ((Pr * Qr + 255) >> 8));
                            Dg = (byte)(Pg + Qg - ((Pg * Qg + 255) >> 8));
                            Db = (byte)(Pb + Qb - ((Pb * Qb + 255) >> 8));
                            Da = (byte)(Sa + Da - ((Sa * Da + 255) >> 8));
                            Dr = (byte)System.Math.Min(255, (Dr * 255 + Da / 2) / Da);
                            Dg = (byte)System.Math.Min(255, (Dg * 255 + Da / 2) / Da);
                            Db = (byte)System.Math.Min(255, (Db * 255 + Da / 2) / Da);
                            destination[destinationOffset + 4 * i] = Dr;
                            destination[destinationOffset + 4 * i + 1] = Dg;
                            destination[destinationOffset + 4 * i + 2] = Db;
                            destination[destinationOffset + 4 * i + 3] = Da;
                        }
                    }
                }
            }
        }

        internal override void TestDrive(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte Sa, Sr, Sg, Sb, Da, Dr, Dg, Db, Pr, Pg, Pb, Qr, Qg, Qb;
            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    Sa = (byte)((color >> 24) & 0xFF);
                    Sr = (byte)((color >> 16) & 0xFF);
                    Sg = (byte)((color >> 8) & 0xFF);
                    Sb = (byte)(color & 0xFF);

                    if (mask[maskOffset + i] < 255)
                    {
                        // colors adjustment for mask/blendcolor
                        Sr = (byte)((Sr * mask[maskOffset + i] + 255) >> 8);
                        Sg = (byte)((Sg * mask[maskOffset + i] + 255) >> 8);
                        Sb = (byte)((Sb * mask[maskOffset + i] + 255) >> 8);
                        Sa = (byte)((Sa * mask[maskOffset + i] + 255) >> 8);
                    }

                    if (Sa > 0)
                    {
                        // not fully transparent
                        unchecked
                        {
                            Pr = (byte)((Sr * Sa + 255) >> 8);
                            Pg = (byte)((Sg * Sa + 255) >> 8);
                            Pb = (byte)((Sb * Sa + 255) >> 8);
                            Dr = destination[destinationOffset + 4 * i];
                            Dg = destination[destinationOffset + 4 * i + 1];
                            Db = destination[destinationOffset + 4 * i + 2];
                            Da = destination[destinationOffset + 4 * i + 3];
                            Qr = (byte)((Dr * Da + 255) >> 8);
                            Qg = (byte)((Dg * Da + 255) >> 8);
                            Qb = (byte)((Db * Da + 255) >> 8);
                            Dr = (byte)(Pr + Qr - ((Pr * Qr + 255) >> 8));
                            Dg = (byte)(Pg + Qg - ((Pg * Qg + 255) >> 8));
                            Db = (byte)(Pb + Qb - ((Pb * Qb + 255) >> 8));
                            Da = (byte)(Sa + Da - ((Sa * Da + 255) >> 8));
                            Dr = (byte)System.Math.Min(255, (Dr * 255 + Da / 2) / Da);
                            Dg = (byte)System.Math.Min(255, (Dg * 255 + Da / 2) / Da);
                            Db = (byte)System.Math.Min(255, (Db * 255 + Da / 2) / Da);
                            destination[destinationOffset + 4 * i] = Dr;
                            destination[destinationOffset + 4 * i + 1] = Dg;
                            destination[destinationOffset + 4 * i + 2] = Db;
                            destination[destinationOffset + 4 * i + 3] = Da;
                        }
                    }
                }
            }
        }

        internal override void GeneratePath(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            // destination has no alpha channel (assumed 255)
            byte Da = 255;
            byte Sa, Sr, Sg, Sb, Dr, Dg, Db, Pr, Pg, Pb, Qr, Qg, Qb;
            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    Sr = source[sourceOffset + 4 * i];
                    Sg = source[sourceOffset + 4 * i + 1];
                    Sb = source[sourceOffset + 4 * i + 2];
                    Sa = source[sourceOffset + 4 * i + 3];

                    if (mask[maskOffset + i] < 255)
                    {
                        // colors adjustment for mask/blendcolor
                        Sr = (byte)((Sr * mask[maskOffset + i] + 255) >> 8);
                        Sg = (byte)((Sg * mask[maskOffset + i] + 255) >> 8);
                        Sb = (byte)((Sb * mask[maskOffset + i] + 255) >> 8);
                        Sa = (byte)((Sa * mask[maskOffset + i] + 255) >> 8);
                    }

                    if (Sa > 0)
                    {
                        // not fully transparent
                        unchecked
                        {
                            Pr = (byte)((Sr * Sa + 255) >> 8);
                            Pg = (byte)((Sg * Sa + 255) >> 8);
                            Pb = (byte)((Sb * Sa + 255) >> 8);
                            Dr = destination[destinationOffset + 3 * i];
                            Dg = destination[destinationOffset + 3 * i + 1];
                            Db = destination[destinationOffset + 3 * i + 2];
                            Qr = (byte)((Dr * Da + 255) >> 8);
                            Qg = (byte)((Dg * Da + 255) >> 8);
                            Qb = (byte)((Db * Da + 255) >> 8);
                            Dr = (byte)(Pr + Qr - ((Pr * Qr + 255) >> 8));
                            Dg = (byte)(Pg + Qg - ((Pg * Qg + 255) >> 8));
                            Db = (byte)(Pb + Qb - ((Pb * Qb + 255) >> 8));
                            destination[destinationOffset + 3 * i] = Dr;
                            destination[destinationOffset + 3 * i + 1] = Dg;
                            destination[destinationOffset + 3 * i + 2] = Db;
                        }
                    }
                }
            }
        }

        internal override void GeneratePath(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            // destination has no alpha channel (assumed 255)
            byte Da = 255;
            byte Sa, Sr, Sg, Sb, Dr, Dg, Db, Pr, Pg, Pb, Qr, Qg, Qb;
            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    Sa = (byte)((color >> 24) & 0xFF);
                    Sr = (byte)((color >> 16) & 0xFF);
                    Sg = (byte)((color >> 8) & 0xFF);
                    Sb = (byte)(color & 0xFF);

                    if (mask[maskOffset + i] < 255)
                    {
                        // colors adjustment for mask/blendcolor
                        Sr = (byte)((Sr * mask[maskOffset + i] + 255) >> 8);
                        Sg = (byte)((Sg * mask[maskOffset + i] + 255) >> 8);
                        Sb = (byte)((Sb * mask[maskOffset + i] + 255) >> 8);
                        Sa = (byte)((Sa * mask[maskOffset + i] + 255) >> 8);
                    }

                    if (Sa > 0)
                    {
                        // not fully transparent
                        unchecked
                        {
                            Pr = (byte)((Sr * Sa + 255) >> 8);
                            Pg = (byte)((Sg * Sa + 255) >> 8);
                            Pb = (byte)((Sb * Sa + 255) >> 8);
                            Dr = destination[destinationOffset + 3 * i];
                            Dg = destination[destinationOffset + 3 * i + 1];
                            Db = destination[destinationOffset + 3 * i + 2];
                            Qr = (byte)((Dr * Da + 255) >> 8);
                            Qg = (byte)((Dg * Da + 255) >> 8);
                            Qb = (byte)((Db * Da + 255) >> 8);
                            Dr = (byte)(Pr + Qr - ((Pr * Qr + 255) >> 8));
                            Dg = (byte)(Pg + Qg - ((Pg * Qg + 255) >> 8));
                            Db = (byte)(Pb + Qb - ((Pb * Qb + 255) >> 8));
                            destination[destinationOffset + 3 * i] = Dr;
                            destination[destinationOffset + 3 * i + 1] = Dg;
                            destination[destinationOffset + 3 * i + 2] = Db;
                        }
                    }
                }
            }
        }

        internal override void ShowForm(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            // destination has no alpha channel (assumed 255)
            byte Da = 255;
            byte Sa, Sg, Dg, Pg, Qg;
            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    Sg = source[sourceOffset + 2 * i];
                    Sa = source[sourceOffset + 2 * i + 1];

                    if (mask[maskOffset + i] < 255)
                    {
                        // colors adjustment for mask/blendcolor
                        Sg = (byte)((Sg * mask[maskOffset + i] + 255) >> 8);
                        Sa = (byte)((Sa * mask[maskOffset + i] + 255) >> 8);
                    }

                    if (Sa > 0)
                    {
                        // not fully transparent
                        unchecked
                        {
                            Pg = (byte)((Sg * Sa + 255) >> 8);
                            Dg = destination[destinationOffset + i];
                            Qg = (byte)((Dg * Da + 255) >> 8);
                            Dg = (byte)(Pg + Qg - ((Pg * Qg + 255) >> 8));
                            destination[destinationOffset + i] = Dg;
                        }
                    }
                }
            }
        }

        internal override void ShowForm(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            // destination has no alpha channel (assumed 255)
            byte Da = 255;
            byte Sa, Sg, Dg, Pg, Qg;
            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    Sa = (byte)((color >> 8) & 0xFF);
                    Sg = (byte)(color & 0xFF);

                    if (mask[maskOffset + i] < 255)
                    {
                        // colors adjustment for mask/blendcolor
                        Sg = (byte)((Sg * mask[maskOffset + i] + 255) >> 8);
                        Sa = (byte)((Sa * mask[maskOffset + i] + 255) >> 8);
                    }

                    if (Sa > 0)
                    {
                        // not fully transparent
                        unchecked
                        {
                            Pg = (byte)((Sg * Sa + 255) >> 8);
                            Dg = destination[destinationOffset + i];
                            Qg = (byte)((Dg * Da + 255) >> 8);
                            Dg = (byte)(Pg + Qg - ((Pg * Qg + 255) >> 8));
                            destination[destinationOffset + i] = Dg;
                        }
                    }
                }
            }
        }
    }
}
