/*
 * Integer arithmetic for blending 8-bit color channels: fixed-point products, weighted and
 * per-channel ARGB mixes, and multiply, screen, hard light, dodge, burn and soft-light curves. It
 * also has RGB routines that carry luminance or channel range from one triple to another and pull
 * the results back into 0..255. EnableAspect chains DisableDialog into DeleteSolution, and
 * JoinPath calls DisableDialog with its two triples swapped.
 */
namespace MivaFen.Render.Win
{
    class BookmarkDesigner
    {
        public BookmarkDesigner()
        {
        }

        /// <summary>
        /// Maps 0..255 onto 0..256 so that a later shift by 8 divides exactly: 255 becomes 256 and
        /// 128 becomes 129.
        /// </summary>
        internal static int UncheckActivator(int userDataCount)
        {
            return userDataCount + (userDataCount >> 7);
        }

        /// <summary>
        /// Approximates a*b/256; with b = 256, a comes back unchanged.
        /// </summary>
        internal static int ConnectConfig(int userDataCount, int previousUserData)
        {
            return (((userDataCount * previousUserData) >> 8));
        }

        /// <summary>
        /// Adds two weighted products, each shifted down by 8, so weights that sum to 256, such as
        /// 64 and 192, give a blend.
        /// </summary>
        internal static int InsertToolbox(int userDataCount, int previousUserData, int propStoreID, int optionsPosition)
        {
            return ((userDataCount * previousUserData) >> 8) + ((propStoreID * optionsPosition) >> 8);
        }

        /// <summary>
        /// Applies the InsertToolbox mix to each byte of two packed ARGB values, with the second
        /// and fourth arguments as weights; each channel sum is cast to byte, so only its low eight
        /// bits are kept.
        /// </summary>
        internal static int FindDomain(int userDataCount, int previousUserData, int propStoreID, int optionsPosition)
        {
            byte uA = (byte)((((userDataCount >> 24) & 0xff) * previousUserData >> 8) + (((propStoreID >> 24) & 0xff) * optionsPosition >> 8));
            byte uR = (byte)((((userDataCount >> 16) & 0xff) * previousUserData >> 8) + (((propStoreID >> 16) & 0xff) * optionsPosition >> 8));
            byte uG = (byte)((((userDataCount >> 8) & 0xff) * previousUserData >> 8) + (((propStoreID >> 8) & 0xff) * optionsPosition >> 8));
            byte uB = (byte)((((userDataCount) & 0xff) * previousUserData >> 8) + (((propStoreID) & 0xff) * optionsPosition >> 8));
            return (uA << 24) + (uR << 16) + (uG << 8) + uB;
        }

        internal static int GenerateAssistant(int userDataCount, int previousUserData, int propStoreID, int optionsPosition)
        {
            byte uA = (byte)((((userDataCount >> 24) & 0xff) * previousUserData >> 8) + (((propStoreID >> 24) & 0xff) * optionsPosition >> 8));
            byte uR = (byte)((((userDataCount >> 16) & 0xff) * previousUserData >> 8) + (((propStoreID >> 16) & 0xff) * optionsPosition >> 8));
            byte uG = (byte)((((userDataCount >> 8) & 0xff) * previousUserData >> 8) + (((propStoreID >> 8) & 0xff) * optionsPosition >> 8));
            byte uB = (byte)((((userDataCount) & 0xff) * previousUserData >> 8) + (((propStoreID) & 0xff) * optionsPosition >> 8));
            return (uA << 24) + (uR << 16) + (uG << 8) + uB;
        }

        /// <summary>
        /// Linear interpolation b + (a - b)*t/256: t = 0 gives b, t = 256 gives a, and a = 200, b =
        /// 100, t = 128 gives 150.
        /// </summary>
        internal static int EditActivity(int userDataCount, int previousUserData, int propStoreID)
        {
            return (((userDataCount - previousUserData) * propStoreID) + (previousUserData << 8)) >> 8;
        }

