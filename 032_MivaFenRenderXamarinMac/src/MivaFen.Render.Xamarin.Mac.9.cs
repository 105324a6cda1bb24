/*
 * Builds a string-to-integer lookup table in the static field addressEnabled. ExtractSymbol
 * discards whatever dictionary the field held and puts a new, empty one in its place. It then
 * stores 224 entries in the order written: each key is the string that
 * AssemblyDesigner.QuoteXmlFile returns for an integer argument, and each value is that line's
 * position in the list, counting up from 0 to 223. Every store uses the indexer, so a key that
 * comes up again does not raise an error; the later value replaces the earlier one. Lookups in
 * addressEnabled see these entries only after ExtractSymbol has run.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.Mac
{
    internal partial class ContextEditor:DockingPaneAttribute
{
    /// <summary>
    /// The method is static, takes no arguments and returns nothing. Its only effect is to replace
    /// the field, so calling it again starts over. A new dictionary is built, and any entries that
    /// other code added to the previous instance are lost. Code that still holds a reference to the
    /// previous instance keeps reading that old instance.
    /// </summary>
    static void ExtractSymbol ()
    {
        // A fresh instance is used rather than the old one being cleared, so the table holds
        // exactly the assignments below. The default string comparer compares ordinally and is
        // case-sensitive, so keys that differ only in letter case become separate entries. Readers
        // that use the indexer on a key not present get a KeyNotFoundException; TryGetValue avoids
        // that.
        addressEnabled = new Dictionary<string, int> ();
        // The indexer setter adds the key if it is absent and overwrites the value if the key is
        // present. If QuoteXmlFile returns null, the setter throws ArgumentNullException. That
        // exception leaves addressEnabled holding the partly filled dictionary, because the field
        // was already assigned before the first store.
        addressEnabled [AssemblyDesigner.QuoteXmlFile (30922)] = 0;
        addressEnabled [AssemblyDesigner.QuoteXmlFile (30933)] = 1;
        // Values are not worked out from the arguments; each is simply the next integer in
        // sequence. Moving, inserting or deleting a line therefore shifts the meaning of every
        // code after it.
        addressEnabled [AssemblyDesigner.QuoteXmlFile (30946)] = 2;
        addressEnabled [AssemblyDesigner.QuoteXmlFile (30963)] = 3;
        addressEnabled [AssemblyDesigner.QuoteXmlFile (30984)] = 4;
        addressEnabled [AssemblyDesigner.QuoteXmlFile (30997)] = 5;
        addressEnabled [AssemblyDesigner.QuoteXmlFile (31012)] = 6;
        // The arguments are not in ascending order relative to the values. For example, 31807 is
        // given 7 and the next line gives 31052 the value 8. Sorting these lines by argument would
        // renumber the entries.
        addressEnabled [AssemblyDesigner.QuoteXmlFile (31807)] = 7;
        addressEnabled [AssemblyDesigner.QuoteXmlFile (31052)] = 8;
        addressEnabled [AssemblyDesigner.QuoteXmlFile (31071)] = 9;
        addressEnabled [AssemblyDesigner.QuoteXmlFile (31092)] = 10;
        addressEnabled [AssemblyDesigner.QuoteXmlFile (31109)] = 11;
        addressEnabled [AssemblyDesigner.QuoteXmlFile (31118)] = 12;
        // The argument 31129 first gets the value 13 here. It is passed again further down, where
        // it gets 140. If QuoteXmlFile returns equal strings for equal arguments, 140 is what
        // stays, and no key is left with 13.
        addressEnabled [AssemblyDesigner.QuoteXmlFile (31129)] = 13;
        addressEnabled [AssemblyDesigner.QuoteXmlFile (31142)] = 14;
        addressEnabled [AssemblyDesigner.QuoteXmlFile (31155)] = 15;
        addressEnabled [AssemblyDesigner.QuoteXmlFile (31166)] = 16;
        addressEnabled [AssemblyDesigner.QuoteXmlFile (31175)] = 17;
        addressEnabled [AssemblyDesigner.QuoteXmlFile (31182)] = 18;
        addressEnabled [AssemblyDesigner.QuoteXmlFile (31189)] = 19;
        addressEnabled [AssemblyDesigner.QuoteXmlFile (31200)] = 20;
        addressEnabled [AssemblyDesigner.QuoteXmlFile (31209)] = 21;
        addressEnabled [AssemblyDesigner.QuoteXmlFile (31218)] = 22;
        addressEnabled [AssemblyDesigner.QuoteXmlFile (31225)] = 23;
        addressEnabled [AssemblyDesigner.QuoteXmlFile (31236)] = 24;
        addressEnabled [AssemblyDesigner.QuoteXmlFile (31247)] = 25;
        addressEnabled [AssemblyDesigner.QuoteXmlFile (31256)] = 26;
        addressEnabled [AssemblyDesigner.QuoteXmlFile (31267)] = 27;
        addressEnabled [AssemblyDesigner.QuoteXmlFile (31286)] = 28;
        addressEnabled [AssemblyDesigner.QuoteXmlFile (31295)] = 29;
        addressEnabled [AssemblyDesigner.QuoteXmlFile (31306)] = 30;
        addressEnabled [AssemblyDesigner.QuoteXmlFile (31321)] = 31;
        addressEnabled [AssemblyDesigner.QuoteXmlFile (31338)] = 32;
        addressEnabled [AssemblyDesigner.QuoteXmlFile (31343)] = 33;
        addressEnabled [AssemblyDesigner.QuoteXmlFile (31346)] = 34;
        addressEnabled [AssemblyDesigner.QuoteXmlFile (31349)] = 35;
        addressEnabled [AssemblyDesigner.QuoteXmlFile (31352)] = 36;
        addressEnabled [AssemblyDesigner.QuoteXmlFile (31355)] = 37;
        addressEnabled [AssemblyDesigner.QuoteXmlFile (31358)] = 38;
        addressEnabled [AssemblyDesigner.QuoteXmlFile (31361)] = 39;
        // The small argument 166 follows the same rule as the larger ones. Its value, 40, comes
        // only from its place in the sequence.
        addressEnabled [AssemblyDesigner.QuoteXmlFile (166)] = 40;
        addressEnabled [AssemblyDesigner.QuoteXmlFile (31364)] = 41;
        addressEnabled [AssemblyDesigner.QuoteXmlFile (31367)] = 42;
        addressEnabled [AssemblyDesigner.QuoteXmlFile (31370)] = 43;
        addressEnabled [AssemblyDesigner.QuoteXmlFile (31373)] = 44;
        addressEnabled [AssemblyDesigner.QuoteXmlFile (31376)] = 45;
        addressEnabled [AssemblyDesigner.QuoteXmlFile (31379)] = 46;
        addressEnabled [AssemblyDesigner.QuoteXmlFile (31382)] = 47;
        addressEnabled [AssemblyDesigner.QuoteXmlFile (31385)] = 48;
        addressEnabled [AssemblyDesigner.QuoteXmlFile (31388)] = 49;
        addressEnabled [AssemblyDesigner.QuoteXmlFile (31391)] = 50;
        addressEnabled [AssemblyDesigner.QuoteXmlFile (31394)] = 51;
        addressEnabled [AssemblyDesigner.QuoteXmlFile (31397)] = 52;
        addressEnabled [AssemblyDesigner.QuoteXmlFile (31400)] = 53;
        // The argument 163 gets the value 54 by position, like its neighbours.
        addressEnabled [AssemblyDesigner.QuoteXmlFile (163)] = 54;
        addressEnabled [AssemblyDesigner.QuoteXmlFile (31403)] = 55;
        addressEnabled [AssemblyDesigner.QuoteXmlFile (31406)] = 56;
        addressEnabled [AssemblyDesigner.QuoteXmlFile (31409)] = 57;
        addressEnabled [AssemblyDesigner.QuoteXmlFile (31412)] = 58;
        addressEnabled [AssemblyDesigner.QuoteXmlFile (31415)] = 59;
        addressEnabled [AssemblyDesigner.QuoteXmlFile (31438)] = 60;
        addressEnabled [AssemblyDesigner.QuoteXmlFile (31457)] = 61;
        addressEnabled [AssemblyDesigner.QuoteXmlFile (31482)] = 62;
        addressEnabled [AssemblyDesigner.QuoteXmlFile (31505)] = 63;
        addressEnabled [AssemblyDesigner.QuoteXmlFile (32229)] = 64;
        addressEnabled [AssemblyDesigner.QuoteXmlFile (31545)] = 65;
        addressEnabled [AssemblyDesigner.QuoteXmlFile (31548)] = 66;
        addressEnabled [AssemblyDesigner.QuoteXmlFile (31551)] = 67;
        addressEnabled [AssemblyDesigner.QuoteXmlFile (31554)] = 68;
        addressEnabled [AssemblyDesigner.QuoteXmlFile (31557)] = 69;
        addressEnabled [AssemblyDesigner.QuoteXmlFile (31560)] = 70;
        addressEnabled [AssemblyDesigner.QuoteXmlFile (31563)] = 71;
        addressEnabled [AssemblyDesigner.QuoteXmlFile (31566)] = 72;
        addressEnabled [AssemblyDesigner.QuoteXmlFile (31569)] = 73;
        addressEnabled [AssemblyDesigner.QuoteXmlFile (31572)] = 74;
        addressEnabled [AssemblyDesigner.QuoteXmlFile (31575)] = 75;
        addressEnabled [AssemblyDesigner.QuoteXmlFile (31578)] = 76;
        addressEnabled [AssemblyDesigner.QuoteXmlFile (31581)] = 77;
        addressEnabled [AssemblyDesigner.QuoteXmlFile (31584)] = 78;
        addressEnabled [AssemblyDesigner.QuoteXmlFile (31587)] = 79;
        addressEnabled [AssemblyDesigner.QuoteXmlFile (31590)] = 80;
        addressEnabled [AssemblyDesigner.QuoteXmlFile (31593)] = 81;
        addressEnabled [AssemblyDesigner.QuoteXmlFile (31596)] = 82;
        addressEnabled [AssemblyDesigner.QuoteXmlFile (31599)] = 83;
        addressEnabled [AssemblyDesigner.QuoteXmlFile (31602)] = 84;
        addressEnabled [AssemblyDesigner.QuoteXmlFile (31605)] = 85;
        addressEnabled [AssemblyDesigner.QuoteXmlFile (31608)] = 86;
        addressEnabled [AssemblyDesigner.QuoteXmlFile (31611)] = 87;
        addressEnabled [AssemblyDesigner.QuoteXmlFile (31614)] = 88;
        addressEnabled [AssemblyDesigner.QuoteXmlFile (31617)] = 89;
        addressEnabled [AssemblyDesigner.QuoteXmlFile (31620)] = 90;
        addressEnabled [AssemblyDesigner.QuoteXmlFile (31623)] = 91;
        addressEnabled [AssemblyDesigner.QuoteXmlFile (31642)] = 92;
        addressEnabled [AssemblyDesigner.QuoteXmlFile (31649)] = 93;
        addressEnabled [AssemblyDesigner.QuoteXmlFile (31670)] = 94;
        // The argument 32041 is passed seven times, with the values 95, 97, 109, 111, 112, 117 and
        // 125. When the same argument yields equal strings, each later store overwrites the
        // earlier one, so the key ends up mapped to 125. Each of those other six values is written
        // only here, so no key keeps them afterwards.
        addressEnabled [AssemblyDesigner.QuoteXmlFile (32041)] = 95;
        addressEnabled [AssemblyDesigner.QuoteXmlFile (38015)] = 96;
        // This repeats the 32041 key set two entries earlier and moves its value from 95 to 97.
        // Later repeats move it again.
        addressEnabled [AssemblyDesigner.QuoteXmlFile (32041)] = 97;
        addressEnabled [AssemblyDesigner.QuoteXmlFile (32054)] = 98;
        addressEnabled [AssemblyDesigner.QuoteXmlFile (31762)] = 99;
        addressEnabled [AssemblyDesigner.QuoteXmlFile (32083)] = 100;
        addressEnabled [AssemblyDesigner.QuoteXmlFile (32164)] = 101;
        addressEnabled [AssemblyDesigner.QuoteXmlFile (31961)] = 102;
        addressEnabled [AssemblyDesigner.QuoteXmlFile (31974)] = 103;
        addressEnabled [AssemblyDesigner.QuoteXmlFile (32251)] = 104;
        addressEnabled [AssemblyDesigner.QuoteXmlFile (32181)] = 105;
        addressEnabled [AssemblyDesigner.QuoteXmlFile (33275)] = 106;
        addressEnabled [AssemblyDesigner.QuoteXmlFile (31882)] = 107;
        addressEnabled [AssemblyDesigner.QuoteXmlFile (32483)] = 108;
        // The 32041 key is overwritten again, here to 109. Only the last assignment in the list
        // decides what a lookup returns.
        addressEnabled [AssemblyDesigner.QuoteXmlFile (32041)] = 109;
        addressEnabled [AssemblyDesigner.QuoteXmlFile (33388)] = 110;
        addressEnabled [AssemblyDesigner.QuoteXmlFile (32041)] = 111;
        addressEnabled [AssemblyDesigner.QuoteXmlFile (32041)] = 112;
        addressEnabled [AssemblyDesigner.QuoteXmlFile (31526)] = 113;
        addressEnabled [AssemblyDesigner.QuoteXmlFile (31031)] = 114;
        addressEnabled [AssemblyDesigner.QuoteXmlFile (31830)] = 115;
        addressEnabled [AssemblyDesigner.QuoteXmlFile (32108)] = 116;
        // This is another overwrite of the 32041 key, to 117. Removing the final repeat would
        // leave this value in place.
        addressEnabled [AssemblyDesigner.QuoteXmlFile (32041)] = 117;
        addressEnabled [AssemblyDesigner.QuoteXmlFile (31948)] = 118;
        addressEnabled [AssemblyDesigner.QuoteXmlFile (32416)] = 119;
        addressEnabled [AssemblyDesigner.QuoteXmlFile (32272)] = 120;
        addressEnabled [AssemblyDesigner.QuoteXmlFile (32636)] = 121;
        addressEnabled [AssemblyDesigner.QuoteXmlFile (33740)] = 122;
        addressEnabled [AssemblyDesigner.QuoteXmlFile (31909)] = 123;
        addressEnabled [AssemblyDesigner.QuoteXmlFile (32561)] = 124;
        // This is the last store for the 32041 key. So, given equal strings for equal arguments, a
        // lookup of that key yields 125.
        addressEnabled [AssemblyDesigner.QuoteXmlFile (32041)] = 125;
        addressEnabled [AssemblyDesigner.QuoteXmlFile (33853)] = 126;
        addressEnabled [AssemblyDesigner.QuoteXmlFile (33369)] = 127;
        addressEnabled [AssemblyDesigner.QuoteXmlFile (31691)] = 128;
        addressEnabled [AssemblyDesigner.QuoteXmlFile (31712)] = 129;
        addressEnabled [AssemblyDesigner.QuoteXmlFile (31721)] = 130;
        addressEnabled [AssemblyDesigner.QuoteXmlFile (31790)] = 131;
        addressEnabled [AssemblyDesigner.QuoteXmlFile (31755)] = 132;
        addressEnabled [AssemblyDesigner.QuoteXmlFile (32741)] = 133;
        addressEnabled [AssemblyDesigner.QuoteXmlFile (31775)] = 134;
        addressEnabled [AssemblyDesigner.QuoteXmlFile (32326)] = 135;
        addressEnabled [AssemblyDesigner.QuoteXmlFile (32917)] = 136;
        addressEnabled [AssemblyDesigner.QuoteXmlFile (32434)] = 137;
        addressEnabled [AssemblyDesigner.QuoteXmlFile (31855)] = 138;
        addressEnabled [AssemblyDesigner.QuoteXmlFile (32610)] = 139;
        // This overwrites the 13 stored earlier for the argument 31129 with 140. Of those two
        // values, only 140 can come back from a lookup.
        addressEnabled [AssemblyDesigner.QuoteXmlFile (31129)] = 140;
        addressEnabled [AssemblyDesigner.QuoteXmlFile (32834)] = 141;
        addressEnabled [AssemblyDesigner.QuoteXmlFile (32283)] = 142;
        addressEnabled [AssemblyDesigner.QuoteXmlFile (32760)] = 143;
        addressEnabled [AssemblyDesigner.QuoteXmlFile (32677)] = 144;
        addressEnabled [AssemblyDesigner.QuoteXmlFile (32811)] = 145;
        addressEnabled [AssemblyDesigner.QuoteXmlFile (32890)] = 146;
        addressEnabled [AssemblyDesigner.QuoteXmlFile (32240)] = 147;
        addressEnabled [AssemblyDesigner.QuoteXmlFile (32631)] = 148;
        addressEnabled [AssemblyDesigner.QuoteXmlFile (32022)] = 149;
        addressEnabled [AssemblyDesigner.QuoteXmlFile (31993)] = 150;
        addressEnabled [AssemblyDesigner.QuoteXmlFile (32352)] = 151;
        addressEnabled [AssemblyDesigner.QuoteXmlFile (32587)] = 152;
        addressEnabled [AssemblyDesigner.QuoteXmlFile (32488)] = 153;
        addressEnabled [AssemblyDesigner.QuoteXmlFile (32135)] = 154;
        addressEnabled [AssemblyDesigner.QuoteXmlFile (32707)] = 155;
        addressEnabled [AssemblyDesigner.QuoteXmlFile (32662)] = 156;
        addressEnabled [AssemblyDesigner.QuoteXmlFile (32784)] = 157;
        addressEnabled [AssemblyDesigner.QuoteXmlFile (32204)] = 158;
        addressEnabled [AssemblyDesigner.QuoteXmlFile (32991)] = 159;
        addressEnabled [AssemblyDesigner.QuoteXmlFile (32936)] = 160;
        addressEnabled [AssemblyDesigner.QuoteXmlFile (32949)] = 161;
        addressEnabled [AssemblyDesigner.QuoteXmlFile (33015)] = 162;
        addressEnabled [AssemblyDesigner.QuoteXmlFile (32972)] = 163;
        addressEnabled [AssemblyDesigner.QuoteXmlFile (33004)] = 164;
        addressEnabled [AssemblyDesigner.QuoteXmlFile (32429)] = 165;
        addressEnabled [AssemblyDesigner.QuoteXmlFile (33028)] = 166;
        addressEnabled [AssemblyDesigner.QuoteXmlFile (33100)] = 167;
        addressEnabled [AssemblyDesigner.QuoteXmlFile (33045)] = 168;
        addressEnabled [AssemblyDesigner.QuoteXmlFile (33058)] = 169;
        addressEnabled [AssemblyDesigner.QuoteXmlFile (33081)] = 170;
        addressEnabled [AssemblyDesigner.QuoteXmlFile (33168)] = 171;
        addressEnabled [AssemblyDesigner.QuoteXmlFile (33113)] = 172;
        addressEnabled [AssemblyDesigner.QuoteXmlFile (33126)] = 173;
        addressEnabled [AssemblyDesigner.QuoteXmlFile (33149)] = 174;
        addressEnabled [AssemblyDesigner.QuoteXmlFile (32655)] = 175;
        addressEnabled [AssemblyDesigner.QuoteXmlFile (33181)] = 176;
        addressEnabled [AssemblyDesigner.QuoteXmlFile (33249)] = 177;
        addressEnabled [AssemblyDesigner.QuoteXmlFile (33194)] = 178;
        addressEnabled [AssemblyDesigner.QuoteXmlFile (33207)] = 179;
        addressEnabled [AssemblyDesigner.QuoteXmlFile (33262)] = 180;
        addressEnabled [AssemblyDesigner.QuoteXmlFile (33230)] = 181;
        addressEnabled [AssemblyDesigner.QuoteXmlFile (32873)] = 182;
        addressEnabled [AssemblyDesigner.QuoteXmlFile (32470)] = 183;
        addressEnabled [AssemblyDesigner.QuoteXmlFile (33343)] = 184;
        addressEnabled [AssemblyDesigner.QuoteXmlFile (33288)] = 185;
        addressEnabled [AssemblyDesigner.QuoteXmlFile (33301)] = 186;
        addressEnabled [AssemblyDesigner.QuoteXmlFile (33324)] = 187;
        addressEnabled [AssemblyDesigner.QuoteXmlFile (33356)] = 188;
        addressEnabled [AssemblyDesigner.QuoteXmlFile (32696)] = 189;
        addressEnabled [AssemblyDesigner.QuoteXmlFile (32566)] = 190;
        addressEnabled [AssemblyDesigner.QuoteXmlFile (33456)] = 191;
        addressEnabled [AssemblyDesigner.QuoteXmlFile (33401)] = 192;
        addressEnabled [AssemblyDesigner.QuoteXmlFile (33414)] = 193;
        addressEnabled [AssemblyDesigner.QuoteXmlFile (33480)] = 194;
        addressEnabled [AssemblyDesigner.QuoteXmlFile (33437)] = 195;
        addressEnabled [AssemblyDesigner.QuoteXmlFile (33469)] = 196;
        addressEnabled [AssemblyDesigner.QuoteXmlFile (32513)] = 197;
        addressEnabled [AssemblyDesigner.QuoteXmlFile (33493)] = 198;
        addressEnabled [AssemblyDesigner.QuoteXmlFile (33565)] = 199;
        addressEnabled [AssemblyDesigner.QuoteXmlFile (33510)] = 200;
        addressEnabled [AssemblyDesigner.QuoteXmlFile (33523)] = 201;
        addressEnabled [AssemblyDesigner.QuoteXmlFile (33546)] = 202;
        addressEnabled [AssemblyDesigner.QuoteXmlFile (33633)] = 203;
        addressEnabled [AssemblyDesigner.QuoteXmlFile (33578)] = 204;
        addressEnabled [AssemblyDesigner.QuoteXmlFile (33591)] = 205;
        addressEnabled [AssemblyDesigner.QuoteXmlFile (33614)] = 206;
        addressEnabled [AssemblyDesigner.QuoteXmlFile (32866)] = 207;
        addressEnabled [AssemblyDesigner.QuoteXmlFile (33646)] = 208;
        addressEnabled [AssemblyDesigner.QuoteXmlFile (33714)] = 209;
        addressEnabled [AssemblyDesigner.QuoteXmlFile (33659)] = 210;
        addressEnabled [AssemblyDesigner.QuoteXmlFile (33672)] = 211;
        addressEnabled [AssemblyDesigner.QuoteXmlFile (33727)] = 212;
        addressEnabled [AssemblyDesigner.QuoteXmlFile (33695)] = 213;
        addressEnabled [AssemblyDesigner.QuoteXmlFile (32728)] = 214;
        addressEnabled [AssemblyDesigner.QuoteXmlFile (32548)] = 215;
        addressEnabled [AssemblyDesigner.QuoteXmlFile (33808)] = 216;
        addressEnabled [AssemblyDesigner.QuoteXmlFile (33753)] = 217;
        addressEnabled [AssemblyDesigner.QuoteXmlFile (33766)] = 218;
        addressEnabled [AssemblyDesigner.QuoteXmlFile (33789)] = 219;
        addressEnabled [AssemblyDesigner.QuoteXmlFile (33821)] = 220;
        addressEnabled [AssemblyDesigner.QuoteXmlFile (32773)] = 221;
        addressEnabled [AssemblyDesigner.QuoteXmlFile (33834)] = 222;
        // After this store the values cover 0 through 223, each written once. Every lookup result
        // therefore falls in that range. If repeated arguments yield equal strings, the dictionary
        // holds at most 217 entries: the 224 stores minus six repeats of 32041 and one repeat of
        // 31129. There are fewer still if different arguments happen to produce the same string.
        addressEnabled [AssemblyDesigner.QuoteXmlFile (32855)] = 223;
    }
}
}
