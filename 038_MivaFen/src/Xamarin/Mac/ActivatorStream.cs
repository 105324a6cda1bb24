/*
 * Configures one IconStack subclass. The constructor sets the inherited flags. AddProcess and
 * SearchResource register tags and handler objects on a ViewDesigner's DisconnectCommand in a
 * fixed order. FormatTeltanex stamps each glyph record with two bytes taken from
 * LineTree.DetachAssistant. SortPage and IncreaseFile screen ids before handing them to Template.
 * The static HideImage family tests a record's CloseResource byte against bit masks, and
 * PathManager orders records by the ProcessMenu byte that CleanNode writes.
 */
using System.Collections.Generic;
using MivaFen.Graphics.Fonts.Otf;

// ReSharper disable InconsistentNaming

namespace MivaFen.Xamarin.Mac
{

    internal class ActivatorStream : IconStack
    {

        /// <summary>
        /// Index constants 0 to 17; in this file windowCache, lastManager and addressCount also
        /// feed the mask in DeleteAssembly.
        /// </summary>
        internal const int previousOptions = 0;
        internal const int wrapperCache = 1;
        internal const int valuesHeader = 2;
        internal const int nameToken = 3;
        internal const int messageCache = 4;
        internal const int logCache = 5;
        internal const int timerCount = 6;
        internal const int currentSession = 7;
        internal const int userDataInitialized = 8;
        internal const int filterInitialized = 9;
        internal const int addressCount = 10;
        internal const int namesList = 11;
        internal const int generator = 12;
        internal const int managerDisposed = 13;
        internal const int nodeHeader = 14;
        internal const int windowCache = 15;
        internal const int lastManager = 16;
        internal const int captionEnabled = 17;

        /// <summary>
        /// Aliases namesList, so it equals 11.
        /// </summary>
        internal const int wrapperAvailable = namesList;

        internal ActivatorStream()
        {
            lockHeader = true;
            parentManager = true;
            logHandle = true;
            activeUrl = true;
            namesCount = false;
            nextWindow = true;
            variableCount = true;
            timerSet = false;
            queryList = true;
            currentCategory = ConnectionConverter.urlHandle;
            queryHeader = ActionInfo.addressInstance;
        }

        /// <summary>
        /// Seventeen tag and flag pairs that AddProcess reads by position: the first 11 are
        /// registered before the SelectionTree, the remaining six after it. Every entry carries
        /// urlHandle, lockHeader and variableCount, but only some add queryHeader, so reordering
        /// entries or moving one across position 11 changes what AddProcess emits.
        /// </summary>
        internal static TextFileSite[] firstWrapper = {
            new TextFileSite(WindowSerializer.ChangeNode('n', 'u', 'k', 't'), DiskQueue.queryHeader | DiskQueue.urlHandle | DiskQueue.lockHeader | DiskQueue.variableCount),
            new TextFileSite(WindowSerializer.ChangeNode('a', 'k', 'h', 'n'), DiskQueue.queryHeader | DiskQueue.urlHandle | DiskQueue.lockHeader | DiskQueue.variableCount),
            new TextFileSite(WindowSerializer.ChangeNode('r', 'p', 'h', 'f'), DiskQueue.urlHandle | DiskQueue.lockHeader | DiskQueue.variableCount),
            new TextFileSite(WindowSerializer.ChangeNode('r', 'k', 'r', 'f'), DiskQueue.queryHeader | DiskQueue.urlHandle | DiskQueue.lockHeader | DiskQueue.variableCount),
            new TextFileSite(WindowSerializer.ChangeNode('p', 'r', 'e', 'f'), DiskQueue.urlHandle | DiskQueue.lockHeader | DiskQueue.variableCount),
            new TextFileSite(WindowSerializer.ChangeNode('b', 'l', 'w', 'f'), DiskQueue.urlHandle | DiskQueue.lockHeader | DiskQueue.variableCount),
            new TextFileSite(WindowSerializer.ChangeNode('a', 'b', 'v', 'f'), DiskQueue.urlHandle | DiskQueue.lockHeader | DiskQueue.variableCount),
            new TextFileSite(WindowSerializer.ChangeNode('h', 'a', 'l', 'f'), DiskQueue.urlHandle | DiskQueue.lockHeader | DiskQueue.variableCount),
            new TextFileSite(WindowSerializer.ChangeNode('p', 's', 't', 'f'), DiskQueue.urlHandle | DiskQueue.lockHeader | DiskQueue.variableCount),
            new TextFileSite(WindowSerializer.ChangeNode('v', 'a', 't', 'u'), DiskQueue.queryHeader | DiskQueue.urlHandle | DiskQueue.lockHeader | DiskQueue.variableCount),
            new TextFileSite(WindowSerializer.ChangeNode('c', 'j', 'c', 't'), DiskQueue.queryHeader | DiskQueue.urlHandle | DiskQueue.lockHeader | DiskQueue.variableCount),
            new TextFileSite(WindowSerializer.ChangeNode('i', 'n', 'i', 't'), DiskQueue.urlHandle | DiskQueue.lockHeader | DiskQueue.variableCount),
            new TextFileSite(WindowSerializer.ChangeNode('p', 'r', 'e', 's'), DiskQueue.queryHeader | DiskQueue.urlHandle | DiskQueue.lockHeader | DiskQueue.variableCount),
            new TextFileSite(WindowSerializer.ChangeNode('a', 'b', 'v', 's'), DiskQueue.queryHeader | DiskQueue.urlHandle | DiskQueue.lockHeader | DiskQueue.variableCount),
            new TextFileSite(WindowSerializer.ChangeNode('b', 'l', 'w', 's'), DiskQueue.queryHeader | DiskQueue.urlHandle | DiskQueue.lockHeader | DiskQueue.variableCount),
            new TextFileSite(WindowSerializer.ChangeNode('p', 's', 't', 's'), DiskQueue.queryHeader | DiskQueue.urlHandle | DiskQueue.lockHeader | DiskQueue.variableCount),
            new TextFileSite(WindowSerializer.ChangeNode('h', 'a', 'l', 'n'), DiskQueue.queryHeader | DiskQueue.urlHandle | DiskQueue.lockHeader | DiskQueue.variableCount)
        };

