/*
 * Builds two static lookup tables that turn strings into small integer indices. Each of the two
 * methods creates a fresh Dictionary<string, int>, stores it in its own static field of the
 * partial class, and then makes 223 assignments. The keys come from ProcessStream.ListVector
 * called with a numeric argument, and the values run from 0 to 222 in line order. Both methods use
 * the same argument-to-index pairs in the same order, so the tables end up with equal contents but
 * are separate objects. Entries are written with the indexer, so a key that comes up again
 * replaces the value stored earlier instead of raising an error.
 */
using System.Windows;
using System.Collections.Generic;
using MivaFen;

namespace SeldaZo
{
	internal partial class FormEventArgs : CommandTree
	{
		#region Static Methods
		/// <summary>
		/// Rebuilds the activeVariable table from scratch. A second call discards the old
		/// dictionary and builds a new one, so code that kept a reference to the earlier instance
		/// goes on seeing the earlier contents. The method takes no input and returns nothing; its
		/// whole effect is the new value of activeVariable. The size of that table depends on how
		/// many distinct strings ListVector produces for the arguments listed below.
		/// </summary>
		private static void InsertProject()
		{
			// The field is assigned before any entry is written, so code that reads activeVariable
			// while this method runs sees a partly filled table; the table is complete only after
			// the last assignment. No comparer is passed, so lookups use the default ordinal,
			// case-sensitive string equality.
			activeVariable = new Dictionary<string, int>();
			// Each line pairs the string that ListVector returns for its argument with the next
			// index in sequence. For example, activeVariable[ProcessStream.ListVector(31719)]
			// gives 0 once this method has run. A string that is not in the table makes the
			// indexer throw KeyNotFoundException, so a caller that may hold other strings needs
			// TryGetValue or ContainsKey. A null key on any of these lines would make the indexer
			// throw ArgumentNullException and leave the table half built.
			activeVariable[ProcessStream.ListVector(31719)] = 0;
			activeVariable[ProcessStream.ListVector(31730)] = 1;
			activeVariable[ProcessStream.ListVector(31743)] = 2;
			activeVariable[ProcessStream.ListVector(31760)] = 3;
			activeVariable[ProcessStream.ListVector(31781)] = 4;
			activeVariable[ProcessStream.ListVector(31794)] = 5;
			activeVariable[ProcessStream.ListVector(31809)] = 6;
			activeVariable[ProcessStream.ListVector(32577)] = 7;
			activeVariable[ProcessStream.ListVector(31849)] = 8;
			activeVariable[ProcessStream.ListVector(31868)] = 9;
			activeVariable[ProcessStream.ListVector(31889)] = 10;
			activeVariable[ProcessStream.ListVector(31906)] = 11;
			activeVariable[ProcessStream.ListVector(31915)] = 12;
			// The argument 31926 is used again further down, where it is paired with 140. If
			// ListVector returns the same string for the same argument, that later write replaces
			// 13, and no key maps to 13 after the method ends.
			activeVariable[ProcessStream.ListVector(31926)] = 13;
			activeVariable[ProcessStream.ListVector(31939)] = 14;
			activeVariable[ProcessStream.ListVector(31952)] = 15;
			activeVariable[ProcessStream.ListVector(31963)] = 16;
			activeVariable[ProcessStream.ListVector(31972)] = 17;
			activeVariable[ProcessStream.ListVector(31979)] = 18;
			activeVariable[ProcessStream.ListVector(31986)] = 19;
			activeVariable[ProcessStream.ListVector(31997)] = 20;
			activeVariable[ProcessStream.ListVector(32006)] = 21;
			activeVariable[ProcessStream.ListVector(32015)] = 22;
			activeVariable[ProcessStream.ListVector(32022)] = 23;
			activeVariable[ProcessStream.ListVector(32033)] = 24;
			activeVariable[ProcessStream.ListVector(32044)] = 25;
			activeVariable[ProcessStream.ListVector(32053)] = 26;
			activeVariable[ProcessStream.ListVector(32064)] = 27;
			activeVariable[ProcessStream.ListVector(32083)] = 28;
			activeVariable[ProcessStream.ListVector(32092)] = 29;
			activeVariable[ProcessStream.ListVector(32103)] = 30;
			activeVariable[ProcessStream.ListVector(32118)] = 31;
			activeVariable[ProcessStream.ListVector(32135)] = 32;
			activeVariable[ProcessStream.ListVector(32140)] = 33;
			activeVariable[ProcessStream.ListVector(32143)] = 34;
			activeVariable[ProcessStream.ListVector(32146)] = 35;
			activeVariable[ProcessStream.ListVector(32149)] = 36;
			activeVariable[ProcessStream.ListVector(32152)] = 37;
			activeVariable[ProcessStream.ListVector(32155)] = 38;
			activeVariable[ProcessStream.ListVector(32158)] = 39;
			activeVariable[ProcessStream.ListVector(166)] = 40;
			activeVariable[ProcessStream.ListVector(32161)] = 41;
			activeVariable[ProcessStream.ListVector(32164)] = 42;
			activeVariable[ProcessStream.ListVector(32167)] = 43;
			activeVariable[ProcessStream.ListVector(32170)] = 44;
			activeVariable[ProcessStream.ListVector(32173)] = 45;
			activeVariable[ProcessStream.ListVector(32176)] = 46;
			activeVariable[ProcessStream.ListVector(32179)] = 47;
			activeVariable[ProcessStream.ListVector(32182)] = 48;
			activeVariable[ProcessStream.ListVector(32185)] = 49;
			activeVariable[ProcessStream.ListVector(32188)] = 50;
			activeVariable[ProcessStream.ListVector(32191)] = 51;
			activeVariable[ProcessStream.ListVector(32194)] = 52;
			activeVariable[ProcessStream.ListVector(32197)] = 53;
			activeVariable[ProcessStream.ListVector(163)] = 54;
			activeVariable[ProcessStream.ListVector(32200)] = 55;
			// The arguments are not in ascending order, so the index a key gets comes only from
			// its line position, not from the size of the argument. For example, ListVector(31649)
			// is smaller than most arguments above it, yet it still gets 56 because it is the
			// fifty-seventh line.
			activeVariable[ProcessStream.ListVector(31649)] = 56;
			activeVariable[ProcessStream.ListVector(32203)] = 57;
			activeVariable[ProcessStream.ListVector(32206)] = 58;
			activeVariable[ProcessStream.ListVector(32209)] = 59;
			activeVariable[ProcessStream.ListVector(32232)] = 60;
			activeVariable[ProcessStream.ListVector(32251)] = 61;
			activeVariable[ProcessStream.ListVector(32276)] = 62;
			activeVariable[ProcessStream.ListVector(32299)] = 63;
			activeVariable[ProcessStream.ListVector(32999)] = 64;
			activeVariable[ProcessStream.ListVector(32339)] = 65;
			activeVariable[ProcessStream.ListVector(32342)] = 66;
			activeVariable[ProcessStream.ListVector(31658)] = 67;
			activeVariable[ProcessStream.ListVector(30447)] = 68;
			activeVariable[ProcessStream.ListVector(32345)] = 69;
			activeVariable[ProcessStream.ListVector(32348)] = 70;
			activeVariable[ProcessStream.ListVector(30845)] = 71;
			activeVariable[ProcessStream.ListVector(31667)] = 72;
			activeVariable[ProcessStream.ListVector(32351)] = 73;
			activeVariable[ProcessStream.ListVector(32354)] = 74;
			activeVariable[ProcessStream.ListVector(32357)] = 75;
			activeVariable[ProcessStream.ListVector(31655)] = 76;
			activeVariable[ProcessStream.ListVector(31652)] = 77;
			activeVariable[ProcessStream.ListVector(32360)] = 78;
			activeVariable[ProcessStream.ListVector(32363)] = 79;
			activeVariable[ProcessStream.ListVector(32366)] = 80;
			activeVariable[ProcessStream.ListVector(32369)] = 81;
			activeVariable[ProcessStream.ListVector(32372)] = 82;
			activeVariable[ProcessStream.ListVector(32375)] = 83;
			activeVariable[ProcessStream.ListVector(32378)] = 84;
			activeVariable[ProcessStream.ListVector(32381)] = 85;
			activeVariable[ProcessStream.ListVector(31661)] = 86;
			activeVariable[ProcessStream.ListVector(32384)] = 87;
			activeVariable[ProcessStream.ListVector(32387)] = 88;
			activeVariable[ProcessStream.ListVector(31664)] = 89;
			activeVariable[ProcessStream.ListVector(32390)] = 90;
			activeVariable[ProcessStream.ListVector(32393)] = 91;
			activeVariable[ProcessStream.ListVector(32412)] = 92;
			activeVariable[ProcessStream.ListVector(32419)] = 93;
			activeVariable[ProcessStream.ListVector(32440)] = 94;
			// The argument 32811 first appears here with index 95 and is repeated for 97, 109,
			// 111, 112, 117 and 125. Given equal strings for equal arguments, each repeat
			// overwrites the previous value, so the stored value goes 95, 97, 109, 111, 112, 117
			// and finally 125. A lookup returns 125, and none of the earlier six indices survives
			// as a value.
			activeVariable[ProcessStream.ListVector(32811)] = 95;
			// Index 96 belongs to a different argument from the 32811 lines on either side of it,
			// so the overwrites around it leave this entry as it is.
			activeVariable[ProcessStream.ListVector(38785)] = 96;
			// Second write for 32811: the 95 set two lines above is replaced by 97. Moving any of
			// these lines changes which index the key keeps, because only the last write counts.
			activeVariable[ProcessStream.ListVector(32811)] = 97;
			activeVariable[ProcessStream.ListVector(32824)] = 98;
			activeVariable[ProcessStream.ListVector(32532)] = 99;
			activeVariable[ProcessStream.ListVector(32853)] = 100;
			activeVariable[ProcessStream.ListVector(32934)] = 101;
			activeVariable[ProcessStream.ListVector(32731)] = 102;
			activeVariable[ProcessStream.ListVector(32744)] = 103;
			activeVariable[ProcessStream.ListVector(33021)] = 104;
			activeVariable[ProcessStream.ListVector(32951)] = 105;
			activeVariable[ProcessStream.ListVector(34045)] = 106;
			activeVariable[ProcessStream.ListVector(32652)] = 107;
			activeVariable[ProcessStream.ListVector(33253)] = 108;
			// Third use of 32811, now 109. The table does not grow here, since the indexer updates
			// the existing entry instead of adding a new one.
			activeVariable[ProcessStream.ListVector(32811)] = 109;
			activeVariable[ProcessStream.ListVector(34158)] = 110;
			// Here and on the next line, 32811 is written twice in a row, first 111 and then 112.
			// The first of the pair is replaced immediately and is never visible once the method
			// returns.
			activeVariable[ProcessStream.ListVector(32811)] = 111;
			activeVariable[ProcessStream.ListVector(32811)] = 112;
			activeVariable[ProcessStream.ListVector(32320)] = 113;
			activeVariable[ProcessStream.ListVector(31828)] = 114;
			activeVariable[ProcessStream.ListVector(32600)] = 115;
			activeVariable[ProcessStream.ListVector(32878)] = 116;
			activeVariable[ProcessStream.ListVector(32811)] = 117;
			activeVariable[ProcessStream.ListVector(32718)] = 118;
			activeVariable[ProcessStream.ListVector(33186)] = 119;
			activeVariable[ProcessStream.ListVector(33042)] = 120;
			activeVariable[ProcessStream.ListVector(33406)] = 121;
			activeVariable[ProcessStream.ListVector(34510)] = 122;
			activeVariable[ProcessStream.ListVector(32679)] = 123;
			activeVariable[ProcessStream.ListVector(33331)] = 124;
			// Last write for 32811, so its final value is 125. The indices stay contiguous from 0
			// to 222 in the source, but under the same equal-strings assumption the finished table
			// has gaps where overwritten indices were, and it holds fewer than 223 entries.
			activeVariable[ProcessStream.ListVector(32811)] = 125;
			activeVariable[ProcessStream.ListVector(34623)] = 126;
			activeVariable[ProcessStream.ListVector(34139)] = 127;
			activeVariable[ProcessStream.ListVector(32461)] = 128;
			activeVariable[ProcessStream.ListVector(32482)] = 129;
			activeVariable[ProcessStream.ListVector(32491)] = 130;
			activeVariable[ProcessStream.ListVector(32560)] = 131;
			activeVariable[ProcessStream.ListVector(32525)] = 132;
			activeVariable[ProcessStream.ListVector(33511)] = 133;
			activeVariable[ProcessStream.ListVector(32545)] = 134;
			activeVariable[ProcessStream.ListVector(33096)] = 135;
			activeVariable[ProcessStream.ListVector(33687)] = 136;
			activeVariable[ProcessStream.ListVector(33204)] = 137;
			activeVariable[ProcessStream.ListVector(32625)] = 138;
			activeVariable[ProcessStream.ListVector(33380)] = 139;
			// Second use of 31926, which leaves its key mapped to 140 rather than 13. Code that
			// expects index 13 to be reachable through some key in this table would not find one.
			activeVariable[ProcessStream.ListVector(31926)] = 140;
			activeVariable[ProcessStream.ListVector(33604)] = 141;
			activeVariable[ProcessStream.ListVector(33053)] = 142;
			activeVariable[ProcessStream.ListVector(33530)] = 143;
			activeVariable[ProcessStream.ListVector(33447)] = 144;
			activeVariable[ProcessStream.ListVector(33581)] = 145;
			activeVariable[ProcessStream.ListVector(33660)] = 146;
			activeVariable[ProcessStream.ListVector(33010)] = 147;
			activeVariable[ProcessStream.ListVector(33401)] = 148;
			activeVariable[ProcessStream.ListVector(32792)] = 149;
			activeVariable[ProcessStream.ListVector(32763)] = 150;
			activeVariable[ProcessStream.ListVector(33122)] = 151;
			activeVariable[ProcessStream.ListVector(33357)] = 152;
			activeVariable[ProcessStream.ListVector(33258)] = 153;
			activeVariable[ProcessStream.ListVector(32905)] = 154;
			activeVariable[ProcessStream.ListVector(33477)] = 155;
			activeVariable[ProcessStream.ListVector(33432)] = 156;
			activeVariable[ProcessStream.ListVector(33554)] = 157;
			activeVariable[ProcessStream.ListVector(32974)] = 158;
			activeVariable[ProcessStream.ListVector(33761)] = 159;
			activeVariable[ProcessStream.ListVector(33706)] = 160;
			activeVariable[ProcessStream.ListVector(33719)] = 161;
			activeVariable[ProcessStream.ListVector(33785)] = 162;
			activeVariable[ProcessStream.ListVector(33742)] = 163;
			activeVariable[ProcessStream.ListVector(33774)] = 164;
			activeVariable[ProcessStream.ListVector(33199)] = 165;
			activeVariable[ProcessStream.ListVector(33798)] = 166;
			activeVariable[ProcessStream.ListVector(33870)] = 167;
			activeVariable[ProcessStream.ListVector(33815)] = 168;
			activeVariable[ProcessStream.ListVector(33828)] = 169;
			activeVariable[ProcessStream.ListVector(33851)] = 170;
			activeVariable[ProcessStream.ListVector(33938)] = 171;
			activeVariable[ProcessStream.ListVector(33883)] = 172;
			activeVariable[ProcessStream.ListVector(33896)] = 173;
			activeVariable[ProcessStream.ListVector(33919)] = 174;
			activeVariable[ProcessStream.ListVector(33425)] = 175;
			activeVariable[ProcessStream.ListVector(33951)] = 176;
			activeVariable[ProcessStream.ListVector(34019)] = 177;
			activeVariable[ProcessStream.ListVector(33964)] = 178;
			activeVariable[ProcessStream.ListVector(33977)] = 179;
			activeVariable[ProcessStream.ListVector(34032)] = 180;
			activeVariable[ProcessStream.ListVector(34000)] = 181;
			activeVariable[ProcessStream.ListVector(33643)] = 182;
			activeVariable[ProcessStream.ListVector(33240)] = 183;
			activeVariable[ProcessStream.ListVector(34113)] = 184;
			activeVariable[ProcessStream.ListVector(34058)] = 185;
			activeVariable[ProcessStream.ListVector(34071)] = 186;
			activeVariable[ProcessStream.ListVector(34094)] = 187;
			activeVariable[ProcessStream.ListVector(34126)] = 188;
			activeVariable[ProcessStream.ListVector(33466)] = 189;
			activeVariable[ProcessStream.ListVector(33336)] = 190;
			activeVariable[ProcessStream.ListVector(34226)] = 191;
			activeVariable[ProcessStream.ListVector(34171)] = 192;
			activeVariable[ProcessStream.ListVector(34184)] = 193;
			activeVariable[ProcessStream.ListVector(34250)] = 194;
			activeVariable[ProcessStream.ListVector(34207)] = 195;
			activeVariable[ProcessStream.ListVector(34239)] = 196;
			activeVariable[ProcessStream.ListVector(33283)] = 197;
			activeVariable[ProcessStream.ListVector(34263)] = 198;
			activeVariable[ProcessStream.ListVector(34335)] = 199;
			activeVariable[ProcessStream.ListVector(34280)] = 200;
			activeVariable[ProcessStream.ListVector(34293)] = 201;
			activeVariable[ProcessStream.ListVector(34316)] = 202;
			activeVariable[ProcessStream.ListVector(34403)] = 203;
			activeVariable[ProcessStream.ListVector(34348)] = 204;
			activeVariable[ProcessStream.ListVector(34361)] = 205;
			activeVariable[ProcessStream.ListVector(34384)] = 206;
			activeVariable[ProcessStream.ListVector(33636)] = 207;
			activeVariable[ProcessStream.ListVector(34416)] = 208;
			activeVariable[ProcessStream.ListVector(34484)] = 209;
			activeVariable[ProcessStream.ListVector(34429)] = 210;
			activeVariable[ProcessStream.ListVector(34442)] = 211;
			activeVariable[ProcessStream.ListVector(34497)] = 212;
			activeVariable[ProcessStream.ListVector(34465)] = 213;
			activeVariable[ProcessStream.ListVector(33498)] = 214;
			activeVariable[ProcessStream.ListVector(33318)] = 215;
			activeVariable[ProcessStream.ListVector(34578)] = 216;
			activeVariable[ProcessStream.ListVector(34523)] = 217;
			activeVariable[ProcessStream.ListVector(34536)] = 218;
			activeVariable[ProcessStream.ListVector(34559)] = 219;
			activeVariable[ProcessStream.ListVector(34591)] = 220;
			activeVariable[ProcessStream.ListVector(33543)] = 221;
			// Final entry, index 222. A new entry added after this one would take 223. Adding it
			// here but not in SaveResource, or the other way round, makes the two tables differ.
			activeVariable[ProcessStream.ListVector(34604)] = 222;
		}

