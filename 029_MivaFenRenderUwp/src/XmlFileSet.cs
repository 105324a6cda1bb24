/*
 * Blends spans of pixels onto a pixel buffer in place, using one colour-burn formula throughout,
 * with a per-pixel byte mask gating each pixel. Every method takes the target buffer and its
 * offset and a pixel count. Next comes either a second buffer with its offset or one packed
 * colour, then the mask and its offset. The overloads differ only in pixel layout: packed 32-bit
 * ints, four bytes B,G,R,A, three bytes B,G,R treated as opaque, one byte treated as opaque, or
 * two bytes of value then alpha. No state is kept between calls.
 */
namespace MivaFen.Render.Uwp
{
    /// <summary>
    /// Holds no fields. Each override only reads the incoming pixels and the mask, and rewrites the
    /// target span.
    /// </summary>
    internal class XmlFileSet : TemplateEditor
    {
        public XmlFileSet()
        {
        }

        /// <summary>
        /// Int-packed version: both buffers hold A&lt;&lt;24 | R&lt;&lt;16 | G&lt;&lt;8 | B per
        /// pixel. The formula mixes colour with alpha products in premultiplied form, so colours
        /// are expected already multiplied by their alpha. The mask holds one byte per pixel from
        /// its own offset.
        /// </summary>
        internal override void DeleteLine(int[] currentOutput, int containerEnabled, int versionHeader, int[] activeKeywords, int outputID, byte[] lockMap, int syncObjectInitialized)
        {
            byte sourceA;
            byte sourceR;
            byte sourceG;
            byte sourceB;
            byte destinationA;
            byte destinationR;
            byte destinationG;
            byte destinationB;
            for (int x = 0; x < versionHeader; x++)
            {
                // A zero mask byte leaves the target pixel untouched.
                if (lockMap[syncObjectInitialized + x] == 0) continue;

                destinationA = (byte)((activeKeywords[outputID + x] >> 24) & 0xff);
                destinationR = (byte)((activeKeywords[outputID + x] >> 16) & 0xff);
                destinationG = (byte)((activeKeywords[outputID + x] >> 8) & 0xff);
                destinationB = (byte)(activeKeywords[outputID + x] & 0xff);

                // Partial coverage scales the incoming alpha as (a*m+255)>>8. For example, alpha
                // 200 under mask 100 gives (20000+255)>>8 = 79. A mask of 255 skips the step.
                if (lockMap[syncObjectInitialized + x] < 255)
                {
                    destinationA = (byte)((destinationA * lockMap[syncObjectInitialized + x] + 255) >> 8);
                }

                // Once the scaled alpha is zero the incoming pixel adds nothing, so the target is
                // kept as it was.
                if (destinationA == 0) continue;

                sourceA = (byte)((currentOutput[containerEnabled + x] >> 24) & 0xff);
                sourceR = (byte)((currentOutput[containerEnabled + x] >> 16) & 0xff);
                sourceG = (byte)((currentOutput[containerEnabled + x] >> 8) & 0xff);
                sourceB = (byte)(currentOutput[containerEnabled + x] & 0xff);

                // Here the source variables hold the target pixel and the destination variables
                // the incoming one. The i-values are 255 minus each alpha, and the t-values are
                // the colour-alpha cross products that pick the branch below.
                byte iSA = (byte)(255 - sourceA);
                byte iDA = (byte)(255 - destinationA);

                int tSA = sourceR * destinationA;
                int tSB = sourceG * destinationA;
                int tSG = sourceB * destinationA;

                int tDSA = destinationR * sourceA;
                int tDSB = destinationG * sourceA;
                int tDSG = destinationB * sourceA;
                int tDA = destinationA * sourceA;

                // Per channel, with incoming colour c and alpha a, and target colour b and alpha
                // B: if c*B + b*a <= a*B, the result is c*(255-B) + b*(255-a). Otherwise a*(c*B +
                // b*a - a*B)/c is added to that sum, plus 255 for rounding. A zero c takes the
                // first branch, so it is never divided by. Min caps the sum at 0xffff, so the
                // shift by 8 fits a byte.
                sourceR = (byte)(((destinationR == 0 || tDSA + tSA <= tDA ? (destinationR * iSA + sourceR * iDA) : System.Math.Min(destinationA * (tDSA + tSA - tDA) / destinationR + destinationR * iSA + sourceR * iDA + 255, 0xffff)) >> 8));
                // Example with both pixels opaque: incoming 128 over target 200 gives 32640+51000
                // = 83640 > 65025. Then 255*18615/128 = 37084, plus 255 is 37339, and >>8 gives
                // 145.
                sourceG = (byte)(((destinationG == 0 || tDSB + tSB <= tDA ? (destinationG * iSA + sourceG * iDA) : System.Math.Min(destinationA * (tDSB + tSB - tDA) / destinationG + destinationG * iSA + sourceG * iDA + 255, 0xffff)) >> 8));
                sourceB = (byte)(((destinationB == 0 || tDSG + tSG <= tDA ? (destinationB * iSA + sourceB * iDA) : System.Math.Min(destinationA * (tDSG + tSG - tDA) / destinationB + destinationB * iSA + sourceB * iDA + 255, 0xffff)) >> 8));
                // The new alpha is a+B minus their scaled product. For example, 128 over 128 gives
                // 256-((16384+255)>>8) = 256-64 = 192.
                sourceA = (byte)(destinationA + sourceA - ((destinationA * sourceA + 255) >> 8));

                // The shifted bytes never overlap, so adding them equals OR-ing them. An alpha of
                // 128 or more makes the int negative without changing its bits.
                currentOutput[containerEnabled + x] = (sourceA << 24) + (sourceR << 16) + (sourceG << 8) + sourceB;
            }
        }

