/*
 * Builds two static lookup tables, generator and cancelEnabled, each mapping strings to the
 * integers 0 through 222. Every key is whatever PaneStack.CloneDirectory returns for an integer
 * argument, so the tables depend on that method's results. RegisterAddin fills generator and
 * UncheckToolbox fills cancelEnabled, and each one starts from a new dictionary, so calling it
 * again replaces the whole table rather than adding to it. The two argument lists match at every
 * index except 140. A method has to run before its table is looked up.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Mono
{
	internal partial class DialogCollection : PluginResolver
	{
		/// <summary>
		/// Rebuilds generator as a string-to-index table with 223 writes whose values run 0 through
		/// 222. It writes entries with the indexer, not Add, so a key that comes up twice does not
		/// throw and the later write wins. For example, index 95 and index 97 both pass 30225. If
		/// those calls return equal strings, that key holds 97 after the second write, then 109,
		/// 111, 112 and 117, and finally 125. The finished table can therefore hold fewer than 223
		/// entries.
		/// </summary>
		static void RegisterAddin ()
		{
			// The new dictionary uses the default string comparer, so keys match only by exact,
			// case-sensitive equality. Whatever table generator held before is replaced here, not
			// cleared. The field is set before filling starts, so if a key comes back null the
			// indexer throws ArgumentNullException and the field keeps the entries written up to
			// that point.
			generator = new Dictionary<string, int> ();
			// As an example, the string returned for 29100 becomes the key for 0, so
			// generator[thatString] later yields 0. Each value is a literal, not a running
			// counter, so moving a line keeps its key's value, and a new key needs a value not
			// already used.
			generator [PaneStack.CloneDirectory (29100)] = 0;
			generator [PaneStack.CloneDirectory (29111)] = 1;
			generator [PaneStack.CloneDirectory (29124)] = 2;
			generator [PaneStack.CloneDirectory (29141)] = 3;
			generator [PaneStack.CloneDirectory (29162)] = 4;
			generator [PaneStack.CloneDirectory (29175)] = 5;
			generator [PaneStack.CloneDirectory (29190)] = 6;
			// The arguments mostly rise in this first run, but index 7 takes 29991, out of step
			// with its neighbours. The index a key gets comes from the literal on its line, not
			// from the size of the argument.
			generator [PaneStack.CloneDirectory (29991)] = 7;
			generator [PaneStack.CloneDirectory (29230)] = 8;
			generator [PaneStack.CloneDirectory (29249)] = 9;
			generator [PaneStack.CloneDirectory (29270)] = 10;
			generator [PaneStack.CloneDirectory (29287)] = 11;
			generator [PaneStack.CloneDirectory (29296)] = 12;
			generator [PaneStack.CloneDirectory (29307)] = 13;
			generator [PaneStack.CloneDirectory (29320)] = 14;
			generator [PaneStack.CloneDirectory (29333)] = 15;
			generator [PaneStack.CloneDirectory (29344)] = 16;
			generator [PaneStack.CloneDirectory (29353)] = 17;
			generator [PaneStack.CloneDirectory (29360)] = 18;
			generator [PaneStack.CloneDirectory (29367)] = 19;
			generator [PaneStack.CloneDirectory (29378)] = 20;
			generator [PaneStack.CloneDirectory (29387)] = 21;
			generator [PaneStack.CloneDirectory (29396)] = 22;
			generator [PaneStack.CloneDirectory (29403)] = 23;
			generator [PaneStack.CloneDirectory (29414)] = 24;
			generator [PaneStack.CloneDirectory (29425)] = 25;
			generator [PaneStack.CloneDirectory (29434)] = 26;
			generator [PaneStack.CloneDirectory (29445)] = 27;
			generator [PaneStack.CloneDirectory (29464)] = 28;
			generator [PaneStack.CloneDirectory (29473)] = 29;
			generator [PaneStack.CloneDirectory (29484)] = 30;
			generator [PaneStack.CloneDirectory (29499)] = 31;
			generator [PaneStack.CloneDirectory (29516)] = 32;
			// From index 33 through 59 the arguments rise by exactly 3 each time, from 29521 to
			// 29599. The gaps widen again at index 60.
			generator [PaneStack.CloneDirectory (29521)] = 33;
			generator [PaneStack.CloneDirectory (29524)] = 34;
			generator [PaneStack.CloneDirectory (29527)] = 35;
			generator [PaneStack.CloneDirectory (29530)] = 36;
			generator [PaneStack.CloneDirectory (29533)] = 37;
			generator [PaneStack.CloneDirectory (29536)] = 38;
			generator [PaneStack.CloneDirectory (29539)] = 39;
			generator [PaneStack.CloneDirectory (29542)] = 40;
			generator [PaneStack.CloneDirectory (29545)] = 41;
			generator [PaneStack.CloneDirectory (29548)] = 42;
			generator [PaneStack.CloneDirectory (29551)] = 43;
			generator [PaneStack.CloneDirectory (29554)] = 44;
			generator [PaneStack.CloneDirectory (29557)] = 45;
			generator [PaneStack.CloneDirectory (29560)] = 46;
			generator [PaneStack.CloneDirectory (29563)] = 47;
			generator [PaneStack.CloneDirectory (29566)] = 48;
			generator [PaneStack.CloneDirectory (29569)] = 49;
			generator [PaneStack.CloneDirectory (29572)] = 50;
			generator [PaneStack.CloneDirectory (29575)] = 51;
			generator [PaneStack.CloneDirectory (29578)] = 52;
			generator [PaneStack.CloneDirectory (29581)] = 53;
			generator [PaneStack.CloneDirectory (29584)] = 54;
			generator [PaneStack.CloneDirectory (29587)] = 55;
			generator [PaneStack.CloneDirectory (29590)] = 56;
			generator [PaneStack.CloneDirectory (29593)] = 57;
			generator [PaneStack.CloneDirectory (29596)] = 58;
			generator [PaneStack.CloneDirectory (29599)] = 59;
			generator [PaneStack.CloneDirectory (29622)] = 60;
			generator [PaneStack.CloneDirectory (29641)] = 61;
			generator [PaneStack.CloneDirectory (29666)] = 62;
			generator [PaneStack.CloneDirectory (29689)] = 63;
			// Index 64 takes 30413, well above the arguments around it. The step-by-3 run that
			// follows resumes at 29729.
			generator [PaneStack.CloneDirectory (30413)] = 64;
			// From index 65 through 91 the arguments again rise by 3 each time, from 29729 to
			// 29807.
			generator [PaneStack.CloneDirectory (29729)] = 65;
			generator [PaneStack.CloneDirectory (29732)] = 66;
			generator [PaneStack.CloneDirectory (29735)] = 67;
			generator [PaneStack.CloneDirectory (29738)] = 68;
			generator [PaneStack.CloneDirectory (29741)] = 69;
			generator [PaneStack.CloneDirectory (29744)] = 70;
			generator [PaneStack.CloneDirectory (29747)] = 71;
			generator [PaneStack.CloneDirectory (29750)] = 72;
			generator [PaneStack.CloneDirectory (29753)] = 73;
			generator [PaneStack.CloneDirectory (29756)] = 74;
			generator [PaneStack.CloneDirectory (29759)] = 75;
			generator [PaneStack.CloneDirectory (29762)] = 76;
			generator [PaneStack.CloneDirectory (29765)] = 77;
			generator [PaneStack.CloneDirectory (29768)] = 78;
			generator [PaneStack.CloneDirectory (29771)] = 79;
			generator [PaneStack.CloneDirectory (29774)] = 80;
			generator [PaneStack.CloneDirectory (29777)] = 81;
			generator [PaneStack.CloneDirectory (29780)] = 82;
			generator [PaneStack.CloneDirectory (29783)] = 83;
			generator [PaneStack.CloneDirectory (29786)] = 84;
			generator [PaneStack.CloneDirectory (29789)] = 85;
			generator [PaneStack.CloneDirectory (29792)] = 86;
			generator [PaneStack.CloneDirectory (29795)] = 87;
			generator [PaneStack.CloneDirectory (29798)] = 88;
			generator [PaneStack.CloneDirectory (29801)] = 89;
			generator [PaneStack.CloneDirectory (29804)] = 90;
			generator [PaneStack.CloneDirectory (29807)] = 91;
			generator [PaneStack.CloneDirectory (29826)] = 92;
			generator [PaneStack.CloneDirectory (29833)] = 93;
			generator [PaneStack.CloneDirectory (29854)] = 94;
			// 30225 is passed here for index 95 and again for indices 97, 109, 111, 112, 117 and
			// 125. Because the indexer overwrites, if those calls give the same string, the key
			// ends up with only the last value written, 125. In that case the table is six entries
			// short of 223.
			generator [PaneStack.CloneDirectory (30225)] = 95;
			// This is the only argument above 32037 in the list. It maps to 96 like any other
			// entry.
			generator [PaneStack.CloneDirectory (36199)] = 96;
			generator [PaneStack.CloneDirectory (30225)] = 97;
			generator [PaneStack.CloneDirectory (30238)] = 98;
			generator [PaneStack.CloneDirectory (29946)] = 99;
			generator [PaneStack.CloneDirectory (30267)] = 100;
			generator [PaneStack.CloneDirectory (30348)] = 101;
			generator [PaneStack.CloneDirectory (30145)] = 102;
			generator [PaneStack.CloneDirectory (30158)] = 103;
			generator [PaneStack.CloneDirectory (30435)] = 104;
			generator [PaneStack.CloneDirectory (30365)] = 105;
			// From about this point on, the arguments jump back and forth with no ascending order.
			// To find a key's value, locate the line that passes its argument; position in the
			// list says nothing about the argument.
			generator [PaneStack.CloneDirectory (31459)] = 106;
			generator [PaneStack.CloneDirectory (30066)] = 107;
			generator [PaneStack.CloneDirectory (30667)] = 108;
			generator [PaneStack.CloneDirectory (30225)] = 109;
			generator [PaneStack.CloneDirectory (31572)] = 110;
			generator [PaneStack.CloneDirectory (30225)] = 111;
			// Another repeat of 30225. If the strings are equal, this write moves that key from
			// 109 to 111, and the next line moves it to 112.
			generator [PaneStack.CloneDirectory (30225)] = 112;
			generator [PaneStack.CloneDirectory (29710)] = 113;
			generator [PaneStack.CloneDirectory (29209)] = 114;
			generator [PaneStack.CloneDirectory (30014)] = 115;
			generator [PaneStack.CloneDirectory (30292)] = 116;
			// Seventh use of 30225 so far. If the strings match, the key moves from 112 to 117
			// here, and only the write for 125 comes after it.
			generator [PaneStack.CloneDirectory (30225)] = 117;
			generator [PaneStack.CloneDirectory (30132)] = 118;
			generator [PaneStack.CloneDirectory (30600)] = 119;
			generator [PaneStack.CloneDirectory (30456)] = 120;
			generator [PaneStack.CloneDirectory (30820)] = 121;
			generator [PaneStack.CloneDirectory (31924)] = 122;
			generator [PaneStack.CloneDirectory (30093)] = 123;
			generator [PaneStack.CloneDirectory (30745)] = 124;
			generator [PaneStack.CloneDirectory (30225)] = 125;
			generator [PaneStack.CloneDirectory (32037)] = 126;
			generator [PaneStack.CloneDirectory (31553)] = 127;
			generator [PaneStack.CloneDirectory (29875)] = 128;
			generator [PaneStack.CloneDirectory (29896)] = 129;
			generator [PaneStack.CloneDirectory (29905)] = 130;
			generator [PaneStack.CloneDirectory (29974)] = 131;
			generator [PaneStack.CloneDirectory (29939)] = 132;
			generator [PaneStack.CloneDirectory (30925)] = 133;
			generator [PaneStack.CloneDirectory (29959)] = 134;
			generator [PaneStack.CloneDirectory (30510)] = 135;
			generator [PaneStack.CloneDirectory (31101)] = 136;
			generator [PaneStack.CloneDirectory (30618)] = 137;
			generator [PaneStack.CloneDirectory (30039)] = 138;
			generator [PaneStack.CloneDirectory (30794)] = 139;
			// Index 140 here comes from 31039. The matching line in UncheckToolbox passes 29307
			// instead, so the two tables can disagree on which key maps to 140.
			generator [PaneStack.CloneDirectory (31039)] = 140;
			generator [PaneStack.CloneDirectory (31018)] = 141;
			generator [PaneStack.CloneDirectory (30467)] = 142;
			generator [PaneStack.CloneDirectory (30944)] = 143;
			generator [PaneStack.CloneDirectory (30861)] = 144;
			generator [PaneStack.CloneDirectory (30995)] = 145;
			generator [PaneStack.CloneDirectory (31074)] = 146;
			generator [PaneStack.CloneDirectory (30424)] = 147;
			generator [PaneStack.CloneDirectory (30815)] = 148;
			generator [PaneStack.CloneDirectory (30206)] = 149;
			generator [PaneStack.CloneDirectory (30177)] = 150;
			generator [PaneStack.CloneDirectory (30536)] = 151;
			generator [PaneStack.CloneDirectory (30771)] = 152;
			generator [PaneStack.CloneDirectory (30672)] = 153;
			generator [PaneStack.CloneDirectory (30319)] = 154;
			generator [PaneStack.CloneDirectory (30891)] = 155;
			generator [PaneStack.CloneDirectory (30846)] = 156;
			generator [PaneStack.CloneDirectory (30968)] = 157;
			generator [PaneStack.CloneDirectory (30388)] = 158;
			// Entries from here to the end each pass an argument that appears only once in this
			// method. Each of those keys keeps the exact value on its line, unless CloneDirectory
			// happens to return the same string for two different arguments.
			generator [PaneStack.CloneDirectory (31175)] = 159;
			generator [PaneStack.CloneDirectory (31120)] = 160;
			generator [PaneStack.CloneDirectory (31133)] = 161;
			generator [PaneStack.CloneDirectory (31199)] = 162;
			generator [PaneStack.CloneDirectory (31156)] = 163;
			generator [PaneStack.CloneDirectory (31188)] = 164;
			generator [PaneStack.CloneDirectory (30613)] = 165;
			generator [PaneStack.CloneDirectory (31212)] = 166;
			generator [PaneStack.CloneDirectory (31284)] = 167;
			generator [PaneStack.CloneDirectory (31229)] = 168;
			generator [PaneStack.CloneDirectory (31242)] = 169;
			generator [PaneStack.CloneDirectory (31265)] = 170;
			generator [PaneStack.CloneDirectory (31352)] = 171;
			generator [PaneStack.CloneDirectory (31297)] = 172;
			generator [PaneStack.CloneDirectory (31310)] = 173;
			generator [PaneStack.CloneDirectory (31333)] = 174;
			generator [PaneStack.CloneDirectory (30839)] = 175;
			generator [PaneStack.CloneDirectory (31365)] = 176;
			generator [PaneStack.CloneDirectory (31433)] = 177;
			generator [PaneStack.CloneDirectory (31378)] = 178;
			generator [PaneStack.CloneDirectory (31391)] = 179;
			generator [PaneStack.CloneDirectory (31446)] = 180;
			generator [PaneStack.CloneDirectory (31414)] = 181;
			generator [PaneStack.CloneDirectory (31057)] = 182;
			generator [PaneStack.CloneDirectory (30654)] = 183;
			generator [PaneStack.CloneDirectory (31527)] = 184;
			generator [PaneStack.CloneDirectory (31472)] = 185;
			generator [PaneStack.CloneDirectory (31485)] = 186;
			generator [PaneStack.CloneDirectory (31508)] = 187;
			generator [PaneStack.CloneDirectory (31540)] = 188;
			generator [PaneStack.CloneDirectory (30880)] = 189;
			generator [PaneStack.CloneDirectory (30750)] = 190;
			// Values keep rising by one per line through the last entry. The literal values here
			// still have no gaps, even where the arguments jump around.
			generator [PaneStack.CloneDirectory (31640)] = 191;
			generator [PaneStack.CloneDirectory (31585)] = 192;
			generator [PaneStack.CloneDirectory (31598)] = 193;
			generator [PaneStack.CloneDirectory (31664)] = 194;
			generator [PaneStack.CloneDirectory (31621)] = 195;
			generator [PaneStack.CloneDirectory (31653)] = 196;
			generator [PaneStack.CloneDirectory (30697)] = 197;
			generator [PaneStack.CloneDirectory (31677)] = 198;
			generator [PaneStack.CloneDirectory (31749)] = 199;
			generator [PaneStack.CloneDirectory (31694)] = 200;
			generator [PaneStack.CloneDirectory (31707)] = 201;
			generator [PaneStack.CloneDirectory (31730)] = 202;
			generator [PaneStack.CloneDirectory (31817)] = 203;
			generator [PaneStack.CloneDirectory (31762)] = 204;
			generator [PaneStack.CloneDirectory (31775)] = 205;
			generator [PaneStack.CloneDirectory (31798)] = 206;
			generator [PaneStack.CloneDirectory (31050)] = 207;
			generator [PaneStack.CloneDirectory (31830)] = 208;
			generator [PaneStack.CloneDirectory (31898)] = 209;
			generator [PaneStack.CloneDirectory (31843)] = 210;
			generator [PaneStack.CloneDirectory (31856)] = 211;
			generator [PaneStack.CloneDirectory (31911)] = 212;
			generator [PaneStack.CloneDirectory (31879)] = 213;
			generator [PaneStack.CloneDirectory (30912)] = 214;
			generator [PaneStack.CloneDirectory (30732)] = 215;
			generator [PaneStack.CloneDirectory (31992)] = 216;
			generator [PaneStack.CloneDirectory (31937)] = 217;
			generator [PaneStack.CloneDirectory (31950)] = 218;
			generator [PaneStack.CloneDirectory (31973)] = 219;
			generator [PaneStack.CloneDirectory (32005)] = 220;
			generator [PaneStack.CloneDirectory (30957)] = 221;
			// This is the last entry, so the values cover 0 through 222 with none skipped. The
			// dictionary's Count is at most 223, fewer if any keys coincide.
			generator [PaneStack.CloneDirectory (32018)] = 222;
		}

		/// <summary>
		/// Rebuilds cancelEnabled the same way RegisterAddin builds generator: a new
		/// Dictionary&lt;string, int&gt; and 223 indexer writes with values 0 through 222, where a
		/// later write replaces an earlier one for a repeated key. Its arguments match
		/// RegisterAddin's at every index except 140. So for most keys both tables return the same
		/// value, but the keys tied to indices 13 and 140 can differ between them.
		/// </summary>
		static void UncheckToolbox ()
		{
			// As with generator, this replaces any earlier table instead of clearing it. The field
			// is set before any entry is written, so a null key stops the method with
			// ArgumentNullException and leaves a partly filled table behind.
			cancelEnabled = new Dictionary<string, int> ();
			// As an example, the string for 29100 maps to 0 here just as it does in generator.
			// Both tables give the same answer for this key.
			cancelEnabled [PaneStack.CloneDirectory (29100)] = 0;
			cancelEnabled [PaneStack.CloneDirectory (29111)] = 1;
			cancelEnabled [PaneStack.CloneDirectory (29124)] = 2;
			cancelEnabled [PaneStack.CloneDirectory (29141)] = 3;
			cancelEnabled [PaneStack.CloneDirectory (29162)] = 4;
			cancelEnabled [PaneStack.CloneDirectory (29175)] = 5;
			cancelEnabled [PaneStack.CloneDirectory (29190)] = 6;
			cancelEnabled [PaneStack.CloneDirectory (29991)] = 7;
			cancelEnabled [PaneStack.CloneDirectory (29230)] = 8;
			cancelEnabled [PaneStack.CloneDirectory (29249)] = 9;
			cancelEnabled [PaneStack.CloneDirectory (29270)] = 10;
			cancelEnabled [PaneStack.CloneDirectory (29287)] = 11;
			cancelEnabled [PaneStack.CloneDirectory (29296)] = 12;
			cancelEnabled [PaneStack.CloneDirectory (29307)] = 13;
			cancelEnabled [PaneStack.CloneDirectory (29320)] = 14;
			cancelEnabled [PaneStack.CloneDirectory (29333)] = 15;
			cancelEnabled [PaneStack.CloneDirectory (29344)] = 16;
			cancelEnabled [PaneStack.CloneDirectory (29353)] = 17;
			cancelEnabled [PaneStack.CloneDirectory (29360)] = 18;
			cancelEnabled [PaneStack.CloneDirectory (29367)] = 19;
			cancelEnabled [PaneStack.CloneDirectory (29378)] = 20;
			cancelEnabled [PaneStack.CloneDirectory (29387)] = 21;
			cancelEnabled [PaneStack.CloneDirectory (29396)] = 22;
			cancelEnabled [PaneStack.CloneDirectory (29403)] = 23;
			cancelEnabled [PaneStack.CloneDirectory (29414)] = 24;
			cancelEnabled [PaneStack.CloneDirectory (29425)] = 25;
			cancelEnabled [PaneStack.CloneDirectory (29434)] = 26;
			cancelEnabled [PaneStack.CloneDirectory (29445)] = 27;
			cancelEnabled [PaneStack.CloneDirectory (29464)] = 28;
			cancelEnabled [PaneStack.CloneDirectory (29473)] = 29;
			cancelEnabled [PaneStack.CloneDirectory (29484)] = 30;
			cancelEnabled [PaneStack.CloneDirectory (29499)] = 31;
			// Indices 33 through 59 again use arguments that rise by 3, from 29521 to 29599, the
			// same as in generator.
			cancelEnabled [PaneStack.CloneDirectory (29516)] = 32;
			cancelEnabled [PaneStack.CloneDirectory (29521)] = 33;
			cancelEnabled [PaneStack.CloneDirectory (29524)] = 34;
			cancelEnabled [PaneStack.CloneDirectory (29527)] = 35;
			cancelEnabled [PaneStack.CloneDirectory (29530)] = 36;
			cancelEnabled [PaneStack.CloneDirectory (29533)] = 37;
			cancelEnabled [PaneStack.CloneDirectory (29536)] = 38;
			cancelEnabled [PaneStack.CloneDirectory (29539)] = 39;
			cancelEnabled [PaneStack.CloneDirectory (29542)] = 40;
			cancelEnabled [PaneStack.CloneDirectory (29545)] = 41;
			cancelEnabled [PaneStack.CloneDirectory (29548)] = 42;
			cancelEnabled [PaneStack.CloneDirectory (29551)] = 43;
			cancelEnabled [PaneStack.CloneDirectory (29554)] = 44;
			cancelEnabled [PaneStack.CloneDirectory (29557)] = 45;
			cancelEnabled [PaneStack.CloneDirectory (29560)] = 46;
			cancelEnabled [PaneStack.CloneDirectory (29563)] = 47;
			cancelEnabled [PaneStack.CloneDirectory (29566)] = 48;
			cancelEnabled [PaneStack.CloneDirectory (29569)] = 49;
			cancelEnabled [PaneStack.CloneDirectory (29572)] = 50;
			cancelEnabled [PaneStack.CloneDirectory (29575)] = 51;
			cancelEnabled [PaneStack.CloneDirectory (29578)] = 52;
			cancelEnabled [PaneStack.CloneDirectory (29581)] = 53;
			cancelEnabled [PaneStack.CloneDirectory (29584)] = 54;
			cancelEnabled [PaneStack.CloneDirectory (29587)] = 55;
			cancelEnabled [PaneStack.CloneDirectory (29590)] = 56;
			cancelEnabled [PaneStack.CloneDirectory (29593)] = 57;
			cancelEnabled [PaneStack.CloneDirectory (29596)] = 58;
			cancelEnabled [PaneStack.CloneDirectory (29599)] = 59;
			cancelEnabled [PaneStack.CloneDirectory (29622)] = 60;
			cancelEnabled [PaneStack.CloneDirectory (29641)] = 61;
			cancelEnabled [PaneStack.CloneDirectory (29666)] = 62;
			cancelEnabled [PaneStack.CloneDirectory (29689)] = 63;
			cancelEnabled [PaneStack.CloneDirectory (30413)] = 64;
			// Indices 65 through 91 rise by 3 from 29729 to 29807, matching generator line for
			// line.
			cancelEnabled [PaneStack.CloneDirectory (29729)] = 65;
			cancelEnabled [PaneStack.CloneDirectory (29732)] = 66;
			cancelEnabled [PaneStack.CloneDirectory (29735)] = 67;
			cancelEnabled [PaneStack.CloneDirectory (29738)] = 68;
			cancelEnabled [PaneStack.CloneDirectory (29741)] = 69;
			cancelEnabled [PaneStack.CloneDirectory (29744)] = 70;
			cancelEnabled [PaneStack.CloneDirectory (29747)] = 71;
			cancelEnabled [PaneStack.CloneDirectory (29750)] = 72;
			cancelEnabled [PaneStack.CloneDirectory (29753)] = 73;
			cancelEnabled [PaneStack.CloneDirectory (29756)] = 74;
			cancelEnabled [PaneStack.CloneDirectory (29759)] = 75;
			cancelEnabled [PaneStack.CloneDirectory (29762)] = 76;
			cancelEnabled [PaneStack.CloneDirectory (29765)] = 77;
			cancelEnabled [PaneStack.CloneDirectory (29768)] = 78;
			cancelEnabled [PaneStack.CloneDirectory (29771)] = 79;
			cancelEnabled [PaneStack.CloneDirectory (29774)] = 80;
			cancelEnabled [PaneStack.CloneDirectory (29777)] = 81;
			cancelEnabled [PaneStack.CloneDirectory (29780)] = 82;
			cancelEnabled [PaneStack.CloneDirectory (29783)] = 83;
			cancelEnabled [PaneStack.CloneDirectory (29786)] = 84;
			cancelEnabled [PaneStack.CloneDirectory (29789)] = 85;
			cancelEnabled [PaneStack.CloneDirectory (29792)] = 86;
			cancelEnabled [PaneStack.CloneDirectory (29795)] = 87;
			cancelEnabled [PaneStack.CloneDirectory (29798)] = 88;
			cancelEnabled [PaneStack.CloneDirectory (29801)] = 89;
			cancelEnabled [PaneStack.CloneDirectory (29804)] = 90;
			cancelEnabled [PaneStack.CloneDirectory (29807)] = 91;
			cancelEnabled [PaneStack.CloneDirectory (29826)] = 92;
			cancelEnabled [PaneStack.CloneDirectory (29833)] = 93;
			cancelEnabled [PaneStack.CloneDirectory (29854)] = 94;
			// 30225 repeats here and again for indices 97, 109, 111, 112, 117 and 125. If those
			// calls return equal strings, the key keeps only 125, the last value written.
			cancelEnabled [PaneStack.CloneDirectory (30225)] = 95;
			cancelEnabled [PaneStack.CloneDirectory (36199)] = 96;
			cancelEnabled [PaneStack.CloneDirectory (30225)] = 97;
			cancelEnabled [PaneStack.CloneDirectory (30238)] = 98;
			cancelEnabled [PaneStack.CloneDirectory (29946)] = 99;
			cancelEnabled [PaneStack.CloneDirectory (30267)] = 100;
			cancelEnabled [PaneStack.CloneDirectory (30348)] = 101;
			cancelEnabled [PaneStack.CloneDirectory (30145)] = 102;
			cancelEnabled [PaneStack.CloneDirectory (30158)] = 103;
			cancelEnabled [PaneStack.CloneDirectory (30435)] = 104;
			cancelEnabled [PaneStack.CloneDirectory (30365)] = 105;
			cancelEnabled [PaneStack.CloneDirectory (31459)] = 106;
			cancelEnabled [PaneStack.CloneDirectory (30066)] = 107;
			cancelEnabled [PaneStack.CloneDirectory (30667)] = 108;
			// Another write with 30225. If the strings match, it replaces the value 97 written
			// earlier with 109.
			cancelEnabled [PaneStack.CloneDirectory (30225)] = 109;
			cancelEnabled [PaneStack.CloneDirectory (31572)] = 110;
			cancelEnabled [PaneStack.CloneDirectory (30225)] = 111;
			cancelEnabled [PaneStack.CloneDirectory (30225)] = 112;
			cancelEnabled [PaneStack.CloneDirectory (29710)] = 113;
			cancelEnabled [PaneStack.CloneDirectory (29209)] = 114;
			cancelEnabled [PaneStack.CloneDirectory (30014)] = 115;
			cancelEnabled [PaneStack.CloneDirectory (30292)] = 116;
			cancelEnabled [PaneStack.CloneDirectory (30225)] = 117;
			cancelEnabled [PaneStack.CloneDirectory (30132)] = 118;
			cancelEnabled [PaneStack.CloneDirectory (30600)] = 119;
			cancelEnabled [PaneStack.CloneDirectory (30456)] = 120;
			cancelEnabled [PaneStack.CloneDirectory (30820)] = 121;
			cancelEnabled [PaneStack.CloneDirectory (31924)] = 122;
			cancelEnabled [PaneStack.CloneDirectory (30093)] = 123;
			cancelEnabled [PaneStack.CloneDirectory (30745)] = 124;
			// Last write with 30225. If the strings match, that key's final value in this table is
			// 125.
			cancelEnabled [PaneStack.CloneDirectory (30225)] = 125;
			cancelEnabled [PaneStack.CloneDirectory (32037)] = 126;
			cancelEnabled [PaneStack.CloneDirectory (31553)] = 127;
			cancelEnabled [PaneStack.CloneDirectory (29875)] = 128;
			cancelEnabled [PaneStack.CloneDirectory (29896)] = 129;
			cancelEnabled [PaneStack.CloneDirectory (29905)] = 130;
			cancelEnabled [PaneStack.CloneDirectory (29974)] = 131;
			cancelEnabled [PaneStack.CloneDirectory (29939)] = 132;
			cancelEnabled [PaneStack.CloneDirectory (30925)] = 133;
			cancelEnabled [PaneStack.CloneDirectory (29959)] = 134;
			cancelEnabled [PaneStack.CloneDirectory (30510)] = 135;
			cancelEnabled [PaneStack.CloneDirectory (31101)] = 136;
			cancelEnabled [PaneStack.CloneDirectory (30618)] = 137;
			cancelEnabled [PaneStack.CloneDirectory (30039)] = 138;
			cancelEnabled [PaneStack.CloneDirectory (30794)] = 139;
			// Index 140 passes 29307, the argument already used for index 13. If both calls give
			// the same string, this write changes that key from 13 to 140. The string
			// RegisterAddin gets from 31039 for index 140 is then absent here, so indexing
			// cancelEnabled with it throws KeyNotFoundException, while TryGetValue returns false.
			cancelEnabled [PaneStack.CloneDirectory (29307)] = 140;
			// From here on the arguments match generator's again, so later keys get the same
			// values in both tables.
			cancelEnabled [PaneStack.CloneDirectory (31018)] = 141;
			cancelEnabled [PaneStack.CloneDirectory (30467)] = 142;
			cancelEnabled [PaneStack.CloneDirectory (30944)] = 143;
			cancelEnabled [PaneStack.CloneDirectory (30861)] = 144;
			cancelEnabled [PaneStack.CloneDirectory (30995)] = 145;
			cancelEnabled [PaneStack.CloneDirectory (31074)] = 146;
			cancelEnabled [PaneStack.CloneDirectory (30424)] = 147;
			cancelEnabled [PaneStack.CloneDirectory (30815)] = 148;
			cancelEnabled [PaneStack.CloneDirectory (30206)] = 149;
			cancelEnabled [PaneStack.CloneDirectory (30177)] = 150;
			cancelEnabled [PaneStack.CloneDirectory (30536)] = 151;
			cancelEnabled [PaneStack.CloneDirectory (30771)] = 152;
			cancelEnabled [PaneStack.CloneDirectory (30672)] = 153;
			cancelEnabled [PaneStack.CloneDirectory (30319)] = 154;
			cancelEnabled [PaneStack.CloneDirectory (30891)] = 155;
			cancelEnabled [PaneStack.CloneDirectory (30846)] = 156;
			cancelEnabled [PaneStack.CloneDirectory (30968)] = 157;
			cancelEnabled [PaneStack.CloneDirectory (30388)] = 158;
			cancelEnabled [PaneStack.CloneDirectory (31175)] = 159;
			cancelEnabled [PaneStack.CloneDirectory (31120)] = 160;
			cancelEnabled [PaneStack.CloneDirectory (31133)] = 161;
			cancelEnabled [PaneStack.CloneDirectory (31199)] = 162;
			cancelEnabled [PaneStack.CloneDirectory (31156)] = 163;
			cancelEnabled [PaneStack.CloneDirectory (31188)] = 164;
			cancelEnabled [PaneStack.CloneDirectory (30613)] = 165;
			cancelEnabled [PaneStack.CloneDirectory (31212)] = 166;
			cancelEnabled [PaneStack.CloneDirectory (31284)] = 167;
			cancelEnabled [PaneStack.CloneDirectory (31229)] = 168;
			cancelEnabled [PaneStack.CloneDirectory (31242)] = 169;
			cancelEnabled [PaneStack.CloneDirectory (31265)] = 170;
			cancelEnabled [PaneStack.CloneDirectory (31352)] = 171;
			cancelEnabled [PaneStack.CloneDirectory (31297)] = 172;
			cancelEnabled [PaneStack.CloneDirectory (31310)] = 173;
			cancelEnabled [PaneStack.CloneDirectory (31333)] = 174;
			cancelEnabled [PaneStack.CloneDirectory (30839)] = 175;
			// Like generator, the arguments here follow no ascending order. Each key's value is
			// just the literal on its line.
			cancelEnabled [PaneStack.CloneDirectory (31365)] = 176;
			cancelEnabled [PaneStack.CloneDirectory (31433)] = 177;
			cancelEnabled [PaneStack.CloneDirectory (31378)] = 178;
			cancelEnabled [PaneStack.CloneDirectory (31391)] = 179;
			cancelEnabled [PaneStack.CloneDirectory (31446)] = 180;
			cancelEnabled [PaneStack.CloneDirectory (31414)] = 181;
			cancelEnabled [PaneStack.CloneDirectory (31057)] = 182;
			cancelEnabled [PaneStack.CloneDirectory (30654)] = 183;
			cancelEnabled [PaneStack.CloneDirectory (31527)] = 184;
			cancelEnabled [PaneStack.CloneDirectory (31472)] = 185;
			cancelEnabled [PaneStack.CloneDirectory (31485)] = 186;
			cancelEnabled [PaneStack.CloneDirectory (31508)] = 187;
			cancelEnabled [PaneStack.CloneDirectory (31540)] = 188;
			cancelEnabled [PaneStack.CloneDirectory (30880)] = 189;
			cancelEnabled [PaneStack.CloneDirectory (30750)] = 190;
			cancelEnabled [PaneStack.CloneDirectory (31640)] = 191;
			cancelEnabled [PaneStack.CloneDirectory (31585)] = 192;
			cancelEnabled [PaneStack.CloneDirectory (31598)] = 193;
			cancelEnabled [PaneStack.CloneDirectory (31664)] = 194;
			cancelEnabled [PaneStack.CloneDirectory (31621)] = 195;
			cancelEnabled [PaneStack.CloneDirectory (31653)] = 196;
			cancelEnabled [PaneStack.CloneDirectory (30697)] = 197;
			cancelEnabled [PaneStack.CloneDirectory (31677)] = 198;
			cancelEnabled [PaneStack.CloneDirectory (31749)] = 199;
			cancelEnabled [PaneStack.CloneDirectory (31694)] = 200;
			cancelEnabled [PaneStack.CloneDirectory (31707)] = 201;
			cancelEnabled [PaneStack.CloneDirectory (31730)] = 202;
			cancelEnabled [PaneStack.CloneDirectory (31817)] = 203;
			cancelEnabled [PaneStack.CloneDirectory (31762)] = 204;
			cancelEnabled [PaneStack.CloneDirectory (31775)] = 205;
			cancelEnabled [PaneStack.CloneDirectory (31798)] = 206;
			// Index 207 takes 31050, which lies between the arguments used around index 140. As
			// everywhere else, only the literal on the line sets the value.
			cancelEnabled [PaneStack.CloneDirectory (31050)] = 207;
			cancelEnabled [PaneStack.CloneDirectory (31830)] = 208;
			cancelEnabled [PaneStack.CloneDirectory (31898)] = 209;
			cancelEnabled [PaneStack.CloneDirectory (31843)] = 210;
			cancelEnabled [PaneStack.CloneDirectory (31856)] = 211;
			cancelEnabled [PaneStack.CloneDirectory (31911)] = 212;
			cancelEnabled [PaneStack.CloneDirectory (31879)] = 213;
			cancelEnabled [PaneStack.CloneDirectory (30912)] = 214;
			cancelEnabled [PaneStack.CloneDirectory (30732)] = 215;
			cancelEnabled [PaneStack.CloneDirectory (31992)] = 216;
			cancelEnabled [PaneStack.CloneDirectory (31937)] = 217;
			cancelEnabled [PaneStack.CloneDirectory (31950)] = 218;
			cancelEnabled [PaneStack.CloneDirectory (31973)] = 219;
			cancelEnabled [PaneStack.CloneDirectory (32005)] = 220;
			cancelEnabled [PaneStack.CloneDirectory (30957)] = 221;
			// Final entry, 222, the same as in generator. The table holds at most 223 keys, fewer
			// if any arguments yield equal strings.
			cancelEnabled [PaneStack.CloneDirectory (32018)] = 222;
		}
	}
}
