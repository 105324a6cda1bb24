/*
 * Builds a lookup table from strings to small integer codes and stores it in the shared static
 * field queryToken. It makes 223 assignments whose values run from 0 to 222 in source order. Each
 * key comes from calling AssistantSerializer.CopyClient with an integer argument, so the key text
 * itself never appears here. The table is rebuilt from nothing each time the method runs, and code
 * reading queryToken sees these entries only after the method has run.
 */
namespace MivaFen.Render.Xamarin.Android
{
    internal partial class TeltanexEditor : OptionsScope
    {
        /// <summary>
        /// Takes no input and returns nothing; its whole effect is the new value of queryToken.
        /// Being private and static, it can only be called from inside TeltanexEditor. A second
        /// call does not add to the table but replaces it, so any entries other code put into
        /// queryToken between calls are dropped.
        /// </summary>
        private static void CleanProject()
        {
            // A fresh Dictionary with the default string comparer, which compares ordinally and
            // case-sensitively, so two keys differing only in letter case stay separate entries.
            // The new instance replaces the field before any entry is added. Anyone still holding
            // a reference to the previous dictionary keeps its old contents unchanged.
            queryToken = new System.Collections.Generic.Dictionary<string, int>();
            // Entries use the indexer setter rather than Add. A key that is already present is
            // overwritten instead of raising an exception, so each key ends up with the last value
            // written to it in this sequence. A null key returned by CopyClient would throw
            // ArgumentNullException here, and the table would stay partly filled.
            queryToken[AssistantSerializer.CopyClient(30922)] = 0;
            queryToken[AssistantSerializer.CopyClient(30933)] = 1;
            queryToken[AssistantSerializer.CopyClient(30946)] = 2;
            queryToken[AssistantSerializer.CopyClient(30963)] = 3;
            queryToken[AssistantSerializer.CopyClient(30984)] = 4;
            queryToken[AssistantSerializer.CopyClient(30997)] = 5;
            queryToken[AssistantSerializer.CopyClient(31012)] = 6;
            // Arguments do not rise steadily: 31807 sits between 31012 and 31052. The stored code
            // follows the position of the line, not the size of the argument, so the string from
            // 31807 maps to 7.
            queryToken[AssistantSerializer.CopyClient(31807)] = 7;
            queryToken[AssistantSerializer.CopyClient(31052)] = 8;
            queryToken[AssistantSerializer.CopyClient(31071)] = 9;
            queryToken[AssistantSerializer.CopyClient(31092)] = 10;
            queryToken[AssistantSerializer.CopyClient(31109)] = 11;
            queryToken[AssistantSerializer.CopyClient(31118)] = 12;
            queryToken[AssistantSerializer.CopyClient(31129)] = 13;
            queryToken[AssistantSerializer.CopyClient(31142)] = 14;
            queryToken[AssistantSerializer.CopyClient(31155)] = 15;
            queryToken[AssistantSerializer.CopyClient(31166)] = 16;
            queryToken[AssistantSerializer.CopyClient(31175)] = 17;
            queryToken[AssistantSerializer.CopyClient(31182)] = 18;
            queryToken[AssistantSerializer.CopyClient(31189)] = 19;
            queryToken[AssistantSerializer.CopyClient(31200)] = 20;
            queryToken[AssistantSerializer.CopyClient(31209)] = 21;
            queryToken[AssistantSerializer.CopyClient(31218)] = 22;
            queryToken[AssistantSerializer.CopyClient(31225)] = 23;
            queryToken[AssistantSerializer.CopyClient(31236)] = 24;
            queryToken[AssistantSerializer.CopyClient(31247)] = 25;
            queryToken[AssistantSerializer.CopyClient(31256)] = 26;
            queryToken[AssistantSerializer.CopyClient(31267)] = 27;
            queryToken[AssistantSerializer.CopyClient(31286)] = 28;
            queryToken[AssistantSerializer.CopyClient(31295)] = 29;
            queryToken[AssistantSerializer.CopyClient(31306)] = 30;
            queryToken[AssistantSerializer.CopyClient(31321)] = 31;
            queryToken[AssistantSerializer.CopyClient(31338)] = 32;
            queryToken[AssistantSerializer.CopyClient(31343)] = 33;
            queryToken[AssistantSerializer.CopyClient(31346)] = 34;
            queryToken[AssistantSerializer.CopyClient(31349)] = 35;
            queryToken[AssistantSerializer.CopyClient(31352)] = 36;
            queryToken[AssistantSerializer.CopyClient(31355)] = 37;
            queryToken[AssistantSerializer.CopyClient(31358)] = 38;
            queryToken[AssistantSerializer.CopyClient(31361)] = 39;
            // Small arguments such as 166 here, and 163 a little further down, mix with the
            // five-digit ones. The value stored still depends only on position in the sequence, 40
            // in this case.
            queryToken[AssistantSerializer.CopyClient(166)] = 40;
            queryToken[AssistantSerializer.CopyClient(31364)] = 41;
            queryToken[AssistantSerializer.CopyClient(31367)] = 42;
            queryToken[AssistantSerializer.CopyClient(31370)] = 43;
            queryToken[AssistantSerializer.CopyClient(31373)] = 44;
            queryToken[AssistantSerializer.CopyClient(31376)] = 45;
            queryToken[AssistantSerializer.CopyClient(31379)] = 46;
            queryToken[AssistantSerializer.CopyClient(31382)] = 47;
            queryToken[AssistantSerializer.CopyClient(31385)] = 48;
            queryToken[AssistantSerializer.CopyClient(31388)] = 49;
            queryToken[AssistantSerializer.CopyClient(31391)] = 50;
            queryToken[AssistantSerializer.CopyClient(31394)] = 51;
            queryToken[AssistantSerializer.CopyClient(31397)] = 52;
            queryToken[AssistantSerializer.CopyClient(31400)] = 53;
            queryToken[AssistantSerializer.CopyClient(163)] = 54;
            queryToken[AssistantSerializer.CopyClient(31403)] = 55;
            queryToken[AssistantSerializer.CopyClient(31406)] = 56;
            queryToken[AssistantSerializer.CopyClient(31409)] = 57;
            queryToken[AssistantSerializer.CopyClient(31412)] = 58;
            queryToken[AssistantSerializer.CopyClient(31415)] = 59;
            queryToken[AssistantSerializer.CopyClient(31438)] = 60;
            queryToken[AssistantSerializer.CopyClient(31457)] = 61;
            queryToken[AssistantSerializer.CopyClient(31482)] = 62;
            queryToken[AssistantSerializer.CopyClient(31505)] = 63;
            // Another argument out of step with its neighbours (32229 between 31505 and 31545). It
            // gets the code 64 purely from its place in the list.
            queryToken[AssistantSerializer.CopyClient(32229)] = 64;
            queryToken[AssistantSerializer.CopyClient(31545)] = 65;
            queryToken[AssistantSerializer.CopyClient(31548)] = 66;
            queryToken[AssistantSerializer.CopyClient(31551)] = 67;
            queryToken[AssistantSerializer.CopyClient(31554)] = 68;
            queryToken[AssistantSerializer.CopyClient(31557)] = 69;
            queryToken[AssistantSerializer.CopyClient(31560)] = 70;
            queryToken[AssistantSerializer.CopyClient(31563)] = 71;
            queryToken[AssistantSerializer.CopyClient(31566)] = 72;
            queryToken[AssistantSerializer.CopyClient(31569)] = 73;
            queryToken[AssistantSerializer.CopyClient(31572)] = 74;
            queryToken[AssistantSerializer.CopyClient(31575)] = 75;
            queryToken[AssistantSerializer.CopyClient(31578)] = 76;
            queryToken[AssistantSerializer.CopyClient(31581)] = 77;
            queryToken[AssistantSerializer.CopyClient(31584)] = 78;
            queryToken[AssistantSerializer.CopyClient(31587)] = 79;
            queryToken[AssistantSerializer.CopyClient(31590)] = 80;
            queryToken[AssistantSerializer.CopyClient(31593)] = 81;
            queryToken[AssistantSerializer.CopyClient(31596)] = 82;
            queryToken[AssistantSerializer.CopyClient(31599)] = 83;
            queryToken[AssistantSerializer.CopyClient(31602)] = 84;
            queryToken[AssistantSerializer.CopyClient(31605)] = 85;
            queryToken[AssistantSerializer.CopyClient(31608)] = 86;
            queryToken[AssistantSerializer.CopyClient(31611)] = 87;
            queryToken[AssistantSerializer.CopyClient(31614)] = 88;
            queryToken[AssistantSerializer.CopyClient(31617)] = 89;
            queryToken[AssistantSerializer.CopyClient(31620)] = 90;
            queryToken[AssistantSerializer.CopyClient(31623)] = 91;
            queryToken[AssistantSerializer.CopyClient(31642)] = 92;
            queryToken[AssistantSerializer.CopyClient(31649)] = 93;
            queryToken[AssistantSerializer.CopyClient(31670)] = 94;
            // First use of argument 32041, assigned 95. The same argument is passed again for 97,
            // 109, 111, 112, 117 and 125. If CopyClient returns equal strings for an equal
            // argument, each later write replaces the earlier one, so the key ends up mapped to
            // 125.
            queryToken[AssistantSerializer.CopyClient(32041)] = 95;
            // When 32041 resolves to one key every time, the codes 95, 97, 109, 111, 112 and 117
            // belong to no key in the finished table. The stored values then do not form a
            // gap-free run from 0 to 222, and the entry count is smaller than the highest code
            // plus one.
            queryToken[AssistantSerializer.CopyClient(38015)] = 96;
            queryToken[AssistantSerializer.CopyClient(32041)] = 97;
            queryToken[AssistantSerializer.CopyClient(32054)] = 98;
            queryToken[AssistantSerializer.CopyClient(31762)] = 99;
            queryToken[AssistantSerializer.CopyClient(32083)] = 100;
            queryToken[AssistantSerializer.CopyClient(32164)] = 101;
            queryToken[AssistantSerializer.CopyClient(31961)] = 102;
            queryToken[AssistantSerializer.CopyClient(31974)] = 103;
            queryToken[AssistantSerializer.CopyClient(32251)] = 104;
            queryToken[AssistantSerializer.CopyClient(32181)] = 105;
            queryToken[AssistantSerializer.CopyClient(33275)] = 106;
            queryToken[AssistantSerializer.CopyClient(31882)] = 107;
            queryToken[AssistantSerializer.CopyClient(32483)] = 108;
            // The repeated 32041 lines make order matter. Moving any of them below the one that
            // writes 125 would change the code that key finally holds, even though no value here
            // is edited.
            queryToken[AssistantSerializer.CopyClient(32041)] = 109;
            queryToken[AssistantSerializer.CopyClient(33388)] = 110;
            queryToken[AssistantSerializer.CopyClient(32041)] = 111;
            queryToken[AssistantSerializer.CopyClient(32041)] = 112;
            queryToken[AssistantSerializer.CopyClient(31526)] = 113;
            queryToken[AssistantSerializer.CopyClient(31031)] = 114;
            queryToken[AssistantSerializer.CopyClient(31830)] = 115;
            queryToken[AssistantSerializer.CopyClient(32108)] = 116;
            queryToken[AssistantSerializer.CopyClient(32041)] = 117;
            queryToken[AssistantSerializer.CopyClient(31948)] = 118;
            queryToken[AssistantSerializer.CopyClient(32416)] = 119;
            queryToken[AssistantSerializer.CopyClient(32272)] = 120;
            queryToken[AssistantSerializer.CopyClient(32636)] = 121;
            queryToken[AssistantSerializer.CopyClient(33740)] = 122;
            queryToken[AssistantSerializer.CopyClient(31909)] = 123;
            queryToken[AssistantSerializer.CopyClient(32561)] = 124;
            // Last write for argument 32041. Under equal results for equal arguments, 125 is the
            // value lookups of that key return once the method has finished.
            queryToken[AssistantSerializer.CopyClient(32041)] = 125;
            queryToken[AssistantSerializer.CopyClient(33853)] = 126;
            queryToken[AssistantSerializer.CopyClient(33369)] = 127;
            queryToken[AssistantSerializer.CopyClient(31691)] = 128;
            queryToken[AssistantSerializer.CopyClient(31712)] = 129;
            queryToken[AssistantSerializer.CopyClient(31721)] = 130;
            queryToken[AssistantSerializer.CopyClient(31790)] = 131;
            queryToken[AssistantSerializer.CopyClient(31755)] = 132;
            queryToken[AssistantSerializer.CopyClient(32741)] = 133;
            queryToken[AssistantSerializer.CopyClient(31775)] = 134;
            queryToken[AssistantSerializer.CopyClient(32326)] = 135;
            queryToken[AssistantSerializer.CopyClient(32917)] = 136;
            queryToken[AssistantSerializer.CopyClient(32434)] = 137;
            queryToken[AssistantSerializer.CopyClient(31855)] = 138;
            queryToken[AssistantSerializer.CopyClient(32610)] = 139;
            // Argument 31129 was already used for 13 earlier in the list. Under the same
            // assumption, the key is rewritten from 13 to 140, leaving 13 with no key.
            queryToken[AssistantSerializer.CopyClient(31129)] = 140;
            queryToken[AssistantSerializer.CopyClient(32834)] = 141;
            queryToken[AssistantSerializer.CopyClient(32283)] = 142;
            queryToken[AssistantSerializer.CopyClient(32760)] = 143;
            queryToken[AssistantSerializer.CopyClient(32677)] = 144;
            queryToken[AssistantSerializer.CopyClient(32811)] = 145;
            queryToken[AssistantSerializer.CopyClient(32890)] = 146;
            queryToken[AssistantSerializer.CopyClient(32240)] = 147;
            queryToken[AssistantSerializer.CopyClient(32631)] = 148;
            queryToken[AssistantSerializer.CopyClient(32022)] = 149;
            queryToken[AssistantSerializer.CopyClient(31993)] = 150;
            queryToken[AssistantSerializer.CopyClient(32352)] = 151;
            queryToken[AssistantSerializer.CopyClient(32587)] = 152;
            queryToken[AssistantSerializer.CopyClient(32488)] = 153;
            queryToken[AssistantSerializer.CopyClient(32135)] = 154;
            queryToken[AssistantSerializer.CopyClient(32707)] = 155;
            queryToken[AssistantSerializer.CopyClient(32662)] = 156;
            queryToken[AssistantSerializer.CopyClient(32784)] = 157;
            queryToken[AssistantSerializer.CopyClient(32204)] = 158;
            queryToken[AssistantSerializer.CopyClient(32991)] = 159;
            queryToken[AssistantSerializer.CopyClient(32936)] = 160;
            queryToken[AssistantSerializer.CopyClient(32949)] = 161;
            queryToken[AssistantSerializer.CopyClient(33015)] = 162;
            queryToken[AssistantSerializer.CopyClient(32972)] = 163;
            queryToken[AssistantSerializer.CopyClient(33004)] = 164;
            // From here to the end the arguments move back and forth within the 32000 to 33000
            // range. No ordering of arguments is relied on; only each line's position fixes its
            // code.
            queryToken[AssistantSerializer.CopyClient(32429)] = 165;
            queryToken[AssistantSerializer.CopyClient(33028)] = 166;
            queryToken[AssistantSerializer.CopyClient(33100)] = 167;
            queryToken[AssistantSerializer.CopyClient(33045)] = 168;
            queryToken[AssistantSerializer.CopyClient(33058)] = 169;
            queryToken[AssistantSerializer.CopyClient(33081)] = 170;
            queryToken[AssistantSerializer.CopyClient(33168)] = 171;
            queryToken[AssistantSerializer.CopyClient(33113)] = 172;
            queryToken[AssistantSerializer.CopyClient(33126)] = 173;
            queryToken[AssistantSerializer.CopyClient(33149)] = 174;
            queryToken[AssistantSerializer.CopyClient(32655)] = 175;
            queryToken[AssistantSerializer.CopyClient(33181)] = 176;
            queryToken[AssistantSerializer.CopyClient(33249)] = 177;
            queryToken[AssistantSerializer.CopyClient(33194)] = 178;
            queryToken[AssistantSerializer.CopyClient(33207)] = 179;
            queryToken[AssistantSerializer.CopyClient(33262)] = 180;
            queryToken[AssistantSerializer.CopyClient(33230)] = 181;
            queryToken[AssistantSerializer.CopyClient(32873)] = 182;
            queryToken[AssistantSerializer.CopyClient(32470)] = 183;
            queryToken[AssistantSerializer.CopyClient(33343)] = 184;
            queryToken[AssistantSerializer.CopyClient(33288)] = 185;
            queryToken[AssistantSerializer.CopyClient(33301)] = 186;
            queryToken[AssistantSerializer.CopyClient(33324)] = 187;
            queryToken[AssistantSerializer.CopyClient(33356)] = 188;
            queryToken[AssistantSerializer.CopyClient(32696)] = 189;
            queryToken[AssistantSerializer.CopyClient(32566)] = 190;
            // Values keep rising by one per line regardless of the argument. Inserting a line
            // anywhere above would shift every later code by one, and any code that stored or
            // compared these numbers would then see different values.
            queryToken[AssistantSerializer.CopyClient(33456)] = 191;
            queryToken[AssistantSerializer.CopyClient(33401)] = 192;
            queryToken[AssistantSerializer.CopyClient(33414)] = 193;
            queryToken[AssistantSerializer.CopyClient(33480)] = 194;
            queryToken[AssistantSerializer.CopyClient(33437)] = 195;
            queryToken[AssistantSerializer.CopyClient(33469)] = 196;
            queryToken[AssistantSerializer.CopyClient(32513)] = 197;
            queryToken[AssistantSerializer.CopyClient(33493)] = 198;
            queryToken[AssistantSerializer.CopyClient(33565)] = 199;
            queryToken[AssistantSerializer.CopyClient(33510)] = 200;
            queryToken[AssistantSerializer.CopyClient(33523)] = 201;
            queryToken[AssistantSerializer.CopyClient(33546)] = 202;
            queryToken[AssistantSerializer.CopyClient(33633)] = 203;
            queryToken[AssistantSerializer.CopyClient(33578)] = 204;
            queryToken[AssistantSerializer.CopyClient(33591)] = 205;
            queryToken[AssistantSerializer.CopyClient(33614)] = 206;
            queryToken[AssistantSerializer.CopyClient(32866)] = 207;
            queryToken[AssistantSerializer.CopyClient(33646)] = 208;
            queryToken[AssistantSerializer.CopyClient(33714)] = 209;
            queryToken[AssistantSerializer.CopyClient(33659)] = 210;
            queryToken[AssistantSerializer.CopyClient(33672)] = 211;
            queryToken[AssistantSerializer.CopyClient(33727)] = 212;
            // Last entry; 222 is the highest code written. Removing the seven overwrites above
            // from the 223 assignments gives 216 keys, if equal arguments give equal strings. The
            // table holds fewer if distinct arguments also happen to yield equal strings, because
            // the later of those writes would win as well.
            queryToken[AssistantSerializer.CopyClient(33695)] = 213;
            queryToken[AssistantSerializer.CopyClient(32728)] = 214;
            queryToken[AssistantSerializer.CopyClient(32548)] = 215;
            queryToken[AssistantSerializer.CopyClient(33808)] = 216;
            queryToken[AssistantSerializer.CopyClient(33753)] = 217;
            queryToken[AssistantSerializer.CopyClient(33766)] = 218;
            queryToken[AssistantSerializer.CopyClient(33789)] = 219;
            queryToken[AssistantSerializer.CopyClient(33821)] = 220;
            queryToken[AssistantSerializer.CopyClient(32773)] = 221;
            queryToken[AssistantSerializer.CopyClient(33834)] = 222;
        }
    }
}
