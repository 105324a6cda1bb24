/*
 * Builds the lookup table that pairs strings with small integer codes, so that a string can later
 * be turned into its code. Register creates a Dictionary<string, int> and fills it in one straight
 * pass. Each string comes from DomainResolver.SearchEditor called with a fixed number, and each
 * code is an integer literal. Most codes are reached from two different keys, so the table is
 * many-to-one. Because the entries are written with the indexer, a key that appears again later
 * replaces its earlier value, and the result depends on the order of the lines.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Automation;
using System.Windows.Automation.Peers;
using MivaFen;

namespace SeldaZo
{
	partial class ControlProvider : AddinScope
	{
		/// <summary>
		/// Static and parameterless, so the table it builds is the same for the whole class and not
		/// for each instance. It keeps no guard, so each call repeats every SearchEditor lookup and
		/// replaces the table as a whole. It must run before any code reads variableHeader, because
		/// nothing in this method fills the table lazily.
		/// </summary>
		static void Register()
		{
			// A fresh dictionary replaces whatever the field held before, so a second call drops
			// any entries added since the first. The default comparer for string keys is ordinal
			// and case-sensitive: keys that differ only in letter case would be separate entries.
			variableHeader = new Dictionary<string, int>();
			// Each line calls SearchEditor with one number and uses the returned string as the
			// key. The indexer set is used instead of Add. On a new key both behave the same, but
			// on a key that is already present the indexer overwrites the value where Add would
			// throw ArgumentException. A null string from SearchEditor would make the indexer
			// throw ArgumentNullException.
			variableHeader [DomainResolver.SearchEditor(31891)] = 0;
			variableHeader [DomainResolver.SearchEditor(31902)] = 1;
			// This is the first code with two keys. Whichever of the strings from 38987 or 31915
			// is looked up, the result is 2. Pairs like this let two different strings resolve to
			// the same code.
			variableHeader [DomainResolver.SearchEditor(38987)] = 2;
			variableHeader [DomainResolver.SearchEditor(31915)] = 2;
			variableHeader [DomainResolver.SearchEditor(31932)] = 3;
			// Code 4 is again reached from two keys, the strings from 39006 and 31953. The early
			// part of the table mixes these pairs with codes that have a single key, such as 3, 5
			// and 6 around here.
			variableHeader [DomainResolver.SearchEditor(39006)] = 4;
			variableHeader [DomainResolver.SearchEditor(31953)] = 4;
			variableHeader [DomainResolver.SearchEditor(31966)] = 5;
			// Codes 5 and 6 have one key each. Reading a string that was never registered through
			// the indexer throws KeyNotFoundException, whereas TryGetValue returns false and
			// leaves the out value at 0. Code 0 is also a real entry here, from
			// SearchEditor(31891), so a default 0 alone does not show that a lookup failed.
			variableHeader [DomainResolver.SearchEditor(31981)] = 6;
			variableHeader [DomainResolver.SearchEditor(39029)] = 7;
			variableHeader [DomainResolver.SearchEditor(32770)] = 7;
			variableHeader [DomainResolver.SearchEditor(32021)] = 8;
			variableHeader [DomainResolver.SearchEditor(32040)] = 9;
			variableHeader [DomainResolver.SearchEditor(39046)] = 10;
			variableHeader [DomainResolver.SearchEditor(32061)] = 10;
			variableHeader [DomainResolver.SearchEditor(32078)] = 11;
			variableHeader [DomainResolver.SearchEditor(32087)] = 12;
			// On this line SearchEditor(33818) is set to 13, and on the next line
			// SearchEditor(32098) is set to 13 as well. If SearchEditor gives back the same string
			// each time it gets 32098, that key is set again to 141 further down. The second write
			// replaces this one, so after Register finishes the key holds 141 and code 13 is
			// reached only through 33818.
			variableHeader [DomainResolver.SearchEditor(33818)] = 13;
			variableHeader [DomainResolver.SearchEditor(32098)] = 13;
			// From here through code 31, each code has exactly one key. The codes rise by one on
			// each line, from 14 to 31.
			variableHeader [DomainResolver.SearchEditor(32111)] = 14;
			variableHeader [DomainResolver.SearchEditor(32124)] = 15;
			variableHeader [DomainResolver.SearchEditor(32135)] = 16;
			variableHeader [DomainResolver.SearchEditor(32144)] = 17;
			variableHeader [DomainResolver.SearchEditor(32151)] = 18;
			variableHeader [DomainResolver.SearchEditor(32158)] = 19;
			variableHeader [DomainResolver.SearchEditor(32169)] = 20;
			variableHeader [DomainResolver.SearchEditor(32178)] = 21;
			variableHeader [DomainResolver.SearchEditor(32187)] = 22;
			variableHeader [DomainResolver.SearchEditor(32194)] = 23;
			variableHeader [DomainResolver.SearchEditor(32205)] = 24;
			variableHeader [DomainResolver.SearchEditor(32216)] = 25;
			variableHeader [DomainResolver.SearchEditor(32225)] = 26;
			variableHeader [DomainResolver.SearchEditor(32236)] = 27;
			variableHeader [DomainResolver.SearchEditor(32255)] = 28;
			variableHeader [DomainResolver.SearchEditor(32264)] = 29;
			variableHeader [DomainResolver.SearchEditor(32275)] = 30;
			variableHeader [DomainResolver.SearchEditor(32290)] = 31;
			// From code 32 onward the table mostly comes in pairs. The first line of each pair is
			// usually a key from the 38000 to 40000 range, and the second a key from the 30000 to
			// 34000 range, both set to the same code.
			variableHeader [DomainResolver.SearchEditor(39071)] = 32;
			variableHeader [DomainResolver.SearchEditor(32307)] = 32;
			variableHeader [DomainResolver.SearchEditor(39090)] = 33;
			variableHeader [DomainResolver.SearchEditor(32312)] = 33;
			variableHeader [DomainResolver.SearchEditor(39101)] = 34;
			variableHeader [DomainResolver.SearchEditor(32315)] = 34;
			variableHeader [DomainResolver.SearchEditor(39110)] = 35;
			variableHeader [DomainResolver.SearchEditor(32318)] = 35;
			variableHeader [DomainResolver.SearchEditor(38751)] = 36;
			variableHeader [DomainResolver.SearchEditor(32321)] = 36;
			variableHeader [DomainResolver.SearchEditor(39117)] = 37;
			variableHeader [DomainResolver.SearchEditor(32324)] = 37;
			variableHeader [DomainResolver.SearchEditor(39132)] = 38;
			variableHeader [DomainResolver.SearchEditor(32327)] = 38;
			variableHeader [DomainResolver.SearchEditor(39139)] = 39;
			variableHeader [DomainResolver.SearchEditor(32330)] = 39;
			variableHeader [DomainResolver.SearchEditor(39150)] = 40;
			// The number passed to SearchEditor here is much smaller than its neighbours, but it
			// is handled the same way. The returned string becomes a second key for code 40,
			// alongside the one from 39150.
			variableHeader [DomainResolver.SearchEditor(166)] = 40;
			variableHeader [DomainResolver.SearchEditor(39157)] = 41;
			variableHeader [DomainResolver.SearchEditor(32333)] = 41;
			variableHeader [DomainResolver.SearchEditor(39166)] = 42;
			variableHeader [DomainResolver.SearchEditor(32336)] = 42;
			variableHeader [DomainResolver.SearchEditor(39179)] = 43;
			variableHeader [DomainResolver.SearchEditor(32339)] = 43;
			variableHeader [DomainResolver.SearchEditor(39190)] = 44;
			variableHeader [DomainResolver.SearchEditor(32342)] = 44;
			variableHeader [DomainResolver.SearchEditor(39203)] = 45;
			variableHeader [DomainResolver.SearchEditor(32345)] = 45;
			variableHeader [DomainResolver.SearchEditor(39208)] = 46;
			variableHeader [DomainResolver.SearchEditor(32348)] = 46;
			variableHeader [DomainResolver.SearchEditor(39213)] = 47;
			variableHeader [DomainResolver.SearchEditor(32351)] = 47;
			variableHeader [DomainResolver.SearchEditor(39228)] = 48;
			variableHeader [DomainResolver.SearchEditor(32354)] = 48;
			variableHeader [DomainResolver.SearchEditor(39233)] = 49;
			variableHeader [DomainResolver.SearchEditor(32357)] = 49;
			variableHeader [DomainResolver.SearchEditor(39244)] = 50;
			variableHeader [DomainResolver.SearchEditor(32360)] = 50;
			variableHeader [DomainResolver.SearchEditor(39251)] = 51;
			variableHeader [DomainResolver.SearchEditor(32363)] = 51;
			variableHeader [DomainResolver.SearchEditor(39262)] = 52;
			variableHeader [DomainResolver.SearchEditor(32366)] = 52;
			variableHeader [DomainResolver.SearchEditor(39269)] = 53;
			variableHeader [DomainResolver.SearchEditor(32369)] = 53;
			variableHeader [DomainResolver.SearchEditor(39284)] = 54;
			// The key from SearchEditor(163) is another small-numbered lookup. Together with the
			// key from 39284, it resolves to code 54.
			variableHeader [DomainResolver.SearchEditor(163)] = 54;
			variableHeader [DomainResolver.SearchEditor(38702)] = 55;
			variableHeader [DomainResolver.SearchEditor(32372)] = 55;
			variableHeader [DomainResolver.SearchEditor(39297)] = 56;
			variableHeader [DomainResolver.SearchEditor(32375)] = 56;
			variableHeader [DomainResolver.SearchEditor(39302)] = 57;
			variableHeader [DomainResolver.SearchEditor(32378)] = 57;
			variableHeader [DomainResolver.SearchEditor(39309)] = 58;
			variableHeader [DomainResolver.SearchEditor(32381)] = 58;
			// Code 59 has a single key, and so do codes 61 and 63 a few lines down. Not every code
			// in the paired section gets two keys, so a maintainer cannot assume each code has
			// exactly two.
			variableHeader [DomainResolver.SearchEditor(32384)] = 59;
			variableHeader [DomainResolver.SearchEditor(39318)] = 60;
			variableHeader [DomainResolver.SearchEditor(32407)] = 60;
			variableHeader [DomainResolver.SearchEditor(32426)] = 61;
			variableHeader [DomainResolver.SearchEditor(39337)] = 62;
			variableHeader [DomainResolver.SearchEditor(32451)] = 62;
			variableHeader [DomainResolver.SearchEditor(32474)] = 63;
			variableHeader [DomainResolver.SearchEditor(39364)] = 64;
			variableHeader [DomainResolver.SearchEditor(33192)] = 64;
			variableHeader [DomainResolver.SearchEditor(39383)] = 65;
			variableHeader [DomainResolver.SearchEditor(32514)] = 65;
			variableHeader [DomainResolver.SearchEditor(39394)] = 66;
			variableHeader [DomainResolver.SearchEditor(32517)] = 66;
			variableHeader [DomainResolver.SearchEditor(39403)] = 67;
			variableHeader [DomainResolver.SearchEditor(32520)] = 67;
			variableHeader [DomainResolver.SearchEditor(39410)] = 68;
			variableHeader [DomainResolver.SearchEditor(30634)] = 68;
			variableHeader [DomainResolver.SearchEditor(39421)] = 69;
			variableHeader [DomainResolver.SearchEditor(32523)] = 69;
			variableHeader [DomainResolver.SearchEditor(39436)] = 70;
			variableHeader [DomainResolver.SearchEditor(32526)] = 70;
			variableHeader [DomainResolver.SearchEditor(39443)] = 71;
			variableHeader [DomainResolver.SearchEditor(31032)] = 71;
			variableHeader [DomainResolver.SearchEditor(39454)] = 72;
			variableHeader [DomainResolver.SearchEditor(32529)] = 72;
			variableHeader [DomainResolver.SearchEditor(39461)] = 73;
			variableHeader [DomainResolver.SearchEditor(32532)] = 73;
			variableHeader [DomainResolver.SearchEditor(39470)] = 74;
			variableHeader [DomainResolver.SearchEditor(32535)] = 74;
			variableHeader [DomainResolver.SearchEditor(39479)] = 75;
			variableHeader [DomainResolver.SearchEditor(32538)] = 75;
			variableHeader [DomainResolver.SearchEditor(39490)] = 76;
			variableHeader [DomainResolver.SearchEditor(32541)] = 76;
			// On this line SearchEditor(33594) is set to 77. The same number is set to 149 further
			// down, and if both calls return equal strings the later write wins. After Register
			// the key holds 149, and code 77 is left with only the key from 32544.
			variableHeader [DomainResolver.SearchEditor(33594)] = 77;
			variableHeader [DomainResolver.SearchEditor(32544)] = 77;
			variableHeader [DomainResolver.SearchEditor(39503)] = 78;
			variableHeader [DomainResolver.SearchEditor(32547)] = 78;
			variableHeader [DomainResolver.SearchEditor(39508)] = 79;
			variableHeader [DomainResolver.SearchEditor(32550)] = 79;
			variableHeader [DomainResolver.SearchEditor(38680)] = 80;
			variableHeader [DomainResolver.SearchEditor(32553)] = 80;
			variableHeader [DomainResolver.SearchEditor(39523)] = 81;
			variableHeader [DomainResolver.SearchEditor(32556)] = 81;
			variableHeader [DomainResolver.SearchEditor(39534)] = 82;
			variableHeader [DomainResolver.SearchEditor(32559)] = 82;
			variableHeader [DomainResolver.SearchEditor(39541)] = 83;
			variableHeader [DomainResolver.SearchEditor(32562)] = 83;
			variableHeader [DomainResolver.SearchEditor(39552)] = 84;
			variableHeader [DomainResolver.SearchEditor(32565)] = 84;
			variableHeader [DomainResolver.SearchEditor(39559)] = 85;
			variableHeader [DomainResolver.SearchEditor(32568)] = 85;
			variableHeader [DomainResolver.SearchEditor(39574)] = 86;
			variableHeader [DomainResolver.SearchEditor(32571)] = 86;
			variableHeader [DomainResolver.SearchEditor(39587)] = 87;
			variableHeader [DomainResolver.SearchEditor(32574)] = 87;
			variableHeader [DomainResolver.SearchEditor(39598)] = 88;
			variableHeader [DomainResolver.SearchEditor(32577)] = 88;
			variableHeader [DomainResolver.SearchEditor(39603)] = 89;
			variableHeader [DomainResolver.SearchEditor(32580)] = 89;
			variableHeader [DomainResolver.SearchEditor(39610)] = 90;
			variableHeader [DomainResolver.SearchEditor(32583)] = 90;
			// Codes 91, 92 and 93 each have one key. Code 94 is the last value of the first run;
			// the values from 0 through 94 are each assigned by at least one line.
			variableHeader [DomainResolver.SearchEditor(32586)] = 91;
			variableHeader [DomainResolver.SearchEditor(32605)] = 92;
			variableHeader [DomainResolver.SearchEditor(32612)] = 93;
			variableHeader [DomainResolver.SearchEditor(39619)] = 94;
			variableHeader [DomainResolver.SearchEditor(32633)] = 94;
			// The codes jump from 94 straight to 129. No line in this method assigns any code from
			// 95 to 128, so none of those values can come out of this table.
			variableHeader [DomainResolver.SearchEditor(39634)] = 129;
			variableHeader [DomainResolver.SearchEditor(32654)] = 129;
			variableHeader [DomainResolver.SearchEditor(39651)] = 130;
			variableHeader [DomainResolver.SearchEditor(32675)] = 130;
			variableHeader [DomainResolver.SearchEditor(38579)] = 131;
			variableHeader [DomainResolver.SearchEditor(32684)] = 131;
			variableHeader [DomainResolver.SearchEditor(32701)] = 132;
			variableHeader [DomainResolver.SearchEditor(32753)] = 132;
			variableHeader [DomainResolver.SearchEditor(38562)] = 133;
			variableHeader [DomainResolver.SearchEditor(32718)] = 133;
			variableHeader [DomainResolver.SearchEditor(32725)] = 134;
			variableHeader [DomainResolver.SearchEditor(33704)] = 134;
			variableHeader [DomainResolver.SearchEditor(39664)] = 135;
			variableHeader [DomainResolver.SearchEditor(32738)] = 135;
			variableHeader [DomainResolver.SearchEditor(39673)] = 136;
			variableHeader [DomainResolver.SearchEditor(33289)] = 136;
			variableHeader [DomainResolver.SearchEditor(39688)] = 137;
			variableHeader [DomainResolver.SearchEditor(33880)] = 137;
			variableHeader [DomainResolver.SearchEditor(39699)] = 138;
			variableHeader [DomainResolver.SearchEditor(33397)] = 138;
			variableHeader [DomainResolver.SearchEditor(39710)] = 139;
			variableHeader [DomainResolver.SearchEditor(32818)] = 139;
			variableHeader [DomainResolver.SearchEditor(39729)] = 140;
			variableHeader [DomainResolver.SearchEditor(33573)] = 140;
			variableHeader [DomainResolver.SearchEditor(39748)] = 141;
			// SearchEditor(32098) was already set to 13 near the start. If it returns the same
			// string again, this write replaces that value, and the key ends up as 141. Its
			// partner from 39748 also resolves to 141.
			variableHeader [DomainResolver.SearchEditor(32098)] = 141;
			variableHeader [DomainResolver.SearchEditor(39763)] = 142;
			variableHeader [DomainResolver.SearchEditor(33797)] = 142;
			variableHeader [DomainResolver.SearchEditor(39784)] = 143;
			variableHeader [DomainResolver.SearchEditor(33246)] = 143;
			// Codes 144 and 145 each have a single key. They sit between the paired codes 143 and
			// 146.
			variableHeader [DomainResolver.SearchEditor(33723)] = 144;
			variableHeader [DomainResolver.SearchEditor(33640)] = 145;
			variableHeader [DomainResolver.SearchEditor(39803)] = 146;
			variableHeader [DomainResolver.SearchEditor(33774)] = 146;
			variableHeader [DomainResolver.SearchEditor(38598)] = 147;
			variableHeader [DomainResolver.SearchEditor(33853)] = 147;
			// SearchEditor(33836) is set to 148 here. It is set again below, on the line that
			// pairs it with code 183. If both calls return the same string, the final value is
			// 183, and code 148 keeps only the key from 33203.
			variableHeader [DomainResolver.SearchEditor(33836)] = 148;
			variableHeader [DomainResolver.SearchEditor(33203)] = 148;
			variableHeader [DomainResolver.SearchEditor(39816)] = 149;
			// This is the second write for SearchEditor(33594). Because this line runs after the
			// one that set it to 77, the key holds 149 when Register returns, next to the key from
			// 39816.
			variableHeader [DomainResolver.SearchEditor(33594)] = 149;
			variableHeader [DomainResolver.SearchEditor(38623)] = 150;
			variableHeader [DomainResolver.SearchEditor(32985)] = 150;
			variableHeader [DomainResolver.SearchEditor(33004)] = 151;
			variableHeader [DomainResolver.SearchEditor(32956)] = 151;
			// SearchEditor(33691) receives 152 here and is set again later to 215. Under the same
			// condition, the later value stays, and the key from 33315 becomes the only way to
			// reach code 152.
			variableHeader [DomainResolver.SearchEditor(33691)] = 152;
			variableHeader [DomainResolver.SearchEditor(33315)] = 152;
			variableHeader [DomainResolver.SearchEditor(38545)] = 153;
			variableHeader [DomainResolver.SearchEditor(33550)] = 153;
			variableHeader [DomainResolver.SearchEditor(39841)] = 154;
			variableHeader [DomainResolver.SearchEditor(33451)] = 154;
			variableHeader [DomainResolver.SearchEditor(38728)] = 155;
			variableHeader [DomainResolver.SearchEditor(33098)] = 155;
			variableHeader [DomainResolver.SearchEditor(33127)] = 156;
			variableHeader [DomainResolver.SearchEditor(33670)] = 156;
			variableHeader [DomainResolver.SearchEditor(39864)] = 157;
			variableHeader [DomainResolver.SearchEditor(33625)] = 157;
			variableHeader [DomainResolver.SearchEditor(39887)] = 158;
			variableHeader [DomainResolver.SearchEditor(33747)] = 158;
			variableHeader [DomainResolver.SearchEditor(39912)] = 159;
			variableHeader [DomainResolver.SearchEditor(33167)] = 159;
			variableHeader [DomainResolver.SearchEditor(39941)] = 160;
			variableHeader [DomainResolver.SearchEditor(33954)] = 160;
			variableHeader [DomainResolver.SearchEditor(39952)] = 161;
			variableHeader [DomainResolver.SearchEditor(33899)] = 161;
			variableHeader [DomainResolver.SearchEditor(39969)] = 162;
			variableHeader [DomainResolver.SearchEditor(33912)] = 162;
			variableHeader [DomainResolver.SearchEditor(39986)] = 163;
			variableHeader [DomainResolver.SearchEditor(33978)] = 163;
			variableHeader [DomainResolver.SearchEditor(40009)] = 164;
			variableHeader [DomainResolver.SearchEditor(33935)] = 164;
			variableHeader [DomainResolver.SearchEditor(40038)] = 165;
			variableHeader [DomainResolver.SearchEditor(33967)] = 165;
			variableHeader [DomainResolver.SearchEditor(40059)] = 166;
			variableHeader [DomainResolver.SearchEditor(33392)] = 166;
			variableHeader [DomainResolver.SearchEditor(40076)] = 167;
			variableHeader [DomainResolver.SearchEditor(33991)] = 167;
			variableHeader [DomainResolver.SearchEditor(40101)] = 168;
			variableHeader [DomainResolver.SearchEditor(34063)] = 168;
			variableHeader [DomainResolver.SearchEditor(40112)] = 169;
			variableHeader [DomainResolver.SearchEditor(34008)] = 169;
			variableHeader [DomainResolver.SearchEditor(40141)] = 170;
			variableHeader [DomainResolver.SearchEditor(34021)] = 170;
			variableHeader [DomainResolver.SearchEditor(40170)] = 171;
			variableHeader [DomainResolver.SearchEditor(34044)] = 171;
			variableHeader [DomainResolver.SearchEditor(40189)] = 172;
			variableHeader [DomainResolver.SearchEditor(34131)] = 172;
			variableHeader [DomainResolver.SearchEditor(40214)] = 173;
			variableHeader [DomainResolver.SearchEditor(34076)] = 173;
			variableHeader [DomainResolver.SearchEditor(40239)] = 174;
			variableHeader [DomainResolver.SearchEditor(34089)] = 174;
			variableHeader [DomainResolver.SearchEditor(40254)] = 175;
			variableHeader [DomainResolver.SearchEditor(34112)] = 175;
			variableHeader [DomainResolver.SearchEditor(40275)] = 176;
			variableHeader [DomainResolver.SearchEditor(33618)] = 176;
			variableHeader [DomainResolver.SearchEditor(40286)] = 177;
			variableHeader [DomainResolver.SearchEditor(34144)] = 177;
			variableHeader [DomainResolver.SearchEditor(40303)] = 178;
			variableHeader [DomainResolver.SearchEditor(34212)] = 178;
			variableHeader [DomainResolver.SearchEditor(40330)] = 179;
			variableHeader [DomainResolver.SearchEditor(34157)] = 179;
			variableHeader [DomainResolver.SearchEditor(40359)] = 180;
			variableHeader [DomainResolver.SearchEditor(34170)] = 180;
			variableHeader [DomainResolver.SearchEditor(38665)] = 181;
			variableHeader [DomainResolver.SearchEditor(34225)] = 181;
			variableHeader [DomainResolver.SearchEditor(38713)] = 182;
			variableHeader [DomainResolver.SearchEditor(34193)] = 182;
			variableHeader [DomainResolver.SearchEditor(40388)] = 183;
			// This second write for SearchEditor(33836) changes it from 148 to 183. Moving this
			// line above the earlier one would leave the key at 148.
			variableHeader [DomainResolver.SearchEditor(33836)] = 183;
			// SearchEditor(33573) was set to 140 earlier and is now set to 184, paired with the
			// key from 33433. Only the key from 39729 keeps code 140 once the method ends.
			variableHeader [DomainResolver.SearchEditor(33573)] = 184;
			variableHeader [DomainResolver.SearchEditor(33433)] = 184;
			variableHeader [DomainResolver.SearchEditor(40403)] = 185;
			variableHeader [DomainResolver.SearchEditor(34306)] = 185;
			variableHeader [DomainResolver.SearchEditor(40424)] = 186;
			variableHeader [DomainResolver.SearchEditor(34251)] = 186;
			variableHeader [DomainResolver.SearchEditor(40443)] = 187;
			variableHeader [DomainResolver.SearchEditor(34264)] = 187;
			variableHeader [DomainResolver.SearchEditor(40468)] = 188;
			variableHeader [DomainResolver.SearchEditor(34287)] = 188;
			variableHeader [DomainResolver.SearchEditor(40493)] = 189;
			variableHeader [DomainResolver.SearchEditor(34319)] = 189;
			variableHeader [DomainResolver.SearchEditor(40514)] = 190;
			variableHeader [DomainResolver.SearchEditor(33659)] = 190;
			variableHeader [DomainResolver.SearchEditor(40541)] = 191;
			variableHeader [DomainResolver.SearchEditor(33529)] = 191;
			variableHeader [DomainResolver.SearchEditor(38795)] = 192;
			variableHeader [DomainResolver.SearchEditor(34419)] = 192;
			variableHeader [DomainResolver.SearchEditor(40566)] = 193;
			variableHeader [DomainResolver.SearchEditor(34364)] = 193;
			variableHeader [DomainResolver.SearchEditor(40585)] = 194;
			variableHeader [DomainResolver.SearchEditor(34377)] = 194;
			variableHeader [DomainResolver.SearchEditor(40610)] = 195;
			variableHeader [DomainResolver.SearchEditor(34443)] = 195;
			variableHeader [DomainResolver.SearchEditor(40637)] = 196;
			variableHeader [DomainResolver.SearchEditor(34400)] = 196;
			variableHeader [DomainResolver.SearchEditor(38646)] = 197;
			variableHeader [DomainResolver.SearchEditor(34432)] = 197;
			variableHeader [DomainResolver.SearchEditor(40664)] = 198;
			variableHeader [DomainResolver.SearchEditor(33476)] = 198;
			variableHeader [DomainResolver.SearchEditor(40687)] = 199;
			variableHeader [DomainResolver.SearchEditor(34456)] = 199;
			variableHeader [DomainResolver.SearchEditor(40710)] = 200;
			variableHeader [DomainResolver.SearchEditor(34528)] = 200;
			variableHeader [DomainResolver.SearchEditor(40733)] = 201;
			variableHeader [DomainResolver.SearchEditor(34473)] = 201;
			variableHeader [DomainResolver.SearchEditor(40760)] = 202;
			variableHeader [DomainResolver.SearchEditor(34486)] = 202;
			variableHeader [DomainResolver.SearchEditor(40787)] = 203;
			variableHeader [DomainResolver.SearchEditor(34509)] = 203;
			variableHeader [DomainResolver.SearchEditor(40814)] = 204;
			variableHeader [DomainResolver.SearchEditor(34596)] = 204;
			variableHeader [DomainResolver.SearchEditor(40837)] = 205;
			variableHeader [DomainResolver.SearchEditor(34541)] = 205;
			variableHeader [DomainResolver.SearchEditor(40862)] = 206;
			variableHeader [DomainResolver.SearchEditor(34554)] = 206;
			variableHeader [DomainResolver.SearchEditor(40885)] = 207;
			variableHeader [DomainResolver.SearchEditor(34577)] = 207;
			// Code 208 is the last code with a single key. The remaining codes, up to 222, each
			// have two keys again.
			variableHeader [DomainResolver.SearchEditor(33829)] = 208;
			variableHeader [DomainResolver.SearchEditor(40900)] = 209;
			variableHeader [DomainResolver.SearchEditor(34609)] = 209;
			variableHeader [DomainResolver.SearchEditor(38685)] = 210;
			variableHeader [DomainResolver.SearchEditor(34677)] = 210;
			variableHeader [DomainResolver.SearchEditor(40921)] = 211;
			variableHeader [DomainResolver.SearchEditor(34622)] = 211;
			variableHeader [DomainResolver.SearchEditor(40942)] = 212;
			variableHeader [DomainResolver.SearchEditor(34635)] = 212;
			variableHeader [DomainResolver.SearchEditor(40963)] = 213;
			variableHeader [DomainResolver.SearchEditor(34690)] = 213;
			variableHeader [DomainResolver.SearchEditor(40984)] = 214;
			variableHeader [DomainResolver.SearchEditor(34658)] = 214;
			variableHeader [DomainResolver.SearchEditor(41009)] = 215;
			// This is the final overwrite in the method. SearchEditor(33691) moves from 152 to
			// 215, next to the key from 41009. Key equality is by string value, so two different
			// numbers that return equal strings would collide in the same way, with the later line
			// winning.
			variableHeader [DomainResolver.SearchEditor(33691)] = 215;
			variableHeader [DomainResolver.SearchEditor(41034)] = 216;
			variableHeader [DomainResolver.SearchEditor(33511)] = 216;
			variableHeader [DomainResolver.SearchEditor(41059)] = 217;
			variableHeader [DomainResolver.SearchEditor(34771)] = 217;
			variableHeader [DomainResolver.SearchEditor(41088)] = 218;
			variableHeader [DomainResolver.SearchEditor(34716)] = 218;
			variableHeader [DomainResolver.SearchEditor(41117)] = 219;
			variableHeader [DomainResolver.SearchEditor(34729)] = 219;
			variableHeader [DomainResolver.SearchEditor(41146)] = 220;
			variableHeader [DomainResolver.SearchEditor(34752)] = 220;
			variableHeader [DomainResolver.SearchEditor(41171)] = 221;
			variableHeader [DomainResolver.SearchEditor(34784)] = 221;
			// The last entries set the highest code, 222, from the keys for 41198 and 33736. The
			// second run therefore covers every value from 129 through 222. After this line the
			// table is complete and nothing else changes it until Register runs again.
			variableHeader [DomainResolver.SearchEditor(41198)] = 222;
			variableHeader [DomainResolver.SearchEditor(33736)] = 222;
		}
	}
}
