/*
 * Converts component values in a colour space whose parameters are stored in a dictionary inside
 * its underlying array, and exposes four of them as array-valued properties. Each property fetches
 * that dictionary from the array at a fixed index and returns the stored list's values, or null
 * when none is stored; each setter checks the length and stores a new list. AddAssembly and
 * CopyMethod run one pipeline: copy the inputs into a scratch buffer, shape each one with its
 * exponent, mix them with matrix entries into three sums, weight those sums into three outputs,
 * then apply a two-piece curve and a clamp. AddAssembly then scales the outputs to bytes, while
 * CopyMethod keeps them as doubles.
 */
using System;

namespace MivaFen.Inspector
{
    /// <summary>
    /// Represents the device info provider.
    /// </summary>
    public class DeviceInfo : SolutionOptions
    {
        /// <summary>
        /// Scratch buffer shared by both conversion methods: each call copies its input components
        /// in and transforms them in place, so every call overwrites the values left by the
        /// previous one.
        /// </summary>
        double[] managerInitialized;

        /// <summary>
        /// Wraps an existing array, which the base keeps as the underlying object. Nothing is
        /// written into it, so the properties return whatever the array's dictionary already holds,
        /// or null. ViewVector calls this constructor for arrays whose first name equals
        /// SelectionLoader.cancelLength.
        /// </summary>
        internal DeviceInfo(SolutionList lineAvailable) : base(lineAvailable)
        {
            // Sets the inherited field that ResolveNetwork returns.
            addressAvailable = (PaneLoader)PaneManagerContextEditor.SaveLine(1298704);

            // Sized once here, so the copy and loop bounds inside AddAssembly and CopyMethod must
            // stay within this length.
            managerInitialized = new double[PaneManagerContextEditor.SaveLine(1298708)];
        }

        /// <summary>
        /// Creates new instance of the <see cref="DeviceInfo"/> class.
        /// </summary>
        public DeviceInfo() : base(new SolutionList())
        {
            // Builds a new underlying array: the family name that ViewVector tests for goes in
            // first, then an empty dictionary, which the properties later find by index in this
            // array.
            ShowConnection.ExtractOutline(SelectionLoader.cancelLength);
            ShowConnection.ExtractOutline(new AddinHelper());

            // Default values are produced by ToggleDatabase and assigned through the EditBuilder
            // setter. The setter rejects an array of the wrong length, so the size requested here
            // must match the length that setter checks.
            double[] values = new double[PaneManagerContextEditor.SaveLine(1298712)];
            PaneManagerContextEditor.ToggleDatabase(values, 1298716);
            EditBuilder = values;

            // Same inherited field and scratch buffer setup as the internal constructor, done
            // after the array exists.
            addressAvailable = (PaneLoader)PaneManagerContextEditor.SaveLine(1298741);

            managerInitialized = new double[PaneManagerContextEditor.SaveLine(1298745)];
        }

        /// <summary>
        /// The base object cast with `as`, so this is null whenever the underlying object is not a
        /// SolutionList.
        /// </summary>
        internal SolutionList ShowConnection
        {
            get { return (CloneMenuItem as SolutionList); }
        }

        /// <summary>
        /// Stored under the SelectionLoader.childWindow key. The getter returns null both when the
        /// key is absent and when its value is not a SolutionList. The setter throws
        /// ArgumentOutOfRangeException for null or for an array of the wrong length, and otherwise
        /// replaces the stored entry with a new list built from the value.
        /// </summary>
        public double[] EditBuilder
        {
            get
            {
                double[] result = null;
                AddinHelper entry = (ShowConnection[PaneManagerContextEditor.SaveLine(1297708)] as AddinHelper);
                SolutionList list = (entry[SelectionLoader.childWindow] as SolutionList);

                if (list != null)
                {
                    result = list.SavePage();
                }

                return result;
            }
            set
            {
                if (value == null || value.Length != PaneManagerContextEditor.SaveLine(1297712))
                {
                    throw new ArgumentOutOfRangeException(IconConverterContextEditor.NavigateXmlFile(55343), IconConverterContextEditor.NavigateXmlFile(55364));
                }

                AddinHelper entry = (ShowConnection[PaneManagerContextEditor.SaveLine(1297724)] as AddinHelper);
                entry[SelectionLoader.childWindow] = new SolutionList(value);
            }
        }

