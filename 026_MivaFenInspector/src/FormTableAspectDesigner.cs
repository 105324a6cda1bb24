/*
 * Holds one record of uint and int counters plus three arrays allocated at construction, and
 * copies another record into itself. firstContainer copies the scalar fields by value and the
 * array contents element by element into this record's own arrays, so the two records never share
 * an array. The EmulatorFactoryAspectDesigner objects inside timer, however, are shared references
 * after the copy.
 */
using System;

namespace MivaFen.Inspector
{
    internal class FormTableAspectDesigner
    {
        public uint baseValue;
        public uint activeAddress;
        public uint userDataDisposed;
        public uint currentNode;
        public uint addressSet;
        public uint queryHeader;
        /// <summary>
        /// All three array sizes come from HideSolution and are fixed once the object exists;
        /// firstContainer writes into these arrays and never replaces them.
        /// </summary>
        public EmulatorFactoryAspectDesigner[] timer = new EmulatorFactoryAspectDesigner[PaneScopeAspectDesigner.HideSolution(2723846)];
        public uint[] generatorCache = new uint[PaneScopeAspectDesigner.HideSolution(2723850)];
        public uint[] userDataID = new uint[PaneScopeAspectDesigner.HideSolution(2723854)];
        public uint addressMap;
        public uint managerInstance;
        public int previousContainer;
        public int handler;

        public FormTableAspectDesigner() { }

        /// <summary>
        /// Both records must be non-null, with arrays long enough for the counts passed to the copy
        /// calls; Array.Copy and Buffer.BlockCopy throw ArgumentException when a range runs past an
        /// array's end.
        /// </summary>
        public void firstContainer(FormTableAspectDesigner firstContainer)
        {
            baseValue = firstContainer.baseValue;
            activeAddress = firstContainer.activeAddress;
            userDataDisposed = firstContainer.userDataDisposed;
            currentNode = firstContainer.currentNode;
            addressSet = firstContainer.addressSet;
            queryHeader = firstContainer.queryHeader;
            addressMap = firstContainer.addressMap;
            managerInstance = firstContainer.managerInstance;
            previousContainer = firstContainer.previousContainer;
            handler = firstContainer.handler;
            Array.Copy(firstContainer.timer, timer, PaneScopeAspectDesigner.HideSolution(2723818));
            // Buffer.BlockCopy counts offsets and length in bytes, not elements, so for these uint
            // arrays a length of 16 copies 4 elements.
            Buffer.BlockCopy(firstContainer.generatorCache, PaneScopeAspectDesigner.HideSolution(2723822), generatorCache, PaneScopeAspectDesigner.HideSolution(2723826), PaneScopeAspectDesigner.HideSolution(2723830));
            Buffer.BlockCopy(firstContainer.userDataID, PaneScopeAspectDesigner.HideSolution(2723834), userDataID, PaneScopeAspectDesigner.HideSolution(2723838), PaneScopeAspectDesigner.HideSolution(2723842));
        }
    }
}