        /// <summary>
        /// Computes a rounded a*b/255 with shifts only: for 255*255, t = 65153 and (65153 + 254)
        /// &gt;&gt; 8 = 255, and for 128*255 the result is 128.
        /// </summary>
        internal static int GeneratePackage(int userDataCount, int previousUserData)
        {
            int t = userDataCount * previousUserData + 0x80;
            return ((t + (t >> 8)) >> 8);
        }

        /// <summary>
        /// Screen blend a + b - a*b/255, so 128 with 128 gives 192.
        /// </summary>
        internal static int BuildDialog(int userDataCount, int previousUserData)
        {
            return (userDataCount + previousUserData - GeneratePackage(userDataCount, previousUserData));
        }

        internal static int HideEmulator(int userDataCount, int previousUserData)
        {
            // Hard light: at or below the midpoint the doubled value is multiplied, above it the
            // doubled value minus 255 is screened.
            int t = previousUserData << 1;
            if (previousUserData <= 127)
                return GeneratePackage(userDataCount, t);
            else
                return BuildDialog(userDataCount, t - 255);
        }

        internal static int FormatPath(int userDataCount, int previousUserData)
        {
            // Color dodge against d = 255 - b, giving a rounded a*255/d. Zero a is returned as 0
            // first, and any a at or above d saturates to 255, which covers every nonzero a when d
            // is 0, so the division never sees zero; a = 50, b = 155 gives 25600/200 = 128.
            previousUserData = 255 - previousUserData;
            if (userDataCount == 0)
                return 0;
            if (userDataCount >= previousUserData)
                return (255);
            else
                return (((userDataCount * 510) + previousUserData) / (previousUserData << 1));
        }

        internal static int QuoteFunction(int userDataCount, int previousUserData)
        {
            // Color burn: an inverted a of 0 gives 255, and an inverted a at or above b gives 0,
            // which covers b = 0. Otherwise the result is 255 minus the rounded inv*255/b; a =
            // 200, b = 110 gives 127.
            userDataCount = 255 - userDataCount;
            if (userDataCount == 0)
                return 255;
            if (userDataCount >= previousUserData)
                return (0);
            else
                return 255 - (((userDataCount * 510) + previousUserData) / (previousUserData << 1));
        }

        internal static int SortPath(int userDataCount, int previousUserData)
        {
            int ix;
            // Darkening half: returns a minus a*(255 - 2b)/255*(255 - a)/255.
            if (previousUserData < 128)
                return userDataCount - GeneratePackage(GeneratePackage((255 - (previousUserData << 1)), userDataCount), (255 - userDataCount));
            // ix is a brightening curve of a: below 64 it is a cubic in /255 fixed point built
            // with 3060 = 12*255 and 1020 = 4*255, otherwise it is sqrt(255*a).
            if (userDataCount < 64)
                ix = GeneratePackage(GeneratePackage(((userDataCount << 4) - 3060), userDataCount) + 1020, userDataCount);
            else
                ix = (int)System.Math.Sqrt(255 * userDataCount);
            return userDataCount + GeneratePackage(((previousUserData << 1) - 255), ix - userDataCount);
        }

        internal static void JoinPath(int userDataCount, int previousUserData, int propStoreID, int optionsPosition, int firstHandler, int activeColor, out int userDataInitialized, out int nextData, out int reasonHandle)
        {
            DisableDialog(optionsPosition, firstHandler, activeColor, userDataCount, previousUserData, propStoreID, out userDataInitialized, out nextData, out reasonHandle);
        }

        internal static void EnableAspect (int userDataCount, int previousUserData, int propStoreID, int optionsPosition, int firstHandler, int activeColor, out int userDataInitialized, out int nextData, out int reasonHandle)
        {
            int r, g, b;
            DisableDialog(optionsPosition, firstHandler, activeColor, userDataCount, previousUserData, propStoreID, out r, out g, out b);
            DeleteSolution(r, g, b, userDataCount, previousUserData, propStoreID, out userDataInitialized, out nextData, out reasonHandle);
        }

