/*
 * Decides whether the current item in a MemoryQueue's solution can be tied back to an earlier
 * entry of that solution and, if so, appends a record holding the rounded X/Y offset between two
 * positions. ChangePage looks the item up through the held ImageAttribute and scans only the
 * entries added since its last call, tracked by PublishActivity on the MemoryQueue. It uses
 * FindDisk to judge neighbouring entries and passes the resulting deployment to the static
 * OpenPackage. Both OpenPackage overloads run the same append steps and raise EditTeltanex by one.
 * ChangePage relies on PublishActivity and RegisterContext left by its previous call on the same
 * MemoryQueue.
 */
using System;

namespace MivaFen.Xamarin.Android
{
    class StreamDesigner : ActivityDictionary
    {
        /// <summary>
        /// Supplies SearchQueue, IncreasePlugin, SelectAssembly, SelectServer and
        /// ExtractDeployment; inside ChangePage a MemoryQueue parameter of the same name hides it,
        /// so the field is reached through this.
        /// </summary>
        private ImageAttribute versionCache;

        internal StreamDesigner(ImageAttribute versionCache)
                : base(TextFileStack.ShowDomain(82224))
        {
            this.versionCache = versionCache;
        }
        /// <summary>
        /// Returns true only when a record was appended; each false path after the first check
        /// still updates the queue's progress markers.
        /// </summary>
        public override bool ChangePage(MemoryQueue versionCache)
        {
            SolutionTree solution = versionCache.ViewLine;
            int assemblyIndex = this.versionCache.SearchQueue.AllocateSolution(solution.PublishFunction().DisconnectCommand);
            // A failed lookup returns before FindCommand or any marker is touched.
            if (assemblyIndex < 0)
            {
                return false;
            }
            PackageType packageType = versionCache.RebuildToolbox;
            packageType.FindCommand(8);

            // The entry count dropped below the progress marker, so scanning restarts from entry
            // zero and any earlier hit is forgotten.
            if (versionCache.PublishActivity > solution.EditTeltanex)
            {
                versionCache.PublishActivity = 0;
                versionCache.RegisterContext = -1;
            }
            int index = solution.EditTeltanex;
            // Walks new entries from the last one down. For example, with EditTeltanex 5 and
            // PublishActivity 2 it checks entries 4, 3 and 2, stopping at the first entry whose
            // option stays default.
            while (index > versionCache.PublishActivity)
            {
                PackageType.OptionsInfo option = packageType.RemoveServer(solution.ReducePackage[index - 1]);
                if (option == default(PackageType.OptionsInfo))
                {
                    // An entry gets a non-default option here only when FindDisk returns true and
                    // IncreasePlugin has no match for its command.
                    if (!FindDisk(solution, index - 1))
                    {
                        if (-1 == this.versionCache.IncreasePlugin.AllocateSolution(solution.ReducePackage[index - 1].DisconnectCommand))
                        {
                            option = PackageType.OptionsInfo.activeTimer;
                        }
                    }
                }
                if (option == default(PackageType.OptionsInfo))
                {
                    versionCache.RegisterContext = index - 1;
                    break;
                }
                index--;
            }
            // Progress is recorded even without a new hit, so RegisterContext may still hold an
            // index from an earlier call.
            versionCache.PublishActivity = solution.EditTeltanex;
            if (versionCache.RegisterContext == -1)
            {
                // No entry qualified, so the whole range from zero up to one past the count is
                // passed on.
                solution.NavigateDockingPane(0, solution.EditTeltanex + 1);
                return false;
            }
            int contextIndex = versionCache.RegisterContext;
            int pluginIndex = this.versionCache.IncreasePlugin.AllocateSolution(solution.ReducePackage[contextIndex].DisconnectCommand);
            if (pluginIndex == -1)
            {
                solution.NavigateDockingPane(contextIndex, solution.EditTeltanex + 1);
                return false;
            }
            XmlFileAttribute assembly = this.versionCache.SelectAssembly[assemblyIndex];
            int package = assembly.PublishPackage;
            MenuItemStack deployment = this.versionCache.ExtractDeployment(pluginIndex, package);
            // The static overload makes the null check on the deployment.
            return OpenPackage(versionCache, assembly, deployment, this.versionCache.SelectServer, contextIndex);
        }

