/*
 * Composites source pixels onto destination buffers with color burn blending, for packed ARGB
 * ints, four-byte RGBA, three-byte RGB, one-byte gray and two-byte gray-alpha destinations. For
 * each pixel the source alpha is scaled by a mask byte, and pixels whose mask or scaled alpha is
 * zero are skipped. Each channel is worked out in integer arithmetic on a scale up to 65025 and
 * then shifted right by 8. Where the destination stores alpha, the burn formula uses it and the
 * alpha is updated by union. Where it does not, the destination alpha is fixed at 255, so the term
 * for the part of the source outside the destination drops out.
 */
using System;

namespace MivaFen.Render.Xamarin.Mac
{
    // color burn blending of source pixels over destination pixels
    internal class TextFileQueue : SelectionProvider
    {
        // initialize an instance of the color burn blend class
        public TextFileQueue()
        {
        }

        // blend the source pixels into the destination buffer, weighted by the mask
        internal override void AddClient(Int32[] managerMap, Int32 logCache, Int32 optionsSet, Int32[] versionHeader, Int32 logPosition, Byte[] variableCollection, Int32 node)
        {
            // Pixels are packed ARGB ints, with the destination at logCache+i, the source at
            // logPosition+i and the mask at node+i.
            for (int i = 0; i < optionsSet; ++i)
            {
                // A zero mask leaves the pixel untouched before the source is unpacked.
                if (variableCollection[node + i] == 0)
                {
                    continue;
                }

                byte a = (byte)(versionHeader[logPosition + i] >> 24 & 255);
                byte r = (byte)(versionHeader[logPosition + i] >> 16 & 255);
                byte g = (byte)(versionHeader[logPosition + i] >> 8 & 255);
                byte b = (byte)(versionHeader[logPosition + i] & 255);

                // Scaling is skipped at mask 255 because (a*255+255)>>8 returns a for every a;
                // e.g. a=128 gives (32640+255)>>8 = 128.
                if (variableCollection[node + i] < 255)
                {
                    a = (byte)((a * variableCollection[node + i] + 255) >> 8);
                }

                // The mask is nonzero here, and (a*m+255)>>8 is at least 1 whenever a*m is at
                // least 1, so a ends up zero only when the source alpha was zero.
                if (a == 0)
                {
                    continue;
                }

                // In this class lowercase a, r, g, b hold the source and Aa, Ra, Ga, Ba hold the
                // destination, the reverse of the capital-letter naming in the normal blend class.
                byte Aa = (byte)(managerMap[logCache + i] >> 24 & 255);
                byte Ra = (byte)(managerMap[logCache + i] >> 16 & 255);
                byte Ga = (byte)(managerMap[logCache + i] >> 8 & 255);
                byte Ba = (byte)(managerMap[logCache + i] & 255);

                // ia and ib are the uncovered amounts 255-Aa and 255-a, which weight each layer
                // where the other one is absent.
                byte ia = (byte)(255 - Aa);
                byte ib = (byte)(255 - a);

                // _Ra is destination color times source alpha, iaRa is source color times
                // destination alpha and Aaa is the product of the two alphas; the burn test
                // compares the first two summed against Aaa.
                int _Ra = Ra * a;
                int _Ga = Ga * a;
                int _Ba = Ba * a;

                int iaRa = r * Aa;
                int iaGa = g * Aa;
                int iaBa = b * Aa;

                int Aaa = a * Aa;

                // If the sum is at most Aaa, the burned part is black and only r*ia+Ra*ib remains.
                // Otherwise a*(sum-Aaa)/r is added with a +255 round-up, and the total is capped
                // at 0xffff so the shift yields at most 255. r==0 takes the first branch, which
                // keeps the division off zero.
                Ra = (byte)((r == 0 || iaRa + _Ra <= Aaa ? r * ia + Ra * ib : System.Math.Min(a * (iaRa + _Ra - Aaa) / r + r * ia + Ra * ib + 255, 0xffff)) >> 8);
                // For example, both opaque with r=Ra=128: the sum is 65280 > 65025, so 255*255/128
                // = 508 is added, plus 255 gives 763, and 763>>8 = 2. With r=64 the sum is 48960,
                // below 65025, so the result is 0.
                Ga = (byte)((g == 0 || iaGa + _Ga <= Aaa ? g * ia + Ga * ib : System.Math.Min(a * (iaGa + _Ga - Aaa) / g + g * ia + Ga * ib + 255, 0xffff)) >> 8);
                Ba = (byte)((b == 0 || iaBa + _Ba <= Aaa ? b * ia + Ba * ib : System.Math.Min(a * (iaBa + _Ba - Aaa) / b + b * ia + Ba * ib + 255, 0xffff)) >> 8);

                // The result alpha is the union a+Aa-a*Aa/255 with rounding; e.g. a=Aa=128 gives
                // 256-((16384+255)>>8) = 256-64 = 192.
                Aa = (byte)(a + Aa - ((a * Aa + 255) >> 8));

                // The results are repacked as ARGB, alpha in the top byte.
                managerMap[logCache + i] = (Aa << 24) + (Ra << 16) + (Ga << 8) + (Ba);
            }
        }

