/*
 * A ProcessTable variant, with managerInitialized set to NetworkSerializer value 5, that can be
 * tied to a PaneInvoker. The reference is kept in a field and copied into slot 10 of EditConfig
 * whenever it changes. While a reference is set, ToggleDatabase is measured from its ChangeDomain.
 * The setter splits the caller's value into a base ToggleDatabase value and a JoinEmulator value,
 * following the reference's CleanComponent mode.
 */
namespace MivaFen.Inspector
{
    public class TreeNodeDesigner : ProcessTable
    {
        /// <summary>
        /// Not read back from EditConfig, so a designer built from an existing list starts with no
        /// reference.
        /// </summary>
        private PaneInvoker messageCollection;

        public TreeNodeDesigner()
        {
            managerInitialized = (NetworkSerializer)5;
        }

        internal TreeNodeDesigner(SolutionList lineAvailable)
        {
            EditConfig = lineAvailable;
            managerInitialized = (NetworkSerializer)5;
        }

        public PaneInvoker PublishReference
        {
            get
            {
                return messageCollection;
            }
            set
            {
                // Slot 10 is written only on a change. Without a reference it gets a new
                // WindowTree; otherwise it gets the reference's ClearResource.
                if (messageCollection != value)
                {
                    messageCollection = value;

                    if (messageCollection == null)
                    {
                        EditConfig[10] = new WindowTree();
                    }
                    else
                    {
                        EditConfig[10] = messageCollection.ClearResource;
                    }
                }
            }
        }

        public override double ToggleDatabase
        {
            get
            {
                double result = base.ToggleDatabase;

                if (PublishReference != null)
                {
                    // For example, ChangeDomain 100 with a base value of 70 reads as 30.
                    result = PublishReference.ChangeDomain - result;
                }

                return result;
            }
            set
            {
                // verValue starts at the current JoinEmulator, so it is written back unchanged by
                // modes 0 and 3's skipped cases and by CleanComponent values outside 0 to 3. Those
                // outside values also store 0 as the base value.
                double procValue = 0;
                double verValue = JoinEmulator;

                if (PublishReference != null)
                {
                    int bindMethod = PublishReference.CleanComponent;

                    switch (bindMethod)
                    {
                        case 0:
                            // Mode 0 reverses the getter: ChangeDomain 100 and value 30 store 70.
                            procValue = PublishReference.ChangeDomain - value;
                            break;
                        case 1:
                            verValue = value;
                            procValue = 0;
                            break;
                        case 2:
                            verValue = PublishReference.QuoteComponent;
                            procValue = value;
                            break;
                        case 3:
                            procValue = PublishReference.QuoteComponent;
                            verValue = PublishReference.ChangeDomain - value;
                            break;
                    }
                }
                else
                {
                    procValue = value;
                }

                // The base value is written before JoinEmulator, and each setter acts only for the
                // kinds its own switch lists.
                base.ToggleDatabase = procValue;
                JoinEmulator = verValue;
            }
        }
    }
}
