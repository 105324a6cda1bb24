/*
 * Keeps page setup settings in an AddinHelper context and converts between stored strings and
 * numbers and typed enum and double properties. The public constructor creates an AspectStack and
 * seeds three entries. The internal constructor wraps an existing context, which NetworkConverter
 * does when its addressDisposed entry holds one, and NavigateXmlFile hands that context back so a
 * parent can store it. Two enum properties are each stored as one of two strings, one maps four
 * strings onto NetworkLayout members, and the rest are doubles stored as Component values.
 * EditConfig picks its key from the current SaveLine value, so SaveLine should be set before it.
 */
namespace MivaFen.Inspector
{
    /// <summary>
    /// Implements a serializable collection of Print Setup settings.
    /// </summary>
    public class PartitionResolver
    {
        /// <summary>
        /// Initializes a new instance of the PartitionResolver class with default settings.
        /// </summary>
        public PartitionResolver()
        {
            // Create data context
            lineAvailable = new AspectStack();
            // Set Orientation
            lineAvailable[SelectionLoader.messageID] = new BuilderResolver(IconConverterContextEditor.NavigateXmlFile(2455));
            // Set Margins
            lineAvailable[SelectionLoader.urlList] = new DriveLoader(IconConverterContextEditor.NavigateXmlFile(653082));
            // Set ScalePercentage
            lineAvailable[SelectionLoader.uriHeader] = new Component(PaneManagerContextEditor.AttachDrive(2641795));
        }

        /// <summary>
        /// Initializes an instance of the PartitionResolver class by using data in the specified context.
        /// </summary>
        /// <param name="lineAvailable">The context that contains the serialized PartitionResolver object data.</param>
        internal PartitionResolver(AddinHelper lineAvailable)
        {
            // Nothing is seeded here, so reads of missing keys rely on the fallback each getter
            // passes.
            this.lineAvailable = lineAvailable;
        }

        /// <summary>
        /// Gets the collection that is managed by this instance of the PartitionResolver class.
        /// </summary>
        internal AddinHelper NavigateXmlFile
        {
            get
            {
                // NetworkConverter.ReduceDialog stores this same context under addressDisposed, so
                // changes made through this object appear in the parent's data.
                return lineAvailable;
            }
        }

        /// <summary>
        /// Only two outcomes exist. The getter returns one member when the stored string equals its
        /// fallback string and another member otherwise. The setter writes that fallback string for
        /// member 0 and a second string for every other member.
        /// </summary>
        public BuilderType SaveLine
        {
            get
            {
                // Get attribute
                string orientation = lineAvailable.CleanPackage(IconConverterContextEditor.NavigateXmlFile(1979), IconConverterContextEditor.NavigateXmlFile(14649));

                // The fallback and the compared string are the same, so a missing attribute takes
                // the true branch, while any other stored string takes the false branch.
                return (BuilderType)((orientation == IconConverterContextEditor.NavigateXmlFile(14649)) ? PaneManagerContextEditor.SaveLine(2641663) : PaneManagerContextEditor.SaveLine(2641659));
            }
            // Every nonzero enum value collapses to the same stored string, so distinct nonzero
            // members cannot be told apart after a round trip.
            set
            {
                // Get bool value
                string orientation = ((int)value == 0) ? IconConverterContextEditor.NavigateXmlFile(14649) : IconConverterContextEditor.NavigateXmlFile(2455);

                // Create data instance
                lineAvailable[SelectionLoader.messageID] = new DriveLoader(orientation);
            }
        }

        /// <summary>
        /// Works like SaveLine with a different key and a different pair of strings, except that
        /// the setter compares the member with a constant rather than with 0.
        /// </summary>
        public DeploymentEditor RebuildAddin
        {
            get
            {
                // Get attribute
                string margins = lineAvailable.CleanPackage(IconConverterContextEditor.NavigateXmlFile(500075), IconConverterContextEditor.NavigateXmlFile(653082));

                // A missing attribute again takes the true branch, because the fallback is the
                // compared string.
                return (DeploymentEditor)((margins == IconConverterContextEditor.NavigateXmlFile(653082)) ? PaneManagerContextEditor.SaveLine(2641671) : PaneManagerContextEditor.SaveLine(2641667));
            }
            // Only the member equal to the constant writes the first string; every other member
            // writes the second string.
            set
            {
                // Get string value
                string margins = ((int)value == PaneManagerContextEditor.SaveLine(2641675)) ? IconConverterContextEditor.NavigateXmlFile(653082) : IconConverterContextEditor.NavigateXmlFile(653091);

                // Create data instance
                lineAvailable[SelectionLoader.urlList] = new DriveLoader(margins);
            }
        }

        /// <summary>
        /// A plain double with no range check, stored under uriCache.
        /// </summary>
        public double ReplaceComponent
        {
            get
            {
                return lineAvailable.UnregisterWindow(IconConverterContextEditor.NavigateXmlFile(2003), PaneManagerContextEditor.AttachDrive(2641679));
            }
            set
            {

                // Create data instance
                lineAvailable[SelectionLoader.uriCache] = new Component(value);
            }
        }

