/*
 * Walks the items of a StubSerializer's FindVector sequence forward or backward from a cursor and
 * classifies each item through a TreeNodeService. ShowDisk must run first: it binds the
 * serializer, caches the item count, and creates and configures the service. OpenDisk and
 * DisableNetwork move the cursor one item at a time, stop at the first match or stop result, and
 * report a resume position through an optional one-element array. An optional int array and its
 * index, set by ConnectRegistry, supply a value per match; CleanEditor and FindVector move that
 * index.
 */
using System;
using System.Linq;

namespace MivaFen.Xamarin.Mac
{
    internal class SymbolContext
    {
        StubSerializer m_fontHeader;
        TreeNodeService m_reasonPosition;
        /// <summary>
        /// An optional array read at index m_outputHeader; while it is null, CleanOptions returns 0
        /// and the index stays unchanged.
        /// </summary>
        int[] m_messageToken;
        int m_outputHeader;
        /// <summary>
        /// The cached item count, refreshed by ShowDisk and BatchBuildTemplate.
        /// </summary>
        int m_dataList;
        /// <summary>
        /// The cursor, which both walks move before reading an item.
        /// </summary>
        int m_nodeCollection;
        /// <summary>
        /// The result of ViewTreeNode: fontHeader means match, reasonPosition means stop, and
        /// messageToken means skip and continue.
        /// </summary>
        internal enum MemoryInvoker
        {
            fontHeader,
            reasonPosition,
            messageToken
        }

        public SymbolContext()
        {
        }

        internal void ShowDisk(StubSerializer fontHeader, bool reasonPosition)
        {
            this.m_fontHeader = fontHeader;
            m_dataList = this.m_fontHeader.FindVector.UpdateContext;

            // The array is cleared, so CleanOptions returns 0 until ConnectRegistry supplies a new
            // one.
            m_messageToken = null;

            this.m_reasonPosition = new TreeNodeService();

            this.m_reasonPosition.ViewTreeNode(null, null);

            this.m_reasonPosition.BatchBuildTemplate(this.m_fontHeader.ExtractStore);
            this.m_reasonPosition.UnregisterView(this.m_fontHeader.LoadFunction == 1 || (reasonPosition && this.m_fontHeader.SearchMenu));
            this.m_reasonPosition.ConnectRegistry(reasonPosition || this.m_fontHeader.ProcessImage);
            // A true flag passes -1 in place of the serializer's mask.
            this.m_reasonPosition.SelectComponent(!reasonPosition ? this.m_fontHeader.UpdateContext : -1);
            this.m_reasonPosition.ExitDomain(this.m_fontHeader.LoadFunction == 0 && this.m_fontHeader.SortComponent);
            this.m_reasonPosition.PublishBookmark(0);
        }

        internal int DeleteView
        {
            get { return m_nodeCollection; }
        }

        internal void UncheckPartition(int fontHeader)
        {
            m_reasonPosition.BatchBuildTemplate(fontHeader);
        }

        internal void UnregisterView(TreeNodeService.NetworkSet fontHeader, object reasonPosition)
        {
            m_reasonPosition.ViewTreeNode(fontHeader, reasonPosition);
        }

        internal void ConnectRegistry(int[] fontHeader, int reasonPosition)
        {
            m_messageToken = fontHeader;
            m_outputHeader = reasonPosition;
        }

        internal void BatchBuildTemplate(int fontHeader)
        {
            m_nodeCollection = fontHeader;
            m_dataList = this.m_fontHeader.FindVector.UpdateContext;
            // Passes 0 unless the position equals the sequence's SortComponent; in that case it
            // passes the current item's FindVector byte.
            m_reasonPosition.PublishBookmark(fontHeader != this.m_fontHeader.FindVector.SortComponent
                ? (byte)0
                : this.m_fontHeader.FindVector.ExitDialog().FindVector);
        }

