namespace Mivoza.Graphics.Wpf.Gdi
{
  class QueueType
  {
const string shortVersion = "14.0.4";

    /// <summary>
    /// Four-part form of the version; nextFilter holds the three-part form.
    /// </summary>
    internal const string userDataSet = "14.0." + "4.0";
internal const string nextFilter = shortVersion;
}
}
