/*
 * Stores ten scalar fields and three fixed-size arrays, and offers an in-place copy from another
 * instance, so one record can take over another's full state without its arrays being reallocated.
 */
using System;

namespace MivaFen.Inspector
{

    internal class ComponentDictionaryContextEditor
    {

        public uint ob;
        public uint @managerInitialized;
        public uint @activeMessage;
        public uint @lastPropStore;
        public uint @childVariable;
        public uint @messageCollection;
        public uint @activeManager;
        public uint @lockMap;
        public int @rootUri;
        public int @childAddress;
        /// <summary>
        /// The three arrays are allocated once at construction with lengths from SaveLine; the copy
        /// method writes into them and never replaces them, so their lengths stay fixed.
        /// </summary>
        public ResourceHelperContextEditor[] @addressAvailable = new ResourceHelperContextEditor[PaneManagerContextEditor.SaveLine(2725407)];
        public uint[] @currentName = new uint[PaneManagerContextEditor.SaveLine(2725411)];
        public uint[] @categoryEnabled = new uint[PaneManagerContextEditor.SaveLine(2725415)];

        /// <summary>
        /// Overwrites every scalar field with the source's value, then copies array contents into
        /// this instance's existing arrays; both source and target arrays must be long enough for
        /// the counts SaveLine supplies, or the copy calls throw.
        /// </summary>
        public void @lineAvailable(ComponentDictionaryContextEditor @lineAvailable)
        {
            @ob = @lineAvailable.ob;
            @managerInitialized = @lineAvailable.@managerInitialized;
            @activeMessage = @lineAvailable.@activeMessage;
            @lastPropStore = @lineAvailable.@lastPropStore;
            @childVariable = @lineAvailable.@childVariable;
            @messageCollection = @lineAvailable.@messageCollection;
            @activeManager = @lineAvailable.@activeManager;
            @lockMap = @lineAvailable.@lockMap;
            @rootUri = @lineAvailable.@rootUri;
            @childAddress = @lineAvailable.@childAddress;
            // Array.Copy copies element references, so afterwards both instances point at the same
            // ResourceHelperContextEditor objects rather than at separate copies.
            Array.Copy(@lineAvailable.@addressAvailable, @addressAvailable, PaneManagerContextEditor.SaveLine(2725379));
            // Buffer.BlockCopy takes its offsets and count in bytes, not elements, so each uint
            // element accounts for four bytes; copying n elements needs a count of 4n.
            Buffer.BlockCopy(@lineAvailable.@currentName, PaneManagerContextEditor.SaveLine(2725383), @currentName, PaneManagerContextEditor.SaveLine(2725387), PaneManagerContextEditor.SaveLine(2725391));
            Buffer.BlockCopy(@lineAvailable.@categoryEnabled, PaneManagerContextEditor.SaveLine(2725395), @categoryEnabled, PaneManagerContextEditor.SaveLine(2725399), PaneManagerContextEditor.SaveLine(2725403));
        }
    }
}
