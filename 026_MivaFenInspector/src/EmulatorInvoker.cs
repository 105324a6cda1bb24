/*
 * Builds a font resource object from font metrics, either read from a stream or rebuilt from an
 * existing AddinHelper dictionary. In the stream path the metrics come from
 * FontMetricInformationReader or PageTree's binary parser, LoadConfig turns them into nested
 * AspectStack dictionaries plus a per-code width table in comRegister, and ProcessorCreator then
 * packs values from the stored dictionary into an AddinProvider kept in childAddress. The static
 * factories open files or take streams and differ only in which reader the constructor picks.
 * CopyMethod and DisposeGroup later answer width and metric queries from comRegister and the
 * stored dictionary.
 */
using System.IO;

namespace MivaFen.Inspector
{
    public class EmulatorInvoker : ResourceSite
    {
        /// <summary>
        /// Width per character code, indexed directly by the code; filled by LoadConfig or by the
        /// dictionary constructor and read by CopyMethod.
        /// </summary>
        private double[] comRegister;

        /// <summary>
        /// Constructor
        /// </summary>
        internal EmulatorInvoker(Stream stream, bool inspectMode, Stream informationStream, double obtainedWidth, bool readDefiningFile)
        {
            // Stored first because SaveAspect returns it and DisposeGroup scales by it.
            this.SaveEmulator = obtainedWidth;

            MivaFen.NetCore.Type1FontMetrics ws;
            
            // FontMetricInformationReader is used when inspectMode is true, PageTree's binary
            // header parser otherwise; both yield a Type1FontMetrics.
            if (inspectMode)
            {
                ws = MivaFen.NetCore.FontMetricInformationReader.Read(stream);
            }
            else
            {
                PageTree wc = new PageTree("");
                ws = wc.NavigateXmlFile(stream);
            }

            // The extra stream is passed on only when readDefiningFile is set, so LoadConfig adds
            // no WindowType entry otherwise.
            this.logHeader = this.LoadConfig(ws, readDefiningFile ? informationStream : null);

            // The same TreeNodeQueue.AddAssembly object that CopyMethod uses to turn a character
            // into bytes and that EditBuilder forwards to the base.
            this.categoryEnabled = TreeNodeQueue.AddAssembly;

            // Runs last in both constructors; it reads the stored dictionary and does nothing when
            // the SelectionLoader.log entry is not an AddinHelper.
            this.ProcessorCreator();
        }

        /// <summary>
        /// Constructor
        /// </summary>
        internal EmulatorInvoker(AddinHelper idGlobal)
        {
            this.logHeader = idGlobal;

            // Without a width list under managerPosition, this constructor leaves comRegister
            // unset.
            SolutionList widthList = idGlobal[SelectionLoader.managerPosition] as SolutionList;
            if (widthList != null)
            {
                double[] incrementCount = widthList.SavePage();

                // The start and end codes are read from the dictionary through AttachConnection,
                // each with a looked-up second argument.
                int urlAvailable = idGlobal.AttachConnection(IconConverterContextEditor.NavigateXmlFile(92572), PaneManagerContextEditor.SaveLine(1391098));
                int activeWidth = idGlobal.AttachConnection(IconConverterContextEditor.NavigateXmlFile(93634), PaneManagerContextEditor.SaveLine(1391102));

                this.comRegister = new double[PaneManagerContextEditor.SaveLine(1391106)];

                // Entries are shifted by the start code: with urlAvailable 32, incrementCount[0]
                // lands in comRegister[32].
                for (int i = urlAvailable; (i > activeWidth ? 1 : 0) == PaneManagerContextEditor.SaveLine(1391114); i += PaneManagerContextEditor.SaveLine(1391110))
                {
                    this.comRegister[i] = incrementCount[i - urlAvailable];
                }
            }

            // The ServerContext comes from the stored entry under windowID, not the fixed
            // TreeNodeQueue.AddAssembly of the stream constructor.
            this.categoryEnabled = ServerContext.ShowConnection(idGlobal[SelectionLoader.windowID]);

            this.ProcessorCreator();
        }

