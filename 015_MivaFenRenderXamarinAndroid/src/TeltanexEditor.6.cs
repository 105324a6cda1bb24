/*
 * Fills the shared static valuesMap so that strings produced by AssistantSerializer.CopyClient can
 * be turned into small integer codes. RemoveComponent discards the old dictionary and inserts one
 * entry per line, with values counting up from 0 to 223 in the order the lines appear. Each key
 * comes from CopyClient with its own integer argument, so that method must be usable whenever
 * RemoveComponent runs. Entries are written with the indexer, so a later line whose key equals an
 * earlier key replaces the earlier value instead of failing. Because of that, the dictionary holds
 * at most 224 entries, and the stored values can have gaps.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.Android
{
    internal partial class TeltanexEditor : OptionsScope
    {
        /// <summary>
        /// Each call rebuilds the mapping from scratch rather than adding to it. Code holding a
        /// reference to a dictionary from an earlier call keeps that object, which this method no
        /// longer changes after it assigns the new one. The method takes no input and returns
        /// nothing, so its only effect is the new contents of valuesMap.
        /// </summary>
        static void RemoveComponent()
        {
            // A new Dictionary<string, int> with no comparer uses the default string equality,
            // which is ordinal and case-sensitive. Two keys that differ only in letter case stay
            // separate entries. Any entries from an earlier call are gone once this assignment
            // runs.
            valuesMap = new Dictionary<string, int>();

            // The value of each entry is its position in this sequence, not anything derived from
            // the CopyClient argument. For example, CopyClient(30922) gets 0 and CopyClient(30933)
            // gets 1. A null key from CopyClient would make the indexer throw
            // ArgumentNullException and leave the map partly filled.
            valuesMap[AssistantSerializer.CopyClient(30922)] = 0;
            valuesMap[AssistantSerializer.CopyClient(30933)] = 1;
            valuesMap[AssistantSerializer.CopyClient(30946)] = 2;
            valuesMap[AssistantSerializer.CopyClient(30963)] = 3;
            valuesMap[AssistantSerializer.CopyClient(30984)] = 4;
            valuesMap[AssistantSerializer.CopyClient(30997)] = 5;
            valuesMap[AssistantSerializer.CopyClient(31012)] = 6;
            // The argument here, 31807, breaks the rising order of the arguments around it. The
            // value still follows line order, so it is 7. Reordering lines changes the codes even
            // when the set of keys stays the same.
            valuesMap[AssistantSerializer.CopyClient(31807)] = 7;
            valuesMap[AssistantSerializer.CopyClient(31052)] = 8;
            valuesMap[AssistantSerializer.CopyClient(31071)] = 9;
            valuesMap[AssistantSerializer.CopyClient(31092)] = 10;
            valuesMap[AssistantSerializer.CopyClient(31109)] = 11;
            valuesMap[AssistantSerializer.CopyClient(31118)] = 12;
            valuesMap[AssistantSerializer.CopyClient(31129)] = 13;
            valuesMap[AssistantSerializer.CopyClient(31142)] = 14;
            valuesMap[AssistantSerializer.CopyClient(31155)] = 15;
            valuesMap[AssistantSerializer.CopyClient(31166)] = 16;
            valuesMap[AssistantSerializer.CopyClient(31175)] = 17;
            valuesMap[AssistantSerializer.CopyClient(31182)] = 18;
            valuesMap[AssistantSerializer.CopyClient(31189)] = 19;
            valuesMap[AssistantSerializer.CopyClient(31200)] = 20;
            valuesMap[AssistantSerializer.CopyClient(31209)] = 21;
            valuesMap[AssistantSerializer.CopyClient(31218)] = 22;
            valuesMap[AssistantSerializer.CopyClient(31225)] = 23;
            valuesMap[AssistantSerializer.CopyClient(31236)] = 24;
            valuesMap[AssistantSerializer.CopyClient(31247)] = 25;
            valuesMap[AssistantSerializer.CopyClient(31256)] = 26;
            valuesMap[AssistantSerializer.CopyClient(31267)] = 27;
            valuesMap[AssistantSerializer.CopyClient(31286)] = 28;
            valuesMap[AssistantSerializer.CopyClient(31295)] = 29;
            valuesMap[AssistantSerializer.CopyClient(31306)] = 30;
            valuesMap[AssistantSerializer.CopyClient(31321)] = 31;
            valuesMap[AssistantSerializer.CopyClient(31338)] = 32;
            valuesMap[AssistantSerializer.CopyClient(31343)] = 33;
            valuesMap[AssistantSerializer.CopyClient(31346)] = 34;
            valuesMap[AssistantSerializer.CopyClient(31349)] = 35;
            valuesMap[AssistantSerializer.CopyClient(31352)] = 36;
            valuesMap[AssistantSerializer.CopyClient(31355)] = 37;
            valuesMap[AssistantSerializer.CopyClient(31358)] = 38;
            valuesMap[AssistantSerializer.CopyClient(31361)] = 39;
            // Small arguments such as 166 here and 163 further down follow the same rule as the
            // five-digit ones. The value comes from the line's position, giving 40 here.
            valuesMap[AssistantSerializer.CopyClient(166)] = 40;
            valuesMap[AssistantSerializer.CopyClient(31364)] = 41;
            valuesMap[AssistantSerializer.CopyClient(31367)] = 42;
            valuesMap[AssistantSerializer.CopyClient(31370)] = 43;
            valuesMap[AssistantSerializer.CopyClient(31373)] = 44;
            valuesMap[AssistantSerializer.CopyClient(31376)] = 45;
            valuesMap[AssistantSerializer.CopyClient(31379)] = 46;
            valuesMap[AssistantSerializer.CopyClient(31382)] = 47;
            valuesMap[AssistantSerializer.CopyClient(31385)] = 48;
            valuesMap[AssistantSerializer.CopyClient(31388)] = 49;
            valuesMap[AssistantSerializer.CopyClient(31391)] = 50;
            valuesMap[AssistantSerializer.CopyClient(31394)] = 51;
            valuesMap[AssistantSerializer.CopyClient(31397)] = 52;
            valuesMap[AssistantSerializer.CopyClient(31400)] = 53;
            valuesMap[AssistantSerializer.CopyClient(163)] = 54;
            valuesMap[AssistantSerializer.CopyClient(31403)] = 55;
            valuesMap[AssistantSerializer.CopyClient(31406)] = 56;
            valuesMap[AssistantSerializer.CopyClient(31409)] = 57;
            valuesMap[AssistantSerializer.CopyClient(31412)] = 58;
            valuesMap[AssistantSerializer.CopyClient(31415)] = 59;
            valuesMap[AssistantSerializer.CopyClient(31438)] = 60;
            valuesMap[AssistantSerializer.CopyClient(31457)] = 61;
            valuesMap[AssistantSerializer.CopyClient(31482)] = 62;
            valuesMap[AssistantSerializer.CopyClient(31505)] = 63;
            // The argument 32229 is out of sequence, but the value stays positional at 64. To add
            // a key without shifting existing codes, a new line has to go after the last one,
            // where it would get 224.
            valuesMap[AssistantSerializer.CopyClient(32229)] = 64;
            valuesMap[AssistantSerializer.CopyClient(31545)] = 65;
            valuesMap[AssistantSerializer.CopyClient(31548)] = 66;
            valuesMap[AssistantSerializer.CopyClient(31551)] = 67;
            valuesMap[AssistantSerializer.CopyClient(31554)] = 68;
            valuesMap[AssistantSerializer.CopyClient(31557)] = 69;
            valuesMap[AssistantSerializer.CopyClient(31560)] = 70;
            valuesMap[AssistantSerializer.CopyClient(31563)] = 71;
            valuesMap[AssistantSerializer.CopyClient(31566)] = 72;
            valuesMap[AssistantSerializer.CopyClient(31569)] = 73;
            valuesMap[AssistantSerializer.CopyClient(31572)] = 74;
            valuesMap[AssistantSerializer.CopyClient(31575)] = 75;
            valuesMap[AssistantSerializer.CopyClient(31578)] = 76;
            valuesMap[AssistantSerializer.CopyClient(31581)] = 77;
            valuesMap[AssistantSerializer.CopyClient(31584)] = 78;
            valuesMap[AssistantSerializer.CopyClient(31587)] = 79;
            valuesMap[AssistantSerializer.CopyClient(31590)] = 80;
            valuesMap[AssistantSerializer.CopyClient(31593)] = 81;
            valuesMap[AssistantSerializer.CopyClient(31596)] = 82;
            valuesMap[AssistantSerializer.CopyClient(31599)] = 83;
            valuesMap[AssistantSerializer.CopyClient(31602)] = 84;
            valuesMap[AssistantSerializer.CopyClient(31605)] = 85;
            valuesMap[AssistantSerializer.CopyClient(31608)] = 86;
            valuesMap[AssistantSerializer.CopyClient(31611)] = 87;
            valuesMap[AssistantSerializer.CopyClient(31614)] = 88;
            valuesMap[AssistantSerializer.CopyClient(31617)] = 89;
            valuesMap[AssistantSerializer.CopyClient(31620)] = 90;
            valuesMap[AssistantSerializer.CopyClient(31623)] = 91;
            // In this stretch the arguments stop rising steadily, and from here on values still
            // rise by exactly one per line. Keeping that pattern while editing makes a code easy
            // to trace back to its line.
            valuesMap[AssistantSerializer.CopyClient(31642)] = 92;
            valuesMap[AssistantSerializer.CopyClient(31649)] = 93;
            valuesMap[AssistantSerializer.CopyClient(31670)] = 94;
            // CopyClient(32041) is assigned seven times in this method, with the values 95, 97,
            // 109, 111, 112, 117 and 125. If equal arguments give equal strings, each later
            // assignment overwrites the earlier one through the indexer. After the method ends,
            // that key maps to 125, and 95, 97, 109, 111, 112 and 117 are held by no entry.
            valuesMap[AssistantSerializer.CopyClient(32041)] = 95;
            valuesMap[AssistantSerializer.CopyClient(38015)] = 96;
            // This second use of argument 32041 replaces the 95 set two lines above with 97. A
            // search of the values for 95 then finds nothing. A later repeat replaces this value
            // again.
            valuesMap[AssistantSerializer.CopyClient(32041)] = 97;
            valuesMap[AssistantSerializer.CopyClient(32054)] = 98;
            valuesMap[AssistantSerializer.CopyClient(31762)] = 99;
            valuesMap[AssistantSerializer.CopyClient(32083)] = 100;
            valuesMap[AssistantSerializer.CopyClient(32164)] = 101;
            valuesMap[AssistantSerializer.CopyClient(31961)] = 102;
            valuesMap[AssistantSerializer.CopyClient(31974)] = 103;
            valuesMap[AssistantSerializer.CopyClient(32251)] = 104;
            valuesMap[AssistantSerializer.CopyClient(32181)] = 105;
            valuesMap[AssistantSerializer.CopyClient(33275)] = 106;
            valuesMap[AssistantSerializer.CopyClient(31882)] = 107;
            valuesMap[AssistantSerializer.CopyClient(32483)] = 108;
            // Another repeat of argument 32041, together with the next two lines, moves the shared
            // key to 109, then 111, then 112. Only the last assignment for a key counts.
            valuesMap[AssistantSerializer.CopyClient(32041)] = 109;
            valuesMap[AssistantSerializer.CopyClient(33388)] = 110;
            valuesMap[AssistantSerializer.CopyClient(32041)] = 111;
            valuesMap[AssistantSerializer.CopyClient(32041)] = 112;
            valuesMap[AssistantSerializer.CopyClient(31526)] = 113;
            // Argument 31031 sits between 31012 and 31052 in number, but it is inserted here, so
            // its code is 114 rather than one near 7.
            valuesMap[AssistantSerializer.CopyClient(31031)] = 114;
            valuesMap[AssistantSerializer.CopyClient(31830)] = 115;
            valuesMap[AssistantSerializer.CopyClient(32108)] = 116;
            valuesMap[AssistantSerializer.CopyClient(32041)] = 117;
            valuesMap[AssistantSerializer.CopyClient(31948)] = 118;
            valuesMap[AssistantSerializer.CopyClient(32416)] = 119;
            valuesMap[AssistantSerializer.CopyClient(32272)] = 120;
            valuesMap[AssistantSerializer.CopyClient(32636)] = 121;
            valuesMap[AssistantSerializer.CopyClient(33740)] = 122;
            valuesMap[AssistantSerializer.CopyClient(31909)] = 123;
            valuesMap[AssistantSerializer.CopyClient(32561)] = 124;
            // This is the last use of argument 32041, so 125 is the value that key finally keeps.
            // Moving this line earlier would change which of the seven values survives.
            valuesMap[AssistantSerializer.CopyClient(32041)] = 125;
            valuesMap[AssistantSerializer.CopyClient(33853)] = 126;
            valuesMap[AssistantSerializer.CopyClient(33369)] = 127;
            valuesMap[AssistantSerializer.CopyClient(31691)] = 128;
            valuesMap[AssistantSerializer.CopyClient(31712)] = 129;
            valuesMap[AssistantSerializer.CopyClient(31721)] = 130;
            valuesMap[AssistantSerializer.CopyClient(31790)] = 131;
            valuesMap[AssistantSerializer.CopyClient(31755)] = 132;
            valuesMap[AssistantSerializer.CopyClient(32741)] = 133;
            valuesMap[AssistantSerializer.CopyClient(31775)] = 134;
            valuesMap[AssistantSerializer.CopyClient(32326)] = 135;
            valuesMap[AssistantSerializer.CopyClient(32917)] = 136;
            valuesMap[AssistantSerializer.CopyClient(32434)] = 137;
            valuesMap[AssistantSerializer.CopyClient(31855)] = 138;
            valuesMap[AssistantSerializer.CopyClient(32610)] = 139;
            // Argument 31129 was already used for value 13 near the top of the method. If it
            // yields the same string again, this line overwrites that entry with 140. The key then
            // maps to 140, and no entry holds 13.
            valuesMap[AssistantSerializer.CopyClient(31129)] = 140;
            valuesMap[AssistantSerializer.CopyClient(32834)] = 141;
            valuesMap[AssistantSerializer.CopyClient(32283)] = 142;
            valuesMap[AssistantSerializer.CopyClient(32760)] = 143;
            valuesMap[AssistantSerializer.CopyClient(32677)] = 144;
            valuesMap[AssistantSerializer.CopyClient(32811)] = 145;
            valuesMap[AssistantSerializer.CopyClient(32890)] = 146;
            valuesMap[AssistantSerializer.CopyClient(32240)] = 147;
            valuesMap[AssistantSerializer.CopyClient(32631)] = 148;
            valuesMap[AssistantSerializer.CopyClient(32022)] = 149;
            valuesMap[AssistantSerializer.CopyClient(31993)] = 150;
            valuesMap[AssistantSerializer.CopyClient(32352)] = 151;
            valuesMap[AssistantSerializer.CopyClient(32587)] = 152;
            valuesMap[AssistantSerializer.CopyClient(32488)] = 153;
            valuesMap[AssistantSerializer.CopyClient(32135)] = 154;
            valuesMap[AssistantSerializer.CopyClient(32707)] = 155;
            valuesMap[AssistantSerializer.CopyClient(32662)] = 156;
            valuesMap[AssistantSerializer.CopyClient(32784)] = 157;
            valuesMap[AssistantSerializer.CopyClient(32204)] = 158;
            // Unlike the early part of the method, the later arguments jump back and forth, for
            // example 32991 then 32936. Values keep rising by one per line regardless, so only
            // line order matters when tracing a code.
            valuesMap[AssistantSerializer.CopyClient(32991)] = 159;
            valuesMap[AssistantSerializer.CopyClient(32936)] = 160;
            valuesMap[AssistantSerializer.CopyClient(32949)] = 161;
            valuesMap[AssistantSerializer.CopyClient(33015)] = 162;
            valuesMap[AssistantSerializer.CopyClient(32972)] = 163;
            valuesMap[AssistantSerializer.CopyClient(33004)] = 164;
            valuesMap[AssistantSerializer.CopyClient(32429)] = 165;
            valuesMap[AssistantSerializer.CopyClient(33028)] = 166;
            valuesMap[AssistantSerializer.CopyClient(33100)] = 167;
            valuesMap[AssistantSerializer.CopyClient(33045)] = 168;
            valuesMap[AssistantSerializer.CopyClient(33058)] = 169;
            valuesMap[AssistantSerializer.CopyClient(33081)] = 170;
            valuesMap[AssistantSerializer.CopyClient(33168)] = 171;
            valuesMap[AssistantSerializer.CopyClient(33113)] = 172;
            valuesMap[AssistantSerializer.CopyClient(33126)] = 173;
            valuesMap[AssistantSerializer.CopyClient(33149)] = 174;
            valuesMap[AssistantSerializer.CopyClient(32655)] = 175;
            valuesMap[AssistantSerializer.CopyClient(33181)] = 176;
            valuesMap[AssistantSerializer.CopyClient(33249)] = 177;
            valuesMap[AssistantSerializer.CopyClient(33194)] = 178;
            valuesMap[AssistantSerializer.CopyClient(33207)] = 179;
            valuesMap[AssistantSerializer.CopyClient(33262)] = 180;
            valuesMap[AssistantSerializer.CopyClient(33230)] = 181;
            valuesMap[AssistantSerializer.CopyClient(32873)] = 182;
            valuesMap[AssistantSerializer.CopyClient(32470)] = 183;
            valuesMap[AssistantSerializer.CopyClient(33343)] = 184;
            valuesMap[AssistantSerializer.CopyClient(33288)] = 185;
            valuesMap[AssistantSerializer.CopyClient(33301)] = 186;
            valuesMap[AssistantSerializer.CopyClient(33324)] = 187;
            valuesMap[AssistantSerializer.CopyClient(33356)] = 188;
            valuesMap[AssistantSerializer.CopyClient(32696)] = 189;
            valuesMap[AssistantSerializer.CopyClient(32566)] = 190;
            valuesMap[AssistantSerializer.CopyClient(33456)] = 191;
            valuesMap[AssistantSerializer.CopyClient(33401)] = 192;
            valuesMap[AssistantSerializer.CopyClient(33414)] = 193;
            valuesMap[AssistantSerializer.CopyClient(33480)] = 194;
            valuesMap[AssistantSerializer.CopyClient(33437)] = 195;
            valuesMap[AssistantSerializer.CopyClient(33469)] = 196;
            // Arguments that appear once, such as 32513 here, keep their positional value. This
            // one is 197, because no later line reuses the argument.
            valuesMap[AssistantSerializer.CopyClient(32513)] = 197;
            valuesMap[AssistantSerializer.CopyClient(33493)] = 198;
            valuesMap[AssistantSerializer.CopyClient(33565)] = 199;
            valuesMap[AssistantSerializer.CopyClient(33510)] = 200;
            valuesMap[AssistantSerializer.CopyClient(33523)] = 201;
            valuesMap[AssistantSerializer.CopyClient(33546)] = 202;
            valuesMap[AssistantSerializer.CopyClient(33633)] = 203;
            valuesMap[AssistantSerializer.CopyClient(33578)] = 204;
            valuesMap[AssistantSerializer.CopyClient(33591)] = 205;
            valuesMap[AssistantSerializer.CopyClient(33614)] = 206;
            valuesMap[AssistantSerializer.CopyClient(32866)] = 207;
            valuesMap[AssistantSerializer.CopyClient(33646)] = 208;
            valuesMap[AssistantSerializer.CopyClient(33714)] = 209;
            valuesMap[AssistantSerializer.CopyClient(33659)] = 210;
            valuesMap[AssistantSerializer.CopyClient(33672)] = 211;
            valuesMap[AssistantSerializer.CopyClient(33727)] = 212;
            valuesMap[AssistantSerializer.CopyClient(33695)] = 213;
            valuesMap[AssistantSerializer.CopyClient(32728)] = 214;
            valuesMap[AssistantSerializer.CopyClient(32548)] = 215;
            valuesMap[AssistantSerializer.CopyClient(33808)] = 216;
            valuesMap[AssistantSerializer.CopyClient(33753)] = 217;
            valuesMap[AssistantSerializer.CopyClient(33766)] = 218;
            valuesMap[AssistantSerializer.CopyClient(33789)] = 219;
            valuesMap[AssistantSerializer.CopyClient(33821)] = 220;
            valuesMap[AssistantSerializer.CopyClient(32773)] = 221;
            valuesMap[AssistantSerializer.CopyClient(33834)] = 222;
            // This final line sets the largest value, 223, so values span 0 to 223. When equal
            // arguments give equal strings, the repeats of 32041 and 31129 remove seven entries,
            // leaving at most 217 keys. Different arguments that happen to produce the same string
            // would lower that count further.
            valuesMap[AssistantSerializer.CopyClient(32855)] = 223;
        }
    }
}
