/*
 * Fills the static nameHandle lookup of TextFileSettings, which maps strings to small integer
 * codes. Each entry passes a numeric argument to ToolbarType.UnregisterClient and uses the
 * returned string as the key, with the integer on that line as the value. Most codes from 1 upward
 * get two keys, one from an argument near 40000–41800 and one from an argument near 30900–33900,
 * so either string resolves to the same code. A few codes get a single key, and a few arguments
 * recur, so the order of assignments decides which code such a key ends with. Code that reads
 * nameHandle sees the full table only after DeployBuilder has run to its end.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.iOS
{
#pragma warning disable 1591

    internal partial class TextFileSettings : BitmapConverter
    {
        /// <summary>
        /// Takes no input and returns nothing; its only effect is to rebuild nameHandle through 422
        /// indexer assignments in a fixed order. Each call pays for every UnregisterClient call
        /// again, since nothing here checks whether the table already exists. Any exception thrown
        /// by UnregisterClient or by a key insert stops the method partway through. nameHandle then
        /// already points at the new, partly filled dictionary.
        /// </summary>
        private static void DeployBuilder()
        {
            // A fresh dictionary replaces whatever nameHandle pointed to, so entries from an
            // earlier call never carry over. Any code that kept the old reference still sees the
            // old map. String keys use the default comparer, which is ordinal and case-sensitive,
            // so two strings that differ only in letter case are separate keys.
            nameHandle = new Dictionary<string, int>();
            // The indexer setter adds the key if it is absent and silently replaces the value if
            // it is present. Unlike Add, it never throws on a repeated key, so a repeat is
            // resolved by whichever assignment comes last. A null key would throw
            // ArgumentNullException. Code 0 gets only this one key; there is no second argument
            // for it.
            nameHandle[ToolbarType.UnregisterClient(30922)] = 0;
            // From here the usual pattern is a pair: an argument from the higher range followed by
            // one from the lower range, both stored with the same code. For example, whatever
            // strings come back for 40260 and 30933 both look up as 1. The higher-range arguments
            // mostly step by 5, 7 or 9 from one pair to the next.
            nameHandle[ToolbarType.UnregisterClient(40260)] = 1;
            nameHandle[ToolbarType.UnregisterClient(30933)] = 1;
            nameHandle[ToolbarType.UnregisterClient(40265)] = 2;
            nameHandle[ToolbarType.UnregisterClient(30946)] = 2;
            nameHandle[ToolbarType.UnregisterClient(40270)] = 3;
            nameHandle[ToolbarType.UnregisterClient(30963)] = 3;
            nameHandle[ToolbarType.UnregisterClient(40279)] = 4;
            nameHandle[ToolbarType.UnregisterClient(30984)] = 4;
            nameHandle[ToolbarType.UnregisterClient(40284)] = 5;
            nameHandle[ToolbarType.UnregisterClient(30997)] = 5;
            nameHandle[ToolbarType.UnregisterClient(40289)] = 6;
            nameHandle[ToolbarType.UnregisterClient(31012)] = 6;
            nameHandle[ToolbarType.UnregisterClient(40294)] = 7;
            nameHandle[ToolbarType.UnregisterClient(31807)] = 7;
            nameHandle[ToolbarType.UnregisterClient(40303)] = 8;
            nameHandle[ToolbarType.UnregisterClient(31052)] = 8;
            nameHandle[ToolbarType.UnregisterClient(40312)] = 9;
            nameHandle[ToolbarType.UnregisterClient(31071)] = 9;
            nameHandle[ToolbarType.UnregisterClient(40321)] = 10;
            nameHandle[ToolbarType.UnregisterClient(31092)] = 10;
            nameHandle[ToolbarType.UnregisterClient(40328)] = 11;
            nameHandle[ToolbarType.UnregisterClient(31109)] = 11;
            nameHandle[ToolbarType.UnregisterClient(40335)] = 12;
            nameHandle[ToolbarType.UnregisterClient(31118)] = 12;
            nameHandle[ToolbarType.UnregisterClient(40342)] = 13;
            // The argument 31129 comes back further down, in the pair for 141. If UnregisterClient
            // returns the same string both times, the later write wins. Looking that string up
            // then gives 141, and code 13 is left with only the key from 40342.
            nameHandle[ToolbarType.UnregisterClient(31129)] = 13;
            nameHandle[ToolbarType.UnregisterClient(40349)] = 14;
            nameHandle[ToolbarType.UnregisterClient(31142)] = 14;
            nameHandle[ToolbarType.UnregisterClient(40356)] = 15;
            nameHandle[ToolbarType.UnregisterClient(31155)] = 15;
            nameHandle[ToolbarType.UnregisterClient(40363)] = 16;
            nameHandle[ToolbarType.UnregisterClient(31166)] = 16;
            nameHandle[ToolbarType.UnregisterClient(40372)] = 17;
            nameHandle[ToolbarType.UnregisterClient(31175)] = 17;
            nameHandle[ToolbarType.UnregisterClient(40379)] = 18;
            nameHandle[ToolbarType.UnregisterClient(31182)] = 18;
            nameHandle[ToolbarType.UnregisterClient(40386)] = 19;
            nameHandle[ToolbarType.UnregisterClient(31189)] = 19;
            nameHandle[ToolbarType.UnregisterClient(40393)] = 20;
            nameHandle[ToolbarType.UnregisterClient(31200)] = 20;
            nameHandle[ToolbarType.UnregisterClient(40400)] = 21;
            nameHandle[ToolbarType.UnregisterClient(31209)] = 21;
            nameHandle[ToolbarType.UnregisterClient(40407)] = 22;
            nameHandle[ToolbarType.UnregisterClient(31218)] = 22;
            nameHandle[ToolbarType.UnregisterClient(40414)] = 23;
            nameHandle[ToolbarType.UnregisterClient(31225)] = 23;
            nameHandle[ToolbarType.UnregisterClient(40421)] = 24;
            nameHandle[ToolbarType.UnregisterClient(31236)] = 24;
            nameHandle[ToolbarType.UnregisterClient(40428)] = 25;
            nameHandle[ToolbarType.UnregisterClient(31247)] = 25;
            nameHandle[ToolbarType.UnregisterClient(40435)] = 26;
            nameHandle[ToolbarType.UnregisterClient(31256)] = 26;
            nameHandle[ToolbarType.UnregisterClient(40442)] = 27;
            nameHandle[ToolbarType.UnregisterClient(31267)] = 27;
            nameHandle[ToolbarType.UnregisterClient(40449)] = 28;
            nameHandle[ToolbarType.UnregisterClient(31286)] = 28;
            nameHandle[ToolbarType.UnregisterClient(40456)] = 29;
            nameHandle[ToolbarType.UnregisterClient(31295)] = 29;
            nameHandle[ToolbarType.UnregisterClient(40461)] = 30;
            nameHandle[ToolbarType.UnregisterClient(31306)] = 30;
            nameHandle[ToolbarType.UnregisterClient(40466)] = 31;
            nameHandle[ToolbarType.UnregisterClient(31321)] = 31;
            nameHandle[ToolbarType.UnregisterClient(40471)] = 32;
            nameHandle[ToolbarType.UnregisterClient(31338)] = 32;
            nameHandle[ToolbarType.UnregisterClient(40476)] = 33;
            nameHandle[ToolbarType.UnregisterClient(31343)] = 33;
            nameHandle[ToolbarType.UnregisterClient(40483)] = 34;
            nameHandle[ToolbarType.UnregisterClient(31346)] = 34;
            nameHandle[ToolbarType.UnregisterClient(40490)] = 35;
            nameHandle[ToolbarType.UnregisterClient(31349)] = 35;
            nameHandle[ToolbarType.UnregisterClient(40497)] = 36;
            nameHandle[ToolbarType.UnregisterClient(31352)] = 36;
            nameHandle[ToolbarType.UnregisterClient(40504)] = 37;
            nameHandle[ToolbarType.UnregisterClient(31355)] = 37;
            nameHandle[ToolbarType.UnregisterClient(40511)] = 38;
            nameHandle[ToolbarType.UnregisterClient(31358)] = 38;
            nameHandle[ToolbarType.UnregisterClient(40518)] = 39;
            nameHandle[ToolbarType.UnregisterClient(31361)] = 39;
            nameHandle[ToolbarType.UnregisterClient(40525)] = 40;
            // This argument lies far below its neighbours, yet it is handled exactly like them.
            // The code stored depends only on the string that comes back, not on how large the
            // argument is. So the pair for 40 still consists of the strings for 40525 and 166.
            nameHandle[ToolbarType.UnregisterClient(166)] = 40;
            nameHandle[ToolbarType.UnregisterClient(40532)] = 41;
            nameHandle[ToolbarType.UnregisterClient(31364)] = 41;
            nameHandle[ToolbarType.UnregisterClient(40539)] = 42;
            nameHandle[ToolbarType.UnregisterClient(31367)] = 42;
            nameHandle[ToolbarType.UnregisterClient(40546)] = 43;
            nameHandle[ToolbarType.UnregisterClient(31370)] = 43;
            nameHandle[ToolbarType.UnregisterClient(40553)] = 44;
            nameHandle[ToolbarType.UnregisterClient(31373)] = 44;
            nameHandle[ToolbarType.UnregisterClient(40560)] = 45;
            nameHandle[ToolbarType.UnregisterClient(31376)] = 45;
            nameHandle[ToolbarType.UnregisterClient(40567)] = 46;
            nameHandle[ToolbarType.UnregisterClient(31379)] = 46;
            nameHandle[ToolbarType.UnregisterClient(40574)] = 47;
            nameHandle[ToolbarType.UnregisterClient(31382)] = 47;
            nameHandle[ToolbarType.UnregisterClient(40581)] = 48;
            nameHandle[ToolbarType.UnregisterClient(31385)] = 48;
            nameHandle[ToolbarType.UnregisterClient(40588)] = 49;
            nameHandle[ToolbarType.UnregisterClient(31388)] = 49;
            nameHandle[ToolbarType.UnregisterClient(40595)] = 50;
            nameHandle[ToolbarType.UnregisterClient(31391)] = 50;
            nameHandle[ToolbarType.UnregisterClient(40602)] = 51;
            nameHandle[ToolbarType.UnregisterClient(31394)] = 51;
            nameHandle[ToolbarType.UnregisterClient(40609)] = 52;
            nameHandle[ToolbarType.UnregisterClient(31397)] = 52;
            nameHandle[ToolbarType.UnregisterClient(40616)] = 53;
            nameHandle[ToolbarType.UnregisterClient(31400)] = 53;
            nameHandle[ToolbarType.UnregisterClient(40623)] = 54;
            // As with the pair for 40, one member of the pair for 54 uses a small argument. The
            // code 54 is stored for both strings regardless.
            nameHandle[ToolbarType.UnregisterClient(163)] = 54;
            nameHandle[ToolbarType.UnregisterClient(40630)] = 55;
            nameHandle[ToolbarType.UnregisterClient(31403)] = 55;
            nameHandle[ToolbarType.UnregisterClient(40637)] = 56;
            nameHandle[ToolbarType.UnregisterClient(31406)] = 56;
            nameHandle[ToolbarType.UnregisterClient(40644)] = 57;
            nameHandle[ToolbarType.UnregisterClient(31409)] = 57;
            nameHandle[ToolbarType.UnregisterClient(40651)] = 58;
            nameHandle[ToolbarType.UnregisterClient(31412)] = 58;
            nameHandle[ToolbarType.UnregisterClient(40658)] = 59;
            nameHandle[ToolbarType.UnregisterClient(31415)] = 59;
            nameHandle[ToolbarType.UnregisterClient(40665)] = 60;
            nameHandle[ToolbarType.UnregisterClient(31438)] = 60;
            nameHandle[ToolbarType.UnregisterClient(40672)] = 61;
            nameHandle[ToolbarType.UnregisterClient(31457)] = 61;
            nameHandle[ToolbarType.UnregisterClient(40679)] = 62;
            nameHandle[ToolbarType.UnregisterClient(31482)] = 62;
            nameHandle[ToolbarType.UnregisterClient(40686)] = 63;
            nameHandle[ToolbarType.UnregisterClient(31505)] = 63;
            nameHandle[ToolbarType.UnregisterClient(40693)] = 64;
            // Lower-range arguments are not in rising order here (31505, then 32229, then 31545).
            // The codes follow the order of the lines, not the order of the arguments. Reordering
            // lines therefore changes nothing unless it changes which of two equal keys is written
            // last.
            nameHandle[ToolbarType.UnregisterClient(32229)] = 64;
            nameHandle[ToolbarType.UnregisterClient(40700)] = 65;
            nameHandle[ToolbarType.UnregisterClient(31545)] = 65;
            nameHandle[ToolbarType.UnregisterClient(40707)] = 66;
            nameHandle[ToolbarType.UnregisterClient(31548)] = 66;
            nameHandle[ToolbarType.UnregisterClient(40714)] = 67;
            nameHandle[ToolbarType.UnregisterClient(31551)] = 67;
            nameHandle[ToolbarType.UnregisterClient(40721)] = 68;
            nameHandle[ToolbarType.UnregisterClient(31554)] = 68;
            nameHandle[ToolbarType.UnregisterClient(40728)] = 69;
            nameHandle[ToolbarType.UnregisterClient(31557)] = 69;
            nameHandle[ToolbarType.UnregisterClient(40735)] = 70;
            nameHandle[ToolbarType.UnregisterClient(31560)] = 70;
            nameHandle[ToolbarType.UnregisterClient(40742)] = 71;
            nameHandle[ToolbarType.UnregisterClient(31563)] = 71;
            nameHandle[ToolbarType.UnregisterClient(40749)] = 72;
            nameHandle[ToolbarType.UnregisterClient(31566)] = 72;
            nameHandle[ToolbarType.UnregisterClient(40756)] = 73;
            nameHandle[ToolbarType.UnregisterClient(31569)] = 73;
            nameHandle[ToolbarType.UnregisterClient(40763)] = 74;
            nameHandle[ToolbarType.UnregisterClient(31572)] = 74;
            nameHandle[ToolbarType.UnregisterClient(40770)] = 75;
            nameHandle[ToolbarType.UnregisterClient(31575)] = 75;
            nameHandle[ToolbarType.UnregisterClient(40777)] = 76;
            nameHandle[ToolbarType.UnregisterClient(31578)] = 76;
            nameHandle[ToolbarType.UnregisterClient(40784)] = 77;
            nameHandle[ToolbarType.UnregisterClient(31581)] = 77;
            nameHandle[ToolbarType.UnregisterClient(40791)] = 78;
            nameHandle[ToolbarType.UnregisterClient(31584)] = 78;
            nameHandle[ToolbarType.UnregisterClient(40798)] = 79;
            nameHandle[ToolbarType.UnregisterClient(31587)] = 79;
            // The step between higher-range arguments widens from 7 to 9 around here, while the
            // codes keep rising by exactly one per pair. The spacing of the arguments therefore
            // carries no meaning that this table depends on.
            nameHandle[ToolbarType.UnregisterClient(40805)] = 80;
            nameHandle[ToolbarType.UnregisterClient(31590)] = 80;
            nameHandle[ToolbarType.UnregisterClient(40814)] = 81;
            nameHandle[ToolbarType.UnregisterClient(31593)] = 81;
            nameHandle[ToolbarType.UnregisterClient(40821)] = 82;
            nameHandle[ToolbarType.UnregisterClient(31596)] = 82;
            nameHandle[ToolbarType.UnregisterClient(40830)] = 83;
            nameHandle[ToolbarType.UnregisterClient(31599)] = 83;
            nameHandle[ToolbarType.UnregisterClient(40837)] = 84;
            nameHandle[ToolbarType.UnregisterClient(31602)] = 84;
            nameHandle[ToolbarType.UnregisterClient(40844)] = 85;
            nameHandle[ToolbarType.UnregisterClient(31605)] = 85;
            nameHandle[ToolbarType.UnregisterClient(40851)] = 86;
            nameHandle[ToolbarType.UnregisterClient(31608)] = 86;
            nameHandle[ToolbarType.UnregisterClient(40858)] = 87;
            nameHandle[ToolbarType.UnregisterClient(31611)] = 87;
            nameHandle[ToolbarType.UnregisterClient(40865)] = 88;
            nameHandle[ToolbarType.UnregisterClient(31614)] = 88;
            nameHandle[ToolbarType.UnregisterClient(40872)] = 89;
            nameHandle[ToolbarType.UnregisterClient(31617)] = 89;
            nameHandle[ToolbarType.UnregisterClient(40879)] = 90;
            nameHandle[ToolbarType.UnregisterClient(31620)] = 90;
            nameHandle[ToolbarType.UnregisterClient(40886)] = 91;
            nameHandle[ToolbarType.UnregisterClient(31623)] = 91;
            nameHandle[ToolbarType.UnregisterClient(40893)] = 92;
            nameHandle[ToolbarType.UnregisterClient(31642)] = 92;
            nameHandle[ToolbarType.UnregisterClient(40900)] = 93;
            nameHandle[ToolbarType.UnregisterClient(31649)] = 93;
            nameHandle[ToolbarType.UnregisterClient(40907)] = 94;
            nameHandle[ToolbarType.UnregisterClient(31670)] = 94;
            // Code 95 gets a single key, the string for 32041. This is the first of several writes
            // that use that argument.
            nameHandle[ToolbarType.UnregisterClient(32041)] = 95;
            nameHandle[ToolbarType.UnregisterClient(40916)] = 96;
            nameHandle[ToolbarType.UnregisterClient(38015)] = 96;
            nameHandle[ToolbarType.UnregisterClient(40923)] = 97;
            // 32041 is used again, now for 97. If the returned string is the same, this write
            // replaces the value 95 from just above. No key is then left for 95, and 97 keeps both
            // the key from 40923 and this one.
            nameHandle[ToolbarType.UnregisterClient(32041)] = 97;
            nameHandle[ToolbarType.UnregisterClient(40930)] = 98;
            nameHandle[ToolbarType.UnregisterClient(32054)] = 98;
            nameHandle[ToolbarType.UnregisterClient(40937)] = 99;
            nameHandle[ToolbarType.UnregisterClient(31762)] = 99;
            nameHandle[ToolbarType.UnregisterClient(40944)] = 100;
            nameHandle[ToolbarType.UnregisterClient(32083)] = 100;
            nameHandle[ToolbarType.UnregisterClient(40951)] = 101;
            nameHandle[ToolbarType.UnregisterClient(32164)] = 101;
            nameHandle[ToolbarType.UnregisterClient(40958)] = 102;
            nameHandle[ToolbarType.UnregisterClient(31961)] = 102;
            nameHandle[ToolbarType.UnregisterClient(40967)] = 103;
            nameHandle[ToolbarType.UnregisterClient(31974)] = 103;
            nameHandle[ToolbarType.UnregisterClient(40974)] = 104;
            nameHandle[ToolbarType.UnregisterClient(32251)] = 104;
            nameHandle[ToolbarType.UnregisterClient(40983)] = 105;
            nameHandle[ToolbarType.UnregisterClient(32181)] = 105;
            nameHandle[ToolbarType.UnregisterClient(40990)] = 106;
            nameHandle[ToolbarType.UnregisterClient(33275)] = 106;
            nameHandle[ToolbarType.UnregisterClient(40997)] = 107;
            nameHandle[ToolbarType.UnregisterClient(31882)] = 107;
            nameHandle[ToolbarType.UnregisterClient(41004)] = 108;
            nameHandle[ToolbarType.UnregisterClient(32483)] = 108;
            nameHandle[ToolbarType.UnregisterClient(41011)] = 109;
            // Another write with 32041, this time for 109, which would again replace the code
            // stored by the previous write with that argument.
            nameHandle[ToolbarType.UnregisterClient(32041)] = 109;
            // From here to 127, each code gets one key only, with no higher-range partner. A
            // lookup for any of these codes succeeds only through the single string written for
            // it.
            nameHandle[ToolbarType.UnregisterClient(33388)] = 110;
            // 32041 is written twice in a row, first for 111 and then for 112. With an unchanged
            // string, 112 replaces 111 at once.
            nameHandle[ToolbarType.UnregisterClient(32041)] = 111;
            nameHandle[ToolbarType.UnregisterClient(32041)] = 112;
            nameHandle[ToolbarType.UnregisterClient(31526)] = 113;
            nameHandle[ToolbarType.UnregisterClient(31031)] = 114;
            nameHandle[ToolbarType.UnregisterClient(31830)] = 115;
            nameHandle[ToolbarType.UnregisterClient(32108)] = 116;
            // A further write with 32041 for 117 replaces whatever code the previous write with
            // that argument stored.
            nameHandle[ToolbarType.UnregisterClient(32041)] = 117;
            nameHandle[ToolbarType.UnregisterClient(31948)] = 118;
            nameHandle[ToolbarType.UnregisterClient(32416)] = 119;
            nameHandle[ToolbarType.UnregisterClient(32272)] = 120;
            nameHandle[ToolbarType.UnregisterClient(32636)] = 121;
            nameHandle[ToolbarType.UnregisterClient(33740)] = 122;
            nameHandle[ToolbarType.UnregisterClient(31909)] = 123;
            nameHandle[ToolbarType.UnregisterClient(32561)] = 124;
            // This is the last write with 32041. Traced through the repeats, that key moves from
            // 95 to 97, then 109, 111, 112, 117 and finally 125, and it keeps 125 once the method
            // returns. Codes 95, 111, 112 and 117 then have no key of their own.
            nameHandle[ToolbarType.UnregisterClient(32041)] = 125;
            nameHandle[ToolbarType.UnregisterClient(33853)] = 126;
            nameHandle[ToolbarType.UnregisterClient(33369)] = 127;
            // The codes jump from 127 to 129. No assignment here stores 128, so looking up any key
            // in the finished table never gives 128. Pairs of a higher-range and a lower-range
            // argument resume with this line.
            nameHandle[ToolbarType.UnregisterClient(41018)] = 129;
            nameHandle[ToolbarType.UnregisterClient(31691)] = 129;
            nameHandle[ToolbarType.UnregisterClient(41027)] = 130;
            nameHandle[ToolbarType.UnregisterClient(31712)] = 130;
            nameHandle[ToolbarType.UnregisterClient(41036)] = 131;
            nameHandle[ToolbarType.UnregisterClient(31721)] = 131;
            nameHandle[ToolbarType.UnregisterClient(41045)] = 132;
            nameHandle[ToolbarType.UnregisterClient(31790)] = 132;
            nameHandle[ToolbarType.UnregisterClient(41054)] = 133;
            nameHandle[ToolbarType.UnregisterClient(31755)] = 133;
            nameHandle[ToolbarType.UnregisterClient(41063)] = 134;
            nameHandle[ToolbarType.UnregisterClient(32741)] = 134;
            nameHandle[ToolbarType.UnregisterClient(41072)] = 135;
            nameHandle[ToolbarType.UnregisterClient(31775)] = 135;
            nameHandle[ToolbarType.UnregisterClient(41081)] = 136;
            nameHandle[ToolbarType.UnregisterClient(32326)] = 136;
            nameHandle[ToolbarType.UnregisterClient(41090)] = 137;
            nameHandle[ToolbarType.UnregisterClient(32917)] = 137;
            nameHandle[ToolbarType.UnregisterClient(41099)] = 138;
            nameHandle[ToolbarType.UnregisterClient(32434)] = 138;
            nameHandle[ToolbarType.UnregisterClient(41108)] = 139;
            nameHandle[ToolbarType.UnregisterClient(31855)] = 139;
            nameHandle[ToolbarType.UnregisterClient(41117)] = 140;
            nameHandle[ToolbarType.UnregisterClient(32610)] = 140;
            nameHandle[ToolbarType.UnregisterClient(41126)] = 141;
            // This is the second write with 31129. It overrides the 13 stored for that argument
            // near the start, so if the string matches, a lookup gives 141 rather than 13.
            nameHandle[ToolbarType.UnregisterClient(31129)] = 141;
            nameHandle[ToolbarType.UnregisterClient(41135)] = 142;
            nameHandle[ToolbarType.UnregisterClient(32834)] = 142;
            nameHandle[ToolbarType.UnregisterClient(41144)] = 143;
            nameHandle[ToolbarType.UnregisterClient(32283)] = 143;
            nameHandle[ToolbarType.UnregisterClient(41153)] = 144;
            nameHandle[ToolbarType.UnregisterClient(32760)] = 144;
            nameHandle[ToolbarType.UnregisterClient(41162)] = 145;
            nameHandle[ToolbarType.UnregisterClient(32677)] = 145;
            nameHandle[ToolbarType.UnregisterClient(41171)] = 146;
            nameHandle[ToolbarType.UnregisterClient(32811)] = 146;
            nameHandle[ToolbarType.UnregisterClient(41180)] = 147;
            nameHandle[ToolbarType.UnregisterClient(32890)] = 147;
            nameHandle[ToolbarType.UnregisterClient(41189)] = 148;
            nameHandle[ToolbarType.UnregisterClient(32240)] = 148;
            nameHandle[ToolbarType.UnregisterClient(41198)] = 149;
            nameHandle[ToolbarType.UnregisterClient(32631)] = 149;
            nameHandle[ToolbarType.UnregisterClient(41207)] = 150;
            nameHandle[ToolbarType.UnregisterClient(32022)] = 150;
            nameHandle[ToolbarType.UnregisterClient(41216)] = 151;
            nameHandle[ToolbarType.UnregisterClient(31993)] = 151;
            nameHandle[ToolbarType.UnregisterClient(41225)] = 152;
            nameHandle[ToolbarType.UnregisterClient(32352)] = 152;
            nameHandle[ToolbarType.UnregisterClient(41234)] = 153;
            nameHandle[ToolbarType.UnregisterClient(32587)] = 153;
            nameHandle[ToolbarType.UnregisterClient(41243)] = 154;
            nameHandle[ToolbarType.UnregisterClient(32488)] = 154;
            nameHandle[ToolbarType.UnregisterClient(41252)] = 155;
            nameHandle[ToolbarType.UnregisterClient(32135)] = 155;
            nameHandle[ToolbarType.UnregisterClient(41261)] = 156;
            nameHandle[ToolbarType.UnregisterClient(32707)] = 156;
            nameHandle[ToolbarType.UnregisterClient(41270)] = 157;
            nameHandle[ToolbarType.UnregisterClient(32662)] = 157;
            nameHandle[ToolbarType.UnregisterClient(41279)] = 158;
            nameHandle[ToolbarType.UnregisterClient(32784)] = 158;
            nameHandle[ToolbarType.UnregisterClient(41288)] = 159;
            nameHandle[ToolbarType.UnregisterClient(32204)] = 159;
            nameHandle[ToolbarType.UnregisterClient(41297)] = 160;
            nameHandle[ToolbarType.UnregisterClient(32991)] = 160;
            // The higher-range argument rises by 18 here instead of the usual 9, yet the codes
            // still go 160 then 161. The table has no entry tied to the argument that was stepped
            // over.
            nameHandle[ToolbarType.UnregisterClient(41315)] = 161;
            nameHandle[ToolbarType.UnregisterClient(32949)] = 161;
            nameHandle[ToolbarType.UnregisterClient(41324)] = 162;
            nameHandle[ToolbarType.UnregisterClient(33015)] = 162;
            nameHandle[ToolbarType.UnregisterClient(41333)] = 163;
            nameHandle[ToolbarType.UnregisterClient(32972)] = 163;
            nameHandle[ToolbarType.UnregisterClient(41342)] = 164;
            nameHandle[ToolbarType.UnregisterClient(33004)] = 164;
            nameHandle[ToolbarType.UnregisterClient(41351)] = 165;
            nameHandle[ToolbarType.UnregisterClient(32429)] = 165;
            nameHandle[ToolbarType.UnregisterClient(41360)] = 166;
            nameHandle[ToolbarType.UnregisterClient(33028)] = 166;
            nameHandle[ToolbarType.UnregisterClient(41369)] = 167;
            nameHandle[ToolbarType.UnregisterClient(33100)] = 167;
            nameHandle[ToolbarType.UnregisterClient(41378)] = 168;
            nameHandle[ToolbarType.UnregisterClient(33045)] = 168;
            nameHandle[ToolbarType.UnregisterClient(41387)] = 169;
            nameHandle[ToolbarType.UnregisterClient(33058)] = 169;
            nameHandle[ToolbarType.UnregisterClient(41396)] = 170;
            nameHandle[ToolbarType.UnregisterClient(33081)] = 170;
            nameHandle[ToolbarType.UnregisterClient(41405)] = 171;
            nameHandle[ToolbarType.UnregisterClient(33168)] = 171;
            nameHandle[ToolbarType.UnregisterClient(41414)] = 172;
            nameHandle[ToolbarType.UnregisterClient(33113)] = 172;
            nameHandle[ToolbarType.UnregisterClient(41423)] = 173;
            nameHandle[ToolbarType.UnregisterClient(33126)] = 173;
            nameHandle[ToolbarType.UnregisterClient(41432)] = 174;
            nameHandle[ToolbarType.UnregisterClient(33149)] = 174;
            nameHandle[ToolbarType.UnregisterClient(41441)] = 175;
            nameHandle[ToolbarType.UnregisterClient(32655)] = 175;
            nameHandle[ToolbarType.UnregisterClient(41450)] = 176;
            nameHandle[ToolbarType.UnregisterClient(33181)] = 176;
            nameHandle[ToolbarType.UnregisterClient(41459)] = 177;
            nameHandle[ToolbarType.UnregisterClient(33249)] = 177;
            nameHandle[ToolbarType.UnregisterClient(41468)] = 178;
            nameHandle[ToolbarType.UnregisterClient(33194)] = 178;
            nameHandle[ToolbarType.UnregisterClient(41477)] = 179;
            nameHandle[ToolbarType.UnregisterClient(33207)] = 179;
            nameHandle[ToolbarType.UnregisterClient(41486)] = 180;
            nameHandle[ToolbarType.UnregisterClient(33262)] = 180;
            nameHandle[ToolbarType.UnregisterClient(41495)] = 181;
            nameHandle[ToolbarType.UnregisterClient(33230)] = 181;
            nameHandle[ToolbarType.UnregisterClient(41504)] = 182;
            nameHandle[ToolbarType.UnregisterClient(32873)] = 182;
            nameHandle[ToolbarType.UnregisterClient(41513)] = 183;
            nameHandle[ToolbarType.UnregisterClient(32470)] = 183;
            nameHandle[ToolbarType.UnregisterClient(41522)] = 184;
            nameHandle[ToolbarType.UnregisterClient(33343)] = 184;
            nameHandle[ToolbarType.UnregisterClient(41531)] = 185;
            nameHandle[ToolbarType.UnregisterClient(33288)] = 185;
            nameHandle[ToolbarType.UnregisterClient(41540)] = 186;
            nameHandle[ToolbarType.UnregisterClient(33301)] = 186;
            nameHandle[ToolbarType.UnregisterClient(41549)] = 187;
            nameHandle[ToolbarType.UnregisterClient(33324)] = 187;
            nameHandle[ToolbarType.UnregisterClient(41558)] = 188;
            nameHandle[ToolbarType.UnregisterClient(33356)] = 188;
            nameHandle[ToolbarType.UnregisterClient(41567)] = 189;
            nameHandle[ToolbarType.UnregisterClient(32696)] = 189;
            nameHandle[ToolbarType.UnregisterClient(41576)] = 190;
            nameHandle[ToolbarType.UnregisterClient(32566)] = 190;
            nameHandle[ToolbarType.UnregisterClient(41585)] = 191;
            nameHandle[ToolbarType.UnregisterClient(33456)] = 191;
            nameHandle[ToolbarType.UnregisterClient(41594)] = 192;
            nameHandle[ToolbarType.UnregisterClient(33401)] = 192;
            nameHandle[ToolbarType.UnregisterClient(41603)] = 193;
            nameHandle[ToolbarType.UnregisterClient(33414)] = 193;
            nameHandle[ToolbarType.UnregisterClient(41612)] = 194;
            nameHandle[ToolbarType.UnregisterClient(33480)] = 194;
            nameHandle[ToolbarType.UnregisterClient(41621)] = 195;
            nameHandle[ToolbarType.UnregisterClient(33437)] = 195;
            nameHandle[ToolbarType.UnregisterClient(41630)] = 196;
            nameHandle[ToolbarType.UnregisterClient(33469)] = 196;
            nameHandle[ToolbarType.UnregisterClient(41639)] = 197;
            nameHandle[ToolbarType.UnregisterClient(32513)] = 197;
            nameHandle[ToolbarType.UnregisterClient(41648)] = 198;
            nameHandle[ToolbarType.UnregisterClient(33493)] = 198;
            nameHandle[ToolbarType.UnregisterClient(41657)] = 199;
            nameHandle[ToolbarType.UnregisterClient(33565)] = 199;
            nameHandle[ToolbarType.UnregisterClient(41666)] = 200;
            nameHandle[ToolbarType.UnregisterClient(33510)] = 200;
            nameHandle[ToolbarType.UnregisterClient(41675)] = 201;
            nameHandle[ToolbarType.UnregisterClient(33523)] = 201;
            nameHandle[ToolbarType.UnregisterClient(41684)] = 202;
            nameHandle[ToolbarType.UnregisterClient(33546)] = 202;
            nameHandle[ToolbarType.UnregisterClient(41693)] = 203;
            nameHandle[ToolbarType.UnregisterClient(33633)] = 203;
            nameHandle[ToolbarType.UnregisterClient(41702)] = 204;
            nameHandle[ToolbarType.UnregisterClient(33578)] = 204;
            nameHandle[ToolbarType.UnregisterClient(41711)] = 205;
            nameHandle[ToolbarType.UnregisterClient(33591)] = 205;
            nameHandle[ToolbarType.UnregisterClient(41720)] = 206;
            nameHandle[ToolbarType.UnregisterClient(33614)] = 206;
            // Code 207 gets a single key from a lower-range argument. Pairs start again at 208,
            // whose higher-range argument, 41729, follows 41720 with the usual step of 9.
            nameHandle[ToolbarType.UnregisterClient(32866)] = 207;
            nameHandle[ToolbarType.UnregisterClient(41729)] = 208;
            nameHandle[ToolbarType.UnregisterClient(33646)] = 208;
            nameHandle[ToolbarType.UnregisterClient(41738)] = 209;
            nameHandle[ToolbarType.UnregisterClient(33714)] = 209;
            nameHandle[ToolbarType.UnregisterClient(41747)] = 210;
            nameHandle[ToolbarType.UnregisterClient(33659)] = 210;
            nameHandle[ToolbarType.UnregisterClient(41756)] = 211;
            nameHandle[ToolbarType.UnregisterClient(33672)] = 211;
            nameHandle[ToolbarType.UnregisterClient(41765)] = 212;
            nameHandle[ToolbarType.UnregisterClient(33727)] = 212;
            nameHandle[ToolbarType.UnregisterClient(41774)] = 213;
            nameHandle[ToolbarType.UnregisterClient(33695)] = 213;
            nameHandle[ToolbarType.UnregisterClient(41783)] = 214;
            nameHandle[ToolbarType.UnregisterClient(32728)] = 214;
            nameHandle[ToolbarType.UnregisterClient(41792)] = 215;
            nameHandle[ToolbarType.UnregisterClient(32548)] = 215;
            nameHandle[ToolbarType.UnregisterClient(41801)] = 216;
            nameHandle[ToolbarType.UnregisterClient(33808)] = 216;
            nameHandle[ToolbarType.UnregisterClient(41810)] = 217;
            nameHandle[ToolbarType.UnregisterClient(33753)] = 217;
            nameHandle[ToolbarType.UnregisterClient(41819)] = 218;
            nameHandle[ToolbarType.UnregisterClient(33766)] = 218;
            nameHandle[ToolbarType.UnregisterClient(41828)] = 219;
            nameHandle[ToolbarType.UnregisterClient(33789)] = 219;
            nameHandle[ToolbarType.UnregisterClient(41837)] = 220;
            nameHandle[ToolbarType.UnregisterClient(33821)] = 220;
            nameHandle[ToolbarType.UnregisterClient(41846)] = 221;
            nameHandle[ToolbarType.UnregisterClient(32773)] = 221;
            // The last entry is a single key for 222, the highest code in the table. Once this
            // runs, the finished codes span 0 to 222, except 128 and any code whose only key was
            // overwritten by a later repeat.
            nameHandle[ToolbarType.UnregisterClient(33834)] = 222;
        }

    }

#pragma warning restore 1591
}