        public static EmulatorInvoker CloseSolution(string parentGenerator, string massageHook, double informationFrame, bool readDefiningFile)
        {
            // Both files are opened before construction and disposed when it returns, so the
            // constructor must finish all its reads; massageHook is opened even when
            // readDefiningFile is false.
            using (Stream stream = new FileStream(parentGenerator, (FileMode)PaneManagerContextEditor.SaveLine(1390838), (FileAccess)PaneManagerContextEditor.SaveLine(1390842), (FileShare)PaneManagerContextEditor.SaveLine(1390846)))
            using (Stream informationStream = new FileStream(massageHook, (FileMode)PaneManagerContextEditor.SaveLine(1390850), (FileAccess)PaneManagerContextEditor.SaveLine(1390854), (FileShare)PaneManagerContextEditor.SaveLine(1390858)))
            {
                return CloseSolution(stream, informationStream, informationFrame, readDefiningFile);
            }
        }

        public static EmulatorInvoker UnregisterTreeNode(string parentGenerator, string massageHook, double informationFrame, bool readDefiningFile)
        {
            using (Stream stream = new FileStream(parentGenerator, (FileMode)PaneManagerContextEditor.SaveLine(1390862), (FileAccess)PaneManagerContextEditor.SaveLine(1390866), (FileShare)PaneManagerContextEditor.SaveLine(1390870)))
            using (Stream informationStream = new FileStream(massageHook, (FileMode)PaneManagerContextEditor.SaveLine(1390874), (FileAccess)PaneManagerContextEditor.SaveLine(1390878), (FileShare)PaneManagerContextEditor.SaveLine(1390882)))
            {
                return UnregisterTreeNode(stream, informationStream, informationFrame, readDefiningFile);
            }
        }

        /// <summary>
        /// Stream overloads leave disposal to the caller; they differ from UnregisterTreeNode only
        /// in the looked-up inspectMode flag.
        /// </summary>
        public static EmulatorInvoker CloseSolution(Stream stream, Stream informationStream, double informationFrame, bool readDefiningFile)
        {
            return new EmulatorInvoker(stream, PaneManagerContextEditor.SaveLine(1390886) != 0, informationStream, informationFrame, readDefiningFile);
        }

        public static EmulatorInvoker UnregisterTreeNode(Stream stream, Stream informationStream, double informationFrame, bool readDefiningFile)
        {
            return new EmulatorInvoker(stream, PaneManagerContextEditor.SaveLine(1390890) != 0, informationStream, informationFrame, readDefiningFile);
        }

