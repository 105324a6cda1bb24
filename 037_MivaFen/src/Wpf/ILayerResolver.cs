/*
 * Declares a delegate type that maps a BookmarkManager to an int result.
 */
using MivaFen.Core.Cos;
using MivaFen.Core.IO;

namespace MivaFen.Wpf
{
	delegate int ImageFactory(BookmarkManager context);
}
