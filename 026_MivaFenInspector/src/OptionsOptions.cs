/*
 * Holds three byte components and converts them to and from several forms: decimal text with
 * commas, a nine-digit hex text read by UnregisterTemplate, and three doubles from 0 to 1 that
 * PrintNetwork writes into a caller's array. FindSolution scales every component by a factor, and
 * EnableIcon moves each one toward the fixed triple (177, 71, 0). Both replace an out-of-range
 * factor with 0.5, round to nearest and return a new instance, leaving the receiver unchanged.
 * Equality and hashing depend only on the three values. EnablePage builds an independent copy,
 * while CopyConfig hands back the same object. A long run of static properties each builds a new
 * instance from a fixed triple, and in most of them all three components are equal.
 */
using System;
using System.Globalization;

namespace MivaFen.Inspector
{
    /// <summary>
    /// Overrides EnablePage, CopyConfig and PrintNetwork of PluginResolver, so code holding only
    /// the base type still reaches the copying and array-writing behaviour defined here.
    /// </summary>
    public class OptionsOptions : PluginResolver
    {
        /// <summary>
        /// The three components are read in the order managerLength, generatorCache, lastColor by
        /// every conversion below. That order is part of the text formats and of the array layout
        /// PrintNetwork produces.
        /// </summary>
        private byte managerLength;
        private byte generatorCache;
        private byte lastColor;

        /// <summary>
        /// Every instance passes a newly created DockingPaneList to the base, because the
        /// three-argument constructor chains here first. The components stay 0 when this overload
        /// is used directly.
        /// </summary>
        public OptionsOptions() : base(new DockingPaneList())
        {	
        }

        /// <summary>
        /// Arguments map in order to the first, second and third component, with no validation. The
        /// byte type already limits each to 0 through 255.
        /// </summary>
        public OptionsOptions(byte firstContainer, byte activeAddress, byte userDataDisposed) : this()
        {
            managerLength = firstContainer;
            generatorCache = activeAddress;
            lastColor = userDataDisposed;
        }

        /// <summary>
        /// The three properties read and write the backing fields directly, so instances are
        /// mutable. Because Equals and GetHashCode read the same fields, changing a value on an
        /// instance stored as a key in a hashed collection moves it to a different hash.
        /// </summary>
        public byte GeneratePlugin
        {
            get
            {
                return managerLength;
            }

            set
            {
                managerLength = value;
            }
        }

        /// <summary>
        /// Wraps the second component, which is also the value that sets the first shift amount in
        /// GetHashCode.
        /// </summary>
        public byte FindBuilder
        {
            get
            {
                return generatorCache;
            }

            set
            {
                generatorCache = value;
            }
        }

        /// <summary>
        /// Wraps the third component. That component is the one EnableIcon pulls toward 0 and the
        /// one FindSolution may round to 0 when scaled down.
        /// </summary>
        public byte QuoteView
        {
            get
            {
                return lastColor;
            }

            set
            {
                lastColor = value;
            }
        }

        /// <summary>
        /// Any object that is not an OptionsOptions, including null, gives false through the 'as'
        /// cast. Two distinct instances with the same three values compare equal, even though they
        /// are different objects.
        /// </summary>
        public override bool Equals(object obj)
        {
            OptionsOptions firstContainer = obj as OptionsOptions;

            if (firstContainer == null)
            {
                return false;
            }

            // The other instance is read through its properties and this one through its fields,
            // which give the same values, so the comparison is symmetric.
            return (firstContainer.GeneratePlugin == managerLength && firstContainer.FindBuilder == generatorCache) && firstContainer.QuoteView == lastColor;
        }

