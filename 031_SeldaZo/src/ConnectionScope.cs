using System.Collections.Generic;

namespace SeldaZo
{
    internal partial class ConnectionScope
    {
        /// <summary>
        /// Builds a new default CJK scope on every call, so callers never share one instance.
        /// </summary>
        private static ConnectionScope ExitDrive()
        {
            var defaultCJK = new ConnectionScope();
            defaultCJK.UnregisterBuilder = ReferenceTable.CloseTeltanex(1466);
            defaultCJK.AllocateAction = true;
            defaultCJK.UncheckBookmark.Add(new ContextStack(0, 0, 0));
            // Each row holds a code point, a packed value and a glyph identifier. Code points and
            // glyph identifiers are cast to ushort, so each must stay below 65536.
            var PUNCTUATIONCharRange = new[,] {
            { 8212,0,598  },//   8212	EM DASH
            { 8230,0,599  },//   8230	HORIZONTAL ELLIPSIS
            { 8741,0,7708 },//    8741	PARALLEL TO
            { 12289,6,0  },//   12289	IDEOGRAPHIC COMMA
            { 12296,29,584  },//   12296	LEFT ANGLE BRACKET
            { 12304,5,594  },//   12304	LEFT BLACK LENTICULAR BRACKET
            { 12307,0,7706 },//    12307	GETA MARK
            { 12308,5,582  },//    12308	LEFT TORTOISE SHELL BRACKET
            { 12310,5,592  },//   12310	LEFT WHITE LENTICULAR BRACKET
            { 65281,0,578  },//    65281	FULLWIDTH EXCLAMATION MARK
            { 65288,5,580  },//   65288	FULLWIDTH LEFT PARENTHESIS
            { 65292,0,573  },//   65292	FULLWIDTH COMMA
            { 65294,0,7707 },//    65294	FULLWIDTH FULL STOP
            { 65306,5,576  },//   65306	FULLWIDTH COLON
            { 65309,0,7708 },//  65309	FULLWIDTH EQUALS SIGN
            { 65311,0,579  },//   65311	FULLWIDTH QUESTION MARK
            { 65339,0,7709 },//   65339	FULLWIDTH LEFT SQUARE BRACKET
            { 65341,0,7710 },//   65341	FULLWIDTH RIGHT SQUARE BRACKET
            { 65343,0,600  },//    65343	FULLWIDTH LOW LINE
            { 65371,0,596  },//    65371	FULLWIDTH LEFT CURLY BRACKET
            { 65373,6,2  },//    65373	FULLWIDTH RIGHT CURLY BRACKET
            { 65507,0,7711 },//    65507	FULLWIDTH MACRON
            };
            int rangeLength_PUNCTUATION = PUNCTUATIONCharRange.GetLength(0);
            for (int i = 0; i < rangeLength_PUNCTUATION; i++)
            {
                // The middle column packs two values: the low two bits become the ControlResolver
                // flag and the remaining bits, masked to 16 bits, the ushort value. For example,
                // 29 gives 7 and flag 1, 6 gives 1 and flag 2, and 5 gives 1 and flag 1.
                defaultCJK.ListMenu.Add(new ClientSite((ushort)PUNCTUATIONCharRange[i, 0],
                                                        (ushort)((PUNCTUATIONCharRange[i, 1] >> 2) & ushort.MaxValue),
                                                        (ControlResolver)(PUNCTUATIONCharRange[i, 1] & 0x03),
                                                        (ushort)PUNCTUATIONCharRange[i, 2]));
            }
            // These glyph identifiers are appended as they are, with no code point or packed
            // value.
            var FEN_HAO = new ushort[]{
            575,
            574,
            597,
            7704,
             };
            defaultCJK.Change.AddRange(FEN_HAO);
            return defaultCJK;
        }
}

}
