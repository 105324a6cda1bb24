/*
 * Builds two static lookup tables that map strings returned by BuilderSettings.HideMenu to integer
 * positions from 0 to 222. It also sets two instance values when an instance is created.
 * ListTeltanex fills currentFilter and AttachConnection fills activePath; each creates a fresh
 * Dictionary<string, int> and then makes 223 indexer assignments in a fixed order. Both methods
 * use the same arguments and the same values in the same order, so the two tables match whenever
 * HideMenu returns the same string for the same number. Because the indexer overwrites instead of
 * throwing, a key that repeats keeps the value of its last assignment, so the order of the
 * statements is part of the result.
 */
using System.Collections.Generic;
namespace MivaFen.Render.Xamarin.Mac
{
    internal partial class ProjectDictionary : ActivityType
    {
        /// <summary>
        /// Assigns only the two instance members below. The body does not call ListTeltanex or
        /// AttachConnection, so creating an instance leaves currentFilter and activePath exactly as
        /// they were. Anything that reads those tables needs one of the two static builders to have
        /// run first.
        /// </summary>
        internal ProjectDictionary()
        {
            // Runs after field initializers and the base ActivityType constructor have finished.
            // Any value set for versionMap in either of those places is therefore replaced here by
            // the constant, with no check or calculation.
            this.versionMap = 2048;
            // Also stored as a plain constant, after versionMap. If either member is a property,
            // its setter runs here in this order. Otherwise the order of these two lines makes no
            // difference to the result.
            this.TestTextFile = 256;
        }

