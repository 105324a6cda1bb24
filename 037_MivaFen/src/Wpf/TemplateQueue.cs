/*
 * A pass that, when the PageToken's LoadDisk flag is set, marks selected AspectTable entries with
 * 8 or 9 and sets a flag bit in the context.
 */
using MivaFen.Graphics.Fonts.Otf;
namespace MivaFen.Wpf
{
    internal class TemplateQueue : MethodLoader
    {
        public bool GenerateIcon(DialogList handlerHeader, OtfFont timerID, FormContext uriMap)
        {
            // Throws InvalidCastException if ResolveSolution holds anything other than a
            // PageToken.
            PageToken reasonHeader = (PageToken)handlerHeader.ResolveSolution;

            if (!reasonHeader.LoadDisk)
            {
                return false;
            }
            // Only the first ReduceDisk entries are visited, even if the array is longer.
            int messageToken = uriMap.ReduceDisk;
            AspectTable[] firstVersion = uriMap.ToggleSelection;
            for (int outputInstance = 0; outputInstance < messageToken; outputInstance++)
            {

                if (firstVersion[outputInstance].BatchBuildDomain())
                {
                    int variableInstance = firstVersion[outputInstance].ViewCommand();
                    // Odd values give 9 and even values give 8, so 3 gives 9 and 4 gives 8; -3 % 2
                    // is -1, which is not 0, so -3 also gives 9.
                    firstVersion[outputInstance].ToggleSelection = (byte)(variableInstance % 2 != 0 ? 9 : 8);
                    // 16777216 is 2 to the power 24, so this ORs in bit 24 and leaves every other
                    // bit of firstPath unchanged.
                    uriMap.firstPath |= 16777216;
                }

            }
            // Returns false on both paths, so callers cannot tell from the result whether any
            // entry changed.
            return false;
        }
    }
}
