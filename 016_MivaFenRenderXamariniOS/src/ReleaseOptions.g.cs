#pragma warning disable CS0618
namespace MivaFen.Render.Xamarin.iOS
{
    internal class ServerInfo : BitmapTable
    {
        /// <summary>
        /// Blends 32-bit packed ARGB source pixels onto 32-bit packed ARGB pixels with the multiply blend mode, using an alpha map.
        /// </summary>
        internal override void FreePackage(int[] userDataAvailable, int childUrl, int sessionToken, int[] previousOptions, int lastCategory, byte[] queryEnabled, int managerAvailable) {
            for (int o = 0; o < sessionToken; o++) {
                if (queryEnabled[managerAvailable + o] != 0) {
                    // extract source color.
                    byte h = (byte)((previousOptions[lastCategory + o] >> 24) & 0xff);
                    byte i = (byte)((previousOptions[lastCategory + o] >> 16) & 0xff);
                    byte j = (byte)((previousOptions[lastCategory + o] >> 8) & 0xff);
                    byte k = (byte)((previousOptions[lastCategory + o]) & 0xff);

                     // multiply with mask alpha.
                     if (queryEnabled[managerAvailable + o] < 255)
                     {
                        h = (byte)(((h * queryEnabled[managerAvailable + o]) + 255) >> 8);
                  }

                    if (h != 0)
                    {
                      byte l = (byte)(((i * h) + 255) >> 8);
               byte m = (byte)(((j * h) + 255) >> 8);
               byte n = (byte)(((k * h) + 255) >> 8);

                        byte a = (byte)((userDataAvailable[childUrl + o] >> 24) & 0xff);
               byte b = (byte)((userDataAvailable[childUrl + o] >> 16) & 0xff);
                        byte c = (byte)((userDataAvailable[childUrl + o] >> 8) & 0xff);
                        byte d = (byte)((userDataAvailable[childUrl + o]) & 0xff);

                        if (a != 0)
                        {
                           byte e = (byte)(((b * a) + 255) >> 8);
               byte f = (byte)(((c * a) + 255) >> 8);
                      byte g = (byte)(((d * a) + 255) >> 8);

                           byte x = (byte)(255 - h);
               byte y = (byte)(255 - a);

                           b = (byte)((((l * e) + (l * y) + (e * x)) + 255) >> 8);
               c = (byte)((((m * f) + (m * y) + (f * x)) + 255) >> 8);
                           d = (byte)((((n * g) + (n * y) + (g * x)) + 255) >> 8);
               a = (byte)(h + a - ((a * h + 255) >> 8));
               b = (byte)System.Math.Min(255, (b * 255 + a / 2) / a);
               c = (byte)System.Math.Min(255, (c * 255 + a / 2) / a);
               d = (byte)System.Math.Min(255, (d * 255 + a / 2) / a);
                        }
                        else
                        {
                            b = i;
                            c = j;
                            d = k;
                            a = h;
                        }

                        // output adjusted color.

             userDataAvailable[childUrl + o] = (a << 24) + (b << 16) + (c << 8) + d;
                    }
                }
            }
        }

        /// <summary>
        /// Blends a solid 32-bit ARGB color onto 32-bit packed ARGB pixels with the multiply blend mode, using an alpha map.
        /// </summary>
        internal override void FreePackage(int[] userDataAvailable, int childUrl, int sessionToken, int previousOptions, byte[] lastCategory, int queryEnabled) {
            byte h;

            byte i = (byte)((previousOptions >> 16) & 0xff);
            byte j = (byte)((previousOptions >> 8) & 0xff);
            byte k = (byte)((previousOptions) & 0xff);

            for (int o = 0; o < sessionToken; o++) {
                if (lastCategory[queryEnabled + o] != 0) {
                    // extract source color.
                    h = (byte)((previousOptions >> 24) & 0xff);

                    // multiply with mask alpha.
                    if (lastCategory[queryEnabled + o] < 255)
                    {
                        h = (byte)(((h * lastCategory[queryEnabled + o]) + 255) >> 8);
            }

                    if (h != 0)
                    {
                      byte l = (byte)(((i * h) + 255) >> 8);
               byte m = (byte)(((j * h) + 255) >> 8);
               byte n = (byte)(((k * h) + 255) >> 8);

                        byte a = (byte)((userDataAvailable[childUrl + o] >> 24) & 0xff);
               byte b = (byte)((userDataAvailable[childUrl + o] >> 16) & 0xff);
                        byte c = (byte)((userDataAvailable[childUrl + o] >> 8) & 0xff);
                        byte d = (byte)((userDataAvailable[childUrl + o]) & 0xff);

                        if (a != 0)
                        {
                           byte e = (byte)(((b * a) + 255) >> 8);
               byte f = (byte)(((c * a) + 255) >> 8);
                      byte g = (byte)(((d * a) + 255) >> 8);

                           byte x = (byte)(255 - h);
               byte y = (byte)(255 - a);

                           b = (byte)((((l * e) + (l * y) + (e * x)) + 255) >> 8);
               c = (byte)((((m * f) + (m * y) + (f * x)) + 255) >> 8);
                           d = (byte)((((n * g) + (n * y) + (g * x)) + 255) >> 8);
               a = (byte)(h + a - ((a * h + 255) >> 8));
               b = (byte)System.Math.Min(255, (b * 255 + a / 2) / a);
               c = (byte)System.Math.Min(255, (c * 255 + a / 2) / a);
               d = (byte)System.Math.Min(255, (d * 255 + a / 2) / a);
                        }
                        else
                        {
                            b = i;
                            c = j;
                            d = k;
                            a = h;
                        }

                        // output adjusted color.

             userDataAvailable[childUrl + o] = (a << 24) + (b << 16) + (c << 8) + d;
                    }
                }
            }
        }

