/*
 * Holds properties for a vector built from an int array. ReduceDisk creates one from the array and
 * an AspectEditor and gives every other field a neutral value. ResolveSolution turns each int into
 * a TextFileScope by splitting the byte that ClientLayout.SaveQueue returns for it.
 * ConditionAttribute.LoadDisk reads ToggleSelection to set its stack depth limit.
 */
namespace MivaFen.Wpf
{
    internal class VectorProvider
    {
        private IconConverter m_Tracer;
        private int m_Aspect;
        private long m_Targets;
        private AspectEditor m_Layout;
        private int m_SelectValue;
        private int m_ResolveSolution;
        private TextFileScope[] m_ActionConverter;

        private DirectoryLoader m_QueueSettings;
        private DirectoryLoader m_LeafPrefix;
        
        private AssistantSettings m_TargetsParameter;
        private AssistantSettings m_PropertyHandler;
        private int m_ConditionHandler;
        private string m_Userlist;
        private int m_EmulatorRegistry;

        public VectorProvider()
        {
        }

        internal IconConverter DeletePath
        {
            get { return m_Tracer; }
            set { m_Tracer = value; }
        }

        internal int OpenDevice
        {
            get { return m_Aspect; }
            set { m_Aspect = value; }
        }

        internal long OpenToolbar
        {
            get { return m_Targets; }
            set { m_Targets = value; }
        }

        internal AspectEditor SaveQueue
        {
            get { return m_Layout; }
            set { m_Layout = value; }
        }

        internal int ToggleAspect
        {
            get { return m_SelectValue; }
            set { m_SelectValue = value; }
        }

        internal int HideDialog
        {
            get { return m_ResolveSolution; }
            set { m_ResolveSolution = value; }
        }

        internal TextFileScope[] CopyDevice
        {
            get { return m_ActionConverter; }
            set { m_ActionConverter = value; }
        }

        internal DirectoryLoader ToggleQueue
        {
            get { return m_QueueSettings; }
            set { m_QueueSettings = value; }
        }

        internal DirectoryLoader CloneDevice
        {
            get { return m_LeafPrefix; }
            set { m_LeafPrefix = value; }
        }

        internal AssistantSettings BuildPartition
        {
            get { return m_TargetsParameter; }
            set { m_TargetsParameter = value; }
        }

        internal AssistantSettings EnableContext
        {
            get { return m_PropertyHandler; }
            set { m_PropertyHandler = value; }
        }

        /// <summary>
        /// ReduceDisk sets this to -1, not 0.
        /// </summary>
        internal int BatchBuildXmlFile
        {
            get { return m_ConditionHandler; }
            set { m_ConditionHandler = value; }
        }

        internal string ChangeEditor
        {
            get { return m_Userlist; }
            set { m_Userlist = value; }
        }

        /// <summary>
        /// ReduceDisk does not set this value, so it stays 0 until assigned. That gives
        /// ConditionAttribute a depth limit of 2.
        /// </summary>
        internal int ToggleSelection
        {
            get { return m_EmulatorRegistry; }
            set { m_EmulatorRegistry = value; }
        }

        /// <summary>
        /// HideDialog ends up equal to edges.Length, which is also the length of CopyDevice.
        /// </summary>
        internal static VectorProvider ReduceDisk(int[] edges, AspectEditor layout)
        {
            VectorProvider props = new VectorProvider();

            TextFileScope[] rects = ResolveSolution(edges);

            props.m_Tracer = IconConverter.TestScript;
            props.m_Targets = 0;
            props.m_Aspect = 0;
            props.m_Layout = layout;
            props.m_SelectValue = 0;
            props.m_ResolveSolution = edges.Length;
            props.m_ActionConverter = rects;
            props.m_QueueSettings = null;
            props.m_LeafPrefix = null;
            props.m_TargetsParameter = null;
            props.m_PropertyHandler = null;
            props.m_ConditionHandler = -1;
            props.m_Userlist = null;

            return props;
        }

        /// <summary>
        /// Builds one TextFileScope per input value, in the same order, and returns an empty array
        /// for an empty input.
        /// </summary>
        private static TextFileScope[] ResolveSolution(int[] edges)
        {
            TextFileScope[] rects = new TextFileScope[(edges.Length)];

            for (int i = 0; i < rects.Length; i++)
            {
                rects[i] = new TextFileScope();

                rects[i].ShowDockingPane = edges[i];
                // The byte is split into three fields: bits 0-4 give the PackageLoader kind, bits
                // 5-6 give an offset size from 0 to 3, and bit 7 gives the direction.
                byte tmp1 = ClientLayout.SaveQueue(edges[i]);
                rects[i].GenerateMenuItem = (PackageLoader)(tmp1 & 31);
                int memoidx = (tmp1 >> 5) & 3;

                // Example: byte 166 gives kind 6, size 1 and direction 1, so OpenToolbar becomes
                // edges[i] - 1 and SaveQueue becomes ToggleScript. A size of 0 leaves both fields
                // at their defaults.
                if (memoidx > 0)
                {
                    int direction = ((tmp1 >> 7) & 1);

                    int sign1 = 1;
                    SymbolLayout edgePriority = SymbolLayout.TestScript;

                    if (direction == 1)
                    {
                        sign1 = -1;
                        edgePriority = SymbolLayout.ToggleScript;
                    }

                    memoidx *= sign1;

                    rects[i].OpenToolbar = edges[i] + memoidx;
                    rects[i].SaveQueue = edgePriority;
                }

                // EditToolbar starts out equal to the kind decoded above.
                rects[i].EditToolbar = rects[i].GenerateMenuItem;

                rects[i].DeletePath = false;
                rects[i].OpenDevice = false;

                // The two flags exclude each other, and a kind in neither group leaves both flags
                // false.
                if (rects[i].GenerateMenuItem == PackageLoader.currentLine || rects[i].GenerateMenuItem == PackageLoader.firstVersion)
                {
                    rects[i].DeletePath = true;
                }
                else if (rects[i].GenerateMenuItem == PackageLoader.childHandler || rects[i].GenerateMenuItem == PackageLoader.childLock || rects[i].GenerateMenuItem == PackageLoader.windowHandle)
                {
                    rects[i].OpenDevice = true;
                }

                rects[i].ToggleAspect = 0;
                rects[i].HideDialog = 0;
                // CopyDevice and ToggleQueue both start at the item's own position in the array.
                rects[i].CopyDevice = i;
                rects[i].ToggleQueue = i;
            }

            return rects;

        }
    }
}