        /// <summary>
        /// Same lookup and validation pattern as EditBuilder, but stored under the
        /// SelectionLoader.pathCollection key.
        /// </summary>
        public double[] FreeView
        {
            get
            {
                double[] result = null;
                AddinHelper entry = (ShowConnection[PaneManagerContextEditor.SaveLine(1297728)] as AddinHelper);
                SolutionList list = (entry[SelectionLoader.pathCollection] as SolutionList);

                if (list != null)
                {
                    result = list.SavePage();
                }

                return result;
            }
            set
            {
                if (value == null || value.Length != PaneManagerContextEditor.SaveLine(1297732))
                {
                    throw new ArgumentOutOfRangeException(IconConverterContextEditor.NavigateXmlFile(55441), IconConverterContextEditor.NavigateXmlFile(55462));
                }

                AddinHelper entry = (ShowConnection[PaneManagerContextEditor.SaveLine(1297744)] as AddinHelper);

                // Only non-null arrays reach this point, because null is rejected by the length
                // check above.
                if (value != null)
                {
                    entry[SelectionLoader.pathCollection] = new SolutionList(value);
                }
                else
                {
                    entry[SelectionLoader.pathCollection] = null;
                }
            }
        }

        /// <summary>
        /// Per-component exponents for the shaping step, stored under SelectionLoader.nextNode.
        /// When this returns null, both conversion methods build a default array instead.
        /// </summary>
        public double[] RemoveGroup
        {
            get
            {
                double[] result = null;
                AddinHelper entry = (ShowConnection[PaneManagerContextEditor.SaveLine(1297748)] as AddinHelper);
                SolutionList list = (entry[SelectionLoader.nextNode] as SolutionList);

                if (list != null)
                {
                    result = list.SavePage();
                }

                return result;
            }
            set
            {
                if (value == null || value.Length != PaneManagerContextEditor.SaveLine(1297752))
                {
                    throw new ArgumentOutOfRangeException(IconConverterContextEditor.NavigateXmlFile(41862), IconConverterContextEditor.NavigateXmlFile(55819));
                }

                AddinHelper entry = (ShowConnection[PaneManagerContextEditor.SaveLine(1297764)] as AddinHelper);

                if (value != null)
                {
                    entry[SelectionLoader.nextNode] = new SolutionList(value);
                }
                else
                {
                    entry[SelectionLoader.nextNode] = null;
                }
            }
        }

        /// <summary>
        /// The mixing matrix, stored under SelectionLoader.cancelEnabled. Entries are read by index
        /// in the three weighted sums, and when the property returns null a default array is built
        /// in its place.
        /// </summary>
        public double[] SelectProcess
        {
            get
            {
                double[] result = null;
                AddinHelper entry = (ShowConnection[PaneManagerContextEditor.SaveLine(1297768)] as AddinHelper);
                SolutionList list = (entry[SelectionLoader.cancelEnabled] as SolutionList);

                if (list != null)
                {
                    result = list.SavePage();
                }

                return result;
            }
            set
            {
                if (value == null || value.Length != PaneManagerContextEditor.SaveLine(1297772))
                {
                    throw new ArgumentOutOfRangeException(IconConverterContextEditor.NavigateXmlFile(55886), IconConverterContextEditor.NavigateXmlFile(55899));
                }

                AddinHelper entry = (ShowConnection[PaneManagerContextEditor.SaveLine(1297784)] as AddinHelper);

                if (value != null)
                {
                    entry[SelectionLoader.cancelEnabled] = new SolutionList(value);
                }
                else
                {
                    entry[SelectionLoader.cancelEnabled] = null;
                }
            }
        }

        /// <summary>
        /// Component count. MenuType.FreeView uses it to size the buffer it fills before
        /// converting.
        /// </summary>
        public override int SelectMenuItem
        {
            get { return PaneManagerContextEditor.SaveLine(1297788); }
        }

        internal override PaneLoader DisableAssistant
        {
            get { return (PaneLoader)PaneManagerContextEditor.SaveLine(1297792); }
        }

        #region Public methods

