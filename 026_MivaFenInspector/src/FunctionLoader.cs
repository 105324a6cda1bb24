/*
 * Exposes a settings object whose values live mainly as entries in the inherited ViewOptions
 * store, and converts them to and from typed properties. The public constructor seeds default
 * entries, and the internal one wraps an existing QueueType and fills only gaps. The two
 * PluginResolver properties keep a double array in a QueueOptions entry and rebuild a resolver
 * whose concrete type depends on the array's length. DetachAction maps string entries to enum
 * members. For XML, InsertActivator opens the element, QuoteLine writes the attributes, and
 * JoinRegistry reads the same attribute names back through the property setters, so their
 * validation and DisableProject calls run again.
 */
namespace MivaFen.Inspector {
    using System;
    
    
    /// <summary>
    /// State is read and written through keyed ViewOptions lookups and inherited members rather
    /// than through fields of this class, except the currentLog reference used by PrintResource.
    /// </summary>
    public class FunctionLoader : ActivityToken {
        
        /// <summary>
        /// Each static string is resolved once, when the type is first used, by passing a fixed
        /// numeric key to ImageOptionsAspectDesigner.BuildDomain.
        /// </summary>
        private static string fontMap = ImageOptionsAspectDesigner.BuildDomain(665674);
        
        private static string messageList = ImageOptionsAspectDesigner.BuildDomain(667344);
        
        private static string propStorePosition = ImageOptionsAspectDesigner.BuildDomain(668212);
        
        private static string previousReason = ImageOptionsAspectDesigner.BuildDomain(669506);
        
        private static string nodeToken = ImageOptionsAspectDesigner.BuildDomain(670268);
        
        private static string firstCaption = ImageOptionsAspectDesigner.BuildDomain(673324);
        
        private static string activeReason = ImageOptionsAspectDesigner.BuildDomain(673576);
        
        private static string syncObject = ImageOptionsAspectDesigner.BuildDomain(676518);
        
        private static string colorToken = ImageOptionsAspectDesigner.BuildDomain(678186);
        
        private static string currentManager = ImageOptionsAspectDesigner.BuildDomain(679960);
        
        private static string previousVariable = ImageOptionsAspectDesigner.BuildDomain(680670);
        
        private static string generatorLength = ImageOptionsAspectDesigner.BuildDomain(681276);
        
        private static string nodePosition = ImageOptionsAspectDesigner.BuildDomain(681618);
        
        private static string urlHandle = ImageOptionsAspectDesigner.BuildDomain(681974);
        
        private static string outputSet = ImageOptionsAspectDesigner.BuildDomain(682246);
        
        /// <summary>
        /// Seeds the store before touching inherited flags: two plain entries, then two double
        /// arrays wrapped in QueueOptions, then colorSet and three booleans, with DisableProject
        /// called last once every entry is in place.
        /// </summary>
        public FunctionLoader() {
            this.ViewOptions[SolutionEventArgs.pathID] = SolutionEventArgs.idInstance;
            this.ViewOptions[SolutionEventArgs.windowHandle] = SolutionEventArgs.nameCollection;
            // Both the array length and each element value come from key lookups; this array gets
            // exactly two explicit elements before being wrapped for the timerHandle entry.
            double[] timerValues = new double[PaneScopeAspectDesigner.HideSolution(2652514)];
            timerValues[PaneScopeAspectDesigner.HideSolution(2652518)] = PaneScopeAspectDesigner.ReduceAspect(2652522);
            timerValues[PaneScopeAspectDesigner.HideSolution(2652530)] = PaneScopeAspectDesigner.ReduceAspect(2652534);
            this.ViewOptions[SolutionEventArgs.timerHandle] = new QueueOptions(timerValues);
            double[] syncValues = new double[PaneScopeAspectDesigner.HideSolution(2652542)];
            // This array is filled in one call by SplitBookmark rather than element by element;
            // its QueueOptions entry is the one the DetachActivator getter reads, so a fresh
            // instance returns a resolver built from these values.
            PaneScopeAspectDesigner.SplitBookmark(syncValues, 2652546);
            this.ViewOptions[SolutionEventArgs.syncObjectInitialized] = new QueueOptions(syncValues);
            colorSet = ((EmulatorList)(PaneScopeAspectDesigner.HideSolution(2652571)));
            DetachCondition = (PaneScopeAspectDesigner.HideSolution(2652575) != 0);
            PublishContext = (PaneScopeAspectDesigner.HideSolution(2652579) != 0);
            FindProject = (PaneScopeAspectDesigner.HideSolution(2652583) != 0);
            this.DisableProject((PaneScopeAspectDesigner.HideSolution(2652587) != 0));
        }

