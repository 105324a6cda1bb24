/*
 * Blends source pixels into a destination buffer in place with the screen formula on premultiplied
 * values. Each channel becomes S + D − S·D and, where the destination keeps alpha, alpha becomes
 * Sa + Da − Sa·Da. CloseDevice handles 32-bit destinations (packed Int32, or four bytes with alpha
 * last), OpenToolbar three-byte destinations without alpha, and OrderToolbar one-byte
 * destinations, each with an array-source and a single-packed-colour overload. A per-pixel mask
 * byte scales every source byte, colour and alpha alike, before the blend. Products use (a·b +
 * 255) >> 8 as an 8-bit approximation of a·b/255, and the class keeps no fields, so calls are
 * independent.
 */
using System;

namespace MivaFen.Render.Mono
{
    /// <summary>
    /// Stateless: each method reads and writes only the arrays and offsets it receives.
    /// </summary>
    internal class GroupToken : VectorInvoker
    {
        public GroupToken() { }

        /// <summary>
        /// Packed Int32 pixels with alpha in bits 24–31. The arguments are the destination array
        /// and offset, the pixel count, the source array and offset, and the mask array and offset,
        /// each indexed as offset + i.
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
                if (reasonCount[parentAddress + i] != 0)
                {
                    transformData = (Byte)(dataHeader[pathToken + i] >> 24 & 0xFF);
                    mapOffset = (Byte)(dataHeader[pathToken + i] >> 16 & 0xFF);
                    triangleAddress = (Byte)(dataHeader[pathToken + i] >> 8 & 0xFF);
                    sofaData = (Byte)(dataHeader[pathToken + i] & 0xFF);

                    // A coverage below 255 scales all four source bytes, not just alpha. Example:
                    // channel 255 at coverage 64 gives (16320 + 255) >> 8 = 64.
                    if (reasonCount[parentAddress + i] < 255)
                    {
                        mapOffset = (Byte)((mapOffset * reasonCount[parentAddress + i] + 255) >> 8);
                        triangleAddress = (Byte)((triangleAddress * reasonCount[parentAddress + i] + 255) >> 8);
                        sofaData = (Byte)((sofaData * reasonCount[parentAddress + i] + 255) >> 8);
                        transformData = (Byte)((transformData * reasonCount[parentAddress + i] + 255) >> 8);
                    }

                    // When the scaled alpha is zero the destination pixel is left unchanged.
                    if (transformData != 0)
                    {
                        // Source channels are multiplied by the scaled alpha, on top of the
                        // coverage scaling above.
                        algorithmObject = (Byte)((mapOffset * transformData + 255) >> 8);
                        outputPriority = (Byte)((triangleAddress * transformData + 255) >> 8);
                        backlogStatus = (Byte)((sofaData * transformData + 255) >> 8);

                        firstAdress = (Byte)(previousName[idInstance + i] >> 24 & 0xFF);
                        reasonGroup = (Byte)(previousName[idInstance + i] >> 16 & 0xFF);
                        reasonIndex = (Byte)(previousName[idInstance + i] >> 8 & 0xFF);
                        reasonOwner = (Byte)(previousName[idInstance + i] & 0xFF);

                        // Destination channels are premultiplied by destination alpha.
                        // triangleAddress is reused for the third channel because its source value
                        // already went into outputPriority.
                        reasonName = (Byte)((reasonGroup * firstAdress + 255) >> 8);
                        requestCacheIndex = (Byte)((reasonIndex * firstAdress + 255) >> 8);
                        triangleAddress = (Byte)((reasonOwner * firstAdress + 255) >> 8);

                        // Screen formula per channel. Example: 128 and 128 give 256 − ((16384 +
                        // 255) >> 8) = 256 − 64 = 192. With S = 0 it returns D, since (0 + 255) >>
                        // 8 is 0.
                        reasonGroup = (Byte)(algorithmObject + reasonName - (algorithmObject * reasonName + 255 >> 8));
                        reasonIndex = (Byte)(outputPriority + requestCacheIndex - (outputPriority * requestCacheIndex + 255 >> 8));
                        reasonOwner = (Byte)(backlogStatus + triangleAddress - (backlogStatus * triangleAddress + 255 >> 8));
                        // Alpha union is computed after the channels because they still need the
                        // old firstAdress.
                        firstAdress = (Byte)(transformData + firstAdress - (transformData * firstAdress + 255 >> 8));

                        // Repacks with the new alpha in the top byte, the layout read above.
                        previousName[idInstance + i] = (Int32)((((Int32)firstAdress) << 24) + (((Int32)reasonGroup) << 16) + (((Int32)reasonIndex) << 8) + (Int32)reasonOwner);
                    }
                }
            }
        }

        /// <summary>
        /// Solid-colour Int32 form. All four bytes of dataHeader are unpacked inside the loop
        /// because coverage rescales each of them per pixel, and the next pixel must start again
        /// from the unscaled colour.
        /// </summary>
        internal override void CloseDevice(Int32[] previousName, Int32 idInstance, Int32 variableCache, Int32 dataHeader, Byte[] pathToken, Int32 reasonCount)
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
                if (pathToken[reasonCount + i] != 0)
                {
                    transformData = (Byte)(dataHeader >> 24 & 0xFF);
                    mapOffset = (Byte)(dataHeader >> 16 & 0xFF);
                    triangleAddress = (Byte)(dataHeader >> 8 & 0xFF);
                    sofaData = (Byte)(dataHeader & 0xFF);

                    if (pathToken[reasonCount + i] < 255)
                    {
                        mapOffset = (Byte)((mapOffset * pathToken[reasonCount + i] + 255) >> 8);
                        triangleAddress = (Byte)((triangleAddress * pathToken[reasonCount + i] + 255) >> 8);
                        sofaData = (Byte)((sofaData * pathToken[reasonCount + i] + 255) >> 8);
                        transformData = (Byte)((transformData * pathToken[reasonCount + i] + 255) >> 8);
                    }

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
                        // Overwriting triangleAddress is harmless here because it is reloaded from
                        // dataHeader on the next pixel.
                        triangleAddress = (Byte)((reasonOwner * firstAdress + 255) >> 8);

                        reasonGroup = (Byte)(algorithmObject + reasonName - (algorithmObject * reasonName + 255 >> 8));
                        reasonIndex = (Byte)(outputPriority + requestCacheIndex - (outputPriority * requestCacheIndex + 255 >> 8));
                        reasonOwner = (Byte)(backlogStatus + triangleAddress - (backlogStatus * triangleAddress + 255 >> 8));
                        firstAdress = (Byte)(transformData + firstAdress - (transformData * firstAdress + 255 >> 8));

                        previousName[idInstance + i] = (Int32)((((Int32)firstAdress) << 24) + (((Int32)reasonGroup) << 16) + (((Int32)reasonIndex) << 8) + (Int32)reasonOwner);
                    }
                }
            }
        }

        /// <summary>
        /// Four bytes per pixel, with the channels at offsets 0–2 and alpha at offset 3, at stride
        /// 4 in both source and destination. The mask is one byte per pixel.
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

                    // All four source bytes are scaled by coverage, as in the Int32 form.
                    if (reasonCount[parentAddress + i] < 255)
                    {
                        mapOffset = (Byte)((mapOffset * reasonCount[parentAddress + i] + 255) >> 8);
                        triangleAddress = (Byte)((triangleAddress * reasonCount[parentAddress + i] + 255) >> 8);
                        sofaData = (Byte)((sofaData * reasonCount[parentAddress + i] + 255) >> 8);
                        transformData = (Byte)((transformData * reasonCount[parentAddress + i] + 255) >> 8);
                    }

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
                        // triangleAddress now holds the premultiplied destination third channel,
                        // because its source value was consumed just above.
                        triangleAddress = (Byte)((reasonOwner * firstAdress + 255) >> 8);

                        reasonGroup = (Byte)(algorithmObject + reasonName - (algorithmObject * reasonName + 255 >> 8));
                        reasonIndex = (Byte)(outputPriority + requestCacheIndex - (outputPriority * requestCacheIndex + 255 >> 8));
                        reasonOwner = (Byte)(backlogStatus + triangleAddress - (backlogStatus * triangleAddress + 255 >> 8));
                        firstAdress = (Byte)(transformData + firstAdress - (transformData * firstAdress + 255 >> 8));

                        // Stores the screened channels and the alpha union in place, alpha at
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
        /// Four-byte destination blended with one packed colour. Bits 16–23, 8–15 and 0–7 pair with
        /// offsets 0, 1 and 2, and alpha bits 24–31 pair with offset 3. The colour is unpacked on
        /// every pixel because coverage rescales all of it.
        /// </summary>
        internal override void CloseDevice(Byte[] previousName, Int32 idInstance, Int32 variableCache, Int32 dataHeader, Byte[] pathToken, Int32 reasonCount)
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
                if (pathToken[reasonCount + i] != 0)
                {
                    transformData = (Byte)(dataHeader >> 24 & 0xFF);
                    mapOffset = (Byte)(dataHeader >> 16 & 0xFF);
                    triangleAddress = (Byte)(dataHeader >> 8 & 0xFF);
                    sofaData = (Byte)(dataHeader & 0xFF);

                    // Per-pixel coverage applies to every colour byte and the alpha, so the values
                    // from the previous step must not be reused.
                    if (pathToken[reasonCount + i] < 255)
                    {
                        mapOffset = (Byte)((mapOffset * pathToken[reasonCount + i] + 255) >> 8);
                        triangleAddress = (Byte)((triangleAddress * pathToken[reasonCount + i] + 255) >> 8);
                        sofaData = (Byte)((sofaData * pathToken[reasonCount + i] + 255) >> 8);
                        transformData = (Byte)((transformData * pathToken[reasonCount + i] + 255) >> 8);
                    }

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
                        triangleAddress = (Byte)((reasonOwner * firstAdress + 255) >> 8);

                        reasonGroup = (Byte)(algorithmObject + reasonName - (algorithmObject * reasonName + 255 >> 8));
                        reasonIndex = (Byte)(outputPriority + requestCacheIndex - (outputPriority * requestCacheIndex + 255 >> 8));
                        reasonOwner = (Byte)(backlogStatus + triangleAddress - (backlogStatus * triangleAddress + 255 >> 8));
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
        /// Three-byte destination without alpha at stride 3, and a four-byte source at stride 4.
        /// Destination opacity is the constant 255, so the premultiply below leaves each byte
        /// unchanged ((x·255 + 255) &gt;&gt; 8 = x), and no alpha is stored.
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
                    {
                        mapOffset = (Byte)((mapOffset * reasonCount[parentAddress + i] + 255) >> 8);
                        triangleAddress = (Byte)((triangleAddress * reasonCount[parentAddress + i] + 255) >> 8);
                        sofaData = (Byte)((sofaData * reasonCount[parentAddress + i] + 255) >> 8);
                        transformData = (Byte)((transformData * reasonCount[parentAddress + i] + 255) >> 8);
                    }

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

                        // Only the channels are screened, because this destination layout has no
                        // alpha to update.
                        reasonGroup = (Byte)(algorithmObject + reasonName - (algorithmObject * reasonName + 255 >> 8));
                        reasonIndex = (Byte)(outputPriority + requestCacheIndex - (outputPriority * requestCacheIndex + 255 >> 8));
                        reasonOwner = (Byte)(backlogStatus + reasonTemplate - (backlogStatus * reasonTemplate + 255 >> 8));

                        previousName[idInstance + 3 * i] = reasonGroup;
                        previousName[idInstance + 3 * i + 1] = reasonIndex;
                        previousName[idInstance + 3 * i + 2] = reasonOwner;
                    }
                }
            }
        }
        /// <summary>
        /// Solid-colour form of the three-byte screen. All four colour bytes are unpacked and
        /// scaled on each pixel for the same reason as the other solid overloads.
        /// </summary>
        internal override void OpenToolbar(Byte[] previousName, Int32 idInstance, Int32 variableCache, Int32 dataHeader, Byte[] pathToken, Int32 reasonCount)
        {
            const Byte firstAdress = 255;

            for (Int32 i = 0; i < variableCache; i++)
            {
                if (pathToken[reasonCount + i] != 0)
                {
                    Byte transformData = (Byte)(dataHeader >> 24 & 0xFF);
                    Byte mapOffset = (Byte)(dataHeader >> 16 & 0xFF);
                    Byte triangleAddress = (Byte)(dataHeader >> 8 & 0xFF);
                    Byte sofaData = (Byte)(dataHeader & 0xFF);

                    if (pathToken[reasonCount + i] < 255)
                    {
                        mapOffset = (Byte)((mapOffset * pathToken[reasonCount + i] + 255) >> 8);
                        triangleAddress = (Byte)((triangleAddress * pathToken[reasonCount + i] + 255) >> 8);
                        sofaData = (Byte)((sofaData * pathToken[reasonCount + i] + 255) >> 8);
                        transformData = (Byte)((transformData * pathToken[reasonCount + i] + 255) >> 8);
                    }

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

                        reasonGroup = (Byte)(algorithmObject + reasonName - (algorithmObject * reasonName + 255 >> 8));
                        reasonIndex = (Byte)(outputPriority + requestCacheIndex - (outputPriority * requestCacheIndex + 255 >> 8));
                        reasonOwner = (Byte)(backlogStatus + reasonTemplate - (backlogStatus * reasonTemplate + 255 >> 8));

                        previousName[idInstance + 3 * i] = reasonGroup;
                        previousName[idInstance + 3 * i + 1] = reasonIndex;
                        previousName[idInstance + 3 * i + 2] = reasonOwner;
                    }
                }
            }
        }

        /// <summary>
        /// One-byte destination with opacity fixed at 255. The source is a value then its alpha at
        /// stride 2, and coverage below 255 scales both.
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

                    if (reasonCount[parentAddress + i] < 255)
                    {
                        triangleAddress = (Byte)((triangleAddress * reasonCount[parentAddress + i] + 255) >> 8);
                        sofaData = (Byte)((sofaData * reasonCount[parentAddress + i] + 255) >> 8);
                    }

                    if (sofaData != 0)
                    {
                        // Premultiplied source value. With destination opacity fixed at 255,
                        // requestCacheIndex equals the stored byte.
                        Byte outputPriority = (Byte)((triangleAddress * sofaData + 255) >> 8);

                        Byte reasonGroup = previousName[idInstance + i];

                        Byte requestCacheIndex = (Byte)((reasonGroup * firstAdress + 255) >> 8);

                        // Example: S = 100 over D = 100 gives 200 − ((10000 + 255) >> 8) = 200 −
                        // 40 = 160.
                        reasonGroup = (Byte)(outputPriority + requestCacheIndex - (outputPriority * requestCacheIndex + 255 >> 8));

                        previousName[idInstance + i] = reasonGroup;
                    }
                }
            }
        }
        /// <summary>
        /// The packed colour carries the value in bits 0–7 and its alpha in bits 8–15. Here
        /// triangleAddress is the alpha, which is why the zero test below checks it.
        /// </summary>
        internal override void OrderToolbar(Byte[] previousName, Int32 idInstance, Int32 variableCache, Int32 dataHeader, Byte[] pathToken, Int32 reasonCount)
        {
            const Byte firstAdress = 255;

            for (Int32 i = 0; i < variableCache; i++)
            {
                if (pathToken[reasonCount + i] != 0)
                {
                    Byte triangleAddress = (Byte)(dataHeader >> 8 & 0xFF);
                    Byte mapOffset = (Byte)(dataHeader & 0xFF);

                    if (pathToken[reasonCount + i] < 255)
                    {
                        mapOffset = (Byte)((mapOffset * pathToken[reasonCount + i] + 255) >> 8);
                        triangleAddress = (Byte)((triangleAddress * pathToken[reasonCount + i] + 255) >> 8);
                    }

                    if (triangleAddress != 0)
                    {
                        // The value is multiplied by the coverage-scaled alpha, so coverage enters
                        // it twice, as in the array-source overload.
                        Byte outputPriority = (Byte)((mapOffset * triangleAddress + 255) >> 8);

                        Byte reasonGroup = previousName[idInstance + i];

                        Byte requestCacheIndex = (Byte)((reasonGroup * firstAdress + 255) >> 8);

                        reasonGroup = (Byte)(outputPriority + requestCacheIndex - (outputPriority * requestCacheIndex + 255 >> 8));

                        previousName[idInstance + i] = reasonGroup;
                    }
                }
            }
        }
    }
}
