/*
 * Splits a stream into segments and concatenates their bodies into one DeploymentOptions buffer.
 * Each segment starts with a marker byte and a key byte that are checked against expected values,
 * then a four-byte length that is recorded in the out array. One segment ignores its stored length
 * and takes whatever the stream has left after the earlier segments. Any failed check or
 * impossible length throws, naming the segment index.
 */
using System;
using System.IO;

namespace MivaFen.Inspector
{
    internal class ConnectionFactory
    {
        /// <summary>
        /// Reads from the stream's current position and leaves it after the last segment; the out
        /// array receives each segment's header length in loop order.
        /// </summary>
        internal static DeploymentOptions AddProcess(Stream firstContainer, out int[] activeAddress)
        {
            // Cast to int, so a stream longer than int.MaxValue bytes would yield a wrong total.
            int length = (int)firstContainer.Length;
            // Placeholder value only; every iteration overwrites it before it is used.
            int previousLength = PaneScopeAspectDesigner.HideSolution(1391169);
            DeploymentOptions secureContainer = new DeploymentOptions();

            // The loop bound comes from a separate constant, so this array must be at least that
            // long or the store below throws IndexOutOfRangeException.
            activeAddress = new int[PaneScopeAspectDesigner.HideSolution(1391173)];
            byte[] secureKey = new byte[PaneScopeAspectDesigner.HideSolution(1391177)];
            // SplitBookmark fills the key bytes in place; the loop compares each segment's second
            // byte with them.
            PaneScopeAspectDesigner.SplitBookmark(secureKey, 1391181);

            // A second name for the same array, not a copy.
            byte[] authToken = secureKey;
            for (int tokenTimeout = PaneScopeAspectDesigner.HideSolution(1391185); tokenTimeout < PaneScopeAspectDesigner.HideSolution(1391241); tokenTimeout += PaneScopeAspectDesigner.HideSolution(1391237))
            {
                // A marker byte is consumed here; the comparison result decides whether the
                // segment is rejected, and the message includes the index.
                if ((firstContainer.ReadByte() == PaneScopeAspectDesigner.HideSolution(1391189) ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1391193))
                {
                    throw new Exception(ImageOptionsAspectDesigner.BuildDomain(94832) + tokenTimeout.ToString() + ImageOptionsAspectDesigner.BuildDomain(94849));
                }

                // The key byte is checked at the segment's own index, so the key array must be as
                // long as the segment count.
                if ((firstContainer.ReadByte() == authToken[tokenTimeout] ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1391197))
                {
                    throw new Exception(ImageOptionsAspectDesigner.BuildDomain(94832) + tokenTimeout.ToString() + ImageOptionsAspectDesigner.BuildDomain(94922));
                }

                // Builds the length from four successive bytes, each shifted by its own constant
                // amount and added to the total.
                previousLength = firstContainer.ReadByte();
                previousLength += (firstContainer.ReadByte() << PaneScopeAspectDesigner.HideSolution(1391201));
                previousLength += (firstContainer.ReadByte() << PaneScopeAspectDesigner.HideSolution(1391205));
                previousLength += (firstContainer.ReadByte() << PaneScopeAspectDesigner.HideSolution(1391209));

                // Stored before any override below, so the out array keeps the header value even
                // for the segment whose length is derived.
                activeAddress[tokenTimeout] = previousLength;

                int readLength = previousLength;

                if (tokenTimeout == PaneScopeAspectDesigner.HideSolution(1391213))
                {
                    // Length is derived from the stream total minus a fixed deduction and two
                    // recorded lengths. Example: a 1,000-byte stream with recorded lengths 300 and
                    // 200 gives 500 bytes minus the deduction. An entry not yet filled counts as
                    // zero.
                    readLength = length - PaneScopeAspectDesigner.HideSolution(1391217) - activeAddress[PaneScopeAspectDesigner.HideSolution(1391221)] - activeAddress[PaneScopeAspectDesigner.HideSolution(1391225)];
                }
                // Rejects negative lengths and lengths past the remaining bytes before allocating,
                // so a corrupt header cannot request a huge buffer.
                if (readLength < 0 || readLength > firstContainer.Length - firstContainer.Position)
                {
                    throw new InvalidDataException("Segment " + tokenTimeout.ToString() + " has an invalid length.");
                }
                byte[] insertErrors = new byte[readLength];
                firstContainer.Read(insertErrors, PaneScopeAspectDesigner.HideSolution(1391229), insertErrors.Length);
                // Appends in segment order, so the output is all segment bodies back to back
                // without their headers.
                secureContainer.Write(insertErrors, PaneScopeAspectDesigner.HideSolution(1391233), readLength);
            }

            return secureContainer;
        }
    }
}
