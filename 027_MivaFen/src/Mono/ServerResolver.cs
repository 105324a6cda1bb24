/*
 * Copies a table's bytes into memory and serves records from that copy by offset. RegisterStore
 * must run first, because it creates the in-memory stream that RegisterDomain seeks in.
 * RegisterDomain picks a record layout by a numeric format code, optionally parses a CommandHelper
 * or PaneService header, and returns the length-prefixed bytes that follow. Each byte array
 * allocated here is clamped to what its stream still holds.
 */
using System;
using System.IO;

namespace MivaFen.Mono {
    internal class ServerResolver : MivaFen.Graphics.Fonts.Otf.OtfTable {
        private const int cancelHeader = 4;

        private MemoryStream activeCategory;

        internal ServerResolver() {
            tag = 1128416340;
        }

        internal static ServerResolver RegisterStore (Stream addressCache, uint assetCounter) {
            long pos = addressCache.Position;

            ServerResolver itemTempl = new ServerResolver();

            if (assetCounter > 0u) {
                itemTempl.IsValid = pos + assetCounter <= addressCache.Length;
            }

            // Unlike the other tables, a size of 0 here yields an empty copy, because the clamp
            // takes the smaller of 0 and the bytes left.
            itemTempl.tableData = new byte[ClampToRemaining(addressCache, assetCounter)];

            addressCache.Read(itemTempl.tableData, 0, itemTempl.tableData.Length);

            itemTempl.activeCategory = new MemoryStream(itemTempl.tableData);

            return itemTempl;
        }

        /// <summary>
        /// Example: stream length 100, position 90 and size 20 give min(20, 10) = 10. A position
        /// past the end gives 0.
        /// </summary>
        private static long ClampToRemaining (Stream stream, uint size) {
            long remaining = Math.Max(0L, stream.Length - stream.Position);
            return Math.Min((long)size, remaining);
        }

        /// <summary>
        /// sessionInstance is an offset into the copied table. Codes 17 and 18 read a header before
        /// the length, and code 19 reads the length directly. Any other code returns null with both
        /// outputs null. The validity flag set by the length read is discarded.
        /// </summary>
        internal byte[] RegisterDomain (uint sessionInstance, ushort chunkEnabled, out CommandHelper actionIncrease, out PaneService configCache) {
            actionIncrease = null;
            configCache = null;

            byte[] editorsPosition = null;

            bool requestKey = true;

            activeCategory.Seek(sessionInstance, SeekOrigin.Begin);

            switch(chunkEnabled) {
                case 17:
                    actionIncrease = CommandHelper.RegisterStore(activeCategory, 0);

                    editorsPosition = new byte[ClampToRemaining(activeCategory, SearchNetwork(activeCategory, ref requestKey))];

                    int bytesRead0 = activeCategory.Read(editorsPosition, 0, editorsPosition.Length);
                    break;
                case 18:
                    configCache = PaneService.RegisterStore(activeCategory, 0);

                    editorsPosition = new byte[ClampToRemaining(activeCategory, SearchNetwork(activeCategory, ref requestKey))];

                    int bytesRead1 = activeCategory.Read(editorsPosition, 0, editorsPosition.Length);
                    break;
                case 19:
                    editorsPosition = new byte[ClampToRemaining(activeCategory, SearchNetwork(activeCategory, ref requestKey))];

                    activeCategory.Read(editorsPosition, 0, editorsPosition.Length);
                    break;
            }

            return editorsPosition;
        }
    }
}
