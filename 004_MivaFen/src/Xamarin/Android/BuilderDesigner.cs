/*
 * Groups integer constants 0 through 9 under one type; lineDisposed and containerPosition both
 * equal 7, so a value read as one cannot be told apart from the other.
 */
using System.Xml.Serialization;
using System.IO.IsolatedStorage;

namespace MivaFen.Xamarin.Android
{
  internal class BuilderDesigner
  {
    internal const int versionCache = 0;
    internal const int currentHandler = 1;
    internal const int activeTimer = 2;
    internal const int optionsCount = 3;
    internal const int sessionSet = 4;
    internal const int nodeCache = 5;
    internal const int lastWrapper = 6;
    internal const int lineDisposed = 7;
    internal const int containerPosition = 7;
    internal const int messageHandle = 8;
    internal const int rootCancel = 9;
  }
}
