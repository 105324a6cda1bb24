namespace MivaFen.Inspector
{
    internal class ActivatorManager : ServerEventArgs
    {
        public ActivatorManager()
        {
        }

        internal static ServerEventArgs QuotePackage(System.IO.Stream lineAvailable, DockingPaneInfo managerInitialized, out ushort activeMessage)
        {
            long start = lineAvailable.Position;

            bool ok = true;

            ushort format = ViewCollection.UpdateAddin(lineAvailable, ref ok);
            activeMessage = ViewCollection.UpdateAddin(lineAvailable, ref ok);
            uint offset = ViewCollection.ReplaceTreeNode(lineAvailable, ref ok);

            lineAvailable.Seek(start + offset, System.IO.SeekOrigin.Begin);

            ushort lookupType = activeMessage;
            switch (lookupType)
            {
                case ComponentLoader.lineAvailable:
                    return SingleAdjustment.QuotePackage(lineAvailable);

                case ComponentLoader.managerInitialized:
                    return PairAdjustment.QuotePackage(lineAvailable);

                case ComponentLoader.activeMessage:
                    return ContextOptions.QuotePackage(lineAvailable);

                case ComponentLoader.lastPropStore:
                    return AssistantTree.QuotePackage(lineAvailable);

                case ComponentLoader.childVariable:
                    return ServerManager.QuotePackage(lineAvailable);

                case ComponentLoader.messageCollection:
                    return ConditionConverter.QuotePackage(lineAvailable);

                case ComponentLoader.activeManager:
                    return PartitionEventArgs.QuotePackage(lineAvailable, null);

                case ComponentLoader.addressAvailable:
                    return ReferenceConverter.QuotePackage(lineAvailable, null);
            }

            return null;
        }

        public override string ToString()
        {
            return QuickConverterDevice.ToggleMenu(DispatcherValues.ReadTheir);
        }
    }

    internal class DiskLayout : DeploymentCollection
    {
        private ServerEventArgs[] sessionInitialized;

        internal DiskLayout()
        {
        }

        internal ServerEventArgs[] ResolveConfig
        {
            get
            {
                return this.sessionInitialized;
            }
        }

        internal static DiskLayout QuotePackage(System.IO.Stream lineAvailable, int managerInitialized, DockingPaneInfo activeMessage)
        {
            long start = lineAvailable.Position;
            DiskLayout result = new DiskLayout();

            if (managerInitialized > 0)
            {
                result.BatchBuild = (start + managerInitialized) > lineAvailable.Length;
            }

            DeploymentCollection.DeployStub(result, lineAvailable);

            ushort extensionType = 0;
            result.sessionInitialized = new ServerEventArgs[result.messageInstance.Length];

            for (int i = 0; i < result.messageInstance.Length; i++)
            {
                lineAvailable.Seek(start + result.messageInstance[i], System.IO.SeekOrigin.Begin);

                ushort lookupType = result.lastManager;
                switch (lookupType)
                {
                    case ComponentLoader.lineAvailable:
                        result.sessionInitialized[i] = SingleAdjustment.QuotePackage(lineAvailable);
                        break;

                    case ComponentLoader.managerInitialized:
                        result.sessionInitialized[i] = PairAdjustment.QuotePackage(lineAvailable);
                        break;

                    case ComponentLoader.activeMessage:
                        result.sessionInitialized[i] = ContextOptions.QuotePackage(lineAvailable);
                        break;

                    case ComponentLoader.lastPropStore:
                        result.sessionInitialized[i] = AssistantTree.QuotePackage(lineAvailable);
                        break;

                    case ComponentLoader.childVariable:
                        result.sessionInitialized[i] = ServerManager.QuotePackage(lineAvailable);
                        break;

                    case ComponentLoader.messageCollection:
                        result.sessionInitialized[i] = ConditionConverter.QuotePackage(lineAvailable);
                        break;

                    case ComponentLoader.activeManager:
                        result.sessionInitialized[i] = PartitionEventArgs.QuotePackage(lineAvailable, null);
                        break;

                    case ComponentLoader.addressAvailable:
                        result.sessionInitialized[i] = ReferenceConverter.QuotePackage(lineAvailable, null);
                        break;

                    case ComponentLoader.lockMap:
                        result.sessionInitialized[i] = ActivatorManager.QuotePackage(lineAvailable, activeMessage, out extensionType);
                        break;
                }

                if (result.sessionInitialized[i] != null)
                {
                    result.sessionInitialized[i].HideAssistant = result.lastManager == ComponentLoader.lockMap ? extensionType : result.lastManager;
                }
            }

            return result;
        }

        internal override bool RebuildToolbox()
        {
            return true;
        }

        internal override bool ReplaceStream(int lineAvailable)
        {
            bool found = false;

            for (int i = 0; i < sessionInitialized.Length; i++)
            {
                found = sessionInitialized[i] != null && sessionInitialized[i].ReplaceStream(lineAvailable);

                if (found)
                {
                    break;
                }
            }

            return found;
        }

        public override string ToString()
        {
            string text = QuickConverterDevice.ToggleMenu(DispatcherValues.BuildRight);
            return text;
        }
    }

    internal class ComponentLoader
    {
        internal const ushort lineAvailable = 1;
        internal const ushort managerInitialized = 2;
        internal const ushort activeMessage = 3;
        internal const ushort lastPropStore = 4;
        internal const ushort childVariable = 5;
        internal const ushort messageCollection = 6;
        internal const ushort activeManager = 7;
        internal const ushort addressAvailable = 8;
        internal const ushort lockMap = 9;
    }

    internal class DeploymentToken : ViewCollection
    {
        public DeploymentToken()
        {
        }

        internal static CommandStream[] QuotePackage(System.IO.Stream lineAvailable)
        {
            CommandStream[] records = null;

            bool ok = true;
            uint start = (uint)lineAvailable.Position;

            ushort count = ViewCollection.UpdateAddin(lineAvailable, ref ok);

            records = new CommandStream[count];

            for (ushort i = 0; i < count; i++)
            {
                records[i] = CommandStream.QuotePackage(lineAvailable, start);
            }

            return records;
        }
    }

    internal class CommandStream : ViewCollection
    {
        private int queryCollection;
        private StoreDictionary windowCache;

        public CommandStream()
        {
        }

        internal int InsertQueue
        {
            get
            {
                return this.queryCollection;
            }
        }

        internal StoreDictionary EnableStream
        {
            get
            {
                return this.windowCache;
            }
        }

        internal static CommandStream QuotePackage(System.IO.Stream lineAvailable, uint managerInitialized)
        {
            CommandStream result = new CommandStream();

            result.queryCollection = ViewCollection.UpdateAddin(lineAvailable, ref result.uriToken);
            ushort anchorOffset = ViewCollection.UpdateAddin(lineAvailable, ref result.uriToken);

            if (anchorOffset > 0)
            {
                long position = lineAvailable.Position;

                lineAvailable.Seek(managerInitialized + anchorOffset, System.IO.SeekOrigin.Begin);
                result.windowCache = StoreDictionary.QuotePackage(lineAvailable);

                lineAvailable.Position = position;
            }

            return result;
        }
    }

    internal class AssistantTree : ServerEventArgs
    {
        protected ushort lastQuery;
        private PathAttribute containerHeader;
        private PathAttribute lineCollection;
        private int nextReason;
        private CommandStream[] firstNode;
        private StoreDictionary[][] urlEnabled;

        public AssistantTree()
        {
        }

        internal ushort AddWindow
        {
            get
            {
                return this.lastQuery;
            }

            set
            {
                this.lastQuery = value;
            }
        }

        internal PathAttribute SearchSolution
        {
            get
            {
                return this.containerHeader;
            }
        }

        internal PathAttribute ToggleMenuItem
        {
            get
            {
                return this.lineCollection;
            }
        }

        internal int ConnectPlugin
        {
            get
            {
                return this.nextReason;
            }
        }

        internal CommandStream[] SelectPage
        {
            get
            {
                return this.firstNode;
            }
        }

        internal StoreDictionary[][] SortPath
        {
            get
            {
                return this.urlEnabled;
            }
        }

        internal static AssistantTree QuotePackage(System.IO.Stream lineAvailable)
        {
            long start = lineAvailable.Position;
            AssistantTree result = new AssistantTree();

            result.lastQuery = ViewCollection.UpdateAddin(lineAvailable, ref result.uriToken);
            ushort markCoverageOffset = ViewCollection.UpdateAddin(lineAvailable, ref result.uriToken);
            ushort baseCoverageOffset = ViewCollection.UpdateAddin(lineAvailable, ref result.uriToken);
            result.nextReason = ViewCollection.UpdateAddin(lineAvailable, ref result.uriToken);
            ushort markArrayOffset = ViewCollection.UpdateAddin(lineAvailable, ref result.uriToken);
            ushort baseArrayOffset = ViewCollection.UpdateAddin(lineAvailable, ref result.uriToken);

            if (markCoverageOffset > 0)
            {
                lineAvailable.Seek(start + markCoverageOffset, System.IO.SeekOrigin.Begin);
                result.containerHeader = PathAttribute.QuotePackage(lineAvailable);
            }

            if (baseCoverageOffset > 0)
            {
                lineAvailable.Seek(start + baseCoverageOffset, System.IO.SeekOrigin.Begin);
                result.lineCollection = PathAttribute.QuotePackage(lineAvailable);
            }

            if (markArrayOffset > 0)
            {
                lineAvailable.Seek(start + markArrayOffset, System.IO.SeekOrigin.Begin);
                result.firstNode = DeploymentToken.QuotePackage(lineAvailable);
            }

            if (baseArrayOffset > 0)
            {
                lineAvailable.Seek(start + baseArrayOffset, System.IO.SeekOrigin.Begin);

                ushort baseCount = ViewCollection.UpdateAddin(lineAvailable, ref result.uriToken);

                if ((long)baseCount * result.nextReason * 2 > lineAvailable.Length - lineAvailable.Position)
                {
                    result.uriToken = false;
                    baseCount = 0;
                }

                ushort[] anchorOffsets = new ushort[baseCount * result.nextReason];
                ViewCollection.ReplaceVector(lineAvailable, anchorOffsets, ref result.uriToken);

                result.urlEnabled = new StoreDictionary[baseCount][];

                for (int i = 0; i < baseCount; i++)
                {
                    result.urlEnabled[i] = new StoreDictionary[result.nextReason];

                    for (int j = 0; j < result.nextReason; j++)
                    {
                        if (anchorOffsets[i * result.nextReason + j] > 0)
                        {
                            lineAvailable.Seek(start + baseArrayOffset + anchorOffsets[i * result.nextReason + j], System.IO.SeekOrigin.Begin);
                            result.urlEnabled[i][j] = StoreDictionary.QuotePackage(lineAvailable);
                        }
                    }
                }
            }

            return result;
        }

        internal StoreDictionary SearchSymbol(int lineAvailable, int managerInitialized)
        {
            StoreDictionary anchor = null;

            if (lineAvailable < this.urlEnabled.Length && this.urlEnabled[lineAvailable] != null && managerInitialized < this.urlEnabled[lineAvailable].Length)
            {
                anchor = this.urlEnabled[lineAvailable][managerInitialized];
            }

            return anchor;
        }

        internal override bool ReplaceStream(int lineAvailable)
        {
            return this.containerHeader != null && this.containerHeader.ReplaceStream(lineAvailable);
        }

        public override string ToString()
        {
            return QuickConverterDevice.ToggleMenu(DispatcherValues.OfEarly);
        }
    }

    internal class ServerManager : ServerEventArgs
    {
        protected ushort lastQuery;
        protected int nextReason;
        private PathAttribute containerHeader;
        private PathAttribute colorHeader;
        private CommandStream[] firstNode;
        private StoreDictionary[][][] namesToken;

        public ServerManager()
        {
        }

        internal ushort AddWindow
        {
            get
            {
                return this.lastQuery;
            }

            set
            {
                this.lastQuery = value;
            }
        }

        internal int ConnectPlugin
        {
            get
            {
                return this.nextReason;
            }

            set
            {
                this.nextReason = value;
            }
        }

        internal PathAttribute SearchSolution
        {
            get
            {
                return this.containerHeader;
            }
        }

        internal PathAttribute JoinConfig
        {
            get
            {
                return this.colorHeader;
            }
        }

        internal CommandStream[] SelectPage
        {
            get
            {
                return this.firstNode;
            }
        }

        internal StoreDictionary[][][] PrintDrive
        {
            get
            {
                return this.namesToken;
            }
        }

        internal static ServerManager QuotePackage(System.IO.Stream lineAvailable)
        {
            long start = lineAvailable.Position;
            ServerManager result = new ServerManager();

            result.lastQuery = ViewCollection.UpdateAddin(lineAvailable, ref result.uriToken);
            ushort markCoverageOffset = ViewCollection.UpdateAddin(lineAvailable, ref result.uriToken);
            ushort ligatureCoverageOffset = ViewCollection.UpdateAddin(lineAvailable, ref result.uriToken);
            result.nextReason = ViewCollection.UpdateAddin(lineAvailable, ref result.uriToken);
            ushort markArrayOffset = ViewCollection.UpdateAddin(lineAvailable, ref result.uriToken);
            ushort ligatureArrayOffset = ViewCollection.UpdateAddin(lineAvailable, ref result.uriToken);

            if (markCoverageOffset > 0)
            {
                lineAvailable.Seek(start + markCoverageOffset, System.IO.SeekOrigin.Begin);
                result.containerHeader = PathAttribute.QuotePackage(lineAvailable);
            }

            if (ligatureCoverageOffset > 0)
            {
                lineAvailable.Seek(start + ligatureCoverageOffset, System.IO.SeekOrigin.Begin);
                result.colorHeader = PathAttribute.QuotePackage(lineAvailable);
            }

            if (markArrayOffset > 0)
            {
                lineAvailable.Seek(start + markArrayOffset, System.IO.SeekOrigin.Begin);
                result.firstNode = DeploymentToken.QuotePackage(lineAvailable);
            }

            if (ligatureArrayOffset > 0)
            {
                lineAvailable.Seek(start + ligatureArrayOffset, System.IO.SeekOrigin.Begin);
                ushort ligatureCount = ViewCollection.UpdateAddin(lineAvailable, ref result.uriToken);

                ushort[] attachOffsets = new ushort[ligatureCount];
                ViewCollection.ReplaceVector(lineAvailable, attachOffsets, ref result.uriToken);

                result.namesToken = new StoreDictionary[ligatureCount][][];
                for (int i = 0; i < ligatureCount; i++)
                {
                    lineAvailable.Seek(start + ligatureArrayOffset + attachOffsets[i], System.IO.SeekOrigin.Begin);
                    ushort componentCount = ViewCollection.UpdateAddin(lineAvailable, ref result.uriToken);

                    if ((long)componentCount * result.nextReason * 2 > lineAvailable.Length - lineAvailable.Position)
                    {
                        result.uriToken = false;
                        componentCount = 0;
                    }

                    result.namesToken[i] = new StoreDictionary[componentCount][];

                    ushort[] anchorOffsets = new ushort[componentCount * result.nextReason];
                    ViewCollection.ReplaceVector(lineAvailable, anchorOffsets, ref result.uriToken);

                    for (int j = 0; j < componentCount; j++)
                    {
                        result.namesToken[i][j] = new StoreDictionary[result.nextReason];

                        for (int k = 0; k < result.nextReason; k++)
                        {
                            if (anchorOffsets[j * result.nextReason + k] > 0)
                            {
                                lineAvailable.Seek(start + ligatureArrayOffset + attachOffsets[i] + anchorOffsets[j * result.nextReason + k], System.IO.SeekOrigin.Begin);
                                result.namesToken[i][j][k] = StoreDictionary.QuotePackage(lineAvailable);
                            }
                        }
                    }
                }
            }

            return result;
        }

        internal StoreDictionary DeployControl(int lineAvailable, int managerInitialized, int activeMessage)
        {
            StoreDictionary anchor = null;
            if (lineAvailable < this.namesToken.Length)
            {
                if (managerInitialized < this.namesToken[lineAvailable].Length && this.namesToken[lineAvailable][managerInitialized] != null && activeMessage < this.namesToken[lineAvailable][managerInitialized].Length)
                {
                    anchor = namesToken[lineAvailable][managerInitialized][activeMessage];
                }
            }

            return anchor;
        }

        internal override bool ReplaceStream(int lineAvailable)
        {
            return containerHeader != null && containerHeader.ReplaceStream(lineAvailable);
        }

        public override string ToString()
        {
            return QuickConverterDevice.ToggleMenu(DispatcherValues.AsOddly);
        }
    }

    internal class ConditionConverter : ServerEventArgs
    {
        protected ushort lastQuery;
        private PathAttribute categoryHeader;
        private PathAttribute wrapperToken;
        private CommandStream[] currentHandler;
        private StoreDictionary[][] pathPosition;

        public ConditionConverter()
        {
        }

        internal ushort AddWindow
        {
            get
            {
                return this.lastQuery;
            }

            set
            {
                this.lastQuery = value;
            }
        }

        internal PathAttribute DeployTextFile
        {
            get
            {
                return this.categoryHeader;
            }
        }

        internal PathAttribute OrderSymbol
        {
            get
            {
                return this.wrapperToken;
            }
        }

        internal CommandStream[] SelectStub
        {
            get
            {
                return this.currentHandler;
            }
        }

        internal StoreDictionary[][] UnregisterFile
        {
            get
            {
                return this.pathPosition;
            }
        }

        internal static ConditionConverter QuotePackage(System.IO.Stream lineAvailable)
        {
            long start = lineAvailable.Position;
            ConditionConverter result = new ConditionConverter();

            result.lastQuery = ViewCollection.UpdateAddin(lineAvailable, ref result.uriToken);
            ushort firstCoverageOffset = ViewCollection.UpdateAddin(lineAvailable, ref result.uriToken);
            ushort secondCoverageOffset = ViewCollection.UpdateAddin(lineAvailable, ref result.uriToken);
            ushort classCount = ViewCollection.UpdateAddin(lineAvailable, ref result.uriToken);
            ushort firstArrayOffset = ViewCollection.UpdateAddin(lineAvailable, ref result.uriToken);
            ushort secondArrayOffset = ViewCollection.UpdateAddin(lineAvailable, ref result.uriToken);

            if (firstCoverageOffset > 0)
            {
                lineAvailable.Seek(start + firstCoverageOffset, System.IO.SeekOrigin.Begin);
                result.categoryHeader = PathAttribute.QuotePackage(lineAvailable);
            }

            if (secondCoverageOffset > 0)
            {
                lineAvailable.Seek(start + secondCoverageOffset, System.IO.SeekOrigin.Begin);
                result.wrapperToken = PathAttribute.QuotePackage(lineAvailable);
            }

            if (firstArrayOffset > 0)
            {
                lineAvailable.Seek(start + firstArrayOffset, System.IO.SeekOrigin.Begin);
                result.currentHandler = DeploymentToken.QuotePackage(lineAvailable);
            }

            if (secondArrayOffset > 0)
            {
                lineAvailable.Seek(start + secondArrayOffset, System.IO.SeekOrigin.Begin);
                ushort recordCount = ViewCollection.UpdateAddin(lineAvailable, ref result.uriToken);

                if ((long)recordCount * classCount * 2 > lineAvailable.Length - lineAvailable.Position)
                {
                    result.uriToken = false;
                    recordCount = 0;
                }

                ushort[] anchorOffsets = new ushort[recordCount * classCount];
                ViewCollection.ReplaceVector(lineAvailable, anchorOffsets, ref result.uriToken);

                result.pathPosition = new StoreDictionary[recordCount][];

                for (int i = 0; i < recordCount; i++)
                {
                    result.pathPosition[i] = new StoreDictionary[classCount];

                    for (int j = 0; j < classCount; j++)
                    {
                        if (anchorOffsets[i * classCount + j] > 0)
                        {
                            lineAvailable.Seek(start + secondArrayOffset + anchorOffsets[i * classCount + j], System.IO.SeekOrigin.Begin);
                            result.pathPosition[i][j] = StoreDictionary.QuotePackage(lineAvailable);
                        }
                    }
                }
            }

            return result;
        }

        internal StoreDictionary GenerateToolbar(int lineAvailable, int managerInitialized)
        {
            StoreDictionary anchor = null;

            if (lineAvailable < this.pathPosition.Length && this.pathPosition[lineAvailable] != null && managerInitialized < this.pathPosition[lineAvailable].Length)
            {
                anchor = this.pathPosition[lineAvailable][managerInitialized];
            }

            return anchor;
        }

        internal override bool ReplaceStream(int lineAvailable)
        {
            return categoryHeader != null && categoryHeader.ReplaceStream(lineAvailable);
        }

        public override string ToString()
        {
            return QuickConverterDevice.ToggleMenu(DispatcherValues.StubResource);
        }
    }

    internal class PairAdjustment : ServerEventArgs
    {
        protected ushort lastQuery;
        protected short versionCount;
        protected short generatorPosition;
        protected PathAttribute logInitialized;

        public PairAdjustment()
        {
        }

        internal ushort AddWindow
        {
            get
            {
                return this.lastQuery;
            }

            set
            {
                this.lastQuery = value;
            }
        }

        internal static PairAdjustment QuotePackage(System.IO.Stream lineAvailable)
        {
            PairAdjustment result = null;
            bool ok = true;
            ushort format = ViewCollection.UpdateAddin(lineAvailable, ref ok);

            if (ok)
            {
                lineAvailable.Seek(-2, System.IO.SeekOrigin.Current);

                switch (format)
                {
                    case 1:
                        result = PackageDesigner.RebuildDevice(lineAvailable);
                        break;

                    case 2:
                        result = CommandType.UnregisterDomain(lineAvailable);
                        break;
                }
            }

            return result;
        }

        internal override bool ReplaceStream(int lineAvailable)
        {
            return logInitialized != null && logInitialized.ReplaceStream(lineAvailable);
        }

        internal int ReducePage(int lineAvailable)
        {
            return logInitialized.UncheckDockingPane(lineAvailable);
        }
    }

    internal class PackageDesigner : PairAdjustment
    {
        private ConfigDictionary[][] idHeader;

        internal PackageDesigner()
        {
        }

        internal ConfigDictionary[][] SearchMemory
        {
            get
            {
                return this.idHeader;
            }
        }

        internal static PackageDesigner RebuildDevice(System.IO.Stream lineAvailable)
        {
            long start = lineAvailable.Position;
            PackageDesigner result = new PackageDesigner();

            result.lastQuery = ViewCollection.UpdateAddin(lineAvailable, ref result.uriToken);
            ushort coverageOffset = ViewCollection.UpdateAddin(lineAvailable, ref result.uriToken);
            result.versionCount = ViewCollection.ShowNetwork(lineAvailable, ref result.uriToken);
            result.generatorPosition = ViewCollection.ShowNetwork(lineAvailable, ref result.uriToken);

            ushort pairSetCount = ViewCollection.UpdateAddin(lineAvailable, ref result.uriToken);
            ushort[] pairSetOffsets = new ushort[pairSetCount];
            ViewCollection.ReplaceVector(lineAvailable, pairSetOffsets, ref result.uriToken);

            result.idHeader = new ConfigDictionary[pairSetCount][];

            for (int i = 0; i < pairSetCount; i++)
            {
                lineAvailable.Seek(start + pairSetOffsets[i], System.IO.SeekOrigin.Begin);
                ushort pairCount = ViewCollection.UpdateAddin(lineAvailable, ref result.uriToken);

                result.idHeader[i] = new ConfigDictionary[pairCount];

                for (int j = 0; j < pairCount; j++)
                {
                    result.idHeader[i][j] = ConfigDictionary.QuotePackage(lineAvailable, true, result.versionCount, result.generatorPosition);
                }
            }

            if (coverageOffset > 0)
            {
                lineAvailable.Seek(start + coverageOffset, System.IO.SeekOrigin.Begin);

                result.logInitialized = PathAttribute.QuotePackage(lineAvailable);
            }

            return result;
        }

        public override string ToString()
        {
            return QuickConverterDevice.ToggleMenu(DispatcherValues.InsertLocate);
        }
    }

    internal class CommandType : PairAdjustment
    {
        private DialogContext nextUri;
        private DialogContext rootReason;
        private ConfigDictionary[][] sessionAvailable;

        internal CommandType()
        {
        }

        internal DialogContext RegisterOptions
        {
            get
            {
                return this.nextUri;
            }
        }

        internal DialogContext CloneAspect
        {
            get
            {
                return this.rootReason;
            }
        }

        internal ConfigDictionary[][] TestNode
        {
            get
            {
                return this.sessionAvailable;
            }
        }

        internal static CommandType UnregisterDomain(System.IO.Stream lineAvailable)
        {
            long start = lineAvailable.Position;
            CommandType result = new CommandType();

            result.lastQuery = ViewCollection.UpdateAddin(lineAvailable, ref result.uriToken);
            ushort coverageOffset = ViewCollection.UpdateAddin(lineAvailable, ref result.uriToken);
            result.versionCount = ViewCollection.ShowNetwork(lineAvailable, ref result.uriToken);
            result.generatorPosition = ViewCollection.ShowNetwork(lineAvailable, ref result.uriToken);
            ushort firstClassDefOffset = ViewCollection.UpdateAddin(lineAvailable, ref result.uriToken);
            ushort secondClassDefOffset = ViewCollection.UpdateAddin(lineAvailable, ref result.uriToken);
            ushort firstClassCount = ViewCollection.UpdateAddin(lineAvailable, ref result.uriToken);
            ushort secondClassCount = ViewCollection.UpdateAddin(lineAvailable, ref result.uriToken);

            result.sessionAvailable = new ConfigDictionary[firstClassCount][];

            for (int i = 0; i < firstClassCount; i++)
            {
                result.sessionAvailable[i] = new ConfigDictionary[secondClassCount];

                for (int j = 0; j < secondClassCount; j++)
                {
                    result.sessionAvailable[i][j] = ConfigDictionary.QuotePackage(lineAvailable, false, result.versionCount, result.generatorPosition);
                }
            }

            if (coverageOffset > 0)
            {
                lineAvailable.Seek(start + coverageOffset, System.IO.SeekOrigin.Begin);
                result.logInitialized = PathAttribute.QuotePackage(lineAvailable);
            }

            if (firstClassDefOffset > 0)
            {
                lineAvailable.Seek(start + firstClassDefOffset, System.IO.SeekOrigin.Begin);
                result.nextUri = DialogContext.QuotePackage(lineAvailable);
            }

            if (secondClassDefOffset > 0)
            {
                lineAvailable.Seek(start + secondClassDefOffset, System.IO.SeekOrigin.Begin);
                result.rootReason = DialogContext.QuotePackage(lineAvailable);
            }

            return result;
        }

        public override string ToString()
        {
            return QuickConverterDevice.ToggleMenu(DispatcherValues.DrivePack);
        }
    }

    internal class ConfigDictionary : ViewCollection
    {
        private ushort reasonAvailable;
        private ContextDesigner wrapperInitialized;
        private ContextDesigner namesList;

        public ConfigDictionary()
        {
        }

        internal ushort CleanConfig
        {
            get
            {
                return this.reasonAvailable;
            }
        }

        internal ContextDesigner CopyTreeNode
        {
            get
            {
                return this.wrapperInitialized;
            }
        }

        internal ContextDesigner UpdateDomain
        {
            get
            {
                return this.namesList;
            }
        }

        internal static ConfigDictionary QuotePackage(System.IO.Stream lineAvailable, bool managerInitialized, short activeMessage, short lastPropStore)
        {
            ConfigDictionary result = new ConfigDictionary();

            if (managerInitialized)
            {
                result.reasonAvailable = ViewCollection.UpdateAddin(lineAvailable, ref result.uriToken);
            }

            if (activeMessage != 0)
            {
                result.wrapperInitialized = ContextDesigner.DisconnectActivity(lineAvailable, activeMessage);
            }

            if (lastPropStore != 0)
            {
                result.namesList = ContextDesigner.DisconnectActivity(lineAvailable, lastPropStore);
            }

            return result;
        }
    }
}
