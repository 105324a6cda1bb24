/*
 * Blends source pixels into a destination buffer in place using the premultiplied hard-light
 * formula, gated by a per-pixel byte mask. Every method walks messageToken pixels from the given
 * offsets. A mask of 0, or a source alpha of 0, leaves that destination pixel untouched, and a
 * mask below 255 first scales all source bytes. The BatchBuildMenu overloads blend into
 * four-channel pixels with alpha, stored as packed ints or four bytes, and update destination
 * alpha with the source-over rule. DisposeAssistant (three bytes per pixel) and ReplaceView (one
 * byte per pixel) treat the destination as opaque and write no alpha. Each shape has one form that
 * reads a source buffer and one that applies a single packed colour to every pixel.
 */
namespace MivaFen.Render.Xamarin.Mac
{
    //Hard Light
    internal class PageQueue : DeploymentScope
    {
        /// <summary>
        /// Blends a packed-int source span into a packed-int destination span.
        /// fontHeader/reasonPosition are the destination array and its first pixel index,
        /// outputHeader/dataList the source, and nodeCollection/variableList the mask. All three
        /// advance one element per pixel, so each start index plus messageToken must lie inside its
        /// array or indexing throws IndexOutOfRangeException.
        /// </summary>
        internal override void BatchBuildMenu(int[] fontHeader, int reasonPosition, int messageToken, int[] outputHeader, int dataList, byte[] nodeCollection, int variableList)
        {
            // messageToken is a pixel count; zero or a negative value runs no iterations and
            // changes nothing.
            for (int w = 0; w < messageToken; w++)
            {
                // A zero mask entry skips the pixel entirely, before any source or destination
                // byte is read.
                if (nodeCollection[variableList + w] != 0) 
                {
                    byte
                           message,
                           signal,
                           codec, 
                           gridData;

                    // The top byte is the source alpha, since it is the one tested and combined as
                    // alpha below. The lower three bytes are the colour channels, matched to the
                    // destination bytes in the same positions. A negative int sign-extends on >>
                    // 24, but & 0xff keeps only the wanted byte.
                    byte
                        fontR = (byte)((outputHeader[dataList + w] >> 24) & 0xff),
                        fontG = (byte)((outputHeader[dataList + w] >> 16) & 0xff),
                        fontB = (byte)((outputHeader[dataList + w] >> 8) & 0xff),
                        fontA = (byte)(outputHeader[dataList + w] & 0xff);

                    // The source alpha and colour bytes are scaled by the mask here, as in the
                    // Difference blend above.
                    if (nodeCollection[variableList + w] < 255)
                    {
                        // (x * m + 255) >> 8 approximates x * m / 255: with x = 200 and m = 128,
                        // 25600 + 255 = 25855, and >> 8 gives 100. For any x and m of at least 1
                        // the result is at least 1, so a nonzero byte never drops to zero here.
                        fontR = (byte)((fontR * nodeCollection[variableList + w] + 0xff) >> 8);
                        fontG = (byte)((fontG * nodeCollection[variableList + w] + 0xff) >> 8);
                        fontB = (byte)((fontB * nodeCollection[variableList + w] + 0xff) >> 8);
                        fontA = (byte)((fontA * nodeCollection[variableList + w] + 0xff) >> 8);
                    }

                    // Because of that rounding, fontR is zero here only when the source alpha was
                    // already zero, so a fully transparent source pixel leaves the destination as
                    // it was.
                    if (fontR > 0)
                    {
                        // The destination uses the same packing: alpha in the top byte, then the
                        // three colour channels.
                        message = (byte)((fontHeader[reasonPosition + w] >> 24) & 0xff);
                        signal = (byte)((fontHeader[reasonPosition + w] >> 16) & 0xff);
                        codec = (byte)((fontHeader[reasonPosition + w] >> 8) & 0xff);
                        gridData = (byte)(fontHeader[reasonPosition + w] & 0xff);

                        // msgCompl and fontRCompl are 255 minus the destination and source alpha,
                        // the byte form of (1 - alpha) used in the formulas below. fontRmsg is
                        // source alpha times destination alpha, shared by all three channels.
                        var msgCompl = (byte)(0xff - message);
                        var fontRCompl = (byte)(0xff - fontR);
                        var fontRmsg = (fontR * message); 

                        // With s and d as the channel bytes and sa and da as the alphas, twice s
                        // below sa selects 2*s*d plus the parts of each colour outside the other's
                        // alpha. Otherwise the result is sa*da - 2*(da - d)*(sa - s) plus the same
                        // terms, and >> 8 returns it to byte scale. Example: sa = da = 255, s =
                        // 200, d = 100. Since 400 is not below 255, 65025 - 2*155*55 + 255 =
                        // 48230, and >> 8 gives 188.
                        signal = (byte)(((2 * fontG < fontR ? 
                        2 * fontG * signal + (fontG * msgCompl) + (signal * fontRCompl) :
                        fontRmsg - 2 * (message - signal) * (fontR - fontG) + (fontG * msgCompl) + (signal * fontRCompl)
                        + 0xff) >> 8));

                        codec = (byte)(((2 * fontB < fontR ? 
                        2 * fontB * codec + (fontB * msgCompl) + (codec * fontRCompl) :
                        fontRmsg - 2 * (message - codec) * (fontR - fontB) + (fontB * msgCompl) + (codec * fontRCompl)
                        + 0xff) >> 8));

                        // This is the last channel formula that reads the original destination
                        // alpha in message. message is overwritten only after it, so the alpha
                        // update must stay below all three channel formulas.
                        gridData = (byte)(((2 * fontA < fontR ? 
                        2 * fontA * gridData + (fontA * msgCompl) + (gridData * fontRCompl) :
                        fontRmsg - 2 * (message - gridData) * (fontR - fontA) + (fontA * msgCompl) + (gridData * fontRCompl)
                        + 0xff) >> 8));
    
                        //processed alpha
                        message = (byte)(fontR + message - ((fontR * message + 0xff) >> 8));

                        // message << 24 is an int, so an alpha of 128 or more sets the sign bit
                        // and the stored value is negative; unpacking with >> 24 & 0xff still
                        // recovers the byte. The new alpha is sa + da - sa*da/255: with sa = da =
                        // 128 it is 256 - (16639 >> 8) = 192, and with both at 255 it stays 255.
                        fontHeader[reasonPosition + w] = (message << 24) + (signal << 16) + (codec << 8) + gridData;
                    }
                }
            }
        }

