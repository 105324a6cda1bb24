/*
 * Parses a GDEF table and turns its glyph classes into flag values. FreeBookmark reads the header,
 * taking the mark glyph sets offset only when the minor version is 2 or more. It then seeks to
 * each subtable whose offset is nonzero, relative to the table start. LoadCommand maps a glyph's
 * class to one of the bit constants, packing the mark attachment class into the upper byte for
 * marks.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Uwp
{
    internal class ConfigProvider: OtfTable
    {
        /// <summary>
        /// Bit values returned by LoadCommand; userDataMap is the union of the three bits 0x10,
        /// 0x20 and 0x40.
        /// </summary>
        internal const int rootUrl = 0x02;
        internal const int currentVersion = 0x04;
        internal const int queryInitialized = 0x08;
        internal const int queryList = 0x10;
        internal const int wrapperEnabled = 0x20;
        internal const int timerLength = 0x40;
        internal const int userDataMap = 0x70;
        private ushort majorVersion;
        private ushort minorVersion;
        private EmulatorSerializer glyphClasses;
        private ImageHelper attachList;
        /// <summary>
        /// Kept as a raw offset; the ligature caret list is not parsed here.
        /// </summary>
        private ushort ligatureCaretOffset;
        private EmulatorSerializer markAttachClasses;
        private EditorLoader markGlyphSets;

        internal ConfigProvider() : base()
        {
            // 'GDEF'
            this.tag = 0x47444546;
        }

        internal ushort ViewSolution
        {
            get { return this.majorVersion; }
            set { this.majorVersion = value; }
        }

        internal ushort EditStub
        {
            get { return this.minorVersion; }
            set { this.minorVersion = value; }
        }

        internal EmulatorSerializer BuildEmulator
        {
            get { return this.glyphClasses; }
            set { this.glyphClasses = value; }
        }

        internal ImageHelper FindConnection
        {
            get { return this.attachList; }
            set { this.attachList = value; }
        }

        internal ushort CheckProject
        {
            get { return this.ligatureCaretOffset; }
            set { this.ligatureCaretOffset = value; }
        }

        internal EmulatorSerializer SplitOutline
        {
            get { return this.markAttachClasses; }
            set { this.markAttachClasses = value; }
        }

        internal EditorLoader SplitControl
        {
            get { return this.markGlyphSets; }
            set { this.markGlyphSets = value; }
        }

        internal bool TestOutline
        {
            get { return this.glyphClasses != null; }
        }

        /// <summary>
        /// An offset of zero means the subtable is absent, so its field stays null; TestOutline
        /// reports whether a glyph class table was found.
        /// </summary>
        internal static ConfigProvider FreeBookmark(Stream stream, uint length)
        {
            long start;
            ConfigProvider instance;

            start = stream.Position;
            instance = new ConfigProvider();
            if (length > 0)
                instance.IsValid = start + length <= stream.Length;
            instance.majorVersion = OtfTable.CloseDomain(stream, ref instance.isValid);
            instance.minorVersion = OtfTable.CloseDomain(stream, ref instance.isValid);
            ushort glyphClassOffset = OtfTable.CloseDomain(stream, ref instance.isValid);
            ushort attachListOffset = OtfTable.CloseDomain(stream, ref instance.isValid);
            instance.ligatureCaretOffset = OtfTable.CloseDomain(stream, ref instance.isValid);
            ushort markAttachClassOffset = OtfTable.CloseDomain(stream, ref instance.isValid);
            ushort markGlyphSetsOffset = 0;
            // Headers with a minor version below 2 have no such field, so markGlyphSetsOffset
            // stays 0 and nothing is sought for it.
            if (instance.minorVersion >= 2)
                markGlyphSetsOffset = OtfTable.CloseDomain(stream, ref instance.isValid);
            if (glyphClassOffset > 0)
            {
                stream.Seek(start + glyphClassOffset, SeekOrigin.Begin);
                instance.glyphClasses = EmulatorSerializer.FreeBookmark(stream);
            }
            if (attachListOffset > 0)
            {
                stream.Seek(start + attachListOffset, SeekOrigin.Begin);
                instance.FindConnection = ImageHelper.FreeBookmark(stream);
            }
            if (markAttachClassOffset > 0)
            {
                stream.Seek(start + markAttachClassOffset, SeekOrigin.Begin);
                instance.markAttachClasses = EmulatorSerializer.FreeBookmark(stream);
            }
            if (markGlyphSetsOffset > 0)
            {
                stream.Seek(start + markGlyphSetsOffset, SeekOrigin.Begin);
                instance.markGlyphSets = EditorLoader.FreeBookmark(stream);
            }
            return instance;
        }

        /// <summary>
        /// Needs glyphClasses to be present. Class 1 gives rootUrl, class 2 gives currentVersion,
        /// and class 3 gives queryInitialized with the mark attachment class shifted into bits 8
        /// and up; any other class gives 0. For example, class 3 with mark attachment class 2
        /// returns 0x08 | 0x200 = 0x208.
        /// </summary>
        internal short LoadCommand(int glyph)
        {
            int glyphClass;

            glyphClass = this.glyphClasses.DeleteProcess(glyph);
            switch (glyphClass)
            {
                case 1:
                    return rootUrl;
                case 2:
                    return currentVersion;
                case 3:
                    // Without a mark attachment table the class bits are 0, so a mark returns
                    // plain queryInitialized.
                    glyphClass = 0;
                    if (this.markAttachClasses != null)
                        glyphClass = this.markAttachClasses.DeleteProcess(glyph);
                    return (short)(queryInitialized | (glyphClass << 8));
                default:
                    break;
            }
            return 0;
        }
    }
}
