/*
 * Blends rows of source pixels into a destination buffer with the premultiplied soft-light
 * formula, one pixel at a time, scaling each source pixel by a matching byte in a coverage mask.
 * The four DisposeResource overloads handle packed 32-bit int buffers and 4-byte-per-pixel byte
 * buffers, each with either a per-pixel source or one solid packed colour. InsertBookmark writes
 * into a 3-byte-per-pixel destination that has no alpha and is treated as fully opaque. Each call
 * reads and writes only the pixels it is given, and the class uses no fields.
 */
using System;
using MivaFen.Graphics;
using MivaFen.Rendering;
namespace MivaFen.Render.Xamarin.iOS
{
    /// <summary>
    /// Subclass of ControlInfo whose overrides do all of the blending; the empty constructor sets
    /// nothing up.
    /// </summary>
    internal class BitmapProvider : ControlInfo
    {
        public BitmapProvider()
        {
        }
        /// <summary>
        /// Blends namesCount pixels of the int[] source starting at propStoreHeader into the int[]
        /// destination starting at lastUserData, using one mask byte per pixel from parentData at
        /// filterID. Both ints hold alpha in bits 24-31 followed by three colour bytes, and each
        /// result is packed back in that layout.
        /// </summary>
        internal override void DisposeResource(int[] keywordsAvailable, int lastUserData, int namesCount, int[] handlerCollection, int propStoreHeader, byte[] parentData, int filterID)
        {
            byte delegateContext;
            byte listenerContext;
            byte factoryContext;
            int registryTable;
            byte dialogCore;
            byte showValues;
            byte die;
            byte connection;
            // A namesCount of zero or less skips the loop, so nothing is written.
            for (registryTable = 0; registryTable < namesCount; registryTable++)
            {
                // A mask byte of 0 leaves the destination pixel exactly as it was.
                if (((parentData[filterID + registryTable] != 0)))
                {
                    // The source alpha byte is kept separately from the normalised values because
                    // it is needed again as a byte for the alpha union at the end.
                    connection = ((byte)(((handlerCollection[propStoreHeader + registryTable] >> 24) & 255)));
                    byte addin = ((byte)(((handlerCollection[propStoreHeader + registryTable] >> 16) & 255)));
                    dialogCore = ((byte)(((handlerCollection[propStoreHeader + registryTable] >> 8) & 255)));
                    showValues = ((byte)(((handlerCollection[propStoreHeader + registryTable]) & 255)));
                    // Dividing by 65025 (255 × 255) turns a channel byte times a mask byte into
                    // 0..1, so the source is scaled by coverage. For example, channel 51 under
                    // mask 255 gives 51 × 255 / 65025 = 0.2.
                    double solution = ((Convert.ToDouble(addin)) * parentData[filterID + registryTable]) / 65025;
                    double icon = ((Convert.ToDouble(dialogCore)) * parentData[filterID + registryTable]) / 65025;
                    double template = ((Convert.ToDouble(showValues)) * parentData[filterID + registryTable]) / 65025;
                    double target = ((Convert.ToDouble(connection)) * parentData[filterID + registryTable]) / 65025;
                    // target is the coverage-scaled source alpha; when it is 0 the pixel is left
                    // untouched.
                    if ((((target > 0))))
                    {
                        die = ((byte)(((keywordsAvailable[lastUserData + registryTable] >> 24) & 255)));
                        delegateContext = ((byte)(((keywordsAvailable[lastUserData + registryTable] >> 16) & 255)));
                        listenerContext = ((byte)(((keywordsAvailable[lastUserData + registryTable] >> 8) & 255)));
                        factoryContext = ((byte)(((keywordsAvailable[lastUserData + registryTable]) & 255)));
                        // Destination colours are divided only by 255 and not by the destination
                        // alpha, so the formulas treat them as already premultiplied.
                        double methodContext = (Convert.ToDouble(delegateContext)) / 255;
                        double connectionFactory = (Convert.ToDouble(listenerContext)) / 255;
                        double option = (Convert.ToDouble(factoryContext)) / 255;
                        // A destination alpha of 0 is read as 1/255 so that the divisions by
                        // stateContext in the blend formulas never divide by zero.
                        double stateContext = ((Convert.ToDouble(((die == 0) ? 1 : die)))) / 255;
                        if ((((parentData[filterID + registryTable] < 255))))
                        {
                            // The alpha byte is scaled by coverage, and (x + 255) >> 8
                            // approximates x / 255. For example, alpha 200 under mask 128 gives
                            // (25600 + 255) >> 8 = 100. Only the alpha union below uses this
                            // value, because the colour formulas already use target.
                            connection = (byte)((((connection * parentData[filterID + registryTable]) + 255) >> 8));
                        }

                        // First soft-light case, taken when the source channel is below half the
                        // source alpha; it darkens. With source 0.2, target 1, and destination
                        // 128/255 ≈ 0.502 at full alpha, the result is 0.502 × (1 + 0.498 × -0.6)
                        // ≈ 0.352.
                        if (((2 * solution) < target))
                        {
                            methodContext = (methodContext * (target + ((1 - (methodContext / stateContext)) * ((2 * solution) - target)))) + (solution * (1 - stateContext)) + (methodContext * (1 - target));
                        }

                        else if (((8 * methodContext) <= stateContext))
                        {
                            // Second case, taken when the source is at least half its alpha and
                            // the destination channel is at most one eighth of the destination
                            // alpha. With source 0.8, target 1, and destination 20/255 ≈ 0.078 at
                            // full alpha, the extra (3 - 8D/Da) factor gives 0.078 × 2.312 ≈
                            // 0.181.
                            methodContext = (methodContext * (target + ((1 - (methodContext / stateContext)) * ((2 * solution) - target)) * (3 - ((8 * methodContext) / stateContext)))) + (solution * (1 - stateContext)) + (methodContext * (1 - target));
                        }

                        else
                        {
                            // Third case lightens toward the square root of the destination's
                            // unpremultiplied value. With source 0.8, target 1, and destination
                            // 0.502 at full alpha, it gives 0.502 + (0.709 - 0.502) × 0.6 ≈ 0.626.
                            methodContext = (methodContext * target) + (((Math.Sqrt(((methodContext / stateContext)))) * stateContext) - methodContext) * ((2 * solution) - target) + (solution * (1 - stateContext)) + (methodContext * (1 - target));
                        }

                        // The same three-way choice is applied to the second colour channel, with
                        // its own source and destination values.
                        if (((2 * icon) < target))
                        {
                            connectionFactory = (connectionFactory * (target + ((1 - (connectionFactory / stateContext)) * ((2 * icon) - target)))) + (icon * (1 - stateContext)) + (connectionFactory * (1 - target));
                        }

                        else if (((8 * connectionFactory) <= stateContext))
                        {
                            connectionFactory = (connectionFactory * (target + ((1 - (connectionFactory / stateContext)) * ((2 * icon) - target)) * (3 - ((8 * connectionFactory) / stateContext)))) + (icon * (1 - stateContext)) + (connectionFactory * (1 - target));
                        }

                        else
                        {
                            connectionFactory = (connectionFactory * target) + (((Math.Sqrt(((connectionFactory / stateContext)))) * stateContext) - connectionFactory) * ((2 * icon) - target) + (icon * (1 - stateContext)) + (connectionFactory * (1 - target));
                        }

                        // The same three-way choice is applied to the third colour channel.
                        if (((2 * template) < target))
                        {
                            option = (option * (target + ((1 - (option / stateContext)) * ((2 * template) - target)))) + (template * (1 - stateContext)) + (option * (1 - target));
                        }

                        else if (((8 * option) <= stateContext))
                        {
                            option = (option * (target + ((1 - (option / stateContext)) * ((2 * template) - target)) * (3 - ((8 * option) / stateContext)))) + (template * (1 - stateContext)) + (option * (1 - target));
                        }

                        else
                        {
                            option = (option * target) + (((Math.Sqrt(((option / stateContext)))) * stateContext) - option) * ((2 * template) - target) + (template * (1 - stateContext)) + (option * (1 - target));
                        }

                        // Adding .5 before the byte cast rounds to the nearest value. For example,
                        // 0.352 × 255 = 89.8 becomes 90, and 0.626 × 255 = 159.6 becomes 160.
                        delegateContext = (byte)(((methodContext * 255) + .5));
                        listenerContext = (byte)(((connectionFactory * 255) + .5));
                        factoryContext = (byte)(((option * 255) + .5));
                        // The result alpha is the union a + b - ab/255, using the same shift
                        // approximation. For example, source 255 with destination 128 gives 383 -
                        // 128 = 255. A destination alpha of 0 yields the scaled source alpha
                        // unchanged.
                        die = (byte)((connection + die - (((connection * die) + 255) >> 8)));
                        // The pixel is repacked with alpha in the top byte and the three blended
                        // channels in their original positions.
                        keywordsAvailable[lastUserData + registryTable] = ((die << 24) + (delegateContext << 16) + (listenerContext << 8) + factoryContext);
                    }
                }
            }
        }
        /// <summary>
        /// Same blend, but the source is one solid colour packed in handlerCollection with alpha in
        /// bits 24-31. Its bytes are decoded once before the loop, while destination pixels come
        /// from the int[] and the mask from the byte[] at parentData.
        /// </summary>
        internal override void DisposeResource(int[] keywordsAvailable, int lastUserData, int namesCount, int handlerCollection, byte[] propStoreHeader, int parentData)
        {
            byte delegateContext;
            byte listenerContext;
            byte factoryContext;
            byte connectionContext;
            byte connection = ((byte)(((handlerCollection >> 24) & 255)));
            byte addin = ((byte)(((handlerCollection >> 16) & 255)));
            byte dialogCore = ((byte)(((handlerCollection >> 8) & 255)));
            byte showValues = ((byte)(((handlerCollection) & 255)));
            // die is the pixel index, used for both the destination offset and the mask offset.
            for (int die = 0; die < namesCount; die++)
            {
                if (((propStoreHeader[parentData + die] != 0)))
                {
                    // Only the mask byte varies per pixel here, so a mask of 255 applies the solid
                    // colour at full strength and smaller values fade it proportionally.
                    double solution = ((Convert.ToDouble(addin)) * propStoreHeader[parentData + die]) / 65025;
                    double icon = ((Convert.ToDouble(dialogCore)) * propStoreHeader[parentData + die]) / 65025;
                    double template = ((Convert.ToDouble(showValues)) * propStoreHeader[parentData + die]) / 65025;
                    double target = ((Convert.ToDouble(connection)) * propStoreHeader[parentData + die]) / 65025;
                    if ((((target > 0))))
                    {
                        // In this overload delegateContext holds the destination alpha, and
                        // listenerContext, factoryContext and connectionContext hold the three
                        // colour bytes in descending bit order.
                        delegateContext = ((byte)(((keywordsAvailable[lastUserData + die] >> 24) & 255)));
                        listenerContext = ((byte)(((keywordsAvailable[lastUserData + die] >> 16) & 255)));
                        factoryContext = ((byte)(((keywordsAvailable[lastUserData + die] >> 8) & 255)));
                        connectionContext = ((byte)(((keywordsAvailable[lastUserData + die]) & 255)));
                        double methodContext = (Convert.ToDouble(listenerContext)) / 255;
                        double connectionFactory = (Convert.ToDouble(factoryContext)) / 255;
                        double option = (Convert.ToDouble(connectionContext)) / 255;
                        // As in the first overload, a zero destination alpha becomes 1/255 to keep
                        // the divisions defined.
                        double stateContext = ((Convert.ToDouble(((delegateContext == 0) ? 1 : delegateContext)))) / 255;
                        if ((((propStoreHeader[parentData + die] < 255))))
                        {
                            // This overwrites connection, the shared source alpha, for this pixel
                            // only. It is decoded again from handlerCollection once the pixel has
                            // been written, so later pixels start from the original colour's alpha.
                            connection = (byte)(((connection * propStoreHeader[parentData + die]) + 255) >> 8);
                        }

                        // The same three soft-light cases as in the per-pixel overload, chosen
                        // separately for each channel.
                        if (((2 * solution) < target))
                        {
                            methodContext = (methodContext * (target + ((1 - (methodContext / stateContext)) * ((2 * solution) - target)))) + (solution * (1 - stateContext)) + (methodContext * (1 - target));
                        }

                        else if (((8 * methodContext) <= stateContext))
                        {
                            methodContext = (methodContext * (target + ((1 - (methodContext / stateContext)) * ((2 * solution) - target)) * (3 - ((8 * methodContext) / stateContext)))) + (solution * (1 - stateContext)) + (methodContext * (1 - target));
                        }

                        else
                        {
                            methodContext = (methodContext * target) + (((Math.Sqrt(((methodContext / stateContext)))) * stateContext) - methodContext) * ((2 * solution) - target) + (solution * (1 - stateContext)) + (methodContext * (1 - target));
                        }

                        if (((2 * icon) < target))
                        {
                            connectionFactory = (connectionFactory * (target + ((1 - (connectionFactory / stateContext)) * ((2 * icon) - target)))) + (icon * (1 - stateContext)) + (connectionFactory * (1 - target));
                        }

                        else if (((8 * connectionFactory) <= stateContext))
                        {
                            connectionFactory = (connectionFactory * (target + ((1 - (connectionFactory / stateContext)) * ((2 * icon) - target)) * (3 - ((8 * connectionFactory) / stateContext)))) + (icon * (1 - stateContext)) + (connectionFactory * (1 - target));
                        }

                        else
                        {
                            connectionFactory = (connectionFactory * target) + (((Math.Sqrt(((connectionFactory / stateContext)))) * stateContext) - connectionFactory) * ((2 * icon) - target) + (icon * (1 - stateContext)) + (connectionFactory * (1 - target));
                        }

                        if (((2 * template) < target))
                        {
                            option = (option * (target + ((1 - (option / stateContext)) * ((2 * template) - target)))) + (template * (1 - stateContext)) + (option * (1 - target));
                        }

                        else if (((8 * option) <= stateContext))
                        {
                            option = (option * (target + ((1 - (option / stateContext)) * ((2 * template) - target)) * (3 - ((8 * option) / stateContext)))) + (template * (1 - stateContext)) + (option * (1 - target));
                        }

                        else
                        {
                            option = (option * target) + (((Math.Sqrt(((option / stateContext)))) * stateContext) - option) * ((2 * template) - target) + (template * (1 - stateContext)) + (option * (1 - target));
                        }

                        // Each result is rounded to the nearest byte by adding .5 before
                        // truncation.
                        listenerContext = (byte)((methodContext * 255) + .5);
                        factoryContext = (byte)((connectionFactory * 255) + .5);
                        connectionContext = (byte)((option * 255) + .5);
                        // Alpha union of the coverage-scaled source alpha and the destination
                        // alpha, approximating the division by 255 with a shift.
                        delegateContext = (byte)(connection + delegateContext - (((connection * delegateContext) + 255) >> 8));
                        keywordsAvailable[lastUserData + die] = ((delegateContext << 24) + (listenerContext << 16) + (factoryContext << 8) + connectionContext);
                        connection = ((byte)(((handlerCollection >> 24) & 255)));
                    }
                }
            }

        }
        /// <summary>
        /// Byte-buffer form of the per-pixel blend, where every pixel takes 4 bytes: channels at
        /// offsets 0-2 and alpha at offset 3. lastUserData and propStoreHeader are byte offsets,
        /// pixel i sits 4 × i bytes past them, and the mask still has one byte per pixel.
        /// </summary>
        internal override void DisposeResource(byte[] keywordsAvailable, int lastUserData, int namesCount, byte[] handlerCollection, int propStoreHeader, byte[] parentData, int filterID)
        {
            byte delegateContext;
            byte listenerContext;
            byte factoryContext;
            byte connectionContext;
            int registryTable;
            byte dialogCore;
            byte showValues;
            byte connection;
            for (registryTable = 0; registryTable < namesCount; registryTable++)
            {
                if (((parentData[filterID + registryTable] != 0)))
                {
                    // Source byte k is blended into destination byte k for k = 0..2, so both
                    // buffers must use the same channel order.
                    byte addin = handlerCollection[propStoreHeader + 4 * registryTable];
                    dialogCore = handlerCollection[propStoreHeader + 4 * registryTable + 1];
                    showValues = handlerCollection[propStoreHeader + 4 * registryTable + 2];
                    // connection is read again from the source for every pixel, so reducing it
                    // below does not carry over to the next pixel.
                    connection = handlerCollection[propStoreHeader + 4 * registryTable + 3];
                    double solution = ((Convert.ToDouble(addin)) * parentData[filterID + registryTable]) / 65025;
                    double icon = ((Convert.ToDouble(dialogCore)) * parentData[filterID + registryTable]) / 65025;
                    double template = ((Convert.ToDouble(showValues)) * parentData[filterID + registryTable]) / 65025;
                    double target = ((Convert.ToDouble(connection)) * parentData[filterID + registryTable]) / 65025;
                    if ((((target > 0))))
                    {
                        listenerContext = keywordsAvailable[lastUserData + 4 * registryTable];
                        factoryContext = keywordsAvailable[lastUserData + 4 * registryTable + 1];
                        connectionContext = keywordsAvailable[lastUserData + 4 * registryTable + 2];
                        delegateContext = keywordsAvailable[lastUserData + 4 * registryTable + 3];
                        double methodContext = (Convert.ToDouble(listenerContext)) / 255;
                        double connectionFactory = (Convert.ToDouble(factoryContext)) / 255;
                        double option = (Convert.ToDouble(connectionContext)) / 255;
                        // A zero destination alpha at byte 3 becomes 1/255 so the formulas never
                        // divide by zero.
                        double stateContext = ((Convert.ToDouble(((delegateContext == 0) ? 1 : delegateContext)))) / 255;
                        if ((((parentData[filterID + registryTable] < 255))))
                        {
                            // The coverage-scaled alpha byte feeds only the alpha union; for
                            // example, 200 under mask 128 gives 100.
                            connection = (byte)(((connection * parentData[filterID + registryTable]) + 255) >> 8);
                        }

                        // Same three soft-light cases as the int-buffer overloads, applied to the
                        // first byte of the pixel.
                        if (((2 * solution) < target))
                        {
                            methodContext = (methodContext * (target + ((1 - (methodContext / stateContext)) * ((2 * solution) - target)))) + (solution * (1 - stateContext)) + (methodContext * (1 - target));
                        }

                        else if (((8 * methodContext) <= stateContext))
                        {
                            methodContext = (methodContext * (target + ((1 - (methodContext / stateContext)) * ((2 * solution) - target)) * (3 - ((8 * methodContext) / stateContext)))) + (solution * (1 - stateContext)) + (methodContext * (1 - target));
                        }

                        else
                        {
                            methodContext = (methodContext * target) + (((Math.Sqrt(((methodContext / stateContext)))) * stateContext) - methodContext) * ((2 * solution) - target) + (solution * (1 - stateContext)) + (methodContext * (1 - target));
                        }

                        if (((2 * icon) < target))
                        {
                            connectionFactory = (connectionFactory * (target + ((1 - (connectionFactory / stateContext)) * ((2 * icon) - target)))) + (icon * (1 - stateContext)) + (connectionFactory * (1 - target));
                        }

                        else if (((8 * connectionFactory) <= stateContext))
                        {
                            connectionFactory = (connectionFactory * (target + ((1 - (connectionFactory / stateContext)) * ((2 * icon) - target)) * (3 - ((8 * connectionFactory) / stateContext)))) + (icon * (1 - stateContext)) + (connectionFactory * (1 - target));
                        }

                        else
                        {
                            connectionFactory = (connectionFactory * target) + (((Math.Sqrt(((connectionFactory / stateContext)))) * stateContext) - connectionFactory) * ((2 * icon) - target) + (icon * (1 - stateContext)) + (connectionFactory * (1 - target));
                        }

                        if (((2 * template) < target))
                        {
                            option = (option * (target + ((1 - (option / stateContext)) * ((2 * template) - target)))) + (template * (1 - stateContext)) + (option * (1 - target));
                        }

                        else if (((8 * option) <= stateContext))
                        {
                            option = (option * (target + ((1 - (option / stateContext)) * ((2 * template) - target)) * (3 - ((8 * option) / stateContext)))) + (template * (1 - stateContext)) + (option * (1 - target));
                        }

                        else
                        {
                            option = (option * target) + (((Math.Sqrt(((option / stateContext)))) * stateContext) - option) * ((2 * template) - target) + (template * (1 - stateContext)) + (option * (1 - target));
                        }

                        // Results are rounded to the nearest byte before being stored back.
                        listenerContext = (byte)(((methodContext * 255) + .5));
                        factoryContext = (byte)(((connectionFactory * 255) + .5));
                        connectionContext = (byte)(((option * 255) + .5));
                        delegateContext = (byte)((connection + delegateContext - (((connection * delegateContext) + 255) >> 8)));
                        // Written back in the same byte order they were read, with alpha last.
                        keywordsAvailable[lastUserData + 4 * registryTable] = listenerContext;
                        keywordsAvailable[lastUserData + 4 * registryTable + 1] = factoryContext;
                        keywordsAvailable[lastUserData + 4 * registryTable + 2] = connectionContext;
                        keywordsAvailable[lastUserData + 4 * registryTable + 3] = delegateContext;
                    }
                }
            }
        }
        /// <summary>
        /// Byte-buffer form with one solid colour packed in an int. The int's top byte is alpha,
        /// bits 16-23 blend into destination byte 0, bits 8-15 into byte 1, and the low byte into
        /// byte 2. The destination uses 4 bytes per pixel with alpha at offset 3.
        /// </summary>
        internal override void DisposeResource(byte[] keywordsAvailable, int lastUserData, int namesCount, int handlerCollection, byte[] propStoreHeader, int parentData)
        {
            byte delegateContext;
            byte listenerContext;
            byte factoryContext;
            byte connectionContext;
            byte connection = ((byte)(((handlerCollection >> 24) & 255)));
            byte addin = ((byte)(((handlerCollection >> 16) & 255)));
            byte dialogCore = ((byte)(((handlerCollection >> 8) & 255)));
            byte showValues = ((byte)(((handlerCollection) & 255)));
            for (int die = 0; die < namesCount; die++)
            {
                if (((propStoreHeader[parentData + die] != 0)))
                {
                    // Only the mask byte varies from pixel to pixel, so these four values are
                    // recomputed from the same colour bytes each time.
                    double solution = ((Convert.ToDouble(addin)) * propStoreHeader[parentData + die]) / 65025;
                    double icon = ((Convert.ToDouble(dialogCore)) * propStoreHeader[parentData + die]) / 65025;
                    double template = ((Convert.ToDouble(showValues)) * propStoreHeader[parentData + die]) / 65025;
                    double target = ((Convert.ToDouble(connection)) * propStoreHeader[parentData + die]) / 65025;
                    if ((((target > 0))))
                    {
                        // Destination pixel die starts 4 × die bytes past lastUserData.
                        listenerContext = keywordsAvailable[lastUserData + 4 * die];
                        factoryContext = keywordsAvailable[lastUserData + 4 * die + 1];
                        connectionContext = keywordsAvailable[lastUserData + 4 * die + 2];
                        delegateContext = keywordsAvailable[lastUserData + 4 * die + 3];
                        double methodContext = (Convert.ToDouble(listenerContext)) / 255;
                        double connectionFactory = (Convert.ToDouble(factoryContext)) / 255;
                        double option = (Convert.ToDouble(connectionContext)) / 255;
                        double stateContext = ((Convert.ToDouble(((delegateContext == 0) ? 1 : delegateContext)))) / 255;
                        if ((((propStoreHeader[parentData + die] < 255))))
                        {
                            // As in the int-buffer solid-colour overload, connection is
                            // overwritten here and decoded again after the pixel is written.
                            connection = (byte)(((connection * propStoreHeader[parentData + die]) + 255) >> 8);
                        }

                        // Same three soft-light cases, chosen separately for each channel.
                        if (((2 * solution) < target))
                        {
                            methodContext = (methodContext * (target + ((1 - (methodContext / stateContext)) * ((2 * solution) - target)))) + (solution * (1 - stateContext)) + (methodContext * (1 - target));
                        }

                        else if (((8 * methodContext) <= stateContext))
                        {
                            methodContext = (methodContext * (target + ((1 - (methodContext / stateContext)) * ((2 * solution) - target)) * (3 - ((8 * methodContext) / stateContext)))) + (solution * (1 - stateContext)) + (methodContext * (1 - target));
                        }

                        else
                        {
                            methodContext = (methodContext * target) + (((Math.Sqrt(((methodContext / stateContext)))) * stateContext) - methodContext) * ((2 * solution) - target) + (solution * (1 - stateContext)) + (methodContext * (1 - target));
                        }

                        if (((2 * icon) < target))
                        {
                            connectionFactory = (connectionFactory * (target + ((1 - (connectionFactory / stateContext)) * ((2 * icon) - target)))) + (icon * (1 - stateContext)) + (connectionFactory * (1 - target));
                        }

                        else if (((8 * connectionFactory) <= stateContext))
                        {
                            connectionFactory = (connectionFactory * (target + ((1 - (connectionFactory / stateContext)) * ((2 * icon) - target)) * (3 - ((8 * connectionFactory) / stateContext)))) + (icon * (1 - stateContext)) + (connectionFactory * (1 - target));
                        }

                        else
                        {
                            connectionFactory = (connectionFactory * target) + (((Math.Sqrt(((connectionFactory / stateContext)))) * stateContext) - connectionFactory) * ((2 * icon) - target) + (icon * (1 - stateContext)) + (connectionFactory * (1 - target));
                        }

                        if (((2 * template) < target))
                        {
                            option = (option * (target + ((1 - (option / stateContext)) * ((2 * template) - target)))) + (template * (1 - stateContext)) + (option * (1 - target));
                        }

                        else if (((8 * option) <= stateContext))
                        {
                            option = (option * (target + ((1 - (option / stateContext)) * ((2 * template) - target)) * (3 - ((8 * option) / stateContext)))) + (template * (1 - stateContext)) + (option * (1 - target));
                        }

                        else
                        {
                            option = (option * target) + (((Math.Sqrt(((option / stateContext)))) * stateContext) - option) * ((2 * template) - target) + (template * (1 - stateContext)) + (option * (1 - target));
                        }

                        // Rounded to the nearest byte before being written back.
                        listenerContext = (byte)(((methodContext * 255) + .5));
                        factoryContext = (byte)(((connectionFactory * 255) + .5));
                        connectionContext = (byte)(((option * 255) + .5));
                        // Alpha union of the coverage-scaled source alpha and the destination
                        // alpha, stored at byte 3.
                        delegateContext = (byte)((connection + delegateContext - (((connection * delegateContext) + 255) >> 8)));
                        keywordsAvailable[lastUserData + 4 * die] = listenerContext;
                        keywordsAvailable[lastUserData + 4 * die + 1] = factoryContext;
                        keywordsAvailable[lastUserData + 4 * die + 2] = connectionContext;
                        keywordsAvailable[lastUserData + 4 * die + 3] = delegateContext;
                        connection = ((byte)(((handlerCollection >> 24) & 255)));
                    }
                }
            }

        }
        /// <summary>
        /// Soft-light blend into a destination with 3 bytes per pixel and no alpha, from a source
        /// with 4 bytes per pixel and alpha at offset 3, masked by one byte per pixel. Only the
        /// three colour bytes are written back, so the destination stays opaque.
        /// </summary>
        internal override void InsertBookmark(byte[] keywordsAvailable, int lastUserData, int namesCount, byte[] handlerCollection, int propStoreHeader, byte[] parentData, int filterID)
        {
            byte connection;
            byte addin;
            byte dialogCore;
            int showValues;
            byte die;
            byte delegateContext;
            byte listenerContext;
            byte factoryContext;
            // showValues is the pixel index here, stepping 4 bytes in the source, 3 in the
            // destination and 1 in the mask.
            for (showValues = 0; showValues < namesCount; showValues++)
            {
                if (((parentData[filterID + showValues] != 0)))
                {
                    byte solution = handlerCollection[propStoreHeader + 4 * showValues];
                    addin = handlerCollection[propStoreHeader + 4 * showValues + 1];
                    dialogCore = handlerCollection[propStoreHeader + 4 * showValues + 2];
                    connection = handlerCollection[propStoreHeader + 4 * showValues + 3];
                    double icon = ((Convert.ToDouble(solution)) * parentData[filterID + showValues]) / 65025;
                    double template = ((Convert.ToDouble(addin)) * parentData[filterID + showValues]) / 65025;
                    double target = ((Convert.ToDouble(dialogCore)) * parentData[filterID + showValues]) / 65025;
                    // In this method yamlDictionary holds the coverage-scaled source alpha, and
                    // icon, template and target are the three scaled source colours.
                    double yamlDictionary = ((Convert.ToDouble(connection)) * parentData[filterID + showValues]) / 65025;
                    // A zero scaled source alpha leaves the three destination bytes unchanged.
                    if ((((yamlDictionary > 0))))
                    {
                        // Destination pixel i starts 3 × i bytes past lastUserData.
                        die = keywordsAvailable[lastUserData + 3 * showValues];
                        delegateContext = keywordsAvailable[lastUserData + 3 * showValues + 1];
                        listenerContext = keywordsAvailable[lastUserData + 3 * showValues + 2];
                        // The missing destination alpha is taken as 255, so stateContext is
                        // exactly 1, and the zero check on the next lines never applies.
                        factoryContext = 255;
                        double methodContext = (Convert.ToDouble(die)) / 255;
                        double connectionFactory = (Convert.ToDouble(delegateContext)) / 255;
                        double option = (Convert.ToDouble(listenerContext)) / 255;
                        double stateContext = ((Convert.ToDouble(((factoryContext == 0) ? 1 : factoryContext)))) / 255;
                        if ((((parentData[filterID + showValues] < 255))))
                        {
                            connection = (byte)(((connection * parentData[filterID + showValues]) + 255) >> 8);
                        }

                        // Because the destination alpha is 1, the source × (1 - Da) terms are
                        // zero, so each result depends only on the destination, the source channel
                        // and its alpha. With source 0.2, alpha 1 and destination 0.502, this
                        // first case gives about 0.352.
                        if (((2 * icon) < yamlDictionary))
                        {
                            methodContext = (methodContext * (yamlDictionary + ((1 - (methodContext / stateContext)) * ((2 * icon) - yamlDictionary)))) + (icon * (1 - stateContext)) + (methodContext * (1 - yamlDictionary));
                        }

                        else if (((8 * methodContext) <= stateContext))
                        {
                            // Second case, taken when the source is at least half its alpha and
                            // the destination is at most 1/8; for example, destination 0.078 with
                            // source 0.8 gives about 0.181.
                            methodContext = (methodContext * (yamlDictionary + ((1 - (methodContext / stateContext)) * ((2 * icon) - yamlDictionary)) * (3 - ((8 * methodContext) / stateContext)))) + (icon * (1 - stateContext)) + (methodContext * (1 - yamlDictionary));
                        }

                        else
                        {
                            // Third case lightens using the square root of the destination; for
                            // example, destination 0.502 with source 0.8 gives about 0.626.
                            methodContext = (methodContext * yamlDictionary) + (((Math.Sqrt(((methodContext / stateContext)))) * stateContext) - methodContext) * ((2 * icon) - yamlDictionary) + (icon * (1 - stateContext)) + (methodContext * (1 - yamlDictionary));
                        }

                        // The same case choice is applied to the second colour byte.
                        if (((2 * template) < yamlDictionary))
                        {
                            connectionFactory = (connectionFactory * (yamlDictionary + ((1 - (connectionFactory / stateContext)) * ((2 * template) - yamlDictionary)))) + (template * (1 - stateContext)) + (connectionFactory * (1 - yamlDictionary));
                        }

                        else if (((8 * connectionFactory) <= stateContext))
                        {
                            connectionFactory = (connectionFactory * (yamlDictionary + ((1 - (connectionFactory / stateContext)) * ((2 * template) - yamlDictionary)) * (3 - ((8 * connectionFactory) / stateContext)))) + (template * (1 - stateContext)) + (connectionFactory * (1 - yamlDictionary));
                        }

                        else
                        {
                            connectionFactory = (connectionFactory * yamlDictionary) + (((Math.Sqrt(((connectionFactory / stateContext)))) * stateContext) - connectionFactory) * ((2 * template) - yamlDictionary) + (template * (1 - stateContext)) + (connectionFactory * (1 - yamlDictionary));
                        }

                        // The same case choice is applied to the third colour byte.
                        if (((2 * target) < yamlDictionary))
                        {
                            option = (option * (yamlDictionary + ((1 - (option / stateContext)) * ((2 * target) - yamlDictionary)))) + (target * (1 - stateContext)) + (option * (1 - yamlDictionary));
                        }

                        else if (((8 * option) <= stateContext))
                        {
                            option = (option * (yamlDictionary + ((1 - (option / stateContext)) * ((2 * target) - yamlDictionary)) * (3 - ((8 * option) / stateContext)))) + (target * (1 - stateContext)) + (option * (1 - yamlDictionary));
                        }

                        else
                        {
                            option = (option * yamlDictionary) + (((Math.Sqrt(((option / stateContext)))) * stateContext) - option) * ((2 * target) - yamlDictionary) + (target * (1 - stateContext)) + (option * (1 - yamlDictionary));
                        }
                        // Rounded to the nearest byte; 0.626 × 255 + .5 truncates to 160.
                        die = (byte)(((methodContext * 255) + .5));
                        delegateContext = (byte)(((connectionFactory * 255) + .5));
                        listenerContext = (byte)(((option * 255) + .5));
                        // Only three bytes are stored per pixel, and no alpha is computed for this
                        // destination.
                        keywordsAvailable[lastUserData + 3 * showValues] = die;
                        keywordsAvailable[lastUserData + 3 * showValues + 1] = delegateContext;
                        keywordsAvailable[lastUserData + 3 * showValues + 2] = listenerContext;
                    }
                }
            }

        }
    }
}