        /// <summary>
        /// Wraps an existing store through the base constructor and does not reseed the ViewOptions
        /// defaults; it only adjusts DeleteXmlFile and assigns the two resolvers where they read
        /// null.
        /// </summary>
        internal FunctionLoader(QueueType firstContainer) : 
                base(firstContainer) {
            colorSet = ((EmulatorList)(PaneScopeAspectDesigner.HideSolution(2652591)));
            DialogDictionary current = DeleteXmlFile;
            // Byte-select test: if ToggleResource is below the first threshold, the looked-up
            // value is used; otherwise the result is 1 only when ReplaceConnection is below the
            // second threshold. Any nonzero result triggers the reset below.
            if (((byte)(((current.ToggleResource < PaneScopeAspectDesigner.ReduceAspect(2652595)) 
                ? PaneScopeAspectDesigner.HideSolution(2652611) 
                : ((current.ReplaceConnection < PaneScopeAspectDesigner.ReduceAspect(2652603)) ? 1 : 0)))) != 0) {
                current.ToggleResource = PaneScopeAspectDesigner.ReduceAspect(2652615);
                // OrderPackage is derived from SplitBookmark minus a fixed amount, and is computed
                // after ToggleResource has been reset.
                current.OrderPackage = (current.SplitBookmark - PaneScopeAspectDesigner.ReduceAspect(2652623));
            }
            // The DetachActivator getter yields null when its entry is missing or its array length
            // matches no case, so only that situation gets the default; assigning through the
            // setter also calls DisableProject.
            if ((DetachActivator == null)) {
                DetachActivator = OptionsOptions.ReplaceContext;
            }
            // Assigning through the setter stores the default's array under the CloseAspect string
            // key and calls DisableProject.
            if ((CloseAspect == null)) {
                CloseAspect = OptionsOptions.ExitReference;
            }
        }
        
