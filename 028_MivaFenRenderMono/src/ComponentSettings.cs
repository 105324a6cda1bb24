/*
 * Blends source pixels into a destination buffer in place, one pixel per loop step, under a
 * per-pixel coverage mask. Each colour channel becomes max(S·Da, D·Sa) + S·(255 − Da) + D·(255 −
 * Sa), the premultiplied lighten formula, and where the destination keeps alpha it becomes Sa + Da
 * − Sa·Da. CloseDevice works on 32-bit destinations (packed Int32 or four bytes), OpenToolbar on
 * three-byte destinations without alpha, OrderToolbar on one-byte destinations and
 * BatchBuildTemplate on two-byte value-plus-alpha destinations. Each has one overload that reads a
 * source array and one that takes a single packed Int32 colour. Every product uses (a·b + 255) >>
 * 8 as an 8-bit approximation of a·b/255. The class has no fields, so calls share no state and
 * need no order.
 */
using System;
using System.Linq;

namespace MivaFen.Render.Mono
{
    /// <summary>
    /// Holds no fields. Every method works only on the arrays and offsets passed in and writes its
    /// results back into the first array.
    /// </summary>
    internal class ComponentSettings : VectorInvoker
    {
        public ComponentSettings() { }

        /// <summary>
        /// Source and destination are packed Int32 pixels with alpha in bits 24–31 and three
        /// channels in bits 16–23, 8–15 and 0–7. previousName/idInstance address the destination,
        /// dataHeader/pathToken the source and reasonCount/parentAddress the coverage mask.
        /// variableCache is the pixel count, so all three arrays must hold that many entries past
        /// their offsets.
        /// </summary>
        internal override void CloseDevice(Int32[] previousName, Int32 idInstance, Int32 variableCache, Int32[] dataHeader, Int32 pathToken, Byte[] reasonCount, Int32 parentAddress)
        {
            Byte sofaData;
            Byte triangleAddress;
            Byte mapOffset;
            Byte transformData;

            Byte firstAdress;
            Byte reasonGroup;
            Byte reasonIndex;
            Byte reasonOwner;
            Byte reasonName;

            Byte algorithmObject;
            Byte outputPriority;
            Byte backlogStatus;

            Byte requestCacheIndex;

            for (Int32 i = 0; i < variableCache; i++)
            {
                // A mask byte of zero leaves this destination pixel untouched and skips all the
                // arithmetic below.
                if (reasonCount[parentAddress + i] != 0)
                {
                    transformData = (Byte)(dataHeader[pathToken + i] >> 24 & 0xFF);
                    mapOffset = (Byte)(dataHeader[pathToken + i] >> 16 & 0xFF);
                    triangleAddress = (Byte)(dataHeader[pathToken + i] >> 8 & 0xFF);
                    sofaData = (Byte)(dataHeader[pathToken + i] & 0xFF);

                    // Coverage scales only the source alpha here. At 255 the multiply is skipped
                    // because (a·255 + 255) >> 8 equals a anyway. Example: alpha 200 at coverage
                    // 128 gives (25600 + 255) >> 8 = 100.
                    if (reasonCount[parentAddress + i] < 255)
                        transformData = (Byte)((transformData * reasonCount[parentAddress + i] + 255) >> 8);

                    // A source alpha that is zero, or that coverage scales down to zero, cannot
                    // change the pixel, so the pixel is left as it was.
                    if (transformData != 0)
                    {
                        // Source channels are multiplied by the scaled source alpha, so the blend
                        // below works on premultiplied source values.
                        algorithmObject = (Byte)((mapOffset * transformData + 255) >> 8);
                        outputPriority = (Byte)((triangleAddress * transformData + 255) >> 8);
                        backlogStatus = (Byte)((sofaData * transformData + 255) >> 8);

                        // Unpacks the destination in the same bit layout as the source, alpha from
                        // the top byte.
                        firstAdress = (Byte)(previousName[idInstance + i] >> 24 & 0xFF);
                        reasonGroup = (Byte)(previousName[idInstance + i] >> 16 & 0xFF);
                        reasonIndex = (Byte)(previousName[idInstance + i] >> 8 & 0xFF);
                        reasonOwner = (Byte)(previousName[idInstance + i] & 0xFF);

                        // Destination channels are premultiplied by destination alpha the same
                        // way. triangleAddress is reused for the third channel because its source
                        // value was already folded into outputPriority above.
                        reasonName = (Byte)((reasonGroup * firstAdress + 255) >> 8);
                        requestCacheIndex = (Byte)((reasonIndex * firstAdress + 255) >> 8);
                        triangleAddress = (Byte)((reasonOwner * firstAdress + 255) >> 8);

                        // reasonNumber is 255 − Da and backlogIndex is 255 − Sa, the weights of
                        // the two non-overlap terms in the formula.
                        Byte reasonNumber = (Byte)(255 - firstAdress);
                        Byte backlogIndex = (Byte)(255 - transformData);

                        // Since + binds tighter than >>, the 255 rounding and the shift apply to
                        // the whole sum. Example with both alphas 255, source channel 200 and
                        // destination 100: both complements are 0, the max is 200·255 = 51000, and
                        // (51000 + 255) >> 8 = 200, the lighter channel.
                        reasonGroup = (Byte)((Math.Max(algorithmObject * firstAdress, reasonName * transformData) + algorithmObject * reasonNumber + reasonName * backlogIndex + 255 >> 8));
                        reasonIndex = (Byte)((Math.Max(outputPriority * firstAdress, requestCacheIndex * transformData) + outputPriority * reasonNumber + requestCacheIndex * backlogIndex + 255 >> 8));
                        reasonOwner = (Byte)((Math.Max(backlogStatus * firstAdress, triangleAddress * transformData) + backlogStatus * reasonNumber + triangleAddress * backlogIndex + 255 >> 8));
                        // New alpha is the union Sa + Da − Sa·Da. It comes after the channel lines
                        // because they still read the old firstAdress. Example: 128 and 128 give
                        // 256 − ((16384 + 255) >> 8) = 256 − 64 = 192.
                        firstAdress = (Byte)(transformData + firstAdress - (transformData * firstAdress + 255 >> 8));

                        // Repacks with alpha back in the top byte, the same layout that was
                        // unpacked above.
                        previousName[idInstance + i] = (Int32)((((Int32)firstAdress) << 24) + (((Int32)reasonGroup) << 16) + (((Int32)reasonIndex) << 8) + (Int32)reasonOwner);
                    }
                }
            }
        }