        // blend a constant color into the destination buffer, weighted by the mask
        internal override void AddClient(Int32[] managerMap, Int32 logCache, Int32 optionsSet, Int32 versionHeader, Byte[] logPosition, Int32 variableCollection)
        {
            // The constant's color channels are unpacked once, while its alpha is re-read on each
            // pixel because mask scaling overwrites a.
            byte a;
            byte r = (byte)(versionHeader >> 16 & 255);
            byte g = (byte)(versionHeader >> 8 & 255);
            byte b = (byte)(versionHeader & 255);

            for (int i = 0; i < optionsSet; ++i)
            {
                if (logPosition[variableCollection + i] == 0)
                {
                    continue;
                }

                a = (byte)(versionHeader >> 24 & 255);

                if (logPosition[variableCollection + i] < 255)
                {
                    a = (byte)((a * logPosition[variableCollection + i] + 255) >> 8);
                }

                if (a == 0)
                {
                    continue;
                }

                // From here the steps match the per-pixel packed overload, with the constant as
                // the source color.
                byte Aa = (byte)(managerMap[logCache + i] >> 24 & 255);
                byte Ra = (byte)(managerMap[logCache + i] >> 16 & 255);
                byte Ga = (byte)(managerMap[logCache + i] >> 8 & 255);
                byte Ba = (byte)(managerMap[logCache + i] & 255);

                byte ia = (byte)(255 - Aa);
                byte ib = (byte)(255 - a);

                int _Ra = Ra * a;
                int _Ga = Ga * a;
                int _Ba = Ba * a;

                int iaRa = r * Aa;
                int iaGa = g * Aa;
                int iaBa = b * Aa;

                int Aaa = a * Aa;

                Ra = (byte)((r == 0 || iaRa + _Ra <= Aaa ? r * ia + Ra * ib : System.Math.Min(a * (iaRa + _Ra - Aaa) / r + r * ia + Ra * ib + 255, 0xffff)) >> 8);
                Ga = (byte)((g == 0 || iaGa + _Ga <= Aaa ? g * ia + Ga * ib : System.Math.Min(a * (iaGa + _Ga - Aaa) / g + g * ia + Ga * ib + 255, 0xffff)) >> 8);
                Ba = (byte)((b == 0 || iaBa + _Ba <= Aaa ? b * ia + Ba * ib : System.Math.Min(a * (iaBa + _Ba - Aaa) / b + b * ia + Ba * ib + 255, 0xffff)) >> 8);

                Aa = (byte)(a + Aa - ((a * Aa + 255) >> 8));

                managerMap[logCache + i] = (Aa << 24) + (Ra << 16) + (Ga << 8) + (Ba);
            }
        }

