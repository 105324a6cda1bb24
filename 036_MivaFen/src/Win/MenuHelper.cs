/*
 * Handler for EmulatorToken entries. FormatStore maps the current item's DisconnectClient to an
 * index, and CheckDisk picks the routine. For CheckDisk 1, ShowStore steps the ResolveTeltanex
 * cursor to a partner item and finds the MemoryQueue whose CloseAssistant matches that partner. It
 * applies the record's optional InsertAssembly and SortOutline actions with
 * OptionsSite.AttachEditor and moves NavigateView onto or past the partner. CheckDisk 2 goes to
 * DisconnectView, which returns false, as does any other value.
 */
using MivaFen.Objects;
using MivaFen.Content;
using MivaFen.Graphics.Text;
using MivaFen;
using MivaFen.IO;

namespace MivaFen.Win
{
    internal class MenuHelper : DirectoryManager
    {
        private EmulatorToken arrayUpdate;

        internal MenuHelper(EmulatorToken arrayUpdate)
            : base(ProcessAttribute.JoinLine(82550))
        {
            this.arrayUpdate = arrayUpdate;
        }

        public override bool SearchQueue(ActivityStack containerControl)
        {
            PluginStack arrayUpdate = containerControl.ResolveConfig;
            int containerAssembly = this.arrayUpdate.FormatStore(arrayUpdate.FormatMethod().DisconnectClient);

            if (containerAssembly == -1)
            {
                return false;
            }

            if (this.arrayUpdate.CheckDisk == 1)
            {
                return ShowStore(containerControl, containerAssembly);
            }
            else if (this.arrayUpdate.CheckDisk == 2)
            {
                return DisconnectView(containerControl, containerAssembly);
            }

            return false;
        }

        private bool ShowStore(ActivityStack containerControl, int wrapperSet)
        {
            PluginStack v = containerControl.ResolveConfig;
            ViewStack containerAssembly = containerControl.ResolveTeltanex;
            // The cursor starts at NavigateView and one ExtractConfig step finds the partner; on
            // failure, the position the cursor reports bounds the FreeTemplate call.
            containerAssembly.SaveTreeNode(v.NavigateView);

            int[] valueConcept = new int[1];

            if (!containerAssembly.ExtractConfig(valueConcept))
            {
                v.FreeTemplate(v.NavigateView, valueConcept[0]);
                return false;
            }

            int messageComparison = containerAssembly.ProcessResource;
            // The cast through object requires the token to be a RegistryInfo at runtime;
            // otherwise it throws InvalidCastException.
            MemoryQueue[] partitionSet = ((RegistryInfo)(object)this.arrayUpdate).ReplaceProject[wrapperSet];
            MemoryQueue menuCoordinates = null;
            
            for (int modeCoordinates = 0; modeCoordinates < partitionSet.Length; modeCoordinates++)
            {
                // The first MemoryQueue whose CloseAssistant equals the partner's DisconnectClient
                // is used, and later records with the same value are ignored.
                if (partitionSet[modeCoordinates].CloseAssistant == v.DeleteMenu[messageComparison].DisconnectClient)
                {
                    menuCoordinates = partitionSet[modeCoordinates];
                    break;
                }
            }

            if (menuCoordinates != null)
            {
                bool solutionApplication;

                if (menuCoordinates.InsertAssembly != null)
                {
                    solutionApplication = OptionsSite.AttachEditor(containerControl, menuCoordinates.InsertAssembly, v.RegisterMethod[v.NavigateView]);
                }
                else
                {
                    solutionApplication = false;
                }

                bool menuPosition = menuCoordinates.SortOutline != null && OptionsSite.AttachEditor(containerControl, menuCoordinates.SortOutline, v.RegisterMethod[messageComparison]);

                // If either action reports success, FreeTemplate covers NavigateView through one
                // past the partner.
                if (solutionApplication || menuPosition)
                {
                    v.FreeTemplate(v.NavigateView, messageComparison + 1);
                }

                // For a partner at index 5, a SortOutline action leads to
                // CloneRegistry(NavigateView, 7) and a new NavigateView of 6; without SortOutline,
                // NavigateView becomes 5.
                if (menuCoordinates.SortOutline != null)
                {
                    messageComparison++;
                    v.CloneRegistry(v.NavigateView, messageComparison + 1);
                }

                v.NavigateView = messageComparison;
                return true;
            }
            else
            {
                // With no matching record, the range through the partner is released and the step
                // fails.
                v.FreeTemplate(v.NavigateView, messageComparison + 1);
            }

            return false;
        }

        private bool DisconnectView(ActivityStack containerControl, int wrapperSet)
        {
            return false;
        }
    }
}
