/*
 * Applies a command token's descriptors to a form context. When the first descriptor has
 * HideEmulator 0, ConnectPath takes every descriptor whose AllocateTeltanex matches
 * XmlFileHelper.ReplaceFile for the context's deployment setting and dispatches it by
 * HideEmulator. Kind 0 goes to SelectActivator, which builds a NetworkStack and runs GenerateIcon
 * with the font over the form context.
 */
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Wpf
{
    internal partial class IconToken
    {
        private DialogList handlerHeader;
        private OtfFont timerID;
        private FormContext uriMap;
        private int reasonHeader;

        public IconToken(DialogList handlerHeader, OtfFont timerID, FormContext uriMap)
        {
            this.handlerHeader = handlerHeader;
            this.timerID = timerID;
            this.uriMap = uriMap;
            this.reasonHeader = 0;
        }

        internal void LoadDisk(CommandToken handlerHeader)
        {
            // Empty descriptor arrays, and arrays whose first entry is not kind 0, leave the
            // context untouched.
            if (handlerHeader.SearchDialog.Length != 0)
            {
                if (handlerHeader.SearchDialog[0].HideEmulator == 0)
                {
                    bool b = ConnectPath(handlerHeader);
                }
            }
        }

        /// <summary>
        /// Walks every entry and passes each matching descriptor to its own lookup; reasonHeader
        /// counts the entries visited.
        /// </summary>
        private bool ConnectPath(CommandToken handlerHeader)
        {
            uriMap.ViewProcess(0, -1);
            bool flag = false;
            bool RebuildTools = false;
            this.reasonHeader = 0;
            for (int i = 0, j = handlerHeader.SearchDialog.Length; i < j; i++)
            {
                DriveScope descriptor = handlerHeader.SearchDialog[i];
                if (XmlFileHelper.ReplaceFile(this.uriMap.DisconnectNetwork.timerID) == descriptor.AllocateTeltanex)
                {
                    // flag3 holds when ReplaceTextFile differs from whether the setting is uriMap
                    // or messageToken; e.g. ReplaceTextFile false under uriMap gives false ==
                    // true, so flag3 is true.
                    bool flag3 = !(descriptor.ReplaceTextFile == ((this.uriMap.DisconnectNetwork.timerID == DeploymentSettings.uriMap) || (this.uriMap.DisconnectNetwork.timerID == DeploymentSettings.messageToken)));
                    // RebuildTools makes this reset run at most once per call, on the first
                    // descriptor with RebuildToolbox, before that descriptor is applied.
                    if (!RebuildTools && descriptor.RebuildToolbox)
                    {
                        RebuildTools = true;
                        MemorySettings[] array = this.uriMap.SelectFunction;
                        // Only the first ReduceDisk entries are reset; GenerateMenuItem becomes -1
                        // under settings timerID or reasonHeader and 1 otherwise.
                        for (int k = this.uriMap.ReduceDisk, I = 0; I < k; I++)
                        {
                            array[I].EditToolbar = 2;
                            MemorySettings settings2 = array[I];
                            settings2.GenerateMenuItem = (short)((((this.uriMap.DisconnectNetwork.timerID == DeploymentSettings.timerID) || (this.uriMap.DisconnectNetwork.timerID == DeploymentSettings.reasonHeader)) ? -1 : 1));
                        }
                    }
                    // When flag3 holds, DisableDrive is called once before and once after the
                    // descriptor is applied.
                    if (flag3)
                    {
                        this.uriMap.DisableDrive();
                    }
                    flag |= ConnectPath(descriptor);
                    if (flag3)
                    {
                        this.uriMap.DisableDrive();
                    }
                }
                this.reasonHeader++;
            }
            return flag;
        }

        private bool ConnectPath(DriveScope handlerHeader)
        {
            // Kinds other than 0 and 2 report false.
            switch (handlerHeader.HideEmulator)
            {
                case 0:
                    return SelectActivator(handlerHeader);

                case 2:
                    return CheckBuilder(handlerHeader);
            }
            return false;
        }

        private bool SelectActivator(DriveScope handlerHeader)
        {
            // Nothing is built when AddBookmark is off or the descriptor sets ReplaceTextFile.
            if (!this.handlerHeader.AddBookmark)
            {
                return false;
            }
            if (handlerHeader.ReplaceTextFile)
            {
                return false;
            }
            NetworkStack stack = new NetworkStack(handlerHeader, handlerHeader.RebuildToolbox);
            // Passing true makes GenerateIcon scale each value through the font before storing it.
            stack.GenerateIcon(this.timerID, this.uriMap, this.handlerHeader.DisconnectNetwork, true);
            return true;
        }
    }
}
