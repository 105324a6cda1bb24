/*
 * Sets fixed parameters and then drives syncObject calls from a pattern string. RegisterProcess
 * does not call the base setup. It sets four ChangePath members to 1, the parentManager character,
 * mode 5 for captionInitialized, reasonToken 1 and two variableCache entries. NavigateActivity
 * takes the pattern from AttachSelection and text from ListXmlFile. It places one RebuildAddin
 * call for each '1' in the pattern at evenly stepped positions, then makes one ReplaceComponent
 * call when captionInitialized is not 0.
 */
using System;

namespace MivaFen.Inspector
{
    public class MemorySerializer : SolutionEventArgs
    {
        #region Constructors

        public MemorySerializer()
        {
        }

        public MemorySerializer(String lineAvailable)
            : base(lineAvailable)
        {
        }

        #endregion Constructors

        #region Methods

        protected override void RegisterProcess()
        {
            ChangePath.ReplaceComponent = ChangePath.AttachDrive = ChangePath.ToggleDatabase = ChangePath.EditConfig = 1;

            parentManager = (Char)157;

            captionInitialized = (MemoryConverter)5;

            activeLog = FunctionSource.m_BarcodeSerial2_23;
            reasonToken = 1;
            pathDisposed = Ratio.m_Shadow_17;
            nextWindow = Ratio.m_Shadow_18;

            variableCache[(Char)177] = new ServerScope((Char)102, (Char)247, new Byte[2] { 0xA4, 0x94 });
            variableCache[(Char)74] = new ServerScope((Char)189, (Char)87, new Byte[1] { 0x3F });
        }

        /// <summary>
        /// Example: nextWindow 10, CopyMenu 2, IncreaseCommand 3 and reasonToken 1 give 15; in
        /// modes 3 and 4, nextMessage.SaveEmulator is added when nextMessage is not null.
        /// </summary>
        protected override Double GenerateBuilder()
        {
            Double marshalledTheme = nextWindow + (CopyMenu + IncreaseCommand) * reasonToken;
            if ((captionInitialized == (MemoryConverter)3 || captionInitialized == (MemoryConverter)4) && nextMessage != null)
            {
                marshalledTheme += nextMessage.SaveEmulator;
            }

            return marshalledTheme;
        }

        protected override Double ReduceOptions()
        {
            return EditStream() * reasonToken;
        }

        protected override internal void NavigateActivity()
        {
            String b = AttachSelection();

            Double i = GenerateBuilder();
            // Returns before any syncObject call when the computed value equals the value from
            // PaneManagerContextEditor.
            if (i == PaneManagerContextEditor.AttachDrive(1295853))
            {
                return;
            }

            Double k = PaneManagerContextEditor.AttachDrive(1295861);
            Double j = PaneManagerContextEditor.AttachDrive(1295869);

            Double p = UpdateWindow;
            Double m = EnableProject;

            Double o = nextVersion + CopyMenu * reasonToken;

            String d = ListXmlFile();
            // nextMessage is not null-checked here, so any nonzero captionInitialized needs it
            // set; k and j then come from nextMessage instead of the defaults.
            if (captionInitialized != (MemoryConverter)0)
            {
                k = nextMessage.DetachVector(d);
                j = nextMessage.SaveEmulator;
            }

            // This call receives p before the reduction below; moving the reduction above it would
            // change that argument.
            if (activeWindow != null)
            {
                syncObject.RebuildAddin(managerSet, nextVersion, m, p, activeWindow);
            }

            p -= (CopyMenu + IncreaseCommand) * reasonToken;
            if (captionInitialized != (MemoryConverter)0)
            {
                // Only mode 6 shifts o; mode 3 passes the outer test but not the inner one.
                if ((captionInitialized == (MemoryConverter)6 || captionInitialized == (MemoryConverter)3))
                {
                    if (captionInitialized == (MemoryConverter)6)
                    {
                        o = o + j + PaneManagerContextEditor.AttachDrive(1295901);
                    }
                }
            }

            Double l = managerSet + CopyRegistry * reasonToken;

            // o advances one step for every pattern character, '0' included, so the pattern "101"
            // places calls at o and at o plus two steps.
            for (Int32 e = 0; e < b.Length; e += 1)
            {
                if (b[e] == '1')
                {
                    syncObject.RebuildAddin(l, o, nextWindow, reasonToken, cancelSet);
                }
                o += PaneManagerContextEditor.AttachDrive(1295913) * reasonToken;
            }

            if (captionInitialized != (MemoryConverter)0)
            {
                // Modes 3 and 4 map to context 3, and every other nonzero mode maps to 1.
                ActivityContext c = (ActivityContext)((captionInitialized == (MemoryConverter)3 || captionInitialized == (MemoryConverter)4) ? 3 : 1);

                // The position argument is recomputed from nextVersion, so the loop's changes to o
                // do not reach this call.
                syncObject.ReplaceComponent(d, nextMessage, managerSet, nextVersion + CopyMenu * reasonToken, i, p, k, c, keywordsCollection, activeWindow);
            }
        }

        /// <summary>
        /// An empty input gives a count of -1, which makes the String constructor throw
        /// ArgumentOutOfRangeException.
        /// </summary>
        protected override String ChangeMemory(String lineAvailable)
        {
            return new String((Char)32, lineAvailable.Length - 1);
        }

        #endregion Methods
    }
}
