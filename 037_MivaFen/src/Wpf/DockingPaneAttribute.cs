/*
 * Parses a positioning table from a stream in one pass and then answers anchor lookups from the
 * parsed result. HideMenuItem reads a header of six 16-bit values. It then seeks to each non-zero
 * offset, measured from where the table began, to parse two coverage tables, a mark array and a
 * three-level ligature anchor array; a zero offset leaves that part null. Every read shares the
 * table's isValid flag by reference. RegisterBitmap and ReduceResource then query the parsed parts
 * without touching the stream.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Wpf; 
    internal class DockingPaneAttribute: ToolboxResolver {
        protected ushort generator;
        protected int previousTimer;
        private ProcessSettings markCoverage;
        private ProcessSettings ligatureCoverage;
        private DockingPaneService[] markRecords;
        private IconToken[][][] ligatureAnchors;
        public DockingPaneAttribute() {}
        internal ushort IncreaseIcon { get { return generator; } set { generator = value; } }
        internal int FindIcon { get { return previousTimer; } set { previousTimer = value; } }
        internal ProcessSettings ChangeXmlFile { get { return markCoverage; } }
        internal ProcessSettings EditMemory { get { return ligatureCoverage; } }
        internal DockingPaneService[] SelectProcess { get { return markRecords; } }
        internal IconToken[][][] RegisterActivity { get { return ligatureAnchors; } }
        internal static DockingPaneAttribute HideMenuItem(Stream stream) {
            // All header offsets are relative to this position, so the stream must sit at the
            // table start when this method is called.
            long tableStart = stream.Position;
            DockingPaneAttribute table = new DockingPaneAttribute();
            table.generator = OtfTable.JoinEditor(stream, ref table.isValid);
            ushort markCoverageOffset = OtfTable.JoinEditor(stream, ref table.isValid);
            ushort ligatureCoverageOffset = OtfTable.JoinEditor(stream, ref table.isValid);
            // Stored as the number of anchors per component; it sets the width of each component
            // row below.
            table.previousTimer = OtfTable.JoinEditor(stream, ref table.isValid);
            ushort markArrayOffset = OtfTable.JoinEditor(stream, ref table.isValid);
            ushort ligatureArrayOffset = OtfTable.JoinEditor(stream, ref table.isValid);
            if (markCoverageOffset > 0) {
                stream.Seek(tableStart + markCoverageOffset, SeekOrigin.Begin);
                table.markCoverage = ProcessSettings.HideMenuItem(stream);
            }
            if (ligatureCoverageOffset > 0) {
                stream.Seek(tableStart + ligatureCoverageOffset, SeekOrigin.Begin);
                table.ligatureCoverage = ProcessSettings.HideMenuItem(stream);
            }
            if (markArrayOffset > 0) {
                stream.Seek(tableStart + markArrayOffset, SeekOrigin.Begin);
                table.markRecords = MemoryResolver.HideMenuItem(stream);
            }
            if (ligatureArrayOffset > 0) {
                stream.Seek(tableStart + ligatureArrayOffset, SeekOrigin.Begin);
                ushort ligatureCount = OtfTable.JoinEditor(stream, ref table.isValid);
                ushort[] ligatureOffsets = new ushort[ligatureCount];
                OtfTable.ChangeOptions(stream, ligatureOffsets, ref table.isValid);
                table.ligatureAnchors = new IconToken[ligatureCount][][];
                for (int k = 0; k < ligatureCount; k++) {
                    stream.Seek(tableStart + ligatureArrayOffset + ligatureOffsets[k], SeekOrigin.Begin);
                    ushort componentCount = OtfTable.JoinEditor(stream, ref table.isValid);
                    // Computed in long because both factors can reach 65535 and their product can
                    // pass int's range. Each offset takes 2 bytes, so for example 3 components and
                    // 2 classes need 12 bytes after this point.
                    long anchorCount = (long)componentCount * table.previousTimer;
                    // When the offset list cannot fit in what remains of the stream, the table is
                    // marked invalid and this ligature gets an empty component array, so lookups
                    // on it return null rather than reading past the end.
                    if (anchorCount * 2L > stream.Length - stream.Position) {
                        table.isValid = false;
                        table.ligatureAnchors[k] = new IconToken[0][];
                        continue;
                    }
                    table.ligatureAnchors[k] = new IconToken[componentCount][];
                    // Offsets are laid out row by row: component r, class s sits at index r *
                    // classCount + s. For example, component 1, class 0 with 2 classes is at index
                    // 2.
                    ushort[] anchorOffsets = new ushort[componentCount * table.previousTimer];
                    OtfTable.ChangeOptions(stream, anchorOffsets, ref table.isValid);
                    for (int r = 0; r < componentCount; r++) {
                        table.ligatureAnchors[k][r] = new IconToken[table.previousTimer];
                        for (int s = 0; s<table.previousTimer; s++) {
                            // A zero offset means no anchor, so that slot stays null.
                            if (anchorOffsets[r * table.previousTimer + s] != 0) {
                                // Anchor offsets count from the start of this ligature's own
                                // record, not from the table start.
                                stream.Seek(tableStart + ligatureArrayOffset + ligatureOffsets[k] + anchorOffsets[r * table.previousTimer + s], SeekOrigin.Begin);
                                table.ligatureAnchors[k][r][s] = IconToken.HideMenuItem(stream);
                            }
                        }
                    }
                }
            }
            return table;
        }
        /// <summary>
        /// Returns null when the ligature or component index is out of range, or when the component
        /// row is null or shorter than markClass, so callers must check the result.
        /// </summary>
        internal IconToken RegisterBitmap(int ligatureIndex, int componentIndex, int markClass) {
            IconToken anchor = null;
            if (ligatureIndex < ligatureAnchors.Length && componentIndex < ligatureAnchors[ligatureIndex].Length) {
                if (ligatureAnchors[ligatureIndex][componentIndex] != null && markClass < ligatureAnchors[ligatureIndex][componentIndex].Length) {
                    anchor = ligatureAnchors[ligatureIndex][componentIndex][markClass];
                }
            }
            return anchor;
        }
        /// <summary>
        /// Answers from the mark coverage table parsed in HideMenuItem.
        /// </summary>
        internal override bool ReduceResource(int glyph) {
            return markCoverage.ReduceResource(glyph);
        }
        public override string ToString() {
            return CommandFactory.RegisterTemplate(130810);
        }
    }
