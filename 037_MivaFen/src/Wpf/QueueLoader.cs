/*
 * Marks items of a ToolbarResolver when the LineList behind the TemplateAttribute has AddDatabase
 * set. Each of the first ListDevice items whose DisableConnection is true gets ShowDomain 9 when
 * its CleanDeployment is odd and 8 when it is even, and bit 0x1000000 is set in colorAvailable.
 * The method returns false on both paths.
 */
using MivaFen.Graphics.Fonts.Types;

namespace MivaFen.Wpf
{
    internal class QueueLoader : ServerManager
    {
        public QueueLoader()
        {
        }

        public bool SearchTextFile(TemplateAttribute valuesEnabled, MivaFen.Graphics.Fonts.Otf.OtfFont optionsCollection, ToolbarResolver currentMessage)
        {
            LineList currentLog = (LineList)valuesEnabled.ShowDomain;

            if (!currentLog.AddDatabase)
            {
                return false;
            }

            int num = currentMessage.ListDevice;
            ResourceOptions[] currentIndex = currentMessage.ShowComponent;

            for (int type = 0; type < num; type++)
            {
                if (currentIndex[type].DisableConnection())
                {
                    int currentIconType = currentIndex[type].CleanDeployment();

                    // For example, a CleanDeployment of 3 gives 9 and a CleanDeployment of 4 gives
                    // 8.
                    currentIndex[type].ShowDomain = (byte)((currentIconType % 2 != 0) ? 9 : 8);
                    currentMessage.colorAvailable |= 16777216;
                }
            }

            return false;
        }
    }
}
