/*
 * Reads six consecutive UInt16 fields into a plain record whose properties can all be read and
 * reassigned. Unlike the other tables here, it sets no tag of its own and parsing uses no offsets
 * or seeks: the values are taken in stream order from the current position.
 */
using System;
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.Android
{
    internal class TextFileType : OtfTable
    {
        private UInt16 currentCategory;
        internal UInt16 JoinLine
        {
            get { return currentCategory; }
            set { currentCategory = value; }
        }

        private UInt16 previousTimer;
        internal UInt16 FindReference
        {
            get { return previousTimer; }
            set { previousTimer = value; }
        }

        private UInt16 containerCache;
        internal UInt16 PrintCondition
        {
            get { return containerCache; }
            set { containerCache = value; }
        }
        
        private UInt16 fontInstance;
        internal UInt16 ClearIcon
        {
            get { return fontInstance; }
            set { fontInstance = value; }
        }

        private UInt16 activeFilter;
        internal UInt16 ClearConnection
        {
            get { return activeFilter; }
            set { activeFilter = value; }
        }

        private UInt16 lineID;
        internal UInt16 DeleteProcess
        {
            get { return lineID; }
            set { lineID = value; }
        }

        /// <summary>
        /// The size is signed here, so zero or a negative value skips the bounds check.
        /// </summary>
        internal static TextFileType ResolveCommand(Stream versionCache, Int32 currentHandler)
        {
            Int64 queueService = versionCache.Position;

            TextFileType uploadMedia = new TextFileType();

            // With a positive size, IsValid becomes false when the declared size runs past the end
            // of the stream; e.g. position 90 and size 20 against a stream length of 100.
            if (currentHandler > 0)
                uploadMedia.IsValid = (queueService + currentHandler) <= versionCache.Length;

            // The fields are assigned in declaration order, and nothing else identifies the
            // values, so swapping two of these lines would swap the properties they back.
            uploadMedia.currentCategory = Navigate(versionCache, ref uploadMedia.isValid);
            uploadMedia.previousTimer = Navigate(versionCache, ref uploadMedia.isValid);
            uploadMedia.containerCache = Navigate(versionCache, ref uploadMedia.isValid);
            uploadMedia.fontInstance = Navigate(versionCache, ref uploadMedia.isValid);
            uploadMedia.activeFilter = Navigate(versionCache, ref uploadMedia.isValid);
            uploadMedia.lineID = Navigate(versionCache, ref uploadMedia.isValid);

            return uploadMedia;
        }
    }
}
