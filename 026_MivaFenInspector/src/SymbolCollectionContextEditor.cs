/*
 * Holds four integers behind plain read/write properties and raises the AttachDrive event on
 * demand. Nothing here changes or compares the integers, so any relation between them is kept by
 * callers. Subscribers receive this instance as the sender and can read the values from it.
 */
namespace MivaFen.Inspector
{
    using System;

    internal class SymbolCollectionContextEditor
    {
        private int passCounter;

        private int passLimit;

        private int completedPasses;

        private int totalPasses;

        public SymbolCollectionContextEditor()
        {
        }

        public event EventHandler AttachDrive;

        public int ToggleDatabase
        {
            get
            {
                return this.passCounter;
            }

            set
            {
                this.passCounter = value;
            }
        }

        public int EditConfig
        {
            get
            {
                return this.passLimit;
            }

            set
            {
                this.passLimit = value;
            }
        }

        public int RemoveProcess
        {
            get
            {
                return this.completedPasses;
            }

            set
            {
                this.completedPasses = value;
            }
        }

        public int DisposeMethod
        {
            get
            {
                return this.totalPasses;
            }

            set
            {
                this.totalPasses = value;
            }
        }

        public void OnAttachDrive()
        {
            // Copying the delegate to a local before the null test means a handler removed by
            // another thread between the test and the call cannot leave a null delegate to invoke.
            EventHandler eventHandler = AttachDrive;
            if (eventHandler != null)
            {
                // Each call passes a fresh EventArgs that carries no data; the state lives only in
                // the sender.
                eventHandler(this, new EventArgs());
            }
        }
    }
}
