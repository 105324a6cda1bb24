using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Uwp
{
    /// <summary>
    /// Represents lookup table
    /// </summary>
    internal class LineManager : MivaFen.Uwp.AssemblyProvider
    {
        /// <summary>
        /// One parsed subtable per offset in captionList, in the same order.
        /// </summary>
        private MivaFen.Uwp.AspectDictionary[] nodeLength;

        internal LineManager()
            : base()
        {
        }

        internal MivaFen.Uwp.AspectDictionary[] HideDevice
        {
            get { return this.nodeLength; }
            set { this.nodeLength = value; }
        }

        /// <summary>
        /// Reads the lookup header, then every subtable. When syncObject, the declared byte length,
        /// is positive, IsValid tells whether the lookup fits in the stream. For example, a start
        /// of 1000 and a length of 200 in a 1150-byte stream gives false. Parsing continues either
        /// way.
        /// </summary>
        new internal static LineManager ClearDirectory(System.IO.Stream captionPosition, int syncObject, MivaFen.Uwp.StubManager nextTimer)
        {
            long gsubMap = captionPosition.Position;

            MivaFen.Uwp.LineManager result = new MivaFen.Uwp.LineManager();

            if (syncObject > 0)
            {
                result.IsValid = (gsubMap + syncObject) <= captionPosition.Length;
            }

            // parse header
            MivaFen.Uwp.AssemblyProvider.LoadAssembly(result, captionPosition);

            ushort contextManager = 0;

            // load subtables
            result.nodeLength = new MivaFen.Uwp.AspectDictionary[result.captionList.Length];

            for (int i = 0; i < result.captionList.Length; i++)
            {
                // Offsets are relative to the position on entry, so a start of 1000 with offset
                // 0x20 seeks to 1032.
                long connectionCount = captionPosition.Seek(gsubMap + result.captionList[i], System.IO.SeekOrigin.Begin);

                switch (result.queryDisposed)
                {
                    case 1: // Single
                        result.nodeLength[i] = MivaFen.Uwp.ToolbarLayout.ClearDirectory(captionPosition);
                        break;
                    case 2: // Multiple
                        result.nodeLength[i] = MivaFen.Uwp.LineEditor.ClearDirectory(captionPosition);
                        break;
                    case 3: // Alternate
                        result.nodeLength[i] = MivaFen.Uwp.PathStream.ClearDirectory(captionPosition);
                        break;
                    case 4: // Ligature
                        result.nodeLength[i] = MivaFen.Uwp.ReferenceStack.ClearDirectory(captionPosition);
                        break;
                    case 5: // Context
                        result.nodeLength[i] = MivaFen.Uwp.DeviceDesigner.ClearDirectory(captionPosition, nextTimer);
                        break;
                    case 6: // ChainingContext
                        result.nodeLength[i] = MivaFen.Uwp.BitmapContext.ClearDirectory(captionPosition, nextTimer);
                        break;
                    case 7: // Extension substitution
                        // The out value receives the type of the wrapped subtable. It is declared
                        // outside the loop, so each type-7 subtable overwrites it.
                        result.nodeLength[i] = MivaFen.Uwp.DialogService.ClearDirectory(captionPosition, nextTimer, out contextManager);
                        break;
                    case 8: // Reverse Chaining context
                        result.nodeLength[i] = MivaFen.Uwp.AssistantDevice.ClearDirectory(captionPosition, nextTimer);
                        break;
                    default:
                        break;
                }

                // Records the effective type of each subtable. For type 7 this is the inner type
                // from the out value; otherwise it is the lookup's own type.
                result.nodeLength[i].ListOptions = result.queryDisposed == 7 ? contextManager : result.queryDisposed;            
            }

            return result;
        }

        /// <summary>
        /// Is reverse chaining context lookup
        /// </summary>
        internal override bool FormatTextFile()
        {
            // For type 7, only the first subtable's effective type is checked, and an empty
            // subtable array gives false.
            if (this.queryDisposed == 7)
            {
                if (this.nodeLength.Length > 0)
                {
                    return this.nodeLength[0].ListOptions == 8; // Reverse Chaining context
                }

                return false;
            }
            else
            {
                return this.queryDisposed == 8; // Reverse Chaining context
            }
        }      

        /// <summary>
        /// Stops at the first subtable that returns true. With no subtables the result is false.
        /// </summary>
        internal override bool DisconnectTemplate(int captionPosition)
        {
            bool result = false;

            for (int i = 0; i < this.nodeLength.Length; i++)
            {
                result = this.nodeLength[i].DisconnectTemplate(captionPosition);
                if (result)
                {
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// Chains the subtables: each one's output is the next one's input. If the first returns 7
        /// for 5 and the second returns 9 for 7, the result is 9.
        /// </summary>
        internal int CloseReference(int captionPosition)
        {
            int issueQueue = captionPosition;

            for (int i = 0; i < this.nodeLength.Length; i++)
            {
                issueQueue = this.nodeLength[i].CloseReference(issueQueue);
            }

            return issueQueue;
        }

        /// <summary>
        /// Chains arrays the same way, so a subtable that returns null, as BitmapContext does,
        /// hands null to the next one.
        /// </summary>
        internal ushort[] InsertQueue(ushort[] captionPosition)
        {
            ushort[] makeDevice = captionPosition;

            for (int i = 0; i < this.nodeLength.Length; i++)
            {
                makeDevice = this.nodeLength[i].InsertQueue(makeDevice);
            }

            return makeDevice;
        }

        /// <summary>
        /// Names the lookup type; 0 or anything above 8 gives "Unknown lookup type".
        /// </summary>
        public override string ToString()
        {
            string result = "Unknown lookup type";

            switch (this.queryDisposed)
            {
                case 1:
                    result = "Single";
                    break;
                case 2:
                    result = "Multiple";
                    break;
                case 3:
                    result = "Alternate";
                    break;
                case 4:
                    result = "Ligature";
                    break;
                case 5:
                    result = "Context";
                    break;
                case 6:
                    result = "ChainingContext";
                    break;
                case 7:
                    result = "ExtensionSubstitution";
                    break;
                case 8:
                    result = "ReverseChainingContextSingle";
                    break;
                default:
                    break;
            }

            return result;
        }       
    }
}
