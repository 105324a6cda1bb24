/*
 * Holds a byte buffer with a write position plus two lazily built arrays, and grows the buffer on
 * demand. firstContainer fills the LineStreamAspectDesigner and ActivatorSettingsAspectDesigner
 * arrays, each once. activeAddress reallocates buffer only when a size computed from the counters
 * exceeds the capacity recorded in generatorCache. BitmapSerializerAspectDesigner.activeAddress
 * clears these arrays.
 */
namespace MivaFen.Inspector
{
    internal class ServerEditorAspectDesigner
    {
        public byte[] buffer;
        public uint bufferPosition;
        public LineStreamAspectDesigner[] userDataDisposed;
        public ActivatorSettingsAspectDesigner[] currentNode;
        public int addressSet;
        public int queryHeader;
        public int addressMap;
        public int timer;
        public uint managerInstance;
        public uint previousContainer;
        public uint generatorCache;
        public uint userDataID;
        public uint handler;
        public uint lockAvailable;

        public ServerEditorAspectDesigner() { }

        public void firstContainer()
        {
            if (userDataDisposed == null)
            {
                userDataDisposed = new LineStreamAspectDesigner[PaneScopeAspectDesigner.HideSolution(2723922)];
                for (uint index = (uint)PaneScopeAspectDesigner.HideSolution(2723926); index < (uint)PaneScopeAspectDesigner.HideSolution(2723934); index += (uint)PaneScopeAspectDesigner.HideSolution(2723930))
                    userDataDisposed[(int)index] = new LineStreamAspectDesigner();
            }
            // This early return only skips the second array, so a null userDataDisposed is still
            // rebuilt above even when currentNode already exists.
            if (currentNode != null)
                return;
            currentNode = new ActivatorSettingsAspectDesigner[PaneScopeAspectDesigner.HideSolution(2723938)];
            for (uint index = (uint)PaneScopeAspectDesigner.HideSolution(2723942); index < (uint)PaneScopeAspectDesigner.HideSolution(2723950); index += (uint)PaneScopeAspectDesigner.HideSolution(2723946))
                currentNode[(int)index] = new ActivatorSettingsAspectDesigner();
        }

        public void activeAddress()
        {
            // The needed size scales with (addressMap - addressSet) * (timer - queryHeader), with
            // a factor and offset from HideSolution. Differences of 4 and 3 give a product of 12
            // before scaling. The result is computed in int and then cast, so a negative result
            // becomes a very large uint.
            uint num = (uint)(PaneScopeAspectDesigner.HideSolution(2723954) + (addressMap - addressSet) * (timer - queryHeader) * PaneScopeAspectDesigner.HideSolution(2723958));
            // Growth only: when the recorded capacity already covers num, the existing buffer and
            // bufferPosition are kept untouched.
            if (num <= generatorCache)
                return;
            // A new buffer discards old contents, seeds one byte and resets bufferPosition. num is
            // then stored as the capacity, so later calls needing the same or less reuse this
            // buffer.
            buffer = new byte[(int)num + PaneScopeAspectDesigner.HideSolution(2723962)];
            buffer[PaneScopeAspectDesigner.HideSolution(2723966)] = (byte)PaneScopeAspectDesigner.HideSolution(2723970);
            bufferPosition = (uint)PaneScopeAspectDesigner.HideSolution(2723974);
            generatorCache = num;
        }
    }
}
