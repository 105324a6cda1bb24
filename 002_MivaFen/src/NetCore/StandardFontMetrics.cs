using System.Collections.Generic;

namespace MivaFen.NetCore
{
    /// <summary>
    /// Metrics of the 14 standard PDF fonts, indexed by PdfStandardFontFace (0 Helvetica ... 11
    /// Courier-BoldOblique, 12 Symbol, 13 ZapfDingbats), in 1/1000 em. Generated from the AFM files of
    /// Debian's fonts-urw-base35 (URW++ fonts metric-compatible with the PostScript base fonts).
    /// Ascent and descent are the top of "d" and the bottom of "p"
    /// (the font box for Symbol and ZapfDingbats); the average width is taken over the characters
    /// of the face's encoding.
    /// </summary>
    internal static class StandardFontMetrics
    {
        /// <summary>Base font names.</summary>
        internal static readonly string[] BaseFontNames = {
            "/Helvetica", "/Helvetica-Bold", "/Helvetica-Oblique", "/Helvetica-BoldOblique",
            "/Times-Roman", "/Times-Bold", "/Times-Italic", "/Times-BoldItalic",
            "/Courier", "/Courier-Bold", "/Courier-Oblique", "/Courier-BoldOblique",
            "/Symbol", "/ZapfDingbats" };

        /// <summary>Ascent.</summary>
        internal static readonly double[] Ascent = { 729, 729, 729, 729, 683, 676, 683, 699, 603, 603, 603, 603, 1010, 819 };

        /// <summary>Descent.</summary>
        internal static readonly double[] Descent = { -218, -218, -213, -218, -217, -205, -205, -205, -182, -196, -182, -196, -293, -144 };

        /// <summary>Cap height.</summary>
        internal static readonly double[] CapHeight = { 729, 729, 729, 729, 662, 676, 653, 669, 563, 583, 563, 583, 673, 691 };

        /// <summary>x-height.</summary>
        internal static readonly double[] XHeight = { 524, 540, 524, 540, 450, 461, 432, 449, 417, 437, 417, 437, 500, 567 };

        /// <summary>Average character width.</summary>
        internal static readonly double[] AverageWidth = { 545, 564, 545, 564, 519, 541, 515, 525, 600, 600, 600, 600, 588, 746 };

        /// <summary>Font bounding box: llx, lly, urx, ury.</summary>
        internal static readonly double[][] FontBBox = {
            new double[] { -210, -299, 1032, 1075 },
            new double[] { -188, -307, 1069, 1070 },
            new double[] { -144, -284, 1154, 1070 },
            new double[] { -144, -309, 1196, 1073 },
            new double[] { -168, -281, 1000, 1053 },
            new double[] { -168, -341, 1079, 1044 },
            new double[] { -169, -270, 1085, 951 },
            new double[] { -200, -324, 1154, 972 },
            new double[] { -161, -317, 761, 933 },
            new double[] { -161, -393, 761, 1007 },
            new double[] { -161, -317, 792, 933 },
            new double[] { -161, -393, 844, 997 },
            new double[] { -180, -293, 1090, 1010 },
            new double[] { -1, -144, 981, 819 } };

        /// <summary>
        /// Widths by character code: WinAnsiEncoding codes for the Latin faces, the built-in
        /// encoding for Symbol and ZapfDingbats. Codes without a glyph have width 0.
        /// </summary>
        internal static readonly int[][] Widths;

