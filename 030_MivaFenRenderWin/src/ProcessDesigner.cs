/*
 * Holds two long values and an array of longs behind read-write properties that apply no checks;
 * the array reference is stored and returned as given, so callers share it.
 */
namespace MivaFen.Render.Win
{
    class ProcessDesigner
    {
        long firstValue;
        long secondValue;
        long[] values;

        internal long CleanSelection
        {
            get { return firstValue; }
            set { firstValue = value; }
        }

        internal long ClearAction
        {
            get { return secondValue; }
            set { secondValue = value; }
        }

        internal long[] DisconnectGroup
        {
            get { return values; }
            set { values = value; }
        }
    }
}
