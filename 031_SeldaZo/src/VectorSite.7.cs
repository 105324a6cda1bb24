/*
 * Builds a static lookup table that maps strings returned by Activity.ExtractEditor to small
 * integer codes. ClearLine is the only method in this file. It replaces the shared lastSyncObject
 * field with a new Dictionary<string, int> and then fills it one statement at a time through the
 * indexer. As written, most codes are assigned to two different ExtractEditor arguments, some to
 * only one. The codes run from 0 to 94 and from 129 to 222. Because the indexer overwrites, the
 * order of the statements decides the final value whenever one key is written twice.
 */
using System.Collections.Generic;
using System.IO.Packaging;
using System.Windows;
using System.Windows.Media.Animation;


namespace SeldaZo
{
    /// <summary>   A vector site. </summary>
internal partial class VectorSite : DatabaseList
    {
/// <summary>
/// Despite its name, this method rebuilds the table rather than emptying it. It first assigns a
/// brand-new dictionary to lastSyncObject, so entries left by an earlier call do not carry over.
/// Any other code still holding the previous dictionary keeps seeing the old one. The new
/// dictionary uses the default string comparer, which is ordinal and case-sensitive, so later
/// lookups must match the returned strings exactly. The field is assigned before the writes begin.
/// If any ExtractEditor call throws, lastSyncObject is left holding a partly filled table.
/// </summary>
private static void ClearLine() { lastSyncObject = new System.Collections.Generic.Dictionary<string, int>(); lastSyncObject 
[Activity.ExtractEditor(31891)] = 0;
lastSyncObject [Activity.ExtractEditor(31902)] = 1;
// Codes are usually written in pairs: two different ExtractEditor arguments get the same integer.
// For example, the arguments 38987 and 31915 both map to 2, so a lookup with either resulting
// string returns 2.
lastSyncObject [Activity.ExtractEditor(38987)] = 2;
lastSyncObject [Activity.ExtractEditor(31915)] = 2;
// Code 3 has a single key, unlike 2 and 4 around it. Codes with one key are just as valid; only
// one string maps to them.
lastSyncObject [Activity.ExtractEditor(31932)] = 3;
lastSyncObject [Activity.ExtractEditor(39006)] = 4;
lastSyncObject [Activity.ExtractEditor(31953)] = 4;
lastSyncObject [Activity.ExtractEditor(31966)] = 5;
lastSyncObject [Activity.ExtractEditor(31981)] = 6;
lastSyncObject [Activity.ExtractEditor(39029)] = 7;
lastSyncObject [Activity.ExtractEditor(32770)] = 7;
lastSyncObject [Activity.ExtractEditor(32021)] = 8;
lastSyncObject [Activity.ExtractEditor(32040)] = 9;
lastSyncObject [Activity.ExtractEditor(39046)] = 10;
lastSyncObject [Activity.ExtractEditor(32061)] = 10;
lastSyncObject [Activity.ExtractEditor(32078)] = 11;
lastSyncObject [Activity.ExtractEditor(32087)] = 12;
lastSyncObject [Activity.ExtractEditor(33818)] = 13;
// Argument 32098 is written here with code 13 and again further down with code 141. Given the same
// argument, ExtractEditor returns an equal string under the ordinal comparer if it is
// deterministic, and then the later write wins. After the method finishes, that key maps to 141
// and code 13 is reachable only through the key for 33818.
lastSyncObject [Activity.ExtractEditor(32098)] = 13;
lastSyncObject [Activity.ExtractEditor(32111)] = 14;
lastSyncObject [Activity.ExtractEditor(32124)] = 15;
lastSyncObject [Activity.ExtractEditor(32135)] = 16;
// This stretch, codes 16 through 31, gives each code exactly one key in strictly ascending order.
// The two-key pattern resumes at 32.
lastSyncObject [Activity.ExtractEditor(32144)] = 17;
lastSyncObject [Activity.ExtractEditor(32151)] = 18;
lastSyncObject [Activity.ExtractEditor(32158)] = 19;
lastSyncObject [Activity.ExtractEditor(32169)] = 20;
lastSyncObject [Activity.ExtractEditor(32178)] = 21;
lastSyncObject [Activity.ExtractEditor(32187)] = 22;
lastSyncObject [Activity.ExtractEditor(32194)] = 23;
lastSyncObject [Activity.ExtractEditor(32205)] = 24;
lastSyncObject [Activity.ExtractEditor(32216)] = 25;
lastSyncObject [Activity.ExtractEditor(32225)] = 26;
lastSyncObject [Activity.ExtractEditor(32236)] = 27;
lastSyncObject [Activity.ExtractEditor(32255)] = 28;
lastSyncObject [Activity.ExtractEditor(32264)] = 29;
lastSyncObject [Activity.ExtractEditor(32275)] = 30;
lastSyncObject [Activity.ExtractEditor(32290)] = 31;
// From code 32 onward the pairs settle into one shape. A higher argument comes first, and the
// second argument steps up by three from one pair to the next, as with 32307, 32312 and 32315.
// Only a few pairs, such as 40 and 54, break that step.
lastSyncObject [Activity.ExtractEditor(39071)] = 32;
lastSyncObject [Activity.ExtractEditor(32307)] = 32;
lastSyncObject [Activity.ExtractEditor(39090)] = 33;
lastSyncObject [Activity.ExtractEditor(32312)] = 33;
lastSyncObject [Activity.ExtractEditor(39101)] = 34;
lastSyncObject [Activity.ExtractEditor(32315)] = 34;
lastSyncObject [Activity.ExtractEditor(39110)] = 35;
lastSyncObject [Activity.ExtractEditor(32318)] = 35;
lastSyncObject [Activity.ExtractEditor(38751)] = 36;
lastSyncObject [Activity.ExtractEditor(32321)] = 36;
lastSyncObject [Activity.ExtractEditor(39117)] = 37;
lastSyncObject [Activity.ExtractEditor(32324)] = 37;
lastSyncObject [Activity.ExtractEditor(39132)] = 38;
lastSyncObject [Activity.ExtractEditor(32327)] = 38;
lastSyncObject [Activity.ExtractEditor(39139)] = 39;
lastSyncObject [Activity.ExtractEditor(32330)] = 39;
lastSyncObject [Activity.ExtractEditor(39150)] = 40;
lastSyncObject [Activity.ExtractEditor(166)] = 40;
lastSyncObject [Activity.ExtractEditor(39157)] = 41;
lastSyncObject [Activity.ExtractEditor(32333)] = 41;
lastSyncObject [Activity.ExtractEditor(39166)] = 42;
lastSyncObject [Activity.ExtractEditor(32336)] = 42;
lastSyncObject [Activity.ExtractEditor(39179)] = 43;
lastSyncObject [Activity.ExtractEditor(32339)] = 43;
lastSyncObject [Activity.ExtractEditor(39190)] = 44;
lastSyncObject [Activity.ExtractEditor(32342)] = 44;
lastSyncObject [Activity.ExtractEditor(39203)] = 45;
lastSyncObject [Activity.ExtractEditor(32345)] = 45;
lastSyncObject [Activity.ExtractEditor(39208)] = 46;
lastSyncObject [Activity.ExtractEditor(32348)] = 46;
lastSyncObject [Activity.ExtractEditor(39213)] = 47;
lastSyncObject [Activity.ExtractEditor(32351)] = 47;
lastSyncObject [Activity.ExtractEditor(39228)] = 48;
lastSyncObject [Activity.ExtractEditor(32354)] = 48;
lastSyncObject [Activity.ExtractEditor(39233)] = 49;
lastSyncObject [Activity.ExtractEditor(32357)] = 49;
lastSyncObject [Activity.ExtractEditor(39244)] = 50;
lastSyncObject [Activity.ExtractEditor(32360)] = 50;
lastSyncObject [Activity.ExtractEditor(39251)] = 51;
lastSyncObject [Activity.ExtractEditor(32363)] = 51;
lastSyncObject [Activity.ExtractEditor(39262)] = 52;
lastSyncObject [Activity.ExtractEditor(32366)] = 52;
lastSyncObject [Activity.ExtractEditor(39269)] = 53;
lastSyncObject [Activity.ExtractEditor(32369)] = 53;
lastSyncObject [Activity.ExtractEditor(39284)] = 54;
lastSyncObject [Activity.ExtractEditor(163)] = 54;
lastSyncObject [Activity.ExtractEditor(38702)] = 55;
lastSyncObject [Activity.ExtractEditor(32372)] = 55;
lastSyncObject [Activity.ExtractEditor(39297)] = 56;
lastSyncObject [Activity.ExtractEditor(32375)] = 56;
lastSyncObject [Activity.ExtractEditor(39302)] = 57;
lastSyncObject [Activity.ExtractEditor(32378)] = 57;
lastSyncObject [Activity.ExtractEditor(39309)] = 58;
lastSyncObject [Activity.ExtractEditor(32381)] = 58;
// Code 59 has only the key for 32384, while 58 and 60 each have two. A change here shifts nothing
// else, because every code is a literal and no statement depends on another except where the same
// key repeats.
lastSyncObject [Activity.ExtractEditor(32384)] = 59;
lastSyncObject [Activity.ExtractEditor(39318)] = 60;
lastSyncObject [Activity.ExtractEditor(32407)] = 60;
lastSyncObject [Activity.ExtractEditor(32426)] = 61;
lastSyncObject [Activity.ExtractEditor(39337)] = 62;
lastSyncObject [Activity.ExtractEditor(32451)] = 62;
lastSyncObject [Activity.ExtractEditor(32474)] = 63;
lastSyncObject [Activity.ExtractEditor(39364)] = 64;
lastSyncObject [Activity.ExtractEditor(33192)] = 64;
lastSyncObject [Activity.ExtractEditor(39383)] = 65;
lastSyncObject [Activity.ExtractEditor(32514)] = 65;
lastSyncObject [Activity.ExtractEditor(39394)] = 66;
lastSyncObject [Activity.ExtractEditor(32517)] = 66;
lastSyncObject [Activity.ExtractEditor(39403)] = 67;
lastSyncObject [Activity.ExtractEditor(32520)] = 67;
lastSyncObject [Activity.ExtractEditor(39410)] = 68;
lastSyncObject [Activity.ExtractEditor(30634)] = 68;
lastSyncObject [Activity.ExtractEditor(39421)] = 69;
lastSyncObject [Activity.ExtractEditor(32523)] = 69;
lastSyncObject [Activity.ExtractEditor(39436)] = 70;
lastSyncObject [Activity.ExtractEditor(32526)] = 70;
lastSyncObject [Activity.ExtractEditor(39443)] = 71;
lastSyncObject [Activity.ExtractEditor(31032)] = 71;
lastSyncObject [Activity.ExtractEditor(39454)] = 72;
lastSyncObject [Activity.ExtractEditor(32529)] = 72;
lastSyncObject [Activity.ExtractEditor(39461)] = 73;
lastSyncObject [Activity.ExtractEditor(32532)] = 73;
lastSyncObject [Activity.ExtractEditor(39470)] = 74;
lastSyncObject [Activity.ExtractEditor(32535)] = 74;
lastSyncObject [Activity.ExtractEditor(39479)] = 75;
lastSyncObject [Activity.ExtractEditor(32538)] = 75;
lastSyncObject [Activity.ExtractEditor(39490)] = 76;
lastSyncObject [Activity.ExtractEditor(32541)] = 76;
// Argument 33594 gets code 77 here but is written again with 149 further down. If both calls
// return the same string, the final value is 149. Code 77 then stays reachable only through the
// key for 39503.
lastSyncObject [Activity.ExtractEditor(33594)] = 77;
lastSyncObject [Activity.ExtractEditor(32544)] = 77;
lastSyncObject [Activity.ExtractEditor(39503)] = 78;
lastSyncObject [Activity.ExtractEditor(32547)] = 78;
lastSyncObject [Activity.ExtractEditor(39508)] = 79;
lastSyncObject [Activity.ExtractEditor(32550)] = 79;
lastSyncObject [Activity.ExtractEditor(38680)] = 80;
lastSyncObject [Activity.ExtractEditor(32553)] = 80;
lastSyncObject [Activity.ExtractEditor(39523)] = 81;
lastSyncObject [Activity.ExtractEditor(32556)] = 81;
lastSyncObject [Activity.ExtractEditor(39534)] = 82;
lastSyncObject [Activity.ExtractEditor(32559)] = 82;
lastSyncObject [Activity.ExtractEditor(39541)] = 83;
lastSyncObject [Activity.ExtractEditor(32562)] = 83;
lastSyncObject [Activity.ExtractEditor(39552)] = 84;
lastSyncObject [Activity.ExtractEditor(32565)] = 84;
lastSyncObject [Activity.ExtractEditor(39559)] = 85;
lastSyncObject [Activity.ExtractEditor(32568)] = 85;
lastSyncObject [Activity.ExtractEditor(39574)] = 86;
lastSyncObject [Activity.ExtractEditor(32571)] = 86;
lastSyncObject [Activity.ExtractEditor(39587)] = 87;
lastSyncObject [Activity.ExtractEditor(32574)] = 87;
lastSyncObject [Activity.ExtractEditor(39598)] = 88;
lastSyncObject [Activity.ExtractEditor(32577)] = 88;
lastSyncObject [Activity.ExtractEditor(39603)] = 89;
lastSyncObject [Activity.ExtractEditor(32580)] = 89;
lastSyncObject [Activity.ExtractEditor(39610)] = 90;
lastSyncObject [Activity.ExtractEditor(32583)] = 90;
// Codes 91, 92 and 93 each receive a single key. They are the last codes before the jump in the
// numbering.
lastSyncObject [Activity.ExtractEditor(32586)] = 91;
lastSyncObject [Activity.ExtractEditor(32605)] = 92;
lastSyncObject [Activity.ExtractEditor(32612)] = 93;
lastSyncObject [Activity.ExtractEditor(39619)] = 94;
lastSyncObject [Activity.ExtractEditor(32633)] = 94;
// The codes jump from 94 straight to 129, and no statement writes any value between 95 and 128. A
// lookup through this table therefore never yields a code in that range. A key that was never
// written makes the indexer throw KeyNotFoundException, while TryGetValue returns false.
lastSyncObject [Activity.ExtractEditor(39634)] = 129;
lastSyncObject [Activity.ExtractEditor(32654)] = 129;
lastSyncObject [Activity.ExtractEditor(39651)] = 130;
lastSyncObject [Activity.ExtractEditor(32675)] = 130;
lastSyncObject [Activity.ExtractEditor(38579)] = 131;
lastSyncObject [Activity.ExtractEditor(32684)] = 131;
lastSyncObject [Activity.ExtractEditor(32701)] = 132;
lastSyncObject [Activity.ExtractEditor(32753)] = 132;
lastSyncObject [Activity.ExtractEditor(38562)] = 133;
lastSyncObject [Activity.ExtractEditor(32718)] = 133;
lastSyncObject [Activity.ExtractEditor(32725)] = 134;
lastSyncObject [Activity.ExtractEditor(33704)] = 134;
lastSyncObject [Activity.ExtractEditor(39664)] = 135;
lastSyncObject [Activity.ExtractEditor(32738)] = 135;
lastSyncObject [Activity.ExtractEditor(39673)] = 136;
lastSyncObject [Activity.ExtractEditor(33289)] = 136;
lastSyncObject [Activity.ExtractEditor(39688)] = 137;
lastSyncObject [Activity.ExtractEditor(33880)] = 137;
lastSyncObject [Activity.ExtractEditor(39699)] = 138;
lastSyncObject [Activity.ExtractEditor(33397)] = 138;
lastSyncObject [Activity.ExtractEditor(39710)] = 139;
lastSyncObject [Activity.ExtractEditor(32818)] = 139;
lastSyncObject [Activity.ExtractEditor(39729)] = 140;
// Argument 33573 maps to 140 here, but a later statement writes it again with 184. The final value
// is 184, leaving 140 reachable only through the key for 39729.
lastSyncObject [Activity.ExtractEditor(33573)] = 140;
lastSyncObject [Activity.ExtractEditor(39748)] = 141;
// This is the second write for argument 32098. It replaces the earlier code 13 with 141, so the
// stored value is 141 regardless of the earlier line.
lastSyncObject [Activity.ExtractEditor(32098)] = 141;
lastSyncObject [Activity.ExtractEditor(39763)] = 142;
lastSyncObject [Activity.ExtractEditor(33797)] = 142;
lastSyncObject [Activity.ExtractEditor(39784)] = 143;
lastSyncObject [Activity.ExtractEditor(33246)] = 143;
// Codes 144 and 145 are each written with a single key. Nothing else in the table refers to them.
lastSyncObject [Activity.ExtractEditor(33723)] = 144;
lastSyncObject [Activity.ExtractEditor(33640)] = 145;
lastSyncObject [Activity.ExtractEditor(39803)] = 146;
lastSyncObject [Activity.ExtractEditor(33774)] = 146;
lastSyncObject [Activity.ExtractEditor(38598)] = 147;
lastSyncObject [Activity.ExtractEditor(33853)] = 147;
// Argument 33836 gets 148 here and is written once more with 183 further down. The later value is
// the one kept. Code 148 then keeps only the key for 33203.
lastSyncObject [Activity.ExtractEditor(33836)] = 148;
lastSyncObject [Activity.ExtractEditor(33203)] = 148;
lastSyncObject [Activity.ExtractEditor(39816)] = 149;
// This is the second write for argument 33594. Its earlier code 77 is replaced by 149, which it
// shares with the key for 39816.
lastSyncObject [Activity.ExtractEditor(33594)] = 149;
lastSyncObject [Activity.ExtractEditor(38623)] = 150;
lastSyncObject [Activity.ExtractEditor(32985)] = 150;
lastSyncObject [Activity.ExtractEditor(33004)] = 151;
lastSyncObject [Activity.ExtractEditor(32956)] = 151;
// Argument 33691 is set to 152 here and again to 215 near the end of the method. After both writes
// it maps to 215, and 152 remains reachable through the key for 33315 alone.
lastSyncObject [Activity.ExtractEditor(33691)] = 152;
lastSyncObject [Activity.ExtractEditor(33315)] = 152;
lastSyncObject [Activity.ExtractEditor(38545)] = 153;
lastSyncObject [Activity.ExtractEditor(33550)] = 153;
lastSyncObject [Activity.ExtractEditor(39841)] = 154;
lastSyncObject [Activity.ExtractEditor(33451)] = 154;
lastSyncObject [Activity.ExtractEditor(38728)] = 155;
lastSyncObject [Activity.ExtractEditor(33098)] = 155;
lastSyncObject [Activity.ExtractEditor(33127)] = 156;
lastSyncObject [Activity.ExtractEditor(33670)] = 156;
lastSyncObject [Activity.ExtractEditor(39864)] = 157;
lastSyncObject [Activity.ExtractEditor(33625)] = 157;
lastSyncObject [Activity.ExtractEditor(39887)] = 158;
lastSyncObject [Activity.ExtractEditor(33747)] = 158;
lastSyncObject [Activity.ExtractEditor(39912)] = 159;
lastSyncObject [Activity.ExtractEditor(33167)] = 159;
lastSyncObject [Activity.ExtractEditor(39941)] = 160;
lastSyncObject [Activity.ExtractEditor(33954)] = 160;
lastSyncObject [Activity.ExtractEditor(39952)] = 161;
lastSyncObject [Activity.ExtractEditor(33899)] = 161;
lastSyncObject [Activity.ExtractEditor(39969)] = 162;
lastSyncObject [Activity.ExtractEditor(33912)] = 162;
lastSyncObject [Activity.ExtractEditor(39986)] = 163;
lastSyncObject [Activity.ExtractEditor(33978)] = 163;
lastSyncObject [Activity.ExtractEditor(40009)] = 164;
lastSyncObject [Activity.ExtractEditor(33935)] = 164;
lastSyncObject [Activity.ExtractEditor(40038)] = 165;
lastSyncObject [Activity.ExtractEditor(33967)] = 165;
lastSyncObject [Activity.ExtractEditor(40059)] = 166;
lastSyncObject [Activity.ExtractEditor(33392)] = 166;
lastSyncObject [Activity.ExtractEditor(40076)] = 167;
lastSyncObject [Activity.ExtractEditor(33991)] = 167;
lastSyncObject [Activity.ExtractEditor(40101)] = 168;
lastSyncObject [Activity.ExtractEditor(34063)] = 168;
lastSyncObject [Activity.ExtractEditor(40112)] = 169;
lastSyncObject [Activity.ExtractEditor(34008)] = 169;
lastSyncObject [Activity.ExtractEditor(40141)] = 170;
lastSyncObject [Activity.ExtractEditor(34021)] = 170;
lastSyncObject [Activity.ExtractEditor(40170)] = 171;
lastSyncObject [Activity.ExtractEditor(34044)] = 171;
lastSyncObject [Activity.ExtractEditor(40189)] = 172;
lastSyncObject [Activity.ExtractEditor(34131)] = 172;
lastSyncObject [Activity.ExtractEditor(40214)] = 173;
lastSyncObject [Activity.ExtractEditor(34076)] = 173;
lastSyncObject [Activity.ExtractEditor(40239)] = 174;
lastSyncObject [Activity.ExtractEditor(34089)] = 174;
lastSyncObject [Activity.ExtractEditor(40254)] = 175;
lastSyncObject [Activity.ExtractEditor(34112)] = 175;
lastSyncObject [Activity.ExtractEditor(40275)] = 176;
lastSyncObject [Activity.ExtractEditor(33618)] = 176;
lastSyncObject [Activity.ExtractEditor(40286)] = 177;
lastSyncObject [Activity.ExtractEditor(34144)] = 177;
lastSyncObject [Activity.ExtractEditor(40303)] = 178;
lastSyncObject [Activity.ExtractEditor(34212)] = 178;
lastSyncObject [Activity.ExtractEditor(40330)] = 179;
lastSyncObject [Activity.ExtractEditor(34157)] = 179;
lastSyncObject [Activity.ExtractEditor(40359)] = 180;
lastSyncObject [Activity.ExtractEditor(34170)] = 180;
lastSyncObject [Activity.ExtractEditor(38665)] = 181;
lastSyncObject [Activity.ExtractEditor(34225)] = 181;
lastSyncObject [Activity.ExtractEditor(38713)] = 182;
lastSyncObject [Activity.ExtractEditor(34193)] = 182;
lastSyncObject [Activity.ExtractEditor(40388)] = 183;
// This is the second write for argument 33836. It moves that key from 148 to 183, which it shares
// with the key for 40388.
lastSyncObject [Activity.ExtractEditor(33836)] = 183;
// This is the second write for argument 33573. It moves that key from 140 to 184, which it shares
// with the key for 33433.
lastSyncObject [Activity.ExtractEditor(33573)] = 184;
lastSyncObject [Activity.ExtractEditor(33433)] = 184;
lastSyncObject [Activity.ExtractEditor(40403)] = 185;
lastSyncObject [Activity.ExtractEditor(34306)] = 185;
lastSyncObject [Activity.ExtractEditor(40424)] = 186;
lastSyncObject [Activity.ExtractEditor(34251)] = 186;
lastSyncObject [Activity.ExtractEditor(40443)] = 187;
lastSyncObject [Activity.ExtractEditor(34264)] = 187;
lastSyncObject [Activity.ExtractEditor(40468)] = 188;
lastSyncObject [Activity.ExtractEditor(34287)] = 188;
lastSyncObject [Activity.ExtractEditor(40493)] = 189;
lastSyncObject [Activity.ExtractEditor(34319)] = 189;
lastSyncObject [Activity.ExtractEditor(40514)] = 190;
lastSyncObject [Activity.ExtractEditor(33659)] = 190;
lastSyncObject [Activity.ExtractEditor(40541)] = 191;
lastSyncObject [Activity.ExtractEditor(33529)] = 191;
lastSyncObject [Activity.ExtractEditor(38795)] = 192;
lastSyncObject [Activity.ExtractEditor(34419)] = 192;
lastSyncObject [Activity.ExtractEditor(40566)] = 193;
lastSyncObject [Activity.ExtractEditor(34364)] = 193;
lastSyncObject [Activity.ExtractEditor(40585)] = 194;
lastSyncObject [Activity.ExtractEditor(34377)] = 194;
lastSyncObject [Activity.ExtractEditor(40610)] = 195;
lastSyncObject [Activity.ExtractEditor(34443)] = 195;
lastSyncObject [Activity.ExtractEditor(40637)] = 196;
lastSyncObject [Activity.ExtractEditor(34400)] = 196;
lastSyncObject [Activity.ExtractEditor(38646)] = 197;
lastSyncObject [Activity.ExtractEditor(34432)] = 197;
lastSyncObject [Activity.ExtractEditor(40664)] = 198;
lastSyncObject [Activity.ExtractEditor(33476)] = 198;
lastSyncObject [Activity.ExtractEditor(40687)] = 199;
lastSyncObject [Activity.ExtractEditor(34456)] = 199;
lastSyncObject [Activity.ExtractEditor(40710)] = 200;
lastSyncObject [Activity.ExtractEditor(34528)] = 200;
lastSyncObject [Activity.ExtractEditor(40733)] = 201;
lastSyncObject [Activity.ExtractEditor(34473)] = 201;
lastSyncObject [Activity.ExtractEditor(40760)] = 202;
lastSyncObject [Activity.ExtractEditor(34486)] = 202;
lastSyncObject [Activity.ExtractEditor(40787)] = 203;
lastSyncObject [Activity.ExtractEditor(34509)] = 203;
lastSyncObject [Activity.ExtractEditor(40814)] = 204;
lastSyncObject [Activity.ExtractEditor(34596)] = 204;
lastSyncObject [Activity.ExtractEditor(40837)] = 205;
lastSyncObject [Activity.ExtractEditor(34541)] = 205;
lastSyncObject [Activity.ExtractEditor(40862)] = 206;
lastSyncObject [Activity.ExtractEditor(34554)] = 206;
lastSyncObject [Activity.ExtractEditor(40885)] = 207;
lastSyncObject [Activity.ExtractEditor(34577)] = 207;
// Code 208 has a single key, the only single-key code after 145.
lastSyncObject [Activity.ExtractEditor(33829)] = 208;
lastSyncObject [Activity.ExtractEditor(40900)] = 209;
lastSyncObject [Activity.ExtractEditor(34609)] = 209;
lastSyncObject [Activity.ExtractEditor(38685)] = 210;
lastSyncObject [Activity.ExtractEditor(34677)] = 210;
lastSyncObject [Activity.ExtractEditor(40921)] = 211;
lastSyncObject [Activity.ExtractEditor(34622)] = 211;
lastSyncObject [Activity.ExtractEditor(40942)] = 212;
lastSyncObject [Activity.ExtractEditor(34635)] = 212;
lastSyncObject [Activity.ExtractEditor(40963)] = 213;
lastSyncObject [Activity.ExtractEditor(34690)] = 213;
lastSyncObject [Activity.ExtractEditor(40984)] = 214;
lastSyncObject [Activity.ExtractEditor(34658)] = 214;
lastSyncObject [Activity.ExtractEditor(41009)] = 215;
// This is the second write for argument 33691. It moves that key from 152 to 215, which it shares
// with the key for 41009. Reordering this statement above the earlier one would leave the key at
// 152 instead.
lastSyncObject [Activity.ExtractEditor(33691)] = 215;
lastSyncObject [Activity.ExtractEditor(41034)] = 216;
lastSyncObject [Activity.ExtractEditor(33511)] = 216;
lastSyncObject [Activity.ExtractEditor(41059)] = 217;
lastSyncObject [Activity.ExtractEditor(34771)] = 217;
lastSyncObject [Activity.ExtractEditor(41088)] = 218;
lastSyncObject [Activity.ExtractEditor(34716)] = 218;
lastSyncObject [Activity.ExtractEditor(41117)] = 219;
lastSyncObject [Activity.ExtractEditor(34729)] = 219;
lastSyncObject [Activity.ExtractEditor(41146)] = 220;
lastSyncObject [Activity.ExtractEditor(34752)] = 220;
lastSyncObject [Activity.ExtractEditor(41171)] = 221;
lastSyncObject [Activity.ExtractEditor(34784)] = 221;
lastSyncObject [Activity.ExtractEditor(41198)] = 222;
// The last write gives code 222, the highest in the table, to the key for 33736. Once it runs,
// lastSyncObject holds the complete table. The method, class and namespace close on the same line.
lastSyncObject [Activity.ExtractEditor(33736)] = 222;}}}
