/*
 * Fills two static string-to-integer lookup tables, childFilter and containerInstance, from one
 * fixed list of 223 entries. Each key is the string AssistantSet.EditComponent returns for a
 * numeric argument, and each value is a literal integer that rises by one per line, from 0 to 222.
 * IncreaseReference and OrderPartition use the same arguments and values in the same order, so the
 * two fields end up with equal contents but as separate dictionary objects. Neither method reads
 * the other's field or returns anything, so callers see the result only through the two fields.
 * Keys are written with the indexer, so a key that appears twice keeps the value written last.
 */
namespace MivaFen.Render.Mono
{
	internal partial class WindowSet : MethodLoader
	{
		/// <summary>
		/// Rebuilds childFilter from scratch on every call. A second call puts a new dictionary in
		/// the field, so code that kept a reference to the earlier one still sees the earlier
		/// object while new lookups through the field go to the fresh table. The method has no
		/// parameters or return value, so its only effect is the field assignment and the
		/// dictionary it fills.
		/// </summary>
		private static void IncreaseReference()
		{
			// With the default comparer, string keys are compared ordinally and case-sensitively,
			// so a lookup matches only a string with exactly the same characters as one
			// EditComponent returned. The field is assigned before any entry is added, so while
			// the lines below run, anything reading childFilter sees a table that is only partly
			// filled.
			WindowSet.childFilter = new System.Collections.Generic.Dictionary<string, int>();
			// Each entry uses the indexer setter rather than Add. An existing key is therefore
			// overwritten instead of raising an exception, and the count does not grow. A null key
			// from EditComponent would still throw ArgumentNullException, and the entries before
			// it would stay in the table. Values start at 0 here and follow line order, not the
			// argument.
			WindowSet.childFilter[AssistantSet.EditComponent(29100)] = 0;
			WindowSet.childFilter[AssistantSet.EditComponent(29111)] = 1;
			WindowSet.childFilter[AssistantSet.EditComponent(29124)] = 2;
			WindowSet.childFilter[AssistantSet.EditComponent(29141)] = 3;
			WindowSet.childFilter[AssistantSet.EditComponent(29162)] = 4;
			WindowSet.childFilter[AssistantSet.EditComponent(29175)] = 5;
			WindowSet.childFilter[AssistantSet.EditComponent(29190)] = 6;
			// Values are literals tied to each line's place in the list, not computed from the
			// argument. For example, 29991 sits between 29190 and 29230 yet gets 7 because it is
			// the eighth line. Inserting or removing a line shifts nothing else, so keeping the
			// values consecutive means renumbering the following lines by hand.
			WindowSet.childFilter[AssistantSet.EditComponent(29991)] = 7;
			WindowSet.childFilter[AssistantSet.EditComponent(29230)] = 8;
			WindowSet.childFilter[AssistantSet.EditComponent(29249)] = 9;
			WindowSet.childFilter[AssistantSet.EditComponent(29270)] = 10;
			WindowSet.childFilter[AssistantSet.EditComponent(29287)] = 11;
			WindowSet.childFilter[AssistantSet.EditComponent(29296)] = 12;
			WindowSet.childFilter[AssistantSet.EditComponent(29307)] = 13;
			WindowSet.childFilter[AssistantSet.EditComponent(29320)] = 14;
			WindowSet.childFilter[AssistantSet.EditComponent(29333)] = 15;
			WindowSet.childFilter[AssistantSet.EditComponent(29344)] = 16;
			WindowSet.childFilter[AssistantSet.EditComponent(29353)] = 17;
			WindowSet.childFilter[AssistantSet.EditComponent(29360)] = 18;
			WindowSet.childFilter[AssistantSet.EditComponent(29367)] = 19;
			WindowSet.childFilter[AssistantSet.EditComponent(29378)] = 20;
			WindowSet.childFilter[AssistantSet.EditComponent(29387)] = 21;
			WindowSet.childFilter[AssistantSet.EditComponent(29396)] = 22;
			WindowSet.childFilter[AssistantSet.EditComponent(29403)] = 23;
			WindowSet.childFilter[AssistantSet.EditComponent(29414)] = 24;
			WindowSet.childFilter[AssistantSet.EditComponent(29425)] = 25;
			WindowSet.childFilter[AssistantSet.EditComponent(29434)] = 26;
			WindowSet.childFilter[AssistantSet.EditComponent(29445)] = 27;
			WindowSet.childFilter[AssistantSet.EditComponent(29464)] = 28;
			WindowSet.childFilter[AssistantSet.EditComponent(29473)] = 29;
			WindowSet.childFilter[AssistantSet.EditComponent(29484)] = 30;
			WindowSet.childFilter[AssistantSet.EditComponent(29499)] = 31;
			WindowSet.childFilter[AssistantSet.EditComponent(29516)] = 32;
			// From 29521 to 29599 the arguments rise by 3 while the values rise by 1, so within
			// this run only, value = 33 + (argument − 29521) / 3. For example, 29599 gives 33 + 78
			// / 3 = 59, which matches the last line of the run.
			WindowSet.childFilter[AssistantSet.EditComponent(29521)] = 33;
			WindowSet.childFilter[AssistantSet.EditComponent(29524)] = 34;
			WindowSet.childFilter[AssistantSet.EditComponent(29527)] = 35;
			WindowSet.childFilter[AssistantSet.EditComponent(29530)] = 36;
			WindowSet.childFilter[AssistantSet.EditComponent(29533)] = 37;
			WindowSet.childFilter[AssistantSet.EditComponent(29536)] = 38;
			WindowSet.childFilter[AssistantSet.EditComponent(29539)] = 39;
			WindowSet.childFilter[AssistantSet.EditComponent(29542)] = 40;
			WindowSet.childFilter[AssistantSet.EditComponent(29545)] = 41;
			WindowSet.childFilter[AssistantSet.EditComponent(29548)] = 42;
			WindowSet.childFilter[AssistantSet.EditComponent(29551)] = 43;
			WindowSet.childFilter[AssistantSet.EditComponent(29554)] = 44;
			WindowSet.childFilter[AssistantSet.EditComponent(29557)] = 45;
			WindowSet.childFilter[AssistantSet.EditComponent(29560)] = 46;
			WindowSet.childFilter[AssistantSet.EditComponent(29563)] = 47;
			WindowSet.childFilter[AssistantSet.EditComponent(29566)] = 48;
			WindowSet.childFilter[AssistantSet.EditComponent(29569)] = 49;
			WindowSet.childFilter[AssistantSet.EditComponent(29572)] = 50;
			WindowSet.childFilter[AssistantSet.EditComponent(29575)] = 51;
			WindowSet.childFilter[AssistantSet.EditComponent(29578)] = 52;
			WindowSet.childFilter[AssistantSet.EditComponent(29581)] = 53;
			WindowSet.childFilter[AssistantSet.EditComponent(29584)] = 54;
			WindowSet.childFilter[AssistantSet.EditComponent(29587)] = 55;
			WindowSet.childFilter[AssistantSet.EditComponent(29590)] = 56;
			WindowSet.childFilter[AssistantSet.EditComponent(29593)] = 57;
			WindowSet.childFilter[AssistantSet.EditComponent(29596)] = 58;
			WindowSet.childFilter[AssistantSet.EditComponent(29599)] = 59;
			WindowSet.childFilter[AssistantSet.EditComponent(29622)] = 60;
			WindowSet.childFilter[AssistantSet.EditComponent(29641)] = 61;
			WindowSet.childFilter[AssistantSet.EditComponent(29666)] = 62;
			WindowSet.childFilter[AssistantSet.EditComponent(29689)] = 63;
			// 30413 breaks the rising sequence of arguments but still takes the next value, 64.
			// The run that follows again steps the argument by 3 from 29729 at value 65, so 29807
			// gives 65 + 78 / 3 = 91.
			WindowSet.childFilter[AssistantSet.EditComponent(30413)] = 64;
			WindowSet.childFilter[AssistantSet.EditComponent(29729)] = 65;
			WindowSet.childFilter[AssistantSet.EditComponent(29732)] = 66;
			WindowSet.childFilter[AssistantSet.EditComponent(29735)] = 67;
			WindowSet.childFilter[AssistantSet.EditComponent(29738)] = 68;
			WindowSet.childFilter[AssistantSet.EditComponent(29741)] = 69;
			WindowSet.childFilter[AssistantSet.EditComponent(29744)] = 70;
			WindowSet.childFilter[AssistantSet.EditComponent(29747)] = 71;
			WindowSet.childFilter[AssistantSet.EditComponent(29750)] = 72;
			WindowSet.childFilter[AssistantSet.EditComponent(29753)] = 73;
			WindowSet.childFilter[AssistantSet.EditComponent(29756)] = 74;
			WindowSet.childFilter[AssistantSet.EditComponent(29759)] = 75;
			WindowSet.childFilter[AssistantSet.EditComponent(29762)] = 76;
			WindowSet.childFilter[AssistantSet.EditComponent(29765)] = 77;
			WindowSet.childFilter[AssistantSet.EditComponent(29768)] = 78;
			WindowSet.childFilter[AssistantSet.EditComponent(29771)] = 79;
			WindowSet.childFilter[AssistantSet.EditComponent(29774)] = 80;
			WindowSet.childFilter[AssistantSet.EditComponent(29777)] = 81;
			WindowSet.childFilter[AssistantSet.EditComponent(29780)] = 82;
			WindowSet.childFilter[AssistantSet.EditComponent(29783)] = 83;
			WindowSet.childFilter[AssistantSet.EditComponent(29786)] = 84;
			WindowSet.childFilter[AssistantSet.EditComponent(29789)] = 85;
			WindowSet.childFilter[AssistantSet.EditComponent(29792)] = 86;
			WindowSet.childFilter[AssistantSet.EditComponent(29795)] = 87;
			WindowSet.childFilter[AssistantSet.EditComponent(29798)] = 88;
			WindowSet.childFilter[AssistantSet.EditComponent(29801)] = 89;
			WindowSet.childFilter[AssistantSet.EditComponent(29804)] = 90;
			WindowSet.childFilter[AssistantSet.EditComponent(29807)] = 91;
			WindowSet.childFilter[AssistantSet.EditComponent(29826)] = 92;
			WindowSet.childFilter[AssistantSet.EditComponent(29833)] = 93;
			WindowSet.childFilter[AssistantSet.EditComponent(29854)] = 94;
			// 30225 is passed seven times, with values 95, 97, 109, 111, 112, 117 and 125. If
			// EditComponent returns equal strings for equal arguments, each later write replaces
			// the earlier one, so after the method ends that key maps to 125. A lookup by that key
			// then cannot return 95, 97, 109, 111, 112 or 117.
			WindowSet.childFilter[AssistantSet.EditComponent(30225)] = 95;
			// 36199 lies far outside the 29100–32037 span of the other arguments, yet its value is
			// simply the next in line, 96, like every other entry here.
			WindowSet.childFilter[AssistantSet.EditComponent(36199)] = 96;
			// Second use of 30225. If the string matches the one from two lines up, the stored
			// value changes from 95 to 97 and the dictionary's count stays the same.
			WindowSet.childFilter[AssistantSet.EditComponent(30225)] = 97;
			WindowSet.childFilter[AssistantSet.EditComponent(30238)] = 98;
			WindowSet.childFilter[AssistantSet.EditComponent(29946)] = 99;
			WindowSet.childFilter[AssistantSet.EditComponent(30267)] = 100;
			WindowSet.childFilter[AssistantSet.EditComponent(30348)] = 101;
			WindowSet.childFilter[AssistantSet.EditComponent(30145)] = 102;
			WindowSet.childFilter[AssistantSet.EditComponent(30158)] = 103;
			WindowSet.childFilter[AssistantSet.EditComponent(30435)] = 104;
			WindowSet.childFilter[AssistantSet.EditComponent(30365)] = 105;
			WindowSet.childFilter[AssistantSet.EditComponent(31459)] = 106;
			WindowSet.childFilter[AssistantSet.EditComponent(30066)] = 107;
			WindowSet.childFilter[AssistantSet.EditComponent(30667)] = 108;
			// Third use of 30225, which makes the stored value 109 if the string is the same as
			// before.
			WindowSet.childFilter[AssistantSet.EditComponent(30225)] = 109;
			WindowSet.childFilter[AssistantSet.EditComponent(31572)] = 110;
			WindowSet.childFilter[AssistantSet.EditComponent(30225)] = 111;
			// Fifth use of 30225, directly after the fourth. Under the same condition the value
			// 111 written one line above lasts only until this line replaces it with 112.
			WindowSet.childFilter[AssistantSet.EditComponent(30225)] = 112;
			WindowSet.childFilter[AssistantSet.EditComponent(29710)] = 113;
			WindowSet.childFilter[AssistantSet.EditComponent(29209)] = 114;
			WindowSet.childFilter[AssistantSet.EditComponent(30014)] = 115;
			WindowSet.childFilter[AssistantSet.EditComponent(30292)] = 116;
			// Sixth use of 30225, which sets 117 if the string is the same.
			WindowSet.childFilter[AssistantSet.EditComponent(30225)] = 117;
			WindowSet.childFilter[AssistantSet.EditComponent(30132)] = 118;
			WindowSet.childFilter[AssistantSet.EditComponent(30600)] = 119;
			WindowSet.childFilter[AssistantSet.EditComponent(30456)] = 120;
			WindowSet.childFilter[AssistantSet.EditComponent(30820)] = 121;
			WindowSet.childFilter[AssistantSet.EditComponent(31924)] = 122;
			WindowSet.childFilter[AssistantSet.EditComponent(30093)] = 123;
			WindowSet.childFilter[AssistantSet.EditComponent(30745)] = 124;
			// Last use of 30225, so 125 is the value a lookup of that key returns once the method
			// has finished, provided EditComponent gives the same string for each of the seven
			// calls.
			WindowSet.childFilter[AssistantSet.EditComponent(30225)] = 125;
			WindowSet.childFilter[AssistantSet.EditComponent(32037)] = 126;
			WindowSet.childFilter[AssistantSet.EditComponent(31553)] = 127;
			WindowSet.childFilter[AssistantSet.EditComponent(29875)] = 128;
			WindowSet.childFilter[AssistantSet.EditComponent(29896)] = 129;
			WindowSet.childFilter[AssistantSet.EditComponent(29905)] = 130;
			WindowSet.childFilter[AssistantSet.EditComponent(29974)] = 131;
			WindowSet.childFilter[AssistantSet.EditComponent(29939)] = 132;
			WindowSet.childFilter[AssistantSet.EditComponent(30925)] = 133;
			WindowSet.childFilter[AssistantSet.EditComponent(29959)] = 134;
			WindowSet.childFilter[AssistantSet.EditComponent(30510)] = 135;
			WindowSet.childFilter[AssistantSet.EditComponent(31101)] = 136;
			WindowSet.childFilter[AssistantSet.EditComponent(30618)] = 137;
			WindowSet.childFilter[AssistantSet.EditComponent(30039)] = 138;
			WindowSet.childFilter[AssistantSet.EditComponent(30794)] = 139;
			// 29307 was already passed for value 13. If the same string comes back, this line
			// replaces 13 with 140, so a lookup returns 140 and no key leads to 13.
			WindowSet.childFilter[AssistantSet.EditComponent(29307)] = 140;
			WindowSet.childFilter[AssistantSet.EditComponent(31018)] = 141;
			WindowSet.childFilter[AssistantSet.EditComponent(30467)] = 142;
			WindowSet.childFilter[AssistantSet.EditComponent(30944)] = 143;
			WindowSet.childFilter[AssistantSet.EditComponent(30861)] = 144;
			WindowSet.childFilter[AssistantSet.EditComponent(30995)] = 145;
			WindowSet.childFilter[AssistantSet.EditComponent(31074)] = 146;
			WindowSet.childFilter[AssistantSet.EditComponent(30424)] = 147;
			WindowSet.childFilter[AssistantSet.EditComponent(30815)] = 148;
			WindowSet.childFilter[AssistantSet.EditComponent(30206)] = 149;
			WindowSet.childFilter[AssistantSet.EditComponent(30177)] = 150;
			WindowSet.childFilter[AssistantSet.EditComponent(30536)] = 151;
			WindowSet.childFilter[AssistantSet.EditComponent(30771)] = 152;
			WindowSet.childFilter[AssistantSet.EditComponent(30672)] = 153;
			WindowSet.childFilter[AssistantSet.EditComponent(30319)] = 154;
			WindowSet.childFilter[AssistantSet.EditComponent(30891)] = 155;
			WindowSet.childFilter[AssistantSet.EditComponent(30846)] = 156;
			WindowSet.childFilter[AssistantSet.EditComponent(30968)] = 157;
			WindowSet.childFilter[AssistantSet.EditComponent(30388)] = 158;
			WindowSet.childFilter[AssistantSet.EditComponent(31175)] = 159;
			WindowSet.childFilter[AssistantSet.EditComponent(31120)] = 160;
			WindowSet.childFilter[AssistantSet.EditComponent(31133)] = 161;
			WindowSet.childFilter[AssistantSet.EditComponent(31199)] = 162;
			WindowSet.childFilter[AssistantSet.EditComponent(31156)] = 163;
			WindowSet.childFilter[AssistantSet.EditComponent(31188)] = 164;
			WindowSet.childFilter[AssistantSet.EditComponent(30613)] = 165;
			WindowSet.childFilter[AssistantSet.EditComponent(31212)] = 166;
			WindowSet.childFilter[AssistantSet.EditComponent(31284)] = 167;
			WindowSet.childFilter[AssistantSet.EditComponent(31229)] = 168;
			WindowSet.childFilter[AssistantSet.EditComponent(31242)] = 169;
			WindowSet.childFilter[AssistantSet.EditComponent(31265)] = 170;
			WindowSet.childFilter[AssistantSet.EditComponent(31352)] = 171;
			WindowSet.childFilter[AssistantSet.EditComponent(31297)] = 172;
			WindowSet.childFilter[AssistantSet.EditComponent(31310)] = 173;
			WindowSet.childFilter[AssistantSet.EditComponent(31333)] = 174;
			WindowSet.childFilter[AssistantSet.EditComponent(30839)] = 175;
			WindowSet.childFilter[AssistantSet.EditComponent(31365)] = 176;
			WindowSet.childFilter[AssistantSet.EditComponent(31433)] = 177;
			WindowSet.childFilter[AssistantSet.EditComponent(31378)] = 178;
			WindowSet.childFilter[AssistantSet.EditComponent(31391)] = 179;
			WindowSet.childFilter[AssistantSet.EditComponent(31446)] = 180;
			WindowSet.childFilter[AssistantSet.EditComponent(31414)] = 181;
			WindowSet.childFilter[AssistantSet.EditComponent(31057)] = 182;
			WindowSet.childFilter[AssistantSet.EditComponent(30654)] = 183;
			WindowSet.childFilter[AssistantSet.EditComponent(31527)] = 184;
			WindowSet.childFilter[AssistantSet.EditComponent(31472)] = 185;
			WindowSet.childFilter[AssistantSet.EditComponent(31485)] = 186;
			WindowSet.childFilter[AssistantSet.EditComponent(31508)] = 187;
			WindowSet.childFilter[AssistantSet.EditComponent(31540)] = 188;
			WindowSet.childFilter[AssistantSet.EditComponent(30880)] = 189;
			WindowSet.childFilter[AssistantSet.EditComponent(30750)] = 190;
			WindowSet.childFilter[AssistantSet.EditComponent(31640)] = 191;
			WindowSet.childFilter[AssistantSet.EditComponent(31585)] = 192;
			WindowSet.childFilter[AssistantSet.EditComponent(31598)] = 193;
			WindowSet.childFilter[AssistantSet.EditComponent(31664)] = 194;
			WindowSet.childFilter[AssistantSet.EditComponent(31621)] = 195;
			WindowSet.childFilter[AssistantSet.EditComponent(31653)] = 196;
			WindowSet.childFilter[AssistantSet.EditComponent(30697)] = 197;
			WindowSet.childFilter[AssistantSet.EditComponent(31677)] = 198;
			WindowSet.childFilter[AssistantSet.EditComponent(31749)] = 199;
			WindowSet.childFilter[AssistantSet.EditComponent(31694)] = 200;
			WindowSet.childFilter[AssistantSet.EditComponent(31707)] = 201;
			WindowSet.childFilter[AssistantSet.EditComponent(31730)] = 202;
			WindowSet.childFilter[AssistantSet.EditComponent(31817)] = 203;
			WindowSet.childFilter[AssistantSet.EditComponent(31762)] = 204;
			WindowSet.childFilter[AssistantSet.EditComponent(31775)] = 205;
			WindowSet.childFilter[AssistantSet.EditComponent(31798)] = 206;
			WindowSet.childFilter[AssistantSet.EditComponent(31050)] = 207;
			WindowSet.childFilter[AssistantSet.EditComponent(31830)] = 208;
			WindowSet.childFilter[AssistantSet.EditComponent(31898)] = 209;
			WindowSet.childFilter[AssistantSet.EditComponent(31843)] = 210;
			WindowSet.childFilter[AssistantSet.EditComponent(31856)] = 211;
			WindowSet.childFilter[AssistantSet.EditComponent(31911)] = 212;
			WindowSet.childFilter[AssistantSet.EditComponent(31879)] = 213;
			WindowSet.childFilter[AssistantSet.EditComponent(30912)] = 214;
			WindowSet.childFilter[AssistantSet.EditComponent(30732)] = 215;
			WindowSet.childFilter[AssistantSet.EditComponent(31992)] = 216;
			WindowSet.childFilter[AssistantSet.EditComponent(31937)] = 217;
			WindowSet.childFilter[AssistantSet.EditComponent(31950)] = 218;
			WindowSet.childFilter[AssistantSet.EditComponent(31973)] = 219;
			WindowSet.childFilter[AssistantSet.EditComponent(32005)] = 220;
			WindowSet.childFilter[AssistantSet.EditComponent(30957)] = 221;
			// Last entry. 222 is the largest value and there are 223 assignments, so the final
			// count is 223 minus the writes that landed on a key already present.
			WindowSet.childFilter[AssistantSet.EditComponent(32018)] = 222;
		}
		/// <summary>
		/// Builds containerInstance with the same argument and value sequence as IncreaseReference.
		/// Because it creates its own dictionary, a later change to one table does not show in the
		/// other. The two lists match line by line, so an edit made to only one makes their
		/// contents differ.
		/// </summary>
		private static void OrderPartition()
		{
			// A new dictionary with the default ordinal, case-sensitive string comparer replaces
			// whatever the field held. As with childFilter, the field is visible and only partly
			// filled while the entries below are added.
			WindowSet.containerInstance = new System.Collections.Generic.Dictionary<string, int>();
			// Uses the indexer setter from value 0 upward, like the other method. Repeated keys
			// overwrite rather than throw, and a null key would throw ArgumentNullException
			// partway through.
			WindowSet.containerInstance[AssistantSet.EditComponent(29100)] = 0;
			WindowSet.containerInstance[AssistantSet.EditComponent(29111)] = 1;
			WindowSet.containerInstance[AssistantSet.EditComponent(29124)] = 2;
			WindowSet.containerInstance[AssistantSet.EditComponent(29141)] = 3;
			WindowSet.containerInstance[AssistantSet.EditComponent(29162)] = 4;
			WindowSet.containerInstance[AssistantSet.EditComponent(29175)] = 5;
			WindowSet.containerInstance[AssistantSet.EditComponent(29190)] = 6;
			// 29991 again takes value 7 from its position, the same pairing as in childFilter.
			WindowSet.containerInstance[AssistantSet.EditComponent(29991)] = 7;
			WindowSet.containerInstance[AssistantSet.EditComponent(29230)] = 8;
			WindowSet.containerInstance[AssistantSet.EditComponent(29249)] = 9;
			WindowSet.containerInstance[AssistantSet.EditComponent(29270)] = 10;
			WindowSet.containerInstance[AssistantSet.EditComponent(29287)] = 11;
			WindowSet.containerInstance[AssistantSet.EditComponent(29296)] = 12;
			WindowSet.containerInstance[AssistantSet.EditComponent(29307)] = 13;
			WindowSet.containerInstance[AssistantSet.EditComponent(29320)] = 14;
			WindowSet.containerInstance[AssistantSet.EditComponent(29333)] = 15;
			WindowSet.containerInstance[AssistantSet.EditComponent(29344)] = 16;
			WindowSet.containerInstance[AssistantSet.EditComponent(29353)] = 17;
			WindowSet.containerInstance[AssistantSet.EditComponent(29360)] = 18;
			WindowSet.containerInstance[AssistantSet.EditComponent(29367)] = 19;
			WindowSet.containerInstance[AssistantSet.EditComponent(29378)] = 20;
			WindowSet.containerInstance[AssistantSet.EditComponent(29387)] = 21;
			WindowSet.containerInstance[AssistantSet.EditComponent(29396)] = 22;
			WindowSet.containerInstance[AssistantSet.EditComponent(29403)] = 23;
			WindowSet.containerInstance[AssistantSet.EditComponent(29414)] = 24;
			WindowSet.containerInstance[AssistantSet.EditComponent(29425)] = 25;
			WindowSet.containerInstance[AssistantSet.EditComponent(29434)] = 26;
			WindowSet.containerInstance[AssistantSet.EditComponent(29445)] = 27;
			WindowSet.containerInstance[AssistantSet.EditComponent(29464)] = 28;
			WindowSet.containerInstance[AssistantSet.EditComponent(29473)] = 29;
			WindowSet.containerInstance[AssistantSet.EditComponent(29484)] = 30;
			WindowSet.containerInstance[AssistantSet.EditComponent(29499)] = 31;
			// The run with arguments stepping by 3, from 29521 to 29599, gives values 33 to 59
			// here as well, by value = 33 + (argument − 29521) / 3.
			WindowSet.containerInstance[AssistantSet.EditComponent(29516)] = 32;
			WindowSet.containerInstance[AssistantSet.EditComponent(29521)] = 33;
			WindowSet.containerInstance[AssistantSet.EditComponent(29524)] = 34;
			WindowSet.containerInstance[AssistantSet.EditComponent(29527)] = 35;
			WindowSet.containerInstance[AssistantSet.EditComponent(29530)] = 36;
			WindowSet.containerInstance[AssistantSet.EditComponent(29533)] = 37;
			WindowSet.containerInstance[AssistantSet.EditComponent(29536)] = 38;
			WindowSet.containerInstance[AssistantSet.EditComponent(29539)] = 39;
			WindowSet.containerInstance[AssistantSet.EditComponent(29542)] = 40;
			WindowSet.containerInstance[AssistantSet.EditComponent(29545)] = 41;
			WindowSet.containerInstance[AssistantSet.EditComponent(29548)] = 42;
			WindowSet.containerInstance[AssistantSet.EditComponent(29551)] = 43;
			WindowSet.containerInstance[AssistantSet.EditComponent(29554)] = 44;
			WindowSet.containerInstance[AssistantSet.EditComponent(29557)] = 45;
			WindowSet.containerInstance[AssistantSet.EditComponent(29560)] = 46;
			WindowSet.containerInstance[AssistantSet.EditComponent(29563)] = 47;
			WindowSet.containerInstance[AssistantSet.EditComponent(29566)] = 48;
			WindowSet.containerInstance[AssistantSet.EditComponent(29569)] = 49;
			WindowSet.containerInstance[AssistantSet.EditComponent(29572)] = 50;
			WindowSet.containerInstance[AssistantSet.EditComponent(29575)] = 51;
			WindowSet.containerInstance[AssistantSet.EditComponent(29578)] = 52;
			WindowSet.containerInstance[AssistantSet.EditComponent(29581)] = 53;
			WindowSet.containerInstance[AssistantSet.EditComponent(29584)] = 54;
			WindowSet.containerInstance[AssistantSet.EditComponent(29587)] = 55;
			WindowSet.containerInstance[AssistantSet.EditComponent(29590)] = 56;
			WindowSet.containerInstance[AssistantSet.EditComponent(29593)] = 57;
			WindowSet.containerInstance[AssistantSet.EditComponent(29596)] = 58;
			WindowSet.containerInstance[AssistantSet.EditComponent(29599)] = 59;
			WindowSet.containerInstance[AssistantSet.EditComponent(29622)] = 60;
			WindowSet.containerInstance[AssistantSet.EditComponent(29641)] = 61;
			WindowSet.containerInstance[AssistantSet.EditComponent(29666)] = 62;
			WindowSet.containerInstance[AssistantSet.EditComponent(29689)] = 63;
			// 30413 maps to 64 here too, and the run after it, from 29729 to 29807, gives 65 to
			// 91.
			WindowSet.containerInstance[AssistantSet.EditComponent(30413)] = 64;
			WindowSet.containerInstance[AssistantSet.EditComponent(29729)] = 65;
			WindowSet.containerInstance[AssistantSet.EditComponent(29732)] = 66;
			WindowSet.containerInstance[AssistantSet.EditComponent(29735)] = 67;
			WindowSet.containerInstance[AssistantSet.EditComponent(29738)] = 68;
			WindowSet.containerInstance[AssistantSet.EditComponent(29741)] = 69;
			WindowSet.containerInstance[AssistantSet.EditComponent(29744)] = 70;
			WindowSet.containerInstance[AssistantSet.EditComponent(29747)] = 71;
			WindowSet.containerInstance[AssistantSet.EditComponent(29750)] = 72;
			WindowSet.containerInstance[AssistantSet.EditComponent(29753)] = 73;
			WindowSet.containerInstance[AssistantSet.EditComponent(29756)] = 74;
			WindowSet.containerInstance[AssistantSet.EditComponent(29759)] = 75;
			WindowSet.containerInstance[AssistantSet.EditComponent(29762)] = 76;
			WindowSet.containerInstance[AssistantSet.EditComponent(29765)] = 77;
			WindowSet.containerInstance[AssistantSet.EditComponent(29768)] = 78;
			WindowSet.containerInstance[AssistantSet.EditComponent(29771)] = 79;
			WindowSet.containerInstance[AssistantSet.EditComponent(29774)] = 80;
			WindowSet.containerInstance[AssistantSet.EditComponent(29777)] = 81;
			WindowSet.containerInstance[AssistantSet.EditComponent(29780)] = 82;
			WindowSet.containerInstance[AssistantSet.EditComponent(29783)] = 83;
			WindowSet.containerInstance[AssistantSet.EditComponent(29786)] = 84;
			WindowSet.containerInstance[AssistantSet.EditComponent(29789)] = 85;
			WindowSet.containerInstance[AssistantSet.EditComponent(29792)] = 86;
			WindowSet.containerInstance[AssistantSet.EditComponent(29795)] = 87;
			WindowSet.containerInstance[AssistantSet.EditComponent(29798)] = 88;
			WindowSet.containerInstance[AssistantSet.EditComponent(29801)] = 89;
			WindowSet.containerInstance[AssistantSet.EditComponent(29804)] = 90;
			WindowSet.containerInstance[AssistantSet.EditComponent(29807)] = 91;
			WindowSet.containerInstance[AssistantSet.EditComponent(29826)] = 92;
			WindowSet.containerInstance[AssistantSet.EditComponent(29833)] = 93;
			WindowSet.containerInstance[AssistantSet.EditComponent(29854)] = 94;
			// The same seven uses of 30225 begin here. With equal strings for equal arguments,
			// containerInstance also ends with that key mapped to 125, the value from its final
			// line.
			WindowSet.containerInstance[AssistantSet.EditComponent(30225)] = 95;
			WindowSet.containerInstance[AssistantSet.EditComponent(36199)] = 96;
			// Second of the seven uses of 30225. Under the same condition 97 replaces the 95
			// written two lines earlier.
			WindowSet.containerInstance[AssistantSet.EditComponent(30225)] = 97;
			WindowSet.containerInstance[AssistantSet.EditComponent(30238)] = 98;
			WindowSet.containerInstance[AssistantSet.EditComponent(29946)] = 99;
			WindowSet.containerInstance[AssistantSet.EditComponent(30267)] = 100;
			WindowSet.containerInstance[AssistantSet.EditComponent(30348)] = 101;
			WindowSet.containerInstance[AssistantSet.EditComponent(30145)] = 102;
			WindowSet.containerInstance[AssistantSet.EditComponent(30158)] = 103;
			WindowSet.containerInstance[AssistantSet.EditComponent(30435)] = 104;
			WindowSet.containerInstance[AssistantSet.EditComponent(30365)] = 105;
			WindowSet.containerInstance[AssistantSet.EditComponent(31459)] = 106;
			WindowSet.containerInstance[AssistantSet.EditComponent(30066)] = 107;
			WindowSet.containerInstance[AssistantSet.EditComponent(30667)] = 108;
			WindowSet.containerInstance[AssistantSet.EditComponent(30225)] = 109;
			WindowSet.containerInstance[AssistantSet.EditComponent(31572)] = 110;
			WindowSet.containerInstance[AssistantSet.EditComponent(30225)] = 111;
			WindowSet.containerInstance[AssistantSet.EditComponent(30225)] = 112;
			WindowSet.containerInstance[AssistantSet.EditComponent(29710)] = 113;
			WindowSet.containerInstance[AssistantSet.EditComponent(29209)] = 114;
			WindowSet.containerInstance[AssistantSet.EditComponent(30014)] = 115;
			WindowSet.containerInstance[AssistantSet.EditComponent(30292)] = 116;
			WindowSet.containerInstance[AssistantSet.EditComponent(30225)] = 117;
			WindowSet.containerInstance[AssistantSet.EditComponent(30132)] = 118;
			WindowSet.containerInstance[AssistantSet.EditComponent(30600)] = 119;
			WindowSet.containerInstance[AssistantSet.EditComponent(30456)] = 120;
			WindowSet.containerInstance[AssistantSet.EditComponent(30820)] = 121;
			WindowSet.containerInstance[AssistantSet.EditComponent(31924)] = 122;
			WindowSet.containerInstance[AssistantSet.EditComponent(30093)] = 123;
			WindowSet.containerInstance[AssistantSet.EditComponent(30745)] = 124;
			// Final use of 30225 in this method, leaving 125 as the stored value under the same
			// condition as in childFilter.
			WindowSet.containerInstance[AssistantSet.EditComponent(30225)] = 125;
			WindowSet.containerInstance[AssistantSet.EditComponent(32037)] = 126;
			WindowSet.containerInstance[AssistantSet.EditComponent(31553)] = 127;
			WindowSet.containerInstance[AssistantSet.EditComponent(29875)] = 128;
			WindowSet.containerInstance[AssistantSet.EditComponent(29896)] = 129;
			WindowSet.containerInstance[AssistantSet.EditComponent(29905)] = 130;
			WindowSet.containerInstance[AssistantSet.EditComponent(29974)] = 131;
			WindowSet.containerInstance[AssistantSet.EditComponent(29939)] = 132;
			WindowSet.containerInstance[AssistantSet.EditComponent(30925)] = 133;
			WindowSet.containerInstance[AssistantSet.EditComponent(29959)] = 134;
			WindowSet.containerInstance[AssistantSet.EditComponent(30510)] = 135;
			WindowSet.containerInstance[AssistantSet.EditComponent(31101)] = 136;
			WindowSet.containerInstance[AssistantSet.EditComponent(30618)] = 137;
			WindowSet.containerInstance[AssistantSet.EditComponent(30039)] = 138;
			WindowSet.containerInstance[AssistantSet.EditComponent(30794)] = 139;
			// Second use of 29307, so 140 replaces the 13 written earlier when the strings are
			// equal, which matches the pairing in childFilter.
			WindowSet.containerInstance[AssistantSet.EditComponent(29307)] = 140;
			WindowSet.containerInstance[AssistantSet.EditComponent(31018)] = 141;
			WindowSet.containerInstance[AssistantSet.EditComponent(30467)] = 142;
			WindowSet.containerInstance[AssistantSet.EditComponent(30944)] = 143;
			WindowSet.containerInstance[AssistantSet.EditComponent(30861)] = 144;
			WindowSet.containerInstance[AssistantSet.EditComponent(30995)] = 145;
			WindowSet.containerInstance[AssistantSet.EditComponent(31074)] = 146;
			WindowSet.containerInstance[AssistantSet.EditComponent(30424)] = 147;
			WindowSet.containerInstance[AssistantSet.EditComponent(30815)] = 148;
			WindowSet.containerInstance[AssistantSet.EditComponent(30206)] = 149;
			WindowSet.containerInstance[AssistantSet.EditComponent(30177)] = 150;
			WindowSet.containerInstance[AssistantSet.EditComponent(30536)] = 151;
			WindowSet.containerInstance[AssistantSet.EditComponent(30771)] = 152;
			WindowSet.containerInstance[AssistantSet.EditComponent(30672)] = 153;
			WindowSet.containerInstance[AssistantSet.EditComponent(30319)] = 154;
			WindowSet.containerInstance[AssistantSet.EditComponent(30891)] = 155;
			WindowSet.containerInstance[AssistantSet.EditComponent(30846)] = 156;
			WindowSet.containerInstance[AssistantSet.EditComponent(30968)] = 157;
			WindowSet.containerInstance[AssistantSet.EditComponent(30388)] = 158;
			WindowSet.containerInstance[AssistantSet.EditComponent(31175)] = 159;
			WindowSet.containerInstance[AssistantSet.EditComponent(31120)] = 160;
			WindowSet.containerInstance[AssistantSet.EditComponent(31133)] = 161;
			WindowSet.containerInstance[AssistantSet.EditComponent(31199)] = 162;
			WindowSet.containerInstance[AssistantSet.EditComponent(31156)] = 163;
			WindowSet.containerInstance[AssistantSet.EditComponent(31188)] = 164;
			WindowSet.containerInstance[AssistantSet.EditComponent(30613)] = 165;
			WindowSet.containerInstance[AssistantSet.EditComponent(31212)] = 166;
			WindowSet.containerInstance[AssistantSet.EditComponent(31284)] = 167;
			WindowSet.containerInstance[AssistantSet.EditComponent(31229)] = 168;
			WindowSet.containerInstance[AssistantSet.EditComponent(31242)] = 169;
			WindowSet.containerInstance[AssistantSet.EditComponent(31265)] = 170;
			WindowSet.containerInstance[AssistantSet.EditComponent(31352)] = 171;
			WindowSet.containerInstance[AssistantSet.EditComponent(31297)] = 172;
			WindowSet.containerInstance[AssistantSet.EditComponent(31310)] = 173;
			WindowSet.containerInstance[AssistantSet.EditComponent(31333)] = 174;
			WindowSet.containerInstance[AssistantSet.EditComponent(30839)] = 175;
			WindowSet.containerInstance[AssistantSet.EditComponent(31365)] = 176;
			WindowSet.containerInstance[AssistantSet.EditComponent(31433)] = 177;
			WindowSet.containerInstance[AssistantSet.EditComponent(31378)] = 178;
			WindowSet.containerInstance[AssistantSet.EditComponent(31391)] = 179;
			WindowSet.containerInstance[AssistantSet.EditComponent(31446)] = 180;
			WindowSet.containerInstance[AssistantSet.EditComponent(31414)] = 181;
			WindowSet.containerInstance[AssistantSet.EditComponent(31057)] = 182;
			WindowSet.containerInstance[AssistantSet.EditComponent(30654)] = 183;
			WindowSet.containerInstance[AssistantSet.EditComponent(31527)] = 184;
			WindowSet.containerInstance[AssistantSet.EditComponent(31472)] = 185;
			WindowSet.containerInstance[AssistantSet.EditComponent(31485)] = 186;
			WindowSet.containerInstance[AssistantSet.EditComponent(31508)] = 187;
			WindowSet.containerInstance[AssistantSet.EditComponent(31540)] = 188;
			WindowSet.containerInstance[AssistantSet.EditComponent(30880)] = 189;
			WindowSet.containerInstance[AssistantSet.EditComponent(30750)] = 190;
			WindowSet.containerInstance[AssistantSet.EditComponent(31640)] = 191;
			WindowSet.containerInstance[AssistantSet.EditComponent(31585)] = 192;
			WindowSet.containerInstance[AssistantSet.EditComponent(31598)] = 193;
			WindowSet.containerInstance[AssistantSet.EditComponent(31664)] = 194;
			WindowSet.containerInstance[AssistantSet.EditComponent(31621)] = 195;
			WindowSet.containerInstance[AssistantSet.EditComponent(31653)] = 196;
			WindowSet.containerInstance[AssistantSet.EditComponent(30697)] = 197;
			WindowSet.containerInstance[AssistantSet.EditComponent(31677)] = 198;
			WindowSet.containerInstance[AssistantSet.EditComponent(31749)] = 199;
			WindowSet.containerInstance[AssistantSet.EditComponent(31694)] = 200;
			WindowSet.containerInstance[AssistantSet.EditComponent(31707)] = 201;
			WindowSet.containerInstance[AssistantSet.EditComponent(31730)] = 202;
			WindowSet.containerInstance[AssistantSet.EditComponent(31817)] = 203;
			WindowSet.containerInstance[AssistantSet.EditComponent(31762)] = 204;
			WindowSet.containerInstance[AssistantSet.EditComponent(31775)] = 205;
			WindowSet.containerInstance[AssistantSet.EditComponent(31798)] = 206;
			WindowSet.containerInstance[AssistantSet.EditComponent(31050)] = 207;
			WindowSet.containerInstance[AssistantSet.EditComponent(31830)] = 208;
			WindowSet.containerInstance[AssistantSet.EditComponent(31898)] = 209;
			WindowSet.containerInstance[AssistantSet.EditComponent(31843)] = 210;
			WindowSet.containerInstance[AssistantSet.EditComponent(31856)] = 211;
			WindowSet.containerInstance[AssistantSet.EditComponent(31911)] = 212;
			WindowSet.containerInstance[AssistantSet.EditComponent(31879)] = 213;
			WindowSet.containerInstance[AssistantSet.EditComponent(30912)] = 214;
			WindowSet.containerInstance[AssistantSet.EditComponent(30732)] = 215;
			WindowSet.containerInstance[AssistantSet.EditComponent(31992)] = 216;
			WindowSet.containerInstance[AssistantSet.EditComponent(31937)] = 217;
			WindowSet.containerInstance[AssistantSet.EditComponent(31950)] = 218;
			WindowSet.containerInstance[AssistantSet.EditComponent(31973)] = 219;
			WindowSet.containerInstance[AssistantSet.EditComponent(32005)] = 220;
			WindowSet.containerInstance[AssistantSet.EditComponent(30957)] = 221;
			// Last entry, value 222. With this line the two tables hold the same key-value pairs,
			// which holds only while both lists are kept identical.
			WindowSet.containerInstance[AssistantSet.EditComponent(32018)] = 222;
		}
	}
}