        /// <summary>
        /// Blends 4-byte color and alpha source pixels onto 4-byte color and alpha pixels with the multiply blend mode, using an alpha map.
        /// </summary>
        internal override void FreePackage(byte[] userDataAvailable, int childUrl, int sessionToken, byte[] previousOptions, int lastCategory, byte[] queryEnabled, int managerAvailable) {
            for (int o = 0; o < sessionToken; o++) {
                if (queryEnabled[managerAvailable + o] != 0) {
                    // extract source color.
                    byte i = previousOptions[lastCategory + (4 * o)];
                    byte j = previousOptions[lastCategory + (4 * o) + 1];
                    byte k = previousOptions[lastCategory + (4 * o) + 2];
                    byte h = previousOptions[lastCategory + (4 * o) + 3];

                    // multiply with mask alpha.
                    if (queryEnabled[managerAvailable + o] < 255)
                    {
                        h = (byte)(((h * queryEnabled[managerAvailable + o]) + 255) >> 8);
            }

                    if (h != 0)
                    {
                        byte l = (byte)(((i * h) + 255) >> 8);
                        byte m = (byte)(((j * h) + 255) >> 8);
                        byte n = (byte)(((k * h) + 255) >> 8);

                byte b = userDataAvailable[childUrl + (4 * o)];
                byte c = userDataAvailable[childUrl + (4 * o) + 1];
                byte d = userDataAvailable[childUrl + (4 * o) + 2];
                byte a = userDataAvailable[childUrl + (4 * o) + 3];

                        if (a != 0)
                        {
                    byte e = (byte)(((b * a) + 255) >> 8);
                    byte f = (byte)(((c * a) + 255) >> 8);
                            byte g = (byte)(((d * a) + 255) >> 8);

                            byte x = (byte)(255 - h);
                    byte y = (byte)(255 - a);

                            b = (byte)((((l * e) + (l * y) + (e * x)) + 255) >> 8);
                    c = (byte)((((m * f) + (m * y) + (f * x)) + 255) >> 8);
                            d = (byte)((((n * g) + (n * y) + (g * x)) + 255) >> 8);
                    a = (byte)(h + a - ((a * h + 255) >> 8));
                    b = (byte)System.Math.Min(255, (b * 255 + a / 2) / a);
                    c = (byte)System.Math.Min(255, (c * 255 + a / 2) / a);
                    d = (byte)System.Math.Min(255, (d * 255 + a / 2) / a);
                }
                else
                {
                    b = i;
                    c = j;
                    d = k;
                    a = h;
                }

                        // output adjusted color.

                userDataAvailable[childUrl + (4 * o)] = b;
                userDataAvailable[childUrl + (4 * o) + 1] = c;
                userDataAvailable[childUrl + (4 * o) + 2] = d;
                userDataAvailable[childUrl + (4 * o) + 3] = a;
                    }
                }
            }
        }

