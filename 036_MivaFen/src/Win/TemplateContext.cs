/*
 * Holds the state built for one input array. AddVector creates it from the array and an
 * EditorDictionary. FormatOutline turns each int into an EmulatorProvider that carries the value,
 * a 5-bit kind and an optional small offset, all unpacked from a byte returned by
 * WindowOptions.NavigateMemory. The properties are plain accessors over private fields with no
 * checks, so other code reads and changes this state directly.
 */
using MivaFen.Content;
using MivaFen;
using MivaFen.Graphics.Text;

namespace MivaFen.Win
{
    internal class TemplateContext
    {
        private ToolbarResolver arrayTarget;
        private int containerAssembly;
        private long queryID;
        private EditorDictionary containerHeader;
        private int valuesSet;
        private int dataPosition;
        private EmulatorProvider[] messageMap;
        private ConditionAttribute colorToken;
        private ConditionAttribute nodeSet;
        private CommandAttribute variableLength;
        private CommandAttribute keywordsSet;
        private int containerToken;
        private string session;
        /// <summary>
        /// No code here sets versionList, so a template from AddVector starts with GeneratePackage
        /// at 0.
        /// </summary>
        private int versionList;

        public TemplateContext()
        {
        }

        internal ToolbarResolver DisconnectClient
        {
            get
            {
                return arrayTarget;
            }
            set
            {
                arrayTarget = value;
            }
        }

        internal int ExtractConfig
        {
            get
            {
                return containerAssembly;
            }
            set
            {
                containerAssembly = value;
            }
        }

        internal long NavigateMemory
        {
            get
            {
                return queryID;
            }
            set
            {
                queryID = value;
            }
        }

        internal EditorDictionary IncreaseControl
        {
            get
            {
                return containerHeader;
            }
            set
            {
                containerHeader = value;
            }
        }

        internal int OrderOptions
        {
            get
            {
                return valuesSet;
            }
            set
            {
                valuesSet = value;
            }
        }

        internal int ListFile
        {
            get
            {
                return dataPosition;
            }
            set
            {
                dataPosition = value;
            }
        }

        internal EmulatorProvider[] ResolveConfig
        {
            get
            {
                return messageMap;
            }
            set
            {
                messageMap = value;
            }
        }

        internal ConditionAttribute FormatDisk
        {
            get
            {
                return colorToken;
            }
            set
            {
                colorToken = value;
            }
        }

        internal ConditionAttribute ListClient
        {
            get
            {
                return nodeSet;
            }
            set
            {
                nodeSet = value;
            }
        }

        internal CommandAttribute ResolveTeltanex
        {
            get
            {
                return variableLength;
            }
            set
            {
                variableLength = value;
            }
        }

        internal CommandAttribute CleanDialog
        {
            get
            {
                return keywordsSet;
            }
            set
            {
                keywordsSet = value;
            }
        }

        internal int ProcessDockingPane
        {
            get
            {
                return containerToken;
            }
            set
            {
                containerToken = value;
            }
        }

        internal string DeleteMenu
        {
            get
            {
                return session;
            }
            set
            {
                session = value;
            }
        }

        internal int GeneratePackage
        {
            get
            {
                return versionList;
            }
            set
            {
                versionList = value;
            }
        }

        /// <summary>
        /// The new template starts with DisconnectClient set to ToolbarResolver.wrapperSet, the
        /// counters at 0, ListFile at the input length, ProcessDockingPane at -1, and the two
        /// ConditionAttribute fields, the two CommandAttribute fields and the string at null.
        /// </summary>
        internal static TemplateContext AddVector(int[] arrayTarget, EditorDictionary containerAssembly)
        {
            TemplateContext template = new TemplateContext();
            EmulatorProvider[] messageMap = FormatOutline(arrayTarget);
            template.arrayTarget = ToolbarResolver.wrapperSet;
            template.queryID = 0;
            template.containerAssembly = 0;
            template.containerHeader = containerAssembly;
            template.valuesSet = 0;
            template.dataPosition = arrayTarget.Length;
            template.messageMap = messageMap;
            template.colorToken = null;
            template.nodeSet = null;
            template.variableLength = null;
            template.keywordsSet = null;
            template.containerToken = -1;
            template.session = null;

            return template;
        }

        private static EmulatorProvider[] FormatOutline(int[] arrayTarget)
        {
            EmulatorProvider[] outline = new EmulatorProvider[arrayTarget.Length];

            for (int index = 0; index < outline.Length; index++)
            {
                outline[index] = new EmulatorProvider();
                outline[index].PublishDatabase = arrayTarget[index];

                // The byte packs three fields: bits 0 to 4 hold the kind, bits 5 and 6 an offset
                // size from 0 to 3, and bit 7 its sign.
                byte format = WindowOptions.NavigateMemory(arrayTarget[index]);
                outline[index].SaveTreeNode = (AddinSettings)(format & 0x1F);

                int deltaFormat = (format >> 5) & 0x03;

                // With a nonzero size, ExtractConfig is the value moved by that size. For value
                // 100, the byte 0xC4 (size 2, bit 7 set) gives 98 with NavigateMemory set to
                // wrapperSet, and 0x44 gives 102 with reasonSet.
                if (deltaFormat != 0)
                {
                    int deltaDirection = (format >> 7) & 0x01;
                    int deltaSide = 1;
                    ResourceResolver deltaType = ResourceResolver.reasonSet;

                    if (deltaDirection == 1)
                    {
                        deltaSide = -1;
                        deltaType = ResourceResolver.wrapperSet;
                    }

                    deltaFormat = deltaSide * deltaFormat;
                    outline[index].ExtractConfig = arrayTarget[index] + deltaFormat;
                    outline[index].NavigateMemory = deltaType;
                }

                outline[index].ShowStore = outline[index].SaveTreeNode;
                outline[index].DisconnectView = false;
                outline[index].DisconnectClient = false;

                // Two kinds set DisconnectView and three others set DisconnectClient; every other
                // kind leaves both false.
                if (outline[index].SaveTreeNode == AddinSettings.nodeSet || outline[index].SaveTreeNode == AddinSettings.dataPosition)
                {
                    outline[index].DisconnectView = true;
                }
                else if (outline[index].SaveTreeNode == AddinSettings.rootName || outline[index].SaveTreeNode == AddinSettings.lastFont || outline[index].SaveTreeNode == AddinSettings.managerSet)
                {
                    outline[index].DisconnectClient = true;
                }

                outline[index].IncreaseControl = 0;
                outline[index].OrderOptions = 0;
                // ListFile and ResolveConfig both start as the entry's own index in the array.
                outline[index].ListFile = index;
                outline[index].ResolveConfig = index;
            }

            return outline;
        }
    }
}
