/*
 * Builds per-source lookup state from a fixed table of records. ToolboxInvoker picks the
 * AssistantScope record whose ConnectActivity equals the source's PrintDockingPane, or the first
 * record when none matches. It then fills five MethodStack instances from the source's
 * ReplaceMenuItem, each keyed by a value built from four bytes, and one int per
 * ActivatorStream.firstWrapper entry. BatchBuildTemplate resolves an integer through
 * OtfFont.AddProcess on its first call and caches it. MethodStack.JoinPlugin runs its stored
 * records through QueueSet.PrintActivity in order and stops at the first success.
 */
using System.Collections.Generic;
using MivaFen.Graphics.Fonts.Otf;

// ReSharper disable once CheckNamespace
namespace MivaFen.Xamarin.Mac
{
    /// <summary>
    /// Holds six values that are fixed at construction and exposed only through read-only
    /// properties, so a record never changes after it is built.
    /// </summary>
    internal class AssistantScope
    {
        private DirectoryTable addressInstance;
        private bool queryHeader;
        private int currentCategory;
        private PluginConverter urlHandle;
        private ViewTable lockHeader;
        private MethodSerializer parentManager;

        internal AssistantScope(DirectoryTable addressInstance, bool queryHeader, int currentCategory, PluginConverter urlHandle, ViewTable lockHeader, MethodSerializer parentManager)
        {
            this.addressInstance = addressInstance;
            this.queryHeader = queryHeader;
            this.currentCategory = currentCategory;
            this.urlHandle = urlHandle;
            this.lockHeader = lockHeader;
            this.parentManager = parentManager;
        }
        internal DirectoryTable ConnectActivity
        {
            get
            {
                return addressInstance;
            }
        }

        internal bool ProcessLine
        {
            get
            {
                return queryHeader;
            }
        }

        internal int BuildActivity
        {
            get
            {
                return currentCategory;
            }
        }

        internal PluginConverter DisconnectCommand
        {
            get
            {
                return urlHandle;
            }
        }

        internal ViewTable DisconnectPlugin
        {
            get
            {
                return lockHeader;
            }
        }

        internal MethodSerializer ListDatabase
        {
            get
            {
                return parentManager;
            }
        }

        /// <summary>
        /// Ten records, each keyed by a distinct DirectoryTable value. Entry 0, with flag false and
        /// integer 0, is the default: ToolboxInvoker searches from index 1 and falls back to it.
        /// Entries 1 to 9 have the flag set, and their integers rise by 0x80 each, from 0x94D to
        /// 0xD4D.
        /// </summary>
        internal static AssistantScope[] logHandle = new AssistantScope[] { new AssistantScope(DirectoryTable.addressInstance, false, 0x0, PluginConverter.urlHandle, ViewTable.addressInstance, MethodSerializer.addressInstance), new AssistantScope(DirectoryTable.lockHeader, true, 0x94D, PluginConverter.urlHandle, ViewTable.addressInstance, MethodSerializer.addressInstance), new AssistantScope(DirectoryTable.parentManager, true, 0x9CD, PluginConverter.currentCategory, ViewTable.addressInstance, MethodSerializer.addressInstance), new AssistantScope(DirectoryTable.logHandle, true, 0xA4D, PluginConverter.queryHeader, ViewTable.addressInstance, MethodSerializer.addressInstance), new AssistantScope(DirectoryTable.activeUrl, true, 0xACD, PluginConverter.urlHandle, ViewTable.addressInstance, MethodSerializer.addressInstance), new AssistantScope(DirectoryTable.namesCount, true, 0xB4D, PluginConverter.addressInstance, ViewTable.addressInstance, MethodSerializer.addressInstance), new AssistantScope(DirectoryTable.urlHandle, true, 0xBCD, PluginConverter.lockHeader, ViewTable.addressInstance, MethodSerializer.addressInstance), new AssistantScope(DirectoryTable.nextWindow, true, 0xC4D, PluginConverter.lockHeader, ViewTable.queryHeader, MethodSerializer.queryHeader), new AssistantScope(DirectoryTable.variableCount, true, 0xCCD, PluginConverter.lockHeader, ViewTable.addressInstance, MethodSerializer.queryHeader), new AssistantScope(DirectoryTable.timerSet, true, 0xD4D, PluginConverter.addressInstance, ViewTable.currentCategory, MethodSerializer.addressInstance) };
    }
}

