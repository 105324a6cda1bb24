/*
 * Applies a pair adjustment to the glyph at the buffer's current position and the next glyph that
 * the context iterator yields. RegisterMemory runs a coverage lookup on the current glyph and then
 * dispatches on the subtable's ViewAssembly. Only the value 1 can succeed: ApplyFormat2 and any
 * other value return false. In format 1, the second glyph is found in the covered glyph's pair
 * set, the adjustments are applied, and the buffer position moves past one or both glyphs.
 */
namespace MivaFen.Uwp {

    internal class ReferenceQueue : ReferenceSerializer {

        private ContextAttribute subtable;

        internal ReferenceQueue(ContextAttribute subtable) : base("PairAdjustment") {

            this.subtable = subtable;

        }

        public override bool RegisterMemory(DockingPaneEditor context) {

            FileDictionary buffer = context.GenerateAddin;

            // PrintPage returns -1 when the current glyph is not covered, and in that case nothing
            // is touched.
            int coverageIndex = this.subtable.PrintPage(buffer.ChangeBuilder().BatchBuildBitmap);

            if (coverageIndex == -1) return false;

            if (this.subtable.ViewAssembly == 1) {

                return ApplyFormat1(context, coverageIndex);

            }

            else if (this.subtable.ViewAssembly == 2) {

                return ApplyFormat2(context, coverageIndex);

            }

            return false;

        }

        private bool ApplyFormat1(DockingPaneEditor context, int coverageIndex) {

            FileDictionary buffer = context.GenerateAddin;

            PackageHelper iterator = context.ViewRegistry;

            // The iterator must be reset to the current position before SplitCondition looks for
            // the following glyph.
            iterator.BuildTemplate(buffer.ListVector);

            int[] unsafeFrom = new int[1];

            if (!iterator.SplitCondition(unsafeFrom)) {

                // When no second glyph is found, the range up to the position SplitCondition
                // reported in unsafeFrom[0] is passed to DisconnectSymbol.
                buffer.DisconnectSymbol(buffer.ListVector, unsafeFrom[0]);

                return false;

            }

            int secondIndex = iterator.RegisterConnection;

            // A cast through object compiles for any type but throws InvalidCastException at run
            // time unless the subtable really is a DeviceLoader.
            RegistryEditor[] pairSet = ((DeviceLoader)(object)this.subtable).SplitDrive[coverageIndex];

            RegistryEditor pairRecord = null;

            // A linear search that keeps the first record whose FreeFile equals the second glyph's
            // BatchBuildBitmap.
            for (int i = 0; i < pairSet.Length; i++) {

                if (pairSet[i].FreeFile == buffer.DisableActivator[secondIndex].BatchBuildBitmap) {

                    pairRecord = pairSet[i];

                    break;

                }

            }

            if (pairRecord != null) {

                bool appliedFirst;

                if (pairRecord.CloneCondition != null) {

                    appliedFirst = SolutionSite.ChangeGroup(context, pairRecord.CloneCondition, buffer.FreeTemplate[buffer.ListVector]);

                }

                else appliedFirst = false;

                bool appliedSecond = pairRecord.DisconnectOutline != null && SolutionSite.ChangeGroup(context, pairRecord.DisconnectOutline, buffer.FreeTemplate[secondIndex]);

                // The span from the first glyph through the second is passed to DisconnectSymbol
                // only when at least one of the two adjustments reported a change.
                if (appliedFirst | appliedSecond) buffer.DisconnectSymbol(buffer.ListVector, secondIndex + 1);

                // A record that also adjusts the second glyph consumes it, so the position moves
                // past both. For example, at position 4 with a second glyph at 5, the new position
                // is 6 with a second adjustment and 5 without one.
                if (pairRecord.DisconnectOutline != null) {

                    secondIndex++;

                    buffer.NavigateComponent(buffer.ListVector, secondIndex + 1);

                }

                buffer.ListVector = secondIndex;

                return true;

            }

            // When no record matches, the pair span is still passed to DisconnectSymbol before the
            // method returns false.
            buffer.DisconnectSymbol(buffer.ListVector, secondIndex + 1);

            return false;

        }

        private bool ApplyFormat2(DockingPaneEditor context, int coverageIndex) {

            return false;

        }

    }

}