        /// <summary>
        /// Starts from a default member and reads two string entries, using "" when a key is
        /// missing. The first entry chooses between two members. The second entry is tested
        /// afterwards against seven strings, so any match there overrides the first result, and if
        /// neither entry matches, the starting default is returned.
        /// </summary>
        public ToolboxDictionary DetachAction {
            get {
                ToolboxDictionary answer = ((ToolboxDictionary)(PaneScopeAspectDesigner.HideSolution(2652006)));
                string protectedContent = this.ViewOptions.PrintResource(ImageOptionsAspectDesigner.BuildDomain(504212), "");
                if ((protectedContent == ImageOptionsAspectDesigner.BuildDomain(665495))) {
                    answer = ((ToolboxDictionary)(PaneScopeAspectDesigner.HideSolution(2652010)));
                }
                else {
                    if ((protectedContent == ImageOptionsAspectDesigner.BuildDomain(665508))) {
                        answer = ((ToolboxDictionary)(PaneScopeAspectDesigner.HideSolution(2652014)));
                    }
                }
                string decryptionMessage = this.ViewOptions.PrintResource(ImageOptionsAspectDesigner.BuildDomain(504199), "");
                if ((decryptionMessage == ImageOptionsAspectDesigner.BuildDomain(665521))) {
                    answer = ((ToolboxDictionary)(PaneScopeAspectDesigner.HideSolution(2652018)));
                }
                else {
                    if ((decryptionMessage == ImageOptionsAspectDesigner.BuildDomain(665508))) {
                        answer = ((ToolboxDictionary)(PaneScopeAspectDesigner.HideSolution(2652022)));
                    }
                    else {
                        if ((decryptionMessage == ImageOptionsAspectDesigner.BuildDomain(665536))) {
                            answer = ((ToolboxDictionary)(PaneScopeAspectDesigner.HideSolution(2652026)));
                        }
                        else {
                            if ((decryptionMessage == ImageOptionsAspectDesigner.BuildDomain(665553))) {
                                answer = ((ToolboxDictionary)(PaneScopeAspectDesigner.HideSolution(2652030)));
                            }
                            else {
                                if ((decryptionMessage == ImageOptionsAspectDesigner.BuildDomain(665570))) {
                                    answer = ((ToolboxDictionary)(PaneScopeAspectDesigner.HideSolution(2652034)));
                                }
                                else {
                                    if ((decryptionMessage == ImageOptionsAspectDesigner.BuildDomain(665587))) {
                                        answer = ((ToolboxDictionary)(PaneScopeAspectDesigner.HideSolution(2652038)));
                                    }
                                    else {
                                        if ((decryptionMessage == ImageOptionsAspectDesigner.BuildDomain(665606))) {
                                            answer = ((ToolboxDictionary)(PaneScopeAspectDesigner.HideSolution(2652042)));
                                        }
                                        else {
                                            if ((decryptionMessage == ImageOptionsAspectDesigner.BuildDomain(663620))) {
                                                answer = ((ToolboxDictionary)(PaneScopeAspectDesigner.HideSolution(2652046)));
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                return answer;
            }
            // Acts only when the 0/1 result of comparing value with the current getter result
            // equals a looked-up value. One specific member clears both stored entries; any other
            // member stores its enum name and one of two strings.
            set {
                if (((value == this.DetachAction) ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(2652050)) {
                    if ((((int)(value)) == PaneScopeAspectDesigner.HideSolution(2652054))) {
                        this.ViewOptions[SolutionEventArgs.lastCategory] = null;
                        this.ViewOptions[SolutionEventArgs.wrapperSet] = null;
                    }
                    else {
                        this.ViewOptions[SolutionEventArgs.lastCategory] = new ControlConverter(value.ToString());
                        // Same byte-select pattern as the constructor: if value equals the first
                        // member, the looked-up value decides; otherwise the result is 1 only when
                        // value equals the second member. Nonzero stores the first string and zero
                        // stores the second.
                        if (((byte)(((((int)(value)) == PaneScopeAspectDesigner.HideSolution(2652058)) 
                                    ? PaneScopeAspectDesigner.HideSolution(2652066) 
                                    : ((((int)(value)) == PaneScopeAspectDesigner.HideSolution(2652062)) ? 1 : 0)))) != 0) {
                            this.ViewOptions[SolutionEventArgs.wrapperSet] = new ControlConverter(ImageOptionsAspectDesigner.BuildDomain(665508));
                        }
                        else {
                            this.ViewOptions[SolutionEventArgs.wrapperSet] = new ControlConverter(ImageOptionsAspectDesigner.BuildDomain(665495));
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// Reads the entry, falling back to a fixed default string, drops a fixed count of leading
        /// characters, and passes the rest to ClientStack.SplitBookmark. Substring throws
        /// ArgumentOutOfRangeException if the stored string is shorter than that count.
        /// </summary>
        public string SaveDockingPane {
            get {
                string stringPart = this.ViewOptions.PrintResource(ImageOptionsAspectDesigner.BuildDomain(30254), ImageOptionsAspectDesigner.BuildDomain(1671)).Substring(PaneScopeAspectDesigner.HideSolution(2652070));
                return ClientStack.SplitBookmark(stringPart);
            }
        }
        
        /// <summary>
        /// The array length, minus a looked-up offset, chooses the resolver type. At offset+0 it is
        /// an AddinEditor from one element, at offset+2 an OptionsOptions from three bytes, and at
        /// offset+3 an Activator from four elements. Any other length, including offset+1, and a
        /// missing entry both return null.
        /// </summary>
        public PluginResolver DetachActivator {
            get {
                PluginResolver detachOffset = null;
                QueueOptions encryptionHandle = (this.ViewOptions[SolutionEventArgs.syncObjectInitialized] as QueueOptions);
                if ((encryptionHandle != null)) {
                    double[] info = encryptionHandle.UpdatePage();
                    int index = info.Length;
                    int switchField = index;
                    switch ((switchField - PaneScopeAspectDesigner.HideSolution(2652082))) {
                        case 0:
                            detachOffset = new AddinEditor(info[PaneScopeAspectDesigner.HideSolution(2652086)]);
                            break;
                        case 2:
                            // Each byte is factor times element plus constant, and the conversion
                            // to byte truncates toward zero, so a product of 127.9 becomes 127.
                            // Results outside 0..255 are not clamped.
                            detachOffset = new OptionsOptions(((byte)(((PaneScopeAspectDesigner.ReduceAspect(2652090)
                                            * info[PaneScopeAspectDesigner.HideSolution(2652098)]) 
                                            + PaneScopeAspectDesigner.ReduceAspect(2652102)))), ((byte)(((PaneScopeAspectDesigner.ReduceAspect(2652110)
                                            * info[PaneScopeAspectDesigner.HideSolution(2652118)]) 
                                            + PaneScopeAspectDesigner.ReduceAspect(2652122)))), ((byte)(((PaneScopeAspectDesigner.ReduceAspect(2652130)
                                            * info[PaneScopeAspectDesigner.HideSolution(2652138)]) 
                                            + PaneScopeAspectDesigner.ReduceAspect(2652142)))));
                            break;
                        case 3:
                            detachOffset = new Activator(info[PaneScopeAspectDesigner.HideSolution(2652150)], info[PaneScopeAspectDesigner.HideSolution(2652154)], info[PaneScopeAspectDesigner.HideSolution(2652158)], info[PaneScopeAspectDesigner.HideSolution(2652162)]);
                            break;
                    }
                }
                return detachOffset;
            }
            // A non-null value is validated before anything is written, so an exception leaves the
            // previous entry intact. Null removes the entry so the getter returns null.
            // DisableProject runs after either kind of write.
            set {
                if ((value != null)) {
                    int invalidStyle;
                    // If SortDisk equals either of two members, invalidStyle takes a looked-up
                    // value. Otherwise it is 1 or 0 depending on whether the "equals a third
                    // member" test matches another looked-up value. A nonzero result throws.
                    if (((((int)(value.ChangeNetwork.SortDisk)) != PaneScopeAspectDesigner.HideSolution(2652166)) 
                                && (((int)(value.ChangeNetwork.SortDisk)) != PaneScopeAspectDesigner.HideSolution(2652170)))) {
                        invalidStyle = (((((int)(value.ChangeNetwork.SortDisk)) == PaneScopeAspectDesigner.HideSolution(2652174)) ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(2652178)) ? 1 : 0;
                    }
                    else {
                        invalidStyle = PaneScopeAspectDesigner.HideSolution(2652182);
                    }
                    if (((byte)(invalidStyle)) != 0) {
                        throw new System.ArgumentOutOfRangeException(ImageOptionsAspectDesigner.BuildDomain(654560), ImageOptionsAspectDesigner.BuildDomain(654587));
                    }
                    // The stored array only reads back as a resolver if its length hits one of the
                    // getter's switch cases.
                    double[] detachOffset = value.DisconnectXmlFile;
                    this.ViewOptions[SolutionEventArgs.syncObjectInitialized] = new QueueOptions(detachOffset);
                }
                else {
                    this.ViewOptions[SolutionEventArgs.syncObjectInitialized] = null;
                }
                this.DisableProject((PaneScopeAspectDesigner.HideSolution(2652186) != 0));
            }
        }
        
        /// <summary>
        /// Mirrors DetachActivator, with two differences. The result starts as a three-byte
        /// OptionsOptions, so a missing entry or an unmatched length returns that default instead
        /// of null. The entry is also keyed by a string from BuildDomain rather than a
        /// SolutionEventArgs field.
        /// </summary>
        public PluginResolver CloseAspect {
            get {
                PluginResolver detachOffset = new OptionsOptions(((byte)(PaneScopeAspectDesigner.HideSolution(2652190))), ((byte)(PaneScopeAspectDesigner.HideSolution(2652194))), ((byte)(PaneScopeAspectDesigner.HideSolution(2652198))));
                QueueOptions encryptionHandle = (this.ViewOptions[ImageOptionsAspectDesigner.BuildDomain(655005)] as QueueOptions);
                if ((encryptionHandle != null)) {
                    double[] info = encryptionHandle.UpdatePage();
                    int index = info.Length;
                    int switchField = index;
                    switch ((switchField - PaneScopeAspectDesigner.HideSolution(2652202))) {
                        case 0:
                            detachOffset = new AddinEditor(info[PaneScopeAspectDesigner.HideSolution(2652206)]);
                            break;
                        case 2:
                            detachOffset = new OptionsOptions(((byte)(((PaneScopeAspectDesigner.ReduceAspect(2652210)
                                            * info[PaneScopeAspectDesigner.HideSolution(2652218)]) 
                                            + PaneScopeAspectDesigner.ReduceAspect(2652222)))), ((byte)(((PaneScopeAspectDesigner.ReduceAspect(2652230)
                                            * info[PaneScopeAspectDesigner.HideSolution(2652238)]) 
                                            + PaneScopeAspectDesigner.ReduceAspect(2652242)))), ((byte)(((PaneScopeAspectDesigner.ReduceAspect(2652250)
                                            * info[PaneScopeAspectDesigner.HideSolution(2652258)]) 
                                            + PaneScopeAspectDesigner.ReduceAspect(2652262)))));
                            break;
                        case 3:
                            detachOffset = new Activator(info[PaneScopeAspectDesigner.HideSolution(2652270)], info[PaneScopeAspectDesigner.HideSolution(2652274)], info[PaneScopeAspectDesigner.HideSolution(2652278)], info[PaneScopeAspectDesigner.HideSolution(2652282)]);
                            break;
                    }
                }
                return detachOffset;
            }
            // Unlike DetachActivator, null is rejected, so this entry cannot be cleared through
            // the property. Validation of SortDisk matches the other setter and also throws before
            // the store changes.
            set {
                if ((value == null)) {
                    throw new System.ArgumentNullException(ImageOptionsAspectDesigner.BuildDomain(19803));
                }
                int invalidStyle;
                if (((((int)(value.ChangeNetwork.SortDisk)) != PaneScopeAspectDesigner.HideSolution(2652286)) 
                            && (((int)(value.ChangeNetwork.SortDisk)) != PaneScopeAspectDesigner.HideSolution(2652290)))) {
                    invalidStyle = (((((int)(value.ChangeNetwork.SortDisk)) == PaneScopeAspectDesigner.HideSolution(2652294)) ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(2652298)) ? 1 : 0;
                }
                else {
                    invalidStyle = PaneScopeAspectDesigner.HideSolution(2652302);
                }
                if (((byte)(invalidStyle)) != 0) {
                    throw new System.ArgumentOutOfRangeException(ImageOptionsAspectDesigner.BuildDomain(19803), ImageOptionsAspectDesigner.BuildDomain(655024));
                }
                double[] detachOffset = value.DisconnectXmlFile;
                this.ViewOptions[ImageOptionsAspectDesigner.BuildDomain(655005)] = new QueueOptions(detachOffset);
                this.DisableProject((PaneScopeAspectDesigner.HideSolution(2652306) != 0));
            }
        }
        
        /// <summary>
        /// The getter reads a bool by a BuildDomain string key with a looked-up default, while the
        /// setter writes an OptionsInvoker under SolutionEventArgs.idHeader.
        /// </summary>
        public bool AllocateBitmap {
            get {
                return this.ViewOptions.ProcessImage(ImageOptionsAspectDesigner.BuildDomain(502466), (PaneScopeAspectDesigner.HideSolution(2652310) != 0));
            }
            set {
                this.ViewOptions[SolutionEventArgs.idHeader] = new OptionsInvoker(value);
            }
        }
        
        /// <summary>
        /// The setter acts only when the outcome of reference equality with currentLog matches a
        /// looked-up value. A non-null value gets a fresh QueueType carrying SaveActivator under
        /// urlCollection and sets versionToken. If InsertContext exists, it copies ListConfig and
        /// UpdateIcon into it, and when lockDisposed is also set it rebuilds the timerHandle entry
        /// from StreamDesigner.OrderPackage. Null removes the urlCollection entry.
        /// </summary>
        public override StoreOptions PrintResource {
            get {
                return currentLog;
            }
            set {
                if ((object.ReferenceEquals(currentLog, value) ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(2652314)) {
                    currentLog = value;
                    if ((currentLog != null)) {
                        QueueType updateState = new QueueType();
                        updateState[SolutionEventArgs.firstVariable] = currentLog.SaveActivator;
                        this.ViewOptions[SolutionEventArgs.urlCollection] = updateState;
                        versionToken = (PaneScopeAspectDesigner.HideSolution(2652318) != 0);
                        PackageStack objectInfo = InsertContext;
                        if ((objectInfo != null)) {
                            objectInfo.SplitBookmark = currentLog.ListConfig;
                            objectInfo.Join = currentLog.UpdateIcon;
                            if ((lockDisposed != null)) {
                                DialogDictionary loaderInvoker = StreamDesigner.OrderPackage(objectInfo, lockDisposed);
                                this.ViewOptions[SolutionEventArgs.timerHandle] = loaderInvoker.BuildDomain;
                            }
                        }
                    }
                    else {
                        this.ViewOptions[SolutionEventArgs.urlCollection] = null;
                    }
                }
            }
        }
        
        /// <summary>
        /// Projects InsertContext to an OutlineStack of its Publish and ReduceAspect, or null when
        /// there is none. The setter builds the PackageStack itself and writes base.InsertContext
        /// directly, bypassing the override below.
        /// </summary>
        public OutlineStack CloseVector {
            get {
                PackageStack packageInfo = this.InsertContext;
                return ((packageInfo == null) ? null : new OutlineStack(this.InsertContext.Publish, this.InsertContext.ReduceAspect));
            }
            set {
                if ((value == null)) {
                    throw new System.ArgumentNullException(ImageOptionsAspectDesigner.BuildDomain(21346));
                }
                base.InsertContext = new PackageStack(value.HideSolution, value.OrderPackage, PaneScopeAspectDesigner.ReduceAspect(2652322), PaneScopeAspectDesigner.ReduceAspect(2652330));
            }
        }
        
        /// <summary>
        /// The setter keeps only Publish and ReduceAspect from the argument and replaces the other
        /// two components with fixed values; a new PackageStack is stored rather than the argument
        /// object.
        /// </summary>
        public override PackageStack InsertContext {
            get {
                return base.InsertContext;
            }
            set {
                if ((value == null)) {
                    throw new System.ArgumentNullException(ImageOptionsAspectDesigner.BuildDomain(21315));
                }
                base.InsertContext = new PackageStack(value.Publish, value.ReduceAspect, PaneScopeAspectDesigner.ReduceAspect(2652338), PaneScopeAspectDesigner.ReduceAspect(2652346));
            }
        }
        
        /// <summary>
        /// Writes only the start element and returns a looked-up flag.
        /// </summary>
        protected override bool InsertActivator(System.Xml.XmlWriter firstContainer) {
            firstContainer.WriteStartElement(ImageOptionsAspectDesigner.BuildDomain(92263));
            return (PaneScopeAspectDesigner.HideSolution(2652442) != 0);
        }
        
        /// <summary>
        /// Base attributes are written first. The resolver attribute appears only when
        /// DetachActivator is non-null, and SaveDockingPane is written every time. The two action
        /// attributes appear only when DetachAction, compared as unsigned, exceeds a threshold. Of
        /// these, JoinRegistry reads back the resolver, docking and action names; the wrapperSet
        /// value is not read back, because setting DetachAction recomputes it.
        /// </summary>
        protected override void QuoteLine(System.Xml.XmlWriter firstContainer) {
            base.QuoteLine(firstContainer);
            if ((this.DetachActivator != null)) {
                firstContainer.WriteAttributeString(ImageOptionsAspectDesigner.BuildDomain(654763), this.DetachActivator.CopyConfig().SaveBookmark());
            }
            firstContainer.WriteAttributeString(ImageOptionsAspectDesigner.BuildDomain(655103), this.SaveDockingPane);
            if (((uint)(this.DetachAction) > ((uint)(PaneScopeAspectDesigner.HideSolution(2652446))))) {
                firstContainer.WriteAttributeString(ImageOptionsAspectDesigner.BuildDomain(665642), this.DetachAction.ToString());
                firstContainer.WriteAttributeString(ImageOptionsAspectDesigner.BuildDomain(665653), this.ViewOptions.PrintResource(SolutionEventArgs.wrapperSet, ""));
            }
        }
        
        /// <summary>
        /// Base state is read first, then each attribute is optional and resolved by name through
        /// XmlNameCache.GetName. Values are assigned through the setters, so SortDisk validation
        /// and DisableProject apply during loading. An action string outside the seven recognised
        /// ones leaves DetachAction unchanged.
        /// </summary>
        internal override void JoinRegistry(global::MivaFen.Core.Xml.XmlNode firstContainer, global::MivaFen.Core.Xml.XmlNameCache activeAddress) {
            base.JoinRegistry(firstContainer, activeAddress);
            string guid;
            if (firstContainer.Attributes.TryGetValue(activeAddress.GetName(ImageOptionsAspectDesigner.BuildDomain(654763)), out guid)) {
                this.DetachActivator = OptionsOptions.UnregisterTemplate(guid);
            }
            string updatedFile;
            if (firstContainer.Attributes.TryGetValue(activeAddress.GetName(ImageOptionsAspectDesigner.BuildDomain(655103)), out updatedFile)) {
                this.SaveDockingPane = updatedFile;
            }
            string propValue;
            if (firstContainer.Attributes.TryGetValue(activeAddress.GetName(ImageOptionsAspectDesigner.BuildDomain(665642)), out propValue)) {
                string stringValue = propValue;
                string switchField = stringValue;
                if ((switchField == ImageOptionsAspectDesigner.BuildDomain(665508))) {
                    this.DetachAction = ((ToolboxDictionary)(PaneScopeAspectDesigner.HideSolution(2652486)));
                }
                else if ((switchField == ImageOptionsAspectDesigner.BuildDomain(665536))) {
                    this.DetachAction = ((ToolboxDictionary)(PaneScopeAspectDesigner.HideSolution(2652490)));
                }
                else if ((switchField == ImageOptionsAspectDesigner.BuildDomain(665553))) {
                    this.DetachAction = ((ToolboxDictionary)(PaneScopeAspectDesigner.HideSolution(2652494)));
                }
                else if ((switchField == ImageOptionsAspectDesigner.BuildDomain(665570))) {
                    this.DetachAction = ((ToolboxDictionary)(PaneScopeAspectDesigner.HideSolution(2652498)));
                }
                else if ((switchField == ImageOptionsAspectDesigner.BuildDomain(665587))) {
                    this.DetachAction = ((ToolboxDictionary)(PaneScopeAspectDesigner.HideSolution(2652502)));
                }
                else if ((switchField == ImageOptionsAspectDesigner.BuildDomain(665606))) {
                    this.DetachAction = ((ToolboxDictionary)(PaneScopeAspectDesigner.HideSolution(2652506)));
                }
                else if ((switchField == ImageOptionsAspectDesigner.BuildDomain(663620))) {
                    this.DetachAction = ((ToolboxDictionary)(PaneScopeAspectDesigner.HideSolution(2652510)));
                }
            }
        }
    }
}
