namespace MivaFen.Inspector
{
    using System;

    /// <summary>
    /// Runs a match for one pattern and picks the strategy from the pattern's kind code held in
    /// activeMessage. The lastPropStore buffer is sized once per instance and reused by every
    /// EditBuilder call on that instance. Two overlapping calls on the same instance would
    /// overwrite each other's saved positions.
    /// </summary>
    internal class ConfigCollection : NodeOptions
    {
        private readonly PartitionEventArgs activeMessage;
        protected int[] lastPropStore = new int[PaneManagerContextEditor.SaveLine(1500113)];

        internal ConfigCollection(PartitionEventArgs lineAvailable)
        {
            this.activeMessage = lineAvailable;
        }

        public override bool ReplaceComponent(LineService lineAvailable)
        {
            // The kind is rebased so that the supported kinds land on 0, 1 and 2. Each case casts
            // activeMessage to the concrete type that goes with that kind. If the kind and the
            // runtime type disagree, the cast throws InvalidCastException. Kinds outside the three
            // cases return a fixed result and never cast.
            ushort kind = this.activeMessage.AddWindow;
            ushort selector = kind;
            switch (selector - PaneManagerContextEditor.SaveLine(1500033))
            {
                case 0:
                    return this.ReduceDialog(lineAvailable, (DeviceCollection)this.activeMessage);

                case 1:
                    return this.JoinEmulator(lineAvailable, (AssistantCollection)this.activeMessage);

                case 2:
                    return this.ExitToolbar(lineAvailable, (ProcessService)this.activeMessage);

                default:
                    return PaneManagerContextEditor.SaveLine(1500037) != 0;
            }
        }

        /// <summary>
        /// Looks up the current item in the pattern's table and tries each entry stored under the
        /// index it finds.
        /// </summary>
        private bool ReduceDialog(LineService lineAvailable, DeviceCollection managerInitialized)
        {
            int index = managerInitialized.SaveToolbar.UncheckDockingPane(lineAvailable.SelectMenuItem.LoadCommand().JoinEmulator);
            // The lookup returns a sentinel index when the item is absent. The method returns
            // early on the sentinel so that UnregisterPartition is never indexed with it.
            if (index == PaneManagerContextEditor.SaveLine(1500041))
            {
                return PaneManagerContextEditor.SaveLine(1500045) != 0;
            }

            AspectEventArgs[] entries = managerInitialized.UnregisterPartition[index];
            // The ProjectService here carries only a FileStream helper. Every other slot is null,
            // and that is what separates this path from the other two kinds.
            ProjectService project = new ProjectService(null, null, new ToolboxList.FileStream(), null, null, null);
            return this.SaveAspect(entries, lineAvailable, project);
        }

        /// <summary>
        /// Tries the entries in array order and stops at the first one that matches, so earlier
        /// entries take precedence over later ones. An empty array never enters the loop and
        /// returns the initial result.
        /// </summary>
        private bool SaveAspect(AspectEventArgs[] lineAvailable, LineService managerInitialized, ProjectService activeMessage)
        {
            bool result = PaneManagerContextEditor.SaveLine(1500049) != 0;
            for (int index = PaneManagerContextEditor.SaveLine(1500053); index < lineAvailable.Length; index += PaneManagerContextEditor.SaveLine(1500061))
            {
                if (this.OrderComponent(lineAvailable[index], managerInitialized, activeMessage))
                {
                    return PaneManagerContextEditor.SaveLine(1500057) != 0;
                }
            }

            return result;
        }

        /// <summary>
        /// Matches one entry's element sequence, using the entry's own directory array for the
        /// post-match step.
        /// </summary>
        private bool OrderComponent(AspectEventArgs lineAvailable, LineService managerInitialized, ProjectService activeMessage)
        {
            return this.EditBuilder(managerInitialized, lineAvailable.ConnectMenuItem.Length, lineAvailable.ConnectMenuItem, PaneManagerContextEditor.SaveLine(1500065), lineAvailable.RebuildDirectory, activeMessage);
        }

