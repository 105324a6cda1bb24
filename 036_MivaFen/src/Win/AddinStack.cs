/*
 * Handles an entry whose form is chosen by CheckDisk. It looks up the current item's
 * DisconnectClient through TestEditor.UnregisterDeployment, and on a hit computes a new value:
 * form 1 adds OrderGroup within 16 bits, and form 2 reads CloseTeltanex at the found index. A
 * computed value goes to FindFunction on the ActivityStack and the method returns true. A miss, an
 * out-of-range index or any other CheckDisk leaves the stack untouched and returns false.
 */
using MivaFen.Graphics.Text;

namespace MivaFen.Win
{
    internal class AddinStack : OptionsScope
    {
        private PaneQueue messageComparison;

        internal AddinStack(PaneQueue containerAssembly)
        {
            this.messageComparison = containerAssembly;
        }

        /// <summary>
        /// Supplies the 16-bit mask used by form 1, so the sum wraps instead of growing past 65535.
        /// </summary>
        private int AddVector()
        {
            return 65535;
        }

        public override bool SearchQueue(ActivityStack containerControl)
        {
            bool menuPriority = false;
            ResourceFactory requestImplementation = containerControl.ResolveConfig.FormatMethod();
            int organizationInfo = requestImplementation.DisconnectClient;
            int showDetail = messageComparison.TestEditor.UnregisterDeployment(requestImplementation.DisconnectClient);

            if (showDetail != -1)
            {
                int textResolution = -1;
                ushort constantImmediateCandidate = messageComparison.CheckDisk;

                switch (constantImmediateCandidate)
                {
                    case 1:
                        {
                            int listenStyle = messageComparison.OrderGroup;
                            int observeImplementation = AddVector();
                            // Addition binds tighter than &, so this is (value + OrderGroup) &
                            // 65535; for example 65530 + 10 = 65540, which masks to 4.
                            textResolution = organizationInfo + listenStyle & observeImplementation;
                            break;
                        }
                    case 2:
                        {
                            // Both bounds are checked, so an index outside CloseTeltanex leaves
                            // textResolution at -1 and nothing is applied.
                            if (showDetail >= 0)
                            {
                                if (showDetail < messageComparison.CloseTeltanex.Length)
                                {
                                    textResolution = messageComparison.CloseTeltanex[showDetail];
                                }
                            }
                            break;
                        }
                }

                if (textResolution != -1)
                {
                    containerControl.FindFunction(textResolution);
                    menuPriority = true;
                }
            }

            return menuPriority;
        }
    }
}