        /// <summary>
        /// Same blend against one packed colour. Its R, G and B are unpacked once before the loop,
        /// and only its alpha is scaled by the mask.
        /// </summary>
        internal override void DeleteLine(int[] currentOutput, int containerEnabled, int versionHeader, int activeKeywords, byte[] outputID, int lockMap)
        {
            byte sourceA;
            byte sourceR;
            byte sourceG;
            byte sourceB;
            byte sEnabled;
            byte destinationR = (byte)((activeKeywords >> 16) & 0xff);
            byte destinationG = (byte)((activeKeywords >> 8) & 0xff);
            byte destinationB = (byte)(activeKeywords & 0xff);
            for (int x = 0; x < versionHeader; x++)
            {
                if (outputID[lockMap + x] == 0) continue;
                // Re-read on every pixel because the previous pixel's mask scaling overwrote it.
                sEnabled = (byte)((activeKeywords >> 24) & 0xff);
                if (outputID[lockMap + x] < 255)
                {
                    sEnabled = (byte)((sEnabled * outputID[lockMap + x] + 255) >> 8);
                }
                if (sEnabled == 0) continue;

                sourceA = (byte)((currentOutput[containerEnabled + x] >> 24) & 0xff);
                sourceR = (byte)((currentOutput[containerEnabled + x] >> 16) & 0xff);
                sourceG = (byte)((currentOutput[containerEnabled + x] >> 8) & 0xff);
                sourceB = (byte)(currentOutput[containerEnabled + x] & 0xff);

                byte iSA = (byte)(255 - sourceA);
                byte iDA = (byte)(255 - sEnabled);

                int tSA = sourceR * sEnabled;
                int tSB = sourceG * sEnabled;
                int tSG = sourceB * sEnabled;

                int tDSA = destinationR * sourceA;
                int tDSB = destinationG * sourceA;
                int tDSG = destinationB * sourceA;
                int tDA = sEnabled * sourceA;

                sourceR = (byte)(((destinationR == 0 || tDSA + tSA <= tDA ? (destinationR * iSA + sourceR * iDA) : System.Math.Min(sEnabled * (tDSA + tSA - tDA) / destinationR + destinationR * iSA + sourceR * iDA + 255, 0xffff)) >> 8));
                sourceG = (byte)(((destinationG == 0 || tDSB + tSB <= tDA ? (destinationG * iSA + sourceG * iDA) : System.Math.Min(sEnabled * (tDSB + tSB - tDA) / destinationG + destinationG * iSA + sourceG * iDA + 255, 0xffff)) >> 8));
                sourceB = (byte)(((destinationB == 0 || tDSG + tSG <= tDA ? (destinationB * iSA + sourceB * iDA) : System.Math.Min(sEnabled * (tDSG + tSG - tDA) / destinationB + destinationB * iSA + sourceB * iDA + 255, 0xffff)) >> 8));
                sourceA = (byte)(sEnabled + sourceA - ((sEnabled * sourceA + 255) >> 8));

                currentOutput[containerEnabled + x] = (sourceA << 24) + (sourceR << 16) + (sourceG << 8) + sourceB;
            }
        }