        // blend the source pixels into the destination buffer, weighted by the mask
        internal override void AddClient(Byte[] managerMap, Int32 logCache, Int32 optionsSet, Byte[] versionHeader, Int32 logPosition, Byte[] variableCollection, Int32 node)
        {
            // The byte layout is four bytes per pixel in R, G, B, A order, in both source and
            // destination.
            for (int i = 0; i < optionsSet; ++i)
            {
                if (variableCollection[node + i] == 0)
                {
                    continue;
                }

                byte r = versionHeader[logPosition + 4 * i];
                byte g = versionHeader[logPosition + 4 * i + 1];
                byte b = versionHeader[logPosition + 4 * i + 2];
                byte a = versionHeader[logPosition + 4 * i + 3];

                // Mask scaling and the zero check work as in the packed overload.
                if (variableCollection[node + i] < 255)
                {
                    a = (byte)((a * variableCollection[node + i] + 255) >> 8);
                }

                if (a == 0)
                {
                    continue;
                }

                // The destination bytes at 4*i supply the color and the alpha that the burn test
                // uses.
                byte Ra = managerMap[logCache + 4 * i];
                byte Ga = managerMap[logCache + 4 * i + 1];
                byte Ba = managerMap[logCache + 4 * i + 2];
                byte Aa = managerMap[logCache + 4 * i + 3];

                byte ia = (byte)(255 - Aa);
                byte ib = (byte)(255 - a);

                int _Ra = Ra * a;
                int _Ga = Ga * a;
                int _Ba = Ba * a;

                int iaRa = r * Aa;
                int iaGa = g * Aa;
                int iaBa = b * Aa;

                int Aaa = a * Aa;

                // This is the same per-channel burn as the packed overload, with the r==0 guard
                // and the 0xffff cap.
                Ra = (byte)((r == 0 || iaRa + _Ra <= Aaa ? r * ia + Ra * ib : System.Math.Min(a * (iaRa + _Ra - Aaa) / r + r * ia + Ra * ib + 255, 0xffff)) >> 8);
                Ga = (byte)((g == 0 || iaGa + _Ga <= Aaa ? g * ia + Ga * ib : System.Math.Min(a * (iaGa + _Ga - Aaa) / g + g * ia + Ga * ib + 255, 0xffff)) >> 8);
                Ba = (byte)((b == 0 || iaBa + _Ba <= Aaa ? b * ia + Ba * ib : System.Math.Min(a * (iaBa + _Ba - Aaa) / b + b * ia + Ba * ib + 255, 0xffff)) >> 8);

                // The union alpha is stored at offset 3 alongside the burned channels.
                Aa = (byte)(a + Aa - ((a * Aa + 255) >> 8));

                managerMap[logCache + 4 * i] = Ra;
                managerMap[logCache + 4 * i + 1] = Ga;
                managerMap[logCache + 4 * i + 2] = Ba;
                managerMap[logCache + 4 * i + 3] = Aa;
            }
        }

        // blend a constant color into the destination buffer, weighted by the mask
        internal override void AddClient(Byte[] managerMap, Int32 logCache, Int32 optionsSet, Int32 versionHeader, Byte[] logPosition, Int32 variableCollection)
        {
            byte a;
            byte r = (byte)(versionHeader >> 16 & 255);
            byte g = (byte)(versionHeader >> 8 & 255);
            byte b = (byte)(versionHeader & 255);

            for (int i = 0; i < optionsSet; ++i)
            {
                if (logPosition[variableCollection + i] == 0)
                {
                    continue;
                }

                // The constant's alpha is reset from the top byte on each pixel before mask
                // scaling.
                a = (byte)(versionHeader >> 24 & 255);

                if (logPosition[variableCollection + i] < 255)
                {
                    a = (byte)((a * logPosition[variableCollection + i] + 255) >> 8);
                }

                if (a == 0)
                {
                    continue;
                }

                // The destination is read as four-byte RGBA; the burn and alpha union follow the
                // per-pixel byte overload.
                byte Ra = managerMap[logCache + 4 * i];
                byte Ga = managerMap[logCache + 4 * i + 1];
                byte Ba = managerMap[logCache + 4 * i + 2];
                byte Aa = managerMap[logCache + 4 * i + 3];

                byte ia = (byte)(255 - Aa);
                byte ib = (byte)(255 - a);

                int _Ra = Ra * a;
                int _Ga = Ga * a;
                int _Ba = Ba * a;

                int iaRa = r * Aa;
                int iaGa = g * Aa;
                int iaBa = b * Aa;

                int Aaa = a * Aa;

                Ra = (byte)((r == 0 || iaRa + _Ra <= Aaa ? r * ia + Ra * ib : System.Math.Min(a * (iaRa + _Ra - Aaa) / r + r * ia + Ra * ib + 255, 0xffff)) >> 8);
                Ga = (byte)((g == 0 || iaGa + _Ga <= Aaa ? g * ia + Ga * ib : System.Math.Min(a * (iaGa + _Ga - Aaa) / g + g * ia + Ga * ib + 255, 0xffff)) >> 8);
                Ba = (byte)((b == 0 || iaBa + _Ba <= Aaa ? b * ia + Ba * ib : System.Math.Min(a * (iaBa + _Ba - Aaa) / b + b * ia + Ba * ib + 255, 0xffff)) >> 8);

                Aa = (byte)(a + Aa - ((a * Aa + 255) >> 8));

                managerMap[logCache + 4 * i] = Ra;
                managerMap[logCache + 4 * i + 1] = Ga;
                managerMap[logCache + 4 * i + 2] = Ba;
                managerMap[logCache + 4 * i + 3] = Aa;
            }
        }

