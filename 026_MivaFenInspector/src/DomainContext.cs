/*
 * Carries one resource request to event handlers and back. The handler reads the resource and its
 * name and may set a replacement resource or a new name. Setting either one raises the internal
 * Join flag, which tells the code raising the event that the handler acted.
 */
using System;

namespace MivaFen.Inspector
{
	public class DomainContext : EventArgs
	{
		private CommandTree firstContainer;
        private ImageList activeAddress;

        private bool userDataDisposed;

        private FormInvoker currentNode;

        private ImageList addressSet;

        internal DomainContext(CommandTree firstContainer, ImageList activeAddress)
		{
			this.firstContainer = firstContainer;
            this.activeAddress = activeAddress;

            // The new name starts as the original one, so setting only ToggleResource keeps the
            // original name.
            this.addressSet = activeAddress;
            this.userDataDisposed = false;
        }

        public CommandTree ReduceAspect
		{
			get { return this.firstContainer; }
		}

        public ImageList SplitBookmark
        {
            get { return this.activeAddress; }
        }

        /// <summary>
        /// The internal setter lets the raiser read or reset the flag; handlers raise it only
        /// through the two setters below.
        /// </summary>
        internal bool Join
        {
            get { return this.userDataDisposed; }
            set { this.userDataDisposed = value; }
        }

        public FormInvoker ToggleResource
        {
            get { return this.currentNode; }
            // Setting null still raises Join, which NodeStack treats as a request to remove the
            // resource.
            set
            {
                this.currentNode = value;
                this.userDataDisposed = true;
            }
        }

        public ImageList ReplaceConnection
        {
            get { return this.addressSet; }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException(ImageOptionsAspectDesigner.BuildDomain(21556));
                }

                this.addressSet = value;
                this.userDataDisposed = true;
            }
        }
    }
}