        /// <summary>
        /// Produces no return value; its only effect is to leave currentFilter pointing at a newly
        /// built table. It is private and static, so it can only be reached from inside this class,
        /// and it needs no instance. Each call starts over from an empty dictionary, so calling it
        /// twice gives an equal table rather than one with more entries.
        /// </summary>
        private static void ListTeltanex()
        {
            // The new, empty dictionary is stored in the field before any entry is added. Code
            // that reads currentFilter while this method runs therefore sees a partly filled
            // table. The previous dictionary is replaced, not cleared, so any reference taken
            // earlier still sees the old contents. Keys use the default string comparer, which is
            // ordinal and case-sensitive: two strings match only if every character is the same.
            currentFilter = new Dictionary<string, int>();
            // The indexer adds the key if it is new and overwrites the value if the key is already
            // present; it never throws for a duplicate. A null key from HideMenu would throw
            // ArgumentNullException. The field would then keep only the entries added before that
            // point, and nothing later in the method would run.
            currentFilter[BuilderSettings.HideMenu(30922)] = 0;
            currentFilter[BuilderSettings.HideMenu(30933)] = 1;
            currentFilter[BuilderSettings.HideMenu(30946)] = 2;
            currentFilter[BuilderSettings.HideMenu(30963)] = 3;
            currentFilter[BuilderSettings.HideMenu(30984)] = 4;
            currentFilter[BuilderSettings.HideMenu(30997)] = 5;
            currentFilter[BuilderSettings.HideMenu(31012)] = 6;
            currentFilter[BuilderSettings.HideMenu(31807)] = 7;
            currentFilter[BuilderSettings.HideMenu(31052)] = 8;
            currentFilter[BuilderSettings.HideMenu(31071)] = 9;
            currentFilter[BuilderSettings.HideMenu(31092)] = 10;
            currentFilter[BuilderSettings.HideMenu(31109)] = 11;
            currentFilter[BuilderSettings.HideMenu(31118)] = 12;
            currentFilter[BuilderSettings.HideMenu(31129)] = 13;
            currentFilter[BuilderSettings.HideMenu(31142)] = 14;
            currentFilter[BuilderSettings.HideMenu(31155)] = 15;
            currentFilter[BuilderSettings.HideMenu(31166)] = 16;
            currentFilter[BuilderSettings.HideMenu(31175)] = 17;
            currentFilter[BuilderSettings.HideMenu(31182)] = 18;
            currentFilter[BuilderSettings.HideMenu(31189)] = 19;
            currentFilter[BuilderSettings.HideMenu(31200)] = 20;
            currentFilter[BuilderSettings.HideMenu(31209)] = 21;
            currentFilter[BuilderSettings.HideMenu(31218)] = 22;
            currentFilter[BuilderSettings.HideMenu(31225)] = 23;
            currentFilter[BuilderSettings.HideMenu(31236)] = 24;
            currentFilter[BuilderSettings.HideMenu(31247)] = 25;
            currentFilter[BuilderSettings.HideMenu(31256)] = 26;
            currentFilter[BuilderSettings.HideMenu(31267)] = 27;
            currentFilter[BuilderSettings.HideMenu(31286)] = 28;
            currentFilter[BuilderSettings.HideMenu(31295)] = 29;
            currentFilter[BuilderSettings.HideMenu(31306)] = 30;
            currentFilter[BuilderSettings.HideMenu(31321)] = 31;
            currentFilter[BuilderSettings.HideMenu(31338)] = 32;
            currentFilter[BuilderSettings.HideMenu(31343)] = 33;
            currentFilter[BuilderSettings.HideMenu(31346)] = 34;
            currentFilter[BuilderSettings.HideMenu(31349)] = 35;
            currentFilter[BuilderSettings.HideMenu(31352)] = 36;
            currentFilter[BuilderSettings.HideMenu(31355)] = 37;
            currentFilter[BuilderSettings.HideMenu(31358)] = 38;
            currentFilter[BuilderSettings.HideMenu(31361)] = 39;
            // The argument here is far smaller than its neighbours, but the value stays in
            // sequence. Position 40 falls between 39 and 41, so the values still count up by one
            // with each line.
            currentFilter[BuilderSettings.HideMenu(166)] = 40;
            currentFilter[BuilderSettings.HideMenu(31364)] = 41;
            currentFilter[BuilderSettings.HideMenu(31367)] = 42;
            currentFilter[BuilderSettings.HideMenu(31370)] = 43;
            currentFilter[BuilderSettings.HideMenu(31373)] = 44;
            currentFilter[BuilderSettings.HideMenu(31376)] = 45;
            currentFilter[BuilderSettings.HideMenu(31379)] = 46;
            currentFilter[BuilderSettings.HideMenu(31382)] = 47;
            currentFilter[BuilderSettings.HideMenu(31385)] = 48;
            currentFilter[BuilderSettings.HideMenu(31388)] = 49;
            currentFilter[BuilderSettings.HideMenu(31391)] = 50;
            currentFilter[BuilderSettings.HideMenu(31394)] = 51;
            currentFilter[BuilderSettings.HideMenu(31397)] = 52;
            currentFilter[BuilderSettings.HideMenu(31400)] = 53;
            // This argument is also small compared with the ones around it, and the value again
            // stays in step at 54. Values depend only on the order of the statements, not on the
            // number passed to HideMenu.
            currentFilter[BuilderSettings.HideMenu(163)] = 54;
            currentFilter[BuilderSettings.HideMenu(31403)] = 55;
            currentFilter[BuilderSettings.HideMenu(31406)] = 56;
            currentFilter[BuilderSettings.HideMenu(31409)] = 57;
            currentFilter[BuilderSettings.HideMenu(31412)] = 58;
            currentFilter[BuilderSettings.HideMenu(31415)] = 59;
            currentFilter[BuilderSettings.HideMenu(31438)] = 60;
            currentFilter[BuilderSettings.HideMenu(31457)] = 61;
            currentFilter[BuilderSettings.HideMenu(31482)] = 62;
            currentFilter[BuilderSettings.HideMenu(31505)] = 63;
            currentFilter[BuilderSettings.HideMenu(32229)] = 64;
            currentFilter[BuilderSettings.HideMenu(31545)] = 65;
            currentFilter[BuilderSettings.HideMenu(31548)] = 66;
            currentFilter[BuilderSettings.HideMenu(31551)] = 67;
            currentFilter[BuilderSettings.HideMenu(31554)] = 68;
            currentFilter[BuilderSettings.HideMenu(31557)] = 69;
            currentFilter[BuilderSettings.HideMenu(31560)] = 70;
            currentFilter[BuilderSettings.HideMenu(31563)] = 71;
            currentFilter[BuilderSettings.HideMenu(31566)] = 72;
            currentFilter[BuilderSettings.HideMenu(31569)] = 73;
            currentFilter[BuilderSettings.HideMenu(31572)] = 74;
            currentFilter[BuilderSettings.HideMenu(31575)] = 75;
            currentFilter[BuilderSettings.HideMenu(31578)] = 76;
            currentFilter[BuilderSettings.HideMenu(31581)] = 77;
            currentFilter[BuilderSettings.HideMenu(31584)] = 78;
            currentFilter[BuilderSettings.HideMenu(31587)] = 79;
            currentFilter[BuilderSettings.HideMenu(31590)] = 80;
            currentFilter[BuilderSettings.HideMenu(31593)] = 81;
            currentFilter[BuilderSettings.HideMenu(31596)] = 82;
            currentFilter[BuilderSettings.HideMenu(31599)] = 83;
            currentFilter[BuilderSettings.HideMenu(31602)] = 84;
            currentFilter[BuilderSettings.HideMenu(31605)] = 85;
            currentFilter[BuilderSettings.HideMenu(31608)] = 86;
            currentFilter[BuilderSettings.HideMenu(31611)] = 87;
            currentFilter[BuilderSettings.HideMenu(31614)] = 88;
            currentFilter[BuilderSettings.HideMenu(31617)] = 89;
            currentFilter[BuilderSettings.HideMenu(31620)] = 90;
            currentFilter[BuilderSettings.HideMenu(31623)] = 91;
            currentFilter[BuilderSettings.HideMenu(31642)] = 92;
            currentFilter[BuilderSettings.HideMenu(31649)] = 93;
            currentFilter[BuilderSettings.HideMenu(31670)] = 94;
            // The argument 32041 first appears here, with value 95. It comes back with values 97,
            // 109, 111, 112, 117 and 125. If HideMenu returns the same string each time, every
            // later line overwrites the one before. A lookup of that string then returns 125, and
            // the values 95, 97, 109, 111, 112 and 117 are never returned for any key.
            currentFilter[BuilderSettings.HideMenu(32041)] = 95;
            // The value 96 goes to a different argument between two uses of 32041. So the sequence
            // of values has no gaps in the source, even where a key is repeated.
            currentFilter[BuilderSettings.HideMenu(38015)] = 96;
            currentFilter[BuilderSettings.HideMenu(32041)] = 97;
            currentFilter[BuilderSettings.HideMenu(32054)] = 98;
            currentFilter[BuilderSettings.HideMenu(31762)] = 99;
            currentFilter[BuilderSettings.HideMenu(32083)] = 100;
            currentFilter[BuilderSettings.HideMenu(32164)] = 101;
            currentFilter[BuilderSettings.HideMenu(31961)] = 102;
            currentFilter[BuilderSettings.HideMenu(31974)] = 103;
            currentFilter[BuilderSettings.HideMenu(32251)] = 104;
            currentFilter[BuilderSettings.HideMenu(32181)] = 105;
            currentFilter[BuilderSettings.HideMenu(33275)] = 106;
            currentFilter[BuilderSettings.HideMenu(31882)] = 107;
            currentFilter[BuilderSettings.HideMenu(32483)] = 108;
            currentFilter[BuilderSettings.HideMenu(32041)] = 109;
            currentFilter[BuilderSettings.HideMenu(33388)] = 110;
            currentFilter[BuilderSettings.HideMenu(32041)] = 111;
            currentFilter[BuilderSettings.HideMenu(32041)] = 112;
            currentFilter[BuilderSettings.HideMenu(31526)] = 113;
            currentFilter[BuilderSettings.HideMenu(31031)] = 114;
            currentFilter[BuilderSettings.HideMenu(31830)] = 115;
            currentFilter[BuilderSettings.HideMenu(32108)] = 116;
            currentFilter[BuilderSettings.HideMenu(32041)] = 117;
            currentFilter[BuilderSettings.HideMenu(31948)] = 118;
            currentFilter[BuilderSettings.HideMenu(32416)] = 119;
            currentFilter[BuilderSettings.HideMenu(32272)] = 120;
            currentFilter[BuilderSettings.HideMenu(32636)] = 121;
            currentFilter[BuilderSettings.HideMenu(33740)] = 122;
            currentFilter[BuilderSettings.HideMenu(31909)] = 123;
            currentFilter[BuilderSettings.HideMenu(32561)] = 124;
            currentFilter[BuilderSettings.HideMenu(32041)] = 125;
            currentFilter[BuilderSettings.HideMenu(33853)] = 126;
            currentFilter[BuilderSettings.HideMenu(33369)] = 127;
            currentFilter[BuilderSettings.HideMenu(31691)] = 128;
            currentFilter[BuilderSettings.HideMenu(31712)] = 129;
            currentFilter[BuilderSettings.HideMenu(31721)] = 130;
            currentFilter[BuilderSettings.HideMenu(31790)] = 131;
            currentFilter[BuilderSettings.HideMenu(31755)] = 132;
            currentFilter[BuilderSettings.HideMenu(32741)] = 133;
            currentFilter[BuilderSettings.HideMenu(31775)] = 134;
            currentFilter[BuilderSettings.HideMenu(32326)] = 135;
            currentFilter[BuilderSettings.HideMenu(32917)] = 136;
            currentFilter[BuilderSettings.HideMenu(32434)] = 137;
            currentFilter[BuilderSettings.HideMenu(31855)] = 138;
            currentFilter[BuilderSettings.HideMenu(32610)] = 139;
            // The argument 31129 was already used earlier with value 13. Assuming HideMenu gives
            // the same string for it, this line overwrites that entry. The string then maps to
            // 140, and a lookup never returns 13.
            currentFilter[BuilderSettings.HideMenu(31129)] = 140;
            currentFilter[BuilderSettings.HideMenu(32834)] = 141;
            currentFilter[BuilderSettings.HideMenu(32283)] = 142;
            currentFilter[BuilderSettings.HideMenu(32760)] = 143;
            currentFilter[BuilderSettings.HideMenu(32677)] = 144;
            currentFilter[BuilderSettings.HideMenu(32811)] = 145;
            currentFilter[BuilderSettings.HideMenu(32890)] = 146;
            currentFilter[BuilderSettings.HideMenu(32240)] = 147;
            currentFilter[BuilderSettings.HideMenu(32631)] = 148;
            currentFilter[BuilderSettings.HideMenu(32022)] = 149;
            currentFilter[BuilderSettings.HideMenu(31993)] = 150;
            currentFilter[BuilderSettings.HideMenu(32352)] = 151;
            currentFilter[BuilderSettings.HideMenu(32587)] = 152;
            currentFilter[BuilderSettings.HideMenu(32488)] = 153;
            currentFilter[BuilderSettings.HideMenu(32135)] = 154;
            currentFilter[BuilderSettings.HideMenu(32707)] = 155;
            currentFilter[BuilderSettings.HideMenu(32662)] = 156;
            currentFilter[BuilderSettings.HideMenu(32784)] = 157;
            currentFilter[BuilderSettings.HideMenu(32204)] = 158;
            currentFilter[BuilderSettings.HideMenu(32991)] = 159;
            currentFilter[BuilderSettings.HideMenu(32936)] = 160;
            currentFilter[BuilderSettings.HideMenu(32949)] = 161;
            currentFilter[BuilderSettings.HideMenu(33015)] = 162;
            currentFilter[BuilderSettings.HideMenu(32972)] = 163;
            currentFilter[BuilderSettings.HideMenu(33004)] = 164;
            currentFilter[BuilderSettings.HideMenu(32429)] = 165;
            currentFilter[BuilderSettings.HideMenu(33028)] = 166;
            currentFilter[BuilderSettings.HideMenu(33100)] = 167;
            currentFilter[BuilderSettings.HideMenu(33045)] = 168;
            currentFilter[BuilderSettings.HideMenu(33058)] = 169;
            currentFilter[BuilderSettings.HideMenu(33081)] = 170;
            currentFilter[BuilderSettings.HideMenu(33168)] = 171;
            currentFilter[BuilderSettings.HideMenu(33113)] = 172;
            currentFilter[BuilderSettings.HideMenu(33126)] = 173;
            currentFilter[BuilderSettings.HideMenu(33149)] = 174;
            currentFilter[BuilderSettings.HideMenu(32655)] = 175;
            currentFilter[BuilderSettings.HideMenu(33181)] = 176;
            currentFilter[BuilderSettings.HideMenu(33249)] = 177;
            currentFilter[BuilderSettings.HideMenu(33194)] = 178;
            currentFilter[BuilderSettings.HideMenu(33207)] = 179;
            currentFilter[BuilderSettings.HideMenu(33262)] = 180;
            currentFilter[BuilderSettings.HideMenu(33230)] = 181;
            currentFilter[BuilderSettings.HideMenu(32873)] = 182;
            currentFilter[BuilderSettings.HideMenu(32470)] = 183;
            currentFilter[BuilderSettings.HideMenu(33343)] = 184;
            currentFilter[BuilderSettings.HideMenu(33288)] = 185;
            currentFilter[BuilderSettings.HideMenu(33301)] = 186;
            currentFilter[BuilderSettings.HideMenu(33324)] = 187;
            currentFilter[BuilderSettings.HideMenu(33356)] = 188;
            currentFilter[BuilderSettings.HideMenu(32696)] = 189;
            currentFilter[BuilderSettings.HideMenu(32566)] = 190;
            currentFilter[BuilderSettings.HideMenu(33456)] = 191;
            currentFilter[BuilderSettings.HideMenu(33401)] = 192;
            currentFilter[BuilderSettings.HideMenu(33414)] = 193;
            currentFilter[BuilderSettings.HideMenu(33480)] = 194;
            currentFilter[BuilderSettings.HideMenu(33437)] = 195;
            currentFilter[BuilderSettings.HideMenu(33469)] = 196;
            currentFilter[BuilderSettings.HideMenu(32513)] = 197;
            currentFilter[BuilderSettings.HideMenu(33493)] = 198;
            currentFilter[BuilderSettings.HideMenu(33565)] = 199;
            currentFilter[BuilderSettings.HideMenu(33510)] = 200;
            currentFilter[BuilderSettings.HideMenu(33523)] = 201;
            currentFilter[BuilderSettings.HideMenu(33546)] = 202;
            currentFilter[BuilderSettings.HideMenu(33633)] = 203;
            currentFilter[BuilderSettings.HideMenu(33578)] = 204;
            currentFilter[BuilderSettings.HideMenu(33591)] = 205;
            currentFilter[BuilderSettings.HideMenu(33614)] = 206;
            currentFilter[BuilderSettings.HideMenu(32866)] = 207;
            currentFilter[BuilderSettings.HideMenu(33646)] = 208;
            currentFilter[BuilderSettings.HideMenu(33714)] = 209;
            currentFilter[BuilderSettings.HideMenu(33659)] = 210;
            currentFilter[BuilderSettings.HideMenu(33672)] = 211;
            currentFilter[BuilderSettings.HideMenu(33727)] = 212;
            currentFilter[BuilderSettings.HideMenu(33695)] = 213;
            currentFilter[BuilderSettings.HideMenu(32728)] = 214;
            currentFilter[BuilderSettings.HideMenu(32548)] = 215;
            currentFilter[BuilderSettings.HideMenu(33808)] = 216;
            currentFilter[BuilderSettings.HideMenu(33753)] = 217;
            currentFilter[BuilderSettings.HideMenu(33766)] = 218;
            currentFilter[BuilderSettings.HideMenu(33789)] = 219;
            currentFilter[BuilderSettings.HideMenu(33821)] = 220;
            currentFilter[BuilderSettings.HideMenu(32773)] = 221;
            // Last assignment; 222 is the largest value any key can hold. There are 223
            // assignments in all. With 32041 used seven times and 31129 twice, the table ends with
            // 216 entries, if HideMenu is consistent and gives different strings for different
            // numbers. Reading a string that is not a key with the indexer throws
            // KeyNotFoundException, so callers that may pass other strings need TryGetValue or
            // ContainsKey.
            currentFilter[BuilderSettings.HideMenu(33834)] = 222;
        }

