/*
 * Holds the context shared while a document is walked. It keeps a replaceable root
 * DriveSerializer, two dictionaries keyed by DriveSerializer, a DriveCollection and a
 * GroupInvoker. The constructor creates both dictionaries and the GroupInvoker. The
 * DriveCollection stays null until InsertSolution is assigned.
 */
using System.Collections.Generic;

namespace MivaFen.Inspector
{
    internal class ViewHelper
    {
        private DriveSerializer rootUri;

        private Dictionary<DriveSerializer, ActionDictionary> folderMap;

        private Dictionary<DriveSerializer, ToolbarConverter> specMap;

        private DriveCollection captionCount;

        private GroupInvoker manaCount;

        internal ViewHelper(DriveSerializer rootUri)
        {
            this.rootUri = rootUri;
            // The dictionaries are created here and cannot be replaced, because they have getters
            // only. Callers fill them through UnregisterIcon and ReduceStub, and as
            // System.Collections.Generic dictionaries they throw on a null key.
            folderMap = new Dictionary<DriveSerializer, ActionDictionary>();
            specMap = new Dictionary<DriveSerializer, ToolbarConverter>();
            // Created here, so CleanConfig is not null unless a caller assigns null to it.
            manaCount = new GroupInvoker();
        }

        internal DriveSerializer RebuildPackage
        {
            get
            {
                return rootUri;
            }
            set
            {
                // Replaces only the root reference. Entries already in the two dictionaries stay
                // as they are.
                rootUri = value;
            }
        }

        internal Dictionary<DriveSerializer, ActionDictionary> UnregisterIcon
        {
            get
            {
                return folderMap;
            }
        }

        internal Dictionary<DriveSerializer, ToolbarConverter> ReduceStub
        {
            get
            {
                return specMap;
            }
        }

        internal DriveCollection InsertSolution
        {
            get
            {
                return captionCount;
            }
            set
            {
                captionCount = value;
            }
        }

        internal GroupInvoker CleanConfig
        {
            get
            {
                return manaCount;
            }
            set
            {
                manaCount = value;
            }
        }
    }
}
