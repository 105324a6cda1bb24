/*
 * Reads one box's content, whose first byte selects one of two layouts. With method 1 the value at
 * content offset 3 is mapped to an ActivatorService member and exposed through InsertCommand. With
 * method 2 that same value is taken as a byte count, and that many bytes, starting again at offset
 * 3, are copied into ShowContext. SortWindow records which method applied. All reading happens
 * once, from the constructor, after the base constructor has located the box.
 */
namespace MivaFen.Uwp
{
    using System;

    /// <summary>
    /// An implementation of the <code>Box</code> interface.
    /// </summary>
    sealed class ClientSite : StubQueue
    {
        AssemblyEditor colorInitialized;

        ActivatorService reasonHeader;

        byte[] currentData;

        /// <summary>
        /// Stores this type's code in the static uriInstance that all StubQueue subclasses share,
        /// replacing whatever another subclass's static constructor wrote there.
        /// </summary>
        static ClientSite() {
            uriInstance = 1668246642;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <summary>
        /// Constructs <code>ColourSpecificationBox</code> instance.
        /// </summary>
        /// <param name="memberManager">The jP2 application instance.</param>
        /// <param name="fileList">The position of the box.</param>
        internal ClientSite(ToolboxStack memberManager, int fileList) : base(memberManager, fileList) { SplitAssistant();}

        /// <summary>
        /// Gets the Colour methods.
        /// </summary>
        /// <remarks> This field specifies the method used to define the approximation of the colourspace of the decompressed image. If the
        /// value is 1, the enumerated colourspace field must exist and follow this field in the box. If the value is 2, the restricted ICC
        /// profile field must exist and follow this field in the box.</remarks>
       internal  AssemblyEditor SortWindow {
            get {
                return colorInitialized;
            }
            private set {
                colorInitialized = value;
            }
        }

        /// <summary>
        /// Gets the enumerated Colour space.
        /// </summary>
        internal ActivatorService InsertCommand {
            get {
                return reasonHeader;
            }
            private set {
                reasonHeader = value;
            }
        }

        /// <summary>
        /// Gets the restricted ICC profile data.
        /// </summary>
        internal byte[] ShowContext {
            get {
                return currentData;
            }
            private set {
                currentData = value;
            }
        }

        /// <summary>
        /// Reads data for ColourSpecificationBox.
        /// </summary>
        void SplitAssistant() {
            // Only the first 11 bytes are filled: the method byte at index 0, and the value used
            // below at index 3.
            var lastData = new byte[256];

            linePosition.ChangeComponent(syncObjectInitialized);
            linePosition.DisablePane(lastData, 0, 11);
            // Any method byte other than 1 or 2 leaves all three properties at their defaults.
            switch (lastData[0])
            {
                case 1:
                    SortWindow = AssemblyEditor.lastData;
                    // Values 16, 17, 18 and 20 map to distinct members; every other value,
                    // including 19, falls to pathInstance.
                    switch (MenuResolver.AllocateReference(lastData, 3))
                    {
                        case 16: InsertCommand = ActivatorService.versionID;break;
                        case 17: InsertCommand = ActivatorService.lastData;break;
                        case 18: InsertCommand = ActivatorService.colorInitialized;break;
                        case 20: InsertCommand = ActivatorService.reasonHeader;break;
                        default: InsertCommand = ActivatorService.pathInstance;break;
                    }
                    break;
                case 2:
                    SortWindow = AssemblyEditor.versionID;
                    var profileLength = MenuResolver.AllocateReference(lastData, 3);
                    // Rejects a negative count. When the box length is non-zero, it also rejects a
                    // count larger than the bytes from content offset 3 to the box end: with
                    // content at 20 and end at 100, at most 77 bytes are allowed.
                    if (profileLength < 0 || (timerToken != 0 && profileLength > handlerCollection - (syncObjectInitialized + 3)))
                        throw new Exception();
                    ShowContext = new byte[profileLength];
                    // Seeks back because 11 bytes were already consumed, so the copy starts at the
                    // same offset the count was read from.
                    linePosition.ChangeComponent(syncObjectInitialized + 3);
                    linePosition.DisablePane(ShowContext, 0, profileLength);
                    break;
            }
        }
    }
}
