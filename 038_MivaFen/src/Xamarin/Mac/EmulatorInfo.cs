/*
 * Holds a group of integer and boolean settings, a pool of 8192 ServerHelper objects and a
 * 4097-byte buffer, all created once in the constructor. The properties only read and write the
 * fields. OpenDisk and DisableNetwork return the arrays themselves, so anything a caller changes
 * in them is seen by every other user of the same EmulatorInfo.
 */
namespace MivaFen.Xamarin.Mac
{
    internal class EmulatorInfo
    {
        private bool connectRegistry;
        private int batchBuildTemplate;
        private int selectComponent;
        private int exitDomain;
        private int publishBookmark;
        private int viewTreeNode;
        private ServerHelper[] helpers;
        private byte[] buffer;
        private int cleanOptions;
        private int cleanEditor;

        /// <summary>
        /// Fills every slot with its own ServerHelper, so no element of the pool is null right
        /// after construction.
        /// </summary>
        internal EmulatorInfo()
        {
            helpers = new ServerHelper[8192];

            for(var i = 0; i < helpers.Length; i++)
            {
                helpers[i] = new ServerHelper();
            }

            buffer = new byte[4097];
        }

        internal bool ConnectRegistry
        {
            get
            {
                return connectRegistry;
            }
            set
            {
                connectRegistry = value;
            }
        }

        internal int BatchBuildTemplate
        {
            get
            {
                return batchBuildTemplate;
            }
            set
            {
                batchBuildTemplate = value;
            }
        }

        internal int SelectComponent
        {
            get
            {
                return selectComponent;
            }
            set
            {
                selectComponent = value;
            }
        }

        internal int ExitDomain
        {
            get
            {
                return exitDomain;
            }
            set
            {
                exitDomain = value;
            }
        }

        internal int PublishBookmark
        {
            get
            {
                return publishBookmark;
            }
            set
            {
                publishBookmark = value;
            }
        }

        internal int ViewTreeNode
        {
            get
            {
                return viewTreeNode;
            }
            set
            {
                viewTreeNode = value;
            }
        }

        /// <summary>
        /// Returns the internal array, not a copy; there is no setter, so the pool always has 8192
        /// slots.
        /// </summary>
        internal ServerHelper[] OpenDisk
        {
            get
            {
                return helpers;
            }
        }

        /// <summary>
        /// Returns the same 4097-byte array on every call.
        /// </summary>
        internal byte[] DisableNetwork
        {
            get
            {
                return buffer;
            }
        }

        internal int CleanOptions
        {
            get
            {
                return cleanOptions;
            }
            set
            {
                cleanOptions = value;
            }
        }

        internal int CleanEditor
        {
            get
            {
                return cleanEditor;
            }
            set
            {
                cleanEditor = value;
            }
        }
    }
}
