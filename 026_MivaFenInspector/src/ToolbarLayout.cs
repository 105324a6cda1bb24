/*
 * Decodes several byte-stream encodings into in-memory streams and undoes row-based prediction and
 * interlacing on the decoded data. Most decoders come in pairs: a wrapper creates a fresh
 * DeploymentOptions and passes it to a worker that fills any MemoryTree and rewinds it to position
 * 0, so callers can read the result from the start. DetachControl runs after a decoder and uses a
 * mode number from a QueueType to choose one of three steps: copy, per-sample running sums
 * (FormatPackage), or per-row prediction reversal (CleanEditor). UncheckEmulator decodes seven
 * interleaved passes and scatters their pixels into one image buffer, using IncreaseDatabase and
 * the seven placement helpers.
 */
using System;
using System.ComponentModel;
using System.IO;

namespace MivaFen.Inspector
{
    /// <summary>
    /// The class has only static methods and no fields, so calls share no state. The only thing
    /// that ties calls together is the Position of the streams passed in.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class ToolbarLayout
    {
        /// <summary>
        /// This is the pattern for every one-argument wrapper below: create an empty
        /// DeploymentOptions, decode into it, and return it already rewound. A DeploymentOptions is
        /// passed where a MemoryTree is expected, so it must convert to MemoryTree.
        /// </summary>
        internal static DeploymentOptions OrderPackage(Stream firstContainer)
        {
            DeploymentOptions output = new DeploymentOptions();
            OrderPackage(firstContainer, output);
            return output;
        }

        /// <summary>
        /// Reads a control byte, then either copies a literal block or handles a two-byte run.
        /// Decoding stops at control byte 253 or 252, at a short read, at any unexpected byte after
        /// a run control, or when the output's length cap is reached.
        /// </summary>
        internal static void OrderPackage(Stream firstContainer, MemoryTree activeAddress)
        {
            byte[] buffer = new byte[16384];
            int result = 0;
            int length = 0;
            long size = -1L;
            bool flag = false;
            // The cap applies only when the destination is an ActivityTree. For any other
            // MemoryTree, size stays -1 and the copy length is never trimmed.
            ActivityTree cursor = activeAddress as ActivityTree;
            if (cursor != null)
            {
                size = cursor.Length;
            }

            while (true)
            {
                result = firstContainer.ReadByte();
                // Both terminator values end decoding without writing anything more.
                if (result == 253 || result == 252)
                {
                    break;
                }
                // A control byte below 128 means the next result + 4 bytes are copied unchanged.
                // For example, 0 copies 4 bytes and 127 copies 131 bytes, which fits the
                // 16384-byte buffer. End of stream (-1) also lands here and asks for 3 bytes; a
                // read of 0 bytes then stops the loop.
                if (result < 128)
                {
                    // This trims the copy so it ends exactly at the cap. For example, with size
                    // 100, Position 90 and result 20, the 24 requested bytes exceed the 10 left,
                    // so result becomes 6 and 10 bytes are copied. The flag then stops the loop.
                    if (size != -1 && result + 4 > size - activeAddress.Position)
                    {
                        result = (int)(size - activeAddress.Position - 4);
                        flag = true;
                    }

                    length = firstContainer.Read(buffer, 0, result + 4);
                    activeAddress.Write(buffer, 0, length);
                    // Fewer bytes than requested means the source ran out. In either case nothing
                    // more can be decoded.
                    if (length != result + 4 || flag)
                    {
                        break;
                    }
                    continue;
                }

                // For a control byte of 128 or more, the following byte is read. Only the value
                // 127 lets decoding continue; any other value ends the loop.
                length = firstContainer.ReadByte();
                if (length == 127)
                {
                    for (int i = 0; i < 128 - result; i += 4)
                    {
                        activeAddress.WriteByte((byte)length);
                    }
                    continue;
                }

                break;
            }

            // All decoders rewind the destination so the caller reads the decoded bytes from the
            // start.
            activeAddress.Position = 0L;
        }

        internal static DeploymentOptions Publish(Stream firstContainer)
        {
            DeploymentOptions output = new DeploymentOptions();
            Publish(firstContainer, output);
            return output;
        }

        /// <summary>
        /// Builds each output byte from two accepted input bytes. ClientContext.BuildDomain decides
        /// whether a byte is accepted, and ClientContext.HideSolution gives its value. Byte 0 ends
        /// input; so does any byte for which ClientStack.OrderPackage returns true. Other bytes are
        /// skipped, so they may appear between the two halves of a pair.
        /// </summary>
        internal static void Publish(Stream firstContainer, MemoryTree activeAddress)
        {
            int i = 0;
            int num = 0;
            bool flag = false;
            while (true)
            {
                int num2 = firstContainer.ReadByte();
                // At end of stream, a pending first half is dropped; only the byte-0 terminator
                // flushes it.
                if (num2 < 0)
                {
                    break;
                }

                // flag records that a first half is waiting in i. The next accepted byte completes
                // the pair and clears the flag.
                if (ClientContext.BuildDomain(num2))
                {
                    if (!flag)
                    {
                        i = ClientContext.HideSolution(num2);
                        flag = true;
                        continue;
                    }

                    num = ClientContext.HideSolution(num2);
                    // The first value forms the upper four bits. For example, if HideSolution
                    // returns 10 and then 3, the written byte is 10 << 4 | 3 = 163.
                    num = i << 4 | num;
                    activeAddress.WriteByte((byte)num);
                    flag = false;
                    continue;
                }

                // When the terminator arrives with a pending half, that half is written with a
                // zero low part. For example, a pending 10 writes 160.
                if (num2 == 0)
                {
                    if (flag)
                    {
                        num = i << 4;
                        activeAddress.WriteByte((byte)num);
                    }
                    break;
                }

                // This is a stop check for any other byte. A false result skips the byte and keeps
                // reading.
                if (ClientStack.OrderPackage(num2))
                {
                    break;
                }
            }
            activeAddress.Position = 0L;
        }

        internal static DeploymentOptions ReduceAspect(Stream firstContainer)
        {
            DeploymentOptions output = new DeploymentOptions();
            ReduceAspect(firstContainer, output);
            return output;
        }

        /// <summary>
        /// Collects groups of five base-64 digits into four big-endian bytes. num counts digits
        /// already held in the group (0–4), and num2 accumulates their value. 253 at the start of a
        /// group writes four zeros. 252 flushes a partial group and ends decoding.
        /// </summary>
        internal static void ReduceAspect(Stream firstContainer, MemoryTree activeAddress)
        {
            int num = 0;
            int num2 = 0;
            while (true)
            {
                int num3 = firstContainer.ReadByte();
                if (num3 < 0)
                {
                    break;
                }

                // Each byte in 128..223 is a digit with value num3 - 192. It is added as num2 =
                // num2 * 64 + digit, so the group value grows one base-64 place per byte.
                if (num3 >= 128 && num3 <= 223)
                {
                    // The fifth digit completes the group. For example, digits 0, 0, 0, 1, 2 give
                    // num2 = 66, written as bytes 0, 0, 0, 66. The counters are then reset for the
                    // next group.
                    if (num == 4)
                    {
                        num2 = num2 * 64 + (num3 - 192);
                        activeAddress.WriteByte((byte)((num2 >> 24) & 0xFF));
                        activeAddress.WriteByte((byte)((num2 >> 16) & 0xFF));
                        activeAddress.WriteByte((byte)((num2 >> 8) & 0xFF));
                        activeAddress.WriteByte((byte)(num2 & 0xFF));
                        num2 = 0;
                        num = 0;
                    }
                    else
                    {
                        num2 = num2 * 64 + (num3 - 192);
                        num++;
                    }
                    continue;
                }

                // This shortcut applies only between groups. Inside a partial group, 253 falls
                // through to the stop check below.
                if (num3 == 253 && num == 0)
                {
                    activeAddress.WriteByte(0);
                    activeAddress.WriteByte(0);
                    activeAddress.WriteByte(0);
                    activeAddress.WriteByte(0);
                    continue;
                }

                // The byte after 252 is read and discarded. Then the partial group is padded and
                // only its leading bytes are written, and decoding ends.
                if (num3 == 252)
                {
                    num3 = firstContainer.ReadByte();

                    // A group with 0 or 1 digits writes nothing. Each further digit adds one
                    // output byte: 2 digits write one byte, 3 write two, 4 write three. The added
                    // constants pad the missing places before the top bytes are taken.
                    switch (num)
                    {
                        case 0:
                            break;
                        case 1:
                            break;
                        case 2:
                            num2 = num2 * 16 + 1048576;
                            activeAddress.WriteByte((byte)((num2 >> 8) & 0xFF));
                            break;
                        case 3:
                            num2 = num2 * 64 + 16843008;
                            activeAddress.WriteByte((byte)((num2 >> 16) & 0xFF));
                            activeAddress.WriteByte((byte)((num2 >> 8) & 0xFF));
                            break;
                        case 4:
                            num2 = num2 * 1024 + 67372032;
                            activeAddress.WriteByte((byte)((num2 >> 24) & 0xFF));
                            activeAddress.WriteByte((byte)((num2 >> 16) & 0xFF));
                            activeAddress.WriteByte((byte)((num2 >> 8) & 0xFF));
                            break;
                    }
                    break;
                }

                // Any other byte ends decoding if ClientStack.OrderPackage returns true; otherwise
                // it is skipped.
                if (ClientStack.OrderPackage(num3))
                {
                    break;
                }
            }
            activeAddress.Position = 0L;
        }

        /// <summary>
        /// Streams the whole source in 4096-byte chunks through a BookmarkInfo that writes into the
        /// destination. It then makes the two closing calls on it and rewinds the destination. The
        /// return value is the number of bytes the destination grew during the call.
        /// </summary>
        private static long SplitBookmark(Stream firstContainer, Stream activeAddress, ResourceSerializer userDataDisposed)
        {
            long position = activeAddress.Position;
            int result = 4096;
            byte[] buffer = new byte[result];
            // The third argument is always null here, and every caller in this class also passes
            // null for the ResourceSerializer.
            BookmarkInfo bookmarkInfo = new BookmarkInfo(activeAddress, userDataDisposed, null);
            // Any exception from reading or from BookmarkInfo is swallowed. The destination keeps
            // whatever was written before the failure, and the count still measures that partial
            // output.
            try
            {
                int num = firstContainer.Read(buffer, 0, result);
                while (num > 0)
                {
                    bookmarkInfo.CleanEditor(buffer, 0, num);
                    num = firstContainer.Read(buffer, 0, result);
                }

                bookmarkInfo.UncheckEmulator();
                bookmarkInfo.IncreaseDatabase();
            }
            catch
            {
            }

            // The count is taken before the rewind. For example, a destination at 0 that ends at
            // 500 returns 500 and is left at position 0.
            long position2 = activeAddress.Position;
            activeAddress.Position = 0L;
            return position2 - position;
        }

        internal static DeploymentOptions Join(Stream firstContainer)
        {
            DeploymentOptions output = new DeploymentOptions();
            Join(firstContainer, output);
            return output;
        }

        /// <summary>
        /// Feeds the source through a BookmarkInfo in 256-byte chunks until the source is empty or
        /// CleanEditor returns a positive count. A positive count means that many bytes at the end
        /// of the last chunk were not used.
        /// </summary>
        private static void Join(Stream firstContainer, MemoryTree activeAddress)
        {
            int result = 256;
            int num = 0;
            byte[] array = new byte[result];
            BookmarkInfo bookmarkInfo = new BookmarkInfo(activeAddress, null, null);
            for (int num2 = firstContainer.Read(array, 0, result); num2 > 0; num2 = firstContainer.Read(array, 0, result))
            {
                num = bookmarkInfo.CleanEditor(array, 0, num2);
                // Stepping the source Position back leaves those unused bytes for whoever reads
                // the source next, so the source must be seekable.
                if (num > 0)
                {
                    firstContainer.Position -= num;
                    break;
                }
            }

            // These closing calls run even when the loop stopped early, so the partial output is
            // still completed before the rewind.
            bookmarkInfo.UncheckEmulator();
            bookmarkInfo.IncreaseDatabase();
            activeAddress.Position = 0L;
        }

        /// <summary>
        /// Decodes from the source's current position, unlike ReplaceConnection, which first
        /// rewinds the source.
        /// </summary>
        internal static DeploymentOptions ToggleResource(Stream firstContainer)
        {
            DeploymentOptions deploymentOptions = new DeploymentOptions();
            SplitBookmark(firstContainer, deploymentOptions, null);
            return deploymentOptions;
        }

        internal static void ToggleResource(Stream firstContainer, MemoryTree activeAddress)
        {
            SplitBookmark(firstContainer, activeAddress, null);
        }

        /// <summary>
        /// Rewinding the source first decodes from the very beginning no matter where the caller
        /// left it, which requires a seekable stream.
        /// </summary>
        internal static DeploymentOptions ReplaceConnection(Stream firstContainer)
        {
            firstContainer.Position = 0L;
            DeploymentOptions deploymentOptions = new DeploymentOptions();
            SplitBookmark(firstContainer, deploymentOptions, null);
            return deploymentOptions;
        }

        /// <summary>
        /// This is the public form: it writes into any Stream and returns the number of bytes
        /// written, as measured by SplitBookmark.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static long ReplaceConnection(Stream firstContainer, Stream activeAddress)
        {
            firstContainer.Position = 0L;
            return SplitBookmark(firstContainer, activeAddress, null);
        }

        /// <summary>
        /// Returns the post-processed copy of the source as a new, rewound stream.
        /// </summary>
        internal static MemoryTree DetachControl(Stream firstContainer, QueueType activeAddress)
        {
            DeploymentOptions output = new DeploymentOptions();
            DetachControl(firstContainer, activeAddress, output);
            return output;
        }

        /// <summary>
        /// Reads four integers from the QueueType: num picks the mode, and num2, num3 and num4
        /// describe one row. DeleteXmlFile receives a key from
        /// ImageOptionsAspectDesigner.BuildDomain and a second integer. The source is then copied,
        /// summed or un-predicted into userDataDisposed, which is rewound at the end.
        /// </summary>
        internal static void DetachControl(Stream firstContainer, QueueType activeAddress, MemoryTree userDataDisposed)
        {
            int num = activeAddress.DeleteXmlFile(ImageOptionsAspectDesigner.BuildDomain(502908), 9);
            int num2 = activeAddress.DeleteXmlFile(ImageOptionsAspectDesigner.BuildDomain(95672), 8);
            int num3 = activeAddress.DeleteXmlFile(ImageOptionsAspectDesigner.BuildDomain(499396), 8);
            int num4 = activeAddress.DeleteXmlFile(ImageOptionsAspectDesigner.BuildDomain(499601), 8);
            // The product is computed in long so it cannot overflow. For example, num2 = 8, num3 =
            // 3 and num4 = 10 give 240 bits, so num5 = 30 row bytes and num6 = (24 + 7) / 8 = 3
            // bytes per group.
            long rowBits = (long)num2 * num3 * num4;
            // All three must be positive, and the product must leave room for the + 7 rounding
            // within int. Otherwise both sizes stay 0 and modes 2 and 10–15 write nothing.
            bool validRow = num2 > 0 && num3 > 0 && num4 > 0 && rowBits <= int.MaxValue - 7;
            int num5 = validRow ? (int)((rowBits + 7) / 8) : 0;
            int num6 = validRow ? (num2 * num3 + 7) / 8 : 0;
            // Mode 0 copies by WriteTo, mode 1 copies by reading, mode 2 runs FormatPackage, and
            // modes 10–15 all run the same CleanEditor. Any other mode leaves the output empty.
            switch (num)
            {
                // Precondition: in this mode the source must be a DeploymentOptions. For any other
                // stream the as cast yields null and the call throws.
                case 0:
                    (firstContainer as DeploymentOptions).WriteTo(userDataDisposed);
                    break;
                // Copies the rest of the source from its current position, 16384 bytes at a time.
                case 1:
                    {
                        byte[] array = new byte[16384];
                        int num7;
                        while (true)
                        {
                            num7 = firstContainer.Read(array, 0, array.Length);
                            if (num7 <= 0)
                            {
                                break;
                            }

                            userDataDisposed.Write(array, 0, num7);
                        }
                        break;
                    }
                // The arguments are row bytes, group count, samples per group and sample bit
                // width, in the order FormatPackage expects.
                case 2:
                    if (validRow)
                    {
                        FormatPackage(firstContainer, num5, num4, num3, num2, userDataDisposed);
                    }
                    break;
                // The row byte count and group byte count become CleanEditor's row length and its
                // left-neighbour distance.
                case 10:
                case 11:
                case 12:
                case 13:
                case 14:
                case 15:
                    if (validRow)
                    {
                        CleanEditor(firstContainer, num5, num6, userDataDisposed);
                    }
                    break;
                default:
                    break;
            }
            userDataDisposed.Position = 0L;
        }

        /// <summary>
        /// For each full row of activeAddress bytes, every sample is replaced by the running sum of
        /// samples at the same place j across the row's userDataDisposed groups. Sums are taken
        /// modulo 2^addressSet. Samples are packed MSB-first at widths 8, 4, 2 or 1, and each row
        /// is written as it is finished.
        /// </summary>
        private static void FormatPackage(Stream firstContainer, int activeAddress, int userDataDisposed, int currentNode, int addressSet, MemoryTree queryHeader)
        {
            byte[] buffer = new byte[activeAddress];
            byte[] buffer2 = new byte[activeAddress];
            int num = 0;
            int[] array = new int[currentNode];
            for (int i = 0; i < currentNode; i++)
            {
                array[i] = 0;
            }

            // Only rows read in full are processed. A trailing partial row is dropped.
            while ((num = firstContainer.Read(buffer, 0, buffer.Length)) >= buffer.Length)
            {
                for (int k = 0; k < userDataDisposed; k++)
                {
                    for (int j = 0; j < currentNode; j++)
                    {
                        int num2 = 0;
                        // num3 is the sample's index within the row: group k times samples per
                        // group, plus j.
                        int num3 = k * currentNode + j;
                        switch (addressSet)
                        {
                            case 8:
                                num2 = buffer[num3];
                                break;
                            case 4:
                                // Two samples per byte, the first in the high nibble. For example,
                                // index 2 reads byte 1 shifted by 4, and index 3 reads byte 1's
                                // low nibble.
                                num2 = (buffer[num3 >> 1] >> ((1 - (num3 & 1)) << 2) & 0xF);
                                break;
                            case 1:
                                // Eight samples per byte, the first in bit 7. Index 9 reads bit 6
                                // of byte 1.
                                num2 = (buffer[num3 >> 3] >> (7 - (num3 & 7)) & 1);
                                break;
                            case 2:
                                // Four samples per byte, the first in bits 7–6. Index 5 reads bits
                                // 5–4 of byte 1.
                                num2 = (buffer[num3 >> 2] >> (6 - ((num3 & 3) << 1)) & 3);
                                break;
                        }
                        // This adds the previous group's result for the same j and wraps to the
                        // bit width. For 8-bit samples, 250 + 10 = 260 becomes 4.
                        num2 += array[j];
                        num2 %= 1 << (addressSet & 0xF);
                        switch (addressSet)
                        {
                            case 8:
                                buffer2[num3] = (byte)num2;
                                break;
                            case 4:
                                // Packed results are OR-ed in, which is correct only because
                                // buffer2 is cleared after each row.
                                buffer2[num3 >> 1] = (byte)(buffer2[num3 >> 1] | (num2 << ((1 - (num3 & 1)) << 2)));
                                break;
                            case 1:
                                buffer2[num3 >> 3] = (byte)(buffer2[num3 >> 3] | num2 << (7 - (num3 & 7)));
                                break;
                            case 2:
                                buffer2[num3 >> 2] = (byte)(buffer2[num3 >> 2] | num2 << (6 - ((num3 & 3) << 1)));
                                break;
                        }
                        // The stored sum is the predecessor for the same j in the next group.
                        array[j] = num2;
                    }
                }
                queryHeader.Write(buffer2, 0, buffer2.Length);
                // Clearing both buffers makes each row start from zero and gives it an empty
                // output buffer for the OR writes.
                Array.Clear(buffer2, 0, buffer2.Length);
                Array.Clear(array, 0, array.Length);
            }
        }

        /// <summary>
        /// Reverses per-row prediction. Each row is one type byte and activeAddress data bytes.
        /// array2 holds the row being rebuilt and array3 the previous rebuilt row. userDataDisposed
        /// is how far back the left neighbour is. Byte additions wrap at 256 through the casts.
        /// </summary>
        private static void CleanEditor(Stream firstContainer, int activeAddress, int userDataDisposed, MemoryTree currentNode)
        {
            byte[] array = new byte[activeAddress];
            byte[] array2 = new byte[activeAddress];
            byte[] array3 = new byte[activeAddress];
            // Clamping keeps the left-neighbour index inside the row when the distance exceeds the
            // row length.
            userDataDisposed = Math.Min(userDataDisposed, activeAddress);
            // Decoding always starts from the source's beginning, so the source must be seekable.
            firstContainer.Position = 0L;
            int num = 0;
            bool flag = true;
            while (flag)
            {
                num = firstContainer.ReadByte();
                int num2 = firstContainer.Read(array, 0, activeAddress);
                switch (num)
                {
                    // Type 0 rows are already plain. They are copied and also become the previous
                    // row for the next one.
                    case 0:
                        Buffer.BlockCopy(array, 0, array2, 0, activeAddress);
                        Buffer.BlockCopy(array2, 0, array3, 0, activeAddress);
                        break;
                    // The first userDataDisposed bytes have no left neighbour and are copied as
                    // they are.
                    case 1:
                        for (int i = 0; i < userDataDisposed; i++)
                        {
                            array2[i] = array[i];
                        }

                        for (int j = userDataDisposed; j < activeAddress; j++)
                        {
                            // Adds the rebuilt byte userDataDisposed places to the left. For
                            // example, 200 + 100 = 300 is stored as 44.
                            array2[j] = (byte)((int)array[j] + (int)array2[j - userDataDisposed]);
                        }
                        Array.Copy(array2, array3, activeAddress);
                        break;
                    // Adds the byte directly above from the previous rebuilt row. The first row
                    // sees zeros.
                    case 2:
                        for (int k = 0; k < activeAddress; k++)
                        {
                            array2[k] = (byte)((int)array[k] + (int)array3[k]);
                        }
                        Array.Copy(array2, array3, activeAddress);
                        break;
                    // Adds the floored mean of left and above. For example, raw 10 with left 100
                    // and above 51 gives 10 + 75 = 85. At the row start, left counts as zero.
                    case 3:
                        for (int l = 0; l < userDataDisposed; l++)
                        {
                            array2[l] = (byte)((int)array[l] + (int)array3[l] / 2);
                        }

                        for (int m = userDataDisposed; m < activeAddress; m++)
                        {
                            array2[m] = (byte)((int)array[m] + ((int)array2[m - userDataDisposed] + (int)array3[m]) / 2);
                        }
                        Array.Copy(array2, array3, activeAddress);
                        break;
                    // Adds whichever of left, above and upper-left IncreaseDatabase chooses. At
                    // the row start, left and upper-left are taken as zero.
                    case 4:
                        for (int n = 0; n < userDataDisposed; n++)
                        {
                            array2[n] = (byte)((int)array[n] + IncreaseDatabase(0, (int)array3[n], 0));
                        }

                        for (int num3 = userDataDisposed; num3 < activeAddress; num3++)
                        {
                            array2[num3] = (byte)((int)array[num3] + IncreaseDatabase((int)array2[num3 - userDataDisposed], (int)array3[num3], (int)array3[num3 - userDataDisposed]));
                        }
                        Array.Copy(array2, array3, activeAddress);
                        break;
                    // Any other type byte, including -1 at end of stream, ends the loop after this
                    // row.
                    default:
                        flag = false;
                        break;
                }
                // No output is written at end of stream (-1). Any other type byte writes array2,
                // including unrecognised types, for which array2 still holds the previous rebuilt
                // row.
                if (num >= 0)
                {
                    currentNode.Write(array2, 0, activeAddress);
                }
                // A short data read ends decoding after the row has been written.
                if (num2 < activeAddress)
                {
                    flag = false;
                }
            }
        }

        /// <summary>
        /// Decodes an image of activeAddress columns and userDataDisposed rows stored as seven
        /// interleaved passes, each with its own prediction-coded rows. currentNode selects the
        /// layout: 0 is one bit per pixel, 1 is addressSet bytes per pixel, and other values throw.
        /// The passes are decoded into a temporary stream and then scattered into queryHeader.
        /// </summary>
        internal static DeploymentOptions UncheckEmulator(Stream firstContainer, int activeAddress, int userDataDisposed, int currentNode, int addressSet, DeploymentOptions queryHeader)
        {
            int[] array = new int[7];
            int[] array2 = new int[7];

            // array holds each pass's column count and array2 its row count. For example, a 10×6
            // image gives columns 2, 1, 3, 2, 5, 5, 10 and rows 1, 1, 1, 2, 1, 3, 3.
            array[0] = (activeAddress + 7) / 8;
            array2[0] = (userDataDisposed + 7) / 8;
            array[1] = (activeAddress + 3) / 8;
            array2[1] = (userDataDisposed + 7) / 8;
            array[2] = (activeAddress + 3) / 4;
            array2[2] = (userDataDisposed + 3) / 8;
            array[3] = (activeAddress + 1) / 4;
            array2[3] = (userDataDisposed + 3) / 4;
            array[4] = (activeAddress + 1) / 2;
            array2[4] = (userDataDisposed + 1) / 4;
            array[5] = activeAddress / 2;
            array2[5] = (userDataDisposed + 1) / 2;
            array[6] = activeAddress;
            array2[6] = userDataDisposed / 2;
            DeploymentOptions deploymentOptions = new DeploymentOptions();
            int num;
            for (int i = 0; i < 7; i++)
            {
                int image = currentNode;
                int num4 = image;
                // The layout check is repeated for every pass, so an unsupported layout throws
                // before any pass is decoded.
                if (num4 != 0)
                {
                    if (num4 != 1)
                    {
                        throw new ActivityEventArgs("Engine Bug, palette effect " + currentNode);
                    }

                    // Byte-per-pixel rows hold addressSet bytes for each column.
                    num = array[i] * addressSet;
                }
                else
                {
                    // Bit-packed rows hold one bit per column, rounded up to whole bytes. For
                    // example, 10 columns take 2 bytes.
                    num = (array[i] + 7) / 8;
                }
                // The buffers are allocated per pass, so the first row of each pass is predicted
                // from an all-zero previous row.
                byte[] array3 = new byte[num];
                byte[] array4 = new byte[num];
                byte[] array5 = new byte[num];
                // The left-neighbour distance is the pixel size, limited to the row length so
                // indexing stays inside the row.
                int num13 = Math.Min(addressSet, num);
                int j = 0;
                int num3 = 0;
                // Rows are decoded with the same type-byte scheme as CleanEditor. Here the row
                // count comes from the pass tables, not from end of stream.
                while (j < array2[i])
                {
                    num3 = firstContainer.ReadByte();
                    int count = firstContainer.Read(array3, 0, num);
                    j++;
                    switch (num3)
                    {
                        case 0:
                            Buffer.BlockCopy(array3, 0, array4, 0, num);
                            Buffer.BlockCopy(array4, 0, array5, 0, num);
                            break;
                        case 1:
                            for (int k = 0; k < num13; k++)
                            {
                                array4[k] = array3[k];
                            }
                            for (int l = num13; l < num; l++)
                            {
                                array4[l] = (byte)((int)array3[l] + (int)array4[l - num13]);
                            }
                            Array.Copy(array4, array5, num);
                            break;
                        case 2:
                            for (int m = 0; m < num; m++)
                            {
                                array4[m] = (byte)((int)array3[m] + (int)array5[m]);
                            }
                            Array.Copy(array4, array5, num);
                            break;
                        case 3:
                            for (int n = 0; n < num13; n++)
                            {
                                array4[n] = (byte)((int)array3[n] + (int)array5[n] / 2);
                            }
                            for (int num2 = num13; num2 < num; num2++)
                            {
                                array4[num2] = (byte)((int)array3[num2] + ((int)array4[num2 - num13] + (int)array5[num2]) / 2);
                            }
                            Array.Copy(array4, array5, num);
                            break;
                        case 4:
                            for (int num5 = 0; num5 < num13; num5++)
                            {
                                array4[num5] = (byte)((int)array3[num5] + IncreaseDatabase(0, (int)array5[num5], 0));
                            }
                            for (int num6 = num13; num6 < num; num6++)
                            {
                                array4[num6] = (byte)((int)array3[num6] + IncreaseDatabase((int)array4[num6 - num13], (int)array5[num6], (int)array5[num6 - num13]));
                            }
                            Array.Copy(array4, array5, num);
                            break;
                    }
                    // Every rebuilt row, whatever its type byte, is appended to the temporary
                    // stream in pass order.
                    deploymentOptions.Write(array4, 0, num);
                }
            }
            // The temporary stream is rewound so the scatter step reads the passes from their
            // beginning.
            deploymentOptions.Position = 0L;
            int image2 = currentNode;
            int num7 = image2;
            if (num7 != 0)
            {
                if (num7 == 1)
                {
                    // Each pass pixel is read as addressSet bytes and written at its final (x, y)
                    // in a buffer sized width × height × addressSet.
                    queryHeader.SetLength(activeAddress * userDataDisposed * addressSet);
                    byte[] array6 = new byte[addressSet];
                    int num2 = 0;
                    int num8 = 0;
                    int num9 = 0;
                    while (num9 < 7)
                    {
                        for (int num10 = 0; num10 < array2[num9]; num10++)
                        {
                            for (int num11 = 0; num11 < array[num9]; num11++)
                            {
                                int num12 = deploymentOptions.Read(array6, 0, array6.Length);
                                // These starting offsets and steps fix where pass pixel (num11,
                                // num10) lands. For example, pass 2 places column c, row r at x =
                                // 4c, y = 8r + 4.
                                switch (num9)
                                {
                                    case 0:
                                        num2 = 8 * num11;
                                        num8 = num10 * 8;
                                        break;
                                    case 1:
                                        num2 = 8 * num11 + 4;
                                        num8 = num10 * 8;
                                        break;
                                    case 2:
                                        num2 = 4 * num11;
                                        num8 = num10 * 8 + 4;
                                        break;
                                    case 3:
                                        num2 = 4 * num11 + 2;
                                        num8 = num10 * 4;
                                        break;
                                    case 4:
                                        num2 = 2 * num11;
                                        num8 = num10 * 4 + 2;
                                        break;
                                    case 5:
                                        num2 = 2 * num11 + 1;
                                        num8 = num10 * 2;
                                        break;
                                    case 6:
                                        num2 = num11;
                                        num8 = num10 * 2 + 1;
                                        break;
                                }
                                // For example, in a 10-wide image with 3-byte pixels, x = 4 and y
                                // = 4 go to (4 × 10 + 4) × 3 = 132.
                                queryHeader.Position = (num8 * activeAddress + num2) * addressSet;
                                queryHeader.Write(array6, 0, array6.Length);
                            }
                        }
                        num9++;
                    }
                }
            }
            else
            {
                // Final rows are (width + 7) / 8 bytes. Each helper below receives one pass's row
                // and column counts and this stride, and ORs that pass's bits into queryHeader.
                num = (activeAddress + 7) / 8;
                queryHeader.SetLength(num * userDataDisposed);
                DeployProject(queryHeader, deploymentOptions, array2[0], array[0], num);
                InsertBookmark(queryHeader, deploymentOptions, array2[1], array[1], num);
                BuildFile(queryHeader, deploymentOptions, array2[2], array[2], num);
                GenerateForm(queryHeader, deploymentOptions, array2[3], array[3], num);
                QuoteReference(queryHeader, deploymentOptions, array2[4], array[4], num);
                EnablePage(queryHeader, deploymentOptions, array2[5], array[5], num);
                PrintNetwork(queryHeader, deploymentOptions, array2[6], array[6], num);
            }

            return queryHeader;
        }

        /// <summary>
        /// Given left a, above b and upper-left c, returns the one closest to a + b - c. Ties
        /// prefer a, then b. For example, a = 10, b = 20, c = 15 gives distances 5, 5 and 0, so it
        /// returns c = 15.
        /// </summary>
        private static int IncreaseDatabase(int firstContainer, int activeAddress, int userDataDisposed)
        {
            int num = activeAddress - userDataDisposed;
            int num2 = firstContainer - userDataDisposed;
            int num3 = num + num2;
            int num4 = (num >= 0) ? num : (-num);
            int num5 = (num2 >= 0) ? num2 : (-num2);
            int num6 = (num3 >= 0) ? num3 : (-num3);
            return (num4 <= num5 && num4 <= num6) ? firstContainer : ((num5 <= num6) ? activeAddress : userDataDisposed);
        }

        /// <summary>
        /// Scatters bits for the first pass. Each byte from activeAddress supplies up to eight
        /// bits, taken MSB-first by masking 0x80 and shifting left. Each bit is OR-ed into a
        /// destination byte whose row is 8 × i and whose offset starts at j and advances by 8.
        /// </summary>
        private static void DeployProject(MemoryTree firstContainer, MemoryTree activeAddress, int userDataDisposed, int currentNode, int addressSet)
        {
            for (int i = 0; i < userDataDisposed; i += 8)
            {
                for (int j = 0; j < currentNode; j += 8)
                {
                    int num = activeAddress.ReadByte();
                    int num2 = Math.Min(8, currentNode - j);
                    int num3 = j;
                    int num4 = 8 * i;
                    while (num2 > 0)
                    {
                        // OR-ing with the value from Peek keeps bits already in that destination
                        // byte instead of overwriting them.
                        int image = num & 0x80;
                        firstContainer.Position = num4 * addressSet + num3;
                        int num5 = firstContainer.Peek();
                        num5 |= image;
                        firstContainer.WriteByte((byte)num5);
                        num3 += 8;
                        num = (num << 1);
                        num2--;
                    }
                }
            }
        }

        /// <summary>
        /// Uses the same walk as DeployProject, but each top bit is moved down to 0x08 before it is
        /// OR-ed in.
        /// </summary>
        private static void InsertBookmark(MemoryTree firstContainer, MemoryTree activeAddress, int userDataDisposed, int currentNode, int addressSet)
        {
            for (int i = 0; i < userDataDisposed; i += 8)
            {
                for (int j = 0; j < currentNode; j += 8)
                {
                    int num = activeAddress.ReadByte();
                    int num2 = Math.Min(8, currentNode - j);
                    int num3 = j;
                    int num4 = 8 * i;
                    while (num2 > 0)
                    {
                        int image = (num & 0x80) >> 4;
                        firstContainer.Position = num4 * addressSet + num3;
                        int num5 = firstContainer.Peek();
                        num5 |= image;
                        firstContainer.WriteByte((byte)num5);
                        num3 += 8;
                        num = (num << 1);
                        num2--;
                    }
                }
            }
        }

        /// <summary>
        /// Destination rows start at 8 + 16 × i, and source columns are taken four at a time from
        /// one source byte. Each pair of columns ORs the top nibble and then the next two bits,
        /// moved into bits 3–2, into a single destination byte. The offset advances by 8 per pair.
        /// </summary>
        private static void BuildFile(MemoryTree firstContainer, MemoryTree activeAddress, int userDataDisposed, int currentNode, int addressSet)
        {
            for (int i = 0; i < userDataDisposed; i += 4)
            {
                int num = 0;
                int num2 = 8 + 16 * i;
                for (int j = 0; j < currentNode; j += 4)
                {
                    int num3 = activeAddress.ReadByte();
                    int num4 = Math.Min(4, currentNode - j);
                    int num5 = num4 >> 1;
                    for (int k = 0; k < num5; k++)
                    {
                        firstContainer.Position = num2 * addressSet + num;
                        int num6 = firstContainer.Peek();
                        int num7 = num3 & 0xF0;
                        num6 |= num7;
                        num3 = (num3 << 4);
                        num7 = (num3 & 0xC0) >> 4;
                        num6 |= num7;
                        num3 = (num3 << 2);
                        firstContainer.WriteByte((byte)num6);
                        num += 8;
                    }
                    // An odd leftover column ORs only the current top nibble into the next
                    // destination byte.
                    num4 -= num5 << 1;
                    if (num4 > 0)
                    {
                        int num7 = num3 & 0xF0;
                        firstContainer.Position = num2 * addressSet + num;
                        int num6 = firstContainer.Peek();
                        num6 |= num7;
                        firstContainer.WriteByte((byte)num6);
                    }
                }
            }
        }

        /// <summary>
        /// Destination row 4 × i and two columns per source byte. For each full pair, bits 7–6
        /// become bits 5–4 and the next two bits become bits 3–2 of one destination byte. A
        /// leftover single column contributes bits 7–6 moved to bits 1–0.
        /// </summary>
        private static void GenerateForm(MemoryTree firstContainer, MemoryTree activeAddress, int userDataDisposed, int currentNode, int addressSet)
        {
            for (int i = 0; i < userDataDisposed; i += 2)
            {
                int num = 0;
                int num2 = 4 * i;
                for (int j = 0; j < currentNode; j += 2)
                {
                    int num3 = activeAddress.ReadByte();
                    int num4 = Math.Min(2, currentNode - j);
                    int num5 = num4 >> 1;
                    for (int k = 0; k < num5; k++)
                    {
                        firstContainer.Position = num2 * addressSet + num;
                        int num6 = firstContainer.Peek();
                        int num7 = (num3 & 0xC0) >> 2;
                        num6 |= num7;
                        num3 = (num3 << 2);
                        num7 = (num3 & 0xC0) >> 4;
                        num6 |= num7;
                        num3 = (num3 << 2);
                        firstContainer.WriteByte((byte)num6);
                        num += 8;
                    }
                    num4 -= num5 << 1;
                    if (num4 > 0)
                    {
                        int num7 = (num3 & 0xC0) >> 6;
                        firstContainer.Position = num2 * addressSet + num;
                        int num6 = firstContainer.Peek();
                        num6 |= num7;
                        firstContainer.WriteByte((byte)num6);
                    }
                }
            }
        }

        /// <summary>
        /// Destination row 2 + 4 × i and two columns per source byte. A full pair ORs four
        /// successive source nibbles into one destination byte and moves the offset on by 4. After
        /// the pair, the destination byte at the current offset is read, combined and written back.
        /// </summary>
        private static void QuoteReference(MemoryTree firstContainer, MemoryTree activeAddress, int userDataDisposed, int currentNode, int addressSet)
        {
            int[] array = new int[2] { 15, 0 };
            int[] array2 = array;
            for (int i = 0; i < userDataDisposed; i += 2)
            {
                int num = 0;
                int num2 = 2 + 4 * i;
                int num3 = 0;
                for (int j = 0; j < currentNode; j += 2)
                {
                    int num4 = activeAddress.ReadByte();
                    int num5 = Math.Min(2, currentNode - j);
                    int num6 = num5 >> 1;
                    int num7;
                    int num8;
                    for (int k = 0; k < num6; k++)
                    {
                        firstContainer.Position = num2 * addressSet + num;
                        num7 = firstContainer.Peek();
                        num8 = (num4 & 0xF0) >> 4;
                        num7 |= num8;
                        num4 = (num4 << 4);
                        num8 = (num4 & 0xF0) >> 4;
                        num7 |= num8;
                        num4 = (num4 << 4);
                        num8 = (num4 & 0xF0) >> 4;
                        num7 |= num8;
                        num4 = (num4 << 4);
                        num8 = (num4 & 0xF0) >> 4;
                        num7 |= num8;
                        num4 = (num4 << 4);
                        firstContainer.WriteByte((byte)num7);
                        num += 4;
                    }
                    num5 -= num6 << 1;
                    firstContainer.Position = num2 * addressSet + num;
                    num7 = firstContainer.Peek();
                    while (num5 > 0)
                    {
                        int num9 = (num4 & 0xF0) >> array2[num3];
                        num7 |= num9;
                        num4 = (num4 << 4);
                        num5--;
                    }
                    firstContainer.WriteByte((byte)num7);
                }
            }
        }

        /// <summary>
        /// Same walk as QuoteReference, but the destination row is 2 × i and the shift table comes
        /// from PaneScopeAspectDesigner.
        /// </summary>
        private static void EnablePage(MemoryTree firstContainer, MemoryTree activeAddress, int userDataDisposed, int currentNode, int addressSet)
        {
            int[] array = new int[2];
            // The two shift amounts used for a leftover column are filled in by this call instead
            // of being written here.
            PaneScopeAspectDesigner.SplitBookmark(array, 1836549);
            int[] array2 = array;
            for (int i = 0; i < userDataDisposed; i += 2)
            {
                int num = 0;
                int num2 = 2 * i;
                int num3 = 0;
                for (int j = 0; j < currentNode; j += 2)
                {
                    int num4 = activeAddress.ReadByte();
                    int num5 = Math.Min(2, currentNode - j);
                    int num6 = num5 >> 1;
                    int num7;
                    int num8;
                    for (int k = 0; k < num6; k++)
                    {
                        firstContainer.Position = num2 * addressSet + num;
                        num7 = firstContainer.Peek();
                        num8 = (num4 & 0xF0) >> 4;
                        num7 |= num8;
                        num4 = (num4 << 4);
                        num8 = (num4 & 0xF0) >> 4;
                        num7 |= num8;
                        num4 = (num4 << 4);
                        num8 = (num4 & 0xF0) >> 4;
                        num7 |= num8;
                        num4 = (num4 << 4);
                        num8 = (num4 & 0xF0) >> 4;
                        num7 |= num8;
                        num4 = (num4 << 4);
                        firstContainer.WriteByte((byte)num7);
                        num += 4;
                    }
                    num5 -= num6 << 1;
                    firstContainer.Position = num2 * addressSet + num;
                    num7 = firstContainer.Peek();
                    while (num5 > 0)
                    {
                        int num9 = (num4 & 0xF0) >> array2[num3];
                        num7 |= num9;
                        num4 = (num4 << 4);
                        num5--;
                    }
                    firstContainer.WriteByte((byte)num7);
                }
            }
        }

        /// <summary>
        /// Copies whole rows of addressSet bytes unchanged from the pass stream into the odd
        /// destination rows 2 × i + 1.
        /// </summary>
        private static void PrintNetwork(MemoryTree firstContainer, MemoryTree activeAddress, int userDataDisposed, int currentNode, int addressSet)
        {
            byte[] array = new byte[addressSet];
            for (int i = 0; i < userDataDisposed; i += 2)
            {
                int num = 2 * i + 1;
                activeAddress.Read(array, 0, addressSet);
                firstContainer.Position = num * addressSet;
                firstContainer.Write(array, 0, addressSet);
            }
        }
    }
}