        /// <summary>
        /// The hash depends only on the three components, so instances equal under Equals always
        /// hash alike. The reverse does not hold: any instance whose first component is 0 hashes to
        /// 0 whatever the others are.
        /// </summary>
        public override int GetHashCode()
        {
            // Addition binds tighter than '&', so the shift amounts are (2 + second) & 31 and (4 +
            // third) & 63, and the language uses only the low five bits of an int shift count. For
            // (211, 70, 0) the first shift is 72 & 31 = 8, giving 211 << 8 = 54016, and the second
            // is 4, giving 864256. High bits shifted past 32 are lost.
            return (managerLength << (2 + generatorCache & 0x1f)) << (4 + lastColor & 0x3f);
        }

        /// <summary>
        /// Returns a separate instance with the same three values, so later property changes on
        /// either one do not affect the other. It equals the original under Equals.
        /// </summary>
        public override PluginResolver EnablePage()
        {
            OptionsOptions firstContainer = new OptionsOptions(managerLength, generatorCache, lastColor);
            return firstContainer;
        }

        /// <summary>
        /// Unlike EnablePage, no new object is made. Whatever the caller changes through the result
        /// also changes this instance.
        /// </summary>
        public override OptionsOptions CopyConfig()
        {
            return this;
        }

        /// <summary>
        /// Produces decimal values without padding, for example "211,70,0". UnregisterTemplate
        /// reads fixed three-digit hex fields with no commas, so the output of this method is not
        /// the form that method parses.
        /// </summary>
        internal string SaveBookmark()
        {
            return string.Format("{0},{1},{2}", managerLength, generatorCache, lastColor);
        }

        /// <summary>
        /// The factor is expected in [0, 1], so the result is never larger than the original in any
        /// component. A factor of 1 gives an equal copy and 0 gives (0, 0, 0). The receiver is not
        /// modified.
        /// </summary>
        internal OptionsOptions FindSolution(double firstContainer)
        {
            double activeAddress = managerLength;
            double userDataDisposed = generatorCache;
            double controller = lastColor;

            // A factor below 0 or above 1 is not rejected but replaced by 0.5, so for example 2.0
            // halves every component instead of doubling it.
            if (firstContainer < 0 || firstContainer > 1)
            {
                firstContainer = 0.5;
            }

            activeAddress *= firstContainer;
            userDataDisposed *= firstContainer;
            controller *= firstContainer;

            // Adding 0.5 and casting truncates, which rounds halves upward. For (200, 100, 25)
            // with factor 0.5 the scaled values are 100, 50 and 12.5, so the result is (100, 50,
            // 13). Since the factor is at most 1, no sum exceeds 255.5 and each cast fits in a
            // byte.
            return new OptionsOptions((byte)(activeAddress + 0.5), (byte)(userDataDisposed + 0.5), (byte)(controller + 0.5));
        }

        /// <summary>
        /// Linearly moves each component toward the fixed triple (177, 71, 0) by the factor. At
        /// factor 0 the values are kept, at factor 1 the result is exactly (177, 71, 0), and in
        /// between each value lies between the original and the target.
        /// </summary>
        internal OptionsOptions EnableIcon(double firstContainer)
        {
            double activeAddress = managerLength;
            double userDataDisposed = generatorCache;
            double controller = lastColor;

            // The same range guard as in FindSolution applies, so an out-of-range factor moves
            // each component halfway to the target.
            if (firstContainer < 0 || firstContainer > 1)
            {
                firstContainer = 0.5;
            }

            // Each line computes original + (target - original) * factor. For components (80, 80,
            // 80) at factor 0.5 this gives 128.5, 75.5 and 40, which round to (129, 76, 40).
            activeAddress = (177 - activeAddress) * firstContainer + activeAddress;
            userDataDisposed = (71 - userDataDisposed) * firstContainer + userDataDisposed;
            // With a target of 0, this reduces to controller * (1 - factor), so the third
            // component only ever shrinks.
            controller = (0 - controller) * firstContainer + controller;         

            // Rounding is the same +0.5 and truncate used by FindSolution. Results stay between
            // the original and target values, so every cast lands in 0 through 255.
            return new OptionsOptions((byte)(activeAddress + 0.5), (byte)(userDataDisposed + 0.5), (byte)(controller + 0.5));
        }