        // blend the RGBA source pixels into the RGB destination buffer, weighted by the mask
        internal override void PublishDatabase(Byte[] managerMap, Int32 logCache, Int32 optionsSet, Byte[] versionHeader, Int32 logPosition, Byte[] variableCollection, Int32 node)
        {
            // The RGB destination has no alpha, so Aa is fixed at 255; ia is then 0, the r*ia
            // terms vanish, and only the Ra*ib background plus the burn term remain.
            const byte Aa = 255;

            for (int i = 0; i < optionsSet; ++i)
            {
                if (variableCollection[node + i] == 0)
                {
                    continue;
                }

                byte r = versionHeader[logPosition + 4 * i];
                byte g = versionHeader[logPosition + 4 * i + 1];
                byte b = versionHeader[logPosition + 4 * i + 2];
                // The source alpha is the fourth byte of the RGBA source pixel and is scaled by
                // the mask below full strength.
                byte a = versionHeader[logPosition + 4 * i + 3];

                if (variableCollection[node + i] < 255)
                {
                    a = (byte)((a * variableCollection[node + i] + 255) >> 8);
                }

                if (a == 0)
                {
                    continue;
                }

                // Destination pixel i spans three bytes starting at 3*i.
                byte Ra = managerMap[logCache + 3 * i];
                byte Ga = managerMap[logCache + 3 * i + 1];
                byte Ba = managerMap[logCache + 3 * i + 2];

                byte ia = (byte)(255 - Aa);
                byte ib = (byte)(255 - a);

                int _Ra = Ra * a;
                int _Ga = Ga * a;
                int _Ba = Ba * a;

                int iaRa = r * Aa;
                int iaGa = g * Aa;
                int iaBa = b * Aa;

                int Aaa = a * Aa;

                // With Aa=255 and r=0, iaRa is 0 and _Ra = Ra*a never exceeds a*255, so the first
                // branch is taken and the division is not reached; e.g. a=255 makes ib 0 and an
                // opaque burn result follows.
                Ra = (byte)((iaRa + _Ra <= Aaa ? r * ia + Ra * ib : a * (iaRa + _Ra - Aaa) / r + r * ia + Ra * ib + 255) >> 8);
                Ga = (byte)((iaGa + _Ga <= Aaa ? g * ia + Ga * ib : a * (iaGa + _Ga - Aaa) / g + g * ia + Ga * ib + 255) >> 8);
                Ba = (byte)((iaBa + _Ba <= Aaa ? b * ia + Ba * ib : a * (iaBa + _Ba - Aaa) / b + b * ia + Ba * ib + 255) >> 8);

                managerMap[logCache + 3 * i] = Ra;
                managerMap[logCache + 3 * i + 1] = Ga;
                managerMap[logCache + 3 * i + 2] = Ba;
            }
        }

