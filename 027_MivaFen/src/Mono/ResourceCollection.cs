using System.Collections.Generic;

namespace MivaFen.Mono
{
    internal class ResourceCollection
    {
        bool wrapper;
        List<DeviceOptions.ViewInfo> pathEnabled;

        /// <summary>
        /// Stores the flag and the entry list used later by every PublishTeltanex check, so it must
        /// run first.
        /// </summary>
        internal void SplitImage(DeviceOptions wrapper, TemplateEditor pathEnabled, bool sessionSet)
        {
            this.wrapper = sessionSet;

            this.pathEnabled = wrapper.RemoveDatabase(0, wrapper.CheckSelection(0, pathEnabled));
        }

        /// <summary>
        /// Returns true on the first entry that matches and stops there; an empty entry list always
        /// gives false.
        /// </summary>
        internal bool PublishTeltanex(int[] wrapper, int pathEnabled, int sessionSet, MivaFen.Graphics.Fonts.Otf.OtfFont managerHeader)
        {
            foreach (var additionalCaption in this.pathEnabled)
            {
                if (MemorySettings.IncreaseEmulator(managerHeader, additionalCaption.wrapper, wrapper, pathEnabled, sessionSet, this.wrapper))
                    return true;
            }
            return false;
        }
    }
}
