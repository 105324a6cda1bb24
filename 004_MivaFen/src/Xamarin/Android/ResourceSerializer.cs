/*
 * Reads one rule record as four length-prefixed arrays in a row, with no seeking. The stream must
 * already sit at the record and is left just past it. The arrays are stored as Int32 and exposed
 * through AttachContext, ConnectSelection, DetachActivator and ExtractQueue.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.Android
{
    internal class ResourceSerializer : OtfTable
    {
        private Int32[] variableInitialized;
        private UInt16 captionMap;
        private Int32[] handlerHandle;
        private Int32[] rootTimer;
        private Int32[] syncObjectCollection;

        internal Int32[] AttachContext
        {
            get
            {
                return variableInitialized;
            }
        }
        internal Int32[] ConnectSelection
        {
            get
            {
                return handlerHandle;
            }
        }
        internal Int32[] DetachActivator
        {
            get
            {
                return rootTimer;
            }
        }
        internal Int32[] ExtractQueue
        {
            get
            {
                return syncObjectCollection;
            }
        }

        /// <summary>
        /// Each ToggleEmulator and ExtractPartition call reports a failed read through ret.isValid.
        /// Parsing goes on regardless, so a short stream still yields an object.
        /// </summary>
        internal static ResourceSerializer UnregisterAssembly(Stream versionCache)
        {
            ResourceSerializer ret = new ResourceSerializer();

            UInt16 ruleset_len = OtfTable.ToggleEmulator(versionCache, ref ret.isValid);

            ret.variableInitialized = new Int32[ruleset_len];

            OtfTable.ExtractPartition(versionCache, ret.variableInitialized, ref ret.isValid);

            ret.captionMap = OtfTable.ToggleEmulator(versionCache, ref ret.isValid);

            // The stored count includes one element that is not in the array: a count of 3 reads 2
            // entries, and 0 reads none.
            ret.handlerHandle = new Int32[ret.captionMap > 0 ? ret.captionMap - 1 : 0];
            OtfTable.ExtractPartition(versionCache, ret.handlerHandle, ref ret.isValid);

            UInt16 wait_rules_len = OtfTable.ToggleEmulator(versionCache, ref ret.isValid);

            ret.rootTimer = new Int32[wait_rules_len];

            OtfTable.ExtractPartition(versionCache, ret.rootTimer, ref ret.isValid);

            UInt16 ligatures_codepoint_len = OtfTable.ToggleEmulator(versionCache, ref ret.isValid);

            // Two entries per pair, so a count of 2 reads 4 Int32.
            ret.syncObjectCollection = new Int32[ligatures_codepoint_len * 2];

            OtfTable.ExtractPartition(versionCache, ret.syncObjectCollection, ref ret.isValid);

            return ret;
        }
    }
}