        /// <summary>
        /// Also unchecked; the value is stored under parentSyncObject.
        /// </summary>
        public double AttachDrive
        {
            get
            {
                return lineAvailable.UnregisterWindow(IconConverterContextEditor.NavigateXmlFile(22737), PaneManagerContextEditor.AttachDrive(2641687));
            }
            set
            {

                // Create data instance
                lineAvailable[SelectionLoader.parentSyncObject] = new Component(value);
            }
        }

        public double ToggleDatabase
        {
            get
            {
                return lineAvailable.UnregisterWindow(IconConverterContextEditor.NavigateXmlFile(501328), PaneManagerContextEditor.AttachDrive(2641695));
            }
            // The upper bound is checked before the lower one, and each replaces the value with
            // its own constant. The result goes under uriHeader, which the default constructor
            // seeds with a starting value.
            set
            {
                // Check bounds
                if (value > PaneManagerContextEditor.AttachDrive(2641703))
                {
                    value = PaneManagerContextEditor.AttachDrive(2641711);
                }
                // Check bounds
                if (value < PaneManagerContextEditor.AttachDrive(2641719))
                {
                    value = PaneManagerContextEditor.AttachDrive(2641727);
                }

                // Create data instance
                lineAvailable[SelectionLoader.uriHeader] = new Component(value);
            }
        }

        public double EditConfig
        {
            get
            {
                // SaveLine is read again on every access, so changing SaveLine switches which
                // stored number this property reports without moving either number.
                if ((int)SaveLine == PaneManagerContextEditor.SaveLine(2641735))
                {
                    return lineAvailable.UnregisterWindow(IconConverterContextEditor.NavigateXmlFile(498282), PaneManagerContextEditor.AttachDrive(2641739));
                }
                else
                {
                    return lineAvailable.UnregisterWindow(IconConverterContextEditor.NavigateXmlFile(25055), PaneManagerContextEditor.AttachDrive(2641747));
                }
            }
            // Only a lower limit applies; values above it are stored unchanged.
            set
            {
                // Check value
                if (value < PaneManagerContextEditor.AttachDrive(2641755))
                {
                    value = PaneManagerContextEditor.AttachDrive(2641763);
                }

                // The key is chosen by the SaveLine value at the moment of writing, so a value is
                // stored only under the key for that setting. Set SaveLine first.
                if ((int)SaveLine == PaneManagerContextEditor.SaveLine(2641771))
                {
                    // Create data instance
                    lineAvailable[SelectionLoader.rootNode] = new Component(value);
                }
                else
                {
                    // Create data instance
                    lineAvailable[SelectionLoader.firstAddress] = new Component(value);
                }
            }
        }

        public NetworkLayout RemoveProcess
        {
            get
            {
                // This starting member is returned whenever the stored string matches none of the
                // four tested strings.
                NetworkLayout sourcePageName = (NetworkLayout)PaneManagerContextEditor.SaveLine(2641775);

                // Get attribute
                string binString = lineAvailable.CleanPackage(IconConverterContextEditor.NavigateXmlFile(498289), "");

                if (binString == IconConverterContextEditor.NavigateXmlFile(14991))
                {
                    sourcePageName = (NetworkLayout)PaneManagerContextEditor.SaveLine(2641779);
                }
                else if (binString == IconConverterContextEditor.NavigateXmlFile(49316))
                {
                    sourcePageName = (NetworkLayout)PaneManagerContextEditor.SaveLine(2641783);
                }
                else if (binString == IconConverterContextEditor.NavigateXmlFile(502410))
                {
                    sourcePageName = (NetworkLayout)PaneManagerContextEditor.SaveLine(2641787);
                }
                else if (binString == IconConverterContextEditor.NavigateXmlFile(502334))
                {
                    sourcePageName = (NetworkLayout)PaneManagerContextEditor.SaveLine(2641791);
                }

                return sourcePageName;
            }
            // Starts from a fallback string and replaces it only for the four named members. Each
            // named member gets one of the four strings the getter compares against, and any other
            // enum value stores the fallback.
            set
            {
                // Get value
                string binString = IconConverterContextEditor.NavigateXmlFile(653100);

                switch (value)
                {
                    case NetworkLayout.lineAvailable:

                        binString = IconConverterContextEditor.NavigateXmlFile(14991);

                        break;
                    case NetworkLayout.managerInitialized:

                        binString = IconConverterContextEditor.NavigateXmlFile(49316);

                        break;
                    case NetworkLayout.activeMessage:

                        binString = IconConverterContextEditor.NavigateXmlFile(502410);

                        break;
                    case NetworkLayout.lastPropStore:

                        binString = IconConverterContextEditor.NavigateXmlFile(502334);

                        break;
                }

                // Create data instance
                lineAvailable[SelectionLoader.lastCaption] = SelectionLoader.CheckClient(binString);
            }
        }

        // Private variables
        private AddinHelper lineAvailable; // Data context
    }
}
