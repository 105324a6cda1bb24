/*
 * Builds two string-to-index lookup maps and sets two numeric members whenever an instance is
 * created. DeployNode and BuildStore each replace a static Dictionary<string, int> with a new one.
 * Each method passes a fixed sequence of numbers to ViewEditor.EditServer, stores the returned
 * string as a key, and stores that line's position in the sequence, 0 through 222, as the value.
 * Both methods pass the same arguments in the same order, so wrapperSet and childUserData hold the
 * same pairs as long as EditServer returns the same string for the same number. Neither method
 * reads the other's map, so they can run in either order. Each map is complete only after its own
 * method has returned.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.Android
{
    internal partial class ConditionInfo : ToolboxLoader
	{
        /// <summary>
        /// Takes no arguments and only assigns two members. The static dictionaries filled by
        /// DeployNode and BuildStore are not touched by construction, so creating an instance does
        /// not build or reset either map.
        /// </summary>
        internal ConditionInfo()
        {
			// ToolboxLoader's parameterless constructor runs before this body. The 2048 stored
			// here therefore replaces whatever value nextCancel held once base construction
			// finished.
			nextCancel = 2048;
			// The same ordering applies to ListMethod. The 256 is set after the base constructor
			// has finished and before the caller receives the new object.
			ListMethod = 256;
		}

		/// <summary>
		/// Rebuilds wrapperSet from scratch. It has no input and no return value, so its only
		/// effect is the new dictionary left in the static field. Every assignment below calls
		/// ViewEditor.EditServer once with a fixed number, so a single run makes 223 calls. The map
		/// costs that many calls each time this method runs.
		/// </summary>
		private static void DeployNode()
		{
			// The field points at the new empty dictionary before any entry is added. Code that
			// reads wrapperSet while this method is still running sees only the entries added so
			// far. The earlier dictionary object is replaced, not cleared, so any reference taken
			// from it keeps the old contents. No comparer is passed, so keys match by ordinal,
			// case-sensitive string equality.
			wrapperSet = new Dictionary<string, int>();
			// Values follow the order of the lines: 0 here, rising by one per line to 222 at the
			// end. The indexer adds a new key or overwrites the value of a key already present,
			// and it does not throw on a repeated key. For any key, the last line that sets it
			// decides what a lookup returns.
			wrapperSet[ViewEditor.EditServer(30673)] = 0;
			wrapperSet[ViewEditor.EditServer(30684)] = 1;
			wrapperSet[ViewEditor.EditServer(30697)] = 2;
			wrapperSet[ViewEditor.EditServer(30714)] = 3;
			wrapperSet[ViewEditor.EditServer(30735)] = 4;
			wrapperSet[ViewEditor.EditServer(30748)] = 5;
			wrapperSet[ViewEditor.EditServer(30763)] = 6;
			wrapperSet[ViewEditor.EditServer(31558)] = 7;
			wrapperSet[ViewEditor.EditServer(30803)] = 8;
			wrapperSet[ViewEditor.EditServer(30822)] = 9;
			wrapperSet[ViewEditor.EditServer(30843)] = 10;
			wrapperSet[ViewEditor.EditServer(30860)] = 11;
			wrapperSet[ViewEditor.EditServer(30869)] = 12;
			wrapperSet[ViewEditor.EditServer(30880)] = 13;
			wrapperSet[ViewEditor.EditServer(30893)] = 14;
			wrapperSet[ViewEditor.EditServer(30906)] = 15;
			wrapperSet[ViewEditor.EditServer(30917)] = 16;
			wrapperSet[ViewEditor.EditServer(30926)] = 17;
			wrapperSet[ViewEditor.EditServer(30933)] = 18;
			wrapperSet[ViewEditor.EditServer(30940)] = 19;
			wrapperSet[ViewEditor.EditServer(30951)] = 20;
			wrapperSet[ViewEditor.EditServer(30960)] = 21;
			wrapperSet[ViewEditor.EditServer(30969)] = 22;
			wrapperSet[ViewEditor.EditServer(30976)] = 23;
			wrapperSet[ViewEditor.EditServer(30987)] = 24;
			wrapperSet[ViewEditor.EditServer(30998)] = 25;
			wrapperSet[ViewEditor.EditServer(31007)] = 26;
			wrapperSet[ViewEditor.EditServer(31018)] = 27;
			wrapperSet[ViewEditor.EditServer(31037)] = 28;
			wrapperSet[ViewEditor.EditServer(31046)] = 29;
			wrapperSet[ViewEditor.EditServer(31057)] = 30;
			wrapperSet[ViewEditor.EditServer(31072)] = 31;
			wrapperSet[ViewEditor.EditServer(31089)] = 32;
			wrapperSet[ViewEditor.EditServer(31094)] = 33;
			wrapperSet[ViewEditor.EditServer(31097)] = 34;
			wrapperSet[ViewEditor.EditServer(31100)] = 35;
			wrapperSet[ViewEditor.EditServer(31103)] = 36;
			wrapperSet[ViewEditor.EditServer(31106)] = 37;
			wrapperSet[ViewEditor.EditServer(31109)] = 38;
			wrapperSet[ViewEditor.EditServer(31112)] = 39;
			// The small argument 166 sits among five-digit ones, but the stored value is still 40.
			// Values come from the line's position in the list, never from the argument passed.
			wrapperSet[ViewEditor.EditServer(166)] = 40;
			wrapperSet[ViewEditor.EditServer(31115)] = 41;
			wrapperSet[ViewEditor.EditServer(31118)] = 42;
			wrapperSet[ViewEditor.EditServer(31121)] = 43;
			wrapperSet[ViewEditor.EditServer(31124)] = 44;
			wrapperSet[ViewEditor.EditServer(31127)] = 45;
			wrapperSet[ViewEditor.EditServer(31130)] = 46;
			wrapperSet[ViewEditor.EditServer(31133)] = 47;
			wrapperSet[ViewEditor.EditServer(31136)] = 48;
			wrapperSet[ViewEditor.EditServer(31139)] = 49;
			wrapperSet[ViewEditor.EditServer(31142)] = 50;
			wrapperSet[ViewEditor.EditServer(31145)] = 51;
			wrapperSet[ViewEditor.EditServer(31148)] = 52;
			wrapperSet[ViewEditor.EditServer(31151)] = 53;
			wrapperSet[ViewEditor.EditServer(163)] = 54;
			wrapperSet[ViewEditor.EditServer(31154)] = 55;
			wrapperSet[ViewEditor.EditServer(31157)] = 56;
			wrapperSet[ViewEditor.EditServer(31160)] = 57;
			wrapperSet[ViewEditor.EditServer(31163)] = 58;
			wrapperSet[ViewEditor.EditServer(31166)] = 59;
			wrapperSet[ViewEditor.EditServer(31189)] = 60;
			wrapperSet[ViewEditor.EditServer(31208)] = 61;
			wrapperSet[ViewEditor.EditServer(31233)] = 62;
			wrapperSet[ViewEditor.EditServer(31256)] = 63;
			wrapperSet[ViewEditor.EditServer(31980)] = 64;
			wrapperSet[ViewEditor.EditServer(31296)] = 65;
			wrapperSet[ViewEditor.EditServer(31299)] = 66;
			wrapperSet[ViewEditor.EditServer(31302)] = 67;
			wrapperSet[ViewEditor.EditServer(31305)] = 68;
			wrapperSet[ViewEditor.EditServer(31308)] = 69;
			wrapperSet[ViewEditor.EditServer(31311)] = 70;
			wrapperSet[ViewEditor.EditServer(31314)] = 71;
			wrapperSet[ViewEditor.EditServer(31317)] = 72;
			wrapperSet[ViewEditor.EditServer(31320)] = 73;
			wrapperSet[ViewEditor.EditServer(31323)] = 74;
			wrapperSet[ViewEditor.EditServer(31326)] = 75;
			wrapperSet[ViewEditor.EditServer(31329)] = 76;
			wrapperSet[ViewEditor.EditServer(31332)] = 77;
			wrapperSet[ViewEditor.EditServer(31335)] = 78;
			wrapperSet[ViewEditor.EditServer(31338)] = 79;
			wrapperSet[ViewEditor.EditServer(31341)] = 80;
			wrapperSet[ViewEditor.EditServer(31344)] = 81;
			wrapperSet[ViewEditor.EditServer(31347)] = 82;
			wrapperSet[ViewEditor.EditServer(31350)] = 83;
			wrapperSet[ViewEditor.EditServer(31353)] = 84;
			wrapperSet[ViewEditor.EditServer(31356)] = 85;
			wrapperSet[ViewEditor.EditServer(31359)] = 86;
			wrapperSet[ViewEditor.EditServer(31362)] = 87;
			wrapperSet[ViewEditor.EditServer(31365)] = 88;
			wrapperSet[ViewEditor.EditServer(31368)] = 89;
			wrapperSet[ViewEditor.EditServer(31371)] = 90;
			wrapperSet[ViewEditor.EditServer(31374)] = 91;
			wrapperSet[ViewEditor.EditServer(31393)] = 92;
			wrapperSet[ViewEditor.EditServer(31400)] = 93;
			wrapperSet[ViewEditor.EditServer(31421)] = 94;
			// 31792 is passed here for 95, and again for 97, 109, 111, 112, 117 and 125. Because
			// the indexer overwrites, this key ends the method mapped to 125. No entry keeps the
			// values 95, 97, 109, 111, 112 or 117.
			wrapperSet[ViewEditor.EditServer(31792)] = 95;
			wrapperSet[ViewEditor.EditServer(37766)] = 96;
			wrapperSet[ViewEditor.EditServer(31792)] = 97;
			wrapperSet[ViewEditor.EditServer(31805)] = 98;
			wrapperSet[ViewEditor.EditServer(31513)] = 99;
			wrapperSet[ViewEditor.EditServer(31834)] = 100;
			wrapperSet[ViewEditor.EditServer(31915)] = 101;
			wrapperSet[ViewEditor.EditServer(31712)] = 102;
			wrapperSet[ViewEditor.EditServer(31725)] = 103;
			wrapperSet[ViewEditor.EditServer(32002)] = 104;
			wrapperSet[ViewEditor.EditServer(31932)] = 105;
			wrapperSet[ViewEditor.EditServer(33026)] = 106;
			wrapperSet[ViewEditor.EditServer(31633)] = 107;
			wrapperSet[ViewEditor.EditServer(32234)] = 108;
			wrapperSet[ViewEditor.EditServer(31792)] = 109;
			wrapperSet[ViewEditor.EditServer(33139)] = 110;
			wrapperSet[ViewEditor.EditServer(31792)] = 111;
			wrapperSet[ViewEditor.EditServer(31792)] = 112;
			wrapperSet[ViewEditor.EditServer(31277)] = 113;
			wrapperSet[ViewEditor.EditServer(30782)] = 114;
			wrapperSet[ViewEditor.EditServer(31581)] = 115;
			wrapperSet[ViewEditor.EditServer(31859)] = 116;
			wrapperSet[ViewEditor.EditServer(31792)] = 117;
			wrapperSet[ViewEditor.EditServer(31699)] = 118;
			wrapperSet[ViewEditor.EditServer(32167)] = 119;
			wrapperSet[ViewEditor.EditServer(32023)] = 120;
			wrapperSet[ViewEditor.EditServer(32387)] = 121;
			wrapperSet[ViewEditor.EditServer(33491)] = 122;
			wrapperSet[ViewEditor.EditServer(31660)] = 123;
			wrapperSet[ViewEditor.EditServer(32312)] = 124;
			// This is the last use of 31792, so its 125 is the value that lookups of that key
			// return once the method ends. Deleting or moving this line would leave the key at
			// 117, the value from the previous use.
			wrapperSet[ViewEditor.EditServer(31792)] = 125;
			wrapperSet[ViewEditor.EditServer(33604)] = 126;
			wrapperSet[ViewEditor.EditServer(33120)] = 127;
			wrapperSet[ViewEditor.EditServer(31442)] = 128;
			wrapperSet[ViewEditor.EditServer(31463)] = 129;
			wrapperSet[ViewEditor.EditServer(31472)] = 130;
			wrapperSet[ViewEditor.EditServer(31541)] = 131;
			wrapperSet[ViewEditor.EditServer(31506)] = 132;
			wrapperSet[ViewEditor.EditServer(32492)] = 133;
			wrapperSet[ViewEditor.EditServer(31526)] = 134;
			wrapperSet[ViewEditor.EditServer(32077)] = 135;
			wrapperSet[ViewEditor.EditServer(32668)] = 136;
			wrapperSet[ViewEditor.EditServer(32185)] = 137;
			wrapperSet[ViewEditor.EditServer(31606)] = 138;
			wrapperSet[ViewEditor.EditServer(32361)] = 139;
			// 30880 was already passed for 13. This later assignment leaves that key mapped to
			// 140, and no entry keeps the value 13. Together with the six repeats of 31792, this
			// limits wrapperSet to at most 216 entries out of 223 assignments.
			wrapperSet[ViewEditor.EditServer(30880)] = 140;
			wrapperSet[ViewEditor.EditServer(32585)] = 141;
			wrapperSet[ViewEditor.EditServer(32034)] = 142;
			wrapperSet[ViewEditor.EditServer(32511)] = 143;
			wrapperSet[ViewEditor.EditServer(32428)] = 144;
			wrapperSet[ViewEditor.EditServer(32562)] = 145;
			wrapperSet[ViewEditor.EditServer(32641)] = 146;
			wrapperSet[ViewEditor.EditServer(31991)] = 147;
			wrapperSet[ViewEditor.EditServer(32382)] = 148;
			wrapperSet[ViewEditor.EditServer(31773)] = 149;
			wrapperSet[ViewEditor.EditServer(31744)] = 150;
			wrapperSet[ViewEditor.EditServer(32103)] = 151;
			wrapperSet[ViewEditor.EditServer(32338)] = 152;
			wrapperSet[ViewEditor.EditServer(32239)] = 153;
			wrapperSet[ViewEditor.EditServer(31886)] = 154;
			wrapperSet[ViewEditor.EditServer(32458)] = 155;
			wrapperSet[ViewEditor.EditServer(32413)] = 156;
			wrapperSet[ViewEditor.EditServer(32535)] = 157;
			wrapperSet[ViewEditor.EditServer(31955)] = 158;
			wrapperSet[ViewEditor.EditServer(32742)] = 159;
			wrapperSet[ViewEditor.EditServer(32687)] = 160;
			wrapperSet[ViewEditor.EditServer(32700)] = 161;
			wrapperSet[ViewEditor.EditServer(32766)] = 162;
			wrapperSet[ViewEditor.EditServer(32723)] = 163;
			wrapperSet[ViewEditor.EditServer(32755)] = 164;
			wrapperSet[ViewEditor.EditServer(32180)] = 165;
			wrapperSet[ViewEditor.EditServer(32779)] = 166;
			wrapperSet[ViewEditor.EditServer(32851)] = 167;
			wrapperSet[ViewEditor.EditServer(32796)] = 168;
			wrapperSet[ViewEditor.EditServer(32809)] = 169;
			wrapperSet[ViewEditor.EditServer(32832)] = 170;
			wrapperSet[ViewEditor.EditServer(32919)] = 171;
			wrapperSet[ViewEditor.EditServer(32864)] = 172;
			wrapperSet[ViewEditor.EditServer(32877)] = 173;
			wrapperSet[ViewEditor.EditServer(32900)] = 174;
			wrapperSet[ViewEditor.EditServer(32406)] = 175;
			wrapperSet[ViewEditor.EditServer(32932)] = 176;
			wrapperSet[ViewEditor.EditServer(33000)] = 177;
			wrapperSet[ViewEditor.EditServer(32945)] = 178;
			wrapperSet[ViewEditor.EditServer(32958)] = 179;
			wrapperSet[ViewEditor.EditServer(33013)] = 180;
			wrapperSet[ViewEditor.EditServer(32981)] = 181;
			wrapperSet[ViewEditor.EditServer(32624)] = 182;
			wrapperSet[ViewEditor.EditServer(32221)] = 183;
			wrapperSet[ViewEditor.EditServer(33094)] = 184;
			wrapperSet[ViewEditor.EditServer(33039)] = 185;
			wrapperSet[ViewEditor.EditServer(33052)] = 186;
			wrapperSet[ViewEditor.EditServer(33075)] = 187;
			wrapperSet[ViewEditor.EditServer(33107)] = 188;
			wrapperSet[ViewEditor.EditServer(32447)] = 189;
			wrapperSet[ViewEditor.EditServer(32317)] = 190;
			wrapperSet[ViewEditor.EditServer(33207)] = 191;
			wrapperSet[ViewEditor.EditServer(33152)] = 192;
			wrapperSet[ViewEditor.EditServer(33165)] = 193;
			wrapperSet[ViewEditor.EditServer(33231)] = 194;
			wrapperSet[ViewEditor.EditServer(33188)] = 195;
			wrapperSet[ViewEditor.EditServer(33220)] = 196;
			wrapperSet[ViewEditor.EditServer(32264)] = 197;
			wrapperSet[ViewEditor.EditServer(33244)] = 198;
			wrapperSet[ViewEditor.EditServer(33316)] = 199;
			wrapperSet[ViewEditor.EditServer(33261)] = 200;
			wrapperSet[ViewEditor.EditServer(33274)] = 201;
			wrapperSet[ViewEditor.EditServer(33297)] = 202;
			wrapperSet[ViewEditor.EditServer(33384)] = 203;
			wrapperSet[ViewEditor.EditServer(33329)] = 204;
			wrapperSet[ViewEditor.EditServer(33342)] = 205;
			wrapperSet[ViewEditor.EditServer(33365)] = 206;
			wrapperSet[ViewEditor.EditServer(32617)] = 207;
			wrapperSet[ViewEditor.EditServer(33397)] = 208;
			wrapperSet[ViewEditor.EditServer(33465)] = 209;
			wrapperSet[ViewEditor.EditServer(33410)] = 210;
			wrapperSet[ViewEditor.EditServer(33423)] = 211;
			wrapperSet[ViewEditor.EditServer(33478)] = 212;
			wrapperSet[ViewEditor.EditServer(33446)] = 213;
			wrapperSet[ViewEditor.EditServer(32479)] = 214;
			wrapperSet[ViewEditor.EditServer(32299)] = 215;
			wrapperSet[ViewEditor.EditServer(33559)] = 216;
			wrapperSet[ViewEditor.EditServer(33504)] = 217;
			wrapperSet[ViewEditor.EditServer(33517)] = 218;
			wrapperSet[ViewEditor.EditServer(33540)] = 219;
			wrapperSet[ViewEditor.EditServer(33572)] = 220;
			wrapperSet[ViewEditor.EditServer(32524)] = 221;
			// 222 is the highest value stored. A string never added here is absent from the map:
			// reading it through the indexer throws KeyNotFoundException, while TryGetValue
			// returns false. An entry added after this line would take 223, unless it reuses an
			// argument already passed, in which case it overwrites that earlier value.
			wrapperSet[ViewEditor.EditServer(33585)] = 222;
		}

		/// <summary>
		/// Builds childUserData the same way DeployNode builds wrapperSet. It passes the identical
		/// argument sequence to ViewEditor.EditServer and stores positions 0 through 222. The two
		/// lists are separate code, so editing one without the other makes the maps hold different
		/// pairs.
		/// </summary>
		private static void BuildStore()
        {
			// As in DeployNode, the field is replaced before it is filled, and keys compare by
			// ordinal, case-sensitive equality because no comparer is given. This object is
			// separate from wrapperSet, so adding to or changing one map never alters the other.
			childUserData = new Dictionary<string, int>();
			childUserData[ViewEditor.EditServer(30673)] = 0;
			childUserData[ViewEditor.EditServer(30684)] = 1;
			childUserData[ViewEditor.EditServer(30697)] = 2;
			childUserData[ViewEditor.EditServer(30714)] = 3;
			childUserData[ViewEditor.EditServer(30735)] = 4;
			childUserData[ViewEditor.EditServer(30748)] = 5;
			childUserData[ViewEditor.EditServer(30763)] = 6;
			childUserData[ViewEditor.EditServer(31558)] = 7;
			childUserData[ViewEditor.EditServer(30803)] = 8;
			childUserData[ViewEditor.EditServer(30822)] = 9;
			childUserData[ViewEditor.EditServer(30843)] = 10;
			childUserData[ViewEditor.EditServer(30860)] = 11;
			childUserData[ViewEditor.EditServer(30869)] = 12;
			childUserData[ViewEditor.EditServer(30880)] = 13;
			childUserData[ViewEditor.EditServer(30893)] = 14;
			childUserData[ViewEditor.EditServer(30906)] = 15;
			childUserData[ViewEditor.EditServer(30917)] = 16;
			childUserData[ViewEditor.EditServer(30926)] = 17;
			childUserData[ViewEditor.EditServer(30933)] = 18;
			childUserData[ViewEditor.EditServer(30940)] = 19;
			childUserData[ViewEditor.EditServer(30951)] = 20;
			childUserData[ViewEditor.EditServer(30960)] = 21;
			childUserData[ViewEditor.EditServer(30969)] = 22;
			childUserData[ViewEditor.EditServer(30976)] = 23;
			childUserData[ViewEditor.EditServer(30987)] = 24;
			childUserData[ViewEditor.EditServer(30998)] = 25;
			childUserData[ViewEditor.EditServer(31007)] = 26;
			childUserData[ViewEditor.EditServer(31018)] = 27;
			childUserData[ViewEditor.EditServer(31037)] = 28;
			childUserData[ViewEditor.EditServer(31046)] = 29;
			childUserData[ViewEditor.EditServer(31057)] = 30;
			childUserData[ViewEditor.EditServer(31072)] = 31;
			childUserData[ViewEditor.EditServer(31089)] = 32;
			childUserData[ViewEditor.EditServer(31094)] = 33;
			childUserData[ViewEditor.EditServer(31097)] = 34;
			childUserData[ViewEditor.EditServer(31100)] = 35;
			childUserData[ViewEditor.EditServer(31103)] = 36;
			childUserData[ViewEditor.EditServer(31106)] = 37;
			childUserData[ViewEditor.EditServer(31109)] = 38;
			childUserData[ViewEditor.EditServer(31112)] = 39;
			childUserData[ViewEditor.EditServer(166)] = 40;
			childUserData[ViewEditor.EditServer(31115)] = 41;
			childUserData[ViewEditor.EditServer(31118)] = 42;
			childUserData[ViewEditor.EditServer(31121)] = 43;
			childUserData[ViewEditor.EditServer(31124)] = 44;
			childUserData[ViewEditor.EditServer(31127)] = 45;
			childUserData[ViewEditor.EditServer(31130)] = 46;
			childUserData[ViewEditor.EditServer(31133)] = 47;
			childUserData[ViewEditor.EditServer(31136)] = 48;
			childUserData[ViewEditor.EditServer(31139)] = 49;
			childUserData[ViewEditor.EditServer(31142)] = 50;
			childUserData[ViewEditor.EditServer(31145)] = 51;
			childUserData[ViewEditor.EditServer(31148)] = 52;
			childUserData[ViewEditor.EditServer(31151)] = 53;
			childUserData[ViewEditor.EditServer(163)] = 54;
			childUserData[ViewEditor.EditServer(31154)] = 55;
			childUserData[ViewEditor.EditServer(31157)] = 56;
			childUserData[ViewEditor.EditServer(31160)] = 57;
			childUserData[ViewEditor.EditServer(31163)] = 58;
			childUserData[ViewEditor.EditServer(31166)] = 59;
			childUserData[ViewEditor.EditServer(31189)] = 60;
			childUserData[ViewEditor.EditServer(31208)] = 61;
			childUserData[ViewEditor.EditServer(31233)] = 62;
			childUserData[ViewEditor.EditServer(31256)] = 63;
			childUserData[ViewEditor.EditServer(31980)] = 64;
			childUserData[ViewEditor.EditServer(31296)] = 65;
			childUserData[ViewEditor.EditServer(31299)] = 66;
			childUserData[ViewEditor.EditServer(31302)] = 67;
			childUserData[ViewEditor.EditServer(31305)] = 68;
			childUserData[ViewEditor.EditServer(31308)] = 69;
			childUserData[ViewEditor.EditServer(31311)] = 70;
			childUserData[ViewEditor.EditServer(31314)] = 71;
			childUserData[ViewEditor.EditServer(31317)] = 72;
			childUserData[ViewEditor.EditServer(31320)] = 73;
			childUserData[ViewEditor.EditServer(31323)] = 74;
			childUserData[ViewEditor.EditServer(31326)] = 75;
			childUserData[ViewEditor.EditServer(31329)] = 76;
			childUserData[ViewEditor.EditServer(31332)] = 77;
			childUserData[ViewEditor.EditServer(31335)] = 78;
			childUserData[ViewEditor.EditServer(31338)] = 79;
			childUserData[ViewEditor.EditServer(31341)] = 80;
			childUserData[ViewEditor.EditServer(31344)] = 81;
			childUserData[ViewEditor.EditServer(31347)] = 82;
			childUserData[ViewEditor.EditServer(31350)] = 83;
			childUserData[ViewEditor.EditServer(31353)] = 84;
			childUserData[ViewEditor.EditServer(31356)] = 85;
			childUserData[ViewEditor.EditServer(31359)] = 86;
			childUserData[ViewEditor.EditServer(31362)] = 87;
			childUserData[ViewEditor.EditServer(31365)] = 88;
			childUserData[ViewEditor.EditServer(31368)] = 89;
			childUserData[ViewEditor.EditServer(31371)] = 90;
			childUserData[ViewEditor.EditServer(31374)] = 91;
			childUserData[ViewEditor.EditServer(31393)] = 92;
			childUserData[ViewEditor.EditServer(31400)] = 93;
			childUserData[ViewEditor.EditServer(31421)] = 94;
			// This is the same repeated 31792 as in DeployNode. The assignments for 95, 97, 109,
			// 111, 112 and 117 are all overwritten, and the key finishes at 125.
			childUserData[ViewEditor.EditServer(31792)] = 95;
			childUserData[ViewEditor.EditServer(37766)] = 96;
			childUserData[ViewEditor.EditServer(31792)] = 97;
			childUserData[ViewEditor.EditServer(31805)] = 98;
			childUserData[ViewEditor.EditServer(31513)] = 99;
			childUserData[ViewEditor.EditServer(31834)] = 100;
			childUserData[ViewEditor.EditServer(31915)] = 101;
			childUserData[ViewEditor.EditServer(31712)] = 102;
			childUserData[ViewEditor.EditServer(31725)] = 103;
			childUserData[ViewEditor.EditServer(32002)] = 104;
			childUserData[ViewEditor.EditServer(31932)] = 105;
			childUserData[ViewEditor.EditServer(33026)] = 106;
			childUserData[ViewEditor.EditServer(31633)] = 107;
			childUserData[ViewEditor.EditServer(32234)] = 108;
			childUserData[ViewEditor.EditServer(31792)] = 109;
			childUserData[ViewEditor.EditServer(33139)] = 110;
			childUserData[ViewEditor.EditServer(31792)] = 111;
			childUserData[ViewEditor.EditServer(31792)] = 112;
			childUserData[ViewEditor.EditServer(31277)] = 113;
			childUserData[ViewEditor.EditServer(30782)] = 114;
			childUserData[ViewEditor.EditServer(31581)] = 115;
			childUserData[ViewEditor.EditServer(31859)] = 116;
			childUserData[ViewEditor.EditServer(31792)] = 117;
			childUserData[ViewEditor.EditServer(31699)] = 118;
			childUserData[ViewEditor.EditServer(32167)] = 119;
			childUserData[ViewEditor.EditServer(32023)] = 120;
			childUserData[ViewEditor.EditServer(32387)] = 121;
			childUserData[ViewEditor.EditServer(33491)] = 122;
			childUserData[ViewEditor.EditServer(31660)] = 123;
			childUserData[ViewEditor.EditServer(32312)] = 124;
			// The final 31792 assignment, so 125 is the value childUserData keeps for that key.
			// Removing it would drop the key back to 117.
			childUserData[ViewEditor.EditServer(31792)] = 125;
			childUserData[ViewEditor.EditServer(33604)] = 126;
			childUserData[ViewEditor.EditServer(33120)] = 127;
			childUserData[ViewEditor.EditServer(31442)] = 128;
			childUserData[ViewEditor.EditServer(31463)] = 129;
			childUserData[ViewEditor.EditServer(31472)] = 130;
			childUserData[ViewEditor.EditServer(31541)] = 131;
			childUserData[ViewEditor.EditServer(31506)] = 132;
			childUserData[ViewEditor.EditServer(32492)] = 133;
			childUserData[ViewEditor.EditServer(31526)] = 134;
			childUserData[ViewEditor.EditServer(32077)] = 135;
			childUserData[ViewEditor.EditServer(32668)] = 136;
			childUserData[ViewEditor.EditServer(32185)] = 137;
			childUserData[ViewEditor.EditServer(31606)] = 138;
			childUserData[ViewEditor.EditServer(32361)] = 139;
			// This overwrites the 13 set for 30880 earlier in this method, leaving 140. With the
			// 31792 repeats, childUserData is capped at 216 entries, the same bound as wrapperSet.
			childUserData[ViewEditor.EditServer(30880)] = 140;
			childUserData[ViewEditor.EditServer(32585)] = 141;
			childUserData[ViewEditor.EditServer(32034)] = 142;
			childUserData[ViewEditor.EditServer(32511)] = 143;
			childUserData[ViewEditor.EditServer(32428)] = 144;
			childUserData[ViewEditor.EditServer(32562)] = 145;
			childUserData[ViewEditor.EditServer(32641)] = 146;
			childUserData[ViewEditor.EditServer(31991)] = 147;
			childUserData[ViewEditor.EditServer(32382)] = 148;
			childUserData[ViewEditor.EditServer(31773)] = 149;
			childUserData[ViewEditor.EditServer(31744)] = 150;
			childUserData[ViewEditor.EditServer(32103)] = 151;
			childUserData[ViewEditor.EditServer(32338)] = 152;
			childUserData[ViewEditor.EditServer(32239)] = 153;
			childUserData[ViewEditor.EditServer(31886)] = 154;
			childUserData[ViewEditor.EditServer(32458)] = 155;
			childUserData[ViewEditor.EditServer(32413)] = 156;
			childUserData[ViewEditor.EditServer(32535)] = 157;
			childUserData[ViewEditor.EditServer(31955)] = 158;
			childUserData[ViewEditor.EditServer(32742)] = 159;
			childUserData[ViewEditor.EditServer(32687)] = 160;
			childUserData[ViewEditor.EditServer(32700)] = 161;
			childUserData[ViewEditor.EditServer(32766)] = 162;
			childUserData[ViewEditor.EditServer(32723)] = 163;
			childUserData[ViewEditor.EditServer(32755)] = 164;
			childUserData[ViewEditor.EditServer(32180)] = 165;
			childUserData[ViewEditor.EditServer(32779)] = 166;
			childUserData[ViewEditor.EditServer(32851)] = 167;
			childUserData[ViewEditor.EditServer(32796)] = 168;
			childUserData[ViewEditor.EditServer(32809)] = 169;
			childUserData[ViewEditor.EditServer(32832)] = 170;
			childUserData[ViewEditor.EditServer(32919)] = 171;
			childUserData[ViewEditor.EditServer(32864)] = 172;
			childUserData[ViewEditor.EditServer(32877)] = 173;
			childUserData[ViewEditor.EditServer(32900)] = 174;
			childUserData[ViewEditor.EditServer(32406)] = 175;
			childUserData[ViewEditor.EditServer(32932)] = 176;
			childUserData[ViewEditor.EditServer(33000)] = 177;
			childUserData[ViewEditor.EditServer(32945)] = 178;
			childUserData[ViewEditor.EditServer(32958)] = 179;
			childUserData[ViewEditor.EditServer(33013)] = 180;
			childUserData[ViewEditor.EditServer(32981)] = 181;
			childUserData[ViewEditor.EditServer(32624)] = 182;
			childUserData[ViewEditor.EditServer(32221)] = 183;
			childUserData[ViewEditor.EditServer(33094)] = 184;
			childUserData[ViewEditor.EditServer(33039)] = 185;
			childUserData[ViewEditor.EditServer(33052)] = 186;
			childUserData[ViewEditor.EditServer(33075)] = 187;
			childUserData[ViewEditor.EditServer(33107)] = 188;
			childUserData[ViewEditor.EditServer(32447)] = 189;
			childUserData[ViewEditor.EditServer(32317)] = 190;
			childUserData[ViewEditor.EditServer(33207)] = 191;
			childUserData[ViewEditor.EditServer(33152)] = 192;
			childUserData[ViewEditor.EditServer(33165)] = 193;
			childUserData[ViewEditor.EditServer(33231)] = 194;
			childUserData[ViewEditor.EditServer(33188)] = 195;
			childUserData[ViewEditor.EditServer(33220)] = 196;
			childUserData[ViewEditor.EditServer(32264)] = 197;
			childUserData[ViewEditor.EditServer(33244)] = 198;
			childUserData[ViewEditor.EditServer(33316)] = 199;
			childUserData[ViewEditor.EditServer(33261)] = 200;
			childUserData[ViewEditor.EditServer(33274)] = 201;
			childUserData[ViewEditor.EditServer(33297)] = 202;
			childUserData[ViewEditor.EditServer(33384)] = 203;
			childUserData[ViewEditor.EditServer(33329)] = 204;
			childUserData[ViewEditor.EditServer(33342)] = 205;
			childUserData[ViewEditor.EditServer(33365)] = 206;
			childUserData[ViewEditor.EditServer(32617)] = 207;
			childUserData[ViewEditor.EditServer(33397)] = 208;
			childUserData[ViewEditor.EditServer(33465)] = 209;
			childUserData[ViewEditor.EditServer(33410)] = 210;
			childUserData[ViewEditor.EditServer(33423)] = 211;
			childUserData[ViewEditor.EditServer(33478)] = 212;
			childUserData[ViewEditor.EditServer(33446)] = 213;
			childUserData[ViewEditor.EditServer(32479)] = 214;
			childUserData[ViewEditor.EditServer(32299)] = 215;
			childUserData[ViewEditor.EditServer(33559)] = 216;
			childUserData[ViewEditor.EditServer(33504)] = 217;
			childUserData[ViewEditor.EditServer(33517)] = 218;
			childUserData[ViewEditor.EditServer(33540)] = 219;
			childUserData[ViewEditor.EditServer(33572)] = 220;
			childUserData[ViewEditor.EditServer(32524)] = 221;
			// Value 222 closes the list, matching the final assignment in DeployNode. A new key
			// needs to go into both methods with the next value, 223, for the two maps to keep
			// holding equal pairs.
			childUserData[ViewEditor.EditServer(33585)] = 222;
		}
    }
}
