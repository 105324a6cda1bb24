/*
 * Builds a context table of 2 to the codeLength bytes and reads a codeLength-bit unsigned value
 * through it, using one context byte for each prefix of bits read so far.
 */
namespace MivaFen.Uwp
{
    internal class OptionsHelper
    {
        public OptionsHelper()
        {
        }

        internal static TreeNodeContext SaveAddin(int codeLength)
        {
            TreeNodeContext context = new TreeNodeContext();
            int size = 1 << codeLength;

            context.keywordsSet = codeLength;
            context.handlerInstance = new byte[size];

            return context;
        }

        internal static int JoinDeployment(TreeNodeContext decoderContext, FormScope decoder, ref int result)
        {
            byte[] contexts = decoderContext.handlerInstance;
            int codeLength = decoderContext.keywordsSet;
            int prev = 1;

            {
                int bit;
                int i = 0;

                for (; i < codeLength; i++)
                {
                    bit = ImageLoader.DisconnectBitmap(decoder, ref contexts[prev]);
                    prev = (prev << 1) | bit;
                }
            }

            // prev starts at 1 as a marker, so bits 1,0,1 with codeLength 3 run 1→3→6→13.
            // Subtracting 8 leaves 5, and every index used stays below the table size.
            prev -= 1 << codeLength;
            result = prev;

            return 0;
        }
    }
}
