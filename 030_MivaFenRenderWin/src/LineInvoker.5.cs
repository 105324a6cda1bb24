/*
 * Builds two static lookup tables, containerPosition and uriList, each mapping the string that
 * ProjectList.DeployAspect returns for an integer argument to a position number from 0 to 222.
 * SortCommand fills containerPosition and BuildReference fills uriList. Both use the same
 * arguments in the same order with the same values, so the two dictionaries end up with equal
 * contents. Each method replaces its field with a new dictionary instead of clearing the old one.
 * Nothing here reads the tables, so they must be built before any lookup relies on them.
 */
using System.Collections.Generic;
using System.Drawing.Drawing2D;

using MivaFen;

namespace MivaFen.Render.Win
{
    internal partial class LineInvoker : DatabaseSerializer
    {
    	/// <summary>
    	/// Rebuilds containerPosition from scratch with 223 indexer assignments, storing the values
    	/// 0 through 222 in source order. The indexer overwrites an existing key instead of
    	/// throwing, so a repeated key is accepted and keeps only its last value. A second call
    	/// produces an equal table in a new object. Any reference taken before that call still
    	/// points at the old dictionary.
    	/// </summary>
    	private static void SortCommand()
        {
            // The dictionary uses the default string comparer, so lookups are ordinal and
            // case-sensitive. A string that differs from a DeployAspect result only in letter case
            // is not found. Assigning a new instance, rather than clearing the old one, is what
            // guarantees that no entries from an earlier call remain.
            containerPosition = new System.Collections.Generic.Dictionary<string, int>();
            
            // The key is computed by DeployAspect when the table is built, not written here as
            // text, so the table is only as stable as that method's output. If DeployAspect
            // returns null, the indexer throws ArgumentNullException. containerPosition was
            // assigned above, so it is then left holding a partly filled dictionary.
            containerPosition[ProjectList.DeployAspect(30069)] = 0;
        
            // Each stored value is the position of its assignment in this list, counting up by one
            // from 0. It is not computed from the DeployAspect argument, so the argument and the
            // value are linked only by where the line sits.
            containerPosition[ProjectList.DeployAspect(30080)] = 1;
        
            containerPosition[ProjectList.DeployAspect(30093)] = 2;
        
            containerPosition[ProjectList.DeployAspect(30110)] = 3;
        
            containerPosition[ProjectList.DeployAspect(30131)] = 4;
        
            containerPosition[ProjectList.DeployAspect(30144)] = 5;
        
            containerPosition[ProjectList.DeployAspect(30159)] = 6;
        
            // This argument breaks the ascending run of its neighbours, but the stored value is
            // still the running count, 7. The table's layout comes from the literal values alone,
            // never from the arguments.
            containerPosition[ProjectList.DeployAspect(30954)] = 7;
        
            containerPosition[ProjectList.DeployAspect(30199)] = 8;
        
            containerPosition[ProjectList.DeployAspect(30218)] = 9;
        
            containerPosition[ProjectList.DeployAspect(30239)] = 10;
        
            containerPosition[ProjectList.DeployAspect(30256)] = 11;
        
            containerPosition[ProjectList.DeployAspect(30265)] = 12;
        
            // The same argument is assigned again near the end of the method with 140, and that
            // later write replaces this 13. If DeployAspect returns the same string for the same
            // argument, a lookup of that key yields 140 once the method finishes, and no key is
            // left mapping to 13.
            containerPosition[ProjectList.DeployAspect(30276)] = 13;
        
            containerPosition[ProjectList.DeployAspect(30289)] = 14;
        
            containerPosition[ProjectList.DeployAspect(30302)] = 15;
        
            containerPosition[ProjectList.DeployAspect(30313)] = 16;
        
            containerPosition[ProjectList.DeployAspect(30322)] = 17;
        
            containerPosition[ProjectList.DeployAspect(30329)] = 18;
        
            containerPosition[ProjectList.DeployAspect(30336)] = 19;
        
            containerPosition[ProjectList.DeployAspect(30347)] = 20;
        
            containerPosition[ProjectList.DeployAspect(30356)] = 21;
        
            containerPosition[ProjectList.DeployAspect(30365)] = 22;
        
            containerPosition[ProjectList.DeployAspect(30372)] = 23;
        
            // Values are written as literals, so inserting a new entry here does not renumber the
            // entries after it. Keeping the count consecutive means editing every later literal by
            // hand and making the same edit in BuildReference.
            containerPosition[ProjectList.DeployAspect(30383)] = 24;
        
            containerPosition[ProjectList.DeployAspect(30394)] = 25;
        
            containerPosition[ProjectList.DeployAspect(30403)] = 26;
        
            containerPosition[ProjectList.DeployAspect(30414)] = 27;
        
            containerPosition[ProjectList.DeployAspect(30433)] = 28;
        
            containerPosition[ProjectList.DeployAspect(30442)] = 29;
        
            containerPosition[ProjectList.DeployAspect(30453)] = 30;
        
            containerPosition[ProjectList.DeployAspect(30468)] = 31;
        
            containerPosition[ProjectList.DeployAspect(30485)] = 32;
        
            containerPosition[ProjectList.DeployAspect(30490)] = 33;
        
            containerPosition[ProjectList.DeployAspect(30493)] = 34;
        
            containerPosition[ProjectList.DeployAspect(30496)] = 35;
        
            containerPosition[ProjectList.DeployAspect(30499)] = 36;
        
            containerPosition[ProjectList.DeployAspect(30502)] = 37;
        
            containerPosition[ProjectList.DeployAspect(30505)] = 38;
        
            containerPosition[ProjectList.DeployAspect(30508)] = 39;
        
            containerPosition[ProjectList.DeployAspect(30511)] = 40;
        
            containerPosition[ProjectList.DeployAspect(30514)] = 41;
        
            // No check stops two different keys from sharing a value. If an edit repeats a
            // literal, both keys quietly map to the same position.
            containerPosition[ProjectList.DeployAspect(30517)] = 42;
        
            containerPosition[ProjectList.DeployAspect(30520)] = 43;
        
            containerPosition[ProjectList.DeployAspect(30523)] = 44;
        
            containerPosition[ProjectList.DeployAspect(30526)] = 45;
        
            containerPosition[ProjectList.DeployAspect(30529)] = 46;
        
            containerPosition[ProjectList.DeployAspect(30532)] = 47;
        
            containerPosition[ProjectList.DeployAspect(30535)] = 48;
        
            containerPosition[ProjectList.DeployAspect(30538)] = 49;
        
            containerPosition[ProjectList.DeployAspect(30541)] = 50;
        
            containerPosition[ProjectList.DeployAspect(30544)] = 51;
        
            containerPosition[ProjectList.DeployAspect(30547)] = 52;
        
            containerPosition[ProjectList.DeployAspect(30550)] = 53;
        
            containerPosition[ProjectList.DeployAspect(30553)] = 54;
        
            containerPosition[ProjectList.DeployAspect(30556)] = 55;
        
            containerPosition[ProjectList.DeployAspect(30559)] = 56;
        
            containerPosition[ProjectList.DeployAspect(30562)] = 57;
        
            containerPosition[ProjectList.DeployAspect(30565)] = 58;
        
            containerPosition[ProjectList.DeployAspect(30568)] = 59;
        
            // Between this entry and the next few, the arguments jump between ranges. Only the
            // returned strings matter for hashing and lookup, so the jumps affect nothing beyond
            // which key each value is paired with.
            containerPosition[ProjectList.DeployAspect(30591)] = 60;
        
            containerPosition[ProjectList.DeployAspect(30610)] = 61;
        
            containerPosition[ProjectList.DeployAspect(30635)] = 62;
        
            containerPosition[ProjectList.DeployAspect(30658)] = 63;
        
            containerPosition[ProjectList.DeployAspect(31376)] = 64;
        
            containerPosition[ProjectList.DeployAspect(30698)] = 65;
        
            containerPosition[ProjectList.DeployAspect(30701)] = 66;
        
            containerPosition[ProjectList.DeployAspect(30704)] = 67;
        
            containerPosition[ProjectList.DeployAspect(28812)] = 68;
        
            containerPosition[ProjectList.DeployAspect(30707)] = 69;
        
            containerPosition[ProjectList.DeployAspect(30710)] = 70;
        
            containerPosition[ProjectList.DeployAspect(29210)] = 71;
        
            containerPosition[ProjectList.DeployAspect(30713)] = 72;
        
            containerPosition[ProjectList.DeployAspect(30716)] = 73;
        
            containerPosition[ProjectList.DeployAspect(30719)] = 74;
        
            containerPosition[ProjectList.DeployAspect(30722)] = 75;
        
            containerPosition[ProjectList.DeployAspect(30725)] = 76;
        
            containerPosition[ProjectList.DeployAspect(30728)] = 77;
        
            containerPosition[ProjectList.DeployAspect(30731)] = 78;
        
            containerPosition[ProjectList.DeployAspect(30734)] = 79;
        
            containerPosition[ProjectList.DeployAspect(30737)] = 80;
        
            containerPosition[ProjectList.DeployAspect(30740)] = 81;
        
            containerPosition[ProjectList.DeployAspect(30743)] = 82;
        
            containerPosition[ProjectList.DeployAspect(30746)] = 83;
        
            containerPosition[ProjectList.DeployAspect(30749)] = 84;
        
            containerPosition[ProjectList.DeployAspect(30752)] = 85;
        
            containerPosition[ProjectList.DeployAspect(30755)] = 86;
        
            containerPosition[ProjectList.DeployAspect(30758)] = 87;
        
            containerPosition[ProjectList.DeployAspect(30761)] = 88;
        
            containerPosition[ProjectList.DeployAspect(30764)] = 89;
        
            containerPosition[ProjectList.DeployAspect(30767)] = 90;
        
            containerPosition[ProjectList.DeployAspect(30770)] = 91;
        
            containerPosition[ProjectList.DeployAspect(30789)] = 92;
        
            containerPosition[ProjectList.DeployAspect(30796)] = 93;
        
            containerPosition[ProjectList.DeployAspect(30817)] = 94;
        
            // This is the first of seven writes with the argument 31188, storing 95, 97, 109, 111,
            // 112, 117 and 125 in turn. Each write replaces the one before, so the key ends at
            // 125. If DeployAspect is deterministic, the values 95, 97, 109, 111, 112 and 117 are
            // left with no key.
            containerPosition[ProjectList.DeployAspect(31188)] = 95;
        
            containerPosition[ProjectList.DeployAspect(37162)] = 96;
        
            // This replaces the 95 written two assignments earlier for the same argument. When
            // DeployAspect returns the same string again, Count does not grow here, so Count falls
            // one further behind the largest stored value.
            containerPosition[ProjectList.DeployAspect(31188)] = 97;
        
            containerPosition[ProjectList.DeployAspect(31201)] = 98;
        
            containerPosition[ProjectList.DeployAspect(30909)] = 99;
        
            containerPosition[ProjectList.DeployAspect(31230)] = 100;
        
            containerPosition[ProjectList.DeployAspect(31311)] = 101;
        
            containerPosition[ProjectList.DeployAspect(31108)] = 102;
        
            containerPosition[ProjectList.DeployAspect(31121)] = 103;
        
            containerPosition[ProjectList.DeployAspect(31398)] = 104;
        
            containerPosition[ProjectList.DeployAspect(31328)] = 105;
        
            containerPosition[ProjectList.DeployAspect(32422)] = 106;
        
            containerPosition[ProjectList.DeployAspect(31029)] = 107;
        
            containerPosition[ProjectList.DeployAspect(31630)] = 108;
        
            // This is the third write for the 31188 argument, now storing 109. With sequential
            // indexer assignments the last write always wins, so every value stored for this key
            // before 125 is temporary.
            containerPosition[ProjectList.DeployAspect(31188)] = 109;
        
            containerPosition[ProjectList.DeployAspect(32535)] = 110;
        
            // This line and the next both use the same argument. The 111 stored here is replaced
            // at once by 112, so 111 is never visible after the method returns.
            containerPosition[ProjectList.DeployAspect(31188)] = 111;
        
            containerPosition[ProjectList.DeployAspect(31188)] = 112;
        
            containerPosition[ProjectList.DeployAspect(30679)] = 113;
        
            containerPosition[ProjectList.DeployAspect(30178)] = 114;
        
            containerPosition[ProjectList.DeployAspect(30977)] = 115;
        
            containerPosition[ProjectList.DeployAspect(31255)] = 116;
        
            // The sixth write of the 31188 argument stores 117, which the later assignment of 125
            // for the same argument replaces.
            containerPosition[ProjectList.DeployAspect(31188)] = 117;
        
            containerPosition[ProjectList.DeployAspect(31095)] = 118;
        
            containerPosition[ProjectList.DeployAspect(31563)] = 119;
        
            containerPosition[ProjectList.DeployAspect(31419)] = 120;
        
            containerPosition[ProjectList.DeployAspect(31783)] = 121;
        
            containerPosition[ProjectList.DeployAspect(32887)] = 122;
        
            containerPosition[ProjectList.DeployAspect(31056)] = 123;
        
            containerPosition[ProjectList.DeployAspect(31708)] = 124;
        
            // This is the last write of the 31188 argument, so 125 is the value a lookup of that
            // key returns after SortCommand finishes.
            containerPosition[ProjectList.DeployAspect(31188)] = 125;
        
            containerPosition[ProjectList.DeployAspect(33000)] = 126;
        
            containerPosition[ProjectList.DeployAspect(32516)] = 127;
        
            containerPosition[ProjectList.DeployAspect(30838)] = 128;
        
            containerPosition[ProjectList.DeployAspect(30859)] = 129;
        
            containerPosition[ProjectList.DeployAspect(30868)] = 130;
        
            containerPosition[ProjectList.DeployAspect(30937)] = 131;
        
            containerPosition[ProjectList.DeployAspect(30902)] = 132;
        
            containerPosition[ProjectList.DeployAspect(31888)] = 133;
        
            containerPosition[ProjectList.DeployAspect(30922)] = 134;
        
            containerPosition[ProjectList.DeployAspect(31473)] = 135;
        
            containerPosition[ProjectList.DeployAspect(32064)] = 136;
        
            containerPosition[ProjectList.DeployAspect(31581)] = 137;
        
            containerPosition[ProjectList.DeployAspect(31002)] = 138;
        
            containerPosition[ProjectList.DeployAspect(31757)] = 139;
        
            // This is the second assignment for the argument first used with 13, so 140 is the
            // value kept. With the one extra write here and the six extra writes of 31188, the 223
            // assignments give at most 216 distinct keys, assuming DeployAspect is deterministic.
            // Count is therefore smaller than the number of positions.
            containerPosition[ProjectList.DeployAspect(30276)] = 140;
        
            containerPosition[ProjectList.DeployAspect(31981)] = 141;
        
            containerPosition[ProjectList.DeployAspect(31430)] = 142;
        
            containerPosition[ProjectList.DeployAspect(31907)] = 143;
        
            containerPosition[ProjectList.DeployAspect(31824)] = 144;
        
            containerPosition[ProjectList.DeployAspect(31958)] = 145;
        
            containerPosition[ProjectList.DeployAspect(32037)] = 146;
        
            containerPosition[ProjectList.DeployAspect(31387)] = 147;
        
            containerPosition[ProjectList.DeployAspect(31778)] = 148;
        
            containerPosition[ProjectList.DeployAspect(31169)] = 149;
        
            containerPosition[ProjectList.DeployAspect(31140)] = 150;
        
            containerPosition[ProjectList.DeployAspect(31499)] = 151;
        
            containerPosition[ProjectList.DeployAspect(31734)] = 152;
        
            containerPosition[ProjectList.DeployAspect(31635)] = 153;
        
            containerPosition[ProjectList.DeployAspect(31282)] = 154;
        
            containerPosition[ProjectList.DeployAspect(31854)] = 155;
        
            containerPosition[ProjectList.DeployAspect(31809)] = 156;
        
            containerPosition[ProjectList.DeployAspect(31931)] = 157;
        
            containerPosition[ProjectList.DeployAspect(31351)] = 158;
        
            // None of the remaining arguments repeats an earlier one. Provided DeployAspect gives
            // a distinct string for each, every entry from here to the end keeps exactly the value
            // written beside it.
            containerPosition[ProjectList.DeployAspect(32138)] = 159;
        
            containerPosition[ProjectList.DeployAspect(32083)] = 160;
        
            containerPosition[ProjectList.DeployAspect(32096)] = 161;
        
            containerPosition[ProjectList.DeployAspect(32162)] = 162;
        
            containerPosition[ProjectList.DeployAspect(32119)] = 163;
        
            containerPosition[ProjectList.DeployAspect(32151)] = 164;
        
            containerPosition[ProjectList.DeployAspect(31576)] = 165;
        
            containerPosition[ProjectList.DeployAspect(32175)] = 166;
        
            containerPosition[ProjectList.DeployAspect(32247)] = 167;
        
            containerPosition[ProjectList.DeployAspect(32192)] = 168;
        
            containerPosition[ProjectList.DeployAspect(32205)] = 169;
        
            containerPosition[ProjectList.DeployAspect(32228)] = 170;
        
            containerPosition[ProjectList.DeployAspect(32315)] = 171;
        
            containerPosition[ProjectList.DeployAspect(32260)] = 172;
        
            containerPosition[ProjectList.DeployAspect(32273)] = 173;
        
            containerPosition[ProjectList.DeployAspect(32296)] = 174;
        
            containerPosition[ProjectList.DeployAspect(31802)] = 175;
        
            containerPosition[ProjectList.DeployAspect(32328)] = 176;
        
            containerPosition[ProjectList.DeployAspect(32396)] = 177;
        
            containerPosition[ProjectList.DeployAspect(32341)] = 178;
        
            containerPosition[ProjectList.DeployAspect(32354)] = 179;
        
            containerPosition[ProjectList.DeployAspect(32409)] = 180;
        
            containerPosition[ProjectList.DeployAspect(32377)] = 181;
        
            // The dictionary finds entries by the string's hash, not by insertion order. Code that
            // enumerates containerPosition should not assume the entries come back sorted by
            // value.
            containerPosition[ProjectList.DeployAspect(32020)] = 182;
        
            containerPosition[ProjectList.DeployAspect(31617)] = 183;
        
            containerPosition[ProjectList.DeployAspect(32490)] = 184;
        
            containerPosition[ProjectList.DeployAspect(32435)] = 185;
        
            containerPosition[ProjectList.DeployAspect(32448)] = 186;
        
            containerPosition[ProjectList.DeployAspect(32471)] = 187;
        
            containerPosition[ProjectList.DeployAspect(32503)] = 188;
        
            containerPosition[ProjectList.DeployAspect(31843)] = 189;
        
            containerPosition[ProjectList.DeployAspect(31713)] = 190;
        
            containerPosition[ProjectList.DeployAspect(32603)] = 191;
        
            containerPosition[ProjectList.DeployAspect(32548)] = 192;
        
            containerPosition[ProjectList.DeployAspect(32561)] = 193;
        
            containerPosition[ProjectList.DeployAspect(32627)] = 194;
        
            containerPosition[ProjectList.DeployAspect(32584)] = 195;
        
            containerPosition[ProjectList.DeployAspect(32616)] = 196;
        
            // The arguments keep jumping between ranges here. An entry moved to another line keeps
            // its literal value, so reordering these lines alone changes nothing in the table.
            containerPosition[ProjectList.DeployAspect(31660)] = 197;
        
            containerPosition[ProjectList.DeployAspect(32640)] = 198;
        
            containerPosition[ProjectList.DeployAspect(32712)] = 199;
        
            containerPosition[ProjectList.DeployAspect(32657)] = 200;
        
            containerPosition[ProjectList.DeployAspect(32670)] = 201;
        
            containerPosition[ProjectList.DeployAspect(32693)] = 202;
        
            containerPosition[ProjectList.DeployAspect(32780)] = 203;
        
            containerPosition[ProjectList.DeployAspect(32725)] = 204;
        
            containerPosition[ProjectList.DeployAspect(32738)] = 205;
        
            containerPosition[ProjectList.DeployAspect(32761)] = 206;
        
            containerPosition[ProjectList.DeployAspect(32013)] = 207;
        
            containerPosition[ProjectList.DeployAspect(32793)] = 208;
        
            containerPosition[ProjectList.DeployAspect(32861)] = 209;
        
            containerPosition[ProjectList.DeployAspect(32806)] = 210;
        
            containerPosition[ProjectList.DeployAspect(32819)] = 211;
        
            containerPosition[ProjectList.DeployAspect(32874)] = 212;
        
            containerPosition[ProjectList.DeployAspect(32842)] = 213;
        
            // When adding an entry, check its argument against every earlier line first. A repeat
            // silently takes over the key and leaves the earlier value with no key.
            containerPosition[ProjectList.DeployAspect(31875)] = 214;
        
            containerPosition[ProjectList.DeployAspect(31695)] = 215;
        
            containerPosition[ProjectList.DeployAspect(32955)] = 216;
        
            containerPosition[ProjectList.DeployAspect(32900)] = 217;
        
            containerPosition[ProjectList.DeployAspect(32913)] = 218;
        
            containerPosition[ProjectList.DeployAspect(32936)] = 219;
        
            containerPosition[ProjectList.DeployAspect(32968)] = 220;
        
            containerPosition[ProjectList.DeployAspect(31920)] = 221;
        
            // This final entry makes 222 the highest position. An array indexed by these positions
            // would need 223 slots even though the dictionary holds at most 216 keys.
            containerPosition[ProjectList.DeployAspect(32981)] = 222;
        
        }

