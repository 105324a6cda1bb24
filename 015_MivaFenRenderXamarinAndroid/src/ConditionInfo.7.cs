/*
 * Builds two static lookup tables that map strings to small integer codes for the ConditionInfo
 * partial class. Each method creates a new Dictionary<string, int>, stores it in its own static
 * field, and fills it with 223 indexer assignments. Each key is the string ViewEditor.EditServer
 * returns for an integer argument, and the values are literals running 0 through 222.
 * InsertXmlFile fills managerInstance and AllocateDomain fills windowToken. Both use the same
 * argument list except on the line that assigns 140, so one key can yield different codes from the
 * two fields. Neither method reads a table back, and a reader sees these contents only after the
 * matching method has run.
 */
using System.Collections.Generic;
using MivaFen;

namespace MivaFen.Render.Xamarin.Android
{	
	internal partial class ConditionInfo : ToolboxLoader
	{
		
		#region private static void InsertXmlFile()

		/// <summary>
		/// Lookups match keys with the dictionary's default string equality, which is ordinal and
		/// case-sensitive. A caller must therefore present a string exactly equal to the one
		/// EditServer returned when the table was built. The values are literals at the end of each
		/// line, not positions, so moving a line keeps its code, while editing a literal changes
		/// what callers get back for that key.
		/// </summary>
		private static void InsertXmlFile()
		{
			// A new dictionary is assigned instead of clearing the old one, so calling this method
			// again throws away everything from the earlier call. Any code still holding a
			// reference to the earlier dictionary keeps that old object and will not see the
			// rebuilt contents.
			managerInstance = new Dictionary<string, int>();

			// Each line calls EditServer once, so one build costs 223 calls. The indexer setter
			// adds a key that is absent and replaces the value of one already present, so a
			// repeated key does not throw here as Dictionary.Add would. A null key would make the
			// indexer throw ArgumentNullException and stop the fill partway, leaving
			// managerInstance holding a partly filled table.
			managerInstance[ViewEditor.EditServer(30673)] = 0;
			managerInstance[ViewEditor.EditServer(30684)] = 1;
			managerInstance[ViewEditor.EditServer(30697)] = 2;
			managerInstance[ViewEditor.EditServer(30714)] = 3;
			managerInstance[ViewEditor.EditServer(30735)] = 4;
			managerInstance[ViewEditor.EditServer(30748)] = 5;
			managerInstance[ViewEditor.EditServer(30763)] = 6;
			managerInstance[ViewEditor.EditServer(31558)] = 7;
			managerInstance[ViewEditor.EditServer(30803)] = 8;
			managerInstance[ViewEditor.EditServer(30822)] = 9;
			managerInstance[ViewEditor.EditServer(30843)] = 10;
			managerInstance[ViewEditor.EditServer(30860)] = 11;
			managerInstance[ViewEditor.EditServer(30869)] = 12;
			managerInstance[ViewEditor.EditServer(30880)] = 13;
			managerInstance[ViewEditor.EditServer(30893)] = 14;
			managerInstance[ViewEditor.EditServer(30906)] = 15;
			managerInstance[ViewEditor.EditServer(30917)] = 16;
			managerInstance[ViewEditor.EditServer(30926)] = 17;
			managerInstance[ViewEditor.EditServer(30933)] = 18;
			managerInstance[ViewEditor.EditServer(30940)] = 19;
			managerInstance[ViewEditor.EditServer(30951)] = 20;
			managerInstance[ViewEditor.EditServer(30960)] = 21;
			managerInstance[ViewEditor.EditServer(30969)] = 22;
			managerInstance[ViewEditor.EditServer(30976)] = 23;
			managerInstance[ViewEditor.EditServer(30987)] = 24;
			managerInstance[ViewEditor.EditServer(30998)] = 25;
			managerInstance[ViewEditor.EditServer(31007)] = 26;
			managerInstance[ViewEditor.EditServer(31018)] = 27;
			managerInstance[ViewEditor.EditServer(31037)] = 28;
			managerInstance[ViewEditor.EditServer(31046)] = 29;
			managerInstance[ViewEditor.EditServer(31057)] = 30;
			managerInstance[ViewEditor.EditServer(31072)] = 31;
			managerInstance[ViewEditor.EditServer(31089)] = 32;
			// From here to the line for 53, the arguments climb in steps of 3, apart from 166 on
			// the line for 40. The values still climb by 1, so nothing in the table ties a code to
			// the size of its argument.
			managerInstance[ViewEditor.EditServer(31094)] = 33;
			managerInstance[ViewEditor.EditServer(31097)] = 34;
			managerInstance[ViewEditor.EditServer(31100)] = 35;
			managerInstance[ViewEditor.EditServer(31103)] = 36;
			managerInstance[ViewEditor.EditServer(31106)] = 37;
			managerInstance[ViewEditor.EditServer(31109)] = 38;
			managerInstance[ViewEditor.EditServer(31112)] = 39;
			managerInstance[ViewEditor.EditServer(166)] = 40;
			managerInstance[ViewEditor.EditServer(31115)] = 41;
			managerInstance[ViewEditor.EditServer(31118)] = 42;
			managerInstance[ViewEditor.EditServer(31121)] = 43;
			managerInstance[ViewEditor.EditServer(31124)] = 44;
			managerInstance[ViewEditor.EditServer(31127)] = 45;
			managerInstance[ViewEditor.EditServer(31130)] = 46;
			managerInstance[ViewEditor.EditServer(31133)] = 47;
			managerInstance[ViewEditor.EditServer(31136)] = 48;
			managerInstance[ViewEditor.EditServer(31139)] = 49;
			managerInstance[ViewEditor.EditServer(31142)] = 50;
			managerInstance[ViewEditor.EditServer(31145)] = 51;
			managerInstance[ViewEditor.EditServer(31148)] = 52;
			managerInstance[ViewEditor.EditServer(31151)] = 53;
			managerInstance[ViewEditor.EditServer(163)] = 54;
			managerInstance[ViewEditor.EditServer(31154)] = 55;
			managerInstance[ViewEditor.EditServer(31157)] = 56;
			managerInstance[ViewEditor.EditServer(31160)] = 57;
			managerInstance[ViewEditor.EditServer(31163)] = 58;
			managerInstance[ViewEditor.EditServer(31166)] = 59;
			managerInstance[ViewEditor.EditServer(31189)] = 60;
			managerInstance[ViewEditor.EditServer(31208)] = 61;
			managerInstance[ViewEditor.EditServer(31233)] = 62;
			managerInstance[ViewEditor.EditServer(31256)] = 63;
			managerInstance[ViewEditor.EditServer(31980)] = 64;
			managerInstance[ViewEditor.EditServer(31296)] = 65;
			managerInstance[ViewEditor.EditServer(31299)] = 66;
			managerInstance[ViewEditor.EditServer(31302)] = 67;
			managerInstance[ViewEditor.EditServer(31305)] = 68;
			managerInstance[ViewEditor.EditServer(31308)] = 69;
			managerInstance[ViewEditor.EditServer(31311)] = 70;
			managerInstance[ViewEditor.EditServer(31314)] = 71;
			managerInstance[ViewEditor.EditServer(31317)] = 72;
			managerInstance[ViewEditor.EditServer(31320)] = 73;
			managerInstance[ViewEditor.EditServer(31323)] = 74;
			managerInstance[ViewEditor.EditServer(31326)] = 75;
			managerInstance[ViewEditor.EditServer(31329)] = 76;
			managerInstance[ViewEditor.EditServer(31332)] = 77;
			managerInstance[ViewEditor.EditServer(31335)] = 78;
			managerInstance[ViewEditor.EditServer(31338)] = 79;
			managerInstance[ViewEditor.EditServer(31341)] = 80;
			managerInstance[ViewEditor.EditServer(31344)] = 81;
			managerInstance[ViewEditor.EditServer(31347)] = 82;
			managerInstance[ViewEditor.EditServer(31350)] = 83;
			managerInstance[ViewEditor.EditServer(31353)] = 84;
			managerInstance[ViewEditor.EditServer(31356)] = 85;
			managerInstance[ViewEditor.EditServer(31359)] = 86;
			managerInstance[ViewEditor.EditServer(31362)] = 87;
			managerInstance[ViewEditor.EditServer(31365)] = 88;
			managerInstance[ViewEditor.EditServer(31368)] = 89;
			managerInstance[ViewEditor.EditServer(31371)] = 90;
			managerInstance[ViewEditor.EditServer(31374)] = 91;
			managerInstance[ViewEditor.EditServer(31393)] = 92;
			managerInstance[ViewEditor.EditServer(31400)] = 93;
			managerInstance[ViewEditor.EditServer(31421)] = 94;
			// Argument 31792 is passed here for 95 and again on the lines for 97, 109, 111, 112,
			// 117 and 125. If EditServer returns equal strings for equal arguments, these seven
			// lines all write the same key. That key then reads 95 after this line, 97 after the
			// next use, and so on until it ends at 125. In that case a key lookup can never return
			// 95, 97, 109, 111, 112 or 117.
			managerInstance[ViewEditor.EditServer(31792)] = 95;
			managerInstance[ViewEditor.EditServer(37766)] = 96;
			managerInstance[ViewEditor.EditServer(31792)] = 97;
			managerInstance[ViewEditor.EditServer(31805)] = 98;
			managerInstance[ViewEditor.EditServer(31513)] = 99;
			managerInstance[ViewEditor.EditServer(31834)] = 100;
			managerInstance[ViewEditor.EditServer(31915)] = 101;
			managerInstance[ViewEditor.EditServer(31712)] = 102;
			managerInstance[ViewEditor.EditServer(31725)] = 103;
			managerInstance[ViewEditor.EditServer(32002)] = 104;
			managerInstance[ViewEditor.EditServer(31932)] = 105;
			managerInstance[ViewEditor.EditServer(33026)] = 106;
			managerInstance[ViewEditor.EditServer(31633)] = 107;
			managerInstance[ViewEditor.EditServer(32234)] = 108;
			managerInstance[ViewEditor.EditServer(31792)] = 109;
			managerInstance[ViewEditor.EditServer(33139)] = 110;
			managerInstance[ViewEditor.EditServer(31792)] = 111;
			managerInstance[ViewEditor.EditServer(31792)] = 112;
			managerInstance[ViewEditor.EditServer(31277)] = 113;
			managerInstance[ViewEditor.EditServer(30782)] = 114;
			managerInstance[ViewEditor.EditServer(31581)] = 115;
			managerInstance[ViewEditor.EditServer(31859)] = 116;
			managerInstance[ViewEditor.EditServer(31792)] = 117;
			managerInstance[ViewEditor.EditServer(31699)] = 118;
			managerInstance[ViewEditor.EditServer(32167)] = 119;
			managerInstance[ViewEditor.EditServer(32023)] = 120;
			managerInstance[ViewEditor.EditServer(32387)] = 121;
			managerInstance[ViewEditor.EditServer(33491)] = 122;
			managerInstance[ViewEditor.EditServer(31660)] = 123;
			managerInstance[ViewEditor.EditServer(32312)] = 124;
			managerInstance[ViewEditor.EditServer(31792)] = 125;
			managerInstance[ViewEditor.EditServer(33604)] = 126;
			managerInstance[ViewEditor.EditServer(33120)] = 127;
			managerInstance[ViewEditor.EditServer(31442)] = 128;
			managerInstance[ViewEditor.EditServer(31463)] = 129;
			managerInstance[ViewEditor.EditServer(31472)] = 130;
			managerInstance[ViewEditor.EditServer(31541)] = 131;
			managerInstance[ViewEditor.EditServer(31506)] = 132;
			managerInstance[ViewEditor.EditServer(32492)] = 133;
			managerInstance[ViewEditor.EditServer(31526)] = 134;
			managerInstance[ViewEditor.EditServer(32077)] = 135;
			managerInstance[ViewEditor.EditServer(32668)] = 136;
			managerInstance[ViewEditor.EditServer(32185)] = 137;
			managerInstance[ViewEditor.EditServer(31606)] = 138;
			managerInstance[ViewEditor.EditServer(32361)] = 139;
			// In managerInstance the value 140 is keyed by argument 32606, which is passed nowhere
			// else in either method. AllocateDomain uses 30880 on its line for 140.
			managerInstance[ViewEditor.EditServer(32606)] = 140;
			managerInstance[ViewEditor.EditServer(32585)] = 141;
			managerInstance[ViewEditor.EditServer(32034)] = 142;
			managerInstance[ViewEditor.EditServer(32511)] = 143;
			managerInstance[ViewEditor.EditServer(32428)] = 144;
			managerInstance[ViewEditor.EditServer(32562)] = 145;
			managerInstance[ViewEditor.EditServer(32641)] = 146;
			managerInstance[ViewEditor.EditServer(31991)] = 147;
			managerInstance[ViewEditor.EditServer(32382)] = 148;
			managerInstance[ViewEditor.EditServer(31773)] = 149;
			managerInstance[ViewEditor.EditServer(31744)] = 150;
			managerInstance[ViewEditor.EditServer(32103)] = 151;
			managerInstance[ViewEditor.EditServer(32338)] = 152;
			managerInstance[ViewEditor.EditServer(32239)] = 153;
			managerInstance[ViewEditor.EditServer(31886)] = 154;
			managerInstance[ViewEditor.EditServer(32458)] = 155;
			managerInstance[ViewEditor.EditServer(32413)] = 156;
			managerInstance[ViewEditor.EditServer(32535)] = 157;
			managerInstance[ViewEditor.EditServer(31955)] = 158;
			managerInstance[ViewEditor.EditServer(32742)] = 159;
			managerInstance[ViewEditor.EditServer(32687)] = 160;
			managerInstance[ViewEditor.EditServer(32700)] = 161;
			managerInstance[ViewEditor.EditServer(32766)] = 162;
			managerInstance[ViewEditor.EditServer(32723)] = 163;
			managerInstance[ViewEditor.EditServer(32755)] = 164;
			managerInstance[ViewEditor.EditServer(32180)] = 165;
			managerInstance[ViewEditor.EditServer(32779)] = 166;
			managerInstance[ViewEditor.EditServer(32851)] = 167;
			managerInstance[ViewEditor.EditServer(32796)] = 168;
			managerInstance[ViewEditor.EditServer(32809)] = 169;
			managerInstance[ViewEditor.EditServer(32832)] = 170;
			managerInstance[ViewEditor.EditServer(32919)] = 171;
			managerInstance[ViewEditor.EditServer(32864)] = 172;
			managerInstance[ViewEditor.EditServer(32877)] = 173;
			managerInstance[ViewEditor.EditServer(32900)] = 174;
			managerInstance[ViewEditor.EditServer(32406)] = 175;
			managerInstance[ViewEditor.EditServer(32932)] = 176;
			managerInstance[ViewEditor.EditServer(33000)] = 177;
			managerInstance[ViewEditor.EditServer(32945)] = 178;
			managerInstance[ViewEditor.EditServer(32958)] = 179;
			managerInstance[ViewEditor.EditServer(33013)] = 180;
			managerInstance[ViewEditor.EditServer(32981)] = 181;
			managerInstance[ViewEditor.EditServer(32624)] = 182;
			managerInstance[ViewEditor.EditServer(32221)] = 183;
			managerInstance[ViewEditor.EditServer(33094)] = 184;
			managerInstance[ViewEditor.EditServer(33039)] = 185;
			managerInstance[ViewEditor.EditServer(33052)] = 186;
			managerInstance[ViewEditor.EditServer(33075)] = 187;
			managerInstance[ViewEditor.EditServer(33107)] = 188;
			managerInstance[ViewEditor.EditServer(32447)] = 189;
			managerInstance[ViewEditor.EditServer(32317)] = 190;
			managerInstance[ViewEditor.EditServer(33207)] = 191;
			managerInstance[ViewEditor.EditServer(33152)] = 192;
			managerInstance[ViewEditor.EditServer(33165)] = 193;
			managerInstance[ViewEditor.EditServer(33231)] = 194;
			managerInstance[ViewEditor.EditServer(33188)] = 195;
			managerInstance[ViewEditor.EditServer(33220)] = 196;
			managerInstance[ViewEditor.EditServer(32264)] = 197;
			managerInstance[ViewEditor.EditServer(33244)] = 198;
			managerInstance[ViewEditor.EditServer(33316)] = 199;
			managerInstance[ViewEditor.EditServer(33261)] = 200;
			managerInstance[ViewEditor.EditServer(33274)] = 201;
			managerInstance[ViewEditor.EditServer(33297)] = 202;
			managerInstance[ViewEditor.EditServer(33384)] = 203;
			managerInstance[ViewEditor.EditServer(33329)] = 204;
			managerInstance[ViewEditor.EditServer(33342)] = 205;
			managerInstance[ViewEditor.EditServer(33365)] = 206;
			managerInstance[ViewEditor.EditServer(32617)] = 207;
			managerInstance[ViewEditor.EditServer(33397)] = 208;
			managerInstance[ViewEditor.EditServer(33465)] = 209;
			managerInstance[ViewEditor.EditServer(33410)] = 210;
			managerInstance[ViewEditor.EditServer(33423)] = 211;
			managerInstance[ViewEditor.EditServer(33478)] = 212;
			managerInstance[ViewEditor.EditServer(33446)] = 213;
			managerInstance[ViewEditor.EditServer(32479)] = 214;
			managerInstance[ViewEditor.EditServer(32299)] = 215;
			managerInstance[ViewEditor.EditServer(33559)] = 216;
			managerInstance[ViewEditor.EditServer(33504)] = 217;
			managerInstance[ViewEditor.EditServer(33517)] = 218;
			managerInstance[ViewEditor.EditServer(33540)] = 219;
			managerInstance[ViewEditor.EditServer(33572)] = 220;
			managerInstance[ViewEditor.EditServer(32524)] = 221;
			// Last entry, so the values span 0 to 222, which is 223 assignments. The dictionary's
			// Count is 223 only if all keys are distinct. If the seven calls with 31792 return one
			// string and the rest differ, Count is 223 - 6 = 217, so Count cannot stand in for the
			// highest code plus one.
			managerInstance[ViewEditor.EditServer(33585)] = 222;
		}