        /// <summary>
        /// Returns false only when the entry and the one before it both pass SplitTreeNode, the
        /// earlier one fails ToggleBookmark, both share ExtractCondition, and the entry's nonzero
        /// RegisterDrive is exactly one above the earlier one's. For example, 3 following 2 gives
        /// false. Entry zero always gives true.
        /// </summary>
        private bool FindDisk(SolutionTree versionCache, int currentHandler)
        {
            if (versionCache.ReducePackage[currentHandler].SplitTreeNode())
            {
                if (versionCache.ReducePackage[currentHandler].RegisterDrive() != 0)
                {
                    if (currentHandler != 0)
                    {
                        if (!versionCache.ReducePackage[currentHandler - 1].ToggleBookmark())
                        {
                            if (versionCache.ReducePackage[currentHandler - 1].SplitTreeNode())
                            {
                                if (versionCache.ReducePackage[currentHandler].ExtractCondition() == versionCache.ReducePackage[currentHandler - 1].ExtractCondition())
                                {
                                    if (versionCache.ReducePackage[currentHandler].RegisterDrive() == versionCache.ReducePackage[currentHandler - 1].RegisterDrive() + 1)
                                    {
                                        return false;
                                    }
                                }
                            }
                        }
                    }
                    return true;
                }
            }
            return true;
        }

        /// <summary>
        /// Index-based variant of the static overload. It resolves the assembly and deployment
        /// itself and returns false when ExtractDeployment yields null.
        /// </summary>
        private bool OpenPackage(MemoryQueue versionCache, int currentHandler, int activeTimer, int optionsCount, int sessionSet)
        {
            SolutionTree solution = versionCache.ViewLine;
            XmlFileAttribute assembly = this.versionCache.SelectAssembly[currentHandler];
            int package = assembly.PublishPackage;
            MenuItemStack component = assembly.OpenComponent;
            MenuItemStack deployment = this.versionCache.ExtractDeployment(activeTimer, package);
            if (deployment == null)
            {
                return false;
            }
            solution.IncreaseBuilder(sessionSet, solution.EditTeltanex + 1);
            double startX, startY;
            component.ProcessStream(versionCache.SortClient, out startX, out startY);
            double endX, endY;
            deployment.ProcessStream(versionCache.SortClient, out endX, out endY);
            ActivatorService activator = solution.DeployToolbar();
            // The offset is the rounded difference of the two positions. For example, a start X of
            // 10.2 and an end X of 25.9 give 16.
            activator.TestAction = (int)Math.Round(endX - startX);
            activator.FindDisk = (int)Math.Round(endY - startY);
            activator.RebuildIcon = 1;
            // This must be computed before EditTeltanex is incremented below. It is zero or
            // negative when sessionSet is not above the count, and it is truncated to 16 bits.
            activator.OpenPackage = (short)(sessionSet - solution.EditTeltanex);
            // Sets bit 3 and leaves every other flag bit as it was.
            solution.valuesHeader |= 8;
            solution.EditTeltanex++;
            return true;
        }

        /// <summary>
        /// Returns false, changing nothing, when no deployment was found. Otherwise it calls
        /// IncreaseBuilder with sessionSet and one past the count, then appends the offset record.
        /// </summary>
        internal static bool OpenPackage(MemoryQueue versionCache, XmlFileAttribute currentHandler, MenuItemStack activeTimer, int optionsCount, int sessionSet)
        {
            if (activeTimer == null)
            {
                return false;
            }
            SolutionTree solution = versionCache.ViewLine;
            MenuItemStack component = currentHandler.OpenComponent;
            solution.IncreaseBuilder(sessionSet, solution.EditTeltanex + 1);
            double startX, startY;
            component.ProcessStream(versionCache.SortClient, out startX, out startY);
            double endX, endY;
            activeTimer.ProcessStream(versionCache.SortClient, out endX, out endY);
            ActivatorService activator = solution.DeployToolbar();
            activator.TestAction = (int)Math.Round(endX - startX);
            activator.FindDisk = (int)Math.Round(endY - startY);
            activator.RebuildIcon = 1;
            // Same ordering rule as the instance overload: EditTeltanex is read here before it is
            // incremented.
            activator.OpenPackage = (short)(sessionSet - solution.EditTeltanex);
            solution.valuesHeader |= 8;
            solution.EditTeltanex++;
            return true;
        }
    }
    
}
