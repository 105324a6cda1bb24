/*
 * Plain holder for a RegistryOptions array, two integers and two DriveSerializer values, each
 * behind a get/set property that does no checks. It has no constructor, so a new instance starts
 * with a null array, zero integers and default serializer values.
 */
namespace MivaFen.Xamarin.Android
{
    internal class StubTable
    {
        RegistryOptions[] versionCache;
        int currentHandler;
        int activeTimer;
        DriveSerializer optionsCount;
        DriveSerializer sessionSet;

        /// <summary>
        /// The setter stores the array reference itself, so later changes a caller makes to that
        /// array show through EditComponent.
        /// </summary>
        internal RegistryOptions[] EditComponent
        {
            get
            {
                return versionCache;
            }
            set
            {
                versionCache = value;
            }
        }
        internal int PrintDockingPane
        {
            get
            {
                return currentHandler;
            }
            set
            {
                currentHandler = value;
            }
        }
        internal int UpdateQueue
        {
            get
            {
                return activeTimer;
            }
            set
            {
                activeTimer = value;
            }
        }
        internal DriveSerializer FindCommand
        {
            get
            {
                return optionsCount;
            }
            set
            {
                optionsCount = value;
            }
        }
        internal DriveSerializer PrintImage
        {
            get
            {
                return sessionSet;
            }
            set
            {
                sessionSet = value;
            }
        }
    }
}