        /// <summary>
        /// Blends a solid 32-bit ARGB color onto 4-byte color and alpha pixels with the multiply blend mode, using an alpha map.
        /// </summary>
        internal override void FreePackage(byte[] userDataAvailable, int childUrl, int sessionToken, int previousOptions, byte[] lastCategory, int queryEnabled) {
            byte h;

            byte i = (byte)((previousOptions >> 16) & 0xff);
            byte j = (byte)((previousOptions >> 8) & 0xff);
            byte k = (byte)((previousOptions) & 0xff);

            for (int o = 0; o < sessionToken; o++) {
                if (lastCategory[queryEnabled + o] != 0) {
                    // extract source color.
                    h = (byte)((previousOptions >> 24) & 0xff);

                    // multiply with mask alpha.
                    if (lastCategory[queryEnabled + o] < 255)
                    {
                        h = (byte)(((h * lastCategory[queryEnabled + o]) + 255) >> 8);
            }

                    if (h != 0)
                    {
                        byte l = (byte)(((i * h) + 255) >> 8);
                        byte m = (byte)(((j * h) + 255) >> 8);
                        byte n = (byte)(((k * h) + 255) >> 8);

                        byte b = userDataAvailable[childUrl + (4 * o)];
          byte c = userDataAvailable[childUrl + (4 * o) + 1];
          byte d = userDataAvailable[childUrl + (4 * o) + 2];
          byte a = userDataAvailable[childUrl + (4 * o) + 3];

                        if (a != 0)
                        {
                    byte e = (byte)(((b * a) + 255) >> 8);
                    byte f = (byte)(((c * a) + 255) >> 8);
                            byte g = (byte)(((d * a) + 255) >> 8);

                            byte x = (byte)(255 - h);
                    byte y = (byte)(255 - a);

                            b = (byte)((((l * e) + (l * y) + (e * x)) + 255) >> 8);
                    c = (byte)((((m * f) + (m * y) + (f * x)) + 255) >> 8);
                            d = (byte)((((n * g) + (n * y) + (g * x)) + 255) >> 8);
                    a = (byte)(h + a - ((a * h + 255) >> 8));
                    b = (byte)System.Math.Min(255, (b * 255 + a / 2) / a);
                    c = (byte)System.Math.Min(255, (c * 255 + a / 2) / a);
                    d = (byte)System.Math.Min(255, (d * 255 + a / 2) / a);
                }
                else
                {
                    b = i;
                    c = j;
                    d = k;
                    a = h;
                }

                        // output adjusted color.

                userDataAvailable[childUrl + (4 * o)] = b;
                userDataAvailable[childUrl + (4 * o) + 1] = c;
                userDataAvailable[childUrl + (4 * o) + 2] = d;
                userDataAvailable[childUrl + (4 * o) + 3] = a;
                    }
                }
            }
        }

        /// <summary>
        /// Blends 4-byte color and alpha source pixels onto opaque 3-byte color pixels with the multiply blend mode, using an alpha map.
        /// </summary>
        internal override void SortConnection(byte[] userDataAvailable, int childUrl, int sessionToken, byte[] previousOptions, int lastCategory, byte[] queryEnabled, int managerAvailable) {
            const byte a = 255;

            for (int o = 0; o < sessionToken; o++) {
                if (queryEnabled[managerAvailable + o] != 0) {
                    // extract source color.
                    byte i = previousOptions[lastCategory + (4 * o)];
                    byte j = previousOptions[lastCategory + (4 * o) + 1];
                    byte k = previousOptions[lastCategory + (4 * o) + 2];
                    byte h = previousOptions[lastCategory + (4 * o) + 3];

                    // multiply with mask alpha.
                    if (queryEnabled[managerAvailable + o] < 255)
                    {
                        h = (byte)(((h * queryEnabled[managerAvailable + o]) + 255) >> 8);
            }

                    if (h != 0)
                    {
                        byte l = (byte)(((i * h) + 255) >> 8);
                        byte m = (byte)(((j * h) + 255) >> 8);
                        byte n = (byte)(((k * h) + 255) >> 8);

                byte b = userDataAvailable[childUrl + (3 * o)];
                byte c = userDataAvailable[childUrl + (3 * o) + 1];
                byte d = userDataAvailable[childUrl + (3 * o) + 2];

                byte e = b;
                byte f = c;
                byte g = d;
                        byte x = (byte)(255 - h);
                byte y = (byte)(255 - a);

                        b = (byte)((((l * e) + (l * y) + (e * x)) + 255) >> 8);
                c = (byte)((((m * f) + (m * y) + (f * x)) + 255) >> 8);
                        d = (byte)((((n * g) + (n * y) + (g * x)) + 255) >> 8);

                userDataAvailable[childUrl + (3 * o)] = b;
                userDataAvailable[childUrl + (3 * o) + 1] = c;
                userDataAvailable[childUrl + (3 * o) + 2] = d;
                    }
                }
            }
        }

