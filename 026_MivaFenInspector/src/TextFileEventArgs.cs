/*
 * Holds one int table, filled once in the static constructor, and reads properties out of it by a
 * stage-by-stage lookup. RebuildAddin walks the stages, using NavigateXmlFile for a packed top
 * stage and SaveLine for the packed final stage. ReplaceComponent turns that result into a yes/no
 * answer with an unsigned comparison.
 */
namespace MivaFen.Inspector {
    internal class TextFileEventArgs {
        
        private static int[] table;
        
        /// <summary>
        /// Runs before any static member is used, so every lookup below sees the filled table; both
        /// the size and the contents come from PaneManagerContextEditor.
        /// </summary>
        static TextFileEventArgs() {
            int[] array = new int[PaneManagerContextEditor.SaveLine(1404850)];
            PaneManagerContextEditor.ToggleDatabase(array, 1404854);
            table = array;
        }
        
        /// <summary>
        /// Reads a small field packed inside an int. The index shifted right picks the word after
        /// offset, and the low index bits, scaled, give the shift within that word.
        /// </summary>
        internal static int NavigateXmlFile(int offset, int index) {
            return TextFileEventArgs.table[offset + (index >> PaneManagerContextEditor.SaveLine(1404738))] >> ((index & PaneManagerContextEditor.SaveLine(1404742)) << PaneManagerContextEditor.SaveLine(1404746) & PaneManagerContextEditor.SaveLine(1404750)) & PaneManagerContextEditor.SaveLine(1404754);
        }
        
        /// <summary>
        /// Differs from NavigateXmlFile in how the bit position is found: the low index bits are
        /// masked but not scaled before the shift.
        /// </summary>
        internal static int SaveLine(int offset, int index) {
            return TextFileEventArgs.table[offset + (index >> PaneManagerContextEditor.SaveLine(1404758))] >> (index & PaneManagerContextEditor.SaveLine(1404762) & PaneManagerContextEditor.SaveLine(1404766)) & PaneManagerContextEditor.SaveLine(1404770);
        }
        
        /// <summary>
        /// Code points at or above the bound return a fixed value without touching the table.
        /// </summary>
        internal static int RebuildAddin(int codePoint) {
            if ((long)codePoint < (long)PaneManagerContextEditor.SaveLine(1404774)) {
                return SaveLine(PaneManagerContextEditor.SaveLine(1404782), (TextFileEventArgs.table[PaneManagerContextEditor.SaveLine(1404786) + ((TextFileEventArgs.table[PaneManagerContextEditor.SaveLine(1404790) + ((TextFileEventArgs.NavigateXmlFile(PaneManagerContextEditor.SaveLine(1404794), codePoint >> PaneManagerContextEditor.SaveLine(1404798)
                                    >> PaneManagerContextEditor.SaveLine(1404802)
                                    >> PaneManagerContextEditor.SaveLine(1404806)) << PaneManagerContextEditor.SaveLine(1404810)) + (codePoint >> PaneManagerContextEditor.SaveLine(1404814)
                                    >> PaneManagerContextEditor.SaveLine(1404818)
                                    & PaneManagerContextEditor.SaveLine(1404822)))] << PaneManagerContextEditor.SaveLine(1404826)) + ((long)(codePoint >> PaneManagerContextEditor.SaveLine(1404830)) & (long)PaneManagerContextEditor.SaveLine(1404834)))] << PaneManagerContextEditor.SaveLine(1404838)) + (codePoint & PaneManagerContextEditor.SaveLine(1404842)));
            }
            else {
                return PaneManagerContextEditor.SaveLine(1404778);
            }
        }
        
        /// <summary>
        /// Compares as unsigned, so a negative value from RebuildAddin counts as larger than the
        /// threshold.
        /// </summary>
        internal static bool ReplaceComponent(int codePoint) {
            return (((uint)(RebuildAddin(codePoint))) > (uint)PaneManagerContextEditor.SaveLine(1404846));
        }
    }
}