        /// <summary>
        /// Byte-buffer version: each pixel takes four bytes in B, G, R, A order, so pixel x sits at
        /// offset + 4x. The mask still advances one byte per pixel.
        /// </summary>
        internal override void DeleteLine(byte[] currentOutput, int containerEnabled, int versionHeader, byte[] activeKeywords, int outputID, byte[] lockMap, int syncObjectInitialized)
        {
            byte sourceA;
            byte sourceR;
            byte sourceG;
            byte sourceB;
            byte destinationA;
            byte destinationR;
            byte destinationG;
            byte destinationB;
            for (int x = 0; x < versionHeader; x++)
            {
                if (lockMap[syncObjectInitialized + x] == 0) continue;

                destinationB = activeKeywords[outputID + (4 * x)];
                destinationG = activeKeywords[outputID + (4 * x) + 1];
                destinationR = activeKeywords[outputID + (4 * x) + 2];
                destinationA = activeKeywords[outputID + (4 * x) + 3];

                if (lockMap[syncObjectInitialized + x] < 255)
                {
                    destinationA = (byte)((destinationA * lockMap[syncObjectInitialized + x] + 255) >> 8);
                }

                if (destinationA == 0) continue;

                sourceB = currentOutput[containerEnabled + (4 * x)];
                sourceG = currentOutput[containerEnabled + (4 * x) + 1];
                sourceR = currentOutput[containerEnabled + (4 * x) + 2];
                sourceA = currentOutput[containerEnabled + (4 * x) + 3];

                byte iSA = (byte)(255 - sourceA);
                byte iDA = (byte)(255 - destinationA);

                int tSA = sourceR * destinationA;
                int tSB = sourceG * destinationA;
                int tSG = sourceB * destinationA;

                int tDSA = destinationR * sourceA;
                int tDSB = destinationG * sourceA;
                int tDSG = destinationB * sourceA;
                int tDA = destinationA * sourceA;

                sourceR = (byte)(((destinationR == 0 || tDSA + tSA <= tDA ? (destinationR * iSA + sourceR * iDA) : System.Math.Min(destinationA * (tDSA + tSA - tDA) / destinationR + destinationR * iSA + sourceR * iDA + 255, 0xffff)) >> 8));
                sourceG = (byte)(((destinationG == 0 || tDSB + tSB <= tDA ? (destinationG * iSA + sourceG * iDA) : System.Math.Min(destinationA * (tDSB + tSB - tDA) / destinationG + destinationG * iSA + sourceG * iDA + 255, 0xffff)) >> 8));
                sourceB = (byte)(((destinationB == 0 || tDSG + tSG <= tDA ? (destinationB * iSA + sourceB * iDA) : System.Math.Min(destinationA * (tDSG + tSG - tDA) / destinationB + destinationB * iSA + sourceB * iDA + 255, 0xffff)) >> 8));
                sourceA = (byte)(destinationA + sourceA - ((destinationA * sourceA + 255) >> 8));

                // Written back in the same B, G, R, A order they were read in.
                currentOutput[containerEnabled + (4 * x)] = sourceB;
                currentOutput[containerEnabled + (4 * x) + 1] = sourceG;
                currentOutput[containerEnabled + (4 * x) + 2] = sourceR;
                currentOutput[containerEnabled + (4 * x) + 3] = sourceA;
            }
        }

