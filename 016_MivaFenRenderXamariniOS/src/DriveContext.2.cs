/*
 * Sets up part of DriveContext's state. The instance constructor gives two members fixed starting
 * values, and two static methods each build a fresh string-to-int lookup table. ToggleCondition
 * fills the static previousPath and FindPackage fills the static filterToken, each using strings
 * returned by XmlFileSet.ShowForm numbered 0 through 222 as written. Both methods pass the same
 * arguments with the same numbers, but each builds its own Dictionary object. Each call replaces
 * that method's table, and neither method reads the other's table, so they can be called in either
 * order.
 */
using System.Collections.Generic;
using MivaFen.Graphics;

namespace MivaFen.Render.Xamarin.iOS
{
	internal partial class DriveContext : RegistryCollection
	{
		/// <summary>
		/// Runs the RegistryCollection constructor first, through base(), and only then assigns the
		/// two members below. The body runs after the base constructor and after any field
		/// initializers, so these assignments replace whatever those earlier steps left in
		/// currentOutput and QuoteAction. The constructor's last act on every new DriveContext is
		/// therefore to write 2048 and 256.
		/// </summary>
		internal DriveContext() : base()
		{
			// currentOutput is reached through this, so it belongs to the instance. Each
			// DriveContext receives this starting value on its own rather than sharing one value
			// across objects.
			this.currentOutput = 2048;
			// QuoteAction is also reached through this and is set after currentOutput. If it is a
			// property, its setter runs here, after the base constructor has completed.
			this.QuoteAction = 256;
		}