// ReSharper disable once CheckNamespace
namespace MivaFen.Xamarin.Mac
{
    /// <summary>
    /// Fifteen consecutive integer constants, 0 through 14.
    /// </summary>
    internal class WindowDictionary
    {
        internal const int addressInstance = 0x00000000;
        internal const int queryHeader = 0x00000001;
        internal const int currentCategory = 0x00000002;
        internal const int urlHandle = 0x00000003;
        internal const int lockHeader = 0x00000004;
        internal const int parentManager = 0x00000005;
        internal const int logHandle = 0x00000006;
        internal const int activeUrl = 0x00000007;
        internal const int namesCount = 0x00000008;
        internal const int nextWindow = 0x00000009;
        internal const int variableCount = 0x0000000A;
        internal const int timerSet = 0x0000000B;
        internal const int queryList = 0x0000000C;
        internal const int uriToken = 0x0000000D;
        internal const int pathPosition = 0x0000000E;
    }
}

namespace MivaFen.Xamarin.Mac
{
    using MivaFen.Graphics.Fonts.Otf;
    using System.Collections.Generic;

    internal class ToolboxInvoker
    {
        /// <summary>
        /// Takes only the first matching record, so if two records shared a ConnectActivity the
        /// later one could never be selected.
        /// </summary>
        internal ToolboxInvoker(IconScope addressInstance)
        {
            // Sized to ActivatorStream.firstWrapper so that slot i always describes wrapper entry
            // i.
            namesCount = new int[ActivatorStream.firstWrapper.Length];
            this.addressInstance = AssistantScope.logHandle[0];
            for (int i = 1; i < AssistantScope.logHandle.Length; i++)
            {
                if (addressInstance.LoadImage.PrintDockingPane == AssistantScope.logHandle[i].ConnectActivity)
                {
                    this.addressInstance = AssistantScope.logHandle[i];
                    break;
                }
            }

            // True only when the chosen record's flag is set and the low byte of the first element
            // of ReplaceMenuItem.currentCategory is not 0x32. The default record therefore always
            // gives false.
            queryHeader = this.addressInstance.ProcessLine && (addressInstance.ReplaceMenuItem.currentCategory[0] & 0xff) != 0x32;
            // Here -1 means not yet resolved, and BatchBuildTemplate replaces it on its first
            // call.
            currentCategory = -1;
            // Example: if PrintDockingPane is DirectoryTable.timerSet, record 9 is chosen. If its
            // byte test then makes queryHeader false, this flag is still false because of the
            // timerSet check. For the default record it is true unless PrintDockingPane is
            // timerSet.
            var searchKeyword = !queryHeader && addressInstance.LoadImage.PrintDockingPane != DirectoryTable.timerSet;
            // All five stacks read the same source and share the same flag, and differ only in the
            // key value passed to ExtractWindow.
            urlHandle = new MethodStack();
            urlHandle.ExtractWindow(addressInstance.ReplaceMenuItem, WindowSerializer.PrintServer(0x72, 0x70, 0x68, 0x66), searchKeyword);
            lockHeader = new MethodStack();
            lockHeader.ExtractWindow(addressInstance.ReplaceMenuItem, WindowSerializer.PrintServer(0x70, 0x72, 0x65, 0x66), searchKeyword);
            parentManager = new MethodStack();
            parentManager.ExtractWindow(addressInstance.ReplaceMenuItem, WindowSerializer.PrintServer(0x62, 0x6C, 0x77, 0x66), searchKeyword);
            logHandle = new MethodStack();
            logHandle.ExtractWindow(addressInstance.ReplaceMenuItem, WindowSerializer.PrintServer(0x70, 0x73, 0x74, 0x66), searchKeyword);
            activeUrl = new MethodStack();
            activeUrl.ExtractWindow(addressInstance.ReplaceMenuItem, WindowSerializer.PrintServer(0x76, 0x61, 0x74, 0x75), searchKeyword);
            for (int i = 0; i < namesCount.Length; i++)
            {
                // Wrapper entries whose JoinPlugin has the DiskQueue.queryHeader bit set get 0
                // without querying the source. Every other entry gets PrintActivity of its
                // ExtractWindow value, cast to ReferenceType.
                namesCount[i] = (ActivatorStream.firstWrapper[i].JoinPlugin & DiskQueue.queryHeader) != 0 ? 0 : addressInstance.ReplaceMenuItem.PrintActivity((ReferenceType)ActivatorStream.firstWrapper[i].ExtractWindow);
            }
        }
        internal AssistantScope BuildActivity
        {
            get
            {
                return addressInstance;
            }
        }

