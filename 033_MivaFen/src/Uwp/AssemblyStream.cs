/*
 * Keeps a singly linked list of ClientSet nodes chained through CloseConfig. Each node gives a
 * start index (DisconnectBitmap) and an end index (CleanAspect) into a Dialog array. Callers add
 * nodes with JoinDeployment and may order the list with DisconnectBitmap. CleanAspect then visits
 * every node and resolves the run between its two indices against the DeploymentConverter's Dialog
 * array. Resolution picks one of two ConnectionDesigner values from the run's interior items.
 * CopyDeployment writes that value into FindXmlFile of the run's ends and of nearby items whose
 * DisconnectQueue is keywordsInstance. OrderPane drops the whole list.
 */
namespace MivaFen.Uwp
{
    internal class AssemblyStream
    {
        #region fields

        /// <summary>
        /// Head of the list. Null means empty, which the CloseConfig property reports as true.
        /// </summary>
        private ClientSet keywordsSet;

        #endregion fields

        #region Constructors

        internal AssemblyStream()
        {
        }

        #endregion Constructors

        #region Internal Methods

        /// <summary>
        /// Appends at the tail by walking from the head, so each append takes time proportional to
        /// the list length. A node that already has a CloseConfig successor brings that chain along
        /// with it.
        /// </summary>
        internal void JoinDeployment(ClientSet keywordsSet)
        {
            if (this.keywordsSet == null)
            {
                this.keywordsSet = keywordsSet; return;
            }
            ClientSet tmpCurrent = this.keywordsSet;
            while (tmpCurrent.CloseConfig != null)
            {
                tmpCurrent = tmpCurrent.CloseConfig;
            }

            tmpCurrent.CloseConfig = keywordsSet;
        }

        internal void OrderPane()
        {
            keywordsSet = null;
        }

        internal bool CloseConfig { get { return (this.keywordsSet == null); } }

        /// <summary>
        /// Insertion sort over the list. It stops after 64 entries and appends the remaining
        /// entries, unsorted, after the sorted ones.
        /// </summary>
        internal void DisconnectBitmap()
        {
            ClientSet result = null;
            ClientSet tmpCurrent = this.keywordsSet;
            int tmpCount = 0x00;
            // Nodes are detached one at a time and inserted into result, which stays in ascending
            // DisconnectBitmap order. tmpNext is read before the insert because UnregisterNetwork
            // overwrites the node's CloseConfig.
            while (tmpCurrent != null)
            {
                // tmpCount is 64 here. For example, a 70-node list ends with its 64 sorted nodes
                // followed by the other 6 in their original order, reattached through
                // JoinDeployment.
                if (tmpCount > 0x3F)
                {
                    this.keywordsSet = result;
                    JoinDeployment(tmpCurrent);
                    return;
                }
                tmpCount++;
                ClientSet tmpNext = tmpCurrent.CloseConfig;
                result = UnregisterNetwork(result, tmpCurrent);
                tmpCurrent = tmpNext;
            }
            this.keywordsSet = result;
        }

        internal void CleanAspect(DeploymentConverter keywordsSet)
        {
            ClientSet tmpCell = this.keywordsSet;
            for (; tmpCell != null; tmpCell = tmpCell.CloseConfig)
            {
                // Each node's DisconnectBitmap and CleanAspect serve as the run's start and end
                // indices. Runs are resolved in list order against the same Dialog array.
                FormatDomain(keywordsSet, tmpCell.DisconnectBitmap, tmpCell.CleanAspect);
            }
        }

        #endregion Internal Methods

        #region Private Methods

        /// <summary>
        /// Inserts handlerInstance into the ascending list headed by keywordsSet and returns the
        /// new head. Comparisons are strict, so a node whose key equals existing keys lands after
        /// them, keeping arrival order. Example: into 2→5, inserting 5 walks past both entries and
        /// is appended last, while inserting 1 becomes the new head.
        /// </summary>
        private ClientSet UnregisterNetwork(ClientSet keywordsSet, ClientSet handlerInstance)
        {
            if (keywordsSet == null)
            {
                handlerInstance.CloseConfig = null;
                return handlerInstance;
            }

            ClientSet pCurrentPos = keywordsSet;
            if (handlerInstance.DisconnectBitmap < pCurrentPos.DisconnectBitmap)
            {
                handlerInstance.CloseConfig = pCurrentPos;
                return handlerInstance;
            }

            while (pCurrentPos != null)
            {
                ClientSet pTmpNext = pCurrentPos.CloseConfig;
                if (pTmpNext == null)
                {
                    handlerInstance.CloseConfig = null;
                    pCurrentPos.CloseConfig = handlerInstance;
                    return keywordsSet;
                }

                if (handlerInstance.DisconnectBitmap < pTmpNext.DisconnectBitmap)
                {
                    pCurrentPos.CloseConfig = handlerInstance;
                    handlerInstance.CloseConfig = pTmpNext;
                    return keywordsSet;
                }

                pCurrentPos = pTmpNext;
            }

            return keywordsSet;
        }

