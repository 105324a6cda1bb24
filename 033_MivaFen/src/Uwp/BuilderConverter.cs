/*
 * Reads a DSIG table and exposes its parts through settable properties. The table is a uint and
 * two ushort header values, followed by DirectoryEventArgs records. Each record is built with the
 * stream position at which the table starts.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Uwp
{
    class BuilderConverter : OtfTable
    {
        private uint managerHandle;
        private ushort reasonCache;
        private ushort containerSet;
        private DirectoryEventArgs[] keywordsMap;

        internal BuilderConverter()
        {
            tag = 0x44534947; // 'DSIG'
        }

        internal uint OpenSelection
        {
            get { return managerHandle; }
            set { managerHandle = value; }
        }

        internal ushort DeletePath
        {
            get { return reasonCache; }
            set { reasonCache = value; }
        }

        internal ushort ProcessDrive
        {
            get { return containerSet; }
            set { containerSet = value; }
        }

        internal DirectoryEventArgs[] DetachDatabase
        {
            get { return keywordsMap; }
            set { keywordsMap = value; }
        }

        internal static BuilderConverter FreeDrive(Stream keywordsSet, uint handlerInstance)
        {
            BuilderConverter gsub = new BuilderConverter();

            // A non-zero length marks the table invalid when it would run past the end of the
            // stream. A length of zero skips the check.
            if (handlerInstance > 0)
            { gsub.IsValid = keywordsSet.Position + handlerInstance <= keywordsSet.Length; }

            // This is captured before any field is read, so every record gets the start of the
            // table rather than its own position.
            long post = keywordsSet.Position;

            gsub.managerHandle = IncreaseAction(keywordsSet, ref gsub.isValid);
            gsub.reasonCache = TestTextFile(keywordsSet, ref gsub.isValid);
            gsub.containerSet = TestTextFile(keywordsSet, ref gsub.isValid);

            // Only the first ushort sizes the array. The second is stored but not used here. A
            // zero count gives an empty array and reads no records.
            gsub.keywordsMap = new DirectoryEventArgs[gsub.reasonCache];

            for (int i = 0; i < gsub.reasonCache; i++)
            {
                gsub.keywordsMap[i] = DirectoryEventArgs.FreeDrive(keywordsSet, 0, post);
            }

            return gsub;
        }
    }
}
