/*
 * Mutable holder of four ints with plain get/set properties and no validation. The copy
 * constructor and BatchBuildPage both copy all four fields from another instance, so the copy does
 * not share state with its source. Both dereference their argument, so passing null throws
 * NullReferenceException.
 */
namespace MivaFen.Wpf
{
    internal class FileResolver
    {
        private int logPosition;

        private int managerInitialized;

        private int pathHeader;

        private int firstWindow;

        internal FileResolver()
        {
        }

        internal FileResolver(FileResolver logPosition)
        {
            // The parameter shares its name with the field, so this. is needed to assign the field
            // rather than the parameter itself.
            this.logPosition = logPosition.logPosition;
            managerInitialized = logPosition.managerInitialized;
            pathHeader = logPosition.pathHeader;
            firstWindow = logPosition.firstWindow;
        }

        internal int ProcessSelection
        {
            get
            {
                return logPosition;
            }
            set
            {
                logPosition = value;
            }
        }

        internal int ShowCondition
        {
            get
            {
                return managerInitialized;
            }
            set
            {
                managerInitialized = value;
            }
        }

        internal int ProcessAssistant
        {
            get
            {
                return pathHeader;
            }
            set
            {
                pathHeader = value;
            }
        }

        internal int PublishComponent
        {
            get
            {
                return firstWindow;
            }
            set
            {
                firstWindow = value;
            }
        }

        /// <summary>
        /// Overwrites all four fields in place, so every existing reference to this object sees the
        /// copied values. The copy constructor instead makes a new object.
        /// </summary>
        internal void BatchBuildPage(FileResolver logPosition)
        {
            this.logPosition = logPosition.logPosition;
            managerInitialized = logPosition.managerInitialized;
            pathHeader = logPosition.pathHeader;
            firstWindow = logPosition.firstWindow;
        }
    }
}
