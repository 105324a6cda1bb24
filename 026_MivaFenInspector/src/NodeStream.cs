/*
 * Configures a ToolbarHelper variant that encodes versionMap through one of several byte offset
 * rows, with the row chosen from versionMap itself. CopyAssembly fills captionAvailable and adds
 * an entry to previousVariable, and the encoding methods depend on that having run. HideDatabase
 * and DeleteResource both rearrange versionMap with RemoveTemplate and pass the result to the
 * inherited SplitTeltanex overload. HideDatabase appends the returned characters to versionMap,
 * while DeleteResource turns a selected character into a row index and adds that row's bytes to
 * each input character. ExitFunction wraps the encoded tail of versionMap in optional guard
 * characters, and FormatMenu narrows the base validation.
 */
using MivaFen;
using System.Text;

namespace MivaFen.Inspector
{
    public class NodeStream : ToolbarHelper
    {
        /// <summary>
        /// Rows of per-position offsets; the field is null until CopyAssembly runs, so
        /// DeleteResource would throw NullReferenceException before then. DeleteResource adds
        /// row[i] to the i-th input character, so the chosen row must be at least as long as the
        /// input it encodes.
        /// </summary>
        private byte[][] captionAvailable;

        public NodeStream()
        {
        }

        public NodeStream(string firstContainer)
            : base(firstContainer)
        {
        }

