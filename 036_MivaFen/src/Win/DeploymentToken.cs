/*
 * Holds several integer settings and one flag behind plain get/set properties, along with two
 * preallocated working buffers exposed by reference. The constructor does all the allocation.
 * Callers read and write the buffer contents in place, because the array references themselves
 * can't be replaced.
 */
using BitMiracle.Jpeg2k;
using MivaFen;
using MivaFen.Core;

namespace MivaFen.Win
{
    internal class DeploymentToken
    {
        private bool replaceMenuItem;

        private int publishDatabase;

        private int saveTreeNode;

        private int showStore;

        private int disconnectView;

        private int disconnectClient;

        /// <summary>
        /// Always 8192 entries, each a distinct OutlineSet created by the constructor, so no
        /// element is null.
        /// </summary>
        private OutlineSet[] extractConfig;

        /// <summary>
        /// 4097 bytes, zero-filled on construction.
        /// </summary>
        private byte[] navigateMemory;

        private int increaseControl;

        private int orderOptions;

        internal bool ReplaceMenuItem
        {
            get
            {
                return replaceMenuItem;
            }
            set
            {
                replaceMenuItem = value;
            }
        }

        internal int PublishDatabase
        {
            get
            {
                return publishDatabase;
            }
            set
            {
                publishDatabase = value;
            }
        }

        internal int SaveTreeNode
        {
            get
            {
                return saveTreeNode;
            }
            set
            {
                saveTreeNode = value;
            }
        }

        internal int ShowStore
        {
            get
            {
                return showStore;
            }
            set
            {
                showStore = value;
            }
        }

        internal int DisconnectView
        {
            get
            {
                return disconnectView;
            }
            set
            {
                disconnectView = value;
            }
        }

        internal int DisconnectClient
        {
            get
            {
                return disconnectClient;
            }
            set
            {
                disconnectClient = value;
            }
        }

        /// <summary>
        /// Returns the live array, so changes made through it affect this instance.
        /// </summary>
        internal OutlineSet[] ExtractConfig
        {
            get
            {
                return extractConfig;
            }
        }

        internal byte[] NavigateMemory
        {
            get
            {
                return navigateMemory;
            }
        }

        internal int IncreaseControl
        {
            get
            {
                return increaseControl;
            }
            set
            {
                increaseControl = value;
            }
        }

        internal int OrderOptions
        {
            get
            {
                return orderOptions;
            }
            set
            {
                orderOptions = value;
            }
        }

        /// <summary>
        /// Every OutlineSet is created eagerly, so construction costs 8192 allocations, but any
        /// entry can later be indexed without a null check.
        /// </summary>
        internal DeploymentToken()
        {
            extractConfig = new OutlineSet[8192];
            for (int i = 0; i < extractConfig.Length; i++)
            {
                extractConfig[i] = new OutlineSet();
            }
            navigateMemory = new byte[4097];
        }
    }
}