        // blend a constant color into the RGB destination buffer, weighted by the mask
        internal override void PublishDatabase(Byte[] managerMap, Int32 logCache, Int32 optionsSet, Int32 versionHeader, Byte[] logPosition, Int32 variableCollection)
        {
            const byte Aa = 255;

            byte a;
            byte Ra;
            byte Ga;
            byte Ba;

            for (int i = 0; i < optionsSet; ++i)
            {
                if (logPosition[variableCollection + i] == 0)
                {
                    continue;
                }

                // All four constant channels are unpacked on each pixel because mask scaling below
                // overwrites them.
                a = (byte)(versionHeader >> 24 & 255);
                Ra = (byte)(versionHeader >> 16 & 255);
                Ga = (byte)(versionHeader >> 8 & 255);
                Ba = (byte)(versionHeader & 255);

                // Below full mask this overload scales the constant's color channels as well as
                // its alpha by the mask; at 255 they stay as given.
                if (logPosition[variableCollection + i] < 255)
                {
                    Ra = (byte)((Ra * logPosition[variableCollection + i] + 255) >> 8);
                    Ga = (byte)((Ga * logPosition[variableCollection + i] + 255) >> 8);
                    Ba = (byte)((Ba * logPosition[variableCollection + i] + 255) >> 8);
                    a = (byte)((a * logPosition[variableCollection + i] + 255) >> 8);
                }

                if (a == 0)
                {
                    continue;
                }

                // Here Ra, Ga, Ba hold the constant source and R, G, B the destination, the
                // reverse of the per-pixel RGB overload.
                byte R = managerMap[logCache + 3 * i];
                byte G = managerMap[logCache + 3 * i + 1];
                byte B = managerMap[logCache + 3 * i + 2];

                byte ia = (byte)(255 - Aa);
                byte ib = (byte)(255 - a);

                // _Ra is destination times source alpha and iaRa is source times 255, since the
                // destination counts as opaque.
                int _Ra = R * a;
                int _Ga = G * a;
                int _Ba = B * a;

                int iaRa = Ra * Aa;
                int iaGa = Ga * Aa;
                int iaBa = Ba * Aa;

                int Aaa = a * Aa;

                // This is the same burn test with the constant as source; a source channel of 0
                // makes iaRa 0 and the first branch is taken, so no division by zero occurs.
                R = (byte)((iaRa + _Ra <= Aaa ? Ra * ia + R * ib : a * (iaRa + _Ra - Aaa) / Ra + Ra * ia + R * ib + 255) >> 8);
                G = (byte)((iaGa + _Ga <= Aaa ? Ga * ia + G * ib : a * (iaGa + _Ga - Aaa) / Ga + Ga * ia + G * ib + 255) >> 8);
                B = (byte)((iaBa + _Ba <= Aaa ? Ba * ia + B * ib : a * (iaBa + _Ba - Aaa) / Ba + Ba * ia + B * ib + 255) >> 8);

                managerMap[logCache + 3 * i] = R;
                managerMap[logCache + 3 * i + 1] = G;
                managerMap[logCache + 3 * i + 2] = B;
            }
        }

        // blend the gray and alpha source pixels into the gray destination buffer, weighted by the mask
        internal override void FindView(Byte[] managerMap, Int32 logCache, Int32 optionsSet, Byte[] versionHeader, Int32 logPosition, Byte[] variableCollection, Int32 node)
        {
            // The gray destination has no alpha, so Aa is fixed at 255 and ia is 0, as in the RGB
            // overloads.
            const byte Aa = 255;

            for (int i = 0; i < optionsSet; ++i)
            {
                if (variableCollection[node + i] == 0)
                {
                    continue;
                }

                // Source gray is at 2*i and its alpha at 2*i+1.
                byte r = versionHeader[logPosition + 2 * i];
                byte a = versionHeader[logPosition + 2 * i + 1];

                if (variableCollection[node + i] < 255)
                {
                    a = (byte)((a * variableCollection[node + i] + 255) >> 8);
                }

                if (a == 0)
                {
                    continue;
                }

                // The destination is one gray byte per pixel.
                byte Ra_s = managerMap[logCache + i];

                byte ia = (byte)(255 - Aa);
                byte ib = (byte)(255 - a);

                int _Ra = Ra_s * a;

                int iaRa = r * Aa;

                int Aaa = a * Aa;

                // This is the burn on the single gray channel; r=0 again forces the first branch
                // because iaRa is 0.
                Ra_s = (byte)((iaRa + _Ra <= Aaa ? r * ia + Ra_s * ib : a * (iaRa + _Ra - Aaa) / r + r * ia + Ra_s * ib + 255) >> 8);

                managerMap[logCache + i] = Ra_s;
            }
        }

        // blend a constant gray and alpha color into the gray destination buffer, weighted by the mask
        internal override void FindView(Byte[] managerMap, Int32 logCache, Int32 optionsSet, Int32 versionHeader, Byte[] logPosition, Int32 variableCollection)
        {
            const byte Aa = 255;

            byte Ra_s;
            byte a;
            // The constant's gray is its low byte, and its alpha, read per pixel below, is the
            // next byte.
            byte r = (byte)(versionHeader & 255);

            for (int i = 0; i < optionsSet; ++i)
            {
                if (logPosition[variableCollection + i] == 0)
                {
                    continue;
                }

                // The constant alpha is re-read each time, since mask scaling overwrites a.
                a = (byte)(versionHeader >> 8 & 255);

                if (logPosition[variableCollection + i] < 255)
                {
                    a = (byte)((a * logPosition[variableCollection + i] + 255) >> 8);
                }

                if (a == 0)
                {
                    continue;
                }

                Ra_s = managerMap[logCache + i];

                byte ia = (byte)(255 - Aa);
                byte ib = (byte)(255 - a);

                int _Ra = Ra_s * a;

                int iaRa = r * Aa;

                int Aaa = a * Aa;

                // This is the same gray burn as the per-pixel gray overload, with the constant
                // gray as source.
                Ra_s = (byte)((iaRa + _Ra <= Aaa ? r * ia + Ra_s * ib : a * (iaRa + _Ra - Aaa) / r + r * ia + Ra_s * ib + 255) >> 8);

                managerMap[logCache + i] = Ra_s; ;
            }
        }