        /// <summary>
        /// Builds activePath with the same 223 assignments, in the same order, as ListTeltanex uses
        /// for currentFilter. The two tables are separate dictionary objects, so changing one has
        /// no effect on the other. The lists match line for line, so a change to one method leaves
        /// the two tables different unless the other is changed the same way. Like its twin, it is
        /// private and static and returns nothing.
        /// </summary>
        private static void AttachConnection()
        {
            // Assigning a new dictionary first replaces whatever activePath held before. A second
            // call gives a new table equal to the first one instead of adding to it. Until the
            // last line below has run, readers of activePath see only the entries added so far.
            activePath = new Dictionary<string, int>();
            // The first entry maps the string for 30922 to 0. This matches the first entry of
            // currentFilter, so a key found in one table gives the same position in the other, as
            // long as HideMenu returns the same string both times.
            activePath[BuilderSettings.HideMenu(30922)] = 0;
            activePath[BuilderSettings.HideMenu(30933)] = 1;
            activePath[BuilderSettings.HideMenu(30946)] = 2;
            activePath[BuilderSettings.HideMenu(30963)] = 3;
            activePath[BuilderSettings.HideMenu(30984)] = 4;
            activePath[BuilderSettings.HideMenu(30997)] = 5;
            activePath[BuilderSettings.HideMenu(31012)] = 6;
            activePath[BuilderSettings.HideMenu(31807)] = 7;
            activePath[BuilderSettings.HideMenu(31052)] = 8;
            activePath[BuilderSettings.HideMenu(31071)] = 9;
            activePath[BuilderSettings.HideMenu(31092)] = 10;
            activePath[BuilderSettings.HideMenu(31109)] = 11;
            activePath[BuilderSettings.HideMenu(31118)] = 12;
            activePath[BuilderSettings.HideMenu(31129)] = 13;
            activePath[BuilderSettings.HideMenu(31142)] = 14;
            activePath[BuilderSettings.HideMenu(31155)] = 15;
            activePath[BuilderSettings.HideMenu(31166)] = 16;
            activePath[BuilderSettings.HideMenu(31175)] = 17;
            activePath[BuilderSettings.HideMenu(31182)] = 18;
            activePath[BuilderSettings.HideMenu(31189)] = 19;
            activePath[BuilderSettings.HideMenu(31200)] = 20;
            activePath[BuilderSettings.HideMenu(31209)] = 21;
            activePath[BuilderSettings.HideMenu(31218)] = 22;
            activePath[BuilderSettings.HideMenu(31225)] = 23;
            activePath[BuilderSettings.HideMenu(31236)] = 24;
            activePath[BuilderSettings.HideMenu(31247)] = 25;
            activePath[BuilderSettings.HideMenu(31256)] = 26;
            activePath[BuilderSettings.HideMenu(31267)] = 27;
            activePath[BuilderSettings.HideMenu(31286)] = 28;
            activePath[BuilderSettings.HideMenu(31295)] = 29;
            activePath[BuilderSettings.HideMenu(31306)] = 30;
            activePath[BuilderSettings.HideMenu(31321)] = 31;
            activePath[BuilderSettings.HideMenu(31338)] = 32;
            activePath[BuilderSettings.HideMenu(31343)] = 33;
            activePath[BuilderSettings.HideMenu(31346)] = 34;
            activePath[BuilderSettings.HideMenu(31349)] = 35;
            activePath[BuilderSettings.HideMenu(31352)] = 36;
            activePath[BuilderSettings.HideMenu(31355)] = 37;
            activePath[BuilderSettings.HideMenu(31358)] = 38;
            activePath[BuilderSettings.HideMenu(31361)] = 39;
            // As in currentFilter, this small argument still gets the next value, 40. Both tables
            // depend on the position of each line, not on the argument, so moving a line changes
            // the value its key gets.
            activePath[BuilderSettings.HideMenu(166)] = 40;
            activePath[BuilderSettings.HideMenu(31364)] = 41;
            activePath[BuilderSettings.HideMenu(31367)] = 42;
            activePath[BuilderSettings.HideMenu(31370)] = 43;
            activePath[BuilderSettings.HideMenu(31373)] = 44;
            activePath[BuilderSettings.HideMenu(31376)] = 45;
            activePath[BuilderSettings.HideMenu(31379)] = 46;
            activePath[BuilderSettings.HideMenu(31382)] = 47;
            activePath[BuilderSettings.HideMenu(31385)] = 48;
            activePath[BuilderSettings.HideMenu(31388)] = 49;
            activePath[BuilderSettings.HideMenu(31391)] = 50;
            activePath[BuilderSettings.HideMenu(31394)] = 51;
            activePath[BuilderSettings.HideMenu(31397)] = 52;
            activePath[BuilderSettings.HideMenu(31400)] = 53;
            activePath[BuilderSettings.HideMenu(163)] = 54;
            activePath[BuilderSettings.HideMenu(31403)] = 55;
            activePath[BuilderSettings.HideMenu(31406)] = 56;
            activePath[BuilderSettings.HideMenu(31409)] = 57;
            activePath[BuilderSettings.HideMenu(31412)] = 58;
            activePath[BuilderSettings.HideMenu(31415)] = 59;
            activePath[BuilderSettings.HideMenu(31438)] = 60;
            activePath[BuilderSettings.HideMenu(31457)] = 61;
            activePath[BuilderSettings.HideMenu(31482)] = 62;
            activePath[BuilderSettings.HideMenu(31505)] = 63;
            activePath[BuilderSettings.HideMenu(32229)] = 64;
            activePath[BuilderSettings.HideMenu(31545)] = 65;
            activePath[BuilderSettings.HideMenu(31548)] = 66;
            activePath[BuilderSettings.HideMenu(31551)] = 67;
            activePath[BuilderSettings.HideMenu(31554)] = 68;
            activePath[BuilderSettings.HideMenu(31557)] = 69;
            activePath[BuilderSettings.HideMenu(31560)] = 70;
            activePath[BuilderSettings.HideMenu(31563)] = 71;
            activePath[BuilderSettings.HideMenu(31566)] = 72;
            activePath[BuilderSettings.HideMenu(31569)] = 73;
            activePath[BuilderSettings.HideMenu(31572)] = 74;
            activePath[BuilderSettings.HideMenu(31575)] = 75;
            activePath[BuilderSettings.HideMenu(31578)] = 76;
            activePath[BuilderSettings.HideMenu(31581)] = 77;
            activePath[BuilderSettings.HideMenu(31584)] = 78;
            activePath[BuilderSettings.HideMenu(31587)] = 79;
            activePath[BuilderSettings.HideMenu(31590)] = 80;
            activePath[BuilderSettings.HideMenu(31593)] = 81;
            activePath[BuilderSettings.HideMenu(31596)] = 82;
            activePath[BuilderSettings.HideMenu(31599)] = 83;
            activePath[BuilderSettings.HideMenu(31602)] = 84;
            activePath[BuilderSettings.HideMenu(31605)] = 85;
            activePath[BuilderSettings.HideMenu(31608)] = 86;
            activePath[BuilderSettings.HideMenu(31611)] = 87;
            activePath[BuilderSettings.HideMenu(31614)] = 88;
            activePath[BuilderSettings.HideMenu(31617)] = 89;
            activePath[BuilderSettings.HideMenu(31620)] = 90;
            activePath[BuilderSettings.HideMenu(31623)] = 91;
            activePath[BuilderSettings.HideMenu(31642)] = 92;
            activePath[BuilderSettings.HideMenu(31649)] = 93;
            activePath[BuilderSettings.HideMenu(31670)] = 94;
            // The same seven uses of 32041 occur in this method, with values 95, 97, 109, 111,
            // 112, 117 and 125. So the activePath entry for that string ends at 125, the same as
            // in currentFilter.
            activePath[BuilderSettings.HideMenu(32041)] = 95;
            activePath[BuilderSettings.HideMenu(38015)] = 96;
            activePath[BuilderSettings.HideMenu(32041)] = 97;
            activePath[BuilderSettings.HideMenu(32054)] = 98;
            activePath[BuilderSettings.HideMenu(31762)] = 99;
            activePath[BuilderSettings.HideMenu(32083)] = 100;
            activePath[BuilderSettings.HideMenu(32164)] = 101;
            activePath[BuilderSettings.HideMenu(31961)] = 102;
            activePath[BuilderSettings.HideMenu(31974)] = 103;
            activePath[BuilderSettings.HideMenu(32251)] = 104;
            activePath[BuilderSettings.HideMenu(32181)] = 105;
            activePath[BuilderSettings.HideMenu(33275)] = 106;
            activePath[BuilderSettings.HideMenu(31882)] = 107;
            activePath[BuilderSettings.HideMenu(32483)] = 108;
            activePath[BuilderSettings.HideMenu(32041)] = 109;
            activePath[BuilderSettings.HideMenu(33388)] = 110;
            activePath[BuilderSettings.HideMenu(32041)] = 111;
            activePath[BuilderSettings.HideMenu(32041)] = 112;
            activePath[BuilderSettings.HideMenu(31526)] = 113;
            activePath[BuilderSettings.HideMenu(31031)] = 114;
            activePath[BuilderSettings.HideMenu(31830)] = 115;
            activePath[BuilderSettings.HideMenu(32108)] = 116;
            activePath[BuilderSettings.HideMenu(32041)] = 117;
            activePath[BuilderSettings.HideMenu(31948)] = 118;
            activePath[BuilderSettings.HideMenu(32416)] = 119;
            activePath[BuilderSettings.HideMenu(32272)] = 120;
            activePath[BuilderSettings.HideMenu(32636)] = 121;
            activePath[BuilderSettings.HideMenu(33740)] = 122;
            activePath[BuilderSettings.HideMenu(31909)] = 123;
            activePath[BuilderSettings.HideMenu(32561)] = 124;
            activePath[BuilderSettings.HideMenu(32041)] = 125;
            activePath[BuilderSettings.HideMenu(33853)] = 126;
            activePath[BuilderSettings.HideMenu(33369)] = 127;
            activePath[BuilderSettings.HideMenu(31691)] = 128;
            activePath[BuilderSettings.HideMenu(31712)] = 129;
            activePath[BuilderSettings.HideMenu(31721)] = 130;
            activePath[BuilderSettings.HideMenu(31790)] = 131;
            activePath[BuilderSettings.HideMenu(31755)] = 132;
            activePath[BuilderSettings.HideMenu(32741)] = 133;
            activePath[BuilderSettings.HideMenu(31775)] = 134;
            activePath[BuilderSettings.HideMenu(32326)] = 135;
            activePath[BuilderSettings.HideMenu(32917)] = 136;
            activePath[BuilderSettings.HideMenu(32434)] = 137;
            activePath[BuilderSettings.HideMenu(31855)] = 138;
            activePath[BuilderSettings.HideMenu(32610)] = 139;
            // The second use of 31129 overwrites the 13 set near the start. In activePath, as in
            // currentFilter, this key ends up at 140.
            activePath[BuilderSettings.HideMenu(31129)] = 140;
            activePath[BuilderSettings.HideMenu(32834)] = 141;
            activePath[BuilderSettings.HideMenu(32283)] = 142;
            activePath[BuilderSettings.HideMenu(32760)] = 143;
            activePath[BuilderSettings.HideMenu(32677)] = 144;
            activePath[BuilderSettings.HideMenu(32811)] = 145;
            activePath[BuilderSettings.HideMenu(32890)] = 146;
            activePath[BuilderSettings.HideMenu(32240)] = 147;
            activePath[BuilderSettings.HideMenu(32631)] = 148;
            activePath[BuilderSettings.HideMenu(32022)] = 149;
            activePath[BuilderSettings.HideMenu(31993)] = 150;
            activePath[BuilderSettings.HideMenu(32352)] = 151;
            activePath[BuilderSettings.HideMenu(32587)] = 152;
            activePath[BuilderSettings.HideMenu(32488)] = 153;
            activePath[BuilderSettings.HideMenu(32135)] = 154;
            activePath[BuilderSettings.HideMenu(32707)] = 155;
            activePath[BuilderSettings.HideMenu(32662)] = 156;
            activePath[BuilderSettings.HideMenu(32784)] = 157;
            activePath[BuilderSettings.HideMenu(32204)] = 158;
            activePath[BuilderSettings.HideMenu(32991)] = 159;
            activePath[BuilderSettings.HideMenu(32936)] = 160;
            activePath[BuilderSettings.HideMenu(32949)] = 161;
            activePath[BuilderSettings.HideMenu(33015)] = 162;
            activePath[BuilderSettings.HideMenu(32972)] = 163;
            activePath[BuilderSettings.HideMenu(33004)] = 164;
            activePath[BuilderSettings.HideMenu(32429)] = 165;
            activePath[BuilderSettings.HideMenu(33028)] = 166;
            activePath[BuilderSettings.HideMenu(33100)] = 167;
            activePath[BuilderSettings.HideMenu(33045)] = 168;
            activePath[BuilderSettings.HideMenu(33058)] = 169;
            activePath[BuilderSettings.HideMenu(33081)] = 170;
            activePath[BuilderSettings.HideMenu(33168)] = 171;
            activePath[BuilderSettings.HideMenu(33113)] = 172;
            activePath[BuilderSettings.HideMenu(33126)] = 173;
            activePath[BuilderSettings.HideMenu(33149)] = 174;
            activePath[BuilderSettings.HideMenu(32655)] = 175;
            activePath[BuilderSettings.HideMenu(33181)] = 176;
            activePath[BuilderSettings.HideMenu(33249)] = 177;
            activePath[BuilderSettings.HideMenu(33194)] = 178;
            activePath[BuilderSettings.HideMenu(33207)] = 179;
            activePath[BuilderSettings.HideMenu(33262)] = 180;
            activePath[BuilderSettings.HideMenu(33230)] = 181;
            activePath[BuilderSettings.HideMenu(32873)] = 182;
            activePath[BuilderSettings.HideMenu(32470)] = 183;
            activePath[BuilderSettings.HideMenu(33343)] = 184;
            activePath[BuilderSettings.HideMenu(33288)] = 185;
            activePath[BuilderSettings.HideMenu(33301)] = 186;
            activePath[BuilderSettings.HideMenu(33324)] = 187;
            activePath[BuilderSettings.HideMenu(33356)] = 188;
            activePath[BuilderSettings.HideMenu(32696)] = 189;
            activePath[BuilderSettings.HideMenu(32566)] = 190;
            activePath[BuilderSettings.HideMenu(33456)] = 191;
            activePath[BuilderSettings.HideMenu(33401)] = 192;
            activePath[BuilderSettings.HideMenu(33414)] = 193;
            activePath[BuilderSettings.HideMenu(33480)] = 194;
            activePath[BuilderSettings.HideMenu(33437)] = 195;
            activePath[BuilderSettings.HideMenu(33469)] = 196;
            activePath[BuilderSettings.HideMenu(32513)] = 197;
            activePath[BuilderSettings.HideMenu(33493)] = 198;
            activePath[BuilderSettings.HideMenu(33565)] = 199;
            activePath[BuilderSettings.HideMenu(33510)] = 200;
            activePath[BuilderSettings.HideMenu(33523)] = 201;
            activePath[BuilderSettings.HideMenu(33546)] = 202;
            activePath[BuilderSettings.HideMenu(33633)] = 203;
            activePath[BuilderSettings.HideMenu(33578)] = 204;
            activePath[BuilderSettings.HideMenu(33591)] = 205;
            activePath[BuilderSettings.HideMenu(33614)] = 206;
            activePath[BuilderSettings.HideMenu(32866)] = 207;
            activePath[BuilderSettings.HideMenu(33646)] = 208;
            activePath[BuilderSettings.HideMenu(33714)] = 209;
            activePath[BuilderSettings.HideMenu(33659)] = 210;
            activePath[BuilderSettings.HideMenu(33672)] = 211;
            activePath[BuilderSettings.HideMenu(33727)] = 212;
            activePath[BuilderSettings.HideMenu(33695)] = 213;
            activePath[BuilderSettings.HideMenu(32728)] = 214;
            activePath[BuilderSettings.HideMenu(32548)] = 215;
            activePath[BuilderSettings.HideMenu(33808)] = 216;
            activePath[BuilderSettings.HideMenu(33753)] = 217;
            activePath[BuilderSettings.HideMenu(33766)] = 218;
            activePath[BuilderSettings.HideMenu(33789)] = 219;
            activePath[BuilderSettings.HideMenu(33821)] = 220;
            activePath[BuilderSettings.HideMenu(32773)] = 221;
            // Final entry, value 222, matching the last line of ListTeltanex. After this the table
            // is complete, with the same 216 distinct keys and the same values as currentFilter,
            // under the same assumptions about HideMenu.
            activePath[BuilderSettings.HideMenu(33834)] = 222;
        }
    }
}
