/*
 * Builds a static lookup from strings to small integer positions. The single method replaces the
 * shared currentLog dictionary with a new one. It then fills it with 223 assignments, giving each
 * string returned by SelectionType.CopyPackage an index from 0 to 222 in the order the calls
 * appear. Because the field is static, the table is shared by every SolutionAttribute instance and
 * stays as built until DeployLine runs again.
 */
using System.Collections.Generic;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;

namespace MivaFen.Render.Xamarin.Android
{
	internal partial class SolutionAttribute : PackageDictionary
	{
		/// <summary>
		/// Takes no input and returns nothing: its whole effect is on currentLog. Each call drops
		/// the previous dictionary and rebuilds the full table. Any code still holding a reference
		/// to the old dictionary keeps seeing the old contents, while the field points at the fresh
		/// one. A run costs 223 CopyPackage calls and 223 hash insertions.
		/// </summary>
		private static void DeployLine ()
		{
			// No comparer is passed, so keys use the default string equality, which is ordinal and
			// case-sensitive. A lookup must therefore match the returned string exactly, character
			// for character. The dictionary is created before any write so that the indexer
			// assignments below have a live object to store into.
			currentLog = new Dictionary<string, int>();
			// Entries are written with the indexer setter rather than Add, so an equal key
			// arriving again does not throw; the later write replaces the earlier value. A null
			// key would still throw ArgumentNullException. That would stop the method partway,
			// leaving currentLog holding only the entries written before that call.
			currentLog [SelectionType.CopyPackage(30750)] = 0;
			// The value rises by one on every line, so an entry's value equals the number of
			// assignments before it. Checking that pattern is the quickest way to confirm an edit
			// left no gap or repeated value.
			currentLog [SelectionType.CopyPackage(30761)] = 1;
			currentLog [SelectionType.CopyPackage(30774)] = 2;
			currentLog [SelectionType.CopyPackage(30791)] = 3;
			currentLog [SelectionType.CopyPackage(30812)] = 4;
			currentLog [SelectionType.CopyPackage(30825)] = 5;
			currentLog [SelectionType.CopyPackage(30840)] = 6;
			currentLog [SelectionType.CopyPackage(31614)] = 7;
			currentLog [SelectionType.CopyPackage(30880)] = 8;
			currentLog [SelectionType.CopyPackage(30899)] = 9;
			currentLog [SelectionType.CopyPackage(30920)] = 10;
			currentLog [SelectionType.CopyPackage(30937)] = 11;
			currentLog [SelectionType.CopyPackage(30946)] = 12;
			currentLog [SelectionType.CopyPackage(30957)] = 13;
			currentLog [SelectionType.CopyPackage(30970)] = 14;
			currentLog [SelectionType.CopyPackage(30983)] = 15;
			currentLog [SelectionType.CopyPackage(30994)] = 16;
			currentLog [SelectionType.CopyPackage(31003)] = 17;
			currentLog [SelectionType.CopyPackage(31010)] = 18;
			currentLog [SelectionType.CopyPackage(31017)] = 19;
			currentLog [SelectionType.CopyPackage(31028)] = 20;
			currentLog [SelectionType.CopyPackage(31037)] = 21;
			currentLog [SelectionType.CopyPackage(31046)] = 22;
			currentLog [SelectionType.CopyPackage(31053)] = 23;
			currentLog [SelectionType.CopyPackage(31064)] = 24;
			currentLog [SelectionType.CopyPackage(31075)] = 25;
			currentLog [SelectionType.CopyPackage(31084)] = 26;
			currentLog [SelectionType.CopyPackage(31095)] = 27;
			currentLog [SelectionType.CopyPackage(31114)] = 28;
			currentLog [SelectionType.CopyPackage(31123)] = 29;
			currentLog [SelectionType.CopyPackage(31134)] = 30;
			currentLog [SelectionType.CopyPackage(31149)] = 31;
			currentLog [SelectionType.CopyPackage(31166)] = 32;
			currentLog [SelectionType.CopyPackage(31171)] = 33;
			currentLog [SelectionType.CopyPackage(31174)] = 34;
			currentLog [SelectionType.CopyPackage(31177)] = 35;
			currentLog [SelectionType.CopyPackage(31180)] = 36;
			currentLog [SelectionType.CopyPackage(31183)] = 37;
			currentLog [SelectionType.CopyPackage(31186)] = 38;
			currentLog [SelectionType.CopyPackage(31189)] = 39;
			// Arguments are not in ascending order here or elsewhere; the assigned number, not the
			// argument, carries the position. Moving a line keeps its entry's value unchanged,
			// except where two lines yield an equal key, because then whichever is written last
			// wins.
			currentLog [SelectionType.CopyPackage(166)] = 40;
			currentLog [SelectionType.CopyPackage(31192)] = 41;
			currentLog [SelectionType.CopyPackage(31195)] = 42;
			currentLog [SelectionType.CopyPackage(31198)] = 43;
			currentLog [SelectionType.CopyPackage(31201)] = 44;
			currentLog [SelectionType.CopyPackage(31204)] = 45;
			currentLog [SelectionType.CopyPackage(31207)] = 46;
			currentLog [SelectionType.CopyPackage(31210)] = 47;
			currentLog [SelectionType.CopyPackage(31213)] = 48;
			currentLog [SelectionType.CopyPackage(31216)] = 49;
			currentLog [SelectionType.CopyPackage(31219)] = 50;
			currentLog [SelectionType.CopyPackage(31222)] = 51;
			currentLog [SelectionType.CopyPackage(31225)] = 52;
			currentLog [SelectionType.CopyPackage(31228)] = 53;
			currentLog [SelectionType.CopyPackage(163)] = 54;
			currentLog [SelectionType.CopyPackage(31231)] = 55;
			currentLog [SelectionType.CopyPackage(30680)] = 56;
			currentLog [SelectionType.CopyPackage(31234)] = 57;
			currentLog [SelectionType.CopyPackage(31237)] = 58;
			currentLog [SelectionType.CopyPackage(31240)] = 59;
			currentLog [SelectionType.CopyPackage(31263)] = 60;
			currentLog [SelectionType.CopyPackage(31282)] = 61;
			currentLog [SelectionType.CopyPackage(31307)] = 62;
			currentLog [SelectionType.CopyPackage(31330)] = 63;
			currentLog [SelectionType.CopyPackage(32036)] = 64;
			currentLog [SelectionType.CopyPackage(31370)] = 65;
			currentLog [SelectionType.CopyPackage(31373)] = 66;
			currentLog [SelectionType.CopyPackage(30689)] = 67;
			currentLog [SelectionType.CopyPackage(31376)] = 68;
			currentLog [SelectionType.CopyPackage(31379)] = 69;
			currentLog [SelectionType.CopyPackage(31382)] = 70;
			currentLog [SelectionType.CopyPackage(31385)] = 71;
			currentLog [SelectionType.CopyPackage(30698)] = 72;
			currentLog [SelectionType.CopyPackage(31388)] = 73;
			currentLog [SelectionType.CopyPackage(31391)] = 74;
			currentLog [SelectionType.CopyPackage(31394)] = 75;
			currentLog [SelectionType.CopyPackage(30686)] = 76;
			currentLog [SelectionType.CopyPackage(30683)] = 77;
			currentLog [SelectionType.CopyPackage(31397)] = 78;
			currentLog [SelectionType.CopyPackage(31400)] = 79;
			currentLog [SelectionType.CopyPackage(31403)] = 80;
			currentLog [SelectionType.CopyPackage(31406)] = 81;
			currentLog [SelectionType.CopyPackage(31409)] = 82;
			currentLog [SelectionType.CopyPackage(31412)] = 83;
			currentLog [SelectionType.CopyPackage(31415)] = 84;
			currentLog [SelectionType.CopyPackage(31418)] = 85;
			currentLog [SelectionType.CopyPackage(30692)] = 86;
			currentLog [SelectionType.CopyPackage(31421)] = 87;
			currentLog [SelectionType.CopyPackage(31424)] = 88;
			currentLog [SelectionType.CopyPackage(30695)] = 89;
			currentLog [SelectionType.CopyPackage(31427)] = 90;
			currentLog [SelectionType.CopyPackage(31430)] = 91;
			currentLog [SelectionType.CopyPackage(31449)] = 92;
			currentLog [SelectionType.CopyPackage(31456)] = 93;
			currentLog [SelectionType.CopyPackage(31477)] = 94;
			// 31848 is passed here and again for the values 97, 109, 111, 112, 117 and 125. If
			// CopyPackage returns equal strings for equal arguments, those seven writes collapse
			// into one entry holding 125, the last value written. The dictionary then ends with
			// fewer than 223 entries, and values such as 95 are held by no key.
			currentLog [SelectionType.CopyPackage(31848)] = 95;
			currentLog [SelectionType.CopyPackage(37822)] = 96;
			currentLog [SelectionType.CopyPackage(31848)] = 97;
			currentLog [SelectionType.CopyPackage(31861)] = 98;
			currentLog [SelectionType.CopyPackage(31569)] = 99;
			currentLog [SelectionType.CopyPackage(31890)] = 100;
			currentLog [SelectionType.CopyPackage(31971)] = 101;
			currentLog [SelectionType.CopyPackage(31768)] = 102;
			currentLog [SelectionType.CopyPackage(31781)] = 103;
			currentLog [SelectionType.CopyPackage(32058)] = 104;
			currentLog [SelectionType.CopyPackage(31988)] = 105;
			currentLog [SelectionType.CopyPackage(33082)] = 106;
			currentLog [SelectionType.CopyPackage(31689)] = 107;
			currentLog [SelectionType.CopyPackage(32290)] = 108;
			currentLog [SelectionType.CopyPackage(31848)] = 109;
			currentLog [SelectionType.CopyPackage(33195)] = 110;
			currentLog [SelectionType.CopyPackage(31848)] = 111;
			// Under the same condition as above, this write replaces the 111 stored one line
			// earlier with 112. That in turn lasts only until the later writes for 117 and 125.
			currentLog [SelectionType.CopyPackage(31848)] = 112;
			currentLog [SelectionType.CopyPackage(31351)] = 113;
			currentLog [SelectionType.CopyPackage(30859)] = 114;
			currentLog [SelectionType.CopyPackage(31637)] = 115;
			currentLog [SelectionType.CopyPackage(31915)] = 116;
			currentLog [SelectionType.CopyPackage(31848)] = 117;
			currentLog [SelectionType.CopyPackage(31755)] = 118;
			currentLog [SelectionType.CopyPackage(32223)] = 119;
			currentLog [SelectionType.CopyPackage(32079)] = 120;
			currentLog [SelectionType.CopyPackage(32443)] = 121;
			currentLog [SelectionType.CopyPackage(33547)] = 122;
			currentLog [SelectionType.CopyPackage(31716)] = 123;
			currentLog [SelectionType.CopyPackage(32368)] = 124;
			currentLog [SelectionType.CopyPackage(31848)] = 125;
			currentLog [SelectionType.CopyPackage(33660)] = 126;
			currentLog [SelectionType.CopyPackage(33176)] = 127;
			currentLog [SelectionType.CopyPackage(31498)] = 128;
			currentLog [SelectionType.CopyPackage(31519)] = 129;
			currentLog [SelectionType.CopyPackage(31528)] = 130;
			currentLog [SelectionType.CopyPackage(31597)] = 131;
			currentLog [SelectionType.CopyPackage(31562)] = 132;
			currentLog [SelectionType.CopyPackage(32548)] = 133;
			currentLog [SelectionType.CopyPackage(31582)] = 134;
			currentLog [SelectionType.CopyPackage(32133)] = 135;
			currentLog [SelectionType.CopyPackage(32724)] = 136;
			currentLog [SelectionType.CopyPackage(32241)] = 137;
			currentLog [SelectionType.CopyPackage(31662)] = 138;
			currentLog [SelectionType.CopyPackage(32417)] = 139;
			// 30957 was also passed for the value 13. Under the same condition, its entry holds
			// 140 after this line, and 13 is left without a key unless another call produced a
			// string equal to it.
			currentLog [SelectionType.CopyPackage(30957)] = 140;
			currentLog [SelectionType.CopyPackage(32641)] = 141;
			currentLog [SelectionType.CopyPackage(32090)] = 142;
			currentLog [SelectionType.CopyPackage(32567)] = 143;
			currentLog [SelectionType.CopyPackage(32484)] = 144;
			currentLog [SelectionType.CopyPackage(32618)] = 145;
			currentLog [SelectionType.CopyPackage(32697)] = 146;
			currentLog [SelectionType.CopyPackage(32047)] = 147;
			currentLog [SelectionType.CopyPackage(32438)] = 148;
			currentLog [SelectionType.CopyPackage(31829)] = 149;
			currentLog [SelectionType.CopyPackage(31800)] = 150;
			currentLog [SelectionType.CopyPackage(32159)] = 151;
			currentLog [SelectionType.CopyPackage(32394)] = 152;
			currentLog [SelectionType.CopyPackage(32295)] = 153;
			currentLog [SelectionType.CopyPackage(31942)] = 154;
			currentLog [SelectionType.CopyPackage(32514)] = 155;
			currentLog [SelectionType.CopyPackage(32469)] = 156;
			currentLog [SelectionType.CopyPackage(32591)] = 157;
			currentLog [SelectionType.CopyPackage(32011)] = 158;
			currentLog [SelectionType.CopyPackage(32798)] = 159;
			currentLog [SelectionType.CopyPackage(32743)] = 160;
			currentLog [SelectionType.CopyPackage(32756)] = 161;
			currentLog [SelectionType.CopyPackage(32822)] = 162;
			currentLog [SelectionType.CopyPackage(32779)] = 163;
			currentLog [SelectionType.CopyPackage(32811)] = 164;
			currentLog [SelectionType.CopyPackage(32236)] = 165;
			currentLog [SelectionType.CopyPackage(32835)] = 166;
			currentLog [SelectionType.CopyPackage(32907)] = 167;
			currentLog [SelectionType.CopyPackage(32852)] = 168;
			currentLog [SelectionType.CopyPackage(32865)] = 169;
			currentLog [SelectionType.CopyPackage(32888)] = 170;
			currentLog [SelectionType.CopyPackage(32975)] = 171;
			currentLog [SelectionType.CopyPackage(32920)] = 172;
			currentLog [SelectionType.CopyPackage(32933)] = 173;
			currentLog [SelectionType.CopyPackage(32956)] = 174;
			currentLog [SelectionType.CopyPackage(32462)] = 175;
			currentLog [SelectionType.CopyPackage(32988)] = 176;
			currentLog [SelectionType.CopyPackage(33056)] = 177;
			currentLog [SelectionType.CopyPackage(33001)] = 178;
			currentLog [SelectionType.CopyPackage(33014)] = 179;
			currentLog [SelectionType.CopyPackage(33069)] = 180;
			currentLog [SelectionType.CopyPackage(33037)] = 181;
			currentLog [SelectionType.CopyPackage(32680)] = 182;
			currentLog [SelectionType.CopyPackage(32277)] = 183;
			currentLog [SelectionType.CopyPackage(33150)] = 184;
			currentLog [SelectionType.CopyPackage(33095)] = 185;
			currentLog [SelectionType.CopyPackage(33108)] = 186;
			currentLog [SelectionType.CopyPackage(33131)] = 187;
			currentLog [SelectionType.CopyPackage(33163)] = 188;
			currentLog [SelectionType.CopyPackage(32503)] = 189;
			currentLog [SelectionType.CopyPackage(32373)] = 190;
			currentLog [SelectionType.CopyPackage(33263)] = 191;
			currentLog [SelectionType.CopyPackage(33208)] = 192;
			currentLog [SelectionType.CopyPackage(33221)] = 193;
			currentLog [SelectionType.CopyPackage(33287)] = 194;
			currentLog [SelectionType.CopyPackage(33244)] = 195;
			currentLog [SelectionType.CopyPackage(33276)] = 196;
			currentLog [SelectionType.CopyPackage(32320)] = 197;
			currentLog [SelectionType.CopyPackage(33300)] = 198;
			currentLog [SelectionType.CopyPackage(33372)] = 199;
			currentLog [SelectionType.CopyPackage(33317)] = 200;
			currentLog [SelectionType.CopyPackage(33330)] = 201;
			currentLog [SelectionType.CopyPackage(33353)] = 202;
			currentLog [SelectionType.CopyPackage(33440)] = 203;
			currentLog [SelectionType.CopyPackage(33385)] = 204;
			currentLog [SelectionType.CopyPackage(33398)] = 205;
			currentLog [SelectionType.CopyPackage(33421)] = 206;
			currentLog [SelectionType.CopyPackage(32673)] = 207;
			currentLog [SelectionType.CopyPackage(33453)] = 208;
			currentLog [SelectionType.CopyPackage(33521)] = 209;
			currentLog [SelectionType.CopyPackage(33466)] = 210;
			currentLog [SelectionType.CopyPackage(33479)] = 211;
			currentLog [SelectionType.CopyPackage(33534)] = 212;
			currentLog [SelectionType.CopyPackage(33502)] = 213;
			currentLog [SelectionType.CopyPackage(32535)] = 214;
			currentLog [SelectionType.CopyPackage(32355)] = 215;
			currentLog [SelectionType.CopyPackage(33615)] = 216;
			currentLog [SelectionType.CopyPackage(33560)] = 217;
			currentLog [SelectionType.CopyPackage(33573)] = 218;
			currentLog [SelectionType.CopyPackage(33596)] = 219;
			currentLog [SelectionType.CopyPackage(33628)] = 220;
			currentLog [SelectionType.CopyPackage(32580)] = 221;
			// The final assignment gives 222, so stored values span 0 to 222. The values stay
			// contiguous with the order of the calls only if a newly appended entry takes 223.
			currentLog [SelectionType.CopyPackage(33641)] = 222;
		}
	}
}