        /// <summary>
        /// Parses text made of three three-character hex fields into a new instance. Null or empty
        /// text gives null. Any other text, even one that fails to parse, gives an instance.
        /// </summary>
        internal static OptionsOptions UnregisterTemplate(string firstContainer)
        {
            if (string.IsNullOrEmpty(firstContainer))
            {
                return null;
            }

            if (firstContainer.StartsWith("htc://"))
            {
                firstContainer = firstContainer.Substring(6);
            }

            // Text shorter than 9 characters gets the nine-character suffix appended before the
            // fields are cut out.
            if (firstContainer.Length < 9)
            {
                // For input "0a0" the text becomes "0a0080080000", so the three fields read "0a0",
                // "080" and "080", giving (160, 128, 128). Padding guarantees at least nine
                // characters, so the three Substring calls never run past the end. Characters
                // beyond the ninth are ignored.
                firstContainer += "080080000";
            }

            byte managerLength = 80;
            // With AllowHexSpecifier only hex digits are accepted: no "0x", sign or surrounding
            // spaces. A field such as "100" is 256 and does not fit a byte. On any such failure
            // TryParse sets the out value to 0, so the initial value is not what remains.
            bool generatorNetwork = byte.TryParse(firstContainer.Substring(0, 3), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out managerLength);

            byte generatorCache = 80;
            // The second field is always characters 3 to 5 of the prepared text, so the value
            // depends on position only and not on any separator.
            bool enablePlugin = byte.TryParse(firstContainer.Substring(3, 3), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out generatorCache);

            byte userDataDisposed = 0;
            // Like the other two, a third field that fails to parse yields 0. For example
            // "0ff07fzzz" gives (255, 127, 0).
            bool showMessage = byte.TryParse(firstContainer.Substring(6, 3), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out userDataDisposed);

            // The three parsed values go to the constructor in field order, so a round trip
            // through text returns an instance equal to the original as long as the text used this
            // layout.
            return new OptionsOptions(managerLength, generatorCache, userDataDisposed);
        }

        /// <summary>
        /// Writes the three components, each divided by 255, into three consecutive slots starting
        /// at the given index. For (211, 70, 0) the slots receive about 0.827, 0.275 and 0. The
        /// array must have room for index + 2, or indexing throws IndexOutOfRangeException.
        /// </summary>
        internal override int PrintNetwork(double[] firstContainer, int activeAddress)
        {
            firstContainer[activeAddress] = managerLength / (double)byte.MaxValue;
            firstContainer[activeAddress + 1] = generatorCache / (double)byte.MaxValue;
            firstContainer[activeAddress + 2] = lastColor / (double)byte.MaxValue;

            // Returns the number of slots written so a caller filling one array from several
            // objects can advance its index by the result.
            return 3;
        }

        /// <summary>
        /// Every static property below builds a new instance on each read, so changing the returned
        /// object through its setters never alters what the next read returns.
        /// </summary>
        public static OptionsOptions RemoveDirectory
        {
            get
            {
                return new OptionsOptions(222, 222, 222);
            }
        }

        /// <summary>
        /// Several properties share a triple. ConnectDisk, ExitDisk, PublishMenuItem, DisableDisk
        /// and UpdateDatabase all give (240, 240, 240), so their results compare equal under Equals
        /// even though each read returns a distinct object.
        /// </summary>
        public static OptionsOptions ConnectDisk
        {
            get
            {
                return new OptionsOptions(240, 240, 240);
            }
        }

        public static OptionsOptions ToggleBookmark
        {
            get
            {
                return new OptionsOptions(200, 200, 200);
            }
        }

        public static OptionsOptions CleanSelection
        {
            get
            {
                return new OptionsOptions(120, 120, 120);
            }
        }

