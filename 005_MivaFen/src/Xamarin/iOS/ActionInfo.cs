/*
 * Parses one chained-context rule from the stream and exposes its four arrays through read-only
 * properties: backtrack, input, lookahead and substitution records. Each array is preceded by its
 * count, and they are read in that fixed order.
 */
namespace MivaFen.Xamarin.iOS {
    using System.IO;
    using MivaFen.Graphics.Fonts.Otf;

    internal class ActionInfo : OtfTable {
        private int[] backtrack;
        private ushort inputCount;
        private int[] input;
        private int[] lookahead;
        private int[] substitutions;

        public ActionInfo() {
        }

        internal int[] CloseDevice {
            get { return backtrack; }
        }

        internal int[] DisconnectAction {
            get { return input; }
        }

        internal int[] ListProcess {
            get { return lookahead; }
        }

        internal int[] AttachResource {
            get { return substitutions; }
        }

        /// <summary>
        /// Reads sequentially from the current stream position, so the caller must seek to the
        /// rule's start first. The four sections follow each other directly, with no offsets
        /// between them.
        /// </summary>
        internal static ActionInfo AttachView(Stream stream) {
            ActionInfo rule = new ActionInfo();
            ushort backtrackCount = ClearAssistant(stream, ref rule.isValid);

            rule.backtrack = new int[backtrackCount];
            ListToolbar(stream, rule.backtrack, ref rule.isValid);
            rule.inputCount = ClearAssistant(stream, ref rule.isValid);
            // The stored input count includes the first glyph, which is not stored here, so a
            // count of 3 yields two entries.
            rule.input = new int[rule.inputCount - 1];
            ListToolbar(stream, rule.input, ref rule.isValid);

            ushort lookaheadCount = ClearAssistant(stream, ref rule.isValid);
            rule.lookahead = new int[lookaheadCount];
            ListToolbar(stream, rule.lookahead, ref rule.isValid);

            ushort substitutionCount = ClearAssistant(stream, ref rule.isValid);
            // Each substitution record holds two values, so 2 records fill 4 ints.
            rule.substitutions = new int[substitutionCount * 2];
            ListToolbar(stream, rule.substitutions, ref rule.isValid);
            return rule;
        }
    }
}