        /// <summary>
        /// Runs the base setup first, then overrides two flags and firstCaption, so the values set
        /// here win over any the base set.
        /// </summary>
        protected override void CopyAssembly()
        {
            base.CopyAssembly();
            optionsAvailable = PaneScopeAspectDesigner.HideSolution(1295196) != 0;
            propStoreHeader = PaneScopeAspectDesigner.HideSolution(1295200) != 0;
            int[] captions = new int[PaneScopeAspectDesigner.HideSolution(1295204)];
            captions[PaneScopeAspectDesigner.HideSolution(1295208)] = PaneScopeAspectDesigner.HideSolution(1295212);
            this.firstCaption = captions;
            // The outer length and each row's length come from separate lookups; any row slot
            // outside the outer length throws IndexOutOfRangeException during setup.
            captionAvailable = new byte[PaneScopeAspectDesigner.HideSolution(1295216)][];

            // Each block allocates a new array before SplitBookmark fills it from its key, so no
            // two slots share a row even though the row variable is reused.
            byte[] row = new byte[PaneScopeAspectDesigner.HideSolution(1295224)];
            PaneScopeAspectDesigner.SplitBookmark(row, 1295228);
            captionAvailable[PaneScopeAspectDesigner.HideSolution(1295220)] = row;

            row = new byte[PaneScopeAspectDesigner.HideSolution(1295239)];
            PaneScopeAspectDesigner.SplitBookmark(row, 1295243);
            captionAvailable[PaneScopeAspectDesigner.HideSolution(1295235)] = row;

            row = new byte[PaneScopeAspectDesigner.HideSolution(1295254)];
            PaneScopeAspectDesigner.SplitBookmark(row, 1295258);
            captionAvailable[PaneScopeAspectDesigner.HideSolution(1295250)] = row;

            row = new byte[PaneScopeAspectDesigner.HideSolution(1295269)];
            PaneScopeAspectDesigner.SplitBookmark(row, 1295273);
            captionAvailable[PaneScopeAspectDesigner.HideSolution(1295265)] = row;

            row = new byte[PaneScopeAspectDesigner.HideSolution(1295284)];
            PaneScopeAspectDesigner.SplitBookmark(row, 1295288);
            captionAvailable[PaneScopeAspectDesigner.HideSolution(1295280)] = row;

            row = new byte[PaneScopeAspectDesigner.HideSolution(1295299)];
            PaneScopeAspectDesigner.SplitBookmark(row, 1295303);
            captionAvailable[PaneScopeAspectDesigner.HideSolution(1295295)] = row;

            row = new byte[PaneScopeAspectDesigner.HideSolution(1295314)];
            PaneScopeAspectDesigner.SplitBookmark(row, 1295318);
            captionAvailable[PaneScopeAspectDesigner.HideSolution(1295310)] = row;

            row = new byte[PaneScopeAspectDesigner.HideSolution(1295329)];
            PaneScopeAspectDesigner.SplitBookmark(row, 1295333);
            captionAvailable[PaneScopeAspectDesigner.HideSolution(1295325)] = row;

            row = new byte[PaneScopeAspectDesigner.HideSolution(1295344)];
            PaneScopeAspectDesigner.SplitBookmark(row, 1295348);
            captionAvailable[PaneScopeAspectDesigner.HideSolution(1295340)] = row;

            row = new byte[PaneScopeAspectDesigner.HideSolution(1295359)];
            PaneScopeAspectDesigner.SplitBookmark(row, 1295363);
            captionAvailable[PaneScopeAspectDesigner.HideSolution(1295355)] = row;

            row = new byte[PaneScopeAspectDesigner.HideSolution(1295374)];
            PaneScopeAspectDesigner.SplitBookmark(row, 1295378);
            captionAvailable[PaneScopeAspectDesigner.HideSolution(1295370)] = row;

            row = new byte[PaneScopeAspectDesigner.HideSolution(1295389)];
            PaneScopeAspectDesigner.SplitBookmark(row, 1295393);
            captionAvailable[PaneScopeAspectDesigner.HideSolution(1295385)] = row;

            row = new byte[PaneScopeAspectDesigner.HideSolution(1295404)];
            PaneScopeAspectDesigner.SplitBookmark(row, 1295408);
            captionAvailable[PaneScopeAspectDesigner.HideSolution(1295400)] = row;

            row = new byte[PaneScopeAspectDesigner.HideSolution(1295419)];
            PaneScopeAspectDesigner.SplitBookmark(row, 1295423);
            captionAvailable[PaneScopeAspectDesigner.HideSolution(1295415)] = row;

            row = new byte[PaneScopeAspectDesigner.HideSolution(1295434)];
            PaneScopeAspectDesigner.SplitBookmark(row, 1295438);
            captionAvailable[PaneScopeAspectDesigner.HideSolution(1295430)] = row;

            row = new byte[PaneScopeAspectDesigner.HideSolution(1295449)];
            PaneScopeAspectDesigner.SplitBookmark(row, 1295453);
            captionAvailable[PaneScopeAspectDesigner.HideSolution(1295445)] = row;

            row = new byte[PaneScopeAspectDesigner.HideSolution(1295464)];
            PaneScopeAspectDesigner.SplitBookmark(row, 1295468);
            captionAvailable[PaneScopeAspectDesigner.HideSolution(1295460)] = row;

            row = new byte[PaneScopeAspectDesigner.HideSolution(1295479)];
            PaneScopeAspectDesigner.SplitBookmark(row, 1295483);
            captionAvailable[PaneScopeAspectDesigner.HideSolution(1295475)] = row;

            row = new byte[PaneScopeAspectDesigner.HideSolution(1295494)];
            PaneScopeAspectDesigner.SplitBookmark(row, 1295498);
            captionAvailable[PaneScopeAspectDesigner.HideSolution(1295490)] = row;

            row = new byte[PaneScopeAspectDesigner.HideSolution(1295509)];
            PaneScopeAspectDesigner.SplitBookmark(row, 1295513);
            captionAvailable[PaneScopeAspectDesigner.HideSolution(1295505)] = row;

            // Registers one ComponentAttribute under a char key in previousVariable, built from a
            // char, an int and its own filled byte array, alongside any entries the base added.
            byte[] data = new byte[PaneScopeAspectDesigner.HideSolution(1295532)];
            PaneScopeAspectDesigner.SplitBookmark(data, 1295536);
            previousVariable[(char)PaneScopeAspectDesigner.HideSolution(1295520)] = new ComponentAttribute((char)PaneScopeAspectDesigner.HideSolution(1295524), PaneScopeAspectDesigner.HideSolution(1295528), data);
        }