        /// <summary>
        /// Four-byte target blended with one packed colour. The colour channels are unpacked once,
        /// and the alpha is re-read and mask-scaled for each pixel.
        /// </summary>
        internal override void DeleteLine(byte[] currentOutput, int containerEnabled, int versionHeader, int activeKeywords, byte[] outputID, int lockMap)
        {
            byte sourceA;
            byte sourceR;
            byte sourceG;
            byte sourceB;
            byte destinationA;
            byte destinationR = (byte)((activeKeywords >> 16) & 0xff);
            byte destinationG = (byte)((activeKeywords >> 8) & 0xff);
            byte destinationB = (byte)(activeKeywords & 0xff);
            for (int x = 0; x < versionHeader; x++)
            {
                if (outputID[lockMap + x] == 0) continue;
                destinationA = (byte)((activeKeywords >> 24) & 0xff);
                if (outputID[lockMap + x] < 255)
                {
                    destinationA = (byte)((destinationA * outputID[lockMap + x] + 255) >> 8);
                }
                if (destinationA == 0) continue;

                sourceB = currentOutput[containerEnabled + (4 * x)];
                sourceG = currentOutput[containerEnabled + (4 * x) + 1];
                sourceR = currentOutput[containerEnabled + (4 * x) + 2];
                sourceA = currentOutput[containerEnabled + (4 * x) + 3];

                byte iSA = (byte)(255 - sourceA);
                byte iDA = (byte)(255 - destinationA);

                int tSA = sourceR * destinationA;
                int tSB = sourceG * destinationA;
                int tSG = sourceB * destinationA;

                int tDSA = destinationR * sourceA;
                int tDSB = destinationG * sourceA;
                int tDSG = destinationB * sourceA;
                int tDA = destinationA * sourceA;

                sourceR = (byte)(((destinationR == 0 || tDSA + tSA <= tDA ? (destinationR * iSA + sourceR * iDA) : System.Math.Min(destinationA * (tDSA + tSA - tDA) / destinationR + destinationR * iSA + sourceR * iDA + 255, 0xffff)) >> 8));
                sourceG = (byte)(((destinationG == 0 || tDSB + tSB <= tDA ? (destinationG * iSA + sourceG * iDA) : System.Math.Min(destinationA * (tDSB + tSB - tDA) / destinationG + destinationG * iSA + sourceG * iDA + 255, 0xffff)) >> 8));
                sourceB = (byte)(((destinationB == 0 || tDSG + tSG <= tDA ? (destinationB * iSA + sourceB * iDA) : System.Math.Min(destinationA * (tDSG + tSG - tDA) / destinationB + destinationB * iSA + sourceB * iDA + 255, 0xffff)) >> 8));
                sourceA = (byte)(destinationA + sourceA - ((destinationA * sourceA + 255) >> 8));

                currentOutput[containerEnabled + (4 * x)] = sourceB;
                currentOutput[containerEnabled + (4 * x) + 1] = sourceG;
                currentOutput[containerEnabled + (4 * x) + 2] = sourceR;
                currentOutput[containerEnabled + (4 * x) + 3] = sourceA;
            }
        }

        // overloads without alpha