        /// <summary>
        /// Same blend, but the single packed colour in dataHeader is the source for every pixel,
        /// and pathToken/reasonCount now address the mask. The three colour bytes are unpacked once
        /// before the loop, while alpha is rebuilt on each step because coverage rescales it per
        /// pixel.
        /// </summary>
        internal override void CloseDevice(Int32[] previousName, Int32 idInstance, Int32 variableCache, Int32 dataHeader, Byte[] pathToken, Int32 reasonCount)
        {
            Byte firstAdress;
            Byte reasonGroup;
            Byte reasonIndex;
            Byte reasonOwner;
            Byte reasonName;

            Byte algorithmObject;
            Byte outputPriority;
            Byte backlogStatus;

            Byte requestCacheIndex;
            Byte reasonTemplate;

            Byte mapOffset = (Byte)(dataHeader >> 16 & 0xFF);
            Byte triangleAddress = (Byte)(dataHeader >> 8 & 0xFF);
            Byte sofaData = (Byte)(dataHeader & 0xFF);

            Byte transformData;
            for (Int32 i = 0; i < variableCache; i++)
            {
                if (pathToken[reasonCount + i] != 0)
                {
                    // Reloaded from the packed colour on each pixel, so one pixel's coverage
                    // scaling never carries into the next.
                    transformData = (Byte)(dataHeader >> 24 & 0xFF);

                    if (pathToken[reasonCount + i] < 255)
                        transformData = (Byte)((transformData * pathToken[reasonCount + i] + 255) >> 8);

                    if (transformData != 0)
                    {
                        algorithmObject = (Byte)((mapOffset * transformData + 255) >> 8);
                        outputPriority = (Byte)((triangleAddress * transformData + 255) >> 8);
                        backlogStatus = (Byte)((sofaData * transformData + 255) >> 8);

                        firstAdress = (Byte)(previousName[idInstance + i] >> 24 & 0xFF);
                        reasonGroup = (Byte)(previousName[idInstance + i] >> 16 & 0xFF);
                        reasonIndex = (Byte)(previousName[idInstance + i] >> 8 & 0xFF);
                        reasonOwner = (Byte)(previousName[idInstance + i] & 0xFF);

                        reasonName = (Byte)((reasonGroup * firstAdress + 255) >> 8);
                        requestCacheIndex = (Byte)((reasonIndex * firstAdress + 255) >> 8);
                        // A separate reasonTemplate is needed here. triangleAddress holds the
                        // solid colour and must survive for the pixels still to come.
                        reasonTemplate = (Byte)((reasonOwner * firstAdress + 255) >> 8);

                        Byte reasonNumber = (Byte)(255 - firstAdress);
                        Byte backlogIndex = (Byte)(255 - transformData);

                        // Same lighten channel formula as the array-source overload, built from
                        // the premultiplied solid colour and destination bytes.
                        reasonGroup = (Byte)((Math.Max(algorithmObject * firstAdress, reasonName * transformData) + algorithmObject * reasonNumber + reasonName * backlogIndex + 255 >> 8));
                        reasonIndex = (Byte)((Math.Max(outputPriority * firstAdress, requestCacheIndex * transformData) + outputPriority * reasonNumber + requestCacheIndex * backlogIndex + 255 >> 8));
                        reasonOwner = (Byte)((Math.Max(backlogStatus * firstAdress, reasonTemplate * transformData) + backlogStatus * reasonNumber + reasonTemplate * backlogIndex + 255 >> 8));
                        firstAdress = (Byte)(transformData + firstAdress - (transformData * firstAdress + 255 >> 8));

                        previousName[idInstance + i] = (Int32)((((Int32)firstAdress) << 24) + (((Int32)reasonGroup) << 16) + (((Int32)reasonIndex) << 8) + (Int32)reasonOwner);
                    }
                }
            }
        }

