namespace MivaFen.NetCore
{
    /// <summary>
    /// WinAnsiEncoding (Windows-ANSI one-byte table). Joined from 033's ViewProvider.
    /// </summary>
    internal class WinAnsiEncoding : SingleByteEncoding
    {
        /// <summary>
        /// One shared instance serves every caller.
        /// </summary>
        internal static WinAnsiEncoding Instance => instance;

        /// <summary>
        /// Windows-ANSI table in which the byte value equals the character's position, since
        /// codes holds 0 to 255 in order.
        /// </summary>
        internal WinAnsiEncoding()
        {
            characters = "\0\x1\x2\x3\x4\x5\x6\a\b\t\n\v\f\r\xE\xF\x10\x11\x12\x13\x14\x15\x16\x17\x18\x19\x1A\x1B\x1C\x1D\x1E\x1F !\"#$%&'()*+,-./0123456789:;<=>?@ABCDEFGHIJKLMNOPQRSTUVWXYZ[\\]^_`abcdefghijklmnopqrstuvwxyz{|}~\u007f€ ‚ƒ„…†‡ˆ‰Š‹Œ Ž  ‘’“”•–—˜™š›œšžŸ\u00a0¡¢£¤¥¦§¨©ª«¬\u00ad®¯°±²³´µ¶·¸¹º»¼½¾¿ÀÁÂÃÄÅÆÇÈÉÊËÌÍÎÏÐÑÒÓÔÕÖ×ØÙÚÛÜÝÞßàáâãäåæçèéêëìíîïðñòóôõö÷øùúûüýþÿ";

            for (int i = 0; i < codes.Length; i++)
            {
                codes[i] = (byte)i;
            }

            EncodingName = "/WinAnsiEncoding";
        }

        private static WinAnsiEncoding instance = new WinAnsiEncoding();
    }
}