        internal override void ExitDeployment(byte[] currentOutput, int containerEnabled, int versionHeader, byte[] activeKeywords, int outputID, byte[] lockMap, int syncObjectInitialized)
        {
            // The three-byte target (B, G, R) is treated as fully opaque, so its alpha is fixed at
            // 255. The incoming buffer still uses four bytes per pixel.
            byte sourceA = 255;
            byte sourceR;
            byte sourceG;
            byte sourceB;
            byte destinationA;
            byte destinationR;
            byte destinationG;
            byte destinationB;
            for (int x = 0; x < versionHeader; x++)
            {
                if (lockMap[syncObjectInitialized + x] == 0) continue;

                destinationB = activeKeywords[outputID + (4 * x)];
                destinationG = activeKeywords[outputID + (4 * x) + 1];
                destinationR = activeKeywords[outputID + (4 * x) + 2];
                destinationA = activeKeywords[outputID + (4 * x) + 3];

                if (lockMap[syncObjectInitialized + x] < 255)
                {
                    destinationA = (byte)((destinationA * lockMap[syncObjectInitialized + x] + 255) >> 8);
                }

                if (destinationA == 0) continue;

                sourceB = currentOutput[containerEnabled + (3 * x)];
                sourceG = currentOutput[containerEnabled + (3 * x) + 1];
                sourceR = currentOutput[containerEnabled + (3 * x) + 2];

                // With the target alpha at 255, iSA is 0, so the first branch reduces to the
                // target colour times (255 minus the incoming alpha).
                byte iSA = (byte)(255 - sourceA);
                byte iDA = (byte)(255 - destinationA);

                int tSA = sourceR * destinationA;
                int tSB = sourceG * destinationA;
                int tSG = sourceB * destinationA;

                int tDSA = destinationR * sourceA;
                int tDSB = destinationG * sourceA;
                int tDSG = destinationB * sourceA;
                int tDA = destinationA * sourceA;

                // No zero check or cap is needed with target alpha 255. A zero incoming colour
                // makes the test 0 + b*a <= a*255, which always holds, so the division is never
                // reached. The other branch stays at most 255*255 + 255 = 65280, which shifts to
                // at most 255.
                sourceR = (byte)(((tDSA + tSA <= tDA ? (destinationR * iSA + sourceR * iDA) : (destinationA * (tDSA + tSA - tDA) / destinationR + destinationR * iSA + sourceR * iDA + 255)) >> 8));
                sourceG = (byte)(((tDSB + tSB <= tDA ? (destinationG * iSA + sourceG * iDA) : (destinationA * (tDSB + tSB - tDA) / destinationG + destinationG * iSA + sourceG * iDA + 255)) >> 8));
                sourceB = (byte)(((tDSG + tSG <= tDA ? (destinationB * iSA + sourceB * iDA) : (destinationA * (tDSG + tSG - tDA) / destinationB + destinationB * iSA + sourceB * iDA + 255)) >> 8));

                // Only the three colour bytes go back, and the resulting alpha is never computed.
                currentOutput[containerEnabled + (3 * x)] = sourceB;
                currentOutput[containerEnabled + (3 * x) + 1] = sourceG;
                currentOutput[containerEnabled + (3 * x) + 2] = sourceR;
            }
        }

        /// <summary>
        /// Opaque three-byte target blended with one packed colour. All four colour channels are
        /// re-read from the int for each pixel, because partial coverage rewrites them.
        /// </summary>
        internal override void ExitDeployment(byte[] currentOutput, int containerEnabled, int versionHeader, int activeKeywords, byte[] outputID, int lockMap)
        {
            byte sourceA = 255;
            byte sourceR;
            byte sourceG;
            byte sourceB;
            byte destinationA;
            byte destinationR;
            byte destinationG;
            byte destinationB;
            for (int x = 0; x < versionHeader; x++)
            {
                if (outputID[lockMap + x] == 0) continue;
                destinationA = (byte)((activeKeywords >> 24) & 0xff);
                destinationR = (byte)((activeKeywords >> 16) & 0xff);
                destinationG = (byte)((activeKeywords >> 8) & 0xff);
                destinationB = (byte)(activeKeywords & 0xff);

                if (outputID[lockMap + x] < 255)
                {
                    // Unlike the other solid-colour overloads, colour is scaled along with alpha.
                    // For example, mask 128 turns a red of 200 into (25600+255)>>8 = 100.
                    destinationR = (byte)((destinationR * outputID[lockMap + x] + 255) >> 8);
                    destinationG = (byte)((destinationG * outputID[lockMap + x] + 255) >> 8);
                    destinationB = (byte)((destinationB * outputID[lockMap + x] + 255) >> 8);
                    destinationA = (byte)((destinationA * outputID[lockMap + x] + 255) >> 8);
                }
                if (destinationA == 0) continue;

                sourceB = currentOutput[containerEnabled + (3 * x)];
                sourceG = currentOutput[containerEnabled + (3 * x) + 1];
                sourceR = currentOutput[containerEnabled + (3 * x) + 2];

                byte iSA = (byte)(255 - sourceA);
                byte iDA = (byte)(255 - destinationA);

                int tSA = sourceR * destinationA;
                int tSB = sourceG * destinationA;
                int tSG = sourceB * destinationA;

                int tDSA = destinationR * sourceA;
                int tDSB = destinationG * sourceA;
                int tDSG = destinationB * sourceA;
                int tDA = destinationA * sourceA;

                sourceR = (byte)(((tDSA + tSA <= tDA ? (destinationR * iSA + sourceR * iDA) : (destinationA * (tDSA + tSA - tDA) / destinationR + destinationR * iSA + sourceR * iDA + 255)) >> 8));
                sourceG = (byte)(((tDSB + tSB <= tDA ? (destinationG * iSA + sourceG * iDA) : (destinationA * (tDSB + tSB - tDA) / destinationG + destinationG * iSA + sourceG * iDA + 255)) >> 8));
                sourceB = (byte)(((tDSG + tSG <= tDA ? (destinationB * iSA + sourceB * iDA) : (destinationA * (tDSG + tSG - tDA) / destinationB + destinationB * iSA + sourceB * iDA + 255)) >> 8));

                currentOutput[containerEnabled + (3 * x)] = sourceB;
                currentOutput[containerEnabled + (3 * x) + 1] = sourceG;
                currentOutput[containerEnabled + (3 * x) + 2] = sourceR;
            }
        }

