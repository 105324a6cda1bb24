/*
 * Holds print setup values in an AddinHelper context and exposes them as typed properties. Every
 * read and write goes straight to that context and nothing is cached in fields, so two instances
 * wrapping the same context see each other's changes. The public constructor builds a fresh
 * AspectStack and seeds it. The internal constructor wraps a context that already holds data,
 * which is how NetworkConverter rebuilds this object from its reasonSet entry. Two properties pack
 * three numeric channels into a SolutionList and unpack them into a PackageSerializer, one maps a
 * stored string onto ServerSerializer members, and two clamp doubles before storing them.
 */
namespace MivaFen.Inspector
{
    /// <summary>
    /// Implements a collection of items that support Print Setup configuration.
    /// </summary>
    public class MethodOptions
    {
        /// <summary>
        /// Initializes a new instance of the MethodOptions class with default settings.
        /// </summary>
        public MethodOptions()
        {
            // A new AspectStack starts empty, so its starting entries are written here. The
            // categoryHandle entry gets a SelectionLoader value, and the other three entries use
            // the same keys that the ReplaceComponent, AttachDrive and ToggleDatabase setters
            // write, so a new object already has a value under each of those keys.
            lineAvailable = new AspectStack();
            lineAvailable[SelectionLoader.categoryHandle] = SelectionLoader.nextTimer;
            lineAvailable[SelectionLoader.messageID] = SelectionLoader.CheckClient(IconConverterContextEditor.NavigateXmlFile(653119));
            // Numbers are wrapped in Component, the same wrapper the clamping setters use, so
            // starting values and later writes are stored in one form.
            lineAvailable[SelectionLoader.previousPath] = new Component(PaneManagerContextEditor.AttachDrive(2642131));
            lineAvailable[SelectionLoader.previousFilter] = new Component(PaneManagerContextEditor.AttachDrive(2642139));
        }

        /// <summary>
        /// Initializes an instance of the MethodOptions class by using data in the specified context.
        /// </summary>
        /// <param name="lineAvailable">The context that contains the serialized MethodOptions object data.</param>
        internal MethodOptions(AddinHelper lineAvailable)
        {
            // Nothing is seeded here: the wrapped context is used as given, and for keys it lacks
            // the getters fall back on the default value each one passes when reading.
            this.lineAvailable = lineAvailable;
        }

        /// <summary>
        /// Gets the collection that is managed by this instance of the MethodOptions class.
        /// </summary>
        internal AddinHelper NavigateXmlFile
        {
            // Returns the live context object, not a copy of its values, so a parent can store it
            // under its own key, as NetworkConverter.CopyLine does.
            get
            {
                return lineAvailable;
            }
            set
            {
                // Replacing the context sends every later property read and write to the new one;
                // no values are carried over from the old context.
                lineAvailable = value;
            }
        }

        /// <summary>
        /// Three channels are stored as a list under lastAddress. The getter returns null when that
        /// entry is missing, is not a SolutionList, or has an unexpected number of entries.
        /// </summary>
        public PackageSerializer SaveLine
        {
            get
            {
                PackageSerializer paperBin = null;

                // Get data context
                SolutionList solutionList = lineAvailable[SelectionLoader.lastAddress] as SolutionList;
                // The type test and the count test both run before any indexed read, so a list of
                // any other length is never unpacked. The setter appends four entries, a marker
                // followed by three scaled values.
                if (solutionList != null && solutionList.OpenQueue == PaneManagerContextEditor.SaveLine(2641803))
                {
                    // Get byte value
                    byte byteVal1 = (byte)((solutionList.BatchBuildNetwork(PaneManagerContextEditor.SaveLine(2641811)) * PaneManagerContextEditor.AttachDrive(2641815)) + PaneManagerContextEditor.AttachDrive(2641823));
                    // Like the line above, this reads one list position, multiplies it, adds an
                    // offset and narrows the result to byte. The setter divides each channel by a
                    // constant before storing it, and this is the read side of that division.
                    byte byteVal2 = (byte)((solutionList.BatchBuildNetwork(PaneManagerContextEditor.SaveLine(2641831)) * PaneManagerContextEditor.AttachDrive(2641835)) + PaneManagerContextEditor.AttachDrive(2641843));
                    byte byteVal3 = (byte)((solutionList.BatchBuildNetwork(PaneManagerContextEditor.SaveLine(2641851)) * PaneManagerContextEditor.AttachDrive(2641855)) + PaneManagerContextEditor.AttachDrive(2641863));

                    paperBin = new PackageSerializer(byteVal1, byteVal2, byteVal3);
                }

                // Callers must handle null, which here means the list is absent or malformed.
                return paperBin;
            }
            // The setter builds a new list on each call rather than editing the old one. It
            // appends the categoryPosition marker first, then the three channels, each divided by
            // a constant and wrapped in Component, and the finished list replaces the lastAddress
            // entry. A null value stores null under lastAddress instead, so the getter's type test
            // then fails and it returns null.
            set
            {
                // Check value
                if (value != null)
                {
                    // Create data context
                    SolutionList solutionList = new SolutionList();

                    // Set data context
                    solutionList.ExtractOutline(SelectionLoader.categoryPosition);
                    // Set value
                    solutionList.ExtractOutline(new Component(value.LoadEditor / PaneManagerContextEditor.AttachDrive(2641871)));
                    // Set value
                    solutionList.ExtractOutline(new Component(value.ShowConnection / PaneManagerContextEditor.AttachDrive(2641879)));
                    // Set value
                    solutionList.ExtractOutline(new Component(value.CloneMenuItem / PaneManagerContextEditor.AttachDrive(2641887)));

                    // Create data instance
                    lineAvailable[SelectionLoader.lastAddress] = solutionList;
                }
                else
                {
                    // Create data instance
                    lineAvailable[SelectionLoader.lastAddress] = null;
                }
            }
        }

