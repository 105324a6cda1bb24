namespace MivaFen.Inspector
{
    using MivaFen.Graphics;

    /// <summary>
    /// Represents the base class for the content stream operator parameter.
    /// </summary>
    public abstract class ToolboxDesigner
    {
        /// <summary>
        /// Decorated content stream operator for operator visitor.
        /// </summary>
        protected LineProvider versionToken;
        protected ActivityManager optionContext;
        protected ProjectLayout m_optionSet;

        private ImageStack m_options;
        private int m_startIndex;
        private AspectContext m_design;
        private AssistantTable m_folder;

        /// <summary>
        /// Initializes a new instance of the <see cref="ToolboxDesigner"/> class.
        /// </summary>
        internal ToolboxDesigner(LineProvider contentStreamOperator)
        {
            versionToken = contentStreamOperator;
            // The start index begins at a constant. DeployPartition reads it as an index into an
            // array parameter only while it lies within that array's bounds.
            m_startIndex = MivaFen.Inspector.PaneScopeAspectDesigner.HideSolution(2638129);
        }

        /// <summary>
        /// Gets a type of the content stream operator parameter.
        /// </summary>
        public ActivityManager RemoveToolbar
        {
            get
            {
                return optionContext;
            }
        }

        /// <summary>
        /// Gets a setting value of the content stream operator parameter.
        /// </summary>
        public ProjectLayout DisposeOutline
        {
            get
            {
                return m_optionSet;
            }

            internal set
            {
                m_optionSet = value;
            }
        }

        /// <summary>
        /// Gets a result of the PDF content stream operator parameter visit operation.
        /// </summary>
        public virtual PackageStack PublishServer
        {
            get
            {
                return new PackageStack();
            }
        }

        /// <summary>
        /// Gets a path along which the content stream operator passes between content streams.
        /// </summary>
        public ImageStack BatchBuildDeployment
        {
            get
            {
                return m_options;
            }

            internal set
            {
                m_options = value;
            }
        }

        /// <summary>
        /// Gets a start index.
        /// </summary>
        public int DeleteProject
        {
            get
            {
                return m_startIndex;
            }

            internal set
            {
                m_startIndex = value;
            }
        }

        /// <summary>
        /// Gets content stream operator execution system state.
        /// </summary>
        public AspectContext DeployPartition
        {
            // Resolved lazily and cached. When the lookup finds nothing, m_design stays null and
            // the whole walk runs again on the next read.
            get
            {
                if (m_design == null)
                {
                    // Walks up the parent chain to the root operator, which holds the
                    // document-wide parameter table.
                    LineProvider lastlocalframe = versionToken;
                    while (lastlocalframe.HideTreeNode != null)
                    {
                        lastlocalframe = lastlocalframe.HideTreeNode;
                    }
                    
                    // The root is assumed to be an XmlFileInvoker; any other root type makes this
                    // cast return null, and the next line then throws.
                    XmlFileInvoker systemCompilerObject = lastlocalframe as XmlFileInvoker;
                    StreamAttribute collection = systemCompilerObject.DisableProject.UpdatePage;

                    if (collection != null)
                    {
                        int layerId = versionToken.DeployRegistry;
                        DatabaseStack layer = collection.CleanEditor;

                        // The layer lookup runs only when a layer collection exists and the layer
                        // id passes the constant test.
                        if (layer == null
                                ? MivaFen.Inspector.PaneScopeAspectDesigner.HideSolution(2638117) != 0
                                : (layerId == MivaFen.Inspector.PaneScopeAspectDesigner.HideSolution(2638109) ? 1 : 0) == MivaFen.Inspector.PaneScopeAspectDesigner.HideSolution(2638113))
                        {
                            WindowLoader parameter = layer.Publish(layerId);
                            QueueType parameterOperator = parameter as QueueType;
                            QueueOptions arrayParameter = parameter as QueueOptions;

                            // For an array parameter, the element at the start index replaces the
                            // parameter, but only when the index lies within the array. When the
                            // index is out of range, the array itself is used, and it is not a
                            // QueueType.
                            if ((arrayParameter != null && m_startIndex >= MivaFen.Inspector.PaneScopeAspectDesigner.HideSolution(2638121))
                                    ? m_startIndex < arrayParameter.AttachAspect
                                    : MivaFen.Inspector.PaneScopeAspectDesigner.HideSolution(2638125) != 0)
                            {
                                parameterOperator = arrayParameter[m_startIndex] as QueueType;
                            }

                            if (parameterOperator != null)
                            {
                                // TryGetValue sets m_design to null on a miss.
                                systemCompilerObject.DisableProject.DisablePane.TryGetValue(parameterOperator, out m_design);
                            }
                        }
                    }
                }

                return m_design;
            }
        }

        /// <summary>
        /// Gets a content stream operator result.
        /// </summary>
        public AssistantTable ReplaceTemplate
        {
            get
            {
                return m_folder;
            }

            internal set
            {
                m_folder = value;
            }
        }
    }
}
