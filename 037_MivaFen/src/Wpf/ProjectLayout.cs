/*
 * Plain holder for a BookmarkContext array, two ints and two MethodManager references, with no
 * checks or logic.
 */
namespace MivaFen.Wpf
{
    internal class ProjectLayout
    {
        /* Fields */
        BookmarkContext[] contexts;
        int firstValue;
        int secondValue;
        MethodManager firstMethod;
        MethodManager secondMethod;

        internal BookmarkContext[] SelectDatabase
        {
            get { return contexts;  }
            // The setter keeps the array reference it is given, so later changes the caller makes
            // to that array show through SelectDatabase.
            set { contexts = value; }
        }

        internal int PublishPartition
        {
            get { return firstValue; }
            set { firstValue = value; }
        }

        internal int QuoteEmulator
        {
            get { return secondValue; }
            set { secondValue = value; }
        }

        internal MethodManager ClearView
        {
            get { return firstMethod; }
            set { firstMethod = value; }
        }

        internal MethodManager AddPackage
        {
            get { return secondMethod; }
            set { secondMethod = value; }
        }
    }
}
