/*
 * Applies a SolutionStack's rules to an outline. It reuses the stack held by the scope's
 * BuilderConverter, or builds one from the font when none is held.
 */
using MivaFen.Graphics.Fonts.Otf;

// ReSharper disable InconsistentNaming

namespace MivaFen.Xamarin.Mac
{
    internal class ToolboxToken : BookmarkInvoker
    {
        public bool ExtractWindow(IconScope addressInstance, OtfFont queryHeader, OutlineStack currentCategory)
        {
            BuilderConverter data = (BuilderConverter)addressInstance.OpenStream;
            // Returns false without building anything when the converter's ChangeNode flag is off;
            // a null result from BuildActivity also gives false.
            if (!data.ChangeNode)
            {
                return false;
            }
            bool valid = true;
            SolutionStack cache = null;
            while (valid)
            {
                valid = false;
                cache = data.PrintServer;
                if (cache == null)
                {
                    cache = SolutionStack.BuildActivity(addressInstance, queryHeader);
                    if (cache == null)
                    {
                        return false;
                    }
                }
            }
            cache.ToggleForm(queryHeader, currentCategory);
            return true;
        }
    }

} // MivaFen.Xamarin.Mac