        /// <summary>
        /// Derives the suffix from the RemoveTemplate rearrangement rather than from versionMap
        /// directly; new string on a null array gives an empty string, so a null result leaves
        /// versionMap unchanged.
        /// </summary>
        protected override string HideDatabase()
        {
            string text = RemoveTemplate(versionMap);
            char[] array = SplitTeltanex(text);
            string text2 = new string(array);
            return versionMap + text2;
        }

        /// <summary>
        /// Encodes versionMap from a fixed offset onward, so versionMap must be at least that long
        /// or Substring throws.
        /// </summary>
        protected override string ExitFunction()
        {
            string text = ((activeReason != 0 && nodeToken) ? new string(activeReason, PaneScopeAspectDesigner.HideSolution(1295544)) : "");
            string text2 = ((syncObject != 0 && nodeToken) ? new string(syncObject, PaneScopeAspectDesigner.HideSolution(1295548)) : "");
            // The leading and trailing guards surround only the encoded tail, not the characters
            // skipped before the offset.
            string text3 = text + DeleteResource(versionMap.Substring(PaneScopeAspectDesigner.HideSolution(1295552))) + text2;
            return text3;
        }

        /// <summary>
        /// The row choice comes from versionMap, not from firstContainer, so every input is shifted
        /// with the same row for as long as versionMap is unchanged.
        /// </summary>
        protected override string DeleteResource(string firstContainer)
        {
            StringBuilder stringBuilder = new StringBuilder();
            string text = RemoveTemplate(versionMap);
            char[] array = SplitTeltanex(text);
            // Subtracting a fixed offset from the selected character gives the base row index.
            int num = array[PaneScopeAspectDesigner.HideSolution(1295556)] - PaneScopeAspectDesigner.HideSolution(1295560);
            // The index is kept when versionMap holds a fixed character at a fixed position and
            // shifted by a constant otherwise, so the same check character can select a different
            // row; an index outside captionAvailable throws IndexOutOfRangeException.
            num = ((versionMap[PaneScopeAspectDesigner.HideSolution(1295564)] == PaneScopeAspectDesigner.HideSolution(1295568)) ? num : (num + PaneScopeAspectDesigner.HideSolution(1295572)));
            byte[] array2 = captionAvailable[num];
            // Position i indexes both the input and the row, so an input longer than the row
            // throws IndexOutOfRangeException.
            for (int i = PaneScopeAspectDesigner.HideSolution(1295576); i < firstContainer.Length; i += PaneScopeAspectDesigner.HideSolution(1295584))
            {
                // Each output char is the input char minus a fixed offset plus the row byte at the
                // same position, cast back to char.
                int num2 = firstContainer[i] - PaneScopeAspectDesigner.HideSolution(1295580);
                stringBuilder.Append((char)(num2 + array2[i]));
            }

            return stringBuilder.ToString();
        }

