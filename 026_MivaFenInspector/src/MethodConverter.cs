/*
 * A ProcessTable variant that sets managerInitialized to NetworkSerializer value 3 and exposes one
 * integer kept in slot 7 of EditConfig. The Component in that slot is created on the first write.
 */
namespace MivaFen.Inspector
{
    public class MethodConverter : ProcessTable
    {
        public MethodConverter()
        {
            managerInitialized = (NetworkSerializer)3;
        }

        internal MethodConverter(SolutionList lineAvailable)
        {
            EditConfig = lineAvailable;
            managerInitialized = (NetworkSerializer)3;
        }

        public int ProcessMenu
        {
            get
            {
                Component info = (EditConfig[7]) as Component;
                return (int)info.AddMethod;
            }
            set
            {
                // Negative values are rejected before slot 7 is read, so a failed set leaves
                // EditConfig unchanged.
                if (value < 0)
                {
                    throw new System.ArgumentOutOfRangeException("ColumnIndex", "Column index cannot be less than zero.");
                }

                Component info = (EditConfig[7]) as Component;

                if (info == null)
                {
                    info = new Component();
                    EditConfig[7] = info;
                }

                info.AddMethod = value;
            }
        }
    }
}
