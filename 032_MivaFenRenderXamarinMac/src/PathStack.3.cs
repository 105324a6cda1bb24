/*
 * Builds two string-to-integer lookup tables and exposes an array of encoding record tables
 * through an overridden property. DisconnectVector and CopyResource each put a new
 * Dictionary<string, int> into their own static field. Each then makes 223 indexer writes, pairing
 * the string that Assistant.DetachQueue returns for a numeric argument with a position from 0 to
 * 222. Both methods pass the same arguments in the same order, so they produce tables with the
 * same pairs that are still separate objects. Neither method reads the earlier contents of its
 * field, so code that kept a reference to an older dictionary keeps that older object after a
 * rebuild.
 */
using System.Collections.Generic;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Render.Xamarin.Mac {
    internal partial class PathStack : TextFileEditor {

        /// <summary>
        /// Rebuilds userDataInitialized from nothing: the method takes no input and returns
        /// nothing, and its whole effect is the dictionary left in the static field. It must run
        /// before any code in the class looks up a string there, or the lookup meets whatever the
        /// field held before.
        /// </summary>
        private static void DisconnectVector() {
            // The new dictionary goes into the field before any entries are written, so the field
            // refers to an empty or partly filled table until the last assignment below has run.
            userDataInitialized = new Dictionary<string, int>();
            // Writes go through the indexer rather than Add, so a key that is already present gets
            // its value replaced instead of raising an exception. A null result from DetachQueue
            // would still make the indexer throw ArgumentNullException and stop the build with
            // only the earlier positions stored.
            userDataInitialized[Assistant.DetachQueue(30922)] = 0;
            userDataInitialized[Assistant.DetachQueue(30933)] = 1;
            userDataInitialized[Assistant.DetachQueue(30946)] = 2;
            userDataInitialized[Assistant.DetachQueue(30963)] = 3;
            userDataInitialized[Assistant.DetachQueue(30984)] = 4;
            userDataInitialized[Assistant.DetachQueue(30997)] = 5;
            userDataInitialized[Assistant.DetachQueue(31012)] = 6;
            userDataInitialized[Assistant.DetachQueue(31807)] = 7;
            userDataInitialized[Assistant.DetachQueue(31052)] = 8;
            userDataInitialized[Assistant.DetachQueue(31071)] = 9;
            userDataInitialized[Assistant.DetachQueue(31092)] = 10;
            userDataInitialized[Assistant.DetachQueue(31109)] = 11;
            userDataInitialized[Assistant.DetachQueue(31118)] = 12;
            userDataInitialized[Assistant.DetachQueue(31129)] = 13;
            userDataInitialized[Assistant.DetachQueue(31142)] = 14;
            userDataInitialized[Assistant.DetachQueue(31155)] = 15;
            userDataInitialized[Assistant.DetachQueue(31166)] = 16;
            userDataInitialized[Assistant.DetachQueue(31175)] = 17;
            userDataInitialized[Assistant.DetachQueue(31182)] = 18;
            userDataInitialized[Assistant.DetachQueue(31189)] = 19;
            userDataInitialized[Assistant.DetachQueue(31200)] = 20;
            userDataInitialized[Assistant.DetachQueue(31209)] = 21;
            userDataInitialized[Assistant.DetachQueue(31218)] = 22;
            userDataInitialized[Assistant.DetachQueue(31225)] = 23;
            userDataInitialized[Assistant.DetachQueue(31236)] = 24;
            userDataInitialized[Assistant.DetachQueue(31247)] = 25;
            userDataInitialized[Assistant.DetachQueue(31256)] = 26;
            userDataInitialized[Assistant.DetachQueue(31267)] = 27;
            userDataInitialized[Assistant.DetachQueue(31286)] = 28;
            userDataInitialized[Assistant.DetachQueue(31295)] = 29;
            userDataInitialized[Assistant.DetachQueue(31306)] = 30;
            userDataInitialized[Assistant.DetachQueue(31321)] = 31;
            userDataInitialized[Assistant.DetachQueue(31338)] = 32;
            userDataInitialized[Assistant.DetachQueue(31343)] = 33;
            userDataInitialized[Assistant.DetachQueue(31346)] = 34;
            userDataInitialized[Assistant.DetachQueue(31349)] = 35;
            userDataInitialized[Assistant.DetachQueue(31352)] = 36;
            userDataInitialized[Assistant.DetachQueue(31355)] = 37;
            userDataInitialized[Assistant.DetachQueue(31358)] = 38;
            userDataInitialized[Assistant.DetachQueue(31361)] = 39;
            // The arguments do not rise with the positions: position 40 uses 166 and position 54
            // uses 163, while their neighbours are in the 31000s. The stored value comes from the
            // literal on the right, not from the size of the argument or the order of the lines.
            userDataInitialized[Assistant.DetachQueue(166)] = 40;
            userDataInitialized[Assistant.DetachQueue(31364)] = 41;
            userDataInitialized[Assistant.DetachQueue(31367)] = 42;
            userDataInitialized[Assistant.DetachQueue(31370)] = 43;
            userDataInitialized[Assistant.DetachQueue(31373)] = 44;
            userDataInitialized[Assistant.DetachQueue(31376)] = 45;
            userDataInitialized[Assistant.DetachQueue(31379)] = 46;
            userDataInitialized[Assistant.DetachQueue(31382)] = 47;
            userDataInitialized[Assistant.DetachQueue(31385)] = 48;
            userDataInitialized[Assistant.DetachQueue(31388)] = 49;
            userDataInitialized[Assistant.DetachQueue(31391)] = 50;
            userDataInitialized[Assistant.DetachQueue(31394)] = 51;
            userDataInitialized[Assistant.DetachQueue(31397)] = 52;
            userDataInitialized[Assistant.DetachQueue(31400)] = 53;
            userDataInitialized[Assistant.DetachQueue(163)] = 54;
            userDataInitialized[Assistant.DetachQueue(31403)] = 55;
            userDataInitialized[Assistant.DetachQueue(31406)] = 56;
            userDataInitialized[Assistant.DetachQueue(31409)] = 57;
            userDataInitialized[Assistant.DetachQueue(31412)] = 58;
            userDataInitialized[Assistant.DetachQueue(31415)] = 59;
            userDataInitialized[Assistant.DetachQueue(31438)] = 60;
            userDataInitialized[Assistant.DetachQueue(31457)] = 61;
            userDataInitialized[Assistant.DetachQueue(31482)] = 62;
            userDataInitialized[Assistant.DetachQueue(31505)] = 63;
            // Position 64 takes argument 32229, out of step with the 315xx run around it. Any code
            // that depends on a given string mapping to 64 relies on this exact pairing, so the
            // argument and the number must be changed together.
            userDataInitialized[Assistant.DetachQueue(32229)] = 64;
            userDataInitialized[Assistant.DetachQueue(31545)] = 65;
            userDataInitialized[Assistant.DetachQueue(31548)] = 66;
            userDataInitialized[Assistant.DetachQueue(31551)] = 67;
            userDataInitialized[Assistant.DetachQueue(31554)] = 68;
            userDataInitialized[Assistant.DetachQueue(31557)] = 69;
            userDataInitialized[Assistant.DetachQueue(31560)] = 70;
            userDataInitialized[Assistant.DetachQueue(31563)] = 71;
            userDataInitialized[Assistant.DetachQueue(31566)] = 72;
            userDataInitialized[Assistant.DetachQueue(31569)] = 73;
            userDataInitialized[Assistant.DetachQueue(31572)] = 74;
            userDataInitialized[Assistant.DetachQueue(31575)] = 75;
            userDataInitialized[Assistant.DetachQueue(31578)] = 76;
            userDataInitialized[Assistant.DetachQueue(31581)] = 77;
            userDataInitialized[Assistant.DetachQueue(31584)] = 78;
            userDataInitialized[Assistant.DetachQueue(31587)] = 79;
            userDataInitialized[Assistant.DetachQueue(31590)] = 80;
            userDataInitialized[Assistant.DetachQueue(31593)] = 81;
            userDataInitialized[Assistant.DetachQueue(31596)] = 82;
            userDataInitialized[Assistant.DetachQueue(31599)] = 83;
            userDataInitialized[Assistant.DetachQueue(31602)] = 84;
            userDataInitialized[Assistant.DetachQueue(31605)] = 85;
            userDataInitialized[Assistant.DetachQueue(31608)] = 86;
            userDataInitialized[Assistant.DetachQueue(31611)] = 87;
            userDataInitialized[Assistant.DetachQueue(31614)] = 88;
            userDataInitialized[Assistant.DetachQueue(31617)] = 89;
            userDataInitialized[Assistant.DetachQueue(31620)] = 90;
            userDataInitialized[Assistant.DetachQueue(31623)] = 91;
            userDataInitialized[Assistant.DetachQueue(31642)] = 92;
            userDataInitialized[Assistant.DetachQueue(31649)] = 93;
            userDataInitialized[Assistant.DetachQueue(31670)] = 94;
            // This is the first of seven writes keyed by DetachQueue(32041); the same argument
            // comes back at positions 97, 109, 111, 112, 117 and 125. If equal arguments give
            // equal strings, each later write replaces the earlier value. That key then ends at
            // 125, and no key holds 95, 97, 109, 111, 112 or 117.
            userDataInitialized[Assistant.DetachQueue(32041)] = 95;
            // Position 96 uses 38015, which lies outside the 30922 to 33853 span used by every
            // other key except 163 and 166. It is still an ordinary single write with no repeat of
            // its argument in this table.
            userDataInitialized[Assistant.DetachQueue(38015)] = 96;
            userDataInitialized[Assistant.DetachQueue(32041)] = 97;
            userDataInitialized[Assistant.DetachQueue(32054)] = 98;
            userDataInitialized[Assistant.DetachQueue(31762)] = 99;
            userDataInitialized[Assistant.DetachQueue(32083)] = 100;
            userDataInitialized[Assistant.DetachQueue(32164)] = 101;
            userDataInitialized[Assistant.DetachQueue(31961)] = 102;
            userDataInitialized[Assistant.DetachQueue(31974)] = 103;
            userDataInitialized[Assistant.DetachQueue(32251)] = 104;
            userDataInitialized[Assistant.DetachQueue(32181)] = 105;
            userDataInitialized[Assistant.DetachQueue(33275)] = 106;
            userDataInitialized[Assistant.DetachQueue(31882)] = 107;
            userDataInitialized[Assistant.DetachQueue(32483)] = 108;
            userDataInitialized[Assistant.DetachQueue(32041)] = 109;
            userDataInitialized[Assistant.DetachQueue(33388)] = 110;
            userDataInitialized[Assistant.DetachQueue(32041)] = 111;
            userDataInitialized[Assistant.DetachQueue(32041)] = 112;
            userDataInitialized[Assistant.DetachQueue(31526)] = 113;
            userDataInitialized[Assistant.DetachQueue(31031)] = 114;
            userDataInitialized[Assistant.DetachQueue(31830)] = 115;
            userDataInitialized[Assistant.DetachQueue(32108)] = 116;
            userDataInitialized[Assistant.DetachQueue(32041)] = 117;
            userDataInitialized[Assistant.DetachQueue(31948)] = 118;
            userDataInitialized[Assistant.DetachQueue(32416)] = 119;
            userDataInitialized[Assistant.DetachQueue(32272)] = 120;
            userDataInitialized[Assistant.DetachQueue(32636)] = 121;
            userDataInitialized[Assistant.DetachQueue(33740)] = 122;
            userDataInitialized[Assistant.DetachQueue(31909)] = 123;
            userDataInitialized[Assistant.DetachQueue(32561)] = 124;
            userDataInitialized[Assistant.DetachQueue(32041)] = 125;
            userDataInitialized[Assistant.DetachQueue(33853)] = 126;
            userDataInitialized[Assistant.DetachQueue(33369)] = 127;
            userDataInitialized[Assistant.DetachQueue(31691)] = 128;
            userDataInitialized[Assistant.DetachQueue(31712)] = 129;
            userDataInitialized[Assistant.DetachQueue(31721)] = 130;
            userDataInitialized[Assistant.DetachQueue(31790)] = 131;
            userDataInitialized[Assistant.DetachQueue(31755)] = 132;
            userDataInitialized[Assistant.DetachQueue(32741)] = 133;
            userDataInitialized[Assistant.DetachQueue(31775)] = 134;
            userDataInitialized[Assistant.DetachQueue(32326)] = 135;
            userDataInitialized[Assistant.DetachQueue(32917)] = 136;
            userDataInitialized[Assistant.DetachQueue(32434)] = 137;
            userDataInitialized[Assistant.DetachQueue(31855)] = 138;
            userDataInitialized[Assistant.DetachQueue(32610)] = 139;
            // DetachQueue(31129) also supplied the key for position 13. If equal arguments give
            // equal strings, this write moves that key from 13 to 140, so a lookup returns 140 and
            // no key maps to 13.
            userDataInitialized[Assistant.DetachQueue(31129)] = 140;
            userDataInitialized[Assistant.DetachQueue(32834)] = 141;
            userDataInitialized[Assistant.DetachQueue(32283)] = 142;
            userDataInitialized[Assistant.DetachQueue(32760)] = 143;
            userDataInitialized[Assistant.DetachQueue(32677)] = 144;
            userDataInitialized[Assistant.DetachQueue(32811)] = 145;
            userDataInitialized[Assistant.DetachQueue(32890)] = 146;
            userDataInitialized[Assistant.DetachQueue(32240)] = 147;
            userDataInitialized[Assistant.DetachQueue(32631)] = 148;
            userDataInitialized[Assistant.DetachQueue(32022)] = 149;
            userDataInitialized[Assistant.DetachQueue(31993)] = 150;
            userDataInitialized[Assistant.DetachQueue(32352)] = 151;
            userDataInitialized[Assistant.DetachQueue(32587)] = 152;
            userDataInitialized[Assistant.DetachQueue(32488)] = 153;
            userDataInitialized[Assistant.DetachQueue(32135)] = 154;
            userDataInitialized[Assistant.DetachQueue(32707)] = 155;
            userDataInitialized[Assistant.DetachQueue(32662)] = 156;
            userDataInitialized[Assistant.DetachQueue(32784)] = 157;
            userDataInitialized[Assistant.DetachQueue(32204)] = 158;
            userDataInitialized[Assistant.DetachQueue(32991)] = 159;
            userDataInitialized[Assistant.DetachQueue(32936)] = 160;
            userDataInitialized[Assistant.DetachQueue(32949)] = 161;
            userDataInitialized[Assistant.DetachQueue(33015)] = 162;
            userDataInitialized[Assistant.DetachQueue(32972)] = 163;
            userDataInitialized[Assistant.DetachQueue(33004)] = 164;
            userDataInitialized[Assistant.DetachQueue(32429)] = 165;
            userDataInitialized[Assistant.DetachQueue(33028)] = 166;
            userDataInitialized[Assistant.DetachQueue(33100)] = 167;
            userDataInitialized[Assistant.DetachQueue(33045)] = 168;
            userDataInitialized[Assistant.DetachQueue(33058)] = 169;
            userDataInitialized[Assistant.DetachQueue(33081)] = 170;
            userDataInitialized[Assistant.DetachQueue(33168)] = 171;
            userDataInitialized[Assistant.DetachQueue(33113)] = 172;
            userDataInitialized[Assistant.DetachQueue(33126)] = 173;
            userDataInitialized[Assistant.DetachQueue(33149)] = 174;
            userDataInitialized[Assistant.DetachQueue(32655)] = 175;
            userDataInitialized[Assistant.DetachQueue(33181)] = 176;
            userDataInitialized[Assistant.DetachQueue(33249)] = 177;
            userDataInitialized[Assistant.DetachQueue(33194)] = 178;
            userDataInitialized[Assistant.DetachQueue(33207)] = 179;
            userDataInitialized[Assistant.DetachQueue(33262)] = 180;
            userDataInitialized[Assistant.DetachQueue(33230)] = 181;
            userDataInitialized[Assistant.DetachQueue(32873)] = 182;
            userDataInitialized[Assistant.DetachQueue(32470)] = 183;
            userDataInitialized[Assistant.DetachQueue(33343)] = 184;
            userDataInitialized[Assistant.DetachQueue(33288)] = 185;
            userDataInitialized[Assistant.DetachQueue(33301)] = 186;
            userDataInitialized[Assistant.DetachQueue(33324)] = 187;
            userDataInitialized[Assistant.DetachQueue(33356)] = 188;
            userDataInitialized[Assistant.DetachQueue(32696)] = 189;
            userDataInitialized[Assistant.DetachQueue(32566)] = 190;
            userDataInitialized[Assistant.DetachQueue(33456)] = 191;
            userDataInitialized[Assistant.DetachQueue(33401)] = 192;
            userDataInitialized[Assistant.DetachQueue(33414)] = 193;
            userDataInitialized[Assistant.DetachQueue(33480)] = 194;
            userDataInitialized[Assistant.DetachQueue(33437)] = 195;
            userDataInitialized[Assistant.DetachQueue(33469)] = 196;
            userDataInitialized[Assistant.DetachQueue(32513)] = 197;
            userDataInitialized[Assistant.DetachQueue(33493)] = 198;
            userDataInitialized[Assistant.DetachQueue(33565)] = 199;
            userDataInitialized[Assistant.DetachQueue(33510)] = 200;
            userDataInitialized[Assistant.DetachQueue(33523)] = 201;
            userDataInitialized[Assistant.DetachQueue(33546)] = 202;
            userDataInitialized[Assistant.DetachQueue(33633)] = 203;
            userDataInitialized[Assistant.DetachQueue(33578)] = 204;
            userDataInitialized[Assistant.DetachQueue(33591)] = 205;
            userDataInitialized[Assistant.DetachQueue(33614)] = 206;
            userDataInitialized[Assistant.DetachQueue(32866)] = 207;
            userDataInitialized[Assistant.DetachQueue(33646)] = 208;
            userDataInitialized[Assistant.DetachQueue(33714)] = 209;
            userDataInitialized[Assistant.DetachQueue(33659)] = 210;
            userDataInitialized[Assistant.DetachQueue(33672)] = 211;
            // This is the final write. With equal strings for equal arguments, the finished table
            // holds at most 216 entries: 223 writes, minus six repeats of the 32041 key and one
            // repeat of the 31129 key. It holds fewer if distinct arguments yield equal strings.
            userDataInitialized[Assistant.DetachQueue(33727)] = 212;
            userDataInitialized[Assistant.DetachQueue(33695)] = 213;
            userDataInitialized[Assistant.DetachQueue(32728)] = 214;
            userDataInitialized[Assistant.DetachQueue(32548)] = 215;
            userDataInitialized[Assistant.DetachQueue(33808)] = 216;
            userDataInitialized[Assistant.DetachQueue(33753)] = 217;
            userDataInitialized[Assistant.DetachQueue(33766)] = 218;
            userDataInitialized[Assistant.DetachQueue(33789)] = 219;
            userDataInitialized[Assistant.DetachQueue(33821)] = 220;
            userDataInitialized[Assistant.DetachQueue(32773)] = 221;
            userDataInitialized[Assistant.DetachQueue(33834)] = 222;
        }

        /// <summary>
        /// Fills namesList with the same argument-to-position pairs as DisconnectVector, but as a
        /// separate Dictionary instance. Changing one table through its field does not touch the
        /// other. Calling the method again drops the earlier namesList object from the field and
        /// fills a new one starting at position 0.
        /// </summary>
        private static void CopyResource() {
            // The field is replaced before it is filled, so nothing from a previous call survives
            // into the new table, even an entry whose argument has since been removed from the
            // list below.
            namesList = new Dictionary<string, int>();
            // Each position is written out as a literal rather than taken from a counter.
            // Inserting or deleting a line leaves every other number unchanged, and keeping these
            // pairs in step with userDataInitialized has to be done by hand in both methods.
            namesList[Assistant.DetachQueue(30922)] = 0;
            namesList[Assistant.DetachQueue(30933)] = 1;
            namesList[Assistant.DetachQueue(30946)] = 2;
            namesList[Assistant.DetachQueue(30963)] = 3;
            namesList[Assistant.DetachQueue(30984)] = 4;
            namesList[Assistant.DetachQueue(30997)] = 5;
            namesList[Assistant.DetachQueue(31012)] = 6;
            namesList[Assistant.DetachQueue(31807)] = 7;
            namesList[Assistant.DetachQueue(31052)] = 8;
            namesList[Assistant.DetachQueue(31071)] = 9;
            namesList[Assistant.DetachQueue(31092)] = 10;
            namesList[Assistant.DetachQueue(31109)] = 11;
            namesList[Assistant.DetachQueue(31118)] = 12;
            namesList[Assistant.DetachQueue(31129)] = 13;
            namesList[Assistant.DetachQueue(31142)] = 14;
            namesList[Assistant.DetachQueue(31155)] = 15;
            namesList[Assistant.DetachQueue(31166)] = 16;
            namesList[Assistant.DetachQueue(31175)] = 17;
            namesList[Assistant.DetachQueue(31182)] = 18;
            namesList[Assistant.DetachQueue(31189)] = 19;
            namesList[Assistant.DetachQueue(31200)] = 20;
            namesList[Assistant.DetachQueue(31209)] = 21;
            namesList[Assistant.DetachQueue(31218)] = 22;
            namesList[Assistant.DetachQueue(31225)] = 23;
            namesList[Assistant.DetachQueue(31236)] = 24;
            namesList[Assistant.DetachQueue(31247)] = 25;
            namesList[Assistant.DetachQueue(31256)] = 26;
            namesList[Assistant.DetachQueue(31267)] = 27;
            namesList[Assistant.DetachQueue(31286)] = 28;
            namesList[Assistant.DetachQueue(31295)] = 29;
            namesList[Assistant.DetachQueue(31306)] = 30;
            namesList[Assistant.DetachQueue(31321)] = 31;
            namesList[Assistant.DetachQueue(31338)] = 32;
            namesList[Assistant.DetachQueue(31343)] = 33;
            namesList[Assistant.DetachQueue(31346)] = 34;
            namesList[Assistant.DetachQueue(31349)] = 35;
            namesList[Assistant.DetachQueue(31352)] = 36;
            namesList[Assistant.DetachQueue(31355)] = 37;
            namesList[Assistant.DetachQueue(31358)] = 38;
            namesList[Assistant.DetachQueue(31361)] = 39;
            // Position 40 again uses the small argument 166, matching the other table line for
            // line, so both dictionaries agree on the value for this key.
            namesList[Assistant.DetachQueue(166)] = 40;
            namesList[Assistant.DetachQueue(31364)] = 41;
            namesList[Assistant.DetachQueue(31367)] = 42;
            namesList[Assistant.DetachQueue(31370)] = 43;
            namesList[Assistant.DetachQueue(31373)] = 44;
            namesList[Assistant.DetachQueue(31376)] = 45;
            namesList[Assistant.DetachQueue(31379)] = 46;
            namesList[Assistant.DetachQueue(31382)] = 47;
            namesList[Assistant.DetachQueue(31385)] = 48;
            namesList[Assistant.DetachQueue(31388)] = 49;
            namesList[Assistant.DetachQueue(31391)] = 50;
            namesList[Assistant.DetachQueue(31394)] = 51;
            namesList[Assistant.DetachQueue(31397)] = 52;
            namesList[Assistant.DetachQueue(31400)] = 53;
            namesList[Assistant.DetachQueue(163)] = 54;
            namesList[Assistant.DetachQueue(31403)] = 55;
            namesList[Assistant.DetachQueue(31406)] = 56;
            namesList[Assistant.DetachQueue(31409)] = 57;
            namesList[Assistant.DetachQueue(31412)] = 58;
            namesList[Assistant.DetachQueue(31415)] = 59;
            namesList[Assistant.DetachQueue(31438)] = 60;
            namesList[Assistant.DetachQueue(31457)] = 61;
            namesList[Assistant.DetachQueue(31482)] = 62;
            namesList[Assistant.DetachQueue(31505)] = 63;
            namesList[Assistant.DetachQueue(32229)] = 64;
            namesList[Assistant.DetachQueue(31545)] = 65;
            namesList[Assistant.DetachQueue(31548)] = 66;
            namesList[Assistant.DetachQueue(31551)] = 67;
            namesList[Assistant.DetachQueue(31554)] = 68;
            namesList[Assistant.DetachQueue(31557)] = 69;
            namesList[Assistant.DetachQueue(31560)] = 70;
            namesList[Assistant.DetachQueue(31563)] = 71;
            namesList[Assistant.DetachQueue(31566)] = 72;
            namesList[Assistant.DetachQueue(31569)] = 73;
            namesList[Assistant.DetachQueue(31572)] = 74;
            namesList[Assistant.DetachQueue(31575)] = 75;
            namesList[Assistant.DetachQueue(31578)] = 76;
            namesList[Assistant.DetachQueue(31581)] = 77;
            namesList[Assistant.DetachQueue(31584)] = 78;
            namesList[Assistant.DetachQueue(31587)] = 79;
            namesList[Assistant.DetachQueue(31590)] = 80;
            namesList[Assistant.DetachQueue(31593)] = 81;
            namesList[Assistant.DetachQueue(31596)] = 82;
            namesList[Assistant.DetachQueue(31599)] = 83;
            namesList[Assistant.DetachQueue(31602)] = 84;
            namesList[Assistant.DetachQueue(31605)] = 85;
            namesList[Assistant.DetachQueue(31608)] = 86;
            namesList[Assistant.DetachQueue(31611)] = 87;
            namesList[Assistant.DetachQueue(31614)] = 88;
            namesList[Assistant.DetachQueue(31617)] = 89;
            namesList[Assistant.DetachQueue(31620)] = 90;
            namesList[Assistant.DetachQueue(31623)] = 91;
            namesList[Assistant.DetachQueue(31642)] = 92;
            namesList[Assistant.DetachQueue(31649)] = 93;
            namesList[Assistant.DetachQueue(31670)] = 94;
            // The repeated 32041 key behaves here as in the other table: writes at 95, 97, 109,
            // 111, 112, 117 and 125 leave that key at 125, given equal strings for equal
            // arguments. Looking it up in namesList and in userDataInitialized returns the same
            // number.
            namesList[Assistant.DetachQueue(32041)] = 95;
            // Position 96 keeps the outlying 38015 argument used in the sibling method, so the two
            // tables still match entry for entry.
            namesList[Assistant.DetachQueue(38015)] = 96;
            namesList[Assistant.DetachQueue(32041)] = 97;
            namesList[Assistant.DetachQueue(32054)] = 98;
            namesList[Assistant.DetachQueue(31762)] = 99;
            namesList[Assistant.DetachQueue(32083)] = 100;
            namesList[Assistant.DetachQueue(32164)] = 101;
            namesList[Assistant.DetachQueue(31961)] = 102;
            namesList[Assistant.DetachQueue(31974)] = 103;
            namesList[Assistant.DetachQueue(32251)] = 104;
            namesList[Assistant.DetachQueue(32181)] = 105;
            namesList[Assistant.DetachQueue(33275)] = 106;
            namesList[Assistant.DetachQueue(31882)] = 107;
            namesList[Assistant.DetachQueue(32483)] = 108;
            namesList[Assistant.DetachQueue(32041)] = 109;
            namesList[Assistant.DetachQueue(33388)] = 110;
            namesList[Assistant.DetachQueue(32041)] = 111;
            namesList[Assistant.DetachQueue(32041)] = 112;
            namesList[Assistant.DetachQueue(31526)] = 113;
            namesList[Assistant.DetachQueue(31031)] = 114;
            namesList[Assistant.DetachQueue(31830)] = 115;
            namesList[Assistant.DetachQueue(32108)] = 116;
            namesList[Assistant.DetachQueue(32041)] = 117;
            namesList[Assistant.DetachQueue(31948)] = 118;
            namesList[Assistant.DetachQueue(32416)] = 119;
            namesList[Assistant.DetachQueue(32272)] = 120;
            namesList[Assistant.DetachQueue(32636)] = 121;
            namesList[Assistant.DetachQueue(33740)] = 122;
            namesList[Assistant.DetachQueue(31909)] = 123;
            namesList[Assistant.DetachQueue(32561)] = 124;
            namesList[Assistant.DetachQueue(32041)] = 125;
            namesList[Assistant.DetachQueue(33853)] = 126;
            namesList[Assistant.DetachQueue(33369)] = 127;
            namesList[Assistant.DetachQueue(31691)] = 128;
            namesList[Assistant.DetachQueue(31712)] = 129;
            namesList[Assistant.DetachQueue(31721)] = 130;
            namesList[Assistant.DetachQueue(31790)] = 131;
            namesList[Assistant.DetachQueue(31755)] = 132;
            namesList[Assistant.DetachQueue(32741)] = 133;
            namesList[Assistant.DetachQueue(31775)] = 134;
            namesList[Assistant.DetachQueue(32326)] = 135;
            namesList[Assistant.DetachQueue(32917)] = 136;
            namesList[Assistant.DetachQueue(32434)] = 137;
            namesList[Assistant.DetachQueue(31855)] = 138;
            namesList[Assistant.DetachQueue(32610)] = 139;
            // This second write for DetachQueue(31129) moves the key from 13 to 140, the same end
            // state as in userDataInitialized. The two tables keep matching on this key as long as
            // both lists are edited together.
            namesList[Assistant.DetachQueue(31129)] = 140;
            namesList[Assistant.DetachQueue(32834)] = 141;
            namesList[Assistant.DetachQueue(32283)] = 142;
            namesList[Assistant.DetachQueue(32760)] = 143;
            namesList[Assistant.DetachQueue(32677)] = 144;
            namesList[Assistant.DetachQueue(32811)] = 145;
            namesList[Assistant.DetachQueue(32890)] = 146;
            namesList[Assistant.DetachQueue(32240)] = 147;
            namesList[Assistant.DetachQueue(32631)] = 148;
            namesList[Assistant.DetachQueue(32022)] = 149;
            namesList[Assistant.DetachQueue(31993)] = 150;
            namesList[Assistant.DetachQueue(32352)] = 151;
            namesList[Assistant.DetachQueue(32587)] = 152;
            namesList[Assistant.DetachQueue(32488)] = 153;
            namesList[Assistant.DetachQueue(32135)] = 154;
            namesList[Assistant.DetachQueue(32707)] = 155;
            namesList[Assistant.DetachQueue(32662)] = 156;
            namesList[Assistant.DetachQueue(32784)] = 157;
            namesList[Assistant.DetachQueue(32204)] = 158;
            namesList[Assistant.DetachQueue(32991)] = 159;
            namesList[Assistant.DetachQueue(32936)] = 160;
            namesList[Assistant.DetachQueue(32949)] = 161;
            namesList[Assistant.DetachQueue(33015)] = 162;
            namesList[Assistant.DetachQueue(32972)] = 163;
            namesList[Assistant.DetachQueue(33004)] = 164;
            namesList[Assistant.DetachQueue(32429)] = 165;
            namesList[Assistant.DetachQueue(33028)] = 166;
            namesList[Assistant.DetachQueue(33100)] = 167;
            namesList[Assistant.DetachQueue(33045)] = 168;
            namesList[Assistant.DetachQueue(33058)] = 169;
            namesList[Assistant.DetachQueue(33081)] = 170;
            namesList[Assistant.DetachQueue(33168)] = 171;
            namesList[Assistant.DetachQueue(33113)] = 172;
            namesList[Assistant.DetachQueue(33126)] = 173;
            namesList[Assistant.DetachQueue(33149)] = 174;
            namesList[Assistant.DetachQueue(32655)] = 175;
            namesList[Assistant.DetachQueue(33181)] = 176;
            namesList[Assistant.DetachQueue(33249)] = 177;
            namesList[Assistant.DetachQueue(33194)] = 178;
            namesList[Assistant.DetachQueue(33207)] = 179;
            namesList[Assistant.DetachQueue(33262)] = 180;
            namesList[Assistant.DetachQueue(33230)] = 181;
            namesList[Assistant.DetachQueue(32873)] = 182;
            namesList[Assistant.DetachQueue(32470)] = 183;
            namesList[Assistant.DetachQueue(33343)] = 184;
            namesList[Assistant.DetachQueue(33288)] = 185;
            namesList[Assistant.DetachQueue(33301)] = 186;
            namesList[Assistant.DetachQueue(33324)] = 187;
            namesList[Assistant.DetachQueue(33356)] = 188;
            namesList[Assistant.DetachQueue(32696)] = 189;
            namesList[Assistant.DetachQueue(32566)] = 190;
            namesList[Assistant.DetachQueue(33456)] = 191;
            namesList[Assistant.DetachQueue(33401)] = 192;
            namesList[Assistant.DetachQueue(33414)] = 193;
            namesList[Assistant.DetachQueue(33480)] = 194;
            namesList[Assistant.DetachQueue(33437)] = 195;
            namesList[Assistant.DetachQueue(33469)] = 196;
            namesList[Assistant.DetachQueue(32513)] = 197;
            namesList[Assistant.DetachQueue(33493)] = 198;
            namesList[Assistant.DetachQueue(33565)] = 199;
            namesList[Assistant.DetachQueue(33510)] = 200;
            namesList[Assistant.DetachQueue(33523)] = 201;
            namesList[Assistant.DetachQueue(33546)] = 202;
            namesList[Assistant.DetachQueue(33633)] = 203;
            namesList[Assistant.DetachQueue(33578)] = 204;
            namesList[Assistant.DetachQueue(33591)] = 205;
            namesList[Assistant.DetachQueue(33614)] = 206;
            namesList[Assistant.DetachQueue(32866)] = 207;
            namesList[Assistant.DetachQueue(33646)] = 208;
            namesList[Assistant.DetachQueue(33714)] = 209;
            namesList[Assistant.DetachQueue(33659)] = 210;
            namesList[Assistant.DetachQueue(33672)] = 211;
            namesList[Assistant.DetachQueue(33727)] = 212;
            namesList[Assistant.DetachQueue(33695)] = 213;
            namesList[Assistant.DetachQueue(32728)] = 214;
            namesList[Assistant.DetachQueue(32548)] = 215;
            namesList[Assistant.DetachQueue(33808)] = 216;
            namesList[Assistant.DetachQueue(33753)] = 217;
            namesList[Assistant.DetachQueue(33766)] = 218;
            namesList[Assistant.DetachQueue(33789)] = 219;
            namesList[Assistant.DetachQueue(33821)] = 220;
            namesList[Assistant.DetachQueue(32773)] = 221;
            // This is the last of the 223 writes. Under the same equal-string condition, namesList
            // ends with at most 216 entries, the same count as userDataInitialized.
            namesList[Assistant.DetachQueue(33834)] = 222;
        }


        /// <summary>
        /// Returns the namesToken array itself, not the namesList dictionary built above. Arrays
        /// are reference types, so the caller gets the same array object, and any change it makes
        /// to an element shows through namesToken. If namesToken has never been assigned, the
        /// property returns null.
        /// </summary>
        internal override OtfEncodingRecordTable[] TestFunction => namesToken;
    }
}