		/// <summary>
		/// Builds previousPath from nothing: a new dictionary, then 223 indexer assignments whose
		/// values count from 0 to 222 in the order written. The method is static and takes no
		/// arguments, so every call repeats the same assignments. The dictionary held before the
		/// call is dropped rather than cleared, and any changes made to it since the last build are
		/// lost.
		/// </summary>
		static void ToggleCondition()
		{
            // The static field points at the new, empty dictionary before any entry is added. Code
            // that reads previousPath while this method runs sees only the entries added so far.
            // The dictionary uses the default string comparer, so keys match only on exact,
            // case-sensitive characters.
            DriveContext.previousPath = new Dictionary<string, int>();
			// Assignment through the indexer inserts the key when it is new. When the key already
			// exists, it replaces the stored number and throws no exception, unlike Add. A null
			// key would still throw ArgumentNullException. Lookups for this string return 0.
			DriveContext.previousPath[XmlFileSet.ShowForm(30922)] = 0;
			DriveContext.previousPath[XmlFileSet.ShowForm(30933)] = 1;
			DriveContext.previousPath[XmlFileSet.ShowForm(30946)] = 2;
			DriveContext.previousPath[XmlFileSet.ShowForm(30963)] = 3;
			DriveContext.previousPath[XmlFileSet.ShowForm(30984)] = 4;
			DriveContext.previousPath[XmlFileSet.ShowForm(30997)] = 5;
			DriveContext.previousPath[XmlFileSet.ShowForm(31012)] = 6;
			// The arguments do not rise in step with the values: 31807 gets 7 only because 7 is
			// the literal written here. Values are literals, so moving a line does not renumber
			// it. For a key written more than once, however, the assignment that runs last decides
			// the stored number.
			DriveContext.previousPath[XmlFileSet.ShowForm(31807)] = 7;
			DriveContext.previousPath[XmlFileSet.ShowForm(31052)] = 8;
			DriveContext.previousPath[XmlFileSet.ShowForm(31071)] = 9;
			DriveContext.previousPath[XmlFileSet.ShowForm(31092)] = 10;
			DriveContext.previousPath[XmlFileSet.ShowForm(31109)] = 11;
			DriveContext.previousPath[XmlFileSet.ShowForm(31118)] = 12;
			DriveContext.previousPath[XmlFileSet.ShowForm(31129)] = 13;
			DriveContext.previousPath[XmlFileSet.ShowForm(31142)] = 14;
			DriveContext.previousPath[XmlFileSet.ShowForm(31155)] = 15;
			DriveContext.previousPath[XmlFileSet.ShowForm(31166)] = 16;
			DriveContext.previousPath[XmlFileSet.ShowForm(31175)] = 17;
			DriveContext.previousPath[XmlFileSet.ShowForm(31182)] = 18;
			DriveContext.previousPath[XmlFileSet.ShowForm(31189)] = 19;
			DriveContext.previousPath[XmlFileSet.ShowForm(31200)] = 20;
			DriveContext.previousPath[XmlFileSet.ShowForm(31209)] = 21;
			DriveContext.previousPath[XmlFileSet.ShowForm(31218)] = 22;
			DriveContext.previousPath[XmlFileSet.ShowForm(31225)] = 23;
			DriveContext.previousPath[XmlFileSet.ShowForm(31236)] = 24;
			DriveContext.previousPath[XmlFileSet.ShowForm(31247)] = 25;
			DriveContext.previousPath[XmlFileSet.ShowForm(31256)] = 26;
			DriveContext.previousPath[XmlFileSet.ShowForm(31267)] = 27;
			DriveContext.previousPath[XmlFileSet.ShowForm(31286)] = 28;
			DriveContext.previousPath[XmlFileSet.ShowForm(31295)] = 29;
			DriveContext.previousPath[XmlFileSet.ShowForm(31306)] = 30;
			DriveContext.previousPath[XmlFileSet.ShowForm(31321)] = 31;
			DriveContext.previousPath[XmlFileSet.ShowForm(31338)] = 32;
			DriveContext.previousPath[XmlFileSet.ShowForm(31343)] = 33;
			DriveContext.previousPath[XmlFileSet.ShowForm(31346)] = 34;
			DriveContext.previousPath[XmlFileSet.ShowForm(31349)] = 35;
			DriveContext.previousPath[XmlFileSet.ShowForm(31352)] = 36;
			DriveContext.previousPath[XmlFileSet.ShowForm(31355)] = 37;
			DriveContext.previousPath[XmlFileSet.ShowForm(31358)] = 38;
			DriveContext.previousPath[XmlFileSet.ShowForm(31361)] = 39;
			// This argument is much smaller than its neighbours, but that has no effect on the
			// value. The value 40 simply continues the count from the line before.
			DriveContext.previousPath[XmlFileSet.ShowForm(166)] = 40;
			DriveContext.previousPath[XmlFileSet.ShowForm(31364)] = 41;
			DriveContext.previousPath[XmlFileSet.ShowForm(31367)] = 42;
			DriveContext.previousPath[XmlFileSet.ShowForm(31370)] = 43;
			DriveContext.previousPath[XmlFileSet.ShowForm(31373)] = 44;
			DriveContext.previousPath[XmlFileSet.ShowForm(31376)] = 45;
			DriveContext.previousPath[XmlFileSet.ShowForm(31379)] = 46;
			DriveContext.previousPath[XmlFileSet.ShowForm(31382)] = 47;
			DriveContext.previousPath[XmlFileSet.ShowForm(31385)] = 48;
			DriveContext.previousPath[XmlFileSet.ShowForm(31388)] = 49;
			DriveContext.previousPath[XmlFileSet.ShowForm(31391)] = 50;
			DriveContext.previousPath[XmlFileSet.ShowForm(31394)] = 51;
			DriveContext.previousPath[XmlFileSet.ShowForm(31397)] = 52;
			DriveContext.previousPath[XmlFileSet.ShowForm(31400)] = 53;
			// As with 166 above, the size of the argument does not matter. The value 54 follows on
			// from 53.
			DriveContext.previousPath[XmlFileSet.ShowForm(163)] = 54;
			DriveContext.previousPath[XmlFileSet.ShowForm(31403)] = 55;
			DriveContext.previousPath[XmlFileSet.ShowForm(31406)] = 56;
			DriveContext.previousPath[XmlFileSet.ShowForm(31409)] = 57;
			DriveContext.previousPath[XmlFileSet.ShowForm(31412)] = 58;
			DriveContext.previousPath[XmlFileSet.ShowForm(31415)] = 59;
			DriveContext.previousPath[XmlFileSet.ShowForm(31438)] = 60;
			DriveContext.previousPath[XmlFileSet.ShowForm(31457)] = 61;
			DriveContext.previousPath[XmlFileSet.ShowForm(31482)] = 62;
			DriveContext.previousPath[XmlFileSet.ShowForm(31505)] = 63;
			DriveContext.previousPath[XmlFileSet.ShowForm(32229)] = 64;
			DriveContext.previousPath[XmlFileSet.ShowForm(31545)] = 65;
			DriveContext.previousPath[XmlFileSet.ShowForm(31548)] = 66;
			DriveContext.previousPath[XmlFileSet.ShowForm(31551)] = 67;
			DriveContext.previousPath[XmlFileSet.ShowForm(31554)] = 68;
			DriveContext.previousPath[XmlFileSet.ShowForm(31557)] = 69;
			DriveContext.previousPath[XmlFileSet.ShowForm(31560)] = 70;
			DriveContext.previousPath[XmlFileSet.ShowForm(31563)] = 71;
			DriveContext.previousPath[XmlFileSet.ShowForm(31566)] = 72;
			DriveContext.previousPath[XmlFileSet.ShowForm(31569)] = 73;
			DriveContext.previousPath[XmlFileSet.ShowForm(31572)] = 74;
			DriveContext.previousPath[XmlFileSet.ShowForm(31575)] = 75;
			DriveContext.previousPath[XmlFileSet.ShowForm(31578)] = 76;
			DriveContext.previousPath[XmlFileSet.ShowForm(31581)] = 77;
			// Nothing checks that values are unique or that keys differ. A new entry added to this
			// list gets whatever literal is written beside it.
			DriveContext.previousPath[XmlFileSet.ShowForm(31584)] = 78;
			DriveContext.previousPath[XmlFileSet.ShowForm(31587)] = 79;
			DriveContext.previousPath[XmlFileSet.ShowForm(31590)] = 80;
			DriveContext.previousPath[XmlFileSet.ShowForm(31593)] = 81;
			DriveContext.previousPath[XmlFileSet.ShowForm(31596)] = 82;
			DriveContext.previousPath[XmlFileSet.ShowForm(31599)] = 83;
			DriveContext.previousPath[XmlFileSet.ShowForm(31602)] = 84;
			DriveContext.previousPath[XmlFileSet.ShowForm(31605)] = 85;
			DriveContext.previousPath[XmlFileSet.ShowForm(31608)] = 86;
			DriveContext.previousPath[XmlFileSet.ShowForm(31611)] = 87;
			DriveContext.previousPath[XmlFileSet.ShowForm(31614)] = 88;
			DriveContext.previousPath[XmlFileSet.ShowForm(31617)] = 89;
			DriveContext.previousPath[XmlFileSet.ShowForm(31620)] = 90;
			DriveContext.previousPath[XmlFileSet.ShowForm(31623)] = 91;
			DriveContext.previousPath[XmlFileSet.ShowForm(31642)] = 92;
			DriveContext.previousPath[XmlFileSet.ShowForm(31649)] = 93;
			DriveContext.previousPath[XmlFileSet.ShowForm(31670)] = 94;
			// ShowForm(32041) is used here for 95 and again for 97, 109, 111, 112, 117 and 125. If
			// those calls return equal strings, each later assignment replaces the earlier number
			// in the same entry. A lookup with that string then yields 125, and no key keeps 95,
			// 97, 109, 111, 112 or 117.
			DriveContext.previousPath[XmlFileSet.ShowForm(32041)] = 95;
			DriveContext.previousPath[XmlFileSet.ShowForm(38015)] = 96;
			// This is the second use of 32041. If it returns the same string as before, this
			// assignment moves that key from 95 to 97 without adding an entry, so the dictionary's
			// Count does not grow here.
			DriveContext.previousPath[XmlFileSet.ShowForm(32041)] = 97;
			DriveContext.previousPath[XmlFileSet.ShowForm(32054)] = 98;
			DriveContext.previousPath[XmlFileSet.ShowForm(31762)] = 99;
			DriveContext.previousPath[XmlFileSet.ShowForm(32083)] = 100;
			DriveContext.previousPath[XmlFileSet.ShowForm(32164)] = 101;
			DriveContext.previousPath[XmlFileSet.ShowForm(31961)] = 102;
			DriveContext.previousPath[XmlFileSet.ShowForm(31974)] = 103;
			DriveContext.previousPath[XmlFileSet.ShowForm(32251)] = 104;
			DriveContext.previousPath[XmlFileSet.ShowForm(32181)] = 105;
			DriveContext.previousPath[XmlFileSet.ShowForm(33275)] = 106;
			DriveContext.previousPath[XmlFileSet.ShowForm(31882)] = 107;
			DriveContext.previousPath[XmlFileSet.ShowForm(32483)] = 108;
			// This is the third use of 32041, with value 109. Under equal strings it replaces 97
			// and is replaced in turn by the 111 and 112 assignments that follow straight after.
			DriveContext.previousPath[XmlFileSet.ShowForm(32041)] = 109;
			DriveContext.previousPath[XmlFileSet.ShowForm(33388)] = 110;
			DriveContext.previousPath[XmlFileSet.ShowForm(32041)] = 111;
			DriveContext.previousPath[XmlFileSet.ShowForm(32041)] = 112;
			DriveContext.previousPath[XmlFileSet.ShowForm(31526)] = 113;
			DriveContext.previousPath[XmlFileSet.ShowForm(31031)] = 114;
			DriveContext.previousPath[XmlFileSet.ShowForm(31830)] = 115;
			DriveContext.previousPath[XmlFileSet.ShowForm(32108)] = 116;
			// Another use of 32041, this time with 117. Under equal strings it stands only until
			// the later 125 assignment.
			DriveContext.previousPath[XmlFileSet.ShowForm(32041)] = 117;
			DriveContext.previousPath[XmlFileSet.ShowForm(31948)] = 118;
			DriveContext.previousPath[XmlFileSet.ShowForm(32416)] = 119;
			DriveContext.previousPath[XmlFileSet.ShowForm(32272)] = 120;
			DriveContext.previousPath[XmlFileSet.ShowForm(32636)] = 121;
			DriveContext.previousPath[XmlFileSet.ShowForm(33740)] = 122;
			DriveContext.previousPath[XmlFileSet.ShowForm(31909)] = 123;
			DriveContext.previousPath[XmlFileSet.ShowForm(32561)] = 124;
			// This is the last use of 32041 in the method. Under equal strings, 125 is the value
			// that key keeps once the method returns.
			DriveContext.previousPath[XmlFileSet.ShowForm(32041)] = 125;
			DriveContext.previousPath[XmlFileSet.ShowForm(33853)] = 126;
			DriveContext.previousPath[XmlFileSet.ShowForm(33369)] = 127;
			DriveContext.previousPath[XmlFileSet.ShowForm(31691)] = 128;
			DriveContext.previousPath[XmlFileSet.ShowForm(31712)] = 129;
			DriveContext.previousPath[XmlFileSet.ShowForm(31721)] = 130;
			DriveContext.previousPath[XmlFileSet.ShowForm(31790)] = 131;
			DriveContext.previousPath[XmlFileSet.ShowForm(31755)] = 132;
			DriveContext.previousPath[XmlFileSet.ShowForm(32741)] = 133;
			DriveContext.previousPath[XmlFileSet.ShowForm(31775)] = 134;
			DriveContext.previousPath[XmlFileSet.ShowForm(32326)] = 135;
			DriveContext.previousPath[XmlFileSet.ShowForm(32917)] = 136;
			DriveContext.previousPath[XmlFileSet.ShowForm(32434)] = 137;
			DriveContext.previousPath[XmlFileSet.ShowForm(31855)] = 138;
			DriveContext.previousPath[XmlFileSet.ShowForm(32610)] = 139;
			// 31129 was already used for value 13. If this call returns the same string, the entry
			// is moved to 140, and 13 is no longer stored under any key, because every other line
			// writes a different number.
			DriveContext.previousPath[XmlFileSet.ShowForm(31129)] = 140;
			DriveContext.previousPath[XmlFileSet.ShowForm(32834)] = 141;
			DriveContext.previousPath[XmlFileSet.ShowForm(32283)] = 142;
			DriveContext.previousPath[XmlFileSet.ShowForm(32760)] = 143;
			DriveContext.previousPath[XmlFileSet.ShowForm(32677)] = 144;
			DriveContext.previousPath[XmlFileSet.ShowForm(32811)] = 145;
			DriveContext.previousPath[XmlFileSet.ShowForm(32890)] = 146;
			DriveContext.previousPath[XmlFileSet.ShowForm(32240)] = 147;
			DriveContext.previousPath[XmlFileSet.ShowForm(32631)] = 148;
			DriveContext.previousPath[XmlFileSet.ShowForm(32022)] = 149;
			DriveContext.previousPath[XmlFileSet.ShowForm(31993)] = 150;
			DriveContext.previousPath[XmlFileSet.ShowForm(32352)] = 151;
			DriveContext.previousPath[XmlFileSet.ShowForm(32587)] = 152;
			DriveContext.previousPath[XmlFileSet.ShowForm(32488)] = 153;
			DriveContext.previousPath[XmlFileSet.ShowForm(32135)] = 154;
			DriveContext.previousPath[XmlFileSet.ShowForm(32707)] = 155;
			DriveContext.previousPath[XmlFileSet.ShowForm(32662)] = 156;
			DriveContext.previousPath[XmlFileSet.ShowForm(32784)] = 157;
			DriveContext.previousPath[XmlFileSet.ShowForm(32204)] = 158;
			DriveContext.previousPath[XmlFileSet.ShowForm(32991)] = 159;
			DriveContext.previousPath[XmlFileSet.ShowForm(32936)] = 160;
			DriveContext.previousPath[XmlFileSet.ShowForm(32949)] = 161;
			DriveContext.previousPath[XmlFileSet.ShowForm(33015)] = 162;
			DriveContext.previousPath[XmlFileSet.ShowForm(32972)] = 163;
			DriveContext.previousPath[XmlFileSet.ShowForm(33004)] = 164;
			DriveContext.previousPath[XmlFileSet.ShowForm(32429)] = 165;
			DriveContext.previousPath[XmlFileSet.ShowForm(33028)] = 166;
			DriveContext.previousPath[XmlFileSet.ShowForm(33100)] = 167;
			DriveContext.previousPath[XmlFileSet.ShowForm(33045)] = 168;
			DriveContext.previousPath[XmlFileSet.ShowForm(33058)] = 169;
			DriveContext.previousPath[XmlFileSet.ShowForm(33081)] = 170;
			DriveContext.previousPath[XmlFileSet.ShowForm(33168)] = 171;
			DriveContext.previousPath[XmlFileSet.ShowForm(33113)] = 172;
			DriveContext.previousPath[XmlFileSet.ShowForm(33126)] = 173;
			DriveContext.previousPath[XmlFileSet.ShowForm(33149)] = 174;
			DriveContext.previousPath[XmlFileSet.ShowForm(32655)] = 175;
			DriveContext.previousPath[XmlFileSet.ShowForm(33181)] = 176;
			DriveContext.previousPath[XmlFileSet.ShowForm(33249)] = 177;
			DriveContext.previousPath[XmlFileSet.ShowForm(33194)] = 178;
			DriveContext.previousPath[XmlFileSet.ShowForm(33207)] = 179;
			DriveContext.previousPath[XmlFileSet.ShowForm(33262)] = 180;
			DriveContext.previousPath[XmlFileSet.ShowForm(33230)] = 181;
			DriveContext.previousPath[XmlFileSet.ShowForm(32873)] = 182;
			DriveContext.previousPath[XmlFileSet.ShowForm(32470)] = 183;
			DriveContext.previousPath[XmlFileSet.ShowForm(33343)] = 184;
			DriveContext.previousPath[XmlFileSet.ShowForm(33288)] = 185;
			DriveContext.previousPath[XmlFileSet.ShowForm(33301)] = 186;
			DriveContext.previousPath[XmlFileSet.ShowForm(33324)] = 187;
			DriveContext.previousPath[XmlFileSet.ShowForm(33356)] = 188;
			DriveContext.previousPath[XmlFileSet.ShowForm(32696)] = 189;
			DriveContext.previousPath[XmlFileSet.ShowForm(32566)] = 190;
			DriveContext.previousPath[XmlFileSet.ShowForm(33456)] = 191;
			DriveContext.previousPath[XmlFileSet.ShowForm(33401)] = 192;
			DriveContext.previousPath[XmlFileSet.ShowForm(33414)] = 193;
			DriveContext.previousPath[XmlFileSet.ShowForm(33480)] = 194;
			DriveContext.previousPath[XmlFileSet.ShowForm(33437)] = 195;
			DriveContext.previousPath[XmlFileSet.ShowForm(33469)] = 196;
			DriveContext.previousPath[XmlFileSet.ShowForm(32513)] = 197;
			DriveContext.previousPath[XmlFileSet.ShowForm(33493)] = 198;
			DriveContext.previousPath[XmlFileSet.ShowForm(33565)] = 199;
			DriveContext.previousPath[XmlFileSet.ShowForm(33510)] = 200;
			DriveContext.previousPath[XmlFileSet.ShowForm(33523)] = 201;
			DriveContext.previousPath[XmlFileSet.ShowForm(33546)] = 202;
			DriveContext.previousPath[XmlFileSet.ShowForm(33633)] = 203;
			DriveContext.previousPath[XmlFileSet.ShowForm(33578)] = 204;
			DriveContext.previousPath[XmlFileSet.ShowForm(33591)] = 205;
			DriveContext.previousPath[XmlFileSet.ShowForm(33614)] = 206;
			DriveContext.previousPath[XmlFileSet.ShowForm(32866)] = 207;
			DriveContext.previousPath[XmlFileSet.ShowForm(33646)] = 208;
			DriveContext.previousPath[XmlFileSet.ShowForm(33714)] = 209;
			DriveContext.previousPath[XmlFileSet.ShowForm(33659)] = 210;
			DriveContext.previousPath[XmlFileSet.ShowForm(33672)] = 211;
			DriveContext.previousPath[XmlFileSet.ShowForm(33727)] = 212;
			DriveContext.previousPath[XmlFileSet.ShowForm(33695)] = 213;
			DriveContext.previousPath[XmlFileSet.ShowForm(32728)] = 214;
			DriveContext.previousPath[XmlFileSet.ShowForm(32548)] = 215;
			DriveContext.previousPath[XmlFileSet.ShowForm(33808)] = 216;
			DriveContext.previousPath[XmlFileSet.ShowForm(33753)] = 217;
			DriveContext.previousPath[XmlFileSet.ShowForm(33766)] = 218;
			DriveContext.previousPath[XmlFileSet.ShowForm(33789)] = 219;
			DriveContext.previousPath[XmlFileSet.ShowForm(33821)] = 220;
			DriveContext.previousPath[XmlFileSet.ShowForm(32773)] = 221;
			// The final assignment gives 222, so every stored value lies from 0 to 222. The list
			// has 223 assignments. When the seven 32041 calls share one string and the two 31129
			// calls share another, those nine collapse to two entries, leaving at most 216 keys.
			// Any string not produced here is absent from the table, not mapped to a default
			// value.
			DriveContext.previousPath[XmlFileSet.ShowForm(33834)] = 222;
        }
		/// <summary>
		/// Builds filterToken from the same argument-to-value list as ToggleCondition, using its
		/// own new dictionary. As long as ShowForm returns the same string for the same argument,
		/// both tables start with equal contents but share no storage. Changing an entry in one
		/// table, or editing one method's list, leaves the other unchanged. Calling this method
		/// never rebuilds previousPath.
		/// </summary>
		static void FindPackage()
		{
			// As in ToggleCondition, the field takes the empty dictionary first and is filled
			// afterwards. Readers during the build see a partial table, and a second call discards
			// the earlier table along with any changes made to it.
			DriveContext.filterToken = new Dictionary<string, int>();
			// Values again start at 0 and rise by one per line, so here the value equals the
			// assignment's position in the list counting from zero. A lookup with the string from
			// ShowForm(30922) returns 0.
			DriveContext.filterToken[XmlFileSet.ShowForm(30922)] = 0;
			DriveContext.filterToken[XmlFileSet.ShowForm(30933)] = 1;
			DriveContext.filterToken[XmlFileSet.ShowForm(30946)] = 2;
			DriveContext.filterToken[XmlFileSet.ShowForm(30963)] = 3;
			DriveContext.filterToken[XmlFileSet.ShowForm(30984)] = 4;
			DriveContext.filterToken[XmlFileSet.ShowForm(30997)] = 5;
			DriveContext.filterToken[XmlFileSet.ShowForm(31012)] = 6;
			// 31807 gets 7 from the literal beside it, matching previousPath, although this
			// argument breaks the ascending run of its neighbours.
			DriveContext.filterToken[XmlFileSet.ShowForm(31807)] = 7;
			DriveContext.filterToken[XmlFileSet.ShowForm(31052)] = 8;
			DriveContext.filterToken[XmlFileSet.ShowForm(31071)] = 9;
			DriveContext.filterToken[XmlFileSet.ShowForm(31092)] = 10;
			DriveContext.filterToken[XmlFileSet.ShowForm(31109)] = 11;
			DriveContext.filterToken[XmlFileSet.ShowForm(31118)] = 12;
			DriveContext.filterToken[XmlFileSet.ShowForm(31129)] = 13;
			DriveContext.filterToken[XmlFileSet.ShowForm(31142)] = 14;
			DriveContext.filterToken[XmlFileSet.ShowForm(31155)] = 15;
			DriveContext.filterToken[XmlFileSet.ShowForm(31166)] = 16;
			DriveContext.filterToken[XmlFileSet.ShowForm(31175)] = 17;
			DriveContext.filterToken[XmlFileSet.ShowForm(31182)] = 18;
			DriveContext.filterToken[XmlFileSet.ShowForm(31189)] = 19;
			DriveContext.filterToken[XmlFileSet.ShowForm(31200)] = 20;
			DriveContext.filterToken[XmlFileSet.ShowForm(31209)] = 21;
			DriveContext.filterToken[XmlFileSet.ShowForm(31218)] = 22;
			DriveContext.filterToken[XmlFileSet.ShowForm(31225)] = 23;
			DriveContext.filterToken[XmlFileSet.ShowForm(31236)] = 24;
			DriveContext.filterToken[XmlFileSet.ShowForm(31247)] = 25;
			DriveContext.filterToken[XmlFileSet.ShowForm(31256)] = 26;
			DriveContext.filterToken[XmlFileSet.ShowForm(31267)] = 27;
			DriveContext.filterToken[XmlFileSet.ShowForm(31286)] = 28;
			DriveContext.filterToken[XmlFileSet.ShowForm(31295)] = 29;
			DriveContext.filterToken[XmlFileSet.ShowForm(31306)] = 30;
			DriveContext.filterToken[XmlFileSet.ShowForm(31321)] = 31;
			DriveContext.filterToken[XmlFileSet.ShowForm(31338)] = 32;
			DriveContext.filterToken[XmlFileSet.ShowForm(31343)] = 33;
			DriveContext.filterToken[XmlFileSet.ShowForm(31346)] = 34;
			DriveContext.filterToken[XmlFileSet.ShowForm(31349)] = 35;
			DriveContext.filterToken[XmlFileSet.ShowForm(31352)] = 36;
			DriveContext.filterToken[XmlFileSet.ShowForm(31355)] = 37;
			DriveContext.filterToken[XmlFileSet.ShowForm(31358)] = 38;
			DriveContext.filterToken[XmlFileSet.ShowForm(31361)] = 39;
			// The small argument 166 gets 40 here, the same value it gets in previousPath.
			DriveContext.filterToken[XmlFileSet.ShowForm(166)] = 40;
			DriveContext.filterToken[XmlFileSet.ShowForm(31364)] = 41;
			DriveContext.filterToken[XmlFileSet.ShowForm(31367)] = 42;
			DriveContext.filterToken[XmlFileSet.ShowForm(31370)] = 43;
			DriveContext.filterToken[XmlFileSet.ShowForm(31373)] = 44;
			DriveContext.filterToken[XmlFileSet.ShowForm(31376)] = 45;
			DriveContext.filterToken[XmlFileSet.ShowForm(31379)] = 46;
			DriveContext.filterToken[XmlFileSet.ShowForm(31382)] = 47;
			DriveContext.filterToken[XmlFileSet.ShowForm(31385)] = 48;
			DriveContext.filterToken[XmlFileSet.ShowForm(31388)] = 49;
			DriveContext.filterToken[XmlFileSet.ShowForm(31391)] = 50;
			DriveContext.filterToken[XmlFileSet.ShowForm(31394)] = 51;
			DriveContext.filterToken[XmlFileSet.ShowForm(31397)] = 52;
			DriveContext.filterToken[XmlFileSet.ShowForm(31400)] = 53;
			// 163 gets 54, the same value as in the other table.
			DriveContext.filterToken[XmlFileSet.ShowForm(163)] = 54;
			DriveContext.filterToken[XmlFileSet.ShowForm(31403)] = 55;
			DriveContext.filterToken[XmlFileSet.ShowForm(31406)] = 56;
			DriveContext.filterToken[XmlFileSet.ShowForm(31409)] = 57;
			DriveContext.filterToken[XmlFileSet.ShowForm(31412)] = 58;
			DriveContext.filterToken[XmlFileSet.ShowForm(31415)] = 59;
			DriveContext.filterToken[XmlFileSet.ShowForm(31438)] = 60;
			DriveContext.filterToken[XmlFileSet.ShowForm(31457)] = 61;
			DriveContext.filterToken[XmlFileSet.ShowForm(31482)] = 62;
			DriveContext.filterToken[XmlFileSet.ShowForm(31505)] = 63;
			DriveContext.filterToken[XmlFileSet.ShowForm(32229)] = 64;
			DriveContext.filterToken[XmlFileSet.ShowForm(31545)] = 65;
			DriveContext.filterToken[XmlFileSet.ShowForm(31548)] = 66;
			DriveContext.filterToken[XmlFileSet.ShowForm(31551)] = 67;
			DriveContext.filterToken[XmlFileSet.ShowForm(31554)] = 68;
			DriveContext.filterToken[XmlFileSet.ShowForm(31557)] = 69;
			DriveContext.filterToken[XmlFileSet.ShowForm(31560)] = 70;
			DriveContext.filterToken[XmlFileSet.ShowForm(31563)] = 71;
			DriveContext.filterToken[XmlFileSet.ShowForm(31566)] = 72;
			DriveContext.filterToken[XmlFileSet.ShowForm(31569)] = 73;
			DriveContext.filterToken[XmlFileSet.ShowForm(31572)] = 74;
			DriveContext.filterToken[XmlFileSet.ShowForm(31575)] = 75;
			DriveContext.filterToken[XmlFileSet.ShowForm(31578)] = 76;
			DriveContext.filterToken[XmlFileSet.ShowForm(31581)] = 77;
			DriveContext.filterToken[XmlFileSet.ShowForm(31584)] = 78;
			DriveContext.filterToken[XmlFileSet.ShowForm(31587)] = 79;
			DriveContext.filterToken[XmlFileSet.ShowForm(31590)] = 80;
			DriveContext.filterToken[XmlFileSet.ShowForm(31593)] = 81;
			DriveContext.filterToken[XmlFileSet.ShowForm(31596)] = 82;
			DriveContext.filterToken[XmlFileSet.ShowForm(31599)] = 83;
			DriveContext.filterToken[XmlFileSet.ShowForm(31602)] = 84;
			DriveContext.filterToken[XmlFileSet.ShowForm(31605)] = 85;
			DriveContext.filterToken[XmlFileSet.ShowForm(31608)] = 86;
			DriveContext.filterToken[XmlFileSet.ShowForm(31611)] = 87;
			DriveContext.filterToken[XmlFileSet.ShowForm(31614)] = 88;
			DriveContext.filterToken[XmlFileSet.ShowForm(31617)] = 89;
			DriveContext.filterToken[XmlFileSet.ShowForm(31620)] = 90;
			DriveContext.filterToken[XmlFileSet.ShowForm(31623)] = 91;
			DriveContext.filterToken[XmlFileSet.ShowForm(31642)] = 92;
			DriveContext.filterToken[XmlFileSet.ShowForm(31649)] = 93;
			DriveContext.filterToken[XmlFileSet.ShowForm(31670)] = 94;
			// The repeated 32041 calls start here with 95 and occur again at 97, 109, 111, 112,
			// 117 and 125. Under equal strings, the indexer leaves this key holding 125 and no
			// exception is raised.
			DriveContext.filterToken[XmlFileSet.ShowForm(32041)] = 95;
			DriveContext.filterToken[XmlFileSet.ShowForm(38015)] = 96;
			// The second 32041 call. Under an equal string it overwrites 95 with 97 in the
			// existing entry, and Count stays the same.
			DriveContext.filterToken[XmlFileSet.ShowForm(32041)] = 97;
			DriveContext.filterToken[XmlFileSet.ShowForm(32054)] = 98;
			DriveContext.filterToken[XmlFileSet.ShowForm(31762)] = 99;
			DriveContext.filterToken[XmlFileSet.ShowForm(32083)] = 100;
			DriveContext.filterToken[XmlFileSet.ShowForm(32164)] = 101;
			DriveContext.filterToken[XmlFileSet.ShowForm(31961)] = 102;
			DriveContext.filterToken[XmlFileSet.ShowForm(31974)] = 103;
			DriveContext.filterToken[XmlFileSet.ShowForm(32251)] = 104;
			DriveContext.filterToken[XmlFileSet.ShowForm(32181)] = 105;
			DriveContext.filterToken[XmlFileSet.ShowForm(33275)] = 106;
			DriveContext.filterToken[XmlFileSet.ShowForm(31882)] = 107;
			DriveContext.filterToken[XmlFileSet.ShowForm(32483)] = 108;
			// The 32041 calls with 109, 111 and 112 sit close together. Under equal strings, only
			// the number from whichever of them runs last survives, and it is then replaced by the
			// later ones.
			DriveContext.filterToken[XmlFileSet.ShowForm(32041)] = 109;
			DriveContext.filterToken[XmlFileSet.ShowForm(33388)] = 110;
			DriveContext.filterToken[XmlFileSet.ShowForm(32041)] = 111;
			DriveContext.filterToken[XmlFileSet.ShowForm(32041)] = 112;
			DriveContext.filterToken[XmlFileSet.ShowForm(31526)] = 113;
			DriveContext.filterToken[XmlFileSet.ShowForm(31031)] = 114;
			DriveContext.filterToken[XmlFileSet.ShowForm(31830)] = 115;
			DriveContext.filterToken[XmlFileSet.ShowForm(32108)] = 116;
			// 32041 with 117. It is replaced by the final 125 if the strings match.
			DriveContext.filterToken[XmlFileSet.ShowForm(32041)] = 117;
			DriveContext.filterToken[XmlFileSet.ShowForm(31948)] = 118;
			DriveContext.filterToken[XmlFileSet.ShowForm(32416)] = 119;
			DriveContext.filterToken[XmlFileSet.ShowForm(32272)] = 120;
			DriveContext.filterToken[XmlFileSet.ShowForm(32636)] = 121;
			DriveContext.filterToken[XmlFileSet.ShowForm(33740)] = 122;
			DriveContext.filterToken[XmlFileSet.ShowForm(31909)] = 123;
			DriveContext.filterToken[XmlFileSet.ShowForm(32561)] = 124;
			// The last 32041 assignment. Under equal strings, 125 is what filterToken holds for
			// that key, as in previousPath.
			DriveContext.filterToken[XmlFileSet.ShowForm(32041)] = 125;
			DriveContext.filterToken[XmlFileSet.ShowForm(33853)] = 126;
			DriveContext.filterToken[XmlFileSet.ShowForm(33369)] = 127;
			DriveContext.filterToken[XmlFileSet.ShowForm(31691)] = 128;
			DriveContext.filterToken[XmlFileSet.ShowForm(31712)] = 129;
			DriveContext.filterToken[XmlFileSet.ShowForm(31721)] = 130;
			DriveContext.filterToken[XmlFileSet.ShowForm(31790)] = 131;
			DriveContext.filterToken[XmlFileSet.ShowForm(31755)] = 132;
			DriveContext.filterToken[XmlFileSet.ShowForm(32741)] = 133;
			DriveContext.filterToken[XmlFileSet.ShowForm(31775)] = 134;
			DriveContext.filterToken[XmlFileSet.ShowForm(32326)] = 135;
			DriveContext.filterToken[XmlFileSet.ShowForm(32917)] = 136;
			DriveContext.filterToken[XmlFileSet.ShowForm(32434)] = 137;
			DriveContext.filterToken[XmlFileSet.ShowForm(31855)] = 138;
			DriveContext.filterToken[XmlFileSet.ShowForm(32610)] = 139;
			// 31129 already received 13 near the top of this method. Under an equal string this
			// moves the entry to 140 instead of adding a second one.
			DriveContext.filterToken[XmlFileSet.ShowForm(31129)] = 140;
			DriveContext.filterToken[XmlFileSet.ShowForm(32834)] = 141;
			DriveContext.filterToken[XmlFileSet.ShowForm(32283)] = 142;
			DriveContext.filterToken[XmlFileSet.ShowForm(32760)] = 143;
			DriveContext.filterToken[XmlFileSet.ShowForm(32677)] = 144;
			DriveContext.filterToken[XmlFileSet.ShowForm(32811)] = 145;
			DriveContext.filterToken[XmlFileSet.ShowForm(32890)] = 146;
			DriveContext.filterToken[XmlFileSet.ShowForm(32240)] = 147;
			DriveContext.filterToken[XmlFileSet.ShowForm(32631)] = 148;
			DriveContext.filterToken[XmlFileSet.ShowForm(32022)] = 149;
			DriveContext.filterToken[XmlFileSet.ShowForm(31993)] = 150;
			DriveContext.filterToken[XmlFileSet.ShowForm(32352)] = 151;
			DriveContext.filterToken[XmlFileSet.ShowForm(32587)] = 152;
			DriveContext.filterToken[XmlFileSet.ShowForm(32488)] = 153;
			DriveContext.filterToken[XmlFileSet.ShowForm(32135)] = 154;
			DriveContext.filterToken[XmlFileSet.ShowForm(32707)] = 155;
			DriveContext.filterToken[XmlFileSet.ShowForm(32662)] = 156;
			DriveContext.filterToken[XmlFileSet.ShowForm(32784)] = 157;
			DriveContext.filterToken[XmlFileSet.ShowForm(32204)] = 158;
			DriveContext.filterToken[XmlFileSet.ShowForm(32991)] = 159;
			DriveContext.filterToken[XmlFileSet.ShowForm(32936)] = 160;
			DriveContext.filterToken[XmlFileSet.ShowForm(32949)] = 161;
			DriveContext.filterToken[XmlFileSet.ShowForm(33015)] = 162;
			DriveContext.filterToken[XmlFileSet.ShowForm(32972)] = 163;
			DriveContext.filterToken[XmlFileSet.ShowForm(33004)] = 164;
			DriveContext.filterToken[XmlFileSet.ShowForm(32429)] = 165;
			DriveContext.filterToken[XmlFileSet.ShowForm(33028)] = 166;
			DriveContext.filterToken[XmlFileSet.ShowForm(33100)] = 167;
			DriveContext.filterToken[XmlFileSet.ShowForm(33045)] = 168;
			DriveContext.filterToken[XmlFileSet.ShowForm(33058)] = 169;
			DriveContext.filterToken[XmlFileSet.ShowForm(33081)] = 170;
			DriveContext.filterToken[XmlFileSet.ShowForm(33168)] = 171;
			DriveContext.filterToken[XmlFileSet.ShowForm(33113)] = 172;
			DriveContext.filterToken[XmlFileSet.ShowForm(33126)] = 173;
			DriveContext.filterToken[XmlFileSet.ShowForm(33149)] = 174;
			DriveContext.filterToken[XmlFileSet.ShowForm(32655)] = 175;
			DriveContext.filterToken[XmlFileSet.ShowForm(33181)] = 176;
			DriveContext.filterToken[XmlFileSet.ShowForm(33249)] = 177;
			DriveContext.filterToken[XmlFileSet.ShowForm(33194)] = 178;
			DriveContext.filterToken[XmlFileSet.ShowForm(33207)] = 179;
			DriveContext.filterToken[XmlFileSet.ShowForm(33262)] = 180;
			DriveContext.filterToken[XmlFileSet.ShowForm(33230)] = 181;
			DriveContext.filterToken[XmlFileSet.ShowForm(32873)] = 182;
			DriveContext.filterToken[XmlFileSet.ShowForm(32470)] = 183;
			DriveContext.filterToken[XmlFileSet.ShowForm(33343)] = 184;
			DriveContext.filterToken[XmlFileSet.ShowForm(33288)] = 185;
			DriveContext.filterToken[XmlFileSet.ShowForm(33301)] = 186;
			DriveContext.filterToken[XmlFileSet.ShowForm(33324)] = 187;
			DriveContext.filterToken[XmlFileSet.ShowForm(33356)] = 188;
			DriveContext.filterToken[XmlFileSet.ShowForm(32696)] = 189;
			DriveContext.filterToken[XmlFileSet.ShowForm(32566)] = 190;
			DriveContext.filterToken[XmlFileSet.ShowForm(33456)] = 191;
			DriveContext.filterToken[XmlFileSet.ShowForm(33401)] = 192;
			DriveContext.filterToken[XmlFileSet.ShowForm(33414)] = 193;
			DriveContext.filterToken[XmlFileSet.ShowForm(33480)] = 194;
			DriveContext.filterToken[XmlFileSet.ShowForm(33437)] = 195;
			DriveContext.filterToken[XmlFileSet.ShowForm(33469)] = 196;
			DriveContext.filterToken[XmlFileSet.ShowForm(32513)] = 197;
			DriveContext.filterToken[XmlFileSet.ShowForm(33493)] = 198;
			DriveContext.filterToken[XmlFileSet.ShowForm(33565)] = 199;
			DriveContext.filterToken[XmlFileSet.ShowForm(33510)] = 200;
			DriveContext.filterToken[XmlFileSet.ShowForm(33523)] = 201;
			DriveContext.filterToken[XmlFileSet.ShowForm(33546)] = 202;
			DriveContext.filterToken[XmlFileSet.ShowForm(33633)] = 203;
			DriveContext.filterToken[XmlFileSet.ShowForm(33578)] = 204;
			DriveContext.filterToken[XmlFileSet.ShowForm(33591)] = 205;
			DriveContext.filterToken[XmlFileSet.ShowForm(33614)] = 206;
			DriveContext.filterToken[XmlFileSet.ShowForm(32866)] = 207;
			DriveContext.filterToken[XmlFileSet.ShowForm(33646)] = 208;
			DriveContext.filterToken[XmlFileSet.ShowForm(33714)] = 209;
			DriveContext.filterToken[XmlFileSet.ShowForm(33659)] = 210;
			DriveContext.filterToken[XmlFileSet.ShowForm(33672)] = 211;
			DriveContext.filterToken[XmlFileSet.ShowForm(33727)] = 212;
			DriveContext.filterToken[XmlFileSet.ShowForm(33695)] = 213;
			DriveContext.filterToken[XmlFileSet.ShowForm(32728)] = 214;
			DriveContext.filterToken[XmlFileSet.ShowForm(32548)] = 215;
			DriveContext.filterToken[XmlFileSet.ShowForm(33808)] = 216;
			DriveContext.filterToken[XmlFileSet.ShowForm(33753)] = 217;
			DriveContext.filterToken[XmlFileSet.ShowForm(33766)] = 218;
			DriveContext.filterToken[XmlFileSet.ShowForm(33789)] = 219;
			DriveContext.filterToken[XmlFileSet.ShowForm(33821)] = 220;
			DriveContext.filterToken[XmlFileSet.ShowForm(32773)] = 221;
			// Ends at 222, as ToggleCondition does. The key counts and the value range match
			// previousPath whenever ShowForm gives equal strings for equal arguments.
			DriveContext.filterToken[XmlFileSet.ShowForm(33834)] = 222;
        }
	}
}
