/*
 * Blends source pixels into destination pixels in place with the premultiplied difference formula,
 * gated by a per-pixel byte mask, for four-channel pixels with alpha. Each overload walks
 * messageToken pixels. A zero mask, or a zero source alpha after masking, leaves the pixel
 * untouched, and a mask below 255 scales every source byte. Each colour channel then becomes s + d
 * - 2*min(s*da, d*sa)/255, and alpha becomes the source-over sum. Destinations are packed ints or
 * four bytes per pixel; sources are a matching buffer or one packed colour used for every pixel.
 */
using System;

namespace MivaFen.Render.Xamarin.Mac
{
    //Difference
    internal class RegistryInvoker : DeploymentScope
    { 
        /// <summary>
        /// Declares no fields and only chains to the base constructor.
        /// </summary>
        public RegistryInvoker()
            : base()
        { 
        }

        /// <summary>
        /// Buffer-to-buffer blend on packed ints. The source comes from outputHeader at dataList,
        /// the mask from nodeCollection at variableList, and the destination is fontHeader at
        /// reasonPosition, all advancing one element per pixel. Each start plus messageToken must
        /// stay inside its array or indexing throws IndexOutOfRangeException.
        /// </summary>
        internal override void BatchBuildMenu(int[] fontHeader, int reasonPosition, int messageToken, int[] outputHeader, int dataList, byte[] nodeCollection, int variableList)
        {
            for (int w = 0; w < messageToken; w++)
            { 
                if (nodeCollection[variableList + w] != 0)
                {
                    byte
                           message,
                           signal,
                           codec, 
                           gridData;

                    // The top byte is source alpha and the lower three bytes are the colour
                    // channels, matching the destination packing read below.
                    byte
                        fontR = (byte)((outputHeader[dataList + w] >> 24) & 0xff),
                        fontG = (byte)((outputHeader[dataList + w] >> 16) & 0xff),
                        fontB = (byte)((outputHeader[dataList + w] >> 8) & 0xff),
                        fontA = (byte)(outputHeader[dataList + w] & 0xff);

                    if (nodeCollection[variableList + w] < 255)
                    {
                        // Every source byte, alpha included, is scaled by the mask, and the order
                        // of these four lines does not matter since each reads only its own byte.
                        // (x * m + 255) >> 8 never turns a nonzero byte into 0 when m is at least
                        // 1, so fontR is 0 below only for an already transparent source.
                        fontG = (byte)((fontG * nodeCollection[variableList + w] + 0xff) >> 8);
                        fontB = (byte)((fontB * nodeCollection[variableList + w] + 0xff) >> 8);
                        fontA = (byte)((fontA * nodeCollection[variableList + w] + 0xff) >> 8);
                        fontR = (byte)((fontR * nodeCollection[variableList + w] + 0xff) >> 8);
                    }

                    if (fontR > 0) 
                    {
                        message = (byte)((fontHeader[reasonPosition + w] >> 24) & 0xff);
                        signal = (byte)((fontHeader[reasonPosition + w] >> 16) & 0xff);
                        codec = (byte)((fontHeader[reasonPosition + w] >> 8) & 0xff);
                        gridData = (byte)(fontHeader[reasonPosition + w] & 0xff);
                        
                        // Each channel becomes s + d - 2*min(s*da, d*sa)/255, so the overlap is
                        // subtracted twice. Example: all alphas 255, s = 200, d = 100. min(51000,
                        // 25500) = 25500, (51000 + 255) >> 8 = 200, and 200 + 100 - 200 = 100, the
                        // plain difference.
                        signal = (byte)(fontG + signal - (((2 * Math.Min(fontG * message, signal * fontR)) + 0xff) >> 8));
                        codec = (byte)(fontB + codec - (((2 * Math.Min(fontB * message, codec * fontR)) + 0xff) >> 8));
                        // message still holds the original destination alpha here; it is replaced
                        // only after all three channels, because each of them needs the old value.
                        gridData = (byte)(fontA + gridData - (((2 * Math.Min(fontA * message, gridData * fontR)) + 0xff) >> 8));
                        //processed alpha
                        message = (byte)(fontR + message - ((fontR * message + 0xff) >> 8));

                        // Repacks with alpha on top; an alpha of 128 or more gives a negative int,
                        // which >> 24 & 0xff still reads back. Alpha example: sa = 255 with da =
                        // 100 gives 255 + 100 - (25755 >> 8) = 255.
                        fontHeader[reasonPosition + w] = (message << 24) + (signal << 16) + (codec << 8) + gridData;
                    }
                }
            }
        }

