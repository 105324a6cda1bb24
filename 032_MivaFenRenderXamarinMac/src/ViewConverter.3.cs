/*
 * Rebuilds the static propStoreInitialized table, which maps string keys to integer codes from 0
 * to 222. Each key is whatever TemplateDesigner.AllocateStore returns for the numeric argument on
 * its line. Each code is a literal equal to that line's position in the sequence, counting from
 * zero. The method takes no input and returns nothing: its only effect is to replace the shared
 * field, so anything reading propStoreInitialized sees the table from the most recent call.
 * Entries are written through the indexer, so a key returned more than once ends up holding the
 * code from its last line.
 */
using CoreGraphics;
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.Mac
{
    internal partial class ViewConverter : PluginOptions
    {
        /// <summary>
        /// Private and static, so it can be called only from within ViewConverter, in any of its
        /// partial parts, and needs no instance. Each call makes 223 AllocateStore calls and builds
        /// a new dictionary from scratch. A second call throws away the first table rather than
        /// adding to it. Nothing here checks whether the table already exists, so whatever calls
        /// this method decides how often the rebuild happens.
        /// </summary>
        private static void ShowControl()
        {
            #region states

            // The new dictionary is stored in the field before any entry is added. If an
            // AllocateStore call or an insert throws partway through, the field keeps the partly
            // filled dictionary, and the previous table is already gone. Keys use the default
            // string comparer for Dictionary, which is ordinal and case-sensitive: two keys
            // differing only in letter case become two separate entries.
            propStoreInitialized = new Dictionary<string, int>();
            // The indexer setter adds the key if it is missing and replaces the value if it is
            // present; unlike Add, it never throws on a duplicate. A null key, however, makes the
            // setter throw ArgumentNullException. In that case the table is left filled only up to
            // the line before. This first entry maps the returned key to code 0.
            propStoreInitialized[TemplateDesigner.AllocateStore(30922)] = 0;
            propStoreInitialized[TemplateDesigner.AllocateStore(30933)] = 1;
            propStoreInitialized[TemplateDesigner.AllocateStore(30946)] = 2;
            propStoreInitialized[TemplateDesigner.AllocateStore(30963)] = 3;
            propStoreInitialized[TemplateDesigner.AllocateStore(30984)] = 4;
            propStoreInitialized[TemplateDesigner.AllocateStore(30997)] = 5;
            propStoreInitialized[TemplateDesigner.AllocateStore(31012)] = 6;
            propStoreInitialized[TemplateDesigner.AllocateStore(31807)] = 7;
            propStoreInitialized[TemplateDesigner.AllocateStore(31052)] = 8;
            propStoreInitialized[TemplateDesigner.AllocateStore(31071)] = 9;
            propStoreInitialized[TemplateDesigner.AllocateStore(31092)] = 10;
            propStoreInitialized[TemplateDesigner.AllocateStore(31109)] = 11;
            propStoreInitialized[TemplateDesigner.AllocateStore(31118)] = 12;
            // Argument 31129 is used again further down with code 140. If AllocateStore returns
            // equal strings for equal arguments, the later line replaces this entry's code 13, and
            // looking up this key gives 140, not 13.
            propStoreInitialized[TemplateDesigner.AllocateStore(31129)] = 13;
            propStoreInitialized[TemplateDesigner.AllocateStore(31142)] = 14;
            propStoreInitialized[TemplateDesigner.AllocateStore(31155)] = 15;
            propStoreInitialized[TemplateDesigner.AllocateStore(31166)] = 16;
            propStoreInitialized[TemplateDesigner.AllocateStore(31175)] = 17;
            propStoreInitialized[TemplateDesigner.AllocateStore(31182)] = 18;
            propStoreInitialized[TemplateDesigner.AllocateStore(31189)] = 19;
            propStoreInitialized[TemplateDesigner.AllocateStore(31200)] = 20;
            propStoreInitialized[TemplateDesigner.AllocateStore(31209)] = 21;
            propStoreInitialized[TemplateDesigner.AllocateStore(31218)] = 22;
            propStoreInitialized[TemplateDesigner.AllocateStore(31225)] = 23;
            propStoreInitialized[TemplateDesigner.AllocateStore(31236)] = 24;
            propStoreInitialized[TemplateDesigner.AllocateStore(31247)] = 25;
            propStoreInitialized[TemplateDesigner.AllocateStore(31256)] = 26;
            propStoreInitialized[TemplateDesigner.AllocateStore(31267)] = 27;
            propStoreInitialized[TemplateDesigner.AllocateStore(31286)] = 28;
            propStoreInitialized[TemplateDesigner.AllocateStore(31295)] = 29;
            propStoreInitialized[TemplateDesigner.AllocateStore(31306)] = 30;
            propStoreInitialized[TemplateDesigner.AllocateStore(31321)] = 31;
            propStoreInitialized[TemplateDesigner.AllocateStore(31338)] = 32;
            propStoreInitialized[TemplateDesigner.AllocateStore(31343)] = 33;
            propStoreInitialized[TemplateDesigner.AllocateStore(31346)] = 34;
            propStoreInitialized[TemplateDesigner.AllocateStore(31349)] = 35;
            propStoreInitialized[TemplateDesigner.AllocateStore(31352)] = 36;
            propStoreInitialized[TemplateDesigner.AllocateStore(31355)] = 37;
            propStoreInitialized[TemplateDesigner.AllocateStore(31358)] = 38;
            propStoreInitialized[TemplateDesigner.AllocateStore(31361)] = 39;
            // Only the returned string decides where a code lands; the argument's size or order
            // does not. This line passes 166, far below its neighbours, yet still gets code 40,
            // one more than the line above. The same holds for 163 a few lines down, which gets
            // code 54.
            propStoreInitialized[TemplateDesigner.AllocateStore(166)] = 40;
            propStoreInitialized[TemplateDesigner.AllocateStore(31364)] = 41;
            propStoreInitialized[TemplateDesigner.AllocateStore(31367)] = 42;
            propStoreInitialized[TemplateDesigner.AllocateStore(31370)] = 43;
            propStoreInitialized[TemplateDesigner.AllocateStore(31373)] = 44;
            propStoreInitialized[TemplateDesigner.AllocateStore(31376)] = 45;
            propStoreInitialized[TemplateDesigner.AllocateStore(31379)] = 46;
            propStoreInitialized[TemplateDesigner.AllocateStore(31382)] = 47;
            propStoreInitialized[TemplateDesigner.AllocateStore(31385)] = 48;
            propStoreInitialized[TemplateDesigner.AllocateStore(31388)] = 49;
            propStoreInitialized[TemplateDesigner.AllocateStore(31391)] = 50;
            propStoreInitialized[TemplateDesigner.AllocateStore(31394)] = 51;
            propStoreInitialized[TemplateDesigner.AllocateStore(31397)] = 52;
            propStoreInitialized[TemplateDesigner.AllocateStore(31400)] = 53;
            propStoreInitialized[TemplateDesigner.AllocateStore(163)] = 54;
            propStoreInitialized[TemplateDesigner.AllocateStore(31403)] = 55;
            propStoreInitialized[TemplateDesigner.AllocateStore(31406)] = 56;
            propStoreInitialized[TemplateDesigner.AllocateStore(31409)] = 57;
            propStoreInitialized[TemplateDesigner.AllocateStore(31412)] = 58;
            propStoreInitialized[TemplateDesigner.AllocateStore(31415)] = 59;
            propStoreInitialized[TemplateDesigner.AllocateStore(31438)] = 60;
            propStoreInitialized[TemplateDesigner.AllocateStore(31457)] = 61;
            propStoreInitialized[TemplateDesigner.AllocateStore(31482)] = 62;
            propStoreInitialized[TemplateDesigner.AllocateStore(31505)] = 63;
            // Argument 32229 breaks the steady rise of its neighbours, but the code still follows
            // position and is 64. Codes are written as literals, not computed from a counter.
            // Inserting a line anywhere in the middle does not renumber the lines after it, so
            // every later literal would need editing by hand to keep the sequence unbroken.
            propStoreInitialized[TemplateDesigner.AllocateStore(32229)] = 64;
            propStoreInitialized[TemplateDesigner.AllocateStore(31545)] = 65;
            propStoreInitialized[TemplateDesigner.AllocateStore(31548)] = 66;
            propStoreInitialized[TemplateDesigner.AllocateStore(31551)] = 67;
            propStoreInitialized[TemplateDesigner.AllocateStore(31554)] = 68;
            propStoreInitialized[TemplateDesigner.AllocateStore(31557)] = 69;
            propStoreInitialized[TemplateDesigner.AllocateStore(31560)] = 70;
            propStoreInitialized[TemplateDesigner.AllocateStore(31563)] = 71;
            propStoreInitialized[TemplateDesigner.AllocateStore(31566)] = 72;
            propStoreInitialized[TemplateDesigner.AllocateStore(31569)] = 73;
            propStoreInitialized[TemplateDesigner.AllocateStore(31572)] = 74;
            propStoreInitialized[TemplateDesigner.AllocateStore(31575)] = 75;
            propStoreInitialized[TemplateDesigner.AllocateStore(31578)] = 76;
            propStoreInitialized[TemplateDesigner.AllocateStore(31581)] = 77;
            propStoreInitialized[TemplateDesigner.AllocateStore(31584)] = 78;
            propStoreInitialized[TemplateDesigner.AllocateStore(31587)] = 79;
            propStoreInitialized[TemplateDesigner.AllocateStore(31590)] = 80;
            propStoreInitialized[TemplateDesigner.AllocateStore(31593)] = 81;
            propStoreInitialized[TemplateDesigner.AllocateStore(31596)] = 82;
            propStoreInitialized[TemplateDesigner.AllocateStore(31599)] = 83;
            propStoreInitialized[TemplateDesigner.AllocateStore(31602)] = 84;
            propStoreInitialized[TemplateDesigner.AllocateStore(31605)] = 85;
            propStoreInitialized[TemplateDesigner.AllocateStore(31608)] = 86;
            propStoreInitialized[TemplateDesigner.AllocateStore(31611)] = 87;
            propStoreInitialized[TemplateDesigner.AllocateStore(31614)] = 88;
            propStoreInitialized[TemplateDesigner.AllocateStore(31617)] = 89;
            propStoreInitialized[TemplateDesigner.AllocateStore(31620)] = 90;
            propStoreInitialized[TemplateDesigner.AllocateStore(31623)] = 91;
            propStoreInitialized[TemplateDesigner.AllocateStore(31642)] = 92;
            propStoreInitialized[TemplateDesigner.AllocateStore(31649)] = 93;
            propStoreInitialized[TemplateDesigner.AllocateStore(31670)] = 94;
            // First of seven lines passing 32041, with codes 95, 97, 109, 111, 112, 117 and 125.
            // If AllocateStore returns the same string each time, each later write overwrites the
            // one before. Working through the order: 95 is replaced by 97, then 109, 111, 112,
            // 117, and the key finally holds 125. The table then has six fewer entries from these
            // lines than there are lines.
            propStoreInitialized[TemplateDesigner.AllocateStore(32041)] = 95;
            propStoreInitialized[TemplateDesigner.AllocateStore(38015)] = 96;
            // Second 32041 line. If its key equals the one from code 95, this write replaces 95
            // with 97, and no lookup can reach code 95 any more. Code 96, written by the line
            // above with a different argument, is not affected.
            propStoreInitialized[TemplateDesigner.AllocateStore(32041)] = 97;
            propStoreInitialized[TemplateDesigner.AllocateStore(32054)] = 98;
            propStoreInitialized[TemplateDesigner.AllocateStore(31762)] = 99;
            propStoreInitialized[TemplateDesigner.AllocateStore(32083)] = 100;
            propStoreInitialized[TemplateDesigner.AllocateStore(32164)] = 101;
            propStoreInitialized[TemplateDesigner.AllocateStore(31961)] = 102;
            propStoreInitialized[TemplateDesigner.AllocateStore(31974)] = 103;
            propStoreInitialized[TemplateDesigner.AllocateStore(32251)] = 104;
            propStoreInitialized[TemplateDesigner.AllocateStore(32181)] = 105;
            propStoreInitialized[TemplateDesigner.AllocateStore(33275)] = 106;
            propStoreInitialized[TemplateDesigner.AllocateStore(31882)] = 107;
            propStoreInitialized[TemplateDesigner.AllocateStore(32483)] = 108;
            propStoreInitialized[TemplateDesigner.AllocateStore(32041)] = 109;
            propStoreInitialized[TemplateDesigner.AllocateStore(33388)] = 110;
            propStoreInitialized[TemplateDesigner.AllocateStore(32041)] = 111;
            // Two 32041 lines in a row, with codes 111 here and 112 on the line above. If their
            // keys match, this write replaces 111 with 112 straight away, with no other key
            // written in between.
            propStoreInitialized[TemplateDesigner.AllocateStore(32041)] = 112;
            propStoreInitialized[TemplateDesigner.AllocateStore(31526)] = 113;
            propStoreInitialized[TemplateDesigner.AllocateStore(31031)] = 114;
            propStoreInitialized[TemplateDesigner.AllocateStore(31830)] = 115;
            propStoreInitialized[TemplateDesigner.AllocateStore(32108)] = 116;
            propStoreInitialized[TemplateDesigner.AllocateStore(32041)] = 117;
            propStoreInitialized[TemplateDesigner.AllocateStore(31948)] = 118;
            propStoreInitialized[TemplateDesigner.AllocateStore(32416)] = 119;
            propStoreInitialized[TemplateDesigner.AllocateStore(32272)] = 120;
            propStoreInitialized[TemplateDesigner.AllocateStore(32636)] = 121;
            propStoreInitialized[TemplateDesigner.AllocateStore(33740)] = 122;
            propStoreInitialized[TemplateDesigner.AllocateStore(31909)] = 123;
            propStoreInitialized[TemplateDesigner.AllocateStore(32561)] = 124;
            // Last of the 32041 lines, so under equal keys this code, 125, is the one left in the
            // table for that key. Moving a 32041 line after this one would change which code
            // survives, even though no literal changes.
            propStoreInitialized[TemplateDesigner.AllocateStore(32041)] = 125;
            propStoreInitialized[TemplateDesigner.AllocateStore(33853)] = 126;
            propStoreInitialized[TemplateDesigner.AllocateStore(33369)] = 127;
            propStoreInitialized[TemplateDesigner.AllocateStore(31691)] = 128;
            propStoreInitialized[TemplateDesigner.AllocateStore(31712)] = 129;
            propStoreInitialized[TemplateDesigner.AllocateStore(31721)] = 130;
            propStoreInitialized[TemplateDesigner.AllocateStore(31790)] = 131;
            propStoreInitialized[TemplateDesigner.AllocateStore(31755)] = 132;
            propStoreInitialized[TemplateDesigner.AllocateStore(32741)] = 133;
            propStoreInitialized[TemplateDesigner.AllocateStore(31775)] = 134;
            propStoreInitialized[TemplateDesigner.AllocateStore(32326)] = 135;
            propStoreInitialized[TemplateDesigner.AllocateStore(32917)] = 136;
            propStoreInitialized[TemplateDesigner.AllocateStore(32434)] = 137;
            propStoreInitialized[TemplateDesigner.AllocateStore(31855)] = 138;
            propStoreInitialized[TemplateDesigner.AllocateStore(32610)] = 139;
            // Repeats argument 31129 from the entry with code 13. With equal keys, this write
            // replaces 13 with 140, so code 13 becomes unreachable. The position of this line,
            // after the earlier one, is what decides that 140 wins.
            propStoreInitialized[TemplateDesigner.AllocateStore(31129)] = 140;
            propStoreInitialized[TemplateDesigner.AllocateStore(32834)] = 141;
            propStoreInitialized[TemplateDesigner.AllocateStore(32283)] = 142;
            propStoreInitialized[TemplateDesigner.AllocateStore(32760)] = 143;
            propStoreInitialized[TemplateDesigner.AllocateStore(32677)] = 144;
            propStoreInitialized[TemplateDesigner.AllocateStore(32811)] = 145;
            propStoreInitialized[TemplateDesigner.AllocateStore(32890)] = 146;
            propStoreInitialized[TemplateDesigner.AllocateStore(32240)] = 147;
            propStoreInitialized[TemplateDesigner.AllocateStore(32631)] = 148;
            propStoreInitialized[TemplateDesigner.AllocateStore(32022)] = 149;
            propStoreInitialized[TemplateDesigner.AllocateStore(31993)] = 150;
            propStoreInitialized[TemplateDesigner.AllocateStore(32352)] = 151;
            propStoreInitialized[TemplateDesigner.AllocateStore(32587)] = 152;
            propStoreInitialized[TemplateDesigner.AllocateStore(32488)] = 153;
            propStoreInitialized[TemplateDesigner.AllocateStore(32135)] = 154;
            propStoreInitialized[TemplateDesigner.AllocateStore(32707)] = 155;
            propStoreInitialized[TemplateDesigner.AllocateStore(32662)] = 156;
            propStoreInitialized[TemplateDesigner.AllocateStore(32784)] = 157;
            propStoreInitialized[TemplateDesigner.AllocateStore(32204)] = 158;
            propStoreInitialized[TemplateDesigner.AllocateStore(32991)] = 159;
            propStoreInitialized[TemplateDesigner.AllocateStore(32936)] = 160;
            propStoreInitialized[TemplateDesigner.AllocateStore(32949)] = 161;
            propStoreInitialized[TemplateDesigner.AllocateStore(33015)] = 162;
            propStoreInitialized[TemplateDesigner.AllocateStore(32972)] = 163;
            propStoreInitialized[TemplateDesigner.AllocateStore(33004)] = 164;
            propStoreInitialized[TemplateDesigner.AllocateStore(32429)] = 165;
            propStoreInitialized[TemplateDesigner.AllocateStore(33028)] = 166;
            propStoreInitialized[TemplateDesigner.AllocateStore(33100)] = 167;
            propStoreInitialized[TemplateDesigner.AllocateStore(33045)] = 168;
            propStoreInitialized[TemplateDesigner.AllocateStore(33058)] = 169;
            propStoreInitialized[TemplateDesigner.AllocateStore(33081)] = 170;
            propStoreInitialized[TemplateDesigner.AllocateStore(33168)] = 171;
            propStoreInitialized[TemplateDesigner.AllocateStore(33113)] = 172;
            propStoreInitialized[TemplateDesigner.AllocateStore(33126)] = 173;
            propStoreInitialized[TemplateDesigner.AllocateStore(33149)] = 174;
            propStoreInitialized[TemplateDesigner.AllocateStore(32655)] = 175;
            // Position alone sets each code, as elsewhere. Here argument 33181 gets code 176, one
            // more than the 32655 line above, even though the two arguments are far apart.
            propStoreInitialized[TemplateDesigner.AllocateStore(33181)] = 176;
            propStoreInitialized[TemplateDesigner.AllocateStore(33249)] = 177;
            propStoreInitialized[TemplateDesigner.AllocateStore(33194)] = 178;
            propStoreInitialized[TemplateDesigner.AllocateStore(33207)] = 179;
            propStoreInitialized[TemplateDesigner.AllocateStore(33262)] = 180;
            propStoreInitialized[TemplateDesigner.AllocateStore(33230)] = 181;
            propStoreInitialized[TemplateDesigner.AllocateStore(32873)] = 182;
            propStoreInitialized[TemplateDesigner.AllocateStore(32470)] = 183;
            propStoreInitialized[TemplateDesigner.AllocateStore(33343)] = 184;
            propStoreInitialized[TemplateDesigner.AllocateStore(33288)] = 185;
            propStoreInitialized[TemplateDesigner.AllocateStore(33301)] = 186;
            propStoreInitialized[TemplateDesigner.AllocateStore(33324)] = 187;
            propStoreInitialized[TemplateDesigner.AllocateStore(33356)] = 188;
            propStoreInitialized[TemplateDesigner.AllocateStore(32696)] = 189;
            propStoreInitialized[TemplateDesigner.AllocateStore(32566)] = 190;
            propStoreInitialized[TemplateDesigner.AllocateStore(33456)] = 191;
            propStoreInitialized[TemplateDesigner.AllocateStore(33401)] = 192;
            propStoreInitialized[TemplateDesigner.AllocateStore(33414)] = 193;
            propStoreInitialized[TemplateDesigner.AllocateStore(33480)] = 194;
            propStoreInitialized[TemplateDesigner.AllocateStore(33437)] = 195;
            propStoreInitialized[TemplateDesigner.AllocateStore(33469)] = 196;
            propStoreInitialized[TemplateDesigner.AllocateStore(32513)] = 197;
            propStoreInitialized[TemplateDesigner.AllocateStore(33493)] = 198;
            propStoreInitialized[TemplateDesigner.AllocateStore(33565)] = 199;
            propStoreInitialized[TemplateDesigner.AllocateStore(33510)] = 200;
            propStoreInitialized[TemplateDesigner.AllocateStore(33523)] = 201;
            propStoreInitialized[TemplateDesigner.AllocateStore(33546)] = 202;
            propStoreInitialized[TemplateDesigner.AllocateStore(33633)] = 203;
            propStoreInitialized[TemplateDesigner.AllocateStore(33578)] = 204;
            propStoreInitialized[TemplateDesigner.AllocateStore(33591)] = 205;
            propStoreInitialized[TemplateDesigner.AllocateStore(33614)] = 206;
            propStoreInitialized[TemplateDesigner.AllocateStore(32866)] = 207;
            // The largest code written is 222, so every stored value falls between 0 and 222. This
            // does not mean every code in that range can be looked up, since overwritten entries
            // drop out. A new entry added at the end would take 223 to continue the unbroken
            // sequence of literals.
            propStoreInitialized[TemplateDesigner.AllocateStore(33646)] = 208;
            propStoreInitialized[TemplateDesigner.AllocateStore(33714)] = 209;
            propStoreInitialized[TemplateDesigner.AllocateStore(33659)] = 210;
            propStoreInitialized[TemplateDesigner.AllocateStore(33672)] = 211;
            propStoreInitialized[TemplateDesigner.AllocateStore(33727)] = 212;
            propStoreInitialized[TemplateDesigner.AllocateStore(33695)] = 213;
            propStoreInitialized[TemplateDesigner.AllocateStore(32728)] = 214;
            propStoreInitialized[TemplateDesigner.AllocateStore(32548)] = 215;
            propStoreInitialized[TemplateDesigner.AllocateStore(33808)] = 216;
            propStoreInitialized[TemplateDesigner.AllocateStore(33753)] = 217;
            propStoreInitialized[TemplateDesigner.AllocateStore(33766)] = 218;
            propStoreInitialized[TemplateDesigner.AllocateStore(33789)] = 219;
            propStoreInitialized[TemplateDesigner.AllocateStore(33821)] = 220;
            propStoreInitialized[TemplateDesigner.AllocateStore(32773)] = 221;
            propStoreInitialized[TemplateDesigner.AllocateStore(33834)] = 222;
            #endregion
        }
    }
}
