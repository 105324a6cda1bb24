#if MIVOZA_WPF
using System.Windows;
            
namespace MivaFen.Wpf
{
    partial class BookmarkQueue
    {
        public BookmarkQueue()
        {
            
        }
    }
}
#endif
