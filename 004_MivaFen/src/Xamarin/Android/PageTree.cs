/*
 * Holds two shared PageTree objects, both created once when the type initializes: AllocateDevice
 * returns the one built with vertical false, and DisableOptions returns the one built with
 * vertical true.
 */
namespace MivaFen.Xamarin.Android
{
    internal class PageTree : StubStack
    {
        internal PageTree(bool vertical) : base(vertical)
        {
        }

        static PageTree horizontalInstance = new PageTree(false);
        static PageTree verticalInstance = new PageTree(true);

        internal static PageTree AllocateDevice
        {
            get
            {
                return horizontalInstance;
            }
        }

        internal static PageTree DisableOptions
        {
            get
            {
                return verticalInstance;
            }
        }
    }
}