        public static OptionsOptions JoinActivator
        {
            get
            {
                return new OptionsOptions(180, 180, 180);
            }
        }

        public static OptionsOptions DisconnectPath
        {
            get
            {
                return new OptionsOptions(60, 60, 60);
            }
        }

        public static OptionsOptions InsertPage
        {
            get
            {
                return new OptionsOptions(196, 196, 196);
            }
        }

        public static OptionsOptions ExitReference
        {
            get
            {
                return new OptionsOptions(30, 30, 30);
            }
        }

        public static OptionsOptions ExitDisk
        {
            get
            {
                return new OptionsOptions(240, 240, 240);
            }
        }

        public static OptionsOptions NavigateDevice
        {
            get
            {
                return new OptionsOptions(150, 150, 150);
            }
        }

        public static OptionsOptions AddDatabase
        {
            get
            {
                return new OptionsOptions(180, 180, 180);
            }
        }

        public static OptionsOptions IncreaseNode
        {
            get
            {
                return new OptionsOptions(180, 180, 180);
            }
        }

        public static OptionsOptions ConnectStub
        {
            get
            {
                return new OptionsOptions(120, 120, 120);
            }
        }

        /// <summary>
        /// This is the one preset whose components differ. Its third component is 0, so the second
        /// shift in GetHashCode is 4, and PrintNetwork writes 0 in its last slot.
        /// </summary>
        public static OptionsOptions RebuildAspect
        {
            get
            {
                return new OptionsOptions(211, 70, 0);
            }
        }

        public static OptionsOptions AllocateAddin
        {
            get
            {
                return new OptionsOptions(180, 180, 180);
            }
        }

        public static OptionsOptions RemoveAspect
        {
            get
            {
                // The byte casts here do not change the values: a constant int within 0 to 255
                // converts to byte implicitly, so this instance equals any other built from (80,
                // 80, 80).
                return new OptionsOptions((byte)80, (byte)80, (byte)80);
            }
        }

        public static OptionsOptions GenerateEditor
        {
            get
            {
                return new OptionsOptions(120, 120, 120);
            }
        }

        public static OptionsOptions ProcessStream
        {
            get
            {
                return new OptionsOptions(180, 180, 180);
            }
        }

        public static OptionsOptions ExtractView
        {
            get
            {
                return new OptionsOptions(120, 120, 120);
            }
        }

        public static OptionsOptions HidePane
        {
            get
            {
                return new OptionsOptions(120, 120, 120);
            }
        }

        public static OptionsOptions RemoveDevice
        {
            get
            {
                return new OptionsOptions(150, 150, 150);
            }
        }

        public static OptionsOptions ToggleTextFile
        {
            get
            {
                return new OptionsOptions(200, 200, 200);
            }
        }

        public static OptionsOptions CopyControl
        {
            get
            {
                return new OptionsOptions(200, 200, 200);
            }
        }

        public static OptionsOptions PrintTextFile
        {
            get
            {
                return new OptionsOptions(200, 200, 200);
            }
        }

        public static OptionsOptions AllocateTextFile
        {
            get
            {
                return new OptionsOptions(200, 200, 200);
            }
        }

        public static OptionsOptions OpenConfig
        {
            get
            {
                return new OptionsOptions(96, 96, 96);
            }
        }

        public static OptionsOptions ConnectProcess
        {
            get
            {
                return new OptionsOptions(144, 144, 144);
            }
        }

        public static OptionsOptions ExtractProcess
        {
            get
            {
                return new OptionsOptions(144, 144, 144);
            }
        }

        public static OptionsOptions ReplaceCommand
        {
            get
            {
                return new OptionsOptions(192, 192, 192);
            }
        }

        public static OptionsOptions FormatStub
        {
            get
            {
                return new OptionsOptions(196, 196, 196);
            }
        }

        public static OptionsOptions ResolveLine
        {
            get
            {
                return new OptionsOptions(212, 212, 212);
            }
        }

