/*
 * Builds a string-to-integer lookup table, a map that gives each of a fixed list of keys a small
 * integer index. The single static method creates a fresh dictionary, stores it in the shared
 * static field valuesList, and then fills it in sequence. Each key is the string
 * ConfigConverter.ProcessDrive returns for an integer argument, and each value is that entry's
 * position in the sequence, from 0 to 222. Because entries are written in order and a later write
 * to an existing key replaces the earlier one, the order of the assignments decides which index a
 * repeated key keeps.
 */
using System.Collections.Generic;
using MivaFen.Graphics;

namespace MivaFen.Render.Mono
{
	internal partial class SymbolCollection: BitmapFactory
	{
		#region Private Static Methods

		/// <summary>
		/// Fills valuesList from scratch each time it runs, with no guard against being called
		/// again, so a second call rebuilds the whole table. It takes no input and returns nothing;
		/// its only effect is the new dictionary left in valuesList. Code that reads valuesList
		/// sees this map only after this method has run.
		/// </summary>
		private static void BuildNetwork()
		{
			// The field is assigned before any entry is added, so each run starts from an empty
			// map. Code that still holds the previous dictionary keeps its old contents. The
			// default string comparer makes keys match by exact ordinal, case-sensitive
			// comparison. If a ProcessDrive call below throws, valuesList is left holding only the
			// entries written before that call.
			valuesList = new Dictionary<string, int>();
			// Uses the indexer rather than Add, so a key that is already present has its value
			// overwritten instead of raising ArgumentException. A null key would still throw
			// ArgumentNullException. Each value is just the entry's place in this list, starting
			// at 0, not something computed from the argument.
			valuesList[ConfigConverter.ProcessDrive(29062)] = 0;
			valuesList[ConfigConverter.ProcessDrive(29073)] = 1;
			valuesList[ConfigConverter.ProcessDrive(29086)] = 2;
			valuesList[ConfigConverter.ProcessDrive(29103)] = 3;
			valuesList[ConfigConverter.ProcessDrive(29124)] = 4;
			valuesList[ConfigConverter.ProcessDrive(29137)] = 5;
			valuesList[ConfigConverter.ProcessDrive(29152)] = 6;
			// The arguments are not in ascending order. Here 29932 sits between 29152 and 29192,
			// yet its entry still gets 7 because it is the eighth write. A key's index therefore
			// cannot be worked out from its argument; it comes only from its position in this
			// sequence.
			valuesList[ConfigConverter.ProcessDrive(29932)] = 7;
			valuesList[ConfigConverter.ProcessDrive(29192)] = 8;
			valuesList[ConfigConverter.ProcessDrive(29211)] = 9;
			valuesList[ConfigConverter.ProcessDrive(29232)] = 10;
			valuesList[ConfigConverter.ProcessDrive(29249)] = 11;
			valuesList[ConfigConverter.ProcessDrive(29258)] = 12;
			// Argument 29269 is passed again further down, where it is given 140. If ProcessDrive
			// returns the same string for the same argument, that later write replaces this 13.
			// After the method returns, no key then maps to 13.
			valuesList[ConfigConverter.ProcessDrive(29269)] = 13;
			valuesList[ConfigConverter.ProcessDrive(29282)] = 14;
			valuesList[ConfigConverter.ProcessDrive(29295)] = 15;
			valuesList[ConfigConverter.ProcessDrive(29306)] = 16;
			valuesList[ConfigConverter.ProcessDrive(29315)] = 17;
			valuesList[ConfigConverter.ProcessDrive(29322)] = 18;
			valuesList[ConfigConverter.ProcessDrive(29329)] = 19;
			valuesList[ConfigConverter.ProcessDrive(29340)] = 20;
			valuesList[ConfigConverter.ProcessDrive(29349)] = 21;
			valuesList[ConfigConverter.ProcessDrive(29358)] = 22;
			valuesList[ConfigConverter.ProcessDrive(29365)] = 23;
			valuesList[ConfigConverter.ProcessDrive(29376)] = 24;
			valuesList[ConfigConverter.ProcessDrive(29387)] = 25;
			valuesList[ConfigConverter.ProcessDrive(29396)] = 26;
			valuesList[ConfigConverter.ProcessDrive(29407)] = 27;
			valuesList[ConfigConverter.ProcessDrive(29426)] = 28;
			valuesList[ConfigConverter.ProcessDrive(29435)] = 29;
			valuesList[ConfigConverter.ProcessDrive(29446)] = 30;
			valuesList[ConfigConverter.ProcessDrive(29461)] = 31;
			valuesList[ConfigConverter.ProcessDrive(29478)] = 32;
			valuesList[ConfigConverter.ProcessDrive(29483)] = 33;
			valuesList[ConfigConverter.ProcessDrive(29486)] = 34;
			valuesList[ConfigConverter.ProcessDrive(29489)] = 35;
			valuesList[ConfigConverter.ProcessDrive(29492)] = 36;
			valuesList[ConfigConverter.ProcessDrive(29495)] = 37;
			valuesList[ConfigConverter.ProcessDrive(29498)] = 38;
			valuesList[ConfigConverter.ProcessDrive(29501)] = 39;
			valuesList[ConfigConverter.ProcessDrive(29504)] = 40;
			valuesList[ConfigConverter.ProcessDrive(29507)] = 41;
			valuesList[ConfigConverter.ProcessDrive(29510)] = 42;
			valuesList[ConfigConverter.ProcessDrive(29513)] = 43;
			valuesList[ConfigConverter.ProcessDrive(29516)] = 44;
			valuesList[ConfigConverter.ProcessDrive(29519)] = 45;
			valuesList[ConfigConverter.ProcessDrive(29522)] = 46;
			valuesList[ConfigConverter.ProcessDrive(29525)] = 47;
			valuesList[ConfigConverter.ProcessDrive(29528)] = 48;
			valuesList[ConfigConverter.ProcessDrive(29531)] = 49;
			valuesList[ConfigConverter.ProcessDrive(29534)] = 50;
			valuesList[ConfigConverter.ProcessDrive(29537)] = 51;
			valuesList[ConfigConverter.ProcessDrive(29540)] = 52;
			valuesList[ConfigConverter.ProcessDrive(29543)] = 53;
			valuesList[ConfigConverter.ProcessDrive(29546)] = 54;
			valuesList[ConfigConverter.ProcessDrive(29549)] = 55;
			// Another out-of-order argument, 28992, falls below every argument before it. Its
			// entry still takes the next index in the sequence, 56.
			valuesList[ConfigConverter.ProcessDrive(28992)] = 56;
			valuesList[ConfigConverter.ProcessDrive(29552)] = 57;
			valuesList[ConfigConverter.ProcessDrive(29555)] = 58;
			valuesList[ConfigConverter.ProcessDrive(29558)] = 59;
			valuesList[ConfigConverter.ProcessDrive(29581)] = 60;
			valuesList[ConfigConverter.ProcessDrive(29600)] = 61;
			valuesList[ConfigConverter.ProcessDrive(29625)] = 62;
			valuesList[ConfigConverter.ProcessDrive(29648)] = 63;
			valuesList[ConfigConverter.ProcessDrive(30354)] = 64;
			valuesList[ConfigConverter.ProcessDrive(29688)] = 65;
			valuesList[ConfigConverter.ProcessDrive(29691)] = 66;
			valuesList[ConfigConverter.ProcessDrive(29001)] = 67;
			valuesList[ConfigConverter.ProcessDrive(29694)] = 68;
			valuesList[ConfigConverter.ProcessDrive(29697)] = 69;
			valuesList[ConfigConverter.ProcessDrive(29700)] = 70;
			valuesList[ConfigConverter.ProcessDrive(29703)] = 71;
			valuesList[ConfigConverter.ProcessDrive(29010)] = 72;
			valuesList[ConfigConverter.ProcessDrive(29706)] = 73;
			valuesList[ConfigConverter.ProcessDrive(29709)] = 74;
			valuesList[ConfigConverter.ProcessDrive(29712)] = 75;
			valuesList[ConfigConverter.ProcessDrive(28998)] = 76;
			valuesList[ConfigConverter.ProcessDrive(28995)] = 77;
			valuesList[ConfigConverter.ProcessDrive(29715)] = 78;
			valuesList[ConfigConverter.ProcessDrive(29718)] = 79;
			valuesList[ConfigConverter.ProcessDrive(29721)] = 80;
			valuesList[ConfigConverter.ProcessDrive(29724)] = 81;
			valuesList[ConfigConverter.ProcessDrive(29727)] = 82;
			valuesList[ConfigConverter.ProcessDrive(29730)] = 83;
			valuesList[ConfigConverter.ProcessDrive(29733)] = 84;
			valuesList[ConfigConverter.ProcessDrive(29736)] = 85;
			valuesList[ConfigConverter.ProcessDrive(29004)] = 86;
			valuesList[ConfigConverter.ProcessDrive(29739)] = 87;
			valuesList[ConfigConverter.ProcessDrive(29742)] = 88;
			valuesList[ConfigConverter.ProcessDrive(29007)] = 89;
			valuesList[ConfigConverter.ProcessDrive(29745)] = 90;
			valuesList[ConfigConverter.ProcessDrive(29748)] = 91;
			valuesList[ConfigConverter.ProcessDrive(29767)] = 92;
			valuesList[ConfigConverter.ProcessDrive(29774)] = 93;
			valuesList[ConfigConverter.ProcessDrive(29795)] = 94;
			// Argument 30166 is used here for the first time, with 95. It is passed again for 97,
			// 109, 111, 112, 117 and 125. If each call returns the same string, the key is
			// overwritten in turn (95, 97, 109, 111, 112, 117) and ends holding 125, so none of
			// those six indexes remains as a value.
			valuesList[ConfigConverter.ProcessDrive(30166)] = 95;
			// Each index is given by exactly one write, even where the argument sits far from its
			// neighbours. So the value for this entry is 96, its position in the list.
			valuesList[ConfigConverter.ProcessDrive(36140)] = 96;
			valuesList[ConfigConverter.ProcessDrive(30166)] = 97;
			valuesList[ConfigConverter.ProcessDrive(30179)] = 98;
			valuesList[ConfigConverter.ProcessDrive(29887)] = 99;
			valuesList[ConfigConverter.ProcessDrive(30208)] = 100;
			valuesList[ConfigConverter.ProcessDrive(30289)] = 101;
			valuesList[ConfigConverter.ProcessDrive(30086)] = 102;
			valuesList[ConfigConverter.ProcessDrive(30099)] = 103;
			valuesList[ConfigConverter.ProcessDrive(30376)] = 104;
			valuesList[ConfigConverter.ProcessDrive(30306)] = 105;
			valuesList[ConfigConverter.ProcessDrive(31400)] = 106;
			valuesList[ConfigConverter.ProcessDrive(30007)] = 107;
			valuesList[ConfigConverter.ProcessDrive(30608)] = 108;
			valuesList[ConfigConverter.ProcessDrive(30166)] = 109;
			valuesList[ConfigConverter.ProcessDrive(31513)] = 110;
			valuesList[ConfigConverter.ProcessDrive(30166)] = 111;
			valuesList[ConfigConverter.ProcessDrive(30166)] = 112;
			valuesList[ConfigConverter.ProcessDrive(29669)] = 113;
			valuesList[ConfigConverter.ProcessDrive(29171)] = 114;
			valuesList[ConfigConverter.ProcessDrive(29955)] = 115;
			valuesList[ConfigConverter.ProcessDrive(30233)] = 116;
			valuesList[ConfigConverter.ProcessDrive(30166)] = 117;
			valuesList[ConfigConverter.ProcessDrive(30073)] = 118;
			valuesList[ConfigConverter.ProcessDrive(30541)] = 119;
			valuesList[ConfigConverter.ProcessDrive(30397)] = 120;
			valuesList[ConfigConverter.ProcessDrive(30761)] = 121;
			valuesList[ConfigConverter.ProcessDrive(31865)] = 122;
			valuesList[ConfigConverter.ProcessDrive(30034)] = 123;
			valuesList[ConfigConverter.ProcessDrive(30686)] = 124;
			// This is the last write for argument 30166. Under the same assumption, 125 is the
			// index that key keeps once the method finishes, replacing every earlier value given
			// to it.
			valuesList[ConfigConverter.ProcessDrive(30166)] = 125;
			valuesList[ConfigConverter.ProcessDrive(31978)] = 126;
			valuesList[ConfigConverter.ProcessDrive(31494)] = 127;
			valuesList[ConfigConverter.ProcessDrive(29816)] = 128;
			valuesList[ConfigConverter.ProcessDrive(29837)] = 129;
			valuesList[ConfigConverter.ProcessDrive(29846)] = 130;
			valuesList[ConfigConverter.ProcessDrive(29915)] = 131;
			valuesList[ConfigConverter.ProcessDrive(29880)] = 132;
			valuesList[ConfigConverter.ProcessDrive(30866)] = 133;
			valuesList[ConfigConverter.ProcessDrive(29900)] = 134;
			valuesList[ConfigConverter.ProcessDrive(30451)] = 135;
			valuesList[ConfigConverter.ProcessDrive(31042)] = 136;
			valuesList[ConfigConverter.ProcessDrive(30559)] = 137;
			valuesList[ConfigConverter.ProcessDrive(29980)] = 138;
			valuesList[ConfigConverter.ProcessDrive(30735)] = 139;
			// This second use of argument 29269 overwrites the 13 written near the top of the
			// list, if the returned string is the same. Moving this line above that one would
			// reverse the result and leave the key at 13.
			valuesList[ConfigConverter.ProcessDrive(29269)] = 140;
			valuesList[ConfigConverter.ProcessDrive(30959)] = 141;
			valuesList[ConfigConverter.ProcessDrive(30408)] = 142;
			valuesList[ConfigConverter.ProcessDrive(30885)] = 143;
			valuesList[ConfigConverter.ProcessDrive(30802)] = 144;
			valuesList[ConfigConverter.ProcessDrive(30936)] = 145;
			valuesList[ConfigConverter.ProcessDrive(31015)] = 146;
			valuesList[ConfigConverter.ProcessDrive(30365)] = 147;
			valuesList[ConfigConverter.ProcessDrive(30756)] = 148;
			valuesList[ConfigConverter.ProcessDrive(30147)] = 149;
			valuesList[ConfigConverter.ProcessDrive(30118)] = 150;
			valuesList[ConfigConverter.ProcessDrive(30477)] = 151;
			valuesList[ConfigConverter.ProcessDrive(30712)] = 152;
			valuesList[ConfigConverter.ProcessDrive(30613)] = 153;
			valuesList[ConfigConverter.ProcessDrive(30260)] = 154;
			valuesList[ConfigConverter.ProcessDrive(30832)] = 155;
			valuesList[ConfigConverter.ProcessDrive(30787)] = 156;
			valuesList[ConfigConverter.ProcessDrive(30909)] = 157;
			valuesList[ConfigConverter.ProcessDrive(30329)] = 158;
			valuesList[ConfigConverter.ProcessDrive(31116)] = 159;
			valuesList[ConfigConverter.ProcessDrive(31061)] = 160;
			valuesList[ConfigConverter.ProcessDrive(31074)] = 161;
			valuesList[ConfigConverter.ProcessDrive(31140)] = 162;
			valuesList[ConfigConverter.ProcessDrive(31097)] = 163;
			valuesList[ConfigConverter.ProcessDrive(31129)] = 164;
			valuesList[ConfigConverter.ProcessDrive(30554)] = 165;
			valuesList[ConfigConverter.ProcessDrive(31153)] = 166;
			valuesList[ConfigConverter.ProcessDrive(31225)] = 167;
			valuesList[ConfigConverter.ProcessDrive(31170)] = 168;
			valuesList[ConfigConverter.ProcessDrive(31183)] = 169;
			valuesList[ConfigConverter.ProcessDrive(31206)] = 170;
			valuesList[ConfigConverter.ProcessDrive(31293)] = 171;
			valuesList[ConfigConverter.ProcessDrive(31238)] = 172;
			valuesList[ConfigConverter.ProcessDrive(31251)] = 173;
			valuesList[ConfigConverter.ProcessDrive(31274)] = 174;
			valuesList[ConfigConverter.ProcessDrive(30780)] = 175;
			valuesList[ConfigConverter.ProcessDrive(31306)] = 176;
			valuesList[ConfigConverter.ProcessDrive(31374)] = 177;
			valuesList[ConfigConverter.ProcessDrive(31319)] = 178;
			valuesList[ConfigConverter.ProcessDrive(31332)] = 179;
			valuesList[ConfigConverter.ProcessDrive(31387)] = 180;
			valuesList[ConfigConverter.ProcessDrive(31355)] = 181;
			valuesList[ConfigConverter.ProcessDrive(30998)] = 182;
			valuesList[ConfigConverter.ProcessDrive(30595)] = 183;
			valuesList[ConfigConverter.ProcessDrive(31468)] = 184;
			valuesList[ConfigConverter.ProcessDrive(31413)] = 185;
			valuesList[ConfigConverter.ProcessDrive(31426)] = 186;
			valuesList[ConfigConverter.ProcessDrive(31449)] = 187;
			valuesList[ConfigConverter.ProcessDrive(31481)] = 188;
			valuesList[ConfigConverter.ProcessDrive(30821)] = 189;
			valuesList[ConfigConverter.ProcessDrive(30691)] = 190;
			valuesList[ConfigConverter.ProcessDrive(31581)] = 191;
			valuesList[ConfigConverter.ProcessDrive(31526)] = 192;
			valuesList[ConfigConverter.ProcessDrive(31539)] = 193;
			valuesList[ConfigConverter.ProcessDrive(31605)] = 194;
			valuesList[ConfigConverter.ProcessDrive(31562)] = 195;
			valuesList[ConfigConverter.ProcessDrive(31594)] = 196;
			valuesList[ConfigConverter.ProcessDrive(30638)] = 197;
			valuesList[ConfigConverter.ProcessDrive(31618)] = 198;
			valuesList[ConfigConverter.ProcessDrive(31690)] = 199;
			valuesList[ConfigConverter.ProcessDrive(31635)] = 200;
			valuesList[ConfigConverter.ProcessDrive(31648)] = 201;
			valuesList[ConfigConverter.ProcessDrive(31671)] = 202;
			valuesList[ConfigConverter.ProcessDrive(31758)] = 203;
			valuesList[ConfigConverter.ProcessDrive(31703)] = 204;
			valuesList[ConfigConverter.ProcessDrive(31716)] = 205;
			valuesList[ConfigConverter.ProcessDrive(31739)] = 206;
			valuesList[ConfigConverter.ProcessDrive(30991)] = 207;
			valuesList[ConfigConverter.ProcessDrive(31771)] = 208;
			valuesList[ConfigConverter.ProcessDrive(31839)] = 209;
			valuesList[ConfigConverter.ProcessDrive(31784)] = 210;
			valuesList[ConfigConverter.ProcessDrive(31797)] = 211;
			valuesList[ConfigConverter.ProcessDrive(31852)] = 212;
			valuesList[ConfigConverter.ProcessDrive(31820)] = 213;
			valuesList[ConfigConverter.ProcessDrive(30853)] = 214;
			valuesList[ConfigConverter.ProcessDrive(30673)] = 215;
			valuesList[ConfigConverter.ProcessDrive(31933)] = 216;
			valuesList[ConfigConverter.ProcessDrive(31878)] = 217;
			valuesList[ConfigConverter.ProcessDrive(31891)] = 218;
			valuesList[ConfigConverter.ProcessDrive(31914)] = 219;
			valuesList[ConfigConverter.ProcessDrive(31946)] = 220;
			valuesList[ConfigConverter.ProcessDrive(30898)] = 221;
			// The final write gives 222, so 223 assignments in all hand out the values 0 through
			// 222, each once. The number of entries equals the number of distinct keys. If the
			// repeated arguments each yield a single string, seven writes land on keys already
			// present, leaving at most 216 entries. Any other arguments that happen to yield the
			// same string would lower the count further.
			valuesList[ConfigConverter.ProcessDrive(31959)] = 222;
		}
		
		#endregion
	}
}