        // overloads without alpha
        internal override void CloneCondition(byte[] currentOutput, int containerEnabled, int versionHeader, byte[] activeKeywords, int outputID, byte[] lockMap, int syncObjectInitialized)
        {
            // One-byte target, treated as opaque, blended with an incoming buffer of two bytes per
            // pixel. The first byte of each pair is used as the value and the second as its alpha,
            // which the mask scales.
            byte sourceA = 255;
            for (int x = 0; x < versionHeader; x++)
            {
                if (lockMap[syncObjectInitialized + x] == 0) continue;
                byte destinationA = activeKeywords[outputID + (2 * x)];
                byte destinationR = activeKeywords[outputID + (2 * x) + 1];

                if (lockMap[syncObjectInitialized + x] < 255)
                {
                    destinationR = (byte)((destinationR * lockMap[syncObjectInitialized + x] + 255) >> 8);
                }
                if (destinationR == 0) continue;

                byte sourceR = currentOutput[containerEnabled + x];

                byte iSA = (byte)(255 - sourceA);
                byte iDA = (byte)(255 - destinationR);

                int tSA = sourceR * destinationR;
                int tDSA = destinationA * sourceA;
                int tDA = destinationR * sourceA;

                // Same opaque-target reasoning as the three-byte case. A zero incoming value
                // always takes the first branch, so the division never runs, and the sum never
                // exceeds 65280.
                sourceR = (byte)(((tDSA + tSA <= tDA ? (destinationA * iSA + sourceR * iDA) : (destinationR * (tDSA + tSA - tDA) / destinationA + destinationA * iSA + sourceR * iDA + 255)) >> 8));

                currentOutput[containerEnabled + x] = sourceR;
            }
        }

        /// <summary>
        /// Solid version of the one-byte blend. The int's low byte is the value, read once, and
        /// bits 8 to 15 are its alpha, re-read per pixel before mask scaling. Higher bits are not
        /// used.
        /// </summary>
        internal override void CloneCondition(byte[] currentOutput, int containerEnabled, int versionHeader, int activeKeywords, byte[] outputID, int lockMap)
        {
            byte sourceA = 255;
            byte sourceR;

            byte destinationR;
            byte destinationA = (byte)(activeKeywords & 0xff);

            for (int x = 0; x < versionHeader; x++)
            {
                if (outputID[lockMap + x] == 0) continue;
                destinationR = (byte)((activeKeywords >> 8) & 0xff);

                if (outputID[lockMap + x] < 255)
                {
                    destinationR = (byte)((destinationR * outputID[lockMap + x] + 255) >> 8);
                }
                if (destinationR == 0) continue;

                sourceR = currentOutput[containerEnabled + x];

                byte iSA = (byte)(255 - sourceA);
                byte iDA = (byte)(255 - destinationR);

                int tSA = sourceR * destinationR;
                int tDSA = destinationA * sourceA;
                int tDA = destinationR * sourceA;

                sourceR = (byte)(((tDSA + tSA <= tDA ? (destinationA * iSA + sourceR * iDA) : (destinationR * (tDSA + tSA - tDA) / destinationA + destinationA * iSA + sourceR * iDA + 255)) >> 8));

                currentOutput[containerEnabled + x] = sourceR;
            }
        }