        public static OptionsOptions CloneAspect
        {
            get
            {
                return new OptionsOptions(180, 180, 180);
            }
        }

        public static OptionsOptions ClearNode
        {
            get
            {
                return new OptionsOptions(112, 112, 112);
            }
        }

        public static OptionsOptions AddResource
        {
            get
            {
                return new OptionsOptions(180, 180, 180);
            }
        }

        public static OptionsOptions UnregisterDialog
        {
            get
            {
                return new OptionsOptions(180, 180, 180);
            }
        }

        public static OptionsOptions UnregisterConnection
        {
            get
            {
                return new OptionsOptions(96, 96, 96);
            }
        }

        public static OptionsOptions HideDialog
        {
            get
            {
                return new OptionsOptions(120, 120, 120);
            }
        }

        public static OptionsOptions ReplaceComponent
        {
            get
            {
                return new OptionsOptions(112, 112, 112);
            }
        }

        public static OptionsOptions AllocateMenuItem
        {
            get
            {
                return new OptionsOptions(212, 212, 212);
            }
        }

        public static OptionsOptions PublishMenuItem
        {
            get
            {
                return new OptionsOptions(240, 240, 240);
            }
        }

        public static OptionsOptions EditPackage
        {
            get
            {
                return new OptionsOptions(100, 100, 100);
            }
        }

        public static OptionsOptions OpenStore
        {
            get
            {
                return new OptionsOptions(150, 150, 150);
            }
        }

        public static OptionsOptions SortEmulator
        {
            get
            {
                return new OptionsOptions(236, 236, 236);
            }
        }

        public static OptionsOptions PublishXmlFile
        {
            get
            {
                return new OptionsOptions(120, 120, 120);
            }
        }

        public static OptionsOptions CloneXmlFile
        {
            get
            {
                return new OptionsOptions(180, 180, 180);
            }
        }

        public static OptionsOptions DisableDisk
        {
            get
            {
                return new OptionsOptions(240, 240, 240);
            }
        }

        public static OptionsOptions DisconnectConfig
        {
            get
            {
                return new OptionsOptions(196, 196, 196);
            }
        }

        public static OptionsOptions RegisterCondition
        {
            get
            {
                return new OptionsOptions(150, 150, 150);
            }
        }

        public static OptionsOptions PrintWindow
        {
            get
            {
                return new OptionsOptions(180, 180, 180);
            }
        }

        public static OptionsOptions ViewRegistry
        {
            get
            {
                return new OptionsOptions(180, 180, 180);
            }
        }

        public static OptionsOptions RemoveEmulator
        {
            get
            {
                return new OptionsOptions(144, 144, 144);
            }
        }

        public static OptionsOptions Allocate
        {
            get
            {
                return new OptionsOptions(180, 180, 180);
            }
        }

        public static OptionsOptions DeleteStream
        {
            get
            {
                return new OptionsOptions(180, 180, 180);
            }
        }

        public static OptionsOptions ReplaceDatabase
        {
            get
            {
                return new OptionsOptions(196, 196, 196);
            }
        }

        public static OptionsOptions OrderOptions
        {
            get
            {
                return new OptionsOptions(180, 180, 180);
            }
        }

        public static OptionsOptions JoinPath
        {
            get
            {
                return new OptionsOptions(60, 60, 60);
            }
        }

        public static OptionsOptions DisableOptions
        {
            get
            {
                return new OptionsOptions(196, 196, 196);
            }
        }

        public static OptionsOptions SplitMethod
        {
            get
            {
                return new OptionsOptions(180, 180, 180);
            }
        }

        public static OptionsOptions DisposePlugin
        {
            get
            {
                return new OptionsOptions(190, 190, 190);
            }
        }

        public static OptionsOptions OpenMenu
        {
            get
            {
                return new OptionsOptions(196, 196, 196);
            }
        }