        /// <summary>
        /// Uses the same packing scheme as SaveLine, but the list lives under parentPath and has
        /// its own scale constants, so the two triples are stored and checked independently.
        /// </summary>
        public PackageSerializer RebuildAddin
        {
            get
            {
                PackageSerializer paperBin = null;

                // Get data context
                SolutionList solutionList = lineAvailable[SelectionLoader.parentPath] as SolutionList;
                // Only the parentPath entry is consulted here, and the same rule applies: a
                // missing list, a wrongly typed list or a list of the wrong length gives null.
                if (solutionList != null && solutionList.OpenQueue == PaneManagerContextEditor.SaveLine(2641895))
                {
                    // Get byte value
                    byte byteVal1 = (byte)((solutionList.BatchBuildNetwork(PaneManagerContextEditor.SaveLine(2641903)) * PaneManagerContextEditor.AttachDrive(2641907)) + PaneManagerContextEditor.AttachDrive(2641915));
                    byte byteVal2 = (byte)((solutionList.BatchBuildNetwork(PaneManagerContextEditor.SaveLine(2641923)) * PaneManagerContextEditor.AttachDrive(2641927)) + PaneManagerContextEditor.AttachDrive(2641935));
                    byte byteVal3 = (byte)((solutionList.BatchBuildNetwork(PaneManagerContextEditor.SaveLine(2641943)) * PaneManagerContextEditor.AttachDrive(2641947)) + PaneManagerContextEditor.AttachDrive(2641955));

                    paperBin = new PackageSerializer(byteVal1, byteVal2, byteVal3);
                }

                return paperBin;
            }
            // Mirrors the SaveLine setter: a non-null value builds a fresh four-entry list under
            // parentPath, and null stores null there.
            set
            {
                // Check value
                if (value != null)
                {
                    // Create data context
                    SolutionList solutionList = new SolutionList();

                    // Set data context
                    solutionList.ExtractOutline(SelectionLoader.categoryPosition);
                    // Set value
                    solutionList.ExtractOutline(new Component(value.LoadEditor / PaneManagerContextEditor.AttachDrive(2641963)));
                    // Set value
                    solutionList.ExtractOutline(new Component(value.ShowConnection / PaneManagerContextEditor.AttachDrive(2641971)));
                    // Set value
                    solutionList.ExtractOutline(new Component(value.CloneMenuItem / PaneManagerContextEditor.AttachDrive(2641979)));

                    // Create data instance
                    lineAvailable[SelectionLoader.parentPath] = solutionList;
                }
                else
                {
                    // Create data instance
                    lineAvailable[SelectionLoader.parentPath] = null;
                }
            }
        }

