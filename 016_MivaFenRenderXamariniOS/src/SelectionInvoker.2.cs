/*
 * Sets two fixed instance values when a SelectionInvoker is built, and fills two static
 * string-to-integer tables. DeployDeployment fills uriEnabled and InsertActivity fills userDataID.
 * Both make the same sequence of AddinLayout.EditConnection calls and pair each result with the
 * same integer, counting up from 0 to 222 in source order. Each method allocates its own
 * Dictionary, so the two tables are separate objects: changing one leaves the other as it was.
 * Each method also replaces its field outright rather than adding to it, so a lookup through
 * either field sees the earlier field value until the matching method has run.
 */
namespace MivaFen.Render.Xamarin.iOS
{


	internal partial class SelectionInvoker : DialogManager
	{

		/// <summary>
		/// C# runs the DialogManager base constructor and any field initializers before this body,
		/// so the two assignments here override whatever values pathLength and DisableAddin held at
		/// that point. No argument is taken, so every instance starts with the same pair.
		/// </summary>
		internal SelectionInvoker()
		{
			// A fixed literal with no parameter or condition behind it. Changing it changes the
			// starting value for every instance created through this constructor.
			pathLength = 2048;
			// Also a fixed literal, set after pathLength; the two assignments do not depend on
			// each other, so their order does not affect the result.
			DisableAddin = 256;
		}

