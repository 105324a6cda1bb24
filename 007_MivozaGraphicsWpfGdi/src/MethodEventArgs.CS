namespace Mivoza.Graphics.Wpf.Gdi
{
    using System;
    using System.Text;
    using System.Reflection;

    internal class MethodEventArgs
    {
        internal static readonly byte[] activeName;

        static MethodEventArgs()
        {
            if (activeName == null)
            {
                string resourceName = "WGZpbml1bS5HcmFwaGljcy5XcGYuR2RpJA==";
                var nameBytes = Convert.FromBase64String(resourceName);
                resourceName = Encoding.UTF8.GetString(nameBytes, 0, nameBytes.Length);
                var resourceStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);
                activeName = DockingPaneList.FormatAssistant(97, resourceStream);
            }
        }

        public MethodEventArgs() { }

        internal static string EnableMenuItem(int activeName)
        {
            int length = 0;
            if ((MethodEventArgs.activeName[activeName] & 0x80) == 0)
            {
                length = MethodEventArgs.activeName[activeName];
                activeName++;
            }
            else if ((MethodEventArgs.activeName[activeName] & 0x40) == 0)
            {
                length = (MethodEventArgs.activeName[activeName] & ~0x80) << 8;
                length |= MethodEventArgs.activeName[activeName + 1];
                activeName += 2;
            }
            else
            {
                length = ((MethodEventArgs.activeName[activeName] & ~0xC0) << 24);
                length |= (MethodEventArgs.activeName[activeName + 1] << 16);
                length |= (MethodEventArgs.activeName[activeName + 2] << 8);
                length |= (MethodEventArgs.activeName[activeName + 3]);
                activeName += 4;
            }

            if (length < 1) return string.Empty;
            string text = System.Text.Encoding.Unicode.GetString(MethodEventArgs.activeName, activeName, length);
            return string.Intern(text);
        }
    }
}