        /// <summary>
        /// Returns the first triple shifted by the difference in 77/151/28-weighted luminance
        /// between it and the second triple. With inputs in 0..255, each channel lands in
        /// -255..510, and in that range bit 0x100 is set exactly for values outside 0..255, so one
        /// mask detects any overflow.
        /// </summary>
        internal static void DisableDialog(int userDataCount, int previousUserData, int propStoreID, int optionsPosition, int firstHandler, int activeColor, out int userDataInitialized, out int nextData, out int reasonHandle)
        {
            int lum = ((((optionsPosition - userDataCount) * 77) + ((firstHandler - previousUserData) * 151) + ((activeColor - propStoreID) * 28) + 128) >> 8);
            int s, t;
            int rr = userDataCount + lum, rg = previousUserData + lum, rb = propStoreID + lum;
            if (((rr | rg | rb) & 0x100) != 0)
            {
                int ilum = ((optionsPosition * 77) + (firstHandler * 151) + (activeColor * 28) + 128) >> 8;
                // A rise in luminance can only overflow above 255 and a fall only below 0, so the
                // extreme channel is scaled toward ilum until it sits on that limit; s is 16.16
                // fixed point and 0x8000 rounds.
                if (lum > 0)
                {
                    int max = System.Math.Max(rr, System.Math.Max(rg, rb));
                    s = ((255 - ilum) << 16) / (max - ilum);
                }
                else
                {
                    int min = System.Math.Min(rr, System.Math.Min(rg, rb));
                    s = (ilum << 16) / (ilum - min);
                }
                rr = ilum + ((((rr - ilum) * s) + 0x8000) >> 16);
                rg = ilum + ((((rg - ilum) * s) + 0x8000) >> 16);
                rb = ilum + ((((rb - ilum) * s) + 0x8000) >> 16);
 
            }
            userDataInitialized = rr;
            nextData = rg;
            reasonHandle = rb;
        }

        /// <summary>
        /// Scales the first triple around its own luminance by the ratio of the second triple's
        /// channel range to its own, in 16.16 fixed point. An all-equal first triple has no range,
        /// so it is returned unchanged, which also keeps max - min nonzero in the division.
        /// </summary>
        internal static void DeleteSolution(int userDataCount, int previousUserData, int propStoreID, int optionsPosition, int firstHandler, int activeColor, out int userDataInitialized, out int nextData, out int reasonHandle)
        {
            int min = System.Math.Min(userDataCount, System.Math.Min(previousUserData, propStoreID));
            int max = System.Math.Max(userDataCount, System.Math.Max(previousUserData, propStoreID));
            if (min == max)
            {
                userDataInitialized = previousUserData;
                nextData = previousUserData;
                reasonHandle = previousUserData;
                return;
            }
            int irgbmin = System.Math.Min(optionsPosition, System.Math.Min(firstHandler, activeColor));
            int s, ilum;
            s = (((System.Math.Max(optionsPosition, System.Math.Max(firstHandler, activeColor)) - irgbmin) << 16) / (max - min));
            ilum = (userDataCount * 77 + previousUserData * 151 + propStoreID * 28 + 128) >> 8;
            int rr = ilum + ((((userDataCount - ilum) * s) + 32768) >> 16), rg = ilum + ((((previousUserData - ilum) * s) + 32768) >> 16), rb = ilum + ((((propStoreID - ilum) * s) + 32768) >> 16);
            // Separate factors bring the lowest channel up to 0 and the highest down to 255; the
            // smaller factor is applied to all three channels so that both limits hold.
            if (((rr | rg | rb) & 0x100) != 0)
            {
                int min2 = System.Math.Min(rr, System.Math.Min(rg, rb));
                int max2 = System.Math.Max(rr, System.Math.Max(rg, rb));
                int s1, s2;
                if (min2 < 0)
                    s1 = (ilum << 16) / (ilum - min2);
                else
                    s1 = 1 << 16;
                if (max2 > 255)
                    s2 = ((255 - ilum) << 16) / (max2 - ilum);
                else
                    s2 = 1 << 16;
                s = System.Math.Min(s1, s2);
                rr = ilum + ((((rr - ilum) * s) + 32768) >> 16);
                rg = ilum + ((((rg - ilum) * s) + 32768) >> 16);
                rb = ilum + ((((rb - ilum) * s) + 32768) >> 16);

            }
            userDataInitialized = rr;
            nextData = rg;
            reasonHandle = rb;
        }
    }
}
