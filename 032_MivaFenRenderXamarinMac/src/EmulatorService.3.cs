/*
 * Builds two static lookup tables, optionsToken and dataCollection, that map strings to integers.
 * Each table gets the same list of 223 pairs. In every pair, ServerLayout.CleanContext turns an
 * integer argument into the string key, and the value is the pair's position, 0 through 222.
 * DisableFunction fills optionsToken and UpdateStore fills dataCollection, and neither method
 * reads the other's table. Entries are written through the indexer, so a repeated key replaces its
 * earlier value instead of throwing. That makes the order of the lines, not only their contents,
 * decide what each finished table holds.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.Mac
{
    partial class EmulatorService
    : EmulatorEventArgs
    {
        /// <summary>
        /// Replaces optionsToken with a newly built table. It takes no input and returns nothing,
        /// so its only effect is the field assignment and the entries written into it. Calling it
        /// again throws away the previous dictionary and builds an equal one from scratch, as long
        /// as CleanContext gives the same string for the same argument each time. Code that kept a
        /// reference to the old dictionary still sees the old object, not the new one.
        /// </summary>
        static void DisableFunction()
        {
            // The dictionary is created without a comparer, so keys are matched by the default
            // string equality, which is ordinal and case-sensitive. Two keys that differ only in
            // letter case are separate entries. The field points at the new dictionary before any
            // entry is added. If a CleanContext call throws partway through, optionsToken is left
            // holding a table with only the entries written before the failure.
            optionsToken = new Dictionary<string, int>();
            // Each line makes one CleanContext call and stores its result as a key with a fixed
            // value. The value is the line's position in the list, counted from zero, and has no
            // arithmetic link to the argument. For example, argument 30922 gets 0 here and
            // argument 30933 gets 1 on the next line. If CleanContext ever returns null, the
            // indexer throws ArgumentNullException and filling stops at that line.
            optionsToken[ServerLayout.CleanContext(30922)] = 0;
            optionsToken[ServerLayout.CleanContext(30933)] = 1;
            optionsToken[ServerLayout.CleanContext(30946)] = 2;
            optionsToken[ServerLayout.CleanContext(30963)] = 3;
            optionsToken[ServerLayout.CleanContext(30984)] = 4;
            optionsToken[ServerLayout.CleanContext(30997)] = 5;
            optionsToken[ServerLayout.CleanContext(31012)] = 6;
            // The arguments rise steadily up to this point, but 31807 breaks that run. Its value
            // is still 7 because values follow line position, not argument size. Sorting these
            // lines by argument would therefore change which value each key gets.
            optionsToken[ServerLayout.CleanContext(31807)] = 7;
            optionsToken[ServerLayout.CleanContext(31052)] = 8;
            optionsToken[ServerLayout.CleanContext(31071)] = 9;
            optionsToken[ServerLayout.CleanContext(31092)] = 10;
            optionsToken[ServerLayout.CleanContext(31109)] = 11;
            optionsToken[ServerLayout.CleanContext(31118)] = 12;
            // This is the first of two writes using argument 31129. The value 13 stored here is
            // later overwritten with 140 further down. So after the method finishes, that key
            // holds 140, not 13, as long as both CleanContext calls return the same string.
            optionsToken[ServerLayout.CleanContext(31129)] = 13;
            optionsToken[ServerLayout.CleanContext(31142)] = 14;
            optionsToken[ServerLayout.CleanContext(31155)] = 15;
            optionsToken[ServerLayout.CleanContext(31166)] = 16;
            optionsToken[ServerLayout.CleanContext(31175)] = 17;
            optionsToken[ServerLayout.CleanContext(31182)] = 18;
            optionsToken[ServerLayout.CleanContext(31189)] = 19;
            optionsToken[ServerLayout.CleanContext(31200)] = 20;
            optionsToken[ServerLayout.CleanContext(31209)] = 21;
            optionsToken[ServerLayout.CleanContext(31218)] = 22;
            optionsToken[ServerLayout.CleanContext(31225)] = 23;
            optionsToken[ServerLayout.CleanContext(31236)] = 24;
            optionsToken[ServerLayout.CleanContext(31247)] = 25;
            optionsToken[ServerLayout.CleanContext(31256)] = 26;
            optionsToken[ServerLayout.CleanContext(31267)] = 27;
            optionsToken[ServerLayout.CleanContext(31286)] = 28;
            optionsToken[ServerLayout.CleanContext(31295)] = 29;
            optionsToken[ServerLayout.CleanContext(31306)] = 30;
            optionsToken[ServerLayout.CleanContext(31321)] = 31;
            optionsToken[ServerLayout.CleanContext(31338)] = 32;
            optionsToken[ServerLayout.CleanContext(31343)] = 33;
            optionsToken[ServerLayout.CleanContext(31346)] = 34;
            optionsToken[ServerLayout.CleanContext(31349)] = 35;
            optionsToken[ServerLayout.CleanContext(31352)] = 36;
            optionsToken[ServerLayout.CleanContext(31355)] = 37;
            optionsToken[ServerLayout.CleanContext(31358)] = 38;
            optionsToken[ServerLayout.CleanContext(31361)] = 39;
            // A small argument, 166, sits between arguments in the 31000s, yet its value is simply
            // the next position, 40. If it produced the same string as another key in this list,
            // the later of the two positions would win.
            optionsToken[ServerLayout.CleanContext(166)] = 40;
            optionsToken[ServerLayout.CleanContext(31364)] = 41;
            optionsToken[ServerLayout.CleanContext(31367)] = 42;
            optionsToken[ServerLayout.CleanContext(31370)] = 43;
            optionsToken[ServerLayout.CleanContext(31373)] = 44;
            optionsToken[ServerLayout.CleanContext(31376)] = 45;
            optionsToken[ServerLayout.CleanContext(31379)] = 46;
            optionsToken[ServerLayout.CleanContext(31382)] = 47;
            optionsToken[ServerLayout.CleanContext(31385)] = 48;
            optionsToken[ServerLayout.CleanContext(31388)] = 49;
            optionsToken[ServerLayout.CleanContext(31391)] = 50;
            optionsToken[ServerLayout.CleanContext(31394)] = 51;
            optionsToken[ServerLayout.CleanContext(31397)] = 52;
            optionsToken[ServerLayout.CleanContext(31400)] = 53;
            // The same applies to argument 163 and its value of 54. Its place in the list, not its
            // size, fixes its value.
            optionsToken[ServerLayout.CleanContext(163)] = 54;
            optionsToken[ServerLayout.CleanContext(31403)] = 55;
            optionsToken[ServerLayout.CleanContext(31406)] = 56;
            optionsToken[ServerLayout.CleanContext(31409)] = 57;
            optionsToken[ServerLayout.CleanContext(31412)] = 58;
            optionsToken[ServerLayout.CleanContext(31415)] = 59;
            optionsToken[ServerLayout.CleanContext(31438)] = 60;
            optionsToken[ServerLayout.CleanContext(31457)] = 61;
            optionsToken[ServerLayout.CleanContext(31482)] = 62;
            optionsToken[ServerLayout.CleanContext(31505)] = 63;
            optionsToken[ServerLayout.CleanContext(32229)] = 64;
            optionsToken[ServerLayout.CleanContext(31545)] = 65;
            optionsToken[ServerLayout.CleanContext(31548)] = 66;
            optionsToken[ServerLayout.CleanContext(31551)] = 67;
            optionsToken[ServerLayout.CleanContext(31554)] = 68;
            optionsToken[ServerLayout.CleanContext(31557)] = 69;
            optionsToken[ServerLayout.CleanContext(31560)] = 70;
            optionsToken[ServerLayout.CleanContext(31563)] = 71;
            optionsToken[ServerLayout.CleanContext(31566)] = 72;
            optionsToken[ServerLayout.CleanContext(31569)] = 73;
            optionsToken[ServerLayout.CleanContext(31572)] = 74;
            optionsToken[ServerLayout.CleanContext(31575)] = 75;
            optionsToken[ServerLayout.CleanContext(31578)] = 76;
            optionsToken[ServerLayout.CleanContext(31581)] = 77;
            optionsToken[ServerLayout.CleanContext(31584)] = 78;
            optionsToken[ServerLayout.CleanContext(31587)] = 79;
            optionsToken[ServerLayout.CleanContext(31590)] = 80;
            optionsToken[ServerLayout.CleanContext(31593)] = 81;
            optionsToken[ServerLayout.CleanContext(31596)] = 82;
            optionsToken[ServerLayout.CleanContext(31599)] = 83;
            optionsToken[ServerLayout.CleanContext(31602)] = 84;
            optionsToken[ServerLayout.CleanContext(31605)] = 85;
            optionsToken[ServerLayout.CleanContext(31608)] = 86;
            optionsToken[ServerLayout.CleanContext(31611)] = 87;
            optionsToken[ServerLayout.CleanContext(31614)] = 88;
            optionsToken[ServerLayout.CleanContext(31617)] = 89;
            optionsToken[ServerLayout.CleanContext(31620)] = 90;
            optionsToken[ServerLayout.CleanContext(31623)] = 91;
            optionsToken[ServerLayout.CleanContext(31642)] = 92;
            optionsToken[ServerLayout.CleanContext(31649)] = 93;
            optionsToken[ServerLayout.CleanContext(31670)] = 94;
            // This is the first of seven writes using argument 32041. They store 95, 97, 109, 111,
            // 112, 117 and 125, in that order. Each write replaces the one before, so only 125
            // survives. This assumes the calls agree on the returned string. The values 95, 97,
            // 109, 111, 112 and 117 are therefore not held by that key once the method returns.
            optionsToken[ServerLayout.CleanContext(32041)] = 95;
            // Argument 38015 falls between two writes of 32041 and gets its own value, 96. Only
            // the repeated key loses values, so 96 stays in the table under whatever string 38015
            // produces.
            optionsToken[ServerLayout.CleanContext(38015)] = 96;
            optionsToken[ServerLayout.CleanContext(32041)] = 97;
            optionsToken[ServerLayout.CleanContext(32054)] = 98;
            optionsToken[ServerLayout.CleanContext(31762)] = 99;
            optionsToken[ServerLayout.CleanContext(32083)] = 100;
            optionsToken[ServerLayout.CleanContext(32164)] = 101;
            optionsToken[ServerLayout.CleanContext(31961)] = 102;
            optionsToken[ServerLayout.CleanContext(31974)] = 103;
            optionsToken[ServerLayout.CleanContext(32251)] = 104;
            optionsToken[ServerLayout.CleanContext(32181)] = 105;
            optionsToken[ServerLayout.CleanContext(33275)] = 106;
            optionsToken[ServerLayout.CleanContext(31882)] = 107;
            optionsToken[ServerLayout.CleanContext(32483)] = 108;
            // This write of 32041 replaces the 97 set earlier with 109. The next two lines then
            // overwrite it again with 111 and 112, so this value is gone by the end of the method.
            optionsToken[ServerLayout.CleanContext(32041)] = 109;
            optionsToken[ServerLayout.CleanContext(33388)] = 110;
            optionsToken[ServerLayout.CleanContext(32041)] = 111;
            optionsToken[ServerLayout.CleanContext(32041)] = 112;
            optionsToken[ServerLayout.CleanContext(31526)] = 113;
            optionsToken[ServerLayout.CleanContext(31031)] = 114;
            optionsToken[ServerLayout.CleanContext(31830)] = 115;
            optionsToken[ServerLayout.CleanContext(32108)] = 116;
            optionsToken[ServerLayout.CleanContext(32041)] = 117;
            optionsToken[ServerLayout.CleanContext(31948)] = 118;
            optionsToken[ServerLayout.CleanContext(32416)] = 119;
            optionsToken[ServerLayout.CleanContext(32272)] = 120;
            optionsToken[ServerLayout.CleanContext(32636)] = 121;
            optionsToken[ServerLayout.CleanContext(33740)] = 122;
            optionsToken[ServerLayout.CleanContext(31909)] = 123;
            optionsToken[ServerLayout.CleanContext(32561)] = 124;
            // This is the last of the seven 32041 writes, so 125 is the value that key ends up
            // with. Moving this line above any earlier 32041 line would leave that earlier line's
            // value in place instead.
            optionsToken[ServerLayout.CleanContext(32041)] = 125;
            optionsToken[ServerLayout.CleanContext(33853)] = 126;
            optionsToken[ServerLayout.CleanContext(33369)] = 127;
            optionsToken[ServerLayout.CleanContext(31691)] = 128;
            optionsToken[ServerLayout.CleanContext(31712)] = 129;
            optionsToken[ServerLayout.CleanContext(31721)] = 130;
            optionsToken[ServerLayout.CleanContext(31790)] = 131;
            optionsToken[ServerLayout.CleanContext(31755)] = 132;
            optionsToken[ServerLayout.CleanContext(32741)] = 133;
            optionsToken[ServerLayout.CleanContext(31775)] = 134;
            optionsToken[ServerLayout.CleanContext(32326)] = 135;
            optionsToken[ServerLayout.CleanContext(32917)] = 136;
            optionsToken[ServerLayout.CleanContext(32434)] = 137;
            optionsToken[ServerLayout.CleanContext(31855)] = 138;
            optionsToken[ServerLayout.CleanContext(32610)] = 139;
            // This second write using 31129 replaces the 13 stored near the start of the list.
            // That key ends the method mapped to 140.
            optionsToken[ServerLayout.CleanContext(31129)] = 140;
            optionsToken[ServerLayout.CleanContext(32834)] = 141;
            optionsToken[ServerLayout.CleanContext(32283)] = 142;
            optionsToken[ServerLayout.CleanContext(32760)] = 143;
            optionsToken[ServerLayout.CleanContext(32677)] = 144;
            optionsToken[ServerLayout.CleanContext(32811)] = 145;
            optionsToken[ServerLayout.CleanContext(32890)] = 146;
            optionsToken[ServerLayout.CleanContext(32240)] = 147;
            optionsToken[ServerLayout.CleanContext(32631)] = 148;
            optionsToken[ServerLayout.CleanContext(32022)] = 149;
            optionsToken[ServerLayout.CleanContext(31993)] = 150;
            optionsToken[ServerLayout.CleanContext(32352)] = 151;
            optionsToken[ServerLayout.CleanContext(32587)] = 152;
            optionsToken[ServerLayout.CleanContext(32488)] = 153;
            optionsToken[ServerLayout.CleanContext(32135)] = 154;
            optionsToken[ServerLayout.CleanContext(32707)] = 155;
            optionsToken[ServerLayout.CleanContext(32662)] = 156;
            optionsToken[ServerLayout.CleanContext(32784)] = 157;
            optionsToken[ServerLayout.CleanContext(32204)] = 158;
            optionsToken[ServerLayout.CleanContext(32991)] = 159;
            optionsToken[ServerLayout.CleanContext(32936)] = 160;
            optionsToken[ServerLayout.CleanContext(32949)] = 161;
            optionsToken[ServerLayout.CleanContext(33015)] = 162;
            optionsToken[ServerLayout.CleanContext(32972)] = 163;
            optionsToken[ServerLayout.CleanContext(33004)] = 164;
            optionsToken[ServerLayout.CleanContext(32429)] = 165;
            optionsToken[ServerLayout.CleanContext(33028)] = 166;
            optionsToken[ServerLayout.CleanContext(33100)] = 167;
            optionsToken[ServerLayout.CleanContext(33045)] = 168;
            optionsToken[ServerLayout.CleanContext(33058)] = 169;
            optionsToken[ServerLayout.CleanContext(33081)] = 170;
            optionsToken[ServerLayout.CleanContext(33168)] = 171;
            optionsToken[ServerLayout.CleanContext(33113)] = 172;
            optionsToken[ServerLayout.CleanContext(33126)] = 173;
            optionsToken[ServerLayout.CleanContext(33149)] = 174;
            optionsToken[ServerLayout.CleanContext(32655)] = 175;
            optionsToken[ServerLayout.CleanContext(33181)] = 176;
            optionsToken[ServerLayout.CleanContext(33249)] = 177;
            optionsToken[ServerLayout.CleanContext(33194)] = 178;
            optionsToken[ServerLayout.CleanContext(33207)] = 179;
            optionsToken[ServerLayout.CleanContext(33262)] = 180;
            optionsToken[ServerLayout.CleanContext(33230)] = 181;
            optionsToken[ServerLayout.CleanContext(32873)] = 182;
            optionsToken[ServerLayout.CleanContext(32470)] = 183;
            optionsToken[ServerLayout.CleanContext(33343)] = 184;
            optionsToken[ServerLayout.CleanContext(33288)] = 185;
            optionsToken[ServerLayout.CleanContext(33301)] = 186;
            optionsToken[ServerLayout.CleanContext(33324)] = 187;
            optionsToken[ServerLayout.CleanContext(33356)] = 188;
            optionsToken[ServerLayout.CleanContext(32696)] = 189;
            optionsToken[ServerLayout.CleanContext(32566)] = 190;
            optionsToken[ServerLayout.CleanContext(33456)] = 191;
            optionsToken[ServerLayout.CleanContext(33401)] = 192;
            optionsToken[ServerLayout.CleanContext(33414)] = 193;
            optionsToken[ServerLayout.CleanContext(33480)] = 194;
            optionsToken[ServerLayout.CleanContext(33437)] = 195;
            optionsToken[ServerLayout.CleanContext(33469)] = 196;
            optionsToken[ServerLayout.CleanContext(32513)] = 197;
            optionsToken[ServerLayout.CleanContext(33493)] = 198;
            optionsToken[ServerLayout.CleanContext(33565)] = 199;
            optionsToken[ServerLayout.CleanContext(33510)] = 200;
            optionsToken[ServerLayout.CleanContext(33523)] = 201;
            optionsToken[ServerLayout.CleanContext(33546)] = 202;
            optionsToken[ServerLayout.CleanContext(33633)] = 203;
            optionsToken[ServerLayout.CleanContext(33578)] = 204;
            optionsToken[ServerLayout.CleanContext(33591)] = 205;
            optionsToken[ServerLayout.CleanContext(33614)] = 206;
            optionsToken[ServerLayout.CleanContext(32866)] = 207;
            optionsToken[ServerLayout.CleanContext(33646)] = 208;
            optionsToken[ServerLayout.CleanContext(33714)] = 209;
            optionsToken[ServerLayout.CleanContext(33659)] = 210;
            optionsToken[ServerLayout.CleanContext(33672)] = 211;
            optionsToken[ServerLayout.CleanContext(33727)] = 212;
            optionsToken[ServerLayout.CleanContext(33695)] = 213;
            optionsToken[ServerLayout.CleanContext(32728)] = 214;
            optionsToken[ServerLayout.CleanContext(32548)] = 215;
            optionsToken[ServerLayout.CleanContext(33808)] = 216;
            optionsToken[ServerLayout.CleanContext(33753)] = 217;
            optionsToken[ServerLayout.CleanContext(33766)] = 218;
            optionsToken[ServerLayout.CleanContext(33789)] = 219;
            optionsToken[ServerLayout.CleanContext(33821)] = 220;
            optionsToken[ServerLayout.CleanContext(32773)] = 221;
            // This is the final entry, at position 222, so the values written run from 0 to 222
            // with no gaps. Because of the overwrites, the finished table has fewer entries than
            // the 223 lines that write to it.
            optionsToken[ServerLayout.CleanContext(33834)] = 222;
        }
        /// <summary>
        /// Replaces dataCollection with a newly built table, following exactly the same steps as
        /// DisableFunction. It writes the same sequence of CleanContext arguments and values in the
        /// same order, so the same keys end up with the same final values. The two tables are
        /// separate dictionary objects, so a change to one never shows up in the other. They stay
        /// equal only if both lists are edited together.
        /// </summary>
        static void UpdateStore()
        {
            // This creates its own dictionary with the default ordinal, case-sensitive string
            // comparison. It does not share the object built for optionsToken. As in the other
            // method, the field is assigned before the entries are added. A CleanContext failure
            // partway through therefore leaves dataCollection holding only the entries written so
            // far.
            dataCollection = new Dictionary<string, int>();
            // Values here are also line positions counted from zero, not numbers derived from the
            // arguments. Argument 30922 gets 0, and each following line gets the next integer.
            dataCollection[ServerLayout.CleanContext(30922)] = 0;
            dataCollection[ServerLayout.CleanContext(30933)] = 1;
            dataCollection[ServerLayout.CleanContext(30946)] = 2;
            dataCollection[ServerLayout.CleanContext(30963)] = 3;
            dataCollection[ServerLayout.CleanContext(30984)] = 4;
            dataCollection[ServerLayout.CleanContext(30997)] = 5;
            dataCollection[ServerLayout.CleanContext(31012)] = 6;
            dataCollection[ServerLayout.CleanContext(31807)] = 7;
            dataCollection[ServerLayout.CleanContext(31052)] = 8;
            dataCollection[ServerLayout.CleanContext(31071)] = 9;
            dataCollection[ServerLayout.CleanContext(31092)] = 10;
            dataCollection[ServerLayout.CleanContext(31109)] = 11;
            dataCollection[ServerLayout.CleanContext(31118)] = 12;
            dataCollection[ServerLayout.CleanContext(31129)] = 13;
            dataCollection[ServerLayout.CleanContext(31142)] = 14;
            dataCollection[ServerLayout.CleanContext(31155)] = 15;
            dataCollection[ServerLayout.CleanContext(31166)] = 16;
            dataCollection[ServerLayout.CleanContext(31175)] = 17;
            dataCollection[ServerLayout.CleanContext(31182)] = 18;
            dataCollection[ServerLayout.CleanContext(31189)] = 19;
            dataCollection[ServerLayout.CleanContext(31200)] = 20;
            dataCollection[ServerLayout.CleanContext(31209)] = 21;
            dataCollection[ServerLayout.CleanContext(31218)] = 22;
            dataCollection[ServerLayout.CleanContext(31225)] = 23;
            dataCollection[ServerLayout.CleanContext(31236)] = 24;
            dataCollection[ServerLayout.CleanContext(31247)] = 25;
            dataCollection[ServerLayout.CleanContext(31256)] = 26;
            dataCollection[ServerLayout.CleanContext(31267)] = 27;
            dataCollection[ServerLayout.CleanContext(31286)] = 28;
            dataCollection[ServerLayout.CleanContext(31295)] = 29;
            dataCollection[ServerLayout.CleanContext(31306)] = 30;
            dataCollection[ServerLayout.CleanContext(31321)] = 31;
            dataCollection[ServerLayout.CleanContext(31338)] = 32;
            dataCollection[ServerLayout.CleanContext(31343)] = 33;
            dataCollection[ServerLayout.CleanContext(31346)] = 34;
            dataCollection[ServerLayout.CleanContext(31349)] = 35;
            dataCollection[ServerLayout.CleanContext(31352)] = 36;
            dataCollection[ServerLayout.CleanContext(31355)] = 37;
            dataCollection[ServerLayout.CleanContext(31358)] = 38;
            dataCollection[ServerLayout.CleanContext(31361)] = 39;
            dataCollection[ServerLayout.CleanContext(166)] = 40;
            dataCollection[ServerLayout.CleanContext(31364)] = 41;
            dataCollection[ServerLayout.CleanContext(31367)] = 42;
            dataCollection[ServerLayout.CleanContext(31370)] = 43;
            dataCollection[ServerLayout.CleanContext(31373)] = 44;
            dataCollection[ServerLayout.CleanContext(31376)] = 45;
            dataCollection[ServerLayout.CleanContext(31379)] = 46;
            dataCollection[ServerLayout.CleanContext(31382)] = 47;
            dataCollection[ServerLayout.CleanContext(31385)] = 48;
            dataCollection[ServerLayout.CleanContext(31388)] = 49;
            dataCollection[ServerLayout.CleanContext(31391)] = 50;
            dataCollection[ServerLayout.CleanContext(31394)] = 51;
            dataCollection[ServerLayout.CleanContext(31397)] = 52;
            dataCollection[ServerLayout.CleanContext(31400)] = 53;
            dataCollection[ServerLayout.CleanContext(163)] = 54;
            dataCollection[ServerLayout.CleanContext(31403)] = 55;
            dataCollection[ServerLayout.CleanContext(31406)] = 56;
            dataCollection[ServerLayout.CleanContext(31409)] = 57;
            dataCollection[ServerLayout.CleanContext(31412)] = 58;
            dataCollection[ServerLayout.CleanContext(31415)] = 59;
            dataCollection[ServerLayout.CleanContext(31438)] = 60;
            dataCollection[ServerLayout.CleanContext(31457)] = 61;
            dataCollection[ServerLayout.CleanContext(31482)] = 62;
            dataCollection[ServerLayout.CleanContext(31505)] = 63;
            dataCollection[ServerLayout.CleanContext(32229)] = 64;
            dataCollection[ServerLayout.CleanContext(31545)] = 65;
            dataCollection[ServerLayout.CleanContext(31548)] = 66;
            dataCollection[ServerLayout.CleanContext(31551)] = 67;
            dataCollection[ServerLayout.CleanContext(31554)] = 68;
            dataCollection[ServerLayout.CleanContext(31557)] = 69;
            dataCollection[ServerLayout.CleanContext(31560)] = 70;
            dataCollection[ServerLayout.CleanContext(31563)] = 71;
            dataCollection[ServerLayout.CleanContext(31566)] = 72;
            dataCollection[ServerLayout.CleanContext(31569)] = 73;
            dataCollection[ServerLayout.CleanContext(31572)] = 74;
            dataCollection[ServerLayout.CleanContext(31575)] = 75;
            dataCollection[ServerLayout.CleanContext(31578)] = 76;
            dataCollection[ServerLayout.CleanContext(31581)] = 77;
            dataCollection[ServerLayout.CleanContext(31584)] = 78;
            dataCollection[ServerLayout.CleanContext(31587)] = 79;
            dataCollection[ServerLayout.CleanContext(31590)] = 80;
            dataCollection[ServerLayout.CleanContext(31593)] = 81;
            dataCollection[ServerLayout.CleanContext(31596)] = 82;
            dataCollection[ServerLayout.CleanContext(31599)] = 83;
            dataCollection[ServerLayout.CleanContext(31602)] = 84;
            dataCollection[ServerLayout.CleanContext(31605)] = 85;
            dataCollection[ServerLayout.CleanContext(31608)] = 86;
            dataCollection[ServerLayout.CleanContext(31611)] = 87;
            dataCollection[ServerLayout.CleanContext(31614)] = 88;
            dataCollection[ServerLayout.CleanContext(31617)] = 89;
            dataCollection[ServerLayout.CleanContext(31620)] = 90;
            dataCollection[ServerLayout.CleanContext(31623)] = 91;
            dataCollection[ServerLayout.CleanContext(31642)] = 92;
            dataCollection[ServerLayout.CleanContext(31649)] = 93;
            dataCollection[ServerLayout.CleanContext(31670)] = 94;
            // This is the first of seven writes using argument 32041 in this table, and it stores
            // 95. Later lines overwrite it with 97, 109, 111, 112, 117 and finally 125. As long as
            // CleanContext returns the same string each time, only 125 remains for that key.
            dataCollection[ServerLayout.CleanContext(32041)] = 95;
            dataCollection[ServerLayout.CleanContext(38015)] = 96;
            dataCollection[ServerLayout.CleanContext(32041)] = 97;
            dataCollection[ServerLayout.CleanContext(32054)] = 98;
            dataCollection[ServerLayout.CleanContext(31762)] = 99;
            dataCollection[ServerLayout.CleanContext(32083)] = 100;
            dataCollection[ServerLayout.CleanContext(32164)] = 101;
            dataCollection[ServerLayout.CleanContext(31961)] = 102;
            dataCollection[ServerLayout.CleanContext(31974)] = 103;
            dataCollection[ServerLayout.CleanContext(32251)] = 104;
            dataCollection[ServerLayout.CleanContext(32181)] = 105;
            dataCollection[ServerLayout.CleanContext(33275)] = 106;
            dataCollection[ServerLayout.CleanContext(31882)] = 107;
            dataCollection[ServerLayout.CleanContext(32483)] = 108;
            dataCollection[ServerLayout.CleanContext(32041)] = 109;
            dataCollection[ServerLayout.CleanContext(33388)] = 110;
            dataCollection[ServerLayout.CleanContext(32041)] = 111;
            // This write of 32041 stores 112 and replaces the 111 from the line above. It is in
            // turn replaced by 117 and then 125 further down, so it has no effect on the finished
            // table.
            dataCollection[ServerLayout.CleanContext(32041)] = 112;
            dataCollection[ServerLayout.CleanContext(31526)] = 113;
            dataCollection[ServerLayout.CleanContext(31031)] = 114;
            dataCollection[ServerLayout.CleanContext(31830)] = 115;
            dataCollection[ServerLayout.CleanContext(32108)] = 116;
            dataCollection[ServerLayout.CleanContext(32041)] = 117;
            dataCollection[ServerLayout.CleanContext(31948)] = 118;
            dataCollection[ServerLayout.CleanContext(32416)] = 119;
            dataCollection[ServerLayout.CleanContext(32272)] = 120;
            dataCollection[ServerLayout.CleanContext(32636)] = 121;
            dataCollection[ServerLayout.CleanContext(33740)] = 122;
            dataCollection[ServerLayout.CleanContext(31909)] = 123;
            dataCollection[ServerLayout.CleanContext(32561)] = 124;
            // This last write using 32041 fixes that key at 125 in dataCollection, matching the
            // outcome in optionsToken.
            dataCollection[ServerLayout.CleanContext(32041)] = 125;
            dataCollection[ServerLayout.CleanContext(33853)] = 126;
            dataCollection[ServerLayout.CleanContext(33369)] = 127;
            dataCollection[ServerLayout.CleanContext(31691)] = 128;
            dataCollection[ServerLayout.CleanContext(31712)] = 129;
            dataCollection[ServerLayout.CleanContext(31721)] = 130;
            dataCollection[ServerLayout.CleanContext(31790)] = 131;
            dataCollection[ServerLayout.CleanContext(31755)] = 132;
            dataCollection[ServerLayout.CleanContext(32741)] = 133;
            dataCollection[ServerLayout.CleanContext(31775)] = 134;
            dataCollection[ServerLayout.CleanContext(32326)] = 135;
            dataCollection[ServerLayout.CleanContext(32917)] = 136;
            dataCollection[ServerLayout.CleanContext(32434)] = 137;
            dataCollection[ServerLayout.CleanContext(31855)] = 138;
            dataCollection[ServerLayout.CleanContext(32610)] = 139;
            // This second use of argument 31129 replaces the 13 written near the top. That key
            // ends up holding 140 in dataCollection, as it does in optionsToken.
            dataCollection[ServerLayout.CleanContext(31129)] = 140;
            dataCollection[ServerLayout.CleanContext(32834)] = 141;
            dataCollection[ServerLayout.CleanContext(32283)] = 142;
            dataCollection[ServerLayout.CleanContext(32760)] = 143;
            dataCollection[ServerLayout.CleanContext(32677)] = 144;
            dataCollection[ServerLayout.CleanContext(32811)] = 145;
            dataCollection[ServerLayout.CleanContext(32890)] = 146;
            dataCollection[ServerLayout.CleanContext(32240)] = 147;
            dataCollection[ServerLayout.CleanContext(32631)] = 148;
            dataCollection[ServerLayout.CleanContext(32022)] = 149;
            dataCollection[ServerLayout.CleanContext(31993)] = 150;
            dataCollection[ServerLayout.CleanContext(32352)] = 151;
            dataCollection[ServerLayout.CleanContext(32587)] = 152;
            dataCollection[ServerLayout.CleanContext(32488)] = 153;
            dataCollection[ServerLayout.CleanContext(32135)] = 154;
            dataCollection[ServerLayout.CleanContext(32707)] = 155;
            dataCollection[ServerLayout.CleanContext(32662)] = 156;
            dataCollection[ServerLayout.CleanContext(32784)] = 157;
            dataCollection[ServerLayout.CleanContext(32204)] = 158;
            dataCollection[ServerLayout.CleanContext(32991)] = 159;
            dataCollection[ServerLayout.CleanContext(32936)] = 160;
            dataCollection[ServerLayout.CleanContext(32949)] = 161;
            dataCollection[ServerLayout.CleanContext(33015)] = 162;
            dataCollection[ServerLayout.CleanContext(32972)] = 163;
            dataCollection[ServerLayout.CleanContext(33004)] = 164;
            dataCollection[ServerLayout.CleanContext(32429)] = 165;
            dataCollection[ServerLayout.CleanContext(33028)] = 166;
            dataCollection[ServerLayout.CleanContext(33100)] = 167;
            dataCollection[ServerLayout.CleanContext(33045)] = 168;
            dataCollection[ServerLayout.CleanContext(33058)] = 169;
            dataCollection[ServerLayout.CleanContext(33081)] = 170;
            dataCollection[ServerLayout.CleanContext(33168)] = 171;
            dataCollection[ServerLayout.CleanContext(33113)] = 172;
            dataCollection[ServerLayout.CleanContext(33126)] = 173;
            dataCollection[ServerLayout.CleanContext(33149)] = 174;
            dataCollection[ServerLayout.CleanContext(32655)] = 175;
            dataCollection[ServerLayout.CleanContext(33181)] = 176;
            dataCollection[ServerLayout.CleanContext(33249)] = 177;
            dataCollection[ServerLayout.CleanContext(33194)] = 178;
            dataCollection[ServerLayout.CleanContext(33207)] = 179;
            dataCollection[ServerLayout.CleanContext(33262)] = 180;
            dataCollection[ServerLayout.CleanContext(33230)] = 181;
            dataCollection[ServerLayout.CleanContext(32873)] = 182;
            dataCollection[ServerLayout.CleanContext(32470)] = 183;
            dataCollection[ServerLayout.CleanContext(33343)] = 184;
            dataCollection[ServerLayout.CleanContext(33288)] = 185;
            dataCollection[ServerLayout.CleanContext(33301)] = 186;
            dataCollection[ServerLayout.CleanContext(33324)] = 187;
            dataCollection[ServerLayout.CleanContext(33356)] = 188;
            dataCollection[ServerLayout.CleanContext(32696)] = 189;
            dataCollection[ServerLayout.CleanContext(32566)] = 190;
            dataCollection[ServerLayout.CleanContext(33456)] = 191;
            dataCollection[ServerLayout.CleanContext(33401)] = 192;
            dataCollection[ServerLayout.CleanContext(33414)] = 193;
            dataCollection[ServerLayout.CleanContext(33480)] = 194;
            dataCollection[ServerLayout.CleanContext(33437)] = 195;
            dataCollection[ServerLayout.CleanContext(33469)] = 196;
            dataCollection[ServerLayout.CleanContext(32513)] = 197;
            dataCollection[ServerLayout.CleanContext(33493)] = 198;
            dataCollection[ServerLayout.CleanContext(33565)] = 199;
            dataCollection[ServerLayout.CleanContext(33510)] = 200;
            dataCollection[ServerLayout.CleanContext(33523)] = 201;
            dataCollection[ServerLayout.CleanContext(33546)] = 202;
            dataCollection[ServerLayout.CleanContext(33633)] = 203;
            dataCollection[ServerLayout.CleanContext(33578)] = 204;
            dataCollection[ServerLayout.CleanContext(33591)] = 205;
            dataCollection[ServerLayout.CleanContext(33614)] = 206;
            dataCollection[ServerLayout.CleanContext(32866)] = 207;
            dataCollection[ServerLayout.CleanContext(33646)] = 208;
            dataCollection[ServerLayout.CleanContext(33714)] = 209;
            dataCollection[ServerLayout.CleanContext(33659)] = 210;
            dataCollection[ServerLayout.CleanContext(33672)] = 211;
            dataCollection[ServerLayout.CleanContext(33727)] = 212;
            dataCollection[ServerLayout.CleanContext(33695)] = 213;
            dataCollection[ServerLayout.CleanContext(32728)] = 214;
            dataCollection[ServerLayout.CleanContext(32548)] = 215;
            dataCollection[ServerLayout.CleanContext(33808)] = 216;
            dataCollection[ServerLayout.CleanContext(33753)] = 217;
            dataCollection[ServerLayout.CleanContext(33766)] = 218;
            dataCollection[ServerLayout.CleanContext(33789)] = 219;
            dataCollection[ServerLayout.CleanContext(33821)] = 220;
            dataCollection[ServerLayout.CleanContext(32773)] = 221;
            // This final write stores 222, completing the same 0-to-222 run of values as the other
            // table. After this line, dataCollection holds the same keys with the same final
            // values as optionsToken, as long as CleanContext returns the same string for the same
            // argument.
            dataCollection[ServerLayout.CleanContext(33834)] = 222;
        }
    }
}