        /// <summary>
        /// DisconnectEmulator has all components 24. Passing it to EnableIcon with factor 1 gives
        /// (177, 71, 0), because 24 + (177 - 24) * 1 is exactly 177.
        /// </summary>
        public static OptionsOptions DisconnectEmulator
        {
            get
            {
                return new OptionsOptions(24, 24, 24);
            }
        }

        public static OptionsOptions FormatFunction
        {
            get
            {
                return new OptionsOptions(180, 180, 180);
            }
        }

        public static OptionsOptions Increase
        {
            get
            {
                return new OptionsOptions(196, 196, 196);
            }
        }

        public static OptionsOptions LoadServer
        {
            get
            {
                return new OptionsOptions(90, 90, 90);
            }
        }

        public static OptionsOptions OrderTemplate
        {
            get
            {
                return new OptionsOptions(180, 180, 180);
            }
        }

        public static OptionsOptions EnableFile
        {
            get
            {
                return new OptionsOptions(120, 120, 120);
            }
        }

        public static OptionsOptions ConnectSymbol
        {
            get
            {
                return new OptionsOptions(130, 130, 130);
            }
        }

        public static OptionsOptions EnableToolbox
        {
            get
            {
                return new OptionsOptions(100, 100, 100);
            }
        }

        public static OptionsOptions FormatSolution
        {
            get
            {
                return new OptionsOptions(200, 200, 200);
            }
        }

        public static OptionsOptions LoadCommand
        {
            get
            {
                return new OptionsOptions(212, 212, 212);
            }
        }

        public static OptionsOptions SaveMenuItem
        {
            get
            {
                return new OptionsOptions(180, 180, 180);
            }
        }

        public static OptionsOptions OrderStore
        {
            get
            {
                return new OptionsOptions(180, 180, 180);
            }
        }

        /// <summary>
        /// Like RemoveAspect, the casts are optional for an in-range constant. Scaling it with
        /// FindSolution by 0.5 gives 42.5, which rounds to 43 in each component.
        /// </summary>
        public static OptionsOptions ChangePane
        {
            get
            {
                return new OptionsOptions((byte)85, (byte)85, (byte)85);
            }
        }

        public static OptionsOptions ListResource
        {
            get
            {
                return new OptionsOptions(150, 150, 150);
            }
        }

        public static OptionsOptions ExitDomain
        {
            get
            {
                return new OptionsOptions(180, 180, 180);
            }
        }

        public static OptionsOptions DisposeResource
        {
            get
            {
                return new OptionsOptions(190, 190, 190);
            }
        }

        /// <summary>
        /// ChangeControl and HideWindow both give (71, 71, 71). Their second component already
        /// equals EnableIcon's second target, so EnableIcon leaves that component unchanged at any
        /// factor.
        /// </summary>
        public static OptionsOptions ChangeControl
        {
            get
            {
                return new OptionsOptions((byte)71, (byte)71, (byte)71);
            }
        }

        public static OptionsOptions DisconnectMethod
        {
            get
            {
                return new OptionsOptions(200, 200, 200);
            }
        }

        public static OptionsOptions QuoteTeltanex
        {
            get
            {
                return new OptionsOptions(180, 180, 180);
            }
        }

        public static OptionsOptions CleanFile
        {
            get
            {
                return new OptionsOptions(160, 160, 160);
            }
        }

        public static OptionsOptions UpdateDirectory
        {
            get
            {
                return new OptionsOptions(196, 196, 196);
            }
        }

        public static OptionsOptions ExtractPath
        {
            get
            {
                return new OptionsOptions(60, 60, 60);
            }
        }

        public static OptionsOptions ViewAssembly
        {
            get
            {
                return new OptionsOptions(100, 100, 100);
            }
        }

        public static OptionsOptions ListDisk
        {
            get
            {
                return new OptionsOptions(150, 150, 150);
            }
        }

