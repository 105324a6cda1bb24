/*
 * Configures a ResourceInfo variant whose extra character comes from a table lookup rather than
 * from arithmetic on the raw characters. SplitTeltanex converts versionMap with DeleteResource,
 * looks up each converted character in previousVariable and sums its ReduceAspect times a weight
 * that shifts by a fixed step per position. It then maps the remainder back to a character through
 * UpdateStream. HideDatabase appends that character to a fixed prefix and versionMap, and
 * ExitFunction inserts fixed text into the base result.
 */
using MivaFen;

namespace MivaFen.Inspector
{
    public class FunctionLayout : ResourceInfo
    {
        public FunctionLayout()
        {
        }

        /// <summary>
        /// Stores the value through the DeleteOptions property instead of passing it to a base
        /// constructor.
        /// </summary>
        public FunctionLayout(string firstContainer)
        {
            DeleteOptions = firstContainer;
        }

        protected override void CopyAssembly()
        {
            base.CopyAssembly();
            currentManager = ImageOptionsAspectDesigner.BuildDomain(53997);
            int[] captions = new int[PaneScopeAspectDesigner.HideSolution(1293716)];
            captions[PaneScopeAspectDesigner.HideSolution(1293720)] = PaneScopeAspectDesigner.HideSolution(1293724);
            this.firstCaption = captions;
            previousReason = PaneScopeAspectDesigner.HideSolution(1293728) != 0;
        }

        protected internal override char[] SplitTeltanex()
        {
            int num = PaneScopeAspectDesigner.HideSolution(1293732);
            int num2 = PaneScopeAspectDesigner.HideSolution(1293736);
            string text = DeleteResource(versionMap);
            for (int i = PaneScopeAspectDesigner.HideSolution(1293740); i < text.Length; i += PaneScopeAspectDesigner.HideSolution(1293748))
            {
                // Every converted character is used as a key into previousVariable, and num2
                // changes by a fixed step after each position, so the same character counts
                // differently at different places.
                ComponentAttribute componentAttribute = previousVariable[text[i]];
                num += componentAttribute.ReduceAspect * num2;
                num2 += PaneScopeAspectDesigner.HideSolution(1293744);
            }

            // Only the remainder of the sum is kept; it must pass the test below and UpdateStream
            // must give a character above a threshold, otherwise the method returns null.
            num %= PaneScopeAspectDesigner.HideSolution(1293752);
            if ((num == PaneScopeAspectDesigner.HideSolution(1293756) ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1293760))
            {
                char c = UpdateStream(num);
                if (c > PaneScopeAspectDesigner.HideSolution(1293764))
                {
                    char[] result = new char[PaneScopeAspectDesigner.HideSolution(1293768)];
                    result[PaneScopeAspectDesigner.HideSolution(1293772)] = c;
                    return result;
                }
            }

            return null;
        }

        protected override string ExitFunction()
        {
            string text = base.ExitFunction();
            // Inserts fixed text at a fixed position, so the base result must be at least that
            // long or Insert throws ArgumentOutOfRangeException.
            return text.Insert(PaneScopeAspectDesigner.HideSolution(1293776), ImageOptionsAspectDesigner.BuildDomain(40777));
        }

        protected override string HideDatabase()
        {
            // c starts at a fixed default; it is replaced by SplitTeltanex's character only when
            // previousReason is true and the call returns an array, and whichever char results is
            // appended only if it passes the threshold test.
            char c = (char)PaneScopeAspectDesigner.HideSolution(1293780);
            if (previousReason)
            {
                char[] array = SplitTeltanex();
                if (array != null)
                {
                    c = array[PaneScopeAspectDesigner.HideSolution(1293784)];
                }
            }

            string text = ImageOptionsAspectDesigner.BuildDomain(54793) + versionMap;
            if (c > PaneScopeAspectDesigner.HideSolution(1293788))
            {
                text += c.ToString();
            }

            return text;
        }
    }
}
