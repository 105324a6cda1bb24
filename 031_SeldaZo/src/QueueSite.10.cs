/*
 * Fills a static lookup table that turns text keys into small integer codes for QueueSite. Each
 * key string comes from DeviceHelper.DisconnectOutline called with a numeric argument, and the
 * pair is stored through the dictionary indexer. Several values are reached by two different keys,
 * while others have one key. The order of the assignments matters, because an assignment to a key
 * that already exists replaces its value. Nothing else in this part of the class runs, so the
 * table holds these entries only after IncreaseView has been called.
 */
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;
using System.Collections.Generic;

namespace SeldaZo
{
    internal partial class QueueSite : ActivatorCollection
    {
		/// <summary>
		/// Rebuilds propStoreHeader from scratch on every call. It is a static method assigning to
		/// a static member, so the table is shared by all QueueSite instances, not kept per object.
		/// It takes no input and returns nothing. Its only effect is that, when it returns,
		/// propStoreHeader points at a new dictionary holding every pair set below.
		/// </summary>
		private static void IncreaseView() {
// A new Dictionary is created rather than clearing the old one, so any earlier contents are
// dropped at once. Readers holding the previous reference keep seeing the old table. With no
// comparer passed, string keys match by ordinal, case-sensitive equality, so keys differing only
// in letter case are separate entries.
propStoreHeader = new Dictionary<string, int>();
			// The indexer setter is used instead of Add. A repeated key therefore overwrites the
			// stored value rather than throwing an ArgumentException. The first entry maps the
			// string for argument 31891 to 0, the lowest value in the table.
			propStoreHeader[DeviceHelper.DisconnectOutline(31891)] = 0;
			propStoreHeader[DeviceHelper.DisconnectOutline(31902)] = 1;
			// Value 2 is the first with two keys, from arguments 38987 and 31915. A lookup with
			// either string yields 2. This alias pattern repeats for many of the values that
			// follow.
			propStoreHeader[DeviceHelper.DisconnectOutline(38987)] = 2;
			propStoreHeader[DeviceHelper.DisconnectOutline(31915)] = 2;
			// Not every value is paired. Value 3 gets a single key here, as do 0, 1, 5 and 6
			// around it. So the number of keys per value is one or two, not a fixed count.
			propStoreHeader[DeviceHelper.DisconnectOutline(31932)] = 3;
			propStoreHeader[DeviceHelper.DisconnectOutline(39006)] = 4;
			propStoreHeader[DeviceHelper.DisconnectOutline(31953)] = 4;
			propStoreHeader[DeviceHelper.DisconnectOutline(31966)] = 5;
			propStoreHeader[DeviceHelper.DisconnectOutline(31981)] = 6;
			propStoreHeader[DeviceHelper.DisconnectOutline(39029)] = 7;
			propStoreHeader[DeviceHelper.DisconnectOutline(32770)] = 7;
			// From 8 up to 31, most values have exactly one key. The exceptions are 10 and 13,
			// which each get a second key from a higher argument listed first. An example is 39046
			// and 32061 for 10.
			propStoreHeader[DeviceHelper.DisconnectOutline(32021)] = 8;
			propStoreHeader[DeviceHelper.DisconnectOutline(32040)] = 9;
			propStoreHeader[DeviceHelper.DisconnectOutline(39046)] = 10;
			propStoreHeader[DeviceHelper.DisconnectOutline(32061)] = 10;
			propStoreHeader[DeviceHelper.DisconnectOutline(32078)] = 11;
			propStoreHeader[DeviceHelper.DisconnectOutline(32087)] = 12;
			propStoreHeader[DeviceHelper.DisconnectOutline(33818)] = 13;
			propStoreHeader[DeviceHelper.DisconnectOutline(32098)] = 13;
			propStoreHeader[DeviceHelper.DisconnectOutline(32111)] = 14;
			propStoreHeader[DeviceHelper.DisconnectOutline(32124)] = 15;
			propStoreHeader[DeviceHelper.DisconnectOutline(32135)] = 16;
			propStoreHeader[DeviceHelper.DisconnectOutline(32144)] = 17;
			propStoreHeader[DeviceHelper.DisconnectOutline(32151)] = 18;
			propStoreHeader[DeviceHelper.DisconnectOutline(32158)] = 19;
			propStoreHeader[DeviceHelper.DisconnectOutline(32169)] = 20;
			propStoreHeader[DeviceHelper.DisconnectOutline(32178)] = 21;
			propStoreHeader[DeviceHelper.DisconnectOutline(32187)] = 22;
			propStoreHeader[DeviceHelper.DisconnectOutline(32194)] = 23;
			propStoreHeader[DeviceHelper.DisconnectOutline(32205)] = 24;
			propStoreHeader[DeviceHelper.DisconnectOutline(32216)] = 25;
			propStoreHeader[DeviceHelper.DisconnectOutline(32225)] = 26;
			propStoreHeader[DeviceHelper.DisconnectOutline(32236)] = 27;
			propStoreHeader[DeviceHelper.DisconnectOutline(32255)] = 28;
			propStoreHeader[DeviceHelper.DisconnectOutline(32264)] = 29;
			propStoreHeader[DeviceHelper.DisconnectOutline(32275)] = 30;
			propStoreHeader[DeviceHelper.DisconnectOutline(32290)] = 31;
			// From 32 onward the pairs settle into a steady shape. A key from an argument in the
			// 38000–41000 range comes first, then one from the 32000–34000 range, and both give
			// the same value. Here both 39071 and 32307 give 32.
			propStoreHeader[DeviceHelper.DisconnectOutline(39071)] = 32;
			propStoreHeader[DeviceHelper.DisconnectOutline(32307)] = 32;
			propStoreHeader[DeviceHelper.DisconnectOutline(39090)] = 33;
			propStoreHeader[DeviceHelper.DisconnectOutline(32312)] = 33;
			propStoreHeader[DeviceHelper.DisconnectOutline(39101)] = 34;
			propStoreHeader[DeviceHelper.DisconnectOutline(32315)] = 34;
			propStoreHeader[DeviceHelper.DisconnectOutline(39110)] = 35;
			propStoreHeader[DeviceHelper.DisconnectOutline(32318)] = 35;
			propStoreHeader[DeviceHelper.DisconnectOutline(38751)] = 36;
			propStoreHeader[DeviceHelper.DisconnectOutline(32321)] = 36;
			propStoreHeader[DeviceHelper.DisconnectOutline(39117)] = 37;
			propStoreHeader[DeviceHelper.DisconnectOutline(32324)] = 37;
			propStoreHeader[DeviceHelper.DisconnectOutline(39132)] = 38;
			propStoreHeader[DeviceHelper.DisconnectOutline(32327)] = 38;
			propStoreHeader[DeviceHelper.DisconnectOutline(39139)] = 39;
			propStoreHeader[DeviceHelper.DisconnectOutline(32330)] = 39;
			propStoreHeader[DeviceHelper.DisconnectOutline(39150)] = 40;
			// Argument 166 is far below its neighbours but goes through the same DisconnectOutline
			// call. Its string becomes the second key for 40, alongside 39150.
			propStoreHeader[DeviceHelper.DisconnectOutline(166)] = 40;
			propStoreHeader[DeviceHelper.DisconnectOutline(39157)] = 41;
			propStoreHeader[DeviceHelper.DisconnectOutline(32333)] = 41;
			propStoreHeader[DeviceHelper.DisconnectOutline(39166)] = 42;
			propStoreHeader[DeviceHelper.DisconnectOutline(32336)] = 42;
			propStoreHeader[DeviceHelper.DisconnectOutline(39179)] = 43;
			propStoreHeader[DeviceHelper.DisconnectOutline(32339)] = 43;
			propStoreHeader[DeviceHelper.DisconnectOutline(39190)] = 44;
			propStoreHeader[DeviceHelper.DisconnectOutline(32342)] = 44;
			propStoreHeader[DeviceHelper.DisconnectOutline(39203)] = 45;
			propStoreHeader[DeviceHelper.DisconnectOutline(32345)] = 45;
			propStoreHeader[DeviceHelper.DisconnectOutline(39208)] = 46;
			propStoreHeader[DeviceHelper.DisconnectOutline(32348)] = 46;
			propStoreHeader[DeviceHelper.DisconnectOutline(39213)] = 47;
			propStoreHeader[DeviceHelper.DisconnectOutline(32351)] = 47;
			propStoreHeader[DeviceHelper.DisconnectOutline(39228)] = 48;
			propStoreHeader[DeviceHelper.DisconnectOutline(32354)] = 48;
			propStoreHeader[DeviceHelper.DisconnectOutline(39233)] = 49;
			propStoreHeader[DeviceHelper.DisconnectOutline(32357)] = 49;
			propStoreHeader[DeviceHelper.DisconnectOutline(39244)] = 50;
			propStoreHeader[DeviceHelper.DisconnectOutline(32360)] = 50;
			propStoreHeader[DeviceHelper.DisconnectOutline(39251)] = 51;
			propStoreHeader[DeviceHelper.DisconnectOutline(32363)] = 51;
			propStoreHeader[DeviceHelper.DisconnectOutline(39262)] = 52;
			propStoreHeader[DeviceHelper.DisconnectOutline(32366)] = 52;
			propStoreHeader[DeviceHelper.DisconnectOutline(39269)] = 53;
			propStoreHeader[DeviceHelper.DisconnectOutline(32369)] = 53;
			propStoreHeader[DeviceHelper.DisconnectOutline(39284)] = 54;
			// Like 166 earlier, the small argument 163 supplies the second key for 54, paired with
			// 39284.
			propStoreHeader[DeviceHelper.DisconnectOutline(163)] = 54;
			propStoreHeader[DeviceHelper.DisconnectOutline(38702)] = 55;
			propStoreHeader[DeviceHelper.DisconnectOutline(32372)] = 55;
			propStoreHeader[DeviceHelper.DisconnectOutline(39297)] = 56;
			propStoreHeader[DeviceHelper.DisconnectOutline(32375)] = 56;
			propStoreHeader[DeviceHelper.DisconnectOutline(39302)] = 57;
			propStoreHeader[DeviceHelper.DisconnectOutline(32378)] = 57;
			propStoreHeader[DeviceHelper.DisconnectOutline(39309)] = 58;
			propStoreHeader[DeviceHelper.DisconnectOutline(32381)] = 58;
			// Value 59 has only one key, from argument 32384. The sequence then resumes with a
			// pair for 60.
			propStoreHeader[DeviceHelper.DisconnectOutline(32384)] = 59;
			propStoreHeader[DeviceHelper.DisconnectOutline(39318)] = 60;
			propStoreHeader[DeviceHelper.DisconnectOutline(32407)] = 60;
			// Values 61 and 63 each get a single key, 32426 and 32474. They sit between the paired
			// values 60, 62 and 64.
			propStoreHeader[DeviceHelper.DisconnectOutline(32426)] = 61;
			propStoreHeader[DeviceHelper.DisconnectOutline(39337)] = 62;
			propStoreHeader[DeviceHelper.DisconnectOutline(32451)] = 62;
			propStoreHeader[DeviceHelper.DisconnectOutline(32474)] = 63;
			propStoreHeader[DeviceHelper.DisconnectOutline(39364)] = 64;
			propStoreHeader[DeviceHelper.DisconnectOutline(33192)] = 64;
			propStoreHeader[DeviceHelper.DisconnectOutline(39383)] = 65;
			propStoreHeader[DeviceHelper.DisconnectOutline(32514)] = 65;
			propStoreHeader[DeviceHelper.DisconnectOutline(39394)] = 66;
			propStoreHeader[DeviceHelper.DisconnectOutline(32517)] = 66;
			propStoreHeader[DeviceHelper.DisconnectOutline(39403)] = 67;
			propStoreHeader[DeviceHelper.DisconnectOutline(32520)] = 67;
			propStoreHeader[DeviceHelper.DisconnectOutline(39410)] = 68;
			// The second key for 68 comes from argument 30634, outside the 32000-range used by its
			// neighbours. The same holds for 31032 with 71 a few entries below.
			propStoreHeader[DeviceHelper.DisconnectOutline(30634)] = 68;
			propStoreHeader[DeviceHelper.DisconnectOutline(39421)] = 69;
			propStoreHeader[DeviceHelper.DisconnectOutline(32523)] = 69;
			propStoreHeader[DeviceHelper.DisconnectOutline(39436)] = 70;
			propStoreHeader[DeviceHelper.DisconnectOutline(32526)] = 70;
			propStoreHeader[DeviceHelper.DisconnectOutline(39443)] = 71;
			propStoreHeader[DeviceHelper.DisconnectOutline(31032)] = 71;
			propStoreHeader[DeviceHelper.DisconnectOutline(39454)] = 72;
			propStoreHeader[DeviceHelper.DisconnectOutline(32529)] = 72;
			propStoreHeader[DeviceHelper.DisconnectOutline(39461)] = 73;
			propStoreHeader[DeviceHelper.DisconnectOutline(32532)] = 73;
			propStoreHeader[DeviceHelper.DisconnectOutline(39470)] = 74;
			propStoreHeader[DeviceHelper.DisconnectOutline(32535)] = 74;
			propStoreHeader[DeviceHelper.DisconnectOutline(39479)] = 75;
			propStoreHeader[DeviceHelper.DisconnectOutline(32538)] = 75;
			propStoreHeader[DeviceHelper.DisconnectOutline(39490)] = 76;
			propStoreHeader[DeviceHelper.DisconnectOutline(32541)] = 76;
			// Argument 33594 is the second key for 77 here. The same argument is used again later
			// for 149. Given equal strings for equal arguments, that later line replaces this 77.
			propStoreHeader[DeviceHelper.DisconnectOutline(33594)] = 77;
			propStoreHeader[DeviceHelper.DisconnectOutline(32544)] = 77;
			propStoreHeader[DeviceHelper.DisconnectOutline(39503)] = 78;
			propStoreHeader[DeviceHelper.DisconnectOutline(32547)] = 78;
			propStoreHeader[DeviceHelper.DisconnectOutline(39508)] = 79;
			propStoreHeader[DeviceHelper.DisconnectOutline(32550)] = 79;
			propStoreHeader[DeviceHelper.DisconnectOutline(38680)] = 80;
			propStoreHeader[DeviceHelper.DisconnectOutline(32553)] = 80;
			propStoreHeader[DeviceHelper.DisconnectOutline(39523)] = 81;
			propStoreHeader[DeviceHelper.DisconnectOutline(32556)] = 81;
			propStoreHeader[DeviceHelper.DisconnectOutline(39534)] = 82;
			propStoreHeader[DeviceHelper.DisconnectOutline(32559)] = 82;
			propStoreHeader[DeviceHelper.DisconnectOutline(39541)] = 83;
			propStoreHeader[DeviceHelper.DisconnectOutline(32562)] = 83;
			propStoreHeader[DeviceHelper.DisconnectOutline(39552)] = 84;
			propStoreHeader[DeviceHelper.DisconnectOutline(32565)] = 84;
			propStoreHeader[DeviceHelper.DisconnectOutline(39559)] = 85;
			propStoreHeader[DeviceHelper.DisconnectOutline(32568)] = 85;
			propStoreHeader[DeviceHelper.DisconnectOutline(39574)] = 86;
			propStoreHeader[DeviceHelper.DisconnectOutline(32571)] = 86;
			propStoreHeader[DeviceHelper.DisconnectOutline(39587)] = 87;
			propStoreHeader[DeviceHelper.DisconnectOutline(32574)] = 87;
			propStoreHeader[DeviceHelper.DisconnectOutline(39598)] = 88;
			propStoreHeader[DeviceHelper.DisconnectOutline(32577)] = 88;
			propStoreHeader[DeviceHelper.DisconnectOutline(39603)] = 89;
			propStoreHeader[DeviceHelper.DisconnectOutline(32580)] = 89;
			propStoreHeader[DeviceHelper.DisconnectOutline(39610)] = 90;
			propStoreHeader[DeviceHelper.DisconnectOutline(32583)] = 90;
			// Values 91, 92 and 93 each have one key. After the pair for 94, the low block of
			// values ends.
			propStoreHeader[DeviceHelper.DisconnectOutline(32586)] = 91;
			propStoreHeader[DeviceHelper.DisconnectOutline(32605)] = 92;
			propStoreHeader[DeviceHelper.DisconnectOutline(32612)] = 93;
			propStoreHeader[DeviceHelper.DisconnectOutline(39619)] = 94;
			propStoreHeader[DeviceHelper.DisconnectOutline(32633)] = 94;
			// Values jump from 94 straight to 129. No key set here maps to anything from 95
			// through 128. A code in that range cannot come out of this table.
			propStoreHeader[DeviceHelper.DisconnectOutline(39634)] = 129;
			propStoreHeader[DeviceHelper.DisconnectOutline(32654)] = 129;
			propStoreHeader[DeviceHelper.DisconnectOutline(39651)] = 130;
			propStoreHeader[DeviceHelper.DisconnectOutline(32675)] = 130;
			propStoreHeader[DeviceHelper.DisconnectOutline(38579)] = 131;
			propStoreHeader[DeviceHelper.DisconnectOutline(32684)] = 131;
			// Value 132 gets both keys from 32000-range arguments, 32701 and 32753, instead of the
			// usual high and low pair.
			propStoreHeader[DeviceHelper.DisconnectOutline(32701)] = 132;
			propStoreHeader[DeviceHelper.DisconnectOutline(32753)] = 132;
			propStoreHeader[DeviceHelper.DisconnectOutline(38562)] = 133;
			propStoreHeader[DeviceHelper.DisconnectOutline(32718)] = 133;
			propStoreHeader[DeviceHelper.DisconnectOutline(32725)] = 134;
			propStoreHeader[DeviceHelper.DisconnectOutline(33704)] = 134;
			propStoreHeader[DeviceHelper.DisconnectOutline(39664)] = 135;
			propStoreHeader[DeviceHelper.DisconnectOutline(32738)] = 135;
			propStoreHeader[DeviceHelper.DisconnectOutline(39673)] = 136;
			propStoreHeader[DeviceHelper.DisconnectOutline(33289)] = 136;
			propStoreHeader[DeviceHelper.DisconnectOutline(39688)] = 137;
			propStoreHeader[DeviceHelper.DisconnectOutline(33880)] = 137;
			propStoreHeader[DeviceHelper.DisconnectOutline(39699)] = 138;
			propStoreHeader[DeviceHelper.DisconnectOutline(33397)] = 138;
			propStoreHeader[DeviceHelper.DisconnectOutline(39710)] = 139;
			propStoreHeader[DeviceHelper.DisconnectOutline(32818)] = 139;
			propStoreHeader[DeviceHelper.DisconnectOutline(39729)] = 140;
			propStoreHeader[DeviceHelper.DisconnectOutline(33573)] = 140;
			propStoreHeader[DeviceHelper.DisconnectOutline(39748)] = 141;
			// Argument 32098 was already used for 13 in the low block. If DisconnectOutline
			// returns the same string for the same argument, this assignment replaces 13 with 141,
			// and that key reads 141 afterwards. Moving this line above the earlier one would
			// leave 13 instead, so the order of these lines decides the result.
			propStoreHeader[DeviceHelper.DisconnectOutline(32098)] = 141;
			propStoreHeader[DeviceHelper.DisconnectOutline(39763)] = 142;
			propStoreHeader[DeviceHelper.DisconnectOutline(33797)] = 142;
			propStoreHeader[DeviceHelper.DisconnectOutline(39784)] = 143;
			propStoreHeader[DeviceHelper.DisconnectOutline(33246)] = 143;
			// Values 144 and 145 each get a single key, 33723 and 33640. They break the run of
			// pairs on either side.
			propStoreHeader[DeviceHelper.DisconnectOutline(33723)] = 144;
			propStoreHeader[DeviceHelper.DisconnectOutline(33640)] = 145;
			propStoreHeader[DeviceHelper.DisconnectOutline(39803)] = 146;
			propStoreHeader[DeviceHelper.DisconnectOutline(33774)] = 146;
			propStoreHeader[DeviceHelper.DisconnectOutline(38598)] = 147;
			propStoreHeader[DeviceHelper.DisconnectOutline(33853)] = 147;
			propStoreHeader[DeviceHelper.DisconnectOutline(33836)] = 148;
			propStoreHeader[DeviceHelper.DisconnectOutline(33203)] = 148;
			propStoreHeader[DeviceHelper.DisconnectOutline(39816)] = 149;
			// Argument 33594 returns here with 149. Under the same-string condition, it overwrites
			// the 77 set in the low block, leaving that value with only its other key, from
			// 33594's partner 32544.
			propStoreHeader[DeviceHelper.DisconnectOutline(33594)] = 149;
			propStoreHeader[DeviceHelper.DisconnectOutline(38623)] = 150;
			propStoreHeader[DeviceHelper.DisconnectOutline(32985)] = 150;
			propStoreHeader[DeviceHelper.DisconnectOutline(33004)] = 151;
			propStoreHeader[DeviceHelper.DisconnectOutline(32956)] = 151;
			propStoreHeader[DeviceHelper.DisconnectOutline(33691)] = 152;
			propStoreHeader[DeviceHelper.DisconnectOutline(33315)] = 152;
			propStoreHeader[DeviceHelper.DisconnectOutline(38545)] = 153;
			propStoreHeader[DeviceHelper.DisconnectOutline(33550)] = 153;
			propStoreHeader[DeviceHelper.DisconnectOutline(39841)] = 154;
			propStoreHeader[DeviceHelper.DisconnectOutline(33451)] = 154;
			propStoreHeader[DeviceHelper.DisconnectOutline(38728)] = 155;
			propStoreHeader[DeviceHelper.DisconnectOutline(33098)] = 155;
			propStoreHeader[DeviceHelper.DisconnectOutline(33127)] = 156;
			propStoreHeader[DeviceHelper.DisconnectOutline(33670)] = 156;
			propStoreHeader[DeviceHelper.DisconnectOutline(39864)] = 157;
			propStoreHeader[DeviceHelper.DisconnectOutline(33625)] = 157;
			propStoreHeader[DeviceHelper.DisconnectOutline(39887)] = 158;
			propStoreHeader[DeviceHelper.DisconnectOutline(33747)] = 158;
			propStoreHeader[DeviceHelper.DisconnectOutline(39912)] = 159;
			propStoreHeader[DeviceHelper.DisconnectOutline(33167)] = 159;
			propStoreHeader[DeviceHelper.DisconnectOutline(39941)] = 160;
			propStoreHeader[DeviceHelper.DisconnectOutline(33954)] = 160;
			propStoreHeader[DeviceHelper.DisconnectOutline(39952)] = 161;
			propStoreHeader[DeviceHelper.DisconnectOutline(33899)] = 161;
			propStoreHeader[DeviceHelper.DisconnectOutline(39969)] = 162;
			propStoreHeader[DeviceHelper.DisconnectOutline(33912)] = 162;
			propStoreHeader[DeviceHelper.DisconnectOutline(39986)] = 163;
			propStoreHeader[DeviceHelper.DisconnectOutline(33978)] = 163;
			propStoreHeader[DeviceHelper.DisconnectOutline(40009)] = 164;
			propStoreHeader[DeviceHelper.DisconnectOutline(33935)] = 164;
			propStoreHeader[DeviceHelper.DisconnectOutline(40038)] = 165;
			propStoreHeader[DeviceHelper.DisconnectOutline(33967)] = 165;
			propStoreHeader[DeviceHelper.DisconnectOutline(40059)] = 166;
			propStoreHeader[DeviceHelper.DisconnectOutline(33392)] = 166;
			propStoreHeader[DeviceHelper.DisconnectOutline(40076)] = 167;
			propStoreHeader[DeviceHelper.DisconnectOutline(33991)] = 167;
			propStoreHeader[DeviceHelper.DisconnectOutline(40101)] = 168;
			propStoreHeader[DeviceHelper.DisconnectOutline(34063)] = 168;
			propStoreHeader[DeviceHelper.DisconnectOutline(40112)] = 169;
			propStoreHeader[DeviceHelper.DisconnectOutline(34008)] = 169;
			propStoreHeader[DeviceHelper.DisconnectOutline(40141)] = 170;
			propStoreHeader[DeviceHelper.DisconnectOutline(34021)] = 170;
			propStoreHeader[DeviceHelper.DisconnectOutline(40170)] = 171;
			propStoreHeader[DeviceHelper.DisconnectOutline(34044)] = 171;
			propStoreHeader[DeviceHelper.DisconnectOutline(40189)] = 172;
			propStoreHeader[DeviceHelper.DisconnectOutline(34131)] = 172;
			propStoreHeader[DeviceHelper.DisconnectOutline(40214)] = 173;
			propStoreHeader[DeviceHelper.DisconnectOutline(34076)] = 173;
			propStoreHeader[DeviceHelper.DisconnectOutline(40239)] = 174;
			propStoreHeader[DeviceHelper.DisconnectOutline(34089)] = 174;
			propStoreHeader[DeviceHelper.DisconnectOutline(40254)] = 175;
			propStoreHeader[DeviceHelper.DisconnectOutline(34112)] = 175;
			propStoreHeader[DeviceHelper.DisconnectOutline(40275)] = 176;
			propStoreHeader[DeviceHelper.DisconnectOutline(33618)] = 176;
			propStoreHeader[DeviceHelper.DisconnectOutline(40286)] = 177;
			propStoreHeader[DeviceHelper.DisconnectOutline(34144)] = 177;
			propStoreHeader[DeviceHelper.DisconnectOutline(40303)] = 178;
			propStoreHeader[DeviceHelper.DisconnectOutline(34212)] = 178;
			propStoreHeader[DeviceHelper.DisconnectOutline(40330)] = 179;
			propStoreHeader[DeviceHelper.DisconnectOutline(34157)] = 179;
			propStoreHeader[DeviceHelper.DisconnectOutline(40359)] = 180;
			propStoreHeader[DeviceHelper.DisconnectOutline(34170)] = 180;
			propStoreHeader[DeviceHelper.DisconnectOutline(38665)] = 181;
			propStoreHeader[DeviceHelper.DisconnectOutline(34225)] = 181;
			propStoreHeader[DeviceHelper.DisconnectOutline(38713)] = 182;
			propStoreHeader[DeviceHelper.DisconnectOutline(34193)] = 182;
			propStoreHeader[DeviceHelper.DisconnectOutline(40388)] = 183;
			// Argument 33836 first stored 148 a few dozen entries above. Assigning 183 to it here
			// means the final value for that key is 183 when the strings match.
			propStoreHeader[DeviceHelper.DisconnectOutline(33836)] = 183;
			// Argument 33573 earlier gave the second key for 140. Its reuse here for 184 follows
			// the same overwrite rule. Its partner 33433 also maps to 184.
			propStoreHeader[DeviceHelper.DisconnectOutline(33573)] = 184;
			propStoreHeader[DeviceHelper.DisconnectOutline(33433)] = 184;
			propStoreHeader[DeviceHelper.DisconnectOutline(40403)] = 185;
			propStoreHeader[DeviceHelper.DisconnectOutline(34306)] = 185;
			propStoreHeader[DeviceHelper.DisconnectOutline(40424)] = 186;
			propStoreHeader[DeviceHelper.DisconnectOutline(34251)] = 186;
			propStoreHeader[DeviceHelper.DisconnectOutline(40443)] = 187;
			propStoreHeader[DeviceHelper.DisconnectOutline(34264)] = 187;
			propStoreHeader[DeviceHelper.DisconnectOutline(40468)] = 188;
			propStoreHeader[DeviceHelper.DisconnectOutline(34287)] = 188;
			propStoreHeader[DeviceHelper.DisconnectOutline(40493)] = 189;
			propStoreHeader[DeviceHelper.DisconnectOutline(34319)] = 189;
			propStoreHeader[DeviceHelper.DisconnectOutline(40514)] = 190;
			propStoreHeader[DeviceHelper.DisconnectOutline(33659)] = 190;
			propStoreHeader[DeviceHelper.DisconnectOutline(40541)] = 191;
			propStoreHeader[DeviceHelper.DisconnectOutline(33529)] = 191;
			propStoreHeader[DeviceHelper.DisconnectOutline(38795)] = 192;
			propStoreHeader[DeviceHelper.DisconnectOutline(34419)] = 192;
			propStoreHeader[DeviceHelper.DisconnectOutline(40566)] = 193;
			propStoreHeader[DeviceHelper.DisconnectOutline(34364)] = 193;
			propStoreHeader[DeviceHelper.DisconnectOutline(40585)] = 194;
			propStoreHeader[DeviceHelper.DisconnectOutline(34377)] = 194;
			propStoreHeader[DeviceHelper.DisconnectOutline(40610)] = 195;
			propStoreHeader[DeviceHelper.DisconnectOutline(34443)] = 195;
			propStoreHeader[DeviceHelper.DisconnectOutline(40637)] = 196;
			propStoreHeader[DeviceHelper.DisconnectOutline(34400)] = 196;
			propStoreHeader[DeviceHelper.DisconnectOutline(38646)] = 197;
			propStoreHeader[DeviceHelper.DisconnectOutline(34432)] = 197;
			propStoreHeader[DeviceHelper.DisconnectOutline(40664)] = 198;
			propStoreHeader[DeviceHelper.DisconnectOutline(33476)] = 198;
			propStoreHeader[DeviceHelper.DisconnectOutline(40687)] = 199;
			propStoreHeader[DeviceHelper.DisconnectOutline(34456)] = 199;
			propStoreHeader[DeviceHelper.DisconnectOutline(40710)] = 200;
			propStoreHeader[DeviceHelper.DisconnectOutline(34528)] = 200;
			propStoreHeader[DeviceHelper.DisconnectOutline(40733)] = 201;
			propStoreHeader[DeviceHelper.DisconnectOutline(34473)] = 201;
			propStoreHeader[DeviceHelper.DisconnectOutline(40760)] = 202;
			propStoreHeader[DeviceHelper.DisconnectOutline(34486)] = 202;
			propStoreHeader[DeviceHelper.DisconnectOutline(40787)] = 203;
			propStoreHeader[DeviceHelper.DisconnectOutline(34509)] = 203;
			propStoreHeader[DeviceHelper.DisconnectOutline(40814)] = 204;
			propStoreHeader[DeviceHelper.DisconnectOutline(34596)] = 204;
			propStoreHeader[DeviceHelper.DisconnectOutline(40837)] = 205;
			propStoreHeader[DeviceHelper.DisconnectOutline(34541)] = 205;
			propStoreHeader[DeviceHelper.DisconnectOutline(40862)] = 206;
			propStoreHeader[DeviceHelper.DisconnectOutline(34554)] = 206;
			propStoreHeader[DeviceHelper.DisconnectOutline(40885)] = 207;
			propStoreHeader[DeviceHelper.DisconnectOutline(34577)] = 207;
			// Value 208 has a single key, 33829. It is the last unpaired value before the pairs
			// resume at 209.
			propStoreHeader[DeviceHelper.DisconnectOutline(33829)] = 208;
			propStoreHeader[DeviceHelper.DisconnectOutline(40900)] = 209;
			propStoreHeader[DeviceHelper.DisconnectOutline(34609)] = 209;
			propStoreHeader[DeviceHelper.DisconnectOutline(38685)] = 210;
			propStoreHeader[DeviceHelper.DisconnectOutline(34677)] = 210;
			propStoreHeader[DeviceHelper.DisconnectOutline(40921)] = 211;
			propStoreHeader[DeviceHelper.DisconnectOutline(34622)] = 211;
			propStoreHeader[DeviceHelper.DisconnectOutline(40942)] = 212;
			propStoreHeader[DeviceHelper.DisconnectOutline(34635)] = 212;
			propStoreHeader[DeviceHelper.DisconnectOutline(40963)] = 213;
			propStoreHeader[DeviceHelper.DisconnectOutline(34690)] = 213;
			propStoreHeader[DeviceHelper.DisconnectOutline(40984)] = 214;
			propStoreHeader[DeviceHelper.DisconnectOutline(34658)] = 214;
			propStoreHeader[DeviceHelper.DisconnectOutline(41009)] = 215;
			// Argument 33691 already mapped to 152. This assignment of 215 replaces that when the
			// strings are equal. Value 152 then keeps only its other key, from 33315.
			propStoreHeader[DeviceHelper.DisconnectOutline(33691)] = 215;
			propStoreHeader[DeviceHelper.DisconnectOutline(41034)] = 216;
			propStoreHeader[DeviceHelper.DisconnectOutline(33511)] = 216;
			propStoreHeader[DeviceHelper.DisconnectOutline(41059)] = 217;
			propStoreHeader[DeviceHelper.DisconnectOutline(34771)] = 217;
			propStoreHeader[DeviceHelper.DisconnectOutline(41088)] = 218;
			propStoreHeader[DeviceHelper.DisconnectOutline(34716)] = 218;
			propStoreHeader[DeviceHelper.DisconnectOutline(41117)] = 219;
			propStoreHeader[DeviceHelper.DisconnectOutline(34729)] = 219;
			propStoreHeader[DeviceHelper.DisconnectOutline(41146)] = 220;
			propStoreHeader[DeviceHelper.DisconnectOutline(34752)] = 220;
			propStoreHeader[DeviceHelper.DisconnectOutline(41171)] = 221;
			propStoreHeader[DeviceHelper.DisconnectOutline(34784)] = 221;
			propStoreHeader[DeviceHelper.DisconnectOutline(41198)] = 222;
			// The last assignment sets 222, the highest value in the table, for argument 33736.
			// After this line the method returns with propStoreHeader complete. A read through the
			// indexer for any string not added here throws KeyNotFoundException, while TryGetValue
			// returns false.
			propStoreHeader[DeviceHelper.DisconnectOutline(33736)] = 222;
		}
	}
}
