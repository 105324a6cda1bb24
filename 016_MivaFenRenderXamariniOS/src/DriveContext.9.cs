/*
 * Builds two static lookup tables that turn a string into a small integer position. Each table's
 * keys are the strings returned by XmlFileSet.ShowForm for a fixed list of integer arguments, and
 * its values run from 0 to 222 in the order the lines appear. HideToolbox fills logSet and
 * CheckBitmap fills firstQuery, using nearly the same argument list. Each method replaces its
 * field with a new dictionary and then fills it, so a call always rebuilds the table. Code that
 * reads a table must run one of these methods first, or it will see whatever the field held
 * before.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.iOS
{
    internal partial class DriveContext : RegistryCollection
    {
        /// <summary>
        /// Rebuilds logSet from scratch, so any entries from an earlier call are dropped rather
        /// than merged. The method takes no input and returns nothing; its only effect is the new
        /// dictionary left in the static field. Because it is private and static, the table belongs
        /// to the class, not to one instance, and every DriveContext shares it.
        /// </summary>
        private static void HideToolbox()
        {
            // The field is set to the empty dictionary before any entry is added. Code that reads
            // logSet while this method is still running sees a partly filled table, so finish the
            // fill before any lookup depends on it. The dictionary uses the default string
            // comparer, so keys match ordinally and case matters.
            logSet = new Dictionary<string, int>();
            // Each line stores the string from ShowForm as a key and the line's position as its
            // value. Writing through the indexer never throws on a key that is already present:
            // the later write simply replaces the earlier value. A null key from ShowForm would
            // make the indexer throw ArgumentNullException, which would leave the table partly
            // built.
            logSet[XmlFileSet.ShowForm(30922)] = 0;
            logSet[XmlFileSet.ShowForm(30933)] = 1;
            // Worked example: the key from ShowForm(30946) is stored with value 2. A later lookup
            // of that same string in logSet returns 2, unless a later line writes the same key
            // again.
            logSet[XmlFileSet.ShowForm(30946)] = 2;
            logSet[XmlFileSet.ShowForm(30963)] = 3;
            logSet[XmlFileSet.ShowForm(30984)] = 4;
            logSet[XmlFileSet.ShowForm(30997)] = 5;
            logSet[XmlFileSet.ShowForm(31012)] = 6;
            // The arguments mostly rise in step with the values, but not always. Here 31807 sits
            // at position 7 between 31012 and 31052. The value follows the line's position, not
            // the size of the argument, so moving a line changes the number its key maps to.
            logSet[XmlFileSet.ShowForm(31807)] = 7;
            logSet[XmlFileSet.ShowForm(31052)] = 8;
            logSet[XmlFileSet.ShowForm(31071)] = 9;
            logSet[XmlFileSet.ShowForm(31092)] = 10;
            logSet[XmlFileSet.ShowForm(31109)] = 11;
            logSet[XmlFileSet.ShowForm(31118)] = 12;
            logSet[XmlFileSet.ShowForm(31129)] = 13;
            logSet[XmlFileSet.ShowForm(31142)] = 14;
            logSet[XmlFileSet.ShowForm(31155)] = 15;
            logSet[XmlFileSet.ShowForm(31166)] = 16;
            logSet[XmlFileSet.ShowForm(31175)] = 17;
            logSet[XmlFileSet.ShowForm(31182)] = 18;
            logSet[XmlFileSet.ShowForm(31189)] = 19;
            logSet[XmlFileSet.ShowForm(31200)] = 20;
            logSet[XmlFileSet.ShowForm(31209)] = 21;
            logSet[XmlFileSet.ShowForm(31218)] = 22;
            logSet[XmlFileSet.ShowForm(31225)] = 23;
            logSet[XmlFileSet.ShowForm(31236)] = 24;
            logSet[XmlFileSet.ShowForm(31247)] = 25;
            logSet[XmlFileSet.ShowForm(31256)] = 26;
            logSet[XmlFileSet.ShowForm(31267)] = 27;
            logSet[XmlFileSet.ShowForm(31286)] = 28;
            logSet[XmlFileSet.ShowForm(31295)] = 29;
            logSet[XmlFileSet.ShowForm(31306)] = 30;
            logSet[XmlFileSet.ShowForm(31321)] = 31;
            logSet[XmlFileSet.ShowForm(31338)] = 32;
            logSet[XmlFileSet.ShowForm(31343)] = 33;
            logSet[XmlFileSet.ShowForm(31346)] = 34;
            logSet[XmlFileSet.ShowForm(31349)] = 35;
            logSet[XmlFileSet.ShowForm(31352)] = 36;
            logSet[XmlFileSet.ShowForm(31355)] = 37;
            logSet[XmlFileSet.ShowForm(31358)] = 38;
            logSet[XmlFileSet.ShowForm(31361)] = 39;
            // A much smaller argument, 166, appears in the middle of the list and gets value 40.
            // The value is still set by its position, so the break in the argument sequence does
            // not change the counting of values.
            logSet[XmlFileSet.ShowForm(166)] = 40;
            logSet[XmlFileSet.ShowForm(31364)] = 41;
            logSet[XmlFileSet.ShowForm(31367)] = 42;
            logSet[XmlFileSet.ShowForm(31370)] = 43;
            logSet[XmlFileSet.ShowForm(31373)] = 44;
            logSet[XmlFileSet.ShowForm(31376)] = 45;
            logSet[XmlFileSet.ShowForm(31379)] = 46;
            logSet[XmlFileSet.ShowForm(31382)] = 47;
            logSet[XmlFileSet.ShowForm(31385)] = 48;
            logSet[XmlFileSet.ShowForm(31388)] = 49;
            logSet[XmlFileSet.ShowForm(31391)] = 50;
            logSet[XmlFileSet.ShowForm(31394)] = 51;
            logSet[XmlFileSet.ShowForm(31397)] = 52;
            logSet[XmlFileSet.ShowForm(31400)] = 53;
            // The argument 163 gets value 54 in the same way. Positions 33 to 59 mostly step the
            // argument by 3, and this line is one of two breaks in that run.
            logSet[XmlFileSet.ShowForm(163)] = 54;
            logSet[XmlFileSet.ShowForm(31403)] = 55;
            logSet[XmlFileSet.ShowForm(31406)] = 56;
            logSet[XmlFileSet.ShowForm(31409)] = 57;
            logSet[XmlFileSet.ShowForm(31412)] = 58;
            logSet[XmlFileSet.ShowForm(31415)] = 59;
            logSet[XmlFileSet.ShowForm(31438)] = 60;
            logSet[XmlFileSet.ShowForm(31457)] = 61;
            logSet[XmlFileSet.ShowForm(31482)] = 62;
            logSet[XmlFileSet.ShowForm(31505)] = 63;
            // The argument 32229 is out of step with the 31505 and 31545 on either side of it. It
            // still takes value 64, so the values stay consecutive even where the arguments jump.
            logSet[XmlFileSet.ShowForm(32229)] = 64;
            logSet[XmlFileSet.ShowForm(31545)] = 65;
            logSet[XmlFileSet.ShowForm(31548)] = 66;
            logSet[XmlFileSet.ShowForm(31551)] = 67;
            logSet[XmlFileSet.ShowForm(31554)] = 68;
            logSet[XmlFileSet.ShowForm(31557)] = 69;
            logSet[XmlFileSet.ShowForm(31560)] = 70;
            logSet[XmlFileSet.ShowForm(31563)] = 71;
            logSet[XmlFileSet.ShowForm(31566)] = 72;
            logSet[XmlFileSet.ShowForm(31569)] = 73;
            logSet[XmlFileSet.ShowForm(31572)] = 74;
            logSet[XmlFileSet.ShowForm(31575)] = 75;
            logSet[XmlFileSet.ShowForm(31578)] = 76;
            logSet[XmlFileSet.ShowForm(31581)] = 77;
            logSet[XmlFileSet.ShowForm(31584)] = 78;
            logSet[XmlFileSet.ShowForm(31587)] = 79;
            logSet[XmlFileSet.ShowForm(31590)] = 80;
            logSet[XmlFileSet.ShowForm(31593)] = 81;
            logSet[XmlFileSet.ShowForm(31596)] = 82;
            logSet[XmlFileSet.ShowForm(31599)] = 83;
            logSet[XmlFileSet.ShowForm(31602)] = 84;
            logSet[XmlFileSet.ShowForm(31605)] = 85;
            logSet[XmlFileSet.ShowForm(31608)] = 86;
            logSet[XmlFileSet.ShowForm(31611)] = 87;
            logSet[XmlFileSet.ShowForm(31614)] = 88;
            logSet[XmlFileSet.ShowForm(31617)] = 89;
            logSet[XmlFileSet.ShowForm(31620)] = 90;
            logSet[XmlFileSet.ShowForm(31623)] = 91;
            logSet[XmlFileSet.ShowForm(31642)] = 92;
            logSet[XmlFileSet.ShowForm(31649)] = 93;
            logSet[XmlFileSet.ShowForm(31670)] = 94;
            // ShowForm(32041) is first stored here with value 95. The same argument comes back at
            // positions 97, 109, 111, 112, 117 and 125. If ShowForm returns the same string for
            // the same argument, each repeat overwrites this entry, and the key ends up with value
            // 125.
            logSet[XmlFileSet.ShowForm(32041)] = 95;
            // The argument 38015 is the largest in the list and gets value 96. Nothing depends on
            // the arguments being sorted; only the pairing of key and position matters to a
            // lookup.
            logSet[XmlFileSet.ShowForm(38015)] = 96;
            // This is a repeat of the argument used two lines above. Under indexer semantics it
            // replaces value 95 with 97 for that key. The values 95 and 96 still belong to their
            // lines, but no key is left holding 95 if the strings are equal.
            logSet[XmlFileSet.ShowForm(32041)] = 97;
            logSet[XmlFileSet.ShowForm(32054)] = 98;
            logSet[XmlFileSet.ShowForm(31762)] = 99;
            logSet[XmlFileSet.ShowForm(32083)] = 100;
            logSet[XmlFileSet.ShowForm(32164)] = 101;
            logSet[XmlFileSet.ShowForm(31961)] = 102;
            logSet[XmlFileSet.ShowForm(31974)] = 103;
            logSet[XmlFileSet.ShowForm(32251)] = 104;
            logSet[XmlFileSet.ShowForm(32181)] = 105;
            logSet[XmlFileSet.ShowForm(33275)] = 106;
            logSet[XmlFileSet.ShowForm(31882)] = 107;
            logSet[XmlFileSet.ShowForm(32483)] = 108;
            // This is a further write with argument 32041. Each repeat moves that key's value
            // forward: 97, then 109 here, then 111 and 112 just below.
            logSet[XmlFileSet.ShowForm(32041)] = 109;
            logSet[XmlFileSet.ShowForm(33388)] = 110;
            logSet[XmlFileSet.ShowForm(32041)] = 111;
            logSet[XmlFileSet.ShowForm(32041)] = 112;
            logSet[XmlFileSet.ShowForm(31526)] = 113;
            logSet[XmlFileSet.ShowForm(31031)] = 114;
            logSet[XmlFileSet.ShowForm(31830)] = 115;
            logSet[XmlFileSet.ShowForm(32108)] = 116;
            // This is the last repeat of argument 32041 in logSet. If the strings are equal, this
            // is the value a lookup finally returns for that key. Removing or reordering any of
            // the repeats would change which value survives.
            logSet[XmlFileSet.ShowForm(32041)] = 117;
            logSet[XmlFileSet.ShowForm(31948)] = 118;
            logSet[XmlFileSet.ShowForm(32416)] = 119;
            logSet[XmlFileSet.ShowForm(32272)] = 120;
            logSet[XmlFileSet.ShowForm(32636)] = 121;
            logSet[XmlFileSet.ShowForm(33740)] = 122;
            logSet[XmlFileSet.ShowForm(31909)] = 123;
            logSet[XmlFileSet.ShowForm(32561)] = 124;
            logSet[XmlFileSet.ShowForm(32041)] = 125;
            logSet[XmlFileSet.ShowForm(33853)] = 126;
            logSet[XmlFileSet.ShowForm(33369)] = 127;
            // From here the list continues with the same one-argument-per-position pattern up to
            // 222. Each value is unique per line, but the table can hold fewer than 223 distinct
            // keys wherever two lines produce equal strings.
            logSet[XmlFileSet.ShowForm(31691)] = 128;
            logSet[XmlFileSet.ShowForm(31712)] = 129;
            logSet[XmlFileSet.ShowForm(31721)] = 130;
            logSet[XmlFileSet.ShowForm(31790)] = 131;
            logSet[XmlFileSet.ShowForm(31755)] = 132;
            logSet[XmlFileSet.ShowForm(32741)] = 133;
            logSet[XmlFileSet.ShowForm(31775)] = 134;
            logSet[XmlFileSet.ShowForm(32326)] = 135;
            logSet[XmlFileSet.ShowForm(32917)] = 136;
            logSet[XmlFileSet.ShowForm(32434)] = 137;
            logSet[XmlFileSet.ShowForm(31855)] = 138;
            logSet[XmlFileSet.ShowForm(32610)] = 139;
            // At position 140 logSet uses argument 32855. CheckBitmap puts a different argument at
            // this position, so the two tables disagree on which key maps to 140.
            logSet[XmlFileSet.ShowForm(32855)] = 140;
            logSet[XmlFileSet.ShowForm(32834)] = 141;
            logSet[XmlFileSet.ShowForm(32283)] = 142;
            logSet[XmlFileSet.ShowForm(32760)] = 143;
            logSet[XmlFileSet.ShowForm(32677)] = 144;
            logSet[XmlFileSet.ShowForm(32811)] = 145;
            logSet[XmlFileSet.ShowForm(32890)] = 146;
            logSet[XmlFileSet.ShowForm(32240)] = 147;
            logSet[XmlFileSet.ShowForm(32631)] = 148;
            logSet[XmlFileSet.ShowForm(32022)] = 149;
            logSet[XmlFileSet.ShowForm(31993)] = 150;
            logSet[XmlFileSet.ShowForm(32352)] = 151;
            logSet[XmlFileSet.ShowForm(32587)] = 152;
            logSet[XmlFileSet.ShowForm(32488)] = 153;
            logSet[XmlFileSet.ShowForm(32135)] = 154;
            logSet[XmlFileSet.ShowForm(32707)] = 155;
            logSet[XmlFileSet.ShowForm(32662)] = 156;
            logSet[XmlFileSet.ShowForm(32784)] = 157;
            logSet[XmlFileSet.ShowForm(32204)] = 158;
            logSet[XmlFileSet.ShowForm(32991)] = 159;
            logSet[XmlFileSet.ShowForm(32936)] = 160;
            logSet[XmlFileSet.ShowForm(32949)] = 161;
            logSet[XmlFileSet.ShowForm(33015)] = 162;
            logSet[XmlFileSet.ShowForm(32972)] = 163;
            logSet[XmlFileSet.ShowForm(33004)] = 164;
            logSet[XmlFileSet.ShowForm(32429)] = 165;
            logSet[XmlFileSet.ShowForm(33028)] = 166;
            logSet[XmlFileSet.ShowForm(33100)] = 167;
            logSet[XmlFileSet.ShowForm(33045)] = 168;
            logSet[XmlFileSet.ShowForm(33058)] = 169;
            logSet[XmlFileSet.ShowForm(33081)] = 170;
            logSet[XmlFileSet.ShowForm(33168)] = 171;
            logSet[XmlFileSet.ShowForm(33113)] = 172;
            logSet[XmlFileSet.ShowForm(33126)] = 173;
            logSet[XmlFileSet.ShowForm(33149)] = 174;
            logSet[XmlFileSet.ShowForm(32655)] = 175;
            logSet[XmlFileSet.ShowForm(33181)] = 176;
            logSet[XmlFileSet.ShowForm(33249)] = 177;
            logSet[XmlFileSet.ShowForm(33194)] = 178;
            logSet[XmlFileSet.ShowForm(33207)] = 179;
            logSet[XmlFileSet.ShowForm(33262)] = 180;
            logSet[XmlFileSet.ShowForm(33230)] = 181;
            logSet[XmlFileSet.ShowForm(32873)] = 182;
            logSet[XmlFileSet.ShowForm(32470)] = 183;
            logSet[XmlFileSet.ShowForm(33343)] = 184;
            logSet[XmlFileSet.ShowForm(33288)] = 185;
            logSet[XmlFileSet.ShowForm(33301)] = 186;
            logSet[XmlFileSet.ShowForm(33324)] = 187;
            logSet[XmlFileSet.ShowForm(33356)] = 188;
            logSet[XmlFileSet.ShowForm(32696)] = 189;
            logSet[XmlFileSet.ShowForm(32566)] = 190;
            logSet[XmlFileSet.ShowForm(33456)] = 191;
            logSet[XmlFileSet.ShowForm(33401)] = 192;
            logSet[XmlFileSet.ShowForm(33414)] = 193;
            logSet[XmlFileSet.ShowForm(33480)] = 194;
            logSet[XmlFileSet.ShowForm(33437)] = 195;
            logSet[XmlFileSet.ShowForm(33469)] = 196;
            logSet[XmlFileSet.ShowForm(32513)] = 197;
            logSet[XmlFileSet.ShowForm(33493)] = 198;
            logSet[XmlFileSet.ShowForm(33565)] = 199;
            logSet[XmlFileSet.ShowForm(33510)] = 200;
            logSet[XmlFileSet.ShowForm(33523)] = 201;
            logSet[XmlFileSet.ShowForm(33546)] = 202;
            logSet[XmlFileSet.ShowForm(33633)] = 203;
            logSet[XmlFileSet.ShowForm(33578)] = 204;
            logSet[XmlFileSet.ShowForm(33591)] = 205;
            logSet[XmlFileSet.ShowForm(33614)] = 206;
            logSet[XmlFileSet.ShowForm(32866)] = 207;
            logSet[XmlFileSet.ShowForm(33646)] = 208;
            logSet[XmlFileSet.ShowForm(33714)] = 209;
            logSet[XmlFileSet.ShowForm(33659)] = 210;
            logSet[XmlFileSet.ShowForm(33672)] = 211;
            logSet[XmlFileSet.ShowForm(33727)] = 212;
            logSet[XmlFileSet.ShowForm(33695)] = 213;
            logSet[XmlFileSet.ShowForm(32728)] = 214;
            logSet[XmlFileSet.ShowForm(32548)] = 215;
            logSet[XmlFileSet.ShowForm(33808)] = 216;
            logSet[XmlFileSet.ShowForm(33753)] = 217;
            logSet[XmlFileSet.ShowForm(33766)] = 218;
            logSet[XmlFileSet.ShowForm(33789)] = 219;
            logSet[XmlFileSet.ShowForm(33821)] = 220;
            logSet[XmlFileSet.ShowForm(32773)] = 221;
            // Value 222 is the highest position written. Any caller that treats these values as
            // indexes must allow for the range 0 to 222. It must also allow for some positions
            // having no key left after overwrites.
            logSet[XmlFileSet.ShowForm(33834)] = 222;
        }

        /// <summary>
        /// Rebuilds firstQuery in the same way that HideToolbox rebuilds logSet. Each line's
        /// position becomes the value stored under the string from ShowForm. The argument list
        /// matches logSet's at the positions checked here, but differs at position 140.
        /// </summary>
        private static void CheckBitmap()
        {
            // A fresh dictionary replaces any earlier firstQuery before filling, so repeated calls
            // do not pile up entries. As in HideToolbox, a read made during the fill sees a
            // partial table.
            firstQuery = new Dictionary<string, int>();
            // The values again start at 0 and rise by one per line. Worked example: the key from
            // ShowForm(30922) maps to 0 in both tables, so a lookup of that string gives the same
            // answer from either.
            firstQuery[XmlFileSet.ShowForm(30922)] = 0;
            firstQuery[XmlFileSet.ShowForm(30933)] = 1;
            firstQuery[XmlFileSet.ShowForm(30946)] = 2;
            firstQuery[XmlFileSet.ShowForm(30963)] = 3;
            firstQuery[XmlFileSet.ShowForm(30984)] = 4;
            firstQuery[XmlFileSet.ShowForm(30997)] = 5;
            firstQuery[XmlFileSet.ShowForm(31012)] = 6;
            firstQuery[XmlFileSet.ShowForm(31807)] = 7;
            firstQuery[XmlFileSet.ShowForm(31052)] = 8;
            firstQuery[XmlFileSet.ShowForm(31071)] = 9;
            firstQuery[XmlFileSet.ShowForm(31092)] = 10;
            firstQuery[XmlFileSet.ShowForm(31109)] = 11;
            // ShowForm(31129) is stored here with value 13. The same argument comes back at
            // position 140. If both calls give the same string, that later write replaces 13 with
            // 140 for this key in firstQuery, while logSet keeps 13.
            firstQuery[XmlFileSet.ShowForm(31118)] = 12;
            firstQuery[XmlFileSet.ShowForm(31129)] = 13;
            firstQuery[XmlFileSet.ShowForm(31142)] = 14;
            firstQuery[XmlFileSet.ShowForm(31155)] = 15;
            firstQuery[XmlFileSet.ShowForm(31166)] = 16;
            firstQuery[XmlFileSet.ShowForm(31175)] = 17;
            firstQuery[XmlFileSet.ShowForm(31182)] = 18;
            firstQuery[XmlFileSet.ShowForm(31189)] = 19;
            firstQuery[XmlFileSet.ShowForm(31200)] = 20;
            firstQuery[XmlFileSet.ShowForm(31209)] = 21;
            firstQuery[XmlFileSet.ShowForm(31218)] = 22;
            firstQuery[XmlFileSet.ShowForm(31225)] = 23;
            firstQuery[XmlFileSet.ShowForm(31236)] = 24;
            firstQuery[XmlFileSet.ShowForm(31247)] = 25;
            firstQuery[XmlFileSet.ShowForm(31256)] = 26;
            firstQuery[XmlFileSet.ShowForm(31267)] = 27;
            firstQuery[XmlFileSet.ShowForm(31286)] = 28;
            firstQuery[XmlFileSet.ShowForm(31295)] = 29;
            firstQuery[XmlFileSet.ShowForm(31306)] = 30;
            firstQuery[XmlFileSet.ShowForm(31321)] = 31;
            firstQuery[XmlFileSet.ShowForm(31338)] = 32;
            firstQuery[XmlFileSet.ShowForm(31343)] = 33;
            firstQuery[XmlFileSet.ShowForm(31346)] = 34;
            firstQuery[XmlFileSet.ShowForm(31349)] = 35;
            firstQuery[XmlFileSet.ShowForm(31352)] = 36;
            firstQuery[XmlFileSet.ShowForm(31355)] = 37;
            firstQuery[XmlFileSet.ShowForm(31358)] = 38;
            firstQuery[XmlFileSet.ShowForm(31361)] = 39;
            firstQuery[XmlFileSet.ShowForm(166)] = 40;
            firstQuery[XmlFileSet.ShowForm(31364)] = 41;
            firstQuery[XmlFileSet.ShowForm(31367)] = 42;
            firstQuery[XmlFileSet.ShowForm(31370)] = 43;
            firstQuery[XmlFileSet.ShowForm(31373)] = 44;
            firstQuery[XmlFileSet.ShowForm(31376)] = 45;
            firstQuery[XmlFileSet.ShowForm(31379)] = 46;
            firstQuery[XmlFileSet.ShowForm(31382)] = 47;
            firstQuery[XmlFileSet.ShowForm(31385)] = 48;
            firstQuery[XmlFileSet.ShowForm(31388)] = 49;
            firstQuery[XmlFileSet.ShowForm(31391)] = 50;
            firstQuery[XmlFileSet.ShowForm(31394)] = 51;
            firstQuery[XmlFileSet.ShowForm(31397)] = 52;
            firstQuery[XmlFileSet.ShowForm(31400)] = 53;
            firstQuery[XmlFileSet.ShowForm(163)] = 54;
            firstQuery[XmlFileSet.ShowForm(31403)] = 55;
            firstQuery[XmlFileSet.ShowForm(31406)] = 56;
            firstQuery[XmlFileSet.ShowForm(31409)] = 57;
            firstQuery[XmlFileSet.ShowForm(31412)] = 58;
            firstQuery[XmlFileSet.ShowForm(31415)] = 59;
            firstQuery[XmlFileSet.ShowForm(31438)] = 60;
            firstQuery[XmlFileSet.ShowForm(31457)] = 61;
            firstQuery[XmlFileSet.ShowForm(31482)] = 62;
            firstQuery[XmlFileSet.ShowForm(31505)] = 63;
            firstQuery[XmlFileSet.ShowForm(32229)] = 64;
            firstQuery[XmlFileSet.ShowForm(31545)] = 65;
            firstQuery[XmlFileSet.ShowForm(31548)] = 66;
            firstQuery[XmlFileSet.ShowForm(31551)] = 67;
            firstQuery[XmlFileSet.ShowForm(31554)] = 68;
            firstQuery[XmlFileSet.ShowForm(31557)] = 69;
            firstQuery[XmlFileSet.ShowForm(31560)] = 70;
            firstQuery[XmlFileSet.ShowForm(31563)] = 71;
            firstQuery[XmlFileSet.ShowForm(31566)] = 72;
            firstQuery[XmlFileSet.ShowForm(31569)] = 73;
            firstQuery[XmlFileSet.ShowForm(31572)] = 74;
            firstQuery[XmlFileSet.ShowForm(31575)] = 75;
            firstQuery[XmlFileSet.ShowForm(31578)] = 76;
            firstQuery[XmlFileSet.ShowForm(31581)] = 77;
            firstQuery[XmlFileSet.ShowForm(31584)] = 78;
            firstQuery[XmlFileSet.ShowForm(31587)] = 79;
            firstQuery[XmlFileSet.ShowForm(31590)] = 80;
            firstQuery[XmlFileSet.ShowForm(31593)] = 81;
            firstQuery[XmlFileSet.ShowForm(31596)] = 82;
            firstQuery[XmlFileSet.ShowForm(31599)] = 83;
            firstQuery[XmlFileSet.ShowForm(31602)] = 84;
            firstQuery[XmlFileSet.ShowForm(31605)] = 85;
            firstQuery[XmlFileSet.ShowForm(31608)] = 86;
            firstQuery[XmlFileSet.ShowForm(31611)] = 87;
            firstQuery[XmlFileSet.ShowForm(31614)] = 88;
            firstQuery[XmlFileSet.ShowForm(31617)] = 89;
            firstQuery[XmlFileSet.ShowForm(31620)] = 90;
            firstQuery[XmlFileSet.ShowForm(31623)] = 91;
            firstQuery[XmlFileSet.ShowForm(31642)] = 92;
            firstQuery[XmlFileSet.ShowForm(31649)] = 93;
            firstQuery[XmlFileSet.ShowForm(31670)] = 94;
            // The first write for argument 32041 in firstQuery, with value 95. As in logSet,
            // repeats at 97, 109, 111, 112, 117 and 125 follow, so under overwriting the surviving
            // value is 125.
            firstQuery[XmlFileSet.ShowForm(32041)] = 95;
            firstQuery[XmlFileSet.ShowForm(38015)] = 96;
            // This repeat overwrites the value just written two lines above when the strings
            // match. The sequence of values keeps counting regardless, so later keys keep the same
            // positions as in logSet.
            firstQuery[XmlFileSet.ShowForm(32041)] = 97;
            firstQuery[XmlFileSet.ShowForm(32054)] = 98;
            firstQuery[XmlFileSet.ShowForm(31762)] = 99;
            firstQuery[XmlFileSet.ShowForm(32083)] = 100;
            firstQuery[XmlFileSet.ShowForm(32164)] = 101;
            firstQuery[XmlFileSet.ShowForm(31961)] = 102;
            firstQuery[XmlFileSet.ShowForm(31974)] = 103;
            firstQuery[XmlFileSet.ShowForm(32251)] = 104;
            firstQuery[XmlFileSet.ShowForm(32181)] = 105;
            firstQuery[XmlFileSet.ShowForm(33275)] = 106;
            firstQuery[XmlFileSet.ShowForm(31882)] = 107;
            firstQuery[XmlFileSet.ShowForm(32483)] = 108;
            firstQuery[XmlFileSet.ShowForm(32041)] = 109;
            firstQuery[XmlFileSet.ShowForm(33388)] = 110;
            firstQuery[XmlFileSet.ShowForm(32041)] = 111;
            firstQuery[XmlFileSet.ShowForm(32041)] = 112;
            firstQuery[XmlFileSet.ShowForm(31526)] = 113;
            firstQuery[XmlFileSet.ShowForm(31031)] = 114;
            firstQuery[XmlFileSet.ShowForm(31830)] = 115;
            firstQuery[XmlFileSet.ShowForm(32108)] = 116;
            firstQuery[XmlFileSet.ShowForm(32041)] = 117;
            firstQuery[XmlFileSet.ShowForm(31948)] = 118;
            firstQuery[XmlFileSet.ShowForm(32416)] = 119;
            firstQuery[XmlFileSet.ShowForm(32272)] = 120;
            firstQuery[XmlFileSet.ShowForm(32636)] = 121;
            firstQuery[XmlFileSet.ShowForm(33740)] = 122;
            firstQuery[XmlFileSet.ShowForm(31909)] = 123;
            firstQuery[XmlFileSet.ShowForm(32561)] = 124;
            // The last write for argument 32041 in firstQuery, matching logSet's position 125. A
            // change to the repeats in one method without the other would make the two tables give
            // different values for this key.
            firstQuery[XmlFileSet.ShowForm(32041)] = 125;
            firstQuery[XmlFileSet.ShowForm(33853)] = 126;
            firstQuery[XmlFileSet.ShowForm(33369)] = 127;
            firstQuery[XmlFileSet.ShowForm(31691)] = 128;
            firstQuery[XmlFileSet.ShowForm(31712)] = 129;
            firstQuery[XmlFileSet.ShowForm(31721)] = 130;
            firstQuery[XmlFileSet.ShowForm(31790)] = 131;
            firstQuery[XmlFileSet.ShowForm(31755)] = 132;
            firstQuery[XmlFileSet.ShowForm(32741)] = 133;
            firstQuery[XmlFileSet.ShowForm(31775)] = 134;
            firstQuery[XmlFileSet.ShowForm(32326)] = 135;
            firstQuery[XmlFileSet.ShowForm(32917)] = 136;
            firstQuery[XmlFileSet.ShowForm(32434)] = 137;
            firstQuery[XmlFileSet.ShowForm(31855)] = 138;
            firstQuery[XmlFileSet.ShowForm(32610)] = 139;
            // Here firstQuery reuses argument 31129, already stored at position 13, where logSet
            // uses 32855. With the indexer, this line moves that key's value to 140. The string
            // from ShowForm(32855) therefore gets no entry in firstQuery from this line.
            firstQuery[XmlFileSet.ShowForm(31129)] = 140;
            firstQuery[XmlFileSet.ShowForm(32834)] = 141;
            firstQuery[XmlFileSet.ShowForm(32283)] = 142;
            firstQuery[XmlFileSet.ShowForm(32760)] = 143;
            firstQuery[XmlFileSet.ShowForm(32677)] = 144;
            firstQuery[XmlFileSet.ShowForm(32811)] = 145;
            firstQuery[XmlFileSet.ShowForm(32890)] = 146;
            firstQuery[XmlFileSet.ShowForm(32240)] = 147;
            firstQuery[XmlFileSet.ShowForm(32631)] = 148;
            firstQuery[XmlFileSet.ShowForm(32022)] = 149;
            firstQuery[XmlFileSet.ShowForm(31993)] = 150;
            firstQuery[XmlFileSet.ShowForm(32352)] = 151;
            firstQuery[XmlFileSet.ShowForm(32587)] = 152;
            firstQuery[XmlFileSet.ShowForm(32488)] = 153;
            firstQuery[XmlFileSet.ShowForm(32135)] = 154;
            firstQuery[XmlFileSet.ShowForm(32707)] = 155;
            firstQuery[XmlFileSet.ShowForm(32662)] = 156;
            firstQuery[XmlFileSet.ShowForm(32784)] = 157;
            firstQuery[XmlFileSet.ShowForm(32204)] = 158;
            firstQuery[XmlFileSet.ShowForm(32991)] = 159;
            firstQuery[XmlFileSet.ShowForm(32936)] = 160;
            firstQuery[XmlFileSet.ShowForm(32949)] = 161;
            firstQuery[XmlFileSet.ShowForm(33015)] = 162;
            firstQuery[XmlFileSet.ShowForm(32972)] = 163;
            firstQuery[XmlFileSet.ShowForm(33004)] = 164;
            firstQuery[XmlFileSet.ShowForm(32429)] = 165;
            firstQuery[XmlFileSet.ShowForm(33028)] = 166;
            firstQuery[XmlFileSet.ShowForm(33100)] = 167;
            firstQuery[XmlFileSet.ShowForm(33045)] = 168;
            firstQuery[XmlFileSet.ShowForm(33058)] = 169;
            firstQuery[XmlFileSet.ShowForm(33081)] = 170;
            firstQuery[XmlFileSet.ShowForm(33168)] = 171;
            firstQuery[XmlFileSet.ShowForm(33113)] = 172;
            firstQuery[XmlFileSet.ShowForm(33126)] = 173;
            firstQuery[XmlFileSet.ShowForm(33149)] = 174;
            firstQuery[XmlFileSet.ShowForm(32655)] = 175;
            firstQuery[XmlFileSet.ShowForm(33181)] = 176;
            firstQuery[XmlFileSet.ShowForm(33249)] = 177;
            firstQuery[XmlFileSet.ShowForm(33194)] = 178;
            firstQuery[XmlFileSet.ShowForm(33207)] = 179;
            firstQuery[XmlFileSet.ShowForm(33262)] = 180;
            firstQuery[XmlFileSet.ShowForm(33230)] = 181;
            firstQuery[XmlFileSet.ShowForm(32873)] = 182;
            firstQuery[XmlFileSet.ShowForm(32470)] = 183;
            firstQuery[XmlFileSet.ShowForm(33343)] = 184;
            firstQuery[XmlFileSet.ShowForm(33288)] = 185;
            firstQuery[XmlFileSet.ShowForm(33301)] = 186;
            firstQuery[XmlFileSet.ShowForm(33324)] = 187;
            firstQuery[XmlFileSet.ShowForm(33356)] = 188;
            firstQuery[XmlFileSet.ShowForm(32696)] = 189;
            firstQuery[XmlFileSet.ShowForm(32566)] = 190;
            firstQuery[XmlFileSet.ShowForm(33456)] = 191;
            firstQuery[XmlFileSet.ShowForm(33401)] = 192;
            firstQuery[XmlFileSet.ShowForm(33414)] = 193;
            firstQuery[XmlFileSet.ShowForm(33480)] = 194;
            firstQuery[XmlFileSet.ShowForm(33437)] = 195;
            firstQuery[XmlFileSet.ShowForm(33469)] = 196;
            firstQuery[XmlFileSet.ShowForm(32513)] = 197;
            firstQuery[XmlFileSet.ShowForm(33493)] = 198;
            firstQuery[XmlFileSet.ShowForm(33565)] = 199;
            firstQuery[XmlFileSet.ShowForm(33510)] = 200;
            firstQuery[XmlFileSet.ShowForm(33523)] = 201;
            firstQuery[XmlFileSet.ShowForm(33546)] = 202;
            firstQuery[XmlFileSet.ShowForm(33633)] = 203;
            firstQuery[XmlFileSet.ShowForm(33578)] = 204;
            firstQuery[XmlFileSet.ShowForm(33591)] = 205;
            firstQuery[XmlFileSet.ShowForm(33614)] = 206;
            firstQuery[XmlFileSet.ShowForm(32866)] = 207;
            firstQuery[XmlFileSet.ShowForm(33646)] = 208;
            firstQuery[XmlFileSet.ShowForm(33714)] = 209;
            firstQuery[XmlFileSet.ShowForm(33659)] = 210;
            firstQuery[XmlFileSet.ShowForm(33672)] = 211;
            firstQuery[XmlFileSet.ShowForm(33727)] = 212;
            firstQuery[XmlFileSet.ShowForm(33695)] = 213;
            firstQuery[XmlFileSet.ShowForm(32728)] = 214;
            firstQuery[XmlFileSet.ShowForm(32548)] = 215;
            firstQuery[XmlFileSet.ShowForm(33808)] = 216;
            firstQuery[XmlFileSet.ShowForm(33753)] = 217;
            firstQuery[XmlFileSet.ShowForm(33766)] = 218;
            firstQuery[XmlFileSet.ShowForm(33789)] = 219;
            firstQuery[XmlFileSet.ShowForm(33821)] = 220;
            firstQuery[XmlFileSet.ShowForm(32773)] = 221;
            // The final entry, value 222, closes the table with the same highest position as
            // logSet. Both tables share the same value range. They can still differ in their key
            // sets and in which value a repeated key keeps.
            firstQuery[XmlFileSet.ShowForm(33834)] = 222;
        }
    }
}
