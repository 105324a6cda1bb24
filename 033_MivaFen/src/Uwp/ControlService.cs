/*
 * A TreeNodeQueue entry labelled "MarkToBaseAttachment". It acts when the GroupLoader's
 * SelectNetwork lookup finds the item GenerateDisk returns. It searches backward from RemoveVector
 * for an earlier entry that the Project's RegisterFile reports as zero. The search resumes where
 * the previous call on the same Project stopped, using the Project's SelectAddin and ProcessAddin
 * as shared state. A found entry known to JoinToolbox is paired with the ExitCondition record at
 * markIndex. Their FunctionCollections yield two offsets that are rounded into a new Connection,
 * and RemoveVector advances. Misses call GenerateFunction and return false.
 */
using MivaFen.Graphics.Text;

namespace MivaFen.Uwp
{
    internal class ControlService : TreeNodeQueue
    {
        #region fields

        private GroupLoader keywordsSet;

        #endregion fields

        #region Constructors

        internal ControlService(GroupLoader keywordsSet)
            : base("MarkToBaseAttachment")
        {
            this.keywordsSet = keywordsSet;
        }

        #endregion Constructors

        #region Public Methods

        public override bool DisconnectBitmap(Project keywordsSet)
        {
            ActivatorContext thisToolbar = keywordsSet.ResolveIcon;
            int markIndex = this.keywordsSet.SelectNetwork.UncheckConnection(thisToolbar.GenerateDisk().CloneFunction);
            // A negative index means no match, and the Project is left untouched.
            if (markIndex < 0x00) return false;

            DirectoryDictionary outputWrapper = keywordsSet.RegisterFile;
            outputWrapper.CopyDeployment(8);

            // SelectAddin records how far earlier calls already scanned. If RemoveVector is now
            // below it, that record no longer fits, so the scan restarts from index zero with no
            // candidate.
            if (keywordsSet.SelectAddin > thisToolbar.RemoveVector)
            {
                keywordsSet.SelectAddin = 0x00; keywordsSet.ProcessAddin = -1;
            }
            int a_packageIndex = thisToolbar.RemoveVector;
            // Examines only entries from RemoveVector - 1 down to SelectAddin, newest first.
            // Example: a first call with RemoveVector 5 checks 4 to 0 and may store 2 in
            // ProcessAddin. A later call with RemoveVector 7 checks only 6 and 5, and if neither
            // qualifies, ProcessAddin stays 2.
            while (a_packageIndex > keywordsSet.SelectAddin)
            {
                DirectoryDictionary.RegistrySettings _resultText;
                _resultText = outputWrapper.CloneFunction(thisToolbar.ProcessAddin[a_packageIndex - 0x01]);
                // A zero result becomes RegistrySettings.wrapperCollection, so the entry is passed
                // over, only when ExitDockingPane returns false for it and JoinToolbox has no
                // match for its CloneFunction.
                bool a_packageNotFoundIsIgnorable = _resultText == 0x00 && !ExitDockingPane(thisToolbar, a_packageIndex - 0x01);
                if (a_packageNotFoundIsIgnorable)
                {
                    if (-1 == this.keywordsSet.JoinToolbox.UncheckConnection(thisToolbar.ProcessAddin[a_packageIndex - 0x01].CloneFunction))
                    {
                        _resultText = DirectoryDictionary.RegistrySettings.wrapperCollection;
                    }
                }

                // The first zero result left after that check becomes the candidate, and the scan
                // stops there.
                if (_resultText == 0x00)
                {
                    keywordsSet.ProcessAddin = a_packageIndex - 0x01; break;
                }

                a_packageIndex--;
            }
            // Stored before either exit, so the next call starts from the current RemoveVector.
            keywordsSet.SelectAddin = thisToolbar.RemoveVector;
            if (-1 == keywordsSet.ProcessAddin)
            {
                // With no candidate, GenerateFunction receives 0 as its first argument. With a
                // candidate unknown to JoinToolbox, it receives the candidate's index instead.
                thisToolbar.GenerateFunction(0x00, thisToolbar.RemoveVector + 0x01);
                return false;
            }
            int debugBitmap = keywordsSet.ProcessAddin;
            int branchSettings = this.keywordsSet.JoinToolbox.UncheckConnection(thisToolbar.ProcessAddin[debugBitmap].CloneFunction);
            int caseEditor;
            if (-1 == branchSettings)
            {
                thisToolbar.GenerateFunction(debugBitmap, thisToolbar.RemoveVector + 0x01);
                return false;
            }
            // The base FunctionCollection comes from the candidate's JoinToolbox index and the
            // ExtractDirectory of the ExitCondition record at markIndex. A null result makes
            // CheckGroup return false.
            caseEditor = this.keywordsSet.ExitCondition[markIndex].ExtractDirectory;
            FunctionCollection baseAnchor;
            baseAnchor = this.keywordsSet.RebuildTemplate(branchSettings, caseEditor);
            return CheckGroup(keywordsSet, this.keywordsSet.ExitCondition[markIndex], baseAnchor, this.keywordsSet.ConnectDirectory, debugBitmap);
        }