        /// <summary>
        /// Byte form of CloseDevice. Each pixel is four bytes with alpha at offset 3 and the
        /// channels at offsets 0–2, so pixel i starts at offset + 4·i in source and destination.
        /// The mask stays one byte per pixel.
        /// </summary>
        internal override void CloseDevice(Byte[] previousName, Int32 idInstance, Int32 variableCache, Byte[] dataHeader, Int32 pathToken, Byte[] reasonCount, Int32 parentAddress)
        {
            Byte sofaData;
            Byte triangleAddress;
            Byte mapOffset;
            Byte transformData;

            Byte firstAdress;
            Byte reasonGroup;
            Byte reasonIndex;
            Byte reasonOwner;
            Byte reasonName;

            Byte algorithmObject;
            Byte outputPriority;
            Byte backlogStatus;

            Byte requestCacheIndex;

            for (Int32 i = 0; i < variableCache; i++)
            {
                if (reasonCount[parentAddress + i] != 0)
                {
                    mapOffset = dataHeader[pathToken + 4 * i];
                    triangleAddress = dataHeader[pathToken + 4 * i + 1];
                    sofaData = dataHeader[pathToken + 4 * i + 2];
                    transformData = dataHeader[pathToken + 4 * i + 3];

                    // As in the Int32 form, only the source alpha is scaled by coverage.
                    if (reasonCount[parentAddress + i] < 255)
                        transformData = (Byte)((transformData * reasonCount[parentAddress + i] + 255) >> 8);

                    if (transformData != 0)
                    {
                        algorithmObject = (Byte)((mapOffset * transformData + 255) >> 8);
                        outputPriority = (Byte)((triangleAddress * transformData + 255) >> 8);
                        backlogStatus = (Byte)((sofaData * transformData + 255) >> 8);

                        // Destination bytes are read in the same order as the source, alpha last.
                        reasonGroup = previousName[idInstance + 4 * i];
                        reasonIndex = previousName[idInstance + 4 * i + 1];
                        reasonOwner = previousName[idInstance + 4 * i + 2];
                        firstAdress = previousName[idInstance + 4 * i + 3];

                        reasonName = (Byte)((reasonGroup * firstAdress + 255) >> 8);
                        requestCacheIndex = (Byte)((reasonIndex * firstAdress + 255) >> 8);
                        // triangleAddress is overwritten here as in the Int32 form, because its
                        // source value is no longer needed.
                        triangleAddress = (Byte)((reasonOwner * firstAdress + 255) >> 8);

                        Byte reasonNumber = (Byte)(255 - firstAdress);
                        Byte backlogIndex = (Byte)(255 - transformData);

                        reasonGroup = (Byte)((Math.Max(algorithmObject * firstAdress, reasonName * transformData) + algorithmObject * reasonNumber + reasonName * backlogIndex + 255 >> 8));
                        reasonIndex = (Byte)((Math.Max(outputPriority * firstAdress, requestCacheIndex * transformData) + outputPriority * reasonNumber + requestCacheIndex * backlogIndex + 255 >> 8));
                        reasonOwner = (Byte)((Math.Max(backlogStatus * firstAdress, triangleAddress * transformData) + backlogStatus * reasonNumber + triangleAddress * backlogIndex + 255 >> 8));
                        firstAdress = (Byte)(transformData + firstAdress - (transformData * firstAdress + 255 >> 8));

                        // Writes back in place, the channels at offsets 0–2 and the new alpha at
                        // offset 3.
                        previousName[idInstance + 4 * i] = reasonGroup;
                        previousName[idInstance + 4 * i + 1] = reasonIndex;
                        previousName[idInstance + 4 * i + 2] = reasonOwner;
                        previousName[idInstance + 4 * i + 3] = firstAdress;
                    }
                }
            }
        }

