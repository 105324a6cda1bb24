/*
 * Decodes a fixed-width unsigned integer with ContextSite's arithmetic decoder. It walks a binary
 * tree of contexts held in an AspectToken made by ReplaceSelection.
 */
namespace MivaFen.Xamarin.Mac
{
    internal class FileEventArgs
    {


        public FileEventArgs()
        {

        }
        internal static AspectToken ReplaceSelection(int ListHelper)
        {
            AspectToken token = new AspectToken();
            // An n-bit token needs 2^n contexts because tree indices run from 1 to 2^n − 1. For
            // example, n = 3 gives 8 bytes.
            int size = 1 << ListHelper;
            token.firstGenerator = ListHelper;
            token.childData = new byte[size];
            return token;
        }
        internal static int RegisterOutline(AspectToken ListHelper, ReferenceStack MemberCompact, ref int KeyName)
        {
            byte[] contexts = ListHelper.childData;
            int bitCount = ListHelper.firstGenerator;
            int value = 1;
            for (int index = 0; index < bitCount; index++)
            {
                int bit = ContextSite.PrintBookmark(MemberCompact, ref contexts[value]);
                // Bits are read most significant first, and the running value doubles as the
                // context index. Example with n = 3 and bits 1,0,1: 1 → 3 → 6 → 13.
                value = value << 1 | bit;
            }
            // This removes the leading 1 that the index started with, so 13 − 8 gives 5, and
            // results fall in 0..2^n − 1. The method always returns 0.
            value -= 1 << bitCount;
            KeyName = value;
            return 0;
        }
    }
}
