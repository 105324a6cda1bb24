/*
 * Holds the working state for a two-stage setup and validates it. firstContainer picks a mode in
 * nodeID and packs a float table and an int table, both sized from one count, into the byte array
 * fontSet. activeAddress resets position and counter fields and checks lastColor, nameSet,
 * generatorInstance and currentFont against limits. Each time it corrects a value, it reports the
 * change through the logger it is given. It then derives versionToken and the reasonInstance and
 * userDataCount entries from nameSet, and finishes by computing one managerLength entry from the
 * other argument's data. The clamping has to come before that last computation, because the
 * computation reads generatorInstance.
 */
namespace MivaFen.Inspector
{
    using System;
    
    
    internal class DiskStreamAspectDesigner
    {
        
        public DomainTree cancelCache;
        
        public int currentFont;
        
        public StreamCollectionAspectDesigner nextData;
        
        public bool isActive;
        
        public char previousLock;
        
        public char previousNode;
        
        public char handlerCount;
        
        public bool nextNames;
        
        public byte[] fontSet;
        
        public int position;
        
        public int userDataDisposed;
        
        public int currentNode;
        
        public int addressSet;
        
        public int queryHeader;
        
        public int addressMap;
        
        public int timer;
        
        public int[] managerInstance;

        public int generatorInstance;

        public string previousContainer;
        
        public int generatorCache;
        
        public DatabaseAttributeAspectDesigner userDataID;

        public ushort nodeID;

        public uint lockAvailable;
        
        public int lastColor;
        
        public int parentFont;
        
        public int colorSet;
        
        public int lastTimer;
        
        public int versionToken;
        
        public string reasonHeader;
        
        public string childId;
        
        public int variableInstance;
        
        public string log;
        
        public int rootUserData;
        
        public int timerID;
        
        /// <summary>
        /// Every slot is filled with a new RegistryHelperAspectDesigner in the constructor, so the
        /// elements are never null on a fresh instance.
        /// </summary>
        public RegistryHelperAspectDesigner[] handler = new RegistryHelperAspectDesigner[PaneScopeAspectDesigner.HideSolution(2692534)];
        
        public float[] managerLength = new float[PaneScopeAspectDesigner.HideSolution(2692538)];
        
        public float[] valuesPosition = new float[PaneScopeAspectDesigner.HideSolution(2692542)];
        
        public int nameSet = PaneScopeAspectDesigner.HideSolution(2692546);
        
        public int outputLength = PaneScopeAspectDesigner.HideSolution(2692550);
        
        public int colorMap = PaneScopeAspectDesigner.HideSolution(2692554);
        
        public int queryMap = PaneScopeAspectDesigner.HideSolution(2692558);
        
        /// <summary>
        /// Only the first versionToken entries, or the single fixed entry, are set by
        /// activeAddress; the others keep whatever they held before.
        /// </summary>
        public int[] reasonInstance = new int[PaneScopeAspectDesigner.HideSolution(2692562)];
        
        public int[] userDataCount = new int[PaneScopeAspectDesigner.HideSolution(2692566)];
        
        public int lockDisposed = PaneScopeAspectDesigner.HideSolution(2692570);
        
        public int generatorCollection = PaneScopeAspectDesigner.HideSolution(2692574);
        
        public int containerHandle = PaneScopeAspectDesigner.HideSolution(2692578);
        
        public int currentLog = PaneScopeAspectDesigner.HideSolution(2692582);
        
        public DiskStreamAspectDesigner()
        {
            // The loop start and step come from HideSolution, and each index below handler.Length
            // is given a fresh element.
            for (int i = PaneScopeAspectDesigner.HideSolution(2692586); (i < this.handler.Length); i = (i + PaneScopeAspectDesigner.HideSolution(2692590)))
            {
                this.handler[i] = new RegistryHelperAspectDesigner();
            }
        }
        
