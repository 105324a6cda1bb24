/*
 * Builds a record of up to eight optional values from a stream, where the bits of a 16-bit mask
 * say which values are present. HideMenu tests the mask bits from lowest to highest and takes one
 * value from the stream for each set bit, so the mask alone fixes how many values are consumed and
 * in what order. The first four bits fill signed fields that the read-only properties expose; the
 * last four fill unsigned fields.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Wpf
{
    internal class EditorScope : OtfTable
    {
        private short childHandler;
        /// <summary>
        /// Each constant is a single bit of the mask: bits 1 to 8 select signed values and bits 16
        /// to 128 select unsigned ones, so a mask of 255 asks for all eight.
        /// </summary>
        internal const short addressHeader = 1;
        internal const short childWindow = 2;
        internal const short messageSet = 4;
        internal const short namesDisposed = 8;

        internal const short userDataInitialized = 16;
        internal const short versionHandle = 32;
        internal const short lineHeader = 64;
        internal const short containerCache = 128;
        private short variableDisposed;
        private short nodeID;
        private short lastVariable;
        private short lockEnabled;
        /// <summary>
        /// These four unsigned values are stored when their bits are set but have no accessor here.
        /// </summary>
        private ushort dataMap;
        private ushort valuesInstance;
        private ushort valuesEnabled;
        private ushort childPropStore;

        public EditorScope() { }

        internal short HideEmulator
        {
            get
            {
                return childHandler;
            }
        }

        internal short CloseEmulator
        {
            get
            {
                return variableDisposed;
            }
        }

        internal short FreePlugin
        {
            get
            {
                return nodeID;
            }
        }

        internal short DisableProcess
        {
            get
            {
                return lastVariable;
            }
        }

        internal short BuildAssistant
        {
            get
            {
                return lockEnabled;
            }
        }

        internal static EditorScope HideMenu(Stream handlerHeader, short timerID)
        {

            EditorScope sl = new EditorScope();
            // The mask is kept as given, including any bits above 128, which select nothing.
            sl.childHandler = timerID;
            // The tests run in bit order because the values sit back to back in the stream. For a
            // mask of 5 (bits 1 and 4), the first value goes to CloseEmulator and the second to
            // DisableProcess, while FreePlugin stays 0.
            if ((timerID & addressHeader) == addressHeader)
            {

                sl.variableDisposed = CheckSolution(handlerHeader, ref sl.isValid);
            }
            if ((timerID & childWindow) == childWindow)
            {
                sl.nodeID = CheckSolution(handlerHeader, ref sl.isValid);
            }
            if ((timerID & messageSet) == messageSet)
            {
                sl.lastVariable = CheckSolution(handlerHeader, ref sl.isValid);
            }
            if ((timerID & namesDisposed) == namesDisposed)
            {
                sl.lockEnabled = CheckSolution(handlerHeader, ref sl.isValid);
            }
            if ((timerID & userDataInitialized) == userDataInitialized)
            {
                sl.dataMap = IncreaseCommand(handlerHeader, ref sl.isValid);
            }
            if ((timerID & versionHandle) == versionHandle)
            {
                sl.valuesInstance = IncreaseCommand(handlerHeader, ref sl.isValid);
            }
            if ((timerID & lineHeader) == lineHeader)
            {
                sl.valuesEnabled = IncreaseCommand(handlerHeader, ref sl.isValid);
            }
            if ((timerID & containerCache) == containerCache)
            {
                sl.childPropStore = IncreaseCommand(handlerHeader, ref sl.isValid);
            }
            return sl;
        }
    }
}
