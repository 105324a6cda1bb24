/*
 * Parses a table in one of two formats. Both begin with a format value and a loader offset; format
 * 1 then holds one signed delta, and format 2 a count and an array of replacement values.
 * RebuildSymbol uses the loader to find each input's index and either adds the delta or looks up
 * the replacement. BuildStub applies this to a whole array in place, and values the loader does
 * not cover pass through unchanged.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;
namespace MivaFen.Win
{
    internal class WindowFactory:DeviceContext
    {
        private ushort urlList;
        private ushort queryPosition;
        private DeploymentLoader cancelLength;
        private short variableInstance;
        private ushort messageHandle;
        private int[] wrapperLength;
        public WindowFactory()
        {
        }
        internal ushort BuildCondition
        {
            get
            {
                return urlList;
            }
            set
            {
                urlList = value;
            }
        }
        internal ushort DeployImage
        {
            get
            {
                return queryPosition;
            }
            set
            {
                queryPosition = value;
            }
        }
        internal DeploymentLoader RegisterCommand
        {
            get
            {
                return cancelLength;
            }
            set
            {
                cancelLength = value;
            }
        }
        internal short OrderDeployment
        {
            get
            {
                return variableInstance;
            }
            set
            {
                variableInstance = value;
            }
        }
        internal ushort BuildMenuItem
        {
            get
            {
                return messageHandle;
            }
            set
            {
                messageHandle = value;
            }
        }
        internal int[] SortAddin
        {
            get
            {
                return wrapperLength;
            }
            set
            {
                wrapperLength = value;
            }
        }
        internal static WindowFactory AllocateQueue(Stream nodeDisposed)
        {
            long start = nodeDisposed.Position;
            WindowFactory table = new WindowFactory();
            table.urlList = OtfTable.CloneConnection(nodeDisposed, ref table.isValid);
            table.queryPosition = OtfTable.CloneConnection(nodeDisposed, ref table.isValid);
            // Any format other than 1 or 2 marks the table invalid and reads nothing further, but
            // the loader offset is still followed.
            switch(table.urlList)
            {
                case 1:
                    table.variableInstance = (short)OtfTable.CloneToolbox(nodeDisposed, ref table.isValid);
                    break;
                case 2:
                    table.messageHandle = OtfTable.CloneConnection(nodeDisposed, ref table.isValid);
                    table.wrapperLength = new int[(int)table.messageHandle];
                    OtfTable.SelectComponent(nodeDisposed, table.wrapperLength, ref table.isValid);
                    break;
                default:
                    table.isValid = false;
                    break;
            }
            if(table.queryPosition > 0)
            {
                // The offset is relative to start, the table's first byte; zero leaves
                // RegisterCommand null.
                nodeDisposed.Seek(start + table.queryPosition, SeekOrigin.Begin);
                table.cancelLength = DeploymentLoader.AllocateQueue(nodeDisposed);
            }
            return table;
        }
        internal override bool SaveClient(int nodeDisposed)
        {
            return cancelLength.SaveClient(nodeDisposed);
        }
        internal override int RebuildSymbol(int nodeDisposed)
        {
            int result = nodeDisposed;
            switch(urlList)
            {
                case 1:
                    // Format 1 adds the delta when the loader returns a non-negative index, so 100
                    // with delta -3 gives 97.
                    if(cancelLength != null && cancelLength.ExtractNetwork(nodeDisposed) >= 0)
                    {
                        result = nodeDisposed + (int)variableInstance;
                    }
                    break;
                case 2:
                    if(cancelLength != null)
                    {
                        int index = cancelLength.ExtractNetwork(nodeDisposed);
                        // Format 2 maps the loader's index into the array, so index 2 with array
                        // [40, 41, 42] gives 42. A negative or too-large index leaves the input
                        // unchanged.
                        if(index >= 0 && index < wrapperLength.Length)
                        {
                            result = wrapperLength[index];
                        }
                    }
                    break;
            }
            // Any other format, or a missing loader, returns the input as it came in.
            return result;
        }
        internal override ushort[] BuildStub(params ushort[] nodeDisposed)
        {
            for(int index = 0; index < nodeDisposed.Length; index++)
            {
                // Results are narrowed to ushort, so a sum outside 0..65535 wraps; for example, 2
                // with delta -3 becomes 65535.
                nodeDisposed[index] = (ushort)RebuildSymbol((int)nodeDisposed[index]);
            }
            // Returns the same array it was given, now overwritten.
            return nodeDisposed;
        }
        public override string ToString()
        {
            // Returns a fixed string obtained from ConnectionSerializer.
            return ConnectionSerializer.SplitSolution(164692);
        }
    }
}