        public static OptionsOptions AddView
        {
            get
            {
                return new OptionsOptions(160, 160, 160);
            }
        }

        public static OptionsOptions InsertOutline
        {
            get
            {
                return new OptionsOptions(48, 48, 48);
            }
        }

        public static OptionsOptions DeleteComponent
        {
            get
            {
                return new OptionsOptions(212, 212, 212);
            }
        }

        public static OptionsOptions RebuildAssembly
        {
            get
            {
                return new OptionsOptions(176, 176, 176);
            }
        }

        public static OptionsOptions AttachControl
        {
            get
            {
                return new OptionsOptions(216, 216, 216);
            }
        }

        public static OptionsOptions FormatDirectory
        {
            get
            {
                return new OptionsOptions(200, 200, 200);
            }
        }

        public static OptionsOptions ListTreeNode
        {
            get
            {
                return new OptionsOptions(170, 170, 170);
            }
        }

        public static OptionsOptions ResolveTreeNode
        {
            get
            {
                return new OptionsOptions(140, 140, 140);
            }
        }

        public static OptionsOptions BatchBuildTeltanex
        {
            get
            {
                return new OptionsOptions(110, 110, 110);
            }
        }

        public static OptionsOptions FreeBuilder
        {
            get
            {
                return new OptionsOptions(120, 120, 120);
            }
        }

        public static OptionsOptions DetachPlugin
        {
            get
            {
                return new OptionsOptions(120, 120, 120);
            }
        }

        public static OptionsOptions ExitBuilder
        {
            get
            {
                return new OptionsOptions(160, 160, 160);
            }
        }

        public static OptionsOptions AddProject
        {
            get
            {
                return new OptionsOptions(122, 122, 122);
            }
        }

        public static OptionsOptions SearchSymbol
        {
            get
            {
                return new OptionsOptions(160, 160, 160);
            }
        }

        public static OptionsOptions ListIcon
        {
            get
            {
                return new OptionsOptions(158, 158, 158);
            }
        }

        public static OptionsOptions DisposeConfig
        {
            get
            {
                return new OptionsOptions(200, 200, 200);
            }
        }

        public static OptionsOptions UncheckFile
        {
            get
            {
                return new OptionsOptions(124, 124, 124);
            }
        }

        public static OptionsOptions InsertSolution
        {
            get
            {
                return new OptionsOptions(150, 150, 150);
            }
        }

        public static OptionsOptions RegisterMethod
        {
            get
            {
                return new OptionsOptions(144, 144, 144);
            }
        }

        public static OptionsOptions ChangePath
        {
            get
            {
                return new OptionsOptions(120, 120, 120);
            }
        }

        public static OptionsOptions SaveAssistant
        {
            get
            {
                return new OptionsOptions(120, 120, 120);
            }
        }

        public static OptionsOptions OrderView
        {
            get
            {
                return new OptionsOptions(180, 180, 180);
            }
        }

        public static OptionsOptions RegisterPane
        {
            get
            {
                return new OptionsOptions(70, 70, 70);
            }
        }

        public static OptionsOptions DeployDomain
        {
            get
            {
                return new OptionsOptions(180, 180, 180);
            }
        }

        public static OptionsOptions ConnectIcon
        {
            get
            {
                return new OptionsOptions(196, 196, 196);
            }
        }

        public static OptionsOptions ProcessDirectory
        {
            get
            {
                return new OptionsOptions(180, 180, 180);
            }
        }

        public static OptionsOptions SplitLine
        {
            get
            {
                return new OptionsOptions(200, 200, 200);
            }
        }

        public static OptionsOptions SearchProcess
        {
            get
            {
                return new OptionsOptions(180, 180, 180);
            }
        }

        public static OptionsOptions JoinFile
        {
            get
            {
                return new OptionsOptions(96, 96, 96);
            }
        }

        public static OptionsOptions ClearDomain
        {
            get
            {
                return new OptionsOptions(60, 60, 60);
            }
        }

