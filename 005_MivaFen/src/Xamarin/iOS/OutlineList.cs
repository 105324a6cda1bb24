/*
 * Parses a multiple-substitution table, in which each covered glyph expands into a stored glyph
 * sequence, and applies it to a glyph run. AttachView reads the format, the coverage offset and
 * the sequence offsets, then seeks relative to the table start to load the coverage and each
 * sequence. ShowGroup replaces each covered glyph with the sequence at its coverage index.
 */
namespace MivaFen.Xamarin.iOS {
    using System.Collections.Generic;
    using System.IO;
    using MivaFen.Graphics.Fonts.Otf;

    internal class OutlineList : StubContext {
        private ushort format;
        private ushort coverageOffset;
        private RegistryOptions coverage;
        private ushort[][] sequences;

        public OutlineList() {
        }

        internal ushort PrintDatabase {
            get { return format; }
            set { format = value; }
        }

        internal ushort UnregisterActivity {
            get { return coverageOffset; }
            set { coverageOffset = value; }
        }

        internal RegistryOptions ShowVector {
            get { return coverage; }
            set { coverage = value; }
        }

        internal ushort[][] CheckEditor {
            get { return sequences; }
            set { sequences = value; }
        }

        internal override bool BatchBuildImage(int glyph) {
            return coverage.FormatGroup(glyph) != -1;
        }

        /// <summary>
        /// Must be called with the stream at the table start, since all offsets are relative to it.
        /// </summary>
        internal static OutlineList AttachView(Stream stream) {
            long start = stream.Position;
            OutlineList table = new OutlineList();

            table.format = ClearAssistant(stream, ref table.isValid);
            table.coverageOffset = ClearAssistant(stream, ref table.isValid);

            ushort count = ClearAssistant(stream, ref table.isValid);
            ushort[] offsets = new ushort[count];
            ListToolbar(stream, offsets, ref table.isValid);

            if (table.coverageOffset > 0) {
                stream.Seek(start + table.coverageOffset, SeekOrigin.Begin);
                table.coverage = RegistryOptions.AttachView(stream);
            }

            table.sequences = new ushort[count][];

            for (int i = 0; i < count; i++) {
                // Sequence i belongs to coverage index i, and each sequence begins with its own
                // glyph count.
                stream.Seek(start + offsets[i], SeekOrigin.Begin);
                ushort glyphCount = ClearAssistant(stream, ref table.isValid);
                table.sequences[i] = new ushort[glyphCount];
                ListToolbar(stream, table.sequences[i], ref table.isValid);
            }

            return table;
        }

        internal override ushort[] ShowGroup(params ushort[] glyphs) {
            List<ushort> result = new List<ushort>(glyphs.Length);

            // Without a coverage, the input array is returned as is.
            if (coverage != null) {
                for (int i = 0; i < glyphs.Length; i++) {
                    int index = coverage.FormatGroup(glyphs[i]);

                    // Example: a glyph with coverage index 0 and sequence {5, 6} becomes two
                    // glyphs, so the output can be longer than the input, and an empty sequence
                    // removes the glyph.
                    if (index >= 0 && index < sequences.Length)
                        result.AddRange(sequences[index]);
                    else
                        result.Add(glyphs[i]);
                }

                glyphs = result.ToArray();
            }

            return glyphs;
        }

        public override string ToString() {
            return PaneToken.SplitClient(130638);
        }
    }
}
