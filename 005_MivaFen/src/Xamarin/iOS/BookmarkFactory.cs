namespace MivaFen.Xamarin.iOS
{
    using MivaFen.Graphics.Fonts.Otf;

    /// <summary>
    /// Inserts a placeholder glyph where a cluster of the given type has no proper base.
    /// </summary>
    internal class BookmarkFactory
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="BookmarkFactory"/> class.
        /// </summary>
        public BookmarkFactory()
        {
        }

        /// <summary>
        /// Inserts a dotted circle glyph at the start of each matching cluster.
        /// </summary>
        /// <param name="font">Font.</param>
        /// <param name="glyphs">Glyph buffer.</param>
        /// <param name="clusterType">Cluster type to match.</param>
        /// <param name="glyphCategory">Category of the inserted glyph.</param>
        /// <param name="skippedCategory">Category of glyphs skipped before insertion, or -1.</param>
        /// <param name="glyphPosition">Position of the inserted glyph, or -1.</param>
        /// <returns>True if the buffer was processed.</returns>
        internal static bool DisposeResource(
            OtfFont font, DiskDesigner glyphs, int clusterType, int glyphCategory, int skippedCategory, int glyphPosition)
        {
            // Bit 16 of handlerSet set means no insertion is done, and the buffer is left
            // untouched.
            if ((glyphs.handlerSet & 16u) != 0)
            {
                return false;
            }

            // Insertion requires bit 64 of parentFont.
            if ((glyphs.parentFont & 64u) == 0)
            {
                return false;
            }

            // If the font has no glyph for 0x25CC, insertion is skipped and false is returned.
            int branch = font.SelectAssembly(0x25CC, null);
            if (branch == -1)
            {
                return false;
            }

            WindowService alternate = new WindowService();

            alternate.FormatBookmark = 0x25CC;
            alternate.CloneStub = unchecked((byte)glyphCategory);

            if (glyphPosition != -1)
            {
                alternate.SplitDisk = unchecked((byte)glyphPosition);
            }

            // This overwrites the code point set above with the font's glyph index. From here on,
            // only the glyph index is carried by the template.
            alternate.FormatBookmark = branch;

            // Output is rebuilt while reading, and the ExtractDrive call after the loop completes
            // the swap.
            glyphs.ChangeContext();
            glyphs.SelectTextFile = 0;
            int t = 0;

            while (glyphs.SelectTextFile < glyphs.LoadDevice)
            {
                int u = glyphs.SearchDrive().DetachTemplate;
                // Cluster values are compared on their low 4 bits. A cluster gets only one
                // insertion because t remembers the last cluster handled.
                if (t != u && (u & 15) == clusterType)
                {
                    t = u;
                    WindowService buffer = new WindowService(alternate);
                    buffer.EnableXmlFile = glyphs.SearchDrive().EnableXmlFile;
                    buffer.DeployIcon = glyphs.SearchDrive().DeployIcon;
                    buffer.DetachTemplate = glyphs.SearchDrive().DetachTemplate;

                    // Leading glyphs of the skipped category are copied ahead, so the placeholder
                    // lands after them but still inside the cluster.
                    if (skippedCategory != -1)
                    {
                        while (glyphs.SelectTextFile < glyphs.LoadDevice
                               && t == glyphs.SearchDrive().DetachTemplate
                               && glyphs.SearchDrive().CloneStub == skippedCategory)
                        {
                            bool ee = glyphs.OpenPackage();
                        }
                    }

                    glyphs.InsertServer(buffer);
                }
                else
                {
                    bool x = glyphs.OpenPackage();
                }
            }

            bool f = glyphs.ExtractDrive();
            return true;
        }
    }
}
