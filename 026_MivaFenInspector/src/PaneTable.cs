namespace MivaFen.Inspector
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    
    public class PaneTable : ComponentStack<byte>
    {
        
        private SelectionAttribute selection;
        
        public PaneTable(int reasonMap, int childGenerator) : 
                this(AssemblyTypePageScope.ToggleSolution(26452), AssemblyTypePageScope.ToggleSolution(26456), reasonMap, childGenerator)
        {
        }
        
        public PaneTable() : 
                this(AssemblyTypePageScope.ToggleSolution(26460), AssemblyTypePageScope.ToggleSolution(26464), AssemblyTypePageScope.ToggleSolution(26468), AssemblyTypePageScope.ToggleSolution(26472))
        {
        }
        
        internal PaneTable(int reasonMap, int childGenerator, int propStoreAvailable, int previousId) : 
                this(null, reasonMap, childGenerator, propStoreAvailable, previousId)
        {
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        internal PaneTable(byte[][] reasonMap, int childGenerator, int propStoreAvailable, int previousId, int outputMap) : 
                base(reasonMap, childGenerator, propStoreAvailable, previousId, outputMap)
        {
            lastUri = ((ConfigEditor)(AssemblyTypePageScope.ToggleSolution(26476)));
            generatorSet = AssemblyTypePageScope.ToggleSolution(26480);
            if ((reasonMap == null))
            {
                this.Disable(childGenerator, propStoreAvailable, previousId, outputMap);
            }
            wrapperAvailable = (AssemblyTypePageScope.ToggleSolution(26484) != 0);
            pathCollection = AssemblyTypePageScope.ToggleSolution(26488);
        }
        
        internal override long AttachConfig
        {
            get
            {
                // The size is rows times bytes per row. The width is rounded up to whole bytes,
                // because each byte holds several 1-bit pixels.
                return ((((userDataAvailable.OrderVector + AssemblyTypePageScope.ToggleSolution(26328)) 
                            / AssemblyTypePageScope.ToggleSolution(26332)) 
                            * userDataAvailable.DisposeView));
            }
        }
        
        public SelectionAttribute ExtractComponent
        {
            get
            {
                return this.selection;
            }
            set
            {
                // A null selection is rejected, so ExtractComponent is never null after
                // construction or assignment.
                if ((value == null))
                {
                    throw new System.ArgumentNullException(VectorTypePageScope.PrintDrive(28187));
                }
                this.selection = value;
            }
        }
        
        internal override void Disable(int reasonMap, int childGenerator, int propStoreAvailable, int previousId)
        {
            // Disable rebuilds the whole buffer: it resets the selection, sets the width and
            // height, and allocates fresh rows. Any existing pixel data is discarded.
            wrapperAvailable = (AssemblyTypePageScope.ToggleSolution(26336) != 0);
            this.selection = new AssistantProvider();
            cancelPosition = propStoreAvailable;
            managerSet = previousId;
            // Rows are rounded up to whole bytes, so a width that is not a multiple of the bits
            // per byte still gets room for its last partial byte.
            int rowLength = ((propStoreAvailable + AssemblyTypePageScope.ToggleSolution(26340)) / AssemblyTypePageScope.ToggleSolution(26344));
            byte[][] rows = new byte[previousId][];
            for (int row = AssemblyTypePageScope.ToggleSolution(26348); (row < previousId); row = (row + AssemblyTypePageScope.ToggleSolution(26352)))
            {
                rows[row] = new byte[rowLength];
            }
            this.reasonMap = rows;
            pathCollection = AssemblyTypePageScope.ToggleSolution(26356);
            lastUri = ((ConfigEditor)(AssemblyTypePageScope.ToggleSolution(26360)));
            // The bounds are stored as origin plus size, so the right and bottom edges follow from
            // the new width and height.
            userDataAvailable = new StreamService(reasonMap, childGenerator, (reasonMap + cancelPosition), (childGenerator + managerSet));
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public override void DetachActivator(byte reasonMap, byte childGenerator, byte propStoreAvailable, byte previousId)
        {
            // Any non-zero colour channel selects one fill value, and an all-zero colour selects
            // the other. The fourth argument never affects the result.
            byte value = ((byte)((((reasonMap != 0) 
                            || ((propStoreAvailable != 0) 
                            || (childGenerator != 0))) ? AssemblyTypePageScope.ToggleSolution(26364) : AssemblyTypePageScope.ToggleSolution(26368))));
            byte[][] rows = this.PublishFile;
            for (int rowIndex = AssemblyTypePageScope.ToggleSolution(26372); (rowIndex < rows.Length); rowIndex = (rowIndex + AssemblyTypePageScope.ToggleSolution(26380)))
            {
                byte[] row = rows[rowIndex];
                for (int i = AssemblyTypePageScope.ToggleSolution(26376);
                     (i < row.Length);
                     i = (i + generatorSet))
                {
                    row[i] = value;
                }
            }
        }
        
        internal override bool OpenVector(int reasonMap, int childGenerator)
        {
            byte[][] rows = this.PublishFile;
            // The minimum row length uses the same round-up as allocation, so a buffer made by
            // Disable always passes this check.
            int rowLength = ((cancelPosition + AssemblyTypePageScope.ToggleSolution(26384)) / AssemblyTypePageScope.ToggleSolution(26388));
            return ((rows.Length < childGenerator) ? AssemblyTypePageScope.ToggleSolution(26400) : ((((rows[AssemblyTypePageScope.ToggleSolution(26392)].Length < rowLength) ? 1 : 0) == AssemblyTypePageScope.ToggleSolution(26396)) ? 1 : 0)) != 0;
        }
        
        internal override void FreePath(System.IO.Stream reasonMap)
        {
            byte[][] rows = this.PublishFile;
            int rowLength = ((cancelPosition + AssemblyTypePageScope.ToggleSolution(26404)) / AssemblyTypePageScope.ToggleSolution(26408));
            for (int row = AssemblyTypePageScope.ToggleSolution(26412); (row < managerSet); row = (row + AssemblyTypePageScope.ToggleSolution(26420)))
            {
                // Only the used bytes of each row are written, even if a row array is longer than
                // the rounded width.
                reasonMap.Write(rows[row], AssemblyTypePageScope.ToggleSolution(26416), rowLength);
            }
        }
        
        internal override MethodSettings HideMenu()
        {
            return new NodeTable(this);
        }
        
        internal override void DisconnectMethod(System.IO.Stream reasonMap, int[] childGenerator, int[] propStoreAvailable)
        {
            byte[][] rows = this.PublishFile;
            for (int row = AssemblyTypePageScope.ToggleSolution(26424); (row < managerSet); row = (row + AssemblyTypePageScope.ToggleSolution(26436)))
            {
                // Each row is encoded on its own, and its start offset and encoded length are
                // recorded so rows can later be found in the stream.
                childGenerator[row] = ((int)(reasonMap.Position));
                System.IO.MemoryStream input = new System.IO.MemoryStream(rows[row]);
                TextFileContext encoder = new TextFileContext(cancelPosition, AssemblyTypePageScope.ToggleSolution(26428), input, (AssemblyTypePageScope.ToggleSolution(26432) != 0));
                PathDesigner output = ((PathDesigner)(encoder.TestResource()));
                propStoreAvailable[row] = ((int)(output.Length));
                output.WriteTo(reasonMap);
            }
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public override void EditImage(int reasonMap, byte[] childGenerator, int propStoreAvailable, int previousId)
        {
            // The row copy uses the rounded-up byte width, so any padding bits in the last byte go
            // to the target as stored.
            int length = ((userDataAvailable.OrderVector + AssemblyTypePageScope.ToggleSolution(26440)) / AssemblyTypePageScope.ToggleSolution(26444));
            System.Buffer.BlockCopy(this.PublishFile[reasonMap], AssemblyTypePageScope.ToggleSolution(26448), childGenerator, propStoreAvailable, length);
        }
    }
}
