/*
 * Configures a variant of the ImageResolver encoder and derives one extra check character from the
 * characters of versionMap. CopyAssembly sets the two flags that control that character: fontMap
 * decides whether SplitTeltanex computes anything at all, and previousReason decides whether
 * HideDatabase appends it. SplitTeltanex walks versionMap from its end toward its start, weighting
 * positions alternately, and folds the total into one character. HideDatabase and ExitFunction
 * both call SplitTeltanex and repeat its selected element to form a string.
 */
using MivaFen;

namespace MivaFen.Inspector
{
    public class ActivityQueue : ImageResolver
    {
        public ActivityQueue()
        {
        }

        public ActivityQueue(string firstContainer)
            : base(firstContainer)
        {
        }

        /// <summary>
        /// Runs the base setup first, so every field assigned below replaces any value the base
        /// gave it; SplitTeltanex, HideDatabase and ExitFunction then read these values.
        /// </summary>
        protected override void CopyAssembly()
        {
            base.CopyAssembly();
            currentManager = ImageOptionsAspectDesigner.BuildDomain(53997);
            int[] captions = new int[PaneScopeAspectDesigner.HideSolution(1294844)];
            captions[PaneScopeAspectDesigner.HideSolution(1294848)] = PaneScopeAspectDesigner.HideSolution(1294852);
            this.firstCaption = captions;
            previousReason = PaneScopeAspectDesigner.HideSolution(1294856) != 0;
            fontMap = PaneScopeAspectDesigner.HideSolution(1294860) != 0;
        }

        /// <summary>
        /// Returns null whenever fontMap is false; otherwise returns a fresh array whose assigned
        /// slot holds the character derived from versionMap, so callers must check for null.
        /// </summary>
        protected internal override char[] SplitTeltanex()
        {
            if (fontMap)
            {
                char[] array = new char[PaneScopeAspectDesigner.HideSolution(1294864)];
                int num = PaneScopeAspectDesigner.HideSolution(1294868);
                bool flag = PaneScopeAspectDesigner.HideSolution(1294872) != 0;
                // Walks versionMap from a fixed distance before its end toward the start, so the
                // character at each position is read once per call.
                for (int num2 = versionMap.Length - PaneScopeAspectDesigner.HideSolution(1294876); (num2 < PaneScopeAspectDesigner.HideSolution(1294900) ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1294904); num2 -= PaneScopeAspectDesigner.HideSolution(1294896))
                {
                    int num3 = (flag ? PaneScopeAspectDesigner.HideSolution(1294884) : PaneScopeAspectDesigner.HideSolution(1294880));
                    // Turns the character into a number by subtracting a fixed offset; characters
                    // below that offset give negative contributions, and nothing range-checks
                    // them.
                    int num4 = versionMap[num2] - PaneScopeAspectDesigner.HideSolution(1294888);
                    num += num4 * num3;
                    flag = (flag ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1294892);
                }

                // When the remainder of the weighted sum equals a fixed value, a fixed character
                // is stored; otherwise the stored character is computed from that remainder, so
                // the result depends only on the sum's remainder.
                if (num % PaneScopeAspectDesigner.HideSolution(1294908) == PaneScopeAspectDesigner.HideSolution(1294912))
                {
                    array[PaneScopeAspectDesigner.HideSolution(1294916)] = (char)PaneScopeAspectDesigner.HideSolution(1294920);
                }
                else
                {
                    array[PaneScopeAspectDesigner.HideSolution(1294924)] = (char)(PaneScopeAspectDesigner.HideSolution(1294928) + (PaneScopeAspectDesigner.HideSolution(1294932) - num % PaneScopeAspectDesigner.HideSolution(1294936)));
                }

                return array;
            }

            return null;
        }

        /// <summary>
        /// Returns a fixed prefix plus versionMap, then the repeated check character only when
        /// previousReason is true and SplitTeltanex returns an array; otherwise the suffix stays
        /// empty.
        /// </summary>
        protected override string HideDatabase()
        {
            string text = "";
            if (previousReason)
            {
                char[] array = SplitTeltanex();
                if (array != null)
                {
                    text = new string(array[PaneScopeAspectDesigner.HideSolution(1294940)], PaneScopeAspectDesigner.HideSolution(1294944));
                }
            }

            return ImageOptionsAspectDesigner.BuildDomain(54875) + versionMap + text;
        }

        /// <summary>
        /// Each guard string is empty unless its char is nonzero and nodeToken is true.
        /// </summary>
        protected override string ExitFunction()
        {
            string text = ((activeReason != 0 && nodeToken) ? new string(activeReason, PaneScopeAspectDesigner.HideSolution(1294948)) : "");
            string text2 = ((syncObject != 0 && nodeToken) ? new string(syncObject, PaneScopeAspectDesigner.HideSolution(1294952)) : "");
            string text3 = new string((char)PaneScopeAspectDesigner.HideSolution(1294956), PaneScopeAspectDesigner.HideSolution(1294960));
            // SplitTeltanex returns null when fontMap is off, so the check text stays empty in that
            // state.
            char[] array = SplitTeltanex();
            string text4 = ((array != null) ? new string(array[PaneScopeAspectDesigner.HideSolution(1294964)], PaneScopeAspectDesigner.HideSolution(1294968)) : "");
            // The parts are joined in the order set by their indexes: the optional leading guard,
            // a filler string, fixed text, versionMap, the check text and the optional trailing
            // guard.
            string[] parts = new string[PaneScopeAspectDesigner.HideSolution(1294972)];
            parts[PaneScopeAspectDesigner.HideSolution(1294976)] = text;
            parts[PaneScopeAspectDesigner.HideSolution(1294980)] = text3;
            parts[PaneScopeAspectDesigner.HideSolution(1294984)] = ImageOptionsAspectDesigner.BuildDomain(54884);
            parts[PaneScopeAspectDesigner.HideSolution(1294988)] = versionMap;
            parts[PaneScopeAspectDesigner.HideSolution(1294992)] = text4;
            parts[PaneScopeAspectDesigner.HideSolution(1294996)] = text2;
            return string.Concat(parts);
        }
    }
}
