/*
 * Holds a non-empty string value and writes it to a DeviceStream. DriveLoader rejects null, empty
 * and strings starting with "<.". It raises the change event after each accepted set and writes
 * the value through VectorAttribute.AttachDrive. DeploymentTree writes its string unchanged, and
 * BookmarkConverter writes nothing.
 */
namespace MivaFen.Inspector
{
    using System;

    /// <summary>
    /// TextItem class
    /// </summary>
    public class DriveLoader : OptionsConverter
    {
        #region Fields (1)

        /// <summary>
        /// Starts empty rather than null, so ToString of a default instance returns "".
        /// </summary>
        protected string lastPropStore = string.Empty;

        #endregion Fields

        #region Constructors (2)

        /// <summary>
        /// Create DriveLoader 
        /// </summary>
        public DriveLoader()
        {
            // Same kind tag as PartitionSet.
            lastUrl = ProcessDesigner.addressAvailable;
        }

        public DriveLoader(string t) : this()
        {
            AddMethod = t;
        }
        #endregion Constructors

        #region Properties (1)

        /// <summary>
        /// Gets or sets value
        /// </summary>
        public string AddMethod
        {
            get
            {
                return lastPropStore;
            }
            set
            {
                // An empty string also throws ArgumentNullException, not ArgumentException.
                if (value == null || value.Length == 0)
                {
                    throw new ArgumentNullException("Value cannot be null or empty.");
                }
                // Only a leading "<." is refused: "<.abc" throws, while "a<.b" is accepted.
                if (value.StartsWith("<."))
                {
                    throw new ArgumentException("Value cannot be used since it is empty tag.");
                }
                lastPropStore = value;
                // The change event fires only after both checks pass, so a rejected value leaves
                // the field and subscribers untouched.
                EditStream();
            }
        }

        #endregion Properties

        #region methods

        public override string ToString()
        {
            return lastPropStore;
        }

        /// <summary>
        /// Format data
        /// </summary>
        internal override void FormatTeltanex(DeviceStream lineAvailable, long managerInitialized)
        {
            // AttachDrive is called with true, and its result, not the raw string, reaches the
            // stream.
            BookmarkLoader.NavigateXmlFile(lineAvailable.DisposeMethod, VectorAttribute.AttachDrive(lastPropStore, true));
        }

        protected internal override bool CheckAddin(OptionsConverter lineAvailable)
        {
            DriveLoader obj = lineAvailable as DriveLoader;
            if (obj == null)
            {
                return false;
            }
            return obj.AddMethod == AddMethod;
        }

        internal override OptionsConverter IncreaseDockingPane()
        {
            // The copy goes through the constructor, so the stored value is validated again.
            return new DriveLoader(lastPropStore);
        }

        public override bool Equals(object obj)
        {
            DriveLoader tObj = obj as DriveLoader;
            if (tObj == null)
            {
                return false;
            }
            else
            {
                // String CompareTo uses the current culture, while CheckAddin compares with
                // ordinal ==.
                return lastPropStore.CompareTo(tObj.AddMethod) == 0;
            }
        }

        public override int GetHashCode()
        {
            return lastPropStore.GetHashCode();
        }

        #endregion methods
    }

    /// <summary>
    /// A container that holds a string data and
    /// is stops being encoded when serialized
    /// </summary>
    internal class DeploymentTree : DriveLoader
    {
        /// <summary>
        /// Inherits DriveLoader's validation, so the same null, empty and "&lt;." checks apply.
        /// </summary>
        public DeploymentTree(string t) : base(t)
        {
        }

        /// <summary>
        /// Format data.
        /// </summary>
        internal override void FormatTeltanex(DeviceStream lineAvailable, long managerInitialized)
        {
            // Writes the raw string and skips AttachDrive.
            BookmarkLoader.NavigateXmlFile(lineAvailable.DisposeMethod, lastPropStore);
        }
    }

    /// <summary>
    /// A class that serializes array() keyword
    /// </summary>
    internal class BookmarkConverter : DriveLoader
    {
        /// <summary>
        /// The value is still validated, although FormatTeltanex writes nothing.
        /// </summary>
        internal BookmarkConverter(string t) : base(t)
        {
        }

        /// <summary>
        /// Format data.
        /// </summary>
        internal override void FormatTeltanex(DeviceStream lineAvailable, long managerInitialized)
        {
            // format nothing (array() must be out of context)
        }
    }
}
