/*
 * Composites a run of count pixels onto a destination buffer, weighting each source pixel by a
 * per-pixel mask byte and by its own alpha, which every overload first halves. The overloads
 * differ by pixel layout: packed ARGB ints, 4-byte R,G,B,A bytes, 3-byte R,G,B destinations, and
 * 1- or 2-byte gray destinations fed by gray+alpha sources. Each layout also has a variant that
 * takes one packed colour instead of a source array. Channels are mixed linearly in double
 * precision. Where the destination stores alpha, a combined coverage is computed first and the
 * source weight is rescaled against it. Calls write only into destination and keep no state
 * between calls.
 */
namespace SeldaZo
{
    /// <summary>
    /// Overrides the TemplateInvoker pixel routines with a halved-alpha linear mix; callers pick
    /// the overload matching their buffer layout and whether they have a source array or one
    /// colour.
    /// </summary>
    internal class MemoryContext : TemplateInvoker
    {
        
        public MemoryContext()
            : base()
        {
        }
        
        /// <summary>
        /// Blends count packed ARGB source ints onto packed ARGB destination ints. Destination
        /// pixel i pairs with source pixel sourceOffset+i and mask byte maskOffset+i. No separate
        /// mask check is needed, because a zero mask byte makes the computed alpha zero and the
        /// pixel is skipped.
        /// </summary>
        internal override void InsertAssistant(int[] destination, int destinationOffset, int count, int[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            {
                byte alpha, red1, green1, blue1, alpha0, red, green;
                byte blue;
                double exp, minexp;
                
                for (int i = 0; i < count; i++)
                {
                    // Source alpha (bits 24-31) times the mask byte; adding 255 and shifting by 8
                    // approximates dividing by 255. Example: alpha 200, mask 255 gives
                    // (51000+255)>>8 = 200, and mask 0 gives 255>>8 = 0.
                    alpha = (byte)((((source[sourceOffset + i] >> 24) & 255) * mask[maskOffset + i] + 255) >> 8);
                    // Halving caps the source at about half opacity, so alpha 200 becomes 100 and
                    // the largest value reaching the blend is 127.
                    alpha = (byte)(alpha / 2);
                    
                    // A pixel whose scaled, halved alpha is zero leaves the destination int
                    // untouched.
                    if (alpha != 0)
                    {
                        if (alpha == 255)
                            destination[destinationOffset + i] = source[sourceOffset + i];
                        else
                        {
                            // Unpacks the source colour from bits 16-23 (red), 8-15 (green) and
                            // 0-7 (blue).
                            red = (byte)((source[sourceOffset + i] >> 16) & 255);
                            green = (byte)((source[sourceOffset + i] >> 8) & 255);
                            blue = (byte)((source[sourceOffset + i] >> 0) & 255);
                            //Copy destination
                            
                            alpha0 = (byte)((destination[destinationOffset + i] >> 24) & 255);
                            // Destination channels are unpacked the same way so they can be mixed
                            // and repacked.
                            red1 = (byte)((destination[destinationOffset + i] >> 16) & 255);
                            green1 = (byte)((destination[destinationOffset + i] >> 8) & 255);
                            blue1 = (byte)((destination[destinationOffset + i] >> 0) & 255);
                            
                            // Source weight as a fraction of full opacity; alpha 100 gives about
                            // 0.392.
                            exp = (alpha * 1.0) / 255;
                            
                            if (alpha0 != 255)//background not fully opaque
                            {
                                // Combined coverage of the two layers is a0 + a - a0*a. Example:
                                // destination 128 (0.502) with source 0.392 gives 0.894 - 0.197 =
                                // 0.697.
                                minexp = (alpha0 * 1.0) / 255;
                                minexp = (minexp + exp) - (minexp * exp);
                                
                                // The byte cast truncates, so 0.697 * 255 = 177.8 is stored as
                                // alpha 177.
                                alpha0 = (byte)((minexp) * 255);
                                // Rescales the source weight to its share of the combined
                                // coverage: 0.392 / 0.697 is about 0.562. On a fully transparent
                                // destination the coverage equals exp, so exp becomes 1 and the
                                // source colour replaces the old one. The divisor is never zero
                                // here because exp is above zero.
                                exp = (exp / minexp);
                            }
                            // Weight left for the existing destination colour.
                            minexp = (1.0 - exp);
                            
                            // Linear mix per channel, truncated to a byte. Example: destination
                            // blue 0, source blue 255 and exp 0.392 give 100 over an opaque
                            // background.
                            blue1 = (byte)((blue1 * minexp) + (blue * exp));
                            green1 = (byte)((green1 * minexp) + (green * exp));
                            red1 = (byte)((red1 * minexp) + (red * exp));
                            
                            // Repacks as ARGB. An alpha of 128 or more makes the int negative, but
                            // the four fields never overlap, so every bit lands where it belongs.
                            destination[destinationOffset + i] = ((alpha0 << 24) + (red1 << 16) + (green1 << 8) + blue1);
                        }
                    }
                }
            }
        }
                
        /// <summary>
        /// Same blend as the array overload, but every pixel takes the one packed ARGB colour; the
        /// mask byte still varies the coverage per pixel.
        /// </summary>
        internal override void InsertAssistant(int[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte alpha, red1, green1, blue1, alpha0;
            // The colour channels are unpacked once before the loop because they do not change
            // from pixel to pixel.
            var red2 = (byte)((color >> 16) & 255);
            var green2 = (byte)((color >> 8) & 255);
            var blue2 = (byte)((color >> 0) & 255);
            {
                double exp, minexp;
                
                for (int i = 0; i < count; i++)
                {
                    // Only the alpha is recomputed inside the loop, since it depends on the mask
                    // byte. A mask of 0 yields 0, and the pixel is then skipped.
                    alpha = (byte)((((color >> 24) & 255) * mask[maskOffset + i] + 255) >> 8);
                    alpha = (byte)(alpha / 2);
                    
                    if (alpha != 0)
                    {
                        if (alpha == 255)
                            destination[destinationOffset + i] = color;
                        else
                        {
                            //Copy destination
                            alpha0 = (byte)((destination[destinationOffset + i] >> 24) & 255);
                            red1 = (byte)((destination[destinationOffset + i] >> 16) & 255);
                            green1 = (byte)((destination[destinationOffset + i] >> 8) & 255);
                            blue1 = (byte)((destination[destinationOffset + i] >> 0) & 255);
                            
                            // Destination and source weights follow the same steps as the array
                            // overload: combined coverage when the destination is not opaque, then
                            // a rescaled source weight.
                            exp = (alpha / 255.0);
                            
                            if (alpha0 != 255)//background not fully opaque
                            {
                                // Combined coverage a0 + a - a0*a; exp is above zero, so the
                                // division that follows cannot be by zero.
                                minexp = (alpha0 / 255.0);
                                minexp = (minexp + exp) - (minexp * exp);
                                
                                alpha0 = (byte)((minexp) * 255);
                                // Source weight becomes its share of the new coverage; a
                                // transparent destination makes it 1.
                                exp = (exp / minexp);
                            }
                            
                            minexp = (1.0 - exp);
                            
                            // Each channel is mixed between the old destination value and the
                            // fixed colour, then truncated to a byte.
                            blue1 = (byte)((blue1 * minexp) + (blue2 * exp));
                            green1 = (byte)((green1 * minexp) + (green2 * exp));
                            red1 = (byte)((red1 * minexp) + (red2 * exp));

                            // Repacked in the same ARGB bit order the destination was read in.
                            destination[destinationOffset + i] = ((alpha0 << 24) + (red1 << 16) + (green1 << 8) + blue1);
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// Byte-buffer form of the array blend: each pixel spans 4 bytes ordered R, G, B, A at 4*i
        /// from each offset, while the mask still has one byte per pixel.
        /// </summary>
        internal override void InsertAssistant(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            byte alpha, red1, green1, blue1, alpha0, red, green, blue;
            
            {
                double exp, minexp;
                
                for (int i = 0; i < count; i++)
                {
                    // A zero mask byte skips the pixel before any source byte is read.
                    if (mask[maskOffset + i] != 0)
                    {
                        // Alpha sits in the fourth byte of the source pixel and is halved as in
                        // the int overloads.
                        alpha = source[sourceOffset + 4 * i + 3];
                        alpha = (byte)(alpha / 2);
                        
                        if (alpha != 0)
                        {
                            // Unlike the packed ints, red is the first byte and blue the third.
                            red = source[sourceOffset + 4 * i + 0];
                            green = source[sourceOffset + 4 * i + 1];
                            blue = source[sourceOffset + 4 * i + 2];
                           
                            alpha0 = destination[destinationOffset + 4 * i + 3];
                            red1 = destination[destinationOffset + 4 * i + 0];
                            green1 = destination[destinationOffset + 4 * i + 1];
                            blue1 = destination[destinationOffset + 4 * i + 2];
                            
                            // Mask and halved alpha are combined as fractions in double rather
                            // than pre-scaled in integers. Example: mask 128 and alpha 100 give
                            // 12800 / 65025, about 0.197.
                            exp = ((mask[maskOffset + i] * alpha) / 255.0 / 255.0);
                            
                            if (alpha0 != 255)//background not fully opaque
                            {
                                // Coverage update for a non-opaque destination, the same as the
                                // packed overloads.
                                minexp = (alpha0 / 255.0);
                                minexp = (minexp + exp) - (minexp * exp);
                                
                                alpha0 = (byte)((minexp) * 255);
                                // Cannot divide by zero, because both mask and alpha are non-zero
                                // at this point and so exp is positive.
                                exp = (exp / minexp);
                            }
                            
                            // Remaining weight for the old destination colour.
                            minexp = (1.0 - exp);
                            
                            blue1 = (byte)((blue1 * minexp) + (blue * exp));
                            green1 = (byte)((green1 * minexp) + (green * exp));
                            red1 = (byte)((red1 * minexp) + (red * exp));
                            
                            // Written back in the R, G, B, A order it was read.
                            destination[destinationOffset + 4 * i + 0] = red1;
                            destination[destinationOffset + 4 * i + 1] = green1;
                            destination[destinationOffset + 4 * i + 2] = blue1;
                            destination[destinationOffset + 4 * i + 3] = alpha0;
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// Blends one packed ARGB colour into an R,G,B,A byte buffer, with the mask scaling the
        /// colour's halved alpha per pixel.
        /// </summary>
        internal override void InsertAssistant(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte alpha, red1, green1, blue1, alpha0;
            // The ARGB int is split once into channel bytes, which are then written into the
            // buffer's R, G, B order.
            var red2 = (byte)((color >> 16) & 255);
            var green2 = (byte)((color >> 8) & 255);
            var blue2 = (byte)((color >> 0) & 255);
            {
                double exp, minexp;
                
                for (int i = 0; i < count; i++)
                {
                    if (mask[maskOffset + i] != 0)
                    {
                        // Re-read from the colour every pixel because the mask step below
                        // overwrites alpha.
                        alpha = (byte)((color >> 24) & 255);
                        alpha = (byte)(alpha / 2);
                        
                        if (alpha != 0)
                        {
                            // Mask scaling comes after halving. Example: colour alpha 255 halves
                            // to 127, and mask 128 gives (16256+255)>>8 = 64.
                            alpha = (byte)((alpha * mask[maskOffset + i] + 255) >> 8);
                            if (alpha == 255)
                            {
                                destination[destinationOffset + 4 * i + 0] = red2;
                                destination[destinationOffset + 4 * i + 1] = green2;
                                destination[destinationOffset + 4 * i + 2] = blue2;
                                destination[destinationOffset + 4 * i + 3] = alpha;
                            }
                            else
                            {
                                alpha0 = destination[destinationOffset + 4 * i + 3];
                                red1 = destination[destinationOffset + 4 * i + 0];
                                green1 = destination[destinationOffset + 4 * i + 1];
                                blue1 = destination[destinationOffset + 4 * i + 2];
                                
                                // From here on the blend matches the array overload: coverage
                                // update, rescaled weight, linear mix.
                                exp = (alpha / 255.0);
                                
                                if (alpha0 != 255)//background not fully opaque
                                {
                                    minexp = (alpha0 / 255.0);
                                    minexp = (minexp + exp) - (minexp * exp);
                                    
                                    // Truncated combined coverage becomes the stored alpha.
                                    alpha0 = (byte)((minexp) * 255);
                                    exp = (exp / minexp);
                                }
                                minexp = (1.0 - exp);
                                
                                // Linear mix of the destination channels with the fixed colour
                                // channels.
                                blue1 = (byte)((blue1 * minexp) + (blue2 * exp));
                                green1 = (byte)((green1 * minexp) + (green2 * exp));
                                red1 = (byte)((red1 * minexp) + (red2 * exp));
                                
                                // Channels and the new alpha are stored back in R, G, B, A order.
                                destination[destinationOffset + 4 * i + 0] = red1;
                                destination[destinationOffset + 4 * i + 1] = green1;
                                destination[destinationOffset + 4 * i + 2] = blue1;
                                destination[destinationOffset + 4 * i + 3] = alpha0;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gray blend: the source holds 2 bytes per pixel (value at 2*i, alpha at 2*i+1) and the
        /// destination 1 byte per pixel with no alpha. The destination therefore gets only a linear
        /// mix, with no coverage step.
        /// </summary>
        internal override void CopyFunction(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            {
                byte red1, alpha0, red;
                
                for (int i = 0; i < count; i++)
                {
                    if (mask[maskOffset + i] != 0)
                    {
                        // Source alpha is the second byte of the pair, halved like every other
                        // overload.
                        alpha0 = source[sourceOffset + 2 * i + 1];
                        alpha0 = (byte)(alpha0 / 2);
                        
                        if (alpha0 != 0)
                        {
                            red1 = destination[destinationOffset + 1 * i];
                            // Example: mask 255 and halved alpha 100 give about 0.392.
                            var exp = ((mask[maskOffset + i] * alpha0) / 255.0 / 255.0);

                            var minexp = (1.0 - exp);
                            // Gray mix. Example: destination 0, source value 255 and weight 0.392
                            // give 100.
                            red = (byte)((red1 * minexp) + (source[sourceOffset + 2 * i + 0] * exp));

                            destination[destinationOffset + i] = red;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gray blend of one packed colour onto a 1-byte-per-pixel destination. Alpha comes from
        /// bits 8-15 and gray from bits 0-7; any higher bits are not read.
        /// </summary>
        internal override void CopyFunction(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte red1, red;
            // Halved once outside the loop because neither the colour nor its alpha changes
            // between pixels.
            var alpha = (byte)(((color >> 8) & 255) / 2);
            var gray = (byte)((color >> 0) & 255);
            {
                double exp;
                
                for (int i = 0; i < count; i++)
                {
                    if (mask[maskOffset + i] != 0)
                    {
                        // Checked per pixel, but since alpha is fixed the outcome is the same for
                        // all of them: a colour alpha of 0 or 1 halves to 0, and no pixel is
                        // written.
                        if (alpha != 0)
                        {
                            red1 = destination[destinationOffset + 1 * i];
                            
                            // Per-pixel weight still varies with the mask byte; mask 255 and alpha
                            // 127 give about 0.498.
                            exp = ((mask[maskOffset + i] * alpha) / 255.0 / 255.0);
                            
                            var minexp = (1.0 - exp);
                            red = (byte)((red1 * minexp) + (gray * exp));
                            
                            destination[destinationOffset + i] = red;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gray+alpha source onto a gray+alpha destination, each 2 bytes per pixel (value, alpha).
        /// The destination alpha is updated the same way as in the ARGB overloads.
        /// </summary>
        internal override void ReplacePartition(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            {
                byte red1, alpha0, alpha, red;
                
                for (int i = 0; i < count; i++)
                {
                    if (mask[maskOffset + i] != 0)
                    {
                        // Source alpha from the second byte, halved.
                        alpha0 = source[sourceOffset + 2 * i + 1];
                        alpha0 = (byte)(alpha0 / 2);
                        
                        if (alpha0 != 0)
                        {
                            red1 = destination[destinationOffset + 2 * i + 0];
                            alpha = destination[destinationOffset + 2 * i + 1];
                            
                            var exp = ((mask[maskOffset + i] * alpha0) / 255.0 / 255.0);
                            
                            // An opaque destination keeps alpha 255, and the source weight is used
                            // as is.
                            if (alpha != 255)
                            {
                                var minexp = (alpha / 255.0);
                                // Combined coverage of source and destination, later truncated to
                                // the stored alpha byte.
                                minexp = (minexp + exp) - (minexp * exp);
        
                                alpha = (byte)(minexp * 255);
                                // Source weight becomes its share of the new coverage; with
                                // destination alpha 0 it becomes 1.
                                exp = (exp / minexp);
                            }

                            var min = (1.0 - exp);
                            // Gray value mixed from destination and source with the adjusted
                            // weight.
                            red = (byte)((red1 * min) + (source[sourceOffset + 2 * i + 0] * exp));

                            // Value and updated alpha are written back to their two slots.
                            destination[destinationOffset + 2 * i + 0] = red;
                            destination[destinationOffset + 2 * i + 1] = alpha;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same gray+alpha blend, with every pixel taking one colour: alpha from bits 8-15 (halved
        /// once here), gray from bits 0-7.
        /// </summary>
        internal override void ReplacePartition(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            var alpha0 = (byte)(((color >> 8) & 255) / 2);
            var gray = (byte)((color >> 0) & 255);
            
            {
                byte red1, alpha, red;
                
                for (int i = 0; i < count; i++)
                {
                    if (mask[maskOffset + i] != 0)
                    {
                        // Because alpha0 is fixed for the call, either every masked pixel is
                        // blended or none is.
                        if (alpha0 != 0)
                        {
                            red1 = destination[destinationOffset + 2 * i + 0];
                            alpha = destination[destinationOffset + 2 * i + 1];

                            // Only the mask byte makes this weight differ between pixels.
                            var exp = ((mask[maskOffset + i] * alpha0) / 255.0 / 255.0);
                            if (alpha != 255)
                            {
                                var minexp = (alpha / 255.0);
                                minexp = (minexp + exp) - (minexp * exp);

                                alpha = (byte)(minexp * 255);
                                // A positive exp keeps the combined coverage positive, so this
                                // division is defined.
                                exp = (exp / minexp);
                            }

                            var min = (1.0 - exp);
                            red = (byte)((red1 * min) + (gray * exp));

                            // Stores the mixed gray value and the combined alpha in the pixel's
                            // two bytes.
                            destination[destinationOffset + 2 * i + 0] = red;
                            destination[destinationOffset + 2 * i + 1] = alpha;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// R,G,B,A source (4 bytes per pixel) onto an R,G,B destination (3 bytes per pixel). The
        /// destination has no alpha, so it is handled as an opaque background: no coverage step,
        /// and only colour bytes are written.
        /// </summary>
        internal override void EnableControl(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            {
                byte red1, green1, blue1, alpha0, red, green, blue;
                double exp, minexp;
                
                for (int i = 0; i < count; i++)
                {
                    if (mask[maskOffset + i] != 0)
                    {
                        // Source alpha from the fourth byte, halved.
                        alpha0 = source[sourceOffset + 4 * i + 3];
                        alpha0 = (byte)(alpha0 / 2);
                        
                        if (alpha0 != 0)
                        {
                            red = source[sourceOffset + 4 * i + 0];
                            green = source[sourceOffset + 4 * i + 1];
                            blue = source[sourceOffset + 4 * i + 2];
                            
                            // Destination pixels are 3 bytes wide, so they are indexed by 3*i
                            // while the source uses 4*i.
                            red1 = destination[destinationOffset + 3 * i + 0];
                            green1 = destination[destinationOffset + 3 * i + 1];
                            blue1 = destination[destinationOffset + 3 * i + 2];
                            
                            // Combined mask and alpha weight. Example: mask 255 and halved alpha
                            // 127 give about 0.498.
                            exp = ((mask[maskOffset + i] * alpha0) / 255.0 / 255.0);
                            minexp = (1.0 - exp);
                            
                            // Plain linear mix, because there is no destination alpha to rescale
                            // against.
                            blue1 = (byte)((blue1 * minexp) + (blue * exp));
                            green1 = (byte)((green1 * minexp) + (green * exp));
                            red1 = (byte)((red1 * minexp) + (red * exp));
                            
                            // Only the three colour bytes are stored.
                            destination[destinationOffset + 3 * i + 0] = red1;
                            destination[destinationOffset + 3 * i + 1] = green1;
                            destination[destinationOffset + 3 * i + 2] = blue1;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// One packed ARGB colour onto a 3-byte R,G,B destination. The colour's alpha is halved
        /// once and its channels are unpacked before the loop.
        /// </summary>
        internal override void EnableControl(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte red1, green1, blue1;
            var alpha0 = (byte)(((color >> 24) & 255) / 2);
            var red2 = (byte)((color >> 16) & 255);
            var green2 = (byte)((color >> 8) & 255);
            var blue2 = (byte)((color >> 0) & 255);
            {
                double exp, minexp;
                
                for (int i = 0; i < count; i++)
                {
                    if (mask[maskOffset + i] != 0)
                    {
                        // Fixed for the call: a colour alpha of 0 or 1 means nothing is written.
                        if (alpha0 != 0)
                        {
                            red1 = destination[destinationOffset + 3 * i + 0];
                            green1 = destination[destinationOffset + 3 * i + 1];
                            blue1 = destination[destinationOffset + 3 * i + 2];
                            
                            // Per-pixel weight from the mask byte and the halved colour alpha.
                            exp = ((mask[maskOffset + i] * alpha0) / 255.0 / 255.0);
                            minexp = (1.0 - exp);
                            
                            // Each channel is mixed linearly, since the destination carries no
                            // alpha.
                            blue1 = (byte)((blue1 * minexp) + (blue2 * exp));
                            green1 = (byte)((green1 * minexp) + (green2 * exp));
                            red1 = (byte)((red1 * minexp) + (red2 * exp));
                            
                            destination[destinationOffset + 3 * i + 0] = red1;
                            destination[destinationOffset + 3 * i + 1] = green1;
                            destination[destinationOffset + 3 * i + 2] = blue1;
                        }
                    }
                }
            }
        }
    }
}
