/*
 * Parses and applies a value mapping that comes in two formats. FormatMenuItem records where the
 * table starts and reads a format value and an offset. It then reads either a signed delta (format
 * 1) or a count followed by that many replacement values (format 2). Last, it seeks to the offset
 * to parse a MemorySerializer. EnableMemory maps one value: it asks that MemorySerializer for an
 * index and, if the index is found, applies the delta or picks the array entry. Otherwise the
 * input comes back unchanged. RegisterStream runs EnableMemory over a whole array.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;
namespace MivaFen.Mono 
{
    internal class AssistantSite : FileQueue
    {
        #region Members...
        
        /// <summary>
        /// Selects the format. Only 1 and 2 produce a mapping; any other value sets isValid to
        /// false in FormatMenuItem.
        /// </summary>
        private ushort versionToken;
        /// <summary>
        /// Offset of the MemorySerializer from the table start. Zero skips parsing it, which leaves
        /// childFont null.
        /// </summary>
        private ushort logHandle;
        private MemorySerializer childFont;
        /// <summary>
        /// Signed delta used only by format 1. For example, input 40 with delta -3 gives 37.
        /// </summary>
        private short timerAvailable;
        private ushort lastVariable;
        /// <summary>
        /// Replacement values for format 2, indexed by the result of childFont.ProcessResource.
        /// </summary>
        private int[] dataInitialized;
        #endregion
        
        #region Constructors...
        
        public AssistantSite()
        {
        }
        #endregion
        
        #region Properties...
        
        internal ushort GenerateIcon
        {
            get { return versionToken; }
            set { versionToken = value; }
        }
        
        internal ushort UnregisterCommand
        {
            get { return logHandle; }
            set { logHandle = value; }
        }
        
        internal MemorySerializer ReduceDomain
        {
            get { return childFont; }
            set { childFont = value; }
        }
        
        internal short EditPath
        {
            get {return timerAvailable; }
            set { timerAvailable = value; }
        }
        
        internal ushort IncreaseDevice
        {
            get { return lastVariable; }
            set { lastVariable = value; }
        }
        
        internal int[] ShowView
        {
            get { return dataInitialized; }
            set { dataInitialized = value; }
        }
        #endregion

        #region Methods...

        internal static AssistantSite FormatMenuItem(Stream parentUserData)
        {
            // Every offset in this table is relative to this start position.
            long ver = parentUserData.Position;
            AssistantSite output = new AssistantSite();
            output.versionToken = AllocateServer(parentUserData, ref output.isValid);
            output.logHandle = AllocateServer(parentUserData, ref output.isValid);
            switch (output.versionToken)
            {
                case 1:
                    output.timerAvailable = UnregisterPage(parentUserData, ref output.isValid);
                    break;
                
                case 2:
                    output.lastVariable = AllocateServer(parentUserData, ref output.isValid);
                    output.dataInitialized = new int[output.lastVariable];
                    // The count read just before sizes the array, so a count of 0 yields an empty
                    // array and no entry can ever match.
                    EditContext(parentUserData, output.dataInitialized, ref output.isValid);
                    break;
                
                // With an unknown format the delta and array keep their defaults, and
                // EnableMemory's switch then returns inputs unchanged.
                default:
                    output.isValid = false;
                    break;
            }
            if (output.logHandle > 0)
            {
                // After this seek the stream is left wherever the MemorySerializer parse ends, not
                // at the end of this table's own fields.
                parentUserData.Seek(ver + output.logHandle, SeekOrigin.Begin);
                output.childFont = MemorySerializer.FormatMenuItem(parentUserData);
            }
            return output;
        }
        
        internal override bool DeletePlugin(int parentUserData)
        {
            // Relies on childFont having been parsed, which needs a nonzero offset in the header.
            return childFont.DeletePlugin(parentUserData);
        }

        internal override int EnableMemory(int parentUserData)
        {
            int output = parentUserData;
            switch (versionToken)
            {
                case 1:
                    if (childFont != null &&
                        childFont.ProcessResource(parentUserData) >= 0)
                    {
                        // The sum is an int. RegisterStream casts it back to ushort, so input 1
                        // with delta -3 gives -2, which becomes 65534.
                        output = parentUserData + timerAvailable;
                    }
                    break;
                
                case 2:
                    if (childFont != null)
                    {
                        int coverageIndex =
                            childFont.ProcessResource(parentUserData);
                        // The bounds check means an index beyond the replacement array leaves the
                        // input unchanged instead of throwing.
                        if (coverageIndex >= 0 &&
                            coverageIndex < dataInitialized.Length)
                        {
                            output = dataInitialized[coverageIndex];
                        }
                    }
                    break;
            }
            return output;
        }

        internal override ushort[] RegisterStream(params ushort[] parentUserData)
        {
            for (int i = 0; i < parentUserData.Length; i++)
            {
                // Overwrites the caller's array in place and returns that same array instead of a
                // copy.
                parentUserData[i] = (ushort)EnableMemory(parentUserData[i]);
            }
            return parentUserData;
        }
        
        public override string ToString()
        {
            return SymbolSerializer.PrintGroup(131259);
        }
        #endregion
    }
}