        // blend the gray and alpha source pixels into the gray and alpha destination buffer, weighted by the mask
        internal override void DeployCommand(Byte[] managerMap, Int32 logCache, Int32 optionsSet, Byte[] versionHeader, Int32 logPosition, Byte[] variableCollection, Int32 node)
        {
            // Both buffers hold gray-alpha pairs, so pixel i spans 2*i and 2*i+1.
            for (int i = 0; i < optionsSet; ++i)
            {
                if (variableCollection[node + i] == 0)
                {
                    continue;
                }

                byte r = versionHeader[logPosition + 2 * i];
                byte a = versionHeader[logPosition + 2 * i + 1];

                if (variableCollection[node + i] < 255)
                {
                    a = (byte)((a * variableCollection[node + i] + 255) >> 8);
                }

                if (a == 0)
                {
                    continue;
                }

                byte Ra_s = managerMap[logCache + 2 * i];
                // The destination alpha feeds ia, iaRa and Aaa, and is then updated by union.
                byte Aa_d = managerMap[logCache + 2 * i + 1];

                byte ia = (byte)(255 - Aa_d);
                byte ib = (byte)(255 - a);

                int _Ra = Ra_s * a;

                int iaRa = r * Aa_d;

                int Aaa = a * Aa_d;

                // This uses the r==0 guard and 0xffff cap of the overloads that keep destination
                // alpha.
                Ra_s = (byte)((r == 0 || iaRa + _Ra <= Aaa ? r * ia + Ra_s * ib : System.Math.Min(a * (iaRa + _Ra - Aaa) / r + r * ia + Ra_s * ib + 255, 0xffff)) >> 8);
                // The union alpha is a+Aa_d-a*Aa_d/255 rounded; e.g. 255 with any destination
                // alpha gives 255.
                Aa_d = (byte)(a + Aa_d - ((a * Aa_d + 255) >> 8));

                managerMap[logCache + 2 * i] = Ra_s;
                managerMap[logCache + 2 * i + 1] = Aa_d;
            }
        }

        // blend a constant gray and alpha color into the gray and alpha destination buffer, weighted by the mask
        internal override void DeployCommand(Byte[] managerMap, Int32 logCache, Int32 optionsSet, Int32 versionHeader, Byte[] logPosition, Int32 variableCollection)
        {
            byte Ra_s;
            byte Aa_d;
            byte a;
            // The constant's gray is its low byte, and its alpha, read per pixel, is the next
            // byte.
            byte r = (byte)(versionHeader & 255);

            for (int i = 0; i < optionsSet; ++i)
            {
                if (logPosition[variableCollection + i] == 0)
                {
                    continue;
                }

                a = (byte)(versionHeader >> 8 & 255);

                if (logPosition[variableCollection + i] < 255)
                {
                    a = (byte)((a * logPosition[variableCollection + i] + 255) >> 8);
                }

                if (a == 0)
                {
                    continue;
                }

                Ra_s = managerMap[logCache + 2 * i];
                Aa_d = managerMap[logCache + 2 * i + 1];

                byte ia = (byte)(255 - Aa_d);
                byte ib = (byte)(255 - a);

                int _Ra = Ra_s * a;

                int iaRa = r * Aa_d;

                int Aaa = a * Aa_d;

                // This is the same burn and alpha union as the per-pixel gray-alpha overload, with
                // the constant as source.
                Ra_s = (byte)((r == 0 || iaRa + _Ra <= Aaa ? r * ia + Ra_s * ib : System.Math.Min(a * (iaRa + _Ra - Aaa) / r + r * ia + Ra_s * ib + 255, 0xffff)) >> 8);
                Aa_d = (byte)(a + Aa_d - ((a * Aa_d + 255) >> 8));

                managerMap[logCache + 2 * i] = Ra_s;
                managerMap[logCache + 2 * i + 1] = Aa_d;
            }
        }
    }
}
