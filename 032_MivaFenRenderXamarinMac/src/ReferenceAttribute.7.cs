/*
 * Builds a lookup from strings to small integer codes. ReduceTextFile makes a new dictionary and
 * fills it with 223 indexer assignments. Each key is whatever string PageConverter.PublishPlugin
 * returns for a numeric argument, and each value is the next code from 0 to 222, in source order.
 * Nothing here reads the map, so code that looks up keywordsSet depends on this method having run
 * first. The order of the assignments matters: when two calls produce the same key, the later code
 * replaces the earlier one.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.Mac
{
	partial class ReferenceAttribute : NodeTable
	{
		/// <summary>
		/// Takes no input and returns nothing; its only effect is to replace keywordsSet, which
		/// must be static since a static method uses it without an instance. Each call builds a
		/// fresh dictionary from the same sequence of calls, so anything still holding a reference
		/// to an earlier map keeps seeing that earlier map.
		/// </summary>
		static void ReduceTextFile()
		{
			// The field is assigned before any entry is added. If a PublishPlugin call throws, or
			// returns null (which the Dictionary indexer rejects with ArgumentNullException),
			// keywordsSet is left as a partly filled map holding only the entries added before
			// that point. No comparer is passed, so the default string comparer applies and
			// lookups are ordinal and case-sensitive.
			keywordsSet = new Dictionary<string, int>();
			// Each line uses the indexer rather than Add, so a key that is already present has its
			// value replaced instead of raising an exception. Codes rise by one per line, so a
			// value equals the position of its assignment in the sequence, counting from 0.
			keywordsSet[PageConverter.PublishPlugin(30750)] = 0;
			keywordsSet[PageConverter.PublishPlugin(30761)] = 1;
			keywordsSet[PageConverter.PublishPlugin(30774)] = 2;
			keywordsSet[PageConverter.PublishPlugin(30791)] = 3;
			keywordsSet[PageConverter.PublishPlugin(30812)] = 4;
			keywordsSet[PageConverter.PublishPlugin(30825)] = 5;
			keywordsSet[PageConverter.PublishPlugin(30840)] = 6;
			keywordsSet[PageConverter.PublishPlugin(31614)] = 7;
			keywordsSet[PageConverter.PublishPlugin(30880)] = 8;
			keywordsSet[PageConverter.PublishPlugin(30899)] = 9;
			keywordsSet[PageConverter.PublishPlugin(30920)] = 10;
			keywordsSet[PageConverter.PublishPlugin(30937)] = 11;
			keywordsSet[PageConverter.PublishPlugin(30946)] = 12;
			// Argument 30957 is passed here for code 13 and again much later for code 140. If
			// PublishPlugin returns the same string both times, the later assignment wins: the key
			// ends up mapped to 140, and no key is left with 13.
			keywordsSet[PageConverter.PublishPlugin(30957)] = 13;
			keywordsSet[PageConverter.PublishPlugin(30970)] = 14;
			keywordsSet[PageConverter.PublishPlugin(30983)] = 15;
			keywordsSet[PageConverter.PublishPlugin(30994)] = 16;
			keywordsSet[PageConverter.PublishPlugin(31003)] = 17;
			keywordsSet[PageConverter.PublishPlugin(31010)] = 18;
			keywordsSet[PageConverter.PublishPlugin(31017)] = 19;
			keywordsSet[PageConverter.PublishPlugin(31028)] = 20;
			keywordsSet[PageConverter.PublishPlugin(31037)] = 21;
			keywordsSet[PageConverter.PublishPlugin(31046)] = 22;
			keywordsSet[PageConverter.PublishPlugin(31053)] = 23;
			keywordsSet[PageConverter.PublishPlugin(31064)] = 24;
			keywordsSet[PageConverter.PublishPlugin(31075)] = 25;
			keywordsSet[PageConverter.PublishPlugin(31084)] = 26;
			keywordsSet[PageConverter.PublishPlugin(31095)] = 27;
			keywordsSet[PageConverter.PublishPlugin(31114)] = 28;
			keywordsSet[PageConverter.PublishPlugin(31123)] = 29;
			keywordsSet[PageConverter.PublishPlugin(31134)] = 30;
			keywordsSet[PageConverter.PublishPlugin(31149)] = 31;
			keywordsSet[PageConverter.PublishPlugin(31166)] = 32;
			keywordsSet[PageConverter.PublishPlugin(31171)] = 33;
			keywordsSet[PageConverter.PublishPlugin(31174)] = 34;
			keywordsSet[PageConverter.PublishPlugin(31177)] = 35;
			keywordsSet[PageConverter.PublishPlugin(31180)] = 36;
			keywordsSet[PageConverter.PublishPlugin(31183)] = 37;
			keywordsSet[PageConverter.PublishPlugin(31186)] = 38;
			keywordsSet[PageConverter.PublishPlugin(31189)] = 39;
			// Codes follow the order of the lines, not the size of the arguments. This small
			// argument among much larger ones still takes the next code in sequence, 40, just as
			// the one further down takes 54.
			keywordsSet[PageConverter.PublishPlugin(166)] = 40;
			keywordsSet[PageConverter.PublishPlugin(31192)] = 41;
			keywordsSet[PageConverter.PublishPlugin(31195)] = 42;
			keywordsSet[PageConverter.PublishPlugin(31198)] = 43;
			keywordsSet[PageConverter.PublishPlugin(31201)] = 44;
			keywordsSet[PageConverter.PublishPlugin(31204)] = 45;
			keywordsSet[PageConverter.PublishPlugin(31207)] = 46;
			keywordsSet[PageConverter.PublishPlugin(31210)] = 47;
			keywordsSet[PageConverter.PublishPlugin(31213)] = 48;
			keywordsSet[PageConverter.PublishPlugin(31216)] = 49;
			keywordsSet[PageConverter.PublishPlugin(31219)] = 50;
			keywordsSet[PageConverter.PublishPlugin(31222)] = 51;
			keywordsSet[PageConverter.PublishPlugin(31225)] = 52;
			keywordsSet[PageConverter.PublishPlugin(31228)] = 53;
			keywordsSet[PageConverter.PublishPlugin(163)] = 54;
			keywordsSet[PageConverter.PublishPlugin(31231)] = 55;
			keywordsSet[PageConverter.PublishPlugin(30680)] = 56;
			keywordsSet[PageConverter.PublishPlugin(31234)] = 57;
			keywordsSet[PageConverter.PublishPlugin(31237)] = 58;
			keywordsSet[PageConverter.PublishPlugin(31240)] = 59;
			keywordsSet[PageConverter.PublishPlugin(31263)] = 60;
			keywordsSet[PageConverter.PublishPlugin(31282)] = 61;
			keywordsSet[PageConverter.PublishPlugin(31307)] = 62;
			keywordsSet[PageConverter.PublishPlugin(31330)] = 63;
			keywordsSet[PageConverter.PublishPlugin(32036)] = 64;
			keywordsSet[PageConverter.PublishPlugin(31370)] = 65;
			keywordsSet[PageConverter.PublishPlugin(31373)] = 66;
			keywordsSet[PageConverter.PublishPlugin(30689)] = 67;
			keywordsSet[PageConverter.PublishPlugin(31376)] = 68;
			keywordsSet[PageConverter.PublishPlugin(31379)] = 69;
			keywordsSet[PageConverter.PublishPlugin(31382)] = 70;
			keywordsSet[PageConverter.PublishPlugin(31385)] = 71;
			keywordsSet[PageConverter.PublishPlugin(30698)] = 72;
			keywordsSet[PageConverter.PublishPlugin(31388)] = 73;
			keywordsSet[PageConverter.PublishPlugin(31391)] = 74;
			keywordsSet[PageConverter.PublishPlugin(31394)] = 75;
			keywordsSet[PageConverter.PublishPlugin(30686)] = 76;
			keywordsSet[PageConverter.PublishPlugin(30683)] = 77;
			keywordsSet[PageConverter.PublishPlugin(31397)] = 78;
			keywordsSet[PageConverter.PublishPlugin(31400)] = 79;
			keywordsSet[PageConverter.PublishPlugin(31403)] = 80;
			keywordsSet[PageConverter.PublishPlugin(31406)] = 81;
			keywordsSet[PageConverter.PublishPlugin(31409)] = 82;
			keywordsSet[PageConverter.PublishPlugin(31412)] = 83;
			keywordsSet[PageConverter.PublishPlugin(31415)] = 84;
			keywordsSet[PageConverter.PublishPlugin(31418)] = 85;
			keywordsSet[PageConverter.PublishPlugin(30692)] = 86;
			keywordsSet[PageConverter.PublishPlugin(31421)] = 87;
			keywordsSet[PageConverter.PublishPlugin(31424)] = 88;
			keywordsSet[PageConverter.PublishPlugin(30695)] = 89;
			keywordsSet[PageConverter.PublishPlugin(31427)] = 90;
			keywordsSet[PageConverter.PublishPlugin(31430)] = 91;
			keywordsSet[PageConverter.PublishPlugin(31449)] = 92;
			keywordsSet[PageConverter.PublishPlugin(31456)] = 93;
			keywordsSet[PageConverter.PublishPlugin(31477)] = 94;
			// This is the first of seven calls with argument 31848, which carry codes 95, 97, 109,
			// 111, 112, 117 and 125. Assuming the same argument gives the same string, each later
			// call overwrites the one before it. After the last of them the key maps to 125, and
			// codes 95, 97, 109, 111, 112 and 117 cannot be reached by lookup.
			keywordsSet[PageConverter.PublishPlugin(31848)] = 95;
			keywordsSet[PageConverter.PublishPlugin(37822)] = 96;
			// This is the second use of 31848, so the key's value moves from 95 to 97. Code 96
			// from the assignment just above uses a different argument and is left alone unless
			// PublishPlugin happens to return the same string for it.
			keywordsSet[PageConverter.PublishPlugin(31848)] = 97;
			keywordsSet[PageConverter.PublishPlugin(31861)] = 98;
			keywordsSet[PageConverter.PublishPlugin(31569)] = 99;
			keywordsSet[PageConverter.PublishPlugin(31890)] = 100;
			keywordsSet[PageConverter.PublishPlugin(31971)] = 101;
			keywordsSet[PageConverter.PublishPlugin(31768)] = 102;
			keywordsSet[PageConverter.PublishPlugin(31781)] = 103;
			keywordsSet[PageConverter.PublishPlugin(32058)] = 104;
			keywordsSet[PageConverter.PublishPlugin(31988)] = 105;
			keywordsSet[PageConverter.PublishPlugin(33082)] = 106;
			keywordsSet[PageConverter.PublishPlugin(31689)] = 107;
			keywordsSet[PageConverter.PublishPlugin(32290)] = 108;
			// This is the third use of 31848, so the value for that key moves from 97 to 109.
			keywordsSet[PageConverter.PublishPlugin(31848)] = 109;
			keywordsSet[PageConverter.PublishPlugin(33195)] = 110;
			// This is the fourth use of 31848, moving the value from 109 to 111. The very next
			// assignment uses the same argument again, so 111 is replaced immediately by 112.
			keywordsSet[PageConverter.PublishPlugin(31848)] = 111;
			keywordsSet[PageConverter.PublishPlugin(31848)] = 112;
			keywordsSet[PageConverter.PublishPlugin(31351)] = 113;
			keywordsSet[PageConverter.PublishPlugin(30859)] = 114;
			keywordsSet[PageConverter.PublishPlugin(31637)] = 115;
			keywordsSet[PageConverter.PublishPlugin(31915)] = 116;
			// This is the sixth use of 31848, so the value moves from 112 to 117.
			keywordsSet[PageConverter.PublishPlugin(31848)] = 117;
			keywordsSet[PageConverter.PublishPlugin(31755)] = 118;
			keywordsSet[PageConverter.PublishPlugin(32223)] = 119;
			keywordsSet[PageConverter.PublishPlugin(32079)] = 120;
			keywordsSet[PageConverter.PublishPlugin(32443)] = 121;
			keywordsSet[PageConverter.PublishPlugin(33547)] = 122;
			keywordsSet[PageConverter.PublishPlugin(31716)] = 123;
			keywordsSet[PageConverter.PublishPlugin(32368)] = 124;
			// This is the last use of 31848, so its key keeps 125 as its final value, following
			// the trace 95, 97, 109, 111, 112, 117, 125.
			keywordsSet[PageConverter.PublishPlugin(31848)] = 125;
			keywordsSet[PageConverter.PublishPlugin(33660)] = 126;
			keywordsSet[PageConverter.PublishPlugin(33176)] = 127;
			keywordsSet[PageConverter.PublishPlugin(31498)] = 128;
			keywordsSet[PageConverter.PublishPlugin(31519)] = 129;
			keywordsSet[PageConverter.PublishPlugin(31528)] = 130;
			keywordsSet[PageConverter.PublishPlugin(31597)] = 131;
			keywordsSet[PageConverter.PublishPlugin(31562)] = 132;
			keywordsSet[PageConverter.PublishPlugin(32548)] = 133;
			keywordsSet[PageConverter.PublishPlugin(31582)] = 134;
			keywordsSet[PageConverter.PublishPlugin(32133)] = 135;
			keywordsSet[PageConverter.PublishPlugin(32724)] = 136;
			keywordsSet[PageConverter.PublishPlugin(32241)] = 137;
			keywordsSet[PageConverter.PublishPlugin(31662)] = 138;
			keywordsSet[PageConverter.PublishPlugin(32417)] = 139;
			// This is the second use of 30957, so its key's value goes from 13 to 140 and stays
			// there, since no later line repeats that argument.
			keywordsSet[PageConverter.PublishPlugin(30957)] = 140;
			keywordsSet[PageConverter.PublishPlugin(32641)] = 141;
			keywordsSet[PageConverter.PublishPlugin(32090)] = 142;
			keywordsSet[PageConverter.PublishPlugin(32567)] = 143;
			keywordsSet[PageConverter.PublishPlugin(32484)] = 144;
			keywordsSet[PageConverter.PublishPlugin(32618)] = 145;
			keywordsSet[PageConverter.PublishPlugin(32697)] = 146;
			keywordsSet[PageConverter.PublishPlugin(32047)] = 147;
			keywordsSet[PageConverter.PublishPlugin(32438)] = 148;
			keywordsSet[PageConverter.PublishPlugin(31829)] = 149;
			keywordsSet[PageConverter.PublishPlugin(31800)] = 150;
			keywordsSet[PageConverter.PublishPlugin(32159)] = 151;
			keywordsSet[PageConverter.PublishPlugin(32394)] = 152;
			keywordsSet[PageConverter.PublishPlugin(32295)] = 153;
			keywordsSet[PageConverter.PublishPlugin(31942)] = 154;
			keywordsSet[PageConverter.PublishPlugin(32514)] = 155;
			keywordsSet[PageConverter.PublishPlugin(32469)] = 156;
			keywordsSet[PageConverter.PublishPlugin(32591)] = 157;
			keywordsSet[PageConverter.PublishPlugin(32011)] = 158;
			keywordsSet[PageConverter.PublishPlugin(32798)] = 159;
			keywordsSet[PageConverter.PublishPlugin(32743)] = 160;
			keywordsSet[PageConverter.PublishPlugin(32756)] = 161;
			keywordsSet[PageConverter.PublishPlugin(32822)] = 162;
			keywordsSet[PageConverter.PublishPlugin(32779)] = 163;
			keywordsSet[PageConverter.PublishPlugin(32811)] = 164;
			keywordsSet[PageConverter.PublishPlugin(32236)] = 165;
			keywordsSet[PageConverter.PublishPlugin(32835)] = 166;
			keywordsSet[PageConverter.PublishPlugin(32907)] = 167;
			keywordsSet[PageConverter.PublishPlugin(32852)] = 168;
			keywordsSet[PageConverter.PublishPlugin(32865)] = 169;
			keywordsSet[PageConverter.PublishPlugin(32888)] = 170;
			keywordsSet[PageConverter.PublishPlugin(32975)] = 171;
			keywordsSet[PageConverter.PublishPlugin(32920)] = 172;
			keywordsSet[PageConverter.PublishPlugin(32933)] = 173;
			keywordsSet[PageConverter.PublishPlugin(32956)] = 174;
			keywordsSet[PageConverter.PublishPlugin(32462)] = 175;
			keywordsSet[PageConverter.PublishPlugin(32988)] = 176;
			keywordsSet[PageConverter.PublishPlugin(33056)] = 177;
			keywordsSet[PageConverter.PublishPlugin(33001)] = 178;
			keywordsSet[PageConverter.PublishPlugin(33014)] = 179;
			keywordsSet[PageConverter.PublishPlugin(33069)] = 180;
			keywordsSet[PageConverter.PublishPlugin(33037)] = 181;
			keywordsSet[PageConverter.PublishPlugin(32680)] = 182;
			keywordsSet[PageConverter.PublishPlugin(32277)] = 183;
			keywordsSet[PageConverter.PublishPlugin(33150)] = 184;
			keywordsSet[PageConverter.PublishPlugin(33095)] = 185;
			keywordsSet[PageConverter.PublishPlugin(33108)] = 186;
			keywordsSet[PageConverter.PublishPlugin(33131)] = 187;
			keywordsSet[PageConverter.PublishPlugin(33163)] = 188;
			keywordsSet[PageConverter.PublishPlugin(32503)] = 189;
			keywordsSet[PageConverter.PublishPlugin(32373)] = 190;
			keywordsSet[PageConverter.PublishPlugin(33263)] = 191;
			keywordsSet[PageConverter.PublishPlugin(33208)] = 192;
			keywordsSet[PageConverter.PublishPlugin(33221)] = 193;
			keywordsSet[PageConverter.PublishPlugin(33287)] = 194;
			keywordsSet[PageConverter.PublishPlugin(33244)] = 195;
			keywordsSet[PageConverter.PublishPlugin(33276)] = 196;
			keywordsSet[PageConverter.PublishPlugin(32320)] = 197;
			keywordsSet[PageConverter.PublishPlugin(33300)] = 198;
			keywordsSet[PageConverter.PublishPlugin(33372)] = 199;
			keywordsSet[PageConverter.PublishPlugin(33317)] = 200;
			keywordsSet[PageConverter.PublishPlugin(33330)] = 201;
			keywordsSet[PageConverter.PublishPlugin(33353)] = 202;
			keywordsSet[PageConverter.PublishPlugin(33440)] = 203;
			keywordsSet[PageConverter.PublishPlugin(33385)] = 204;
			keywordsSet[PageConverter.PublishPlugin(33398)] = 205;
			keywordsSet[PageConverter.PublishPlugin(33421)] = 206;
			keywordsSet[PageConverter.PublishPlugin(32673)] = 207;
			keywordsSet[PageConverter.PublishPlugin(33453)] = 208;
			keywordsSet[PageConverter.PublishPlugin(33521)] = 209;
			keywordsSet[PageConverter.PublishPlugin(33466)] = 210;
			keywordsSet[PageConverter.PublishPlugin(33479)] = 211;
			keywordsSet[PageConverter.PublishPlugin(33534)] = 212;
			keywordsSet[PageConverter.PublishPlugin(33502)] = 213;
			keywordsSet[PageConverter.PublishPlugin(32535)] = 214;
			keywordsSet[PageConverter.PublishPlugin(32355)] = 215;
			keywordsSet[PageConverter.PublishPlugin(33615)] = 216;
			keywordsSet[PageConverter.PublishPlugin(33560)] = 217;
			keywordsSet[PageConverter.PublishPlugin(33573)] = 218;
			keywordsSet[PageConverter.PublishPlugin(33596)] = 219;
			keywordsSet[PageConverter.PublishPlugin(33628)] = 220;
			keywordsSet[PageConverter.PublishPlugin(32580)] = 221;
			// This is the last assignment, with code 222, so codes span 0 through 222. With
			// repeated arguments, 223 assignments yield at most 216 distinct keys when
			// PublishPlugin returns the same string for the same argument: six overwrites come
			// from 31848 and one from 30957. Equal strings from different arguments would shrink
			// the count further and leave more codes unreachable.
			keywordsSet[PageConverter.PublishPlugin(33641)] = 222;
		}
	}
}