        internal override void AddProcess(ViewDesigner addressInstance)
        {
            addressInstance.DisconnectCommand.AllocateReference(new StoreResolver());
            addressInstance.DisconnectCommand.ToggleForm(WindowSerializer.ChangeNode('l', 'o', 'c', 'l'), DiskQueue.variableCount, 1u);
            addressInstance.DisconnectCommand.ToggleForm(WindowSerializer.ChangeNode('c', 'c', 'm', 'p'), DiskQueue.variableCount, 1u);
            // index is declared outside both loops so that the second loop resumes at 11 and
            // covers entries 11 to 16. firstWrapper must hold at least 11 entries or the first
            // loop throws IndexOutOfRangeException.
            int index = 0;
            addressInstance.DisconnectCommand.AllocateReference(new MenuItemList());
            for (; index < 11; index++)
            {
                // Each entry in the first group is followed directly by its own
                // AllocateReference(null), so the calls alternate tag, null, tag, null.
                addressInstance.DisconnectCommand.TestStub(firstWrapper[index].ExtractWindow, firstWrapper[index].JoinPlugin, 1u);
                addressInstance.DisconnectCommand.AllocateReference(null);
            }
            // Entries from 11 onward follow this single SelectionTree with no null references
            // between them.
            addressInstance.DisconnectCommand.AllocateReference(new SelectionTree());
            for (; index < firstWrapper.Length; index++)
            {
                addressInstance.DisconnectCommand.TestStub(firstWrapper[index].ExtractWindow, firstWrapper[index].JoinPlugin, 1u);
            }
        }

        /// <summary>
        /// Registers one tag and then a ProcessSerializer, in that order, on the same
        /// DisconnectCommand.
        /// </summary>
        internal override void SearchResource(ViewDesigner addressInstance)
        {
            addressInstance.DisconnectCommand.AllocateResource(WindowSerializer.ChangeNode('l', 'i', 'g', 'a'));
            addressInstance.DisconnectCommand.AllocateReference(new ProcessSerializer());
        }

        internal override object DeployConnection(IconScope addressInstance)
        {
            return new ToolboxInvoker(addressInstance);
        }

        internal override void FreeDialog(IconScope addressInstance, OutlineStack queryHeader, OtfFont currentCategory)
        {
            object state = addressInstance.OpenStream;
            ResolveResource(addressInstance, queryHeader, currentCategory);
        }

