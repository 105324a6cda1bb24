/*
 * Mutable record that links to another instance of its own type and carries two queue references,
 * three integers, two DriveSerializer values and a RegistryOptions array, all exposed through
 * get/set properties that do no checks. The constructor wraps the given SymbolDesigner in a new
 * QueueDictionary and points both queue fields at that one object. It copies two integers and
 * leaves the link and the array null.
 */
namespace MivaFen.Xamarin.Android
{
    internal class ActivityLayout
    {
        /// <summary>
        /// Next instance in a chain, read and replaced through PrintImage; it starts null, so an
        /// instance nobody links onward keeps null here.
        /// </summary>
        ActivityLayout versionCache;
        QueueDictionary currentHandler;
        QueueDictionary activeTimer;
        /// <summary>
        /// The constructor does not set this, so it stays 0 until OpenPackage is assigned.
        /// </summary>
        int optionsCount;
        int sessionSet;
        int nodeCache;
        DriveSerializer lastWrapper;
        DriveSerializer lineDisposed;
        RegistryOptions[] containerPosition;

        internal ActivityLayout(int versionCache, SymbolDesigner currentHandler)
        {
            QueueDictionary messageQueue = new QueueDictionary();
            messageQueue.ReduceOutline = currentHandler;
            sessionSet = versionCache;
            // Copied by value, so later changes to the designer's CleanMethod do not reach this
            // field or DisconnectCommand.
            nodeCache = currentHandler.CleanMethod;
            this.currentHandler = messageQueue;
            // Both queue fields refer to the same object at first; assigning one through its
            // setter leaves the other still pointing at the original QueueDictionary.
            activeTimer = messageQueue;
            // Both serializer fields start from the same static DriveSerializer member and can
            // then be replaced on their own.
            lastWrapper = DriveSerializer.currentHandler;
            lineDisposed = DriveSerializer.currentHandler;
            containerPosition = null;
            this.versionCache = null;
        }
        internal ActivityLayout PrintImage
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
        internal QueueDictionary TestAction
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
        internal QueueDictionary FindDisk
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
        internal int OpenPackage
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
        internal int RebuildIcon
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
        internal int DisconnectCommand
        {
            get
            {
                return nodeCache;
            }
            set
            {
                nodeCache = value;
            }
        }
        internal DriveSerializer RemoveServer
        {
            get
            {
                return lastWrapper;
            }
            set
            {
                lastWrapper = value;
            }
        }
        internal DriveSerializer CloneDomain
        {
            get
            {
                return lineDisposed;
            }
            set
            {
                lineDisposed = value;
            }
        }
        internal RegistryOptions[] SplitXmlFile
        {
            get
            {
                return containerPosition;
            }
            set
            {
                containerPosition = value;
            }
        }
    }
}