        private AspectStack LoadConfig(MivaFen.NetCore.Type1FontMetrics treeNode, Stream informationStream)
        {
            this.comRegister = new double[PaneManagerContextEditor.SaveLine(1390894)];

            // Codes the metrics lack get SpaceWidth: if Widths has no entry for 65,
            // comRegister[65] becomes treeNode.SpaceWidth.
            int velocityValue = PaneManagerContextEditor.SaveLine(1390898);
            for (; velocityValue < PaneManagerContextEditor.SaveLine(1390906); velocityValue += PaneManagerContextEditor.SaveLine(1390902))
            {
                if (treeNode.Widths.ContainsKey(velocityValue))
                {
                    this.comRegister[velocityValue] = treeNode.Widths[velocityValue];
                }
                else
                {
                    this.comRegister[velocityValue] = treeNode.SpaceWidth;
                }
            }

            // Inner dictionary of metric values; it is stored in the outer one under
            // SelectionLoader.log, the key ProcessorCreator and DisposeGroup look up.
            AspectStack returnValue = new AspectStack();

            returnValue[SelectionLoader.categoryHandle] = SelectionLoader.log;
            // The font name gets a looked-up prefix here and again for the two name entries of the
            // outer dictionary.
            returnValue[SelectionLoader.activeVersion] = new DriveLoader(IconConverterContextEditor.NavigateXmlFile(1671) + VectorAttribute.AttachDrive(treeNode.FontName));
            returnValue[SelectionLoader.lastGenerator] = new Component(treeNode.CapHeight);
            returnValue[SelectionLoader.messageCount] = new Component(treeNode.Ascender);
            returnValue[SelectionLoader.syncObjectHandle] = new Component(treeNode.Descender);
            returnValue[SelectionLoader.nextCategory] = new Component(treeNode.ItalicAngle);
            returnValue[SelectionLoader.categoryList] = new Component(treeNode.StdVW);
            returnValue[SelectionLoader.previousHandler] = new SolutionList(treeNode.FontBBox);
            returnValue[SelectionLoader.nodeCollection] = new Component((double)treeNode.Flags);

            if (informationStream != null)
            {
                int[] wi;
                // OrderPartition copies the segments into loadCache and reports their declared
                // lengths in wi.
                DirectoryContext loadCache = QueueFactory.OrderPartition(informationStream, out wi);
                WindowType attributeSerializer = new WindowType();
                // loadCache is consumed here before it is disposed on the next line; swapping the
                // two would hand a disposed object to StubService.DisposeMethod.
                attributeSerializer.RemoveImage = StubService.DisposeMethod(loadCache);
                loadCache.Dispose();

                attributeSerializer[SelectionLoader.queryHandle] = SelectionLoader.activeOutput;
                // Three of the declared segment lengths are stored as numbers next to the segment
                // data.
                attributeSerializer[SelectionLoader.generatorCache] = new Component((double)wi[PaneManagerContextEditor.SaveLine(1390914)]);
                attributeSerializer[SelectionLoader.cancelInstance] = new Component((double)wi[PaneManagerContextEditor.SaveLine(1390918)]);
                attributeSerializer[SelectionLoader.nameMap] = new Component((double)wi[PaneManagerContextEditor.SaveLine(1390922)]);
                returnValue[SelectionLoader.wrapperPosition] = attributeSerializer;
            }

            AspectStack fontValue = new AspectStack();

            fontValue[SelectionLoader.categoryHandle] = SelectionLoader.optionsInitialized;
            fontValue[SelectionLoader.messageID] = SelectionLoader.rootData;
            fontValue[SelectionLoader.nextKeywords] = new DriveLoader(IconConverterContextEditor.NavigateXmlFile(1671) + VectorAttribute.AttachDrive(treeNode.FontName));
            fontValue[SelectionLoader.variableList] = new DriveLoader(IconConverterContextEditor.NavigateXmlFile(1671) + VectorAttribute.AttachDrive(treeNode.FontName));
            fontValue[SelectionLoader.windowID] = SelectionLoader.parentTimer;
            fontValue[SelectionLoader.activePath] = new Component(PaneManagerContextEditor.AttachDrive(1390926));
            fontValue[SelectionLoader.captionMap] = new Component(PaneManagerContextEditor.AttachDrive(1390934));
            // The widths go under managerPosition, where the AddinHelper constructor looks for
            // them when rebuilding.
            SolutionList widthList = new SolutionList(this.comRegister);
            fontValue[SelectionLoader.managerPosition] = widthList;
            fontValue[SelectionLoader.log] = returnValue;

            return fontValue;
        }

