/*
 * Builds a static lookup table, rootColor, that maps string keys to integer codes. Each key is
 * whatever ProcessStream.ListVector returns for a fixed numeric argument. Most codes are reached
 * through two different keys, some through one, and the codes run from 0 to 94 and then from 129
 * to 222. Entries are written in order with the dictionary indexer, so a key that is written twice
 * keeps the value from the later write. Every call throws away the previous table and fills a new
 * one, so rootColor reflects only the most recent run.
 */
using System.Collections.Generic;

using MivaFen;
using MivaFen.Render;

namespace SeldaZo
{
	internal partial class FormEventArgs : CommandTree
	{
		/// <summary>
		/// Because it is private and static, it can be called only from code inside FormEventArgs,
		/// in any of its partial parts, and it uses no instance state. Its whole effect is to
		/// replace and fill the shared rootColor field. It returns nothing, so callers see the
		/// result only by reading rootColor after the call.
		/// </summary>
		private static void ResolveBitmap()
		{
            // A new dictionary is assigned before any entry is written, so each call starts from
            // an empty table rather than merging with an earlier one. The default string comparer
            // is ordinal and case-sensitive, so two keys that differ only in letter case become
            // separate entries.
            rootColor = new Dictionary<string, int>();
            // Entries are set through the indexer rather than Add, so writing a key that already
            // exists replaces its value instead of throwing. For a repeated key, the assignment
            // that runs last decides the code. A null key would still throw ArgumentNullException
            // and end the fill with only the earlier entries in place.
            rootColor[ProcessStream.ListVector(31719)] = 0;
            rootColor[ProcessStream.ListVector(31730)] = 1;
            rootColor[ProcessStream.ListVector(38794)] = 2;
            // This is the first code with two keys: the strings for arguments 38794 and 31743 both
            // look up to 2. Because several keys share a code, the table cannot be reversed: a
            // code alone does not identify a single key.
            rootColor[ProcessStream.ListVector(31743)] = 2;
            rootColor[ProcessStream.ListVector(31760)] = 3;
            // Code 4 likewise has two keys, from arguments 38813 and 31781. Codes 0, 1 and 3 above
            // each have one key.
            rootColor[ProcessStream.ListVector(38813)] = 4;
            rootColor[ProcessStream.ListVector(31781)] = 4;
            rootColor[ProcessStream.ListVector(31794)] = 5;
            rootColor[ProcessStream.ListVector(31809)] = 6;
            // Code 7 is reached from arguments 38836 and 32577. Codes 5 and 6 just above have a
            // single key each.
            rootColor[ProcessStream.ListVector(38836)] = 7;
            rootColor[ProcessStream.ListVector(32577)] = 7;
            rootColor[ProcessStream.ListVector(31849)] = 8;
            rootColor[ProcessStream.ListVector(31868)] = 9;
            rootColor[ProcessStream.ListVector(38853)] = 10;
            rootColor[ProcessStream.ListVector(31889)] = 10;
            rootColor[ProcessStream.ListVector(31906)] = 11;
            rootColor[ProcessStream.ListVector(31915)] = 12;
            // Argument 31926 is written here with 13 and again further down with 141. If
            // ListVector returns the same string for the same argument, the later write replaces
            // this one. A lookup then yields 141, and code 13 stays reachable only through the key
            // for 33625.
            rootColor[ProcessStream.ListVector(33625)] = 13;
            rootColor[ProcessStream.ListVector(31926)] = 13;
            rootColor[ProcessStream.ListVector(31939)] = 14;
            rootColor[ProcessStream.ListVector(31952)] = 15;
            // Codes 14 through 31 each have exactly one key in this stretch, with the code rising
            // by one per line.
            rootColor[ProcessStream.ListVector(31963)] = 16;
            rootColor[ProcessStream.ListVector(31972)] = 17;
            rootColor[ProcessStream.ListVector(31979)] = 18;
            rootColor[ProcessStream.ListVector(31986)] = 19;
            rootColor[ProcessStream.ListVector(31997)] = 20;
            rootColor[ProcessStream.ListVector(32006)] = 21;
            rootColor[ProcessStream.ListVector(32015)] = 22;
            rootColor[ProcessStream.ListVector(32022)] = 23;
            rootColor[ProcessStream.ListVector(32033)] = 24;
            rootColor[ProcessStream.ListVector(32044)] = 25;
            rootColor[ProcessStream.ListVector(32053)] = 26;
            rootColor[ProcessStream.ListVector(32064)] = 27;
            rootColor[ProcessStream.ListVector(32083)] = 28;
            rootColor[ProcessStream.ListVector(32092)] = 29;
            rootColor[ProcessStream.ListVector(32103)] = 30;
            rootColor[ProcessStream.ListVector(32118)] = 31;
            // From code 32 through code 58, every code has exactly two keys, written as
            // consecutive lines with the same value.
            rootColor[ProcessStream.ListVector(38878)] = 32;
            rootColor[ProcessStream.ListVector(32135)] = 32;
            rootColor[ProcessStream.ListVector(38897)] = 33;
            rootColor[ProcessStream.ListVector(32140)] = 33;
            rootColor[ProcessStream.ListVector(38908)] = 34;
            rootColor[ProcessStream.ListVector(32143)] = 34;
            rootColor[ProcessStream.ListVector(38917)] = 35;
            rootColor[ProcessStream.ListVector(32146)] = 35;
            rootColor[ProcessStream.ListVector(38558)] = 36;
            rootColor[ProcessStream.ListVector(32149)] = 36;
            rootColor[ProcessStream.ListVector(38924)] = 37;
            rootColor[ProcessStream.ListVector(32152)] = 37;
            rootColor[ProcessStream.ListVector(38939)] = 38;
            rootColor[ProcessStream.ListVector(32155)] = 38;
            rootColor[ProcessStream.ListVector(38946)] = 39;
            rootColor[ProcessStream.ListVector(32158)] = 39;
            rootColor[ProcessStream.ListVector(38957)] = 40;
            // Small arguments such as 166 here, and 163 for code 54 below, are passed to
            // ListVector in the same way as the larger ones. Only the returned string matters as
            // the key.
            rootColor[ProcessStream.ListVector(166)] = 40;
            rootColor[ProcessStream.ListVector(38964)] = 41;
            rootColor[ProcessStream.ListVector(32161)] = 41;
            rootColor[ProcessStream.ListVector(38973)] = 42;
            rootColor[ProcessStream.ListVector(32164)] = 42;
            rootColor[ProcessStream.ListVector(38986)] = 43;
            rootColor[ProcessStream.ListVector(32167)] = 43;
            rootColor[ProcessStream.ListVector(38997)] = 44;
            rootColor[ProcessStream.ListVector(32170)] = 44;
            rootColor[ProcessStream.ListVector(39010)] = 45;
            rootColor[ProcessStream.ListVector(32173)] = 45;
            rootColor[ProcessStream.ListVector(39015)] = 46;
            rootColor[ProcessStream.ListVector(32176)] = 46;
            rootColor[ProcessStream.ListVector(39020)] = 47;
            rootColor[ProcessStream.ListVector(32179)] = 47;
            rootColor[ProcessStream.ListVector(39035)] = 48;
            rootColor[ProcessStream.ListVector(32182)] = 48;
            rootColor[ProcessStream.ListVector(39040)] = 49;
            rootColor[ProcessStream.ListVector(32185)] = 49;
            rootColor[ProcessStream.ListVector(39051)] = 50;
            rootColor[ProcessStream.ListVector(32188)] = 50;
            rootColor[ProcessStream.ListVector(39058)] = 51;
            rootColor[ProcessStream.ListVector(32191)] = 51;
            rootColor[ProcessStream.ListVector(39069)] = 52;
            rootColor[ProcessStream.ListVector(32194)] = 52;
            rootColor[ProcessStream.ListVector(39076)] = 53;
            rootColor[ProcessStream.ListVector(32197)] = 53;
            rootColor[ProcessStream.ListVector(39091)] = 54;
            rootColor[ProcessStream.ListVector(163)] = 54;
            rootColor[ProcessStream.ListVector(38509)] = 55;
            rootColor[ProcessStream.ListVector(32200)] = 55;
            rootColor[ProcessStream.ListVector(39104)] = 56;
            rootColor[ProcessStream.ListVector(31649)] = 56;
            rootColor[ProcessStream.ListVector(39109)] = 57;
            rootColor[ProcessStream.ListVector(32203)] = 57;
            rootColor[ProcessStream.ListVector(39116)] = 58;
            rootColor[ProcessStream.ListVector(32206)] = 58;
            // Codes 59, 61 and 63 each have a single key. They sit between codes 60 and 62, which
            // have two keys each.
            rootColor[ProcessStream.ListVector(32209)] = 59;
            rootColor[ProcessStream.ListVector(39125)] = 60;
            rootColor[ProcessStream.ListVector(32232)] = 60;
            rootColor[ProcessStream.ListVector(32251)] = 61;
            rootColor[ProcessStream.ListVector(39144)] = 62;
            rootColor[ProcessStream.ListVector(32276)] = 62;
            rootColor[ProcessStream.ListVector(32299)] = 63;
            // Codes 64 through 90 go back to two keys per code, again as adjacent lines with the
            // same value.
            rootColor[ProcessStream.ListVector(39171)] = 64;
            rootColor[ProcessStream.ListVector(32999)] = 64;
            rootColor[ProcessStream.ListVector(39190)] = 65;
            rootColor[ProcessStream.ListVector(32339)] = 65;
            rootColor[ProcessStream.ListVector(39201)] = 66;
            rootColor[ProcessStream.ListVector(32342)] = 66;
            rootColor[ProcessStream.ListVector(39210)] = 67;
            rootColor[ProcessStream.ListVector(31658)] = 67;
            rootColor[ProcessStream.ListVector(39217)] = 68;
            rootColor[ProcessStream.ListVector(30447)] = 68;
            rootColor[ProcessStream.ListVector(39228)] = 69;
            rootColor[ProcessStream.ListVector(32345)] = 69;
            rootColor[ProcessStream.ListVector(39243)] = 70;
            rootColor[ProcessStream.ListVector(32348)] = 70;
            rootColor[ProcessStream.ListVector(39250)] = 71;
            rootColor[ProcessStream.ListVector(30845)] = 71;
            rootColor[ProcessStream.ListVector(39261)] = 72;
            rootColor[ProcessStream.ListVector(31667)] = 72;
            rootColor[ProcessStream.ListVector(39268)] = 73;
            rootColor[ProcessStream.ListVector(32351)] = 73;
            rootColor[ProcessStream.ListVector(39277)] = 74;
            rootColor[ProcessStream.ListVector(32354)] = 74;
            rootColor[ProcessStream.ListVector(39286)] = 75;
            rootColor[ProcessStream.ListVector(32357)] = 75;
            rootColor[ProcessStream.ListVector(39297)] = 76;
            rootColor[ProcessStream.ListVector(31655)] = 76;
            // Argument 33401 is written here with 77 and later with 149. Under the same condition
            // as for 31926, the later write decides: a lookup of that key yields 149, and code 77
            // remains reachable only through the key for 31652.
            rootColor[ProcessStream.ListVector(33401)] = 77;
            rootColor[ProcessStream.ListVector(31652)] = 77;
            rootColor[ProcessStream.ListVector(39310)] = 78;
            rootColor[ProcessStream.ListVector(32360)] = 78;
            rootColor[ProcessStream.ListVector(39315)] = 79;
            rootColor[ProcessStream.ListVector(32363)] = 79;
            rootColor[ProcessStream.ListVector(38487)] = 80;
            rootColor[ProcessStream.ListVector(32366)] = 80;
            rootColor[ProcessStream.ListVector(39330)] = 81;
            rootColor[ProcessStream.ListVector(32369)] = 81;
            rootColor[ProcessStream.ListVector(39341)] = 82;
            rootColor[ProcessStream.ListVector(32372)] = 82;
            rootColor[ProcessStream.ListVector(39348)] = 83;
            rootColor[ProcessStream.ListVector(32375)] = 83;
            rootColor[ProcessStream.ListVector(39359)] = 84;
            rootColor[ProcessStream.ListVector(32378)] = 84;
            rootColor[ProcessStream.ListVector(39366)] = 85;
            rootColor[ProcessStream.ListVector(32381)] = 85;
            rootColor[ProcessStream.ListVector(39381)] = 86;
            rootColor[ProcessStream.ListVector(31661)] = 86;
            rootColor[ProcessStream.ListVector(39394)] = 87;
            rootColor[ProcessStream.ListVector(32384)] = 87;
            rootColor[ProcessStream.ListVector(39405)] = 88;
            rootColor[ProcessStream.ListVector(32387)] = 88;
            rootColor[ProcessStream.ListVector(39410)] = 89;
            rootColor[ProcessStream.ListVector(31664)] = 89;
            rootColor[ProcessStream.ListVector(39417)] = 90;
            rootColor[ProcessStream.ListVector(32390)] = 90;
            // Codes 91, 92 and 93 have one key each. Code 94 below has two.
            rootColor[ProcessStream.ListVector(32393)] = 91;
            rootColor[ProcessStream.ListVector(32412)] = 92;
            rootColor[ProcessStream.ListVector(32419)] = 93;
            rootColor[ProcessStream.ListVector(39426)] = 94;
            rootColor[ProcessStream.ListVector(32440)] = 94;
            // The codes jump from 94 to 129, so no key in this table maps to any value from 95
            // through 128. Code that reads these values must not treat them as one unbroken range.
            rootColor[ProcessStream.ListVector(39441)] = 129;
            rootColor[ProcessStream.ListVector(32461)] = 129;
            rootColor[ProcessStream.ListVector(39458)] = 130;
            rootColor[ProcessStream.ListVector(32482)] = 130;
            rootColor[ProcessStream.ListVector(38386)] = 131;
            rootColor[ProcessStream.ListVector(32491)] = 131;
            // Code 132 has two keys, from arguments 32508 and 32560. As with every pair here,
            // either string gives the same result.
            rootColor[ProcessStream.ListVector(32508)] = 132;
            rootColor[ProcessStream.ListVector(32560)] = 132;
            rootColor[ProcessStream.ListVector(38369)] = 133;
            rootColor[ProcessStream.ListVector(32525)] = 133;
            rootColor[ProcessStream.ListVector(32532)] = 134;
            rootColor[ProcessStream.ListVector(33511)] = 134;
            rootColor[ProcessStream.ListVector(39471)] = 135;
            rootColor[ProcessStream.ListVector(32545)] = 135;
            rootColor[ProcessStream.ListVector(39480)] = 136;
            rootColor[ProcessStream.ListVector(33096)] = 136;
            rootColor[ProcessStream.ListVector(39495)] = 137;
            rootColor[ProcessStream.ListVector(33687)] = 137;
            rootColor[ProcessStream.ListVector(39506)] = 138;
            rootColor[ProcessStream.ListVector(33204)] = 138;
            rootColor[ProcessStream.ListVector(39517)] = 139;
            rootColor[ProcessStream.ListVector(32625)] = 139;
            rootColor[ProcessStream.ListVector(39536)] = 140;
            // Argument 33380 gets 140 here and 184 later. If the later write replaces this one,
            // code 140 is left with only the key for 39536.
            rootColor[ProcessStream.ListVector(33380)] = 140;
            rootColor[ProcessStream.ListVector(39555)] = 141;
            rootColor[ProcessStream.ListVector(31926)] = 141;
            rootColor[ProcessStream.ListVector(39570)] = 142;
            rootColor[ProcessStream.ListVector(33604)] = 142;
            rootColor[ProcessStream.ListVector(39591)] = 143;
            rootColor[ProcessStream.ListVector(33053)] = 143;
            // Codes 144 and 145 each have a single key. The pairs resume at 146.
            rootColor[ProcessStream.ListVector(33530)] = 144;
            rootColor[ProcessStream.ListVector(33447)] = 145;
            rootColor[ProcessStream.ListVector(39610)] = 146;
            rootColor[ProcessStream.ListVector(33581)] = 146;
            rootColor[ProcessStream.ListVector(38405)] = 147;
            rootColor[ProcessStream.ListVector(33660)] = 147;
            // Argument 33643 is written here with 148 and again with 183 further down. After both
            // writes, code 148 is reachable only through the key for 33010.
            rootColor[ProcessStream.ListVector(33643)] = 148;
            rootColor[ProcessStream.ListVector(33010)] = 148;
            rootColor[ProcessStream.ListVector(39623)] = 149;
            // This is the later write for argument 33401, first set to 77. A lookup of that key
            // yields 149 once the method finishes.
            rootColor[ProcessStream.ListVector(33401)] = 149;
            rootColor[ProcessStream.ListVector(38430)] = 150;
            rootColor[ProcessStream.ListVector(32792)] = 150;
            rootColor[ProcessStream.ListVector(32811)] = 151;
            rootColor[ProcessStream.ListVector(32763)] = 151;
            // Argument 33498 gets 152 here and 215 later. After the later write, code 152 keeps
            // only the key for 33122.
            rootColor[ProcessStream.ListVector(33498)] = 152;
            rootColor[ProcessStream.ListVector(33122)] = 152;
            rootColor[ProcessStream.ListVector(38352)] = 153;
            rootColor[ProcessStream.ListVector(33357)] = 153;
            rootColor[ProcessStream.ListVector(39648)] = 154;
            rootColor[ProcessStream.ListVector(33258)] = 154;
            rootColor[ProcessStream.ListVector(38535)] = 155;
            rootColor[ProcessStream.ListVector(32905)] = 155;
            rootColor[ProcessStream.ListVector(32934)] = 156;
            rootColor[ProcessStream.ListVector(33477)] = 156;
            rootColor[ProcessStream.ListVector(39671)] = 157;
            rootColor[ProcessStream.ListVector(33432)] = 157;
            rootColor[ProcessStream.ListVector(39694)] = 158;
            rootColor[ProcessStream.ListVector(33554)] = 158;
            rootColor[ProcessStream.ListVector(39719)] = 159;
            rootColor[ProcessStream.ListVector(32974)] = 159;
            rootColor[ProcessStream.ListVector(39748)] = 160;
            rootColor[ProcessStream.ListVector(33761)] = 160;
            rootColor[ProcessStream.ListVector(39759)] = 161;
            rootColor[ProcessStream.ListVector(33706)] = 161;
            rootColor[ProcessStream.ListVector(39776)] = 162;
            rootColor[ProcessStream.ListVector(33719)] = 162;
            rootColor[ProcessStream.ListVector(39793)] = 163;
            rootColor[ProcessStream.ListVector(33785)] = 163;
            rootColor[ProcessStream.ListVector(39816)] = 164;
            rootColor[ProcessStream.ListVector(33742)] = 164;
            rootColor[ProcessStream.ListVector(39845)] = 165;
            rootColor[ProcessStream.ListVector(33774)] = 165;
            rootColor[ProcessStream.ListVector(39866)] = 166;
            rootColor[ProcessStream.ListVector(33199)] = 166;
            rootColor[ProcessStream.ListVector(39883)] = 167;
            rootColor[ProcessStream.ListVector(33798)] = 167;
            rootColor[ProcessStream.ListVector(39908)] = 168;
            rootColor[ProcessStream.ListVector(33870)] = 168;
            rootColor[ProcessStream.ListVector(39919)] = 169;
            rootColor[ProcessStream.ListVector(33815)] = 169;
            rootColor[ProcessStream.ListVector(39948)] = 170;
            rootColor[ProcessStream.ListVector(33828)] = 170;
            rootColor[ProcessStream.ListVector(39977)] = 171;
            rootColor[ProcessStream.ListVector(33851)] = 171;
            rootColor[ProcessStream.ListVector(39996)] = 172;
            rootColor[ProcessStream.ListVector(33938)] = 172;
            rootColor[ProcessStream.ListVector(40021)] = 173;
            rootColor[ProcessStream.ListVector(33883)] = 173;
            rootColor[ProcessStream.ListVector(40046)] = 174;
            rootColor[ProcessStream.ListVector(33896)] = 174;
            rootColor[ProcessStream.ListVector(40061)] = 175;
            rootColor[ProcessStream.ListVector(33919)] = 175;
            rootColor[ProcessStream.ListVector(40082)] = 176;
            rootColor[ProcessStream.ListVector(33425)] = 176;
            rootColor[ProcessStream.ListVector(40093)] = 177;
            rootColor[ProcessStream.ListVector(33951)] = 177;
            rootColor[ProcessStream.ListVector(40110)] = 178;
            rootColor[ProcessStream.ListVector(34019)] = 178;
            rootColor[ProcessStream.ListVector(40137)] = 179;
            rootColor[ProcessStream.ListVector(33964)] = 179;
            rootColor[ProcessStream.ListVector(40166)] = 180;
            rootColor[ProcessStream.ListVector(33977)] = 180;
            rootColor[ProcessStream.ListVector(38472)] = 181;
            rootColor[ProcessStream.ListVector(34032)] = 181;
            rootColor[ProcessStream.ListVector(38520)] = 182;
            rootColor[ProcessStream.ListVector(34000)] = 182;
            rootColor[ProcessStream.ListVector(40195)] = 183;
            // This is the later write for argument 33643, which replaces the 148 stored above. For
            // that key, the final value is 183.
            rootColor[ProcessStream.ListVector(33643)] = 183;
            // This is the later write for argument 33380: 140 above, 184 here. The other key for
            // 184 is the string for 33240.
            rootColor[ProcessStream.ListVector(33380)] = 184;
            rootColor[ProcessStream.ListVector(33240)] = 184;
            rootColor[ProcessStream.ListVector(40210)] = 185;
            rootColor[ProcessStream.ListVector(34113)] = 185;
            rootColor[ProcessStream.ListVector(40231)] = 186;
            rootColor[ProcessStream.ListVector(34058)] = 186;
            rootColor[ProcessStream.ListVector(40250)] = 187;
            rootColor[ProcessStream.ListVector(34071)] = 187;
            rootColor[ProcessStream.ListVector(40275)] = 188;
            rootColor[ProcessStream.ListVector(34094)] = 188;
            rootColor[ProcessStream.ListVector(40300)] = 189;
            rootColor[ProcessStream.ListVector(34126)] = 189;
            rootColor[ProcessStream.ListVector(40321)] = 190;
            rootColor[ProcessStream.ListVector(33466)] = 190;
            rootColor[ProcessStream.ListVector(40348)] = 191;
            rootColor[ProcessStream.ListVector(33336)] = 191;
            rootColor[ProcessStream.ListVector(38602)] = 192;
            rootColor[ProcessStream.ListVector(34226)] = 192;
            rootColor[ProcessStream.ListVector(40373)] = 193;
            rootColor[ProcessStream.ListVector(34171)] = 193;
            rootColor[ProcessStream.ListVector(40392)] = 194;
            rootColor[ProcessStream.ListVector(34184)] = 194;
            rootColor[ProcessStream.ListVector(40417)] = 195;
            rootColor[ProcessStream.ListVector(34250)] = 195;
            rootColor[ProcessStream.ListVector(40444)] = 196;
            rootColor[ProcessStream.ListVector(34207)] = 196;
            rootColor[ProcessStream.ListVector(38453)] = 197;
            rootColor[ProcessStream.ListVector(34239)] = 197;
            rootColor[ProcessStream.ListVector(40471)] = 198;
            rootColor[ProcessStream.ListVector(33283)] = 198;
            rootColor[ProcessStream.ListVector(40494)] = 199;
            rootColor[ProcessStream.ListVector(34263)] = 199;
            rootColor[ProcessStream.ListVector(40517)] = 200;
            rootColor[ProcessStream.ListVector(34335)] = 200;
            rootColor[ProcessStream.ListVector(40540)] = 201;
            rootColor[ProcessStream.ListVector(34280)] = 201;
            rootColor[ProcessStream.ListVector(40567)] = 202;
            rootColor[ProcessStream.ListVector(34293)] = 202;
            rootColor[ProcessStream.ListVector(40594)] = 203;
            rootColor[ProcessStream.ListVector(34316)] = 203;
            rootColor[ProcessStream.ListVector(40621)] = 204;
            rootColor[ProcessStream.ListVector(34403)] = 204;
            rootColor[ProcessStream.ListVector(40644)] = 205;
            rootColor[ProcessStream.ListVector(34348)] = 205;
            rootColor[ProcessStream.ListVector(40669)] = 206;
            rootColor[ProcessStream.ListVector(34361)] = 206;
            rootColor[ProcessStream.ListVector(40692)] = 207;
            rootColor[ProcessStream.ListVector(34384)] = 207;
            // Code 208 has a single key, unlike the paired codes on either side of it.
            rootColor[ProcessStream.ListVector(33636)] = 208;
            rootColor[ProcessStream.ListVector(40707)] = 209;
            rootColor[ProcessStream.ListVector(34416)] = 209;
            rootColor[ProcessStream.ListVector(38492)] = 210;
            rootColor[ProcessStream.ListVector(34484)] = 210;
            rootColor[ProcessStream.ListVector(40728)] = 211;
            rootColor[ProcessStream.ListVector(34429)] = 211;
            rootColor[ProcessStream.ListVector(40749)] = 212;
            rootColor[ProcessStream.ListVector(34442)] = 212;
            rootColor[ProcessStream.ListVector(40770)] = 213;
            rootColor[ProcessStream.ListVector(34497)] = 213;
            rootColor[ProcessStream.ListVector(40791)] = 214;
            rootColor[ProcessStream.ListVector(34465)] = 214;
            rootColor[ProcessStream.ListVector(40816)] = 215;
            // This is the later write for argument 33498, which replaces the 152 stored above. The
            // final value for that key is 215.
            rootColor[ProcessStream.ListVector(33498)] = 215;
            rootColor[ProcessStream.ListVector(40841)] = 216;
            rootColor[ProcessStream.ListVector(33318)] = 216;
            rootColor[ProcessStream.ListVector(40866)] = 217;
            rootColor[ProcessStream.ListVector(34578)] = 217;
            rootColor[ProcessStream.ListVector(40895)] = 218;
            rootColor[ProcessStream.ListVector(34523)] = 218;
            rootColor[ProcessStream.ListVector(40924)] = 219;
            rootColor[ProcessStream.ListVector(34536)] = 219;
            rootColor[ProcessStream.ListVector(40953)] = 220;
            rootColor[ProcessStream.ListVector(34559)] = 220;
            rootColor[ProcessStream.ListVector(40978)] = 221;
            rootColor[ProcessStream.ListVector(34591)] = 221;
            rootColor[ProcessStream.ListVector(41005)] = 222;
            // This is the last and highest code, 222. The table is complete only after this line
            // runs. A read of rootColor from elsewhere before that point may find a key missing
            // that this method would later add.
            rootColor[ProcessStream.ListVector(33543)] = 222;
        }
	}
}