        /// <summary>
        /// Same blend as the overload above, but the source is one packed colour, outputHeader,
        /// applied to every pixel; only the mask (dataList from nodeCollection) and the destination
        /// advance per pixel.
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

                    // The constant colour is unpacked again for each pixel because the mask
                    // scaling below overwrites these locals with per-pixel values.
                    byte
                        fontR = (byte)((outputHeader >> 24) & 0xff),
                        fontG = (byte)((outputHeader >> 16) & 0xff),
                        fontB = (byte)((outputHeader >> 8) & 0xff),
                        fontA = (byte)(outputHeader & 0xff);

                    if (dataList[nodeCollection + w] < 255)
                    {
                        fontR = (byte)((fontR * dataList[nodeCollection + w] + 0xff) >> 8);
                        fontG = (byte)((fontG * dataList[nodeCollection + w] + 0xff) >> 8);
                        fontB = (byte)((fontB * dataList[nodeCollection + w] + 0xff) >> 8);
                        fontA = (byte)((fontA * dataList[nodeCollection + w] + 0xff) >> 8);
                    }

                    // A colour whose alpha byte is 0 changes no pixel, whatever the mask.
                    if (fontR > 0)
                    {
                        message = (byte)((fontHeader[reasonPosition + w] >> 24) & 0xff);
                        signal = (byte)((fontHeader[reasonPosition + w] >> 16) & 0xff);
                        codec = (byte)((fontHeader[reasonPosition + w] >> 8) & 0xff);
                        gridData = (byte)(fontHeader[reasonPosition + w] & 0xff);

                        var msgCompl = (byte)(0xff - message);
                        var fontRCompl = (byte)(0xff - fontR);
                        var fontRmsg = (fontR * message); 

                        signal = (byte)(((2 * fontG < fontR ? 
                        2 * fontG * signal + (fontG * msgCompl) + (signal * fontRCompl) :
                        fontRmsg - 2 * (message - signal) * (fontR - fontG) + (fontG * msgCompl) + (signal * fontRCompl)
                        + 0xff) >> 8));

                        codec = (byte)(((2 * fontB < fontR ? 
                        2 * fontB * codec + (fontB * msgCompl) + (codec * fontRCompl) :
                        fontRmsg - 2 * (message - codec) * (fontR - fontB) + (fontB * msgCompl) + (codec * fontRCompl)
                        + 0xff) >> 8));

                        gridData = (byte)(((2 * fontA < fontR ? 
                        2 * fontA * gridData + (fontA * msgCompl) + (gridData * fontRCompl) :
                        fontRmsg - 2 * (message - gridData) * (fontR - fontA) + (fontA * msgCompl) + (gridData * fontRCompl)
                        + 0xff) >> 8));
    
                        //processed alpha
                        message = (byte)(fontR + message - ((fontR * message + 0xff) >> 8));

                        fontHeader[reasonPosition + w] = (message << 24) + (signal << 16) + (codec << 8) + gridData;
                    }
                }
            }
        }

        /// <summary>
        /// Byte-array form of the buffer overload. Destination and source hold four bytes per
        /// pixel, so reasonPosition and dataList are byte offsets stepped by w * 4. The mask is
        /// still one byte per pixel, indexed by variableList + w.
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

                    // Byte 3 of each source pixel is its alpha and bytes 0 to 2 are the colour
                    // channels, whereas in the packed int the alpha is the top byte.
                    fontR = outputHeader[dataList + (w * 4) + 3];
                    fontG = outputHeader[dataList + (w * 4) + 0];
                    fontB = outputHeader[dataList + (w * 4) + 1];
                    fontA = outputHeader[dataList + (w * 4) + 2];

                    if (nodeCollection[variableList + w] < 255)
                    {
                        fontR = (byte)((fontR * nodeCollection[variableList + w] + 0xff) >> 8);
                        fontG = (byte)((fontG * nodeCollection[variableList + w] + 0xff) >> 8);
                        fontB = (byte)((fontB * nodeCollection[variableList + w] + 0xff) >> 8);
                        fontA = (byte)((fontA * nodeCollection[variableList + w] + 0xff) >> 8);
                    }

                    if (fontR > 0)
                    {
                        // The destination uses the same byte layout: channels at offsets 0 to 2
                        // and alpha at offset 3, read into message so the formulas match the int
                        // overloads.
                        signal = fontHeader[reasonPosition + (w * 4) + 0];
                        codec = fontHeader[reasonPosition + (w * 4) + 1];
                        gridData = fontHeader[reasonPosition + (w * 4) + 2];
                        message = fontHeader[reasonPosition + (w * 4) + 3];

                        var msgCompl = (byte)(0xff - message);
                        var fontRCompl = (byte)(0xff - fontR);
                        var fontRmsg = (fontR * message); 

                        signal = (byte)(((2 * fontG < fontR ? 
                        2 * fontG * signal + (fontG * msgCompl) + (signal * fontRCompl) :
                        fontRmsg - 2 * (message - signal) * (fontR - fontG) + (fontG * msgCompl) + (signal * fontRCompl)
                        + 0xff) >> 8));

                        codec = (byte)(((2 * fontB < fontR ? 
                        2 * fontB * codec + (fontB * msgCompl) + (codec * fontRCompl) :
                        fontRmsg - 2 * (message - codec) * (fontR - fontB) + (fontB * msgCompl) + (codec * fontRCompl)
                        + 0xff) >> 8));

                        gridData = (byte)(((2 * fontA < fontR ? 
                        2 * fontA * gridData + (fontA * msgCompl) + (gridData * fontRCompl) :
                        fontRmsg - 2 * (message - gridData) * (fontR - fontA) + (fontA * msgCompl) + (gridData * fontRCompl)
                        + 0xff) >> 8));
    
                        //processed alpha
                        message = (byte)(fontR + message - ((fontR * message + 0xff) >> 8));

                        // Each byte returns to the offset it was read from, with offset 3 holding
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
        /// Blends one packed colour into a four-bytes-per-pixel destination. The colour keeps the
        /// packed-int layout, with alpha in the top byte, while the destination uses the byte
        /// layout, with alpha at offset 3.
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

                    // The top byte is alpha; the next three bytes land, in order, on destination
                    // offsets 0, 1 and 2.
                    fontR = (byte)((outputHeader >> 24) & 0xff);
                    fontG = (byte)((outputHeader >> 16) & 0xff);
                    fontB = (byte)((outputHeader >> 8) & 0xff);
                    fontA = (byte)(outputHeader & 0xff);

                    if (dataList[nodeCollection + w] < 255)
                    {
                        fontR = (byte)((fontR * dataList[nodeCollection + w] + 0xff) >> 8);
                        fontG = (byte)((fontG * dataList[nodeCollection + w] + 0xff) >> 8);
                        fontB = (byte)((fontB * dataList[nodeCollection + w] + 0xff) >> 8);
                        fontA = (byte)((fontA * dataList[nodeCollection + w] + 0xff) >> 8);
                    }

                    if (fontR > 0)
                    {
                        signal = fontHeader[reasonPosition + (w * 4) + 0];
                        codec = fontHeader[reasonPosition + (w * 4) + 1];
                        gridData = fontHeader[reasonPosition + (w * 4) + 2];
                        message = fontHeader[reasonPosition + (w * 4) + 3];

                        var msgCompl = (byte)(0xff - message);
                        var fontRCompl = (byte)(0xff - fontR);
                        var fontRmsg = (fontR * message); 

                        signal = (byte)(((2 * fontG < fontR ? 
                        2 * fontG * signal + (fontG * msgCompl) + (signal * fontRCompl) :
                        fontRmsg - 2 * (message - signal) * (fontR - fontG) + (fontG * msgCompl) + (signal * fontRCompl)
                        + 0xff) >> 8));

                        codec = (byte)(((2 * fontB < fontR ? 
                        2 * fontB * codec + (fontB * msgCompl) + (codec * fontRCompl) :
                        fontRmsg - 2 * (message - codec) * (fontR - fontB) + (fontB * msgCompl) + (codec * fontRCompl)
                        + 0xff) >> 8));

                        gridData = (byte)(((2 * fontA < fontR ? 
                        2 * fontA * gridData + (fontA * msgCompl) + (gridData * fontRCompl) :
                        fontRmsg - 2 * (message - gridData) * (fontR - fontA) + (fontA * msgCompl) + (gridData * fontRCompl)
                        + 0xff) >> 8));
    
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

        /// <summary>
        /// Hard light into a destination with three bytes per pixel and no alpha of its own. The
        /// source has four bytes per pixel (dataList stepped by w * 4), the destination three
        /// (reasonPosition stepped by w * 3), and the mask one.
        /// </summary>
        internal override void DisposeAssistant(byte[] fontHeader, int reasonPosition, int messageToken, byte[] outputHeader, int dataList, byte[] nodeCollection, int variableList)
        {
            // Serves as the destination alpha in the formulas below, so every destination pixel is
            // blended as fully opaque.
            const byte SourceAlpha = 0xFF;
            for (int w = 0; w < messageToken; w++)
            {
                if (nodeCollection[variableList + w] != 0)
                {
                    byte
                           message,
                           signal,
                           codec,
                           fontR, 
                           fontG, 
                           fontB, 
                           fontA;

                    // Source bytes 0 to 2 are colour and byte 3 is alpha, the same layout the
                    // four-byte BatchBuildMenu overloads read.
                    fontR = outputHeader[dataList + (w * 4) + 0];
                    fontG = outputHeader[dataList + (w * 4) + 1];
                    fontB = outputHeader[dataList + (w * 4) + 2];
                    fontA = outputHeader[dataList + (w * 4) + 3];

                    if (nodeCollection[variableList + w] < 255)
                    {
                        fontA = (byte)((fontA * nodeCollection[variableList + w] + 0xff) >> 8);
                        fontR = (byte)((fontR * nodeCollection[variableList + w] + 0xff) >> 8);
                        fontG = (byte)((fontG * nodeCollection[variableList + w] + 0xff) >> 8);
                        fontB = (byte)((fontB * nodeCollection[variableList + w] + 0xff) >> 8);
                    }

                    // Only the source alpha decides whether the pixel is touched; with an opaque
                    // destination there is no destination alpha to update.
                    if (fontA > 0)
                    {
                        message = fontHeader[reasonPosition + (w * 3) + 0];
                        signal = fontHeader[reasonPosition + (w * 3) + 1];
                        codec = fontHeader[reasonPosition + (w * 3) + 2];


                        // msgCompl is always 0 because SourceAlpha is the constant 255, so every
                        // term weighted by it drops out; fontAAlpha is fontA * 255.
                        var msgCompl = (byte)(0xff - SourceAlpha);
                        var fontACompl = (byte)(0xff - fontA);
                        var fontAAlpha = (fontA * SourceAlpha); 

                        // With an opaque destination the rule reduces to 2*s*d + d*(255 - sa), or
                        // to sa*255 - 2*(255 - d)*(sa - s) + d*(255 - sa), then >> 8. Example: sa
                        // = 200, s = 50, d = 180. Since 100 is below 200, 18000 + 180*55 = 27900,
                        // and >> 8 gives 108.
                        message = (byte)(((2 * fontR < fontA ? 
                        2 * fontR * message + (fontR * msgCompl) + (message * fontACompl) :
                        fontAAlpha - 2 * (SourceAlpha - message) * (fontA - fontR) + (fontR * msgCompl) + (message * fontACompl)
                        + 0xff) >> 8));

                        signal = (byte)(((2 * fontG < fontA ? 
                        2 * fontG * signal + (fontG * msgCompl) + (signal * fontACompl) :
                        fontAAlpha - 2 * (SourceAlpha - signal) * (fontA - fontG) + (fontG * msgCompl) + (signal * fontACompl)
                        + 0xff) >> 8));

                        codec = (byte)(((2 * fontB < fontA ? 
                        2 * fontB * codec + (fontB * msgCompl) + (codec * fontACompl) :
                        fontAAlpha - 2 * (SourceAlpha - codec) * (fontA - fontB) + (fontB * msgCompl) + (codec * fontACompl)
                        + 0xff) >> 8));

                        // Only the three colour bytes are stored; the destination has no alpha
                        // byte to write.
                        fontHeader[reasonPosition + (w * 3) + 0] = message;
                        fontHeader[reasonPosition + (w * 3) + 1] = signal;
                        fontHeader[reasonPosition + (w * 3) + 2] = codec;
                    }
                }
            }
        }

        /// <summary>
        /// Same three-byte blend, with one packed colour used for every pixel instead of a source
        /// buffer.
        /// </summary>
        internal override void DisposeAssistant(byte[] fontHeader, int reasonPosition, int messageToken, int outputHeader, byte[] dataList, int nodeCollection)
        {
            const byte SourceAlpha = 0xFF;
            for (int w = 0; w < messageToken; w++)
            { 
                if (dataList[nodeCollection + w] != 0)
                {
                    byte
                           message,
                           signal,
                           codec,
                           fontR, 
                           fontG, 
                           fontB, 
                           fontA;

                    // Alpha is the top byte and the colours follow in bits 16-23, 8-15 and 0-7:
                    // the same packing the int BatchBuildMenu overloads read, under different
                    // local names.
                    fontR = (byte)((outputHeader >> 16) & 0xff);
                    fontG = (byte)((outputHeader >> 8) & 0xff);
                    fontB = (byte)(outputHeader & 0xff);
                    fontA = (byte)((outputHeader >> 24) & 0xff);

                    if (dataList[nodeCollection + w] < 255)
                    {
                        fontA = (byte)((fontA * dataList[nodeCollection + w] + 0xff) >> 8);
                        fontR = (byte)((fontR * dataList[nodeCollection + w] + 0xff) >> 8);
                        fontG = (byte)((fontG * dataList[nodeCollection + w] + 0xff) >> 8);
                        fontB = (byte)((fontB * dataList[nodeCollection + w] + 0xff) >> 8);
                    }

                    if (fontA > 0)
                    {
                        message = fontHeader[reasonPosition + (w * 3) + 0];
                        signal = fontHeader[reasonPosition + (w * 3) + 1];
                        codec = fontHeader[reasonPosition + (w * 3) + 2];


                        var msgCompl = (byte)(0xff - SourceAlpha);
                        var fontACompl = (byte)(0xff - fontA);
                        var fontAAlpha = (fontA * SourceAlpha); 

                        message = (byte)(((2 * fontR < fontA ? 
                        2 * fontR * message + (fontR * msgCompl) + (message * fontACompl) :
                        fontAAlpha - 2 * (SourceAlpha - message) * (fontA - fontR) + (fontR * msgCompl) + (message * fontACompl)
                        + 0xff) >> 8));

                        signal = (byte)(((2 * fontG < fontA ? 
                        2 * fontG * signal + (fontG * msgCompl) + (signal * fontACompl) :
                        fontAAlpha - 2 * (SourceAlpha - signal) * (fontA - fontG) + (fontG * msgCompl) + (signal * fontACompl)
                        + 0xff) >> 8));

                        codec = (byte)(((2 * fontB < fontA ? 
                        2 * fontB * codec + (fontB * msgCompl) + (codec * fontACompl) :
                        fontAAlpha - 2 * (SourceAlpha - codec) * (fontA - fontB) + (fontB * msgCompl) + (codec * fontACompl)
                        + 0xff) >> 8));

                        fontHeader[reasonPosition + (w * 3) + 0] = message;
                        fontHeader[reasonPosition + (w * 3) + 1] = signal;
                        fontHeader[reasonPosition + (w * 3) + 2] = codec;
                    }
                }
            }
        }

        /// <summary>
        /// Hard light into a destination with one byte per pixel, treated as opaque. The source
        /// holds two bytes per pixel (dataList stepped by w * 2), a value and its alpha, while the
        /// destination and mask advance one byte per pixel.
        /// </summary>
        internal override void ReplaceView(byte[] fontHeader, int reasonPosition, int messageToken, byte[] outputHeader, int dataList, byte[] nodeCollection, int variableList)
        {
            const byte SourceAlpha = 0xFF;
            for (int w = 0; w < messageToken; w++)
            {
                if (nodeCollection[variableList + w] != 0)
                {
                    byte
                           message,
                           fontR, 
                           fontA;

                    // Byte 0 is the source value and byte 1 is its alpha.
                    fontR = outputHeader[dataList + (w * 2) + 0];
                    fontA = outputHeader[dataList + (w * 2) + 1];

                    if (nodeCollection[variableList + w] < 255)
                    {
                        fontA = (byte)((fontA * nodeCollection[variableList + w] + 0xff) >> 8);
                        fontR = (byte)((fontR * nodeCollection[variableList + w] + 0xff) >> 8);
                    }

                    if (fontA > 0)
                    {
                        message = fontHeader[reasonPosition + w];

                        var msgCompl = (byte)(0xff - SourceAlpha);
                        var fontACompl = (byte)(0xff - fontA);
                        var fontAAlpha = (fontA * SourceAlpha); 

                        // Single-channel form of the opaque rule. Example: sa = 255, s = 64, d =
                        // 100. Since 128 is below 255, 2*64*100 = 12800, the other terms are 0,
                        // and >> 8 gives 50.
                        message = (byte)(((2 * fontR < fontA ? 
                        2 * fontR * message + (fontR * msgCompl) + (message * fontACompl) :
                        fontAAlpha - 2 * (SourceAlpha - message) * (fontA - fontR) + (fontR * msgCompl) + (message * fontACompl)
                        + 0xff) >> 8));

                        fontHeader[reasonPosition + w] = message;
                    }
                }
            }
        }

        /// <summary>
        /// Same single-channel blend with one packed colour; only the low 16 bits of outputHeader
        /// are read.
        /// </summary>
        internal override void ReplaceView(byte[] fontHeader, int reasonPosition, int messageToken, int outputHeader, byte[] dataList, int nodeCollection)
        {
            const byte SourceAlpha = 0xFF;
            for (int w = 0; w < messageToken; w++)
            { 
                if (dataList[nodeCollection + w] != 0)
                {
                    byte
                           message,
                           fontR, 
                           fontA;

                    // The low byte is the value and bits 8-15 are the alpha, mirroring the
                    // two-byte source layout of the buffer overload.
                    fontR = (byte)(outputHeader & 0xff);
                    fontA = (byte)((outputHeader >> 8) & 0xff);

                    if (dataList[nodeCollection + w] < 255)
                    {
                        fontA = (byte)((fontA * dataList[nodeCollection + w] + 0xff) >> 8);
                        fontR = (byte)((fontR * dataList[nodeCollection + w] + 0xff) >> 8);
                    }

                    if (fontA > 0)
                    {
                        message = fontHeader[reasonPosition + w];

                        var msgCompl = (byte)(0xff - SourceAlpha);
                        var fontACompl = (byte)(0xff - fontA);
                        var fontAAlpha = (fontA * SourceAlpha); 

                        message = (byte)(((2 * fontR < fontA ? 
                        2 * fontR * message + (fontR * msgCompl) + (message * fontACompl) :
                        fontAAlpha - 2 * (SourceAlpha - message) * (fontA - fontR) + (fontR * msgCompl) + (message * fontACompl)
                        + 0xff) >> 8));

                        fontHeader[reasonPosition + w] = message;
                    }
                }
            }
        }
    }
}