        /// <summary>
        /// Blends a solid 32-bit ARGB color onto opaque 3-byte color pixels with the multiply blend mode, using an alpha map.
        /// </summary>
        internal override void SortConnection(byte[] userDataAvailable, int childUrl, int sessionToken, int previousOptions, byte[] lastCategory, int queryEnabled) {
            const byte a = 255;
            byte h;

            byte i = (byte)((previousOptions >> 16) & 0xff);
            byte j = (byte)((previousOptions >> 8) & 0xff);
            byte k = (byte)((previousOptions) & 0xff);

            for (int o = 0; o < sessionToken; o++) {
                if (lastCategory[queryEnabled + o] != 0) {
                    // extract source color.
                    h = (byte)((previousOptions >> 24) & 0xff);

                    // multiply with mask alpha.
                    if (lastCategory[queryEnabled + o] < 255)
                    {
                        h = (byte)(((h * lastCategory[queryEnabled + o]) + 255) >> 8);
            }

                    if (h != 0)
                    {
                        byte l = (byte)(((i * h) + 255) >> 8);
                        byte m = (byte)(((j * h) + 255) >> 8);
                        byte n = (byte)(((k * h) + 255) >> 8);

                byte b = userDataAvailable[childUrl + (3 * o)];
                byte c = userDataAvailable[childUrl + (3 * o) + 1];
                byte d = userDataAvailable[childUrl + (3 * o) + 2];

                byte e = b;
                byte f = c;
                byte g = d;
                        byte x = (byte)(255 - h);
                byte y = (byte)(255 - a);

                        b = (byte)((((l * e) + (l * y) + (e * x)) + 255) >> 8);
                c = (byte)((((m * f) + (m * y) + (f * x)) + 255) >> 8);
                        d = (byte)((((n * g) + (n * y) + (g * x)) + 255) >> 8);

                userDataAvailable[childUrl + (3 * o)] = b;
                userDataAvailable[childUrl + (3 * o) + 1] = c;
                userDataAvailable[childUrl + (3 * o) + 2] = d;
                    }
                }
            }
        }

        /// <summary>
        /// Blends 2-byte gray and alpha source pixels onto opaque 1-byte gray pixels with the multiply blend mode, using an alpha map.
        /// </summary>
        internal override void ResolveQueue(byte[] userDataAvailable, int childUrl, int sessionToken, byte[] previousOptions, int lastCategory, byte[] queryEnabled, int managerAvailable) {
            const byte a = 255;

            for (int o = 0; o < sessionToken; o++) {
                if (queryEnabled[managerAvailable + o] != 0) {
                    // extract source color.
                    byte h = previousOptions[lastCategory + (2 * o)];
                    byte i = previousOptions[lastCategory + (2 * o) + 1];

                    // multiply with mask alpha.
                    if (queryEnabled[managerAvailable + o] < 255)
                    {
                        i = (byte)(((i * queryEnabled[managerAvailable + o]) + 255) >> 8);
            }

                    if (i != 0)
                    {
                        byte j = (byte)(((h * i) + 255) >> 8);

                byte b = userDataAvailable[childUrl + o];
                byte c = b;

                        byte x = (byte)(255 - i);
                byte y = (byte)(255 - a);

                        b = (byte)((((j * c) + (j * y) + (c * x)) + 255) >> 8);

                userDataAvailable[childUrl + o] = b;
                    }
                }
            }
        }

        /// <summary>
        /// Blends a solid gray and alpha color onto opaque 1-byte gray pixels with the multiply blend mode, using an alpha map.
        /// </summary>
        internal override void ResolveQueue(byte[] userDataAvailable, int childUrl, int sessionToken, int previousOptions, byte[] lastCategory, int queryEnabled) {
            const byte a = 255;
            byte h;
            byte j;

            byte k = (byte)((previousOptions) & 0xff);

            for (int o = 0; o < sessionToken; o++) {
                if (lastCategory[queryEnabled + o] != 0) {
                    // extract source color.
                    j = (byte)((previousOptions >> 8) & 0xff);

                    // multiply with mask alpha.
                    if (lastCategory[queryEnabled + o] < 255)
                    {
                        j = (byte)(((j * lastCategory[queryEnabled + o]) + 255) >> 8);
            }

                    if (j != 0)
                    {
                        h = (byte)(((k * j) + 255) >> 8);

                byte b = userDataAvailable[childUrl + o];
                byte c = b;

                        byte x = (byte)(255 - j);
                byte y = (byte)(255 - a);

                        b = (byte)((((h * c) + (h * y) + (c * x)) + 255) >> 8);

                userDataAvailable[childUrl + o] = b;
                    }
                }
            }
        }

