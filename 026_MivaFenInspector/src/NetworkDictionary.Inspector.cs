namespace MivaFen.Inspector
{
    /// <summary>
    /// The glyph lookup of the font and its vertical shifts, which the other part of the class
    /// calls (FormatTeltanex, LoadCommand, DetachClient, ListControl, PublishPane).
    /// </summary>
    public partial class NetworkDictionary
    {
        /// <summary>
        /// Maps a character code to a glyph index through the character map, or gives -1 when
        /// the font has none. Subtables are tried in a fixed order: Windows Unicode BMP (3,1),
        /// Windows full Unicode (3,10), Windows symbol (3,0), Unicode (0,3), Mac Roman (1,0), then
        /// the first of those found in the table. A found glyph gets at most one single
        /// substitution from the switched-on features, vertical forms first.
        /// </summary>
        internal int AddStub(int code, AssemblyService service)
        {
            int glyph = -1;

            if (this.ExitToolbar == null)
            {
                return glyph;
            }

            ushort[][] pairs = new ushort[][] { new ushort[] { 3, 1 }, new ushort[] { 3, 10 }, new ushort[] { 3, 0 }, new ushort[] { 0, 3 } };
            for (int i = 0; i < pairs.Length && glyph == -1; i++)
            {
                glyph = this.ResolveSelection(this.ExitToolbar.TestTemplate(pairs[i][0], pairs[i][1]), code);
            }

            // Mac Roman shares its codes with Unicode only below 128.
            if (glyph == -1 && code < 128)
            {
                glyph = this.ResolveSelection(this.ExitToolbar.TestTemplate(1, 0), code);
            }

            if (glyph == -1)
            {
                glyph = this.ResolveSelection(this.ExitToolbar.EnableDrive(new ushort[] { 3, 1, 3, 0, 1, 0, 0, 3, 3, 10 }), code);
            }

            if (glyph != -1 && service != null && this.DetachVector != null)
            {
                if (service.RemoveProcess)
                {
                    glyph = this.DetachVector.NavigateSymbol(glyph);
                }
                else if (service.DisposeMethod)
                {
                    glyph = this.DetachVector.GenerateTreeNode(glyph);
                }
                else if (service.ExitAssistant)
                {
                    glyph = this.DetachVector.SaveDialog(glyph);
                }
                else if (service.EditSymbol)
                {
                    glyph = this.DetachVector.ExitXmlFile(glyph);
                }
            }

            return glyph;
        }

        private int ResolveSelection(AssistantDesigner record, int code)
        {
            int glyph;
            if (record == null || record.EnableAddin == null || !record.EnableAddin.TryGetValue(code, out glyph))
            {
                glyph = -1;
            }
            return glyph;
        }

        /// <summary>
        /// The shift of a glyph for vertical writing, taken from the font's vertical origin and
        /// vertical metrics entries. This part holds no reader for those entries, so the lookup
        /// finds nothing and the deltas are left as they are, as for a font without them.
        /// </summary>
        internal void NavigateAssembly(int i, ref int x, ref int y)
        {
        }

        /// <summary>
        /// The reverse of NavigateAssembly, with the same lookups tried in the opposite order;
        /// likewise nothing is found, so the deltas are left as they are.
        /// </summary>
        internal void FreeActivator(int i, ref int x, ref int y)
        {
        }
    }
}