        /// <summary>
        /// Builds a rearranged copy of firstContainer: a fixed leading substring followed by str,
        /// which is chosen by a chain of tests on characters at fixed positions.
        /// </summary>
        private string RemoveTemplate(string firstContainer)
        {
            string str = "";
            bool firstForm;
            // firstForm comes from a third comparison only when both first-tested characters
            // differ from their targets; if either matches, it takes a fixed value instead.
            if (firstContainer[PaneScopeAspectDesigner.HideSolution(1295588)] != PaneScopeAspectDesigner.HideSolution(1295592) && firstContainer[PaneScopeAspectDesigner.HideSolution(1295596)] != PaneScopeAspectDesigner.HideSolution(1295600))
            {
                firstForm = firstContainer[PaneScopeAspectDesigner.HideSolution(1295604)] == PaneScopeAspectDesigner.HideSolution(1295608);
            }
            else
            {
                firstForm = PaneScopeAspectDesigner.HideSolution(1295612) != 0;
            }

            if (firstForm)
            {
                str = firstContainer.Substring(PaneScopeAspectDesigner.HideSolution(1295616), PaneScopeAspectDesigner.HideSolution(1295620)) + firstContainer.Substring(PaneScopeAspectDesigner.HideSolution(1295624), PaneScopeAspectDesigner.HideSolution(1295628)) + ImageOptionsAspectDesigner.BuildDomain(54903) + firstContainer.Substring(PaneScopeAspectDesigner.HideSolution(1295632), PaneScopeAspectDesigner.HideSolution(1295636));
            }

            // These tests are not exclusive, and each match overwrites str, so when several match,
            // the last matching test (lastForm) decides.
            if (firstContainer[PaneScopeAspectDesigner.HideSolution(1295640)] == PaneScopeAspectDesigner.HideSolution(1295644))
            {
                str = firstContainer.Substring(PaneScopeAspectDesigner.HideSolution(1295648), PaneScopeAspectDesigner.HideSolution(1295652)) + ImageOptionsAspectDesigner.BuildDomain(54912) + firstContainer.Substring(PaneScopeAspectDesigner.HideSolution(1295656), PaneScopeAspectDesigner.HideSolution(1295660));
            }

            if (firstContainer[PaneScopeAspectDesigner.HideSolution(1295664)] == PaneScopeAspectDesigner.HideSolution(1295668))
            {
                str = firstContainer.Substring(PaneScopeAspectDesigner.HideSolution(1295672), PaneScopeAspectDesigner.HideSolution(1295676)) + ImageOptionsAspectDesigner.BuildDomain(54912) + firstContainer.Substring(PaneScopeAspectDesigner.HideSolution(1295680), PaneScopeAspectDesigner.HideSolution(1295684));
            }

            bool lastForm;
            // Same pattern as firstForm, with four exclusion tests before the deciding comparison.
            if (firstContainer[PaneScopeAspectDesigner.HideSolution(1295688)] != PaneScopeAspectDesigner.HideSolution(1295692) && firstContainer[PaneScopeAspectDesigner.HideSolution(1295696)] != PaneScopeAspectDesigner.HideSolution(1295700) && firstContainer[PaneScopeAspectDesigner.HideSolution(1295704)] != PaneScopeAspectDesigner.HideSolution(1295708) && firstContainer[PaneScopeAspectDesigner.HideSolution(1295712)] != PaneScopeAspectDesigner.HideSolution(1295716))
            {
                lastForm = firstContainer[PaneScopeAspectDesigner.HideSolution(1295720)] == PaneScopeAspectDesigner.HideSolution(1295724);
            }
            else
            {
                lastForm = PaneScopeAspectDesigner.HideSolution(1295728) != 0;
            }

            if (lastForm)
            {
                str = firstContainer.Substring(PaneScopeAspectDesigner.HideSolution(1295732), PaneScopeAspectDesigner.HideSolution(1295736)) + ImageOptionsAspectDesigner.BuildDomain(54903) + firstContainer.Substring(PaneScopeAspectDesigner.HideSolution(1295740), PaneScopeAspectDesigner.HideSolution(1295744));
            }

            // If no test matches, str stays empty and only the leading substring is returned; each
            // Substring call throws ArgumentOutOfRangeException when firstContainer is shorter
            // than its range.
            return firstContainer.Substring(PaneScopeAspectDesigner.HideSolution(1295748), PaneScopeAspectDesigner.HideSolution(1295752)) + str;
        }

        /// <summary>
        /// A false base result is returned as is; a true result is replaced by a fixed value when
        /// reject is set.
        /// </summary>
        protected internal override bool FormatMenu(string firstContainer)
        {
            bool valid = base.FormatMenu(firstContainer);
            if (valid)
            {
                bool reject;
                // When the tested character matches, reject takes a fixed value; otherwise it
                // comes from a second character comparison.
                if (firstContainer[PaneScopeAspectDesigner.HideSolution(1295756)] == PaneScopeAspectDesigner.HideSolution(1295760))
                {
                    reject = (byte)PaneScopeAspectDesigner.HideSolution(1295776) != 0;
                }
                else
                {
                    reject = (firstContainer[PaneScopeAspectDesigner.HideSolution(1295764)] == PaneScopeAspectDesigner.HideSolution(1295768) ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1295772);
                }

                if (reject)
                {
                    valid = PaneScopeAspectDesigner.HideSolution(1295780) != 0;
                }
            }

            return valid;
        }
    }
}
