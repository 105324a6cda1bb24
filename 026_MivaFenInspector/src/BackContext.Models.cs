namespace MivaFen.Inspector
{
    /// <summary>
    /// Represents a type of activity that looks like polyline.
    /// </summary>
    public partial class LineDesigner : ActivityToken
    {

        /// <summary>
        /// Instantiates a new instance of polyline activity.
        /// </summary>
        public LineDesigner()
        {
            // The default constructor fills in an empty vertex list and placeholder bounds so that
            // the getters and the appearance builder find entries under these keys before any
            // vertices are set.
            ViewOptions[SolutionEventArgs.pathID] = SolutionEventArgs.propStoreToken;

            ViewOptions[SolutionEventArgs.nodeDisposed] = new QueueOptions();

            ViewOptions[SolutionEventArgs.timerHandle] = new QueueOptions(new double[] { PaneScopeAspectDesigner.ReduceAspect(2646138), PaneScopeAspectDesigner.ReduceAspect(2646150) });

            ViewOptions[SolutionEventArgs.syncObjectInitialized] = new QueueOptions(new double[] { PaneScopeAspectDesigner.ReduceAspect(2646166) });

            colorSet = (EmulatorList)PaneScopeAspectDesigner.HideSolution(2646174);
            // The stroke settings object keeps a back reference to this element, and it must be
            // attached before anything reads it.
            handlerList = new VectorStack();
            // attach
            handlerList.Publish = this;
        }

        /// <summary>
        /// Instantiates a new instance of polyline activity with specified options.
        /// </summary>
        /// <param name="options">The activity options that modify default activity behavior.</param>
        internal LineDesigner(QueueType options)
            : base(options)
        {
            colorSet = (EmulatorList)PaneScopeAspectDesigner.HideSolution(2646178);
            var lastOptions = options[SolutionEventArgs.activeOutput] as QueueType;
            // A stroke settings object is created only when the options carry stroke data.
            // Otherwise handlerList stays null, so code that reads it depends on that data being
            // present.
            if (lastOptions != null || options[SolutionEventArgs.syncObjectInitialized] != null)
            {
                handlerList = lastOptions != null
                    ? new VectorStack(lastOptions)
                            : new VectorStack();
                // attach
                handlerList.Publish = this;
            }
        }
    }
}
