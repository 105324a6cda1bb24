/*
 * Builds the static rootCategory lookup, which maps the string returned by StreamSet.ExitXmlFile
 * for each fixed integer argument to a sequence number from 0 to 222. DeleteTeltanex throws away
 * any earlier table by allocating a new Dictionary and then assigns entries in a fixed order. The
 * number stored for a key is its position in that order, unless a later line assigns the same key
 * again. Only System.Collections.Generic is imported, for the Dictionary type.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Mono
{
	internal partial class MenuConverter : DiskStack
	{
		/// <summary>
		/// Takes no arguments and returns nothing; its only effect is to point rootCategory at a
		/// freshly filled dictionary, so any code that expects these entries has to run after this
		/// call. Every call rebuilds the same table from nothing. A reference to the previous
		/// dictionary taken before the call still sees the old object, because the field is
		/// reassigned rather than cleared.
		/// </summary>
		static void DeleteTeltanex()
		{
			// With no comparer supplied, the dictionary matches string keys by exact,
			// case-sensitive equality, so a string that differs only in case is a different key.
			// Reading a missing key through the indexer throws KeyNotFoundException, while
			// TryGetValue returns false.
			rootCategory = new Dictionary<string, int> ();
			// Every line uses the indexer setter rather than Add, so a key that is already present
			// gets its value replaced instead of raising ArgumentException. A null string from
			// ExitXmlFile would still throw ArgumentNullException and stop the fill partway. This
			// first entry maps the string for argument 29100 to 0.
			rootCategory [StreamSet.ExitXmlFile (29100)] = 0;
			rootCategory [StreamSet.ExitXmlFile (29111)] = 1;
			rootCategory [StreamSet.ExitXmlFile (29124)] = 2;
			rootCategory [StreamSet.ExitXmlFile (29141)] = 3;
			rootCategory [StreamSet.ExitXmlFile (29162)] = 4;
			rootCategory [StreamSet.ExitXmlFile (29175)] = 5;
			rootCategory [StreamSet.ExitXmlFile (29190)] = 6;
			rootCategory [StreamSet.ExitXmlFile (29991)] = 7;
			rootCategory [StreamSet.ExitXmlFile (29230)] = 8;
			rootCategory [StreamSet.ExitXmlFile (29249)] = 9;
			rootCategory [StreamSet.ExitXmlFile (29270)] = 10;
			rootCategory [StreamSet.ExitXmlFile (29287)] = 11;
			rootCategory [StreamSet.ExitXmlFile (29296)] = 12;
			// Argument 29307 appears here for 13 and again later for 140; if equal arguments give
			// equal strings, that later line overwrites this value and a lookup returns 140.
			rootCategory [StreamSet.ExitXmlFile (29307)] = 13;
			rootCategory [StreamSet.ExitXmlFile (29320)] = 14;
			rootCategory [StreamSet.ExitXmlFile (29333)] = 15;
			rootCategory [StreamSet.ExitXmlFile (29344)] = 16;
			rootCategory [StreamSet.ExitXmlFile (29353)] = 17;
			rootCategory [StreamSet.ExitXmlFile (29360)] = 18;
			rootCategory [StreamSet.ExitXmlFile (29367)] = 19;
			rootCategory [StreamSet.ExitXmlFile (29378)] = 20;
			rootCategory [StreamSet.ExitXmlFile (29387)] = 21;
			rootCategory [StreamSet.ExitXmlFile (29396)] = 22;
			rootCategory [StreamSet.ExitXmlFile (29403)] = 23;
			rootCategory [StreamSet.ExitXmlFile (29414)] = 24;
			rootCategory [StreamSet.ExitXmlFile (29425)] = 25;
			rootCategory [StreamSet.ExitXmlFile (29434)] = 26;
			rootCategory [StreamSet.ExitXmlFile (29445)] = 27;
			rootCategory [StreamSet.ExitXmlFile (29464)] = 28;
			rootCategory [StreamSet.ExitXmlFile (29473)] = 29;
			rootCategory [StreamSet.ExitXmlFile (29484)] = 30;
			rootCategory [StreamSet.ExitXmlFile (29499)] = 31;
			rootCategory [StreamSet.ExitXmlFile (29516)] = 32;
			// For values 33 through 59 the arguments rise in steps of 3, from 29521 to 29599, one
			// argument per value. The step is written out line by line in the table rather than
			// computed.
			rootCategory [StreamSet.ExitXmlFile (29521)] = 33;
			rootCategory [StreamSet.ExitXmlFile (29524)] = 34;
			rootCategory [StreamSet.ExitXmlFile (29527)] = 35;
			rootCategory [StreamSet.ExitXmlFile (29530)] = 36;
			rootCategory [StreamSet.ExitXmlFile (29533)] = 37;
			rootCategory [StreamSet.ExitXmlFile (29536)] = 38;
			rootCategory [StreamSet.ExitXmlFile (29539)] = 39;
			rootCategory [StreamSet.ExitXmlFile (29542)] = 40;
			rootCategory [StreamSet.ExitXmlFile (29545)] = 41;
			rootCategory [StreamSet.ExitXmlFile (29548)] = 42;
			rootCategory [StreamSet.ExitXmlFile (29551)] = 43;
			rootCategory [StreamSet.ExitXmlFile (29554)] = 44;
			rootCategory [StreamSet.ExitXmlFile (29557)] = 45;
			rootCategory [StreamSet.ExitXmlFile (29560)] = 46;
			rootCategory [StreamSet.ExitXmlFile (29563)] = 47;
			rootCategory [StreamSet.ExitXmlFile (29566)] = 48;
			rootCategory [StreamSet.ExitXmlFile (29569)] = 49;
			rootCategory [StreamSet.ExitXmlFile (29572)] = 50;
			rootCategory [StreamSet.ExitXmlFile (29575)] = 51;
			rootCategory [StreamSet.ExitXmlFile (29578)] = 52;
			rootCategory [StreamSet.ExitXmlFile (29581)] = 53;
			rootCategory [StreamSet.ExitXmlFile (29584)] = 54;
			rootCategory [StreamSet.ExitXmlFile (29587)] = 55;
			rootCategory [StreamSet.ExitXmlFile (29590)] = 56;
			rootCategory [StreamSet.ExitXmlFile (29593)] = 57;
			rootCategory [StreamSet.ExitXmlFile (29596)] = 58;
			rootCategory [StreamSet.ExitXmlFile (29599)] = 59;
			// After that run the arguments are no longer evenly spaced, but the stored value still
			// only counts up with line order. The size or order of the argument has no effect on
			// it.
			rootCategory [StreamSet.ExitXmlFile (29622)] = 60;
			rootCategory [StreamSet.ExitXmlFile (29641)] = 61;
			rootCategory [StreamSet.ExitXmlFile (29666)] = 62;
			rootCategory [StreamSet.ExitXmlFile (29689)] = 63;
			// Argument 30413 breaks the ascending order of the surrounding arguments; it still
			// gets 64 because only its position in the sequence decides the value.
			rootCategory [StreamSet.ExitXmlFile (30413)] = 64;
			// Values 65 through 91 use a second run of arguments that rise by 3, from 29729 to
			// 29807.
			rootCategory [StreamSet.ExitXmlFile (29729)] = 65;
			rootCategory [StreamSet.ExitXmlFile (29732)] = 66;
			rootCategory [StreamSet.ExitXmlFile (29735)] = 67;
			rootCategory [StreamSet.ExitXmlFile (29738)] = 68;
			rootCategory [StreamSet.ExitXmlFile (29741)] = 69;
			rootCategory [StreamSet.ExitXmlFile (29744)] = 70;
			rootCategory [StreamSet.ExitXmlFile (29747)] = 71;
			rootCategory [StreamSet.ExitXmlFile (29750)] = 72;
			rootCategory [StreamSet.ExitXmlFile (29753)] = 73;
			rootCategory [StreamSet.ExitXmlFile (29756)] = 74;
			rootCategory [StreamSet.ExitXmlFile (29759)] = 75;
			rootCategory [StreamSet.ExitXmlFile (29762)] = 76;
			rootCategory [StreamSet.ExitXmlFile (29765)] = 77;
			rootCategory [StreamSet.ExitXmlFile (29768)] = 78;
			rootCategory [StreamSet.ExitXmlFile (29771)] = 79;
			rootCategory [StreamSet.ExitXmlFile (29774)] = 80;
			rootCategory [StreamSet.ExitXmlFile (29777)] = 81;
			rootCategory [StreamSet.ExitXmlFile (29780)] = 82;
			rootCategory [StreamSet.ExitXmlFile (29783)] = 83;
			rootCategory [StreamSet.ExitXmlFile (29786)] = 84;
			rootCategory [StreamSet.ExitXmlFile (29789)] = 85;
			rootCategory [StreamSet.ExitXmlFile (29792)] = 86;
			rootCategory [StreamSet.ExitXmlFile (29795)] = 87;
			rootCategory [StreamSet.ExitXmlFile (29798)] = 88;
			rootCategory [StreamSet.ExitXmlFile (29801)] = 89;
			rootCategory [StreamSet.ExitXmlFile (29804)] = 90;
			rootCategory [StreamSet.ExitXmlFile (29807)] = 91;
			rootCategory [StreamSet.ExitXmlFile (29826)] = 92;
			rootCategory [StreamSet.ExitXmlFile (29833)] = 93;
			rootCategory [StreamSet.ExitXmlFile (29854)] = 94;
			// Argument 30225 is used here for 95 and again for 97, 109, 111, 112, 117 and 125. If
			// equal arguments give equal strings, each repeat replaces the value before it, so
			// once the method returns that key holds 125, from the last of those lines.
			rootCategory [StreamSet.ExitXmlFile (30225)] = 95;
			rootCategory [StreamSet.ExitXmlFile (36199)] = 96;
			// Second use of 30225; with equal strings it replaces the 95 set two lines earlier
			// with 97.
			rootCategory [StreamSet.ExitXmlFile (30225)] = 97;
			rootCategory [StreamSet.ExitXmlFile (30238)] = 98;
			rootCategory [StreamSet.ExitXmlFile (29946)] = 99;
			rootCategory [StreamSet.ExitXmlFile (30267)] = 100;
			rootCategory [StreamSet.ExitXmlFile (30348)] = 101;
			rootCategory [StreamSet.ExitXmlFile (30145)] = 102;
			rootCategory [StreamSet.ExitXmlFile (30158)] = 103;
			rootCategory [StreamSet.ExitXmlFile (30435)] = 104;
			rootCategory [StreamSet.ExitXmlFile (30365)] = 105;
			rootCategory [StreamSet.ExitXmlFile (31459)] = 106;
			rootCategory [StreamSet.ExitXmlFile (30066)] = 107;
			rootCategory [StreamSet.ExitXmlFile (30667)] = 108;
			// Third use of 30225, so with equal strings the stored value moves on to 109.
			rootCategory [StreamSet.ExitXmlFile (30225)] = 109;
			rootCategory [StreamSet.ExitXmlFile (31572)] = 110;
			// The fourth and fifth uses of 30225, here and on the next line, set 111 and then 112
			// in turn.
			rootCategory [StreamSet.ExitXmlFile (30225)] = 111;
			rootCategory [StreamSet.ExitXmlFile (30225)] = 112;
			rootCategory [StreamSet.ExitXmlFile (29710)] = 113;
			rootCategory [StreamSet.ExitXmlFile (29209)] = 114;
			rootCategory [StreamSet.ExitXmlFile (30014)] = 115;
			rootCategory [StreamSet.ExitXmlFile (30292)] = 116;
			// Sixth use of 30225, which replaces the earlier value with 117.
			rootCategory [StreamSet.ExitXmlFile (30225)] = 117;
			rootCategory [StreamSet.ExitXmlFile (30132)] = 118;
			rootCategory [StreamSet.ExitXmlFile (30600)] = 119;
			rootCategory [StreamSet.ExitXmlFile (30456)] = 120;
			rootCategory [StreamSet.ExitXmlFile (30820)] = 121;
			rootCategory [StreamSet.ExitXmlFile (31924)] = 122;
			rootCategory [StreamSet.ExitXmlFile (30093)] = 123;
			rootCategory [StreamSet.ExitXmlFile (30745)] = 124;
			// Last use of 30225; because nothing after this line assigns it again, 125 is the
			// value left for that key.
			rootCategory [StreamSet.ExitXmlFile (30225)] = 125;
			rootCategory [StreamSet.ExitXmlFile (32037)] = 126;
			rootCategory [StreamSet.ExitXmlFile (31553)] = 127;
			rootCategory [StreamSet.ExitXmlFile (29875)] = 128;
			rootCategory [StreamSet.ExitXmlFile (29896)] = 129;
			rootCategory [StreamSet.ExitXmlFile (29905)] = 130;
			rootCategory [StreamSet.ExitXmlFile (29974)] = 131;
			rootCategory [StreamSet.ExitXmlFile (29939)] = 132;
			rootCategory [StreamSet.ExitXmlFile (30925)] = 133;
			rootCategory [StreamSet.ExitXmlFile (29959)] = 134;
			rootCategory [StreamSet.ExitXmlFile (30510)] = 135;
			rootCategory [StreamSet.ExitXmlFile (31101)] = 136;
			rootCategory [StreamSet.ExitXmlFile (30618)] = 137;
			rootCategory [StreamSet.ExitXmlFile (30039)] = 138;
			rootCategory [StreamSet.ExitXmlFile (30794)] = 139;
			// Second use of 29307, first seen at value 13; coming later, this line decides the
			// stored value, 140, assuming equal arguments give equal strings.
			rootCategory [StreamSet.ExitXmlFile (29307)] = 140;
			rootCategory [StreamSet.ExitXmlFile (31018)] = 141;
			rootCategory [StreamSet.ExitXmlFile (30467)] = 142;
			rootCategory [StreamSet.ExitXmlFile (30944)] = 143;
			rootCategory [StreamSet.ExitXmlFile (30861)] = 144;
			rootCategory [StreamSet.ExitXmlFile (30995)] = 145;
			rootCategory [StreamSet.ExitXmlFile (31074)] = 146;
			rootCategory [StreamSet.ExitXmlFile (30424)] = 147;
			rootCategory [StreamSet.ExitXmlFile (30815)] = 148;
			rootCategory [StreamSet.ExitXmlFile (30206)] = 149;
			rootCategory [StreamSet.ExitXmlFile (30177)] = 150;
			rootCategory [StreamSet.ExitXmlFile (30536)] = 151;
			rootCategory [StreamSet.ExitXmlFile (30771)] = 152;
			rootCategory [StreamSet.ExitXmlFile (30672)] = 153;
			rootCategory [StreamSet.ExitXmlFile (30319)] = 154;
			rootCategory [StreamSet.ExitXmlFile (30891)] = 155;
			rootCategory [StreamSet.ExitXmlFile (30846)] = 156;
			rootCategory [StreamSet.ExitXmlFile (30968)] = 157;
			rootCategory [StreamSet.ExitXmlFile (30388)] = 158;
			rootCategory [StreamSet.ExitXmlFile (31175)] = 159;
			rootCategory [StreamSet.ExitXmlFile (31120)] = 160;
			rootCategory [StreamSet.ExitXmlFile (31133)] = 161;
			rootCategory [StreamSet.ExitXmlFile (31199)] = 162;
			rootCategory [StreamSet.ExitXmlFile (31156)] = 163;
			rootCategory [StreamSet.ExitXmlFile (31188)] = 164;
			// As in the rest of the table, neighbouring lines do not need neighbouring arguments;
			// 30613 follows 31188 and still gets the next number, 165.
			rootCategory [StreamSet.ExitXmlFile (30613)] = 165;
			rootCategory [StreamSet.ExitXmlFile (31212)] = 166;
			rootCategory [StreamSet.ExitXmlFile (31284)] = 167;
			rootCategory [StreamSet.ExitXmlFile (31229)] = 168;
			rootCategory [StreamSet.ExitXmlFile (31242)] = 169;
			rootCategory [StreamSet.ExitXmlFile (31265)] = 170;
			rootCategory [StreamSet.ExitXmlFile (31352)] = 171;
			rootCategory [StreamSet.ExitXmlFile (31297)] = 172;
			rootCategory [StreamSet.ExitXmlFile (31310)] = 173;
			rootCategory [StreamSet.ExitXmlFile (31333)] = 174;
			rootCategory [StreamSet.ExitXmlFile (30839)] = 175;
			rootCategory [StreamSet.ExitXmlFile (31365)] = 176;
			rootCategory [StreamSet.ExitXmlFile (31433)] = 177;
			rootCategory [StreamSet.ExitXmlFile (31378)] = 178;
			rootCategory [StreamSet.ExitXmlFile (31391)] = 179;
			rootCategory [StreamSet.ExitXmlFile (31446)] = 180;
			rootCategory [StreamSet.ExitXmlFile (31414)] = 181;
			rootCategory [StreamSet.ExitXmlFile (31057)] = 182;
			rootCategory [StreamSet.ExitXmlFile (30654)] = 183;
			rootCategory [StreamSet.ExitXmlFile (31527)] = 184;
			rootCategory [StreamSet.ExitXmlFile (31472)] = 185;
			rootCategory [StreamSet.ExitXmlFile (31485)] = 186;
			rootCategory [StreamSet.ExitXmlFile (31508)] = 187;
			rootCategory [StreamSet.ExitXmlFile (31540)] = 188;
			rootCategory [StreamSet.ExitXmlFile (30880)] = 189;
			rootCategory [StreamSet.ExitXmlFile (30750)] = 190;
			rootCategory [StreamSet.ExitXmlFile (31640)] = 191;
			rootCategory [StreamSet.ExitXmlFile (31585)] = 192;
			rootCategory [StreamSet.ExitXmlFile (31598)] = 193;
			rootCategory [StreamSet.ExitXmlFile (31664)] = 194;
			rootCategory [StreamSet.ExitXmlFile (31621)] = 195;
			rootCategory [StreamSet.ExitXmlFile (31653)] = 196;
			rootCategory [StreamSet.ExitXmlFile (30697)] = 197;
			rootCategory [StreamSet.ExitXmlFile (31677)] = 198;
			rootCategory [StreamSet.ExitXmlFile (31749)] = 199;
			rootCategory [StreamSet.ExitXmlFile (31694)] = 200;
			rootCategory [StreamSet.ExitXmlFile (31707)] = 201;
			rootCategory [StreamSet.ExitXmlFile (31730)] = 202;
			rootCategory [StreamSet.ExitXmlFile (31817)] = 203;
			rootCategory [StreamSet.ExitXmlFile (31762)] = 204;
			rootCategory [StreamSet.ExitXmlFile (31775)] = 205;
			rootCategory [StreamSet.ExitXmlFile (31798)] = 206;
			rootCategory [StreamSet.ExitXmlFile (31050)] = 207;
			rootCategory [StreamSet.ExitXmlFile (31830)] = 208;
			rootCategory [StreamSet.ExitXmlFile (31898)] = 209;
			rootCategory [StreamSet.ExitXmlFile (31843)] = 210;
			rootCategory [StreamSet.ExitXmlFile (31856)] = 211;
			rootCategory [StreamSet.ExitXmlFile (31911)] = 212;
			rootCategory [StreamSet.ExitXmlFile (31879)] = 213;
			rootCategory [StreamSet.ExitXmlFile (30912)] = 214;
			rootCategory [StreamSet.ExitXmlFile (30732)] = 215;
			rootCategory [StreamSet.ExitXmlFile (31992)] = 216;
			rootCategory [StreamSet.ExitXmlFile (31937)] = 217;
			rootCategory [StreamSet.ExitXmlFile (31950)] = 218;
			rootCategory [StreamSet.ExitXmlFile (31973)] = 219;
			rootCategory [StreamSet.ExitXmlFile (32005)] = 220;
			rootCategory [StreamSet.ExitXmlFile (30957)] = 221;
			// The last assignment gives 222, the highest value. Values follow line order rather
			// than counting distinct keys, so when arguments repeat the dictionary's Count ends up
			// below 223. Some numbers in the range, such as 95 when 30225 is overwritten, then
			// belong to no key.
			rootCategory [StreamSet.ExitXmlFile (32018)] = 222;
		}
	}
}