        /// <summary>
        /// Fills uriList with exactly the same arguments and values, in the same order, that
        /// SortCommand applies to containerPosition, so the two tables return the same number for
        /// every key. The two lists are kept in step only by hand. Editing one method without the
        /// other makes the tables disagree for the changed keys.
        /// </summary>
        private static void BuildReference()
        {
            // The new instance is assigned before any entry is added. A throw partway through
            // therefore leaves uriList pointing at an incomplete table, not at the previous one.
            uriList = new System.Collections.Generic.Dictionary<string, int>();
            
            // As in containerPosition, the value 0 is the running count of assignments, and the
            // key is whatever DeployAspect returns for the argument.
            uriList[ProjectList.DeployAspect(30069)] = 0;
        
            uriList[ProjectList.DeployAspect(30080)] = 1;
        
            uriList[ProjectList.DeployAspect(30093)] = 2;
        
            uriList[ProjectList.DeployAspect(30110)] = 3;
        
            uriList[ProjectList.DeployAspect(30131)] = 4;
        
            uriList[ProjectList.DeployAspect(30144)] = 5;
        
            uriList[ProjectList.DeployAspect(30159)] = 6;
        
            uriList[ProjectList.DeployAspect(30954)] = 7;
        
            uriList[ProjectList.DeployAspect(30199)] = 8;
        
            uriList[ProjectList.DeployAspect(30218)] = 9;
        
            uriList[ProjectList.DeployAspect(30239)] = 10;
        
            uriList[ProjectList.DeployAspect(30256)] = 11;
        
            uriList[ProjectList.DeployAspect(30265)] = 12;
        
            // As in the matching line of SortCommand, this value is overwritten by 140 for the
            // same argument later in the method. uriList therefore never returns 13 for this key.
            uriList[ProjectList.DeployAspect(30276)] = 13;
        
            uriList[ProjectList.DeployAspect(30289)] = 14;
        
            uriList[ProjectList.DeployAspect(30302)] = 15;
        
            uriList[ProjectList.DeployAspect(30313)] = 16;
        
            uriList[ProjectList.DeployAspect(30322)] = 17;
        
            uriList[ProjectList.DeployAspect(30329)] = 18;
        
            uriList[ProjectList.DeployAspect(30336)] = 19;
        
            uriList[ProjectList.DeployAspect(30347)] = 20;
        
            uriList[ProjectList.DeployAspect(30356)] = 21;
        
            uriList[ProjectList.DeployAspect(30365)] = 22;
        
            uriList[ProjectList.DeployAspect(30372)] = 23;
        
            uriList[ProjectList.DeployAspect(30383)] = 24;
        
            uriList[ProjectList.DeployAspect(30394)] = 25;
        
            uriList[ProjectList.DeployAspect(30403)] = 26;
        
            uriList[ProjectList.DeployAspect(30414)] = 27;
        
            uriList[ProjectList.DeployAspect(30433)] = 28;
        
            uriList[ProjectList.DeployAspect(30442)] = 29;
        
            uriList[ProjectList.DeployAspect(30453)] = 30;
        
            uriList[ProjectList.DeployAspect(30468)] = 31;
        
            uriList[ProjectList.DeployAspect(30485)] = 32;
        
            // Here the arguments rise in equal steps of three up to value 59, matching SortCommand
            // entry for entry. Keeping both blocks aligned line by line makes a side-by-side
            // comparison the quickest way to spot a divergence.
            uriList[ProjectList.DeployAspect(30490)] = 33;
        
            uriList[ProjectList.DeployAspect(30493)] = 34;
        
            uriList[ProjectList.DeployAspect(30496)] = 35;
        
            uriList[ProjectList.DeployAspect(30499)] = 36;
        
            uriList[ProjectList.DeployAspect(30502)] = 37;
        
            uriList[ProjectList.DeployAspect(30505)] = 38;
        
            uriList[ProjectList.DeployAspect(30508)] = 39;
        
            uriList[ProjectList.DeployAspect(30511)] = 40;
        
            uriList[ProjectList.DeployAspect(30514)] = 41;
        
            uriList[ProjectList.DeployAspect(30517)] = 42;
        
            uriList[ProjectList.DeployAspect(30520)] = 43;
        
            uriList[ProjectList.DeployAspect(30523)] = 44;
        
            uriList[ProjectList.DeployAspect(30526)] = 45;
        
            // A lookup with a string that is not present makes the uriList indexer throw
            // KeyNotFoundException, whereas TryGetValue returns false. Both tables hold the same
            // keys, so a key missing from one is missing from the other as long as the lists
            // match.
            uriList[ProjectList.DeployAspect(30529)] = 46;
        
            uriList[ProjectList.DeployAspect(30532)] = 47;
        
            uriList[ProjectList.DeployAspect(30535)] = 48;
        
            uriList[ProjectList.DeployAspect(30538)] = 49;
        
            uriList[ProjectList.DeployAspect(30541)] = 50;
        
            uriList[ProjectList.DeployAspect(30544)] = 51;
        
            uriList[ProjectList.DeployAspect(30547)] = 52;
        
            uriList[ProjectList.DeployAspect(30550)] = 53;
        
            uriList[ProjectList.DeployAspect(30553)] = 54;
        
            uriList[ProjectList.DeployAspect(30556)] = 55;
        
            uriList[ProjectList.DeployAspect(30559)] = 56;
        
            uriList[ProjectList.DeployAspect(30562)] = 57;
        
            uriList[ProjectList.DeployAspect(30565)] = 58;
        
            uriList[ProjectList.DeployAspect(30568)] = 59;
        
            uriList[ProjectList.DeployAspect(30591)] = 60;
        
            uriList[ProjectList.DeployAspect(30610)] = 61;
        
            uriList[ProjectList.DeployAspect(30635)] = 62;
        
            uriList[ProjectList.DeployAspect(30658)] = 63;
        
            uriList[ProjectList.DeployAspect(31376)] = 64;
        
            uriList[ProjectList.DeployAspect(30698)] = 65;
        
            uriList[ProjectList.DeployAspect(30701)] = 66;
        
            uriList[ProjectList.DeployAspect(30704)] = 67;
        
            // This argument lies far below those around it, yet its value, 68, still comes from
            // the running count, exactly as in SortCommand.
            uriList[ProjectList.DeployAspect(28812)] = 68;
        
            uriList[ProjectList.DeployAspect(30707)] = 69;
        
            uriList[ProjectList.DeployAspect(30710)] = 70;
        
            uriList[ProjectList.DeployAspect(29210)] = 71;
        
            uriList[ProjectList.DeployAspect(30713)] = 72;
        
            uriList[ProjectList.DeployAspect(30716)] = 73;
        
            uriList[ProjectList.DeployAspect(30719)] = 74;
        
            uriList[ProjectList.DeployAspect(30722)] = 75;
        
            uriList[ProjectList.DeployAspect(30725)] = 76;
        
            uriList[ProjectList.DeployAspect(30728)] = 77;
        
            uriList[ProjectList.DeployAspect(30731)] = 78;
        
            uriList[ProjectList.DeployAspect(30734)] = 79;
        
            uriList[ProjectList.DeployAspect(30737)] = 80;
        
            uriList[ProjectList.DeployAspect(30740)] = 81;
        
            // Every value from 0 to 222 is written once as a literal in this method, but seven of
            // them are later overwritten. Counting lines therefore overstates the number of
            // entries uriList ends with.
            uriList[ProjectList.DeployAspect(30743)] = 82;
        
            uriList[ProjectList.DeployAspect(30746)] = 83;
        
            uriList[ProjectList.DeployAspect(30749)] = 84;
        
            uriList[ProjectList.DeployAspect(30752)] = 85;
        
            uriList[ProjectList.DeployAspect(30755)] = 86;
        
            uriList[ProjectList.DeployAspect(30758)] = 87;
        
            uriList[ProjectList.DeployAspect(30761)] = 88;
        
            uriList[ProjectList.DeployAspect(30764)] = 89;
        
            uriList[ProjectList.DeployAspect(30767)] = 90;
        
            uriList[ProjectList.DeployAspect(30770)] = 91;
        
            uriList[ProjectList.DeployAspect(30789)] = 92;
        
            uriList[ProjectList.DeployAspect(30796)] = 93;
        
            uriList[ProjectList.DeployAspect(30817)] = 94;
        
            // This starts the same seven-fold reuse of the 31188 argument seen in SortCommand. The
            // values 95, 97, 109, 111, 112 and 117 are each overwritten in turn, so this key ends
            // at 125 in uriList too.
            uriList[ProjectList.DeployAspect(31188)] = 95;
        
            uriList[ProjectList.DeployAspect(37162)] = 96;
        
            // This replaces the 95 stored two lines earlier for the same argument. The 37162 entry
            // in between uses a different argument, so it gets its own value.
            uriList[ProjectList.DeployAspect(31188)] = 97;
        
            uriList[ProjectList.DeployAspect(31201)] = 98;
        
            uriList[ProjectList.DeployAspect(30909)] = 99;
        
            uriList[ProjectList.DeployAspect(31230)] = 100;
        
            uriList[ProjectList.DeployAspect(31311)] = 101;
        
            uriList[ProjectList.DeployAspect(31108)] = 102;
        
            uriList[ProjectList.DeployAspect(31121)] = 103;
        
            uriList[ProjectList.DeployAspect(31398)] = 104;
        
            uriList[ProjectList.DeployAspect(31328)] = 105;
        
            uriList[ProjectList.DeployAspect(32422)] = 106;
        
            uriList[ProjectList.DeployAspect(31029)] = 107;
        
            uriList[ProjectList.DeployAspect(31630)] = 108;
        
            // This line and the next two write the same argument three times in a row. The stored
            // value moves from 109 to 111 to 112 before the method goes on, and only the last
            // write of that argument counts.
            uriList[ProjectList.DeployAspect(31188)] = 109;
        
            uriList[ProjectList.DeployAspect(32535)] = 110;
        
            uriList[ProjectList.DeployAspect(31188)] = 111;
        
            uriList[ProjectList.DeployAspect(31188)] = 112;
        
            uriList[ProjectList.DeployAspect(30679)] = 113;
        
            uriList[ProjectList.DeployAspect(30178)] = 114;
        
            // As in SortCommand, the entries around here mix arguments from different ranges.
            // Copying these lines between the two methods must keep each value literal unchanged
            // for the tables to stay equal.
            uriList[ProjectList.DeployAspect(30977)] = 115;
        
            uriList[ProjectList.DeployAspect(31255)] = 116;
        
            uriList[ProjectList.DeployAspect(31188)] = 117;
        
            uriList[ProjectList.DeployAspect(31095)] = 118;
        
            uriList[ProjectList.DeployAspect(31563)] = 119;
        
            uriList[ProjectList.DeployAspect(31419)] = 120;
        
            uriList[ProjectList.DeployAspect(31783)] = 121;
        
            uriList[ProjectList.DeployAspect(32887)] = 122;
        
            uriList[ProjectList.DeployAspect(31056)] = 123;
        
            uriList[ProjectList.DeployAspect(31708)] = 124;
        
            // This is the last write for the 31188 argument in uriList, so 125 is the value that
            // survives.
            uriList[ProjectList.DeployAspect(31188)] = 125;
        
            uriList[ProjectList.DeployAspect(33000)] = 126;
        
            uriList[ProjectList.DeployAspect(32516)] = 127;
        
            uriList[ProjectList.DeployAspect(30838)] = 128;
        
            uriList[ProjectList.DeployAspect(30859)] = 129;
        
            uriList[ProjectList.DeployAspect(30868)] = 130;
        
            uriList[ProjectList.DeployAspect(30937)] = 131;
        
            uriList[ProjectList.DeployAspect(30902)] = 132;
        
            uriList[ProjectList.DeployAspect(31888)] = 133;
        
            uriList[ProjectList.DeployAspect(30922)] = 134;
        
            uriList[ProjectList.DeployAspect(31473)] = 135;
        
            uriList[ProjectList.DeployAspect(32064)] = 136;
        
            uriList[ProjectList.DeployAspect(31581)] = 137;
        
            uriList[ProjectList.DeployAspect(31002)] = 138;
        
            uriList[ProjectList.DeployAspect(31757)] = 139;
        
            // This replaces the 13 stored for the same argument near the start of the method. A
            // reverse map built from uriList's values would have no entry for 13.
            uriList[ProjectList.DeployAspect(30276)] = 140;
        
            uriList[ProjectList.DeployAspect(31981)] = 141;
        
            uriList[ProjectList.DeployAspect(31430)] = 142;
        
            uriList[ProjectList.DeployAspect(31907)] = 143;
        
            uriList[ProjectList.DeployAspect(31824)] = 144;
        
            uriList[ProjectList.DeployAspect(31958)] = 145;
        
            uriList[ProjectList.DeployAspect(32037)] = 146;
        
            // The remaining arguments are unique within this method, so each of these entries
            // keeps the value written beside it, as long as DeployAspect gives distinct strings
            // for them.
            uriList[ProjectList.DeployAspect(31387)] = 147;
        
            uriList[ProjectList.DeployAspect(31778)] = 148;
        
            uriList[ProjectList.DeployAspect(31169)] = 149;
        
            uriList[ProjectList.DeployAspect(31140)] = 150;
        
            uriList[ProjectList.DeployAspect(31499)] = 151;
        
            uriList[ProjectList.DeployAspect(31734)] = 152;
        
            uriList[ProjectList.DeployAspect(31635)] = 153;
        
            uriList[ProjectList.DeployAspect(31282)] = 154;
        
            uriList[ProjectList.DeployAspect(31854)] = 155;
        
            uriList[ProjectList.DeployAspect(31809)] = 156;
        
            uriList[ProjectList.DeployAspect(31931)] = 157;
        
            uriList[ProjectList.DeployAspect(31351)] = 158;
        
            uriList[ProjectList.DeployAspect(32138)] = 159;
        
            uriList[ProjectList.DeployAspect(32083)] = 160;
        
            uriList[ProjectList.DeployAspect(32096)] = 161;
        
            uriList[ProjectList.DeployAspect(32162)] = 162;
        
            uriList[ProjectList.DeployAspect(32119)] = 163;
        
            uriList[ProjectList.DeployAspect(32151)] = 164;
        
            uriList[ProjectList.DeployAspect(31576)] = 165;
        
            uriList[ProjectList.DeployAspect(32175)] = 166;
        
            uriList[ProjectList.DeployAspect(32247)] = 167;
        
            uriList[ProjectList.DeployAspect(32192)] = 168;
        
            uriList[ProjectList.DeployAspect(32205)] = 169;
        
            uriList[ProjectList.DeployAspect(32228)] = 170;
        
            // Code that enumerates uriList should not assume the entries come back ordered by
            // value. Insertion order here only decides which value each key gets.
            uriList[ProjectList.DeployAspect(32315)] = 171;
        
            uriList[ProjectList.DeployAspect(32260)] = 172;
        
            uriList[ProjectList.DeployAspect(32273)] = 173;
        
            uriList[ProjectList.DeployAspect(32296)] = 174;
        
            uriList[ProjectList.DeployAspect(31802)] = 175;
        
            uriList[ProjectList.DeployAspect(32328)] = 176;
        
            uriList[ProjectList.DeployAspect(32396)] = 177;
        
            uriList[ProjectList.DeployAspect(32341)] = 178;
        
            uriList[ProjectList.DeployAspect(32354)] = 179;
        
            uriList[ProjectList.DeployAspect(32409)] = 180;
        
            uriList[ProjectList.DeployAspect(32377)] = 181;
        
            uriList[ProjectList.DeployAspect(32020)] = 182;
        
            uriList[ProjectList.DeployAspect(31617)] = 183;
        
            uriList[ProjectList.DeployAspect(32490)] = 184;
        
            uriList[ProjectList.DeployAspect(32435)] = 185;
        
            uriList[ProjectList.DeployAspect(32448)] = 186;
        
            uriList[ProjectList.DeployAspect(32471)] = 187;
        
            uriList[ProjectList.DeployAspect(32503)] = 188;
        
            uriList[ProjectList.DeployAspect(31843)] = 189;
        
            uriList[ProjectList.DeployAspect(31713)] = 190;
        
            uriList[ProjectList.DeployAspect(32603)] = 191;
        
            uriList[ProjectList.DeployAspect(32548)] = 192;
        
            uriList[ProjectList.DeployAspect(32561)] = 193;
        
            uriList[ProjectList.DeployAspect(32627)] = 194;
        
            // The assignments here match those in SortCommand one for one. If a new key is added
            // to either table, it needs the same value in both methods for the equal-contents
            // relationship to hold.
            uriList[ProjectList.DeployAspect(32584)] = 195;
        
            uriList[ProjectList.DeployAspect(32616)] = 196;
        
            uriList[ProjectList.DeployAspect(31660)] = 197;
        
            uriList[ProjectList.DeployAspect(32640)] = 198;
        
            uriList[ProjectList.DeployAspect(32712)] = 199;
        
            uriList[ProjectList.DeployAspect(32657)] = 200;
        
            uriList[ProjectList.DeployAspect(32670)] = 201;
        
            uriList[ProjectList.DeployAspect(32693)] = 202;
        
            uriList[ProjectList.DeployAspect(32780)] = 203;
        
            uriList[ProjectList.DeployAspect(32725)] = 204;
        
            uriList[ProjectList.DeployAspect(32738)] = 205;
        
            uriList[ProjectList.DeployAspect(32761)] = 206;
        
            uriList[ProjectList.DeployAspect(32013)] = 207;
        
            uriList[ProjectList.DeployAspect(32793)] = 208;
        
            uriList[ProjectList.DeployAspect(32861)] = 209;
        
            uriList[ProjectList.DeployAspect(32806)] = 210;
        
            uriList[ProjectList.DeployAspect(32819)] = 211;
        
            uriList[ProjectList.DeployAspect(32874)] = 212;
        
            uriList[ProjectList.DeployAspect(32842)] = 213;
        
            // This has the same argument and value as the matching line of SortCommand. Keeping
            // those pairs identical is the only thing that makes the two tables interchangeable.
            uriList[ProjectList.DeployAspect(31875)] = 214;
        
            uriList[ProjectList.DeployAspect(31695)] = 215;
        
            uriList[ProjectList.DeployAspect(32955)] = 216;
        
            uriList[ProjectList.DeployAspect(32900)] = 217;
        
            uriList[ProjectList.DeployAspect(32913)] = 218;
        
            uriList[ProjectList.DeployAspect(32936)] = 219;
        
            uriList[ProjectList.DeployAspect(32968)] = 220;
        
            uriList[ProjectList.DeployAspect(31920)] = 221;
        
            // Only after this line does uriList hold all its keys. The largest value is 222, the
            // same as in containerPosition.
            uriList[ProjectList.DeployAspect(32981)] = 222;
        
        }
    }
}
