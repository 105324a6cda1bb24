/*
 * Holds four double values exposed as read-write properties, with no validation or side effects.
 */
namespace MivaFen.Inspector
{
    public class DatabaseTable
    {
        /// <summary>
        /// Unlike the other three fields this one is private, so subclasses reach it only through
        /// Publish, while the protected fields are open to derived code directly.
        /// </summary>
        private double firstContainer;
        protected double activeAddress;
        protected double userDataDisposed;
        protected double currentNode;


        public DatabaseTable()
        {

        }

        public double Publish
        {
            get { return firstContainer; }
            set { firstContainer = value; }
        }

        public double ReduceAspect
        {
            get { return activeAddress; }
            set { activeAddress = value; }
        }

        public double SplitBookmark
        {
            get { return userDataDisposed; }
            set { userDataDisposed = value; }
        }

        public double Join
        {
            get { return currentNode; }
            set { currentNode = value; }
        }
    }
}
