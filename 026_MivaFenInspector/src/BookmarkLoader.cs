/*
 * Writes numbers and text to a Stream as single-byte characters. Each number's digits are built
 * right to left in a reusable byte buffer, and only the filled slice is written. The four-argument
 * SaveLine renders doubles after scaling them, RebuildAddin renders longs, and NavigateXmlFile
 * writes strings one byte per char. OrderPartition pairs a SaveLine call with a trailing string
 * chosen by the value count. AttachDrive uses these helpers to write two similar blocks to the
 * RemoveImage stream of a WindowType, then rewinds and replaces that stream and stores an entry in
 * the WindowType by key.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace MivaFen.Inspector
{
    /// <summary>
    /// Every member is static and the buffers are locals, so no state carries between calls and the
    /// methods can be called in any order on any stream.
    /// </summary>
    internal class BookmarkLoader
    {
        /// <summary>
        /// Writes lastPropStore values from managerInitialized, starting at offset activeMessage.
        /// It then appends one of three fixed strings when lastPropStore minus a looked-up base is
        /// 0, 2 or 3, with childVariable choosing within each pair. Any other count writes only the
        /// numbers.
        /// </summary>
        internal static void OrderPartition(Stream lineAvailable, double[] managerInitialized, int activeMessage, int lastPropStore, bool childVariable)
        {
            SaveLine(lineAvailable, managerInitialized, activeMessage, lastPropStore);
            // The case labels are relative to the base constant, so changing that constant changes
            // which counts get a suffix.
            switch (lastPropStore - PaneManagerContextEditor.SaveLine(1671287))
            {
                case 0:
                    NavigateXmlFile(lineAvailable, childVariable ? IconConverterContextEditor.NavigateXmlFile(97163) : IconConverterContextEditor.NavigateXmlFile(97158));
                    break;
                case 2:
                    NavigateXmlFile(lineAvailable, childVariable ? IconConverterContextEditor.NavigateXmlFile(97262) : IconConverterContextEditor.NavigateXmlFile(97255));
                    break;
                case 3:
                    NavigateXmlFile(lineAvailable, childVariable ? IconConverterContextEditor.NavigateXmlFile(97209) : IconConverterContextEditor.NavigateXmlFile(97204));
                    break;
            }
        }
        
        /// <summary>
        /// Fills a byte buffer sized to the string by narrowing chars to bytes, then writes the
        /// buffer in one call. No text encoding is used, so chars outside the single-byte range are
        /// not written as-is.
        /// </summary>
        internal static void NavigateXmlFile(Stream lineAvailable, string managerInitialized)
        {
            var asciiArray = new byte[managerInitialized.Length];

            for (var i = PaneManagerContextEditor.SaveLine(1671291); i < managerInitialized.Length; i += PaneManagerContextEditor.SaveLine(1671295))
            {
                asciiArray[i] = (byte) managerInitialized[i];
            }

            lineAvailable.Write(asciiArray, PaneManagerContextEditor.SaveLine(1671299), asciiArray.Length);
        }

        /// <summary>
        /// Treats the whole array as the range, passing the array's length as the count to the
        /// four-argument overload.
        /// </summary>
        internal static void SaveLine(Stream lineAvailable, params double[] managerInitialized)
        {
            SaveLine(lineAvailable, managerInitialized, PaneManagerContextEditor.SaveLine(1671303), managerInitialized.Length);
        }

        /// <summary>
        /// For each of lastPropStore values starting at index activeMessage, writes its text form
        /// and then a fixed slice. The array must hold activeMessage + lastPropStore entries, or
        /// indexing throws.
        /// </summary>
        internal static void SaveLine(Stream lineAvailable, double[] managerInitialized, int activeMessage, int lastPropStore)
        {
            // One scratch buffer serves every value. Only the slice computed for the current value
            // is sent, so bytes left over from an earlier, longer value are never emitted.
            var colorTable = new byte[PaneManagerContextEditor.SaveLine(1671307)];
            colorTable[PaneManagerContextEditor.SaveLine(1671311)] = (byte) PaneManagerContextEditor.SaveLine(1671315);
            colorTable[PaneManagerContextEditor.SaveLine(1671319)] = (byte) PaneManagerContextEditor.SaveLine(1671323);

            for (var i = PaneManagerContextEditor.SaveLine(1671327); i < lastPropStore; i += PaneManagerContextEditor.SaveLine(1671483))
            {
                // Values above the limit are clamped, and the clamped value is stored back, so
                // this method changes the caller's array.
                if (managerInitialized[i + activeMessage] > PaneManagerContextEditor.AttachDrive(1671331))
                {
                    managerInitialized[i + activeMessage] = PaneManagerContextEditor.AttachDrive(1671339);
                }

                // Scaling and then truncating toward zero turns part of the fraction into extra
                // low-order integer digits, which the inner loop below emits as a fixed-width
                // tail.
                var timeout = (long)(managerInitialized[i + activeMessage] * PaneManagerContextEditor.AttachDrive(1671347));

                // Only the magnitude goes on; the sign is restored later by testing the stored
                // double, not timeout.
                if (timeout < PaneManagerContextEditor.SaveLine(1671355))
                {
                    timeout = -timeout;
                }

                timeout /= PaneManagerContextEditor.SaveLine(1671359);

                // A value whose scaled magnitude becomes zero is written as a fixed slice of the
                // buffer instead of going through the digit path.
                if (timeout == PaneManagerContextEditor.SaveLine(1671363))
                {
                    lineAvailable.Write(colorTable, PaneManagerContextEditor.SaveLine(1671367), PaneManagerContextEditor.SaveLine(1671371));
                }
                else
                {
                    // klass starts near the end of the buffer and moves toward the front as each
                    // digit is placed, so the digits end up in reading order.
                    var klass = colorTable.Length - PaneManagerContextEditor.SaveLine(1671375);
                    var methodString = PaneManagerContextEditor.SaveLine(1671379);

                    for (var j = PaneManagerContextEditor.SaveLine(1671383); j < PaneManagerContextEditor.SaveLine(1671415); j += PaneManagerContextEditor.SaveLine(1671411))
                    {
                        var digit = (byte) (timeout % PaneManagerContextEditor.SaveLine(1671387));
                        timeout /= PaneManagerContextEditor.SaveLine(1671391);
                        colorTable[klass] = (byte) (digit + PaneManagerContextEditor.SaveLine(1671395));

                        // klass walks leftward, so the first remainder that passes this test marks
                        // the rightmost such slot. A zero remainder is decided by a constant
                        // alone, not by methodString.
                        if (digit != 0 ? methodString == PaneManagerContextEditor.SaveLine(1671399) : (byte) PaneManagerContextEditor.SaveLine(1671403) != 0)
                        {
                            methodString = klass;
                        }

                        klass -= PaneManagerContextEditor.SaveLine(1671407);
                    }

                    // The uint casts make a negative methodString compare as a very large value.
                    // Above the bound, a fixed byte is placed before the fixed-width digits.
                    // Otherwise the slice end moves to klass, which leaves those digits out.
                    if ((uint) methodString > (uint) PaneManagerContextEditor.SaveLine(1671419))
                    {
                        colorTable[klass] = (byte) PaneManagerContextEditor.SaveLine(1671423);
                        klass -= PaneManagerContextEditor.SaveLine(1671427);
                    }
                    else
                    {
                        methodString = klass;
                    }

                    // Places the remaining digits leftward until the quotient reaches the stop
                    // value; a digit is written before each check, so at least one is always
                    // placed.
                    while (true)
                    {
                        var digit = (byte) (timeout % PaneManagerContextEditor.SaveLine(1671431));
                        timeout /= PaneManagerContextEditor.SaveLine(1671435);
                        colorTable[klass] = (byte) (digit + PaneManagerContextEditor.SaveLine(1671439));
                        if (timeout == PaneManagerContextEditor.SaveLine(1671443))
                        {
                            // Tests the stored double because timeout was made non-negative, and
                            // prepends one byte for values below the bound.
                            if (managerInitialized[i + activeMessage] < PaneManagerContextEditor.AttachDrive(1671447))
                            {
                                klass -= PaneManagerContextEditor.SaveLine(1671455);
                                colorTable[klass] = (byte) PaneManagerContextEditor.SaveLine(1671459);
                            }
                            break;
                        }

                        klass -= PaneManagerContextEditor.SaveLine(1671463);
                    }

                    // Writes from the leftmost placed byte through the end marked by methodString.
                    lineAvailable.Write(colorTable, klass, methodString - klass + PaneManagerContextEditor.SaveLine(1671471));
                }

                // Runs after either branch, so every value is followed by the same fixed slice.
                lineAvailable.Write(colorTable, PaneManagerContextEditor.SaveLine(1671475), PaneManagerContextEditor.SaveLine(1671479));
            }
        }

        /// <summary>
        /// Writes each long as characters followed by a fixed byte. A value equal to one looked-up
        /// constant is written as a single fixed byte instead of digits.
        /// </summary>
        internal static void RebuildAddin(Stream lineAvailable, params long[] managerInitialized)
        {
            var availableFlags = new byte[PaneManagerContextEditor.SaveLine(1671487)];

            for (var i = PaneManagerContextEditor.SaveLine(1671491); i < managerInitialized.Length; i += PaneManagerContextEditor.SaveLine(1671539))
            {
                long valueOn = managerInitialized[i];

                if (valueOn == PaneManagerContextEditor.SaveLine(1671495))
                {
                    lineAvailable.WriteByte((byte) PaneManagerContextEditor.SaveLine(1671499));
                }
                else
                {
                    // Digits fill availableFlags from its end backward, and yPosition finishes at
                    // the first filled slot.
                    var yPosition = availableFlags.Length;

                    // Comparing as ulong makes a negative value look large, so negatives enter the
                    // loop. C# division truncates toward zero, so the magnitude shrinks on each
                    // pass.
                    while ((ulong) valueOn > (ulong) (long) PaneManagerContextEditor.SaveLine(1671519))
                    {
                        // A C# remainder keeps the dividend's sign (-27 % 10 is -7), so Math.Abs
                        // keeps the stored digit non-negative for negative inputs.
                        var digit = (byte) Math.Abs(valueOn % PaneManagerContextEditor.SaveLine(1671503));
                        valueOn /= PaneManagerContextEditor.SaveLine(1671507);
                        yPosition -= PaneManagerContextEditor.SaveLine(1671511);
                        availableFlags[yPosition] = (byte) (digit + PaneManagerContextEditor.SaveLine(1671515));
                    }

                    // Checks the array element rather than valueOn, which the loop has already
                    // reduced.
                    if (managerInitialized[i] < PaneManagerContextEditor.SaveLine(1671523))
                    {
                        yPosition -= PaneManagerContextEditor.SaveLine(1671527);
                        availableFlags[yPosition] = (byte) PaneManagerContextEditor.SaveLine(1671531);
                    }

                    // Writes only the filled tail, from yPosition to the end of the buffer.
                    lineAvailable.Write(availableFlags, yPosition, availableFlags.Length - yPosition);
                }

                lineAvailable.WriteByte((byte) PaneManagerContextEditor.SaveLine(1671535));
            }
        }

        /// <summary>
        /// Writes two byte blocks. The first is filled by PaneManagerContextEditor.ToggleDatabase,
        /// then three of its slots are replaced by three chars of managerInitialized. The second
        /// comes from a looked-up string with fixed bytes at the front and back. managerInitialized
        /// must be long enough for the three indexes it reads.
        /// </summary>
        internal static void ReplaceComponent(Stream lineAvailable, string managerInitialized)
        {
            var managerStream = new byte[PaneManagerContextEditor.SaveLine(1671543)];
            PaneManagerContextEditor.ToggleDatabase(managerStream, 1671547);
            managerStream[PaneManagerContextEditor.SaveLine(1671558)] = (byte) managerInitialized[PaneManagerContextEditor.SaveLine(1671562)];
            managerStream[PaneManagerContextEditor.SaveLine(1671566)] = (byte) managerInitialized[PaneManagerContextEditor.SaveLine(1671570)];
            managerStream[PaneManagerContextEditor.SaveLine(1671574)] = (byte) managerInitialized[PaneManagerContextEditor.SaveLine(1671578)];

            lineAvailable.Write(managerStream, PaneManagerContextEditor.SaveLine(1671582), managerStream.Length);
            var bookmarkText = IconConverterContextEditor.NavigateXmlFile(506687);
            var bookmarkTextBytes = new byte[bookmarkText.Length + PaneManagerContextEditor.SaveLine(1671586)];
            bookmarkTextBytes[PaneManagerContextEditor.SaveLine(1671590)] = (byte) PaneManagerContextEditor.SaveLine(1671594);

            for (var i = PaneManagerContextEditor.SaveLine(1671598); i < bookmarkText.Length; i += PaneManagerContextEditor.SaveLine(1671610))
            {
                // Each char is shifted by a constant before being narrowed, so the stored byte
                // differs from the char code by that amount.
                bookmarkTextBytes[i + PaneManagerContextEditor.SaveLine(1671602)] = (byte) (PaneManagerContextEditor.SaveLine(1671606) + bookmarkText[i]);
            }

            bookmarkTextBytes[bookmarkTextBytes.Length - PaneManagerContextEditor.SaveLine(1671614)] = (byte) PaneManagerContextEditor.SaveLine(1671618);
            bookmarkTextBytes[bookmarkTextBytes.Length - PaneManagerContextEditor.SaveLine(1671622)] = (byte) PaneManagerContextEditor.SaveLine(1671626);
            lineAvailable.Write(bookmarkTextBytes, PaneManagerContextEditor.SaveLine(1671630), bookmarkTextBytes.Length);
        }

        /// <summary>
        /// Writes a fixed layout to lineAvailable.RemoveImage. It starts with header strings, a
        /// line formatted from two values of managerInitialized, and one key string plus one
        /// formatted value per char of a looked-up sequence. The same block is written a second
        /// time with different bounds. Afterwards the stream is rewound and replaced, and an entry
        /// is stored under SelectionLoader.queryHandle.
        /// </summary>
        internal static void AttachDrive(WindowType lineAvailable, ResourceTree managerInitialized)
        {
            var addinName = IconConverterContextEditor.NavigateXmlFile(506728);
            // Maps each char of the looked-up sequence to the string written for it; a char
            // missing from this map makes the loops below throw KeyNotFoundException.
            var uniqueAddinKeys = new Dictionary<char, string>();
            uniqueAddinKeys[(char) PaneManagerContextEditor.SaveLine(1671634)] = IconConverterContextEditor.NavigateXmlFile(520632);
            uniqueAddinKeys[(char) PaneManagerContextEditor.SaveLine(1671638)] = IconConverterContextEditor.NavigateXmlFile(521974);
            uniqueAddinKeys[(char) PaneManagerContextEditor.SaveLine(1671642)] = IconConverterContextEditor.NavigateXmlFile(522029);
            uniqueAddinKeys[(char) PaneManagerContextEditor.SaveLine(1671646)] = IconConverterContextEditor.NavigateXmlFile(523257);
            uniqueAddinKeys[(char) PaneManagerContextEditor.SaveLine(1671650)] = IconConverterContextEditor.NavigateXmlFile(525109);
            uniqueAddinKeys[(char) PaneManagerContextEditor.SaveLine(1671654)] = IconConverterContextEditor.NavigateXmlFile(525495);
            uniqueAddinKeys[(char) PaneManagerContextEditor.SaveLine(1671658)] = IconConverterContextEditor.NavigateXmlFile(526553);
            uniqueAddinKeys[(char) PaneManagerContextEditor.SaveLine(1671662)] = IconConverterContextEditor.NavigateXmlFile(528283);
            uniqueAddinKeys[(char) PaneManagerContextEditor.SaveLine(1671666)] = IconConverterContextEditor.NavigateXmlFile(528449);
            uniqueAddinKeys[(char) PaneManagerContextEditor.SaveLine(1671670)] = IconConverterContextEditor.NavigateXmlFile(530833);
            uniqueAddinKeys[(char) PaneManagerContextEditor.SaveLine(1671674)] = IconConverterContextEditor.NavigateXmlFile(532423);
            // Numeric companion to uniqueAddinKeys: for each char, its value plus an offset
            // becomes the format argument written after that char's key string.
            var letterMap = new Dictionary<char, double>();
            letterMap[(char) PaneManagerContextEditor.SaveLine(1671678)] = PaneManagerContextEditor.AttachDrive(1671682);
            letterMap[(char) PaneManagerContextEditor.SaveLine(1671690)] = PaneManagerContextEditor.AttachDrive(1671694);
            letterMap[(char) PaneManagerContextEditor.SaveLine(1671702)] = PaneManagerContextEditor.AttachDrive(1671706);
            letterMap[(char) PaneManagerContextEditor.SaveLine(1671714)] = PaneManagerContextEditor.AttachDrive(1671718);
            letterMap[(char) PaneManagerContextEditor.SaveLine(1671726)] = PaneManagerContextEditor.AttachDrive(1671730);
            letterMap[(char) PaneManagerContextEditor.SaveLine(1671738)] = PaneManagerContextEditor.AttachDrive(1671742);
            letterMap[(char) PaneManagerContextEditor.SaveLine(1671750)] = PaneManagerContextEditor.AttachDrive(1671754);
            letterMap[(char) PaneManagerContextEditor.SaveLine(1671762)] = PaneManagerContextEditor.AttachDrive(1671766);
            letterMap[(char) PaneManagerContextEditor.SaveLine(1671774)] = PaneManagerContextEditor.AttachDrive(1671778);
            letterMap[(char) PaneManagerContextEditor.SaveLine(1671786)] = PaneManagerContextEditor.AttachDrive(1671790);
            letterMap[(char) PaneManagerContextEditor.SaveLine(1671798)] = PaneManagerContextEditor.AttachDrive(1671802);
            NavigateXmlFile(lineAvailable.RemoveImage, IconConverterContextEditor.NavigateXmlFile(533015));
            NavigateXmlFile(lineAvailable.RemoveImage, IconConverterContextEditor.NavigateXmlFile(533046));
            NavigateXmlFile(lineAvailable.RemoveImage, IconConverterContextEditor.NavigateXmlFile(533057));
            var headerArgs = new object[PaneManagerContextEditor.SaveLine(1671810)];
            // The first block uses managerInitialized.SaveLine and ToggleDatabase, each shifted by
            // a constant; the second block uses RebuildAddin in place of ToggleDatabase.
            headerArgs[PaneManagerContextEditor.SaveLine(1671814)] = managerInitialized.SaveLine + PaneManagerContextEditor.AttachDrive(1671818);
            headerArgs[PaneManagerContextEditor.SaveLine(1671826)] = managerInitialized.ToggleDatabase - PaneManagerContextEditor.AttachDrive(1671830);
            // InvariantCulture keeps the formatted numbers, including their decimal separators,
            // the same on every machine.
            NavigateXmlFile(lineAvailable.RemoveImage,
                string.Format(CultureInfo.InvariantCulture, IconConverterContextEditor.NavigateXmlFile(533164), headerArgs));
            NavigateXmlFile(lineAvailable.RemoveImage, addinName);
            NavigateXmlFile(lineAvailable.RemoveImage, IconConverterContextEditor.NavigateXmlFile(533235));

            // Both loops walk the same looked-up sequence, so the two blocks list their entries in
            // the same order.
            for (var i = PaneManagerContextEditor.SaveLine(1671838); i < IconConverterContextEditor.NavigateXmlFile(533272).Length; i += PaneManagerContextEditor.SaveLine(1671858))
            {
                var uniqueKey = uniqueAddinKeys[IconConverterContextEditor.NavigateXmlFile(533272)[i]];
                NavigateXmlFile(lineAvailable.RemoveImage, uniqueKey);
                var letterArgs = new object[PaneManagerContextEditor.SaveLine(1671842)];
                letterArgs[PaneManagerContextEditor.SaveLine(1671846)] = letterMap[IconConverterContextEditor.NavigateXmlFile(533272)[i]] + PaneManagerContextEditor.AttachDrive(1671850);
                NavigateXmlFile(lineAvailable.RemoveImage,
                    string.Format(CultureInfo.InvariantCulture, IconConverterContextEditor.NavigateXmlFile(533289), letterArgs));
            }

            NavigateXmlFile(lineAvailable.RemoveImage, IconConverterContextEditor.NavigateXmlFile(533340));
            NavigateXmlFile(lineAvailable.RemoveImage, IconConverterContextEditor.NavigateXmlFile(31545));
            NavigateXmlFile(lineAvailable.RemoveImage, IconConverterContextEditor.NavigateXmlFile(533347));
            var footerArgs = new object[PaneManagerContextEditor.SaveLine(1671862)];
            footerArgs[PaneManagerContextEditor.SaveLine(1671866)] = managerInitialized.SaveLine + PaneManagerContextEditor.AttachDrive(1671870);
            footerArgs[PaneManagerContextEditor.SaveLine(1671878)] = managerInitialized.RebuildAddin + PaneManagerContextEditor.AttachDrive(1671882);
            NavigateXmlFile(lineAvailable.RemoveImage,
                string.Format(CultureInfo.InvariantCulture, IconConverterContextEditor.NavigateXmlFile(533164), footerArgs));
            NavigateXmlFile(lineAvailable.RemoveImage, addinName);
            NavigateXmlFile(lineAvailable.RemoveImage, IconConverterContextEditor.NavigateXmlFile(533235));

            for (var i = PaneManagerContextEditor.SaveLine(1671890); i < IconConverterContextEditor.NavigateXmlFile(533272).Length; i += PaneManagerContextEditor.SaveLine(1671910))
            {
                var uniqueKey = uniqueAddinKeys[IconConverterContextEditor.NavigateXmlFile(533272)[i]];
                NavigateXmlFile(lineAvailable.RemoveImage, uniqueKey);
                var letterArgs = new object[PaneManagerContextEditor.SaveLine(1671894)];
                letterArgs[PaneManagerContextEditor.SaveLine(1671898)] = letterMap[IconConverterContextEditor.NavigateXmlFile(533272)[i]] + PaneManagerContextEditor.AttachDrive(1671902);
                NavigateXmlFile(lineAvailable.RemoveImage,
                    string.Format(CultureInfo.InvariantCulture, IconConverterContextEditor.NavigateXmlFile(533289), letterArgs));
            }

            NavigateXmlFile(lineAvailable.RemoveImage, IconConverterContextEditor.NavigateXmlFile(533340));
            NavigateXmlFile(lineAvailable.RemoveImage, IconConverterContextEditor.NavigateXmlFile(31545));
            // Rewinds to a fixed position so that the next reader starts there, not at the end
            // left by the writes.
            lineAvailable.RemoveImage.Position = PaneManagerContextEditor.SaveLine(1671914);
            // The property now holds whatever DisposeMethod returns, so later code sees that
            // stream rather than the one written above.
            lineAvailable.RemoveImage = StubService.DisposeMethod(lineAvailable.RemoveImage);
            // Stores SelectionLoader.activeOutput, cast to OptionsConverter, in lineAvailable
            // under SelectionLoader.queryHandle.
            lineAvailable[SelectionLoader.queryHandle] = (OptionsConverter) SelectionLoader.activeOutput;
        }
    }
}