        /// <summary>
        /// Four-byte destination blended with one packed colour. Colour bits 16–23, 8–15 and 0–7
        /// pair with destination offsets 0, 1 and 2, and alpha bits 24–31 pair with offset 3. The
        /// colour bytes are unpacked once; alpha is rebuilt per pixel.
        /// </summary>
        internal override void CloseDevice(Byte[] previousName, Int32 idInstance, Int32 variableCache, Int32 dataHeader, Byte[] pathToken, Int32 reasonCount)
        {
            Byte firstAdress;
            Byte reasonGroup;
            Byte reasonIndex;
            Byte reasonOwner;
            Byte reasonName;

            Byte algorithmObject;
            Byte outputPriority;
            Byte backlogStatus;

            Byte requestCacheIndex;
            Byte reasonTemplate;

            Byte mapOffset = (Byte)(dataHeader >> 16 & 0xFF);
            Byte triangleAddress = (Byte)(dataHeader >> 8 & 0xFF);
            Byte sofaData = (Byte)(dataHeader & 0xFF);

            Byte transformData;
            for (Int32 i = 0; i < variableCache; i++)
            {
                if (pathToken[reasonCount + i] != 0)
                {
                    // Restores the unscaled alpha for each pixel before applying that pixel's
                    // coverage.
                    transformData = (Byte)(dataHeader >> 24 & 0xFF);

                    if (pathToken[reasonCount + i] < 255)
                        transformData = (Byte)((transformData * pathToken[reasonCount + i] + 255) >> 8);

                    if (transformData != 0)
                    {
                        algorithmObject = (Byte)((mapOffset * transformData + 255) >> 8);
                        outputPriority = (Byte)((triangleAddress * transformData + 255) >> 8);
                        backlogStatus = (Byte)((sofaData * transformData + 255) >> 8);

                        reasonGroup = previousName[idInstance + 4 * i];
                        reasonIndex = previousName[idInstance + 4 * i + 1];
                        reasonOwner = previousName[idInstance + 4 * i + 2];
                        firstAdress = previousName[idInstance + 4 * i + 3];

                        reasonName = (Byte)((reasonGroup * firstAdress + 255) >> 8);
                        requestCacheIndex = (Byte)((reasonIndex * firstAdress + 255) >> 8);
                        // reasonTemplate keeps triangleAddress intact for later pixels, as in the
                        // Int32 solid overload.
                        reasonTemplate = (Byte)((reasonOwner * firstAdress + 255) >> 8);

                        Byte reasonNumber = (Byte)(255 - firstAdress);
                        Byte backlogIndex = (Byte)(255 - transformData);

                        reasonGroup = (Byte)((Math.Max(algorithmObject * firstAdress, reasonName * transformData) + algorithmObject * reasonNumber + reasonName * backlogIndex + 255 >> 8));
                        reasonIndex = (Byte)((Math.Max(outputPriority * firstAdress, requestCacheIndex * transformData) + outputPriority * reasonNumber + requestCacheIndex * backlogIndex + 255 >> 8));
                        reasonOwner = (Byte)((Math.Max(backlogStatus * firstAdress, reasonTemplate * transformData) + backlogStatus * reasonNumber + reasonTemplate * backlogIndex + 255 >> 8));
                        firstAdress = (Byte)(transformData + firstAdress - (transformData * firstAdress + 255 >> 8));

                        previousName[idInstance + 4 * i] = reasonGroup;
                        previousName[idInstance + 4 * i + 1] = reasonIndex;
                        previousName[idInstance + 4 * i + 2] = reasonOwner;
                        previousName[idInstance + 4 * i + 3] = firstAdress;
                    }
                }
            }
        }