        public static OptionsOptions AttachDomain
        {
            get
            {
                return new OptionsOptions(150, 150, 150);
            }
        }

        public static OptionsOptions FreeTemplate
        {
            get
            {
                return new OptionsOptions(124, 124, 124);
            }
        }

        public static OptionsOptions LoadDeployment
        {
            get
            {
                return new OptionsOptions(196, 196, 196);
            }
        }

        public static OptionsOptions HideWindow
        {
            get
            {
                return new OptionsOptions((byte)71, (byte)71, (byte)71);
            }
        }

        public static OptionsOptions TestSelection
        {
            get
            {
                return new OptionsOptions(180, 180, 180);
            }
        }

        public static OptionsOptions DisableNetwork
        {
            get
            {
                return new OptionsOptions(200, 200, 200);
            }
        }

        public static OptionsOptions ReplaceStub
        {
            get
            {
                return new OptionsOptions(140, 140, 140);
            }
        }

        public static OptionsOptions InsertStore
        {
            get
            {
                return new OptionsOptions(180, 180, 180);
            }
        }

        public static OptionsOptions RebuildPackage
        {
            get
            {
                return new OptionsOptions(140, 140, 140);
            }
        }

        public static OptionsOptions GenerateMethod
        {
            get
            {
                return new OptionsOptions(216, 216, 216);
            }
        }

        /// <summary>
        /// SplitFile gives (88, 88, 88). SaveBookmark turns it into "88,88,88", while a string
        /// UnregisterTemplate would read back to the same values is "058058058".
        /// </summary>
        public static OptionsOptions SplitFile
        {
            get
            {
                return new OptionsOptions(88, 88, 88);
            }
        }

        public static OptionsOptions FormatBookmark
        {
            get
            {
                return new OptionsOptions(180, 180, 180);
            }
        }

        public static OptionsOptions DisposeAssistant
        {
            get
            {
                return new OptionsOptions(180, 180, 180);
            }
        }

        public static OptionsOptions QuoteContext
        {
            get
            {
                return new OptionsOptions(120, 120, 120);
            }
        }

        public static OptionsOptions SelectAddin
        {
            get
            {
                return new OptionsOptions(204, 204, 204);
            }
        }

        public static OptionsOptions QuoteAction
        {
            get
            {
                return new OptionsOptions(180, 180, 180);
            }
        }

        public static OptionsOptions PublishStore
        {
            get
            {
                return new OptionsOptions(120, 120, 120);
            }
        }

        public static OptionsOptions ExitDatabase
        {
            get
            {
                return new OptionsOptions(180, 180, 180);
            }
        }

        public static OptionsOptions EnableComponent
        {
            get
            {
                return new OptionsOptions(204, 204, 204);
            }
        }

        public static OptionsOptions UpdateDatabase
        {
            get
            {
                return new OptionsOptions(240, 240, 240);
            }
        }

        public static OptionsOptions SaveActivator
        {
            get
            {
                return new OptionsOptions(120, 120, 120);
            }
        }

        public static OptionsOptions CheckDevice
        {
            get
            {
                return new OptionsOptions(150, 150, 150);
            }
        }

        public static OptionsOptions ReplaceContext
        {
            get
            {
                return new OptionsOptions(180, 180, 180);
            }
        }

        public static OptionsOptions DeleteReference
        {
            get
            {
                return new OptionsOptions(200, 200, 200);
            }
        }

        public static OptionsOptions DisposeActivator
        {
            get
            {
                return new OptionsOptions(120, 120, 120);
            }
        }

        /// <summary>
        /// As with every preset, reading this property twice yields two separate objects that are
        /// equal under Equals and share a hash code. Code that needs one shared instance must keep
        /// the first result itself.
        /// </summary>
        public static OptionsOptions CloneTextFile
        {
            get
            {
                return new OptionsOptions(200, 200, 200);
            }
        }
    }
}
