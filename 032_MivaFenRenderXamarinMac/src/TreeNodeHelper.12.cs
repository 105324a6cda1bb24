/*
 * Builds a lookup table in the shared currentReason field that maps strings returned by
 * ComponentLoader.AttachToolbar to integer codes from 0 to 222. CheckEmulator replaces the field
 * with a new, empty Dictionary. It then makes one indexer assignment per code, in ascending code
 * order, calling AttachToolbar once per line. The indexer overwrites an existing key instead of
 * throwing, so when two lines produce the same string, the later line decides that string's code.
 * Line order is therefore part of the table's meaning. The method takes no input and returns
 * nothing; its result is what it leaves in currentReason.
 */
namespace MivaFen.Render.Xamarin.Mac
{ 
    using System.Collections.Generic;

    internal partial class TreeNodeHelper : ControlConverter
    {
        /// <summary>
        /// Runs as one straight pass with no branches or early exits. Each call drops whatever
        /// table currentReason held before and rebuilds the whole mapping, so calling it twice does
        /// not add entries to an old table. Any string not produced by these AttachToolbar calls is
        /// absent afterwards. Reading it through the Dictionary indexer would throw
        /// KeyNotFoundException, while TryGetValue would return false.
        /// </summary>
        static void CheckEmulator()
        {
            // The empty dictionary goes into the field before any entry is added. If an
            // AttachToolbar call throws, or returns null (which the string-keyed indexer rejects
            // with ArgumentNullException), the method stops and currentReason keeps only the
            // entries added up to that point. Keys use the default string comparer, which is
            // ordinal and case-sensitive, so strings that differ only in case become separate
            // entries.
            currentReason = new Dictionary<string, int>();
            // Every line follows one pattern: the numeric argument is passed only to
            // AttachToolbar, and the code on the right is the line's position in the sequence,
            // counting from 0. For example, the string for 30922 gets 0 and the one for 30933 gets
            // 1. The arguments play no part in computing the code.
            currentReason[ComponentLoader.AttachToolbar(30922)] = 0;
            currentReason[ComponentLoader.AttachToolbar(30933)] = 1;
            // Argument 31129 appears again later with code 140. If both calls yield the same
            // string, that later write replaces 13, and once the method finishes, no key maps to
            // 13.
            currentReason[ComponentLoader.AttachToolbar(30946)] = 2;
            currentReason[ComponentLoader.AttachToolbar(30963)] = 3;
            currentReason[ComponentLoader.AttachToolbar(30984)] = 4;
            currentReason[ComponentLoader.AttachToolbar(30997)] = 5;
            currentReason[ComponentLoader.AttachToolbar(31012)] = 6;
            currentReason[ComponentLoader.AttachToolbar(31807)] = 7;
            currentReason[ComponentLoader.AttachToolbar(31052)] = 8;
            currentReason[ComponentLoader.AttachToolbar(31071)] = 9;
            currentReason[ComponentLoader.AttachToolbar(31092)] = 10;
            currentReason[ComponentLoader.AttachToolbar(31109)] = 11;
            currentReason[ComponentLoader.AttachToolbar(31118)] = 12;
            currentReason[ComponentLoader.AttachToolbar(31129)] = 13;
            currentReason[ComponentLoader.AttachToolbar(31142)] = 14;
            currentReason[ComponentLoader.AttachToolbar(31155)] = 15;
            currentReason[ComponentLoader.AttachToolbar(31166)] = 16;
            currentReason[ComponentLoader.AttachToolbar(31175)] = 17;
            currentReason[ComponentLoader.AttachToolbar(31182)] = 18;
            currentReason[ComponentLoader.AttachToolbar(31189)] = 19;
            currentReason[ComponentLoader.AttachToolbar(31200)] = 20;
            currentReason[ComponentLoader.AttachToolbar(31209)] = 21;
            currentReason[ComponentLoader.AttachToolbar(31218)] = 22;
            currentReason[ComponentLoader.AttachToolbar(31225)] = 23;
            currentReason[ComponentLoader.AttachToolbar(31236)] = 24;
            currentReason[ComponentLoader.AttachToolbar(31247)] = 25;
            currentReason[ComponentLoader.AttachToolbar(31256)] = 26;
            currentReason[ComponentLoader.AttachToolbar(31267)] = 27;
            currentReason[ComponentLoader.AttachToolbar(31286)] = 28;
            currentReason[ComponentLoader.AttachToolbar(31295)] = 29;
            currentReason[ComponentLoader.AttachToolbar(31306)] = 30;
            currentReason[ComponentLoader.AttachToolbar(31321)] = 31;
            currentReason[ComponentLoader.AttachToolbar(31338)] = 32;
            currentReason[ComponentLoader.AttachToolbar(31343)] = 33;
            currentReason[ComponentLoader.AttachToolbar(31346)] = 34;
            currentReason[ComponentLoader.AttachToolbar(31349)] = 35;
            currentReason[ComponentLoader.AttachToolbar(31352)] = 36;
            currentReason[ComponentLoader.AttachToolbar(31355)] = 37;
            currentReason[ComponentLoader.AttachToolbar(31358)] = 38;
            currentReason[ComponentLoader.AttachToolbar(31361)] = 39;
            // Codes follow line order, not argument size. This argument is far below its
            // neighbours, yet it still gets the next code in sequence, 40. The same holds for 163
            // at code 54.
            currentReason[ComponentLoader.AttachToolbar(166)] = 40;
            currentReason[ComponentLoader.AttachToolbar(31364)] = 41;
            currentReason[ComponentLoader.AttachToolbar(31367)] = 42;
            currentReason[ComponentLoader.AttachToolbar(31370)] = 43;
            currentReason[ComponentLoader.AttachToolbar(31373)] = 44;
            currentReason[ComponentLoader.AttachToolbar(31376)] = 45;
            currentReason[ComponentLoader.AttachToolbar(31379)] = 46;
            currentReason[ComponentLoader.AttachToolbar(31382)] = 47;
            currentReason[ComponentLoader.AttachToolbar(31385)] = 48;
            currentReason[ComponentLoader.AttachToolbar(31388)] = 49;
            currentReason[ComponentLoader.AttachToolbar(31391)] = 50;
            currentReason[ComponentLoader.AttachToolbar(31394)] = 51;
            currentReason[ComponentLoader.AttachToolbar(31397)] = 52;
            currentReason[ComponentLoader.AttachToolbar(31400)] = 53;
            currentReason[ComponentLoader.AttachToolbar(163)] = 54;
            currentReason[ComponentLoader.AttachToolbar(31403)] = 55;
            currentReason[ComponentLoader.AttachToolbar(31406)] = 56;
            currentReason[ComponentLoader.AttachToolbar(31409)] = 57;
            currentReason[ComponentLoader.AttachToolbar(31412)] = 58;
            currentReason[ComponentLoader.AttachToolbar(31415)] = 59;
            currentReason[ComponentLoader.AttachToolbar(31438)] = 60;
            currentReason[ComponentLoader.AttachToolbar(31457)] = 61;
            currentReason[ComponentLoader.AttachToolbar(31482)] = 62;
            currentReason[ComponentLoader.AttachToolbar(31505)] = 63;
            // Argument 32229 here is out of step with the surrounding arguments, but the code is
            // still simply 64, the next position. Reordering lines would renumber nothing
            // automatically, because each code is written out by hand.
            currentReason[ComponentLoader.AttachToolbar(32229)] = 64;
            currentReason[ComponentLoader.AttachToolbar(31545)] = 65;
            currentReason[ComponentLoader.AttachToolbar(31548)] = 66;
            currentReason[ComponentLoader.AttachToolbar(31551)] = 67;
            currentReason[ComponentLoader.AttachToolbar(31554)] = 68;
            currentReason[ComponentLoader.AttachToolbar(31557)] = 69;
            currentReason[ComponentLoader.AttachToolbar(31560)] = 70;
            currentReason[ComponentLoader.AttachToolbar(31563)] = 71;
            currentReason[ComponentLoader.AttachToolbar(31566)] = 72;
            currentReason[ComponentLoader.AttachToolbar(31569)] = 73;
            currentReason[ComponentLoader.AttachToolbar(31572)] = 74;
            currentReason[ComponentLoader.AttachToolbar(31575)] = 75;
            currentReason[ComponentLoader.AttachToolbar(31578)] = 76;
            currentReason[ComponentLoader.AttachToolbar(31581)] = 77;
            currentReason[ComponentLoader.AttachToolbar(31584)] = 78;
            currentReason[ComponentLoader.AttachToolbar(31587)] = 79;
            currentReason[ComponentLoader.AttachToolbar(31590)] = 80;
            currentReason[ComponentLoader.AttachToolbar(31593)] = 81;
            currentReason[ComponentLoader.AttachToolbar(31596)] = 82;
            currentReason[ComponentLoader.AttachToolbar(31599)] = 83;
            currentReason[ComponentLoader.AttachToolbar(31602)] = 84;
            currentReason[ComponentLoader.AttachToolbar(31605)] = 85;
            currentReason[ComponentLoader.AttachToolbar(31608)] = 86;
            currentReason[ComponentLoader.AttachToolbar(31611)] = 87;
            currentReason[ComponentLoader.AttachToolbar(31614)] = 88;
            currentReason[ComponentLoader.AttachToolbar(31617)] = 89;
            currentReason[ComponentLoader.AttachToolbar(31620)] = 90;
            currentReason[ComponentLoader.AttachToolbar(31623)] = 91;
            currentReason[ComponentLoader.AttachToolbar(31642)] = 92;
            currentReason[ComponentLoader.AttachToolbar(31649)] = 93;
            currentReason[ComponentLoader.AttachToolbar(31670)] = 94;
            // This is the first of seven assignments with argument 32041, for codes 95, 97, 109,
            // 111, 112, 117 and 125. If the calls return equal strings, each write overwrites the
            // previous one. The key then ends with 125, and 95, 97, 109, 111, 112 and 117 are left
            // with no key mapping to them.
            currentReason[ComponentLoader.AttachToolbar(32041)] = 95;
            currentReason[ComponentLoader.AttachToolbar(38015)] = 96;
            currentReason[ComponentLoader.AttachToolbar(32041)] = 97;
            currentReason[ComponentLoader.AttachToolbar(32054)] = 98;
            // From about this point the arguments no longer rise with the codes; they are
            // interleaved. Finding the line for a given argument takes a search, but a line's code
            // can always be read directly from the right-hand side.
            currentReason[ComponentLoader.AttachToolbar(31762)] = 99;
            currentReason[ComponentLoader.AttachToolbar(32083)] = 100;
            currentReason[ComponentLoader.AttachToolbar(32164)] = 101;
            currentReason[ComponentLoader.AttachToolbar(31961)] = 102;
            currentReason[ComponentLoader.AttachToolbar(31974)] = 103;
            currentReason[ComponentLoader.AttachToolbar(32251)] = 104;
            currentReason[ComponentLoader.AttachToolbar(32181)] = 105;
            currentReason[ComponentLoader.AttachToolbar(33275)] = 106;
            currentReason[ComponentLoader.AttachToolbar(31882)] = 107;
            currentReason[ComponentLoader.AttachToolbar(32483)] = 108;
            currentReason[ComponentLoader.AttachToolbar(32041)] = 109;
            currentReason[ComponentLoader.AttachToolbar(33388)] = 110;
            currentReason[ComponentLoader.AttachToolbar(32041)] = 111;
            currentReason[ComponentLoader.AttachToolbar(32041)] = 112;
            currentReason[ComponentLoader.AttachToolbar(31526)] = 113;
            currentReason[ComponentLoader.AttachToolbar(31031)] = 114;
            currentReason[ComponentLoader.AttachToolbar(31830)] = 115;
            currentReason[ComponentLoader.AttachToolbar(32108)] = 116;
            currentReason[ComponentLoader.AttachToolbar(32041)] = 117;
            currentReason[ComponentLoader.AttachToolbar(31948)] = 118;
            currentReason[ComponentLoader.AttachToolbar(32416)] = 119;
            currentReason[ComponentLoader.AttachToolbar(32272)] = 120;
            currentReason[ComponentLoader.AttachToolbar(32636)] = 121;
            currentReason[ComponentLoader.AttachToolbar(33740)] = 122;
            currentReason[ComponentLoader.AttachToolbar(31909)] = 123;
            currentReason[ComponentLoader.AttachToolbar(32561)] = 124;
            // This is the last of the 32041 assignments, so its value, 125, is the one that stays
            // for that key. Moving any earlier 32041 line below this one would change the key's
            // final code to that line's value. Deleting this line would leave 117 in place.
            currentReason[ComponentLoader.AttachToolbar(32041)] = 125;
            currentReason[ComponentLoader.AttachToolbar(33853)] = 126;
            currentReason[ComponentLoader.AttachToolbar(33369)] = 127;
            currentReason[ComponentLoader.AttachToolbar(31691)] = 128;
            currentReason[ComponentLoader.AttachToolbar(31712)] = 129;
            currentReason[ComponentLoader.AttachToolbar(31721)] = 130;
            currentReason[ComponentLoader.AttachToolbar(31790)] = 131;
            currentReason[ComponentLoader.AttachToolbar(31755)] = 132;
            currentReason[ComponentLoader.AttachToolbar(32741)] = 133;
            currentReason[ComponentLoader.AttachToolbar(31775)] = 134;
            currentReason[ComponentLoader.AttachToolbar(32326)] = 135;
            currentReason[ComponentLoader.AttachToolbar(32917)] = 136;
            currentReason[ComponentLoader.AttachToolbar(32434)] = 137;
            currentReason[ComponentLoader.AttachToolbar(31855)] = 138;
            currentReason[ComponentLoader.AttachToolbar(32610)] = 139;
            // This is the second write for argument 31129, which was first given 13. Because it
            // comes later, 140 is the surviving code when both calls return the same string.
            currentReason[ComponentLoader.AttachToolbar(31129)] = 140;
            currentReason[ComponentLoader.AttachToolbar(32834)] = 141;
            currentReason[ComponentLoader.AttachToolbar(32283)] = 142;
            currentReason[ComponentLoader.AttachToolbar(32760)] = 143;
            currentReason[ComponentLoader.AttachToolbar(32677)] = 144;
            currentReason[ComponentLoader.AttachToolbar(32811)] = 145;
            currentReason[ComponentLoader.AttachToolbar(32890)] = 146;
            currentReason[ComponentLoader.AttachToolbar(32240)] = 147;
            currentReason[ComponentLoader.AttachToolbar(32631)] = 148;
            currentReason[ComponentLoader.AttachToolbar(32022)] = 149;
            currentReason[ComponentLoader.AttachToolbar(31993)] = 150;
            currentReason[ComponentLoader.AttachToolbar(32352)] = 151;
            currentReason[ComponentLoader.AttachToolbar(32587)] = 152;
            currentReason[ComponentLoader.AttachToolbar(32488)] = 153;
            currentReason[ComponentLoader.AttachToolbar(32135)] = 154;
            currentReason[ComponentLoader.AttachToolbar(32707)] = 155;
            currentReason[ComponentLoader.AttachToolbar(32662)] = 156;
            currentReason[ComponentLoader.AttachToolbar(32784)] = 157;
            currentReason[ComponentLoader.AttachToolbar(32204)] = 158;
            // These entries follow the same pattern as all the others: one AttachToolbar call and
            // the next consecutive code. Changing a single argument changes only which string gets
            // that code, unless the new string matches a key set elsewhere. In that case,
            // whichever of the two lines comes later decides the code.
            currentReason[ComponentLoader.AttachToolbar(32991)] = 159;
            currentReason[ComponentLoader.AttachToolbar(32936)] = 160;
            currentReason[ComponentLoader.AttachToolbar(32949)] = 161;
            currentReason[ComponentLoader.AttachToolbar(33015)] = 162;
            currentReason[ComponentLoader.AttachToolbar(32972)] = 163;
            currentReason[ComponentLoader.AttachToolbar(33004)] = 164;
            currentReason[ComponentLoader.AttachToolbar(32429)] = 165;
            currentReason[ComponentLoader.AttachToolbar(33028)] = 166;
            currentReason[ComponentLoader.AttachToolbar(33100)] = 167;
            currentReason[ComponentLoader.AttachToolbar(33045)] = 168;
            currentReason[ComponentLoader.AttachToolbar(33058)] = 169;
            currentReason[ComponentLoader.AttachToolbar(33081)] = 170;
            currentReason[ComponentLoader.AttachToolbar(33168)] = 171;
            currentReason[ComponentLoader.AttachToolbar(33113)] = 172;
            currentReason[ComponentLoader.AttachToolbar(33126)] = 173;
            currentReason[ComponentLoader.AttachToolbar(33149)] = 174;
            currentReason[ComponentLoader.AttachToolbar(32655)] = 175;
            currentReason[ComponentLoader.AttachToolbar(33181)] = 176;
            currentReason[ComponentLoader.AttachToolbar(33249)] = 177;
            currentReason[ComponentLoader.AttachToolbar(33194)] = 178;
            currentReason[ComponentLoader.AttachToolbar(33207)] = 179;
            currentReason[ComponentLoader.AttachToolbar(33262)] = 180;
            currentReason[ComponentLoader.AttachToolbar(33230)] = 181;
            currentReason[ComponentLoader.AttachToolbar(32873)] = 182;
            currentReason[ComponentLoader.AttachToolbar(32470)] = 183;
            currentReason[ComponentLoader.AttachToolbar(33343)] = 184;
            currentReason[ComponentLoader.AttachToolbar(33288)] = 185;
            currentReason[ComponentLoader.AttachToolbar(33301)] = 186;
            currentReason[ComponentLoader.AttachToolbar(33324)] = 187;
            currentReason[ComponentLoader.AttachToolbar(33356)] = 188;
            // As elsewhere, nothing checks that the string returned here differs from earlier
            // ones. A collision between two different arguments would merge their entries without
            // any error, keeping the code from the lower line in the file.
            currentReason[ComponentLoader.AttachToolbar(32696)] = 189;
            currentReason[ComponentLoader.AttachToolbar(32566)] = 190;
            currentReason[ComponentLoader.AttachToolbar(33456)] = 191;
            currentReason[ComponentLoader.AttachToolbar(33401)] = 192;
            currentReason[ComponentLoader.AttachToolbar(33414)] = 193;
            currentReason[ComponentLoader.AttachToolbar(33480)] = 194;
            currentReason[ComponentLoader.AttachToolbar(33437)] = 195;
            currentReason[ComponentLoader.AttachToolbar(33469)] = 196;
            currentReason[ComponentLoader.AttachToolbar(32513)] = 197;
            currentReason[ComponentLoader.AttachToolbar(33493)] = 198;
            currentReason[ComponentLoader.AttachToolbar(33565)] = 199;
            currentReason[ComponentLoader.AttachToolbar(33510)] = 200;
            currentReason[ComponentLoader.AttachToolbar(33523)] = 201;
            currentReason[ComponentLoader.AttachToolbar(33546)] = 202;
            currentReason[ComponentLoader.AttachToolbar(33633)] = 203;
            currentReason[ComponentLoader.AttachToolbar(33578)] = 204;
            currentReason[ComponentLoader.AttachToolbar(33591)] = 205;
            currentReason[ComponentLoader.AttachToolbar(33614)] = 206;
            currentReason[ComponentLoader.AttachToolbar(32866)] = 207;
            currentReason[ComponentLoader.AttachToolbar(33646)] = 208;
            currentReason[ComponentLoader.AttachToolbar(33714)] = 209;
            currentReason[ComponentLoader.AttachToolbar(33659)] = 210;
            currentReason[ComponentLoader.AttachToolbar(33672)] = 211;
            currentReason[ComponentLoader.AttachToolbar(33727)] = 212;
            currentReason[ComponentLoader.AttachToolbar(33695)] = 213;
            currentReason[ComponentLoader.AttachToolbar(32728)] = 214;
            currentReason[ComponentLoader.AttachToolbar(32548)] = 215;
            currentReason[ComponentLoader.AttachToolbar(33808)] = 216;
            currentReason[ComponentLoader.AttachToolbar(33753)] = 217;
            currentReason[ComponentLoader.AttachToolbar(33766)] = 218;
            currentReason[ComponentLoader.AttachToolbar(33789)] = 219;
            currentReason[ComponentLoader.AttachToolbar(33821)] = 220;
            currentReason[ComponentLoader.AttachToolbar(32773)] = 221;
            // This is the final entry, so the codes run without gaps from 0 to 222 and 223
            // assignments are made. The dictionary's Count is lower by one for every write that
            // reuses an existing string, for example six fewer from the repeated 32041 lines and
            // one from 31129 when those calls repeat their strings. A new line appended here would
            // naturally take 223. Since the indexer overwrites silently, a duplicate string would
            // quietly move that key's code, whereas Dictionary.Add would throw ArgumentException
            // on it.
            currentReason[ComponentLoader.AttachToolbar(33834)] = 222;
        }
    }
}