        /// <summary>
        /// Chooses the ConnectionDesigner value for the run from handlerInstance to
        /// wrapperCollection. The preferred value comes from the parity of
        /// keywordsSet.FormatDomain: odd gives sessionLength and even gives wrapperCollection. The
        /// other value is the alternative. A run with no interior item, such as start 4 and end 5,
        /// writes nothing.
        /// </summary>
        private void FormatDomain(DeploymentConverter keywordsSet, int handlerInstance, int wrapperCollection)
        {
            int offset = 0x00;
            // offset is always zero. pIndexP, one less than keywordsSet.UnregisterNetwork, is the
            // inclusive upper bound for CopyDeployment's scan past the run end.
            int pIndexP = offset + keywordsSet.UnregisterNetwork - 0x01;
            int runStart = offset + handlerInstance;
            int runEnd = offset + wrapperCollection;
            Dialog[] items = keywordsSet.CleanAspect;
            ConnectionDesigner trackingPoint1 = (keywordsSet.FormatDomain % 2 == 1) ? ConnectionDesigner.sessionLength : ConnectionDesigner.wrapperCollection;
            ConnectionDesigner transPoints1 = (trackingPoint1 == ConnectionDesigner.wrapperCollection) ? ConnectionDesigner.sessionLength : ConnectionDesigner.wrapperCollection;
            bool hasOtherPoint = false;
            if (handlerInstance < wrapperCollection - 0x01)
            {
                for (int i = runStart + 0x01; i <= runEnd - 0x01; i++)
                {
                    ConnectionDesigner trackingPoint2;
                    // An item counts as sessionLength if its FindXmlFile says so or its
                    // CloneFunction flag is set. Anything that is neither sessionLength nor
                    // wrapperCollection becomes keywordsInstance, which never equals either
                    // candidate and so has no effect.
                    if (items[i].FindXmlFile == ConnectionDesigner.sessionLength || items[i].CloneFunction)
                    {
                        trackingPoint2 = ConnectionDesigner.sessionLength;
                    }
                    else if (items[i].FindXmlFile == ConnectionDesigner.wrapperCollection)
                    {
                        trackingPoint2 = ConnectionDesigner.wrapperCollection;
                    }
                    else
                    {
                        trackingPoint2 = ConnectionDesigner.keywordsInstance;
                    }
                    // The first interior item matching the preferred value decides at once.
                    // Example: with an odd FormatDomain and interior items classified
                    // wrapperCollection then sessionLength, the first sets hasOtherPoint and the
                    // second applies sessionLength to the run.
                    if (trackingPoint2 == trackingPoint1)
                    {
                        CopyDeployment(items, runStart, runEnd, pIndexP, trackingPoint1);
                        return;
                    }
                    else if (trackingPoint2 == transPoints1)
                    {
                        hasOtherPoint = true;
                    }
                }
            }

            // Reached only when no interior item matched the preferred value. If some item showed
            // the alternative value, PartitionSite.DeleteEditor or NavigatePackage decides whether
            // that value wins, given items from offset up to runStart and
            // keywordsSet.CopyDeployment. Otherwise the preferred value is applied anyway. With
            // neither value seen, nothing is written.
            if (hasOtherPoint)
            {
                if (transPoints1 == ConnectionDesigner.wrapperCollection && PartitionSite.DeleteEditor(items, offset, runStart, keywordsSet.CopyDeployment))
                {
                    CopyDeployment(items, runStart, runEnd, pIndexP, transPoints1);
                    return;
                }
                if (transPoints1 == ConnectionDesigner.sessionLength && PartitionSite.NavigatePackage(items, offset, runStart, keywordsSet.CopyDeployment))
                {
                    CopyDeployment(items, runStart, runEnd, pIndexP, transPoints1);
                    return;
                }
                CopyDeployment(items, runStart, runEnd, pIndexP, trackingPoint1);
            }
        }

        /// <summary>
        /// Writes sessionLength into FindXmlFile of both run ends. It then scans forward through
        /// the interior and through the items after the end up to pathInitialized. In each scan,
        /// items whose DisconnectQueue is keywordsInstance take the value. Other items with
        /// DeployPackage -1 are passed over unchanged, and any remaining item ends that scan.
        /// </summary>
        private void CopyDeployment(Dialog[] keywordsSet, int handlerInstance, int wrapperCollection, int pathInitialized, ConnectionDesigner sessionLength)
        {
            keywordsSet[handlerInstance].FindXmlFile = sessionLength;
            keywordsSet[wrapperCollection].FindXmlFile = sessionLength;
            for (int i = handlerInstance + 0x01; i <= wrapperCollection - 0x01; i++)
            {
                if (keywordsSet[i].DisconnectQueue == ConnectionDesigner.keywordsInstance)
                {
                    keywordsSet[i].FindXmlFile = sessionLength;
                }
                else if (keywordsSet[i].DeployPackage != -1)
                {
                    break;
                }
            }
            for (int j = wrapperCollection + 0x01; j <= pathInitialized; j++)
            {
                if (keywordsSet[j].DisconnectQueue == ConnectionDesigner.keywordsInstance)
                {
                    keywordsSet[j].FindXmlFile = sessionLength;
                }
                else if (keywordsSet[j].DeployPackage != -1)
                {
                    break;
                }
            }
        }

        #endregion Private Methods
    }
}
