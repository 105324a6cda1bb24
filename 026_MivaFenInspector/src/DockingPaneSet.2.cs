namespace MivaFen.Inspector
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    
    public class DockingPaneSet<T0> : SymbolStack where T0 : struct
    {
        
        private object pixelData;
        
        public DockingPaneSet(int reasonMap, int childGenerator) : 
                this(AssemblyTypePageScope.ToggleSolution(27844), AssemblyTypePageScope.ToggleSolution(27848), reasonMap, childGenerator)
        {
        }
        
        public DockingPaneSet() : 
                this(AssemblyTypePageScope.ToggleSolution(27852), AssemblyTypePageScope.ToggleSolution(27856), AssemblyTypePageScope.ToggleSolution(27860), AssemblyTypePageScope.ToggleSolution(27864))
        {
        }
        
        internal DockingPaneSet(int reasonMap, int childGenerator, int propStoreAvailable, int previousId) : 
                this(null, reasonMap, childGenerator, propStoreAvailable, previousId)
        {
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        internal DockingPaneSet(T0[] reasonMap, int childGenerator, int propStoreAvailable, int previousId, int outputMap)
        {
            wrapperAvailable = (AssemblyTypePageScope.ToggleSolution(27868) != 0);
            if ((typeof(T0) == typeof(byte)))
            {
                // For byte pixels the passed array is not used. A new PluginService allocates its
                // own storage, and only the int path wraps the caller's array.
                this.userData = new PluginService(childGenerator, propStoreAvailable, previousId, outputMap);
                this.pixelData = ((PluginService)(this.userData)).PublishFile;
            }
            else
            {
                if ((typeof(T0) == typeof(int)))
                {
                    int[] pixels = ((int[])(((object)(reasonMap))));
                    this.userData = new ControlProvider(pixels, childGenerator, propStoreAvailable, previousId, outputMap);
                    this.pixelData = ((ControlProvider)(this.userData)).PublishFile;
                }
                else
                {
                    // Only byte and int element types are supported. Any other struct type fails
                    // here at construction, not later when it is cast.
                    throw new System.ArgumentOutOfRangeException(VectorTypePageScope.PrintDrive(28114));
                }
            }
            lastUri = this.userData.AllocateSolution;
            pathCollection = this.userData.PrintImage;
            cancelPosition = previousId;
            managerSet = outputMap;
        }
        
        public T0[] PublishFile
        {
            get
            {
                // The cast matches because pixelData is always set from the wrapper chosen for T0.
                // Disable has to refresh it after the wrapper reallocates.
                return ((T0[])(this.pixelData));
            }
        }
        
        internal override bool ClearControl
        {
            get
            {
                return this.userData.ClearControl;
            }
            set
            {
                this.userData.ClearControl = value;
            }
        }
        
        internal override void Disable(int reasonMap, int childGenerator, int propStoreAvailable, int previousId)
        {
            cancelPosition = propStoreAvailable;
            managerSet = previousId;
            // The wrapper may replace its storage, so the cached array is read again afterwards.
            // Otherwise PublishFile would keep returning the old buffer.
            this.userData.Disable(reasonMap, childGenerator, propStoreAvailable, previousId);
            if ((typeof(T0) == typeof(byte)))
            {
                this.pixelData = ((PluginService)(this.userData)).PublishFile;
            }
            else
            {
                if ((typeof(T0) == typeof(int)))
                {
                    this.pixelData = ((ControlProvider)(this.userData)).PublishFile;
                }
            }
        }
        
        internal override MethodSettings HideMenu()
        {
            return this.userData.HideMenu();
        }
        
        internal override bool OpenVector(int reasonMap, int childGenerator)
        {
            return this.userData.OpenVector(reasonMap, childGenerator);
        }
        
        internal override void DisconnectMethod(System.IO.Stream reasonMap, int[] childGenerator, int[] propStoreAvailable)
        {
            int width = userDataAvailable.OrderVector;
            int height = userDataAvailable.DisposeView;
            int rowLength = (width * AssemblyTypePageScope.ToggleSolution(27756));
            if ((typeof(T0) == typeof(byte)))
            {
                byte[] bytes = ((byte[])(((object)(this.PublishFile))));
                // Byte storage is written as one contiguous block of width times height pixels,
                // with no per-row conversion and no offset table.
                reasonMap.Write(bytes, AssemblyTypePageScope.ToggleSolution(27760), (rowLength * height));
            }
            else
            {
                // Int storage is one flat array. Each row is copied out by byte offset, has its
                // channel order swapped, and is written, and one scratch buffer is reused for
                // every row.
                byte[] buffer = new byte[rowLength];
                int[] pixels = ((int[])(((object)(this.PublishFile))));
                for (int row = AssemblyTypePageScope.ToggleSolution(27764); (row < height); row = (row + AssemblyTypePageScope.ToggleSolution(27808)))
                {
                    System.Buffer.BlockCopy(pixels, (row * rowLength), buffer, AssemblyTypePageScope.ToggleSolution(27768), rowLength);
                    for (int i = AssemblyTypePageScope.ToggleSolution(27772); (i < buffer.Length); i = (i + AssemblyTypePageScope.ToggleSolution(27800)))
                    {
                        // Two pairs of byte slots are swapped in each pixel. Changing the offsets
                        // changes the channel order in the output.
                        byte temp = buffer[(i + AssemblyTypePageScope.ToggleSolution(27776))];
                        buffer[(i + AssemblyTypePageScope.ToggleSolution(27780))] = buffer[i];
                        buffer[i] = temp;
                        temp = buffer[(i + AssemblyTypePageScope.ToggleSolution(27784))];
                        buffer[(i + AssemblyTypePageScope.ToggleSolution(27788))] = buffer[(i + AssemblyTypePageScope.ToggleSolution(27792))];
                        buffer[(i + AssemblyTypePageScope.ToggleSolution(27796))] = temp;
                    }
                    reasonMap.Write(buffer, AssemblyTypePageScope.ToggleSolution(27804), rowLength);
                }
            }
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public override void EditImage(int reasonMap, byte[] childGenerator, int propStoreAvailable, int previousId)
        {
            int rowLength = (userDataAvailable.OrderVector * AssemblyTypePageScope.ToggleSolution(27812));
            if ((typeof(T0) == typeof(byte)))
            {
                byte[] bytes = ((byte[])(((object)(this.PublishFile))));
                // The row byte offset is row index times width in bytes. For example, row 3 of a
                // buffer whose rows are 40 bytes wide starts at byte 120.
                System.Buffer.BlockCopy(bytes, (reasonMap * rowLength), childGenerator, propStoreAvailable, rowLength);
            }
            else
            {
                int[] pixels = ((int[])(((object)(this.PublishFile))));
                System.Buffer.BlockCopy(pixels, (reasonMap * rowLength), childGenerator, propStoreAvailable, rowLength);
                // The target range is swapped in place after copying, so the bytes leave in the
                // same order as in DisconnectMethod.
                for (int i = propStoreAvailable; (i < (rowLength + propStoreAvailable)); i = (i + AssemblyTypePageScope.ToggleSolution(27840)))
                {
                    byte temp = childGenerator[(i + AssemblyTypePageScope.ToggleSolution(27816))];
                    childGenerator[(i + AssemblyTypePageScope.ToggleSolution(27820))] = childGenerator[i];
                    childGenerator[i] = temp;
                    temp = childGenerator[(i + AssemblyTypePageScope.ToggleSolution(27824))];
                    childGenerator[(i + AssemblyTypePageScope.ToggleSolution(27828))] = childGenerator[(i + AssemblyTypePageScope.ToggleSolution(27832))];
                    childGenerator[(i + AssemblyTypePageScope.ToggleSolution(27836))] = temp;
                }
            }
        }
    }
}
