/*
 * Builds a lookup table from strings to integer codes. Each key is the text that
 * MenuItemOptions.ShowDomain returns for a numeric argument, and each value is the position of
 * that assignment in a fixed sequence from 0 to 222. ProcessSymbol takes no input and returns
 * nothing; its only effect is to replace the static rootId field with a newly filled
 * Dictionary<string, int>, so other members of this partial class see the table only after this
 * method has run. Entries are written through the indexer, so a key produced more than once keeps
 * the value of its last write instead of throwing. The dictionary uses the default string
 * comparer, so a lookup matches only exactly equal, case-sensitive text.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.Android
{
    internal partial class XmlFileOptions : PathSite
    {
        /// <summary>
        /// Static and parameterless, so it builds the same table on every call as long as
        /// ShowDomain returns the same text for the same argument. A key's value is not derived
        /// from its ShowDomain argument; it comes only from where the line sits in the sequence
        /// below. Calling it again gives an equal table in a new object, not the same instance.
        /// </summary>
        private static void ProcessSymbol()
        {
            // Assigning a new instance discards every entry from any earlier call instead of
            // merging with it. A Dictionary gives no promise about enumeration order, so code that
            // needs entries in their 0-to-222 order has to sort by value rather than walk rootId
            // directly.
            rootId = new Dictionary<string, int>();
            // Each line maps one ShowDomain result to the next integer in sequence. For example,
            // the key from ShowDomain(30922) gets 0 and the key from ShowDomain(30933) gets 1. If
            // a ShowDomain call returned null, the indexer would throw ArgumentNullException
            // there, and rootId would keep only the entries written before that line.
            rootId[MenuItemOptions.ShowDomain(30922)] = 0;
            rootId[MenuItemOptions.ShowDomain(30933)] = 1;
            rootId[MenuItemOptions.ShowDomain(30946)] = 2;
            rootId[MenuItemOptions.ShowDomain(30963)] = 3;
            rootId[MenuItemOptions.ShowDomain(30984)] = 4;
            rootId[MenuItemOptions.ShowDomain(30997)] = 5;
            rootId[MenuItemOptions.ShowDomain(31012)] = 6;
            rootId[MenuItemOptions.ShowDomain(31807)] = 7;
            rootId[MenuItemOptions.ShowDomain(31052)] = 8;
            rootId[MenuItemOptions.ShowDomain(31071)] = 9;
            rootId[MenuItemOptions.ShowDomain(31092)] = 10;
            rootId[MenuItemOptions.ShowDomain(31109)] = 11;
            rootId[MenuItemOptions.ShowDomain(31118)] = 12;
            // The key from ShowDomain(31129) is written again further down with 140. After the
            // method finishes, a lookup of this key therefore gives 140, not 13, and no key is
            // left holding 13.
            rootId[MenuItemOptions.ShowDomain(31129)] = 13;
            rootId[MenuItemOptions.ShowDomain(31142)] = 14;
            rootId[MenuItemOptions.ShowDomain(31155)] = 15;
            rootId[MenuItemOptions.ShowDomain(31166)] = 16;
            rootId[MenuItemOptions.ShowDomain(31175)] = 17;
            rootId[MenuItemOptions.ShowDomain(31182)] = 18;
            rootId[MenuItemOptions.ShowDomain(31189)] = 19;
            rootId[MenuItemOptions.ShowDomain(31200)] = 20;
            rootId[MenuItemOptions.ShowDomain(31209)] = 21;
            rootId[MenuItemOptions.ShowDomain(31218)] = 22;
            rootId[MenuItemOptions.ShowDomain(31225)] = 23;
            rootId[MenuItemOptions.ShowDomain(31236)] = 24;
            rootId[MenuItemOptions.ShowDomain(31247)] = 25;
            rootId[MenuItemOptions.ShowDomain(31256)] = 26;
            rootId[MenuItemOptions.ShowDomain(31267)] = 27;
            rootId[MenuItemOptions.ShowDomain(31286)] = 28;
            rootId[MenuItemOptions.ShowDomain(31295)] = 29;
            rootId[MenuItemOptions.ShowDomain(31306)] = 30;
            rootId[MenuItemOptions.ShowDomain(31321)] = 31;
            rootId[MenuItemOptions.ShowDomain(31338)] = 32;
            rootId[MenuItemOptions.ShowDomain(31343)] = 33;
            rootId[MenuItemOptions.ShowDomain(31346)] = 34;
            rootId[MenuItemOptions.ShowDomain(31349)] = 35;
            rootId[MenuItemOptions.ShowDomain(31352)] = 36;
            rootId[MenuItemOptions.ShowDomain(31355)] = 37;
            rootId[MenuItemOptions.ShowDomain(31358)] = 38;
            rootId[MenuItemOptions.ShowDomain(31361)] = 39;
            // The arguments do not rise steadily; this one and the one for 54 are far below their
            // neighbours. This has no effect on the value, which depends only on the line's
            // position in the sequence.
            rootId[MenuItemOptions.ShowDomain(166)] = 40;
            rootId[MenuItemOptions.ShowDomain(31364)] = 41;
            rootId[MenuItemOptions.ShowDomain(31367)] = 42;
            rootId[MenuItemOptions.ShowDomain(31370)] = 43;
            rootId[MenuItemOptions.ShowDomain(31373)] = 44;
            rootId[MenuItemOptions.ShowDomain(31376)] = 45;
            rootId[MenuItemOptions.ShowDomain(31379)] = 46;
            rootId[MenuItemOptions.ShowDomain(31382)] = 47;
            rootId[MenuItemOptions.ShowDomain(31385)] = 48;
            rootId[MenuItemOptions.ShowDomain(31388)] = 49;
            rootId[MenuItemOptions.ShowDomain(31391)] = 50;
            rootId[MenuItemOptions.ShowDomain(31394)] = 51;
            rootId[MenuItemOptions.ShowDomain(31397)] = 52;
            rootId[MenuItemOptions.ShowDomain(31400)] = 53;
            rootId[MenuItemOptions.ShowDomain(163)] = 54;
            rootId[MenuItemOptions.ShowDomain(31403)] = 55;
            rootId[MenuItemOptions.ShowDomain(31406)] = 56;
            rootId[MenuItemOptions.ShowDomain(31409)] = 57;
            rootId[MenuItemOptions.ShowDomain(31412)] = 58;
            rootId[MenuItemOptions.ShowDomain(31415)] = 59;
            rootId[MenuItemOptions.ShowDomain(31438)] = 60;
            rootId[MenuItemOptions.ShowDomain(31457)] = 61;
            rootId[MenuItemOptions.ShowDomain(31482)] = 62;
            rootId[MenuItemOptions.ShowDomain(31505)] = 63;
            rootId[MenuItemOptions.ShowDomain(32229)] = 64;
            rootId[MenuItemOptions.ShowDomain(31545)] = 65;
            rootId[MenuItemOptions.ShowDomain(31548)] = 66;
            rootId[MenuItemOptions.ShowDomain(31551)] = 67;
            rootId[MenuItemOptions.ShowDomain(31554)] = 68;
            rootId[MenuItemOptions.ShowDomain(31557)] = 69;
            rootId[MenuItemOptions.ShowDomain(31560)] = 70;
            rootId[MenuItemOptions.ShowDomain(31563)] = 71;
            rootId[MenuItemOptions.ShowDomain(31566)] = 72;
            rootId[MenuItemOptions.ShowDomain(31569)] = 73;
            rootId[MenuItemOptions.ShowDomain(31572)] = 74;
            rootId[MenuItemOptions.ShowDomain(31575)] = 75;
            rootId[MenuItemOptions.ShowDomain(31578)] = 76;
            rootId[MenuItemOptions.ShowDomain(31581)] = 77;
            rootId[MenuItemOptions.ShowDomain(31584)] = 78;
            rootId[MenuItemOptions.ShowDomain(31587)] = 79;
            rootId[MenuItemOptions.ShowDomain(31590)] = 80;
            rootId[MenuItemOptions.ShowDomain(31593)] = 81;
            rootId[MenuItemOptions.ShowDomain(31596)] = 82;
            rootId[MenuItemOptions.ShowDomain(31599)] = 83;
            rootId[MenuItemOptions.ShowDomain(31602)] = 84;
            rootId[MenuItemOptions.ShowDomain(31605)] = 85;
            rootId[MenuItemOptions.ShowDomain(31608)] = 86;
            rootId[MenuItemOptions.ShowDomain(31611)] = 87;
            rootId[MenuItemOptions.ShowDomain(31614)] = 88;
            rootId[MenuItemOptions.ShowDomain(31617)] = 89;
            rootId[MenuItemOptions.ShowDomain(31620)] = 90;
            rootId[MenuItemOptions.ShowDomain(31623)] = 91;
            rootId[MenuItemOptions.ShowDomain(31642)] = 92;
            rootId[MenuItemOptions.ShowDomain(31649)] = 93;
            rootId[MenuItemOptions.ShowDomain(31670)] = 94;
            // ShowDomain(32041) is first assigned here and then again for 97, 109, 111, 112, 117
            // and 125. Each later write replaces the one before, so the key's final value is 125.
            // None of 95, 97, 109, 111, 112 or 117 survives as a value in the finished table.
            rootId[MenuItemOptions.ShowDomain(32041)] = 95;
            // Sits between two writes of the ShowDomain(32041) key, but it uses a different
            // argument, so its own entry with 96 is not touched by the write that follows.
            rootId[MenuItemOptions.ShowDomain(38015)] = 96;
            rootId[MenuItemOptions.ShowDomain(32041)] = 97;
            rootId[MenuItemOptions.ShowDomain(32054)] = 98;
            rootId[MenuItemOptions.ShowDomain(31762)] = 99;
            rootId[MenuItemOptions.ShowDomain(32083)] = 100;
            rootId[MenuItemOptions.ShowDomain(32164)] = 101;
            rootId[MenuItemOptions.ShowDomain(31961)] = 102;
            rootId[MenuItemOptions.ShowDomain(31974)] = 103;
            rootId[MenuItemOptions.ShowDomain(32251)] = 104;
            rootId[MenuItemOptions.ShowDomain(32181)] = 105;
            rootId[MenuItemOptions.ShowDomain(33275)] = 106;
            rootId[MenuItemOptions.ShowDomain(31882)] = 107;
            rootId[MenuItemOptions.ShowDomain(32483)] = 108;
            rootId[MenuItemOptions.ShowDomain(32041)] = 109;
            rootId[MenuItemOptions.ShowDomain(33388)] = 110;
            rootId[MenuItemOptions.ShowDomain(32041)] = 111;
            rootId[MenuItemOptions.ShowDomain(32041)] = 112;
            rootId[MenuItemOptions.ShowDomain(31526)] = 113;
            rootId[MenuItemOptions.ShowDomain(31031)] = 114;
            rootId[MenuItemOptions.ShowDomain(31830)] = 115;
            rootId[MenuItemOptions.ShowDomain(32108)] = 116;
            rootId[MenuItemOptions.ShowDomain(32041)] = 117;
            rootId[MenuItemOptions.ShowDomain(31948)] = 118;
            rootId[MenuItemOptions.ShowDomain(32416)] = 119;
            rootId[MenuItemOptions.ShowDomain(32272)] = 120;
            rootId[MenuItemOptions.ShowDomain(32636)] = 121;
            rootId[MenuItemOptions.ShowDomain(33740)] = 122;
            rootId[MenuItemOptions.ShowDomain(31909)] = 123;
            rootId[MenuItemOptions.ShowDomain(32561)] = 124;
            // Last write for the ShowDomain(32041) key, which fixes its value at 125 once the
            // method returns.
            rootId[MenuItemOptions.ShowDomain(32041)] = 125;
            rootId[MenuItemOptions.ShowDomain(33853)] = 126;
            rootId[MenuItemOptions.ShowDomain(33369)] = 127;
            rootId[MenuItemOptions.ShowDomain(31691)] = 128;
            rootId[MenuItemOptions.ShowDomain(31712)] = 129;
            rootId[MenuItemOptions.ShowDomain(31721)] = 130;
            rootId[MenuItemOptions.ShowDomain(31790)] = 131;
            rootId[MenuItemOptions.ShowDomain(31755)] = 132;
            rootId[MenuItemOptions.ShowDomain(32741)] = 133;
            rootId[MenuItemOptions.ShowDomain(31775)] = 134;
            rootId[MenuItemOptions.ShowDomain(32326)] = 135;
            rootId[MenuItemOptions.ShowDomain(32917)] = 136;
            rootId[MenuItemOptions.ShowDomain(32434)] = 137;
            rootId[MenuItemOptions.ShowDomain(31855)] = 138;
            rootId[MenuItemOptions.ShowDomain(32610)] = 139;
            // Second write for the ShowDomain(31129) key, replacing the 13 set near the top. Code
            // that expects this key to give 13 gets 140 instead.
            rootId[MenuItemOptions.ShowDomain(31129)] = 140;
            rootId[MenuItemOptions.ShowDomain(32834)] = 141;
            rootId[MenuItemOptions.ShowDomain(32283)] = 142;
            rootId[MenuItemOptions.ShowDomain(32760)] = 143;
            rootId[MenuItemOptions.ShowDomain(32677)] = 144;
            rootId[MenuItemOptions.ShowDomain(32811)] = 145;
            rootId[MenuItemOptions.ShowDomain(32890)] = 146;
            rootId[MenuItemOptions.ShowDomain(32240)] = 147;
            rootId[MenuItemOptions.ShowDomain(32631)] = 148;
            rootId[MenuItemOptions.ShowDomain(32022)] = 149;
            rootId[MenuItemOptions.ShowDomain(31993)] = 150;
            rootId[MenuItemOptions.ShowDomain(32352)] = 151;
            rootId[MenuItemOptions.ShowDomain(32587)] = 152;
            rootId[MenuItemOptions.ShowDomain(32488)] = 153;
            rootId[MenuItemOptions.ShowDomain(32135)] = 154;
            rootId[MenuItemOptions.ShowDomain(32707)] = 155;
            rootId[MenuItemOptions.ShowDomain(32662)] = 156;
            rootId[MenuItemOptions.ShowDomain(32784)] = 157;
            rootId[MenuItemOptions.ShowDomain(32204)] = 158;
            rootId[MenuItemOptions.ShowDomain(32991)] = 159;
            rootId[MenuItemOptions.ShowDomain(32936)] = 160;
            rootId[MenuItemOptions.ShowDomain(32949)] = 161;
            rootId[MenuItemOptions.ShowDomain(33015)] = 162;
            rootId[MenuItemOptions.ShowDomain(32972)] = 163;
            rootId[MenuItemOptions.ShowDomain(33004)] = 164;
            rootId[MenuItemOptions.ShowDomain(32429)] = 165;
            rootId[MenuItemOptions.ShowDomain(33028)] = 166;
            rootId[MenuItemOptions.ShowDomain(33100)] = 167;
            rootId[MenuItemOptions.ShowDomain(33045)] = 168;
            rootId[MenuItemOptions.ShowDomain(33058)] = 169;
            rootId[MenuItemOptions.ShowDomain(33081)] = 170;
            rootId[MenuItemOptions.ShowDomain(33168)] = 171;
            rootId[MenuItemOptions.ShowDomain(33113)] = 172;
            rootId[MenuItemOptions.ShowDomain(33126)] = 173;
            rootId[MenuItemOptions.ShowDomain(33149)] = 174;
            rootId[MenuItemOptions.ShowDomain(32655)] = 175;
            rootId[MenuItemOptions.ShowDomain(33181)] = 176;
            rootId[MenuItemOptions.ShowDomain(33249)] = 177;
            rootId[MenuItemOptions.ShowDomain(33194)] = 178;
            rootId[MenuItemOptions.ShowDomain(33207)] = 179;
            rootId[MenuItemOptions.ShowDomain(33262)] = 180;
            rootId[MenuItemOptions.ShowDomain(33230)] = 181;
            rootId[MenuItemOptions.ShowDomain(32873)] = 182;
            rootId[MenuItemOptions.ShowDomain(32470)] = 183;
            rootId[MenuItemOptions.ShowDomain(33343)] = 184;
            rootId[MenuItemOptions.ShowDomain(33288)] = 185;
            rootId[MenuItemOptions.ShowDomain(33301)] = 186;
            rootId[MenuItemOptions.ShowDomain(33324)] = 187;
            rootId[MenuItemOptions.ShowDomain(33356)] = 188;
            rootId[MenuItemOptions.ShowDomain(32696)] = 189;
            rootId[MenuItemOptions.ShowDomain(32566)] = 190;
            rootId[MenuItemOptions.ShowDomain(33456)] = 191;
            rootId[MenuItemOptions.ShowDomain(33401)] = 192;
            rootId[MenuItemOptions.ShowDomain(33414)] = 193;
            rootId[MenuItemOptions.ShowDomain(33480)] = 194;
            rootId[MenuItemOptions.ShowDomain(33437)] = 195;
            rootId[MenuItemOptions.ShowDomain(33469)] = 196;
            rootId[MenuItemOptions.ShowDomain(32513)] = 197;
            rootId[MenuItemOptions.ShowDomain(33493)] = 198;
            rootId[MenuItemOptions.ShowDomain(33565)] = 199;
            rootId[MenuItemOptions.ShowDomain(33510)] = 200;
            rootId[MenuItemOptions.ShowDomain(33523)] = 201;
            rootId[MenuItemOptions.ShowDomain(33546)] = 202;
            rootId[MenuItemOptions.ShowDomain(33633)] = 203;
            rootId[MenuItemOptions.ShowDomain(33578)] = 204;
            rootId[MenuItemOptions.ShowDomain(33591)] = 205;
            rootId[MenuItemOptions.ShowDomain(33614)] = 206;
            rootId[MenuItemOptions.ShowDomain(32866)] = 207;
            rootId[MenuItemOptions.ShowDomain(33646)] = 208;
            rootId[MenuItemOptions.ShowDomain(33714)] = 209;
            rootId[MenuItemOptions.ShowDomain(33659)] = 210;
            rootId[MenuItemOptions.ShowDomain(33672)] = 211;
            rootId[MenuItemOptions.ShowDomain(33727)] = 212;
            rootId[MenuItemOptions.ShowDomain(33695)] = 213;
            rootId[MenuItemOptions.ShowDomain(32728)] = 214;
            rootId[MenuItemOptions.ShowDomain(32548)] = 215;
            rootId[MenuItemOptions.ShowDomain(33808)] = 216;
            rootId[MenuItemOptions.ShowDomain(33753)] = 217;
            rootId[MenuItemOptions.ShowDomain(33766)] = 218;
            rootId[MenuItemOptions.ShowDomain(33789)] = 219;
            rootId[MenuItemOptions.ShowDomain(33821)] = 220;
            rootId[MenuItemOptions.ShowDomain(32773)] = 221;
            // Final entry, and 222 is the highest value written. Every value read from rootId
            // after this method therefore lies between 0 and 222, but 13, 95, 97, 109, 111, 112
            // and 117 belong to no key because their keys were overwritten later. Because of those
            // repeats, the table holds fewer entries than the 223 assignments made. A new entry
            // added after this line needs the value 223 and ShowDomain text that differs from
            // every existing key; otherwise the indexer replaces an earlier entry without any
            // error.
            rootId[MenuItemOptions.ShowDomain(33834)] = 222;
        }
    }
}
