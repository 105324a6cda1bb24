/*
 * Holds two strings and a string array given at construction, each replaceable through its
 * property, plus a ToolboxProvider that starts null and is attached only through RebuildAddin.
 */
namespace MivaFen.Xamarin.iOS
{
    internal class ReferenceSerializer
    {
        private string previousOutput;
        private string activeLock;
        private string[] lastNames;
        private ToolboxProvider firstColor;

        /// <summary>
        /// The array reference is stored as given, so later changes the caller makes to it show
        /// through ShowQueue.
        /// </summary>
        internal ReferenceSerializer(string previousOutput, string activeLock, string[] lastNames)
            : base()
        {
            this.previousOutput = previousOutput;
            this.activeLock = activeLock;
            this.lastNames = lastNames;
        }

        internal string SplitStore
        {
            get { return previousOutput; }
            set { previousOutput = value; }
        }

        internal string ProcessDockingPane
        {
            get { return activeLock; }
            set { activeLock = value; }
        }

        internal string[] ShowQueue
        {
            get { return lastNames; }
            set { lastNames = value; }
        }

        internal ToolboxProvider RebuildAddin
        {
            get { return firstColor; }
            set { firstColor = value; }
        }
    }
}