        /// <summary>
        /// Maps a string attribute onto a ServerSerializer member through a chain of fifteen string
        /// comparisons. A string that matches none of them returns the starting value assigned
        /// before the chain.
        /// </summary>
        public ServerSerializer ReplaceComponent
        {
            get
            {
                // This starting value is the result for any unrecognised string.
                ServerSerializer duplex = (ServerSerializer)PaneManagerContextEditor.SaveLine(2641987);

                // Get attribute
                string binString = lineAvailable.CleanPackage(IconConverterContextEditor.NavigateXmlFile(1979), IconConverterContextEditor.NavigateXmlFile(653119));

                // The fallback passed to CleanPackage is the same string tested here. A context
                // without the attribute therefore takes this first branch, not the starting value.
                if (binString == IconConverterContextEditor.NavigateXmlFile(653119))
                {
                    duplex = (ServerSerializer)PaneManagerContextEditor.SaveLine(2641991);
                }
                else if (binString == IconConverterContextEditor.NavigateXmlFile(653132))
                {
                    duplex = (ServerSerializer)PaneManagerContextEditor.SaveLine(2641995);
                }
                else if (binString == IconConverterContextEditor.NavigateXmlFile(505002))
                {
                    duplex = (ServerSerializer)PaneManagerContextEditor.SaveLine(2641999);
                }
                else if (binString == IconConverterContextEditor.NavigateXmlFile(653163))
                {
                    duplex = (ServerSerializer)PaneManagerContextEditor.SaveLine(2642003);
                }
                else if (binString == IconConverterContextEditor.NavigateXmlFile(653206))
                {
                    duplex = (ServerSerializer)PaneManagerContextEditor.SaveLine(2642007);
                }
                else if (binString == IconConverterContextEditor.NavigateXmlFile(653231))
                {
                    duplex = (ServerSerializer)PaneManagerContextEditor.SaveLine(2642011);
                }
                else if (binString == IconConverterContextEditor.NavigateXmlFile(653278))
                {
                    duplex = (ServerSerializer)PaneManagerContextEditor.SaveLine(2642015);
                }
                else if (binString == IconConverterContextEditor.NavigateXmlFile(653339))
                {
                    duplex = (ServerSerializer)PaneManagerContextEditor.SaveLine(2642019);
                }
                else if (binString == IconConverterContextEditor.NavigateXmlFile(653360))
                {
                    duplex = (ServerSerializer)PaneManagerContextEditor.SaveLine(2642023);
                }
                else if (binString == IconConverterContextEditor.NavigateXmlFile(653393))
                {
                    duplex = (ServerSerializer)PaneManagerContextEditor.SaveLine(2642027);
                }
                else if (binString == IconConverterContextEditor.NavigateXmlFile(505216))
                {
                    duplex = (ServerSerializer)PaneManagerContextEditor.SaveLine(2642031);
                }
                else if (binString == IconConverterContextEditor.NavigateXmlFile(653426))
                {
                    duplex = (ServerSerializer)PaneManagerContextEditor.SaveLine(2642035);
                }
                else if (binString == IconConverterContextEditor.NavigateXmlFile(653457))
                {
                    duplex = (ServerSerializer)PaneManagerContextEditor.SaveLine(2642039);
                }
                else if (binString == IconConverterContextEditor.NavigateXmlFile(653484))
                {
                    duplex = (ServerSerializer)PaneManagerContextEditor.SaveLine(2642043);
                }
                else if (binString == IconConverterContextEditor.NavigateXmlFile(653511))
                {
                    duplex = (ServerSerializer)PaneManagerContextEditor.SaveLine(2642047);
                }

                return duplex;
            }
            // Writes under messageID, the key the default constructor seeds. The stored text is a
            // fixed prefix followed by the member's ToString text, so an enum value with no named
            // member would store its numeric text.
            set
            {

                // Create data instance
                lineAvailable[SelectionLoader.messageID] = SelectionLoader.CheckClient(IconConverterContextEditor.NavigateXmlFile(1671) + value.ToString());
            }
        }

        /// <summary>
        /// Gets or sets default distance the printed report is from the left of the page.
        /// </summary>
        public double AttachDrive
        {
            // Reads the stored number, passing a fallback value that applies when no distance has
            // been stored.
            get
            {
                return lineAvailable.UnregisterWindow(IconConverterContextEditor.NavigateXmlFile(14649), PaneManagerContextEditor.AttachDrive(2642051));
            }
            // Out-of-range values are clamped, not rejected. The low check runs first, then the
            // high check, and each replaces the value with its own constant. The result goes under
            // previousPath, the key the default constructor seeds.
            set
            {
                // Check value
                if (value < PaneManagerContextEditor.AttachDrive(2642059))
                {
                    value = PaneManagerContextEditor.AttachDrive(2642067);
                }
                // Check value
                if (value > PaneManagerContextEditor.AttachDrive(2642075))
                {
                    value = PaneManagerContextEditor.AttachDrive(2642083);
                }

                // Create data instance
                lineAvailable[SelectionLoader.previousPath] = new Component(value);
            }
        }

        /// <summary>
        /// Gets or sets default distance the printed report is from the top of the page.
        /// </summary>
        public double ToggleDatabase
        {
            // Follows the same pattern as AttachDrive, with its own attribute name and fallback.
            get
            {
                return lineAvailable.UnregisterWindow(IconConverterContextEditor.NavigateXmlFile(498312), PaneManagerContextEditor.AttachDrive(2642091));
            }
            // Clamped the same way as AttachDrive, but stored under previousFilter, so the two
            // distances never share an entry.
            set
            {
                // Check value
                if (value < PaneManagerContextEditor.AttachDrive(2642099))
                {
                    value = PaneManagerContextEditor.AttachDrive(2642107);
                }
                // Check value
                if (value > PaneManagerContextEditor.AttachDrive(2642115))
                {
                    value = PaneManagerContextEditor.AttachDrive(2642123);
                }

                // Create data instance
                lineAvailable[SelectionLoader.previousFilter] = new Component(value);
            }
        }

        // Private variables
        private AddinHelper lineAvailable;    // Data context
    }
}
