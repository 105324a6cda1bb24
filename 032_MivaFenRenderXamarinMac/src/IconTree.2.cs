/*
 * Builds two static lookup tables that map strings to small integers, and sets two sizing values
 * on each new IconTree. UncheckDrive fills currentLog and FreeTreeNode fills lastQuery. Each
 * method creates a fresh Dictionary, stores it in its field, then makes 223 assignments. Every key
 * comes from SelectionService.CloneDialog, and the values run 0 to 222 in the order the lines are
 * written. Both methods pass the same integers in the same order, so if CloneDialog returns the
 * same string for the same argument, the two fields hold equal pairs in two separate Dictionary
 * objects. Neither method reads the other's field or any instance member, so they can run in
 * either order and independently of the constructor.
 */
namespace MivaFen.Render.Xamarin.Mac {
    internal partial class IconTree : NodeFactory {
        
        /// <summary>
        /// The body runs only after the NodeFactory base constructor has finished. Any
        /// base-constructor logic that reads variableCount or ListDrive therefore sees the values
        /// they held before these assignments, not 2048 and 256. Every IconTree made through this
        /// constructor ends with exactly these two values unless later code changes them.
        /// </summary>
        internal IconTree ()
        {
            // This is an instance assignment made on each construction. Changing the literal
            // affects every IconTree created afterwards. It has no effect on the two static tables
            // below, because neither method reads it.
            this.variableCount = 2048;
            // This line does not depend on the one above it and reads no other state, so the two
            // assignments can be swapped without changing the result.
            this.ListDrive = 256;
        }
        