        private void ProcessorCreator()
        {
            // Does nothing unless the stored entry under SelectionLoader.log is an AddinHelper,
            // leaving childAddress unchanged.
            if (this.ViewPane[SelectionLoader.log] is AddinHelper j)
            {
                // The name is read with a looked-up fallback, then leading characters up to a
                // looked-up count are dropped before it goes to VectorAttribute.ToggleDatabase.
                string someSpecifier = VectorAttribute.ToggleDatabase(j.CleanPackage(IconConverterContextEditor.NavigateXmlFile(90136), IconConverterContextEditor.NavigateXmlFile(1671)).Substring(PaneManagerContextEditor.SaveLine(1390942)));
                SolutionList idUser = j[SelectionLoader.previousHandler] as SolutionList;

                // A missing bounding box is replaced by a zero-filled array of looked-up length,
                // so AddinProvider always gets an array.
                if (idUser == null)
                {
                    idUser = new SolutionList(new double[PaneManagerContextEditor.SaveLine(1390946)]);
                }

                // Each value is read by key through UnregisterWindow with a looked-up second
                // argument, in the order AddinProvider takes them.
                double informationSerializer = j.UnregisterWindow(IconConverterContextEditor.NavigateXmlFile(90155), PaneManagerContextEditor.AttachDrive(1390950));
                double appSet = j.UnregisterWindow(IconConverterContextEditor.NavigateXmlFile(90170), PaneManagerContextEditor.AttachDrive(1390958));
                double windowBreaker = j.UnregisterWindow(IconConverterContextEditor.NavigateXmlFile(90187), PaneManagerContextEditor.AttachDrive(1390966));
                double fourthMetric = j.UnregisterWindow(IconConverterContextEditor.NavigateXmlFile(90204), PaneManagerContextEditor.AttachDrive(1390974));
                double fifthMetric = j.UnregisterWindow(IconConverterContextEditor.NavigateXmlFile(90225), PaneManagerContextEditor.AttachDrive(1390982));
                double sixthMetric = j.UnregisterWindow(IconConverterContextEditor.NavigateXmlFile(90242), PaneManagerContextEditor.AttachDrive(1390990));
                double drawingOption = j.UnregisterWindow(IconConverterContextEditor.NavigateXmlFile(90255), PaneManagerContextEditor.AttachDrive(1390998));
                double sizeMetric = j.UnregisterWindow(IconConverterContextEditor.NavigateXmlFile(90268), PaneManagerContextEditor.AttachDrive(1391006));
                double shapeOption = j.UnregisterWindow(IconConverterContextEditor.NavigateXmlFile(90287), PaneManagerContextEditor.AttachDrive(1391014));

                this.childAddress = new AddinProvider(someSpecifier, informationSerializer, appSet, windowBreaker, fourthMetric, fifthMetric, sixthMetric, drawingOption, sizeMetric, shapeOption, idUser.SavePage());
            }
        }

        internal override double DisposeGroup
        {
            get
            {
                AddinHelper reqProxy = this.ViewPane[SelectionLoader.log] as AddinHelper;

                // Falls back in order: the key also read as fourthMetric, then the key read as
                // informationSerializer, then a looked-up value, taking the first that is not
                // below its looked-up threshold.
                double returnValue = reqProxy.UnregisterWindow(IconConverterContextEditor.NavigateXmlFile(90204), PaneManagerContextEditor.AttachDrive(1391030));
                if (returnValue < PaneManagerContextEditor.AttachDrive(1391038))
                {
                    returnValue = reqProxy.UnregisterWindow(IconConverterContextEditor.NavigateXmlFile(90155), PaneManagerContextEditor.AttachDrive(1391046));
                    if (returnValue < PaneManagerContextEditor.AttachDrive(1391054))
                    {
                        returnValue = PaneManagerContextEditor.AttachDrive(1391062);
                    }
                }

                // The chosen value is multiplied by SaveEmulator and divided by a looked-up
                // divisor, so doubling SaveEmulator doubles the result.
                return this.SaveEmulator * returnValue / PaneManagerContextEditor.AttachDrive(1391070);
            }
        }

        internal override double SaveAspect
        {
            get
            {
                return this.SaveEmulator;
            }
        }

        internal override bool OrderComponent
        {
            get
            {
                return PaneManagerContextEditor.SaveLine(1391078) != 0;
            }
        }
        
        /// <summary>
        /// widthVariable is ignored; the ServerContext chosen at construction is always the one
        /// passed to the base.
        /// </summary>
        internal override byte[] EditBuilder(ServerContext widthVariable, string valueTreeNode, double[] receiverInstance, bool readDefiningFile)
        {
            return base.EditBuilder(this.categoryEnabled, valueTreeNode, receiverInstance, readDefiningFile);
        }

        public override double CopyMethod(char someSpecifier)
        {
            // One byte of the encoded character picks the width slot; a code at or past the end of
            // comRegister gets the looked-up default instead of indexing out of range.
            byte[] returnValue = TreeNodeQueue.AddAssembly.DetachStore(someSpecifier.ToString());

            double localRecord = PaneManagerContextEditor.AttachDrive(1391082);
            if (returnValue[PaneManagerContextEditor.SaveLine(1391090)] < this.comRegister.Length)
            {
                localRecord = this.comRegister[(int)returnValue[PaneManagerContextEditor.SaveLine(1391094)]];
            }

            return localRecord;
        }
    }
}