        internal bool DisconnectCommand
        {
            get
            {
                return queryHeader;
            }
        }

        /// <summary>
        /// Always returns false, whatever record or byte test the constructor saw.
        /// </summary>
        internal bool DisconnectPlugin
        {
            get
            {
                return false;
            }
        }

        internal int ListDatabase
        {
            get
            {
                return currentCategory;
            }
        }

        internal MethodStack PrintActivity
        {
            get
            {
                return urlHandle;
            }
        }

        internal MethodStack TestStub
        {
            get
            {
                return lockHeader;
            }
        }

        internal MethodStack ToggleForm
        {
            get
            {
                return parentManager;
            }
        }

        internal MethodStack AllocateResource
        {
            get
            {
                return logHandle;
            }
        }

        internal MethodStack AllocateReference
        {
            get
            {
                return activeUrl;
            }
        }

        /// <summary>
        /// Returns the array itself rather than a copy, so a caller that writes to it changes this
        /// instance's values.
        /// </summary>
        internal int[] EnableMemory
        {
            get
            {
                return namesCount;
            }
        }

        /// <summary>
        /// The parameter shadows the field, so this.addressInstance here is the chosen record. If
        /// the record's integer is 0, the result is 0 and AddProcess is never called. Otherwise
        /// AddProcess receives that integer and null, and a -1 answer becomes 0. Example: record 1
        /// gives 0x94D, and if AddProcess returns -1 then 0 is cached. Because the cache never
        /// holds -1 afterwards, the work is done only once.
        /// </summary>
        internal int BatchBuildTemplate(OtfFont addressInstance)
        {
            int activeCategory = currentCategory;
            if (activeCategory == -1)
            {
                if (this.addressInstance.BuildActivity == 0 || (activeCategory = addressInstance.AddProcess(this.addressInstance.BuildActivity, null)) == -1)
                {
                    activeCategory = 0;
                }
                currentCategory = activeCategory;
            }
            return activeCategory;
        }
        private AssistantScope addressInstance;
        private bool queryHeader;
        /// <summary>
        /// Starts at -1 and holds the value cached by BatchBuildTemplate after its first call.
        /// </summary>
        private int currentCategory;
        private MethodStack urlHandle;
        private MethodStack lockHeader;
        private MethodStack parentManager;
        private MethodStack logHandle;
        private MethodStack activeUrl;
        private int[] namesCount;
    }

    /// <summary>
    /// Pairs a list of records read from a SolutionInvoker with the flag that was given alongside
    /// it.
    /// </summary>
    internal class MethodStack
    {
        /// <summary>
        /// Replaces any earlier list and flag. JoinPlugin enumerates the list, so this must run
        /// first, or the foreach would throw on a null list.
        /// </summary>
        internal void ExtractWindow(SolutionInvoker addressInstance, ReferenceType queryHeader, bool currentCategory)
        {
            this.addressInstance = currentCategory;
            this.queryHeader = addressInstance.AllocateResource(0, addressInstance.ToggleForm(0, queryHeader));
        }

        /// <summary>
        /// Passes the font, each record's addressInstance, the array, both ints and the stored flag
        /// to QueueSet.PrintActivity. It tries records in list order, returns true at the first
        /// acceptance, and returns false when none accepts or the list is empty.
        /// </summary>
        internal bool JoinPlugin(int[] addressInstance, int queryHeader, int currentCategory, OtfFont urlHandle)
        {
            foreach (var lookupRecord in this.queryHeader)
            {
                if (QueueSet.PrintActivity(urlHandle, lookupRecord.addressInstance, addressInstance, queryHeader, currentCategory, this.addressInstance))
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Flag stored by ExtractWindow and forwarded unchanged on every QueueSet.PrintActivity
        /// call.
        /// </summary>
        private bool addressInstance;
        private List<SolutionInvoker.ViewProvider> queryHeader;
    }
}