        /// <summary>
        /// The method is private and static, so only code in IconTree's partial parts can call it,
        /// and it touches no instance state. Each call discards the current currentLog table and
        /// builds a new one from scratch, which means 223 more CloneDialog calls and a new
        /// dictionary object. Code that kept a reference to the old dictionary goes on seeing the
        /// old entries, not the rebuilt ones.
        /// </summary>
        static void UncheckDrive ()
        {
            // The field points at the new, empty dictionary before any entry is added, so the
            // table holds its full content only once the method returns. No comparer is passed, so
            // string keys are matched with the default ordinal, case-sensitive equality. Two
            // strings that differ only in letter case become separate entries.
            currentLog = new System.Collections.Generic.Dictionary<string, int>();
            // Entries are set through the indexer, not Add. If a key already exists, its value is
            // replaced instead of an ArgumentException being thrown. A null key from CloneDialog
            // would still throw ArgumentNullException and leave the table only partly filled. Each
            // value equals the zero-based position of its line in the sequence, so this first key
            // maps to 0 and the next to 1.
            currentLog[SelectionService.CloneDialog(30922)] = 0;
            currentLog[SelectionService.CloneDialog(30933)] = 1;
            currentLog[SelectionService.CloneDialog(30946)] = 2;
            currentLog[SelectionService.CloneDialog(30963)] = 3;
            currentLog[SelectionService.CloneDialog(30984)] = 4;
            currentLog[SelectionService.CloneDialog(30997)] = 5;
            currentLog[SelectionService.CloneDialog(31012)] = 6;
            currentLog[SelectionService.CloneDialog(31807)] = 7;
            currentLog[SelectionService.CloneDialog(31052)] = 8;
            currentLog[SelectionService.CloneDialog(31071)] = 9;
            currentLog[SelectionService.CloneDialog(31092)] = 10;
            currentLog[SelectionService.CloneDialog(31109)] = 11;
            currentLog[SelectionService.CloneDialog(31118)] = 12;
            // Argument 31129 appears again near the end with value 140. If CloneDialog returns
            // equal strings for equal arguments, that later write replaces this 13, so after the
            // method finishes no key maps to 13.
            currentLog[SelectionService.CloneDialog(31129)] = 13;
            currentLog[SelectionService.CloneDialog(31142)] = 14;
            currentLog[SelectionService.CloneDialog(31155)] = 15;
            currentLog[SelectionService.CloneDialog(31166)] = 16;
            currentLog[SelectionService.CloneDialog(31175)] = 17;
            currentLog[SelectionService.CloneDialog(31182)] = 18;
            currentLog[SelectionService.CloneDialog(31189)] = 19;
            currentLog[SelectionService.CloneDialog(31200)] = 20;
            currentLog[SelectionService.CloneDialog(31209)] = 21;
            currentLog[SelectionService.CloneDialog(31218)] = 22;
            currentLog[SelectionService.CloneDialog(31225)] = 23;
            currentLog[SelectionService.CloneDialog(31236)] = 24;
            currentLog[SelectionService.CloneDialog(31247)] = 25;
            currentLog[SelectionService.CloneDialog(31256)] = 26;
            currentLog[SelectionService.CloneDialog(31267)] = 27;
            currentLog[SelectionService.CloneDialog(31286)] = 28;
            currentLog[SelectionService.CloneDialog(31295)] = 29;
            currentLog[SelectionService.CloneDialog(31306)] = 30;
            currentLog[SelectionService.CloneDialog(31321)] = 31;
            currentLog[SelectionService.CloneDialog(31338)] = 32;
            currentLog[SelectionService.CloneDialog(31343)] = 33;
            currentLog[SelectionService.CloneDialog(31346)] = 34;
            currentLog[SelectionService.CloneDialog(31349)] = 35;
            currentLog[SelectionService.CloneDialog(31352)] = 36;
            currentLog[SelectionService.CloneDialog(31355)] = 37;
            currentLog[SelectionService.CloneDialog(31358)] = 38;
            currentLog[SelectionService.CloneDialog(31361)] = 39;
            // This argument is much smaller than its neighbours, but the same rule applies: the
            // value is still the line's position, 40. A lookup with the string CloneDialog gives
            // for 166 returns 40.
            currentLog[SelectionService.CloneDialog(166)] = 40;
            currentLog[SelectionService.CloneDialog(31364)] = 41;
            currentLog[SelectionService.CloneDialog(31367)] = 42;
            currentLog[SelectionService.CloneDialog(31370)] = 43;
            currentLog[SelectionService.CloneDialog(31373)] = 44;
            currentLog[SelectionService.CloneDialog(31376)] = 45;
            currentLog[SelectionService.CloneDialog(31379)] = 46;
            currentLog[SelectionService.CloneDialog(31382)] = 47;
            currentLog[SelectionService.CloneDialog(31385)] = 48;
            currentLog[SelectionService.CloneDialog(31388)] = 49;
            currentLog[SelectionService.CloneDialog(31391)] = 50;
            currentLog[SelectionService.CloneDialog(31394)] = 51;
            currentLog[SelectionService.CloneDialog(31397)] = 52;
            currentLog[SelectionService.CloneDialog(31400)] = 53;
            currentLog[SelectionService.CloneDialog(163)] = 54;
            currentLog[SelectionService.CloneDialog(31403)] = 55;
            currentLog[SelectionService.CloneDialog(31406)] = 56;
            currentLog[SelectionService.CloneDialog(31409)] = 57;
            currentLog[SelectionService.CloneDialog(31412)] = 58;
            currentLog[SelectionService.CloneDialog(31415)] = 59;
            currentLog[SelectionService.CloneDialog(31438)] = 60;
            currentLog[SelectionService.CloneDialog(31457)] = 61;
            currentLog[SelectionService.CloneDialog(31482)] = 62;
            currentLog[SelectionService.CloneDialog(31505)] = 63;
            currentLog[SelectionService.CloneDialog(32229)] = 64;
            currentLog[SelectionService.CloneDialog(31545)] = 65;
            currentLog[SelectionService.CloneDialog(31548)] = 66;
            currentLog[SelectionService.CloneDialog(31551)] = 67;
            currentLog[SelectionService.CloneDialog(31554)] = 68;
            currentLog[SelectionService.CloneDialog(31557)] = 69;
            currentLog[SelectionService.CloneDialog(31560)] = 70;
            currentLog[SelectionService.CloneDialog(31563)] = 71;
            currentLog[SelectionService.CloneDialog(31566)] = 72;
            currentLog[SelectionService.CloneDialog(31569)] = 73;
            currentLog[SelectionService.CloneDialog(31572)] = 74;
            currentLog[SelectionService.CloneDialog(31575)] = 75;
            currentLog[SelectionService.CloneDialog(31578)] = 76;
            currentLog[SelectionService.CloneDialog(31581)] = 77;
            currentLog[SelectionService.CloneDialog(31584)] = 78;
            currentLog[SelectionService.CloneDialog(31587)] = 79;
            currentLog[SelectionService.CloneDialog(31590)] = 80;
            currentLog[SelectionService.CloneDialog(31593)] = 81;
            currentLog[SelectionService.CloneDialog(31596)] = 82;
            currentLog[SelectionService.CloneDialog(31599)] = 83;
            currentLog[SelectionService.CloneDialog(31602)] = 84;
            currentLog[SelectionService.CloneDialog(31605)] = 85;
            currentLog[SelectionService.CloneDialog(31608)] = 86;
            currentLog[SelectionService.CloneDialog(31611)] = 87;
            currentLog[SelectionService.CloneDialog(31614)] = 88;
            currentLog[SelectionService.CloneDialog(31617)] = 89;
            currentLog[SelectionService.CloneDialog(31620)] = 90;
            currentLog[SelectionService.CloneDialog(31623)] = 91;
            currentLog[SelectionService.CloneDialog(31642)] = 92;
            currentLog[SelectionService.CloneDialog(31649)] = 93;
            currentLog[SelectionService.CloneDialog(31670)] = 94;
            // This is the first of seven assignments with argument 32041; the others set 97, 109,
            // 111, 112, 117 and 125. Each indexer write replaces the one before it. Given equal
            // strings for equal arguments, the key ends with 125, and the values 95, 97, 109, 111,
            // 112 and 117 end up held by no key.
            currentLog[SelectionService.CloneDialog(32041)] = 95;
            // Value 96 sits between two writes for argument 32041. It is not affected by them,
            // because its key comes from a different argument, as long as CloneDialog gives
            // distinct strings for 38015 and 32041.
            currentLog[SelectionService.CloneDialog(38015)] = 96;
            // This repeats the key from two lines above. Traced: after that write the key held 95,
            // and here it becomes 97. Counting by position continues regardless, so the next line
            // gets 98.
            currentLog[SelectionService.CloneDialog(32041)] = 97;
            currentLog[SelectionService.CloneDialog(32054)] = 98;
            currentLog[SelectionService.CloneDialog(31762)] = 99;
            currentLog[SelectionService.CloneDialog(32083)] = 100;
            currentLog[SelectionService.CloneDialog(32164)] = 101;
            currentLog[SelectionService.CloneDialog(31961)] = 102;
            currentLog[SelectionService.CloneDialog(31974)] = 103;
            currentLog[SelectionService.CloneDialog(32251)] = 104;
            currentLog[SelectionService.CloneDialog(32181)] = 105;
            currentLog[SelectionService.CloneDialog(33275)] = 106;
            currentLog[SelectionService.CloneDialog(31882)] = 107;
            currentLog[SelectionService.CloneDialog(32483)] = 108;
            // This is the third write for argument 32041, so 97 becomes 109. The value still
            // tracks the line's position, so the value sequence keeps rising by one even when the
            // key repeats.
            currentLog[SelectionService.CloneDialog(32041)] = 109;
            currentLog[SelectionService.CloneDialog(33388)] = 110;
            // Two writes in a row go to the same key, 111 here and 112 on the next line. Only 112
            // survives them, and it too is replaced further down, at 117 and then 125.
            currentLog[SelectionService.CloneDialog(32041)] = 111;
            currentLog[SelectionService.CloneDialog(32041)] = 112;
            currentLog[SelectionService.CloneDialog(31526)] = 113;
            currentLog[SelectionService.CloneDialog(31031)] = 114;
            currentLog[SelectionService.CloneDialog(31830)] = 115;
            currentLog[SelectionService.CloneDialog(32108)] = 116;
            currentLog[SelectionService.CloneDialog(32041)] = 117;
            currentLog[SelectionService.CloneDialog(31948)] = 118;
            currentLog[SelectionService.CloneDialog(32416)] = 119;
            currentLog[SelectionService.CloneDialog(32272)] = 120;
            currentLog[SelectionService.CloneDialog(32636)] = 121;
            currentLog[SelectionService.CloneDialog(33740)] = 122;
            currentLog[SelectionService.CloneDialog(31909)] = 123;
            currentLog[SelectionService.CloneDialog(32561)] = 124;
            // This is the last write for argument 32041, so a lookup with that key after the
            // method returns gives 125. Moving or removing this line changes which of the earlier
            // values (95 through 117) that key ends with.
            currentLog[SelectionService.CloneDialog(32041)] = 125;
            currentLog[SelectionService.CloneDialog(33853)] = 126;
            currentLog[SelectionService.CloneDialog(33369)] = 127;
            currentLog[SelectionService.CloneDialog(31691)] = 128;
            currentLog[SelectionService.CloneDialog(31712)] = 129;
            currentLog[SelectionService.CloneDialog(31721)] = 130;
            currentLog[SelectionService.CloneDialog(31790)] = 131;
            currentLog[SelectionService.CloneDialog(31755)] = 132;
            currentLog[SelectionService.CloneDialog(32741)] = 133;
            currentLog[SelectionService.CloneDialog(31775)] = 134;
            currentLog[SelectionService.CloneDialog(32326)] = 135;
            currentLog[SelectionService.CloneDialog(32917)] = 136;
            currentLog[SelectionService.CloneDialog(32434)] = 137;
            currentLog[SelectionService.CloneDialog(31855)] = 138;
            currentLog[SelectionService.CloneDialog(32610)] = 139;
            // This is the second write for argument 31129. The 13 set near the top is replaced by
            // 140, so after the method returns this key gives 140, and 13 is held by no key.
            currentLog[SelectionService.CloneDialog(31129)] = 140;
            currentLog[SelectionService.CloneDialog(32834)] = 141;
            currentLog[SelectionService.CloneDialog(32283)] = 142;
            currentLog[SelectionService.CloneDialog(32760)] = 143;
            currentLog[SelectionService.CloneDialog(32677)] = 144;
            currentLog[SelectionService.CloneDialog(32811)] = 145;
            currentLog[SelectionService.CloneDialog(32890)] = 146;
            currentLog[SelectionService.CloneDialog(32240)] = 147;
            currentLog[SelectionService.CloneDialog(32631)] = 148;
            currentLog[SelectionService.CloneDialog(32022)] = 149;
            currentLog[SelectionService.CloneDialog(31993)] = 150;
            currentLog[SelectionService.CloneDialog(32352)] = 151;
            currentLog[SelectionService.CloneDialog(32587)] = 152;
            currentLog[SelectionService.CloneDialog(32488)] = 153;
            currentLog[SelectionService.CloneDialog(32135)] = 154;
            currentLog[SelectionService.CloneDialog(32707)] = 155;
            currentLog[SelectionService.CloneDialog(32662)] = 156;
            currentLog[SelectionService.CloneDialog(32784)] = 157;
            currentLog[SelectionService.CloneDialog(32204)] = 158;
            currentLog[SelectionService.CloneDialog(32991)] = 159;
            currentLog[SelectionService.CloneDialog(32936)] = 160;
            currentLog[SelectionService.CloneDialog(32949)] = 161;
            currentLog[SelectionService.CloneDialog(33015)] = 162;
            currentLog[SelectionService.CloneDialog(32972)] = 163;
            currentLog[SelectionService.CloneDialog(33004)] = 164;
            currentLog[SelectionService.CloneDialog(32429)] = 165;
            currentLog[SelectionService.CloneDialog(33028)] = 166;
            currentLog[SelectionService.CloneDialog(33100)] = 167;
            currentLog[SelectionService.CloneDialog(33045)] = 168;
            currentLog[SelectionService.CloneDialog(33058)] = 169;
            currentLog[SelectionService.CloneDialog(33081)] = 170;
            currentLog[SelectionService.CloneDialog(33168)] = 171;
            currentLog[SelectionService.CloneDialog(33113)] = 172;
            currentLog[SelectionService.CloneDialog(33126)] = 173;
            currentLog[SelectionService.CloneDialog(33149)] = 174;
            currentLog[SelectionService.CloneDialog(32655)] = 175;
            currentLog[SelectionService.CloneDialog(33181)] = 176;
            currentLog[SelectionService.CloneDialog(33249)] = 177;
            currentLog[SelectionService.CloneDialog(33194)] = 178;
            currentLog[SelectionService.CloneDialog(33207)] = 179;
            currentLog[SelectionService.CloneDialog(33262)] = 180;
            currentLog[SelectionService.CloneDialog(33230)] = 181;
            currentLog[SelectionService.CloneDialog(32873)] = 182;
            currentLog[SelectionService.CloneDialog(32470)] = 183;
            currentLog[SelectionService.CloneDialog(33343)] = 184;
            currentLog[SelectionService.CloneDialog(33288)] = 185;
            currentLog[SelectionService.CloneDialog(33301)] = 186;
            currentLog[SelectionService.CloneDialog(33324)] = 187;
            currentLog[SelectionService.CloneDialog(33356)] = 188;
            currentLog[SelectionService.CloneDialog(32696)] = 189;
            currentLog[SelectionService.CloneDialog(32566)] = 190;
            currentLog[SelectionService.CloneDialog(33456)] = 191;
            currentLog[SelectionService.CloneDialog(33401)] = 192;
            currentLog[SelectionService.CloneDialog(33414)] = 193;
            currentLog[SelectionService.CloneDialog(33480)] = 194;
            currentLog[SelectionService.CloneDialog(33437)] = 195;
            currentLog[SelectionService.CloneDialog(33469)] = 196;
            currentLog[SelectionService.CloneDialog(32513)] = 197;
            currentLog[SelectionService.CloneDialog(33493)] = 198;
            currentLog[SelectionService.CloneDialog(33565)] = 199;
            currentLog[SelectionService.CloneDialog(33510)] = 200;
            currentLog[SelectionService.CloneDialog(33523)] = 201;
            currentLog[SelectionService.CloneDialog(33546)] = 202;
            currentLog[SelectionService.CloneDialog(33633)] = 203;
            currentLog[SelectionService.CloneDialog(33578)] = 204;
            currentLog[SelectionService.CloneDialog(33591)] = 205;
            currentLog[SelectionService.CloneDialog(33614)] = 206;
            currentLog[SelectionService.CloneDialog(32866)] = 207;
            currentLog[SelectionService.CloneDialog(33646)] = 208;
            currentLog[SelectionService.CloneDialog(33714)] = 209;
            currentLog[SelectionService.CloneDialog(33659)] = 210;
            currentLog[SelectionService.CloneDialog(33672)] = 211;
            currentLog[SelectionService.CloneDialog(33727)] = 212;
            currentLog[SelectionService.CloneDialog(33695)] = 213;
            currentLog[SelectionService.CloneDialog(32728)] = 214;
            currentLog[SelectionService.CloneDialog(32548)] = 215;
            currentLog[SelectionService.CloneDialog(33808)] = 216;
            currentLog[SelectionService.CloneDialog(33753)] = 217;
            currentLog[SelectionService.CloneDialog(33766)] = 218;
            currentLog[SelectionService.CloneDialog(33789)] = 219;
            currentLog[SelectionService.CloneDialog(33821)] = 220;
            currentLog[SelectionService.CloneDialog(32773)] = 221;
            // This final entry has value 222, making 223 assignments in all. There are six
            // repeated writes for 32041 and one for 31129, so the table ends with at most 223 − 7
            // = 216 keys, or fewer if different arguments produce equal strings. The values span 0
            // to 222 with gaps at 13, 95, 97, 109, 111, 112 and 117, so searching the table by
            // value finds nothing for those seven numbers.
            currentLog[SelectionService.CloneDialog(33834)] = 222;
        }
        