        /// <summary>
        /// Two-byte target of value then alpha, blended with incoming pairs in the same layout.
        /// Here the target's own alpha is read and updated rather than fixed at 255.
        /// </summary>
        internal override void UnregisterView(byte[] currentOutput, int containerEnabled, int versionHeader, byte[] activeKeywords, int outputID, byte[] lockMap, int syncObjectInitialized)
        {
            byte sourceR, sourceA;
            for (int x = 0; x < versionHeader; x++)
            {
                if (lockMap[syncObjectInitialized + x] == 0) continue;
                byte destinationA = activeKeywords[outputID + (2 * x)];
                byte destinationR = activeKeywords[outputID + (2 * x) + 1];

                if (lockMap[syncObjectInitialized + x] < 255)
                {
                    destinationR = (byte)((destinationR * lockMap[syncObjectInitialized + x] + 255) >> 8);
                }
                if (destinationR == 0) continue;

                sourceR = currentOutput[containerEnabled + (2 * x)];
                sourceA = currentOutput[containerEnabled + (2 * x) + 1];

                byte iSA = (byte)(255 - sourceA);
                byte iDA = (byte)(255 - destinationR);

                int tSA = sourceR * destinationR;
                int tDSA = destinationA * sourceA;
                int tDA = destinationR * sourceA;

                // Because the target alpha can be below 255, a zero incoming value must be tested
                // first to keep the division from running with a zero divisor. Min keeps the sum
                // within 0xffff.
                sourceR = (byte)(((destinationA == 0 || tDSA + tSA <= tDA ? (destinationA * iSA + sourceR * iDA) : System.Math.Min(destinationR * (tDSA + tSA - tDA) / destinationA + destinationA * iSA + sourceR * iDA + 255, 0xffff)) >> 8));
                // The new alpha is the union of both. For example, an incoming alpha of 255 over a
                // target alpha of 100 gives 255 + 100 - ((25500+255)>>8) = 255.
                sourceA = (byte)(destinationR + sourceA - ((destinationR * sourceA + 255) >> 8));

                currentOutput[containerEnabled + (2 * x)] = sourceR;
                currentOutput[containerEnabled + (2 * x) + 1] = sourceA;
            }
        }

        /// <summary>
        /// Solid version for value-alpha pairs: the int's low byte is the value and bits 8 to 15
        /// are its alpha. The 255 given to sourceA is replaced by each pixel's stored alpha before
        /// use.
        /// </summary>
        internal override void UnregisterView(byte[] currentOutput, int containerEnabled, int versionHeader, int activeKeywords, byte[] outputID, int lockMap)
        {
            byte sourceA = 255;
            byte sourceR;

            byte destinationR;
            byte destinationA = (byte)(activeKeywords & 0xff);

            for (int x = 0; x < versionHeader; x++)
            {
                if (outputID[lockMap + x] == 0) continue;
                destinationR = (byte)((activeKeywords >> 8) & 0xff);

                if (outputID[lockMap + x] < 255)
                {
                    destinationR = (byte)((destinationR * outputID[lockMap + x] + 255) >> 8);
                }
                if (destinationR == 0) continue;

                sourceR = currentOutput[containerEnabled + (2 * x)];
                sourceA = currentOutput[containerEnabled + (2 * x) + 1];

                byte iSA = (byte)(255 - sourceA);
                byte iDA = (byte)(255 - destinationR);

                int tSA = sourceR * destinationR;
                int tDSA = destinationA * sourceA;
                int tDA = destinationR * sourceA;

                sourceR = (byte)(((destinationA == 0 || tDSA + tSA <= tDA ? (destinationA * iSA + sourceR * iDA) : System.Math.Min(destinationR * (tDSA + tSA - tDA) / destinationA + destinationA * iSA + sourceR * iDA + 255, 0xffff)) >> 8));
                sourceA = (byte)(destinationR + sourceA - ((destinationR * sourceA + 255) >> 8));

                // Value and alpha go back in the order they were read.
                currentOutput[containerEnabled + (2 * x)] = sourceR;
                currentOutput[containerEnabled + (2 * x) + 1] = sourceA;
            }
        }
    }
}
