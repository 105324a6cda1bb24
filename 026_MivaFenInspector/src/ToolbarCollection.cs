namespace MivaFen.Inspector
{
    /// <summary>
    /// Represents the toolbar collection.
    /// </summary>
    public class ToolbarCollection
    {
        internal ToolbarCollection(OutlineTable viewer)
        {
            this.viewer = viewer;
        }

        /// <summary>
        /// Performs the large minus action.
        /// </summary>
        public void BuildDomain()
        {
            // Without a current page there is no zoom to step from, so the call does nothing.
            if (viewer.UpdatePage != null)
            {
                // Sets the zoom straight to Publish with no step added.
                BuildDomain(viewer.UpdatePage.ReduceDockingPane.FreeCommand.Publish);
            }
        }

        /// <summary>
        /// Performs the large minus action.
        /// </summary>
        /// <param name="value">Value.</param>
        public void BuildDomain(double value)
        {
            viewer.TestQueue(value);
        }

        /// <summary>
        /// Performs the small minus action.
        /// </summary>
        public void HideSolution()
        {
            if (viewer.UpdatePage != null)
            {
                // Adds a fifth of SplitBookmark, so a Publish of 100 and a SplitBookmark of 25
                // gives 105.
                HideSolution(viewer.UpdatePage.ReduceDockingPane.FreeCommand.Publish + viewer.UpdatePage.ReduceDockingPane.FreeCommand.SplitBookmark / 5.0);
            }
        }

        /// <summary>
        /// Performs the small minus action.
        /// </summary>
        /// <param name="value">Value.</param>
        public void HideSolution(double value)
        {
            viewer.SplitTeltanex(value);
        }

        /// <summary>
        /// Performs the large plus action.
        /// </summary>
        public void OrderPackage()
        {
            if (viewer.UpdatePage != null)
            {
                // Adds the full SplitBookmark step, five times the step of HideSolution.
                OrderPackage(viewer.UpdatePage.ReduceDockingPane.FreeCommand.Publish + viewer.UpdatePage.ReduceDockingPane.FreeCommand.SplitBookmark);
            }
        }

        /// <summary>
        /// Performs the large plus action.
        /// </summary>
        /// <param name="value">Value.</param>
        public void OrderPackage(double value)
        {
            viewer.ExitFunction(value);
        }

        /// <summary>
        /// Performs the small plus action.
        /// </summary>
        public void Publish()
        {
            if (viewer.UpdatePage != null)
            {
                Publish(viewer.UpdatePage.ReduceDockingPane.FreeCommand.ReduceAspect);
            }
        }

        /// <summary>
        /// Performs the small plus action.
        /// </summary>
        /// <param name="value">Value.</param>
        public void Publish(double value)
        {
            viewer.HideDatabase(value);
        }

        /// <summary>
        /// Performs the actual zoom.
        /// </summary>
        public void ReduceAspect()
        {
            if (viewer.UpdatePage != null)
            {
                // Adds a fifth of Join to ReduceAspect; SplitBookmark adds the whole Join.
                ReduceAspect(viewer.UpdatePage.ReduceDockingPane.FreeCommand.ReduceAspect + viewer.UpdatePage.ReduceDockingPane.FreeCommand.Join / 5.0);
            }
        }

        /// <summary>
        /// Performs the actual zoom.
        /// </summary>
        /// <param name="value">Value.</param>
        public void ReduceAspect(double value)
        {
            viewer.DeleteResource(value);
        }

        /// <summary>
        /// Performs the minus zoom.
        /// </summary>
        public void SplitBookmark()
        {
            if (viewer.UpdatePage != null)
            {
                SplitBookmark(viewer.UpdatePage.ReduceDockingPane.FreeCommand.ReduceAspect + viewer.UpdatePage.ReduceDockingPane.FreeCommand.Join);
            }
        }

        /// <summary>
        /// Performs the minus zoom.
        /// </summary>
        /// <param name="value">Value.</param>
        public void SplitBookmark(double value)
        {
            viewer.ChangePartition(value);
        }

        /// <summary>
        /// Performs the fit bookmark action.
        /// </summary>
        public void Join()
        {
            // Uses no current-page values, so it is passed on without a null check.
            viewer.IncreaseTemplate();
        }

        /// <summary>
        /// Performs the 100% zoom.
        /// </summary>
        public void ToggleResource()
        {
            viewer.SearchMemory();
        }

        /// <summary>
        /// Performs the fit container width action.
        /// </summary>
        public void ReplaceConnection()
        {
            viewer.EditSelection();
        }

        /// <summary>
        /// Performs the fit view action.
        /// </summary>
        public void DetachControl()
        {
            viewer.DeployDockingPane();
        }

        /// <summary>
        /// Performs the fit container height action.
        /// </summary>
        public void FormatPackage()
        {
            viewer.UpdateControl();
        }

        /// <summary>
        /// Performs the rotate counter-clockwise action.
        /// </summary>
        public void CleanEditor()
        {
            if (viewer.UpdatePage != null)
            {
                CleanEditor(viewer.UpdatePage.ReduceDockingPane.FreeCommand.Join);
            }
        }

        /// <summary>
        /// Performs the rotate counter-clockwise action.
        /// </summary>
        /// <param name="value">Value.</param>
        public void CleanEditor(double value)
        {
            viewer.BuildPlugin(value);
        }

        /// <summary>
        /// Performs the rotate clockwise action.
        /// </summary>
        public void UncheckEmulator()
        {
            if (viewer.UpdatePage != null)
            {
                UncheckEmulator(viewer.UpdatePage.ReduceDockingPane.FreeCommand.SplitBookmark);
            }
        }
  
        /// <summary>
        /// Performs the rotate clockwise action.
        /// </summary>
        /// <param name="value">Value.</param>
        public void UncheckEmulator(double value)
        {
            viewer.FormatDisk(value);
        }

        /// <summary>
        /// Sets the default zoom.
        /// </summary>
        public void IncreaseDatabase()
        {
            if (viewer.UpdatePage != null)
            {
                // Passes SplitBookmark first and Join second, as the two overload values.
                IncreaseDatabase(viewer.UpdatePage.ReduceDockingPane.FreeCommand.SplitBookmark, viewer.UpdatePage.ReduceDockingPane.FreeCommand.Join);
            }
        }
  
        /// <summary>
        /// Sets the default zoom.
        /// </summary>
        /// <param name="firstValue">Value.</param>
        /// <param name="secondValue">Value.</param>
        public void IncreaseDatabase(double firstValue, double secondValue)
        {
            viewer.DisableDrive(firstValue, secondValue);
        }

        private OutlineTable viewer;
    }
}
