/*
 * Reads a leading format number and hands the stream to the matching parser. Format 1 goes to
 * GroupHelper.SearchActivator, format 2 to ConnectionToken.RemoveQueue, and any other value or a
 * failed read gives null. ExitAssistant and DeleteAssembly are both handed on to the protected
 * logDisposed object, which this class never assigns.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.Android
{
    class ReferenceService : ConditionConverter
    {
        protected ushort valuesCollection;
        protected short variableLength;
        protected short reasonCache;
        protected EditorEventArgs logDisposed;
        public ReferenceService()
        {
        }

        internal ushort SortDialog
        {
            get { return valuesCollection; }
            set { this.valuesCollection = value; }
        }

        internal static ReferenceService CleanQueue(Stream currentWindow)
        {
            long storageBaseAddress = currentWindow.Position;

            ReferenceService coverage = null;

            bool isValid = true;
            ushort format = OtfTable.SelectSolution(currentWindow, ref isValid);
            if (isValid)
            {
                // The stream moves back over the two-byte format so the chosen parser reads the
                // record from its start.
                currentWindow.Seek(-2, SeekOrigin.Current);

                switch (format)
                {
                    case 1:
                        coverage = GroupHelper.SearchActivator(currentWindow);
                        break;

                    case 2:
                        coverage = ConnectionToken.RemoveQueue(currentWindow);
                        break;
                }
            }

            return coverage;
        }

        internal override bool ExitAssistant(int currentWindow)
        {
            return this.logDisposed.ExitAssistant(currentWindow);
        }

        /// <summary>
        /// Forwards the argument to logDisposed.OrderConfig, so logDisposed must already be set by
        /// a derived type or other code.
        /// </summary>
        internal int DeleteAssembly(int currentWindow)
        {
            return this.logDisposed.OrderConfig(currentWindow);
        }
    }
}
