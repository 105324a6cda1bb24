using UIKit;
using System;

namespace MivaFen.Xamarin.iOS
{
    /// <summary>
    /// Alternate substitution: replaces the current glyph with one of several alternates, chosen by
    /// a 1-based index taken from bits of RebuildSelection.
    /// </summary>
    class ComponentEditor : ComponentToken
    {
        OutlineList filterInitialized;

        internal ComponentEditor(OutlineList sessionCount)
        {
            filterInitialized = sessionCount;
        }

        public override bool EnableToolbar(AssistantConverter sessionCount)
        {
            bool IBuild = false;

            SelectionList BuildDashlet = sessionCount.EnableAction.ReplaceWindow();

            int activePathIndex = BuildDashlet.NavigateEditor;

            int LoadDashlet = filterInitialized.ShowVector.FormatGroup(BuildDashlet.NavigateEditor);

            if (LoadDashlet >= 0)
            {
                if (LoadDashlet < filterInitialized.CheckEditor.Length)
                {
                    ushort[] templatesPasteBuff = filterInitialized.CheckEditor[LoadDashlet];
                    int templatesPasteBuffCount = templatesPasteBuff.Length;

                    if (templatesPasteBuffCount > 0)
                    {
                        int resolveReferenceBits = sessionCount.EnableAction.ReplaceWindow().ResolveReference;

                        int optionsCollection = sessionCount.RebuildSelection;
                        int shift = NavigateAction(optionsCollection);
                        // The mask isolates this glyph's field, and the shift moves it down to bit
                        // 0. For example, mask 0xF0 with value 0x30 gives 3.
                        int templateIndex = (optionsCollection & resolveReferenceBits) >> shift;
                        
                        // 0xFF asks for a random alternate, honoured only when CopyToolbox is set;
                        // the result lies in 1..count.
                        if (templateIndex == 0xFF && sessionCount.CopyToolbox)
                        {
                            sessionCount.EnableAction.ConnectAssembly(0, sessionCount.EnableAction.RebuildSelection);
                            templateIndex = (new Random().Next() % templatesPasteBuffCount + 1);
                        }

                        // Index 0, or one beyond the number of alternates, leaves the glyph
                        // unchanged and returns false.
                        if (templateIndex > 0 && templateIndex <= templatesPasteBuffCount)
                        {
                            sessionCount.ClearPackage(templatesPasteBuff[templateIndex - 1]);

                            IBuild = true;
                        }
                    }
                }
            }
            return IBuild;
        }

        /// <summary>
        /// Returns the number of trailing zero bits of the argument, or 32 for zero. For example,
        /// 0x0C keeps only its lowest set bit 0x04 and returns 2.
        /// </summary>
        private int NavigateAction(int sessionCount)
        {
            int activePath = 32;

            // Keeps only the lowest set bit, so each mask test below can check a single bit.
            sessionCount &= -sessionCount;

            if (sessionCount != 0)
                activePath--;

            if ((sessionCount & 0x0000FFFF) != 0)
                activePath -= 16;

            if ((sessionCount & 0x00FF00FF) != 0)
                activePath -= 8;

            if ((sessionCount & 0x0F0F0F0F) != 0)
                activePath -= 4;

            if ((sessionCount & 0x33333333) != 0)
                activePath -= 2;

            if ((sessionCount & 0x55555555) != 0)
                activePath -= 1;

            return activePath;
        }


    }
}
