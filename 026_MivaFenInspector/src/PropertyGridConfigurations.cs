/*
 * Defines two ImageAttribute subclasses. IconEventArgs handles a single value: Allocate clamps it,
 * scales it to a byte and writes three copies; NavigateDevice copies it unchanged;
 * SearchConnection wraps the first value in an AddinEditor. CommandAttribute pairs an element
 * attribute (managerLength) with a byte table (CheckDisk), and both are kept as entries of a
 * QueueOptions. AllocatePane builds a byte table and a double table from them. Allocate and
 * NavigateDevice then look entries up by index, so AllocatePane must run before either of them is
 * called.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace MivaFen.Inspector
{
    public class IconEventArgs : ImageAttribute
    {
        public IconEventArgs()
            : base(SolutionEventArgs.handlerPosition)
        {
            this.timer = (ImageService)PaneScopeAspectDesigner.HideSolution(1300655);
        }

        public override bool Equals(object obj)
        {
            // Every IconEventArgs equals every other one, because no state is compared.
            IconEventArgs o = obj as IconEventArgs;
            return o != null;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override String FreeCommand
        {
            get
            {
                return ImageOptionsAspectDesigner.BuildDomain(21472);
            }
        }

        public override int RemoveEmulator
        {
            get
            {
                return PaneScopeAspectDesigner.HideSolution(1300575);
            }
        }

        internal override ImageService ClearDomain
        {
            get
            {
                return (ImageService)PaneScopeAspectDesigner.HideSolution(1300579);
            }
        }

        /// <summary>
        /// Clamps the input to the lower and upper bounds in place, so the caller's array is
        /// modified. The parameter addressSet is not read.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void Allocate(double[] firstContainer, int activeAddress, byte[] userDataDisposed, int currentNode, int addressSet)
        {
            // value normalization
            if (firstContainer[activeAddress] < PaneScopeAspectDesigner.ReduceAspect(1300583))
            {
                firstContainer[activeAddress] = PaneScopeAspectDesigner.ReduceAspect(1300591);
            }
            if (firstContainer[activeAddress] > PaneScopeAspectDesigner.ReduceAspect(1300599))
            {
                firstContainer[activeAddress] = PaneScopeAspectDesigner.ReduceAspect(1300607);
            }

            // The scaled value is cast to byte, which drops the fractional part. That one byte is
            // written at currentNode and at two further offsets.
            byte currentNode2 = (byte)(firstContainer[activeAddress] * PaneScopeAspectDesigner.ReduceAspect(1300623) + PaneScopeAspectDesigner.ReduceAspect(1300631));
            userDataDisposed[currentNode] = currentNode2;
            userDataDisposed[currentNode + PaneScopeAspectDesigner.HideSolution(1300615)] = currentNode2;
            userDataDisposed[currentNode + PaneScopeAspectDesigner.HideSolution(1300619)] = currentNode2;
        }

        internal override void NavigateDevice(double[] firstContainer, int activeAddress, double[] userDataDisposed, int currentNode)
        {
            // Copies the single value across with no clamping or scaling, unlike Allocate.
            userDataDisposed[currentNode] = firstContainer[activeAddress];
        }

        internal override PluginResolver SearchConnection(double[] firstContainer)
        {
            // A null array, or one whose length equals that constant, is replaced with a new
            // zeroed array. The AddinEditor then receives 0.0.
            if ((firstContainer == null) || (firstContainer.Length == PaneScopeAspectDesigner.HideSolution(1300639)))
            {
                firstContainer = new double[PaneScopeAspectDesigner.HideSolution(1300647)];
            }

            AddinEditor o = new AddinEditor(firstContainer[PaneScopeAspectDesigner.HideSolution(1300651)]);
            return o;
        }
    }

    /// <summary>
    /// Holds a table of entries, where each entry has a fixed number of byte components described
    /// by the element attribute in managerLength.
    /// </summary>
    public class CommandAttribute : ImageAttribute
    {
        /// <summary>
        /// Element attribute that describes each table entry. Its RemoveEmulator gives the number
        /// of components per entry.
        /// </summary>
        private ImageAttribute managerLength;
        /// <summary>
        /// Byte table built lazily by AllocatePane and read by Allocate. It stays null until
        /// AllocatePane runs.
        /// </summary>
        private byte[] valuesPosition;
        /// <summary>
        /// Double table built lazily by AllocatePane and read by NavigateDevice. It stays null
        /// until AllocatePane runs.
        /// </summary>
        private double[] nameSet;

        #region Constructors
        internal CommandAttribute(QueueOptions firstContainer)
            : base(firstContainer)
        {
            // Resolves one QueueOptions entry, read at a fixed position, into the element
            // attribute.
            WindowLoader a = this.CopyAddin.FindQueue(PaneScopeAspectDesigner.HideSolution(1301123));
            this.managerLength = ImageAttribute.NavigateIcon(a);
            XmlFileSerializer o = this.managerLength as XmlFileSerializer;
            // When the resolved attribute is an XmlFileSerializer, its kind picks the replacement:
            // Generic2D gives IconEventArgs, Ansi gives DockingPaneList, and Manual gives
            // DeploymentSettings. Any other kind keeps the XmlFileSerializer.
            if (o != null)
            {
                ImageService dc = o.UpdateIcon.SortDisk;
                ImageService currentNode = dc;
                switch (currentNode)
                {
                    case ImageService.Generic2D :
                        this.managerLength = new IconEventArgs();
                        break;

                    case ImageService.Ansi :
                        this.managerLength = new DockingPaneList();
                        break;

                    case ImageService.Manual :
                        this.managerLength = new DeploymentSettings();
                        break;
                }
            }
            this.timer = (ImageService)PaneScopeAspectDesigner.HideSolution(1301131);
        }

        /// <summary>
        /// Builds a fresh list by appending, in order, a SolutionEventArgs entry, the
        /// DockingPaneList's own entry, a ConnectionLayout, and an ImageCollection holding a new
        /// byte array. The properties below read and replace entries at fixed positions, so they
        /// rely on this order.
        /// </summary>
        public CommandAttribute()
            : base(new QueueOptions())
        {
            this.CopyAddin.DisposeOutline(SolutionEventArgs.optionsList);
            this.managerLength = new DockingPaneList();
            this.CopyAddin.DisposeOutline(this.managerLength.QuoteView);
            this.CopyAddin.DisposeOutline(new ConnectionLayout((PaneScopeAspectDesigner.ReduceAspect(1301135))));
            ImageCollection o = new ImageCollection();
            o.IncreaseTemplate = new byte[PaneScopeAspectDesigner.HideSolution(1301143)];
            this.CopyAddin.DisposeOutline(o);
            this.timer = (ImageService)PaneScopeAspectDesigner.HideSolution(1301147);
        }

        #endregion

        internal QueueOptions CopyAddin
        {
            get
            {
                return this.QuoteView as QueueOptions;
            }
        }

        #region Public Properties
        /// <summary>
        /// Gets or sets element properties.
        /// </summary>
        /// <value>The element properties.</value>
        public ImageAttribute OpenDeployment
        {
            get { return this.managerLength; }
            set
            {
                if (value == null) 
                { throw new ArgumentNullException(ImageOptionsAspectDesigner.BuildDomain(57062), ImageOptionsAspectDesigner.BuildDomain(57091)); }

                this.managerLength = value;
                // Also replaces the matching QueueOptions entry, so the stored list stays in step
                // with the field.
                this.CopyAddin[PaneScopeAspectDesigner.HideSolution(1300839)] = this.managerLength.QuoteView;
            }
        }

        /// <summary>
        /// Gets the number of elements.
        /// </summary>
        /// <value>The number of elements.</value>
        public int DisposeDirectory
        {
            // The getter adds a constant to what DisableAspect reads back. The setter stores the
            // value minus a constant in a new ConnectionLayout.
            get { return this.CopyAddin.DisableAspect(PaneScopeAspectDesigner.HideSolution(1300843)) + PaneScopeAspectDesigner.HideSolution(1300847); }
            set
            {
                // Only an upper bound is checked here. Values below it, including zero and
                // negatives, pass through to the ConnectionLayout.
                if (value > PaneScopeAspectDesigner.HideSolution(1300851)) 
                { throw new ArgumentOutOfRangeException (ImageOptionsAspectDesigner.BuildDomain(57150), ImageOptionsAspectDesigner.BuildDomain(57171)); }

                this.CopyAddin[PaneScopeAspectDesigner.HideSolution(1300859)] = new ConnectionLayout((value - PaneScopeAspectDesigner.HideSolution(1300863)));
            }
        }

        public byte[] CheckDisk
        {
            get
            {

                // The table comes from the ImageCollection entry if there is one, otherwise from a
                // ControlConverter entry, otherwise it is null.
                byte[] firstContainer = null;
                ImageCollection o = this.CopyAddin[PaneScopeAspectDesigner.HideSolution(1300867)] as ImageCollection;
                if (o != null)
                {
                    firstContainer = (o.SearchMemory as DeploymentOptions).SearchAction();
                }
                else
                {
                    ControlConverter a = this.CopyAddin.FindQueue(PaneScopeAspectDesigner.HideSolution(1300871)) as ControlConverter;
                    if (a != null)
                    {
                        firstContainer = a.UpdateControl;
                    }
                }

                // The required size is entry count times components per entry. For example, 4
                // entries of 3 components need 12 bytes.
                int currentNode = this.DisposeDirectory * this.managerLength.RemoveEmulator;
                // A null or too-short table is replaced by one of the required size. With 5 stored
                // bytes and 12 required, bytes 0 to 4 are copied and bytes 5 to 11 get the fill
                // byte. A table that is long enough is returned as it is, even if it is longer
                // than required.
                if ((firstContainer == null) || (firstContainer.Length < currentNode))
                {
                    byte[] i = new byte[currentNode];
                    if (firstContainer == null)
                    {
                        for (int j = PaneScopeAspectDesigner.HideSolution(1300879); j < i.Length; j += PaneScopeAspectDesigner.HideSolution(1300887))
                        {
                            i[j] = (byte)PaneScopeAspectDesigner.HideSolution(1300883);
                        }
                    }
                    else
                    {
                        Buffer.BlockCopy(firstContainer, PaneScopeAspectDesigner.HideSolution(1300891), i, PaneScopeAspectDesigner.HideSolution(1300895), firstContainer.Length);
                        for (int j = firstContainer.Length; j < i.Length; j += PaneScopeAspectDesigner.HideSolution(1300903))
                        {
                            i[j] = (byte)PaneScopeAspectDesigner.HideSolution(1300899);
                        }
                    }
                    firstContainer = i;
                }
                return firstContainer;
            }
            set
            {
                if (value == null) 
                { throw new ArgumentNullException(ImageOptionsAspectDesigner.BuildDomain(57268), ImageOptionsAspectDesigner.BuildDomain(57289)); }
                // For an ImageCollection, the uriAvailable item is cleared before the bytes are
                // stored. If the entry is neither an ImageCollection nor a ControlConverter, the
                // value is dropped without an error.
                if (this.CopyAddin[PaneScopeAspectDesigner.HideSolution(1300907)] is ImageCollection)
                {
                    ((ImageCollection)this.CopyAddin[PaneScopeAspectDesigner.HideSolution(1300907)])[SolutionEventArgs.uriAvailable] = null;
                    ((ImageCollection)this.CopyAddin[PaneScopeAspectDesigner.HideSolution(1300907)]).IncreaseTemplate = value;
                }
                else 
                {
                    if (this.CopyAddin[PaneScopeAspectDesigner.HideSolution(1300911)] is ControlConverter)
                    {
                        ((ControlConverter)this.CopyAddin[PaneScopeAspectDesigner.HideSolution(1300911)]).UpdateControl = value;
                    }
                }
            }
        }


        [EditorBrowsable(EditorBrowsableState.Never)]
        public byte[] ShowBookmark
        {
            // Returns the table as built by AllocatePane, or null before that call.
            get { return this.valuesPosition; }
        }

        internal double[] BuildDialog
        {
            get { return this.nameSet; }
        }

        public override int RemoveEmulator
        {
            get
            {
                return PaneScopeAspectDesigner.HideSolution(1300915);
            }
        }

        internal override ImageService ClearDomain
        {
            get
            {
                // Forwards to the element attribute, so this changes whenever OpenDeployment is
                // replaced.
                return this.managerLength.ClearDomain;
            }
        }
        #endregion

        #region Public Methods

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void AllocatePane()
        {
            if (this.valuesPosition == null)
            {
                ImageService a = this.managerLength.SortDisk;
                ImageService o = a;
                switch (o)
                {
                    case ImageService.Abgr1 :
                    case ImageService.Generic1D :
                        // These kinds use the stored bytes directly, with no per-entry conversion.
                        this.valuesPosition = this.CheckDisk;
                        break;
                    case ImageService.Certain3x1 :
                    case ImageService.Precise3x1 :
                        byte[] i = this.CheckDisk;
                        // Each source byte is written into three positions of a table three times
                        // longer. For example, byte j goes to the slot at j times the multiplier
                        // and to two offset slots after it.
                        this.valuesPosition = new byte[PaneScopeAspectDesigner.HideSolution(1300923) * i.Length];
                        for (int j = PaneScopeAspectDesigner.HideSolution(1300927); j < i.Length; j += PaneScopeAspectDesigner.HideSolution(1300951))
                        {
                            this.valuesPosition[PaneScopeAspectDesigner.HideSolution(1300931) * j] = i[j];
                            this.valuesPosition[(PaneScopeAspectDesigner.HideSolution(1300935) * j) + PaneScopeAspectDesigner.HideSolution(1300939)] = i[j];
                            this.valuesPosition[(PaneScopeAspectDesigner.HideSolution(1300943) * j) + PaneScopeAspectDesigner.HideSolution(1300947)] = i[j];
                        }
                        break;

                    default:
                        int by = this.DisposeDirectory;
                        this.valuesPosition = new byte[PaneScopeAspectDesigner.HideSolution(1300955) * by];
                        byte[] i2 = this.CheckDisk;
                        int i3 = this.managerLength.RemoveEmulator;
                        double[] i4 = new double[i3];
                        // For entry j, the component bytes at j*n through j*n+n-1 (with n
                        // components per entry) are scaled to doubles. The element attribute's
                        // Allocate then encodes them into the byte table at that entry's offset.
                        for (int j = PaneScopeAspectDesigner.HideSolution(1300959); j < by; j += PaneScopeAspectDesigner.HideSolution(1300987))
                        {
                            for (int j2 = PaneScopeAspectDesigner.HideSolution(1300963); j2 < i3; j2 += PaneScopeAspectDesigner.HideSolution(1300975))
                            {

                                i4[j2] = i2[(j * i3) + j2] / PaneScopeAspectDesigner.ReduceAspect(1300967);
                            }
                            this.managerLength.Allocate(i4, PaneScopeAspectDesigner.HideSolution(1300979), this.valuesPosition, j * PaneScopeAspectDesigner.HideSolution(1300983));
                        }
                        break;
                }
            }
            if (this.nameSet == null)
            {
                ImageService a = this.managerLength.SortDisk;
                ImageService o = a;
                switch (o)
                {
                    case ImageService.Abgr1 :
                    case ImageService.Generic1D :
                        {
                            // This branch also replaces the byte table with CheckDisk before
                            // converting it to doubles, whatever the first block built.
                            this.valuesPosition = this.CheckDisk;
                            this.nameSet = new double[this.valuesPosition.Length];
                            for (int i = PaneScopeAspectDesigner.HideSolution(1300999); i < this.valuesPosition.Length; i += PaneScopeAspectDesigner.HideSolution(1301011))
                            {
                                this.nameSet[i] = this.valuesPosition[i] / PaneScopeAspectDesigner.ReduceAspect(1301003);
                            }
                        }
                        break;
                    case ImageService.Certain3x1 :
                    case ImageService.Precise3x1 :
                        {
                            byte[] i = this.CheckDisk;
                            this.nameSet = new double[i.Length];
                            for (int j = PaneScopeAspectDesigner.HideSolution(1301015); j < i.Length; j += PaneScopeAspectDesigner.HideSolution(1301027))
                            {
                                this.nameSet[j] = i[j] / PaneScopeAspectDesigner.ReduceAspect(1301019);
                            }
                        }
                        break;
                    case ImageService.Ansi :
                        {
                            int i = this.DisposeDirectory;
                            byte[] j = this.CheckDisk;
                            int j2 = this.managerLength.RemoveEmulator;
                            double[] j3 = new double[j2];
                            // The output stride comes from the element attribute's UpdateIcon
                            // count, which can differ from the input component count n used to
                            // read the bytes.
                            this.nameSet = new double[((this.managerLength as Control).UpdateIcon.RemoveEmulator) * i];
                            for (int j4 = PaneScopeAspectDesigner.HideSolution(1301031); j4 < i; j4 += PaneScopeAspectDesigner.HideSolution(1301055))
                            {
                                for (int j5 = PaneScopeAspectDesigner.HideSolution(1301035); j5 < j2; j5 += PaneScopeAspectDesigner.HideSolution(1301047))
                                {
                                    j3[j5] = j[(j4 * j2) + j5] / PaneScopeAspectDesigner.ReduceAspect(1301039);
                                }
                                this.managerLength.NavigateDevice(j3, PaneScopeAspectDesigner.HideSolution(1301051), this.nameSet, j4 * ((this.managerLength as Control).UpdateIcon.RemoveEmulator));
                            }
                        }
                        break;
                    default:
                        int i6 = this.DisposeDirectory;
                        byte[] i7 = this.CheckDisk;
                        int i8 = this.managerLength.RemoveEmulator;
                        double[] i9 = new double[i8];
                        int i10 = i8;
                        // The output stride equals the input component count unless the element
                        // attribute is an IconTable, in which case its UpdateIcon count is used.
                        IconTable i11 = this.managerLength as IconTable;
                        if (i11 != null)
                        {
                            i10 = i11.UpdateIcon.RemoveEmulator;
                        }

                        this.nameSet = new double[i10 * i6];
                        for (int j = PaneScopeAspectDesigner.HideSolution(1301059); j < i6; j += PaneScopeAspectDesigner.HideSolution(1301083))
                        {
                            for (int j2 = PaneScopeAspectDesigner.HideSolution(1301063); j2 < i8; j2 += PaneScopeAspectDesigner.HideSolution(1301075))
                            {

                                i9[j2] = i7[(j * i8) + j2] / PaneScopeAspectDesigner.ReduceAspect(1301067);
                            }
                            // The offset steps by the output component count computed above.
                            this.managerLength.NavigateDevice(i9, PaneScopeAspectDesigner.HideSolution(1301079), this.nameSet, j * i10);
                        }
                        break;
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void Allocate(double[] firstContainer, int activeAddress, byte[] userDataDisposed, int currentNode, int addressSet)
        {
            // The input value is truncated to an int and used as an entry index into the byte
            // table built by AllocatePane.
            int i = PaneScopeAspectDesigner.HideSolution(1301087) * (int)firstContainer[activeAddress];
            // An index too close to the end writes nothing, so the destination bytes keep their
            // previous contents.
            if (i < (this.valuesPosition.Length - PaneScopeAspectDesigner.HideSolution(1301091)))
            {
                userDataDisposed[currentNode] = this.valuesPosition[i];
                userDataDisposed[currentNode + PaneScopeAspectDesigner.HideSolution(1301095)] = this.valuesPosition[i + PaneScopeAspectDesigner.HideSolution(1301099)];
                userDataDisposed[currentNode + PaneScopeAspectDesigner.HideSolution(1301103)] = this.valuesPosition[i + PaneScopeAspectDesigner.HideSolution(1301107)];
            }
        }

        internal override void NavigateDevice(double[] firstContainer, int activeAddress, double[] userDataDisposed, int currentNode)
        {
            // Looks up entry i in the double table: with 3 components and i = 2, elements 6 to 8
            // are copied to currentNode and the next two positions.
            int i = (int)firstContainer[activeAddress];
            int dc = this.managerLength.RemoveEmulator;
            for (int j = PaneScopeAspectDesigner.HideSolution(1301111); j < dc; j += PaneScopeAspectDesigner.HideSolution(1301115))
            {
                userDataDisposed[currentNode + j] = this.nameSet[(dc * i) + j];
            }
        }

        internal override PluginResolver SearchConnection(double[] firstContainer)
        {
            ConnectionType o = new ConnectionType(this);
            // The first input value is truncated to an int to set PublishServer on the resolver.
            o.PublishServer = (int)firstContainer[PaneScopeAspectDesigner.HideSolution(1301119)];
            return o;
        }

        #endregion
    }
}
