/*
 * Matches a run of glyphs against a set of ligature entries and either reports a possible match or
 * rewrites the buffer. A coverage lookup on the first glyph picks a set of entries from the
 * subtable, and CopyFile returns -1 when the glyph is not covered. Entries are tried in order, and
 * the first one that matches wins. Applying an entry runs ApplyLigature, then the shared
 * ToolboxService.CleanXmlFile matcher, then LigateInput, which writes the output glyph and
 * renumbers the marks around it.
 */
namespace MivaFen.Uwp {

    internal class MenuSerializer : BitmapProvider {

        #region Members

        private RegistryConverter subtable;

        #endregion Members

        #region Constructors

        internal MenuSerializer(RegistryConverter subtable) {

            this.subtable = subtable;

        }

        #endregion Constructors

        #region Methods

        public override bool ReduceOptions(AspectFactory context) {

            // The first glyph read at context.RegisterConnection selects the entry set, and
            // WouldApplyLigature compares the rest from index 1 on.
            int coverageIndex = subtable.SortStream.CopyFile(context.DisposeOutline[context.RegisterConnection]);

            if (coverageIndex == -1) return false;

            TextFileLayout[] ligatureSet = this.subtable.AddFunction[coverageIndex];

            for (int i = 0; i < ligatureSet.Length; i++) {

                if (WouldApplyLigature(context, ligatureSet[i])) return true;

            }

            return false;

        }



        private bool WouldApplyLigature(AspectFactory context, TextFileLayout ligature) {

            // The input length must equal the component count plus one for that first glyph. For
            // example, HideFile {a, b} needs DetachActivator 3, with DisposeOutline[1] equal to a
            // and DisposeOutline[2] equal to b.
            if (context.DetachActivator != ligature.HideFile.Length + 1) return false;

            for (int i = 1; i < context.DetachActivator; i++) {

                if (context.DisposeOutline[i] != ligature.HideFile[i - 1]) return false;

            }

            return true;

        }



        public override bool RegisterMemory(DockingPaneEditor context) {

            ProjectSerializer glyph = context.GenerateAddin.ChangeBuilder();

            int coverageIndex = this.subtable.SortStream.CopyFile(glyph.BatchBuildBitmap);

            if (coverageIndex == -1) return false;

            TextFileLayout[] ligatureSet = this.subtable.AddFunction[coverageIndex];

            for (int i = 0; i < ligatureSet.Length; i++) {

                if (ApplyLigature(context, ligatureSet[i])) return true;

            }

            return false;

        }



        private bool ApplyLigature(DockingPaneEditor context, TextFileLayout ligature) {

            // An entry with no extra components replaces the single current glyph directly, with
            // no matching and no renumbering.
            if (ligature.HideFile.Length == 0) {

                context.SaveDirectory(ligature.OpenPage);

                return true;

            }

            int[] totalComponentCount = new int[1];

            int matchEnd = 0;

            // Has room for 64 match positions. Index 0 is the first glyph, and index i+1 is
            // component i.
            int[] matchPositions = new int[64];

            if (!ToolboxService.CleanXmlFile(context, ligature.HideFile.Length, ligature.HideFile, 0, new ToolboxService.ImageToken(), null, ref matchEnd, matchPositions, totalComponentCount)) {

                // On a failed match, DisconnectSymbol is called over the range the matcher reached
                // before returning false.
                context.GenerateAddin.DisconnectSymbol(context.GenerateAddin.ListVector, matchEnd);

                return false;

            }

            bool ligated = LigateInput(context, ligature.HideFile.Length, matchPositions, matchEnd, ligature.OpenPage, totalComponentCount[0]);

            // A successful match always reports success, since LigateInput itself always returns
            // true.
            return true;

        }



        private bool LigateInput(DockingPaneEditor context, int count, int[] matchPositions, int matchEnd, int ligatureGlyph, int totalComponentCount) {

            FileDictionary buffer = context.GenerateAddin;

            // LoadDisk covers the whole matched range before any glyph changes.
            buffer.LoadDisk(buffer.ListVector, matchEnd);

            bool isBaseLigature = buffer.DisableActivator[matchPositions[0]].EnableVector();

            bool isMarkLigature = buffer.DisableActivator[matchPositions[0]].LoadPackage();

            // The base and mark flags stay set only if every following component passes
            // LoadPackage. One component that fails clears both and makes the result an ordinary
            // ligature.
            for (int i = 0; i < count; i++) {

                if (!buffer.DisableActivator[matchPositions[i + 1]].LoadPackage()) {

                    isBaseLigature = false;

                    isMarkLigature = false;

                    break;

                }

            }

            bool isLigature = !isBaseLigature && !isMarkLigature;

            ProjectSerializer info = buffer.ChangeBuilder();

            int ligatureClass = isLigature ? 4 : 0;

            // ShowDomain() & 7 keeps the id in the range 0 to 7. If the first draw is 0, a second
            // draw is taken.
            int ligatureId = isLigature ? buffer.ShowDomain() & 7 : 0;

            if (isLigature && ligatureId == 0) ligatureId = buffer.ShowDomain() & 7;

            int lastLigatureId = info.EditDisk();

            // Read from the first glyph before FindXmlFile replaces it, these values seed
            // componentsSoFar.
            int lastComponentCount = info.RemoveConnection();

            int componentsSoFar = lastComponentCount;

            if (isLigature) {

                info.UpdateAction(ligatureId, totalComponentCount);

                if (info.DeployIcon() == 12) info.ListStream(7);

            }

            context.FindXmlFile(ligatureGlyph, ligatureClass);

            for (int i = 0; i < count; i++) {

                info = buffer.ChangeBuilder();

                int thisComponent;

                int newComponent;

                // Glyphs skipped between two matched components get the new id and a shifted
                // component number. With componentsSoFar 3, lastComponentCount 2 and thisComponent
                // 1, the result is 3 - 2 + min(1, 2) = 2. A component of 0 counts as
                // lastComponentCount.
                while (buffer.ListVector < matchPositions[i + 1]) {

                    if (isLigature) {

                        thisComponent = info.JoinDatabase();

                        if (thisComponent == 0) {
                            thisComponent = lastComponentCount;
                        }

                        newComponent = componentsSoFar - lastComponentCount + System.Math.Min(thisComponent, lastComponentCount);

                        info.TestVector(ligatureId, newComponent);

                    }

                    bool moved = buffer.UpdateAction();

                    info = buffer.ChangeBuilder();

                }

                // Each matched component's id and count are read before the position steps past
                // it. These values drive the renumbering after the loop.
                lastLigatureId = info.EditDisk();

                lastComponentCount = info.RemoveConnection();

                componentsSoFar += lastComponentCount;

                var position = buffer.ListVector;
                buffer.ListVector = position + 1;

            }

            // Glyphs after the match that still carry the last component's id are renumbered the
            // same way. The scan stops at the first glyph with a different id or with component 0.
            if (!isMarkLigature && lastLigatureId != 0) {

                for (int i = buffer.ListVector; i < buffer.InsertBitmap; i++) {

                    if (lastLigatureId != buffer.DisableActivator[i].EditDisk()) break;

                    int thisComponent = buffer.DisableActivator[i].JoinDatabase();

                    if (thisComponent == 0) break;

                    int newComponent = componentsSoFar - lastComponentCount + System.Math.Min(thisComponent, lastComponentCount);

                    buffer.DisableActivator[i].TestVector(ligatureId, newComponent);

                }

            }

            return true;

        }



        #endregion Methods

    }

}