        /// <summary>
        /// Converts components starting at the given offset of the input and writes three bytes at
        /// lastPropStore in the output array. The final parameter is never read here.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override void AddAssembly(double[] lineAvailable, int managerInitialized, byte[] activeMessage, int lastPropStore, int childVariable)
        {
            // The fallback exponents are rebuilt on every call that finds none stored; nothing is
            // written back to the dictionary.
            double[] exponents = RemoveGroup;

            if (exponents == null)
            {
                double[] defaultExponents = new double[PaneManagerContextEditor.SaveLine(1297796)];
                PaneManagerContextEditor.ToggleDatabase(defaultExponents, 1297800);
                exponents = defaultExponents;
            }

            // Array.Copy throws ArgumentException when the input has too few elements after the
            // offset, before any state changes except the exponent lookup.
            System.Array.Copy(lineAvailable, managerInitialized, this.managerInitialized, PaneManagerContextEditor.SaveLine(1297825), PaneManagerContextEditor.SaveLine(1297829));

            for (int index = PaneManagerContextEditor.SaveLine(1297833); index < PaneManagerContextEditor.SaveLine(1297889); index += PaneManagerContextEditor.SaveLine(1297885))
            {
                // Scale and offset, then the cast to int truncates toward zero, which quantises
                // the value: 12.7 becomes 12 and -0.4 becomes 0.
                this.managerInitialized[index] = (int)(PaneManagerContextEditor.AttachDrive(1297837) * this.managerInitialized[index] + PaneManagerContextEditor.AttachDrive(1297845));
                // Normalises the quantised value, raises it to this component's exponent, rescales
                // it, and truncates it again. Math.Pow returns NaN for a negative base with a
                // non-integer exponent, and the int cast of NaN is unspecified.
                this.managerInitialized[index] = ((int)(PaneManagerContextEditor.AttachDrive(1297853) * Math.Pow((this.managerInitialized[index] / PaneManagerContextEditor.AttachDrive(1297861)), exponents[index]) + PaneManagerContextEditor.AttachDrive(1297869)));
                // Divides the quantised result back down; this value is what the matrix step
                // reads.
                this.managerInitialized[index] = (this.managerInitialized[index] / PaneManagerContextEditor.AttachDrive(1297877));
            }

            // The matrix fallback follows the same rule as the exponents: it is rebuilt per call
            // and never stored.
            double[] matrix = SelectProcess;

            if (matrix == null)
            {
                double[] defaultMatrix = new double[PaneManagerContextEditor.SaveLine(1297893)];
                PaneManagerContextEditor.ToggleDatabase(defaultMatrix, 1297897);
                matrix = defaultMatrix;
            }

            // Each of the three sums multiplies three matrix entries with three scratch entries;
            // which entries pair up is fixed by the indices read here.
            double first =
                (matrix[PaneManagerContextEditor.SaveLine(1297970)] * this.managerInitialized[PaneManagerContextEditor.SaveLine(1297974)] +
                matrix[PaneManagerContextEditor.SaveLine(1297978)] * this.managerInitialized[PaneManagerContextEditor.SaveLine(1297982)] +
                matrix[PaneManagerContextEditor.SaveLine(1297986)] * this.managerInitialized[PaneManagerContextEditor.SaveLine(1297990)]);

            double second =
                (matrix[PaneManagerContextEditor.SaveLine(1297994)] * this.managerInitialized[PaneManagerContextEditor.SaveLine(1297998)] +
                matrix[PaneManagerContextEditor.SaveLine(1298002)] * this.managerInitialized[PaneManagerContextEditor.SaveLine(1298006)] +
                matrix[PaneManagerContextEditor.SaveLine(1298010)] * this.managerInitialized[PaneManagerContextEditor.SaveLine(1298014)]);

            double third =
                (matrix[PaneManagerContextEditor.SaveLine(1298018)] * this.managerInitialized[PaneManagerContextEditor.SaveLine(1298022)] +
                matrix[PaneManagerContextEditor.SaveLine(1298026)] * this.managerInitialized[PaneManagerContextEditor.SaveLine(1298030)] +
                matrix[PaneManagerContextEditor.SaveLine(1298034)] * this.managerInitialized[PaneManagerContextEditor.SaveLine(1298038)]);

            // Combines the three sums into the outputs with fixed signed weights. Every output
            // depends on all three sums.
            double[] result = new double[PaneManagerContextEditor.SaveLine(1298042)];
            result[PaneManagerContextEditor.SaveLine(1298046)] = first * PaneManagerContextEditor.AttachDrive(1298050) - second * PaneManagerContextEditor.AttachDrive(1298058) - third * PaneManagerContextEditor.AttachDrive(1298066);
            result[PaneManagerContextEditor.SaveLine(1298074)] = -first * PaneManagerContextEditor.AttachDrive(1298078) + second * PaneManagerContextEditor.AttachDrive(1298086) + third * PaneManagerContextEditor.AttachDrive(1298094);
            result[PaneManagerContextEditor.SaveLine(1298102)] = first * PaneManagerContextEditor.AttachDrive(1298106) - second * PaneManagerContextEditor.AttachDrive(1298114) + third * PaneManagerContextEditor.AttachDrive(1298122);

            // For each output, the first expression picks the linear branch at or below a
            // threshold and the power-law branch (scale, power, subtract) above it. The second
            // expression replaces values above an upper bound or below a lower bound with fixed
            // values and leaves values in between unchanged.
            for (int channel = PaneManagerContextEditor.SaveLine(1298130); channel < PaneManagerContextEditor.SaveLine(1298210); channel += PaneManagerContextEditor.SaveLine(1298206))
            {
                result[channel] = result[channel] <= PaneManagerContextEditor.AttachDrive(1298134) ? PaneManagerContextEditor.AttachDrive(1298166) * result[channel] : PaneManagerContextEditor.AttachDrive(1298142) * System.Math.Pow(result[channel], PaneManagerContextEditor.AttachDrive(1298150)) - PaneManagerContextEditor.AttachDrive(1298158);
                result[channel] = result[channel] > PaneManagerContextEditor.AttachDrive(1298174) ? PaneManagerContextEditor.AttachDrive(1298198) : result[channel] < PaneManagerContextEditor.AttachDrive(1298182) ? PaneManagerContextEditor.AttachDrive(1298190) : result[channel];
            }

            // Each clamped output is scaled, offset, and cast to byte, which drops the fraction.
            // The three bytes land at lastPropStore and the two following offsets, so the caller
            // must leave room for them.
            activeMessage[lastPropStore] = (byte)(PaneManagerContextEditor.AttachDrive(1298214) * result[PaneManagerContextEditor.SaveLine(1298222)] + PaneManagerContextEditor.AttachDrive(1298226));
            activeMessage[lastPropStore + PaneManagerContextEditor.SaveLine(1298234)] = (byte)(PaneManagerContextEditor.AttachDrive(1298238) * result[PaneManagerContextEditor.SaveLine(1298246)] + PaneManagerContextEditor.AttachDrive(1298250));
            activeMessage[lastPropStore + PaneManagerContextEditor.SaveLine(1298258)] = (byte)(PaneManagerContextEditor.AttachDrive(1298262) * result[PaneManagerContextEditor.SaveLine(1298270)] + PaneManagerContextEditor.AttachDrive(1298274));
        }