		/// <summary>
		/// Builds outputSet the same way InsertProject builds activeVariable, with the same
		/// arguments, indices and order, including the repeats of 32811 and 31926. The two
		/// dictionaries are distinct instances. Changing an entry in one after construction leaves
		/// the other as it is, and rerunning this method replaces outputSet without touching
		/// activeVariable.
		/// </summary>
		private static void SaveResource()
		{
			// As with activeVariable, outputSet points to the new, still empty dictionary before
			// filling begins. A reader in the middle of this method sees only the entries written
			// so far, and the default ordinal string comparison applies here too.
			outputSet = new Dictionary<string, int>();
			// For example, outputSet[ProcessStream.ListVector(31719)] yields 0, the same index
			// activeVariable gives for that key, because both tables pair each argument with the
			// same value line for line.
			outputSet[ProcessStream.ListVector(31719)] = 0;
			outputSet[ProcessStream.ListVector(31730)] = 1;
			outputSet[ProcessStream.ListVector(31743)] = 2;
			outputSet[ProcessStream.ListVector(31760)] = 3;
			outputSet[ProcessStream.ListVector(31781)] = 4;
			outputSet[ProcessStream.ListVector(31794)] = 5;
			outputSet[ProcessStream.ListVector(31809)] = 6;
			outputSet[ProcessStream.ListVector(32577)] = 7;
			outputSet[ProcessStream.ListVector(31849)] = 8;
			outputSet[ProcessStream.ListVector(31868)] = 9;
			outputSet[ProcessStream.ListVector(31889)] = 10;
			outputSet[ProcessStream.ListVector(31906)] = 11;
			outputSet[ProcessStream.ListVector(31915)] = 12;
			// 31926 maps to 13 here and is overwritten with 140 further down, just as in
			// activeVariable.
			outputSet[ProcessStream.ListVector(31926)] = 13;
			outputSet[ProcessStream.ListVector(31939)] = 14;
			outputSet[ProcessStream.ListVector(31952)] = 15;
			outputSet[ProcessStream.ListVector(31963)] = 16;
			outputSet[ProcessStream.ListVector(31972)] = 17;
			outputSet[ProcessStream.ListVector(31979)] = 18;
			outputSet[ProcessStream.ListVector(31986)] = 19;
			outputSet[ProcessStream.ListVector(31997)] = 20;
			outputSet[ProcessStream.ListVector(32006)] = 21;
			outputSet[ProcessStream.ListVector(32015)] = 22;
			outputSet[ProcessStream.ListVector(32022)] = 23;
			outputSet[ProcessStream.ListVector(32033)] = 24;
			outputSet[ProcessStream.ListVector(32044)] = 25;
			outputSet[ProcessStream.ListVector(32053)] = 26;
			outputSet[ProcessStream.ListVector(32064)] = 27;
			outputSet[ProcessStream.ListVector(32083)] = 28;
			outputSet[ProcessStream.ListVector(32092)] = 29;
			outputSet[ProcessStream.ListVector(32103)] = 30;
			outputSet[ProcessStream.ListVector(32118)] = 31;
			outputSet[ProcessStream.ListVector(32135)] = 32;
			outputSet[ProcessStream.ListVector(32140)] = 33;
			outputSet[ProcessStream.ListVector(32143)] = 34;
			outputSet[ProcessStream.ListVector(32146)] = 35;
			outputSet[ProcessStream.ListVector(32149)] = 36;
			outputSet[ProcessStream.ListVector(32152)] = 37;
			outputSet[ProcessStream.ListVector(32155)] = 38;
			outputSet[ProcessStream.ListVector(32158)] = 39;
			outputSet[ProcessStream.ListVector(166)] = 40;
			outputSet[ProcessStream.ListVector(32161)] = 41;
			outputSet[ProcessStream.ListVector(32164)] = 42;
			outputSet[ProcessStream.ListVector(32167)] = 43;
			outputSet[ProcessStream.ListVector(32170)] = 44;
			outputSet[ProcessStream.ListVector(32173)] = 45;
			outputSet[ProcessStream.ListVector(32176)] = 46;
			outputSet[ProcessStream.ListVector(32179)] = 47;
			outputSet[ProcessStream.ListVector(32182)] = 48;
			outputSet[ProcessStream.ListVector(32185)] = 49;
			outputSet[ProcessStream.ListVector(32188)] = 50;
			outputSet[ProcessStream.ListVector(32191)] = 51;
			outputSet[ProcessStream.ListVector(32194)] = 52;
			outputSet[ProcessStream.ListVector(32197)] = 53;
			outputSet[ProcessStream.ListVector(163)] = 54;
			outputSet[ProcessStream.ListVector(32200)] = 55;
			// As in the first table, ListVector(31649) gets 56 from its position in the sequence,
			// not from the size of its argument.
			outputSet[ProcessStream.ListVector(31649)] = 56;
			outputSet[ProcessStream.ListVector(32203)] = 57;
			outputSet[ProcessStream.ListVector(32206)] = 58;
			outputSet[ProcessStream.ListVector(32209)] = 59;
			outputSet[ProcessStream.ListVector(32232)] = 60;
			outputSet[ProcessStream.ListVector(32251)] = 61;
			outputSet[ProcessStream.ListVector(32276)] = 62;
			outputSet[ProcessStream.ListVector(32299)] = 63;
			outputSet[ProcessStream.ListVector(32999)] = 64;
			outputSet[ProcessStream.ListVector(32339)] = 65;
			outputSet[ProcessStream.ListVector(32342)] = 66;
			outputSet[ProcessStream.ListVector(31658)] = 67;
			outputSet[ProcessStream.ListVector(30447)] = 68;
			outputSet[ProcessStream.ListVector(32345)] = 69;
			outputSet[ProcessStream.ListVector(32348)] = 70;
			outputSet[ProcessStream.ListVector(30845)] = 71;
			outputSet[ProcessStream.ListVector(31667)] = 72;
			outputSet[ProcessStream.ListVector(32351)] = 73;
			outputSet[ProcessStream.ListVector(32354)] = 74;
			outputSet[ProcessStream.ListVector(32357)] = 75;
			outputSet[ProcessStream.ListVector(31655)] = 76;
			outputSet[ProcessStream.ListVector(31652)] = 77;
			outputSet[ProcessStream.ListVector(32360)] = 78;
			outputSet[ProcessStream.ListVector(32363)] = 79;
			outputSet[ProcessStream.ListVector(32366)] = 80;
			outputSet[ProcessStream.ListVector(32369)] = 81;
			outputSet[ProcessStream.ListVector(32372)] = 82;
			outputSet[ProcessStream.ListVector(32375)] = 83;
			outputSet[ProcessStream.ListVector(32378)] = 84;
			outputSet[ProcessStream.ListVector(32381)] = 85;
			outputSet[ProcessStream.ListVector(31661)] = 86;
			outputSet[ProcessStream.ListVector(32384)] = 87;
			outputSet[ProcessStream.ListVector(32387)] = 88;
			outputSet[ProcessStream.ListVector(31664)] = 89;
			outputSet[ProcessStream.ListVector(32390)] = 90;
			outputSet[ProcessStream.ListVector(32393)] = 91;
			outputSet[ProcessStream.ListVector(32412)] = 92;
			outputSet[ProcessStream.ListVector(32419)] = 93;
			outputSet[ProcessStream.ListVector(32440)] = 94;
			// Start of the 32811 repeats in this table: 95 here, then 97, 109, 111, 112 and 117,
			// ending at 125, which is the value a lookup returns after the method finishes.
			outputSet[ProcessStream.ListVector(32811)] = 95;
			outputSet[ProcessStream.ListVector(38785)] = 96;
			outputSet[ProcessStream.ListVector(32811)] = 97;
			outputSet[ProcessStream.ListVector(32824)] = 98;
			outputSet[ProcessStream.ListVector(32532)] = 99;
			outputSet[ProcessStream.ListVector(32853)] = 100;
			outputSet[ProcessStream.ListVector(32934)] = 101;
			outputSet[ProcessStream.ListVector(32731)] = 102;
			outputSet[ProcessStream.ListVector(32744)] = 103;
			outputSet[ProcessStream.ListVector(33021)] = 104;
			outputSet[ProcessStream.ListVector(32951)] = 105;
			outputSet[ProcessStream.ListVector(34045)] = 106;
			outputSet[ProcessStream.ListVector(32652)] = 107;
			outputSet[ProcessStream.ListVector(33253)] = 108;
			outputSet[ProcessStream.ListVector(32811)] = 109;
			outputSet[ProcessStream.ListVector(34158)] = 110;
			outputSet[ProcessStream.ListVector(32811)] = 111;
			outputSet[ProcessStream.ListVector(32811)] = 112;
			outputSet[ProcessStream.ListVector(32320)] = 113;
			outputSet[ProcessStream.ListVector(31828)] = 114;
			outputSet[ProcessStream.ListVector(32600)] = 115;
			outputSet[ProcessStream.ListVector(32878)] = 116;
			outputSet[ProcessStream.ListVector(32811)] = 117;
			outputSet[ProcessStream.ListVector(32718)] = 118;
			outputSet[ProcessStream.ListVector(33186)] = 119;
			outputSet[ProcessStream.ListVector(33042)] = 120;
			outputSet[ProcessStream.ListVector(33406)] = 121;
			outputSet[ProcessStream.ListVector(34510)] = 122;
			outputSet[ProcessStream.ListVector(32679)] = 123;
			outputSet[ProcessStream.ListVector(33331)] = 124;
			// Last of the 32811 writes, leaving 125 in outputSet.
			outputSet[ProcessStream.ListVector(32811)] = 125;
			outputSet[ProcessStream.ListVector(34623)] = 126;
			outputSet[ProcessStream.ListVector(34139)] = 127;
			outputSet[ProcessStream.ListVector(32461)] = 128;
			outputSet[ProcessStream.ListVector(32482)] = 129;
			outputSet[ProcessStream.ListVector(32491)] = 130;
			outputSet[ProcessStream.ListVector(32560)] = 131;
			outputSet[ProcessStream.ListVector(32525)] = 132;
			outputSet[ProcessStream.ListVector(33511)] = 133;
			outputSet[ProcessStream.ListVector(32545)] = 134;
			outputSet[ProcessStream.ListVector(33096)] = 135;
			outputSet[ProcessStream.ListVector(33687)] = 136;
			outputSet[ProcessStream.ListVector(33204)] = 137;
			outputSet[ProcessStream.ListVector(32625)] = 138;
			outputSet[ProcessStream.ListVector(33380)] = 139;
			// Repeat of 31926 with 140, replacing the 13 written earlier.
			outputSet[ProcessStream.ListVector(31926)] = 140;
			outputSet[ProcessStream.ListVector(33604)] = 141;
			outputSet[ProcessStream.ListVector(33053)] = 142;
			outputSet[ProcessStream.ListVector(33530)] = 143;
			outputSet[ProcessStream.ListVector(33447)] = 144;
			outputSet[ProcessStream.ListVector(33581)] = 145;
			outputSet[ProcessStream.ListVector(33660)] = 146;
			outputSet[ProcessStream.ListVector(33010)] = 147;
			outputSet[ProcessStream.ListVector(33401)] = 148;
			outputSet[ProcessStream.ListVector(32792)] = 149;
			outputSet[ProcessStream.ListVector(32763)] = 150;
			outputSet[ProcessStream.ListVector(33122)] = 151;
			outputSet[ProcessStream.ListVector(33357)] = 152;
			outputSet[ProcessStream.ListVector(33258)] = 153;
			outputSet[ProcessStream.ListVector(32905)] = 154;
			outputSet[ProcessStream.ListVector(33477)] = 155;
			outputSet[ProcessStream.ListVector(33432)] = 156;
			outputSet[ProcessStream.ListVector(33554)] = 157;
			outputSet[ProcessStream.ListVector(32974)] = 158;
			outputSet[ProcessStream.ListVector(33761)] = 159;
			outputSet[ProcessStream.ListVector(33706)] = 160;
			outputSet[ProcessStream.ListVector(33719)] = 161;
			outputSet[ProcessStream.ListVector(33785)] = 162;
			outputSet[ProcessStream.ListVector(33742)] = 163;
			outputSet[ProcessStream.ListVector(33774)] = 164;
			outputSet[ProcessStream.ListVector(33199)] = 165;
			outputSet[ProcessStream.ListVector(33798)] = 166;
			outputSet[ProcessStream.ListVector(33870)] = 167;
			outputSet[ProcessStream.ListVector(33815)] = 168;
			outputSet[ProcessStream.ListVector(33828)] = 169;
			outputSet[ProcessStream.ListVector(33851)] = 170;
			outputSet[ProcessStream.ListVector(33938)] = 171;
			outputSet[ProcessStream.ListVector(33883)] = 172;
			outputSet[ProcessStream.ListVector(33896)] = 173;
			outputSet[ProcessStream.ListVector(33919)] = 174;
			outputSet[ProcessStream.ListVector(33425)] = 175;
			outputSet[ProcessStream.ListVector(33951)] = 176;
			outputSet[ProcessStream.ListVector(34019)] = 177;
			outputSet[ProcessStream.ListVector(33964)] = 178;
			outputSet[ProcessStream.ListVector(33977)] = 179;
			outputSet[ProcessStream.ListVector(34032)] = 180;
			outputSet[ProcessStream.ListVector(34000)] = 181;
			outputSet[ProcessStream.ListVector(33643)] = 182;
			outputSet[ProcessStream.ListVector(33240)] = 183;
			outputSet[ProcessStream.ListVector(34113)] = 184;
			outputSet[ProcessStream.ListVector(34058)] = 185;
			outputSet[ProcessStream.ListVector(34071)] = 186;
			outputSet[ProcessStream.ListVector(34094)] = 187;
			outputSet[ProcessStream.ListVector(34126)] = 188;
			outputSet[ProcessStream.ListVector(33466)] = 189;
			outputSet[ProcessStream.ListVector(33336)] = 190;
			outputSet[ProcessStream.ListVector(34226)] = 191;
			outputSet[ProcessStream.ListVector(34171)] = 192;
			outputSet[ProcessStream.ListVector(34184)] = 193;
			outputSet[ProcessStream.ListVector(34250)] = 194;
			outputSet[ProcessStream.ListVector(34207)] = 195;
			outputSet[ProcessStream.ListVector(34239)] = 196;
			outputSet[ProcessStream.ListVector(33283)] = 197;
			outputSet[ProcessStream.ListVector(34263)] = 198;
			outputSet[ProcessStream.ListVector(34335)] = 199;
			outputSet[ProcessStream.ListVector(34280)] = 200;
			outputSet[ProcessStream.ListVector(34293)] = 201;
			outputSet[ProcessStream.ListVector(34316)] = 202;
			outputSet[ProcessStream.ListVector(34403)] = 203;
			outputSet[ProcessStream.ListVector(34348)] = 204;
			outputSet[ProcessStream.ListVector(34361)] = 205;
			outputSet[ProcessStream.ListVector(34384)] = 206;
			outputSet[ProcessStream.ListVector(33636)] = 207;
			outputSet[ProcessStream.ListVector(34416)] = 208;
			outputSet[ProcessStream.ListVector(34484)] = 209;
			outputSet[ProcessStream.ListVector(34429)] = 210;
			outputSet[ProcessStream.ListVector(34442)] = 211;
			outputSet[ProcessStream.ListVector(34497)] = 212;
			outputSet[ProcessStream.ListVector(34465)] = 213;
			outputSet[ProcessStream.ListVector(33498)] = 214;
			outputSet[ProcessStream.ListVector(33318)] = 215;
			outputSet[ProcessStream.ListVector(34578)] = 216;
			outputSet[ProcessStream.ListVector(34523)] = 217;
			outputSet[ProcessStream.ListVector(34536)] = 218;
			outputSet[ProcessStream.ListVector(34559)] = 219;
			outputSet[ProcessStream.ListVector(34591)] = 220;
			outputSet[ProcessStream.ListVector(33543)] = 221;
			// Last entry, index 222, matching the last line of InsertProject. Keeping the two
			// lists in step line for line keeps the two tables equal.
			outputSet[ProcessStream.ListVector(34604)] = 222;
		}
		#endregion
	}
}
