/*
 * Builds one handler for each DiskLayout.ResolveConfig entry, chosen by the entry's HideAssistant
 * value, and offers each LineService to the handlers in order until one accepts it.
 */
namespace MivaFen.Inspector
{
    internal class ServerSet : AssistantLoader
    {
        private PageEventArgs[] helpProjects;
        /// <summary>
        /// managerInitialized is set before the handler loop, so RebuildAddin can use it once
        /// construction ends; each explicit cast throws InvalidCastException if an entry's type
        /// does not fit its case.
        /// </summary>
        public ServerSet(DiskLayout processState)
        {
            managerInitialized = processState;
            helpProjects = new PageEventArgs[processState.ResolveConfig.Length];
            for (int listAll = PaneManagerContextEditor.SaveLine(1498545); listAll < helpProjects.Length; listAll += PaneManagerContextEditor.SaveLine(1498553))
            {
                int lastProperyStore = processState.ResolveConfig[listAll].HideAssistant;
                int servers = lastProperyStore;
                // Cases 0 to 8 are offsets from a looked-up base; any other value leaves the slot
                // null, and case 8 ignores the entry and builds a plain PageStack.
                switch (servers - PaneManagerContextEditor.SaveLine(1498549))
                {
                    case 0:
                        helpProjects[listAll] = new ResourceFactory((DialogSerializer)(object)processState.ResolveConfig[listAll]);
                        break;
                    case 1:
                        helpProjects[listAll] = new MenuOptions((MenuItemDictionary)(object)processState.ResolveConfig[listAll]);
                        break;
                    case 2:
                        helpProjects[listAll] = new MenuItemInvoker((ContextOptions)(object)processState.ResolveConfig[listAll]);
                        break;
                    case 3:
                        helpProjects[listAll] = new ConfigSettings((AssistantTree)(object)processState.ResolveConfig[listAll]);
                        break;
                    case 4:
                        helpProjects[listAll] = new ToolbarType((ServerManager)(object)processState.ResolveConfig[listAll]);
                        break;
                    case 5:
                        helpProjects[listAll] = new FormList((ConditionConverter)(object)processState.ResolveConfig[listAll]);
                        break;
                    case 6:
                        helpProjects[listAll] = new ConfigCollection((PartitionEventArgs)(object)processState.ResolveConfig[listAll]);
                        break;
                    case 7:
                        helpProjects[listAll] = XmlFileDictionary.SelectMenuItem((ReferenceConverter)(object)processState.ResolveConfig[listAll]);
                        break;
                    case 8:
                        helpProjects[listAll] = new PageStack(IconConverterContextEditor.NavigateXmlFile(102530));
                        break;
                }
            }
        }
        /// <summary>
        /// Skips null slots and returns true from the first handler that accepts. If none accepts,
        /// it returns the last handler's false, and with no handlers it returns the looked-up
        /// initial value, so earlier ResolveConfig entries take precedence.
        /// </summary>
        internal override bool SaveLine(LineService processState)
        {
            bool addShortcut = PaneManagerContextEditor.SaveLine(1498533) != 0;
            for (int listAll = PaneManagerContextEditor.SaveLine(1498537); listAll < helpProjects.Length; listAll += PaneManagerContextEditor.SaveLine(1498541))
            {
                if (helpProjects[listAll] == null)
                {
                    continue;
                }
                addShortcut = helpProjects[listAll].ReplaceComponent(processState);
                if (addShortcut)
                {
                    break;
                }
            }
            return addShortcut;
        }
        /// <summary>
        /// Passes the value straight to the stored DiskLayout's ReplaceStream.
        /// </summary>
        internal override bool RebuildAddin(int processState)
        {
            return managerInitialized.ReplaceStream(processState);
        }
    }
}