		/// <summary>
		/// Static, so it touches no instance state and writes only the static uriEnabled field. It
		/// takes no input, so every call repeats the same 223 statements and rebuilds the same
		/// pairing of EditConnection argument to integer. The Dictionary indexer setter inserts a
		/// new key or overwrites an existing one rather than throwing, so a string produced twice
		/// keeps only the later integer. A null string from EditConnection would make the indexer
		/// throw ArgumentNullException and stop the fill part way.
		/// </summary>
		static void DeployDeployment()
		{
			// The new table uses the default string comparer, which compares ordinally and
			// case-sensitively, so strings that differ only in case become separate keys. The
			// field points at this table from this line on, while the statements below are still
			// adding to it; any earlier table it referenced is no longer reachable through
			// uriEnabled.
			uriEnabled = new System.Collections.Generic.Dictionary<string, int>();
			// Each statement pairs one EditConnection result with the integer on its right. Here
			// argument 30922 gives the key for 0, and the next statement's 30933 gives the key for
			// 1. The integers are consecutive, but the arguments are not, and the table depends
			// only on the strings they produce.
			uriEnabled[AddinLayout.EditConnection(30922)] = 0;
			uriEnabled[AddinLayout.EditConnection(30933)] = 1;
			uriEnabled[AddinLayout.EditConnection(30946)] = 2;
			uriEnabled[AddinLayout.EditConnection(30963)] = 3;
			uriEnabled[AddinLayout.EditConnection(30984)] = 4;
			uriEnabled[AddinLayout.EditConnection(30997)] = 5;
			uriEnabled[AddinLayout.EditConnection(31012)] = 6;
			uriEnabled[AddinLayout.EditConnection(31807)] = 7;
			uriEnabled[AddinLayout.EditConnection(31052)] = 8;
			uriEnabled[AddinLayout.EditConnection(31071)] = 9;
			uriEnabled[AddinLayout.EditConnection(31092)] = 10;
			uriEnabled[AddinLayout.EditConnection(31109)] = 11;
			uriEnabled[AddinLayout.EditConnection(31118)] = 12;
			// Argument 31129 is used again further down for position 140. If equal arguments give
			// equal strings, that later statement overwrites this one, and the key ends up at 140
			// rather than 13.
			uriEnabled[AddinLayout.EditConnection(31129)] = 13;
			uriEnabled[AddinLayout.EditConnection(31142)] = 14;
			uriEnabled[AddinLayout.EditConnection(31155)] = 15;
			uriEnabled[AddinLayout.EditConnection(31166)] = 16;
			uriEnabled[AddinLayout.EditConnection(31175)] = 17;
			uriEnabled[AddinLayout.EditConnection(31182)] = 18;
			uriEnabled[AddinLayout.EditConnection(31189)] = 19;
			uriEnabled[AddinLayout.EditConnection(31200)] = 20;
			uriEnabled[AddinLayout.EditConnection(31209)] = 21;
			uriEnabled[AddinLayout.EditConnection(31218)] = 22;
			uriEnabled[AddinLayout.EditConnection(31225)] = 23;
			uriEnabled[AddinLayout.EditConnection(31236)] = 24;
			uriEnabled[AddinLayout.EditConnection(31247)] = 25;
			uriEnabled[AddinLayout.EditConnection(31256)] = 26;
			uriEnabled[AddinLayout.EditConnection(31267)] = 27;
			uriEnabled[AddinLayout.EditConnection(31286)] = 28;
			uriEnabled[AddinLayout.EditConnection(31295)] = 29;
			uriEnabled[AddinLayout.EditConnection(31306)] = 30;
			uriEnabled[AddinLayout.EditConnection(31321)] = 31;
			uriEnabled[AddinLayout.EditConnection(31338)] = 32;
			uriEnabled[AddinLayout.EditConnection(31343)] = 33;
			uriEnabled[AddinLayout.EditConnection(31346)] = 34;
			uriEnabled[AddinLayout.EditConnection(31349)] = 35;
			uriEnabled[AddinLayout.EditConnection(31352)] = 36;
			uriEnabled[AddinLayout.EditConnection(31355)] = 37;
			uriEnabled[AddinLayout.EditConnection(31358)] = 38;
			uriEnabled[AddinLayout.EditConnection(31361)] = 39;
			// The argument 166 is well outside the range of its neighbours, as is 163 at position
			// 54. The pairing does not rely on arguments being ordered or close together, only on
			// the strings that come back.
			uriEnabled[AddinLayout.EditConnection(166)] = 40;
			uriEnabled[AddinLayout.EditConnection(31364)] = 41;
			uriEnabled[AddinLayout.EditConnection(31367)] = 42;
			uriEnabled[AddinLayout.EditConnection(31370)] = 43;
			uriEnabled[AddinLayout.EditConnection(31373)] = 44;
			uriEnabled[AddinLayout.EditConnection(31376)] = 45;
			uriEnabled[AddinLayout.EditConnection(31379)] = 46;
			uriEnabled[AddinLayout.EditConnection(31382)] = 47;
			uriEnabled[AddinLayout.EditConnection(31385)] = 48;
			uriEnabled[AddinLayout.EditConnection(31388)] = 49;
			uriEnabled[AddinLayout.EditConnection(31391)] = 50;
			uriEnabled[AddinLayout.EditConnection(31394)] = 51;
			uriEnabled[AddinLayout.EditConnection(31397)] = 52;
			uriEnabled[AddinLayout.EditConnection(31400)] = 53;
			uriEnabled[AddinLayout.EditConnection(163)] = 54;
			uriEnabled[AddinLayout.EditConnection(31403)] = 55;
			uriEnabled[AddinLayout.EditConnection(31406)] = 56;
			uriEnabled[AddinLayout.EditConnection(31409)] = 57;
			uriEnabled[AddinLayout.EditConnection(31412)] = 58;
			uriEnabled[AddinLayout.EditConnection(31415)] = 59;
			uriEnabled[AddinLayout.EditConnection(31438)] = 60;
			uriEnabled[AddinLayout.EditConnection(31457)] = 61;
			uriEnabled[AddinLayout.EditConnection(31482)] = 62;
			uriEnabled[AddinLayout.EditConnection(31505)] = 63;
			uriEnabled[AddinLayout.EditConnection(32229)] = 64;
			uriEnabled[AddinLayout.EditConnection(31545)] = 65;
			uriEnabled[AddinLayout.EditConnection(31548)] = 66;
			uriEnabled[AddinLayout.EditConnection(31551)] = 67;
			uriEnabled[AddinLayout.EditConnection(31554)] = 68;
			uriEnabled[AddinLayout.EditConnection(31557)] = 69;
			uriEnabled[AddinLayout.EditConnection(31560)] = 70;
			uriEnabled[AddinLayout.EditConnection(31563)] = 71;
			uriEnabled[AddinLayout.EditConnection(31566)] = 72;
			uriEnabled[AddinLayout.EditConnection(31569)] = 73;
			uriEnabled[AddinLayout.EditConnection(31572)] = 74;
			uriEnabled[AddinLayout.EditConnection(31575)] = 75;
			uriEnabled[AddinLayout.EditConnection(31578)] = 76;
			uriEnabled[AddinLayout.EditConnection(31581)] = 77;
			uriEnabled[AddinLayout.EditConnection(31584)] = 78;
			uriEnabled[AddinLayout.EditConnection(31587)] = 79;
			uriEnabled[AddinLayout.EditConnection(31590)] = 80;
			uriEnabled[AddinLayout.EditConnection(31593)] = 81;
			uriEnabled[AddinLayout.EditConnection(31596)] = 82;
			uriEnabled[AddinLayout.EditConnection(31599)] = 83;
			uriEnabled[AddinLayout.EditConnection(31602)] = 84;
			uriEnabled[AddinLayout.EditConnection(31605)] = 85;
			uriEnabled[AddinLayout.EditConnection(31608)] = 86;
			uriEnabled[AddinLayout.EditConnection(31611)] = 87;
			uriEnabled[AddinLayout.EditConnection(31614)] = 88;
			uriEnabled[AddinLayout.EditConnection(31617)] = 89;
			uriEnabled[AddinLayout.EditConnection(31620)] = 90;
			uriEnabled[AddinLayout.EditConnection(31623)] = 91;
			uriEnabled[AddinLayout.EditConnection(31642)] = 92;
			uriEnabled[AddinLayout.EditConnection(31649)] = 93;
			uriEnabled[AddinLayout.EditConnection(31670)] = 94;
			// Argument 32041 first appears here for 95 and recurs for 97, 109, 111, 112, 117 and
			// 125. If equal arguments give equal strings, each later statement overwrites the one
			// before. After the method ends that key maps to 125, and none of 95, 97, 109, 111,
			// 112 or 117 is held by any key.
			uriEnabled[AddinLayout.EditConnection(32041)] = 95;
			uriEnabled[AddinLayout.EditConnection(38015)] = 96;
			// The same argument as two statements earlier; under the equal-string condition, this
			// replaces 95 with 97 for that key.
			uriEnabled[AddinLayout.EditConnection(32041)] = 97;
			uriEnabled[AddinLayout.EditConnection(32054)] = 98;
			uriEnabled[AddinLayout.EditConnection(31762)] = 99;
			uriEnabled[AddinLayout.EditConnection(32083)] = 100;
			uriEnabled[AddinLayout.EditConnection(32164)] = 101;
			uriEnabled[AddinLayout.EditConnection(31961)] = 102;
			uriEnabled[AddinLayout.EditConnection(31974)] = 103;
			uriEnabled[AddinLayout.EditConnection(32251)] = 104;
			uriEnabled[AddinLayout.EditConnection(32181)] = 105;
			uriEnabled[AddinLayout.EditConnection(33275)] = 106;
			uriEnabled[AddinLayout.EditConnection(31882)] = 107;
			uriEnabled[AddinLayout.EditConnection(32483)] = 108;
			// Another repeat of 32041, overwriting the value it held since position 97 with 109.
			uriEnabled[AddinLayout.EditConnection(32041)] = 109;
			uriEnabled[AddinLayout.EditConnection(33388)] = 110;
			uriEnabled[AddinLayout.EditConnection(32041)] = 111;
			// The third 32041 statement in a row with only one call between; 111 is overwritten
			// here by 112 before the method moves on.
			uriEnabled[AddinLayout.EditConnection(32041)] = 112;
			uriEnabled[AddinLayout.EditConnection(31526)] = 113;
			uriEnabled[AddinLayout.EditConnection(31031)] = 114;
			uriEnabled[AddinLayout.EditConnection(31830)] = 115;
			uriEnabled[AddinLayout.EditConnection(32108)] = 116;
			uriEnabled[AddinLayout.EditConnection(32041)] = 117;
			uriEnabled[AddinLayout.EditConnection(31948)] = 118;
			uriEnabled[AddinLayout.EditConnection(32416)] = 119;
			uriEnabled[AddinLayout.EditConnection(32272)] = 120;
			uriEnabled[AddinLayout.EditConnection(32636)] = 121;
			uriEnabled[AddinLayout.EditConnection(33740)] = 122;
			uriEnabled[AddinLayout.EditConnection(31909)] = 123;
			uriEnabled[AddinLayout.EditConnection(32561)] = 124;
			// The last statement using 32041; its 125 is the value that key keeps when the method
			// finishes. With this and the other repeats, the table can hold at most 216 distinct
			// keys across its 223 statements, given equal strings for equal arguments.
			uriEnabled[AddinLayout.EditConnection(32041)] = 125;
			uriEnabled[AddinLayout.EditConnection(33853)] = 126;
			uriEnabled[AddinLayout.EditConnection(33369)] = 127;
			uriEnabled[AddinLayout.EditConnection(31691)] = 128;
			uriEnabled[AddinLayout.EditConnection(31712)] = 129;
			uriEnabled[AddinLayout.EditConnection(31721)] = 130;
			uriEnabled[AddinLayout.EditConnection(31790)] = 131;
			uriEnabled[AddinLayout.EditConnection(31755)] = 132;
			uriEnabled[AddinLayout.EditConnection(32741)] = 133;
			uriEnabled[AddinLayout.EditConnection(31775)] = 134;
			uriEnabled[AddinLayout.EditConnection(32326)] = 135;
			uriEnabled[AddinLayout.EditConnection(32917)] = 136;
			uriEnabled[AddinLayout.EditConnection(32434)] = 137;
			uriEnabled[AddinLayout.EditConnection(31855)] = 138;
			uriEnabled[AddinLayout.EditConnection(32610)] = 139;
			// Repeats argument 31129 from position 13. Being later, it is the write that stands
			// for that key.
			uriEnabled[AddinLayout.EditConnection(31129)] = 140;
			uriEnabled[AddinLayout.EditConnection(32834)] = 141;
			uriEnabled[AddinLayout.EditConnection(32283)] = 142;
			uriEnabled[AddinLayout.EditConnection(32760)] = 143;
			uriEnabled[AddinLayout.EditConnection(32677)] = 144;
			uriEnabled[AddinLayout.EditConnection(32811)] = 145;
			uriEnabled[AddinLayout.EditConnection(32890)] = 146;
			uriEnabled[AddinLayout.EditConnection(32240)] = 147;
			uriEnabled[AddinLayout.EditConnection(32631)] = 148;
			uriEnabled[AddinLayout.EditConnection(32022)] = 149;
			uriEnabled[AddinLayout.EditConnection(31993)] = 150;
			uriEnabled[AddinLayout.EditConnection(32352)] = 151;
			uriEnabled[AddinLayout.EditConnection(32587)] = 152;
			uriEnabled[AddinLayout.EditConnection(32488)] = 153;
			uriEnabled[AddinLayout.EditConnection(32135)] = 154;
			uriEnabled[AddinLayout.EditConnection(32707)] = 155;
			uriEnabled[AddinLayout.EditConnection(32662)] = 156;
			uriEnabled[AddinLayout.EditConnection(32784)] = 157;
			uriEnabled[AddinLayout.EditConnection(32204)] = 158;
			uriEnabled[AddinLayout.EditConnection(32991)] = 159;
			uriEnabled[AddinLayout.EditConnection(32936)] = 160;
			uriEnabled[AddinLayout.EditConnection(32949)] = 161;
			uriEnabled[AddinLayout.EditConnection(33015)] = 162;
			uriEnabled[AddinLayout.EditConnection(32972)] = 163;
			uriEnabled[AddinLayout.EditConnection(33004)] = 164;
			uriEnabled[AddinLayout.EditConnection(32429)] = 165;
			uriEnabled[AddinLayout.EditConnection(33028)] = 166;
			uriEnabled[AddinLayout.EditConnection(33100)] = 167;
			uriEnabled[AddinLayout.EditConnection(33045)] = 168;
			uriEnabled[AddinLayout.EditConnection(33058)] = 169;
			uriEnabled[AddinLayout.EditConnection(33081)] = 170;
			uriEnabled[AddinLayout.EditConnection(33168)] = 171;
			uriEnabled[AddinLayout.EditConnection(33113)] = 172;
			uriEnabled[AddinLayout.EditConnection(33126)] = 173;
			uriEnabled[AddinLayout.EditConnection(33149)] = 174;
			uriEnabled[AddinLayout.EditConnection(32655)] = 175;
			uriEnabled[AddinLayout.EditConnection(33181)] = 176;
			uriEnabled[AddinLayout.EditConnection(33249)] = 177;
			uriEnabled[AddinLayout.EditConnection(33194)] = 178;
			uriEnabled[AddinLayout.EditConnection(33207)] = 179;
			uriEnabled[AddinLayout.EditConnection(33262)] = 180;
			uriEnabled[AddinLayout.EditConnection(33230)] = 181;
			uriEnabled[AddinLayout.EditConnection(32873)] = 182;
			uriEnabled[AddinLayout.EditConnection(32470)] = 183;
			uriEnabled[AddinLayout.EditConnection(33343)] = 184;
			uriEnabled[AddinLayout.EditConnection(33288)] = 185;
			uriEnabled[AddinLayout.EditConnection(33301)] = 186;
			uriEnabled[AddinLayout.EditConnection(33324)] = 187;
			uriEnabled[AddinLayout.EditConnection(33356)] = 188;
			uriEnabled[AddinLayout.EditConnection(32696)] = 189;
			uriEnabled[AddinLayout.EditConnection(32566)] = 190;
			uriEnabled[AddinLayout.EditConnection(33456)] = 191;
			uriEnabled[AddinLayout.EditConnection(33401)] = 192;
			uriEnabled[AddinLayout.EditConnection(33414)] = 193;
			uriEnabled[AddinLayout.EditConnection(33480)] = 194;
			uriEnabled[AddinLayout.EditConnection(33437)] = 195;
			uriEnabled[AddinLayout.EditConnection(33469)] = 196;
			uriEnabled[AddinLayout.EditConnection(32513)] = 197;
			uriEnabled[AddinLayout.EditConnection(33493)] = 198;
			uriEnabled[AddinLayout.EditConnection(33565)] = 199;
			uriEnabled[AddinLayout.EditConnection(33510)] = 200;
			uriEnabled[AddinLayout.EditConnection(33523)] = 201;
			uriEnabled[AddinLayout.EditConnection(33546)] = 202;
			uriEnabled[AddinLayout.EditConnection(33633)] = 203;
			uriEnabled[AddinLayout.EditConnection(33578)] = 204;
			uriEnabled[AddinLayout.EditConnection(33591)] = 205;
			uriEnabled[AddinLayout.EditConnection(33614)] = 206;
			uriEnabled[AddinLayout.EditConnection(32866)] = 207;
			uriEnabled[AddinLayout.EditConnection(33646)] = 208;
			uriEnabled[AddinLayout.EditConnection(33714)] = 209;
			uriEnabled[AddinLayout.EditConnection(33659)] = 210;
			uriEnabled[AddinLayout.EditConnection(33672)] = 211;
			uriEnabled[AddinLayout.EditConnection(33727)] = 212;
			uriEnabled[AddinLayout.EditConnection(33695)] = 213;
			uriEnabled[AddinLayout.EditConnection(32728)] = 214;
			uriEnabled[AddinLayout.EditConnection(32548)] = 215;
			uriEnabled[AddinLayout.EditConnection(33808)] = 216;
			uriEnabled[AddinLayout.EditConnection(33753)] = 217;
			uriEnabled[AddinLayout.EditConnection(33766)] = 218;
			uriEnabled[AddinLayout.EditConnection(33789)] = 219;
			uriEnabled[AddinLayout.EditConnection(33821)] = 220;
			uriEnabled[AddinLayout.EditConnection(32773)] = 221;
			// The final statement; 222 is the highest value the table can hold. An array indexed
			// by these values would need 223 slots, even though some positions may end up with no
			// key.
			uriEnabled[AddinLayout.EditConnection(33834)] = 222;
		}