		#endregion

		/// <summary>
		/// Fills windowToken from the same argument-to-value list as InsertXmlFile, except on the
		/// line that assigns 140. It does not touch managerInstance, so the two tables can be built
		/// separately and in either order. Code that expects both tables to give the same code for
		/// a key must keep the two lists in step when either one is edited.
		/// </summary>
		private static void AllocateDomain()
		{
			// Replacing windowToken with a fresh dictionary means repeated calls rebuild this
			// table from nothing. As with managerInstance, an exception from EditServer or the
			// indexer partway through leaves the field pointing at a partly filled dictionary,
			// because the field is assigned before any entries are added.
			windowToken = new Dictionary<string, int>();

			windowToken[ViewEditor.EditServer(30673)] = 0;
			windowToken[ViewEditor.EditServer(30684)] = 1;
			windowToken[ViewEditor.EditServer(30697)] = 2;
			windowToken[ViewEditor.EditServer(30714)] = 3;
			windowToken[ViewEditor.EditServer(30735)] = 4;
			windowToken[ViewEditor.EditServer(30748)] = 5;
			windowToken[ViewEditor.EditServer(30763)] = 6;
			windowToken[ViewEditor.EditServer(31558)] = 7;
			windowToken[ViewEditor.EditServer(30803)] = 8;
			windowToken[ViewEditor.EditServer(30822)] = 9;
			windowToken[ViewEditor.EditServer(30843)] = 10;
			windowToken[ViewEditor.EditServer(30860)] = 11;
			windowToken[ViewEditor.EditServer(30869)] = 12;
			// Argument 30880 gives 13 here and is passed again on the line for 140 further down.
			// If equal arguments yield equal strings, that later line overwrites this one, so the
			// key reads 13 after this line and 140 at the end. In managerInstance, where 30880
			// appears only once, the same key stays at 13.
			windowToken[ViewEditor.EditServer(30880)] = 13;
			windowToken[ViewEditor.EditServer(30893)] = 14;
			windowToken[ViewEditor.EditServer(30906)] = 15;
			windowToken[ViewEditor.EditServer(30917)] = 16;
			windowToken[ViewEditor.EditServer(30926)] = 17;
			windowToken[ViewEditor.EditServer(30933)] = 18;
			windowToken[ViewEditor.EditServer(30940)] = 19;
			windowToken[ViewEditor.EditServer(30951)] = 20;
			windowToken[ViewEditor.EditServer(30960)] = 21;
			windowToken[ViewEditor.EditServer(30969)] = 22;
			windowToken[ViewEditor.EditServer(30976)] = 23;
			windowToken[ViewEditor.EditServer(30987)] = 24;
			windowToken[ViewEditor.EditServer(30998)] = 25;
			windowToken[ViewEditor.EditServer(31007)] = 26;
			windowToken[ViewEditor.EditServer(31018)] = 27;
			windowToken[ViewEditor.EditServer(31037)] = 28;
			windowToken[ViewEditor.EditServer(31046)] = 29;
			windowToken[ViewEditor.EditServer(31057)] = 30;
			windowToken[ViewEditor.EditServer(31072)] = 31;
			windowToken[ViewEditor.EditServer(31089)] = 32;
			windowToken[ViewEditor.EditServer(31094)] = 33;
			windowToken[ViewEditor.EditServer(31097)] = 34;
			windowToken[ViewEditor.EditServer(31100)] = 35;
			windowToken[ViewEditor.EditServer(31103)] = 36;
			windowToken[ViewEditor.EditServer(31106)] = 37;
			windowToken[ViewEditor.EditServer(31109)] = 38;
			windowToken[ViewEditor.EditServer(31112)] = 39;
			// Argument 166 here and 163 on the line for 54 are the only small arguments in this
			// list, and the same holds in InsertXmlFile. Their values, 40 and 54, follow the
			// running sequence like every other line.
			windowToken[ViewEditor.EditServer(166)] = 40;
			windowToken[ViewEditor.EditServer(31115)] = 41;
			windowToken[ViewEditor.EditServer(31118)] = 42;
			windowToken[ViewEditor.EditServer(31121)] = 43;
			windowToken[ViewEditor.EditServer(31124)] = 44;
			windowToken[ViewEditor.EditServer(31127)] = 45;
			windowToken[ViewEditor.EditServer(31130)] = 46;
			windowToken[ViewEditor.EditServer(31133)] = 47;
			windowToken[ViewEditor.EditServer(31136)] = 48;
			windowToken[ViewEditor.EditServer(31139)] = 49;
			windowToken[ViewEditor.EditServer(31142)] = 50;
			windowToken[ViewEditor.EditServer(31145)] = 51;
			windowToken[ViewEditor.EditServer(31148)] = 52;
			windowToken[ViewEditor.EditServer(31151)] = 53;
			windowToken[ViewEditor.EditServer(163)] = 54;
			windowToken[ViewEditor.EditServer(31154)] = 55;
			windowToken[ViewEditor.EditServer(31157)] = 56;
			windowToken[ViewEditor.EditServer(31160)] = 57;
			windowToken[ViewEditor.EditServer(31163)] = 58;
			windowToken[ViewEditor.EditServer(31166)] = 59;
			windowToken[ViewEditor.EditServer(31189)] = 60;
			windowToken[ViewEditor.EditServer(31208)] = 61;
			windowToken[ViewEditor.EditServer(31233)] = 62;
			windowToken[ViewEditor.EditServer(31256)] = 63;
			windowToken[ViewEditor.EditServer(31980)] = 64;
			windowToken[ViewEditor.EditServer(31296)] = 65;
			windowToken[ViewEditor.EditServer(31299)] = 66;
			windowToken[ViewEditor.EditServer(31302)] = 67;
			windowToken[ViewEditor.EditServer(31305)] = 68;
			windowToken[ViewEditor.EditServer(31308)] = 69;
			windowToken[ViewEditor.EditServer(31311)] = 70;
			windowToken[ViewEditor.EditServer(31314)] = 71;
			windowToken[ViewEditor.EditServer(31317)] = 72;
			windowToken[ViewEditor.EditServer(31320)] = 73;
			windowToken[ViewEditor.EditServer(31323)] = 74;
			windowToken[ViewEditor.EditServer(31326)] = 75;
			windowToken[ViewEditor.EditServer(31329)] = 76;
			windowToken[ViewEditor.EditServer(31332)] = 77;
			windowToken[ViewEditor.EditServer(31335)] = 78;
			windowToken[ViewEditor.EditServer(31338)] = 79;
			windowToken[ViewEditor.EditServer(31341)] = 80;
			windowToken[ViewEditor.EditServer(31344)] = 81;
			windowToken[ViewEditor.EditServer(31347)] = 82;
			windowToken[ViewEditor.EditServer(31350)] = 83;
			windowToken[ViewEditor.EditServer(31353)] = 84;
			windowToken[ViewEditor.EditServer(31356)] = 85;
			windowToken[ViewEditor.EditServer(31359)] = 86;
			windowToken[ViewEditor.EditServer(31362)] = 87;
			windowToken[ViewEditor.EditServer(31365)] = 88;
			windowToken[ViewEditor.EditServer(31368)] = 89;
			windowToken[ViewEditor.EditServer(31371)] = 90;
			windowToken[ViewEditor.EditServer(31374)] = 91;
			windowToken[ViewEditor.EditServer(31393)] = 92;
			windowToken[ViewEditor.EditServer(31400)] = 93;
			windowToken[ViewEditor.EditServer(31421)] = 94;
			// The same run of 31792 arguments appears here as in InsertXmlFile, on the lines for
			// 95, 97, 109, 111, 112, 117 and 125. With equal strings for equal arguments, the last
			// of them sets the final value, 125, for that key in this table too.
			windowToken[ViewEditor.EditServer(31792)] = 95;
			windowToken[ViewEditor.EditServer(37766)] = 96;
			windowToken[ViewEditor.EditServer(31792)] = 97;
			windowToken[ViewEditor.EditServer(31805)] = 98;
			windowToken[ViewEditor.EditServer(31513)] = 99;
			windowToken[ViewEditor.EditServer(31834)] = 100;
			windowToken[ViewEditor.EditServer(31915)] = 101;
			windowToken[ViewEditor.EditServer(31712)] = 102;
			windowToken[ViewEditor.EditServer(31725)] = 103;
			windowToken[ViewEditor.EditServer(32002)] = 104;
			windowToken[ViewEditor.EditServer(31932)] = 105;
			// The codes from 95 upward are not matched to ascending arguments; argument 33026 gets
			// 106 here while 31633 gets 107 on the next line. Anyone matching codes to keys should
			// go by the pairs on each line, not by numeric order of the arguments.
			windowToken[ViewEditor.EditServer(33026)] = 106;
			windowToken[ViewEditor.EditServer(31633)] = 107;
			windowToken[ViewEditor.EditServer(32234)] = 108;
			windowToken[ViewEditor.EditServer(31792)] = 109;
			windowToken[ViewEditor.EditServer(33139)] = 110;
			windowToken[ViewEditor.EditServer(31792)] = 111;
			windowToken[ViewEditor.EditServer(31792)] = 112;
			windowToken[ViewEditor.EditServer(31277)] = 113;
			windowToken[ViewEditor.EditServer(30782)] = 114;
			windowToken[ViewEditor.EditServer(31581)] = 115;
			windowToken[ViewEditor.EditServer(31859)] = 116;
			windowToken[ViewEditor.EditServer(31792)] = 117;
			windowToken[ViewEditor.EditServer(31699)] = 118;
			windowToken[ViewEditor.EditServer(32167)] = 119;
			windowToken[ViewEditor.EditServer(32023)] = 120;
			windowToken[ViewEditor.EditServer(32387)] = 121;
			windowToken[ViewEditor.EditServer(33491)] = 122;
			windowToken[ViewEditor.EditServer(31660)] = 123;
			windowToken[ViewEditor.EditServer(32312)] = 124;
			windowToken[ViewEditor.EditServer(31792)] = 125;
			windowToken[ViewEditor.EditServer(33604)] = 126;
			windowToken[ViewEditor.EditServer(33120)] = 127;
			windowToken[ViewEditor.EditServer(31442)] = 128;
			windowToken[ViewEditor.EditServer(31463)] = 129;
			windowToken[ViewEditor.EditServer(31472)] = 130;
			windowToken[ViewEditor.EditServer(31541)] = 131;
			windowToken[ViewEditor.EditServer(31506)] = 132;
			windowToken[ViewEditor.EditServer(32492)] = 133;
			windowToken[ViewEditor.EditServer(31526)] = 134;
			windowToken[ViewEditor.EditServer(32077)] = 135;
			windowToken[ViewEditor.EditServer(32668)] = 136;
			windowToken[ViewEditor.EditServer(32185)] = 137;
			windowToken[ViewEditor.EditServer(31606)] = 138;
			windowToken[ViewEditor.EditServer(32361)] = 139;
			// This is the one line where the two tables differ: windowToken passes 30880 here,
			// while managerInstance passes 32606. Unless EditServer maps two different arguments
			// to the same string, the key built from 32606 has no entry in windowToken, so a
			// lookup of it fails here but returns 140 in managerInstance.
			windowToken[ViewEditor.EditServer(30880)] = 140;
			windowToken[ViewEditor.EditServer(32585)] = 141;
			windowToken[ViewEditor.EditServer(32034)] = 142;
			windowToken[ViewEditor.EditServer(32511)] = 143;
			windowToken[ViewEditor.EditServer(32428)] = 144;
			windowToken[ViewEditor.EditServer(32562)] = 145;
			windowToken[ViewEditor.EditServer(32641)] = 146;
			windowToken[ViewEditor.EditServer(31991)] = 147;
			windowToken[ViewEditor.EditServer(32382)] = 148;
			windowToken[ViewEditor.EditServer(31773)] = 149;
			windowToken[ViewEditor.EditServer(31744)] = 150;
			windowToken[ViewEditor.EditServer(32103)] = 151;
			windowToken[ViewEditor.EditServer(32338)] = 152;
			windowToken[ViewEditor.EditServer(32239)] = 153;
			windowToken[ViewEditor.EditServer(31886)] = 154;
			windowToken[ViewEditor.EditServer(32458)] = 155;
			windowToken[ViewEditor.EditServer(32413)] = 156;
			windowToken[ViewEditor.EditServer(32535)] = 157;
			windowToken[ViewEditor.EditServer(31955)] = 158;
			windowToken[ViewEditor.EditServer(32742)] = 159;
			windowToken[ViewEditor.EditServer(32687)] = 160;
			windowToken[ViewEditor.EditServer(32700)] = 161;
			windowToken[ViewEditor.EditServer(32766)] = 162;
			windowToken[ViewEditor.EditServer(32723)] = 163;
			windowToken[ViewEditor.EditServer(32755)] = 164;
			windowToken[ViewEditor.EditServer(32180)] = 165;
			windowToken[ViewEditor.EditServer(32779)] = 166;
			windowToken[ViewEditor.EditServer(32851)] = 167;
			windowToken[ViewEditor.EditServer(32796)] = 168;
			windowToken[ViewEditor.EditServer(32809)] = 169;
			windowToken[ViewEditor.EditServer(32832)] = 170;
			windowToken[ViewEditor.EditServer(32919)] = 171;
			windowToken[ViewEditor.EditServer(32864)] = 172;
			windowToken[ViewEditor.EditServer(32877)] = 173;
			windowToken[ViewEditor.EditServer(32900)] = 174;
			windowToken[ViewEditor.EditServer(32406)] = 175;
			windowToken[ViewEditor.EditServer(32932)] = 176;
			windowToken[ViewEditor.EditServer(33000)] = 177;
			windowToken[ViewEditor.EditServer(32945)] = 178;
			windowToken[ViewEditor.EditServer(32958)] = 179;
			windowToken[ViewEditor.EditServer(33013)] = 180;
			windowToken[ViewEditor.EditServer(32981)] = 181;
			windowToken[ViewEditor.EditServer(32624)] = 182;
			windowToken[ViewEditor.EditServer(32221)] = 183;
			windowToken[ViewEditor.EditServer(33094)] = 184;
			windowToken[ViewEditor.EditServer(33039)] = 185;
			windowToken[ViewEditor.EditServer(33052)] = 186;
			windowToken[ViewEditor.EditServer(33075)] = 187;
			windowToken[ViewEditor.EditServer(33107)] = 188;
			// The values from 133 up to 222 keep the same argument-to-value pairs as in
			// managerInstance, so a key built from any of these arguments yields the same code
			// from either table. The exception is a key whose last assignment was overwritten by a
			// repeated argument.
			windowToken[ViewEditor.EditServer(32447)] = 189;
			windowToken[ViewEditor.EditServer(32317)] = 190;
			windowToken[ViewEditor.EditServer(33207)] = 191;
			windowToken[ViewEditor.EditServer(33152)] = 192;
			windowToken[ViewEditor.EditServer(33165)] = 193;
			windowToken[ViewEditor.EditServer(33231)] = 194;
			windowToken[ViewEditor.EditServer(33188)] = 195;
			windowToken[ViewEditor.EditServer(33220)] = 196;
			windowToken[ViewEditor.EditServer(32264)] = 197;
			windowToken[ViewEditor.EditServer(33244)] = 198;
			windowToken[ViewEditor.EditServer(33316)] = 199;
			windowToken[ViewEditor.EditServer(33261)] = 200;
			windowToken[ViewEditor.EditServer(33274)] = 201;
			windowToken[ViewEditor.EditServer(33297)] = 202;
			windowToken[ViewEditor.EditServer(33384)] = 203;
			windowToken[ViewEditor.EditServer(33329)] = 204;
			windowToken[ViewEditor.EditServer(33342)] = 205;
			windowToken[ViewEditor.EditServer(33365)] = 206;
			windowToken[ViewEditor.EditServer(32617)] = 207;
			windowToken[ViewEditor.EditServer(33397)] = 208;
			windowToken[ViewEditor.EditServer(33465)] = 209;
			windowToken[ViewEditor.EditServer(33410)] = 210;
			windowToken[ViewEditor.EditServer(33423)] = 211;
			windowToken[ViewEditor.EditServer(33478)] = 212;
			windowToken[ViewEditor.EditServer(33446)] = 213;
			windowToken[ViewEditor.EditServer(32479)] = 214;
			windowToken[ViewEditor.EditServer(32299)] = 215;
			windowToken[ViewEditor.EditServer(33559)] = 216;
			windowToken[ViewEditor.EditServer(33504)] = 217;
			windowToken[ViewEditor.EditServer(33517)] = 218;
			windowToken[ViewEditor.EditServer(33540)] = 219;
			windowToken[ViewEditor.EditServer(33572)] = 220;
			windowToken[ViewEditor.EditServer(32524)] = 221;
			// The last entry, value 222, closes the fill. Suppose the repeated arguments 31792 and
			// 30880 each yield one string and all other keys differ. Then windowToken ends with
			// 223 - 6 - 1 = 216 entries, one fewer than managerInstance under the same assumption.
			// The missing entry is the key built from 32606, which this table never adds.
			windowToken[ViewEditor.EditServer(33585)] = 222;
		}
	}
	
	
}
