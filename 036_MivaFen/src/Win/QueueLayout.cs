/*
 * Parses an OpenType GDEF table and turns glyph classes into the bit flags defined at the top.
 * CheckDialog reads the header, then follows each non-zero offset to parse the glyph class
 * definition, the attachment list, the mark attachment class definition and, from minor version 2
 * on, the mark glyph sets. FindGroup combines one glyph's class and mark attachment class into a
 * short. SaveImage tells whether the class definition that FindGroup needs was present.
 */
using System.Drawing.Drawing2D;
using System.IO;
using System.Security;
using MivaFen.Graphics.Fonts;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Win
{
    class QueueLayout : OtfTable
    {
        internal const int logMap = 2;

        internal const int parentOutput = 4;

        internal const int outputInitialized = 8;

        internal const int fontHeader = 16;

        internal const int addressEnabled = 32;

        internal const int firstCaption = 64;

        /// <summary>
        /// Combines three of the flags: 16 | 32 | 64 = 112.
        /// </summary>
        internal const int namePosition = fontHeader | addressEnabled | firstCaption;

        private ushort majorVersion;

        private ushort minorVersion;

        private TextFileDictionary glyphClassDef;

        private ToolboxEventArgs attachList;

        /// <summary>
        /// Kept as a raw offset. Unlike the other sub-tables, it is not parsed here.
        /// </summary>
        private ushort ligCaretListOffset;

        private TextFileDictionary markAttachClassDef;

        private ImageSet markGlyphSets;

        internal QueueLayout()
        {
            tag = 0x47444546; // GDEF
        }

        internal ushort BuildBitmap
        {
            get { return majorVersion; }
            set { majorVersion = value; }
        }

        internal ushort JoinComponent
        {
            get { return minorVersion; }
            set { minorVersion = value; }
        }

        internal TextFileDictionary RegisterDirectory
        {
            get { return glyphClassDef; }
            set { glyphClassDef = value; }
        }

        internal ToolboxEventArgs ReplaceActivator
        {
            get { return attachList; }
            set { attachList = value; }
        }

        internal ushort CopyActivator
        {
            get { return ligCaretListOffset; }
            set { ligCaretListOffset = value; }
        }

        internal TextFileDictionary ResolveDialog
        {
            get { return markAttachClassDef; }
            set { markAttachClassDef = value; }
        }

        internal ImageSet QuoteImage
        {
            get { return markGlyphSets; }
            set { markGlyphSets = value; }
        }

        /// <summary>
        /// True when a glyph class definition was parsed, which FindGroup needs.
        /// </summary>
        internal bool SaveImage
        {
            get { return (glyphClassDef != null); }
        }

        internal static QueueLayout CheckDialog(System.IO.Stream stream, uint length)
        {
            long tableStart = stream.Position;

            QueueLayout data = new QueueLayout();

            if (length > 0)
            {
                data.IsValid = ((tableStart + length) <= stream.Length);
            }

            // All header fields are read before any seek, because each seek moves the stream away
            // from the header.
            data.majorVersion = OtfTable.DetachMethod(stream, ref data.isValid);

            data.minorVersion = OtfTable.DetachMethod(stream, ref data.isValid);

            ushort glyphClassDefOffset = OtfTable.DetachMethod(stream, ref data.isValid);

            ushort attachListOffset = OtfTable.DetachMethod(stream, ref data.isValid);

            data.ligCaretListOffset = OtfTable.DetachMethod(stream, ref data.isValid);

            ushort markAttachClassDefOffset = OtfTable.DetachMethod(stream, ref data.isValid);

            ushort markGlyphSetsOffset = 0;

            // Only GDEF 1.2 and later carry the mark glyph sets offset. Older tables leave it at
            // 0, which skips that parse.
            if (data.minorVersion >= 2)
            {
                markGlyphSetsOffset = OtfTable.DetachMethod(stream, ref data.isValid);
            }

            // A zero offset means the sub-table is absent and its field stays null. Offsets that
            // are present are relative to tableStart.
            if (glyphClassDefOffset > 0)
            {
                long position = stream.Seek(tableStart + glyphClassDefOffset, SeekOrigin.Begin);

                data.glyphClassDef = TextFileDictionary.CheckDialog(stream);
            }

            if (attachListOffset > 0)
            {
                long position = stream.Seek(tableStart + attachListOffset, SeekOrigin.Begin);

                data.ReplaceActivator = ToolboxEventArgs.CheckDialog(stream);
            }

            if (markAttachClassDefOffset > 0)
            {
                long position = stream.Seek(tableStart + markAttachClassDefOffset, SeekOrigin.Begin);

                data.markAttachClassDef = TextFileDictionary.CheckDialog(stream);
            }

            if (markGlyphSetsOffset > 0)
            {
                long position = stream.Seek(tableStart + markGlyphSetsOffset, SeekOrigin.Begin);

                data.markGlyphSets = ImageSet.CheckDialog(stream);
            }

            return data;
        }

        /// <summary>
        /// Maps the glyph's class to a flag: class 1 gives 2, class 2 gives 4, and any other class
        /// gives 0. Class 3 gives 8 with the mark attachment class in the high byte, so mark class
        /// 5 yields 8 | 1280 = 1288. Without a mark class definition, class 3 gives plain 8. Mark
        /// classes of 128 or more overflow the short cast and come out negative.
        /// </summary>
        internal short FindGroup(int glyph)
        {
            int glyphClass = glyphClassDef.ExtractAspect(glyph);

            switch (glyphClass)
            {
                case 1:

                    return logMap;

                case 2:

                    return parentOutput;

                case 3:

                    glyphClass = 0;

                    if (markAttachClassDef != null)
                    {
                        glyphClass = markAttachClassDef.ExtractAspect(glyph);
                    }

                    return (short)(outputInitialized | (glyphClass << 8));

                default:

                    return 0;
            }
        }
    }
}
