/*
 * Keeps a reusable singly linked chain of ClientLoader nodes. Each call hands out the node after
 * the cursor, creating it only when the chain is not yet that long. Rewinding the cursor lets
 * later passes overwrite the same nodes without allocating. The head node is a placeholder and is
 * never handed out.
 */
namespace MivaFen.Render.Win
{
    #region FileAttribute

    internal class FileAttribute
    {
        #region Fields

        private ClientLoader first;
        private ClientLoader current;
        #endregion
        
        #region Constructors
        internal FileAttribute()
        {
            NavigateSelection();
        }

        #endregion
    
        #region Methods

        internal ClientLoader SplitDockingPane(double x, double y, int command)
        {
            // An existing node is overwritten in place, so anything still holding a node from an
            // earlier pass sees the new values.
            ClientLoader container = this.current.handlerEnabled;
			if (container == null)
			{
                container = new ClientLoader(x, y, command);
                this.current.handlerEnabled = container;
			}
			else
			{
                container.generator = x;
                container.parentCaption = y;
                container.versionAvailable = command;
			}

			this.current = this.current.handlerEnabled;
			return container;
		}

		internal void IncreaseXmlFile()
		{
			current = first;
		}

		internal void NavigateSelection()
		{
			// Replaces the whole chain with a new head, dropping every node built so far.
			first = current = new ClientLoader(0.0, 0.0, 0);
		}

		#endregion
	}

	#endregion
}