        /// <summary>
        /// Blends 2-byte gray and alpha source pixels onto 2-byte gray and alpha pixels with the multiply blend mode, using an alpha map.
        /// </summary>
        internal override void PrintPartition(byte[] userDataAvailable, int childUrl, int sessionToken, byte[] previousOptions, int lastCategory, byte[] queryEnabled, int managerAvailable) {
            for (int o = 0; o < sessionToken; o++) {
                if (queryEnabled[managerAvailable + o] != 0) {
                    // extract source color.
                    byte h = previousOptions[lastCategory + (2 * o)];
                    byte i = previousOptions[lastCategory + (2 * o) + 1];

                    // multiply with mask alpha.
                    if (queryEnabled[managerAvailable + o] < 255)
                    {
                        i = (byte)(((i * queryEnabled[managerAvailable + o]) + 255) >> 8);
            }

                    if (i != 0)
                    {
                        byte j = (byte)(((h * i) + 255) >> 8);

                byte b = userDataAvailable[childUrl + (2 * o)];
                byte a = userDataAvailable[childUrl + (2 * o) + 1];

                        if (a != 0)
                        {
                byte c = (byte)(((b * a) + 255) >> 8);
                        byte x = (byte)(255 - i);
                byte y = (byte)(255 - a);

                        b = (byte)((((j * c) + (j * y) + (c * x)) + 255) >> 8);
                a = (byte)(i + a - ((a * i + 255) >> 8));
               b = (byte)System.Math.Min(255, (b * 255 + a / 2) / a);
                        }
                        else
                        {
                            b = h;
                            a = i;
                        }

                userDataAvailable[childUrl + (2 * o)] = b;
                userDataAvailable[childUrl + (2 * o) + 1] = a;
                    }
                }
            }
        }

        /// <summary>
        /// Blends a solid gray and alpha color onto 2-byte gray and alpha pixels with the multiply blend mode, using an alpha map.
        /// </summary>
        internal override void PrintPartition(byte[] userDataAvailable, int childUrl, int sessionToken, int previousOptions, byte[] lastCategory, int queryEnabled) {
            byte l;
            byte a;
            byte b;
            byte j;

            byte k = (byte)((previousOptions) & 0xff);

            for (int o = 0; o < sessionToken; o++) {
                if (lastCategory[queryEnabled + o] != 0) {
                    // extract source color.
                    j = (byte)((previousOptions >> 8) & 0xff);

                    // multiply with mask alpha.
                    if (lastCategory[queryEnabled + o] < 255)
                    {
                        j = (byte)(((j * lastCategory[queryEnabled + o]) + 255) >> 8);
            }

                    if (j != 0)
                    {
                        l = (byte)(((k * j) + 255) >> 8);

                b = userDataAvailable[childUrl + (2 * o)];
                        a = userDataAvailable[childUrl + (2 * o) + 1];

                        if (a != 0)
                        {
                byte c = (byte)(((b * a) + 255) >> 8);
                        byte x = (byte)(255 - j);
                byte y = (byte)(255 - a);

                        b = (byte)((((l * c) + (l * y) + (c * x)) + 255) >> 8);
                a = (byte)(j + a - ((a * j + 255) >> 8));
               b = (byte)System.Math.Min(255, (b * 255 + a / 2) / a);
                        }
                        else
                        {
                            b = k;
                            a = j;
                        }

                userDataAvailable[childUrl + (2 * o)] = b;
                userDataAvailable[childUrl + (2 * o) + 1] = a;
                    }
                }
            }
        }
    }

    internal sealed class StubOptions
    {
        internal static uint CloneAssembly(string userDataAvailable)
        {
            unchecked
            {
                uint eventObserver = default(uint);

                if (userDataAvailable != null)
                {
                    eventObserver = 2166136261;

                    for (int i = 0; i < userDataAvailable.Length; i++)
                    {
                        eventObserver = (userDataAvailable[i] ^ eventObserver) * 16777619;
                    }
                }
                return eventObserver;
            }
        }
    }
}
#pragma warning restore CS0618
