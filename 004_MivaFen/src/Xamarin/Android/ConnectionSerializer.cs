/*
 * Chooses between two parsers by reading a leading format number from the stream. Format 1 goes to
 * ActivityInfo.SearchActivator, format 2 to TreeNodeHelper.RemoveQueue, and any other value gives
 * null. ExitAssistant is handed on to the protected logDisposed object, which this class never
 * assigns itself.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.Android
{
    class ConnectionSerializer : ConditionConverter
    {
        protected short valuesCollection;
        protected short userDataAvailable;
        protected EditorEventArgs logDisposed;
        public ConnectionSerializer()
        {
        }

        internal short SortDialog
        {
            get { return valuesCollection; }
            set { this.valuesCollection = value; }
        }

        internal short ResolveAction
        {
            get { return this.userDataAvailable; }
        }

        internal EditorEventArgs IncreaseEditor
        {
            get { return this.logDisposed; }
        }

        internal static ConnectionSerializer CleanQueue(Stream currentWindow)
        {
            long storageBaseAddress = currentWindow.Position;

            ConnectionSerializer coverage = null;

            // This uses a local isValid flag. A failed read of the format therefore returns null
            // instead of a partly built object.
            bool isValid = true;
            ushort format = OtfTable.SelectSolution(currentWindow, ref isValid);
            if (isValid)
            {
                // The stream moves back by the two bytes of the ushort just read, so the chosen
                // parser starts at the format field and reads it again.
                currentWindow.Seek(-2, SeekOrigin.Current);

                switch (format)
                {
                    case 1:
                        coverage = ActivityInfo.SearchActivator(currentWindow);
                        break;

                    case 2:
                        coverage = TreeNodeHelper.RemoveQueue(currentWindow);
                        break;
                }
            }

            return coverage;
        }

        /// <summary>
        /// logDisposed must be non-null when this runs. Only derived types or code outside this
        /// class can set it.
        /// </summary>
        internal override bool ExitAssistant(int currentWindow)
        {
            return this.logDisposed.ExitAssistant(currentWindow);
        }
    }
}
