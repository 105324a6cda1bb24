/*
 * Builds a lookup from strings to small integer positions. CheckActivity replaces the shared
 * valuesCount field with a new Dictionary<string, int> and fills it in one pass. Each entry maps
 * the string that ActionDictionary.FindView returns for a fixed number to the next position,
 * counting from 0 up to 222. Every entry is written with the indexer, so a key that comes back
 * more than once keeps the position from its last write instead of causing an error.
 */
using System.Collections.Generic;
using MivaFen.Render;

namespace MivaFen.Render.Xamarin.Mac
{
	internal partial class ViewInfo : DeploymentCollection
	{
		/// <summary>
		/// Takes no input and returns nothing; its only effect is the reassignment of valuesCount.
		/// Calling it again discards the earlier dictionary and builds a new one, which matches the
		/// old one as long as FindView returns the same strings each time.
		/// </summary>
		static void CheckActivity()
		{
			// Assigning a new instance instead of clearing the old one means code still holding
			// the earlier reference keeps the earlier contents. The new map starts empty, so every
			// key it holds after this method comes from the writes below.
			valuesCount = new Dictionary<string, int>();
			// The keys are the strings FindView returns, not the numbers passed to it; the number
			// only selects the string. This line writes position 0, and each later line writes one
			// more than the line before it, ending at 222. If FindView returns null for some
			// number, the Dictionary indexer throws ArgumentNullException and the entries after
			// that line are not written.
			valuesCount [ActionDictionary.FindView(30750)] = 0;
			// The argument 30957 appears again later with position 140. If FindView returns the
			// same string for both calls, that later write replaces this one. A lookup would then
			// give 140, and no key would hold position 13.
			valuesCount [ActionDictionary.FindView(30761)] = 1;
			valuesCount [ActionDictionary.FindView(30774)] = 2;
			valuesCount [ActionDictionary.FindView(30791)] = 3;
			valuesCount [ActionDictionary.FindView(30812)] = 4;
			valuesCount [ActionDictionary.FindView(30825)] = 5;
			valuesCount [ActionDictionary.FindView(30840)] = 6;
			valuesCount [ActionDictionary.FindView(31614)] = 7;
			valuesCount [ActionDictionary.FindView(30880)] = 8;
			valuesCount [ActionDictionary.FindView(30899)] = 9;
			valuesCount [ActionDictionary.FindView(30920)] = 10;
			valuesCount [ActionDictionary.FindView(30937)] = 11;
			valuesCount [ActionDictionary.FindView(30946)] = 12;
			valuesCount [ActionDictionary.FindView(30957)] = 13;
			valuesCount [ActionDictionary.FindView(30970)] = 14;
			valuesCount [ActionDictionary.FindView(30983)] = 15;
			valuesCount [ActionDictionary.FindView(30994)] = 16;
			valuesCount [ActionDictionary.FindView(31003)] = 17;
			valuesCount [ActionDictionary.FindView(31010)] = 18;
			valuesCount [ActionDictionary.FindView(31017)] = 19;
			valuesCount [ActionDictionary.FindView(31028)] = 20;
			valuesCount [ActionDictionary.FindView(31037)] = 21;
			valuesCount [ActionDictionary.FindView(31046)] = 22;
			valuesCount [ActionDictionary.FindView(31053)] = 23;
			valuesCount [ActionDictionary.FindView(31064)] = 24;
			valuesCount [ActionDictionary.FindView(31075)] = 25;
			valuesCount [ActionDictionary.FindView(31084)] = 26;
			valuesCount [ActionDictionary.FindView(31095)] = 27;
			valuesCount [ActionDictionary.FindView(31114)] = 28;
			valuesCount [ActionDictionary.FindView(31123)] = 29;
			valuesCount [ActionDictionary.FindView(31134)] = 30;
			valuesCount [ActionDictionary.FindView(31149)] = 31;
			valuesCount [ActionDictionary.FindView(31166)] = 32;
			valuesCount [ActionDictionary.FindView(31171)] = 33;
			valuesCount [ActionDictionary.FindView(31174)] = 34;
			valuesCount [ActionDictionary.FindView(31177)] = 35;
			valuesCount [ActionDictionary.FindView(31180)] = 36;
			valuesCount [ActionDictionary.FindView(31183)] = 37;
			valuesCount [ActionDictionary.FindView(31186)] = 38;
			valuesCount [ActionDictionary.FindView(31189)] = 39;
			// The arguments are not sorted or evenly spaced. This one, 166, is far below
			// neighbours such as 31189 and 31192, yet its position still follows line order and is
			// 40.
			valuesCount [ActionDictionary.FindView(166)] = 40;
			valuesCount [ActionDictionary.FindView(31192)] = 41;
			valuesCount [ActionDictionary.FindView(31195)] = 42;
			valuesCount [ActionDictionary.FindView(31198)] = 43;
			valuesCount [ActionDictionary.FindView(31201)] = 44;
			valuesCount [ActionDictionary.FindView(31204)] = 45;
			valuesCount [ActionDictionary.FindView(31207)] = 46;
			valuesCount [ActionDictionary.FindView(31210)] = 47;
			valuesCount [ActionDictionary.FindView(31213)] = 48;
			valuesCount [ActionDictionary.FindView(31216)] = 49;
			valuesCount [ActionDictionary.FindView(31219)] = 50;
			valuesCount [ActionDictionary.FindView(31222)] = 51;
			valuesCount [ActionDictionary.FindView(31225)] = 52;
			valuesCount [ActionDictionary.FindView(31228)] = 53;
			// Here too, 163 sits among five-digit arguments. Positions depend only on the order of
			// the lines, so moving a line changes the number its key maps to and shifts nothing
			// else.
			valuesCount [ActionDictionary.FindView(163)] = 54;
			valuesCount [ActionDictionary.FindView(31231)] = 55;
			valuesCount [ActionDictionary.FindView(30680)] = 56;
			valuesCount [ActionDictionary.FindView(31234)] = 57;
			valuesCount [ActionDictionary.FindView(31237)] = 58;
			valuesCount [ActionDictionary.FindView(31240)] = 59;
			valuesCount [ActionDictionary.FindView(31263)] = 60;
			valuesCount [ActionDictionary.FindView(31282)] = 61;
			valuesCount [ActionDictionary.FindView(31307)] = 62;
			valuesCount [ActionDictionary.FindView(31330)] = 63;
			valuesCount [ActionDictionary.FindView(32036)] = 64;
			valuesCount [ActionDictionary.FindView(31370)] = 65;
			valuesCount [ActionDictionary.FindView(31373)] = 66;
			valuesCount [ActionDictionary.FindView(30689)] = 67;
			valuesCount [ActionDictionary.FindView(31376)] = 68;
			valuesCount [ActionDictionary.FindView(31379)] = 69;
			valuesCount [ActionDictionary.FindView(31382)] = 70;
			valuesCount [ActionDictionary.FindView(31385)] = 71;
			valuesCount [ActionDictionary.FindView(30698)] = 72;
			valuesCount [ActionDictionary.FindView(31388)] = 73;
			valuesCount [ActionDictionary.FindView(31391)] = 74;
			valuesCount [ActionDictionary.FindView(31394)] = 75;
			valuesCount [ActionDictionary.FindView(30686)] = 76;
			valuesCount [ActionDictionary.FindView(30683)] = 77;
			valuesCount [ActionDictionary.FindView(31397)] = 78;
			valuesCount [ActionDictionary.FindView(31400)] = 79;
			valuesCount [ActionDictionary.FindView(31403)] = 80;
			valuesCount [ActionDictionary.FindView(31406)] = 81;
			valuesCount [ActionDictionary.FindView(31409)] = 82;
			valuesCount [ActionDictionary.FindView(31412)] = 83;
			valuesCount [ActionDictionary.FindView(31415)] = 84;
			valuesCount [ActionDictionary.FindView(31418)] = 85;
			valuesCount [ActionDictionary.FindView(30692)] = 86;
			valuesCount [ActionDictionary.FindView(31421)] = 87;
			valuesCount [ActionDictionary.FindView(31424)] = 88;
			valuesCount [ActionDictionary.FindView(30695)] = 89;
			valuesCount [ActionDictionary.FindView(31427)] = 90;
			valuesCount [ActionDictionary.FindView(31430)] = 91;
			valuesCount [ActionDictionary.FindView(31449)] = 92;
			valuesCount [ActionDictionary.FindView(31456)] = 93;
			valuesCount [ActionDictionary.FindView(31477)] = 94;
			// 31848 is passed here and again for positions 97, 109, 111, 112, 117 and 125. Each
			// indexer write replaces the previous one without error. If FindView returns equal
			// strings, this key ends at 125, and positions 95, 97, 109, 111, 112 and 117 have no
			// key of their own.
			valuesCount [ActionDictionary.FindView(31848)] = 95;
			// The 223 positions written (0 through 222) are therefore an upper bound on
			// valuesCount.Count, not its exact value. Each repeated argument, or any two arguments
			// that return the same string, lowers the count by one.
			valuesCount [ActionDictionary.FindView(37822)] = 96;
			// Second use of 31848; see position 95. Here the indexer overwrites the existing
			// entry, whereas Dictionary.Add would throw ArgumentException for an equal key.
			valuesCount [ActionDictionary.FindView(31848)] = 97;
			valuesCount [ActionDictionary.FindView(31861)] = 98;
			valuesCount [ActionDictionary.FindView(31569)] = 99;
			valuesCount [ActionDictionary.FindView(31890)] = 100;
			valuesCount [ActionDictionary.FindView(31971)] = 101;
			valuesCount [ActionDictionary.FindView(31768)] = 102;
			valuesCount [ActionDictionary.FindView(31781)] = 103;
			valuesCount [ActionDictionary.FindView(32058)] = 104;
			valuesCount [ActionDictionary.FindView(31988)] = 105;
			valuesCount [ActionDictionary.FindView(33082)] = 106;
			valuesCount [ActionDictionary.FindView(31689)] = 107;
			valuesCount [ActionDictionary.FindView(32290)] = 108;
			// 31848 again, followed by two more uses at positions 111 and 112. Only the last write
			// for a key remains, so a lookup by this string never returns 109.
			valuesCount [ActionDictionary.FindView(31848)] = 109;
			valuesCount [ActionDictionary.FindView(33195)] = 110;
			valuesCount [ActionDictionary.FindView(31848)] = 111;
			valuesCount [ActionDictionary.FindView(31848)] = 112;
			valuesCount [ActionDictionary.FindView(31351)] = 113;
			valuesCount [ActionDictionary.FindView(30859)] = 114;
			valuesCount [ActionDictionary.FindView(31637)] = 115;
			valuesCount [ActionDictionary.FindView(31915)] = 116;
			// Another write for 31848, also replaced later, at position 125.
			valuesCount [ActionDictionary.FindView(31848)] = 117;
			valuesCount [ActionDictionary.FindView(31755)] = 118;
			valuesCount [ActionDictionary.FindView(32223)] = 119;
			valuesCount [ActionDictionary.FindView(32079)] = 120;
			valuesCount [ActionDictionary.FindView(32443)] = 121;
			valuesCount [ActionDictionary.FindView(33547)] = 122;
			valuesCount [ActionDictionary.FindView(31716)] = 123;
			valuesCount [ActionDictionary.FindView(32368)] = 124;
			// Last write for 31848. Given stable results from FindView, 125 is the value a lookup
			// returns for this key.
			valuesCount [ActionDictionary.FindView(31848)] = 125;
			valuesCount [ActionDictionary.FindView(33660)] = 126;
			valuesCount [ActionDictionary.FindView(33176)] = 127;
			valuesCount [ActionDictionary.FindView(31498)] = 128;
			valuesCount [ActionDictionary.FindView(31519)] = 129;
			valuesCount [ActionDictionary.FindView(31528)] = 130;
			valuesCount [ActionDictionary.FindView(31597)] = 131;
			valuesCount [ActionDictionary.FindView(31562)] = 132;
			valuesCount [ActionDictionary.FindView(32548)] = 133;
			valuesCount [ActionDictionary.FindView(31582)] = 134;
			valuesCount [ActionDictionary.FindView(32133)] = 135;
			valuesCount [ActionDictionary.FindView(32724)] = 136;
			valuesCount [ActionDictionary.FindView(32241)] = 137;
			valuesCount [ActionDictionary.FindView(31662)] = 138;
			valuesCount [ActionDictionary.FindView(32417)] = 139;
			// Second write for 30957, the same argument used for position 13. If both calls return
			// the same string, this write replaces that entry.
			valuesCount [ActionDictionary.FindView(30957)] = 140;
			valuesCount [ActionDictionary.FindView(32641)] = 141;
			valuesCount [ActionDictionary.FindView(32090)] = 142;
			valuesCount [ActionDictionary.FindView(32567)] = 143;
			valuesCount [ActionDictionary.FindView(32484)] = 144;
			valuesCount [ActionDictionary.FindView(32618)] = 145;
			valuesCount [ActionDictionary.FindView(32697)] = 146;
			valuesCount [ActionDictionary.FindView(32047)] = 147;
			valuesCount [ActionDictionary.FindView(32438)] = 148;
			valuesCount [ActionDictionary.FindView(31829)] = 149;
			valuesCount [ActionDictionary.FindView(31800)] = 150;
			valuesCount [ActionDictionary.FindView(32159)] = 151;
			valuesCount [ActionDictionary.FindView(32394)] = 152;
			valuesCount [ActionDictionary.FindView(32295)] = 153;
			valuesCount [ActionDictionary.FindView(31942)] = 154;
			valuesCount [ActionDictionary.FindView(32514)] = 155;
			valuesCount [ActionDictionary.FindView(32469)] = 156;
			valuesCount [ActionDictionary.FindView(32591)] = 157;
			valuesCount [ActionDictionary.FindView(32011)] = 158;
			valuesCount [ActionDictionary.FindView(32798)] = 159;
			valuesCount [ActionDictionary.FindView(32743)] = 160;
			valuesCount [ActionDictionary.FindView(32756)] = 161;
			valuesCount [ActionDictionary.FindView(32822)] = 162;
			valuesCount [ActionDictionary.FindView(32779)] = 163;
			valuesCount [ActionDictionary.FindView(32811)] = 164;
			valuesCount [ActionDictionary.FindView(32236)] = 165;
			valuesCount [ActionDictionary.FindView(32835)] = 166;
			valuesCount [ActionDictionary.FindView(32907)] = 167;
			valuesCount [ActionDictionary.FindView(32852)] = 168;
			valuesCount [ActionDictionary.FindView(32865)] = 169;
			valuesCount [ActionDictionary.FindView(32888)] = 170;
			valuesCount [ActionDictionary.FindView(32975)] = 171;
			valuesCount [ActionDictionary.FindView(32920)] = 172;
			valuesCount [ActionDictionary.FindView(32933)] = 173;
			valuesCount [ActionDictionary.FindView(32956)] = 174;
			valuesCount [ActionDictionary.FindView(32462)] = 175;
			valuesCount [ActionDictionary.FindView(32988)] = 176;
			valuesCount [ActionDictionary.FindView(33056)] = 177;
			valuesCount [ActionDictionary.FindView(33001)] = 178;
			valuesCount [ActionDictionary.FindView(33014)] = 179;
			valuesCount [ActionDictionary.FindView(33069)] = 180;
			valuesCount [ActionDictionary.FindView(33037)] = 181;
			valuesCount [ActionDictionary.FindView(32680)] = 182;
			valuesCount [ActionDictionary.FindView(32277)] = 183;
			valuesCount [ActionDictionary.FindView(33150)] = 184;
			valuesCount [ActionDictionary.FindView(33095)] = 185;
			valuesCount [ActionDictionary.FindView(33108)] = 186;
			valuesCount [ActionDictionary.FindView(33131)] = 187;
			valuesCount [ActionDictionary.FindView(33163)] = 188;
			valuesCount [ActionDictionary.FindView(32503)] = 189;
			valuesCount [ActionDictionary.FindView(32373)] = 190;
			valuesCount [ActionDictionary.FindView(33263)] = 191;
			valuesCount [ActionDictionary.FindView(33208)] = 192;
			valuesCount [ActionDictionary.FindView(33221)] = 193;
			valuesCount [ActionDictionary.FindView(33287)] = 194;
			valuesCount [ActionDictionary.FindView(33244)] = 195;
			valuesCount [ActionDictionary.FindView(33276)] = 196;
			valuesCount [ActionDictionary.FindView(32320)] = 197;
			valuesCount [ActionDictionary.FindView(33300)] = 198;
			valuesCount [ActionDictionary.FindView(33372)] = 199;
			valuesCount [ActionDictionary.FindView(33317)] = 200;
			valuesCount [ActionDictionary.FindView(33330)] = 201;
			valuesCount [ActionDictionary.FindView(33353)] = 202;
			valuesCount [ActionDictionary.FindView(33440)] = 203;
			valuesCount [ActionDictionary.FindView(33385)] = 204;
			valuesCount [ActionDictionary.FindView(33398)] = 205;
			valuesCount [ActionDictionary.FindView(33421)] = 206;
			valuesCount [ActionDictionary.FindView(32673)] = 207;
			valuesCount [ActionDictionary.FindView(33453)] = 208;
			valuesCount [ActionDictionary.FindView(33521)] = 209;
			valuesCount [ActionDictionary.FindView(33466)] = 210;
			valuesCount [ActionDictionary.FindView(33479)] = 211;
			valuesCount [ActionDictionary.FindView(33534)] = 212;
			valuesCount [ActionDictionary.FindView(33502)] = 213;
			valuesCount [ActionDictionary.FindView(32535)] = 214;
			valuesCount [ActionDictionary.FindView(32355)] = 215;
			valuesCount [ActionDictionary.FindView(33615)] = 216;
			valuesCount [ActionDictionary.FindView(33560)] = 217;
			valuesCount [ActionDictionary.FindView(33573)] = 218;
			valuesCount [ActionDictionary.FindView(33596)] = 219;
			valuesCount [ActionDictionary.FindView(33628)] = 220;
			valuesCount [ActionDictionary.FindView(32580)] = 221;
			// The highest position written is 222, so every value in the map falls between 0 and
			// 222.
			valuesCount [ActionDictionary.FindView(33641)] = 222;
		}
	}
}