        public bool firstContainer(float[] firstContainer, int[] activeAddress, uint userDataDisposed)
        {
            // When DeploymentSite.Join accepts the current nodeID, a flag is ORed in and the
            // existing bits are kept. Otherwise nodeID is replaced outright.
            if (DeploymentSite.Join(this.nodeID))
            {
                this.nodeID = ((ushort)((this.nodeID | PaneScopeAspectDesigner.HideSolution(2692190))));
            }
            else
            {
                this.nodeID = ((ushort)(PaneScopeAspectDesigner.HideSolution(2692194)));
            }
            this.colorSet = PaneScopeAspectDesigner.HideSolution(2692198);
            this.handlerCount = ((char)(PaneScopeAspectDesigner.HideSolution(2692202)));
            // Both lengths use uint arithmetic, which wraps on overflow without an error. A
            // product above int.MaxValue turns negative when cast, and new byte[] then throws
            // OverflowException. For a count of 3, firstLength is 9 times its factor and
            // secondLength is 3 times its factor.
            uint firstLength = ((userDataDisposed * userDataDisposed) 
                        * ((uint)(PaneScopeAspectDesigner.HideSolution(2692206))));
            uint secondLength = (userDataDisposed * ((uint)(PaneScopeAspectDesigner.HideSolution(2692210))));
            uint totalLength = (firstLength + secondLength);
            this.fontSet = new byte[((int)(totalLength))];
            // BlockCopy counts bytes, not elements. The float table must hold at least firstLength
            // bytes and the int table at least secondLength bytes, or ArgumentException is thrown.
            // The int bytes are placed directly after the float bytes.
            System.Buffer.BlockCopy(firstContainer, PaneScopeAspectDesigner.HideSolution(2692214), this.fontSet, PaneScopeAspectDesigner.HideSolution(2692218), ((int)(firstLength)));
            System.Buffer.BlockCopy(activeAddress, PaneScopeAspectDesigner.HideSolution(2692222), this.fontSet, ((int)(firstLength)), ((int)(secondLength)));
            return (PaneScopeAspectDesigner.HideSolution(2692226) != 0);
        }
        