        internal void SelectComponent(int fontHeader)
        {
            m_nodeCollection = fontHeader;
        }

        internal void ExitDomain()
        {
            FindVector();
        }

        internal TreeNodeService.ActionLoader PublishBookmark(DriveLoader fontHeader)
        {
            return m_reasonPosition.DisableNetwork(m_fontHeader, fontHeader);
        }

        internal MemoryInvoker ViewTreeNode(DriveLoader fontHeader)
        {
            TreeNodeService.ActionLoader actionLoader = m_reasonPosition.DisableNetwork(m_fontHeader, fontHeader);
            // This service result counts as a skip at once, without calling OpenDisk.
            if (actionLoader == TreeNodeService.ActionLoader.reasonPosition)
            {
                return MemoryInvoker.messageToken;
            }
            TreeNodeService.ControlManager bookmark = m_reasonPosition.OpenDisk(fontHeader, CleanOptions());
            // A match is either reasonPosition from OpenDisk, or messageToken when actionLoader is
            // 0. Otherwise actionLoader 0 means stop and any other value means skip.
            if (bookmark == TreeNodeService.ControlManager.reasonPosition
                || (bookmark == TreeNodeService.ControlManager.messageToken && (int)actionLoader == 0))
            {
                return MemoryInvoker.fontHeader;
            }
            return (int)actionLoader == 0 ? MemoryInvoker.reasonPosition : MemoryInvoker.messageToken;
        }

        internal bool OpenDisk(int[] fontHeader)
        {
            // The cursor is incremented before use, so the walk visits cursor+1 up to the last
            // index. Example: count 4 and cursor 1 visit items 2 and 3.
            int nodeCollection = m_dataList - 1;
            while (m_nodeCollection < nodeCollection)
            {
                m_nodeCollection++;
                switch (ViewTreeNode(m_fontHeader.FindVector.SplitOptions[m_nodeCollection]))
                {
                    case MemoryInvoker.fontHeader:
                        // A match advances the array index so the next match reads the next value.
                        CleanEditor();
                        return true;
                    case MemoryInvoker.reasonPosition:
                        {
                            if (fontHeader != null)
                            {
                                // Reports the index just after the stopping item.
                                fontHeader[0] = m_nodeCollection + 1;
                            }

                            return false;
                        }

                    case MemoryInvoker.messageToken:
                        break;
                }
            }

            if (fontHeader != null)
            {
                // Reaching the end reports the item count.
                fontHeader[0] = m_dataList;
            }

            return false;
        }

        internal bool DisableNetwork(int[] fontHeader)
        {
            int index = 0;
            // The cursor is decremented before use, so a cursor of 3 visits items 2, 1 and 0, and
            // a cursor of 0 visits nothing.
            while (m_nodeCollection > index)
            {
                m_nodeCollection--;
                switch (ViewTreeNode(m_fontHeader.FindVector.SearchMenu[m_nodeCollection]))
                {
                    case MemoryInvoker.fontHeader:
                        CleanEditor();
                        return true;
                    case MemoryInvoker.reasonPosition:
                        {
                            if (fontHeader != null)
                            {
                                // Reports one before the stopping item, clamped at 0: a stop at 5
                                // gives 4, and a stop at 0 gives 0.
                                fontHeader[0] = Math.Max(1, m_nodeCollection) - 1;
                            }

                            return false;
                        }

                    case MemoryInvoker.messageToken:
                        break;
                }
            }

            if (fontHeader != null)
            {
                fontHeader[0] = 0;
            }

            return false;
        }

        internal int CleanOptions()
        {
            // Without an array every item reads as 0.
            return m_messageToken != null ? m_messageToken[m_outputHeader] : 0;
        }

        internal void CleanEditor()
        {
            if (m_messageToken != null)
            {
                m_outputHeader++;
            }
        }

        internal void FindVector()
        {
            if (m_messageToken != null)
            {
                m_outputHeader--;
            }
        }
    }
}
