/*
 * Holds the state for one layout pass over a font: a MethodSet table, a ProcessAttribute, an
 * AssemblyContext, a result object, six int settings and fifteen bool flags, each behind a plain
 * get/set property. ExitDialog fills this state. It takes the ProcessAttribute from the
 * PageLoader, creates a fresh MethodSet and lets a PartitionLayout write into this provider, then
 * may ask the AssemblyContext for a result object. CopyFunction then runs the built MethodSet
 * against a font and an OptionsEventArgs. ExitDialog must therefore run first, or m_fontHeader is
 * still null.
 */
using MivaFen.Graphics.Fonts;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.Mac
{
    internal class BuilderProvider
    {
        /// <summary>
        /// ExitDialog replaces this table on every call and CopyFunction delegates to it; it is
        /// null until ExitDialog has run.
        /// </summary>
        MethodSet m_fontHeader;

        ProcessAttribute m_reasonPosition;
        /// <summary>
        /// Set only through UpdateContext. ExitDialog reads SortPartition on it after the
        /// PartitionLayout calls, so it must be non-null by then, either from an earlier assignment
        /// or from code that receives this provider.
        /// </summary>
        AssemblyContext m_messageToken;

        /// <summary>
        /// The result object from UncheckSolution; it keeps its previous value when SortPartition
        /// is false.
        /// </summary>
        object m_outputHeader;
        int m_dataList;
        int m_nodeCollection;
        int m_variableList;
        int m_valuesList;
        int m_childSession;
        int m_categoryEnabled;

        bool m_colorEnabled;
        bool m_childData;
        bool m_activeFilter;
        bool m_reasonCache;
        bool m_windowCollection;
        bool m_nodeInstance;
        bool m_childKeywords;
        bool m_messageCache;
        bool m_containerSet;
        bool m_valuesEnabled;
        bool m_namesToken;
        bool m_containerPosition;
        bool m_lineMap;
        bool m_currentHandler;
        bool m_timerList;

        internal BuilderProvider()
        {
        }

        internal MethodSet ClonePage
        {
            get { return m_fontHeader; }
            set { m_fontHeader = value; }
        }

        internal ProcessAttribute SplitOptions
        {
            get { return m_reasonPosition; }
            set { m_reasonPosition = value; }
        }

        internal AssemblyContext UpdateContext
        {
            get { return m_messageToken; }
            set { m_messageToken = value; }
        }

        internal object ExtractStore
        {
            get { return m_outputHeader; }
            set { m_outputHeader = value; }
        }

        internal int SearchMenu
        {
            get { return m_dataList; }
            set { m_dataList = value; }
        }

        internal int ProcessImage
        {
            get { return m_nodeCollection; }
            set { m_nodeCollection = value; }
        }

        internal int SortComponent
        {
            get { return m_variableList; }
            set { m_variableList = value; }
        }

        internal int LoadFunction
        {
            get { return m_valuesList; }
            set { m_valuesList = value; }
        }

        internal int AttachDevice
        {
            get { return m_childSession; }
            set { m_childSession = value; }
        }

        internal int CloseDevice
        {
            get { return m_categoryEnabled; }
            set { m_categoryEnabled = value; }
        }

        internal bool SplitPath
        {
            get { return m_colorEnabled; }
            set { m_colorEnabled = value; }
        }

        internal bool ChangeConfig
        {
            get { return m_childData; }
            set { m_childData = value; }
        }

        internal bool AttachBuilder
        {
            get { return m_activeFilter; }
            set { m_activeFilter = value; }
        }

        internal bool FindDockingPane
        {
            get { return m_reasonCache; }
            set { m_reasonCache = value; }
        }

        internal bool UncheckAssistant
        {
            get { return m_windowCollection; }
            set { m_windowCollection = value; }
        }

        internal bool ViewPackage
        {
            get { return m_nodeInstance; }
            set { m_nodeInstance = value; }
        }

        internal bool FreeSelection
        {
            get { return m_childKeywords; }
            set { m_childKeywords = value; }
        }

        internal bool RegisterGroup
        {
            get { return m_messageCache; }
            set { m_messageCache = value; }
        }

        internal bool EditPath
        {
            get { return m_containerSet; }
            set { m_containerSet = value; }
        }

        internal bool LoadStub
        {
            get { return m_valuesEnabled; }
            set { m_valuesEnabled = value; }
        }

        internal bool CloseEditor
        {
            get { return m_namesToken; }
            set { m_namesToken = value; }
        }

        internal bool BuildDialog
        {
            get { return m_containerPosition; }
            set { m_containerPosition = value; }
        }

        internal bool RebuildFunction
        {
            get { return m_lineMap; }
            set { m_lineMap = value; }
        }

        internal bool FreeNetwork
        {
            get { return m_currentHandler; }
            set { m_currentHandler = value; }
        }

        internal bool CloneClient
        {
            get { return m_timerList; }
            set { m_timerList = value; }
        }

        internal bool ExitDialog(OtfFont fontHeader, PageLoader reasonPosition)
        {
            // The ProcessAttribute is stored before the PartitionLayout is built because that
            // constructor takes it as its second argument.
            m_reasonPosition = reasonPosition.SplitAddin;
            // A new table replaces any earlier one, so each call starts from empty slots.
            m_fontHeader = new MethodSet();

            PartitionLayout stateCopy = new PartitionLayout(fontHeader, m_reasonPosition);
            // SelectComponent runs before BatchBuildTemplate, and BatchBuildTemplate receives this
            // provider and can write its properties.
            stateCopy.SelectComponent();
            stateCopy.BatchBuildTemplate(this, reasonPosition.DisposeAssistant);

            // The result object is computed only after the provider has been populated, and only
            // when the context asks for it.
            if (m_messageToken.SortPartition)
            {
                m_outputHeader = m_messageToken.UncheckSolution(this);
            }

            // Every path that does not throw returns true.
            return true;
        }

        internal void CopyFunction(OtfFont fontHeader, OptionsEventArgs reasonPosition)
        {
            // This fails with a NullReferenceException if ExitDialog has not yet created the
            // table.
            m_fontHeader.EditStub(this, fontHeader, reasonPosition);
        }
    }
}
