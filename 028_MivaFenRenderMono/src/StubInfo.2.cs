/*
 * Builds one preconfigured StubInfo through the static factory AddSolution, filling its
 * ResolveSymbol, JoinStub and FreeTemplate collections from fixed values and returning the result.
 */
using System;
using System.Collections.Generic;
using MivaFen.Render;

namespace MivaFen.Render.Mono
{
    internal partial class StubInfo
    {
        private static StubInfo AddSolution()
        {
            var m = new StubInfo();
            m.EnableXmlFile = FormContext.CleanServer(44555);
            m.UncheckQueue = true;

            m.ResolveSymbol.Add(new ProcessLoader(0, 0, 0));

            var jis_symbols = new UInt16[,] { { 0x2014, 0x0000, 0x0256 }, { 0x2026, 0x0000, 0x0257 }, { 0x2225, 0x0000, 0x1E1C }, { 0x3001, 0x0006, 0x0000 }, { 0x3008, 0x001D, 0x0248 }, { 0x3010, 0x0005, 0x0252 }, { 0x3013, 0x0000, 0x1E1A }, { 0x3014, 0x0005, 0x0246 }, { 0x3016, 0x0005, 0x0250 }, { 0xff01, 0x0000, 0x0242 }, { 0xff08, 0x0005, 0x0244 }, { 0xff0c, 0x0000, 0x023D }, { 0xff0e, 0x0000, 0x1E1B }, { 0xff1a, 0x0005, 0x0240 }, { 0xff1d, 0x0000, 0x1E1C }, { 0xff1f, 0x0000, 0x0243 }, { 0xff3b, 0x0000, 0x1E1D }, { 0xff3d, 0x0000, 0x1E1E }, { 0xff3f, 0x0000, 0x0258 }, { 0xff5b, 0x0000, 0x0254 }, { 0xff5d, 0x0006, 0x0002 }, { 0xffe3, 0x0000, 0x1E1F } };
            // Each table row becomes one EditorDesigner, and the middle column packs two values;
            // for example, 0x001D gives 0x001D >> 2 = 7 and 0x001D & 3 = 1, which is cast to
            // BookmarkCollection.
            for (int i = 0, n = jis_symbols.GetLength(0); i < n; i++)
            {
                m.JoinStub.Add(new EditorDesigner((UInt16) jis_symbols[i, 0], (UInt16) ((jis_symbols[i, 1] >> 2) & 0xffff), (BookmarkCollection) (jis_symbols[i, 1] & 0x0003), jis_symbols[i, 2]));
            }

            var jis_rlxj = new UInt16[] { 0x023f, 0x023e, 0x0255, 0x1e18 };
            // The four jis_rlxj values are appended unchanged to FreeTemplate.
            m.FreeTemplate.AddRange(jis_rlxj);

            return m;
        }
    }
}