        // The Unicode characters of the Latin faces (one glyph set for all twelve), ascending.
        private const string glyphCharacters =
            " !\u0022#$%&'()*+,-./0123456789:;<=>?@ABCDEFGHIJKLMNOPQRSTUVWXYZ[\u005C]^_`abcdefghijklmnopqrstu" +
            "vwxyz{|}~\u00A0\u00A1\u00A2\u00A3\u00A4\u00A5\u00A6\u00A7\u00A8\u00A9\u00AA\u00AB\u00AC\u00AD" +
            "\u00AE\u00AF\u00B0\u00B1\u00B2\u00B3\u00B4\u00B5\u00B6\u00B7\u00B8\u00B9\u00BA\u00BB\u00BC\u00BD" +
            "\u00BE\u00BF\u00C0\u00C1\u00C2\u00C3\u00C4\u00C5\u00C6\u00C7\u00C8\u00C9\u00CA\u00CB\u00CC\u00CD" +
            "\u00CE\u00CF\u00D0\u00D1\u00D2\u00D3\u00D4\u00D5\u00D6\u00D7\u00D8\u00D9\u00DA\u00DB\u00DC\u00DD" +
            "\u00DE\u00DF\u00E0\u00E1\u00E2\u00E3\u00E4\u00E5\u00E6\u00E7\u00E8\u00E9\u00EA\u00EB\u00EC\u00ED" +
            "\u00EE\u00EF\u00F0\u00F1\u00F2\u00F3\u00F4\u00F5\u00F6\u00F7\u00F8\u00F9\u00FA\u00FB\u00FC\u00FD" +
            "\u00FE\u00FF\u0100\u0101\u0102\u0103\u0104\u0105\u0106\u0107\u0108\u0109\u010A\u010B\u010C\u010D" +
            "\u010E\u010F\u0110\u0111\u0112\u0113\u0114\u0115\u0116\u0117\u0118\u0119\u011A\u011B\u011C\u011D" +
            "\u011E\u011F\u0120\u0121\u0122\u0123\u0124\u0125\u0126\u0127\u0128\u0129\u012A\u012B\u012C\u012D" +
            "\u012E\u012F\u0130\u0131\u0132\u0133\u0134\u0135\u0136\u0137\u0138\u0139\u013A\u013B\u013C\u013D" +
            "\u013E\u013F\u0140\u0141\u0142\u0143\u0144\u0145\u0146\u0147\u0148\u0149\u014A\u014B\u014C\u014D" +
            "\u014E\u014F\u0150\u0151\u0152\u0153\u0154\u0155\u0156\u0157\u0158\u0159\u015A\u015B\u015C\u015D" +
            "\u015E\u015F\u0160\u0161\u0162\u0163\u0164\u0165\u0166\u0167\u0168\u0169\u016A\u016B\u016C\u016D" +
            "\u016E\u016F\u0170\u0171\u0172\u0173\u0174\u0175\u0176\u0177\u0178\u0179\u017A\u017B\u017C\u017D" +
            "\u017E\u017F\u0192\u01FA\u01FB\u01FC\u01FD\u01FE\u01FF\u0218\u0219\u021A\u021B\u02C6\u02C7\u02C9" +
            "\u02D8\u02D9\u02DA\u02DB\u02DC\u02DD\u0384\u0385\u0386\u0387\u0388\u0389\u038A\u038C\u038E\u038F" +
            "\u0390\u0391\u0392\u0393\u0394\u0395\u0396\u0397\u0398\u0399\u039A\u039B\u039C\u039D\u039E\u039F" +
            "\u03A0\u03A1\u03A3\u03A4\u03A5\u03A6\u03A7\u03A8\u03A9\u03AA\u03AB\u03AC\u03AD\u03AE\u03AF\u03B0" +
            "\u03B1\u03B2\u03B3\u03B4\u03B5\u03B6\u03B7\u03B8\u03B9\u03BA\u03BB\u03BC\u03BD\u03BE\u03BF\u03C0" +
            "\u03C1\u03C2\u03C3\u03C4\u03C5\u03C6\u03C7\u03C8\u03C9\u03CA\u03CB\u03CC\u03CD\u03CE\u03D1\u03D5" +
            "\u03D6\u0400\u0401\u0402\u0403\u0404\u0405\u0406\u0407\u0408\u0409\u040A\u040B\u040C\u040D\u040E" +
            "\u040F\u0410\u0411\u0412\u0413\u0414\u0415\u0416\u0417\u0418\u0419\u041A\u041B\u041C\u041D\u041E" +
            "\u041F\u0420\u0421\u0422\u0423\u0424\u0425\u0426\u0427\u0428\u0429\u042A\u042B\u042C\u042D\u042E" +
            "\u042F\u0430\u0431\u0432\u0433\u0434\u0435\u0436\u0437\u0438\u0439\u043A\u043B\u043C\u043D\u043E" +
            "\u043F\u0440\u0441\u0442\u0443\u0444\u0445\u0446\u0447\u0448\u0449\u044A\u044B\u044C\u044D\u044E" +
            "\u044F\u0450\u0451\u0452\u0453\u0454\u0455\u0456\u0457\u0458\u0459\u045A\u045B\u045C\u045D\u045E" +
            "\u045F\u0462\u0463\u0472\u0473\u0474\u0475\u0490\u0491\u0492\u0493\u0496\u0497\u0498\u0499\u049A" +
            "\u049B\u049C\u049D\u04A0\u04A1\u04A2\u04A3\u04AA\u04AB\u04AE\u04AF\u04B0\u04B1\u04B2\u04B3\u04B6" +
            "\u04B7\u04B8\u04B9\u04BA\u04BB\u04C0\u04CB\u04CC\u04CF\u04D8\u04D9\u04E2\u04E3\u04E8\u04E9\u04EE" +
            "\u04EF\u1E80\u1E81\u1E82\u1E83\u1E84\u1E85\u1EF2\u1EF3\u2002\u2013\u2014\u2015\u2017\u2018\u2019" +
            "\u201A\u201B\u201C\u201D\u201E\u2020\u2021\u2022\u2026\u2030\u2032\u2033\u2039\u203A\u203C\u203E" +
            "\u2044\u2070\u2074\u2075\u2076\u2077\u2078\u2079\u207F\u20A3\u20A4\u20A7\u20AC\u20AF\u20DD\u2105" +
            "\u210F\u2111\u2112\u2113\u2116\u2118\u211C\u211E\u2120\u2122\u2126\u2128\u212D\u212E\u212F\u2135" +
            "\u2136\u2137\u215B\u215C\u215D\u215E\u2190\u2191\u2192\u2193\u2194\u2195\u2196\u2197\u2198\u2199" +
            "\u21A8\u21B5\u21C4\u21C6\u21D0\u21D1\u21D2\u21D3\u21D4\u21D5\u2200\u2202\u2203\u2205\u2206\u2207" +
            "\u2208\u2209\u220B\u220D\u220F\u2211\u2212\u2213\u2215\u2217\u2219\u221A\u221D\u221E\u221F\u2220" +
            "\u2223\u2225\u2227\u2228\u2229\u222A\u222B\u222E\u2234\u2235\u2237\u2245\u2248\u2260\u2261\u2262" +
            "\u2264\u2265\u226A\u226B\u2282\u2283\u2284\u2285\u2286\u2287\u2295\u2296\u2297\u2298\u2299\u22A2" +
            "\u22A3\u22A4\u22A5\u22BB\u2302\u2310\u2320\u2321\u2329\u232A\u2500\u2502\u250C\u2510\u2514\u2518" +
            "\u251C\u2524\u252C\u2534\u253C\u2550\u2551\u2552\u2553\u2554\u2555\u2556\u2557\u2558\u2559\u255A" +
            "\u255B\u255C\u255D\u255E\u255F\u2560\u2561\u2562\u2563\u2564\u2565\u2566\u2567\u2568\u2569\u256A" +
            "\u256B\u256C\u256D\u256E\u256F\u2570\u2580\u2584\u2588\u258C\u2590\u2591\u2592\u2593\u25A0\u25A1" +
            "\u25AA\u25AB\u25AC\u25B2\u25B5\u25B9\u25BA\u25BC\u25BF\u25C3\u25C4\u25C6\u25C7\u25CA\u25CB\u25CF" +
            "\u25D8\u25D9\u25E6\u263A\u263B\u263C\u2640\u2642\u2660\u2663\u2665\u2666\u266A\u266B\u301A\u301B" +
            "\uEFBF\uEFC0\uEFC1\uEFC2\uEFC3\uEFC4\uEFC5\uEFC6\uEFC7\uEFC8\uEFC9\uEFCA\uEFCB\uEFCC\uEFCD\uEFCE" +
            "\uEFCF\uEFD0\uEFD1\uEFD2\uEFD3\uEFD4\uEFD5\uEFD6\uEFD7\uEFD8\uEFD9\uEFDA\uEFDB\uEFDC\uEFDD\uEFDE" +
            "\uEFDF\uEFE0\uEFE1\uEFE2\uEFE3\uEFE4\uEFE5\uEFE6\uEFE7\uEFE8\uEFE9\uEFEA\uEFEB\uEFEC\uEFFA\uEFFB" +
            "\uEFFC\uEFFD\uEFFE\uEFFF\uFB00\uFB01\uFB02\uFB03\uFB04";

