/*
 * Fills the static lookup nameInstance with a fixed mapping from strings, each made by
 * PageConverter.PublishPlugin from an integer argument, to integer values from 0 to 222. ListIcon
 * is the only method: it replaces the whole table with a new Dictionary and then writes the
 * entries one by one, so the contents depend only on the arguments listed here and on what
 * PublishPlugin returns for them. Most values are reached through two keys, each built from a
 * different argument, while a few have one key and 128 has none. Lookups that need the table must
 * run after ListIcon has finished, because the entries appear one at a time.
 */
using Foundation;
using AppKit;
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.Mac {
	internal partial class ReferenceAttribute : NodeTable
	{
		/// <summary>
		/// Builds the table from scratch on every call. It takes no input and returns nothing; its
		/// only effect is the new dictionary left in nameInstance. The method is static and names
		/// nameInstance without a qualifier, so that member is static too, and one table is shared
		/// by every user of the class. Calling the method again discards the previous table and
		/// builds a new one, which is equal to it if PublishPlugin returns the same strings each
		/// time.
		/// </summary>
		static void ListIcon()
		{
			// The field points at the empty dictionary before any entry is written. Code that
			// reads nameInstance while this method runs sees only the entries added so far. Code
			// that kept a reference to the previous table keeps reading the old one. No comparer
			// is passed, so keys use the default string equality, which is ordinal and
			// case-sensitive: a lookup string must match the PublishPlugin result character for
			// character.
			nameInstance = new Dictionary<string,int>();
			// Value 0 is the only value at the start with a single key; from the next statement
			// on, values are written in pairs. If PublishPlugin returned null for an argument, the
			// indexer would throw ArgumentNullException and leave the table holding only the
			// entries written before that point.
			nameInstance[PageConverter.PublishPlugin(30750)] = 0;
			// From here to value 94 each value is written twice: first with a key from an argument
			// in the 40000s, then with a key from a second argument. Either string finds the same
			// number. For value 1, a lookup on the result of PublishPlugin(40067) and one on the
			// result of PublishPlugin(30761) both return 1. The order of statements matters only
			// when two of them produce the same key; otherwise the dictionary holds the same
			// mapping in any order.
			nameInstance[PageConverter.PublishPlugin(40067)] = 1;
			nameInstance[PageConverter.PublishPlugin(30761)] = 1;
			nameInstance[PageConverter.PublishPlugin(40072)] = 2;
			nameInstance[PageConverter.PublishPlugin(30774)] = 2;
			nameInstance[PageConverter.PublishPlugin(40077)] = 3;
			nameInstance[PageConverter.PublishPlugin(30791)] = 3;
			nameInstance[PageConverter.PublishPlugin(40086)] = 4;
			nameInstance[PageConverter.PublishPlugin(30812)] = 4;
			nameInstance[PageConverter.PublishPlugin(40091)] = 5;
			nameInstance[PageConverter.PublishPlugin(30825)] = 5;
			nameInstance[PageConverter.PublishPlugin(40096)] = 6;
			nameInstance[PageConverter.PublishPlugin(30840)] = 6;
			nameInstance[PageConverter.PublishPlugin(40101)] = 7;
			nameInstance[PageConverter.PublishPlugin(31614)] = 7;
			nameInstance[PageConverter.PublishPlugin(40110)] = 8;
			nameInstance[PageConverter.PublishPlugin(30880)] = 8;
			nameInstance[PageConverter.PublishPlugin(40119)] = 9;
			nameInstance[PageConverter.PublishPlugin(30899)] = 9;
			nameInstance[PageConverter.PublishPlugin(40128)] = 10;
			nameInstance[PageConverter.PublishPlugin(30920)] = 10;
			nameInstance[PageConverter.PublishPlugin(40135)] = 11;
			nameInstance[PageConverter.PublishPlugin(30937)] = 11;
			nameInstance[PageConverter.PublishPlugin(40142)] = 12;
			nameInstance[PageConverter.PublishPlugin(30946)] = 12;
			nameInstance[PageConverter.PublishPlugin(40149)] = 13;
			nameInstance[PageConverter.PublishPlugin(30957)] = 13;
			nameInstance[PageConverter.PublishPlugin(40156)] = 14;
			nameInstance[PageConverter.PublishPlugin(30970)] = 14;
			nameInstance[PageConverter.PublishPlugin(40163)] = 15;
			nameInstance[PageConverter.PublishPlugin(30983)] = 15;
			nameInstance[PageConverter.PublishPlugin(40170)] = 16;
			nameInstance[PageConverter.PublishPlugin(30994)] = 16;
			nameInstance[PageConverter.PublishPlugin(40179)] = 17;
			nameInstance[PageConverter.PublishPlugin(31003)] = 17;
			// A new value needs both of its keys written with the same number, as here for 18 with
			// arguments 40186 and 31010. If only one is written, the other string is absent. A
			// plain indexer read on an absent key throws KeyNotFoundException, while TryGetValue
			// returns false.
			nameInstance[PageConverter.PublishPlugin(40186)] = 18;
			nameInstance[PageConverter.PublishPlugin(31010)] = 18;
			nameInstance[PageConverter.PublishPlugin(40193)] = 19;
			nameInstance[PageConverter.PublishPlugin(31017)] = 19;
			nameInstance[PageConverter.PublishPlugin(40200)] = 20;
			nameInstance[PageConverter.PublishPlugin(31028)] = 20;
			nameInstance[PageConverter.PublishPlugin(40207)] = 21;
			nameInstance[PageConverter.PublishPlugin(31037)] = 21;
			nameInstance[PageConverter.PublishPlugin(40214)] = 22;
			nameInstance[PageConverter.PublishPlugin(31046)] = 22;
			nameInstance[PageConverter.PublishPlugin(40221)] = 23;
			nameInstance[PageConverter.PublishPlugin(31053)] = 23;
			nameInstance[PageConverter.PublishPlugin(40228)] = 24;
			nameInstance[PageConverter.PublishPlugin(31064)] = 24;
			nameInstance[PageConverter.PublishPlugin(40235)] = 25;
			nameInstance[PageConverter.PublishPlugin(31075)] = 25;
			nameInstance[PageConverter.PublishPlugin(40242)] = 26;
			nameInstance[PageConverter.PublishPlugin(31084)] = 26;
			nameInstance[PageConverter.PublishPlugin(40249)] = 27;
			nameInstance[PageConverter.PublishPlugin(31095)] = 27;
			// The dictionary does not check values, so two strings mapped to 28, as here, are two
			// separate entries. Removing or changing one leaves the other as it is.
			nameInstance[PageConverter.PublishPlugin(40256)] = 28;
			nameInstance[PageConverter.PublishPlugin(31114)] = 28;
			nameInstance[PageConverter.PublishPlugin(40263)] = 29;
			nameInstance[PageConverter.PublishPlugin(31123)] = 29;
			nameInstance[PageConverter.PublishPlugin(40268)] = 30;
			nameInstance[PageConverter.PublishPlugin(31134)] = 30;
			nameInstance[PageConverter.PublishPlugin(40273)] = 31;
			nameInstance[PageConverter.PublishPlugin(31149)] = 31;
			nameInstance[PageConverter.PublishPlugin(40278)] = 32;
			nameInstance[PageConverter.PublishPlugin(31166)] = 32;
			nameInstance[PageConverter.PublishPlugin(40283)] = 33;
			nameInstance[PageConverter.PublishPlugin(31171)] = 33;
			nameInstance[PageConverter.PublishPlugin(40290)] = 34;
			nameInstance[PageConverter.PublishPlugin(31174)] = 34;
			nameInstance[PageConverter.PublishPlugin(40297)] = 35;
			nameInstance[PageConverter.PublishPlugin(31177)] = 35;
			nameInstance[PageConverter.PublishPlugin(40304)] = 36;
			nameInstance[PageConverter.PublishPlugin(31180)] = 36;
			nameInstance[PageConverter.PublishPlugin(40311)] = 37;
			nameInstance[PageConverter.PublishPlugin(31183)] = 37;
			nameInstance[PageConverter.PublishPlugin(40318)] = 38;
			nameInstance[PageConverter.PublishPlugin(31186)] = 38;
			nameInstance[PageConverter.PublishPlugin(40325)] = 39;
			nameInstance[PageConverter.PublishPlugin(31189)] = 39;
			nameInstance[PageConverter.PublishPlugin(40332)] = 40;
			nameInstance[PageConverter.PublishPlugin(166)] = 40;
			nameInstance[PageConverter.PublishPlugin(40339)] = 41;
			nameInstance[PageConverter.PublishPlugin(31192)] = 41;
			nameInstance[PageConverter.PublishPlugin(40346)] = 42;
			nameInstance[PageConverter.PublishPlugin(31195)] = 42;
			nameInstance[PageConverter.PublishPlugin(40353)] = 43;
			nameInstance[PageConverter.PublishPlugin(31198)] = 43;
			nameInstance[PageConverter.PublishPlugin(40360)] = 44;
			nameInstance[PageConverter.PublishPlugin(31201)] = 44;
			nameInstance[PageConverter.PublishPlugin(40367)] = 45;
			nameInstance[PageConverter.PublishPlugin(31204)] = 45;
			nameInstance[PageConverter.PublishPlugin(40374)] = 46;
			nameInstance[PageConverter.PublishPlugin(31207)] = 46;
			nameInstance[PageConverter.PublishPlugin(40381)] = 47;
			nameInstance[PageConverter.PublishPlugin(31210)] = 47;
			nameInstance[PageConverter.PublishPlugin(40388)] = 48;
			nameInstance[PageConverter.PublishPlugin(31213)] = 48;
			nameInstance[PageConverter.PublishPlugin(40395)] = 49;
			nameInstance[PageConverter.PublishPlugin(31216)] = 49;
			nameInstance[PageConverter.PublishPlugin(40402)] = 50;
			nameInstance[PageConverter.PublishPlugin(31219)] = 50;
			nameInstance[PageConverter.PublishPlugin(40409)] = 51;
			nameInstance[PageConverter.PublishPlugin(31222)] = 51;
			nameInstance[PageConverter.PublishPlugin(40416)] = 52;
			nameInstance[PageConverter.PublishPlugin(31225)] = 52;
			nameInstance[PageConverter.PublishPlugin(40423)] = 53;
			nameInstance[PageConverter.PublishPlugin(31228)] = 53;
			// For value 54 the keys come from arguments 40430 and 163. A lookup on either string
			// returns 54, whatever the gap between the two arguments, because only the returned
			// strings are compared.
			nameInstance[PageConverter.PublishPlugin(40430)] = 54;
			nameInstance[PageConverter.PublishPlugin(163)] = 54;
			nameInstance[PageConverter.PublishPlugin(40437)] = 55;
			nameInstance[PageConverter.PublishPlugin(31231)] = 55;
			nameInstance[PageConverter.PublishPlugin(40444)] = 56;
			nameInstance[PageConverter.PublishPlugin(30680)] = 56;
			nameInstance[PageConverter.PublishPlugin(40451)] = 57;
			nameInstance[PageConverter.PublishPlugin(31234)] = 57;
			nameInstance[PageConverter.PublishPlugin(40458)] = 58;
			nameInstance[PageConverter.PublishPlugin(31237)] = 58;
			nameInstance[PageConverter.PublishPlugin(40465)] = 59;
			nameInstance[PageConverter.PublishPlugin(31240)] = 59;
			nameInstance[PageConverter.PublishPlugin(40472)] = 60;
			nameInstance[PageConverter.PublishPlugin(31263)] = 60;
			nameInstance[PageConverter.PublishPlugin(40479)] = 61;
			nameInstance[PageConverter.PublishPlugin(31282)] = 61;
			nameInstance[PageConverter.PublishPlugin(40486)] = 62;
			nameInstance[PageConverter.PublishPlugin(31307)] = 62;
			nameInstance[PageConverter.PublishPlugin(40493)] = 63;
			nameInstance[PageConverter.PublishPlugin(31330)] = 63;
			// Trace for 64: PublishPlugin(40500) and PublishPlugin(32036) each produce a key, and
			// the indexer stores 64 under both. A later TryGetValue on either key returns true
			// with 64.
			nameInstance[PageConverter.PublishPlugin(40500)] = 64;
			nameInstance[PageConverter.PublishPlugin(32036)] = 64;
			nameInstance[PageConverter.PublishPlugin(40507)] = 65;
			nameInstance[PageConverter.PublishPlugin(31370)] = 65;
			nameInstance[PageConverter.PublishPlugin(40514)] = 66;
			nameInstance[PageConverter.PublishPlugin(31373)] = 66;
			nameInstance[PageConverter.PublishPlugin(40521)] = 67;
			nameInstance[PageConverter.PublishPlugin(30689)] = 67;
			nameInstance[PageConverter.PublishPlugin(40528)] = 68;
			nameInstance[PageConverter.PublishPlugin(31376)] = 68;
			nameInstance[PageConverter.PublishPlugin(40535)] = 69;
			nameInstance[PageConverter.PublishPlugin(31379)] = 69;
			nameInstance[PageConverter.PublishPlugin(40542)] = 70;
			nameInstance[PageConverter.PublishPlugin(31382)] = 70;
			nameInstance[PageConverter.PublishPlugin(40549)] = 71;
			nameInstance[PageConverter.PublishPlugin(31385)] = 71;
			nameInstance[PageConverter.PublishPlugin(40556)] = 72;
			nameInstance[PageConverter.PublishPlugin(30698)] = 72;
			nameInstance[PageConverter.PublishPlugin(40563)] = 73;
			nameInstance[PageConverter.PublishPlugin(31388)] = 73;
			nameInstance[PageConverter.PublishPlugin(40570)] = 74;
			nameInstance[PageConverter.PublishPlugin(31391)] = 74;
			nameInstance[PageConverter.PublishPlugin(40577)] = 75;
			nameInstance[PageConverter.PublishPlugin(31394)] = 75;
			// Keys are found by hashing, so a read costs the same wherever its entry sits in this
			// list; value 76, near the middle, is found as quickly as value 0.
			nameInstance[PageConverter.PublishPlugin(40584)] = 76;
			nameInstance[PageConverter.PublishPlugin(30686)] = 76;
			nameInstance[PageConverter.PublishPlugin(40591)] = 77;
			nameInstance[PageConverter.PublishPlugin(30683)] = 77;
			nameInstance[PageConverter.PublishPlugin(40598)] = 78;
			nameInstance[PageConverter.PublishPlugin(31397)] = 78;
			nameInstance[PageConverter.PublishPlugin(40605)] = 79;
			nameInstance[PageConverter.PublishPlugin(31400)] = 79;
			nameInstance[PageConverter.PublishPlugin(40612)] = 80;
			nameInstance[PageConverter.PublishPlugin(31403)] = 80;
			nameInstance[PageConverter.PublishPlugin(40621)] = 81;
			nameInstance[PageConverter.PublishPlugin(31406)] = 81;
			nameInstance[PageConverter.PublishPlugin(40628)] = 82;
			nameInstance[PageConverter.PublishPlugin(31409)] = 82;
			nameInstance[PageConverter.PublishPlugin(40637)] = 83;
			nameInstance[PageConverter.PublishPlugin(31412)] = 83;
			nameInstance[PageConverter.PublishPlugin(40644)] = 84;
			nameInstance[PageConverter.PublishPlugin(31415)] = 84;
			nameInstance[PageConverter.PublishPlugin(40651)] = 85;
			nameInstance[PageConverter.PublishPlugin(31418)] = 85;
			nameInstance[PageConverter.PublishPlugin(40658)] = 86;
			nameInstance[PageConverter.PublishPlugin(30692)] = 86;
			nameInstance[PageConverter.PublishPlugin(40665)] = 87;
			nameInstance[PageConverter.PublishPlugin(31421)] = 87;
			nameInstance[PageConverter.PublishPlugin(40672)] = 88;
			nameInstance[PageConverter.PublishPlugin(31424)] = 88;
			nameInstance[PageConverter.PublishPlugin(40679)] = 89;
			nameInstance[PageConverter.PublishPlugin(30695)] = 89;
			nameInstance[PageConverter.PublishPlugin(40686)] = 90;
			nameInstance[PageConverter.PublishPlugin(31427)] = 90;
			nameInstance[PageConverter.PublishPlugin(40693)] = 91;
			nameInstance[PageConverter.PublishPlugin(31430)] = 91;
			nameInstance[PageConverter.PublishPlugin(40700)] = 92;
			nameInstance[PageConverter.PublishPlugin(31449)] = 92;
			nameInstance[PageConverter.PublishPlugin(40707)] = 93;
			nameInstance[PageConverter.PublishPlugin(31456)] = 93;
			// Value 94 ends the first paired run. After it the pattern changes, with single keys
			// and repeated arguments mixed in.
			nameInstance[PageConverter.PublishPlugin(40714)] = 94;
			nameInstance[PageConverter.PublishPlugin(31477)] = 94;
			// Value 95 gets one key, from argument 31848. The same argument is used again for 97,
			// 109, 111, 112, 117 and 125. The indexer replaces an existing entry instead of
			// throwing, so if PublishPlugin returns the same string each time, the value stored
			// under that string when the method ends is 125, the last one written.
			nameInstance[PageConverter.PublishPlugin(31848)] = 95;
			// Value 96 goes back to two keys, from arguments 40723 and 37822. From here to 109
			// each value again has a key from a 40000s argument plus a second key.
			nameInstance[PageConverter.PublishPlugin(40723)] = 96;
			nameInstance[PageConverter.PublishPlugin(37822)] = 96;
			nameInstance[PageConverter.PublishPlugin(40730)] = 97;
			// The second key for 97 comes from argument 31848 again. The value this statement
			// stores under that string stays only until a later statement with the same argument
			// runs.
			nameInstance[PageConverter.PublishPlugin(31848)] = 97;
			nameInstance[PageConverter.PublishPlugin(40737)] = 98;
			nameInstance[PageConverter.PublishPlugin(31861)] = 98;
			nameInstance[PageConverter.PublishPlugin(40744)] = 99;
			nameInstance[PageConverter.PublishPlugin(31569)] = 99;
			nameInstance[PageConverter.PublishPlugin(40751)] = 100;
			nameInstance[PageConverter.PublishPlugin(31890)] = 100;
			nameInstance[PageConverter.PublishPlugin(40758)] = 101;
			nameInstance[PageConverter.PublishPlugin(31971)] = 101;
			nameInstance[PageConverter.PublishPlugin(40765)] = 102;
			nameInstance[PageConverter.PublishPlugin(31768)] = 102;
			nameInstance[PageConverter.PublishPlugin(40774)] = 103;
			nameInstance[PageConverter.PublishPlugin(31781)] = 103;
			nameInstance[PageConverter.PublishPlugin(40781)] = 104;
			nameInstance[PageConverter.PublishPlugin(32058)] = 104;
			nameInstance[PageConverter.PublishPlugin(40790)] = 105;
			nameInstance[PageConverter.PublishPlugin(31988)] = 105;
			nameInstance[PageConverter.PublishPlugin(40797)] = 106;
			nameInstance[PageConverter.PublishPlugin(33082)] = 106;
			nameInstance[PageConverter.PublishPlugin(40804)] = 107;
			nameInstance[PageConverter.PublishPlugin(31689)] = 107;
			nameInstance[PageConverter.PublishPlugin(40811)] = 108;
			nameInstance[PageConverter.PublishPlugin(32290)] = 108;
			nameInstance[PageConverter.PublishPlugin(40818)] = 109;
			// The second key for 109 is another use of 31848, so what it finally holds depends on
			// the later assignments with that argument. The key from 40818 still gives 109 unless
			// another call returns the same string.
			nameInstance[PageConverter.PublishPlugin(31848)] = 109;
			// From 110 to 127 each value has one key and no 40000s partner, so each of these
			// numbers can be found through at most one string. Four of them, 111, 112, 117 and
			// 125, use argument 31848 like the entries above.
			nameInstance[PageConverter.PublishPlugin(33195)] = 110;
			nameInstance[PageConverter.PublishPlugin(31848)] = 111;
			nameInstance[PageConverter.PublishPlugin(31848)] = 112;
			nameInstance[PageConverter.PublishPlugin(31351)] = 113;
			nameInstance[PageConverter.PublishPlugin(30859)] = 114;
			nameInstance[PageConverter.PublishPlugin(31637)] = 115;
			nameInstance[PageConverter.PublishPlugin(31915)] = 116;
			nameInstance[PageConverter.PublishPlugin(31848)] = 117;
			nameInstance[PageConverter.PublishPlugin(31755)] = 118;
			nameInstance[PageConverter.PublishPlugin(32223)] = 119;
			nameInstance[PageConverter.PublishPlugin(32079)] = 120;
			nameInstance[PageConverter.PublishPlugin(32443)] = 121;
			nameInstance[PageConverter.PublishPlugin(33547)] = 122;
			nameInstance[PageConverter.PublishPlugin(31716)] = 123;
			nameInstance[PageConverter.PublishPlugin(32368)] = 124;
			// 125 is the last statement that uses argument 31848. If that call returns the same
			// string each time, this is the value the string maps to in the end.
			nameInstance[PageConverter.PublishPlugin(31848)] = 125;
			nameInstance[PageConverter.PublishPlugin(33660)] = 126;
			nameInstance[PageConverter.PublishPlugin(33176)] = 127;
			// No statement writes 128: the values jump from 127 to 129, so no key returns 128.
			// Code that expects every value from 0 to 222 must allow for this gap. From 129 the
			// pairs start again, and the first arguments mostly rise by nine: 40825, 40834, 40843
			// and so on.
			nameInstance[PageConverter.PublishPlugin(40825)] = 129;
			nameInstance[PageConverter.PublishPlugin(31498)] = 129;
			nameInstance[PageConverter.PublishPlugin(40834)] = 130;
			nameInstance[PageConverter.PublishPlugin(31519)] = 130;
			nameInstance[PageConverter.PublishPlugin(40843)] = 131;
			nameInstance[PageConverter.PublishPlugin(31528)] = 131;
			nameInstance[PageConverter.PublishPlugin(40852)] = 132;
			nameInstance[PageConverter.PublishPlugin(31597)] = 132;
			nameInstance[PageConverter.PublishPlugin(40861)] = 133;
			nameInstance[PageConverter.PublishPlugin(31562)] = 133;
			nameInstance[PageConverter.PublishPlugin(40870)] = 134;
			nameInstance[PageConverter.PublishPlugin(32548)] = 134;
			nameInstance[PageConverter.PublishPlugin(40879)] = 135;
			nameInstance[PageConverter.PublishPlugin(31582)] = 135;
			nameInstance[PageConverter.PublishPlugin(40888)] = 136;
			nameInstance[PageConverter.PublishPlugin(32133)] = 136;
			nameInstance[PageConverter.PublishPlugin(40897)] = 137;
			nameInstance[PageConverter.PublishPlugin(32724)] = 137;
			nameInstance[PageConverter.PublishPlugin(40906)] = 138;
			nameInstance[PageConverter.PublishPlugin(32241)] = 138;
			nameInstance[PageConverter.PublishPlugin(40915)] = 139;
			nameInstance[PageConverter.PublishPlugin(31662)] = 139;
			nameInstance[PageConverter.PublishPlugin(40924)] = 140;
			nameInstance[PageConverter.PublishPlugin(32417)] = 140;
			nameInstance[PageConverter.PublishPlugin(40933)] = 141;
			// The second key for 141 comes from argument 30957, which was also used for value 13.
			// The indexer overwrites, so if both calls return the same string, this later
			// statement leaves that string mapped to 141. The key from 40149 still gives 13.
			nameInstance[PageConverter.PublishPlugin(30957)] = 141;
			nameInstance[PageConverter.PublishPlugin(40942)] = 142;
			nameInstance[PageConverter.PublishPlugin(32641)] = 142;
			nameInstance[PageConverter.PublishPlugin(40951)] = 143;
			nameInstance[PageConverter.PublishPlugin(32090)] = 143;
			nameInstance[PageConverter.PublishPlugin(40960)] = 144;
			nameInstance[PageConverter.PublishPlugin(32567)] = 144;
			nameInstance[PageConverter.PublishPlugin(40969)] = 145;
			nameInstance[PageConverter.PublishPlugin(32484)] = 145;
			nameInstance[PageConverter.PublishPlugin(40978)] = 146;
			nameInstance[PageConverter.PublishPlugin(32618)] = 146;
			nameInstance[PageConverter.PublishPlugin(40987)] = 147;
			nameInstance[PageConverter.PublishPlugin(32697)] = 147;
			nameInstance[PageConverter.PublishPlugin(40996)] = 148;
			nameInstance[PageConverter.PublishPlugin(32047)] = 148;
			nameInstance[PageConverter.PublishPlugin(41005)] = 149;
			nameInstance[PageConverter.PublishPlugin(32438)] = 149;
			nameInstance[PageConverter.PublishPlugin(41014)] = 150;
			// Trace for 150: the strings from 41014 and 31829 both return 150. A read of either
			// one with the indexer before this statement has run throws, because the key is not
			// there yet.
			nameInstance[PageConverter.PublishPlugin(31829)] = 150;
			nameInstance[PageConverter.PublishPlugin(41023)] = 151;
			nameInstance[PageConverter.PublishPlugin(31800)] = 151;
			nameInstance[PageConverter.PublishPlugin(41032)] = 152;
			nameInstance[PageConverter.PublishPlugin(32159)] = 152;
			nameInstance[PageConverter.PublishPlugin(41041)] = 153;
			nameInstance[PageConverter.PublishPlugin(32394)] = 153;
			nameInstance[PageConverter.PublishPlugin(41050)] = 154;
			nameInstance[PageConverter.PublishPlugin(32295)] = 154;
			nameInstance[PageConverter.PublishPlugin(41059)] = 155;
			nameInstance[PageConverter.PublishPlugin(31942)] = 155;
			nameInstance[PageConverter.PublishPlugin(41068)] = 156;
			nameInstance[PageConverter.PublishPlugin(32514)] = 156;
			nameInstance[PageConverter.PublishPlugin(41077)] = 157;
			nameInstance[PageConverter.PublishPlugin(32469)] = 157;
			nameInstance[PageConverter.PublishPlugin(41086)] = 158;
			nameInstance[PageConverter.PublishPlugin(32591)] = 158;
			nameInstance[PageConverter.PublishPlugin(41095)] = 159;
			nameInstance[PageConverter.PublishPlugin(32011)] = 159;
			nameInstance[PageConverter.PublishPlugin(41104)] = 160;
			nameInstance[PageConverter.PublishPlugin(32798)] = 160;
			nameInstance[PageConverter.PublishPlugin(41122)] = 161;
			nameInstance[PageConverter.PublishPlugin(32756)] = 161;
			nameInstance[PageConverter.PublishPlugin(41131)] = 162;
			nameInstance[PageConverter.PublishPlugin(32822)] = 162;
			nameInstance[PageConverter.PublishPlugin(41140)] = 163;
			nameInstance[PageConverter.PublishPlugin(32779)] = 163;
			nameInstance[PageConverter.PublishPlugin(41149)] = 164;
			nameInstance[PageConverter.PublishPlugin(32811)] = 164;
			nameInstance[PageConverter.PublishPlugin(41158)] = 165;
			nameInstance[PageConverter.PublishPlugin(32236)] = 165;
			nameInstance[PageConverter.PublishPlugin(41167)] = 166;
			nameInstance[PageConverter.PublishPlugin(32835)] = 166;
			nameInstance[PageConverter.PublishPlugin(41176)] = 167;
			nameInstance[PageConverter.PublishPlugin(32907)] = 167;
			nameInstance[PageConverter.PublishPlugin(41185)] = 168;
			nameInstance[PageConverter.PublishPlugin(32852)] = 168;
			nameInstance[PageConverter.PublishPlugin(41194)] = 169;
			nameInstance[PageConverter.PublishPlugin(32865)] = 169;
			nameInstance[PageConverter.PublishPlugin(41203)] = 170;
			nameInstance[PageConverter.PublishPlugin(32888)] = 170;
			nameInstance[PageConverter.PublishPlugin(41212)] = 171;
			// Nothing here checks the arguments, so a mistyped one creates a different key instead
			// of failing. The mistake shows only when a later lookup misses the intended string.
			nameInstance[PageConverter.PublishPlugin(32975)] = 171;
			nameInstance[PageConverter.PublishPlugin(41221)] = 172;
			nameInstance[PageConverter.PublishPlugin(32920)] = 172;
			nameInstance[PageConverter.PublishPlugin(41230)] = 173;
			nameInstance[PageConverter.PublishPlugin(32933)] = 173;
			nameInstance[PageConverter.PublishPlugin(41239)] = 174;
			nameInstance[PageConverter.PublishPlugin(32956)] = 174;
			nameInstance[PageConverter.PublishPlugin(41248)] = 175;
			nameInstance[PageConverter.PublishPlugin(32462)] = 175;
			nameInstance[PageConverter.PublishPlugin(41257)] = 176;
			nameInstance[PageConverter.PublishPlugin(32988)] = 176;
			nameInstance[PageConverter.PublishPlugin(41266)] = 177;
			nameInstance[PageConverter.PublishPlugin(33056)] = 177;
			nameInstance[PageConverter.PublishPlugin(41275)] = 178;
			nameInstance[PageConverter.PublishPlugin(33001)] = 178;
			nameInstance[PageConverter.PublishPlugin(41284)] = 179;
			nameInstance[PageConverter.PublishPlugin(33014)] = 179;
			nameInstance[PageConverter.PublishPlugin(41293)] = 180;
			nameInstance[PageConverter.PublishPlugin(33069)] = 180;
			nameInstance[PageConverter.PublishPlugin(41302)] = 181;
			nameInstance[PageConverter.PublishPlugin(33037)] = 181;
			nameInstance[PageConverter.PublishPlugin(41311)] = 182;
			nameInstance[PageConverter.PublishPlugin(32680)] = 182;
			nameInstance[PageConverter.PublishPlugin(41320)] = 183;
			nameInstance[PageConverter.PublishPlugin(32277)] = 183;
			nameInstance[PageConverter.PublishPlugin(41329)] = 184;
			nameInstance[PageConverter.PublishPlugin(33150)] = 184;
			nameInstance[PageConverter.PublishPlugin(41338)] = 185;
			nameInstance[PageConverter.PublishPlugin(33095)] = 185;
			nameInstance[PageConverter.PublishPlugin(41347)] = 186;
			nameInstance[PageConverter.PublishPlugin(33108)] = 186;
			nameInstance[PageConverter.PublishPlugin(41356)] = 187;
			nameInstance[PageConverter.PublishPlugin(33131)] = 187;
			nameInstance[PageConverter.PublishPlugin(41365)] = 188;
			nameInstance[PageConverter.PublishPlugin(33163)] = 188;
			nameInstance[PageConverter.PublishPlugin(41374)] = 189;
			// Value 189 has the usual two keys, from arguments 41374 and 32503. The 40000s
			// argument comes first as elsewhere, but when the keys are different the order of the
			// two statements does not change the result.
			nameInstance[PageConverter.PublishPlugin(32503)] = 189;
			nameInstance[PageConverter.PublishPlugin(41383)] = 190;
			nameInstance[PageConverter.PublishPlugin(32373)] = 190;
			nameInstance[PageConverter.PublishPlugin(41392)] = 191;
			nameInstance[PageConverter.PublishPlugin(33263)] = 191;
			nameInstance[PageConverter.PublishPlugin(41401)] = 192;
			nameInstance[PageConverter.PublishPlugin(33208)] = 192;
			nameInstance[PageConverter.PublishPlugin(41410)] = 193;
			nameInstance[PageConverter.PublishPlugin(33221)] = 193;
			nameInstance[PageConverter.PublishPlugin(41419)] = 194;
			nameInstance[PageConverter.PublishPlugin(33287)] = 194;
			nameInstance[PageConverter.PublishPlugin(41428)] = 195;
			nameInstance[PageConverter.PublishPlugin(33244)] = 195;
			nameInstance[PageConverter.PublishPlugin(41437)] = 196;
			nameInstance[PageConverter.PublishPlugin(33276)] = 196;
			nameInstance[PageConverter.PublishPlugin(41446)] = 197;
			nameInstance[PageConverter.PublishPlugin(32320)] = 197;
			nameInstance[PageConverter.PublishPlugin(41455)] = 198;
			nameInstance[PageConverter.PublishPlugin(33300)] = 198;
			nameInstance[PageConverter.PublishPlugin(41464)] = 199;
			nameInstance[PageConverter.PublishPlugin(33372)] = 199;
			nameInstance[PageConverter.PublishPlugin(41473)] = 200;
			nameInstance[PageConverter.PublishPlugin(33317)] = 200;
			nameInstance[PageConverter.PublishPlugin(41482)] = 201;
			nameInstance[PageConverter.PublishPlugin(33330)] = 201;
			nameInstance[PageConverter.PublishPlugin(41491)] = 202;
			nameInstance[PageConverter.PublishPlugin(33353)] = 202;
			nameInstance[PageConverter.PublishPlugin(41500)] = 203;
			nameInstance[PageConverter.PublishPlugin(33440)] = 203;
			nameInstance[PageConverter.PublishPlugin(41509)] = 204;
			nameInstance[PageConverter.PublishPlugin(33385)] = 204;
			nameInstance[PageConverter.PublishPlugin(41518)] = 205;
			nameInstance[PageConverter.PublishPlugin(33398)] = 205;
			nameInstance[PageConverter.PublishPlugin(41527)] = 206;
			nameInstance[PageConverter.PublishPlugin(33421)] = 206;
			// Value 207 has a single key, from argument 32673. The next statement starts pairs
			// again at 208 with argument 41536.
			nameInstance[PageConverter.PublishPlugin(32673)] = 207;
			nameInstance[PageConverter.PublishPlugin(41536)] = 208;
			nameInstance[PageConverter.PublishPlugin(33453)] = 208;
			nameInstance[PageConverter.PublishPlugin(41545)] = 209;
			nameInstance[PageConverter.PublishPlugin(33521)] = 209;
			nameInstance[PageConverter.PublishPlugin(41554)] = 210;
			nameInstance[PageConverter.PublishPlugin(33466)] = 210;
			nameInstance[PageConverter.PublishPlugin(41563)] = 211;
			nameInstance[PageConverter.PublishPlugin(33479)] = 211;
			nameInstance[PageConverter.PublishPlugin(41572)] = 212;
			nameInstance[PageConverter.PublishPlugin(33534)] = 212;
			nameInstance[PageConverter.PublishPlugin(41581)] = 213;
			nameInstance[PageConverter.PublishPlugin(33502)] = 213;
			nameInstance[PageConverter.PublishPlugin(41590)] = 214;
			nameInstance[PageConverter.PublishPlugin(32535)] = 214;
			nameInstance[PageConverter.PublishPlugin(41599)] = 215;
			nameInstance[PageConverter.PublishPlugin(32355)] = 215;
			nameInstance[PageConverter.PublishPlugin(41608)] = 216;
			nameInstance[PageConverter.PublishPlugin(33615)] = 216;
			nameInstance[PageConverter.PublishPlugin(41617)] = 217;
			nameInstance[PageConverter.PublishPlugin(33560)] = 217;
			nameInstance[PageConverter.PublishPlugin(41626)] = 218;
			nameInstance[PageConverter.PublishPlugin(33573)] = 218;
			nameInstance[PageConverter.PublishPlugin(41635)] = 219;
			nameInstance[PageConverter.PublishPlugin(33596)] = 219;
			nameInstance[PageConverter.PublishPlugin(41644)] = 220;
			nameInstance[PageConverter.PublishPlugin(33628)] = 220;
			nameInstance[PageConverter.PublishPlugin(41653)] = 221;
			nameInstance[PageConverter.PublishPlugin(32580)] = 221;
			// Value 222 is the highest number in the table and, like 207, has only one key, from
			// argument 33641. After this statement the table is complete, and lookups through
			// nameInstance can rely on every entry written above.
			nameInstance[PageConverter.PublishPlugin(33641)] = 222;
		}
	}
}
