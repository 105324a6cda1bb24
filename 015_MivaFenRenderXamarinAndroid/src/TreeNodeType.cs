/*
 * Holds two long values and an array of longs behind plain get/set properties, with no logic of
 * its own.
 */
namespace MivaFen.Render.Xamarin.Android
{
    class TreeNodeType
    {
        private long dynamicStatus;
        private long updatedTask;
        private long[] activeManager;


        internal long OrderMenuItem
        {
            get { return dynamicStatus; }
            set { dynamicStatus = value; }
        }

        internal long QuoteSolution
        {
            get { return updatedTask; }
            set { updatedTask = value; }
        }

        /// <summary>
        /// The getter returns the stored array itself, so changes made through it are seen by every
        /// holder.
        /// </summary>
        internal long[] ExtractDisk
        {
            get { return activeManager; }
            set { activeManager = value; }
        }
    }
}