        // Widths of glyphCharacters, two base-36 digits each; faceWidths picks a table per face.
        private static readonly string[] glyphWidths = {
            "7q7q9vfgfgopij5b9999atg87q997q7qfgfgfgfgfgfgfgfgfgfg7q7qg8g8g8fgs7ijijk2k2ijgzlmk27qdwijfgn5k2lm" +
            "ijlmk2ijgzk2ijq8ijijgz7q7q7qd1fg99fgfgdwfgfg7qfgfg6666dw66n5fgfgfgfg99dw7qfgdwk2dwdwdw9a789ag87q" +
            "99fgfgfgfg78fg99khaafgg899kh99b4g8999999fgex7q9999a5fgn6n6n6gzijijijijijijrsk2ijijijij7q7q7q7qk2" +
            "k2lmlmlmlmlmg8lmk2k2k2k2ijijgzfgfgfgfgfgfgopdwfgfgfgfg7q7q7q7qfgfgfgfgfgfgfgg8gzfgfgfgfgdwfgdwij" +
            "fgijfgijfgk2dwk2dwk2dwk2dwk2hvk2fgijfgijfgijfgijfgijfglmfglmfglmfglmfgk2fgk2fg7q7q7q7q7q7q7q667q" +
            "7qkfccdw66ijdwdwfg66fg66fg8bfg9afg66k2fgk2fgk2fggsk3fglmfglmfglmfgrsq8k299k299k299ijdwijdwijdwij" +
            "dwgz7qgz8tgz7qk2fgk2fgk2fgk2fgk2fgk2fgq8k2ijdwijgzdwgzdwgzdw66fgijfgrsoplmgzijdwgz7q999999999999" +
            "9999999999ij7qlsnaaolinrkw66ijijfbikijgzk2lm7qijikn5k2i2lmk2ijh6gzijm6ijn7ks7qijg2cefg66f7g2fzdw" +
            "fhcec9fgfg66dwdwg0dwcgfgj6ftdeh5azf7i0eljtlp66f7fgf7lpf7fklpijijo1f2jzij7q7qdwtds2nqg7jzhnjziji8" +
            "ijf2itijpngsjzjzg7i8n5k2lmjzijk2gzhnl4ijkkijphq2m0oli8jzs2k2fgfxera5g7fgilcqfjfjc6g7j4fcfgf2fgdw" +
            "cqdwmvdwfxehmamvhdjzehe6kuf2fgfgfga5e6dw667q66p6mlfgc6fjdwfclmh1lmfgmbhjdlbfeyatsdmrgscqiiezh6e1" +
            "g7c6k2fak2dwiqdwiqdwjpenjbe4jbe4jbfr7qijeh7qlmffjzfjlmfghndwq8k2q8k2q8k2ijdwdwfgrsrsfc6666666699" +
            "9999fgfg9qrsrs589u9999dw997q99999999999999a5fgfguefgpgroolfwjzn28ztti0lml3gxrslcgwiggodudwca98n6" +
            "n6n6n6rsdwrsdwrsdwjzjzjzjzdwrsrorok2k2k2k2k2jzghd8bsrsh0klrsrsrsevrorog8ro7qrs7qclrsjtr7rsk2jzrs" +
            "rsjzjz7mrorsrororsf9f9g7rof9f9rororsrsrsrorsrsrsrorsrorororororsrogsg8gsgs9999rsrsrsrsrsrsrsrsrs" +
            "rsrsrsrsrsrsrsrsrsrsrsrsrsrsrsrsrsrsrsrsrsrsrsrsrsrsrsrsrsrsrsrororororsrsrsrsrsrororogsgs9u9urs" +
            "rijzjzririjzjzrirorod3gsgsgsgsdusdt8phkukueri8gie6dwkujzjzjzjzjzjzjzjzjzjzjzjzjzjzjzjzjzjzjzjzjz" +
            "jzjzjzfwrorororororojzjzjzjzjzjzjzjzjzjzjzjzjzjzjzjzevrorororolidufgdwdwlmlm",
            "7q99d6fgfgopk26m9999atg87q997q7qfgfgfgfgfgfgfgfgfgfg9999g8g8g8gzr3k2k2k2k2ijgzlmk27qfgk2gzn5k2lm" +
            "ijlmk2ijgzk2ijq8ijijgz997q99g8fg99fggzfggzfg99gzgz7q7qfg7qopgzgzgzgzatfg99gzfglmfgfgdwat7satg87q" +
            "99fgfgfgfg7sfg99khaafgg899kh99b4g8999999gzfg7q9999a5fgn6n6n6gzk2k2k2k2k2k2rsk2ijijijij7q7q7q7qk2" +
            "k2lmlmlmlmlmg8lmk2k2k2k2ijijgzfgfgfgfgfgfgopfgfgfgfgfg7q7q7q7qgzgzgzgzgzgzgzg8gzgzgzgzgzfggzfgk2" +
            "fgk2fgk2fgk2fgk2fgk2fgk2fgk2knk2gzijfgijfgijfgijfgijfglmgzlmgzlmgzlmgzk2gzk2gz7q7q7q7q7q7q7q7q7q" +
            "7qltfgfg7qk2fgfggz7qgz7qgzb4gzdbgz7qk2gzk2gzk2gzjok3gzlmgzlmgzlmgzrsq8k2atk2atk2atijfgijfgijfgij" +
            "fggz99gzatgz99k2gzk2gzk2gzk2gzk2gzk2gzq8lmijfgijgzdwgzdwgzdw7qfgk2fgrsoplmgzijfggz99999999999999" +
            "99999999cxk27qnpp6d6mxprna7qk2k2gpjzijgzk2lm7qk2ijn5k2hwlmk2ijgogzijmtijmhma7qijh3cjgz7qg6h3gyfg" +
            "gud7csgzf17qfifgh0fgcdgzlah7egj0ceg6jvg0kxnh7qg6gzg6nhg6kunhijilolfrjrij7q7ofguetjobgyjzhajzk2jz" +
            "k2frjsijp4hejzjzgyjin5k2lmjzijk2gzhanqijkajjrxsbo6r7jzjrsnjzfgh6h3blhnfgjpdth3h3dwhnkkgsgzgsgzfg" +
            "dmfgobfgh3g5n5ngk9nqh3fcnqg7fgfggzblfcfg7q7t7qqxp6gzdwh3fggso5jjlmgzmnhydjcfdbb4v8owhedtk8gtiufj" +
            "gydwk2grk2fgijf3ijf3jxg3jxgpjxgpjxh37qjjg57qlmfzjzh3lmgzhafgq8lmq8lmq8lmijfgdwfgrsrsfc7q7q7q7qdw" +
            "dwdwfgfg9qrsrs6odb9999gs997q99999999999999b0fgfguefgpgroolfwjzo2dluzj1lml3gxrslcgwiggofddwca98n6" +
            "n6n6n6rsdwrsdwrsdwjzjzjzjzdwrsrorok2k2k2k2k2jzghdqbsrsh0klrsrsrsdurorog8ro7qrs7qf9rsjtr7rsk2jzrs" +
            "rsjzjz7mrorsrororsf9f9g7rof9f9rororsrsrsrorsrsrsrorsrorororororsrogsg8gsgs9999rsrsrsrsrsrsrsrsrs" +
            "rsrsrsrsrsrsrsrsrsrsrsrsrsrsrsrsrsrsrsrsrsrsrsrsrsrsrsrsrsrsrsrororororsrsrsrsrsrororogsgs9u9urs" +
            "rijzjzririjzjzrirorodqgsgsgsgsdusdt8phkukueri8gie6dwkujzjzjzjzjzjzjzjzjzjzjzjzjzjzjzjzjzjzjzjzjz" +
            "jzjzjzgwrorororororojzjzjzjzjzjzjzjzjzjzjzjzjzjzjzjzfwrorororlliduiigzgzq7q7",
            "7q7q9vfgfgopij5b9999atg87q997q7qfgfgfgfgfgfgfgfgfgfg7q7qg8g8g8fgs7ijijk2k2ijgzlmk27qdwijfgn5k2lm" +
            "ijlmk2ijgzk2ijq8ijijgz7q7q7qd1fg99fgfgdwfgfg7qfgfg6666dw66n5fgfgfgfg99dw7qfgdwk2dwdwdw9a789ag87q" +
            "99fgfgfgfg78fg99khaafgg899kh99b4g8999999fgex7q9999a5fgn6n6n6gzijijijijijijrsk2ijijijij7q7q7q7qk2" +
            "k2lmlmlmlmlmg8lmk2k2k2k2ijijgzfgfgfgfgfgfgopdwfgfgfgfg7q7q7q7qfgfgfgfgfgfgfgg8gzfgfgfgfgdwfgdwij" +
            "fgijfgijfgk2dwk2dwk2dwk2dwk2hvk2fgijfgijfgijfgijfgijfglmfglmfglmfglmfgk2fgk2fg7q7q7q7q7q7q7q667q" +
            "7qkdccdw66ijdwdwfg66fg66fg8bfgb4fg66k2fgk2fgk2fgh3k3fglmfglmfglmfgrsq8k299k299k299ijdwijdwijdwij" +
            "dwgz7qgz8tgz7qk2fgk2fgk2fgk2fgk2fgk2fgq8k2ijdwijgzdwgzdwgzdw66fgijfgrsoplmgzijdwgz7q999999999999" +
            "9999999999ij7qlxniatm2o1lj66ijijfuinijgzk2lm7qijijn5k2i0lmk5ijgogzijn9ijn3l57qijfuc7ff66fafufvdw" +
            "fgc7cvfff266dwdof8dwcffgimfxdigraefai4f6k8ln66fafgfalnfafglnijijnff4joij7q7qdwtmranggdjvhrk4iji3" +
            "ijf4jkijphh2jvjvgdj2n5k2lmk5ijk2gzhrm3ijk7ippkpnmdomi3jaseiyfgfneidpfdfgj4cxfgfgd4foj2fafgfafgdw" +
            "aedwn7dwfween2nnh9kgemdokweufgfgfgaidsdw666666pan0fgd4fgdwfgl4lnlmfgl4gedo9feyatsjmrh2cxiiezh6e1" +
            "gdd4k2fak2dwijdwijdwjpenjbe0jbe0jbfr7qipee7qlmfgjvfglmfghrdwq8k2q8k2q8k2ijdwdwfgrsrsfc6666666699" +
            "9999fgfg9qrsrs589u9999dw997q99999999999999a5fgfguefgpgroopfwjzn28zu3i0lml3gxrslcgwiggodudwca98n6" +
            "n6n6n6rsdwrsdwrsdwjzjzjzjzdwrsrorok2k2k2k2k2jzghd8bsrsh0klrsrsrsevrorog8ro7qrs7qclrsjtr7rsk2jzrs" +
            "rsjzjz7mrorsrororsf9f9g8rof9f9rororsrsrsrorsrsrsrorsrorororororsrogsg8gsgs9999rsrsrsrsrsrsrsrsrs" +
            "rsrsrsrsrsrsrsrsrsrsrsrsrsrsrsrsrsrsrsrsrsrsrsrsrsrsrsrsrsrsrsrororororsrsrsrsrsrororogsgs9u9urs" +
            "rijzjzririjzjzrirorod3gsgsgsgsdusdt8phkukueri8gie6dwkujzjzjzjzjzjzjzjzjzjzjzjzjzjzjzjzjzjzjzjzjz" +
            "jzjzjzfwrorororororojzjzjzjzjzjzjzjzjzjzjzjzjzjzjzjzevrorororolidufgdwdwlmlm",
            "7q99d6fgfgopk26m9999atg87q997q7qfgfgfgfgfgfgfgfgfgfg9999g8g8g8gzr3k2k2k2k2ijgzlmk27qfgk2gzn5k2lm" +
            "ijlmk2ijgzk2ijq8ijijgz997q99g8fg99fggzfggzfg99gzgz7q7qfg7qopgzgzgzgzatfg99gzfglmfgfgdwat7satg87q" +
            "99fgfgfgfg7sfg99khaafgg899kh99b4g8999999gzfg7q9999a5fgn6n6n6gzk2k2k2k2k2k2rsk2ijijijij7q7q7q7qk2" +
            "k2lmlmlmlmlmg8lmk2k2k2k2ijijgzfgfgfgfgfgfgopfgfgfgfgfg7q7q7q7qgzgzgzgzgzgzgzg8gzgzgzgzgzfggzfgk2" +
            "fgk2fgk2fgk2fgk2fgk2fgk2fgk2knk2gzijfgijfgijfgijfgijfglmgzlmgzlmgzlmgzk2gzk2gz7q7q7q7q7q7q7q7q7q" +
            "7qlqfgfg7qk2fgfggz7qgz7qgzb4gzdbgz7qk2gzk2gzk2gzjok3gzlmgzlmgzlmgzrsq8k2atk2atk2atijfgijfgijfgij" +
            "fggz99gzatgz99k2gzk2gzk2gzk2gzk2gzk2gzq8lmijfgijgzdwgzdwgzdw7qfgk2fgrsoplmgzijfggz99999999999999" +
            "9999999999k27qnqp6d5ngpunj7qk2k2gyinijgzk2lm7qk2ijn5k2i9lmjyijgegzijmuijn1lp7qijh8dbgz7qgfh8h9fg" +
            "gydbdogzfi7qfqfggrfgcigzjsgtesigbdgfjkg2lhn67qgfgzgfn6gfl1n6ijijomh2jzij7q7qfguesynqhajzitjzk2jo" +
            "k2h2k2ijprhvjzjzh3j3n5k2lmjzijk2gzitlpijk9jor7rhnqrsjojzsyk9fgh7gseuh6fgkge6gzgze3hakkgsgzgzgzfg" +
            "bdfgolfghyg7oppzjnnqgifco1gdfgfggzd1fnfg7q7q7qqxp6gze3gzfggzmunjlmgzlsh2fzczdbb4vaowhve6k8gtiufj" +
            "h3e3k2grk2fgijf3ijf3jxgdjxgpjxgpjxg97qjog77qlmfzjzgzlmgzitfgq8lmq8lmq8lmijfgdwfgrsrsfc7q7q7q7qdw" +
            "dwdwfgfg9qrsrs6odb9999gs997q99999999999999b0fgfguofgpgroolfwjzo2ecvuj1lml3gxrslcgwiggofddwca98n6" +
            "n6n6n6rsdwrsdwrsdwjzjzjzjzdwrsrorok2k2k2k2k2jzghdqbsrsh0klrsrsrsdurorog8ro7qrs7qf9rsjtr7rsk2jzrs" +
            "rsjzjz7mrorsrororsf9f9g7rof9f9rororsrsrsrorsrsrsrorsrorororororsrogsg8gsgs9999rsrsrsrsrsrsrsrsrs" +
            "rsrsrsrsrsrsrsrsrsrsrsrsrsrsrsrsrsrsrsrsrsrsrsrsrsrsrsrsrsrsrsrororororsrsrsrsrsrororogsgs9u9urs" +
            "rijzjzririjzjzrirorodqgsgsgsgsdusdt8phkukueri8gie6dwkujzjzjzjzjzjzjzjzjzjzjzjzjzjzjzjzjzjzjzjzjz" +
            "jzjzjzgwrorororororojzjzjzjzjzjzjzjzjzjzjzjzjzjzjzjzfwrorororlliduiigzgzq7q7",
            "6y99bcdwdwn5lm509999dwfo6y996y7qdwdwdwdwdwdwdwdwdwdw7q7qfofofoccplk2ijijk2gzfgk2k299atk2gzopk2k2" +
            "fgk2ijfggzk2k2q8k2k2gz997q99d1dw99ccdwccdwcc99dwdw7q7qdw7qlmdwdwdwdw99at7qdwdwk2dwdwccdc5kdcf16y" +
            "99dwdwdwdw5kdw99l47odwfo99l499b4fo8c8c99dwcl6y998c8mdwkukukucck2k2k2k2k2k2opijgzgzgzgz99999999k2" +
            "k2k2k2k2k2k2fok2k2k2k2k2k2fgdwccccccccccccijcccccccccc7q7q7q7qdwdwdwdwdwdwdwfodwdwdwdwdwdwdwdwk2" +
            "cck2cck2ccijccijccijccijcck2gwk2dwgzccgzccgzccgzccgzcck2dwk2dwk2dwk2dwk2dwk2dw997q997q997q997q99" +
            "7qk7fcat7qk2dwdwgz7qgz7qgzaigz9kgz7qk2dwk2dwk2dwgsk2dwk2dwk2dwk2dwopk2ij99ij99ij99fgatfgatfgatfg" +
            "atgz7qgzatgz7qk2dwk2dwk2dwk2dwk2dwk2dwq8k2k2dwk2gzccgzccgzcc7qdwk2ccopijk2dwfgatgz7q999999999999" +
            "9999999999k26yjamgbfk2mokn7hk2ijg2hvgzgzk2k299k2k5opk2hvk2k2fgg6gzk2kbk2kikn99k2ekboej7hdreke5ca" +
            "d3bobiejdb7he0dhewckcedwe1dvb0ezb6drg1ccheia7hdrdwdriadremiagzgzkwg2icfg9999ato8o8klijk2jok2k2fy" +
            "ijg2iygzowdxk2k2ijiuopk2k2k2fgijgzjolyk2k2i2s1s1jmo8fyicskijcce5d4bee5ccj7azevevdidvhlevdwevdwcc" +
            "c5dwi0dwevdzleleediocobxkrcsccccdfbebxat7q7q7qk7k3dwdievdwevinf3k2dwmlgdci9rfgbeowj7dxazjretisdi" +
            "lyfqkgevijcck2d4k2d4ksd3i2djimdzimdw99i2dj99k2cck2cck2dwgzccq8k2q8k2q8k2k2dwdwdwrsrsdw99999999cc" +
            "ccccdwdw9qrsrs63bl9999egdw4n8c8c8c8c8c8c8ca3dwk2nndwrsron5fwk2n2dbqii0lml3gxr8gzgwiggocadwca98ku" +
            "kukukuk2k2k2k2k2k2jzjzjzjzk2rsrorok2k2k2k2k2jzghdwbsrsijijrsrsrscsrsrsforo4nrs6yk2rsrsr7rsjzjzrs" +
            "rsrsrsrsrororororsrsrsrsrorsrsrororsrsrsrorsrsrsrorsrorororororsrorsopk2k29999rsrsrsrsrsrsrsrsrs" +
            "rsrsrsrsrsrsrsrsrsrsrsrsrsrsrsrsrsrsrsrsrsrsrsrsrsrsrsrsrsrsrsrororororsrsrsrsrsrsrsrsk2k2dwdwrs" +
            "k2jzjzk2k2jzjzk2rorofyk2k2rsrsdursrsrsk2k2rsrsrsrsdwk2jxjxjyjxjxjxjxjxjxjxjxjxjxjxjxjxkcjxjxjxjx" +
            "jxjwjxfwrlrlrlrlrlrljxjxjxjxjxjxjxjxjxjxjxjxjxjxjxjxetrlrlrlrllgdsgtfgfgngne",
            "6y99ffdwdwrsn57q9999dwfu6y996y7qdwdwdwdwdwdwdwdwdwdw9999fufufudwpuk2ijk2k2ijgzlmlmatdwlmijq8k2lm" +
            "gzlmk2fgijk2k2rsk2k2ij997q99g5dw99dwfgccfgcc99dwfg7q99fg7qn5fgdwfgfgccat99fgdwk2dwdwccay64ayeg6y" +
            "99dwdwdwdw64dw99kr8cdwfu99kr99b4fu8c8c99fgf06y998c96dwkukukudwk2k2k2k2k2k2rsk2ijijijijatatatatk2" +
            "k2lmlmlmlmlmfulmk2k2k2k2k2gzfgdwdwdwdwdwdwk2cccccccccc7q7q7q7qdwfgdwdwdwdwdwfudwfgfgfgfgdwfgdwk2" +
            "dwk2dwk2dwk2cckhclkhcck2cck2jrk2fgijccijccijccijccijccm2dwlmdwm2e6lmdwm2fslmfgat7qat7qat7qat7qat" +
            "7qopfte69glmfgfgij7qij7qijbtijb0ij7qk2fgk2fgk2fgk9k2fglmdwlmdwlmdwrsk2k2cck2cck2ccfgatfsatfgatfg" +
            "atij99ijcwij99k2fgk2fgk2fgk2fgk2fgk2fgrsk2k2dwk2ijccijccijcc7qdwk2dwrsk2lmdwfgatij99999999999999" +
            "9999999999k26ym7p9eilmo1m98mk2ijhohfijijlmlmatlmjxq8k2itlmlmgzi6ijk2n1k2lom9atk2fibvfs8meffiend0" +
            "efbvbhfsei8mffdnfrcfcedwf8evbqf4ctefhccuj4kb8mefdwefkbgnhckbijijm8hoiufgatatdwrvrum8k5lmkelmk2id" +
            "ijhoj4ijrheolmlmk5kpq8lmlmlmgzk2ijkenvk2lmkeuiuil9raidiuvak2dwdwf0cme2cck5b6g0g0g0flixg0dwg0fgcc" +
            "dndwj8dwg0fongngg7lpepc0l8f1ccccexcmc0at7q7q99lom5fgg0g0dwg0l8golmdwmngtegatgzatrql8eob6jqeuh3cn" +
            "mzhtlmemk2cck2clk2clixd4kefoj1cvj1fgatkefoatlmc2k2dwlmdwhnccrsk2rsk2rsk2k2dwdwdwrsrsdw99999999dw" +
            "dwdwdwdw9qrsrs7tfc9999fydw4n8c8c8c8c8c8c8cbkdwk2qxdwrsron5fwk2o3afrxj1lml3gxrsgzgwiggocadwca98ku" +
            "kukukuk2k2k2k2k2k2jzjzjzjzk2rsrorok2k2k2k2k2jzghdwbsrsijijrsrsrsdbrsrsfuro4nrs6yk2rsrsr7rsjzjzrs" +
            "rsrsrsrsrororororsrsrsrsrorsrsrororsrsrsrorsrsrsrorsrorororororsrorsopk2k29999rsrsrsrsrsrsrsrsrs" +
            "rsrsrsrsrsrsrsrsrsrsrsrsrsrsrsrsrsrsrsrsrsrsrsrsrsrsrsrsrsrsrsrororororsrsrsrsrsrsrsrsk2k2dwdwrs" +
            "k2jzjzk2k2jzjzk2rorofyk2k2rsrsdursrsrsk2k2rsrsrsrsdwk2jxjxjyjxjxjxjxjxjxjxjxjxjxjxjxjxkcjxjxjxjx" +
            "jxjwjxgwrlrlrlrlrlrljxjxjxjxjxjxjxjxjxjxjxjxjxjxjxjxetrlrlrlrllgdshkfgfgnsns",
            "6y99bodwdwn5lm5y9999dwir6y996y7qdwdwdwdwdwdwdwdwdwdw9999iririrdwpkgzgzijk2gzgzk2k299ccijfgn5ijk2" +
            "gzk2gzdwfgk2gzn5gzfgfgat7qatbqdw99dwdwccdwcc7qdwdw7q7qcc7qk2dwdwdwdwatat7qdwccijccccatb47nb4f16y" +
            "atdwdwdwdw7ndw99l47odwir99l499b4ir8c8c99dwej6y998c8mdwkukukudwgzgzgzgzgzgzopijgzgzgzgz99999999k2" +
            "ijk2k2k2k2k2irk2k2k2k2k2fggzdwdwdwdwdwdwdwijcccccccccc7q7q7q7qdwdwdwdwdwdwdwirdwdwdwdwdwccdwccgz" +
            "dwgzdwgzdwijccijc6ijccijcck2g8k2dwgzccgzccgzccgzccgzccjsdpk2dwk2dwk2dwjsdpk2dw997q997q997q997q99" +
            "7qkudwc67mijccccfg7qfg7qfg8wfg7lfg7qijdwijdwijdwg1iichk2dwk2dwk2dwq8ijgzatgzatgzatdwatdpatdwatdw" +
            "atfg7qfg92fg7qk2dwk2dwjsdpk2dwk2dwk2dwn5ijfgccfgfgatfgatfgat7qdwgzdwopijk2dwdwatfg7q999999999999" +
            "9999999999gz6yivm0b6k2ick67qgzgzftgbgzfgk2k299ijgsn5ijhrk2k2gzgifgfgl5gzjjk399fgelayds7qcrelduay" +
            "cxayb9dsdn7qdcc1dyccbwdwdxdcbadp9ycrfdc8h9jm7qcrdwcrjedneejmgzgzm5ftildw9999ccprplm7igk2ipk2gzge" +
            "gzfthogzpgdrk2k2igitn5k2k2k2gzijfgipmcgzk2j5szsziso8gei7soi9dwdzc2aue2ccpuaudwdwd0c4hqdsdwdwdwcc" +
            "k2ccjqccdwd9kzkzefitcnc9jlcxccccdbahc4at7q7q7qivjsdwd0dwccdwirijk2dwimffc88rgzapp3ntdraui7cti7ct" +
            "iggmjsdlijccfgc6fgc6gqc6j5d2ivd2ivdw99j5d299k2bkgzdwk2dwgzccn5ijn5ijn5ijfgccdwdwopopdw99999999fg" +
            "fgfgdwdw9qoprs63bl9999egdw4n8c8c8c8c8c8c8c8rdwijoydwrsron5fwk2n2blq7i0lml3gxr8gzgwiggocadwca98ku" +
            "kukukuk2k2k2k2k2k2jzjzjzjzk2rsrorok2k2k2k2k2jzghdwbsrsijijrsrsrscsrsrsirro4nrs6yk2rsrsr7rsjzjzrs" +
            "rsrsrsrsrororororsrsrsrsrorsrsrororsrsrsrorsrsrsrorsrorororororsrorsopk2k29999rsrsrsrsrsrsrsrsrs" +
            "rsrsrsrsrsrsrsrsrsrsrsrsrsrsrsrsrsrsrsrsrsrsrsrsrsrsrsrsrsrsrsrororororsrsrsrsrsrsrsrsk2k2dwdwrs" +
            "k2jzjzk2k2jzjzk2rorofyk2k2rsrsdursrsrsk2k2rsrsrsrsdwk2jxjxjyjxjxjxjxjxjxjxjxjxjxjxjxjxkcjxjxjxjx" +
            "jxjwjxfwrlrlrlrlrlrljxjxjxjxjxjxjxjxjxjxjxjxjxjxjxjxetrlrlrlrllgdsfqdwdwlmlu",
            "6yatffdwdwn5lm7q9999dwfu6y996y7qdwdwdwdwdwdwdwdwdwdw9999fufufudwn4ijijijk2ijijk2lmatdwijgzopk2k2" +
            "gzk2ijfggzk2ijopijgzgz997q99fudw99dwdwccdwcc99dwfg7q7qdw7qlmfgdwdwdwatat7qfgccijdwccat9o649ofu6y" +
            "atdwdwdwdw64dw99kr7edwgu99kr99b4fu8c8c99g0dw6y998c8cdwkukukudwijijijijijijq8ijijijijijatatatatk2" +
            "k2k2k2k2k2k2fuk2k2k2k2k2gzgzdwdwdwdwdwdwdwk2cccccccccc7q7q7q7qdwfgdwdwdwdwdwfudwfgfgfgfgccdwccij" +
            "dwijdwijdwijcciqcgijccijcck2hek2dwijccijccijccijccijcckae1k2dwk2e1k2dwlufmlmfgat7qat7qat7qat7qat" +
            "7qnwfce17tijdwdwgz7qgz7qgzbagzajgz7qk2fgk2fgk2fgjfk2eok2dwk2dwk2dwq8k2ijatijatijatfgatfmatfgatfg" +
            "atgz7qgzargz7qk2fgk2fgkafmk2fgk2fgk2fgopijgzccgzgzatgzatgzat99dwijdwq8k2k2dwfgatgz7q999999999999" +
            "9999999999ij6yllove2kbkult7qijijgshfijgzlml7atijijopk2ibk2lmgzh7gzgzlxijm8kqatgzfdbef97qdmfde8bk" +
            "e8bec9f9ef7qeqccfgccchdwf6ebceezccdmg9cxikk37qdmdwdmk3eng3l0ijijmqgsi9fgatatdwp8r4mjiulmjclmijhn" +
            "ijgsizijpie5lmlmiuj2oplmk2lmgzijgzjcnmijlmksvaval4qxhmi3tcj5dwdvcfa9dsccqgaufgfge3e9j1ffdwfgdwcc" +
            "lmccjwdwfgeln5n5enjacpbjkaebccccejaxbjat7q7q7qibjtfge3fgccfghmijk2dwlkevd2a9ijadprp8e5auj1e8j1e8" +
            "kle3luflijccgzcggzcgiqe1ksell0eqisfgatksdvatk2cgijdvk2dwijccopijopijopijgzccdwdwrsrsdw99999999dw" +
            "dwdwdwdw9qrsrs7tfc9999fydw4n8c8c8c8c8c8c8cabdwijoedwrsron5fwk2o3bvpfj1lml3gxrsgzgwiggocadwca98ku" +
            "kukukuk2k2k2k2k2k2jzjzjzjzk2rsrorok2k2k2k2k2jzghdwbsrsijijrsrsrsdbrsrsguro4nrs6yk2rsrsr7rsjzjzrs" +
            "rsrsrsrsrororororsrsrsrsrorsrsrororsrsrsrorsrsrsrorsrorororororsrorsopk2k29999rsrsrsrsrsrsrsrsrs" +
            "rsrsrsrsrsrsrsrsrsrsrsrsrsrsrsrsrsrsrsrsrsrsrsrsrsrsrsrsrsrsrsrororororsrsrsrsrsrsrsrsk2k2dwdwrs" +
            "k2jzjzk2k2jzjzk2rorofyk2k2rsrsdursrsrsk2k2rsrsrsrsdwk2jxjxjyjxjxjxjxjxjxjxjxjxjxjxjxjxkcjxjxjxjx" +
            "jxjwjxgwrlrlrlrlrlrljxjxjxjxjxjxjxjxjxjxjxjxjxjxjxjxetrlrlrlrllgdshjfgfgo2o0",
            "gogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogo" +
            "gogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogo" +
            "gogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogo" +
            "gogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogo" +
            "gogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogo" +
            "gogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogo" +
            "gogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogo" +
            "gogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogo" +
            "gogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogo" +
            "gogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogo" +
            "gogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogo" +
            "gogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogo" +
            "gogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogo" +
            "gogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogo" +
            "gogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogo" +
            "gogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogo" +
            "gogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogo" +
            "gogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogogo" };

