namespace MivaFen.Inspector
{
    /// <summary>
    /// Holds a mesh-shading vertex reader's state. HidePartition must succeed before any vertex is
    /// read, because the other members rely on the ranges and reader it fills in.
    /// </summary>
    internal class NetworkType
    {
        private int lineAvailable;
        private int managerInitialized;
        private int activeMessage;
        private int lastPropStore;
        private int childVariable;
        private int messageCollection;
        private double activeManager;
        private double addressAvailable;
        private double lockMap;
        private double rootUri;
        private double[] currentName;
        private double[] categoryEnabled;
        private SolutionOptions childAddress;
        private ResourceSerializer[] logHeader;
        private ContextStack sessionEnabled;
        internal NetworkType()
        {
        }
        internal bool ReplaceTextFile
        {
            get
            {
                return sessionEnabled.EditConfig;
            }
        }
        /// <summary>
        /// Returns false when the stream is not a dictionary-backed stream or its settings are
        /// rejected. In that case no state is built and no vertices should be read.
        /// </summary>
        internal bool HidePartition(ActionDictionary lineAvailable)
        {
            WindowType statusActive = lineAvailable.CopyLine as WindowType;
            if (statusActive == null)
            {
                return PaneManagerContextEditor.SaveLine(2673480) != 0;
            }

            this.lineAvailable = (int)statusActive.SaveStub(SelectionLoader.uriToken, PaneManagerContextEditor.AttachDrive(2673484));
            managerInitialized = (int)statusActive.SaveStub(SelectionLoader.pathInstance, PaneManagerContextEditor.AttachDrive(2673492));
            activeMessage = (int)statusActive.SaveStub(SelectionLoader.windowInstance, PaneManagerContextEditor.AttachDrive(2673500));
            if (this.lineAvailable == 0 ? PaneManagerContextEditor.SaveLine(2673512) != 0 : managerInitialized == PaneManagerContextEditor.SaveLine(2673508))
            {
                return PaneManagerContextEditor.SaveLine(2673516) != 0;
            }

            lastPropStore = lineAvailable.DetachStore.SelectMenuItem;
            // This rejects component counts above a fixed limit. The limit guards the fixed-size
            // buffer that ProcessMenu writes each component into.
            if (lastPropStore > PaneManagerContextEditor.SaveLine(2673520))
            {
                return PaneManagerContextEditor.SaveLine(2673524) != 0;
            }

            // When colour functions are present, the component count is replaced by a fixed value,
            // since each component then feeds a function rather than being a colour value itself.
            if (lineAvailable.OrderComponent.Length > PaneManagerContextEditor.SaveLine(2673528))
            {
                lastPropStore = PaneManagerContextEditor.SaveLine(2673532);
            }

            // Largest raw code for a coordinate, built from the masked bit count. It is the
            // divisor that maps raw codes onto the decode range.
            childVariable = this.lineAvailable == PaneManagerContextEditor.SaveLine(2673536) ? PaneManagerContextEditor.SaveLine(2673552) : (PaneManagerContextEditor.SaveLine(2673540) << (this.lineAvailable & PaneManagerContextEditor.SaveLine(2673544))) - PaneManagerContextEditor.SaveLine(2673548);
            messageCollection = (PaneManagerContextEditor.SaveLine(2673556) << (managerInitialized & PaneManagerContextEditor.SaveLine(2673560))) - PaneManagerContextEditor.SaveLine(2673564);

            SolutionList decodeTable = statusActive[SelectionLoader.captionHandle] as SolutionList;
            // The decode array length must equal a fixed base plus a fixed number of entries per
            // component. Anything else is rejected before the array is indexed.
            if ((decodeTable == null ? PaneManagerContextEditor.SaveLine(2673580) : (decodeTable.OpenQueue == PaneManagerContextEditor.SaveLine(2673568) + lastPropStore * PaneManagerContextEditor.SaveLine(2673572) ? 1 : 0)) == PaneManagerContextEditor.SaveLine(2673576))
            {
                return PaneManagerContextEditor.SaveLine(2673584) != 0;
            }

            // Decode array entries come in min/max pairs: coordinates first, then one pair per
            // component.
            activeManager = decodeTable.BatchBuildNetwork(PaneManagerContextEditor.SaveLine(2673588));
            addressAvailable = decodeTable.BatchBuildNetwork(PaneManagerContextEditor.SaveLine(2673592));
            lockMap = decodeTable.BatchBuildNetwork(PaneManagerContextEditor.SaveLine(2673596));
            rootUri = decodeTable.BatchBuildNetwork(PaneManagerContextEditor.SaveLine(2673600));
            currentName = new double[lastPropStore];
            categoryEnabled = new double[lastPropStore];
            for (int index = PaneManagerContextEditor.SaveLine(2673604); index < lastPropStore; index += PaneManagerContextEditor.SaveLine(2673624))
            {
                currentName[index] = decodeTable.BatchBuildNetwork(index * PaneManagerContextEditor.SaveLine(2673608) + PaneManagerContextEditor.SaveLine(2673612));
                categoryEnabled[index] = decodeTable.BatchBuildNetwork(index * PaneManagerContextEditor.SaveLine(2673616) + PaneManagerContextEditor.SaveLine(2673620));
            }

            sessionEnabled = new ContextStack(statusActive.SaveMenu);
            sessionEnabled.DisposeMethod();
            childAddress = lineAvailable.DetachStore;
            logHeader = lineAvailable.OrderComponent;
            return PaneManagerContextEditor.SaveLine(2673628) != 0;
        }
        private int DetachStore()
        {
            return sessionEnabled.AttachDrive(activeMessage) & PaneManagerContextEditor.SaveLine(2673632);
        }
        private void PublishReference(ref double lineAvailable, ref double managerInitialized)
        {
            // Maps a raw code linearly into [min, max]. A raw value of 0 gives activeManager, and
            // a raw value equal to childVariable gives addressAvailable. Both coordinates are read
            // with the coordinate bit count, x before y, because each read consumes the stream.
            lineAvailable = activeManager + (uint)sessionEnabled.AttachDrive(this.lineAvailable) * (addressAvailable - activeManager) / (uint)childVariable;
            managerInitialized = lockMap + (uint)sessionEnabled.AttachDrive(this.lineAvailable) * (rootUri - lockMap) / (uint)childVariable;
        }
        private void ProcessMenu(ref double lineAvailable, ref double managerInitialized, ref double activeMessage, int lastPropStore)
        {
            double[] components = new double[PaneManagerContextEditor.SaveLine(2673636)];
            int index = PaneManagerContextEditor.SaveLine(2673640);
            for (; index < this.lastPropStore; index += PaneManagerContextEditor.SaveLine(2673644))
            {
                // Each component uses the component bit count and the range from its own decode
                // pair, in stream order.
                components[index] = currentName[index] + sessionEnabled.AttachDrive(this.managerInitialized) * (categoryEnabled[index] - currentName[index]) / messageCollection;
            }

            byte[] colorBytes = new byte[PaneManagerContextEditor.SaveLine(2673648)];
            if (logHeader.Length > PaneManagerContextEditor.SaveLine(2673652))
            {
                // Only the last colour function in the array is applied to the decoded components.
                components = logHeader[logHeader.Length - PaneManagerContextEditor.SaveLine(2673656)].ToggleDatabase(components);
            }

            childAddress.AddAssembly(components, PaneManagerContextEditor.SaveLine(2673660), colorBytes, PaneManagerContextEditor.SaveLine(2673664), lastPropStore);
            // The colour bytes are divided to turn them back into fractional values for the
            // caller.
            lineAvailable = colorBytes[PaneManagerContextEditor.SaveLine(2673668)] / PaneManagerContextEditor.AttachDrive(2673672);
            managerInitialized = colorBytes[PaneManagerContextEditor.SaveLine(2673680)] / PaneManagerContextEditor.AttachDrive(2673684);
            activeMessage = colorBytes[PaneManagerContextEditor.SaveLine(2673692)] / PaneManagerContextEditor.AttachDrive(2673696);
        }
        /// <summary>
        /// Reads one vertex in its packed order: flag, position, transform, then colour. Reordering
        /// these steps would misread every field after the change. The flag is returned to the
        /// caller.
        /// </summary>
        internal int SelectMenuItem(ShadingVertex lineAvailable, ActionEventArgs managerInitialized, int activeMessage)
        {
            int flag = DetachStore();
            PublishReference(ref lineAvailable.X, ref lineAvailable.Y);
            managerInitialized.CopyMethod(ref lineAvailable.X, ref lineAvailable.Y);
            ProcessMenu(ref lineAvailable.Red, ref lineAvailable.Green, ref lineAvailable.Blue, activeMessage);
            // Called after every vertex in both reading paths, so any change here has to be made
            // in both.
            sessionEnabled.ExitAssistant();
            return flag;
        }
        internal bool DisableAssistant(ShadingVertex[] lineAvailable, int managerInitialized, int activeMessage, ActionEventArgs lastPropStore, int childVariable)
        {
            for (int index = managerInitialized; index < managerInitialized + activeMessage; index += PaneManagerContextEditor.SaveLine(2673708))
            {
                // Stops as soon as the stream reports its end. A partial run returns early, and
                // the vertices after that point are left untouched.
                if (sessionEnabled.EditConfig)
                {
                    return PaneManagerContextEditor.SaveLine(2673704) != 0;
                }

                PublishReference(ref lineAvailable[index].X, ref lineAvailable[index].Y);
                lastPropStore.CopyMethod(ref lineAvailable[index].X, ref lineAvailable[index].Y);
                ProcessMenu(ref lineAvailable[index].Red, ref lineAvailable[index].Green, ref lineAvailable[index].Blue, childVariable);
                sessionEnabled.ExitAssistant();
            }

            return PaneManagerContextEditor.SaveLine(2673712) != 0;
        }
    }
}
