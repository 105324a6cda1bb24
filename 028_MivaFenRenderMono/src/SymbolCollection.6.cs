/*
 * Builds a static lookup table that maps strings to small integer codes. Each key is the string
 * ConfigConverter.ProcessDrive returns for an integer argument, and each value is the position of
 * its assignment, running from 0 to 222 without gaps. AddAddin creates a fresh Dictionary<string,
 * int> and stores it in the shared lastFilter field first, then fills it line by line through the
 * indexer. Because the indexer overwrites instead of throwing, the order of the assignment lines
 * decides which code a repeated key keeps. So the finished table depends on that order as well as
 * on what ProcessDrive returns.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Mono;

internal partial class SymbolCollection : BitmapFactory
{
    /// <summary>
    /// Takes no input and returns nothing; its only effects are replacing lastFilter and calling
    /// ProcessDrive 223 times, once per assignment. Code that reads lastFilter before this runs
    /// sees whatever the field held earlier. Code that reads it while this runs can see a partly
    /// filled table, since the new dictionary is stored in the field before the first entry is
    /// added.
    /// </summary>
    private static void AddAddin()
    {
        // Creating a new dictionary rather than clearing the old one means earlier entries vanish
        // on every call, and any code still holding the previous dictionary keeps its old
        // contents. No comparer is passed, so keys match by default string equality, which is
        // ordinal and case-sensitive.
        lastFilter = new Dictionary<string, int>();
        // Each line pairs one ProcessDrive argument with the next code in sequence. The code is
        // the literal on the right and is not computed from the argument: the string for 29062
        // gets 0 here, and the string for 29073 gets 1 on the next line. If ProcessDrive returned
        // null, the indexer would throw ArgumentNullException and the remaining lines would not
        // run.
        lastFilter[ConfigConverter.ProcessDrive(29062)] = 0;
        lastFilter[ConfigConverter.ProcessDrive(29073)] = 1;
        lastFilter[ConfigConverter.ProcessDrive(29086)] = 2;
        lastFilter[ConfigConverter.ProcessDrive(29103)] = 3;
        lastFilter[ConfigConverter.ProcessDrive(29124)] = 4;
        lastFilter[ConfigConverter.ProcessDrive(29137)] = 5;
        lastFilter[ConfigConverter.ProcessDrive(29152)] = 6;
        // The arguments do not rise in step with the codes: 29932 sits between 29152 and 29192 yet
        // receives 7. Adding or moving an entry therefore means checking both the argument and the
        // code, not just inserting a line.
        lastFilter[ConfigConverter.ProcessDrive(29932)] = 7;
        lastFilter[ConfigConverter.ProcessDrive(29192)] = 8;
        lastFilter[ConfigConverter.ProcessDrive(29211)] = 9;
        lastFilter[ConfigConverter.ProcessDrive(29232)] = 10;
        lastFilter[ConfigConverter.ProcessDrive(29249)] = 11;
        lastFilter[ConfigConverter.ProcessDrive(29258)] = 12;
        // The argument 29269 is used again near the end with code 140. If ProcessDrive gives the
        // same string for the same argument, that later assignment replaces this 13.
        lastFilter[ConfigConverter.ProcessDrive(29269)] = 13;
        lastFilter[ConfigConverter.ProcessDrive(29282)] = 14;
        lastFilter[ConfigConverter.ProcessDrive(29295)] = 15;
        lastFilter[ConfigConverter.ProcessDrive(29306)] = 16;
        lastFilter[ConfigConverter.ProcessDrive(29315)] = 17;
        lastFilter[ConfigConverter.ProcessDrive(29322)] = 18;
        lastFilter[ConfigConverter.ProcessDrive(29329)] = 19;
        lastFilter[ConfigConverter.ProcessDrive(29340)] = 20;
        lastFilter[ConfigConverter.ProcessDrive(29349)] = 21;
        lastFilter[ConfigConverter.ProcessDrive(29358)] = 22;
        lastFilter[ConfigConverter.ProcessDrive(29365)] = 23;
        lastFilter[ConfigConverter.ProcessDrive(29376)] = 24;
        lastFilter[ConfigConverter.ProcessDrive(29387)] = 25;
        lastFilter[ConfigConverter.ProcessDrive(29396)] = 26;
        lastFilter[ConfigConverter.ProcessDrive(29407)] = 27;
        lastFilter[ConfigConverter.ProcessDrive(29426)] = 28;
        lastFilter[ConfigConverter.ProcessDrive(29435)] = 29;
        lastFilter[ConfigConverter.ProcessDrive(29446)] = 30;
        lastFilter[ConfigConverter.ProcessDrive(29461)] = 31;
        lastFilter[ConfigConverter.ProcessDrive(29478)] = 32;
        // From here through code 59 the arguments mostly step by 3 (29483, 29486, 29489 and so
        // on). 28992 at code 56 breaks that run, which shows that codes follow line order, not
        // argument value.
        lastFilter[ConfigConverter.ProcessDrive(29483)] = 33;
        lastFilter[ConfigConverter.ProcessDrive(29486)] = 34;
        lastFilter[ConfigConverter.ProcessDrive(29489)] = 35;
        lastFilter[ConfigConverter.ProcessDrive(29492)] = 36;
        lastFilter[ConfigConverter.ProcessDrive(29495)] = 37;
        lastFilter[ConfigConverter.ProcessDrive(29498)] = 38;
        lastFilter[ConfigConverter.ProcessDrive(29501)] = 39;
        lastFilter[ConfigConverter.ProcessDrive(29504)] = 40;
        lastFilter[ConfigConverter.ProcessDrive(29507)] = 41;
        lastFilter[ConfigConverter.ProcessDrive(29510)] = 42;
        lastFilter[ConfigConverter.ProcessDrive(29513)] = 43;
        lastFilter[ConfigConverter.ProcessDrive(29516)] = 44;
        lastFilter[ConfigConverter.ProcessDrive(29519)] = 45;
        lastFilter[ConfigConverter.ProcessDrive(29522)] = 46;
        lastFilter[ConfigConverter.ProcessDrive(29525)] = 47;
        lastFilter[ConfigConverter.ProcessDrive(29528)] = 48;
        lastFilter[ConfigConverter.ProcessDrive(29531)] = 49;
        lastFilter[ConfigConverter.ProcessDrive(29534)] = 50;
        lastFilter[ConfigConverter.ProcessDrive(29537)] = 51;
        lastFilter[ConfigConverter.ProcessDrive(29540)] = 52;
        lastFilter[ConfigConverter.ProcessDrive(29543)] = 53;
        lastFilter[ConfigConverter.ProcessDrive(29546)] = 54;
        lastFilter[ConfigConverter.ProcessDrive(29549)] = 55;
        lastFilter[ConfigConverter.ProcessDrive(28992)] = 56;
        lastFilter[ConfigConverter.ProcessDrive(29552)] = 57;
        lastFilter[ConfigConverter.ProcessDrive(29555)] = 58;
        lastFilter[ConfigConverter.ProcessDrive(29558)] = 59;
        lastFilter[ConfigConverter.ProcessDrive(29581)] = 60;
        lastFilter[ConfigConverter.ProcessDrive(29600)] = 61;
        lastFilter[ConfigConverter.ProcessDrive(29625)] = 62;
        lastFilter[ConfigConverter.ProcessDrive(29648)] = 63;
        // 30354 gets 64 although the neighbouring arguments lie between about 29650 and 29690. As
        // elsewhere, only the right-hand literal decides the stored code.
        lastFilter[ConfigConverter.ProcessDrive(30354)] = 64;
        lastFilter[ConfigConverter.ProcessDrive(29688)] = 65;
        lastFilter[ConfigConverter.ProcessDrive(29691)] = 66;
        lastFilter[ConfigConverter.ProcessDrive(29001)] = 67;
        lastFilter[ConfigConverter.ProcessDrive(29694)] = 68;
        lastFilter[ConfigConverter.ProcessDrive(29697)] = 69;
        lastFilter[ConfigConverter.ProcessDrive(29700)] = 70;
        lastFilter[ConfigConverter.ProcessDrive(29703)] = 71;
        lastFilter[ConfigConverter.ProcessDrive(29010)] = 72;
        lastFilter[ConfigConverter.ProcessDrive(29706)] = 73;
        lastFilter[ConfigConverter.ProcessDrive(29709)] = 74;
        lastFilter[ConfigConverter.ProcessDrive(29712)] = 75;
        lastFilter[ConfigConverter.ProcessDrive(28998)] = 76;
        lastFilter[ConfigConverter.ProcessDrive(28995)] = 77;
        lastFilter[ConfigConverter.ProcessDrive(29715)] = 78;
        lastFilter[ConfigConverter.ProcessDrive(29718)] = 79;
        lastFilter[ConfigConverter.ProcessDrive(29721)] = 80;
        lastFilter[ConfigConverter.ProcessDrive(29724)] = 81;
        lastFilter[ConfigConverter.ProcessDrive(29727)] = 82;
        lastFilter[ConfigConverter.ProcessDrive(29730)] = 83;
        lastFilter[ConfigConverter.ProcessDrive(29733)] = 84;
        lastFilter[ConfigConverter.ProcessDrive(29736)] = 85;
        lastFilter[ConfigConverter.ProcessDrive(29004)] = 86;
        lastFilter[ConfigConverter.ProcessDrive(29739)] = 87;
        lastFilter[ConfigConverter.ProcessDrive(29742)] = 88;
        lastFilter[ConfigConverter.ProcessDrive(29007)] = 89;
        lastFilter[ConfigConverter.ProcessDrive(29745)] = 90;
        lastFilter[ConfigConverter.ProcessDrive(29748)] = 91;
        lastFilter[ConfigConverter.ProcessDrive(29767)] = 92;
        lastFilter[ConfigConverter.ProcessDrive(29774)] = 93;
        lastFilter[ConfigConverter.ProcessDrive(29795)] = 94;
        // This is the first of seven assignments that use argument 30166, with codes 95, 97, 109,
        // 111, 112, 117 and 125. If ProcessDrive is deterministic, each later assignment
        // overwrites the previous one, so that key ends up holding 125.
        lastFilter[ConfigConverter.ProcessDrive(30166)] = 95;
        lastFilter[ConfigConverter.ProcessDrive(36140)] = 96;
        // This is the second use of 30166. The indexer replaces 95 with 97 instead of failing, so
        // these repeats do not stop the method the way Dictionary.Add would with a duplicate key.
        lastFilter[ConfigConverter.ProcessDrive(30166)] = 97;
        lastFilter[ConfigConverter.ProcessDrive(30179)] = 98;
        lastFilter[ConfigConverter.ProcessDrive(29887)] = 99;
        lastFilter[ConfigConverter.ProcessDrive(30208)] = 100;
        lastFilter[ConfigConverter.ProcessDrive(30289)] = 101;
        lastFilter[ConfigConverter.ProcessDrive(30086)] = 102;
        lastFilter[ConfigConverter.ProcessDrive(30099)] = 103;
        lastFilter[ConfigConverter.ProcessDrive(30376)] = 104;
        lastFilter[ConfigConverter.ProcessDrive(30306)] = 105;
        lastFilter[ConfigConverter.ProcessDrive(31400)] = 106;
        lastFilter[ConfigConverter.ProcessDrive(30007)] = 107;
        lastFilter[ConfigConverter.ProcessDrive(30608)] = 108;
        // This is the third use of 30166, and 109 replaces 97. The next two lines overwrite it
        // again at once, with 111 and then 112.
        lastFilter[ConfigConverter.ProcessDrive(30166)] = 109;
        lastFilter[ConfigConverter.ProcessDrive(31513)] = 110;
        lastFilter[ConfigConverter.ProcessDrive(30166)] = 111;
        lastFilter[ConfigConverter.ProcessDrive(30166)] = 112;
        lastFilter[ConfigConverter.ProcessDrive(29669)] = 113;
        lastFilter[ConfigConverter.ProcessDrive(29171)] = 114;
        lastFilter[ConfigConverter.ProcessDrive(29955)] = 115;
        lastFilter[ConfigConverter.ProcessDrive(30233)] = 116;
        // This is the sixth use of 30166, and 117 replaces the 112 stored a few lines above.
        lastFilter[ConfigConverter.ProcessDrive(30166)] = 117;
        lastFilter[ConfigConverter.ProcessDrive(30073)] = 118;
        lastFilter[ConfigConverter.ProcessDrive(30541)] = 119;
        lastFilter[ConfigConverter.ProcessDrive(30397)] = 120;
        lastFilter[ConfigConverter.ProcessDrive(30761)] = 121;
        lastFilter[ConfigConverter.ProcessDrive(31865)] = 122;
        lastFilter[ConfigConverter.ProcessDrive(30034)] = 123;
        lastFilter[ConfigConverter.ProcessDrive(30686)] = 124;
        // This is the last use of 30166, so 125 is the value that key keeps. Moving any of the
        // earlier six lines below this one would change the surviving code.
        lastFilter[ConfigConverter.ProcessDrive(30166)] = 125;
        lastFilter[ConfigConverter.ProcessDrive(31978)] = 126;
        lastFilter[ConfigConverter.ProcessDrive(31494)] = 127;
        lastFilter[ConfigConverter.ProcessDrive(29816)] = 128;
        lastFilter[ConfigConverter.ProcessDrive(29837)] = 129;
        lastFilter[ConfigConverter.ProcessDrive(29846)] = 130;
        lastFilter[ConfigConverter.ProcessDrive(29915)] = 131;
        lastFilter[ConfigConverter.ProcessDrive(29880)] = 132;
        lastFilter[ConfigConverter.ProcessDrive(30866)] = 133;
        lastFilter[ConfigConverter.ProcessDrive(29900)] = 134;
        lastFilter[ConfigConverter.ProcessDrive(30451)] = 135;
        lastFilter[ConfigConverter.ProcessDrive(31042)] = 136;
        lastFilter[ConfigConverter.ProcessDrive(30559)] = 137;
        lastFilter[ConfigConverter.ProcessDrive(29980)] = 138;
        lastFilter[ConfigConverter.ProcessDrive(30735)] = 139;
        // This is the second use of 29269. Its 140 replaces the 13 stored near the top, and
        // because this line comes later, 140 is the value that key keeps.
        lastFilter[ConfigConverter.ProcessDrive(29269)] = 140;
        lastFilter[ConfigConverter.ProcessDrive(30959)] = 141;
        lastFilter[ConfigConverter.ProcessDrive(30408)] = 142;
        lastFilter[ConfigConverter.ProcessDrive(30885)] = 143;
        lastFilter[ConfigConverter.ProcessDrive(30802)] = 144;
        lastFilter[ConfigConverter.ProcessDrive(30936)] = 145;
        lastFilter[ConfigConverter.ProcessDrive(31015)] = 146;
        lastFilter[ConfigConverter.ProcessDrive(30365)] = 147;
        lastFilter[ConfigConverter.ProcessDrive(30756)] = 148;
        lastFilter[ConfigConverter.ProcessDrive(30147)] = 149;
        lastFilter[ConfigConverter.ProcessDrive(30118)] = 150;
        lastFilter[ConfigConverter.ProcessDrive(30477)] = 151;
        lastFilter[ConfigConverter.ProcessDrive(30712)] = 152;
        lastFilter[ConfigConverter.ProcessDrive(30613)] = 153;
        lastFilter[ConfigConverter.ProcessDrive(30260)] = 154;
        lastFilter[ConfigConverter.ProcessDrive(30832)] = 155;
        lastFilter[ConfigConverter.ProcessDrive(30787)] = 156;
        lastFilter[ConfigConverter.ProcessDrive(30909)] = 157;
        lastFilter[ConfigConverter.ProcessDrive(30329)] = 158;
        // The codes are still consecutive by line here, and no value from 0 to 222 is skipped in
        // the assignments, so the highest code equals the number of assignment lines minus one.
        lastFilter[ConfigConverter.ProcessDrive(31116)] = 159;
        lastFilter[ConfigConverter.ProcessDrive(31061)] = 160;
        lastFilter[ConfigConverter.ProcessDrive(31074)] = 161;
        lastFilter[ConfigConverter.ProcessDrive(31140)] = 162;
        lastFilter[ConfigConverter.ProcessDrive(31097)] = 163;
        lastFilter[ConfigConverter.ProcessDrive(31129)] = 164;
        lastFilter[ConfigConverter.ProcessDrive(30554)] = 165;
        lastFilter[ConfigConverter.ProcessDrive(31153)] = 166;
        lastFilter[ConfigConverter.ProcessDrive(31225)] = 167;
        lastFilter[ConfigConverter.ProcessDrive(31170)] = 168;
        lastFilter[ConfigConverter.ProcessDrive(31183)] = 169;
        lastFilter[ConfigConverter.ProcessDrive(31206)] = 170;
        lastFilter[ConfigConverter.ProcessDrive(31293)] = 171;
        lastFilter[ConfigConverter.ProcessDrive(31238)] = 172;
        lastFilter[ConfigConverter.ProcessDrive(31251)] = 173;
        lastFilter[ConfigConverter.ProcessDrive(31274)] = 174;
        lastFilter[ConfigConverter.ProcessDrive(30780)] = 175;
        lastFilter[ConfigConverter.ProcessDrive(31306)] = 176;
        lastFilter[ConfigConverter.ProcessDrive(31374)] = 177;
        lastFilter[ConfigConverter.ProcessDrive(31319)] = 178;
        lastFilter[ConfigConverter.ProcessDrive(31332)] = 179;
        lastFilter[ConfigConverter.ProcessDrive(31387)] = 180;
        lastFilter[ConfigConverter.ProcessDrive(31355)] = 181;
        lastFilter[ConfigConverter.ProcessDrive(30998)] = 182;
        lastFilter[ConfigConverter.ProcessDrive(30595)] = 183;
        lastFilter[ConfigConverter.ProcessDrive(31468)] = 184;
        lastFilter[ConfigConverter.ProcessDrive(31413)] = 185;
        lastFilter[ConfigConverter.ProcessDrive(31426)] = 186;
        lastFilter[ConfigConverter.ProcessDrive(31449)] = 187;
        lastFilter[ConfigConverter.ProcessDrive(31481)] = 188;
        lastFilter[ConfigConverter.ProcessDrive(30821)] = 189;
        lastFilter[ConfigConverter.ProcessDrive(30691)] = 190;
        lastFilter[ConfigConverter.ProcessDrive(31581)] = 191;
        lastFilter[ConfigConverter.ProcessDrive(31526)] = 192;
        lastFilter[ConfigConverter.ProcessDrive(31539)] = 193;
        lastFilter[ConfigConverter.ProcessDrive(31605)] = 194;
        lastFilter[ConfigConverter.ProcessDrive(31562)] = 195;
        lastFilter[ConfigConverter.ProcessDrive(31594)] = 196;
        lastFilter[ConfigConverter.ProcessDrive(30638)] = 197;
        lastFilter[ConfigConverter.ProcessDrive(31618)] = 198;
        lastFilter[ConfigConverter.ProcessDrive(31690)] = 199;
        lastFilter[ConfigConverter.ProcessDrive(31635)] = 200;
        lastFilter[ConfigConverter.ProcessDrive(31648)] = 201;
        lastFilter[ConfigConverter.ProcessDrive(31671)] = 202;
        lastFilter[ConfigConverter.ProcessDrive(31758)] = 203;
        lastFilter[ConfigConverter.ProcessDrive(31703)] = 204;
        lastFilter[ConfigConverter.ProcessDrive(31716)] = 205;
        lastFilter[ConfigConverter.ProcessDrive(31739)] = 206;
        lastFilter[ConfigConverter.ProcessDrive(30991)] = 207;
        lastFilter[ConfigConverter.ProcessDrive(31771)] = 208;
        lastFilter[ConfigConverter.ProcessDrive(31839)] = 209;
        lastFilter[ConfigConverter.ProcessDrive(31784)] = 210;
        lastFilter[ConfigConverter.ProcessDrive(31797)] = 211;
        lastFilter[ConfigConverter.ProcessDrive(31852)] = 212;
        lastFilter[ConfigConverter.ProcessDrive(31820)] = 213;
        lastFilter[ConfigConverter.ProcessDrive(30853)] = 214;
        lastFilter[ConfigConverter.ProcessDrive(30673)] = 215;
        lastFilter[ConfigConverter.ProcessDrive(31933)] = 216;
        lastFilter[ConfigConverter.ProcessDrive(31878)] = 217;
        lastFilter[ConfigConverter.ProcessDrive(31891)] = 218;
        lastFilter[ConfigConverter.ProcessDrive(31914)] = 219;
        lastFilter[ConfigConverter.ProcessDrive(31946)] = 220;
        lastFilter[ConfigConverter.ProcessDrive(30898)] = 221;
        // This is the last entry, with code 222. There are 223 assignments, and the two repeated
        // arguments account for seven overwrites. So if ProcessDrive is deterministic, the
        // finished table holds at most 216 keys, and fewer if two different arguments produce the
        // same string.
        lastFilter[ConfigConverter.ProcessDrive(31959)] = 222;
    }
}
