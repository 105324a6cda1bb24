#pragma warning disable 169, 414

namespace MivaFen.Render.Xamarin.iOS
{
    using System.Collections.Generic;

    internal partial class SelectionInvoker : DialogManager
    {
        /// <summary>
        /// Rebuilds filterCount from scratch on every call. The first statement replaces any
        /// earlier dictionary with a new empty one, so code that kept a reference to the old table
        /// still sees the old contents, while later reads of the field see only what this method
        /// writes. The method takes no input and returns nothing; its only effect is on that field.
        /// Code that reads filterCount before this method has run finds whatever the field held
        /// before, not these entries.
        /// </summary>
        private static void GenerateProject()
        {
            // The dictionary is created without a comparer, so keys are matched with the default
            // string equality, which is ordinal and case-sensitive. Two strings that differ only
            // in letter case therefore become separate entries. If EditConnection returned null,
            // the indexer set would throw ArgumentNullException and stop the build part-way.
            // Because the new dictionary is already stored in the field, a partly filled table
            // would be left there.
            filterCount = new Dictionary<string, int>();
            // Each line calls EditConnection with a fixed number and stores the returned string as
            // a key. The indexer set is used rather than Add, so a repeated key replaces the
            // stored value instead of raising ArgumentException. Code 0 here and code 1 on the
            // next line each get a single key.
            filterCount[AddinLayout.EditConnection(30922)] = 0;
            filterCount[AddinLayout.EditConnection(30933)] = 1;
            // Code 2 is the first with two keys: the strings from 38024 and 30946 both map to it,
            // so a lookup of either returns 2. This pairing of two keys to one code is the usual
            // pattern below, and codes with only one key are the exceptions.
            filterCount[AddinLayout.EditConnection(38024)] = 2;
            filterCount[AddinLayout.EditConnection(30946)] = 2;
            // Code 3 has one key, and so do codes 5, 6, 8, 9, 11 and 12 below, while codes 4, 7
            // and 10 have two. Code that maps a code back to its keys therefore can't assume a
            // fixed number of keys per code.
            filterCount[AddinLayout.EditConnection(30963)] = 3;
            filterCount[AddinLayout.EditConnection(38043)] = 4;
            filterCount[AddinLayout.EditConnection(30984)] = 4;
            filterCount[AddinLayout.EditConnection(30997)] = 5;
            filterCount[AddinLayout.EditConnection(31012)] = 6;
            filterCount[AddinLayout.EditConnection(38066)] = 7;
            filterCount[AddinLayout.EditConnection(31807)] = 7;
            filterCount[AddinLayout.EditConnection(31052)] = 8;
            filterCount[AddinLayout.EditConnection(31071)] = 9;
            filterCount[AddinLayout.EditConnection(38083)] = 10;
            filterCount[AddinLayout.EditConnection(31092)] = 10;
            filterCount[AddinLayout.EditConnection(31109)] = 11;
            filterCount[AddinLayout.EditConnection(31118)] = 12;
            // Code 13 gets two keys here, but the argument 31129 on the next line is used again
            // further down for code 141. Provided EditConnection returns the same string for the
            // same number, that later write replaces this one. After the method finishes, the key
            // from 31129 then maps to 141, and code 13 is left with only the key from 32855.
            filterCount[AddinLayout.EditConnection(32855)] = 13;
            filterCount[AddinLayout.EditConnection(31129)] = 13;
            // From code 14 through code 31 each code has exactly one key, so these eighteen lines
            // add eighteen entries with consecutive values.
            filterCount[AddinLayout.EditConnection(31142)] = 14;
            filterCount[AddinLayout.EditConnection(31155)] = 15;
            filterCount[AddinLayout.EditConnection(31166)] = 16;
            filterCount[AddinLayout.EditConnection(31175)] = 17;
            filterCount[AddinLayout.EditConnection(31182)] = 18;
            filterCount[AddinLayout.EditConnection(31189)] = 19;
            filterCount[AddinLayout.EditConnection(31200)] = 20;
            filterCount[AddinLayout.EditConnection(31209)] = 21;
            filterCount[AddinLayout.EditConnection(31218)] = 22;
            filterCount[AddinLayout.EditConnection(31225)] = 23;
            filterCount[AddinLayout.EditConnection(31236)] = 24;
            filterCount[AddinLayout.EditConnection(31247)] = 25;
            filterCount[AddinLayout.EditConnection(31256)] = 26;
            filterCount[AddinLayout.EditConnection(31267)] = 27;
            filterCount[AddinLayout.EditConnection(31286)] = 28;
            filterCount[AddinLayout.EditConnection(31295)] = 29;
            filterCount[AddinLayout.EditConnection(31306)] = 30;
            filterCount[AddinLayout.EditConnection(31321)] = 31;
            // From code 32 onward the two-keys-per-code pattern returns, and both statements for a
            // code sit next to each other with the same value. The order within a pair matters
            // only if both calls return the same string. Moving a statement to a line with a
            // different value changes which code its key returns.
            filterCount[AddinLayout.EditConnection(38108)] = 32;
            filterCount[AddinLayout.EditConnection(31338)] = 32;
            filterCount[AddinLayout.EditConnection(38127)] = 33;
            filterCount[AddinLayout.EditConnection(31343)] = 33;
            filterCount[AddinLayout.EditConnection(38138)] = 34;
            filterCount[AddinLayout.EditConnection(31346)] = 34;
            filterCount[AddinLayout.EditConnection(38147)] = 35;
            filterCount[AddinLayout.EditConnection(31349)] = 35;
            filterCount[AddinLayout.EditConnection(37788)] = 36;
            filterCount[AddinLayout.EditConnection(31352)] = 36;
            filterCount[AddinLayout.EditConnection(38154)] = 37;
            filterCount[AddinLayout.EditConnection(31355)] = 37;
            filterCount[AddinLayout.EditConnection(38169)] = 38;
            filterCount[AddinLayout.EditConnection(31358)] = 38;
            filterCount[AddinLayout.EditConnection(38176)] = 39;
            filterCount[AddinLayout.EditConnection(31361)] = 39;
            filterCount[AddinLayout.EditConnection(38187)] = 40;
            filterCount[AddinLayout.EditConnection(166)] = 40;
            filterCount[AddinLayout.EditConnection(38194)] = 41;
            filterCount[AddinLayout.EditConnection(31364)] = 41;
            filterCount[AddinLayout.EditConnection(38203)] = 42;
            filterCount[AddinLayout.EditConnection(31367)] = 42;
            filterCount[AddinLayout.EditConnection(38216)] = 43;
            filterCount[AddinLayout.EditConnection(31370)] = 43;
            filterCount[AddinLayout.EditConnection(38227)] = 44;
            filterCount[AddinLayout.EditConnection(31373)] = 44;
            filterCount[AddinLayout.EditConnection(38240)] = 45;
            filterCount[AddinLayout.EditConnection(31376)] = 45;
            filterCount[AddinLayout.EditConnection(38245)] = 46;
            filterCount[AddinLayout.EditConnection(31379)] = 46;
            filterCount[AddinLayout.EditConnection(38250)] = 47;
            filterCount[AddinLayout.EditConnection(31382)] = 47;
            filterCount[AddinLayout.EditConnection(38265)] = 48;
            filterCount[AddinLayout.EditConnection(31385)] = 48;
            filterCount[AddinLayout.EditConnection(38270)] = 49;
            filterCount[AddinLayout.EditConnection(31388)] = 49;
            filterCount[AddinLayout.EditConnection(38281)] = 50;
            filterCount[AddinLayout.EditConnection(31391)] = 50;
            filterCount[AddinLayout.EditConnection(38288)] = 51;
            filterCount[AddinLayout.EditConnection(31394)] = 51;
            filterCount[AddinLayout.EditConnection(38299)] = 52;
            filterCount[AddinLayout.EditConnection(31397)] = 52;
            filterCount[AddinLayout.EditConnection(38306)] = 53;
            filterCount[AddinLayout.EditConnection(31400)] = 53;
            filterCount[AddinLayout.EditConnection(38321)] = 54;
            filterCount[AddinLayout.EditConnection(163)] = 54;
            filterCount[AddinLayout.EditConnection(37739)] = 55;
            filterCount[AddinLayout.EditConnection(31403)] = 55;
            filterCount[AddinLayout.EditConnection(38334)] = 56;
            filterCount[AddinLayout.EditConnection(31406)] = 56;
            filterCount[AddinLayout.EditConnection(38339)] = 57;
            filterCount[AddinLayout.EditConnection(31409)] = 57;
            filterCount[AddinLayout.EditConnection(38346)] = 58;
            filterCount[AddinLayout.EditConnection(31412)] = 58;
            // Code 59 has a single key, as do codes 61 and 63 a few lines below, while codes 60,
            // 62 and 64 keep the two-key pattern.
            filterCount[AddinLayout.EditConnection(31415)] = 59;
            filterCount[AddinLayout.EditConnection(38355)] = 60;
            filterCount[AddinLayout.EditConnection(31438)] = 60;
            filterCount[AddinLayout.EditConnection(31457)] = 61;
            filterCount[AddinLayout.EditConnection(38374)] = 62;
            filterCount[AddinLayout.EditConnection(31482)] = 62;
            filterCount[AddinLayout.EditConnection(31505)] = 63;
            filterCount[AddinLayout.EditConnection(38401)] = 64;
            filterCount[AddinLayout.EditConnection(32229)] = 64;
            filterCount[AddinLayout.EditConnection(38420)] = 65;
            filterCount[AddinLayout.EditConnection(31545)] = 65;
            filterCount[AddinLayout.EditConnection(38431)] = 66;
            filterCount[AddinLayout.EditConnection(31548)] = 66;
            filterCount[AddinLayout.EditConnection(38440)] = 67;
            filterCount[AddinLayout.EditConnection(31551)] = 67;
            filterCount[AddinLayout.EditConnection(38447)] = 68;
            filterCount[AddinLayout.EditConnection(31554)] = 68;
            filterCount[AddinLayout.EditConnection(38458)] = 69;
            filterCount[AddinLayout.EditConnection(31557)] = 69;
            filterCount[AddinLayout.EditConnection(38473)] = 70;
            filterCount[AddinLayout.EditConnection(31560)] = 70;
            filterCount[AddinLayout.EditConnection(38480)] = 71;
            filterCount[AddinLayout.EditConnection(31563)] = 71;
            filterCount[AddinLayout.EditConnection(38491)] = 72;
            filterCount[AddinLayout.EditConnection(31566)] = 72;
            filterCount[AddinLayout.EditConnection(38498)] = 73;
            filterCount[AddinLayout.EditConnection(31569)] = 73;
            filterCount[AddinLayout.EditConnection(38507)] = 74;
            filterCount[AddinLayout.EditConnection(31572)] = 74;
            filterCount[AddinLayout.EditConnection(38516)] = 75;
            filterCount[AddinLayout.EditConnection(31575)] = 75;
            filterCount[AddinLayout.EditConnection(38527)] = 76;
            filterCount[AddinLayout.EditConnection(31578)] = 76;
            // The argument 32631 gives code 77 here, and the same argument is written again later
            // with code 149. The later write wins, so after the method runs, code 77 can be
            // reached only through the key from 31581 on the next line.
            filterCount[AddinLayout.EditConnection(32631)] = 77;
            filterCount[AddinLayout.EditConnection(31581)] = 77;
            filterCount[AddinLayout.EditConnection(38540)] = 78;
            filterCount[AddinLayout.EditConnection(31584)] = 78;
            filterCount[AddinLayout.EditConnection(38545)] = 79;
            filterCount[AddinLayout.EditConnection(31587)] = 79;
            filterCount[AddinLayout.EditConnection(37717)] = 80;
            filterCount[AddinLayout.EditConnection(31590)] = 80;
            filterCount[AddinLayout.EditConnection(38560)] = 81;
            filterCount[AddinLayout.EditConnection(31593)] = 81;
            filterCount[AddinLayout.EditConnection(38571)] = 82;
            filterCount[AddinLayout.EditConnection(31596)] = 82;
            filterCount[AddinLayout.EditConnection(38578)] = 83;
            filterCount[AddinLayout.EditConnection(31599)] = 83;
            filterCount[AddinLayout.EditConnection(38589)] = 84;
            filterCount[AddinLayout.EditConnection(31602)] = 84;
            filterCount[AddinLayout.EditConnection(38596)] = 85;
            filterCount[AddinLayout.EditConnection(31605)] = 85;
            filterCount[AddinLayout.EditConnection(38611)] = 86;
            filterCount[AddinLayout.EditConnection(31608)] = 86;
            filterCount[AddinLayout.EditConnection(38624)] = 87;
            filterCount[AddinLayout.EditConnection(31611)] = 87;
            filterCount[AddinLayout.EditConnection(38635)] = 88;
            filterCount[AddinLayout.EditConnection(31614)] = 88;
            filterCount[AddinLayout.EditConnection(38640)] = 89;
            filterCount[AddinLayout.EditConnection(31617)] = 89;
            filterCount[AddinLayout.EditConnection(38647)] = 90;
            filterCount[AddinLayout.EditConnection(31620)] = 90;
            // Codes 91, 92 and 93 each have one key. Code 94 then gets two and is the last code of
            // the lower run.
            filterCount[AddinLayout.EditConnection(31623)] = 91;
            filterCount[AddinLayout.EditConnection(31642)] = 92;
            filterCount[AddinLayout.EditConnection(31649)] = 93;
            filterCount[AddinLayout.EditConnection(38656)] = 94;
            filterCount[AddinLayout.EditConnection(31670)] = 94;
            // The codes jump from 94 to 129 here. No statement in this method stores a value from
            // 95 through 128, so the table it builds maps every key to a code in 0–94 or 129–222.
            // From code 129 the two-keys-per-code pattern resumes.
            filterCount[AddinLayout.EditConnection(38671)] = 129;
            filterCount[AddinLayout.EditConnection(31691)] = 129;
            filterCount[AddinLayout.EditConnection(38688)] = 130;
            filterCount[AddinLayout.EditConnection(31712)] = 130;
            filterCount[AddinLayout.EditConnection(37616)] = 131;
            filterCount[AddinLayout.EditConnection(31721)] = 131;
            filterCount[AddinLayout.EditConnection(31738)] = 132;
            filterCount[AddinLayout.EditConnection(31790)] = 132;
            filterCount[AddinLayout.EditConnection(37599)] = 133;
            filterCount[AddinLayout.EditConnection(31755)] = 133;
            filterCount[AddinLayout.EditConnection(31762)] = 134;
            filterCount[AddinLayout.EditConnection(32741)] = 134;
            filterCount[AddinLayout.EditConnection(38701)] = 135;
            filterCount[AddinLayout.EditConnection(31775)] = 135;
            filterCount[AddinLayout.EditConnection(38710)] = 136;
            filterCount[AddinLayout.EditConnection(32326)] = 136;
            filterCount[AddinLayout.EditConnection(38725)] = 137;
            filterCount[AddinLayout.EditConnection(32917)] = 137;
            filterCount[AddinLayout.EditConnection(38736)] = 138;
            filterCount[AddinLayout.EditConnection(32434)] = 138;
            filterCount[AddinLayout.EditConnection(38747)] = 139;
            filterCount[AddinLayout.EditConnection(31855)] = 139;
            filterCount[AddinLayout.EditConnection(38766)] = 140;
            // Code 140 is written with 32610 here, but that argument is used again for code 184
            // near the end. After the whole method, the key from 32610 maps to 184, and code 140
            // keeps only the key from 38766.
            filterCount[AddinLayout.EditConnection(32610)] = 140;
            filterCount[AddinLayout.EditConnection(38785)] = 141;
            // The argument 31129 already appeared for code 13 near the top. This second write
            // replaces it, so the key from 31129 ends at 141, and code 141 has both this key and
            // the one from 38785.
            filterCount[AddinLayout.EditConnection(31129)] = 141;
            filterCount[AddinLayout.EditConnection(38800)] = 142;
            filterCount[AddinLayout.EditConnection(32834)] = 142;
            filterCount[AddinLayout.EditConnection(38821)] = 143;
            filterCount[AddinLayout.EditConnection(32283)] = 143;
            // Codes 144 and 145 each get one key, which breaks the pairing between 143 and 146.
            // Code 208 further down is the only other single-key code in the upper run.
            filterCount[AddinLayout.EditConnection(32760)] = 144;
            filterCount[AddinLayout.EditConnection(32677)] = 145;
            filterCount[AddinLayout.EditConnection(38840)] = 146;
            filterCount[AddinLayout.EditConnection(32811)] = 146;
            filterCount[AddinLayout.EditConnection(37635)] = 147;
            filterCount[AddinLayout.EditConnection(32890)] = 147;
            // The key from 32873 is set to 148 here and set again later to 183. It ends at 183, so
            // code 148 keeps only the key from 32240 on the next line.
            filterCount[AddinLayout.EditConnection(32873)] = 148;
            filterCount[AddinLayout.EditConnection(32240)] = 148;
            filterCount[AddinLayout.EditConnection(38853)] = 149;
            // This is the second write for argument 32631, which was first used for code 77. This
            // write is the one kept, so the key maps to 149, provided EditConnection returns the
            // same string both times.
            filterCount[AddinLayout.EditConnection(32631)] = 149;
            filterCount[AddinLayout.EditConnection(37660)] = 150;
            filterCount[AddinLayout.EditConnection(32022)] = 150;
            filterCount[AddinLayout.EditConnection(32041)] = 151;
            filterCount[AddinLayout.EditConnection(31993)] = 151;
            // The argument 32728 maps to 152 here and again to 215 near the end. The later 215 is
            // the value that stays, which leaves code 152 with only the key from 32352.
            filterCount[AddinLayout.EditConnection(32728)] = 152;
            filterCount[AddinLayout.EditConnection(32352)] = 152;
            filterCount[AddinLayout.EditConnection(37582)] = 153;
            filterCount[AddinLayout.EditConnection(32587)] = 153;
            filterCount[AddinLayout.EditConnection(38878)] = 154;
            filterCount[AddinLayout.EditConnection(32488)] = 154;
            filterCount[AddinLayout.EditConnection(37765)] = 155;
            filterCount[AddinLayout.EditConnection(32135)] = 155;
            filterCount[AddinLayout.EditConnection(32164)] = 156;
            filterCount[AddinLayout.EditConnection(32707)] = 156;
            filterCount[AddinLayout.EditConnection(38901)] = 157;
            filterCount[AddinLayout.EditConnection(32662)] = 157;
            filterCount[AddinLayout.EditConnection(38924)] = 158;
            filterCount[AddinLayout.EditConnection(32784)] = 158;
            filterCount[AddinLayout.EditConnection(38949)] = 159;
            filterCount[AddinLayout.EditConnection(32204)] = 159;
            filterCount[AddinLayout.EditConnection(38978)] = 160;
            filterCount[AddinLayout.EditConnection(32991)] = 160;
            filterCount[AddinLayout.EditConnection(38989)] = 161;
            filterCount[AddinLayout.EditConnection(32936)] = 161;
            filterCount[AddinLayout.EditConnection(39006)] = 162;
            filterCount[AddinLayout.EditConnection(32949)] = 162;
            filterCount[AddinLayout.EditConnection(39023)] = 163;
            filterCount[AddinLayout.EditConnection(33015)] = 163;
            filterCount[AddinLayout.EditConnection(39046)] = 164;
            filterCount[AddinLayout.EditConnection(32972)] = 164;
            filterCount[AddinLayout.EditConnection(39075)] = 165;
            filterCount[AddinLayout.EditConnection(33004)] = 165;
            filterCount[AddinLayout.EditConnection(39096)] = 166;
            filterCount[AddinLayout.EditConnection(32429)] = 166;
            filterCount[AddinLayout.EditConnection(39113)] = 167;
            filterCount[AddinLayout.EditConnection(33028)] = 167;
            filterCount[AddinLayout.EditConnection(39138)] = 168;
            filterCount[AddinLayout.EditConnection(33100)] = 168;
            filterCount[AddinLayout.EditConnection(39149)] = 169;
            filterCount[AddinLayout.EditConnection(33045)] = 169;
            filterCount[AddinLayout.EditConnection(39178)] = 170;
            filterCount[AddinLayout.EditConnection(33058)] = 170;
            filterCount[AddinLayout.EditConnection(39207)] = 171;
            filterCount[AddinLayout.EditConnection(33081)] = 171;
            filterCount[AddinLayout.EditConnection(39226)] = 172;
            filterCount[AddinLayout.EditConnection(33168)] = 172;
            filterCount[AddinLayout.EditConnection(39251)] = 173;
            filterCount[AddinLayout.EditConnection(33113)] = 173;
            filterCount[AddinLayout.EditConnection(39276)] = 174;
            filterCount[AddinLayout.EditConnection(33126)] = 174;
            filterCount[AddinLayout.EditConnection(39291)] = 175;
            filterCount[AddinLayout.EditConnection(33149)] = 175;
            filterCount[AddinLayout.EditConnection(39312)] = 176;
            filterCount[AddinLayout.EditConnection(32655)] = 176;
            filterCount[AddinLayout.EditConnection(39323)] = 177;
            filterCount[AddinLayout.EditConnection(33181)] = 177;
            filterCount[AddinLayout.EditConnection(39340)] = 178;
            filterCount[AddinLayout.EditConnection(33249)] = 178;
            filterCount[AddinLayout.EditConnection(39367)] = 179;
            filterCount[AddinLayout.EditConnection(33194)] = 179;
            filterCount[AddinLayout.EditConnection(39396)] = 180;
            filterCount[AddinLayout.EditConnection(33207)] = 180;
            filterCount[AddinLayout.EditConnection(37702)] = 181;
            filterCount[AddinLayout.EditConnection(33262)] = 181;
            filterCount[AddinLayout.EditConnection(37750)] = 182;
            filterCount[AddinLayout.EditConnection(33230)] = 182;
            filterCount[AddinLayout.EditConnection(39425)] = 183;
            // This is the second write for 32873, so that key now maps to 183 instead of 148.
            // Moving this statement above the earlier one would reverse the result and leave the
            // key at 148.
            filterCount[AddinLayout.EditConnection(32873)] = 183;
            // The argument 32610 was stored earlier with code 140. This write replaces that value
            // with 184, so from here on the key from 32610 returns 184.
            filterCount[AddinLayout.EditConnection(32610)] = 184;
            filterCount[AddinLayout.EditConnection(32470)] = 184;
            filterCount[AddinLayout.EditConnection(39440)] = 185;
            filterCount[AddinLayout.EditConnection(33343)] = 185;
            filterCount[AddinLayout.EditConnection(39461)] = 186;
            filterCount[AddinLayout.EditConnection(33288)] = 186;
            filterCount[AddinLayout.EditConnection(39480)] = 187;
            filterCount[AddinLayout.EditConnection(33301)] = 187;
            filterCount[AddinLayout.EditConnection(39505)] = 188;
            filterCount[AddinLayout.EditConnection(33324)] = 188;
            filterCount[AddinLayout.EditConnection(39530)] = 189;
            filterCount[AddinLayout.EditConnection(33356)] = 189;
            filterCount[AddinLayout.EditConnection(39551)] = 190;
            filterCount[AddinLayout.EditConnection(32696)] = 190;
            filterCount[AddinLayout.EditConnection(39578)] = 191;
            filterCount[AddinLayout.EditConnection(32566)] = 191;
            filterCount[AddinLayout.EditConnection(37832)] = 192;
            filterCount[AddinLayout.EditConnection(33456)] = 192;
            filterCount[AddinLayout.EditConnection(39603)] = 193;
            filterCount[AddinLayout.EditConnection(33401)] = 193;
            filterCount[AddinLayout.EditConnection(39622)] = 194;
            filterCount[AddinLayout.EditConnection(33414)] = 194;
            filterCount[AddinLayout.EditConnection(39647)] = 195;
            filterCount[AddinLayout.EditConnection(33480)] = 195;
            filterCount[AddinLayout.EditConnection(39674)] = 196;
            filterCount[AddinLayout.EditConnection(33437)] = 196;
            filterCount[AddinLayout.EditConnection(37683)] = 197;
            filterCount[AddinLayout.EditConnection(33469)] = 197;
            filterCount[AddinLayout.EditConnection(39701)] = 198;
            filterCount[AddinLayout.EditConnection(32513)] = 198;
            filterCount[AddinLayout.EditConnection(39724)] = 199;
            filterCount[AddinLayout.EditConnection(33493)] = 199;
            filterCount[AddinLayout.EditConnection(39747)] = 200;
            filterCount[AddinLayout.EditConnection(33565)] = 200;
            filterCount[AddinLayout.EditConnection(39770)] = 201;
            filterCount[AddinLayout.EditConnection(33510)] = 201;
            filterCount[AddinLayout.EditConnection(39797)] = 202;
            filterCount[AddinLayout.EditConnection(33523)] = 202;
            filterCount[AddinLayout.EditConnection(39824)] = 203;
            filterCount[AddinLayout.EditConnection(33546)] = 203;
            filterCount[AddinLayout.EditConnection(39851)] = 204;
            filterCount[AddinLayout.EditConnection(33633)] = 204;
            filterCount[AddinLayout.EditConnection(39874)] = 205;
            filterCount[AddinLayout.EditConnection(33578)] = 205;
            filterCount[AddinLayout.EditConnection(39899)] = 206;
            filterCount[AddinLayout.EditConnection(33591)] = 206;
            filterCount[AddinLayout.EditConnection(39922)] = 207;
            filterCount[AddinLayout.EditConnection(33614)] = 207;
            // Code 208 has a single key, from 32866, and sits between the two-key codes 207 and
            // 209.
            filterCount[AddinLayout.EditConnection(32866)] = 208;
            filterCount[AddinLayout.EditConnection(39937)] = 209;
            filterCount[AddinLayout.EditConnection(33646)] = 209;
            filterCount[AddinLayout.EditConnection(37722)] = 210;
            filterCount[AddinLayout.EditConnection(33714)] = 210;
            filterCount[AddinLayout.EditConnection(39958)] = 211;
            filterCount[AddinLayout.EditConnection(33659)] = 211;
            filterCount[AddinLayout.EditConnection(39979)] = 212;
            filterCount[AddinLayout.EditConnection(33672)] = 212;
            filterCount[AddinLayout.EditConnection(40000)] = 213;
            filterCount[AddinLayout.EditConnection(33727)] = 213;
            filterCount[AddinLayout.EditConnection(40021)] = 214;
            filterCount[AddinLayout.EditConnection(33695)] = 214;
            filterCount[AddinLayout.EditConnection(40046)] = 215;
            // This is the final write for 32728, replacing its earlier code 152 with 215. Because
            // it comes later in the method, 215 is the value a lookup of that key returns.
            filterCount[AddinLayout.EditConnection(32728)] = 215;
            filterCount[AddinLayout.EditConnection(40071)] = 216;
            filterCount[AddinLayout.EditConnection(32548)] = 216;
            filterCount[AddinLayout.EditConnection(40096)] = 217;
            filterCount[AddinLayout.EditConnection(33808)] = 217;
            filterCount[AddinLayout.EditConnection(40125)] = 218;
            filterCount[AddinLayout.EditConnection(33753)] = 218;
            filterCount[AddinLayout.EditConnection(40154)] = 219;
            filterCount[AddinLayout.EditConnection(33766)] = 219;
            filterCount[AddinLayout.EditConnection(40183)] = 220;
            filterCount[AddinLayout.EditConnection(33789)] = 220;
            filterCount[AddinLayout.EditConnection(40208)] = 221;
            filterCount[AddinLayout.EditConnection(33821)] = 221;
            filterCount[AddinLayout.EditConnection(40235)] = 222;
            // This is the last entry and has the highest code, 222. Once this line runs the table
            // is complete. Nothing else in the method touches filterCount, so the field then holds
            // the entries written above, with later writes having replaced earlier ones for
            // repeated keys.
            filterCount[AddinLayout.EditConnection(32773)] = 222;
        }
    }
}
