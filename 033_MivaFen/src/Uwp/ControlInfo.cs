/*
 * A TreeNodeQueue entry, labelled "SingleAdjustment" to its base, that acts on a Project when the
 * ReferenceProvider's EditNode lookup finds the CloneFunction of the item GenerateDisk returns.
 * DeployMemory picks the form. A value of 1 applies the single ToolboxSerializer of the provider
 * viewed as an XmlFileList. A value of 2 applies the ToolboxSerializer at the lookup's index of
 * the provider viewed as an XmlFileType. Either form calls GroupManager.SaveAddin on the
 * TestControl entry at RemoveVector and then advances RemoveVector by one.
 */
using MivaFen.Graphics.Text;

namespace MivaFen.Uwp
{
    internal class ControlInfo : TreeNodeQueue
    {
        #region fields

        private ReferenceProvider keywordsSet;

        #endregion fields

        #region Constructors

        internal ControlInfo(ReferenceProvider keywordsSet)
            : base("SingleAdjustment")
        {
            this.keywordsSet = keywordsSet;
        }

        #endregion Constructors

        #region Public Methods

        public override bool DisconnectBitmap(Project keywordsSet)
        {
            ActivatorContext thisToolbar = keywordsSet.ResolveIcon;
            int ressourceCollection = this.keywordsSet.EditNode.UncheckConnection(thisToolbar.GenerateDisk().CloneFunction);
            // -1 from UncheckConnection means no match. Any DeployMemory other than 1 or 2 also
            // returns false without changing anything.
            if (ressourceCollection == -1) return false;
            if (this.keywordsSet.DeployMemory == 0x01) return FindXmlFile(keywordsSet);
            if (this.keywordsSet.DeployMemory == 0x02) return DisconnectQueue(keywordsSet, ressourceCollection);
            return false;
        }

        #endregion Public Methods

        #region Private Methods

        private bool FindXmlFile(Project keywordsSet)
        {
            ActivatorContext thisToolbar = keywordsSet.ResolveIcon;
            // Requires the provider to be an XmlFileList at run time, since the cast otherwise
            // throws InvalidCastException.
            ToolboxSerializer restoringTable = ((XmlFileList)this.keywordsSet).SelectProject;
            GroupManager.SaveAddin(keywordsSet, restoringTable, thisToolbar.TestControl[thisToolbar.RemoveVector]);
            ActivatorContext ToolbarCollection5 = thisToolbar;
            int CloseConfig0 = thisToolbar.RemoveVector;
            // Returns true once RemoveVector has moved one past the entry just handled.
            ToolbarCollection5.RemoveVector = CloseConfig0 + 0x01;
            return true;
        }

        private bool DisconnectQueue(Project keywordsSet, int handlerInstance)
        {
            ActivatorContext thisToolbar = keywordsSet.ResolveIcon;
            XmlFileType adjustmentTable = ((XmlFileType)this.keywordsSet);
            // An index beyond the end of OrderActivity returns false before SaveAddin runs,
            // leaving RemoveVector unchanged.
            if (handlerInstance >= ((XmlFileType)this.keywordsSet).OrderActivity.Length)
                return false;
            ToolboxSerializer currentBase = adjustmentTable.OrderActivity[handlerInstance];
            bool result = GroupManager.SaveAddin(keywordsSet, currentBase, thisToolbar.TestControl[thisToolbar.RemoveVector]);
            thisToolbar.RemoveVector++;
            return true;
        }

        #endregion Private Methods
    }
}
