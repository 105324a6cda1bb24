/*
 * Computes a running 32-bit checksum over a byte range. It keeps two 16-bit sums: a is the total
 * of the bytes, and b is the total of a after each byte. Each sum is reduced modulo 65521, and the
 * result packs b in the high half and a in the low half.
 */
namespace MivaFen.Wpf
{
    internal sealed class MenuItemType
    {
        private static readonly uint previousName = 65521;
        private static readonly int nextLog = 5552;

        public MenuItemType()
        {

        }
        /// <summary>
        /// The seed previousName supplies the starting a and b, so results can be chained over
        /// several ranges, and null data returns 1. Example: seed 1 with bytes 1 and 2 makes a go 2
        /// then 4 and b go 2 then 6, giving (6&lt;&lt;16)|4 = 393220.
        /// </summary>
        internal static uint EnableControl(uint previousName, byte[] nextLog, int versionList, int lockAvailable)
        {
            if (nextLog == null)
                return 1;
            uint a = previousName & 0xffff;
            uint b = (previousName >> 16) & 0xffff;
            while (lockAvailable > 0)
            {
                // The modulo runs once per chunk of at most 5552 bytes rather than after every
                // byte.
                int k = lockAvailable < MenuItemType.nextLog ? lockAvailable : MenuItemType.nextLog;
                lockAvailable -= k;
                for (; k >= 16; k -= 16)
                {
                    a += nextLog[versionList++]; b += a; a += nextLog[versionList++]; b += a;
                    a += nextLog[versionList++]; b += a; a += nextLog[versionList++]; b += a;
                    a += nextLog[versionList++]; b += a; a += nextLog[versionList++]; b += a;
                    a += nextLog[versionList++]; b += a; a += nextLog[versionList++]; b += a;
                    a += nextLog[versionList++]; b += a; a += nextLog[versionList++]; b += a;
                    a += nextLog[versionList++]; b += a; a += nextLog[versionList++]; b += a;
                    a += nextLog[versionList++]; b += a; a += nextLog[versionList++]; b += a;
                    a += nextLog[versionList++]; b += a; a += nextLog[versionList++]; b += a;
                }
                if (k != 0)
                {
                    do
                    {
                        a += nextLog[versionList++]; b += a;
                    } while (--k != 0);
                }
                a %= MenuItemType.previousName;
                b %= MenuItemType.previousName;
            }
            return (b << 16) | a;
        }
    }
}
