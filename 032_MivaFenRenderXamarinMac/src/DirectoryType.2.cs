/*
 * Builds two static lookup tables that map strings from DomainSettings.ListControl to whole
 * numbers, and gives the constructor its fixed starting values. ClearTreeNode fills activeCaption
 * and ExitTextFile fills urlInstance with the same 223 writes in the same order. Each write stores
 * its position in the sequence, from 0 to 222. So, as long as ListControl returns the same string
 * for the same argument, both tables end up with the same number for each key. Each method
 * replaces its field with a new dictionary rather than clearing the old one, so a repeat call
 * rebuilds from scratch. Both methods are private, so only members of DirectoryType can call them,
 * and a reader of either field relies on the matching method having run first.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.Mac
{
    internal partial class DirectoryType:TemplateTree
    {
        /// <summary>
        /// Initializes a new instance of the DirectoryType class.
        /// </summary>
        internal DirectoryType()
        {
            // The body runs after the implicit parameterless base constructor of TemplateTree. Any
            // value that constructor left in captionDisposed or UnregisterIcon is therefore
            // replaced here. Every object made through this constructor starts with 2048 and 256
            // in these two members.
            captionDisposed = 2048;
            // Neither assignment reads the other member, so swapping these two lines would not
            // change the result.
            UnregisterIcon = 256;
        }

        /// <summary>
        /// Rebuilds activeCaption from nothing: the field gets a fresh dictionary, and then 223
        /// indexer writes each store the count of writes made before them. The method is static and
        /// takes no input, so every call builds the same table as long as ListControl is repeatable
        /// for the same argument. A second call drops the old dictionary from the field, along with
        /// any entries other code added to it in the meantime.
        /// </summary>
        private static void ClearTreeNode()
        {
            // The field points at the new, empty dictionary before any entry goes in, so until
            // this method returns, activeCaption holds only the entries written so far. If a
            // ListControl call throws, or returns null so that the indexer throws
            // ArgumentNullException, the field keeps that partial table rather than its earlier
            // one. No comparer is passed, so keys are matched with default string equality, which
            // is ordinal and case-sensitive.
            activeCaption = new Dictionary<string, int>();
            // The writes use the indexer rather than Add. A key that is already present therefore
            // has its value replaced instead of raising ArgumentException, and the last write for
            // a key decides the value a lookup returns. The values start at 0 and rise by one per
            // write whether or not the key is new.
            activeCaption[DomainSettings.ListControl(30922)] = 0;
            // Each write makes one ListControl call, and nothing here caches the results. Building
            // this table costs 223 calls, and every further call of this method costs 223 more.
            activeCaption[DomainSettings.ListControl(30933)] = 1;
            activeCaption[DomainSettings.ListControl(30946)] = 2;
            activeCaption[DomainSettings.ListControl(30963)] = 3;
            activeCaption[DomainSettings.ListControl(30984)] = 4;
            activeCaption[DomainSettings.ListControl(30997)] = 5;
            activeCaption[DomainSettings.ListControl(31012)] = 6;
            activeCaption[DomainSettings.ListControl(31807)] = 7;
            activeCaption[DomainSettings.ListControl(31052)] = 8;
            activeCaption[DomainSettings.ListControl(31071)] = 9;
            activeCaption[DomainSettings.ListControl(31092)] = 10;
            activeCaption[DomainSettings.ListControl(31109)] = 11;
            activeCaption[DomainSettings.ListControl(31118)] = 12;
            activeCaption[DomainSettings.ListControl(31129)] = 13;
            activeCaption[DomainSettings.ListControl(31142)] = 14;
            activeCaption[DomainSettings.ListControl(31155)] = 15;
            activeCaption[DomainSettings.ListControl(31166)] = 16;
            activeCaption[DomainSettings.ListControl(31175)] = 17;
            activeCaption[DomainSettings.ListControl(31182)] = 18;
            activeCaption[DomainSettings.ListControl(31189)] = 19;
            activeCaption[DomainSettings.ListControl(31200)] = 20;
            activeCaption[DomainSettings.ListControl(31209)] = 21;
            activeCaption[DomainSettings.ListControl(31218)] = 22;
            activeCaption[DomainSettings.ListControl(31225)] = 23;
            activeCaption[DomainSettings.ListControl(31236)] = 24;
            activeCaption[DomainSettings.ListControl(31247)] = 25;
            activeCaption[DomainSettings.ListControl(31256)] = 26;
            activeCaption[DomainSettings.ListControl(31267)] = 27;
            activeCaption[DomainSettings.ListControl(31286)] = 28;
            activeCaption[DomainSettings.ListControl(31295)] = 29;
            activeCaption[DomainSettings.ListControl(31306)] = 30;
            activeCaption[DomainSettings.ListControl(31321)] = 31;
            activeCaption[DomainSettings.ListControl(31338)] = 32;
            activeCaption[DomainSettings.ListControl(31343)] = 33;
            activeCaption[DomainSettings.ListControl(31346)] = 34;
            activeCaption[DomainSettings.ListControl(31349)] = 35;
            activeCaption[DomainSettings.ListControl(31352)] = 36;
            activeCaption[DomainSettings.ListControl(31355)] = 37;
            activeCaption[DomainSettings.ListControl(31358)] = 38;
            activeCaption[DomainSettings.ListControl(31361)] = 39;
            // The argument 166 is far below the others, which all lie between 30922 and 38015. It
            // still gets 40, the next number in the sequence. The stored number depends only on
            // where a write sits in the list, not on the argument passed.
            activeCaption[DomainSettings.ListControl(166)] = 40;
            activeCaption[DomainSettings.ListControl(31364)] = 41;
            activeCaption[DomainSettings.ListControl(31367)] = 42;
            activeCaption[DomainSettings.ListControl(31370)] = 43;
            activeCaption[DomainSettings.ListControl(31373)] = 44;
            activeCaption[DomainSettings.ListControl(31376)] = 45;
            activeCaption[DomainSettings.ListControl(31379)] = 46;
            activeCaption[DomainSettings.ListControl(31382)] = 47;
            activeCaption[DomainSettings.ListControl(31385)] = 48;
            activeCaption[DomainSettings.ListControl(31388)] = 49;
            activeCaption[DomainSettings.ListControl(31391)] = 50;
            activeCaption[DomainSettings.ListControl(31394)] = 51;
            activeCaption[DomainSettings.ListControl(31397)] = 52;
            activeCaption[DomainSettings.ListControl(31400)] = 53;
            // The second small argument, 163, gets 54 by the same rule. Nothing here sorts or
            // checks the arguments, so moving or inserting a line shifts the value that every
            // later key receives.
            activeCaption[DomainSettings.ListControl(163)] = 54;
            activeCaption[DomainSettings.ListControl(31403)] = 55;
            activeCaption[DomainSettings.ListControl(31406)] = 56;
            activeCaption[DomainSettings.ListControl(31409)] = 57;
            activeCaption[DomainSettings.ListControl(31412)] = 58;
            activeCaption[DomainSettings.ListControl(31415)] = 59;
            activeCaption[DomainSettings.ListControl(31438)] = 60;
            activeCaption[DomainSettings.ListControl(31457)] = 61;
            activeCaption[DomainSettings.ListControl(31482)] = 62;
            activeCaption[DomainSettings.ListControl(31505)] = 63;
            activeCaption[DomainSettings.ListControl(32229)] = 64;
            activeCaption[DomainSettings.ListControl(31545)] = 65;
            activeCaption[DomainSettings.ListControl(31548)] = 66;
            activeCaption[DomainSettings.ListControl(31551)] = 67;
            activeCaption[DomainSettings.ListControl(31554)] = 68;
            activeCaption[DomainSettings.ListControl(31557)] = 69;
            activeCaption[DomainSettings.ListControl(31560)] = 70;
            activeCaption[DomainSettings.ListControl(31563)] = 71;
            activeCaption[DomainSettings.ListControl(31566)] = 72;
            activeCaption[DomainSettings.ListControl(31569)] = 73;
            activeCaption[DomainSettings.ListControl(31572)] = 74;
            activeCaption[DomainSettings.ListControl(31575)] = 75;
            activeCaption[DomainSettings.ListControl(31578)] = 76;
            activeCaption[DomainSettings.ListControl(31581)] = 77;
            activeCaption[DomainSettings.ListControl(31584)] = 78;
            activeCaption[DomainSettings.ListControl(31587)] = 79;
            activeCaption[DomainSettings.ListControl(31590)] = 80;
            activeCaption[DomainSettings.ListControl(31593)] = 81;
            activeCaption[DomainSettings.ListControl(31596)] = 82;
            activeCaption[DomainSettings.ListControl(31599)] = 83;
            activeCaption[DomainSettings.ListControl(31602)] = 84;
            activeCaption[DomainSettings.ListControl(31605)] = 85;
            activeCaption[DomainSettings.ListControl(31608)] = 86;
            activeCaption[DomainSettings.ListControl(31611)] = 87;
            activeCaption[DomainSettings.ListControl(31614)] = 88;
            activeCaption[DomainSettings.ListControl(31617)] = 89;
            activeCaption[DomainSettings.ListControl(31620)] = 90;
            activeCaption[DomainSettings.ListControl(31623)] = 91;
            activeCaption[DomainSettings.ListControl(31642)] = 92;
            activeCaption[DomainSettings.ListControl(31649)] = 93;
            activeCaption[DomainSettings.ListControl(31670)] = 94;
            // The argument 32041 is passed seven times, for values 95, 97, 109, 111, 112, 117 and
            // 125. If ListControl returns the same string each time, each later write replaces the
            // one before, so that key ends at 125. Because those six smaller values are written
            // only for this key, no lookup can then return 95, 97, 109, 111, 112 or 117.
            activeCaption[DomainSettings.ListControl(32041)] = 95;
            // 38015 is the largest argument in the table. Its value 96 survives because only a
            // later write with an equal key string could change it.
            activeCaption[DomainSettings.ListControl(38015)] = 96;
            activeCaption[DomainSettings.ListControl(32041)] = 97;
            activeCaption[DomainSettings.ListControl(32054)] = 98;
            activeCaption[DomainSettings.ListControl(31762)] = 99;
            activeCaption[DomainSettings.ListControl(32083)] = 100;
            activeCaption[DomainSettings.ListControl(32164)] = 101;
            activeCaption[DomainSettings.ListControl(31961)] = 102;
            activeCaption[DomainSettings.ListControl(31974)] = 103;
            activeCaption[DomainSettings.ListControl(32251)] = 104;
            activeCaption[DomainSettings.ListControl(32181)] = 105;
            activeCaption[DomainSettings.ListControl(33275)] = 106;
            activeCaption[DomainSettings.ListControl(31882)] = 107;
            activeCaption[DomainSettings.ListControl(32483)] = 108;
            // Another write for 32041 moves that key from 97 to 109. It is replaced four more
            // times further down before it settles at 125.
            activeCaption[DomainSettings.ListControl(32041)] = 109;
            activeCaption[DomainSettings.ListControl(33388)] = 110;
            activeCaption[DomainSettings.ListControl(32041)] = 111;
            activeCaption[DomainSettings.ListControl(32041)] = 112;
            activeCaption[DomainSettings.ListControl(31526)] = 113;
            activeCaption[DomainSettings.ListControl(31031)] = 114;
            activeCaption[DomainSettings.ListControl(31830)] = 115;
            activeCaption[DomainSettings.ListControl(32108)] = 116;
            activeCaption[DomainSettings.ListControl(32041)] = 117;
            activeCaption[DomainSettings.ListControl(31948)] = 118;
            activeCaption[DomainSettings.ListControl(32416)] = 119;
            activeCaption[DomainSettings.ListControl(32272)] = 120;
            activeCaption[DomainSettings.ListControl(32636)] = 121;
            activeCaption[DomainSettings.ListControl(33740)] = 122;
            activeCaption[DomainSettings.ListControl(31909)] = 123;
            activeCaption[DomainSettings.ListControl(32561)] = 124;
            // This is the last write for 32041, so when ListControl is repeatable, that key's
            // final value is 125. Adding another 32041 line further down would quietly move the
            // key again without any error.
            activeCaption[DomainSettings.ListControl(32041)] = 125;
            activeCaption[DomainSettings.ListControl(33853)] = 126;
            activeCaption[DomainSettings.ListControl(33369)] = 127;
            activeCaption[DomainSettings.ListControl(31691)] = 128;
            activeCaption[DomainSettings.ListControl(31712)] = 129;
            activeCaption[DomainSettings.ListControl(31721)] = 130;
            activeCaption[DomainSettings.ListControl(31790)] = 131;
            activeCaption[DomainSettings.ListControl(31755)] = 132;
            activeCaption[DomainSettings.ListControl(32741)] = 133;
            activeCaption[DomainSettings.ListControl(31775)] = 134;
            activeCaption[DomainSettings.ListControl(32326)] = 135;
            activeCaption[DomainSettings.ListControl(32917)] = 136;
            activeCaption[DomainSettings.ListControl(32434)] = 137;
            activeCaption[DomainSettings.ListControl(31855)] = 138;
            activeCaption[DomainSettings.ListControl(32610)] = 139;
            // 31129 was already written with value 13 near the top of the table. This write
            // replaces it with 140, so 13, which no other key receives, is never returned by a
            // lookup when ListControl is repeatable.
            activeCaption[DomainSettings.ListControl(31129)] = 140;
            activeCaption[DomainSettings.ListControl(32834)] = 141;
            activeCaption[DomainSettings.ListControl(32283)] = 142;
            activeCaption[DomainSettings.ListControl(32760)] = 143;
            activeCaption[DomainSettings.ListControl(32677)] = 144;
            activeCaption[DomainSettings.ListControl(32811)] = 145;
            activeCaption[DomainSettings.ListControl(32890)] = 146;
            activeCaption[DomainSettings.ListControl(32240)] = 147;
            activeCaption[DomainSettings.ListControl(32631)] = 148;
            activeCaption[DomainSettings.ListControl(32022)] = 149;
            activeCaption[DomainSettings.ListControl(31993)] = 150;
            activeCaption[DomainSettings.ListControl(32352)] = 151;
            activeCaption[DomainSettings.ListControl(32587)] = 152;
            activeCaption[DomainSettings.ListControl(32488)] = 153;
            activeCaption[DomainSettings.ListControl(32135)] = 154;
            activeCaption[DomainSettings.ListControl(32707)] = 155;
            activeCaption[DomainSettings.ListControl(32662)] = 156;
            activeCaption[DomainSettings.ListControl(32784)] = 157;
            activeCaption[DomainSettings.ListControl(32204)] = 158;
            activeCaption[DomainSettings.ListControl(32991)] = 159;
            activeCaption[DomainSettings.ListControl(32936)] = 160;
            activeCaption[DomainSettings.ListControl(32949)] = 161;
            activeCaption[DomainSettings.ListControl(33015)] = 162;
            activeCaption[DomainSettings.ListControl(32972)] = 163;
            activeCaption[DomainSettings.ListControl(33004)] = 164;
            activeCaption[DomainSettings.ListControl(32429)] = 165;
            activeCaption[DomainSettings.ListControl(33028)] = 166;
            activeCaption[DomainSettings.ListControl(33100)] = 167;
            activeCaption[DomainSettings.ListControl(33045)] = 168;
            activeCaption[DomainSettings.ListControl(33058)] = 169;
            activeCaption[DomainSettings.ListControl(33081)] = 170;
            activeCaption[DomainSettings.ListControl(33168)] = 171;
            activeCaption[DomainSettings.ListControl(33113)] = 172;
            activeCaption[DomainSettings.ListControl(33126)] = 173;
            activeCaption[DomainSettings.ListControl(33149)] = 174;
            activeCaption[DomainSettings.ListControl(32655)] = 175;
            activeCaption[DomainSettings.ListControl(33181)] = 176;
            activeCaption[DomainSettings.ListControl(33249)] = 177;
            activeCaption[DomainSettings.ListControl(33194)] = 178;
            activeCaption[DomainSettings.ListControl(33207)] = 179;
            activeCaption[DomainSettings.ListControl(33262)] = 180;
            activeCaption[DomainSettings.ListControl(33230)] = 181;
            activeCaption[DomainSettings.ListControl(32873)] = 182;
            activeCaption[DomainSettings.ListControl(32470)] = 183;
            activeCaption[DomainSettings.ListControl(33343)] = 184;
            activeCaption[DomainSettings.ListControl(33288)] = 185;
            activeCaption[DomainSettings.ListControl(33301)] = 186;
            activeCaption[DomainSettings.ListControl(33324)] = 187;
            activeCaption[DomainSettings.ListControl(33356)] = 188;
            activeCaption[DomainSettings.ListControl(32696)] = 189;
            activeCaption[DomainSettings.ListControl(32566)] = 190;
            activeCaption[DomainSettings.ListControl(33456)] = 191;
            activeCaption[DomainSettings.ListControl(33401)] = 192;
            activeCaption[DomainSettings.ListControl(33414)] = 193;
            activeCaption[DomainSettings.ListControl(33480)] = 194;
            activeCaption[DomainSettings.ListControl(33437)] = 195;
            activeCaption[DomainSettings.ListControl(33469)] = 196;
            activeCaption[DomainSettings.ListControl(32513)] = 197;
            activeCaption[DomainSettings.ListControl(33493)] = 198;
            activeCaption[DomainSettings.ListControl(33565)] = 199;
            activeCaption[DomainSettings.ListControl(33510)] = 200;
            activeCaption[DomainSettings.ListControl(33523)] = 201;
            activeCaption[DomainSettings.ListControl(33546)] = 202;
            activeCaption[DomainSettings.ListControl(33633)] = 203;
            activeCaption[DomainSettings.ListControl(33578)] = 204;
            activeCaption[DomainSettings.ListControl(33591)] = 205;
            activeCaption[DomainSettings.ListControl(33614)] = 206;
            activeCaption[DomainSettings.ListControl(32866)] = 207;
            activeCaption[DomainSettings.ListControl(33646)] = 208;
            activeCaption[DomainSettings.ListControl(33714)] = 209;
            activeCaption[DomainSettings.ListControl(33659)] = 210;
            activeCaption[DomainSettings.ListControl(33672)] = 211;
            activeCaption[DomainSettings.ListControl(33727)] = 212;
            activeCaption[DomainSettings.ListControl(33695)] = 213;
            activeCaption[DomainSettings.ListControl(32728)] = 214;
            activeCaption[DomainSettings.ListControl(32548)] = 215;
            activeCaption[DomainSettings.ListControl(33808)] = 216;
            activeCaption[DomainSettings.ListControl(33753)] = 217;
            activeCaption[DomainSettings.ListControl(33766)] = 218;
            activeCaption[DomainSettings.ListControl(33789)] = 219;
            activeCaption[DomainSettings.ListControl(33821)] = 220;
            activeCaption[DomainSettings.ListControl(32773)] = 221;
            // The final write gives 222, so every stored value lies between 0 and 222, and an
            // array indexed by these values needs 223 slots to cover them. With the six repeats of
            // 32041 and the one repeat of 31129 collapsing into earlier keys, the dictionary ends
            // with at most 216 entries when ListControl is repeatable.
            activeCaption[DomainSettings.ListControl(33834)] = 222;
        }

        /// <summary>
        /// Fills urlInstance with exactly the same sequence of arguments and values used for
        /// activeCaption, so the two tables agree key for key. They are still separate dictionary
        /// objects: an entry changed in one afterwards does not appear in the other. An edit to
        /// either sequence must be made in both places to keep them in step.
        /// </summary>
        private static void ExitTextFile()
        {
            // As with activeCaption, the new dictionary is assigned before it is filled. An
            // exception partway through, from ListControl or from a null key, leaves urlInstance
            // holding a partial table, and the field no longer refers to the earlier dictionary.
            urlInstance = new Dictionary<string, int>();
            // The values are again the write positions from 0, and a repeated key takes the value
            // of its last write, exactly as in the other table.
            urlInstance[DomainSettings.ListControl(30922)] = 0;
            // These are 223 more ListControl calls, so building both tables once costs 446 calls
            // in total.
            urlInstance[DomainSettings.ListControl(30933)] = 1;
            urlInstance[DomainSettings.ListControl(30946)] = 2;
            urlInstance[DomainSettings.ListControl(30963)] = 3;
            urlInstance[DomainSettings.ListControl(30984)] = 4;
            urlInstance[DomainSettings.ListControl(30997)] = 5;
            urlInstance[DomainSettings.ListControl(31012)] = 6;
            urlInstance[DomainSettings.ListControl(31807)] = 7;
            urlInstance[DomainSettings.ListControl(31052)] = 8;
            urlInstance[DomainSettings.ListControl(31071)] = 9;
            urlInstance[DomainSettings.ListControl(31092)] = 10;
            urlInstance[DomainSettings.ListControl(31109)] = 11;
            urlInstance[DomainSettings.ListControl(31118)] = 12;
            urlInstance[DomainSettings.ListControl(31129)] = 13;
            urlInstance[DomainSettings.ListControl(31142)] = 14;
            urlInstance[DomainSettings.ListControl(31155)] = 15;
            urlInstance[DomainSettings.ListControl(31166)] = 16;
            urlInstance[DomainSettings.ListControl(31175)] = 17;
            urlInstance[DomainSettings.ListControl(31182)] = 18;
            urlInstance[DomainSettings.ListControl(31189)] = 19;
            urlInstance[DomainSettings.ListControl(31200)] = 20;
            urlInstance[DomainSettings.ListControl(31209)] = 21;
            urlInstance[DomainSettings.ListControl(31218)] = 22;
            urlInstance[DomainSettings.ListControl(31225)] = 23;
            urlInstance[DomainSettings.ListControl(31236)] = 24;
            urlInstance[DomainSettings.ListControl(31247)] = 25;
            urlInstance[DomainSettings.ListControl(31256)] = 26;
            urlInstance[DomainSettings.ListControl(31267)] = 27;
            urlInstance[DomainSettings.ListControl(31286)] = 28;
            urlInstance[DomainSettings.ListControl(31295)] = 29;
            urlInstance[DomainSettings.ListControl(31306)] = 30;
            urlInstance[DomainSettings.ListControl(31321)] = 31;
            urlInstance[DomainSettings.ListControl(31338)] = 32;
            urlInstance[DomainSettings.ListControl(31343)] = 33;
            urlInstance[DomainSettings.ListControl(31346)] = 34;
            urlInstance[DomainSettings.ListControl(31349)] = 35;
            urlInstance[DomainSettings.ListControl(31352)] = 36;
            urlInstance[DomainSettings.ListControl(31355)] = 37;
            urlInstance[DomainSettings.ListControl(31358)] = 38;
            urlInstance[DomainSettings.ListControl(31361)] = 39;
            // Here too the small argument 166 gets 40, and 163 further down gets 54, because each
            // value follows the line's place in the list.
            urlInstance[DomainSettings.ListControl(166)] = 40;
            urlInstance[DomainSettings.ListControl(31364)] = 41;
            urlInstance[DomainSettings.ListControl(31367)] = 42;
            urlInstance[DomainSettings.ListControl(31370)] = 43;
            urlInstance[DomainSettings.ListControl(31373)] = 44;
            urlInstance[DomainSettings.ListControl(31376)] = 45;
            urlInstance[DomainSettings.ListControl(31379)] = 46;
            urlInstance[DomainSettings.ListControl(31382)] = 47;
            urlInstance[DomainSettings.ListControl(31385)] = 48;
            urlInstance[DomainSettings.ListControl(31388)] = 49;
            urlInstance[DomainSettings.ListControl(31391)] = 50;
            urlInstance[DomainSettings.ListControl(31394)] = 51;
            urlInstance[DomainSettings.ListControl(31397)] = 52;
            urlInstance[DomainSettings.ListControl(31400)] = 53;
            urlInstance[DomainSettings.ListControl(163)] = 54;
            urlInstance[DomainSettings.ListControl(31403)] = 55;
            urlInstance[DomainSettings.ListControl(31406)] = 56;
            urlInstance[DomainSettings.ListControl(31409)] = 57;
            urlInstance[DomainSettings.ListControl(31412)] = 58;
            urlInstance[DomainSettings.ListControl(31415)] = 59;
            urlInstance[DomainSettings.ListControl(31438)] = 60;
            urlInstance[DomainSettings.ListControl(31457)] = 61;
            urlInstance[DomainSettings.ListControl(31482)] = 62;
            urlInstance[DomainSettings.ListControl(31505)] = 63;
            urlInstance[DomainSettings.ListControl(32229)] = 64;
            urlInstance[DomainSettings.ListControl(31545)] = 65;
            urlInstance[DomainSettings.ListControl(31548)] = 66;
            urlInstance[DomainSettings.ListControl(31551)] = 67;
            urlInstance[DomainSettings.ListControl(31554)] = 68;
            urlInstance[DomainSettings.ListControl(31557)] = 69;
            urlInstance[DomainSettings.ListControl(31560)] = 70;
            urlInstance[DomainSettings.ListControl(31563)] = 71;
            urlInstance[DomainSettings.ListControl(31566)] = 72;
            urlInstance[DomainSettings.ListControl(31569)] = 73;
            urlInstance[DomainSettings.ListControl(31572)] = 74;
            urlInstance[DomainSettings.ListControl(31575)] = 75;
            urlInstance[DomainSettings.ListControl(31578)] = 76;
            urlInstance[DomainSettings.ListControl(31581)] = 77;
            urlInstance[DomainSettings.ListControl(31584)] = 78;
            urlInstance[DomainSettings.ListControl(31587)] = 79;
            urlInstance[DomainSettings.ListControl(31590)] = 80;
            urlInstance[DomainSettings.ListControl(31593)] = 81;
            urlInstance[DomainSettings.ListControl(31596)] = 82;
            urlInstance[DomainSettings.ListControl(31599)] = 83;
            urlInstance[DomainSettings.ListControl(31602)] = 84;
            urlInstance[DomainSettings.ListControl(31605)] = 85;
            urlInstance[DomainSettings.ListControl(31608)] = 86;
            urlInstance[DomainSettings.ListControl(31611)] = 87;
            urlInstance[DomainSettings.ListControl(31614)] = 88;
            urlInstance[DomainSettings.ListControl(31617)] = 89;
            urlInstance[DomainSettings.ListControl(31620)] = 90;
            urlInstance[DomainSettings.ListControl(31623)] = 91;
            urlInstance[DomainSettings.ListControl(31642)] = 92;
            urlInstance[DomainSettings.ListControl(31649)] = 93;
            urlInstance[DomainSettings.ListControl(31670)] = 94;
            // The 32041 key starts here at 95. Through the six later writes with the same argument
            // it ends at 125, matching the value activeCaption gives that key.
            urlInstance[DomainSettings.ListControl(32041)] = 95;
            urlInstance[DomainSettings.ListControl(38015)] = 96;
            urlInstance[DomainSettings.ListControl(32041)] = 97;
            urlInstance[DomainSettings.ListControl(32054)] = 98;
            urlInstance[DomainSettings.ListControl(31762)] = 99;
            urlInstance[DomainSettings.ListControl(32083)] = 100;
            urlInstance[DomainSettings.ListControl(32164)] = 101;
            urlInstance[DomainSettings.ListControl(31961)] = 102;
            urlInstance[DomainSettings.ListControl(31974)] = 103;
            urlInstance[DomainSettings.ListControl(32251)] = 104;
            urlInstance[DomainSettings.ListControl(32181)] = 105;
            urlInstance[DomainSettings.ListControl(33275)] = 106;
            urlInstance[DomainSettings.ListControl(31882)] = 107;
            urlInstance[DomainSettings.ListControl(32483)] = 108;
            // This write for 32041 moves the key from 97 to 109. Later writes replace it again
            // until the final one near value 125.
            urlInstance[DomainSettings.ListControl(32041)] = 109;
            urlInstance[DomainSettings.ListControl(33388)] = 110;
            urlInstance[DomainSettings.ListControl(32041)] = 111;
            urlInstance[DomainSettings.ListControl(32041)] = 112;
            urlInstance[DomainSettings.ListControl(31526)] = 113;
            urlInstance[DomainSettings.ListControl(31031)] = 114;
            urlInstance[DomainSettings.ListControl(31830)] = 115;
            urlInstance[DomainSettings.ListControl(32108)] = 116;
            urlInstance[DomainSettings.ListControl(32041)] = 117;
            urlInstance[DomainSettings.ListControl(31948)] = 118;
            urlInstance[DomainSettings.ListControl(32416)] = 119;
            urlInstance[DomainSettings.ListControl(32272)] = 120;
            urlInstance[DomainSettings.ListControl(32636)] = 121;
            urlInstance[DomainSettings.ListControl(33740)] = 122;
            urlInstance[DomainSettings.ListControl(31909)] = 123;
            urlInstance[DomainSettings.ListControl(32561)] = 124;
            urlInstance[DomainSettings.ListControl(32041)] = 125;
            urlInstance[DomainSettings.ListControl(33853)] = 126;
            urlInstance[DomainSettings.ListControl(33369)] = 127;
            urlInstance[DomainSettings.ListControl(31691)] = 128;
            urlInstance[DomainSettings.ListControl(31712)] = 129;
            urlInstance[DomainSettings.ListControl(31721)] = 130;
            urlInstance[DomainSettings.ListControl(31790)] = 131;
            urlInstance[DomainSettings.ListControl(31755)] = 132;
            urlInstance[DomainSettings.ListControl(32741)] = 133;
            urlInstance[DomainSettings.ListControl(31775)] = 134;
            urlInstance[DomainSettings.ListControl(32326)] = 135;
            urlInstance[DomainSettings.ListControl(32917)] = 136;
            urlInstance[DomainSettings.ListControl(32434)] = 137;
            urlInstance[DomainSettings.ListControl(31855)] = 138;
            urlInstance[DomainSettings.ListControl(32610)] = 139;
            // 31129 appears again here for 140, replacing the 13 written near the top. Both tables
            // therefore return 140 for that key.
            urlInstance[DomainSettings.ListControl(31129)] = 140;
            urlInstance[DomainSettings.ListControl(32834)] = 141;
            urlInstance[DomainSettings.ListControl(32283)] = 142;
            urlInstance[DomainSettings.ListControl(32760)] = 143;
            urlInstance[DomainSettings.ListControl(32677)] = 144;
            urlInstance[DomainSettings.ListControl(32811)] = 145;
            urlInstance[DomainSettings.ListControl(32890)] = 146;
            urlInstance[DomainSettings.ListControl(32240)] = 147;
            urlInstance[DomainSettings.ListControl(32631)] = 148;
            urlInstance[DomainSettings.ListControl(32022)] = 149;
            urlInstance[DomainSettings.ListControl(31993)] = 150;
            urlInstance[DomainSettings.ListControl(32352)] = 151;
            urlInstance[DomainSettings.ListControl(32587)] = 152;
            urlInstance[DomainSettings.ListControl(32488)] = 153;
            urlInstance[DomainSettings.ListControl(32135)] = 154;
            urlInstance[DomainSettings.ListControl(32707)] = 155;
            urlInstance[DomainSettings.ListControl(32662)] = 156;
            urlInstance[DomainSettings.ListControl(32784)] = 157;
            urlInstance[DomainSettings.ListControl(32204)] = 158;
            urlInstance[DomainSettings.ListControl(32991)] = 159;
            urlInstance[DomainSettings.ListControl(32936)] = 160;
            urlInstance[DomainSettings.ListControl(32949)] = 161;
            urlInstance[DomainSettings.ListControl(33015)] = 162;
            urlInstance[DomainSettings.ListControl(32972)] = 163;
            urlInstance[DomainSettings.ListControl(33004)] = 164;
            urlInstance[DomainSettings.ListControl(32429)] = 165;
            urlInstance[DomainSettings.ListControl(33028)] = 166;
            urlInstance[DomainSettings.ListControl(33100)] = 167;
            urlInstance[DomainSettings.ListControl(33045)] = 168;
            urlInstance[DomainSettings.ListControl(33058)] = 169;
            urlInstance[DomainSettings.ListControl(33081)] = 170;
            urlInstance[DomainSettings.ListControl(33168)] = 171;
            urlInstance[DomainSettings.ListControl(33113)] = 172;
            urlInstance[DomainSettings.ListControl(33126)] = 173;
            urlInstance[DomainSettings.ListControl(33149)] = 174;
            urlInstance[DomainSettings.ListControl(32655)] = 175;
            urlInstance[DomainSettings.ListControl(33181)] = 176;
            urlInstance[DomainSettings.ListControl(33249)] = 177;
            urlInstance[DomainSettings.ListControl(33194)] = 178;
            urlInstance[DomainSettings.ListControl(33207)] = 179;
            urlInstance[DomainSettings.ListControl(33262)] = 180;
            urlInstance[DomainSettings.ListControl(33230)] = 181;
            urlInstance[DomainSettings.ListControl(32873)] = 182;
            urlInstance[DomainSettings.ListControl(32470)] = 183;
            urlInstance[DomainSettings.ListControl(33343)] = 184;
            urlInstance[DomainSettings.ListControl(33288)] = 185;
            urlInstance[DomainSettings.ListControl(33301)] = 186;
            urlInstance[DomainSettings.ListControl(33324)] = 187;
            urlInstance[DomainSettings.ListControl(33356)] = 188;
            urlInstance[DomainSettings.ListControl(32696)] = 189;
            urlInstance[DomainSettings.ListControl(32566)] = 190;
            urlInstance[DomainSettings.ListControl(33456)] = 191;
            urlInstance[DomainSettings.ListControl(33401)] = 192;
            urlInstance[DomainSettings.ListControl(33414)] = 193;
            urlInstance[DomainSettings.ListControl(33480)] = 194;
            urlInstance[DomainSettings.ListControl(33437)] = 195;
            urlInstance[DomainSettings.ListControl(33469)] = 196;
            urlInstance[DomainSettings.ListControl(32513)] = 197;
            urlInstance[DomainSettings.ListControl(33493)] = 198;
            urlInstance[DomainSettings.ListControl(33565)] = 199;
            urlInstance[DomainSettings.ListControl(33510)] = 200;
            urlInstance[DomainSettings.ListControl(33523)] = 201;
            urlInstance[DomainSettings.ListControl(33546)] = 202;
            urlInstance[DomainSettings.ListControl(33633)] = 203;
            urlInstance[DomainSettings.ListControl(33578)] = 204;
            urlInstance[DomainSettings.ListControl(33591)] = 205;
            urlInstance[DomainSettings.ListControl(33614)] = 206;
            urlInstance[DomainSettings.ListControl(32866)] = 207;
            urlInstance[DomainSettings.ListControl(33646)] = 208;
            urlInstance[DomainSettings.ListControl(33714)] = 209;
            urlInstance[DomainSettings.ListControl(33659)] = 210;
            urlInstance[DomainSettings.ListControl(33672)] = 211;
            urlInstance[DomainSettings.ListControl(33727)] = 212;
            urlInstance[DomainSettings.ListControl(33695)] = 213;
            urlInstance[DomainSettings.ListControl(32728)] = 214;
            urlInstance[DomainSettings.ListControl(32548)] = 215;
            urlInstance[DomainSettings.ListControl(33808)] = 216;
            urlInstance[DomainSettings.ListControl(33753)] = 217;
            urlInstance[DomainSettings.ListControl(33766)] = 218;
            urlInstance[DomainSettings.ListControl(33789)] = 219;
            urlInstance[DomainSettings.ListControl(33821)] = 220;
            urlInstance[DomainSettings.ListControl(32773)] = 221;
            // After this final write, urlInstance maps the same keys to the same numbers as
            // activeCaption, with 222 as its largest value and at most 216 entries when
            // ListControl is repeatable.
            urlInstance[DomainSettings.ListControl(33834)] = 222;
        }
    }
}
