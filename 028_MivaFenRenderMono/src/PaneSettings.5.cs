/*
 * Builds a static lookup from string keys to the integers 0 through 222 and stores it in the
 * shared PaneSettings.messageCollection field in one straight-line pass. Each key is whatever
 * VectorProvider.FreeRegistry returns for an integer id. Each value is the position of its line in
 * the sequence. Entries are written through the dictionary indexer rather than Add, so a key
 * produced more than once keeps only its last value, and the order of the lines decides the final
 * map. Code reading messageCollection sees these entries only after RegisterVector has run; before
 * that, the field keeps its earlier value.
 */
#pragma warning disable 1591
using System.Collections.Generic;


namespace MivaFen.Render.Mono
{
	internal partial class PaneSettings : BitmapInfo
	{

		/// <summary>
		/// The method is private and static, so only PaneSettings' own declarations can call it,
		/// and it works on class-level state, not on an instance. It takes no input and returns
		/// nothing; its only effect is to replace messageCollection with a freshly built map.
		/// Calling it again drops the previous dictionary object and rebuilds the contents, which
		/// match the earlier ones only if FreeRegistry gives the same strings for the same ids. An
		/// exception from FreeRegistry or from the indexer stops the pass midway and leaves the
		/// field pointing at a partly filled dictionary.
		/// </summary>
		private static void RegisterVector()
		{
			// The new dictionary is assigned to the field before any entry is added, so code that
			// reads messageCollection while this method runs would see the new, incomplete map
			// rather than the old one. String keys use the default comparer, which is ordinal and
			// case-sensitive, so two keys that differ only in letter case are separate entries.
			PaneSettings.messageCollection = new Dictionary<string, int>();
			// Each line passes an id to FreeRegistry and stores the returned string as the key.
			// The value is a literal running counter: 0 here, 1 on the next line, and so on up to
			// 222. The indexer inserts a new key or overwrites an existing one without throwing,
			// but a null key raises ArgumentNullException, so FreeRegistry must return a non-null
			// string for every id listed.
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(29100)] = 0;
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(29111)] = 1;
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(29124)] = 2;
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(29141)] = 3;
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(29162)] = 4;
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(29175)] = 5;
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(29190)] = 6;
			// Ids are not in ascending order: 29991 here sits between 29190 and 29230, and later
			// lines jump around further. Values follow line position, not the size of the id.
			// Every value is written out literally, so inserting or removing a line renumbers
			// nothing else, and a new entry needs its number chosen by hand.
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(29991)] = 7;
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(29230)] = 8;
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(29249)] = 9;
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(29270)] = 10;
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(29287)] = 11;
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(29296)] = 12;
			// Id 29307 is used again much further down with value 140. Since the indexer
			// overwrites, the value 13 set here does not survive the method, and the key for 29307
			// ends up mapped to 140.
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(29307)] = 13;
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(29320)] = 14;
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(29333)] = 15;
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(29344)] = 16;
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(29353)] = 17;
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(29360)] = 18;
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(29367)] = 19;
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(29378)] = 20;
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(29387)] = 21;
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(29396)] = 22;
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(29403)] = 23;
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(29414)] = 24;
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(29425)] = 25;
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(29434)] = 26;
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(29445)] = 27;
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(29464)] = 28;
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(29473)] = 29;
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(29484)] = 30;
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(29499)] = 31;
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(29516)] = 32;
			// From value 33 at id 29521 up to value 59 at id 29599, the ids rise in steady steps
			// of 3. The same spacing returns for values 65 through 91, ids 29729 to 29807. Outside
			// those runs, the spacing varies.
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(29521)] = 33;
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(29524)] = 34;
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(29527)] = 35;
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(29530)] = 36;
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(29533)] = 37;
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(29536)] = 38;
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(29539)] = 39;
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(29542)] = 40;
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(29545)] = 41;
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(29548)] = 42;
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(29551)] = 43;
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(29554)] = 44;
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(29557)] = 45;
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(29560)] = 46;
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(29563)] = 47;
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(29566)] = 48;
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(29569)] = 49;
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(29572)] = 50;
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(29575)] = 51;
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(29578)] = 52;
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(29581)] = 53;
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(29584)] = 54;
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(29587)] = 55;
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(29590)] = 56;
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(29593)] = 57;
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(29596)] = 58;
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(29599)] = 59;
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(29622)] = 60;
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(29641)] = 61;
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(29666)] = 62;
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(29689)] = 63;
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(30413)] = 64;
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(29729)] = 65;
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(29732)] = 66;
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(29735)] = 67;
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(29738)] = 68;
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(29741)] = 69;
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(29744)] = 70;
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(29747)] = 71;
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(29750)] = 72;
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(29753)] = 73;
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(29756)] = 74;
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(29759)] = 75;
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(29762)] = 76;
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(29765)] = 77;
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(29768)] = 78;
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(29771)] = 79;
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(29774)] = 80;
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(29777)] = 81;
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(29780)] = 82;
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(29783)] = 83;
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(29786)] = 84;
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(29789)] = 85;
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(29792)] = 86;
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(29795)] = 87;
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(29798)] = 88;
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(29801)] = 89;
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(29804)] = 90;
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(29807)] = 91;
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(29826)] = 92;
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(29833)] = 93;
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(29854)] = 94;
			// Id 30225 first appears here with value 95, but it is written six more times below,
			// with values 97, 109, 111, 112, 117 and 125. Each write replaces the previous one, so
			// once the method finishes this key maps to 125, and no lookup returns 95.
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(30225)] = 95;
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(36199)] = 96;
			// This is the second write for id 30225; the value 97 is itself replaced by the write
			// with value 109 further down.
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(30225)] = 97;
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(30238)] = 98;
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(29946)] = 99;
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(30267)] = 100;
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(30348)] = 101;
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(30145)] = 102;
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(30158)] = 103;
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(30435)] = 104;
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(30365)] = 105;
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(31459)] = 106;
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(30066)] = 107;
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(30667)] = 108;
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(30225)] = 109;
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(31572)] = 110;
			// This line and the next both write the key for 30225 again, with values 111 and 112.
			// Neither value outlasts the writes that follow.
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(30225)] = 111;
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(30225)] = 112;
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(29710)] = 113;
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(29209)] = 114;
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(30014)] = 115;
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(30292)] = 116;
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(30225)] = 117;
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(30132)] = 118;
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(30600)] = 119;
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(30456)] = 120;
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(30820)] = 121;
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(31924)] = 122;
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(30093)] = 123;
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(30745)] = 124;
			// This is the seventh and last write for id 30225, and it decides the surviving value,
			// 125. Deleting this line would leave the key mapped to 117. Moving it above any other
			// 30225 line would let that later line's value win instead.
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(30225)] = 125;
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(32037)] = 126;
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(31553)] = 127;
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(29875)] = 128;
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(29896)] = 129;
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(29905)] = 130;
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(29974)] = 131;
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(29939)] = 132;
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(30925)] = 133;
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(29959)] = 134;
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(30510)] = 135;
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(31101)] = 136;
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(30618)] = 137;
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(30039)] = 138;
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(30794)] = 139;
			// This is the second write for id 29307; it replaces the 13 set near the top, so a
			// lookup of this key after the method returns gives 140. Counting both repeated ids,
			// the values 13, 95, 97, 109, 111, 112 and 117 are assigned but none remains in the
			// finished map. The map therefore holds at most 216 keys from 223 assignments.
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(29307)] = 140;
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(31018)] = 141;
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(30467)] = 142;
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(30944)] = 143;
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(30861)] = 144;
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(30995)] = 145;
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(31074)] = 146;
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(30424)] = 147;
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(30815)] = 148;
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(30206)] = 149;
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(30177)] = 150;
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(30536)] = 151;
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(30771)] = 152;
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(30672)] = 153;
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(30319)] = 154;
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(30891)] = 155;
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(30846)] = 156;
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(30968)] = 157;
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(30388)] = 158;
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(31175)] = 159;
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(31120)] = 160;
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(31133)] = 161;
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(31199)] = 162;
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(31156)] = 163;
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(31188)] = 164;
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(30613)] = 165;
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(31212)] = 166;
			// To find which value an id ends up with, search for that id across the whole method,
			// because the last occurrence is the one that counts. The ids here are not sorted:
			// 31284 at value 167 comes before 31229 at value 168.
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(31284)] = 167;
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(31229)] = 168;
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(31242)] = 169;
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(31265)] = 170;
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(31352)] = 171;
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(31297)] = 172;
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(31310)] = 173;
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(31333)] = 174;
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(30839)] = 175;
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(31365)] = 176;
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(31433)] = 177;
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(31378)] = 178;
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(31391)] = 179;
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(31446)] = 180;
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(31414)] = 181;
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(31057)] = 182;
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(30654)] = 183;
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(31527)] = 184;
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(31472)] = 185;
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(31485)] = 186;
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(31508)] = 187;
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(31540)] = 188;
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(30880)] = 189;
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(30750)] = 190;
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(31640)] = 191;
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(31585)] = 192;
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(31598)] = 193;
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(31664)] = 194;
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(31621)] = 195;
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(31653)] = 196;
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(30697)] = 197;
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(31677)] = 198;
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(31749)] = 199;
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(31694)] = 200;
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(31707)] = 201;
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(31730)] = 202;
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(31817)] = 203;
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(31762)] = 204;
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(31775)] = 205;
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(31798)] = 206;
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(31050)] = 207;
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(31830)] = 208;
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(31898)] = 209;
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(31843)] = 210;
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(31856)] = 211;
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(31911)] = 212;
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(31879)] = 213;
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(30912)] = 214;
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(30732)] = 215;
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(31992)] = 216;
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(31937)] = 217;
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(31950)] = 218;
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(31973)] = 219;
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(32005)] = 220;
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(30957)] = 221;
			// This is the last entry, so stored values range from 0 to 222, minus the seven
			// overwritten numbers. To append an entry, add a line after this one with value 223
			// and an id whose string is not already a key. Otherwise the new line replaces an
			// existing entry instead of adding one.
			PaneSettings.messageCollection[VectorProvider.FreeRegistry(32018)] = 222;
		}
	}
}
#pragma warning restore 1591