		/// <summary>
		/// Makes the same 223 EditConnection calls as DeployDeployment, in the same order and with
		/// the same integers, but stores into userDataID. Nothing in the code links the two lists.
		/// An edit to one method's pairing that is not repeated in the other makes the two tables
		/// disagree for that key. The repeated arguments 32041 and 31129 behave here just as they
		/// do in uriEnabled.
		/// </summary>
		static void InsertActivity()
		{
			// A separate Dictionary from the one uriEnabled references, with the same default
			// ordinal, case-sensitive comparer. Adding to, removing from or clearing either table
			// leaves the other unchanged.
			userDataID = new System.Collections.Generic.Dictionary<string, int>();
			// Same first pairing as in uriEnabled: argument 30922 gives the key for 0, and keys
			// then count up by one per statement.
			userDataID[AddinLayout.EditConnection(30922)] = 0;
			userDataID[AddinLayout.EditConnection(30933)] = 1;
			userDataID[AddinLayout.EditConnection(30946)] = 2;
			userDataID[AddinLayout.EditConnection(30963)] = 3;
			userDataID[AddinLayout.EditConnection(30984)] = 4;
			userDataID[AddinLayout.EditConnection(30997)] = 5;
			userDataID[AddinLayout.EditConnection(31012)] = 6;
			userDataID[AddinLayout.EditConnection(31807)] = 7;
			userDataID[AddinLayout.EditConnection(31052)] = 8;
			userDataID[AddinLayout.EditConnection(31071)] = 9;
			userDataID[AddinLayout.EditConnection(31092)] = 10;
			userDataID[AddinLayout.EditConnection(31109)] = 11;
			userDataID[AddinLayout.EditConnection(31118)] = 12;
			userDataID[AddinLayout.EditConnection(31129)] = 13;
			userDataID[AddinLayout.EditConnection(31142)] = 14;
			userDataID[AddinLayout.EditConnection(31155)] = 15;
			userDataID[AddinLayout.EditConnection(31166)] = 16;
			userDataID[AddinLayout.EditConnection(31175)] = 17;
			userDataID[AddinLayout.EditConnection(31182)] = 18;
			userDataID[AddinLayout.EditConnection(31189)] = 19;
			userDataID[AddinLayout.EditConnection(31200)] = 20;
			userDataID[AddinLayout.EditConnection(31209)] = 21;
			userDataID[AddinLayout.EditConnection(31218)] = 22;
			userDataID[AddinLayout.EditConnection(31225)] = 23;
			userDataID[AddinLayout.EditConnection(31236)] = 24;
			userDataID[AddinLayout.EditConnection(31247)] = 25;
			userDataID[AddinLayout.EditConnection(31256)] = 26;
			userDataID[AddinLayout.EditConnection(31267)] = 27;
			userDataID[AddinLayout.EditConnection(31286)] = 28;
			userDataID[AddinLayout.EditConnection(31295)] = 29;
			userDataID[AddinLayout.EditConnection(31306)] = 30;
			userDataID[AddinLayout.EditConnection(31321)] = 31;
			userDataID[AddinLayout.EditConnection(31338)] = 32;
			userDataID[AddinLayout.EditConnection(31343)] = 33;
			userDataID[AddinLayout.EditConnection(31346)] = 34;
			userDataID[AddinLayout.EditConnection(31349)] = 35;
			userDataID[AddinLayout.EditConnection(31352)] = 36;
			userDataID[AddinLayout.EditConnection(31355)] = 37;
			userDataID[AddinLayout.EditConnection(31358)] = 38;
			userDataID[AddinLayout.EditConnection(31361)] = 39;
			userDataID[AddinLayout.EditConnection(166)] = 40;
			userDataID[AddinLayout.EditConnection(31364)] = 41;
			userDataID[AddinLayout.EditConnection(31367)] = 42;
			userDataID[AddinLayout.EditConnection(31370)] = 43;
			userDataID[AddinLayout.EditConnection(31373)] = 44;
			userDataID[AddinLayout.EditConnection(31376)] = 45;
			userDataID[AddinLayout.EditConnection(31379)] = 46;
			userDataID[AddinLayout.EditConnection(31382)] = 47;
			userDataID[AddinLayout.EditConnection(31385)] = 48;
			userDataID[AddinLayout.EditConnection(31388)] = 49;
			userDataID[AddinLayout.EditConnection(31391)] = 50;
			userDataID[AddinLayout.EditConnection(31394)] = 51;
			userDataID[AddinLayout.EditConnection(31397)] = 52;
			userDataID[AddinLayout.EditConnection(31400)] = 53;
			userDataID[AddinLayout.EditConnection(163)] = 54;
			userDataID[AddinLayout.EditConnection(31403)] = 55;
			userDataID[AddinLayout.EditConnection(31406)] = 56;
			userDataID[AddinLayout.EditConnection(31409)] = 57;
			userDataID[AddinLayout.EditConnection(31412)] = 58;
			userDataID[AddinLayout.EditConnection(31415)] = 59;
			userDataID[AddinLayout.EditConnection(31438)] = 60;
			userDataID[AddinLayout.EditConnection(31457)] = 61;
			userDataID[AddinLayout.EditConnection(31482)] = 62;
			userDataID[AddinLayout.EditConnection(31505)] = 63;
			userDataID[AddinLayout.EditConnection(32229)] = 64;
			userDataID[AddinLayout.EditConnection(31545)] = 65;
			userDataID[AddinLayout.EditConnection(31548)] = 66;
			userDataID[AddinLayout.EditConnection(31551)] = 67;
			userDataID[AddinLayout.EditConnection(31554)] = 68;
			userDataID[AddinLayout.EditConnection(31557)] = 69;
			userDataID[AddinLayout.EditConnection(31560)] = 70;
			userDataID[AddinLayout.EditConnection(31563)] = 71;
			userDataID[AddinLayout.EditConnection(31566)] = 72;
			userDataID[AddinLayout.EditConnection(31569)] = 73;
			userDataID[AddinLayout.EditConnection(31572)] = 74;
			userDataID[AddinLayout.EditConnection(31575)] = 75;
			userDataID[AddinLayout.EditConnection(31578)] = 76;
			userDataID[AddinLayout.EditConnection(31581)] = 77;
			userDataID[AddinLayout.EditConnection(31584)] = 78;
			userDataID[AddinLayout.EditConnection(31587)] = 79;
			userDataID[AddinLayout.EditConnection(31590)] = 80;
			userDataID[AddinLayout.EditConnection(31593)] = 81;
			userDataID[AddinLayout.EditConnection(31596)] = 82;
			userDataID[AddinLayout.EditConnection(31599)] = 83;
			userDataID[AddinLayout.EditConnection(31602)] = 84;
			userDataID[AddinLayout.EditConnection(31605)] = 85;
			userDataID[AddinLayout.EditConnection(31608)] = 86;
			userDataID[AddinLayout.EditConnection(31611)] = 87;
			userDataID[AddinLayout.EditConnection(31614)] = 88;
			userDataID[AddinLayout.EditConnection(31617)] = 89;
			userDataID[AddinLayout.EditConnection(31620)] = 90;
			userDataID[AddinLayout.EditConnection(31623)] = 91;
			userDataID[AddinLayout.EditConnection(31642)] = 92;
			userDataID[AddinLayout.EditConnection(31649)] = 93;
			userDataID[AddinLayout.EditConnection(31670)] = 94;
			// First of the seven 32041 statements in this table. If equal arguments give equal
			// strings, the last of them, at 125, is what a lookup of that key returns.
			userDataID[AddinLayout.EditConnection(32041)] = 95;
			userDataID[AddinLayout.EditConnection(38015)] = 96;
			userDataID[AddinLayout.EditConnection(32041)] = 97;
			userDataID[AddinLayout.EditConnection(32054)] = 98;
			userDataID[AddinLayout.EditConnection(31762)] = 99;
			userDataID[AddinLayout.EditConnection(32083)] = 100;
			userDataID[AddinLayout.EditConnection(32164)] = 101;
			userDataID[AddinLayout.EditConnection(31961)] = 102;
			userDataID[AddinLayout.EditConnection(31974)] = 103;
			userDataID[AddinLayout.EditConnection(32251)] = 104;
			userDataID[AddinLayout.EditConnection(32181)] = 105;
			userDataID[AddinLayout.EditConnection(33275)] = 106;
			userDataID[AddinLayout.EditConnection(31882)] = 107;
			userDataID[AddinLayout.EditConnection(32483)] = 108;
			userDataID[AddinLayout.EditConnection(32041)] = 109;
			userDataID[AddinLayout.EditConnection(33388)] = 110;
			userDataID[AddinLayout.EditConnection(32041)] = 111;
			userDataID[AddinLayout.EditConnection(32041)] = 112;
			userDataID[AddinLayout.EditConnection(31526)] = 113;
			userDataID[AddinLayout.EditConnection(31031)] = 114;
			userDataID[AddinLayout.EditConnection(31830)] = 115;
			userDataID[AddinLayout.EditConnection(32108)] = 116;
			userDataID[AddinLayout.EditConnection(32041)] = 117;
			userDataID[AddinLayout.EditConnection(31948)] = 118;
			userDataID[AddinLayout.EditConnection(32416)] = 119;
			userDataID[AddinLayout.EditConnection(32272)] = 120;
			userDataID[AddinLayout.EditConnection(32636)] = 121;
			userDataID[AddinLayout.EditConnection(33740)] = 122;
			userDataID[AddinLayout.EditConnection(31909)] = 123;
			userDataID[AddinLayout.EditConnection(32561)] = 124;
			userDataID[AddinLayout.EditConnection(32041)] = 125;
			userDataID[AddinLayout.EditConnection(33853)] = 126;
			userDataID[AddinLayout.EditConnection(33369)] = 127;
			userDataID[AddinLayout.EditConnection(31691)] = 128;
			userDataID[AddinLayout.EditConnection(31712)] = 129;
			userDataID[AddinLayout.EditConnection(31721)] = 130;
			userDataID[AddinLayout.EditConnection(31790)] = 131;
			userDataID[AddinLayout.EditConnection(31755)] = 132;
			userDataID[AddinLayout.EditConnection(32741)] = 133;
			userDataID[AddinLayout.EditConnection(31775)] = 134;
			userDataID[AddinLayout.EditConnection(32326)] = 135;
			userDataID[AddinLayout.EditConnection(32917)] = 136;
			userDataID[AddinLayout.EditConnection(32434)] = 137;
			userDataID[AddinLayout.EditConnection(31855)] = 138;
			userDataID[AddinLayout.EditConnection(32610)] = 139;
			// Second use of 31129 in this table, after position 13. It leaves that key at 140
			// under the same equal-string condition.
			userDataID[AddinLayout.EditConnection(31129)] = 140;
			userDataID[AddinLayout.EditConnection(32834)] = 141;
			userDataID[AddinLayout.EditConnection(32283)] = 142;
			userDataID[AddinLayout.EditConnection(32760)] = 143;
			userDataID[AddinLayout.EditConnection(32677)] = 144;
			userDataID[AddinLayout.EditConnection(32811)] = 145;
			userDataID[AddinLayout.EditConnection(32890)] = 146;
			userDataID[AddinLayout.EditConnection(32240)] = 147;
			userDataID[AddinLayout.EditConnection(32631)] = 148;
			userDataID[AddinLayout.EditConnection(32022)] = 149;
			userDataID[AddinLayout.EditConnection(31993)] = 150;
			userDataID[AddinLayout.EditConnection(32352)] = 151;
			userDataID[AddinLayout.EditConnection(32587)] = 152;
			userDataID[AddinLayout.EditConnection(32488)] = 153;
			userDataID[AddinLayout.EditConnection(32135)] = 154;
			userDataID[AddinLayout.EditConnection(32707)] = 155;
			userDataID[AddinLayout.EditConnection(32662)] = 156;
			userDataID[AddinLayout.EditConnection(32784)] = 157;
			userDataID[AddinLayout.EditConnection(32204)] = 158;
			userDataID[AddinLayout.EditConnection(32991)] = 159;
			userDataID[AddinLayout.EditConnection(32936)] = 160;
			userDataID[AddinLayout.EditConnection(32949)] = 161;
			userDataID[AddinLayout.EditConnection(33015)] = 162;
			userDataID[AddinLayout.EditConnection(32972)] = 163;
			userDataID[AddinLayout.EditConnection(33004)] = 164;
			userDataID[AddinLayout.EditConnection(32429)] = 165;
			userDataID[AddinLayout.EditConnection(33028)] = 166;
			userDataID[AddinLayout.EditConnection(33100)] = 167;
			userDataID[AddinLayout.EditConnection(33045)] = 168;
			userDataID[AddinLayout.EditConnection(33058)] = 169;
			userDataID[AddinLayout.EditConnection(33081)] = 170;
			userDataID[AddinLayout.EditConnection(33168)] = 171;
			userDataID[AddinLayout.EditConnection(33113)] = 172;
			userDataID[AddinLayout.EditConnection(33126)] = 173;
			userDataID[AddinLayout.EditConnection(33149)] = 174;
			userDataID[AddinLayout.EditConnection(32655)] = 175;
			userDataID[AddinLayout.EditConnection(33181)] = 176;
			userDataID[AddinLayout.EditConnection(33249)] = 177;
			userDataID[AddinLayout.EditConnection(33194)] = 178;
			userDataID[AddinLayout.EditConnection(33207)] = 179;
			userDataID[AddinLayout.EditConnection(33262)] = 180;
			userDataID[AddinLayout.EditConnection(33230)] = 181;
			userDataID[AddinLayout.EditConnection(32873)] = 182;
			userDataID[AddinLayout.EditConnection(32470)] = 183;
			userDataID[AddinLayout.EditConnection(33343)] = 184;
			userDataID[AddinLayout.EditConnection(33288)] = 185;
			userDataID[AddinLayout.EditConnection(33301)] = 186;
			userDataID[AddinLayout.EditConnection(33324)] = 187;
			userDataID[AddinLayout.EditConnection(33356)] = 188;
			userDataID[AddinLayout.EditConnection(32696)] = 189;
			userDataID[AddinLayout.EditConnection(32566)] = 190;
			userDataID[AddinLayout.EditConnection(33456)] = 191;
			userDataID[AddinLayout.EditConnection(33401)] = 192;
			userDataID[AddinLayout.EditConnection(33414)] = 193;
			userDataID[AddinLayout.EditConnection(33480)] = 194;
			userDataID[AddinLayout.EditConnection(33437)] = 195;
			userDataID[AddinLayout.EditConnection(33469)] = 196;
			userDataID[AddinLayout.EditConnection(32513)] = 197;
			userDataID[AddinLayout.EditConnection(33493)] = 198;
			userDataID[AddinLayout.EditConnection(33565)] = 199;
			userDataID[AddinLayout.EditConnection(33510)] = 200;
			userDataID[AddinLayout.EditConnection(33523)] = 201;
			userDataID[AddinLayout.EditConnection(33546)] = 202;
			userDataID[AddinLayout.EditConnection(33633)] = 203;
			userDataID[AddinLayout.EditConnection(33578)] = 204;
			userDataID[AddinLayout.EditConnection(33591)] = 205;
			userDataID[AddinLayout.EditConnection(33614)] = 206;
			userDataID[AddinLayout.EditConnection(32866)] = 207;
			userDataID[AddinLayout.EditConnection(33646)] = 208;
			userDataID[AddinLayout.EditConnection(33714)] = 209;
			userDataID[AddinLayout.EditConnection(33659)] = 210;
			userDataID[AddinLayout.EditConnection(33672)] = 211;
			userDataID[AddinLayout.EditConnection(33727)] = 212;
			userDataID[AddinLayout.EditConnection(33695)] = 213;
			userDataID[AddinLayout.EditConnection(32728)] = 214;
			userDataID[AddinLayout.EditConnection(32548)] = 215;
			userDataID[AddinLayout.EditConnection(33808)] = 216;
			userDataID[AddinLayout.EditConnection(33753)] = 217;
			userDataID[AddinLayout.EditConnection(33766)] = 218;
			userDataID[AddinLayout.EditConnection(33789)] = 219;
			userDataID[AddinLayout.EditConnection(33821)] = 220;
			userDataID[AddinLayout.EditConnection(32773)] = 221;
			// Last statement of this table; after it, userDataID holds the complete mapping, and
			// no code here adds to it afterwards.
			userDataID[AddinLayout.EditConnection(33834)] = 222;
		}
	}


}
