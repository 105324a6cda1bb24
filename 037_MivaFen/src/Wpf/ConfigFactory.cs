/*
 * Applies an XmlFileTree to a ToolbarResolver, but only when the LineList behind the
 * TemplateAttribute has ChangeGroup set. It returns false when that flag is off or no tree can be
 * built, and returns true after XmlFileTree.ListCondition has run over the font and resolver.
 */
using MivaFen.Graphics.Fonts.Types;

namespace MivaFen.Wpf
{
    internal class ConfigFactory : ServerManager
    {
        public ConfigFactory()
        {
        }

        public bool SearchTextFile(TemplateAttribute valuesEnabled, MivaFen.Graphics.Fonts.Otf.OtfFont optionsCollection, ToolbarResolver currentMessage)
        {
            LineList currentLog = (LineList)valuesEnabled.ShowDomain;

            if (!currentLog.ChangeGroup)
            {
                return false;
            }

            bool flag = true;
            XmlFileTree currentIndex = null;
            while (flag)
            {
                // The flag is cleared at the top of the body and never set again, so the body runs
                // exactly once.
                flag = false;

                // A tree already held in CloneXmlFile is reused; only when it is null does Build
                // try to make one from the template and font.
                currentIndex = currentLog.CloneXmlFile;

                if (currentIndex == null)
                {
                    currentIndex = XmlFileTree.Build(valuesEnabled, optionsCollection);
                    if (currentIndex == null)
                    {
                        return false;
                    }
                }
            }

            currentIndex.ListCondition(optionsCollection, currentMessage);

            return true;
        }
    }
}