        /// <summary>
        /// Destination pixels are three bytes with no alpha (stride 3), while the source stays four
        /// bytes with alpha (stride 4). The destination counts as fully opaque through the constant
        /// firstAdress = 255, and no alpha is written back.
        /// </summary>
        internal override void OpenToolbar(Byte[] previousName, Int32 idInstance, Int32 variableCache, Byte[] dataHeader, Int32 pathToken, Byte[] reasonCount, Int32 parentAddress)
        {
            const Byte firstAdress = 255;

            for (Int32 i = 0; i < variableCache; i++)
            {
                if (reasonCount[parentAddress + i] != 0)
                {
                    Byte mapOffset = dataHeader[pathToken + 4 * i];
                    Byte triangleAddress = dataHeader[pathToken + 4 * i + 1];
                    Byte sofaData = dataHeader[pathToken + 4 * i + 2];
                    Byte transformData = dataHeader[pathToken + 4 * i + 3];

                    if (reasonCount[parentAddress + i] < 255)
                        transformData = (Byte)((transformData * reasonCount[parentAddress + i] + 255) >> 8);

                    if (transformData != 0)
                    {
                        Byte algorithmObject = (Byte)((mapOffset * transformData + 255) >> 8);
                        Byte outputPriority = (Byte)((triangleAddress * transformData + 255) >> 8);
                        Byte backlogStatus = (Byte)((sofaData * transformData + 255) >> 8);

                        Byte reasonGroup = previousName[idInstance + 3 * i];
                        Byte reasonIndex = previousName[idInstance + 3 * i + 1];
                        Byte reasonOwner = previousName[idInstance + 3 * i + 2];

                        // With firstAdress = 255 this premultiply leaves every byte as it is:
                        // (x·255 + 255) >> 8 = x, e.g. 128 gives 32895 >> 8 = 128.
                        Byte reasonName = (Byte)((reasonGroup * firstAdress + 255) >> 8);
                        Byte requestCacheIndex = (Byte)((reasonIndex * firstAdress + 255) >> 8);
                        Byte reasonTemplate = (Byte)((reasonOwner * firstAdress + 255) >> 8);

                        // reasonNumber is 0, so the S·(255 − Da) terms vanish and each channel
                        // reduces to max(S·255, D·Sa) + D·(255 − Sa).
                        Byte reasonNumber = (Byte)(255 - firstAdress);
                        Byte backlogIndex = (Byte)(255 - transformData);

                        reasonGroup = (Byte)((Math.Max(algorithmObject * firstAdress, reasonName * transformData) + algorithmObject * reasonNumber + reasonName * backlogIndex + 255 >> 8));
                        reasonIndex = (Byte)((Math.Max(outputPriority * firstAdress, requestCacheIndex * transformData) + outputPriority * reasonNumber + requestCacheIndex * backlogIndex + 255 >> 8));
                        reasonOwner = (Byte)((Math.Max(backlogStatus * firstAdress, reasonTemplate * transformData) + backlogStatus * reasonNumber + reasonTemplate * backlogIndex + 255 >> 8));

                        // Only the three channels are stored, because the destination format has
                        // no alpha byte.
                        previousName[idInstance + 3 * i] = reasonGroup;
                        previousName[idInstance + 3 * i + 1] = reasonIndex;
                        previousName[idInstance + 3 * i + 2] = reasonOwner;
                    }
                }
            }
        }
        /// <summary>
        /// Solid-colour form of the three-byte blend. As in the four-byte solid form, the colour
        /// bytes are unpacked once and only alpha is rebuilt and rescaled per pixel.
        /// </summary>
        internal override void OpenToolbar(Byte[] previousName, Int32 idInstance, Int32 variableCache, Int32 dataHeader, Byte[] pathToken, Int32 reasonCount)
        {
            const Byte firstAdress = 255;

            Byte mapOffset = (Byte)(dataHeader >> 16 & 0xFF);
            Byte triangleAddress = (Byte)(dataHeader >> 8 & 0xFF);
            Byte sofaData = (Byte)(dataHeader & 0xFF);
            for (Int32 i = 0; i < variableCache; i++)
            {
                if (pathToken[reasonCount + i] != 0)
                {
                    Byte transformData = (Byte)(dataHeader >> 24 & 0xFF);

                    if (pathToken[reasonCount + i] < 255)
                        transformData = (Byte)((transformData * pathToken[reasonCount + i] + 255) >> 8);

                    if (transformData != 0)
                    {
                        Byte algorithmObject = (Byte)((mapOffset * transformData + 255) >> 8);
                        Byte outputPriority = (Byte)((triangleAddress * transformData + 255) >> 8);
                        Byte backlogStatus = (Byte)((sofaData * transformData + 255) >> 8);

                        Byte reasonGroup = previousName[idInstance + 3 * i];
                        Byte reasonIndex = previousName[idInstance + 3 * i + 1];
                        Byte reasonOwner = previousName[idInstance + 3 * i + 2];

                        Byte reasonName = (Byte)((reasonGroup * firstAdress + 255) >> 8);
                        Byte requestCacheIndex = (Byte)((reasonIndex * firstAdress + 255) >> 8);
                        Byte reasonTemplate = (Byte)((reasonOwner * firstAdress + 255) >> 8);

                        Byte reasonNumber = (Byte)(255 - firstAdress);
                        Byte backlogIndex = (Byte)(255 - transformData);

                        reasonGroup = (Byte)((Math.Max(algorithmObject * firstAdress, reasonName * transformData) + algorithmObject * reasonNumber + reasonName * backlogIndex + 255 >> 8));
                        reasonIndex = (Byte)((Math.Max(outputPriority * firstAdress, requestCacheIndex * transformData) + outputPriority * reasonNumber + requestCacheIndex * backlogIndex + 255 >> 8));
                        reasonOwner = (Byte)((Math.Max(backlogStatus * firstAdress, reasonTemplate * transformData) + backlogStatus * reasonNumber + reasonTemplate * backlogIndex + 255 >> 8));

                        previousName[idInstance + 3 * i] = reasonGroup;
                        previousName[idInstance + 3 * i + 1] = reasonIndex;
                        previousName[idInstance + 3 * i + 2] = reasonOwner;
                    }
                }
            }
        }
        /// <summary>
        /// One byte per destination pixel, with opacity fixed at 255. The source is two bytes per
        /// pixel, a value then its alpha, so pixel i is read at pathToken + 2·i and 2·i + 1.
        /// </summary>
        internal override void OrderToolbar(Byte[] previousName, Int32 idInstance, Int32 variableCache, Byte[] dataHeader, Int32 pathToken, Byte[] reasonCount, Int32 parentAddress)
        {
            const Byte firstAdress = 255;

            for (Int32 i = 0; i < variableCache; i++)
            {
                if (reasonCount[parentAddress + i] != 0)
                {
                    Byte triangleAddress = dataHeader[pathToken + 2 * i];
                    Byte sofaData = dataHeader[pathToken + 2 * i + 1];

                    // sofaData is the source alpha in this layout, so it alone is scaled by
                    // coverage and tested for zero.
                    if (reasonCount[parentAddress + i] < 255)
                        sofaData = (Byte)((sofaData * reasonCount[parentAddress + i] + 255) >> 8);

                    if (sofaData != 0)
                    {
                        Byte outputPriority = (Byte)((triangleAddress * sofaData + 255) >> 8);

                        Byte reasonGroup = previousName[idInstance + i];

                        Byte requestCacheIndex = (Byte)((reasonGroup * firstAdress + 255) >> 8);

                        Byte reasonNumber = (Byte)(255 - firstAdress);
                        Byte backlogIndex = (Byte)(255 - sofaData);

                        // With reasonNumber 0 this is max(S·255, D·Sa) + D·(255 − Sa), shifted by
                        // 8. Example with a fully opaque S = 90 over D = 150: max(22950, 38250) +
                        // 0 + 255 = 38505, and 38505 >> 8 = 150.
                        reasonGroup = (Byte)((Math.Max(outputPriority * firstAdress, requestCacheIndex * sofaData) + outputPriority * reasonNumber + requestCacheIndex * backlogIndex + 255 >> 8));

                        previousName[idInstance + i] = reasonGroup;
                    }
                }
            }
        }
        /// <summary>
        /// The packed colour carries the value in bits 0–7 and its alpha in bits 8–15; higher bits
        /// are not read. The value is unpacked once, and the alpha is rebuilt per pixel.
        /// </summary>
        internal override void OrderToolbar(Byte[] previousName, Int32 idInstance, Int32 variableCache, Int32 dataHeader, Byte[] pathToken, Int32 reasonCount)
        {
            const Byte firstAdress = 255;

            Byte mapOffset = (Byte)(dataHeader & 0xFF);
            for (Int32 i = 0; i < variableCache; i++)
            {
                if (pathToken[reasonCount + i] != 0)
                {
                    Byte sofaData = (Byte)(dataHeader >> 8 & 0xFF);

                    if (pathToken[reasonCount + i] < 255)
                        sofaData = (Byte)((sofaData * pathToken[reasonCount + i] + 255) >> 8);

                    if (sofaData != 0)
                    {
                        Byte outputPriority = (Byte)((mapOffset * sofaData + 255) >> 8);

                        Byte reasonGroup = previousName[idInstance + i];

                        Byte requestCacheIndex = (Byte)((reasonGroup * firstAdress + 255) >> 8);

                        Byte reasonNumber = (Byte)(255 - firstAdress);
                        Byte backlogIndex = (Byte)(255 - sofaData);

                        reasonGroup = (Byte)((Math.Max(outputPriority * firstAdress, requestCacheIndex * sofaData) + outputPriority * reasonNumber + requestCacheIndex * backlogIndex + 255 >> 8));

                        previousName[idInstance + i] = reasonGroup;
                    }
                }
            }
        }
        /// <summary>
        /// Destination and source are both two bytes per pixel, a value followed by its alpha, at
        /// stride 2. The value is blended with the same max formula, and the destination alpha
        /// becomes the union of both alphas.
        /// </summary>
        internal override void BatchBuildTemplate(Byte[] previousName, Int32 idInstance, Int32 variableCache, Byte[] dataHeader, Int32 pathToken, Byte[] reasonCount, Int32 parentAddress)
        {
            Byte sofaData;
            Byte triangleAddress;

            Byte reasonGroup;
            Byte reasonIndex;
            Byte reasonName;

            Byte algorithmObject;

            for (Int32 i = 0; i < variableCache; i++)
            {
                if (reasonCount[parentAddress + i] != 0)
                {
                    triangleAddress = dataHeader[pathToken + 2 * i];
                    sofaData = dataHeader[pathToken + 2 * i + 1];

                    if (reasonCount[parentAddress + i] < 255)
                        sofaData = (Byte)((sofaData * reasonCount[parentAddress + i] + 255) >> 8);

                    if (sofaData != 0)
                    {
                        algorithmObject = (Byte)((triangleAddress * sofaData + 255) >> 8);

                        reasonGroup = previousName[idInstance + 2 * i];
                        reasonIndex = previousName[idInstance + 2 * i + 1];

                        // reasonIndex holds the destination alpha in this layout, so this
                        // premultiplies the destination value. The complement reasonNumber below
                        // uses that alpha as well.
                        reasonName = (Byte)((reasonGroup * reasonIndex + 255) >> 8);

                        Byte reasonNumber = (Byte)(255 - reasonIndex);
                        Byte backlogIndex = (Byte)(255 - sofaData);

                        reasonGroup = (Byte)((Math.Max(algorithmObject * reasonIndex, reasonName * sofaData) + algorithmObject * reasonNumber + reasonName * backlogIndex + 255 >> 8));
                        // Alpha is updated last because the value line above still needs the old
                        // destination alpha. Example: Sa 255 over Da 0 gives 255 + 0 − 0 = 255.
                        reasonIndex = (Byte)(sofaData + reasonIndex - (sofaData * reasonIndex + 255 >> 8));

                        previousName[idInstance + 2 * i] = reasonGroup;
                        previousName[idInstance + 2 * i + 1] = reasonIndex;
                    }
                }
            }
        }
        /// <summary>
        /// Solid-colour form: the value comes from bits 0–7 and the alpha from bits 8–15 of
        /// dataHeader. The alpha is re-read per pixel because coverage rescales it.
        /// </summary>
        internal override void BatchBuildTemplate(Byte[] previousName, Int32 idInstance, Int32 variableCache, Int32 dataHeader, Byte[] pathToken, Int32 reasonCount)
        {
            Byte reasonGroup;
            Byte reasonIndex;
            Byte sofaData;
            Byte reasonName;

            Byte mapOffset = (Byte)(dataHeader & 0xFF);
            for (Int32 i = 0; i < variableCache; i++)
            {
                if (pathToken[reasonCount + i] != 0)
                {
                    sofaData = (Byte)(dataHeader >> 8 & 0xFF);

                    if (pathToken[reasonCount + i] < 255)
                        sofaData = (Byte)((sofaData * pathToken[reasonCount + i] + 255) >> 8);

                    if (sofaData != 0)
                    {
                        Byte algorithmObject = (Byte)((mapOffset * sofaData + 255) >> 8);

                        reasonGroup = previousName[idInstance + 2 * i];
                        reasonIndex = previousName[idInstance + 2 * i + 1];

                        reasonName = (Byte)((reasonGroup * reasonIndex + 255) >> 8);

                        Byte reasonNumber = (Byte)(255 - reasonIndex);
                        Byte backlogIndex = (Byte)(255 - sofaData);

                        reasonGroup = (Byte)((Math.Max(algorithmObject * reasonIndex, reasonName * sofaData) + algorithmObject * reasonNumber + reasonName * backlogIndex + 255 >> 8));
                        reasonIndex = (Byte)(sofaData + reasonIndex - (sofaData * reasonIndex + 255 >> 8));

                        previousName[idInstance + 2 * i] = reasonGroup;
                        previousName[idInstance + 2 * i + 1] = reasonIndex;
                    }
                }
            }
        }
    }
}
