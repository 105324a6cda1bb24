/*
 * Stores the values that describe one item: two object references, seven integers and a
 * PaneService, each with a plain getter and setter. Integers start at -1, meaning unset, and
 * references start at null. Setters do no checking; CheckForm is where the stored values are
 * tested against each other and against the PaneService, so every needed setter must be called
 * before relying on it. ToString writes each field out for inspection.
 */
namespace MivaFen.Xamarin.Android
{
    internal sealed class DriveCollection
    {

        // fields
        internal const int handlerID = 8;

        private EditorConverter wrapperHandle;

        private ClientTable previousReason;

        private int fontHeader;

        private int pathCount;

        private int idPosition;

        private int activeOptions;

        private int sessionDisposed;

        private int keywordsSet;

        private int dataList;

        private PaneService filterToken;

        /// <summary>
        /// -1 marks an integer as not yet set, and CheckForm returns false while any of them is
        /// still -1.
        /// </summary>
        internal DriveCollection()
        {
            wrapperHandle = null;
            previousReason = null;
            fontHeader = -1;
            pathCount = -1;
            idPosition = -1;
            activeOptions = -1;
            sessionDisposed = -1;
            keywordsSet = -1;
            dataList = -1;
            filterToken = null;
        }

        // methods
        internal EditorConverter DisposeStub()
        {
            return wrapperHandle;
        }

        internal ClientTable SortCommand()
        {
            return previousReason;
        }

        internal int SelectCondition()
        {
            return fontHeader;
        }

        internal int RegisterComponent()
        {
            return pathCount;
        }

        internal int ToggleDisk()
        {
            return idPosition;
        }

        internal int BatchBuildPane()
        {
            return activeOptions;
        }

        internal int RemoveDrive()
        {
            return sessionDisposed;
        }

        internal int GenerateDevice()
        {
            return keywordsSet;
        }

        internal int InsertStub()
        {
            return dataList;
        }

        internal PaneService FreeDomain()
        {
            return filterToken;
        }

        /// <summary>
        /// Delegates to the stored PaneService; calling it before PublishDirectory leaves
        /// filterToken null and throws NullReferenceException.
        /// </summary>
        internal int RemoveFunction(int handlerID, int wrapperHandle)
        {
            int processVector = filterToken.RemoveVector(handlerID, wrapperHandle);
            return processVector;
        }

        /// <summary>
        /// Returns true only when both references are set, no integer is -1, idPosition lies in 0
        /// to 7, activeOptions equals sessionDisposed plus keywordsSet, a PaneService is set, and
        /// pathCount, filterToken.ProcessVector() and filterToken.ExitTreeNode() all agree.
        /// </summary>
        internal bool CheckForm()
        {
            if (wrapperHandle != null && previousReason != null)
            {
                if (fontHeader != -1 && pathCount != -1 && idPosition != -1 && activeOptions != -1 && sessionDisposed != -1 && keywordsSet != -1 && dataList != -1)
                {
                    // Example: activeOptions 5 with sessionDisposed 2 and keywordsSet 3 passes
                    // this test, while activeOptions 6 with the same parts returns false.
                    if (ClearQueue(idPosition) && activeOptions == sessionDisposed + keywordsSet && filterToken != null)
                    {
                        // The nested conditions short-circuit, so filterToken is dereferenced only
                        // after its null check on the line above.
                        if (pathCount == filterToken.ProcessVector())
                        {
                            return filterToken.ProcessVector() == filterToken.ExitTreeNode();
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Labels come from QueueTree.EditDockingPane lookups and alternate with the field values;
        /// a null reference field appends nothing, because StringBuilder.Append skips a null
        /// object.
        /// </summary>
        public override string ToString()
        {
            System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder(200);
            System.Text.StringBuilder stringBuilder2 = stringBuilder.Append(QueueTree.EditDockingPane(81146));
            stringBuilder.Append(QueueTree.EditDockingPane(81153));
            System.Text.StringBuilder stringBuilder_ = stringBuilder.Append(wrapperHandle);
            stringBuilder.Append(QueueTree.EditDockingPane(81168));
            System.Text.StringBuilder stringBuilder_2 = stringBuilder.Append(previousReason);
            System.Text.StringBuilder stringBuilder3 = stringBuilder.Append(QueueTree.EditDockingPane(81191));
            System.Text.StringBuilder stringBuilder_3 = stringBuilder.Append(fontHeader);
            System.Text.StringBuilder stringBuilder4 = stringBuilder.Append(QueueTree.EditDockingPane(81214));
            stringBuilder.Append(pathCount);
            System.Text.StringBuilder stringBuilder5 = stringBuilder.Append(QueueTree.EditDockingPane(81245));
            System.Text.StringBuilder stringBuilder_4 = stringBuilder.Append(idPosition);
            stringBuilder.Append(QueueTree.EditDockingPane(81276));
            System.Text.StringBuilder stringBuilder_5 = stringBuilder.Append(activeOptions);
            System.Text.StringBuilder stringBuilder6 = stringBuilder.Append(QueueTree.EditDockingPane(81311));
            System.Text.StringBuilder stringBuilder_6 = stringBuilder.Append(sessionDisposed);
            System.Text.StringBuilder stringBuilder7 = stringBuilder.Append(QueueTree.EditDockingPane(81344));
            System.Text.StringBuilder stringBuilder_7 = stringBuilder.Append(keywordsSet);
            System.Text.StringBuilder stringBuilder8 = stringBuilder.Append(QueueTree.EditDockingPane(81373));
            System.Text.StringBuilder stringBuilder_8 = stringBuilder.Append(dataList);
            // A missing PaneService gets its own label instead of a value, which avoids calling
            // ToString on null.
            if (filterToken == null)
            {
                stringBuilder.Append(QueueTree.EditDockingPane(81404));
            }
            else
            {
                System.Text.StringBuilder stringBuilder9 = stringBuilder.Append(QueueTree.EditDockingPane(81435));
                System.Text.StringBuilder stringBuilder_9 = stringBuilder.Append(filterToken.ToString());
            }
            System.Text.StringBuilder stringBuilder_10 = stringBuilder.Append(QueueTree.EditDockingPane(81456));
            return stringBuilder.ToString();
        }

        /// <summary>
        /// Each setter stores the value as given, and consistency is checked only later by
        /// CheckForm.
        /// </summary>
        internal void SplitActivator(EditorConverter handlerID)
        {
            wrapperHandle = handlerID;
        }

        internal void HideTextFile(ClientTable handlerID)
        {
            previousReason = handlerID;
        }

        internal void ClearSolution(int handlerID)
        {
            fontHeader = handlerID;
        }

        internal void BatchBuildProject(int handlerID)
        {
            pathCount = handlerID;
        }

        internal void EnableSymbol(int handlerID)
        {
            idPosition = handlerID;
        }

        internal void CopyOutline(int handlerID)
        {
            activeOptions = handlerID;
        }

        internal void FindSolution(int handlerID)
        {
            sessionDisposed = handlerID;
        }

        internal void CopyFunction(int handlerID)
        {
            keywordsSet = handlerID;
        }

        internal void ListControl(int handlerID)
        {
            dataList = handlerID;
        }

        internal void PublishDirectory(PaneService handlerID)
        {
            filterToken = handlerID;
        }

        /// <summary>
        /// Accepts 0 through 7: for example, 7 returns true, while 8 and -1 return false.
        /// </summary>
        internal static bool ClearQueue(int handlerID)
        {
            return handlerID >= 0 && handlerID < 8;
        }
    }
}