        internal void activeAddress(StubManagerAspectDesigner firstContainer, ProcessContextAspectDesigner activeAddress)
        {
            this.isActive = (PaneScopeAspectDesigner.HideSolution(2692230) != 0);
            this.currentNode = PaneScopeAspectDesigner.HideSolution(2692234);
            this.addressSet = PaneScopeAspectDesigner.HideSolution(2692238);
            this.previousNode = ((char)(PaneScopeAspectDesigner.HideSolution(2692242)));
            this.previousLock = ((char)(PaneScopeAspectDesigner.HideSolution(2692246)));
            this.position = PaneScopeAspectDesigner.HideSolution(2692250);
            this.userDataDisposed = PaneScopeAspectDesigner.HideSolution(2692254);
            this.rootUserData = PaneScopeAspectDesigner.HideSolution(2692258);
            this.timerID = PaneScopeAspectDesigner.HideSolution(2692262);
            this.outputLength = PaneScopeAspectDesigner.HideSolution(2692266);
            this.colorMap = PaneScopeAspectDesigner.HideSolution(2692270);
            this.parentFont = PaneScopeAspectDesigner.HideSolution(2692274);
            this.queryMap = PaneScopeAspectDesigner.HideSolution(2692278);
            this.lockDisposed = PaneScopeAspectDesigner.HideSolution(2692282);
            this.generatorCollection = PaneScopeAspectDesigner.HideSolution(2692286);
            this.colorSet = PaneScopeAspectDesigner.HideSolution(2692290);
            // When lastColor is above its limit, the offending value and its managerLength entry
            // are logged. That entry is copied into a fixed slot and lastColor is reset, so the
            // value stays but moves.
            if ((this.lastColor > PaneScopeAspectDesigner.HideSolution(2692294)))
            {
                ProcessContextAspectDesigner logger = activeAddress;
                string message = ImageOptionsAspectDesigner.BuildDomain(709260);
                object[] arguments = new object[PaneScopeAspectDesigner.HideSolution(2692298)];
                arguments[PaneScopeAspectDesigner.HideSolution(2692302)] = this.lastColor;
                arguments[PaneScopeAspectDesigner.HideSolution(2692306)] = this.managerLength[(this.lastColor - PaneScopeAspectDesigner.HideSolution(2692310))];
                logger.userDataDisposed(message, arguments);
                this.managerLength[PaneScopeAspectDesigner.HideSolution(2692314)] = this.managerLength[(this.lastColor - PaneScopeAspectDesigner.HideSolution(2692318))];
                this.lastColor = PaneScopeAspectDesigner.HideSolution(2692322);
            }
            // The allowed range for nameSet depends on the mode. One mode checks only an upper
            // bound, another checks both bounds, and any other mode leaves nameSet unchecked. Each
            // correction logs the value plus an offset and replaces nameSet with a fixed value.
            ushort mode = this.nodeID;
            if ((mode == PaneScopeAspectDesigner.HideSolution(2692326)))
            {
                if ((this.nameSet > PaneScopeAspectDesigner.HideSolution(2692334)))
                {
                    ProcessContextAspectDesigner logger = activeAddress;
                    string message = ImageOptionsAspectDesigner.BuildDomain(709612);
                    object[] arguments = new object[PaneScopeAspectDesigner.HideSolution(2692338)];
                    arguments[PaneScopeAspectDesigner.HideSolution(2692342)] = (this.nameSet + PaneScopeAspectDesigner.HideSolution(2692346));
                    logger.userDataDisposed(message, arguments);
                    this.nameSet = PaneScopeAspectDesigner.HideSolution(2692350);
                }
            }
            else
            {
                if ((mode == PaneScopeAspectDesigner.HideSolution(2692330)))
                {
                    if ((this.nameSet < PaneScopeAspectDesigner.HideSolution(2692354)))
                    {
                        ProcessContextAspectDesigner logger = activeAddress;
                        string message = ImageOptionsAspectDesigner.BuildDomain(709906);
                        object[] arguments = new object[PaneScopeAspectDesigner.HideSolution(2692358)];
                        arguments[PaneScopeAspectDesigner.HideSolution(2692362)] = (this.nameSet + PaneScopeAspectDesigner.HideSolution(2692366));
                        logger.userDataDisposed(message, arguments);
                        this.nameSet = PaneScopeAspectDesigner.HideSolution(2692370);
                    }
                    else
                    {
                        if ((this.nameSet > PaneScopeAspectDesigner.HideSolution(2692374)))
                        {
                            ProcessContextAspectDesigner logger = activeAddress;
                            string message = ImageOptionsAspectDesigner.BuildDomain(710216);
                            object[] arguments = new object[PaneScopeAspectDesigner.HideSolution(2692378)];
                            arguments[PaneScopeAspectDesigner.HideSolution(2692382)] = (this.nameSet + PaneScopeAspectDesigner.HideSolution(2692386));
                            logger.userDataDisposed(message, arguments);
                            this.nameSet = PaneScopeAspectDesigner.HideSolution(2692390);
                        }
                    }
                }
            }
            this.generatorCache = (this.generatorCache | PaneScopeAspectDesigner.HideSolution(2692394));
            // One special nameSet value gives a fixed versionToken and sets a single entry.
            // Otherwise versionToken is nameSet minus an offset, and that many leading entries of
            // both arrays are reset; a versionToken of zero or less resets none.
            if ((this.nameSet == PaneScopeAspectDesigner.HideSolution(2692398)))
            {
                this.versionToken = PaneScopeAspectDesigner.HideSolution(2692402);
                this.reasonInstance[PaneScopeAspectDesigner.HideSolution(2692406)] = PaneScopeAspectDesigner.HideSolution(2692410);
                this.userDataCount[PaneScopeAspectDesigner.HideSolution(2692414)] = PaneScopeAspectDesigner.HideSolution(2692418);
            }
            else
            {
                this.versionToken = (this.nameSet - PaneScopeAspectDesigner.HideSolution(2692422));
                for (int i = PaneScopeAspectDesigner.HideSolution(2692426); (i < this.versionToken); i = (i + PaneScopeAspectDesigner.HideSolution(2692438)))
                {
                    this.reasonInstance[i] = PaneScopeAspectDesigner.HideSolution(2692430);
                    this.userDataCount[i] = PaneScopeAspectDesigner.HideSolution(2692434);
                }
            }
            this.userDataID = ((DatabaseAttributeAspectDesigner)(PaneScopeAspectDesigner.HideSolution(2692442)));
            // lockAvailable is computed from the handler elements and nameSet only in one nodeID
            // mode; every other mode gets a fixed value. It reads nameSet after clamping, so the
            // order above matters.
            if ((this.nodeID == PaneScopeAspectDesigner.HideSolution(2692446)))
            {
                this.lockAvailable = ((uint)(RegistryHelperAspectDesigner.userDataDisposed(this.handler, this.nameSet)));
            }
            else
            {
                this.lockAvailable = ((uint)(PaneScopeAspectDesigner.HideSolution(2692450)));
            }
            this.queryHeader = PaneScopeAspectDesigner.HideSolution(2692454);
            // A generatorInstance at or below the lower limit is raised before the log call. One
            // above the upper limit is logged and then lowered. Values inside the range pass
            // through unchanged and without a message.
            if ((this.generatorInstance <= PaneScopeAspectDesigner.HideSolution(2692458)))
            {
                this.generatorInstance = PaneScopeAspectDesigner.HideSolution(2692462);
                activeAddress.userDataDisposed(ImageOptionsAspectDesigner.BuildDomain(710526), new object[PaneScopeAspectDesigner.HideSolution(2692466)]);
            }
            else
            {
                if ((this.generatorInstance > PaneScopeAspectDesigner.HideSolution(2692470)))
                {
                    activeAddress.userDataDisposed(ImageOptionsAspectDesigner.BuildDomain(710824), new object[PaneScopeAspectDesigner.HideSolution(2692474)]);
                    this.generatorInstance = PaneScopeAspectDesigner.HideSolution(2692478);
                }
            }
            // Applies the same lower and upper clamping to currentFont, with its own messages.
            if ((this.currentFont <= PaneScopeAspectDesigner.HideSolution(2692482)))
            {
                this.currentFont = PaneScopeAspectDesigner.HideSolution(2692486);
                activeAddress.userDataDisposed(ImageOptionsAspectDesigner.BuildDomain(711170), new object[PaneScopeAspectDesigner.HideSolution(2692490)]);
            }
            else
            {
                if ((this.currentFont > PaneScopeAspectDesigner.HideSolution(2692494)))
                {
                    activeAddress.userDataDisposed(ImageOptionsAspectDesigner.BuildDomain(711468), new object[PaneScopeAspectDesigner.HideSolution(2692498)]);
                    this.currentFont = PaneScopeAspectDesigner.HideSolution(2692502);
                }
            }
            // The numerator multiplies ge by three unsigned fields taken from entries of the
            // argument's addressMap. The denominator multiplies the clamped generatorInstance, a
            // factor and two further fields as int, then reinterprets the result as uint, so a
            // negative product becomes a large positive one. The division is in float, so a zero
            // denominator gives Infinity or NaN instead of throwing.
            this.managerLength[PaneScopeAspectDesigner.HideSolution(2692506)] = (((float)((((firstContainer.ge * firstContainer.addressMap[PaneScopeAspectDesigner.HideSolution(2692510)].userDataDisposed) 
                            * firstContainer.addressMap[PaneScopeAspectDesigner.HideSolution(2692514)].currentNode) 
                            * firstContainer.addressMap[PaneScopeAspectDesigner.HideSolution(2692518)].addressMap))) 
                            / ((float)(((uint)((((this.generatorInstance * PaneScopeAspectDesigner.HideSolution(2692522)) 
                            * ((int)(firstContainer.addressMap[PaneScopeAspectDesigner.HideSolution(2692526)].firstValue))) 
                            * ((int)(firstContainer.addressMap[PaneScopeAspectDesigner.HideSolution(2692530)].activeAddress))))))));
        }
    }
}
