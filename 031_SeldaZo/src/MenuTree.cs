/*
 * Blends a run of count pixels into a destination buffer with integer arithmetic that follows the
 * premultiplied hard-light formula, so channel values are read as already multiplied by alpha. A
 * zero mask byte leaves a pixel untouched. A mask below 255 scales the source alpha and colour
 * channels together, and a source whose scaled alpha is zero is skipped. Each colour channel takes
 * one of two expressions, chosen by whether twice the source channel is below the source alpha.
 * The result alpha is the union of source and destination alpha. The overloads cover packed ARGB
 * ints, 4-byte R,G,B,A buffers, 3-byte R,G,B buffers and 1-byte gray destinations, each also with
 * a single-colour variant; 3-byte and gray destinations are handled as opaque and receive no
 * alpha.
 */
namespace SeldaZo
{
    /// <summary>
    /// Every override repeats the same per-pixel steps — mask scaling, zero-alpha skip, two-branch
    /// channel formula — and differs only in how pixels are laid out and read.
    /// </summary>
    internal class MenuTree : TemplateInvoker
    {
        
        public MenuTree()
            : base()
        {
        }

        /// <summary>
        /// Packed ARGB source ints onto packed ARGB destination ints, pairing each index i with
        /// mask byte maskOffset+i.
        /// </summary>
        internal override void InsertAssistant(int[] destination, int destinationOffset, int count, int[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            {
                byte alpha, red1, green1, blue1, alpha0, red, green, blue;
                
                for (int i = 0; i < count; i++)
                {
                    if (mask[maskOffset + i] != 0)
                    {
                        // Unpacks source alpha and colour from bits 24-31, 16-23, 8-15 and 0-7.
                        alpha0 = (byte)((source[sourceOffset + i] >> 24) & 255);
                        red = (byte)((source[sourceOffset + i] >> 16) & 255);
                        green = (byte)((source[sourceOffset + i] >> 8) & 255);
                        blue = (byte)((source[sourceOffset + i] >> 0) & 255);
                        
                        // At a full mask of 255 the values are used unchanged. Otherwise all four
                        // channels are scaled by the mask, which keeps colour premultiplied by the
                        // new alpha. Example: alpha 255 with mask 128 gives (32640+255)>>8 = 128.
                        if (mask[maskOffset + i] < 255)
                        {
                            alpha0 = (byte)((alpha0 * mask[maskOffset + i] + 255) >> 8);
                            red = (byte)((red * mask[maskOffset + i] + 255) >> 8);
                            green = (byte)((green * mask[maskOffset + i] + 255) >> 8);
                            blue = (byte)((blue * mask[maskOffset + i] + 255) >> 8);
                        }
                        
                        // A source with zero scaled alpha cannot change the destination, so the
                        // pixel is skipped.
                        if (alpha0 != 0)
                        {
                            alpha = (byte)((destination[destinationOffset + i] >> 24) & 255);
                            red1 = (byte)((destination[destinationOffset + i] >> 16) & 255);
                            green1 = (byte)((destination[destinationOffset + i] >> 8) & 255);
                            blue1 = (byte)((destination[destinationOffset + i] >> 0) & 255);
                            
                            // A_buf and B_Alpha hold 255 minus the destination and source alphas;
                            // variable holds the product of the two alphas. The channel formulas
                            // below reuse all three.
                            byte A_buf = (byte)(255 - alpha);
                            byte B_Alpha = (byte)(255 - alpha0);
                            int variable = (alpha0 * alpha);
                            // Dark branch (2*Sc < Sa): 2*Sc*Dc plus each colour weighted by the
                            // other layer's transparency. Example: Sc 50, Dc 100, both alphas 255
                            // give 10000>>8 = 39. Otherwise: Sa*Da - 2*(Da-Dc)*(Sa-Sc) + the same
                            // terms + 255. Example: Sc 200, Dc 100, opaque layers give (65025 -
                            // 17050 + 255)>>8 = 188.
                            red1 = (byte)((((2 * red < alpha0) ? (2 * red * red1 + red * (A_buf) + red1 * (B_Alpha)) : ((variable) - 2 * (alpha - red1) * (alpha0 - red) + red * (A_buf) + red1 * (B_Alpha) + 255)) >> 8));
                            green1 = (byte)((((2 * green < alpha0) ? (2 * green * green1 + green * (A_buf) + green1 * (B_Alpha)) : ((variable) - 2 * (alpha - green1) * (alpha0 - green) + green * (A_buf) + green1 * (B_Alpha) + 255)) >> 8));
                            blue1 = (byte)((((2 * blue < alpha0) ? (blue * 2 * blue1 + blue * (A_buf) + blue1 * (B_Alpha)) : ((variable) - 2 * (alpha - blue1) * (alpha0 - blue) + blue * (A_buf) + blue1 * (B_Alpha) + 255)) >> 8));
                            // Union of the alphas, Sa + Da - Sa*Da/255. Example: 255 and 255 give
                            // 510 - 255 = 255; source 128 over destination 0 gives 128.
                            alpha = (byte)(alpha0 + alpha - ((alpha0 * alpha + 255) >> 8));
                            
                            // Repacked in ARGB order; the shifted fields do not overlap.
                            destination[destinationOffset + i] = ((alpha << 24) + (red1 << 16) + (green1 << 8) + blue1);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same hard-light blend with one packed ARGB colour as the source for every pixel.
        /// </summary>
        internal override void InsertAssistant(int[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            {
                byte alpha, red1, green1, blue1, alpha0, red, green;
                byte blue;

                for (int i = 0; i < count; i++)
                {
                    if (mask[maskOffset + i] != 0)
                    {
                        // The colour is re-unpacked inside the loop because the mask scaling below
                        // overwrites these variables for each pixel.
                        alpha0 = (byte)((color >> 24) & 255);
                        red = (byte)((color >> 16) & 255);
                        green = (byte)((color >> 8) & 255);
                        blue = (byte)((color >> 0) & 255);

                        // Partial mask bytes scale colour and alpha together, as in the array
                        // overload.
                        if (mask[maskOffset + i] < 255)
                        {
                            alpha0 = (byte)((alpha0 * mask[maskOffset + i] + 255) >> 8);
                            red = (byte)((red * mask[maskOffset + i] + 255) >> 8);
                            green = (byte)((green * mask[maskOffset + i] + 255) >> 8);
                            blue = (byte)((blue * mask[maskOffset + i] + 255) >> 8);
                        }

                        if (alpha0 != 0)
                        {
                            alpha = (byte)((destination[destinationOffset + i] >> 24) & 255);
                            red1 = (byte)((destination[destinationOffset + i] >> 16) & 255);
                            green1 = (byte)((destination[destinationOffset + i] >> 8) & 255);
                            blue1 = (byte)((destination[destinationOffset + i] >> 0) & 255);

                            // Destination transparency, source transparency and the alpha product
                            // shared by the three channel expressions.
                            byte A_buf = (byte)(255 - alpha);
                            byte B_Alpha = (byte)(255 - alpha0);
                            int variable = (alpha0 * alpha);
                            // Branch chosen per channel by comparing twice the scaled colour
                            // channel with the scaled colour alpha.
                            red1 = (byte)((((2 * red < alpha0) ? (2 * red * red1 + red * (A_buf) + red1 * (B_Alpha)) : ((variable) - 2 * (alpha - red1) * (alpha0 - red) + red * (A_buf) + red1 * (B_Alpha) + 255)) >> 8));
                            green1 = (byte)((((2 * green < alpha0) ? (2 * green * green1 + green * (A_buf) + green1 * (B_Alpha)) : ((variable) - 2 * (alpha - green1) * (alpha0 - green) + green * (A_buf) + green1 * (B_Alpha) + 255)) >> 8));
                            blue1 = (byte)((((2 * blue < alpha0) ? (blue * 2 * blue1 + blue * (A_buf) + blue1 * (B_Alpha)) : ((variable) - 2 * (alpha - blue1) * (alpha0 - blue) + blue * (A_buf) + blue1 * (B_Alpha) + 255)) >> 8));
                            // Result alpha is the union of the scaled colour alpha and the
                            // destination alpha.
                            alpha = (byte)(alpha0 + alpha - ((alpha0 * alpha + 255) >> 8));

                            destination[destinationOffset + i] = ((alpha << 24) + (red1 << 16) + (green1 << 8) + blue1);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// R,G,B,A byte buffers, 4 bytes per pixel at 4*i, with alpha read from and written to the
        /// fourth byte.
        /// </summary>
        internal override void InsertAssistant(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            {
                byte alpha, red1, green1, blue1, alpha0, red, green, blue;
            
                for (int i = 0; i < count; i++)
                {
                    if (mask[maskOffset + i] != 0)
                    {
                        // Byte order is R, G, B, A, unlike the packed ints, where alpha occupies
                        // the top bits.
                        red = source[sourceOffset + 4 * i + 0];
                        green = source[sourceOffset + 4 * i + 1];
                        blue = source[sourceOffset + 4 * i + 2];
                        alpha0 = source[sourceOffset + 4 * i + 3];
                        
                        // Mask scaling of all four channels keeps the premultiplied relation
                        // between colour and alpha.
                        if (mask[maskOffset + i] < 255)
                        {
                            alpha0 = (byte)((alpha0 * mask[maskOffset + i] + 255) >> 8);
                            red = (byte)((red * mask[maskOffset + i] + 255) >> 8);
                            green = (byte)((green * mask[maskOffset + i] + 255) >> 8);
                            blue = (byte)((blue * mask[maskOffset + i] + 255) >> 8);
                        }
                        
                        if (alpha0 != 0)
                        {
                            // Destination channels and alpha are read in the same R, G, B, A
                            // order.
                            red1 = destination[destinationOffset + 4 * i + 0];
                            green1 = destination[destinationOffset + 4 * i + 1];
                            blue1 = destination[destinationOffset + 4 * i + 2];
                            alpha = destination[destinationOffset + 4 * i + 3];
                            
                            byte A_buf = (byte)(255 - alpha);
                            byte B_Alpha = (byte)(255 - alpha0);
                            int variable = (alpha0 * alpha);
                            // Same two-branch channel formula as the packed overload, computed in
                            // int and truncated to a byte after the shift.
                            red1 = (byte)((((2 * red < alpha0) ? (2 * red * red1 + red * (A_buf) + red1 * (B_Alpha)) : ((variable) - 2 * (alpha - red1) * (alpha0 - red) + red * (A_buf) + red1 * (B_Alpha) + 255)) >> 8));
                            green1 = (byte)((((2 * green < alpha0) ? (2 * green * green1 + green * (A_buf) + green1 * (B_Alpha)) : ((variable) - 2 * (alpha - green1) * (alpha0 - green) + green * (A_buf) + green1 * (B_Alpha) + 255)) >> 8));
                            blue1 = (byte)((((2 * blue < alpha0) ? (blue * 2 * blue1 + blue * (A_buf) + blue1 * (B_Alpha)) : ((variable) - 2 * (alpha - blue1) * (alpha0 - blue) + blue * (A_buf) + blue1 * (B_Alpha) + 255)) >> 8));
                            // Union alpha, stored in the fourth byte below.
                            alpha = (byte)(alpha0 + alpha - ((alpha0 * alpha + 255) >> 8));
                            
                            destination[destinationOffset + 4 * i + 0] = red1;
                            destination[destinationOffset + 4 * i + 1] = green1;
                            destination[destinationOffset + 4 * i + 2] = blue1;
                            destination[destinationOffset + 4 * i + 3] = alpha;
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// One packed ARGB colour blended into an R,G,B,A byte buffer with the hard-light formula.
        /// </summary>
        internal override void InsertAssistant(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            {
                byte alpha, red1, green1, blue1, alpha0, red, green;
                byte blue;
            
                for (int i = 0; i < count; i++)
                {
                    if (mask[maskOffset + i] != 0)
                    {
                        // Channels are re-read each pixel because the mask step replaces them with
                        // scaled values.
                        alpha0 = (byte)((color >> 24) & 255);
                        red = (byte)((color >> 16) & 255);
                        green = (byte)((color >> 8) & 255);
                        blue = (byte)((color >> 0) & 255);
                        
                        if (mask[maskOffset + i] < 255)
                        {
                            alpha0 = (byte)((alpha0 * mask[maskOffset + i] + 255) >> 8);
                            red = (byte)((red * mask[maskOffset + i] + 255) >> 8);
                            green = (byte)((green * mask[maskOffset + i] + 255) >> 8);
                            blue = (byte)((blue * mask[maskOffset + i] + 255) >> 8);
                        }
                        
                        if (alpha0 != 0)
                        {
                            // Destination pixel bytes in R, G, B, A order at 4*i.
                            red1 = destination[destinationOffset + 4 * i + 0];
                            green1 = destination[destinationOffset + 4 * i + 1];
                            blue1 = destination[destinationOffset + 4 * i + 2];
                            alpha = destination[destinationOffset + 4 * i + 3];
                            
                            byte A_buf = (byte)(255 - alpha);
                            byte B_Alpha = (byte)(255 - alpha0);
                            int variable = (alpha0 * alpha);
                            // Channel expressions identical to the other overloads, with the
                            // scaled colour standing in for the source pixel.
                            red1 = (byte)((((2 * red < alpha0) ? (2 * red * red1 + red * (A_buf) + red1 * (B_Alpha)) : ((variable) - 2 * (alpha - red1) * (alpha0 - red) + red * (A_buf) + red1 * (B_Alpha) + 255)) >> 8));
                            green1 = (byte)((((2 * green < alpha0) ? (2 * green * green1 + green * (A_buf) + green1 * (B_Alpha)) : ((variable) - 2 * (alpha - green1) * (alpha0 - green) + green * (A_buf) + green1 * (B_Alpha) + 255)) >> 8));
                            blue1 = (byte)((((2 * blue < alpha0) ? (blue * 2 * blue1 + blue * (A_buf) + blue1 * (B_Alpha)) : ((variable) - 2 * (alpha - blue1) * (alpha0 - blue) + blue * (A_buf) + blue1 * (B_Alpha) + 255)) >> 8));
                            // Union of scaled colour alpha and destination alpha.
                            alpha = (byte)(alpha0 + alpha - ((alpha0 * alpha + 255) >> 8));
                            
                            destination[destinationOffset + 4 * i + 0] = red1;
                            destination[destinationOffset + 4 * i + 1] = green1;
                            destination[destinationOffset + 4 * i + 2] = blue1;
                            destination[destinationOffset + 4 * i + 3] = alpha;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// R,G,B,A source (4 bytes per pixel) onto an R,G,B destination (3 bytes per pixel); the
        /// destination has no alpha channel.
        /// </summary>
        internal override void EnableControl(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            // The destination is given alpha 255, so A_buf is 0 and the
            // source-times-destination-transparency term drops out of each channel.
            var alpha = (byte)(255);
            {
                byte red1, green1, blue1, red, green, blue, alpha0;
                
                for (int i = 0; i < count; i++)
                {
                    if (mask[maskOffset + i] != 0)
                    {
                        red = source[sourceOffset + 4 * i + 0];
                        green = source[sourceOffset + 4 * i + 1];
                        blue = source[sourceOffset + 4 * i + 2];
                        alpha0 = source[sourceOffset + 4 * i + 3];
                        
                        // Source colour and alpha are scaled together by partial mask bytes.
                        if (mask[maskOffset + i] < 255)
                        {
                            alpha0 = (byte)((alpha0 * mask[maskOffset + i] + 255) >> 8);
                            red = (byte)((red * mask[maskOffset + i] + 255) >> 8);
                            green = (byte)((green * mask[maskOffset + i] + 255) >> 8);
                            blue = (byte)((blue * mask[maskOffset + i] + 255) >> 8);
                        }
                        
                        if (alpha0 != 0)
                        {
                            // Destination pixels are 3 bytes wide, indexed by 3*i.
                            red1 = destination[destinationOffset + 3 * i + 0];
                            green1 = destination[destinationOffset + 3 * i + 1];
                            blue1 = destination[destinationOffset + 3 * i + 2];
                            
                            byte A_buf = (byte)(255 - alpha);
                            byte B_Alpha = (byte)(255 - alpha0);
                            int variable = (alpha0 * alpha);
                            // With destination alpha 255, the light branch reduces to 255*Sa -
                            // 2*(255-Dc)*(Sa-Sc) + Dc*(255-Sa) + 255, shifted by 8.
                            red1 = (byte)((((2 * red < alpha0) ? (2 * red * red1 + red * (A_buf) + red1 * (B_Alpha)) : ((variable) - 2 * (alpha - red1) * (alpha0 - red) + red * (A_buf) + red1 * (B_Alpha) + 255)) >> 8));
                            green1 = (byte)((((2 * green < alpha0) ? (2 * green * green1 + green * (A_buf) + green1 * (B_Alpha)) : ((variable) - 2 * (alpha - green1) * (alpha0 - green) + green * (A_buf) + green1 * (B_Alpha) + 255)) >> 8));
                            blue1 = (byte)((((2 * blue < alpha0) ? (blue * 2 * blue1 + blue * (A_buf) + blue1 * (B_Alpha)) : ((variable) - 2 * (alpha - blue1) * (alpha0 - blue) + blue * (A_buf) + blue1 * (B_Alpha) + 255)) >> 8));
                            
                            // No alpha is computed or stored, since the destination has no alpha
                            // channel.
                            destination[destinationOffset + 3 * i + 0] = red1;
                            destination[destinationOffset + 3 * i + 1] = green1;
                            destination[destinationOffset + 3 * i + 2] = blue1;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// One packed ARGB colour onto a 3-byte R,G,B destination, with the destination taken as
        /// opaque.
        /// </summary>
        internal override void EnableControl(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            var alpha = (byte)(255);
            
            {
                byte red1, green1, blue1, red, green;
                byte blue, alpha0;
                
                for (int i = 0; i < count; i++)
                {
                    if (mask[maskOffset + i] != 0)
                    {
                        // Re-read per pixel because mask scaling overwrites these values.
                        alpha0 = (byte)((color >> 24) & 255);
                        red = (byte)((color >> 16) & 255);
                        green = (byte)((color >> 8) & 255);
                        blue = (byte)((color >> 0) & 255);
                        
                        if (mask[maskOffset + i] < 255)
                        {
                            alpha0 = (byte)((alpha0 * mask[maskOffset + i] + 255) >> 8);
                            red = (byte)((red * mask[maskOffset + i] + 255) >> 8);
                            green = (byte)((green * mask[maskOffset + i] + 255) >> 8);
                            blue = (byte)((blue * mask[maskOffset + i] + 255) >> 8);
                        }
                        
                        if (alpha0 != 0)
                        {
                            red1 = destination[destinationOffset + 3 * i + 0];
                            green1 = destination[destinationOffset + 3 * i + 1];
                            blue1 = destination[destinationOffset + 3 * i + 2];
                            
                            // A_buf is 0 because the destination alpha is fixed at 255.
                            byte A_buf = (byte)(255 - alpha);
                            byte B_Alpha = (byte)(255 - alpha0);
                            int variable = (alpha0 * alpha);
                            
                            // Branch per channel, as in every other overload; the result is
                            // truncated to a byte after the shift.
                            red1 = (byte)((((2 * red < alpha0) ? (2 * red * red1 + red * (A_buf) + red1 * (B_Alpha)) : ((variable) - 2 * (alpha - red1) * (alpha0 - red) + red * (A_buf) + red1 * (B_Alpha) + 255)) >> 8));
                            green1 = (byte)((((2 * green < alpha0) ? (2 * green * green1 + green * (A_buf) + green1 * (B_Alpha)) : ((variable) - 2 * (alpha - green1) * (alpha0 - green) + green * (A_buf) + green1 * (B_Alpha) + 255)) >> 8));
                            blue1 = (byte)((((2 * blue < alpha0) ? (blue * 2 * blue1 + blue * (A_buf) + blue1 * (B_Alpha)) : ((variable) - 2 * (alpha - blue1) * (alpha0 - blue) + blue * (A_buf) + blue1 * (B_Alpha) + 255)) >> 8));
                            
                            destination[destinationOffset + 3 * i + 0] = red1;
                            destination[destinationOffset + 3 * i + 1] = green1;
                            destination[destinationOffset + 3 * i + 2] = blue1;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gray source of 2 bytes per pixel (value at 2*i, alpha at 2*i+1) onto a 1-byte gray
        /// destination taken as opaque.
        /// </summary>
        internal override void CopyFunction(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            {
                // A fixed destination alpha of 255 makes A_buf 0 and variable equal to 255 times
                // the source alpha.
                byte alpha = (byte)(255);
                byte red1, red, alpha0;
                
                for (int i = 0; i < count; i++)
                {
                    if (mask[maskOffset + i] != 0)
                    {
                        // Value and alpha are read from the source pair, then scaled together when
                        // the mask is partial.
                        red = source[sourceOffset + 2 * i + 0];
                        alpha0 = source[sourceOffset + 2 * i + 1];
                        
                        if (mask[maskOffset + i] < 255)
                        {
                            alpha0 = (byte)((alpha0 * mask[maskOffset + i] + 255) >> 8);
                            red = (byte)((red * mask[maskOffset + i] + 255) >> 8);
                        }
                        
                        if (alpha0 != 0)
                        {
                            red1 = destination[destinationOffset + i];
                            byte A_buf = (byte)(255 - alpha);
                            byte B_Alpha = (byte)(255 - alpha0);
                            int variable = (alpha0 * alpha);
                            // Single-channel version of the hard-light expression. Example: source
                            // value 50 and alpha 255 over destination 100 take the dark branch and
                            // give 39.
                            red1 = (byte)((((2 * red < alpha0) ? (2 * red * red1 + red * (A_buf) + red1 * (B_Alpha)) : ((variable) - 2 * (alpha - red1) * (alpha0 - red) + red * (A_buf) + red1 * (B_Alpha) + 255)) >> 8));
                            
                            destination[destinationOffset + i] = red1;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// One packed colour onto a 1-byte gray destination: alpha from bits 8-15 and value from
        /// bits 0-7, with the destination taken as opaque.
        /// </summary>
        internal override void CopyFunction(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            var alpha = (byte)(255);
            byte red1, red, alpha0;
            
            {
                
                for (int i = 0; i < count; i++)
                {
                    if (mask[maskOffset + i] != 0)
                    {
                        // Re-extracted each pixel because the mask step below overwrites both
                        // values.
                        alpha0 = (byte)((color >> 8) & 255);
                        red = (byte)((color >> 0) & 255);
                        
                        if (mask[maskOffset + i] < 255)
                        {
                            // Partial mask bytes scale alpha and value together; mask 128 turns
                            // alpha 255 into 128.
                            alpha0 = (byte)((alpha0 * mask[maskOffset + i] + 255) >> 8);
                            red = (byte)((red * mask[maskOffset + i] + 255) >> 8);
                        }
                        
                        if (alpha0 != 0)
                        {
                            red1 = destination[destinationOffset + i];
                            byte A_buf = (byte)(255 - alpha);
                            byte B_Alpha = (byte)(255 - alpha0);
                            int variable = (alpha0 * alpha);
                            // Same single-channel hard-light expression as the array overload,
                            // with the colour's scaled value as the source.
                            red1 = (byte)((((2 * red < alpha0) ? (2 * red * red1 + red * (A_buf) + red1 * (B_Alpha)) : ((variable) - 2 * (alpha - red1) * (alpha0 - red) + red * (A_buf) + red1 * (B_Alpha) + 255)) >> 8));
                            
                            destination[destinationOffset + i] = red1;
                        }
                    }
                }
            }
        }
        
    }
}
