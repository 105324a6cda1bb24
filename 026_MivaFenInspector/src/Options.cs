/*
 * Wraps keyed stores in typed objects. MethodSet holds a QueueType of settings with seeded
 * defaults and a version selector. ActivityType is a collection whose inserts, replacements,
 * removals and clears are mirrored into a QueueOptions list kept in a NetworkTable's store.
 * SolutionHelper validates values and forwards them to a nested XmlFileToken, TreeNodeStream and
 * FileType chain.
 */
namespace MivaFen.Inspector {
    using System;
    
    
    /// <summary>
    /// The public constructor seeds a nested QueueType with five entries, four of them
    /// OptionsInvoker.CopyDomain, and then stores it with two more entries. The internal
    /// constructor wraps an existing store and adds no defaults.
    /// </summary>
    public class MethodSet {
        
        private QueueType firstContainer;
        
        private NetworkTable activeAddress;
        
        public MethodSet() {
            QueueType instanceMap = new QueueType();
            instanceMap[SolutionEventArgs.idID] = OptionsInvoker.CopyDomain;
            instanceMap[SolutionEventArgs.fontToken] = OptionsInvoker.CopyDomain;
            instanceMap[SolutionEventArgs.namesCollection] = OptionsInvoker.CopyDomain;
            instanceMap[SolutionEventArgs.keywordsID] = OptionsInvoker.CopyDomain;
            instanceMap[SolutionEventArgs.caption] = SolutionEventArgs.lastName;
            this.firstContainer = new QueueType();
            this.firstContainer[SolutionEventArgs.optionsCollection] = SolutionEventArgs.cancelAvailable;
            this.firstContainer[SolutionEventArgs.nodeSet] = instanceMap;
            this.firstContainer[SolutionEventArgs.childContainer] = SolutionEventArgs.activeUri;
        }
        
        internal MethodSet(QueueType firstContainer) {
            this.firstContainer = firstContainer;
        }
        
        internal QueueType HideSolution {
            get {
                return this.firstContainer;
            }
        }
        
        /// <summary>
        /// A missing entry falls back to the same string as the first comparison, so it maps to the
        /// first branch's member, while an unrecognised stored string yields the starting default.
        /// The setter writes for MSXML40, MSXML30 and MSXML60 only; any other member leaves the
        /// entry unchanged. The seeded default equals the MSXML40 value.
        /// </summary>
        public DeviceDictionary OrderPackage {
            get {
                DeviceDictionary answer = ((DeviceDictionary)(PaneScopeAspectDesigner.HideSolution(2653895)));
                string filterType = this.firstContainer.PrintResource(ImageOptionsAspectDesigner.BuildDomain(499618), ImageOptionsAspectDesigner.BuildDomain(505241));
                string switchField = filterType;
                if ((switchField == ImageOptionsAspectDesigner.BuildDomain(505241))) {
                    answer = ((DeviceDictionary)(PaneScopeAspectDesigner.HideSolution(2653899)));
                }
                else if ((switchField == ImageOptionsAspectDesigner.BuildDomain(502846))) {
                    answer = ((DeviceDictionary)(PaneScopeAspectDesigner.HideSolution(2653903)));
                }
                else if ((switchField == ImageOptionsAspectDesigner.BuildDomain(503166))) {
                    answer = ((DeviceDictionary)(PaneScopeAspectDesigner.HideSolution(2653907)));
                }
                return answer;
            }
            set {
                switch (value) {
                    case DeviceDictionary.MSXML40:
                        this.firstContainer[SolutionEventArgs.optionsCollection] = SolutionEventArgs.cancelAvailable;
                        break;
                    case DeviceDictionary.MSXML30:
                        this.firstContainer[SolutionEventArgs.optionsCollection] = SolutionEventArgs.reasonID;
                        break;
                    case DeviceDictionary.MSXML60:
                        this.firstContainer[SolutionEventArgs.optionsCollection] = SolutionEventArgs.urlCount;
                        break;
                }
            }
        }
        
        /// <summary>
        /// The setter keeps the object and writes its HideSolution store under queryCache, or null,
        /// so the two stay paired; the getter returns only the object.
        /// </summary>
        public NetworkTable Publish {
            get {
                return this.activeAddress;
            }
            set {
                this.activeAddress = value;
                this.firstContainer[SolutionEventArgs.queryCache] = ((this.activeAddress != null) ? this.activeAddress.HideSolution : null);
            }
        }
    }
    
    /// <summary>
    /// The constructor creates the outputAvailable list if it is absent, then wraps each QueueType
    /// element in a ComponentStream. It calls base.InsertItem so that loading does not write
    /// entries back. Non-QueueType entries are skipped, so list positions can then differ from
    /// collection positions.
    /// </summary>
    public class ActivityType : System.Collections.ObjectModel.Collection<ComponentStream> {
        
        private NetworkTable firstContainer;
        
        internal ActivityType(NetworkTable firstContainer, PartitionContext activeAddress) {
            this.firstContainer = firstContainer;
            QueueOptions defaultCategory = (this.firstContainer.HideSolution[SolutionEventArgs.outputAvailable] as QueueOptions);
            if ((defaultCategory == null)) {
                defaultCategory = new QueueOptions();
                this.firstContainer.HideSolution[SolutionEventArgs.outputAvailable] = defaultCategory;
            }
            int index = PaneScopeAspectDesigner.HideSolution(2653951);
            for (int index1 = PaneScopeAspectDesigner.HideSolution(2653955); (index1 < defaultCategory.AttachAspect); index1 = (index1 + PaneScopeAspectDesigner.HideSolution(2653963))) {
                QueueType propertyXML = (defaultCategory[index1] as QueueType);
                if ((propertyXML != null)) {
                    ComponentStream windowInfo = new ComponentStream(propertyXML, activeAddress);
                    base.InsertItem(index, windowInfo);
                    index = (index + PaneScopeAspectDesigner.HideSolution(2653959));
                }
            }
        }
        
