/*
 * Parses a record whose first ushort is an offset, measured from the record's start, to a
 * BuilderOptions structure. The offset is followed by a count and that many OutlineResolver
 * entries, read in sequence. The offset target is read out of order, so the stream position is
 * saved and restored around it, and each entry is handed the record start.
 */
using System.IO;
using MivaFen.Graphics.Fonts;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.iOS
{
    internal class ReferenceLayout : OtfTable
    {
        #region Constructors and Destructors

        internal ReferenceLayout() : base()
        {
        }

        #endregion

        #region Properties

        internal ushort ClearToolbox
        {
            get
            {
                return dragData;
            }
            set
            {
                dragData = value;
            }
        }

        internal BuilderOptions SelectProcess
        {
            get
            {
                return currentWidth;
            }
            set
            {
                currentWidth = value;
            }
        }

        internal ushort CleanMenu
        {
            get
            {
                return initializeSource;
            }
            set
            {
                initializeSource = value;
            }
        }

        internal OutlineResolver[] EnablePane
        {
            get
            {
                return imp;
            }
            set
            {
                imp = value;
            }
        }

        #endregion

        #region Methods

        internal static ReferenceLayout SearchWindow(Stream versionAvailable, int previousCancel)
        {
            // Captured before any read, because the offset is added to this position and each
            // OutlineResolver entry is given it.
            long recordStart = versionAvailable.Position;

            ReferenceLayout process = new ReferenceLayout();

            if (previousCancel > 0)
            {
                process.IsValid = recordStart + previousCancel <= versionAvailable.Length;
            }

            process.dragData = ReferenceLayout.ReplaceFunction(versionAvailable, ref process.isValid);

            // An offset of 0 means there is no BuilderOptions, and SelectProcess stays null.
            // Example: for a record starting at 200 with an offset of 12, BuilderOptions is read
            // at 212.
            if (process.dragData != 0)
            {
                long position = versionAvailable.Position;
                versionAvailable.Seek(recordStart + process.dragData, SeekOrigin.Begin);
                process.currentWidth = BuilderOptions.SearchWindow(versionAvailable, 0);
                // Restoring the position lets the count be read right after the offset. Without
                // it, the count would be read from inside the BuilderOptions data.
                versionAvailable.Position = position;
            }

            process.initializeSource = ReferenceLayout.ReplaceFunction(versionAvailable, ref process.isValid);

            // A count of 0 gives an empty array, not null.
            process.imp = new OutlineResolver[process.initializeSource];

            for (int i = 0; i < process.initializeSource; i++)
            {
                process.imp[i] = OutlineResolver.SearchWindow(versionAvailable, 0, recordStart);
            }

            return process;
        }

        #endregion

        #region Fields

        private ushort dragData;
        private BuilderOptions currentWidth;
        private ushort initializeSource;
        private OutlineResolver[] imp;

        #endregion

    }
}
