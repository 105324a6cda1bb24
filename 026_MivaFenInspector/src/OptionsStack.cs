/*
 * Edits an EditorList whose shape is given by a start point, an end point and a width. Its setters
 * write through and publish like the other subclasses. ExitToolbar shifts both points by the move
 * between an old and a new scope. It then rewrites the stored point list and bounding box in
 * ChangeDeployment so they match the shifted points.
 */
using System;

namespace MivaFen.Inspector
{
    public class OptionsStack : DriveSerializer
    {
        private EditorList categorySet;
        public OptionsStack(EditorList lineAvailable)
            : base(lineAvailable)
        {
            categorySet = lineAvailable;
            lockMap = PaneManagerContextEditor.SaveLine(17177) != 0;
        }
        public MenuType BatchBuildNetwork
        {
            get
            {
                return categorySet.AttachOptions;
            }
            set
            {
                categorySet.AttachOptions = value;
                PublishPane((DockingPaneTree)PaneManagerContextEditor.SaveLine(17085), null);
            }
        }
        public ResourceDictionary FindPartition
        {
            get
            {
                return categorySet.HideNetwork;
            }
            set
            {
                categorySet.HideNetwork = value;
                PublishPane((DockingPaneTree)PaneManagerContextEditor.SaveLine(17089), null);
            }
        }
        public MenuSerializer UncheckDirectory
        {
            get
            {
                return categorySet.BatchBuildAssistant;
            }
            set
            {
                categorySet.BatchBuildAssistant = value;
                PublishPane((DockingPaneTree)PaneManagerContextEditor.SaveLine(17093), null);
            }
        }
        public MenuSerializer QuoteToolbox
        {
            get
            {
                return categorySet.UpdateImage;
            }
            set
            {
                categorySet.UpdateImage = value;
                PublishPane((DockingPaneTree)PaneManagerContextEditor.SaveLine(17097), null);
            }
        }
        public ActionList UnregisterWindow
        {
            get
            {
                return categorySet.ViewMenuItem;
            }
            set
            {
                categorySet.ViewMenuItem = value;
                PublishPane((DockingPaneTree)PaneManagerContextEditor.SaveLine(17101), null);
            }
        }
        public ActionList SaveStub
        {
            get
            {
                return categorySet.UpdateSolution;
            }
            set
            {
                categorySet.UpdateSolution = value;
                PublishPane((DockingPaneTree)PaneManagerContextEditor.SaveLine(17105), null);
            }
        }
        /// <summary>
        /// lineAvailable is the old scope and managerInitialized the new one, and each offset is
        /// new minus old. For example, a move from (10, 20) to (15, 18) adds 5 to both x values and
        /// -2 to both y values.
        /// </summary>
        internal override void ExitToolbar(NetworkScope lineAvailable, NetworkScope managerInitialized)
        {
            double offsetX = managerInitialized.ReplaceComponent - lineAvailable.ReplaceComponent;
            double offsetY = managerInitialized.AttachDrive - lineAvailable.AttachDrive;
            ActionList start = UnregisterWindow;
            start.SaveLine += offsetX;
            start.RebuildAddin += offsetY;
            ActionList end = SaveStub;
            end.SaveLine += offsetX;
            end.RebuildAddin += offsetY;
            // The shifted start and end are passed through the owner's
            // RemoveProcess.ReduceOptions, and the reduced results are what gets stored. This
            // needs an owner, because messageCollection is read here.
            start = messageCollection.RemoveProcess.ReduceOptions(start);
            end = messageCollection.RemoveProcess.ReduceOptions(end);
            // The entry under SelectionLoader.logMap is treated as a SolutionList, and four of its
            // positions are overwritten with the reduced start and end coordinates.
            SolutionList points = categorySet.ChangeDeployment[SelectionLoader.logMap] as SolutionList;
            points[PaneManagerContextEditor.SaveLine(17109)] = new Component(start.SaveLine);
            points[PaneManagerContextEditor.SaveLine(17113)] = new Component(start.RebuildAddin);
            points[PaneManagerContextEditor.SaveLine(17117)] = new Component(end.SaveLine);
            points[PaneManagerContextEditor.SaveLine(17121)] = new Component(end.RebuildAddin);
            // The box is the smallest one holding both points, widened on each side by
            // FindPartition.EditConfig times that side's looked-up factor. For example, with
            // points (0, 0) and (10, 4), width 2, and every factor equal to f, the box runs from
            // (-2f, -2f) to (10 + 2f, 4 + 2f).
            double width = FindPartition.EditConfig;
            AddinHelper deployment = categorySet.ChangeDeployment;
            DriveLoader boundsKey = SelectionLoader.activePropStore;
            double[] bounds = new double[PaneManagerContextEditor.SaveLine(17125)];
            bounds[PaneManagerContextEditor.SaveLine(17129)] = Math.Min(end.SaveLine, start.SaveLine) - PaneManagerContextEditor.AttachDrive(17133) * width;
            bounds[PaneManagerContextEditor.SaveLine(17141)] = Math.Min(end.RebuildAddin, start.RebuildAddin) - PaneManagerContextEditor.AttachDrive(17145) * width;
            bounds[PaneManagerContextEditor.SaveLine(17153)] = Math.Max(end.SaveLine, start.SaveLine) + PaneManagerContextEditor.AttachDrive(17157) * width;
            bounds[PaneManagerContextEditor.SaveLine(17165)] = Math.Max(end.RebuildAddin, start.RebuildAddin) + PaneManagerContextEditor.AttachDrive(17169) * width;
            // Stored under SelectionLoader.activePropStore, replacing any box already there. This
            // method itself sends no notice.
            deployment[boundsKey] = new SolutionList(bounds);
        }
    }
}
