/*
 * Parses a table header of two UInt16 and two UInt32 values, then copies a byte range that the
 * header addresses out of the font stream into DisconnectAction. ResolveCommand is the only way
 * the fields get filled, and the returned object's validity flag records whether the declared size
 * and the byte range fit inside the stream.
 */
using System;
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.Android
{
    internal class ComponentDictionary : OtfTable
    {
        internal ComponentDictionary()
        {
            this.tag = 1398163232; /*'SVG '*/
        }

        private UInt16 reasonEnabled;
        internal UInt16 FreeProject
        {
            get { return reasonEnabled; }
        }

        private UInt16 rootAddress;
        internal UInt16 DeleteBitmap
        {
            get { return rootAddress; }
        }

        private byte[] firstPath;
        internal byte[] DisconnectAction
        {
            get { return firstPath; }
            set { firstPath = value; }
        }

        /// <summary>
        /// Decode SVG Table.
        /// </summary>
        /// <param name="versionCache">table data stream.</param>
        /// <param name="currentHandler">table size. if 0, size unknown.</param>
        /// <param name="activeTimer">table data offset in otf file.</param>
        /// <returns>Return the decoded table.</returns>
        internal static ComponentDictionary ResolveCommand(Stream versionCache, UInt32 currentHandler, UInt32 activeTimer)
        {
            Int64 queueService = versionCache.Position;

            ComponentDictionary cmapTable = new ComponentDictionary();

            // A zero size skips this check, so IsValid is not set here and keeps whatever value
            // the table already had.
            if (currentHandler > 0)
                cmapTable.IsValid = (queueService + currentHandler) <= versionCache.Length;

            cmapTable.reasonEnabled = Navigate(versionCache, ref cmapTable.isValid);
            cmapTable.rootAddress = Navigate(versionCache, ref cmapTable.isValid);

            UInt32 airMove = AddDockingPane(versionCache, ref cmapTable.isValid);
            UInt32 rangeLength = AddDockingPane(versionCache, ref cmapTable.isValid);

            // The header offset is added to the table's file offset, not to the stream position;
            // e.g. activeTimer 1000 and airMove 10 give 1010, and with rangeLength 200 the stream
            // must be at least 1210 bytes long.
            Int64 documentStart = (Int64)activeTimer + airMove;
            if (documentStart + rangeLength > versionCache.Length)
            {
                cmapTable.IsValid = false;
                // On this path the table is still returned, with an empty non-null array and the
                // stream left just after the header fields.
                cmapTable.firstPath = new byte[0];
                return cmapTable;
            }

            cmapTable.firstPath = new byte[rangeLength];

            Int64 channelData = versionCache.Position;

            versionCache.Seek(documentStart, SeekOrigin.Begin);
            versionCache.Read(cmapTable.firstPath, 0, (Int32)rangeLength);

            // Restoring the position leaves the stream just after the four header fields, wherever
            // the copied bytes lay.
            versionCache.Position = channelData;

            return cmapTable;
        }
    }
}