        /// <summary>
        /// This follows the same pattern as UncheckDrive but writes lastQuery, and its arguments
        /// match UncheckDrive's line for line. The two tables are separate objects, so adding,
        /// reordering or removing a line here leaves currentLog unchanged. The same edit is needed
        /// in both methods for the tables to stay equal. Like UncheckDrive, it is private and
        /// static and touches no instance state.
        /// </summary>
        static void FreeTreeNode ()
        {
            // This replaces lastQuery outright. Nothing copies entries from the previous
            // dictionary, so anything other code added to the old lastQuery is not carried over.
            // Code holding the old reference keeps the old object.
            lastQuery = new System.Collections.Generic.Dictionary<string, int>();
            // The keys come from CloneDialog with the same integers as in currentLog. As long as
            // CloneDialog is deterministic, this key maps to 0 in both tables, and the indexer
            // rules are the same: duplicates overwrite and a null key throws.
            lastQuery[SelectionService.CloneDialog(30922)] = 0;
            lastQuery[SelectionService.CloneDialog(30933)] = 1;
            lastQuery[SelectionService.CloneDialog(30946)] = 2;
            lastQuery[SelectionService.CloneDialog(30963)] = 3;
            lastQuery[SelectionService.CloneDialog(30984)] = 4;
            lastQuery[SelectionService.CloneDialog(30997)] = 5;
            lastQuery[SelectionService.CloneDialog(31012)] = 6;
            lastQuery[SelectionService.CloneDialog(31807)] = 7;
            lastQuery[SelectionService.CloneDialog(31052)] = 8;
            lastQuery[SelectionService.CloneDialog(31071)] = 9;
            lastQuery[SelectionService.CloneDialog(31092)] = 10;
            lastQuery[SelectionService.CloneDialog(31109)] = 11;
            lastQuery[SelectionService.CloneDialog(31118)] = 12;
            // As in currentLog, argument 31129 is written again later with 140, so this table also
            // ends with no key holding 13.
            lastQuery[SelectionService.CloneDialog(31129)] = 13;
            lastQuery[SelectionService.CloneDialog(31142)] = 14;
            lastQuery[SelectionService.CloneDialog(31155)] = 15;
            lastQuery[SelectionService.CloneDialog(31166)] = 16;
            lastQuery[SelectionService.CloneDialog(31175)] = 17;
            lastQuery[SelectionService.CloneDialog(31182)] = 18;
            lastQuery[SelectionService.CloneDialog(31189)] = 19;
            lastQuery[SelectionService.CloneDialog(31200)] = 20;
            lastQuery[SelectionService.CloneDialog(31209)] = 21;
            lastQuery[SelectionService.CloneDialog(31218)] = 22;
            lastQuery[SelectionService.CloneDialog(31225)] = 23;
            lastQuery[SelectionService.CloneDialog(31236)] = 24;
            lastQuery[SelectionService.CloneDialog(31247)] = 25;
            lastQuery[SelectionService.CloneDialog(31256)] = 26;
            lastQuery[SelectionService.CloneDialog(31267)] = 27;
            lastQuery[SelectionService.CloneDialog(31286)] = 28;
            lastQuery[SelectionService.CloneDialog(31295)] = 29;
            lastQuery[SelectionService.CloneDialog(31306)] = 30;
            lastQuery[SelectionService.CloneDialog(31321)] = 31;
            lastQuery[SelectionService.CloneDialog(31338)] = 32;
            lastQuery[SelectionService.CloneDialog(31343)] = 33;
            lastQuery[SelectionService.CloneDialog(31346)] = 34;
            lastQuery[SelectionService.CloneDialog(31349)] = 35;
            lastQuery[SelectionService.CloneDialog(31352)] = 36;
            lastQuery[SelectionService.CloneDialog(31355)] = 37;
            lastQuery[SelectionService.CloneDialog(31358)] = 38;
            lastQuery[SelectionService.CloneDialog(31361)] = 39;
            lastQuery[SelectionService.CloneDialog(166)] = 40;
            lastQuery[SelectionService.CloneDialog(31364)] = 41;
            lastQuery[SelectionService.CloneDialog(31367)] = 42;
            lastQuery[SelectionService.CloneDialog(31370)] = 43;
            lastQuery[SelectionService.CloneDialog(31373)] = 44;
            lastQuery[SelectionService.CloneDialog(31376)] = 45;
            lastQuery[SelectionService.CloneDialog(31379)] = 46;
            lastQuery[SelectionService.CloneDialog(31382)] = 47;
            lastQuery[SelectionService.CloneDialog(31385)] = 48;
            lastQuery[SelectionService.CloneDialog(31388)] = 49;
            lastQuery[SelectionService.CloneDialog(31391)] = 50;
            lastQuery[SelectionService.CloneDialog(31394)] = 51;
            lastQuery[SelectionService.CloneDialog(31397)] = 52;
            lastQuery[SelectionService.CloneDialog(31400)] = 53;
            lastQuery[SelectionService.CloneDialog(163)] = 54;
            lastQuery[SelectionService.CloneDialog(31403)] = 55;
            lastQuery[SelectionService.CloneDialog(31406)] = 56;
            lastQuery[SelectionService.CloneDialog(31409)] = 57;
            lastQuery[SelectionService.CloneDialog(31412)] = 58;
            lastQuery[SelectionService.CloneDialog(31415)] = 59;
            lastQuery[SelectionService.CloneDialog(31438)] = 60;
            lastQuery[SelectionService.CloneDialog(31457)] = 61;
            lastQuery[SelectionService.CloneDialog(31482)] = 62;
            lastQuery[SelectionService.CloneDialog(31505)] = 63;
            lastQuery[SelectionService.CloneDialog(32229)] = 64;
            lastQuery[SelectionService.CloneDialog(31545)] = 65;
            lastQuery[SelectionService.CloneDialog(31548)] = 66;
            lastQuery[SelectionService.CloneDialog(31551)] = 67;
            lastQuery[SelectionService.CloneDialog(31554)] = 68;
            lastQuery[SelectionService.CloneDialog(31557)] = 69;
            lastQuery[SelectionService.CloneDialog(31560)] = 70;
            lastQuery[SelectionService.CloneDialog(31563)] = 71;
            lastQuery[SelectionService.CloneDialog(31566)] = 72;
            lastQuery[SelectionService.CloneDialog(31569)] = 73;
            lastQuery[SelectionService.CloneDialog(31572)] = 74;
            lastQuery[SelectionService.CloneDialog(31575)] = 75;
            lastQuery[SelectionService.CloneDialog(31578)] = 76;
            lastQuery[SelectionService.CloneDialog(31581)] = 77;
            lastQuery[SelectionService.CloneDialog(31584)] = 78;
            lastQuery[SelectionService.CloneDialog(31587)] = 79;
            lastQuery[SelectionService.CloneDialog(31590)] = 80;
            lastQuery[SelectionService.CloneDialog(31593)] = 81;
            lastQuery[SelectionService.CloneDialog(31596)] = 82;
            lastQuery[SelectionService.CloneDialog(31599)] = 83;
            lastQuery[SelectionService.CloneDialog(31602)] = 84;
            lastQuery[SelectionService.CloneDialog(31605)] = 85;
            lastQuery[SelectionService.CloneDialog(31608)] = 86;
            lastQuery[SelectionService.CloneDialog(31611)] = 87;
            lastQuery[SelectionService.CloneDialog(31614)] = 88;
            lastQuery[SelectionService.CloneDialog(31617)] = 89;
            lastQuery[SelectionService.CloneDialog(31620)] = 90;
            lastQuery[SelectionService.CloneDialog(31623)] = 91;
            lastQuery[SelectionService.CloneDialog(31642)] = 92;
            lastQuery[SelectionService.CloneDialog(31649)] = 93;
            lastQuery[SelectionService.CloneDialog(31670)] = 94;
            // This is the first of seven writes for argument 32041 here as well. The last one,
            // with value 125, decides the entry, and this 95 does not survive.
            lastQuery[SelectionService.CloneDialog(32041)] = 95;
            lastQuery[SelectionService.CloneDialog(38015)] = 96;
            lastQuery[SelectionService.CloneDialog(32041)] = 97;
            lastQuery[SelectionService.CloneDialog(32054)] = 98;
            lastQuery[SelectionService.CloneDialog(31762)] = 99;
            lastQuery[SelectionService.CloneDialog(32083)] = 100;
            lastQuery[SelectionService.CloneDialog(32164)] = 101;
            lastQuery[SelectionService.CloneDialog(31961)] = 102;
            lastQuery[SelectionService.CloneDialog(31974)] = 103;
            lastQuery[SelectionService.CloneDialog(32251)] = 104;
            lastQuery[SelectionService.CloneDialog(32181)] = 105;
            lastQuery[SelectionService.CloneDialog(33275)] = 106;
            lastQuery[SelectionService.CloneDialog(31882)] = 107;
            lastQuery[SelectionService.CloneDialog(32483)] = 108;
            lastQuery[SelectionService.CloneDialog(32041)] = 109;
            lastQuery[SelectionService.CloneDialog(33388)] = 110;
            lastQuery[SelectionService.CloneDialog(32041)] = 111;
            lastQuery[SelectionService.CloneDialog(32041)] = 112;
            lastQuery[SelectionService.CloneDialog(31526)] = 113;
            lastQuery[SelectionService.CloneDialog(31031)] = 114;
            lastQuery[SelectionService.CloneDialog(31830)] = 115;
            lastQuery[SelectionService.CloneDialog(32108)] = 116;
            lastQuery[SelectionService.CloneDialog(32041)] = 117;
            lastQuery[SelectionService.CloneDialog(31948)] = 118;
            lastQuery[SelectionService.CloneDialog(32416)] = 119;
            lastQuery[SelectionService.CloneDialog(32272)] = 120;
            lastQuery[SelectionService.CloneDialog(32636)] = 121;
            lastQuery[SelectionService.CloneDialog(33740)] = 122;
            lastQuery[SelectionService.CloneDialog(31909)] = 123;
            lastQuery[SelectionService.CloneDialog(32561)] = 124;
            // This is the last write for argument 32041. Traced through the method, the key holds
            // 95, then 97, 109, 111, 112, 117 and finally 125.
            lastQuery[SelectionService.CloneDialog(32041)] = 125;
            lastQuery[SelectionService.CloneDialog(33853)] = 126;
            lastQuery[SelectionService.CloneDialog(33369)] = 127;
            lastQuery[SelectionService.CloneDialog(31691)] = 128;
            lastQuery[SelectionService.CloneDialog(31712)] = 129;
            lastQuery[SelectionService.CloneDialog(31721)] = 130;
            lastQuery[SelectionService.CloneDialog(31790)] = 131;
            lastQuery[SelectionService.CloneDialog(31755)] = 132;
            lastQuery[SelectionService.CloneDialog(32741)] = 133;
            lastQuery[SelectionService.CloneDialog(31775)] = 134;
            lastQuery[SelectionService.CloneDialog(32326)] = 135;
            lastQuery[SelectionService.CloneDialog(32917)] = 136;
            lastQuery[SelectionService.CloneDialog(32434)] = 137;
            lastQuery[SelectionService.CloneDialog(31855)] = 138;
            lastQuery[SelectionService.CloneDialog(32610)] = 139;
            // For the key from argument 31129, this replaces 13 with 140, which matches the final
            // state of currentLog.
            lastQuery[SelectionService.CloneDialog(31129)] = 140;
            lastQuery[SelectionService.CloneDialog(32834)] = 141;
            lastQuery[SelectionService.CloneDialog(32283)] = 142;
            lastQuery[SelectionService.CloneDialog(32760)] = 143;
            lastQuery[SelectionService.CloneDialog(32677)] = 144;
            lastQuery[SelectionService.CloneDialog(32811)] = 145;
            lastQuery[SelectionService.CloneDialog(32890)] = 146;
            lastQuery[SelectionService.CloneDialog(32240)] = 147;
            lastQuery[SelectionService.CloneDialog(32631)] = 148;
            lastQuery[SelectionService.CloneDialog(32022)] = 149;
            lastQuery[SelectionService.CloneDialog(31993)] = 150;
            lastQuery[SelectionService.CloneDialog(32352)] = 151;
            lastQuery[SelectionService.CloneDialog(32587)] = 152;
            lastQuery[SelectionService.CloneDialog(32488)] = 153;
            lastQuery[SelectionService.CloneDialog(32135)] = 154;
            lastQuery[SelectionService.CloneDialog(32707)] = 155;
            lastQuery[SelectionService.CloneDialog(32662)] = 156;
            lastQuery[SelectionService.CloneDialog(32784)] = 157;
            lastQuery[SelectionService.CloneDialog(32204)] = 158;
            lastQuery[SelectionService.CloneDialog(32991)] = 159;
            lastQuery[SelectionService.CloneDialog(32936)] = 160;
            lastQuery[SelectionService.CloneDialog(32949)] = 161;
            lastQuery[SelectionService.CloneDialog(33015)] = 162;
            lastQuery[SelectionService.CloneDialog(32972)] = 163;
            lastQuery[SelectionService.CloneDialog(33004)] = 164;
            lastQuery[SelectionService.CloneDialog(32429)] = 165;
            lastQuery[SelectionService.CloneDialog(33028)] = 166;
            lastQuery[SelectionService.CloneDialog(33100)] = 167;
            lastQuery[SelectionService.CloneDialog(33045)] = 168;
            lastQuery[SelectionService.CloneDialog(33058)] = 169;
            lastQuery[SelectionService.CloneDialog(33081)] = 170;
            lastQuery[SelectionService.CloneDialog(33168)] = 171;
            lastQuery[SelectionService.CloneDialog(33113)] = 172;
            lastQuery[SelectionService.CloneDialog(33126)] = 173;
            lastQuery[SelectionService.CloneDialog(33149)] = 174;
            lastQuery[SelectionService.CloneDialog(32655)] = 175;
            lastQuery[SelectionService.CloneDialog(33181)] = 176;
            lastQuery[SelectionService.CloneDialog(33249)] = 177;
            lastQuery[SelectionService.CloneDialog(33194)] = 178;
            lastQuery[SelectionService.CloneDialog(33207)] = 179;
            lastQuery[SelectionService.CloneDialog(33262)] = 180;
            lastQuery[SelectionService.CloneDialog(33230)] = 181;
            lastQuery[SelectionService.CloneDialog(32873)] = 182;
            lastQuery[SelectionService.CloneDialog(32470)] = 183;
            lastQuery[SelectionService.CloneDialog(33343)] = 184;
            lastQuery[SelectionService.CloneDialog(33288)] = 185;
            lastQuery[SelectionService.CloneDialog(33301)] = 186;
            lastQuery[SelectionService.CloneDialog(33324)] = 187;
            lastQuery[SelectionService.CloneDialog(33356)] = 188;
            lastQuery[SelectionService.CloneDialog(32696)] = 189;
            lastQuery[SelectionService.CloneDialog(32566)] = 190;
            lastQuery[SelectionService.CloneDialog(33456)] = 191;
            lastQuery[SelectionService.CloneDialog(33401)] = 192;
            lastQuery[SelectionService.CloneDialog(33414)] = 193;
            lastQuery[SelectionService.CloneDialog(33480)] = 194;
            lastQuery[SelectionService.CloneDialog(33437)] = 195;
            lastQuery[SelectionService.CloneDialog(33469)] = 196;
            lastQuery[SelectionService.CloneDialog(32513)] = 197;
            lastQuery[SelectionService.CloneDialog(33493)] = 198;
            lastQuery[SelectionService.CloneDialog(33565)] = 199;
            lastQuery[SelectionService.CloneDialog(33510)] = 200;
            lastQuery[SelectionService.CloneDialog(33523)] = 201;
            lastQuery[SelectionService.CloneDialog(33546)] = 202;
            lastQuery[SelectionService.CloneDialog(33633)] = 203;
            lastQuery[SelectionService.CloneDialog(33578)] = 204;
            lastQuery[SelectionService.CloneDialog(33591)] = 205;
            lastQuery[SelectionService.CloneDialog(33614)] = 206;
            lastQuery[SelectionService.CloneDialog(32866)] = 207;
            lastQuery[SelectionService.CloneDialog(33646)] = 208;
            lastQuery[SelectionService.CloneDialog(33714)] = 209;
            lastQuery[SelectionService.CloneDialog(33659)] = 210;
            lastQuery[SelectionService.CloneDialog(33672)] = 211;
            lastQuery[SelectionService.CloneDialog(33727)] = 212;
            lastQuery[SelectionService.CloneDialog(33695)] = 213;
            lastQuery[SelectionService.CloneDialog(32728)] = 214;
            lastQuery[SelectionService.CloneDialog(32548)] = 215;
            lastQuery[SelectionService.CloneDialog(33808)] = 216;
            lastQuery[SelectionService.CloneDialog(33753)] = 217;
            lastQuery[SelectionService.CloneDialog(33766)] = 218;
            lastQuery[SelectionService.CloneDialog(33789)] = 219;
            lastQuery[SelectionService.CloneDialog(33821)] = 220;
            lastQuery[SelectionService.CloneDialog(32773)] = 221;
            // This is the last entry, value 222. A key appended after it would take 223 to keep
            // the rule that each value equals its line's position. The matching line in
            // UncheckDrive needs the same change for the two tables to keep equal contents.
            lastQuery[SelectionService.CloneDialog(33834)] = 222;
        }
    }
}