        private static readonly int[] faceWidths = { 0, 1, 2, 3, 4, 5, 6, 7, 8, 8, 8, 8 };

        // Widths by code of Symbol and ZapfDingbats, two base-36 digits each.
        private static readonly string[] symbolicWidths = {
            "00000000000000000000000000000000000000000000000000000000000000006y99jtdwf9n5lmc79999dwf96yf96y7q" +
            "dwdwdwdwdwdwdwdwdwdw7q7qf9f9f9ccf9k2ijk2h0gzl7grk299hjk2j2opk2k2lcklfggggzj6c7lchxm3gz99nz99iadw" +
            "dwhjf9f9dqc7ehbfgr95grf9f9g0ehf9f9ehf9grc7g0jtj2dpj2dqdc5kdcf900ly000000000000000000000000000000" +
            "00000000000000000000000000000000kuh86vf94njtdwkxkxkxkxsyrfgrrfgrb4f9bff9f9jtdqcsf9f9f9f9rsgrrsia" +
            "mvj2m3rflclcmvlclcjtjtjtjtjtjtjtlcjtlylyoqmvf96yjtgrgrsyrfgrrfgrdq95lylylujtaoaoaoaoaoaodqdqdqdq" +
            "00957mj2j2j2aoaoaoaoaoaodqdqdq00",
            "00000000000000000000000000000000000000000000000000000000000000007qr2qpr2r8jzlxlylzj6qoq3f9nrpbpx" +
            "pbq9r2kznil6l5fvitl7l4l3kydqfcexg1j8lulwlwlym1m2momvlxndmvn5mon3pnkok3ktlym0jblklcm0l3jnjoiyjhmy" +
            "mnlxlxjnj3jcj5lulvjtlzltlzo9l5l6l6l3l3ososlwlsc63u7pbjawawikik00auau8t8t7o7oe5e5bebe6i6i9a9a0000" +
            "0000000000000000000000000000000000kcf4f4paijl4l4lkgjjahelwlwlwlwlwlwlwlwlwlwlwlwlwlwlwlwlwlwlwlw" +
            "lwlwlwlwlwlwlwlwlwlwlwlwlwlwlwlwlwlwlwlwounas8cqkspokspiprpspsn6o9n0popophpupvcvojn8n8o3o3jcjcoa" +
            "00oal4qalfo1lfooqvoon3o9prqypi00" };

