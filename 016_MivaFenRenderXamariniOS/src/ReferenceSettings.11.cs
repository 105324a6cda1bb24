/*
 * Builds a static lookup table that maps strings, each produced by ToolbarService.NavigateProcess
 * from an integer argument, to consecutive integer positions from 0 through 222. OrderAspect
 * writes the table: it replaces the field with a fresh Dictionary and then stores 223 entries in a
 * fixed order, one per line. Each stored number comes from the line's place in that order, not
 * from its argument, so moving a line changes which position its key gets. Readers of
 * outputCollection get null until OrderAspect has run, and may see fewer than 223 keys when calls
 * yield equal strings.
 */
using System.Collections.Generic;
using UIKit;

namespace MivaFen.Render.Xamarin.iOS
{
	internal partial class ReferenceSettings : ResourceStack
	{
        /// <summary>
        /// Each key is a string returned by NavigateProcess, and each value is the position from 0
        /// to 222 that OrderAspect assigns to it. The static field has no initializer, so it stays
        /// null until OrderAspect runs, and a lookup before then throws a NullReferenceException
        /// rather than just missing the key. The dictionary is built without a comparer, so keys
        /// match by default ordinal, case-sensitive string equality, and two strings that differ
        /// only in case are separate entries.
        /// </summary>
        private static Dictionary<string, int> outputCollection;
        /// <summary>
        /// Takes no input and returns nothing; its whole effect is the table it leaves in
        /// outputCollection. Calling it again discards the earlier dictionary and rebuilds it from
        /// the same 223 calls, which gives an equal table as long as NavigateProcess returns the
        /// same string for the same argument. Each entry costs one NavigateProcess call plus one
        /// hash insert.
        /// </summary>
        private static void OrderAspect()
        {
            // The field is assigned before any entry is stored. If a NavigateProcess call throws,
            // or returns null so that the indexer throws ArgumentNullException, the method stops
            // at that line and the field keeps a partly filled table holding only the entries set
            // before it.
            outputCollection = new Dictionary<string, int>();
            // Entries are stored through the indexer setter, not Add, so a key that already exists
            // is overwritten instead of raising an exception. Example: if NavigateProcess(30922)
            // returns a string s, then after this line outputCollection[s] is 0, and it stays 0
            // unless a later line produces the same s.
            outputCollection[ToolbarService.NavigateProcess(30922)] = 0;
            outputCollection[ToolbarService.NavigateProcess(30933)] = 1;
            outputCollection[ToolbarService.NavigateProcess(30946)] = 2;
            outputCollection[ToolbarService.NavigateProcess(30963)] = 3;
            outputCollection[ToolbarService.NavigateProcess(30984)] = 4;
            outputCollection[ToolbarService.NavigateProcess(30997)] = 5;
            outputCollection[ToolbarService.NavigateProcess(31012)] = 6;
            outputCollection[ToolbarService.NavigateProcess(31807)] = 7;
            outputCollection[ToolbarService.NavigateProcess(31052)] = 8;
            outputCollection[ToolbarService.NavigateProcess(31071)] = 9;
            outputCollection[ToolbarService.NavigateProcess(31092)] = 10;
            outputCollection[ToolbarService.NavigateProcess(31109)] = 11;
            outputCollection[ToolbarService.NavigateProcess(31118)] = 12;
            outputCollection[ToolbarService.NavigateProcess(31129)] = 13;
            outputCollection[ToolbarService.NavigateProcess(31142)] = 14;
            outputCollection[ToolbarService.NavigateProcess(31155)] = 15;
            outputCollection[ToolbarService.NavigateProcess(31166)] = 16;
            outputCollection[ToolbarService.NavigateProcess(31175)] = 17;
            outputCollection[ToolbarService.NavigateProcess(31182)] = 18;
            outputCollection[ToolbarService.NavigateProcess(31189)] = 19;
            // Positions rise by exactly one per line, however the arguments move. Here 31200 sits
            // between 31189 and 31209, and its value is 20 simply because this is the twenty-first
            // assignment.
            outputCollection[ToolbarService.NavigateProcess(31200)] = 20;
            outputCollection[ToolbarService.NavigateProcess(31209)] = 21;
            outputCollection[ToolbarService.NavigateProcess(31218)] = 22;
            outputCollection[ToolbarService.NavigateProcess(31225)] = 23;
            outputCollection[ToolbarService.NavigateProcess(31236)] = 24;
            outputCollection[ToolbarService.NavigateProcess(31247)] = 25;
            outputCollection[ToolbarService.NavigateProcess(31256)] = 26;
            outputCollection[ToolbarService.NavigateProcess(31267)] = 27;
            outputCollection[ToolbarService.NavigateProcess(31286)] = 28;
            outputCollection[ToolbarService.NavigateProcess(31295)] = 29;
            outputCollection[ToolbarService.NavigateProcess(31306)] = 30;
            outputCollection[ToolbarService.NavigateProcess(31321)] = 31;
            outputCollection[ToolbarService.NavigateProcess(31338)] = 32;
            // From position 33 the arguments mostly climb in steps of 3, reaching 31623 at
            // position 91. The step has no effect on the stored values, which still follow line
            // order.
            outputCollection[ToolbarService.NavigateProcess(31343)] = 33;
            outputCollection[ToolbarService.NavigateProcess(31346)] = 34;
            outputCollection[ToolbarService.NavigateProcess(31349)] = 35;
            outputCollection[ToolbarService.NavigateProcess(31352)] = 36;
            outputCollection[ToolbarService.NavigateProcess(31355)] = 37;
            outputCollection[ToolbarService.NavigateProcess(31358)] = 38;
            outputCollection[ToolbarService.NavigateProcess(31361)] = 39;
            // The argument 166 lies far outside the surrounding run, yet this line is handled like
            // every other: whatever string it yields receives position 40.
            outputCollection[ToolbarService.NavigateProcess(166)] = 40;
            outputCollection[ToolbarService.NavigateProcess(31364)] = 41;
            outputCollection[ToolbarService.NavigateProcess(31367)] = 42;
            outputCollection[ToolbarService.NavigateProcess(31370)] = 43;
            outputCollection[ToolbarService.NavigateProcess(31373)] = 44;
            outputCollection[ToolbarService.NavigateProcess(31376)] = 45;
            outputCollection[ToolbarService.NavigateProcess(31379)] = 46;
            outputCollection[ToolbarService.NavigateProcess(31382)] = 47;
            outputCollection[ToolbarService.NavigateProcess(31385)] = 48;
            outputCollection[ToolbarService.NavigateProcess(31388)] = 49;
            outputCollection[ToolbarService.NavigateProcess(31391)] = 50;
            outputCollection[ToolbarService.NavigateProcess(31394)] = 51;
            outputCollection[ToolbarService.NavigateProcess(31397)] = 52;
            outputCollection[ToolbarService.NavigateProcess(31400)] = 53;
            // Same case as the line for position 40: the small argument 163 still gets the next
            // position in sequence, 54.
            outputCollection[ToolbarService.NavigateProcess(163)] = 54;
            outputCollection[ToolbarService.NavigateProcess(31403)] = 55;
            outputCollection[ToolbarService.NavigateProcess(31406)] = 56;
            outputCollection[ToolbarService.NavigateProcess(31409)] = 57;
            outputCollection[ToolbarService.NavigateProcess(31412)] = 58;
            outputCollection[ToolbarService.NavigateProcess(31415)] = 59;
            // For these few lines the gap between arguments widens beyond 3, and the step-3 run
            // resumes at 31545 for position 65. The values keep counting up by one throughout.
            outputCollection[ToolbarService.NavigateProcess(31438)] = 60;
            outputCollection[ToolbarService.NavigateProcess(31457)] = 61;
            outputCollection[ToolbarService.NavigateProcess(31482)] = 62;
            outputCollection[ToolbarService.NavigateProcess(31505)] = 63;
            outputCollection[ToolbarService.NavigateProcess(32229)] = 64;
            outputCollection[ToolbarService.NavigateProcess(31545)] = 65;
            outputCollection[ToolbarService.NavigateProcess(31548)] = 66;
            outputCollection[ToolbarService.NavigateProcess(31551)] = 67;
            outputCollection[ToolbarService.NavigateProcess(31554)] = 68;
            outputCollection[ToolbarService.NavigateProcess(31557)] = 69;
            outputCollection[ToolbarService.NavigateProcess(31560)] = 70;
            outputCollection[ToolbarService.NavigateProcess(31563)] = 71;
            outputCollection[ToolbarService.NavigateProcess(31566)] = 72;
            outputCollection[ToolbarService.NavigateProcess(31569)] = 73;
            outputCollection[ToolbarService.NavigateProcess(31572)] = 74;
            outputCollection[ToolbarService.NavigateProcess(31575)] = 75;
            outputCollection[ToolbarService.NavigateProcess(31578)] = 76;
            outputCollection[ToolbarService.NavigateProcess(31581)] = 77;
            outputCollection[ToolbarService.NavigateProcess(31584)] = 78;
            outputCollection[ToolbarService.NavigateProcess(31587)] = 79;
            outputCollection[ToolbarService.NavigateProcess(31590)] = 80;
            outputCollection[ToolbarService.NavigateProcess(31593)] = 81;
            outputCollection[ToolbarService.NavigateProcess(31596)] = 82;
            outputCollection[ToolbarService.NavigateProcess(31599)] = 83;
            outputCollection[ToolbarService.NavigateProcess(31602)] = 84;
            outputCollection[ToolbarService.NavigateProcess(31605)] = 85;
            outputCollection[ToolbarService.NavigateProcess(31608)] = 86;
            outputCollection[ToolbarService.NavigateProcess(31611)] = 87;
            outputCollection[ToolbarService.NavigateProcess(31614)] = 88;
            outputCollection[ToolbarService.NavigateProcess(31617)] = 89;
            outputCollection[ToolbarService.NavigateProcess(31620)] = 90;
            outputCollection[ToolbarService.NavigateProcess(31623)] = 91;
            outputCollection[ToolbarService.NavigateProcess(31642)] = 92;
            outputCollection[ToolbarService.NavigateProcess(31649)] = 93;
            outputCollection[ToolbarService.NavigateProcess(31670)] = 94;
            // The argument 32041 first appears here and recurs on the lines for positions 97, 109,
            // 111, 112, 117 and 125. If each of those calls returns the same string, each later
            // assignment overwrites the earlier one, so that key ends up holding 125 and the table
            // has six fewer keys than the 223 lines.
            outputCollection[ToolbarService.NavigateProcess(32041)] = 95;
            outputCollection[ToolbarService.NavigateProcess(38015)] = 96;
            // Second use of 32041: if the strings are equal, the 95 set two lines above is
            // replaced here by 97.
            outputCollection[ToolbarService.NavigateProcess(32041)] = 97;
            outputCollection[ToolbarService.NavigateProcess(32054)] = 98;
            outputCollection[ToolbarService.NavigateProcess(31762)] = 99;
            outputCollection[ToolbarService.NavigateProcess(32083)] = 100;
            outputCollection[ToolbarService.NavigateProcess(32164)] = 101;
            outputCollection[ToolbarService.NavigateProcess(31961)] = 102;
            outputCollection[ToolbarService.NavigateProcess(31974)] = 103;
            outputCollection[ToolbarService.NavigateProcess(32251)] = 104;
            outputCollection[ToolbarService.NavigateProcess(32181)] = 105;
            // From about position 95 onward the arguments follow no rising order. The method does
            // not depend on their order at all, only on each line's place in the sequence.
            outputCollection[ToolbarService.NavigateProcess(33275)] = 106;
            outputCollection[ToolbarService.NavigateProcess(31882)] = 107;
            outputCollection[ToolbarService.NavigateProcess(32483)] = 108;
            outputCollection[ToolbarService.NavigateProcess(32041)] = 109;
            outputCollection[ToolbarService.NavigateProcess(33388)] = 110;
            outputCollection[ToolbarService.NavigateProcess(32041)] = 111;
            // Two lines in a row use the same argument. If the strings are equal, the value for
            // that key moves from 111 to 112 and no other key changes in between.
            outputCollection[ToolbarService.NavigateProcess(32041)] = 112;
            outputCollection[ToolbarService.NavigateProcess(31526)] = 113;
            outputCollection[ToolbarService.NavigateProcess(31031)] = 114;
            outputCollection[ToolbarService.NavigateProcess(31830)] = 115;
            outputCollection[ToolbarService.NavigateProcess(32108)] = 116;
            outputCollection[ToolbarService.NavigateProcess(32041)] = 117;
            outputCollection[ToolbarService.NavigateProcess(31948)] = 118;
            outputCollection[ToolbarService.NavigateProcess(32416)] = 119;
            outputCollection[ToolbarService.NavigateProcess(32272)] = 120;
            outputCollection[ToolbarService.NavigateProcess(32636)] = 121;
            outputCollection[ToolbarService.NavigateProcess(33740)] = 122;
            outputCollection[ToolbarService.NavigateProcess(31909)] = 123;
            outputCollection[ToolbarService.NavigateProcess(32561)] = 124;
            // Last use of 32041, so if the calls agree, 125 is the value that key keeps. Moving or
            // deleting this line would change the position that key ends up with.
            outputCollection[ToolbarService.NavigateProcess(32041)] = 125;
            outputCollection[ToolbarService.NavigateProcess(33853)] = 126;
            outputCollection[ToolbarService.NavigateProcess(33369)] = 127;
            outputCollection[ToolbarService.NavigateProcess(31691)] = 128;
            outputCollection[ToolbarService.NavigateProcess(31712)] = 129;
            outputCollection[ToolbarService.NavigateProcess(31721)] = 130;
            outputCollection[ToolbarService.NavigateProcess(31790)] = 131;
            outputCollection[ToolbarService.NavigateProcess(31755)] = 132;
            outputCollection[ToolbarService.NavigateProcess(32741)] = 133;
            outputCollection[ToolbarService.NavigateProcess(31775)] = 134;
            outputCollection[ToolbarService.NavigateProcess(32326)] = 135;
            outputCollection[ToolbarService.NavigateProcess(32917)] = 136;
            outputCollection[ToolbarService.NavigateProcess(32434)] = 137;
            outputCollection[ToolbarService.NavigateProcess(31855)] = 138;
            outputCollection[ToolbarService.NavigateProcess(32610)] = 139;
            outputCollection[ToolbarService.NavigateProcess(32855)] = 140;
            outputCollection[ToolbarService.NavigateProcess(32834)] = 141;
            outputCollection[ToolbarService.NavigateProcess(32283)] = 142;
            outputCollection[ToolbarService.NavigateProcess(32760)] = 143;
            outputCollection[ToolbarService.NavigateProcess(32677)] = 144;
            outputCollection[ToolbarService.NavigateProcess(32811)] = 145;
            outputCollection[ToolbarService.NavigateProcess(32890)] = 146;
            outputCollection[ToolbarService.NavigateProcess(32240)] = 147;
            outputCollection[ToolbarService.NavigateProcess(32631)] = 148;
            outputCollection[ToolbarService.NavigateProcess(32022)] = 149;
            outputCollection[ToolbarService.NavigateProcess(31993)] = 150;
            outputCollection[ToolbarService.NavigateProcess(32352)] = 151;
            outputCollection[ToolbarService.NavigateProcess(32587)] = 152;
            outputCollection[ToolbarService.NavigateProcess(32488)] = 153;
            outputCollection[ToolbarService.NavigateProcess(32135)] = 154;
            outputCollection[ToolbarService.NavigateProcess(32707)] = 155;
            outputCollection[ToolbarService.NavigateProcess(32662)] = 156;
            outputCollection[ToolbarService.NavigateProcess(32784)] = 157;
            outputCollection[ToolbarService.NavigateProcess(32204)] = 158;
            outputCollection[ToolbarService.NavigateProcess(32991)] = 159;
            outputCollection[ToolbarService.NavigateProcess(32936)] = 160;
            outputCollection[ToolbarService.NavigateProcess(32949)] = 161;
            outputCollection[ToolbarService.NavigateProcess(33015)] = 162;
            outputCollection[ToolbarService.NavigateProcess(32972)] = 163;
            outputCollection[ToolbarService.NavigateProcess(33004)] = 164;
            outputCollection[ToolbarService.NavigateProcess(32429)] = 165;
            outputCollection[ToolbarService.NavigateProcess(33028)] = 166;
            outputCollection[ToolbarService.NavigateProcess(33100)] = 167;
            outputCollection[ToolbarService.NavigateProcess(33045)] = 168;
            outputCollection[ToolbarService.NavigateProcess(33058)] = 169;
            outputCollection[ToolbarService.NavigateProcess(33081)] = 170;
            outputCollection[ToolbarService.NavigateProcess(33168)] = 171;
            outputCollection[ToolbarService.NavigateProcess(33113)] = 172;
            outputCollection[ToolbarService.NavigateProcess(33126)] = 173;
            outputCollection[ToolbarService.NavigateProcess(33149)] = 174;
            outputCollection[ToolbarService.NavigateProcess(32655)] = 175;
            outputCollection[ToolbarService.NavigateProcess(33181)] = 176;
            // The overwrite rule applies to every line. Two different arguments that yield equal
            // strings would also collapse into one key that holds the later position, and that
            // case cannot be spotted just by comparing arguments.
            outputCollection[ToolbarService.NavigateProcess(33249)] = 177;
            outputCollection[ToolbarService.NavigateProcess(33194)] = 178;
            outputCollection[ToolbarService.NavigateProcess(33207)] = 179;
            outputCollection[ToolbarService.NavigateProcess(33262)] = 180;
            outputCollection[ToolbarService.NavigateProcess(33230)] = 181;
            outputCollection[ToolbarService.NavigateProcess(32873)] = 182;
            outputCollection[ToolbarService.NavigateProcess(32470)] = 183;
            outputCollection[ToolbarService.NavigateProcess(33343)] = 184;
            outputCollection[ToolbarService.NavigateProcess(33288)] = 185;
            outputCollection[ToolbarService.NavigateProcess(33301)] = 186;
            outputCollection[ToolbarService.NavigateProcess(33324)] = 187;
            outputCollection[ToolbarService.NavigateProcess(33356)] = 188;
            outputCollection[ToolbarService.NavigateProcess(32696)] = 189;
            outputCollection[ToolbarService.NavigateProcess(32566)] = 190;
            outputCollection[ToolbarService.NavigateProcess(33456)] = 191;
            outputCollection[ToolbarService.NavigateProcess(33401)] = 192;
            outputCollection[ToolbarService.NavigateProcess(33414)] = 193;
            outputCollection[ToolbarService.NavigateProcess(33480)] = 194;
            outputCollection[ToolbarService.NavigateProcess(33437)] = 195;
            outputCollection[ToolbarService.NavigateProcess(33469)] = 196;
            outputCollection[ToolbarService.NavigateProcess(32513)] = 197;
            outputCollection[ToolbarService.NavigateProcess(33493)] = 198;
            outputCollection[ToolbarService.NavigateProcess(33565)] = 199;
            outputCollection[ToolbarService.NavigateProcess(33510)] = 200;
            outputCollection[ToolbarService.NavigateProcess(33523)] = 201;
            outputCollection[ToolbarService.NavigateProcess(33546)] = 202;
            outputCollection[ToolbarService.NavigateProcess(33633)] = 203;
            outputCollection[ToolbarService.NavigateProcess(33578)] = 204;
            outputCollection[ToolbarService.NavigateProcess(33591)] = 205;
            outputCollection[ToolbarService.NavigateProcess(33614)] = 206;
            outputCollection[ToolbarService.NavigateProcess(32866)] = 207;
            outputCollection[ToolbarService.NavigateProcess(33646)] = 208;
            outputCollection[ToolbarService.NavigateProcess(33714)] = 209;
            outputCollection[ToolbarService.NavigateProcess(33659)] = 210;
            outputCollection[ToolbarService.NavigateProcess(33672)] = 211;
            outputCollection[ToolbarService.NavigateProcess(33727)] = 212;
            outputCollection[ToolbarService.NavigateProcess(33695)] = 213;
            outputCollection[ToolbarService.NavigateProcess(32728)] = 214;
            outputCollection[ToolbarService.NavigateProcess(32548)] = 215;
            outputCollection[ToolbarService.NavigateProcess(33808)] = 216;
            outputCollection[ToolbarService.NavigateProcess(33753)] = 217;
            outputCollection[ToolbarService.NavigateProcess(33766)] = 218;
            outputCollection[ToolbarService.NavigateProcess(33789)] = 219;
            outputCollection[ToolbarService.NavigateProcess(33821)] = 220;
            outputCollection[ToolbarService.NavigateProcess(32773)] = 221;
            // This final entry, position 222, closes the table. A key appended after it would take
            // 223, while one inserted anywhere earlier would require every later position to be
            // renumbered by hand to keep the values consecutive.
            outputCollection[ToolbarService.NavigateProcess(33834)] = 222;
        }
	}
}
