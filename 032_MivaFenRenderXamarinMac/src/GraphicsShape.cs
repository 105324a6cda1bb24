namespace MivaFen.Render.Xamarin.Mac
{
    internal class TreeNodeQueue
    {
        //// ------------------------------------------------------
        /// <summary>
        /// Epsilon.
        /// </summary>
        internal const double activeOptions = 1.0E-14f;

        /// <summary>
        /// Vertex coordinate.
        /// </summary>
        internal double parentFilter;
        /// <summary>
        /// Vertex coordinate.
        /// </summary>
		internal double messageCount;
        /// <summary>
        /// Distance to next vertex.
        /// </summary>
		internal double cancelID;

        //// ------------------------------------------------------
        /// <summary>
        /// Initializes a new instance of the TreeNodeQueue class.
        /// </summary>
        /// <param name="x">double value.</param>
        /// <param name="y">double value.</param>
        //// ------------------------------------------------------
        internal TreeNodeQueue(double x, double y)
        {
            this.parentFilter = x;
            this.messageCount = y;
            this.cancelID = 0;
        }

        //// ------------------------------------------------------
        /// <summary>
        /// Checks distance to next vertex is more than epsilon.
        /// </summary>
        /// <param name="next">TreeNodeQueue.</param>
        //// ------------------------------------------------------

        internal bool BuildAspect(TreeNodeQueue next)
        {
            double dx = next.parentFilter - this.parentFilter;
            double dy = next.messageCount - this.messageCount;
            // The length is cached on this vertex as a side effect, so the check also fills
            // cancelID for later use.
            this.cancelID = System.Math.Sqrt(dx * dx + dy * dy);

            return (this.cancelID > TreeNodeQueue.activeOptions);
        }
    }

    
    //// ----------------------------------------------------------------
    /// <summary>
    /// This class manages the vertex list of path.
    /// </summary>
    //// ----------------------------------------------------------------
    internal class EditorLoader
    {
        PaneSerializer	   first;
        PaneSerializer	   current;

        internal EditorLoader()
        {
            this.CheckNode();
        }

        /// <summary>
        /// The nodes after current are reused when present, so rewinding with IncreaseDevice and
        /// adding again allocates nothing; nodes past the new end stay linked.
        /// </summary>
        internal PaneSerializer UpdateSelection(double x, double y, int command)
        {
            PaneSerializer vertex = this.current.pathSet;
            if (vertex == null)
            {
                vertex = new PaneSerializer(x, y, command);
                this.current.pathSet = vertex;
            }
            else
            {
                vertex.parentFilter = x;
                vertex.messageCount = y;
                vertex.versionPosition = command;
            }
            this.current = this.current.pathSet;
            return vertex;
        }

        //// ---------------------------------------------------------------
        /// <summary>
        /// Sets current location to start location.
        /// </summary>
        //// ---------------------------------------------------------------
        internal void IncreaseDevice()
        {
            this.current = this.first;
        }

		internal void CheckNode() {
			// The first node is a sentinel at (0, 0) with command 0; real vertices start at its
			// pathSet.
			this.first = this.current = new PaneSerializer(0, 0, 0);
		}
    }

    //// ----------------------------------------------------------------
    /// <summary>
    /// This class defines a list of vertex.
    /// </summary>
    //// ----------------------------------------------------------------
    internal class PaneSerializer : TreeNodeQueue
    {
        /// <summary>
        /// Vertex command.
        /// </summary>
        internal int versionPosition;
        /// <summary>
        /// Pointer to next vertex position.
        /// </summary>
        internal PaneSerializer	   pathSet;

        //// ----------------------------------------------------------------
        /// <summary>
        /// Initializes a new instance of the PaneSerializer class.
        /// </summary>
        /// <param name="x">double value.</param>
        /// <param name="y">double value.</param>
        /// <param name="command">int value.</param>
        //// ----------------------------------------------------------------
        internal PaneSerializer(double x, double y, int command) :
        base(x, y)
        {
            this.versionPosition = command;
        }
    }

    //// ----------------------------------------------------------------
    /// <summary>
    /// This class defines the rasterizing.
    /// </summary>
    //// ----------------------------------------------------------------
    internal class DriveScope
    {
        public DriveScope()
        {
        }

        internal virtual void SavePane(double x, double y, int command)
        {
        }

        internal virtual void PublishCommand(int command)
        {
        }

        internal virtual int OpenPane(ref double x, ref double y)
        {
            return (int)(0);
        }

        internal virtual void ReplaceBitmap()
        {
        }
    }
}
