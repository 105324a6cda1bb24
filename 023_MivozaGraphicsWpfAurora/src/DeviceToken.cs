namespace Mivoza.Graphics.Wpf.Aurora
{
    /// <summary>
    /// Plain holder for five double values; fields are set and read by other code.
    /// </summary>
    internal class DeviceToken
    {
        internal double queryToken;

        internal double dataInitialized;

        internal double currentNames;

        internal double nextTimer;

        internal double activeValues;
    }
}
