/*
 * Holds integer constants; 1, 2 and 4 are separate bits and 7 combines all three.
 */
namespace MivaFen.Wpf
{
    class FileSet
    {
        internal const int dataPosition = 1;
        internal const int activeNode = 2;
        internal const int previousVersion = 4;
        internal const int firstUserData = 7;

        public FileSet()
            : base()
        {
        }
    }
}