        private static readonly Dictionary<char, int>[] characterWidths = new Dictionary<char, int>[12];

        static StandardFontMetrics()
        {
            Widths = new int[14][];
            for (int face = 0; face < 12; face++)
            {
                Dictionary<char, int> widths = GetCharacterWidths(face);
                int[] byCode = new int[256];
                for (int code = 0; code < 256; code++)
                {
                    int width;
                    if (widths.TryGetValue(WinAnsiEncoding.Instance.GetCharacters(code)[0], out width))
                    {
                        byCode[code] = width;
                    }
                }
                Widths[face] = byCode;
            }
            for (int i = 0; i < symbolicWidths.Length; i++)
            {
                Widths[12 + i] = Decode(symbolicWidths[i]);
            }
        }

        /// <summary>
        /// Width of every character a Latin face (0 to 11) has, by Unicode value.
        /// </summary>
        internal static Dictionary<char, int> GetCharacterWidths(int face)
        {
            lock (characterWidths)
            {
                if (characterWidths[face] == null)
                {
                    int[] widths = Decode(glyphWidths[faceWidths[face]]);
                    Dictionary<char, int> map = new Dictionary<char, int>(widths.Length);
                    for (int i = 0; i < widths.Length; i++)
                    {
                        map[glyphCharacters[i]] = widths[i];
                    }
                    characterWidths[face] = map;
                }
                return characterWidths[face];
            }
        }

        private static int[] Decode(string digits)
        {
            const string base36 = "0123456789abcdefghijklmnopqrstuvwxyz";
            int[] values = new int[digits.Length / 2];
            for (int i = 0; i < values.Length; i++)
            {
                values[i] = base36.IndexOf(digits[2 * i]) * 36 + base36.IndexOf(digits[2 * i + 1]);
            }
            return values;
        }
    }
}
