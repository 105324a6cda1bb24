/*
 * Builds the lookup table held in the static field activeColor, which maps strings to integer
 * codes. Each key is the string NodeResolver.TestPartition returns for a numeric argument. Most
 * codes are written for two keys in a row, so two different strings resolve to the same number.
 * AttachAddin replaces the field with a new dictionary and fills it in one pass, so the table is
 * complete only after it has run; code that reads activeColor earlier sees whatever the field held
 * before. Codes run from 0 to 94 and then from 129 to 222.
 */
namespace SeldaZo {
	using System.Collections.Generic;
	using System.Xml.Serialization;
	using System.Windows.Ink;
	using System.Windows.Controls;

	internal partial class IconConverter : LineSettings
	{
		/// <summary>
		/// The method is static and takes no arguments, so the table it builds is shared by the
		/// whole class rather than held per instance. Running it again discards the previous
		/// dictionary and builds a new one with the same contents. A reference to the old
		/// dictionary taken earlier still points at the old object. The method returns nothing; its
		/// only effect is the new activeColor value.
		/// </summary>
		private static void AttachAddin()
		{
			// A Dictionary<string, int> created without a comparer argument uses the default
			// string comparer, which is ordinal and case-sensitive, so a lookup must match a key's
			// exact characters and casing. Starting from an empty dictionary also means no entry
			// from an earlier call survives.
			activeColor = new Dictionary<string, int>();
// Every line below writes through the indexer rather than calling Add. The indexer inserts a new
// key, or silently replaces the value of a key that is already present, so a key written twice
// keeps the value of its last write instead of throwing ArgumentException. The order of these
// lines therefore matters wherever a key repeats.
activeColor[NodeResolver.TestPartition(31891)]  =  0;
// Many codes up to 31 get a single key, as 0 and 1 do here. From 32 to 94, and again from 129,
// nearly every code gets two keys on consecutive lines.
activeColor[NodeResolver.TestPartition(31902)]  =  1;
activeColor[NodeResolver.TestPartition(38987)]  =  2;
// The key from TestPartition(38987) on the line above and the key from 31915 here both map to 2,
// so looking up either string yields the same code. The same pairing recurs throughout the method;
// for example, 39006 and 31953 both give 4.
activeColor[NodeResolver.TestPartition(31915)]  =  2;
activeColor[NodeResolver.TestPartition(31932)]  =  3;
activeColor[NodeResolver.TestPartition(39006)]  =  4;
activeColor[NodeResolver.TestPartition(31953)]  =  4;
activeColor[NodeResolver.TestPartition(31966)]  =  5;
activeColor[NodeResolver.TestPartition(31981)]  =  6;
activeColor[NodeResolver.TestPartition(39029)]  =  7;
activeColor[NodeResolver.TestPartition(32770)]  =  7;
activeColor[NodeResolver.TestPartition(32021)]  =  8;
activeColor[NodeResolver.TestPartition(32040)]  =  9;
activeColor[NodeResolver.TestPartition(39046)]  =  10;
activeColor[NodeResolver.TestPartition(32061)]  =  10;
activeColor[NodeResolver.TestPartition(32078)]  =  11;
activeColor[NodeResolver.TestPartition(32087)]  =  12;
activeColor[NodeResolver.TestPartition(33818)]  =  13;
// TestPartition(32098) is written again much further down, with 141. If TestPartition returns the
// same string for the same argument, that later write replaces the 13 set here. After the method
// ends, this string then maps to 141, and 13 is reached only through the other key assigned to it.
activeColor[NodeResolver.TestPartition(32098)]  =  13;
activeColor[NodeResolver.TestPartition(32111)]  =  14;
activeColor[NodeResolver.TestPartition(32124)]  =  15;
activeColor[NodeResolver.TestPartition(32135)]  =  16;
activeColor[NodeResolver.TestPartition(32144)]  =  17;
activeColor[NodeResolver.TestPartition(32151)]  =  18;
activeColor[NodeResolver.TestPartition(32158)]  =  19;
activeColor[NodeResolver.TestPartition(32169)]  =  20;
activeColor[NodeResolver.TestPartition(32178)]  =  21;
activeColor[NodeResolver.TestPartition(32187)]  =  22;
activeColor[NodeResolver.TestPartition(32194)]  =  23;
activeColor[NodeResolver.TestPartition(32205)]  =  24;
activeColor[NodeResolver.TestPartition(32216)]  =  25;
activeColor[NodeResolver.TestPartition(32225)]  =  26;
activeColor[NodeResolver.TestPartition(32236)]  =  27;
activeColor[NodeResolver.TestPartition(32255)]  =  28;
activeColor[NodeResolver.TestPartition(32264)]  =  29;
activeColor[NodeResolver.TestPartition(32275)]  =  30;
activeColor[NodeResolver.TestPartition(32290)]  =  31;
activeColor[NodeResolver.TestPartition(39071)]  =  32;
activeColor[NodeResolver.TestPartition(32307)]  =  32;
activeColor[NodeResolver.TestPartition(39090)]  =  33;
activeColor[NodeResolver.TestPartition(32312)]  =  33;
activeColor[NodeResolver.TestPartition(39101)]  =  34;
activeColor[NodeResolver.TestPartition(32315)]  =  34;
activeColor[NodeResolver.TestPartition(39110)]  =  35;
activeColor[NodeResolver.TestPartition(32318)]  =  35;
activeColor[NodeResolver.TestPartition(38751)]  =  36;
activeColor[NodeResolver.TestPartition(32321)]  =  36;
activeColor[NodeResolver.TestPartition(39117)]  =  37;
activeColor[NodeResolver.TestPartition(32324)]  =  37;
activeColor[NodeResolver.TestPartition(39132)]  =  38;
activeColor[NodeResolver.TestPartition(32327)]  =  38;
activeColor[NodeResolver.TestPartition(39139)]  =  39;
activeColor[NodeResolver.TestPartition(32330)]  =  39;
activeColor[NodeResolver.TestPartition(39150)]  =  40;
// The argument 166 is far smaller than its neighbours, but it is used in the same way: its string
// is the second key for code 40, alongside the one from 39150.
activeColor[NodeResolver.TestPartition(166)]  =  40;
activeColor[NodeResolver.TestPartition(39157)]  =  41;
activeColor[NodeResolver.TestPartition(32333)]  =  41;
activeColor[NodeResolver.TestPartition(39166)]  =  42;
activeColor[NodeResolver.TestPartition(32336)]  =  42;
activeColor[NodeResolver.TestPartition(39179)]  =  43;
activeColor[NodeResolver.TestPartition(32339)]  =  43;
activeColor[NodeResolver.TestPartition(39190)]  =  44;
activeColor[NodeResolver.TestPartition(32342)]  =  44;
activeColor[NodeResolver.TestPartition(39203)]  =  45;
activeColor[NodeResolver.TestPartition(32345)]  =  45;
activeColor[NodeResolver.TestPartition(39208)]  =  46;
activeColor[NodeResolver.TestPartition(32348)]  =  46;
activeColor[NodeResolver.TestPartition(39213)]  =  47;
activeColor[NodeResolver.TestPartition(32351)]  =  47;
activeColor[NodeResolver.TestPartition(39228)]  =  48;
activeColor[NodeResolver.TestPartition(32354)]  =  48;
activeColor[NodeResolver.TestPartition(39233)]  =  49;
activeColor[NodeResolver.TestPartition(32357)]  =  49;
activeColor[NodeResolver.TestPartition(39244)]  =  50;
activeColor[NodeResolver.TestPartition(32360)]  =  50;
activeColor[NodeResolver.TestPartition(39251)]  =  51;
activeColor[NodeResolver.TestPartition(32363)]  =  51;
activeColor[NodeResolver.TestPartition(39262)]  =  52;
activeColor[NodeResolver.TestPartition(32366)]  =  52;
activeColor[NodeResolver.TestPartition(39269)]  =  53;
activeColor[NodeResolver.TestPartition(32369)]  =  53;
activeColor[NodeResolver.TestPartition(39284)]  =  54;
// In the same way, 163 supplies the second key for code 54, paired with 39284.
activeColor[NodeResolver.TestPartition(163)]  =  54;
activeColor[NodeResolver.TestPartition(38702)]  =  55;
activeColor[NodeResolver.TestPartition(32372)]  =  55;
activeColor[NodeResolver.TestPartition(39297)]  =  56;
activeColor[NodeResolver.TestPartition(32375)]  =  56;
activeColor[NodeResolver.TestPartition(39302)]  =  57;
activeColor[NodeResolver.TestPartition(32378)]  =  57;
activeColor[NodeResolver.TestPartition(39309)]  =  58;
activeColor[NodeResolver.TestPartition(32381)]  =  58;
// Code 59 gets only one key, from 32384, while its neighbours 58 and 60 each get two.
activeColor[NodeResolver.TestPartition(32384)]  =  59;
activeColor[NodeResolver.TestPartition(39318)]  =  60;
activeColor[NodeResolver.TestPartition(32407)]  =  60;
activeColor[NodeResolver.TestPartition(32426)]  =  61;
activeColor[NodeResolver.TestPartition(39337)]  =  62;
activeColor[NodeResolver.TestPartition(32451)]  =  62;
activeColor[NodeResolver.TestPartition(32474)]  =  63;
activeColor[NodeResolver.TestPartition(39364)]  =  64;
activeColor[NodeResolver.TestPartition(33192)]  =  64;
activeColor[NodeResolver.TestPartition(39383)]  =  65;
activeColor[NodeResolver.TestPartition(32514)]  =  65;
activeColor[NodeResolver.TestPartition(39394)]  =  66;
activeColor[NodeResolver.TestPartition(32517)]  =  66;
activeColor[NodeResolver.TestPartition(39403)]  =  67;
activeColor[NodeResolver.TestPartition(32520)]  =  67;
activeColor[NodeResolver.TestPartition(39410)]  =  68;
activeColor[NodeResolver.TestPartition(30634)]  =  68;
activeColor[NodeResolver.TestPartition(39421)]  =  69;
activeColor[NodeResolver.TestPartition(32523)]  =  69;
activeColor[NodeResolver.TestPartition(39436)]  =  70;
activeColor[NodeResolver.TestPartition(32526)]  =  70;
activeColor[NodeResolver.TestPartition(39443)]  =  71;
activeColor[NodeResolver.TestPartition(31032)]  =  71;
activeColor[NodeResolver.TestPartition(39454)]  =  72;
activeColor[NodeResolver.TestPartition(32529)]  =  72;
activeColor[NodeResolver.TestPartition(39461)]  =  73;
activeColor[NodeResolver.TestPartition(32532)]  =  73;
activeColor[NodeResolver.TestPartition(39470)]  =  74;
activeColor[NodeResolver.TestPartition(32535)]  =  74;
activeColor[NodeResolver.TestPartition(39479)]  =  75;
activeColor[NodeResolver.TestPartition(32538)]  =  75;
activeColor[NodeResolver.TestPartition(39490)]  =  76;
activeColor[NodeResolver.TestPartition(32541)]  =  76;
// TestPartition(33594) maps to 77 here and is written again later with 149. Under the same-string
// assumption the later value wins, so 77 is left reachable only through the key from 32544 below.
activeColor[NodeResolver.TestPartition(33594)]  =  77;
activeColor[NodeResolver.TestPartition(32544)]  =  77;
activeColor[NodeResolver.TestPartition(39503)]  =  78;
activeColor[NodeResolver.TestPartition(32547)]  =  78;
activeColor[NodeResolver.TestPartition(39508)]  =  79;
activeColor[NodeResolver.TestPartition(32550)]  =  79;
activeColor[NodeResolver.TestPartition(38680)]  =  80;
activeColor[NodeResolver.TestPartition(32553)]  =  80;
activeColor[NodeResolver.TestPartition(39523)]  =  81;
activeColor[NodeResolver.TestPartition(32556)]  =  81;
activeColor[NodeResolver.TestPartition(39534)]  =  82;
activeColor[NodeResolver.TestPartition(32559)]  =  82;
activeColor[NodeResolver.TestPartition(39541)]  =  83;
activeColor[NodeResolver.TestPartition(32562)]  =  83;
activeColor[NodeResolver.TestPartition(39552)]  =  84;
activeColor[NodeResolver.TestPartition(32565)]  =  84;
activeColor[NodeResolver.TestPartition(39559)]  =  85;
activeColor[NodeResolver.TestPartition(32568)]  =  85;
activeColor[NodeResolver.TestPartition(39574)]  =  86;
activeColor[NodeResolver.TestPartition(32571)]  =  86;
activeColor[NodeResolver.TestPartition(39587)]  =  87;
activeColor[NodeResolver.TestPartition(32574)]  =  87;
activeColor[NodeResolver.TestPartition(39598)]  =  88;
activeColor[NodeResolver.TestPartition(32577)]  =  88;
activeColor[NodeResolver.TestPartition(39603)]  =  89;
activeColor[NodeResolver.TestPartition(32580)]  =  89;
activeColor[NodeResolver.TestPartition(39610)]  =  90;
activeColor[NodeResolver.TestPartition(32583)]  =  90;
// Codes 91, 92 and 93 each get a single key, from 32586, 32605 and 32612 in turn.
activeColor[NodeResolver.TestPartition(32586)]  =  91;
activeColor[NodeResolver.TestPartition(32605)]  =  92;
activeColor[NodeResolver.TestPartition(32612)]  =  93;
activeColor[NodeResolver.TestPartition(39619)]  =  94;
activeColor[NodeResolver.TestPartition(32633)]  =  94;
// The codes jump from 94 to 129. No line in this method assigns any value from 95 through 128, so
// no key maps into that range. From here the pairs resume and run up to 222.
activeColor[NodeResolver.TestPartition(39634)]  =  129;
activeColor[NodeResolver.TestPartition(32654)]  =  129;
activeColor[NodeResolver.TestPartition(39651)]  =  130;
activeColor[NodeResolver.TestPartition(32675)]  =  130;
activeColor[NodeResolver.TestPartition(38579)]  =  131;
activeColor[NodeResolver.TestPartition(32684)]  =  131;
activeColor[NodeResolver.TestPartition(32701)]  =  132;
activeColor[NodeResolver.TestPartition(32753)]  =  132;
activeColor[NodeResolver.TestPartition(38562)]  =  133;
activeColor[NodeResolver.TestPartition(32718)]  =  133;
activeColor[NodeResolver.TestPartition(32725)]  =  134;
activeColor[NodeResolver.TestPartition(33704)]  =  134;
activeColor[NodeResolver.TestPartition(39664)]  =  135;
activeColor[NodeResolver.TestPartition(32738)]  =  135;
activeColor[NodeResolver.TestPartition(39673)]  =  136;
activeColor[NodeResolver.TestPartition(33289)]  =  136;
activeColor[NodeResolver.TestPartition(39688)]  =  137;
activeColor[NodeResolver.TestPartition(33880)]  =  137;
activeColor[NodeResolver.TestPartition(39699)]  =  138;
activeColor[NodeResolver.TestPartition(33397)]  =  138;
activeColor[NodeResolver.TestPartition(39710)]  =  139;
activeColor[NodeResolver.TestPartition(32818)]  =  139;
activeColor[NodeResolver.TestPartition(39729)]  =  140;
// TestPartition(33573) gets 140 here and 184 further down, so under the same-string assumption it
// ends at 184.
activeColor[NodeResolver.TestPartition(33573)]  =  140;
activeColor[NodeResolver.TestPartition(39748)]  =  141;
// This is the second write for the string from 32098, and it shows the overwrite rule at work. It
// replaces the 13 set near the top, so looking that string up after the method returns 141, the
// same code the string from 39748 on the line above returns.
activeColor[NodeResolver.TestPartition(32098)]  =  141;
activeColor[NodeResolver.TestPartition(39763)]  =  142;
activeColor[NodeResolver.TestPartition(33797)]  =  142;
activeColor[NodeResolver.TestPartition(39784)]  =  143;
activeColor[NodeResolver.TestPartition(33246)]  =  143;
// Codes 144 and 145 each have one key, from 33723 and 33640.
activeColor[NodeResolver.TestPartition(33723)]  =  144;
activeColor[NodeResolver.TestPartition(33640)]  =  145;
activeColor[NodeResolver.TestPartition(39803)]  =  146;
activeColor[NodeResolver.TestPartition(33774)]  =  146;
activeColor[NodeResolver.TestPartition(38598)]  =  147;
activeColor[NodeResolver.TestPartition(33853)]  =  147;
// TestPartition(33836) maps to 148 here and is written again with 183 later. Under the same-string
// assumption, 148 ends with only the key from 33203.
activeColor[NodeResolver.TestPartition(33836)]  =  148;
activeColor[NodeResolver.TestPartition(33203)]  =  148;
activeColor[NodeResolver.TestPartition(39816)]  =  149;
// This is the second write for the string from 33594. It replaces the 77 set earlier, so that
// string resolves to 149, the same code as the string from 39816.
activeColor[NodeResolver.TestPartition(33594)]  =  149;
activeColor[NodeResolver.TestPartition(38623)]  =  150;
activeColor[NodeResolver.TestPartition(32985)]  =  150;
activeColor[NodeResolver.TestPartition(33004)]  =  151;
activeColor[NodeResolver.TestPartition(32956)]  =  151;
// TestPartition(33691) maps to 152 here and to 215 further down. The later write is the one kept,
// which leaves 152 with only the key from 33315.
activeColor[NodeResolver.TestPartition(33691)]  =  152;
activeColor[NodeResolver.TestPartition(33315)]  =  152;
activeColor[NodeResolver.TestPartition(38545)]  =  153;
activeColor[NodeResolver.TestPartition(33550)]  =  153;
activeColor[NodeResolver.TestPartition(39841)]  =  154;
activeColor[NodeResolver.TestPartition(33451)]  =  154;
activeColor[NodeResolver.TestPartition(38728)]  =  155;
activeColor[NodeResolver.TestPartition(33098)]  =  155;
activeColor[NodeResolver.TestPartition(33127)]  =  156;
activeColor[NodeResolver.TestPartition(33670)]  =  156;
activeColor[NodeResolver.TestPartition(39864)]  =  157;
activeColor[NodeResolver.TestPartition(33625)]  =  157;
activeColor[NodeResolver.TestPartition(39887)]  =  158;
activeColor[NodeResolver.TestPartition(33747)]  =  158;
activeColor[NodeResolver.TestPartition(39912)]  =  159;
activeColor[NodeResolver.TestPartition(33167)]  =  159;
activeColor[NodeResolver.TestPartition(39941)]  =  160;
activeColor[NodeResolver.TestPartition(33954)]  =  160;
activeColor[NodeResolver.TestPartition(39952)]  =  161;
activeColor[NodeResolver.TestPartition(33899)]  =  161;
activeColor[NodeResolver.TestPartition(39969)]  =  162;
activeColor[NodeResolver.TestPartition(33912)]  =  162;
activeColor[NodeResolver.TestPartition(39986)]  =  163;
activeColor[NodeResolver.TestPartition(33978)]  =  163;
activeColor[NodeResolver.TestPartition(40009)]  =  164;
activeColor[NodeResolver.TestPartition(33935)]  =  164;
activeColor[NodeResolver.TestPartition(40038)]  =  165;
activeColor[NodeResolver.TestPartition(33967)]  =  165;
activeColor[NodeResolver.TestPartition(40059)]  =  166;
activeColor[NodeResolver.TestPartition(33392)]  =  166;
activeColor[NodeResolver.TestPartition(40076)]  =  167;
activeColor[NodeResolver.TestPartition(33991)]  =  167;
activeColor[NodeResolver.TestPartition(40101)]  =  168;
activeColor[NodeResolver.TestPartition(34063)]  =  168;
activeColor[NodeResolver.TestPartition(40112)]  =  169;
activeColor[NodeResolver.TestPartition(34008)]  =  169;
activeColor[NodeResolver.TestPartition(40141)]  =  170;
activeColor[NodeResolver.TestPartition(34021)]  =  170;
activeColor[NodeResolver.TestPartition(40170)]  =  171;
activeColor[NodeResolver.TestPartition(34044)]  =  171;
activeColor[NodeResolver.TestPartition(40189)]  =  172;
activeColor[NodeResolver.TestPartition(34131)]  =  172;
activeColor[NodeResolver.TestPartition(40214)]  =  173;
activeColor[NodeResolver.TestPartition(34076)]  =  173;
activeColor[NodeResolver.TestPartition(40239)]  =  174;
activeColor[NodeResolver.TestPartition(34089)]  =  174;
activeColor[NodeResolver.TestPartition(40254)]  =  175;
activeColor[NodeResolver.TestPartition(34112)]  =  175;
activeColor[NodeResolver.TestPartition(40275)]  =  176;
activeColor[NodeResolver.TestPartition(33618)]  =  176;
activeColor[NodeResolver.TestPartition(40286)]  =  177;
activeColor[NodeResolver.TestPartition(34144)]  =  177;
activeColor[NodeResolver.TestPartition(40303)]  =  178;
activeColor[NodeResolver.TestPartition(34212)]  =  178;
activeColor[NodeResolver.TestPartition(40330)]  =  179;
activeColor[NodeResolver.TestPartition(34157)]  =  179;
activeColor[NodeResolver.TestPartition(40359)]  =  180;
activeColor[NodeResolver.TestPartition(34170)]  =  180;
activeColor[NodeResolver.TestPartition(38665)]  =  181;
activeColor[NodeResolver.TestPartition(34225)]  =  181;
activeColor[NodeResolver.TestPartition(38713)]  =  182;
activeColor[NodeResolver.TestPartition(34193)]  =  182;
activeColor[NodeResolver.TestPartition(40388)]  =  183;
// This is the second write for the string from 33836, replacing 148 with 183.
activeColor[NodeResolver.TestPartition(33836)]  =  183;
// This is the second write for the string from 33573, moving it from 140 to 184. The keys on this
// line and the next then both resolve to 184.
activeColor[NodeResolver.TestPartition(33573)]  =  184;
activeColor[NodeResolver.TestPartition(33433)]  =  184;
activeColor[NodeResolver.TestPartition(40403)]  =  185;
activeColor[NodeResolver.TestPartition(34306)]  =  185;
activeColor[NodeResolver.TestPartition(40424)]  =  186;
activeColor[NodeResolver.TestPartition(34251)]  =  186;
activeColor[NodeResolver.TestPartition(40443)]  =  187;
activeColor[NodeResolver.TestPartition(34264)]  =  187;
activeColor[NodeResolver.TestPartition(40468)]  =  188;
activeColor[NodeResolver.TestPartition(34287)]  =  188;
activeColor[NodeResolver.TestPartition(40493)]  =  189;
activeColor[NodeResolver.TestPartition(34319)]  =  189;
activeColor[NodeResolver.TestPartition(40514)]  =  190;
activeColor[NodeResolver.TestPartition(33659)]  =  190;
activeColor[NodeResolver.TestPartition(40541)]  =  191;
activeColor[NodeResolver.TestPartition(33529)]  =  191;
activeColor[NodeResolver.TestPartition(38795)]  =  192;
activeColor[NodeResolver.TestPartition(34419)]  =  192;
activeColor[NodeResolver.TestPartition(40566)]  =  193;
activeColor[NodeResolver.TestPartition(34364)]  =  193;
activeColor[NodeResolver.TestPartition(40585)]  =  194;
activeColor[NodeResolver.TestPartition(34377)]  =  194;
activeColor[NodeResolver.TestPartition(40610)]  =  195;
activeColor[NodeResolver.TestPartition(34443)]  =  195;
activeColor[NodeResolver.TestPartition(40637)]  =  196;
activeColor[NodeResolver.TestPartition(34400)]  =  196;
activeColor[NodeResolver.TestPartition(38646)]  =  197;
activeColor[NodeResolver.TestPartition(34432)]  =  197;
activeColor[NodeResolver.TestPartition(40664)]  =  198;
activeColor[NodeResolver.TestPartition(33476)]  =  198;
activeColor[NodeResolver.TestPartition(40687)]  =  199;
activeColor[NodeResolver.TestPartition(34456)]  =  199;
activeColor[NodeResolver.TestPartition(40710)]  =  200;
activeColor[NodeResolver.TestPartition(34528)]  =  200;
activeColor[NodeResolver.TestPartition(40733)]  =  201;
activeColor[NodeResolver.TestPartition(34473)]  =  201;
activeColor[NodeResolver.TestPartition(40760)]  =  202;
activeColor[NodeResolver.TestPartition(34486)]  =  202;
activeColor[NodeResolver.TestPartition(40787)]  =  203;
activeColor[NodeResolver.TestPartition(34509)]  =  203;
activeColor[NodeResolver.TestPartition(40814)]  =  204;
activeColor[NodeResolver.TestPartition(34596)]  =  204;
activeColor[NodeResolver.TestPartition(40837)]  =  205;
activeColor[NodeResolver.TestPartition(34541)]  =  205;
activeColor[NodeResolver.TestPartition(40862)]  =  206;
activeColor[NodeResolver.TestPartition(34554)]  =  206;
activeColor[NodeResolver.TestPartition(40885)]  =  207;
activeColor[NodeResolver.TestPartition(34577)]  =  207;
// Code 208 gets a single key, from 33829.
activeColor[NodeResolver.TestPartition(33829)]  =  208;
activeColor[NodeResolver.TestPartition(40900)]  =  209;
activeColor[NodeResolver.TestPartition(34609)]  =  209;
activeColor[NodeResolver.TestPartition(38685)]  =  210;
activeColor[NodeResolver.TestPartition(34677)]  =  210;
activeColor[NodeResolver.TestPartition(40921)]  =  211;
activeColor[NodeResolver.TestPartition(34622)]  =  211;
activeColor[NodeResolver.TestPartition(40942)]  =  212;
activeColor[NodeResolver.TestPartition(34635)]  =  212;
activeColor[NodeResolver.TestPartition(40963)]  =  213;
activeColor[NodeResolver.TestPartition(34690)]  =  213;
activeColor[NodeResolver.TestPartition(40984)]  =  214;
activeColor[NodeResolver.TestPartition(34658)]  =  214;
activeColor[NodeResolver.TestPartition(41009)]  =  215;
// This is the second write for the string from 33691, moving it from 152 to 215.
activeColor[NodeResolver.TestPartition(33691)]  =  215;
activeColor[NodeResolver.TestPartition(41034)]  =  216;
activeColor[NodeResolver.TestPartition(33511)]  =  216;
activeColor[NodeResolver.TestPartition(41059)]  =  217;
activeColor[NodeResolver.TestPartition(34771)]  =  217;
activeColor[NodeResolver.TestPartition(41088)]  =  218;
activeColor[NodeResolver.TestPartition(34716)]  =  218;
activeColor[NodeResolver.TestPartition(41117)]  =  219;
activeColor[NodeResolver.TestPartition(34729)]  =  219;
activeColor[NodeResolver.TestPartition(41146)]  =  220;
activeColor[NodeResolver.TestPartition(34752)]  =  220;
activeColor[NodeResolver.TestPartition(41171)]  =  221;
activeColor[NodeResolver.TestPartition(34784)]  =  221;
// The last pair sets code 222, the highest value in the table. No write follows, so later lookups
// see exactly the result of these assignments applied in order, including the overwrites above.
activeColor[NodeResolver.TestPartition(41198)]  =  222;
activeColor[NodeResolver.TestPartition(33736)]  =  222;
		}
}}
