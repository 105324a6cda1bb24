using System;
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
    internal class ActivatorEditor : SymbolHelper
    {
        public ActivatorEditor()
        {
        }

        internal override void TestDrive(int[] destination, int destinationOffset, int count, int[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            byte Sa, Sr, Sg, Sb, Da, Dr, Dg, Db;
            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    Sa = (byte)((source[sourceOffset + i] >> 24) & 0xFF);
                    Sr = (byte)((source[sourceOffset + i] >> 16) & 0xFF);
                    Sg = (byte)((source[sourceOffset + i] >> 8) & 0xFF);
                    Sb = (byte)(source[sourceOffset + i] & 0xFF);
                    double red = Sr * mask[maskOffset + i] / 65025.0;
                    double green = Sg * mask[maskOffset + i] / 65025.0;
                    double blue = Sb * mask[maskOffset + i] / 65025.0;
                    double alpha = Sa * mask[maskOffset + i] / 65025.0;
                    if (alpha > 0.0)
                    {
                        Da = (byte)((destination[destinationOffset + i] >> 24) & 0xFF);
                        Dr = (byte)((destination[destinationOffset + i] >> 16) & 0xFF);
                        Dg = (byte)((destination[destinationOffset + i] >> 8) & 0xFF);
                        Db = (byte)(destination[destinationOffset + i] & 0xFF);
                        double r = Dr / 255.0;
                        double g = Dg / 255.0;
                        double b = Db / 255.0;
                        double a = ((Da == 0) ? 1 : Da) / 255.0;
                        if (mask[maskOffset + i] < 255)
                        {
                            Sa = (byte)((Sa * mask[maskOffset + i] + 255) >> 8);
                        }
                        if (2.0 * red < alpha)
                        {
                            r = r * (alpha + (1.0 - r / a) * (2.0 * red - alpha)) + red * (1.0 - a) + r * (1.0 - alpha);
                        }
                        else if (8.0 * r <= a)
                        {
                            r = r * (alpha + (1.0 - r / a) * (2.0 * red - alpha) * (3.0 - 8.0 * r / a)) + red * (1.0 - a) + r * (1.0 - alpha);
                        }
                        else
                        {
                            r = r * alpha + (Math.Sqrt(r / a) * a - r) * (2.0 * red - alpha) + red * (1.0 - a) + r * (1.0 - alpha);
                        }
                        if (2.0 * green < alpha)
                        {
                            g = g * (alpha + (1.0 - g / a) * (2.0 * green - alpha)) + green * (1.0 - a) + g * (1.0 - alpha);
                        }
                        else if (8.0 * g <= a)
                        {
                            g = g * (alpha + (1.0 - g / a) * (2.0 * green - alpha) * (3.0 - 8.0 * g / a)) + green * (1.0 - a) + g * (1.0 - alpha);
                        }
                        else
                        {
                            g = g * alpha + (Math.Sqrt(g / a) * a - g) * (2.0 * green - alpha) + green * (1.0 - a) + g * (1.0 - alpha);
                        }
                        if (2.0 * blue < alpha)
                        {
                            b = b * (alpha + (1.0 - b / a) * (2.0 * blue - alpha)) + blue * (1.0 - a) + b * (1.0 - alpha);
                        }
                        else if (8.0 * b <= a)
                        {
                            b = b * (alpha + (1.0 - b / a) * (2.0 * blue - alpha) * (3.0 - 8.0 * b / a)) + blue * (1.0 - a) + b * (1.0 - alpha);
                        }
                        else
                        {
                            b = b * alpha + (Math.Sqrt(b / a) * a - b) * (2.0 * blue - alpha) + blue * (1.0 - a) + b * (1.0 - alpha);
                        }
                        unchecked
                        {
                            Dr = (byte)(r * 255.0 + 0.5);
                            Dg = (byte)(g * 255.0 + 0.5);
                            Db = (byte)(b * 255.0 + 0.5);
                            Da = (byte)(Sa + Da - ((Sa * Da + 255) >> 8));
                            destination[destinationOffset + i] = (Da << 24) + (Dr << 16) + (Dg << 8) + Db;
                        }
                    }
                }
            }
        }

        internal override void TestDrive(int[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte Sa, Da, Dr, Dg, Db;
            byte Ca = (byte)((color >> 24) & 0xFF);
            byte Cr = (byte)((color >> 16) & 0xFF);
            byte Cg = (byte)((color >> 8) & 0xFF);
            byte Cb = (byte)(color & 0xFF);
            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    double red = Cr * mask[maskOffset + i] / 65025.0;
                    double green = Cg * mask[maskOffset + i] / 65025.0;
                    double blue = Cb * mask[maskOffset + i] / 65025.0;
                    double alpha = Ca * mask[maskOffset + i] / 65025.0;
                    if (alpha > 0.0)
                    {
                        Da = (byte)((destination[destinationOffset + i] >> 24) & 0xFF);
                        Dr = (byte)((destination[destinationOffset + i] >> 16) & 0xFF);
                        Dg = (byte)((destination[destinationOffset + i] >> 8) & 0xFF);
                        Db = (byte)(destination[destinationOffset + i] & 0xFF);
                        double r = Dr / 255.0;
                        double g = Dg / 255.0;
                        double b = Db / 255.0;
                        double a = ((Da == 0) ? 1 : Da) / 255.0;
                        Sa = Ca;
                        if (mask[maskOffset + i] < 255)
                        {
                            Sa = (byte)((Ca * mask[maskOffset + i] + 255) >> 8);
                        }
                        if (2.0 * red < alpha)
                        {
                            r = r * (alpha + (1.0 - r / a) * (2.0 * red - alpha)) + red * (1.0 - a) + r * (1.0 - alpha);
                        }
                        else if (8.0 * r <= a)
                        {
                            r = r * (alpha + (1.0 - r / a) * (2.0 * red - alpha) * (3.0 - 8.0 * r / a)) + red * (1.0 - a) + r * (1.0 - alpha);
                        }
                        else
                        {
                            r = r * alpha + (Math.Sqrt(r / a) * a - r) * (2.0 * red - alpha) + red * (1.0 - a) + r * (1.0 - alpha);
                        }
                        if (2.0 * green < alpha)
                        {
                            g = g * (alpha + (1.0 - g / a) * (2.0 * green - alpha)) + green * (1.0 - a) + g * (1.0 - alpha);
                        }
                        else if (8.0 * g <= a)
                        {
                            g = g * (alpha + (1.0 - g / a) * (2.0 * green - alpha) * (3.0 - 8.0 * g / a)) + green * (1.0 - a) + g * (1.0 - alpha);
                        }
                        else
                        {
                            g = g * alpha + (Math.Sqrt(g / a) * a - g) * (2.0 * green - alpha) + green * (1.0 - a) + g * (1.0 - alpha);
                        }
                        if (2.0 * blue < alpha)
                        {
                            b = b * (alpha + (1.0 - b / a) * (2.0 * blue - alpha)) + blue * (1.0 - a) + b * (1.0 - alpha);
                        }
                        else if (8.0 * b <= a)
                        {
                            b = b * (alpha + (1.0 - b / a) * (2.0 * blue - alpha) * (3.0 - 8.0 * b / a)) + blue * (1.0 - a) + b * (1.0 - alpha);
                        }
                        else
                        {
                            b = b * alpha + (Math.Sqrt(b / a) * a - b) * (2.0 * blue - alpha) + blue * (1.0 - a) + b * (1.0 - alpha);
                        }
                        unchecked
                        {
                            Dr = (byte)(r * 255.0 + 0.5);
                            Dg = (byte)(g * 255.0 + 0.5);
                            Db = (byte)(b * 255.0 + 0.5);
                            Da = (byte)(Sa + Da - ((Sa * Da + 255) >> 8));
                            destination[destinationOffset + i] = (Da << 24) + (Dr << 16) + (Dg << 8) + Db;
                        }
                    }
                }
            }
        }

        internal override void TestDrive(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            byte Sa, Sr, Sg, Sb, Da, Dr, Dg, Db;
            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    Sr = source[sourceOffset + 4 * i];
                    Sg = source[sourceOffset + 4 * i + 1];
                    Sb = source[sourceOffset + 4 * i + 2];
                    Sa = source[sourceOffset + 4 * i + 3];
                    double red = Sr * mask[maskOffset + i] / 65025.0;
                    double green = Sg * mask[maskOffset + i] / 65025.0;
                    double blue = Sb * mask[maskOffset + i] / 65025.0;
                    double alpha = Sa * mask[maskOffset + i] / 65025.0;
                    if (alpha > 0.0)
                    {
                        Dr = destination[destinationOffset + 4 * i];
                        Dg = destination[destinationOffset + 4 * i + 1];
                        Db = destination[destinationOffset + 4 * i + 2];
                        Da = destination[destinationOffset + 4 * i + 3];
                        double r = Dr / 255.0;
                        double g = Dg / 255.0;
                        double b = Db / 255.0;
                        double a = ((Da == 0) ? 1 : Da) / 255.0;
                        if (mask[maskOffset + i] < 255)
                        {
                            Sa = (byte)((Sa * mask[maskOffset + i] + 255) >> 8);
                        }
                        if (2.0 * red < alpha)
                        {
                            r = r * (alpha + (1.0 - r / a) * (2.0 * red - alpha)) + red * (1.0 - a) + r * (1.0 - alpha);
                        }
                        else if (8.0 * r <= a)
                        {
                            r = r * (alpha + (1.0 - r / a) * (2.0 * red - alpha) * (3.0 - 8.0 * r / a)) + red * (1.0 - a) + r * (1.0 - alpha);
                        }
                        else
                        {
                            r = r * alpha + (Math.Sqrt(r / a) * a - r) * (2.0 * red - alpha) + red * (1.0 - a) + r * (1.0 - alpha);
                        }
                        if (2.0 * green < alpha)
                        {
                            g = g * (alpha + (1.0 - g / a) * (2.0 * green - alpha)) + green * (1.0 - a) + g * (1.0 - alpha);
                        }
                        else if (8.0 * g <= a)
                        {
                            g = g * (alpha + (1.0 - g / a) * (2.0 * green - alpha) * (3.0 - 8.0 * g / a)) + green * (1.0 - a) + g * (1.0 - alpha);
                        }
                        else
                        {
                            g = g * alpha + (Math.Sqrt(g / a) * a - g) * (2.0 * green - alpha) + green * (1.0 - a) + g * (1.0 - alpha);
                        }
                        if (2.0 * blue < alpha)
                        {
                            b = b * (alpha + (1.0 - b / a) * (2.0 * blue - alpha)) + blue * (1.0 - a) + b * (1.0 - alpha);
                        }
                        else if (8.0 * b <= a)
                        {
                            b = b * (alpha + (1.0 - b / a) * (2.0 * blue - alpha) * (3.0 - 8.0 * b / a)) + blue * (1.0 - a) + b * (1.0 - alpha);
                        }
                        else
                        {
                            b = b * alpha + (Math.Sqrt(b / a) * a - b) * (2.0 * blue - alpha) + blue * (1.0 - a) + b * (1.0 - alpha);
                        }
                        unchecked
                        {
                            Dr = (byte)(r * 255.0 + 0.5);
                            Dg = (byte)(g * 255.0 + 0.5);
                            Db = (byte)(b * 255.0 + 0.5);
                            Da = (byte)(Sa + Da - ((Sa * Da + 255) >> 8));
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
            byte Sa, Da, Dr, Dg, Db;
            byte Ca = (byte)((color >> 24) & 0xFF);
            byte Cr = (byte)((color >> 16) & 0xFF);
            byte Cg = (byte)((color >> 8) & 0xFF);
            byte Cb = (byte)(color & 0xFF);
            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    double red = Cr * mask[maskOffset + i] / 65025.0;
                    double green = Cg * mask[maskOffset + i] / 65025.0;
                    double blue = Cb * mask[maskOffset + i] / 65025.0;
                    double alpha = Ca * mask[maskOffset + i] / 65025.0;
                    if (alpha > 0.0)
                    {
                        Dr = destination[destinationOffset + 4 * i];
                        Dg = destination[destinationOffset + 4 * i + 1];
                        Db = destination[destinationOffset + 4 * i + 2];
                        Da = destination[destinationOffset + 4 * i + 3];
                        double r = Dr / 255.0;
                        double g = Dg / 255.0;
                        double b = Db / 255.0;
                        double a = ((Da == 0) ? 1 : Da) / 255.0;
                        Sa = Ca;
                        if (mask[maskOffset + i] < 255)
                        {
                            Sa = (byte)((Ca * mask[maskOffset + i] + 255) >> 8);
                        }
                        if (2.0 * red < alpha)
                        {
                            r = r * (alpha + (1.0 - r / a) * (2.0 * red - alpha)) + red * (1.0 - a) + r * (1.0 - alpha);
                        }
                        else if (8.0 * r <= a)
                        {
                            r = r * (alpha + (1.0 - r / a) * (2.0 * red - alpha) * (3.0 - 8.0 * r / a)) + red * (1.0 - a) + r * (1.0 - alpha);
                        }
                        else
                        {
                            r = r * alpha + (Math.Sqrt(r / a) * a - r) * (2.0 * red - alpha) + red * (1.0 - a) + r * (1.0 - alpha);
                        }
                        if (2.0 * green < alpha)
                        {
                            g = g * (alpha + (1.0 - g / a) * (2.0 * green - alpha)) + green * (1.0 - a) + g * (1.0 - alpha);
                        }
                        else if (8.0 * g <= a)
                        {
                            g = g * (alpha + (1.0 - g / a) * (2.0 * green - alpha) * (3.0 - 8.0 * g / a)) + green * (1.0 - a) + g * (1.0 - alpha);
                        }
                        else
                        {
                            g = g * alpha + (Math.Sqrt(g / a) * a - g) * (2.0 * green - alpha) + green * (1.0 - a) + g * (1.0 - alpha);
                        }
                        if (2.0 * blue < alpha)
                        {
                            b = b * (alpha + (1.0 - b / a) * (2.0 * blue - alpha)) + blue * (1.0 - a) + b * (1.0 - alpha);
                        }
                        else if (8.0 * b <= a)
                        {
                            b = b * (alpha + (1.0 - b / a) * (2.0 * blue - alpha) * (3.0 - 8.0 * b / a)) + blue * (1.0 - a) + b * (1.0 - alpha);
                        }
                        else
                        {
                            b = b * alpha + (Math.Sqrt(b / a) * a - b) * (2.0 * blue - alpha) + blue * (1.0 - a) + b * (1.0 - alpha);
                        }
                        unchecked
                        {
                            Dr = (byte)(r * 255.0 + 0.5);
                            Dg = (byte)(g * 255.0 + 0.5);
                            Db = (byte)(b * 255.0 + 0.5);
                            Da = (byte)(Sa + Da - ((Sa * Da + 255) >> 8));
                            destination[destinationOffset + 4 * i] = Dr;
                            destination[destinationOffset + 4 * i + 1] = Dg;
                            destination[destinationOffset + 4 * i + 2] = Db;
                            destination[destinationOffset + 4 * i + 3] = Da;
                        }
                    }
                }
            }
        }
    }
}
