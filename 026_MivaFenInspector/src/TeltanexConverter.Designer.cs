namespace MivaFen.Inspector
{
    using System;

    public class TeltanexConverter : ResourceSite
    {
        private ActivatorOptions rootWindow;

        private ConfigDesigner lineAvailable;

        internal TeltanexConverter(AddinHelper lineAvailable)
        {
            logHeader = lineAvailable;
            string name = lineAvailable.CleanPackage(IconConverterContextEditor.NavigateXmlFile(92642), (string)null);
            if (name == IconConverterContextEditor.NavigateXmlFile(30656))
            {
                this.lineAvailable = (ConfigDesigner)PaneManagerContextEditor.SaveLine(1350254);
            }
            else
            {
                if (name == IconConverterContextEditor.NavigateXmlFile(93749))
                {
                    this.lineAvailable = (ConfigDesigner)PaneManagerContextEditor.SaveLine(1350258);
                }
                else
                {
                    if (name == IconConverterContextEditor.NavigateXmlFile(93780))
                    {
                        this.lineAvailable = (ConfigDesigner)PaneManagerContextEditor.SaveLine(1350262);
                    }
                    else
                    {
                        if (name == IconConverterContextEditor.NavigateXmlFile(93817))
                        {
                            this.lineAvailable = (ConfigDesigner)PaneManagerContextEditor.SaveLine(1350266);
                        }
                        else
                        {
                            if (name == IconConverterContextEditor.NavigateXmlFile(93862))
                            {
                                this.lineAvailable = (ConfigDesigner)PaneManagerContextEditor.SaveLine(1350270);
                            }
                            else
                            {
                                if (name == IconConverterContextEditor.NavigateXmlFile(93887))
                                {
                                    this.lineAvailable = (ConfigDesigner)PaneManagerContextEditor.SaveLine(1350274);
                                }
                                else
                                {
                                    if (name == IconConverterContextEditor.NavigateXmlFile(93910))
                                    {
                                        this.lineAvailable = (ConfigDesigner)PaneManagerContextEditor.SaveLine(1350278);
                                    }
                                    else
                                    {
                                        if (name == IconConverterContextEditor.NavigateXmlFile(93937))
                                        {
                                            this.lineAvailable = (ConfigDesigner)PaneManagerContextEditor.SaveLine(1350282);
                                        }
                                        else
                                        {
                                            if (name == IconConverterContextEditor.NavigateXmlFile(30718))
                                            {
                                                this.lineAvailable = (ConfigDesigner)PaneManagerContextEditor.SaveLine(1350286);
                                            }
                                            else
                                            {
                                                if (name == IconConverterContextEditor.NavigateXmlFile(93972))
                                                {
                                                    this.lineAvailable = (ConfigDesigner)PaneManagerContextEditor.SaveLine(1350290);
                                                }
                                                else
                                                {
                                                    if (name == IconConverterContextEditor.NavigateXmlFile(93999))
                                                    {
                                                        this.lineAvailable = (ConfigDesigner)PaneManagerContextEditor.SaveLine(1350294);
                                                    }
                                                    else
                                                    {
                                                        if (name == IconConverterContextEditor.NavigateXmlFile(94032))
                                                        {
                                                            this.lineAvailable = (ConfigDesigner)PaneManagerContextEditor.SaveLine(1350298);
                                                        }
                                                        else
                                                        {
                                                            if (name == IconConverterContextEditor.NavigateXmlFile(32669))
                                                            {
                                                                this.lineAvailable = (ConfigDesigner)PaneManagerContextEditor.SaveLine(1350302);
                                                            }
                                                            else
                                                            {
                                                                if (name == IconConverterContextEditor.NavigateXmlFile(41197))
                                                                {
                                                                    this.lineAvailable = (ConfigDesigner)PaneManagerContextEditor.SaveLine(1350306);
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            QuoteComponent();
        }

        public TeltanexConverter() : this((ConfigDesigner)PaneManagerContextEditor.SaveLine(1350310), PaneManagerContextEditor.AttachDrive(1350314))
        {
        }

        public TeltanexConverter(ConfigDesigner lineAvailable, double managerInitialized)
        {
            SaveEmulator = managerInitialized;
            this.lineAvailable = lineAvailable;
            FindIcon = PaneManagerContextEditor.SaveLine(1350322) != 0;
            ProcessControl = PaneManagerContextEditor.SaveLine(1350326) != 0;
            logHeader = LoadReference();
        }

        public TeltanexConverter(TeltanexConverter lineAvailable)
        {
            SaveEmulator = lineAvailable.SaveEmulator;
            this.lineAvailable = lineAvailable.SortRegistry;
            SelectProcess = lineAvailable.SelectProcess;
            ShowConnection = lineAvailable.ShowConnection;
            FindIcon = lineAvailable.FindIcon;
            ProcessControl = lineAvailable.ProcessControl;
            logHeader = LoadReference();
        }

        public ConfigDesigner SortRegistry
        {
            get
            {
                return lineAvailable;
            }

            set
            {
                if ((lineAvailable == value ? 1 : 0) == PaneManagerContextEditor.SaveLine(1350018))
                {
                    lineAvailable = value;
                    logHeader = LoadReference();
                }
            }
        }

        public override bool ShowConnection
        {
            get
            {
                bool result = PaneManagerContextEditor.SaveLine(1350022) != 0;
                switch (lineAvailable)
                {
                    case ConfigDesigner.lineAvailable:
                    case ConfigDesigner.activeMessage:
                    case ConfigDesigner.childVariable:
                    case ConfigDesigner.activeManager:
                    case ConfigDesigner.lockMap:
                    case ConfigDesigner.currentName:
                    case ConfigDesigner.childAddress:
                    case ConfigDesigner.logHeader:
                        result = PaneManagerContextEditor.SaveLine(1350026) != 0;
                        break;
                }

                return result;
            }

            set
            {
                base.ShowConnection = value;
                ConfigDesigner target = lineAvailable;
                switch (lineAvailable)
                {
                    case ConfigDesigner.lineAvailable:
                        if (value)
                        {
                            target = (ConfigDesigner)PaneManagerContextEditor.SaveLine(1350030);
                        }

                        break;
                    case ConfigDesigner.managerInitialized:
                        if ((value ? 1 : 0) == PaneManagerContextEditor.SaveLine(1350034))
                        {
                            target = (ConfigDesigner)PaneManagerContextEditor.SaveLine(1350038);
                        }

                        break;
                    case ConfigDesigner.activeMessage:
                        if (value)
                        {
                            target = (ConfigDesigner)PaneManagerContextEditor.SaveLine(1350042);
                        }

                        break;
                    case ConfigDesigner.lastPropStore:
                        if ((value ? 1 : 0) == PaneManagerContextEditor.SaveLine(1350046))
                        {
                            target = (ConfigDesigner)PaneManagerContextEditor.SaveLine(1350050);
                        }

                        break;
                    case ConfigDesigner.lockMap:
                        if (value)
                        {
                            target = (ConfigDesigner)PaneManagerContextEditor.SaveLine(1350054);
                        }

                        break;
                    case ConfigDesigner.rootUri:
                        if ((value ? 1 : 0) == PaneManagerContextEditor.SaveLine(1350058))
                        {
                            target = (ConfigDesigner)PaneManagerContextEditor.SaveLine(1350062);
                        }

                        break;
                    case ConfigDesigner.currentName:
                        if (value)
                        {
                            target = (ConfigDesigner)PaneManagerContextEditor.SaveLine(1350066);
                        }

                        break;
                    case ConfigDesigner.categoryEnabled:
                        if ((value ? 1 : 0) == PaneManagerContextEditor.SaveLine(1350070))
                        {
                            target = (ConfigDesigner)PaneManagerContextEditor.SaveLine(1350074);
                        }

                        break;
                    case ConfigDesigner.childVariable:
                        if (value)
                        {
                            target = (ConfigDesigner)PaneManagerContextEditor.SaveLine(1350078);
                        }

                        break;
                    case ConfigDesigner.messageCollection:
                        if ((value ? 1 : 0) == PaneManagerContextEditor.SaveLine(1350082))
                        {
                            target = (ConfigDesigner)PaneManagerContextEditor.SaveLine(1350086);
                        }

                        break;
                    case ConfigDesigner.activeManager:
                        if (value)
                        {
                            target = (ConfigDesigner)PaneManagerContextEditor.SaveLine(1350090);
                        }

                        break;
                    case ConfigDesigner.addressAvailable:
                        if ((value ? 1 : 0) == PaneManagerContextEditor.SaveLine(1350094))
                        {
                            target = (ConfigDesigner)PaneManagerContextEditor.SaveLine(1350098);
                        }

                        break;
                    case ConfigDesigner.childAddress:
                    case ConfigDesigner.logHeader:
                        target = lineAvailable;
                        break;
                }

                if ((target == lineAvailable ? 1 : 0) == PaneManagerContextEditor.SaveLine(1350102))
                {
                    SortRegistry = target;
                }
            }
        }

        public override bool SelectProcess
        {
            get
            {
                bool result = PaneManagerContextEditor.SaveLine(1350106) != 0;
                switch (lineAvailable)
                {
                    case ConfigDesigner.lineAvailable:
                    case ConfigDesigner.managerInitialized:
                    case ConfigDesigner.childVariable:
                    case ConfigDesigner.messageCollection:
                    case ConfigDesigner.lockMap:
                    case ConfigDesigner.rootUri:
                    case ConfigDesigner.childAddress:
                    case ConfigDesigner.logHeader:
                        result = PaneManagerContextEditor.SaveLine(1350110) != 0;
                        break;
                }

                return result;
            }

            set
            {
                base.SelectProcess = value;
                ConfigDesigner target = lineAvailable;
                switch (lineAvailable)
                {
                    case ConfigDesigner.lineAvailable:
                        if (value)
                        {
                            target = (ConfigDesigner)PaneManagerContextEditor.SaveLine(1350114);
                        }

                        break;
                    case ConfigDesigner.managerInitialized:
                        if (value)
                        {
                            target = (ConfigDesigner)PaneManagerContextEditor.SaveLine(1350118);
                        }

                        break;
                    case ConfigDesigner.activeMessage:
                        if ((value ? 1 : 0) == PaneManagerContextEditor.SaveLine(1350122))
                        {
                            target = (ConfigDesigner)PaneManagerContextEditor.SaveLine(1350126);
                        }

                        break;
                    case ConfigDesigner.lastPropStore:
                        if ((value ? 1 : 0) == PaneManagerContextEditor.SaveLine(1350130))
                        {
                            target = (ConfigDesigner)PaneManagerContextEditor.SaveLine(1350134);
                        }

                        break;
                    case ConfigDesigner.lockMap:
                        if (value)
                        {
                            target = (ConfigDesigner)PaneManagerContextEditor.SaveLine(1350138);
                        }

                        break;
                    case ConfigDesigner.rootUri:
                        if (value)
                        {
                            target = (ConfigDesigner)PaneManagerContextEditor.SaveLine(1350142);
                        }

                        break;
                    case ConfigDesigner.currentName:
                        if ((value ? 1 : 0) == PaneManagerContextEditor.SaveLine(1350146))
                        {
                            target = (ConfigDesigner)PaneManagerContextEditor.SaveLine(1350150);
                        }

                        break;
                    case ConfigDesigner.categoryEnabled:
                        if ((value ? 1 : 0) == PaneManagerContextEditor.SaveLine(1350154))
                        {
                            target = (ConfigDesigner)PaneManagerContextEditor.SaveLine(1350158);
                        }

                        break;
                    case ConfigDesigner.childVariable:
                        if (value)
                        {
                            target = (ConfigDesigner)PaneManagerContextEditor.SaveLine(1350162);
                        }

                        break;
                    case ConfigDesigner.messageCollection:
                        if (value)
                        {
                            target = (ConfigDesigner)PaneManagerContextEditor.SaveLine(1350166);
                        }

                        break;
                    case ConfigDesigner.activeManager:
                        if ((value ? 1 : 0) == PaneManagerContextEditor.SaveLine(1350170))
                        {
                            target = (ConfigDesigner)PaneManagerContextEditor.SaveLine(1350174);
                        }

                        break;
                    case ConfigDesigner.addressAvailable:
                        if ((value ? 1 : 0) == PaneManagerContextEditor.SaveLine(1350178))
                        {
                            target = (ConfigDesigner)PaneManagerContextEditor.SaveLine(1350182);
                        }

                        break;
                    case ConfigDesigner.childAddress:
                    case ConfigDesigner.logHeader:
                        target = lineAvailable;
                        break;
                }

                if ((target == lineAvailable ? 1 : 0) == PaneManagerContextEditor.SaveLine(1350186))
                {
                    SortRegistry = target;
                }
            }
        }

        public override double CopyMethod(char lineAvailable)
        {
            if (rootWindow == null)
            {
                byte[] codes = TreeNodeQueue.AddAssembly.DetachStore(Convert.ToString(lineAvailable));
                return StandardFontMetrics.widthsByCode[(int)this.lineAvailable][(int)codes[PaneManagerContextEditor.SaveLine(1350190)]];
            }
            else
            {
                return rootWindow.ViewVector(lineAvailable);
            }
        }

        internal override double DisposeGroup
        {
            get
            {
                if (rootWindow == null)
                {
                    return SaveEmulator * StandardFontMetrics.managerEnabled[(int)lineAvailable] / PaneManagerContextEditor.AttachDrive(1350194);
                }
                else
                {
                    return rootWindow.DisposeGroup;
                }
            }
        }

        internal override double SaveAspect
        {
            get
            {
                if (rootWindow == null)
                {
                    return SaveEmulator;
                }
                else
                {
                    return rootWindow.SaveAspect;
                }
            }
        }

        internal override bool OrderComponent
        {
            get
            {
                if (rootWindow == null)
                {
                    return PaneManagerContextEditor.SaveLine(1350202) != 0;
                }
                else
                {
                    return rootWindow.OrderComponent;
                }
            }
        }

        private AspectStack LoadReference()
        {
            AspectStack result = null;
            int index = (int)lineAvailable;
            if (index < PaneManagerContextEditor.SaveLine(1350206))
            {
                result = new AspectStack();
                result[SelectionLoader.categoryHandle] = (OptionsConverter)SelectionLoader.optionsInitialized;
                result[SelectionLoader.messageID] = (OptionsConverter)SelectionLoader.rootData;
                if (index < PaneManagerContextEditor.SaveLine(1350210))
                {
                    result[SelectionLoader.windowID] = (OptionsConverter)SelectionLoader.parentTimer;
                }

                result[SelectionLoader.nextKeywords] = (OptionsConverter)new DriveLoader(StandardFontMetrics.fontNames[index]);
                categoryEnabled = new TreeNodeQueue();
            }
            else
            {
                rootWindow = new ActivatorOptions(lineAvailable, SaveEmulator);
                result = (object)rootWindow.ViewPane as AspectStack;
                categoryEnabled = new RegistryQueue(PaneManagerContextEditor.SaveLine(1350214) != 0);
            }

            QuoteComponent();
            return result;
        }

        private void QuoteComponent()
        {
            if (rootWindow == null)
            {
                int index = (int)lineAvailable;
                string fontName = StandardFontMetrics.fontNames[index].Substring(PaneManagerContextEditor.SaveLine(1350218));
                double[] bounds = StandardFontMetrics.fontBoxes[index];
                double addAssembly = StandardFontMetrics.categorySet[index];
                double copyMethod = StandardFontMetrics.nextWrapper[index];
                double disposeGroup = PaneManagerContextEditor.AttachDrive(1350222);
                double saveAspect = StandardFontMetrics.managerEnabled[index];
                double orderComponent = StandardFontMetrics.idAvailable[index];
                double exitToolbar = PaneManagerContextEditor.AttachDrive(1350230);
                double editBuilder = PaneManagerContextEditor.AttachDrive(1350238);
                double freeView = StandardFontMetrics.rootWindow[index];
                double removeGroup = PaneManagerContextEditor.AttachDrive(1350246);
                childAddress = new AddinProvider(fontName, addAssembly, copyMethod, disposeGroup, saveAspect, orderComponent, exitToolbar, editBuilder, freeView, removeGroup, bounds);
            }
            else
            {
                childAddress = rootWindow.DetachClient;
            }
        }

        internal override byte[] EditBuilder(ServerContext lineAvailable, string managerInitialized, double[] activeMessage, bool lastPropStore)
        {
            byte[] result = null;
            if (rootWindow == null)
            {
                return base.EditBuilder(lineAvailable, managerInitialized, activeMessage, lastPropStore);
            }
            else
            {
                result = rootWindow.EditBuilder(lineAvailable, managerInitialized, activeMessage, lastPropStore);
                return result;
            }
        }
    }
}
