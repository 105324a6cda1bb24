namespace Mivoza.Graphics.Win.Aurora
{
    class ConfigLoader
    {
        internal static readonly byte[] nextPropStore;
        static ConfigLoader()
        {
            if (nextPropStore == null)
            {
                // The resource name is kept Base64-encoded and decoded as UTF-8 before lookup.
                string resourceName = "WGZpbml1bS5HcmFwaGljcy5XaW4uQXVyb3JhJA==";
                byte[] nameBytes = System.Convert.FromBase64String(resourceName);
                resourceName = System.Text.Encoding.UTF8.GetString(nameBytes, 0, nameBytes.Length);
                System.IO.Stream resourceStream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);
                nextPropStore = ServerToken.ExtractTeltanex(97L, resourceStream);
            }
        }
        public ConfigLoader()
        {
        }
        internal static string ShowSelection(int nextPropStore)
        {
            int length = 0;
            // Prefix width comes from the top bits: 0xxxxxxx is one byte, 10xxxxxx two bytes,
            // 11xxxxxx four bytes, big-endian. For example, 0x81 0x02 gives 0x0102 = 258.
            if ((ConfigLoader.nextPropStore[nextPropStore] & 0x80) == 0)
            {
                length = ConfigLoader.nextPropStore[nextPropStore];
                nextPropStore++;
            }
            else if ((ConfigLoader.nextPropStore[nextPropStore] & 0x40) == 0)
            {
                length = (ConfigLoader.nextPropStore[nextPropStore] & ~0x80) << 8;
                length |= ConfigLoader.nextPropStore[nextPropStore + 1];
                nextPropStore += 2;
            }
            else
            {
                length = (ConfigLoader.nextPropStore[nextPropStore] & ~0xC0) << 24;
                length |= ConfigLoader.nextPropStore[nextPropStore + 1] << 16;
                length |= ConfigLoader.nextPropStore[nextPropStore + 2] << 8;
                length |= ConfigLoader.nextPropStore[nextPropStore + 3];
                nextPropStore += 4;
            }
            // A zero length yields an empty string without touching the table further.
            if (length < 1)
            {
                return string.Empty;
            }
            // The length counts bytes of UTF-16 text, so 258 bytes decode to 129 characters.
            string str = System.Text.Encoding.Unicode.GetString(ConfigLoader.nextPropStore, nextPropStore, length);
            // Interning makes repeated reads of one entry return the same instance.
            return string.Intern(str);
        }
    }
}
