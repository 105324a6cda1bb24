/*
 * Builds a string-to-integer lookup table. One private static method replaces the class's
 * messageSet field with a new Dictionary and fills it through 422 indexer assignments. Each key is
 * the string that PathAttribute.UpdateGroup returns for a fixed integer argument. Most values from
 * 1 upward are written under two keys, so two different strings resolve to the same number.
 * Because every write goes through the indexer in a fixed order, the later value is the one kept
 * when two calls yield the same string. The method takes no input and returns nothing, so its only
 * effect is the new contents of messageSet.
 */
using System;
using System.Collections.Generic;
using MivaFen.Graphics;

namespace MivaFen.Render.Win
{
    internal partial class ConnectionStack : AddinToken
    {
        /// <summary>
        /// Its result is visible only through messageSet. Each call drops the previous table and
        /// refills a new one from the same fixed list of calls. Calling it more than once only
        /// repeats that work, but any entry added to messageSet elsewhere before a call is gone
        /// afterwards.
        /// </summary>
        private static void ChangeSymbol()
        {
            // The new Dictionary uses the default string comparer, so keys match by exact ordinal
            // content, including case. If UpdateGroup returned null for any argument below, that
            // indexer assignment would throw ArgumentNullException, and none of the later entries
            // would be added.
            messageSet = new Dictionary<String, Int32>();
            // Value 0 is written under a single key. From the next line on, each value is normally
            // written twice in a row, once per key.
            messageSet[PathAttribute.UpdateGroup(30069)] = 0;
            // Pairs start here. In every pair the first call passes an argument of 39407 or more,
            // and the second passes a smaller one. Both resulting strings map to the same number,
            // so either the string from UpdateGroup(39407) or the one from UpdateGroup(30080)
            // looks up as 1.
            messageSet[PathAttribute.UpdateGroup(39407)] = 1;
            messageSet[PathAttribute.UpdateGroup(30080)] = 1;
            messageSet[PathAttribute.UpdateGroup(39412)] = 2;
            messageSet[PathAttribute.UpdateGroup(30093)] = 2;
            messageSet[PathAttribute.UpdateGroup(39417)] = 3;
            messageSet[PathAttribute.UpdateGroup(30110)] = 3;
            messageSet[PathAttribute.UpdateGroup(39426)] = 4;
            messageSet[PathAttribute.UpdateGroup(30131)] = 4;
            messageSet[PathAttribute.UpdateGroup(39431)] = 5;
            messageSet[PathAttribute.UpdateGroup(30144)] = 5;
            messageSet[PathAttribute.UpdateGroup(39436)] = 6;
            messageSet[PathAttribute.UpdateGroup(30159)] = 6;
            messageSet[PathAttribute.UpdateGroup(39441)] = 7;
            // Second arguments are not in ascending order: 30954 here sits between 30159 and
            // 30199. Entries therefore can't be found by the expected position of an argument.
            // Locate them by the integer value, which rises by one per pair.
            messageSet[PathAttribute.UpdateGroup(30954)] = 7;
            messageSet[PathAttribute.UpdateGroup(39450)] = 8;
            messageSet[PathAttribute.UpdateGroup(30199)] = 8;
            messageSet[PathAttribute.UpdateGroup(39459)] = 9;
            messageSet[PathAttribute.UpdateGroup(30218)] = 9;
            messageSet[PathAttribute.UpdateGroup(39468)] = 10;
            messageSet[PathAttribute.UpdateGroup(30239)] = 10;
            messageSet[PathAttribute.UpdateGroup(39475)] = 11;
            messageSet[PathAttribute.UpdateGroup(30256)] = 11;
            messageSet[PathAttribute.UpdateGroup(39482)] = 12;
            messageSet[PathAttribute.UpdateGroup(30265)] = 12;
            messageSet[PathAttribute.UpdateGroup(39489)] = 13;
            // Argument 30276 is written again further down with value 141. If UpdateGroup gives
            // the same string for the same argument, that later write replaces this 13. Value 13
            // then stays reachable through the key from 39489.
            messageSet[PathAttribute.UpdateGroup(30276)] = 13;
            messageSet[PathAttribute.UpdateGroup(39496)] = 14;
            messageSet[PathAttribute.UpdateGroup(30289)] = 14;
            messageSet[PathAttribute.UpdateGroup(39503)] = 15;
            messageSet[PathAttribute.UpdateGroup(30302)] = 15;
            messageSet[PathAttribute.UpdateGroup(39510)] = 16;
            messageSet[PathAttribute.UpdateGroup(30313)] = 16;
            messageSet[PathAttribute.UpdateGroup(39519)] = 17;
            messageSet[PathAttribute.UpdateGroup(30322)] = 17;
            messageSet[PathAttribute.UpdateGroup(39526)] = 18;
            messageSet[PathAttribute.UpdateGroup(30329)] = 18;
            messageSet[PathAttribute.UpdateGroup(39533)] = 19;
            messageSet[PathAttribute.UpdateGroup(30336)] = 19;
            // Each pair stands on its own. Its two lines can be swapped without changing the
            // result, as long as neither argument appears elsewhere with a different value. Only
            // lines that repeat an argument make order matter.
            messageSet[PathAttribute.UpdateGroup(39540)] = 20;
            messageSet[PathAttribute.UpdateGroup(30347)] = 20;
            messageSet[PathAttribute.UpdateGroup(39547)] = 21;
            messageSet[PathAttribute.UpdateGroup(30356)] = 21;
            messageSet[PathAttribute.UpdateGroup(39554)] = 22;
            messageSet[PathAttribute.UpdateGroup(30365)] = 22;
            messageSet[PathAttribute.UpdateGroup(39561)] = 23;
            messageSet[PathAttribute.UpdateGroup(30372)] = 23;
            // A caller that reads messageSet with the indexer gets KeyNotFoundException for a
            // string none of these calls produced, while TryGetValue returns false. Only strings
            // produced here resolve to a number.
            messageSet[PathAttribute.UpdateGroup(39568)] = 24;
            messageSet[PathAttribute.UpdateGroup(30383)] = 24;
            messageSet[PathAttribute.UpdateGroup(39575)] = 25;
            messageSet[PathAttribute.UpdateGroup(30394)] = 25;
            messageSet[PathAttribute.UpdateGroup(39582)] = 26;
            messageSet[PathAttribute.UpdateGroup(30403)] = 26;
            messageSet[PathAttribute.UpdateGroup(39589)] = 27;
            messageSet[PathAttribute.UpdateGroup(30414)] = 27;
            messageSet[PathAttribute.UpdateGroup(39596)] = 28;
            messageSet[PathAttribute.UpdateGroup(30433)] = 28;
            messageSet[PathAttribute.UpdateGroup(39603)] = 29;
            messageSet[PathAttribute.UpdateGroup(30442)] = 29;
            messageSet[PathAttribute.UpdateGroup(39608)] = 30;
            messageSet[PathAttribute.UpdateGroup(30453)] = 30;
            messageSet[PathAttribute.UpdateGroup(39613)] = 31;
            messageSet[PathAttribute.UpdateGroup(30468)] = 31;
            messageSet[PathAttribute.UpdateGroup(39618)] = 32;
            messageSet[PathAttribute.UpdateGroup(30485)] = 32;
            messageSet[PathAttribute.UpdateGroup(39623)] = 33;
            messageSet[PathAttribute.UpdateGroup(30490)] = 33;
            // From value 34 to value 59 the arguments follow a regular run: the first grows by 7
            // and the second by 3 per value (39630/30493, 39637/30496, and so on). Each value is
            // written out explicitly rather than counted, so adding or removing a line here shifts
            // no other entry.
            messageSet[PathAttribute.UpdateGroup(39630)] = 34;
            messageSet[PathAttribute.UpdateGroup(30493)] = 34;
            messageSet[PathAttribute.UpdateGroup(39637)] = 35;
            messageSet[PathAttribute.UpdateGroup(30496)] = 35;
            messageSet[PathAttribute.UpdateGroup(39644)] = 36;
            messageSet[PathAttribute.UpdateGroup(30499)] = 36;
            messageSet[PathAttribute.UpdateGroup(39651)] = 37;
            messageSet[PathAttribute.UpdateGroup(30502)] = 37;
            messageSet[PathAttribute.UpdateGroup(39658)] = 38;
            messageSet[PathAttribute.UpdateGroup(30505)] = 38;
            messageSet[PathAttribute.UpdateGroup(39665)] = 39;
            messageSet[PathAttribute.UpdateGroup(30508)] = 39;
            messageSet[PathAttribute.UpdateGroup(39672)] = 40;
            messageSet[PathAttribute.UpdateGroup(30511)] = 40;
            messageSet[PathAttribute.UpdateGroup(39679)] = 41;
            messageSet[PathAttribute.UpdateGroup(30514)] = 41;
            messageSet[PathAttribute.UpdateGroup(39686)] = 42;
            messageSet[PathAttribute.UpdateGroup(30517)] = 42;
            messageSet[PathAttribute.UpdateGroup(39693)] = 43;
            messageSet[PathAttribute.UpdateGroup(30520)] = 43;
            // Worked example for that run: value 44 is 10 steps past 34, so its arguments are
            // 39630 + 7 × 10 = 39700 and 30493 + 3 × 10 = 30523, which match the two calls on
            // these lines.
            messageSet[PathAttribute.UpdateGroup(39700)] = 44;
            messageSet[PathAttribute.UpdateGroup(30523)] = 44;
            messageSet[PathAttribute.UpdateGroup(39707)] = 45;
            messageSet[PathAttribute.UpdateGroup(30526)] = 45;
            messageSet[PathAttribute.UpdateGroup(39714)] = 46;
            messageSet[PathAttribute.UpdateGroup(30529)] = 46;
            messageSet[PathAttribute.UpdateGroup(39721)] = 47;
            messageSet[PathAttribute.UpdateGroup(30532)] = 47;
            messageSet[PathAttribute.UpdateGroup(39728)] = 48;
            messageSet[PathAttribute.UpdateGroup(30535)] = 48;
            messageSet[PathAttribute.UpdateGroup(39735)] = 49;
            messageSet[PathAttribute.UpdateGroup(30538)] = 49;
            messageSet[PathAttribute.UpdateGroup(39742)] = 50;
            messageSet[PathAttribute.UpdateGroup(30541)] = 50;
            messageSet[PathAttribute.UpdateGroup(39749)] = 51;
            messageSet[PathAttribute.UpdateGroup(30544)] = 51;
            messageSet[PathAttribute.UpdateGroup(39756)] = 52;
            messageSet[PathAttribute.UpdateGroup(30547)] = 52;
            messageSet[PathAttribute.UpdateGroup(39763)] = 53;
            messageSet[PathAttribute.UpdateGroup(30550)] = 53;
            messageSet[PathAttribute.UpdateGroup(39770)] = 54;
            messageSet[PathAttribute.UpdateGroup(30553)] = 54;
            messageSet[PathAttribute.UpdateGroup(39777)] = 55;
            messageSet[PathAttribute.UpdateGroup(30556)] = 55;
            messageSet[PathAttribute.UpdateGroup(39784)] = 56;
            messageSet[PathAttribute.UpdateGroup(30559)] = 56;
            messageSet[PathAttribute.UpdateGroup(39791)] = 57;
            messageSet[PathAttribute.UpdateGroup(30562)] = 57;
            messageSet[PathAttribute.UpdateGroup(39798)] = 58;
            messageSet[PathAttribute.UpdateGroup(30565)] = 58;
            messageSet[PathAttribute.UpdateGroup(39805)] = 59;
            messageSet[PathAttribute.UpdateGroup(30568)] = 59;
            messageSet[PathAttribute.UpdateGroup(39812)] = 60;
            messageSet[PathAttribute.UpdateGroup(30591)] = 60;
            messageSet[PathAttribute.UpdateGroup(39819)] = 61;
            messageSet[PathAttribute.UpdateGroup(30610)] = 61;
            messageSet[PathAttribute.UpdateGroup(39826)] = 62;
            messageSet[PathAttribute.UpdateGroup(30635)] = 62;
            messageSet[PathAttribute.UpdateGroup(39833)] = 63;
            messageSet[PathAttribute.UpdateGroup(30658)] = 63;
            messageSet[PathAttribute.UpdateGroup(39840)] = 64;
            messageSet[PathAttribute.UpdateGroup(31376)] = 64;
            messageSet[PathAttribute.UpdateGroup(39847)] = 65;
            messageSet[PathAttribute.UpdateGroup(30698)] = 65;
            messageSet[PathAttribute.UpdateGroup(39854)] = 66;
            messageSet[PathAttribute.UpdateGroup(30701)] = 66;
            messageSet[PathAttribute.UpdateGroup(39861)] = 67;
            messageSet[PathAttribute.UpdateGroup(30704)] = 67;
            messageSet[PathAttribute.UpdateGroup(39868)] = 68;
            // Value 68 pairs 39868 with 28812, the smallest argument in the table. Keys are the
            // strings UpdateGroup returns, so the size of an argument has no bearing on the number
            // it maps to.
            messageSet[PathAttribute.UpdateGroup(28812)] = 68;
            messageSet[PathAttribute.UpdateGroup(39875)] = 69;
            messageSet[PathAttribute.UpdateGroup(30707)] = 69;
            messageSet[PathAttribute.UpdateGroup(39882)] = 70;
            messageSet[PathAttribute.UpdateGroup(30710)] = 70;
            messageSet[PathAttribute.UpdateGroup(39889)] = 71;
            messageSet[PathAttribute.UpdateGroup(29210)] = 71;
            messageSet[PathAttribute.UpdateGroup(39896)] = 72;
            messageSet[PathAttribute.UpdateGroup(30713)] = 72;
            messageSet[PathAttribute.UpdateGroup(39903)] = 73;
            messageSet[PathAttribute.UpdateGroup(30716)] = 73;
            messageSet[PathAttribute.UpdateGroup(39910)] = 74;
            messageSet[PathAttribute.UpdateGroup(30719)] = 74;
            messageSet[PathAttribute.UpdateGroup(39917)] = 75;
            messageSet[PathAttribute.UpdateGroup(30722)] = 75;
            messageSet[PathAttribute.UpdateGroup(39924)] = 76;
            messageSet[PathAttribute.UpdateGroup(30725)] = 76;
            messageSet[PathAttribute.UpdateGroup(39931)] = 77;
            messageSet[PathAttribute.UpdateGroup(30728)] = 77;
            messageSet[PathAttribute.UpdateGroup(39938)] = 78;
            messageSet[PathAttribute.UpdateGroup(30731)] = 78;
            messageSet[PathAttribute.UpdateGroup(39945)] = 79;
            messageSet[PathAttribute.UpdateGroup(30734)] = 79;
            messageSet[PathAttribute.UpdateGroup(39952)] = 80;
            messageSet[PathAttribute.UpdateGroup(30737)] = 80;
            messageSet[PathAttribute.UpdateGroup(39961)] = 81;
            messageSet[PathAttribute.UpdateGroup(30740)] = 81;
            messageSet[PathAttribute.UpdateGroup(39968)] = 82;
            messageSet[PathAttribute.UpdateGroup(30743)] = 82;
            messageSet[PathAttribute.UpdateGroup(39977)] = 83;
            messageSet[PathAttribute.UpdateGroup(30746)] = 83;
            messageSet[PathAttribute.UpdateGroup(39984)] = 84;
            messageSet[PathAttribute.UpdateGroup(30749)] = 84;
            messageSet[PathAttribute.UpdateGroup(39991)] = 85;
            messageSet[PathAttribute.UpdateGroup(30752)] = 85;
            messageSet[PathAttribute.UpdateGroup(39998)] = 86;
            messageSet[PathAttribute.UpdateGroup(30755)] = 86;
            // The first argument crosses 40000 here, but the pairing is unchanged. The value still
            // climbs by one (86 to 87), and the second argument still rises by 3 from the previous
            // pair (30755 to 30758).
            messageSet[PathAttribute.UpdateGroup(40005)] = 87;
            messageSet[PathAttribute.UpdateGroup(30758)] = 87;
            messageSet[PathAttribute.UpdateGroup(40012)] = 88;
            messageSet[PathAttribute.UpdateGroup(30761)] = 88;
            messageSet[PathAttribute.UpdateGroup(40019)] = 89;
            messageSet[PathAttribute.UpdateGroup(30764)] = 89;
            messageSet[PathAttribute.UpdateGroup(40026)] = 90;
            messageSet[PathAttribute.UpdateGroup(30767)] = 90;
            messageSet[PathAttribute.UpdateGroup(40033)] = 91;
            messageSet[PathAttribute.UpdateGroup(30770)] = 91;
            messageSet[PathAttribute.UpdateGroup(40040)] = 92;
            messageSet[PathAttribute.UpdateGroup(30789)] = 92;
            messageSet[PathAttribute.UpdateGroup(40047)] = 93;
            messageSet[PathAttribute.UpdateGroup(30796)] = 93;
            messageSet[PathAttribute.UpdateGroup(40054)] = 94;
            messageSet[PathAttribute.UpdateGroup(30817)] = 94;
            // Argument 31188 is the most reused one. It is written with 95 here, then with 97,
            // 109, 111, 112 and 117, and finally with 125. If UpdateGroup returns the same string
            // each time, a lookup of that string yields 125. Moving or deleting any of those later
            // lines changes which number it yields.
            messageSet[PathAttribute.UpdateGroup(31188)] = 95;
            messageSet[PathAttribute.UpdateGroup(40063)] = 96;
            // 37162 is the largest second argument in any pair. It is still below every first
            // argument, which all start at 39407.
            messageSet[PathAttribute.UpdateGroup(37162)] = 96;
            messageSet[PathAttribute.UpdateGroup(40070)] = 97;
            messageSet[PathAttribute.UpdateGroup(31188)] = 97;
            messageSet[PathAttribute.UpdateGroup(40077)] = 98;
            messageSet[PathAttribute.UpdateGroup(31201)] = 98;
            messageSet[PathAttribute.UpdateGroup(40084)] = 99;
            messageSet[PathAttribute.UpdateGroup(30909)] = 99;
            messageSet[PathAttribute.UpdateGroup(40091)] = 100;
            messageSet[PathAttribute.UpdateGroup(31230)] = 100;
            messageSet[PathAttribute.UpdateGroup(40098)] = 101;
            messageSet[PathAttribute.UpdateGroup(31311)] = 101;
            messageSet[PathAttribute.UpdateGroup(40105)] = 102;
            messageSet[PathAttribute.UpdateGroup(31108)] = 102;
            messageSet[PathAttribute.UpdateGroup(40114)] = 103;
            messageSet[PathAttribute.UpdateGroup(31121)] = 103;
            messageSet[PathAttribute.UpdateGroup(40121)] = 104;
            // Second arguments from here through value 109 follow no step (31398, 31328, 32422,
            // 31029 and on). Each line has to be checked on its own when working out which string
            // maps to which value.
            messageSet[PathAttribute.UpdateGroup(31398)] = 104;
            messageSet[PathAttribute.UpdateGroup(40130)] = 105;
            messageSet[PathAttribute.UpdateGroup(31328)] = 105;
            messageSet[PathAttribute.UpdateGroup(40137)] = 106;
            messageSet[PathAttribute.UpdateGroup(32422)] = 106;
            messageSet[PathAttribute.UpdateGroup(40144)] = 107;
            messageSet[PathAttribute.UpdateGroup(31029)] = 107;
            messageSet[PathAttribute.UpdateGroup(40151)] = 108;
            messageSet[PathAttribute.UpdateGroup(31630)] = 108;
            messageSet[PathAttribute.UpdateGroup(40158)] = 109;
            messageSet[PathAttribute.UpdateGroup(31188)] = 109;
            // From 110 to 127 each value is written under a single argument instead of a pair, and
            // every such argument is below 39407. Several of them repeat 31188, so these lines
            // take part in the order-dependent outcome for that argument.
            messageSet[PathAttribute.UpdateGroup(32535)] = 110;
            messageSet[PathAttribute.UpdateGroup(31188)] = 111;
            messageSet[PathAttribute.UpdateGroup(31188)] = 112;
            messageSet[PathAttribute.UpdateGroup(30679)] = 113;
            messageSet[PathAttribute.UpdateGroup(30178)] = 114;
            messageSet[PathAttribute.UpdateGroup(30977)] = 115;
            messageSet[PathAttribute.UpdateGroup(31255)] = 116;
            messageSet[PathAttribute.UpdateGroup(31188)] = 117;
            messageSet[PathAttribute.UpdateGroup(31095)] = 118;
            messageSet[PathAttribute.UpdateGroup(31563)] = 119;
            messageSet[PathAttribute.UpdateGroup(31419)] = 120;
            messageSet[PathAttribute.UpdateGroup(31783)] = 121;
            messageSet[PathAttribute.UpdateGroup(32887)] = 122;
            messageSet[PathAttribute.UpdateGroup(31056)] = 123;
            messageSet[PathAttribute.UpdateGroup(31708)] = 124;
            messageSet[PathAttribute.UpdateGroup(31188)] = 125;
            messageSet[PathAttribute.UpdateGroup(33000)] = 126;
            messageSet[PathAttribute.UpdateGroup(32516)] = 127;
            // Pairs resume with value 129. From here the first argument mostly rises by 9 per
            // value (40165, 40174, 40183 and on) instead of 7, and the second argument varies
            // freely.
            messageSet[PathAttribute.UpdateGroup(40165)] = 129;
            messageSet[PathAttribute.UpdateGroup(30838)] = 129;
            messageSet[PathAttribute.UpdateGroup(40174)] = 130;
            messageSet[PathAttribute.UpdateGroup(30859)] = 130;
            messageSet[PathAttribute.UpdateGroup(40183)] = 131;
            messageSet[PathAttribute.UpdateGroup(30868)] = 131;
            messageSet[PathAttribute.UpdateGroup(40192)] = 132;
            messageSet[PathAttribute.UpdateGroup(30937)] = 132;
            messageSet[PathAttribute.UpdateGroup(40201)] = 133;
            messageSet[PathAttribute.UpdateGroup(30902)] = 133;
            messageSet[PathAttribute.UpdateGroup(40210)] = 134;
            messageSet[PathAttribute.UpdateGroup(31888)] = 134;
            messageSet[PathAttribute.UpdateGroup(40219)] = 135;
            messageSet[PathAttribute.UpdateGroup(30922)] = 135;
            messageSet[PathAttribute.UpdateGroup(40228)] = 136;
            messageSet[PathAttribute.UpdateGroup(31473)] = 136;
            messageSet[PathAttribute.UpdateGroup(40237)] = 137;
            messageSet[PathAttribute.UpdateGroup(32064)] = 137;
            messageSet[PathAttribute.UpdateGroup(40246)] = 138;
            messageSet[PathAttribute.UpdateGroup(31581)] = 138;
            messageSet[PathAttribute.UpdateGroup(40255)] = 139;
            messageSet[PathAttribute.UpdateGroup(31002)] = 139;
            messageSet[PathAttribute.UpdateGroup(40264)] = 140;
            messageSet[PathAttribute.UpdateGroup(31757)] = 140;
            messageSet[PathAttribute.UpdateGroup(40273)] = 141;
            // This is the second write for argument 30276; the first gave it 13. If UpdateGroup is
            // deterministic, that string now maps to 141, and 141 is also reachable through the
            // key from 40273.
            messageSet[PathAttribute.UpdateGroup(30276)] = 141;
            messageSet[PathAttribute.UpdateGroup(40282)] = 142;
            messageSet[PathAttribute.UpdateGroup(31981)] = 142;
            messageSet[PathAttribute.UpdateGroup(40291)] = 143;
            messageSet[PathAttribute.UpdateGroup(31430)] = 143;
            messageSet[PathAttribute.UpdateGroup(40300)] = 144;
            messageSet[PathAttribute.UpdateGroup(31907)] = 144;
            messageSet[PathAttribute.UpdateGroup(40309)] = 145;
            messageSet[PathAttribute.UpdateGroup(31824)] = 145;
            messageSet[PathAttribute.UpdateGroup(40318)] = 146;
            messageSet[PathAttribute.UpdateGroup(31958)] = 146;
            messageSet[PathAttribute.UpdateGroup(40327)] = 147;
            messageSet[PathAttribute.UpdateGroup(32037)] = 147;
            messageSet[PathAttribute.UpdateGroup(40336)] = 148;
            messageSet[PathAttribute.UpdateGroup(31387)] = 148;
            messageSet[PathAttribute.UpdateGroup(40345)] = 149;
            messageSet[PathAttribute.UpdateGroup(31778)] = 149;
            // Worked example for the 9-step run: value 150 is 21 steps past 129, and 40165 + 9 ×
            // 21 = 40354, which matches the first argument here. The formula holds up to value
            // 160.
            messageSet[PathAttribute.UpdateGroup(40354)] = 150;
            messageSet[PathAttribute.UpdateGroup(31169)] = 150;
            messageSet[PathAttribute.UpdateGroup(40363)] = 151;
            messageSet[PathAttribute.UpdateGroup(31140)] = 151;
            messageSet[PathAttribute.UpdateGroup(40372)] = 152;
            messageSet[PathAttribute.UpdateGroup(31499)] = 152;
            messageSet[PathAttribute.UpdateGroup(40381)] = 153;
            messageSet[PathAttribute.UpdateGroup(31734)] = 153;
            messageSet[PathAttribute.UpdateGroup(40390)] = 154;
            messageSet[PathAttribute.UpdateGroup(31635)] = 154;
            messageSet[PathAttribute.UpdateGroup(40399)] = 155;
            messageSet[PathAttribute.UpdateGroup(31282)] = 155;
            messageSet[PathAttribute.UpdateGroup(40408)] = 156;
            messageSet[PathAttribute.UpdateGroup(31854)] = 156;
            messageSet[PathAttribute.UpdateGroup(40417)] = 157;
            messageSet[PathAttribute.UpdateGroup(31809)] = 157;
            messageSet[PathAttribute.UpdateGroup(40426)] = 158;
            messageSet[PathAttribute.UpdateGroup(31931)] = 158;
            messageSet[PathAttribute.UpdateGroup(40435)] = 159;
            messageSet[PathAttribute.UpdateGroup(31351)] = 159;
            messageSet[PathAttribute.UpdateGroup(40444)] = 160;
            messageSet[PathAttribute.UpdateGroup(32138)] = 160;
            // The first argument jumps by 18 here (40444 to 40462) rather than 9. The value
            // numbers stay consecutive, 160 then 161, so gaps in the arguments never skip a value.
            messageSet[PathAttribute.UpdateGroup(40462)] = 161;
            messageSet[PathAttribute.UpdateGroup(32096)] = 161;
            messageSet[PathAttribute.UpdateGroup(40471)] = 162;
            messageSet[PathAttribute.UpdateGroup(32162)] = 162;
            messageSet[PathAttribute.UpdateGroup(40480)] = 163;
            messageSet[PathAttribute.UpdateGroup(32119)] = 163;
            messageSet[PathAttribute.UpdateGroup(40489)] = 164;
            messageSet[PathAttribute.UpdateGroup(32151)] = 164;
            messageSet[PathAttribute.UpdateGroup(40498)] = 165;
            messageSet[PathAttribute.UpdateGroup(31576)] = 165;
            messageSet[PathAttribute.UpdateGroup(40507)] = 166;
            messageSet[PathAttribute.UpdateGroup(32175)] = 166;
            messageSet[PathAttribute.UpdateGroup(40516)] = 167;
            messageSet[PathAttribute.UpdateGroup(32247)] = 167;
            messageSet[PathAttribute.UpdateGroup(40525)] = 168;
            messageSet[PathAttribute.UpdateGroup(32192)] = 168;
            messageSet[PathAttribute.UpdateGroup(40534)] = 169;
            messageSet[PathAttribute.UpdateGroup(32205)] = 169;
            messageSet[PathAttribute.UpdateGroup(40543)] = 170;
            messageSet[PathAttribute.UpdateGroup(32228)] = 170;
            messageSet[PathAttribute.UpdateGroup(40552)] = 171;
            messageSet[PathAttribute.UpdateGroup(32315)] = 171;
            messageSet[PathAttribute.UpdateGroup(40561)] = 172;
            messageSet[PathAttribute.UpdateGroup(32260)] = 172;
            messageSet[PathAttribute.UpdateGroup(40570)] = 173;
            messageSet[PathAttribute.UpdateGroup(32273)] = 173;
            messageSet[PathAttribute.UpdateGroup(40579)] = 174;
            messageSet[PathAttribute.UpdateGroup(32296)] = 174;
            messageSet[PathAttribute.UpdateGroup(40588)] = 175;
            messageSet[PathAttribute.UpdateGroup(31802)] = 175;
            messageSet[PathAttribute.UpdateGroup(40597)] = 176;
            messageSet[PathAttribute.UpdateGroup(32328)] = 176;
            messageSet[PathAttribute.UpdateGroup(40606)] = 177;
            messageSet[PathAttribute.UpdateGroup(32396)] = 177;
            messageSet[PathAttribute.UpdateGroup(40615)] = 178;
            messageSet[PathAttribute.UpdateGroup(32341)] = 178;
            messageSet[PathAttribute.UpdateGroup(40624)] = 179;
            messageSet[PathAttribute.UpdateGroup(32354)] = 179;
            messageSet[PathAttribute.UpdateGroup(40633)] = 180;
            messageSet[PathAttribute.UpdateGroup(32409)] = 180;
            messageSet[PathAttribute.UpdateGroup(40642)] = 181;
            messageSet[PathAttribute.UpdateGroup(32377)] = 181;
            messageSet[PathAttribute.UpdateGroup(40651)] = 182;
            messageSet[PathAttribute.UpdateGroup(32020)] = 182;
            messageSet[PathAttribute.UpdateGroup(40660)] = 183;
            messageSet[PathAttribute.UpdateGroup(31617)] = 183;
            messageSet[PathAttribute.UpdateGroup(40669)] = 184;
            messageSet[PathAttribute.UpdateGroup(32490)] = 184;
            messageSet[PathAttribute.UpdateGroup(40678)] = 185;
            messageSet[PathAttribute.UpdateGroup(32435)] = 185;
            messageSet[PathAttribute.UpdateGroup(40687)] = 186;
            messageSet[PathAttribute.UpdateGroup(32448)] = 186;
            messageSet[PathAttribute.UpdateGroup(40696)] = 187;
            messageSet[PathAttribute.UpdateGroup(32471)] = 187;
            messageSet[PathAttribute.UpdateGroup(40705)] = 188;
            messageSet[PathAttribute.UpdateGroup(32503)] = 188;
            messageSet[PathAttribute.UpdateGroup(40714)] = 189;
            messageSet[PathAttribute.UpdateGroup(31843)] = 189;
            messageSet[PathAttribute.UpdateGroup(40723)] = 190;
            messageSet[PathAttribute.UpdateGroup(31713)] = 190;
            messageSet[PathAttribute.UpdateGroup(40732)] = 191;
            messageSet[PathAttribute.UpdateGroup(32603)] = 191;
            // After the jump the first argument is 40462 plus 9 per value past 161. For value 192
            // that is 40462 + 9 × 31 = 40741, which matches this line.
            messageSet[PathAttribute.UpdateGroup(40741)] = 192;
            messageSet[PathAttribute.UpdateGroup(32548)] = 192;
            messageSet[PathAttribute.UpdateGroup(40750)] = 193;
            messageSet[PathAttribute.UpdateGroup(32561)] = 193;
            messageSet[PathAttribute.UpdateGroup(40759)] = 194;
            messageSet[PathAttribute.UpdateGroup(32627)] = 194;
            messageSet[PathAttribute.UpdateGroup(40768)] = 195;
            messageSet[PathAttribute.UpdateGroup(32584)] = 195;
            messageSet[PathAttribute.UpdateGroup(40777)] = 196;
            messageSet[PathAttribute.UpdateGroup(32616)] = 196;
            messageSet[PathAttribute.UpdateGroup(40786)] = 197;
            messageSet[PathAttribute.UpdateGroup(31660)] = 197;
            messageSet[PathAttribute.UpdateGroup(40795)] = 198;
            messageSet[PathAttribute.UpdateGroup(32640)] = 198;
            messageSet[PathAttribute.UpdateGroup(40804)] = 199;
            messageSet[PathAttribute.UpdateGroup(32712)] = 199;
            messageSet[PathAttribute.UpdateGroup(40813)] = 200;
            messageSet[PathAttribute.UpdateGroup(32657)] = 200;
            messageSet[PathAttribute.UpdateGroup(40822)] = 201;
            messageSet[PathAttribute.UpdateGroup(32670)] = 201;
            messageSet[PathAttribute.UpdateGroup(40831)] = 202;
            messageSet[PathAttribute.UpdateGroup(32693)] = 202;
            messageSet[PathAttribute.UpdateGroup(40840)] = 203;
            messageSet[PathAttribute.UpdateGroup(32780)] = 203;
            messageSet[PathAttribute.UpdateGroup(40849)] = 204;
            messageSet[PathAttribute.UpdateGroup(32725)] = 204;
            messageSet[PathAttribute.UpdateGroup(40858)] = 205;
            messageSet[PathAttribute.UpdateGroup(32738)] = 205;
            messageSet[PathAttribute.UpdateGroup(40867)] = 206;
            messageSet[PathAttribute.UpdateGroup(32761)] = 206;
            // Value 207 has a single key, from 32013. The first-argument sequence carries straight
            // across it, from 40867 at value 206 to 40876 at value 208, so the formula from 161 no
            // longer applies past this point.
            messageSet[PathAttribute.UpdateGroup(32013)] = 207;
            messageSet[PathAttribute.UpdateGroup(40876)] = 208;
            messageSet[PathAttribute.UpdateGroup(32793)] = 208;
            messageSet[PathAttribute.UpdateGroup(40885)] = 209;
            messageSet[PathAttribute.UpdateGroup(32861)] = 209;
            messageSet[PathAttribute.UpdateGroup(40894)] = 210;
            messageSet[PathAttribute.UpdateGroup(32806)] = 210;
            messageSet[PathAttribute.UpdateGroup(40903)] = 211;
            messageSet[PathAttribute.UpdateGroup(32819)] = 211;
            messageSet[PathAttribute.UpdateGroup(40912)] = 212;
            messageSet[PathAttribute.UpdateGroup(32874)] = 212;
            messageSet[PathAttribute.UpdateGroup(40921)] = 213;
            messageSet[PathAttribute.UpdateGroup(32842)] = 213;
            messageSet[PathAttribute.UpdateGroup(40930)] = 214;
            messageSet[PathAttribute.UpdateGroup(31875)] = 214;
            messageSet[PathAttribute.UpdateGroup(40939)] = 215;
            messageSet[PathAttribute.UpdateGroup(31695)] = 215;
            messageSet[PathAttribute.UpdateGroup(40948)] = 216;
            messageSet[PathAttribute.UpdateGroup(32955)] = 216;
            messageSet[PathAttribute.UpdateGroup(40957)] = 217;
            messageSet[PathAttribute.UpdateGroup(32900)] = 217;
            messageSet[PathAttribute.UpdateGroup(40966)] = 218;
            messageSet[PathAttribute.UpdateGroup(32913)] = 218;
            messageSet[PathAttribute.UpdateGroup(40975)] = 219;
            messageSet[PathAttribute.UpdateGroup(32936)] = 219;
            // From value 208 the first argument is 40876 plus 9 per value. For value 220 that
            // gives 40876 + 9 × 12 = 40984, which matches here.
            messageSet[PathAttribute.UpdateGroup(40984)] = 220;
            messageSet[PathAttribute.UpdateGroup(32968)] = 220;
            messageSet[PathAttribute.UpdateGroup(40993)] = 221;
            messageSet[PathAttribute.UpdateGroup(31920)] = 221;
            // The table ends with value 222 under the single key from 32981. No value written in
            // this method is above 222 or below 0.
            messageSet[PathAttribute.UpdateGroup(32981)] = 222;
        }
    }
}
