/*
 * Base for box readers. The constructor reads the first 8 bytes at the given position through
 * linePosition and takes the length from the first four. From these it derives the content start
 * (position + 8) and end (position + length). Subclass constructors then read their content using
 * these fields, and ProcessProvider maps integer type codes to names for DisconnectBookmark.
 */
namespace MivaFen.Uwp
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// An abstract implementation of the <code>Box</code> interface.
    /// </summary>
    abstract class StubQueue
    {
        /// <summary>
        /// A single static field shared by every subclass. Each subclass's static constructor
        /// writes its own code into it, so it holds whichever code was written last.
        /// </summary>
        internal static int uriInstance;

        /// <summary>
        /// The box length <i>(LBox)</i>.
        /// </summary>
        internal int timerToken;

        /// <summary>
        /// The position of the end of the box.
        /// </summary>
        internal int handlerCollection;

        /// <summary>
        /// The position of the box starting from the begining of file.
        /// </summary>
        internal int activeNode;

        /// <summary>
        /// The position of the box contents <i>(DBox)</i>.
        /// </summary>
        internal int syncObjectInitialized;

        internal static readonly string wrapperToken = Environment.NewLine;

        internal ToolboxStack linePosition;

        /// <summary>
        /// Unknown codes make the Dictionary indexer throw KeyNotFoundException; the same holds for
        /// the virtual overload.
        /// </summary>
        internal static string DisconnectBookmark(int memberManager) {return ProcessProvider.UnregisterClient(memberManager);}

        internal virtual string DisconnectBookmark() {return ProcessProvider.UnregisterClient(uriInstance);}

        /// <summary>
        /// Constructor
        /// </summary>
        /// <summary>
        /// Initializes a <code>Box</code> instance.
        /// </summary>
        /// <param name="memberManager">The jP2 Application instance.</param>
        /// <param name="fileList">>Position of the box starting from the begining of file.</param>
        protected StubQueue(ToolboxStack memberManager, int fileList) {
            // Sized 16, but only 8 bytes are read and only the first four are examined here.
            var lastData = new byte[16];

            linePosition = memberManager;                                             
            activeNode = fileList;                                               
            linePosition.ChangeComponent(activeNode);
            linePosition.DisablePane(lastData, 0, 8);
            syncObjectInitialized = fileList + 8;
            // A box at 40 with length 30 has content at 48 and ends at 70. A length of 0 puts the
            // end at the start position.
            timerToken = MenuResolver.AllocateReference(lastData, 0);
            handlerCollection = fileList + timerToken;                                  

            // A length of 1 is rejected with a plain Exception, after all fields are already set.
            if (timerToken == 1)                      
                throw new Exception();
        }

        /// <summary>
        /// Maps box types to box class names.
        /// </summary>
        protected internal class ProcessProvider : System.Collections.Generic.Dictionary<object, object>
        {
            /// <summary>
            /// Box list.
            /// </summary>
            /// <remarks>Key-value pairs of boxes where key is the type of box and value is the name of the box class.</remarks>
            static readonly System.Collections.Generic.Dictionary<object, object> versionID;

            /// <summary>
            /// Static constructor
            /// </summary>
            /// <summary>
            /// Populates the <code>HashTable</code> instance with box class names.
            /// </summary>
            static ProcessProvider() {
                // Filled once, before ProcessProvider is first used.
                versionID = new System.Collections.Generic.Dictionary<object, object>();
                EnableClient(1651532643, "BitsPerComponentBox");         
                EnableClient(1919251299, "CaptureResolutionBox");        
                EnableClient(1667523942, "ChannelDefinitionBox");        
                EnableClient(1668246642, "ColourSpecificationBox");      
                EnableClient(1668112752, "ComponentMappingBox");         
                EnableClient(1785737827, "ContiguousCodestreamBox");     
                EnableClient(1919251300, "DefaultDisplayResolutionBox"); 
                EnableClient(1718909296, "FileTypeBox");                 
                EnableClient(1768449138, "ImageHeaderBox");              
                EnableClient(1685074537, "IntellectualPropertyBox");     
                EnableClient(1785737832, "Jp2HeaderBox");                
                EnableClient(1783636000, "Jp2SignatureBox");             
                EnableClient(1885564018, "PaletteBox");                  
                EnableClient(1919251232, "ResolutionBox");               
                EnableClient(1970433056, "UrlBox");	                     
                EnableClient(1970628964, "UuidBox");                     
                EnableClient(1969843814, "UuidInfoBox");                 
                EnableClient(1969451892, "UuidListBox");                 
                EnableClient(2020437024, "XmlBox");                      
            }

            internal static string UnregisterClient(int memberManager) {
                return (string) versionID[memberManager];
            }

            /// <summary>
            /// Uses the indexer, so a repeated code would replace the earlier name rather than
            /// throw.
            /// </summary>
            static void EnableClient(int memberManager, string fileList) {
                versionID[memberManager] = fileList;
            }
        }
    }
}
