namespace MivaFen.Inspector
{
    using System.Globalization;

    /// <summary>
    /// number object
    /// </summary>
    public class Component : OptionsConverter
    {
        #region Fields (1)

        protected double lastPropStore;

        #endregion Fields

        #region Constructors (2)

        /// <summary>
        /// Create Component.
        /// </summary>
        public Component()
        {
            lastUrl = ProcessDesigner.messageCollection;
        }

        public Component(double num) : this()
        {
            lastPropStore = num;
        }

        #endregion Constructors

        #region Properties (1)

        /// <summary>
        /// Gets or sets value.
        /// </summary>
        public double AddMethod
        {
            get
            {
                return lastPropStore;
            }
            set
            {
                lastPropStore = value;
                EditStream();
            }
        }

        #endregion Properties

        #region methods

        /// <summary>
        /// returns a string that represents the current object
        /// </summary>
        public override string ToString()
        {
            // "r" round-trip format, so parsing the text gives back the same double.
            return lastPropStore.ToString("r", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Format data.
        /// </summary>
        internal override void FormatTeltanex(DeviceStream lineAvailable, long managerInitialized)
        {
            var stream = lineAvailable.DisposeMethod;
            var tempVar1 = new double[1];
            tempVar1[0] = lastPropStore;
            BookmarkLoader.SaveLine(stream, tempVar1);
        }

        protected internal override bool CheckAddin(OptionsConverter lineAvailable)
        {
            Component tObj = lineAvailable as Component;
            if (tObj == null)
            {
                return false;
            }
            // Exact double comparison; NaN is never equal to itself here.
            return tObj.AddMethod == AddMethod;
        }

        internal override OptionsConverter IncreaseDockingPane()
        {
            return new Component(lastPropStore);
        }

        public override bool Equals(object obj)
        {
            Component tObj = obj as Component;
            if (tObj == null)
            {
                return false;
            }
            else
            {
                // NaN makes Equals false while GetHashCode is still stable for it.
                return lastPropStore == tObj.AddMethod;
            }
        }

        public override int GetHashCode()
        {
            return lastPropStore.GetHashCode();
        }

        #endregion methods

    }

    /// <summary>
    /// A container that holds a number of a fixed number of digits of precision
    /// and is terminated by a command when serialized
    /// </summary>
    internal class TextFileAttribute : Component
    {
        internal TextFileAttribute(double num) : base(num)
        {
        }

        /// <summary>
        /// Format data.
        /// </summary>
        internal override void FormatTeltanex(DeviceStream lineAvailable, long managerInitialized)
        {
            // format nothing (real number must be out if context)
        }
    }
}
