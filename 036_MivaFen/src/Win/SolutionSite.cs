/*
 * Handler for DirectoryToken entries, with three forms chosen by CheckDisk. Form 1 looks the item
 * up with TestEditor and tries each IconFactory rule with a PathSet.ServerResolver test. Form 2
 * requires CopyFile to accept the item, picks the rules by OrderEditor on OrderAspect, and tests
 * items with DriveSite.DirectoryInvoker against that same TextFile. Form 3 builds a
 * DriveSite.BuilderContext over ClearNetwork. All three end in ResolveTeltanex, which matches with
 * PathSet.OrderOptions, commits through CloneRegistry and runs DriveSite.ListFile, or releases the
 * range on failure.
 */
using MivaFen.Objects;
using MivaFen.Content;
using MivaFen.Graphics.Text;
using MivaFen;
using MivaFen.IO;

namespace MivaFen.Win
{
    internal class SolutionSite : OptionsScope
    {
        private DirectoryToken messageComparison;
        /// <summary>
        /// Buffer of 64 matched positions, filled by PathSet.OrderOptions and then adjusted by
        /// ListFile; every call on this instance reuses it.
        /// </summary>
        protected int[] containerHeader = new int[64];

        internal SolutionSite(DirectoryToken boundsHelper)
        {
            messageComparison = boundsHelper;
        }

        public override bool SearchQueue(ActivityStack containerControl)
        {
            switch (messageComparison.CheckDisk)
            {
                case 1:
                    {
                        return ShowStore(containerControl, (QueueResolver)(object)messageComparison);
                    }
                case 2:
                    {
                        return DisconnectView(containerControl, (AssistantHelper)(object)messageComparison);
                    }

                case 3:
                    {
                        return ListClient(containerControl, (AssistantSet)(object)messageComparison);
                    }
            }

            return false;
        }

        private bool ShowStore(ActivityStack containerControl, QueueResolver arrayUpdate)
        {
            int containerAssembly = arrayUpdate.TestEditor.UnregisterDeployment(containerControl.ResolveConfig.FormatMethod().DisconnectClient);

            if (containerAssembly == -1)
            {
                return false;
            }

            IconFactory[] valueConcept = arrayUpdate.AddConfig[containerAssembly];
            QueueScope queryID = new QueueScope(null, null, new PathSet.ServerResolver(), null, null, null);

            return ResolveConfig(valueConcept, containerControl, queryID);
        }

        private bool ResolveConfig(IconFactory[] valueConcept, ActivityStack containerControl, QueueScope queryID)
        {
            bool menuCoordinates = false;

            // Rules are tried in stored order and the first success returns true; menuCoordinates
            // is never set, so an empty or all-failing list gives false.
            for (int modeCoordinates = 0; modeCoordinates < valueConcept.Length; modeCoordinates++)
            {
                if (FormatDisk(valueConcept[modeCoordinates], containerControl, queryID))
                {
                    return true;
                }
            }

            return menuCoordinates;
        }

        private bool FormatDisk(IconFactory valueConcept, ActivityStack containerControl, QueueScope queryID)
        {
            return ResolveTeltanex(containerControl, valueConcept.AddXmlFile.Length, valueConcept.AddXmlFile, 0, valueConcept.AddDialog, queryID);
        }

        private bool DisconnectView(ActivityStack containerControl, AssistantHelper arrayUpdate)
        {
            if (!messageComparison.CopyFile(containerControl.ResolveConfig.FormatMethod().DisconnectClient))
            {
                return false;
            }

            TextFile boundsHelper = arrayUpdate.OrderAspect;
            int containerAssembly = boundsHelper.OrderEditor(containerControl.ResolveConfig.FormatMethod().DisconnectClient);
            IconFactory[] valueConcept = arrayUpdate.AddConfig[containerAssembly];
            QueueScope queryID = new QueueScope(null, null, new DriveSite.DirectoryInvoker(), boundsHelper, null, null);

            return ResolveConfig(valueConcept, containerControl, queryID);
        }

        private bool ListClient(ActivityStack containerControl, AssistantSet messageComparison)
        {
            // Only ClearNetwork[0] decides whether the current item is looked up successfully; the
            // other providers are reached through BuilderContext.
            int containerAssembly = messageComparison.ClearNetwork[0].UnregisterDeployment(containerControl.ResolveConfig.FormatMethod().DisconnectClient);

            if (containerAssembly == -1)
            {
                return false;
            }

            int[] menuCoordinates = messageComparison.AddDialog;

            DriveSite.BuilderContext valueConcept = new DriveSite.BuilderContext(messageComparison.ClearNetwork);
            QueueScope v = new QueueScope(null, null, valueConcept, valueConcept.CloneStore, null, null);

            // The identity list from CloneStore serves as the elements, starting at index 1 with
            // ClearNetwork.Length - 1 entries; for example, three providers give elements 1 and 2.
            return ResolveTeltanex(containerControl, messageComparison.ClearNetwork.Length - 1, valueConcept.CloneStore, 1, menuCoordinates, v);
        }

        private bool ResolveTeltanex(ActivityStack containerControl, int valueConcept, int[] queryID, int containerHeader, int[] menuCoordinates, QueueScope modeCoordinates)
        {
            int keywordsEntity = 0;

            if (PathSet.OrderOptions(containerControl, valueConcept, queryID, containerHeader, modeCoordinates.DetachPane, modeCoordinates.ReplaceEmulator, ref keywordsEntity, this.containerHeader, null))
            {
                // On a match, CloneRegistry covers NavigateView to the reported end and ListFile
                // then runs the actions; unlike DriveSite.IncreaseControl, there are no
                // OrderOptions or ReplaceEmulator checks.
                containerControl.ResolveConfig.CloneRegistry(containerControl.ResolveConfig.NavigateView, keywordsEntity);

                DriveSite.ListFile(containerControl, valueConcept + 1, this.containerHeader, menuCoordinates, keywordsEntity);
                return true;
            }

            // keywordsEntity starts at 0 and keeps that value unless PathSet.OrderOptions wrote an
            // end position.
            containerControl.ResolveConfig.FreeTemplate(containerControl.ResolveConfig.NavigateView, keywordsEntity);
            return false;
        }
    }
}
