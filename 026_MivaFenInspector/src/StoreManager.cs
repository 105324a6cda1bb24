/*
 * Sets fixed parameters for SolutionEventArgs without calling the base setup: timerEnabled and
 * parentManager characters 253 and 254, two flags read from FunctionSource, activeLog,
 * pathDisposed, the version pair and mode 0 for captionInitialized.
 */
using System;

namespace MivaFen.Inspector
{
    public class StoreManager : SolutionEventArgs
    {
        #region Constructors

        public StoreManager()
        {
        }

        public StoreManager(String lineAvailable)
            : base(lineAvailable)
        {
        }

        #endregion Constructors

        #region Methods

        protected override void RegisterProcess()
        {

            timerEnabled = (Char)253;
            parentManager = (Char)254;

            syncObjectID = FunctionSource.m_newcodeproject_9 == 1;
            currentPropStore = FunctionSource.m_ID_15 == 1;

            activeLog = FunctionSource.m_DocumentTypeName_17;
            pathDisposed = Ratio.m_Shadow_18;

            versionInitialized = new int[2] { 1, 0 };

            captionInitialized = (MemoryConverter)0;

            // Four entries go into variableCache, under keys 95, 209, 98 and 100, each with a
            // 16-byte table. Key 95 holds the same table as the ActivatorLoader entry under that
            // key, but with different character arguments.
            variableCache[(Char)95] = new ServerScope((Char)151, (Char)233, new Byte[16] { 0x8C, 0x87, 0xA4, 0xA0, 0x7F, 0x02, 0x9A, 0x41, 0x98, 0x3C, 0xB6, 0x20, 0x07, 0xDE, 0x98, 0xE4 });
            variableCache[(Char)209] = new ServerScope((Char)150, (Char)214, new Byte[16] { 0x7B, 0x6A, 0xB0, 0x98, 0x92, 0x1A, 0xC8, 0x48, 0xE1, 0x31, 0xC3, 0x74, 0xC8, 0x8E, 0xB1, 0x86 });
            variableCache[(Char)98] = new ServerScope((Char)166, (Char)243, new Byte[16] { 0xEC, 0x9E, 0x1D, 0x6C, 0xD8, 0xFE, 0xD0, 0x44, 0xB0, 0x02, 0xCF, 0x8B, 0x32, 0x27, 0x4F, 0x9A });
            variableCache[(Char)100] = new ServerScope((Char)177, (Char)254, new Byte[16] { 0x14, 0x6D, 0xB1, 0x53, 0xA5, 0xBB, 0xD0, 0xE7, 0xBD, 0xC1, 0x6D, 0x31, 0xB4, 0x15, 0xF6, 0xE0 });
        }

        #endregion Methods
    }
}
