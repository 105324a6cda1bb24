/*
 * Adapts a StubStream to the VectorList base. Each call wraps the stream's SelectStream, JoinGroup
 * and FindFile arrays in new VectorList.DialogConverter objects. It then passes them, with their
 * lengths and AllocateMemory, to the base's DeleteVector or ViewActivator. DisconnectBitmap does
 * this only when the stream's SearchBitmap accepts the item GenerateDisk returns, and returns
 * false otherwise. The three protected overrides each give the base one fresh converter over a
 * single array. The StubStream passed to the constructor is the only state this class keeps.
 */
using MivaFen.Graphics.Text;

namespace MivaFen.Uwp
{
    internal class ActivatorInfo : VectorList
    {
        #region fields

        /// <summary>
        /// The stream whose three arrays feed every method. The constructor sets it once, and
        /// nothing in this class replaces it.
        /// </summary>
        private StubStream wrapperCollection;

        #endregion fields

        #region Constructors

        internal ActivatorInfo(StubStream keywordsSet)
        {
            wrapperCollection = keywordsSet;
        }

        #endregion Constructors

        #region Public Methods

        public override bool CleanAspect(WindowDesigner keywordsSet)
        {
            VectorList.DialogConverter a_lineWordList = new VectorList.DialogConverter(wrapperCollection.SelectStream);
            // The SelectStream converter is the same object whose CloseConfig goes to DeleteVector
            // below, so both see one instance. JoinGroup and FindFile get converters of their own.
            DatabaseService a_lineBreakInfo = new DatabaseService(new VectorList.DialogConverter(wrapperCollection.JoinGroup), null, a_lineWordList, null, new VectorList.DialogConverter(wrapperCollection.FindFile), null);
            // SelectStream.Length - 1 is passed, which is -1 for an empty SelectStream. JoinGroup
            // and FindFile go in with their full lengths.
            return DeleteVector(keywordsSet, wrapperCollection.SelectStream.Length - 0x01, a_lineWordList.CloseConfig, 0x01, wrapperCollection.JoinGroup.Length, wrapperCollection.FindFile.Length, wrapperCollection.AllocateMemory, a_lineBreakInfo);
        }

        public override bool DisconnectBitmap(Project keywordsSet)
        {
            // Returns false without building any converters when SearchBitmap rejects the
            // CloneFunction of the item reached through the Project's ResolveIcon and
            // GenerateDisk.
            if (wrapperCollection.SearchBitmap(keywordsSet.ResolveIcon.GenerateDisk().CloneFunction))
            {
                VectorList.DialogConverter a_lineWordList = new VectorList.DialogConverter(wrapperCollection.SelectStream);
                VectorList.DialogConverter a_startFootprintList = new VectorList.DialogConverter(wrapperCollection.JoinGroup);
                VectorList.DialogConverter a_endFootprintList = new VectorList.DialogConverter(wrapperCollection.FindFile);
                DatabaseService a_lineBreakInfo = new DatabaseService(a_startFootprintList, null, a_lineWordList, null, a_endFootprintList, null);
                // Unlike CleanAspect, the JoinGroup and FindFile converters are kept in locals, so
                // their CloseConfig values can be passed alongside the SelectStream one.
                return ViewActivator(keywordsSet, wrapperCollection.SelectStream.Length - 0x01, a_lineWordList.CloseConfig, 0x01, a_startFootprintList.CloseConfig, wrapperCollection.JoinGroup.Length, a_endFootprintList.CloseConfig, wrapperCollection.FindFile.Length, wrapperCollection.AllocateMemory, a_lineBreakInfo);
            }
            return false;
        }

        #endregion Public Methods

        #region Protected Methods

        /// <summary>
        /// UnregisterNetwork, FormatDomain and CopyDeployment each build a new converter on every
        /// call, over SelectStream, FindFile and JoinGroup respectively.
        /// </summary>
        protected override OutlineType.TextFileSite UnregisterNetwork()
        {
            return new VectorList.DialogConverter(wrapperCollection.SelectStream);
        }

        protected override OutlineType.TextFileSite FormatDomain()
        {
            return new VectorList.DialogConverter(wrapperCollection.FindFile);
        }

        protected override OutlineType.TextFileSite CopyDeployment()
        {
            return new VectorList.DialogConverter(wrapperCollection.JoinGroup);
        }

        #endregion Protected Methods
    }
}