        /// <summary>
        /// Constant-colour form: outputHeader is one packed colour applied at every pixel, so only
        /// the mask and the destination advance.
        /// </summary>
        internal override void BatchBuildMenu(int[] fontHeader, int reasonPosition, int messageToken, int outputHeader, byte[] dataList, int nodeCollection)
        {
            for (int w = 0; w < messageToken; w++)
            { 
                if (dataList[nodeCollection + w] != 0)
                {
                    byte
                           message,
                           signal,
                           codec, 
                           gridData;

                    // Unpacked anew for each pixel because the mask scaling below overwrites these
                    // locals with per-pixel values.
                    byte
                        fontR = (byte)((outputHeader >> 24) & 0xff),
                        fontG = (byte)((outputHeader >> 16) & 0xff),
                        fontB = (byte)((outputHeader >> 8) & 0xff),
                        fontA = (byte)(outputHeader & 0xff);

                    if (dataList[nodeCollection + w] < 255)
                    {
                        fontG = (byte)((fontG * dataList[nodeCollection + w] + 0xff) >> 8);
                        fontB = (byte)((fontB * dataList[nodeCollection + w] + 0xff) >> 8);
                        fontA = (byte)((fontA * dataList[nodeCollection + w] + 0xff) >> 8);
                        fontR = (byte)((fontR * dataList[nodeCollection + w] + 0xff) >> 8);
                    }

                    if (fontR > 0)
                    {
                        message = (byte)((fontHeader[reasonPosition + w] >> 24) & 0xff);
                        signal = (byte)((fontHeader[reasonPosition + w] >> 16) & 0xff);
                        codec = (byte)((fontHeader[reasonPosition + w] >> 8) & 0xff);
                        gridData = (byte)(fontHeader[reasonPosition + w] & 0xff);
                        
                        signal = (byte)(fontG + signal - (((2 * Math.Min(fontG * message, signal * fontR)) + 0xff) >> 8));
                        codec = (byte)(fontB + codec - (((2 * Math.Min(fontB * message, codec * fontR)) + 0xff) >> 8));
                        gridData = (byte)(fontA + gridData - (((2 * Math.Min(fontA * message, gridData * fontR)) + 0xff) >> 8));
                        //processed alpha
                        message = (byte)(fontR + message - ((fontR * message + 0xff) >> 8));

                        fontHeader[reasonPosition + w] = (message << 24) + (signal << 16) + (codec << 8) + gridData;
                    }
                }
            }
        }