        /// <summary>
        /// The ReplaceStream test gates this path. Unlike ReduceDialog, the index returned by
        /// ProcessForm is not compared against a sentinel before it is used.
        /// </summary>
        private bool JoinEmulator(LineService lineAvailable, AssistantCollection managerInitialized)
        {
            if ((this.activeMessage.ReplaceStream(lineAvailable.SelectMenuItem.LoadCommand().JoinEmulator) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1500069))
            {
                return PaneManagerContextEditor.SaveLine(1500073) != 0;
            }

            DialogContext dialog = managerInitialized.FreeToolbar;
            int index = dialog.ProcessForm(lineAvailable.SelectMenuItem.LoadCommand().JoinEmulator);
            AspectEventArgs[] entries = managerInitialized.UnregisterPartition[index];
            // The same DialogContext is passed both for the lookup and as a member of the
            // ProjectService. The match therefore sees the dialog that produced the index.
            ProjectService project = new ProjectService(null, null, new XmlFileDictionary.ViewLayout(), dialog, null, null);
            return this.SaveAspect(entries, lineAvailable, project);
        }

        /// <summary>
        /// Works against a single element of SaveMenuItem rather than a table of alternatives. This
        /// makes at most one EditBuilder attempt.
        /// </summary>
        private bool ExitToolbar(LineService lineAvailable, ProcessService managerInitialized)
        {
            int index = managerInitialized.SaveMenuItem[PaneManagerContextEditor.SaveLine(1500077)].UncheckDockingPane(lineAvailable.SelectMenuItem.LoadCommand().JoinEmulator);
            if (index == PaneManagerContextEditor.SaveLine(1500081))
            {
                return PaneManagerContextEditor.SaveLine(1500085) != 0;
            }

            int[] directory = managerInitialized.RebuildDirectory;
            XmlFileDictionary.XmlFileInvoker invoker = new XmlFileDictionary.XmlFileInvoker(managerInitialized.SaveMenuItem);
            ProjectService project = new ProjectService(null, null, invoker, invoker.RebuildAddin, null, null);
            // The length passed here is shortened by a constant, so the trailing elements of
            // SaveMenuItem are left out of the match.
            return this.EditBuilder(lineAvailable, managerInitialized.SaveMenuItem.Length - PaneManagerContextEditor.SaveLine(1500089), invoker.RebuildAddin, PaneManagerContextEditor.SaveLine(1500093), directory, project);
        }

        /// <summary>
        /// Runs the core matcher. position is passed by ref and holds where the matcher stopped,
        /// whether it succeeded or failed. On success the saved positions written into
        /// this.lastPropStore are handed to DisposeGroup along with childVariable.
        /// </summary>
        private bool EditBuilder(LineService lineAvailable, int managerInitialized, int[] activeMessage, int lastPropStore, int[] childVariable, ProjectService messageCollection)
        {
            int position = PaneManagerContextEditor.SaveLine(1500097);
            if (ToolboxList.PublishReference(lineAvailable, managerInitialized, activeMessage, lastPropStore, messageCollection.RemoveProcess, messageCollection.DisposeMethod, ref position, this.lastPropStore, null))
            {
                // The position is committed only after PublishReference reports success. The
                // failure branch hands the same position to ProcessControl instead.
                lineAvailable.SelectMenuItem.AddMethod(lineAvailable.SelectMenuItem.ShowConnection, position);
                // The length is adjusted by a constant so that it matches the count of saved slots
                // DisposeGroup expects.
                XmlFileDictionary.DisposeGroup(lineAvailable, managerInitialized + PaneManagerContextEditor.SaveLine(1500101), this.lastPropStore, childVariable, position);
                return PaneManagerContextEditor.SaveLine(1500105) != 0;
            }
            else
            {
                lineAvailable.SelectMenuItem.ProcessControl(lineAvailable.SelectMenuItem.ShowConnection, position);
                return PaneManagerContextEditor.SaveLine(1500109) != 0;
            }
        }
    }
}