        /// <summary>
        /// Same pipeline as the byte overload, but it writes doubles at lastPropStore in
        /// activeMessage and applies the curve and clamp there in place.
        /// </summary>
        internal override void CopyMethod(double[] lineAvailable, int managerInitialized, double[] activeMessage, int lastPropStore)
        {
            double[] exponents = RemoveGroup;

            if (exponents == null)
            {
                double[] defaultExponents = new double[PaneManagerContextEditor.SaveLine(1298282)];
                PaneManagerContextEditor.ToggleDatabase(defaultExponents, 1298286);
                exponents = defaultExponents;
            }

            // Copies into the shared scratch buffer just as the byte overload does, so the two
            // methods cannot use this instance at the same moment.
            System.Array.Copy(lineAvailable, managerInitialized, this.managerInitialized, PaneManagerContextEditor.SaveLine(1298311), PaneManagerContextEditor.SaveLine(1298315));

            for (int index = PaneManagerContextEditor.SaveLine(1298319); index < PaneManagerContextEditor.SaveLine(1298375); index += PaneManagerContextEditor.SaveLine(1298371))
            {
                this.managerInitialized[index] = (int)(PaneManagerContextEditor.AttachDrive(1298323) * this.managerInitialized[index] + PaneManagerContextEditor.AttachDrive(1298331));
                this.managerInitialized[index] = (int)(PaneManagerContextEditor.AttachDrive(1298339) * (System.Math.Pow(this.managerInitialized[index] / PaneManagerContextEditor.AttachDrive(1298347), exponents[index])) + PaneManagerContextEditor.AttachDrive(1298355));
                this.managerInitialized[index] = this.managerInitialized[index] / PaneManagerContextEditor.AttachDrive(1298363);
            }

            double[] matrix = SelectProcess;

            if (matrix == null)
            {
                double[] defaultMatrix = new double[PaneManagerContextEditor.SaveLine(1298379)];
                PaneManagerContextEditor.ToggleDatabase(defaultMatrix, 1298383);
                matrix = defaultMatrix;
            }

            double first = (matrix[PaneManagerContextEditor.SaveLine(1298456)] * this.managerInitialized[PaneManagerContextEditor.SaveLine(1298460)] + matrix[PaneManagerContextEditor.SaveLine(1298464)] * this.managerInitialized[PaneManagerContextEditor.SaveLine(1298468)] + matrix[PaneManagerContextEditor.SaveLine(1298472)] * this.managerInitialized[PaneManagerContextEditor.SaveLine(1298476)]);
            double second = (matrix[PaneManagerContextEditor.SaveLine(1298480)] * this.managerInitialized[PaneManagerContextEditor.SaveLine(1298484)] + matrix[PaneManagerContextEditor.SaveLine(1298488)] * this.managerInitialized[PaneManagerContextEditor.SaveLine(1298492)] + matrix[PaneManagerContextEditor.SaveLine(1298496)] * this.managerInitialized[PaneManagerContextEditor.SaveLine(1298500)]);
            double third = (matrix[PaneManagerContextEditor.SaveLine(1298504)] * this.managerInitialized[PaneManagerContextEditor.SaveLine(1298508)] + matrix[PaneManagerContextEditor.SaveLine(1298512)] * this.managerInitialized[PaneManagerContextEditor.SaveLine(1298516)] + matrix[PaneManagerContextEditor.SaveLine(1298520)] * this.managerInitialized[PaneManagerContextEditor.SaveLine(1298524)]);
            // Outputs go straight into the caller's array; the curve below reads them back from
            // there at the same offsets.
            activeMessage[lastPropStore] = first * PaneManagerContextEditor.AttachDrive(1298528) - second * PaneManagerContextEditor.AttachDrive(1298536) - third * PaneManagerContextEditor.AttachDrive(1298544);
            activeMessage[lastPropStore + PaneManagerContextEditor.SaveLine(1298552)] = -first * PaneManagerContextEditor.AttachDrive(1298556) + second * PaneManagerContextEditor.AttachDrive(1298564) + third * PaneManagerContextEditor.AttachDrive(1298572);
            activeMessage[lastPropStore + PaneManagerContextEditor.SaveLine(1298580)] = first * PaneManagerContextEditor.AttachDrive(1298584) - second * PaneManagerContextEditor.AttachDrive(1298592) + third * PaneManagerContextEditor.AttachDrive(1298600);

            // Loop indices are relative, so each element touched is lastPropStore + channel in the
            // output array.
            for (int channel = PaneManagerContextEditor.SaveLine(1298608); channel < PaneManagerContextEditor.SaveLine(1298688); channel += PaneManagerContextEditor.SaveLine(1298684))
            {
                activeMessage[lastPropStore + channel] = activeMessage[lastPropStore + channel] <= PaneManagerContextEditor.AttachDrive(1298612) ? PaneManagerContextEditor.AttachDrive(1298644) * activeMessage[lastPropStore + channel] : PaneManagerContextEditor.AttachDrive(1298620) * System.Math.Pow(activeMessage[lastPropStore + channel], PaneManagerContextEditor.AttachDrive(1298628)) - PaneManagerContextEditor.AttachDrive(1298636);
                activeMessage[lastPropStore + channel] = activeMessage[lastPropStore + channel] > PaneManagerContextEditor.AttachDrive(1298652) ? PaneManagerContextEditor.AttachDrive(1298676) : activeMessage[lastPropStore + channel] < PaneManagerContextEditor.AttachDrive(1298660) ? PaneManagerContextEditor.AttachDrive(1298668) : activeMessage[lastPropStore + channel];
            }
        }

        /// <summary>
        /// Builds an OutlineOptions bound to this space and copies three values from the given
        /// array into it; it is returned as a MenuType. The array must have elements at each index
        /// read.
        /// </summary>
        internal override MenuType DisposeGroup(double[] lineAvailable)
        {
            OutlineOptions options = new OutlineOptions(this);
            options.DisableAssistant = lineAvailable[PaneManagerContextEditor.SaveLine(1298692)];
            options.AddAssembly = lineAvailable[PaneManagerContextEditor.SaveLine(1298696)];
            options.CopyMethod = lineAvailable[PaneManagerContextEditor.SaveLine(1298700)];

            return options;
        }

        #endregion
    }
}