        /// <summary>
        /// Returns false in one case only. The entry must pass CleanProcess with a nonzero
        /// BatchBuildDisk and must not be the first entry. The previous entry must fail SelectPane,
        /// pass CleanProcess and share the entry's EditDirectory. Finally, the entry's
        /// BatchBuildDisk must be exactly one more than the previous one's. Example: previous 2 and
        /// current 3 give false, while current 4 gives true.
        /// </summary>
        private bool ExitDockingPane(ActivatorContext keywordsSet, int handlerInstance)
        {
            if (keywordsSet.ProcessAddin[handlerInstance].CleanProcess())
            {
                if (keywordsSet.ProcessAddin[handlerInstance].BatchBuildDisk() != 0x00)
                {
                    if (handlerInstance != 0x00)
                    {
                        if (!keywordsSet.ProcessAddin[handlerInstance - 0x01].SelectPane())
                        {
                            if (keywordsSet.ProcessAddin[handlerInstance - 0x01].CleanProcess())
                            {
                                if (keywordsSet.ProcessAddin[handlerInstance].EditDirectory() == keywordsSet.ProcessAddin[handlerInstance - 0x01].EditDirectory())
                                {
                                    return keywordsSet.ProcessAddin[handlerInstance].BatchBuildDisk() != keywordsSet.ProcessAddin[handlerInstance - 0x01].BatchBuildDisk() + 0x01;
                                }
                            }
                        }
                    }
                    return true;
                }
            }
            return true;
        }

        private bool CheckGroup(Project keywordsSet, int handlerInstance, int wrapperCollection, int pathInitialized, int sessionLength)
        {
            ActivatorContext thisToolbar;
            thisToolbar = keywordsSet.ResolveIcon;
            DomainSettings tmpGroup; int stampInitialized; FunctionCollection stampCollection;
            tmpGroup = this.keywordsSet.ExitCondition[handlerInstance];
            stampInitialized = tmpGroup.ExtractDirectory; stampCollection = tmpGroup.DisableEditor;
            FunctionCollection baseAnchor = this.keywordsSet.RebuildTemplate(wrapperCollection, stampInitialized);
            if (baseAnchor == null) return false;
            thisToolbar.PublishNetwork(sessionLength, thisToolbar.RemoveVector + 0x01);
            double buttonsCollection0, buttonsCollection00;
            stampCollection.InsertNetwork(keywordsSet.BatchBuildImage, out buttonsCollection0, out buttonsCollection00);
            double buttonsCollection1, buttonsCollection01;
            baseAnchor.InsertNetwork(keywordsSet.BatchBuildImage, out buttonsCollection1, out buttonsCollection01);
            Connection instDialog;
            instDialog = thisToolbar.ClosePlugin();
            instDialog.AddPlugin = (int)System.Math.Round((buttonsCollection1 - buttonsCollection0));
            instDialog.ExitDockingPane = (int)System.Math.Round((buttonsCollection01 - buttonsCollection00));
            instDialog.FindXmlFile = 0x01;
            instDialog.CheckGroup = (short)((sessionLength - thisToolbar.RemoveVector));
            thisToolbar.versionCollection |= 0x08;
            thisToolbar.RemoveVector = thisToolbar.RemoveVector + 0x01;
            return true;
        }

        /// <summary>
        /// Calls PublishNetwork(sessionLength, RemoveVector + 1) first. It then takes a pair of
        /// doubles from InsertNetwork on the record's DisableEditor and another pair from
        /// wrapperCollection, both for the Project's BatchBuildImage. The rounded differences of
        /// those pairs go into the Connection that ClosePlugin returns.
        /// </summary>
        internal static bool CheckGroup(Project keywordsSet, DomainSettings handlerInstance, FunctionCollection wrapperCollection, int pathInitialized, int sessionLength)
        {
            ActivatorContext thisToolbar;
            thisToolbar = keywordsSet.ResolveIcon;
            DomainSettings tmpGroup;
            tmpGroup = handlerInstance; int stampInitialized = tmpGroup.ExtractDirectory;
            FunctionCollection stampCollection = tmpGroup.DisableEditor;
            if (null == wrapperCollection) return false;
            thisToolbar.PublishNetwork(sessionLength, thisToolbar.RemoveVector + 0x01);
            double buttonsCollection0, buttonsCollection00;
            stampCollection.InsertNetwork(keywordsSet.BatchBuildImage, out buttonsCollection0, out buttonsCollection00);
            double buttonsCollection1, buttonsCollection01;
            wrapperCollection.InsertNetwork(keywordsSet.BatchBuildImage, out buttonsCollection1, out buttonsCollection01);
            Connection instDialog;
            instDialog = thisToolbar.ClosePlugin();
            // System.Math.Round defaults to rounding halves to even, so a difference of 2.5
            // becomes 2 and 3.5 becomes 4.
            instDialog.AddPlugin = (int)System.Math.Round((buttonsCollection1 - buttonsCollection0));
            instDialog.ExitDockingPane = (int)System.Math.Round((buttonsCollection01 - buttonsCollection00));
            instDialog.FindXmlFile = 0x01;
            // Stores how far back the paired entry lies as a negative short: sessionLength 2 with
            // RemoveVector 5 gives -3. The value is read before RemoveVector is incremented below.
            instDialog.CheckGroup = (short)((sessionLength - thisToolbar.RemoveVector));
            // Sets bit 0x08 of versionCollection and keeps its other bits.
            thisToolbar.versionCollection |= 0x08;
            thisToolbar.RemoveVector = thisToolbar.RemoveVector + 0x01;
            return true;
        }

        #endregion Public Methods
    }
}