        internal override bool SortPage(BookmarkAttribute addressInstance, int queryHeader, out int currentCategory, out int urlHandle)
        {
            // Both out values are zeroed first, so a rejected id returns false with 0 and 0.
            currentCategory = urlHandle = 0;
            switch (queryHeader)
            {
                // These four ids are rejected outright; any other id goes to
                // Template.AllocateResource, which then sets the out values.
                case 2353:
                case 2524:
                case 2525:
                case 2964:
                    return false;
            }
            return Template.AllocateResource(addressInstance, queryHeader, out currentCategory, out urlHandle);
        }

        internal override bool IncreaseFile(BookmarkAttribute addressInstance, int queryHeader, int currentCategory, out int urlHandle)
        {
            urlHandle = 0;
            var information = Template.BuildActivity(queryHeader);
            // The QuoteImage test runs first, so even the special pair below is rejected when it
            // returns true.
            if (SelectionFactory.QuoteImage(information))
            {
                return false;
            }
            // Worked case: queryHeader 2479 with currentCategory 2492 gives urlHandle 2527 and
            // true without consulting Template; every other pair goes to
            // Template.AllocateReference.
            if (queryHeader == 2479 && currentCategory == 2492)
            {
                urlHandle = 2527;
                return true;
            }
            return Template.AllocateReference(addressInstance, queryHeader, currentCategory, out urlHandle);
        }

        internal override void FormatTeltanex(IconScope addressInstance, OutlineStack queryHeader, OtfFont currentCategory)
        {
            // Walks the first CheckDatabase records of LoadImage, so that array must hold at least
            // that many; a count of 0 changes nothing.
            int count = queryHeader.CheckDatabase;
            ToolbarDesigner[] glyphs = queryHeader.LoadImage;
            for (int i = 0; i < count; i++)
            {
                CleanNode(glyphs[i]);
            }
        }

        private void CleanNode(ToolbarDesigner addressInstance)
        {
            // Splits the value: bits 0 to 7 go to CloseResource and bits 8 to 15 go to
            // ProcessMenu, and the byte cast drops any higher bits. For 0x0305, CloseResource
            // becomes 5 and ProcessMenu becomes 3.
            int value = LineTree.DetachAssistant(addressInstance.TestStub);
            addressInstance.CloseResource = (byte)(value & 0xFF);
            addressInstance.ProcessMenu = (byte)(value >> 8);
        }

        /// <summary>
        /// Orders records by ascending ProcessMenu, the byte CleanNode stores. Records with equal
        /// ProcessMenu compare as 0, so the sort routine decides their relative order, and a null
        /// argument throws.
        /// </summary>
        internal class PathManager : IComparer<ToolbarDesigner>
        {

            public int Compare(ToolbarDesigner x, ToolbarDesigner y)
            {
                int xClass = x.ProcessMenu;
                int yClass = y.ProcessMenu;
                return xClass.CompareTo(yClass);
            }
        }

        internal static bool HideImage(ToolbarDesigner addressInstance, int queryHeader)
        {
            // A record for which ShowAspect returns true never matches. Otherwise the result is
            // true when the bits from PrintDockingPane(CloseResource) share at least one bit with
            // queryHeader.
            if (addressInstance.ShowAspect())
            {
                return false;
            }
            return (ToolbarLoader.PrintDockingPane(addressInstance.CloseResource) & queryHeader) != 0;
        }

        internal static bool DisableAddin(ToolbarDesigner addressInstance)
        {
            // Combines the values for 5 and 6; as with the other wrappers, one shared bit is
            // enough.
            return HideImage(addressInstance, ToolbarLoader.ChangeNode(6) | ToolbarLoader.ChangeNode(5));
        }

        internal static bool DeleteAssembly(ToolbarDesigner addressInstance)
        {
            // The named constants resolve to windowCache 15, lastManager 16 and addressCount 10,
            // so the mask combines the values for 1, 2, 10, 11, 15, 16 and 18.
            return HideImage(addressInstance,
                             ToolbarLoader.ChangeNode(1) | ToolbarLoader.ChangeNode(18) | ToolbarLoader.ChangeNode(windowCache) | ToolbarLoader.ChangeNode(lastManager) |
                             ToolbarLoader.ChangeNode(2) | ToolbarLoader.ChangeNode(addressCount) | ToolbarLoader.ChangeNode(11));
        }

        internal static bool UncheckComponent(ToolbarDesigner addressInstance)
        {
            return HideImage(addressInstance, ToolbarLoader.ChangeNode(4));
        }

    }
}
