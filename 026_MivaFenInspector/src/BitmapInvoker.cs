namespace MivaFen.Inspector
{
    using MivaFen.Graphics;
    using MivaFen.Graphics.Operators;

    /// <summary>
    /// Content stream operator visitor base class.
    /// </summary>
    public abstract class BitmapInvoker
    {
        /// <summary>
        /// The content stream operator.
        /// </summary>
        protected LineProvider contentOperator;

        /// <summary>
        /// Tag.
        /// </summary>
        protected byte[] tag;

        /// <summary>
        /// Indicates that the associated document is PDF B document.
        /// </summary>
        protected bool m_isBDocument;

        /// <summary>
        /// Initializes a new instance of the <see cref="BitmapInvoker"/> class.
        /// </summary>
        public BitmapInvoker()
        {
            // The tag buffer is created once for each visitor, and every AssistantList built in
            // ReduceAspect receives this same buffer.
            tag = new byte[MivaFen.Inspector.PaneScopeAspectDesigner.HideSolution(2639237)];
            m_isBDocument = MivaFen.Inspector.PaneScopeAspectDesigner.HideSolution(2639241) != 0;
        }

        /// <summary>
        /// Gets a content stream operator.
        /// </summary>
        public LineProvider FindEmulator
        {
            get
            {
                return contentOperator;
            }

            internal set
            {
                contentOperator = value;
            }
        }

        /// <summary>
        /// Gets or sets value that indicates whether associated with visitor document is PDF B document.
        /// </summary>
        public bool RemoveAction
        {
            get
            {
                return m_isBDocument;
            }

            set
            {
                m_isBDocument = value;
            }
        }

        /// <summary>
        /// Performs visit operation on the whole content stream.
        /// </summary>
        internal virtual void ReduceAspect()
        {
            this.CopyDomain();
            
            // Uses the operators cached on the stream when they exist; otherwise it builds a new
            // list from the stream's data.
            QueueOptions operators = contentOperator.SaveActivator[SolutionEventArgs.wrapperCount] as QueueOptions;

            if (operators == null)
            {
                operators = new QueueOptions();
                operators.DisposeOutline(FindEmulator.SaveActivator);
            }

            // This check always passes, because operators was either found or just created.
            if (operators != null)
            {
                AssistantList visitor = new AssistantList(contentOperator, this, tag);
                visitor.EditSelection = contentOperator;
                DeploymentOptions outputStream = new DeploymentOptions();

                // Joins the data of each ImageCollection operator into one stream, writing a
                // separator byte after each; elements of other types are skipped.
                for (int i = MivaFen.Inspector.PaneScopeAspectDesigner.HideSolution(2639213); i < operators.AttachAspect; i += MivaFen.Inspector.PaneScopeAspectDesigner.HideSolution(2639221))
                {
                    ImageCollection operation = operators[i] as ImageCollection;
                    if (operation != null)
                    {
                        outputStream.ListConfig(operation.SearchMemory);
                        outputStream.WriteByte((byte)MivaFen.Inspector.PaneScopeAspectDesigner.HideSolution(2639217));
                    }
                }

                // Rewinds the joined stream so the visitor reads it from the start.
                outputStream.Position = MivaFen.Inspector.PaneScopeAspectDesigner.HideSolution(2639225);

                visitor.UpdateControl(outputStream, MivaFen.Inspector.PaneScopeAspectDesigner.HideSolution(2639229) != 0, MivaFen.Inspector.PaneScopeAspectDesigner.HideSolution(2639233) != 0);
                visitor.ToggleAspect();
            }

            this.GeneratePage();
        }

        /// <summary>
        /// Visits a nested content, then puts back the outer operator. If ReduceAspect throws, the
        /// outer operator is not restored.
        /// </summary>
        internal void SelectProcess(ImageCollection model)
        {
            LineProvider contentStreamOperator = contentOperator;
            contentOperator = new ActionType(model);
            this.ReduceAspect();
            contentOperator = contentStreamOperator;
        }

        /// <summary>
        /// Visits the stream that the given type resolves to; a type that does not resolve to an
        /// ActionQueue is skipped without error.
        /// </summary>
        internal void DisableProject(QueueType type)
        {
            ActionQueue stream = AddinSerializer.Publish(type) as ActionQueue;

            if (stream != null)
            {
                LineProvider lastlocalframe = contentOperator;
                contentOperator = stream.Join;
                this.ReduceAspect();
                contentOperator = lastlocalframe;
            }
        }

        /// <summary>
        /// Performs visit operation on the content stream operator.
        /// </summary>
        public virtual void SplitBookmark()
        {
        }

        /// <summary>
        /// Performs visit operation on the content stream operator.
        /// </summary>
        public virtual void Join()
        {
        }

        /// <summary>
        /// Performs visit operation on the content stream operator.
        /// </summary>
        public virtual void ToggleResource()
        {
        }

        public virtual void ReplaceConnection()
        {
        }

        public virtual void DetachControl()
        {
        }

        /// <summary>
        /// Performs visit operation on the content stream operator.
        /// </summary>
        public virtual void FormatPackage()
        {
        }

        /// <summary>
        /// Performs visit operation on the content stream operator.
        /// </summary>
        public virtual void CleanEditor()
        {
        }

        public virtual void UncheckEmulator()
        {
        }

        /// <summary>
        /// Performs visit operation on the content stream operator.
        /// </summary>
        public virtual void IncreaseDatabase()
        {
        }

        /// <summary>
        /// Performs visit operation on the content stream operator.
        /// </summary>
        public virtual void DeployProject(NodeType type)
        {
        }

        /// <summary>
        /// Performs visit operation on the content stream operator.
        /// </summary>
        public virtual void InsertBookmark(NodeType type)
        {
        }

        /// <summary>
        /// Performs visit operation on the content stream operator.
        /// </summary>
        public virtual void BuildFile(NodeType type)
        {
        }

        /// <summary>
        /// Performs visit operation on the content stream operator.
        /// </summary>
        public virtual void GenerateForm(NodeType type)
        {
        }

        /// <summary>
        /// Performs visit operation on the content stream operator.
        /// </summary>
        public virtual void QuoteReference(NodeType type)
        {
        }

        /// <summary>
        /// Performs visit operation on the content stream operator.
        /// </summary>
        public virtual void EnablePage(NodeType type)
        {
        }

        /// <summary>
        /// Performs visit operation on the content stream operator.
        /// </summary>
        public virtual void PrintNetwork(NodeType type)
        {
        }

        /// <summary>
        /// Performs visit operation on the content stream operator.
        /// </summary>
        public virtual void CopyConfig(NodeType type)
        {
        }

        /// <summary>
        /// Performs visit operation on the content stream operator.
        /// </summary>
        public virtual void RemoveEmulator(NodeType type)
        {
        }

        /// <summary>
        /// Performs visit operation on the content stream operator.
        /// </summary>
        public virtual void ClearDomain(NodeType type)
        {
        }
        /// <summary>
        /// Performs visit operation on the content stream operator.
        /// </summary>
        public virtual void Allocate(NodeType type)
        {
        }

        /// <summary>
        /// Performs visit operation on the content stream operator.
        /// </summary>
        public virtual void NavigateDevice(NodeType type)
        {
        }

        /// <summary>
        /// The hooks from here down get the numeric operands of one operator; their meaning depends
        /// on the operator each one is bound to.
        /// </summary>
        public virtual void SearchConnection(double y, double arg0, double arg1, double arg2, double arg3, double arg4)
        {
        }

        public virtual void FreeCommand(double cy, double arg0, double arg1, double arg2)
        {
        }

        public virtual void AllocatePane(double ty, double arg0, double arg1, double arg2)
        {
        }

        public virtual void SortActivator(double y, double arg0, double arg1, double arg2, double arg3, double arg4)
        {
        }

        public virtual void ChangeNetwork(double y, double operand)
        {
        }

        public virtual void DisconnectXmlFile(double y, double arg0, double arg1, double arg2, double arg3, double arg4)
        {
        }

        public virtual void InsertProject(double operand)
        {
        }

        public virtual void FindBuilder(double operand)
        {
        }

        public virtual void PublishServer(double ty, double arg0, double arg1)
        {
        }

        public virtual void GenerateResource(double cy, double arg0, double arg1)
        {
        }

        public virtual void SearchAction(double operand, double arg0, double arg1, double arg2)
        {
        }

        public virtual void QuoteView(double ty, double arg0, double arg1, double arg2)
        {
        }

        public virtual void DisposeActivator(double operand)
        {
        }

        public virtual void SortDisk(int operand)
        {
        }

        public virtual void NavigateIcon(int operand)
        {
        }

        public virtual void CheckTeltanex(double operand)
        {
        }

        public virtual void EditStub(double operand)
        {
        }

        public virtual void ListConfig(double[] operands, double arg)
        {
        }

        public virtual void UpdateIcon(double operand, double arg)
        {
        }

        public virtual void JoinFile(double operand, double arg)
        {
        }

        public virtual void SaveActivator(double operand1, double operand2, double operand3, double operand4)
        {
        }

        /// <summary>
        /// Performs visit operation on the content stream operator.
        /// </summary>
        public virtual void HideTreeNode(double operand)
        {
        }

        public virtual void DeployRegistry(double operand)
        {
        }

        public virtual void CleanPage(double operand)
        {
        }

        public virtual void ExitReference(double operand)
        {
        }

        /// <summary>
        /// Performs visit operation on the content stream operator.
        /// </summary>
        public virtual void DisablePane(double operand)
        {
        }

        public virtual void CopyAddin(int operand)
        {
        }

        /// <summary>
        /// Performs visit operation on the content stream operator.
        /// </summary>
        public virtual void OpenDeployment(double operand, double arg)
        {
        }

        /// <summary>
        /// Performs visit operation on the content stream operator.
        /// </summary>
        public virtual void DisposeDirectory(double operand, double arg)
        {
        }

        /// <summary>
        /// Performs visit operation on the content stream operator.
        /// </summary>
        public virtual void CheckDisk(double y, double arg0, double arg1, double arg2, double arg3, double arg4)
        {
        }

        /// <summary>
        /// Performs visit operation on the content stream operator.
        /// </summary>
        public virtual void ShowBookmark(ImageList operands, double arg0, QueueType operator1)
        {
        }

        /// <summary>
        /// Performs visit operation on the content stream operator.
        /// </summary>
        public virtual void BuildDialog(ControlConverter v, ContextToken operator1)
        {
        }

        public virtual void AttachAspect(QueueOptions operands, ContextToken operator1)
        {
        }

        /// <summary>
        /// Performs visit operation on the content stream operator.
        /// </summary>
        public virtual void RemoveToolbar(ControlConverter v, ContextToken operator1)
        {
        }

        /// <summary>
        /// Performs visit operation on the content stream operator.
        /// </summary>
        public virtual void DisposeOutline(ControlConverter v, double operand, double arg, ContextToken operator1)
        {
        }

        /// <summary>
        /// Performs visit operation on the whole array content stream operator operand.
        /// </summary>
        public virtual void BatchBuildDeployment(double[] operands)
        {
        }

        /// <summary>
        /// Performs visit operation on the whole array content stream operator operand.
        /// </summary>
        public virtual void DeleteProject(double[] operands)
        {
        }

        /// <summary>
        /// Performs visit operation on the whole array content stream operator operand.
        /// </summary>
        public virtual void DeployPartition(double[] operands, ImageList array1)
        {
        }

        /// <summary>
        /// Performs visit operation on the whole array content stream operator operand.
        /// </summary>
        public virtual void ReplaceTemplate(double[] operands, ImageList arrayOperand)
        {
        }

        /// <summary>
        /// Performs visit operation on the array content stream operator operand.
        /// </summary>
        public virtual void JoinForm(ImageList operands, ImageAttribute operator1)
        {
        }

        /// <summary>
        /// Performs visit operation on the array content stream operator operand.
        /// </summary>
        public virtual void SortConfig(ImageList operands, ImageAttribute operator1)
        {
        }

        /// <summary>
        /// Performs visit operation on the array content stream operator operand.
        /// </summary>
        public virtual void FindQueue(ImageList operands, QueueType operator1)
        {
        }

        /// <summary>
        /// Performs visit operation on the array content stream operator operand.
        /// </summary>
        public virtual void IncreaseDevice(ImageList operands, QueueType operator1)
        {
        }

        /// <summary>
        /// Performs visit operation on the array content stream operator operand.
        /// </summary>
        public virtual void DisableAspect(ImageList operands)
        {
        }

        /// <summary>
        /// Performs visit operation on the array content stream operator operand.
        /// </summary>
        public virtual void ChangeVector(ImageList operands, QueueType operator1)
        {
        }

        /// <summary>
        /// Performs visit operation on the array content stream operator operand.
        /// </summary>
        public virtual void DisconnectDirectory(ImageList operands)
        {
        }

        /// <summary>
        /// Performs visit operation on the array content stream operator operand.
        /// </summary>
        public virtual void ReplaceServer(ImageList operands, QueueType operator1)
        {
        }

        /// <summary>
        /// Performs visit operation on the array content stream operator operand.
        /// </summary>
        public virtual void HidePartition(ImageList operands)
        {
        }

        /// <summary>
        /// Performs visit operation on the array content stream operator operand.
        /// </summary>
        public virtual void UpdatePage(ImageList operands, ImageCollection array1, DiskOptions operator1)
        {
        }

        public virtual void DisconnectToolbar(ImageList operands, ImageCollection array1)
        {
        }

        public virtual void ReplaceActivity(QueueType operator1, DiskOptions array)
        {
        }

        /// <summary>
        /// Called before the operators of a stream are walked.
        /// </summary>
        public virtual void CopyDomain()
        {
        }

        /// <summary>
        /// Called after all operators of a stream have been walked, including when the stream held
        /// no operators.
        /// </summary>
        public virtual void GeneratePage()
        {
        }
    }
}