        /// <summary>
        /// Proceeds only when IndexOf(newItem) equals a looked-up value, otherwise the insert is
        /// silently ignored. The list is created on demand.
        /// </summary>
        protected override void InsertItem(int index, ComponentStream newItem) {
            if ((this.IndexOf(newItem) == PaneScopeAspectDesigner.HideSolution(2653947))) {
                QueueOptions defaultCategory = (this.firstContainer.HideSolution[SolutionEventArgs.outputAvailable] as QueueOptions);
                if ((defaultCategory == null)) {
                    defaultCategory = new QueueOptions();
                    this.firstContainer.HideSolution[SolutionEventArgs.outputAvailable] = defaultCategory;
                }
                base.InsertItem(index, newItem);
                // The array entry is inserted through DeleteProject at the list index given.
                defaultCategory.DeleteProject(index, newItem.OrderPackage);
            }
        }
        
        /// <summary>
        /// Replaces the item in the collection and the entry at the same list position, creating
        /// the list if absent.
        /// </summary>
        protected override void SetItem(int index, ComponentStream newItem) {
            ComponentStream itemToReplace = this.Items[index];
            base.SetItem(index, newItem);
            QueueOptions defaultCategory = (this.firstContainer.HideSolution[SolutionEventArgs.outputAvailable] as QueueOptions);
            if ((defaultCategory == null)) {
                defaultCategory = new QueueOptions();
                this.firstContainer.HideSolution[SolutionEventArgs.outputAvailable] = defaultCategory;
            }
            defaultCategory[index] = newItem.OrderPackage;
        }
        
        /// <summary>
        /// Removes the list entry at the same position through ReplaceTemplate after the collection
        /// item is removed.
        /// </summary>
        protected override void RemoveItem(int index) {
            ComponentStream itemToRemove = this.Items[index];
            base.RemoveItem(index);
            QueueOptions defaultCategory = (this.firstContainer.HideSolution[SolutionEventArgs.outputAvailable] as QueueOptions);
            defaultCategory.ReplaceTemplate(index);
        }
        
        /// <summary>
        /// Drops the whole list from the store before clearing; the next insert or replacement
        /// recreates an empty list.
        /// </summary>
        protected override void ClearItems() {
            this.firstContainer.HideSolution[SolutionEventArgs.outputAvailable] = null;
            base.ClearItems();
        }
    }
    
    /// <summary>
    /// The public constructor builds the XmlFileToken, TreeNodeStream and FileType chain. The
    /// two-argument public constructor chains to it and then assigns through the validating
    /// setters. The internal constructor wraps an existing store without creating nested objects
    /// here.
    /// </summary>
    public class SolutionHelper {
        
        private XmlFileToken firstContainer;
        
        public SolutionHelper() {
            this.firstContainer = new XmlFileToken();
            this.firstContainer.ReduceAspect = new TreeNodeStream();
            this.firstContainer.ReduceAspect.OrderPackage = new FileType();
        }
        
        public SolutionHelper(string firstContainer, byte[] activeAddress) : 
                this() {
            this.HideSolution = firstContainer;
            this.OrderPackage = activeAddress;
        }
        
        internal SolutionHelper(string firstContainer, QueueType activeAddress) {
            this.firstContainer = new XmlFileToken(activeAddress);
            this.HideSolution = firstContainer;
        }
        
        internal XmlFileToken BuildDomain {
            get {
                return this.firstContainer;
            }
            set {
                this.firstContainer = value;
            }
        }
        
        /// <summary>
        /// Both null and "" are rejected with ArgumentNullException.
        /// </summary>
        public string HideSolution {
            get {
                return this.firstContainer.OrderPackage;
            }
            set {
                if (string.IsNullOrEmpty(value)) {
                    throw new System.ArgumentNullException(ImageOptionsAspectDesigner.BuildDomain(682914));
                }
                this.firstContainer.OrderPackage = value;
            }
        }
        
        /// <summary>
        /// Null is rejected; the getter and setter both go through the nested
        /// ReduceAspect.OrderPackage chain.
        /// </summary>
        public byte[] OrderPackage {
            get {
                return this.firstContainer.ReduceAspect.OrderPackage.HideSolution;
            }
            set {
                if ((value == null)) {
                    throw new System.ArgumentNullException();
                }
                this.firstContainer.ReduceAspect.OrderPackage.HideSolution = value;
            }
        }
        
        /// <summary>
        /// Rejects null and "" before forwarding to the nested FileType.
        /// </summary>
        public string Publish {
            get {
                return this.firstContainer.ReduceAspect.OrderPackage.OrderPackage;
            }
            set {
                if (string.IsNullOrEmpty(value)) {
                    throw new System.ArgumentNullException(ImageOptionsAspectDesigner.BuildDomain(664875), ImageOptionsAspectDesigner.BuildDomain(664892));
                }
                this.firstContainer.ReduceAspect.OrderPackage.OrderPackage = value;
            }
        }
    }
}
