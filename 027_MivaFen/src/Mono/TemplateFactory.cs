/*
 * Maps an integer code to a byte by range. FindPlugin compares the code against ascending upper
 * bounds. For sixteen ranges it reads one of the static byte tables at the code minus the range
 * start. Other ranges yield the constant 2, and codes outside every listed range yield 0. The
 * tables are static and shared, so they must be assigned before FindPlugin reads them.
 */
using MivaFen.Mono;

namespace MivaFen.Mono {
    internal partial class TemplateFactory {
        /// <summary>
        /// Each table needs at least as many bytes as its range is wide: 6656 for the first two, 64
        /// for nodeInstance, 8192 for handlerID through variableCollection, 2048 for childWrapper
        /// and 512 for urlInstance.
        /// </summary>
        private static byte[] syncObjectHandle;
        private static byte[] firstNode;
        private static byte[] nodeInstance;
        private static byte[] handlerID;
        private static byte[] nodeID;
        private static byte[] lastCaption;
        private static byte[] optionsLength;
        private static byte[] outputList;
        private static byte[] nodePosition;
        private static byte[] nodeAvailable;
        private static byte[] colorCount;
        private static byte[] filterHeader;
        private static byte[] rootTimer;
        private static byte[] variableCollection;
        private static byte[] childWrapper;
        private static byte[] urlInstance;

        /// <summary>
        /// Example: 6700 reads firstNode[44], 65536 reads optionsLength[0], 20000 returns 2 and
        /// 300000 returns 0. A negative code passes the first test and indexes syncObjectHandle
        /// below zero, which throws IndexOutOfRangeException.
        /// </summary>
        internal static byte FindPlugin(int syncObjectHandle) {
            if (syncObjectHandle <= 6655) {
                return TemplateFactory.syncObjectHandle[syncObjectHandle];
            } else if (syncObjectHandle <= 13311) {
                return firstNode[syncObjectHandle - 6656];
            } else if (syncObjectHandle <= 19903) {
                return 2;
            } else if (syncObjectHandle <= 19967) {
                return nodeInstance[syncObjectHandle - 19904];
            } else if (syncObjectHandle <= 40959) {
                return 2;
            } else if (syncObjectHandle <= 49151) {
                return handlerID[syncObjectHandle - 40960];
            } else if (syncObjectHandle <= 57343) {
                return nodeID[syncObjectHandle - 49152];
            } else if (syncObjectHandle <= 65535) {
                return lastCaption[syncObjectHandle - 57344];
            } else if (syncObjectHandle <= 73727) {
                return optionsLength[syncObjectHandle - 65536];
            } else if (syncObjectHandle <= 81919) {
                return outputList[syncObjectHandle - 73728];
            } else if (syncObjectHandle <= 90111) {
                return nodePosition[syncObjectHandle - 81920];
            } else if (syncObjectHandle <= 98303) {
                return nodeAvailable[syncObjectHandle - 90112];
            } else if (syncObjectHandle <= 106495) {
                return colorCount[syncObjectHandle - 98304];
            } else if (syncObjectHandle <= 114687) {
                return filterHeader[syncObjectHandle - 106496];
            } else if (syncObjectHandle <= 122879) {
                return rootTimer[syncObjectHandle - 114688];
            } else if (syncObjectHandle <= 131071) {
                return variableCollection[syncObjectHandle - 122880];
            } else if (syncObjectHandle <= 173791) {
                return 2;
            } else if (syncObjectHandle <= 177977) {
                return 2;
            } else if (syncObjectHandle <= 178205) {
                return 2;
            } else if (syncObjectHandle <= 183969) {
                return 2;
            } else if (syncObjectHandle <= 191456) {
                return 2;
            } else if (syncObjectHandle <= 192093) {
                return 2;
            } else if (syncObjectHandle >= 194560 && syncObjectHandle <= 196607) {
                return childWrapper[syncObjectHandle - 194560];
            } else if (syncObjectHandle <= 201546) {
                return 2;
            } else if (syncObjectHandle <= 205743) {
                return 2;
            } else if (syncObjectHandle >= 917504 && syncObjectHandle <= 918015) {
                return urlInstance[syncObjectHandle - 917504];
            } else {
                return 0;
            }
        }
    }
}