        /// <summary>
        /// Four-bytes-per-pixel form: source and destination offsets step by w * 4, while the mask
        /// steps one byte per pixel.
        /// </summary>
        internal override void BatchBuildMenu(byte[] fontHeader, int reasonPosition, int messageToken, byte[] outputHeader, int dataList, byte[] nodeCollection, int variableList)
        {
            for (int w = 0; w < messageToken; w++)
            { 
                if (nodeCollection[variableList + w] != 0)
                {
                    byte
                           message,
                           signal,
                           codec,
                           gridData, 
                           fontR, 
                           fontG, 
                           fontB, 
                           fontA;

                    // Source byte 3 is alpha and bytes 0 to 2 are the colour channels, each
                    // blended into the destination byte at the same offset.
                    fontR = outputHeader[dataList + (w * 4) + 3];
                    fontG = outputHeader[dataList + (w * 4) + 0];
                    fontB = outputHeader[dataList + (w * 4) + 1];
                    fontA = outputHeader[dataList + (w * 4) + 2];

                    if (nodeCollection[variableList + w] < 255)
                    {
                        fontG = (byte)((fontG * nodeCollection[variableList + w] + 0xff) >> 8);
                        fontB = (byte)((fontB * nodeCollection[variableList + w] + 0xff) >> 8);
                        fontA = (byte)((fontA * nodeCollection[variableList + w] + 0xff) >> 8);
                        fontR = (byte)((fontR * nodeCollection[variableList + w] + 0xff) >> 8);
                    }

                    if (fontR > 0) 
                    {
                        // The destination has the same layout, with alpha at offset 3 read into
                        // message.
                        signal = fontHeader[reasonPosition + (w * 4) + 0];
                        codec = fontHeader[reasonPosition + (w * 4) + 1];
                        gridData = fontHeader[reasonPosition + (w * 4) + 2];
                        message = fontHeader[reasonPosition + (w * 4) + 3];
                        
                        signal = (byte)(fontG + signal - (((2 * Math.Min(fontG * message, signal * fontR)) + 0xff) >> 8));
                        codec = (byte)(fontB + codec - (((2 * Math.Min(fontB * message, codec * fontR)) + 0xff) >> 8));
                        gridData = (byte)(fontA + gridData - (((2 * Math.Min(fontA * message, gridData * fontR)) + 0xff) >> 8));
                        //processed alpha
                        message = (byte)(fontR + message - ((fontR * message + 0xff) >> 8));

                        // Each byte goes back to the offset it came from, with offset 3 holding
                        // the source-over alpha.
                        fontHeader[reasonPosition + (w * 4) + 0] = signal;
                        fontHeader[reasonPosition + (w * 4) + 1] = codec;
                        fontHeader[reasonPosition + (w * 4) + 2] = gridData;
                        fontHeader[reasonPosition + (w * 4) + 3] = message;
                    }
                }
            }
        }

        /// <summary>
        /// Blends one packed-int colour, with alpha in the top byte, into a four-bytes-per-pixel
        /// destination, with alpha at offset 3.
        /// </summary>
        internal override void BatchBuildMenu(byte[] fontHeader, int reasonPosition, int messageToken, int outputHeader, byte[] dataList, int nodeCollection)
        {
            for (int w = 0; w < messageToken; w++)
            { 
                if (dataList[nodeCollection + w] != 0)
                {
                    byte
                           message,
                           signal,
                           codec,
                           gridData, 
                           fontR, 
                           fontG, 
                           fontB, 
                           fontA;

                    // The top byte feeds the alpha test, and the three lower bytes map, in order,
                    // to destination offsets 0, 1 and 2.
                    fontR = (byte)((outputHeader >> 24) & 0xff);
                    fontG = (byte)((outputHeader >> 16) & 0xff);
                    fontB = (byte)((outputHeader >> 8) & 0xff);
                    fontA = (byte)(outputHeader & 0xff);

                    if (dataList[nodeCollection + w] < 255)
                    {
                        fontG = (byte)((fontG * dataList[nodeCollection + w] + 0xff) >> 8);
                        fontB = (byte)((fontB * dataList[nodeCollection + w] + 0xff) >> 8);
                        fontA = (byte)((fontA * dataList[nodeCollection + w] + 0xff) >> 8);
                        fontR = (byte)((fontR * dataList[nodeCollection + w] + 0xff) >> 8);
                    }

                    if (fontR > 0) 
                    {
                        signal = fontHeader[reasonPosition + (w * 4) + 0];
                        codec = fontHeader[reasonPosition + (w * 4) + 1];
                        gridData = fontHeader[reasonPosition + (w * 4) + 2];
                        message = fontHeader[reasonPosition + (w * 4) + 3];
                        
                        signal = (byte)(fontG + signal - (((2 * Math.Min(fontG * message, signal * fontR)) + 0xff) >> 8));
                        codec = (byte)(fontB + codec - (((2 * Math.Min(fontB * message, codec * fontR)) + 0xff) >> 8));
                        gridData = (byte)(fontA + gridData - (((2 * Math.Min(fontA * message, gridData * fontR)) + 0xff) >> 8));
                        //processed alpha
                        message = (byte)(fontR + message - ((fontR * message + 0xff) >> 8));

                        fontHeader[reasonPosition + (w * 4) + 0] = signal;
                        fontHeader[reasonPosition + (w * 4) + 1] = codec;
                        fontHeader[reasonPosition + (w * 4) + 2] = gridData;
                        fontHeader[reasonPosition + (w * 4) + 3] = message;
                    }
                }
            }
        }

    }
}
