/*
 * Builds two static lookup tables from string to int and exposes the lineSet array through an
 * overridden property. GenerateNode and InsertToolbox each create a new Dictionary<string, int>,
 * store it in their static field (childNames or containerID), and then fill it with 223 indexer
 * assignments. Each key comes from DomainResolver.SearchEditor and each value is the assignment's
 * position, 0 through 222. Both methods pass the same arguments in the same order, so the two
 * tables hold equal contents whenever SearchEditor returns the same string for the same argument.
 * DetachReference shares no state with the tables and returns the lineSet array reference.
 */
namespace SeldaZo
{
	using System.Collections.Generic;

	internal partial class ControlProvider : AddinScope
	{
		/// <summary>
		/// Fills childNames so that each key string maps to the position of its assignment. It must
		/// run before any code reads a key from childNames, because the table is empty or absent
		/// until then. Every call discards the old dictionary and builds a new one, so code that
		/// kept a reference to the earlier instance keeps seeing the old table rather than the new
		/// one. If a key appears more than once, only its last position survives. The final table
		/// can therefore have fewer than 223 entries, and some numbers between 0 and 222 may never
		/// appear as values.
		/// </summary>
		private static void GenerateNode()
		{
			// The new dictionary is stored in the field before any entries are added. Code that
			// reads childNames during the fill sees a partly filled table. If a SearchEditor call
			// throws partway through, the field keeps the entries added so far and the rest are
			// never added.
			childNames = new Dictionary<string, int>();
			// The indexer assignment adds the key or overwrites its value, so a repeated key
			// raises no exception, as Add would. The value is the running position, not anything
			// derived from the argument. A null key would make the Dictionary indexer throw
			// ArgumentNullException.
			childNames[DomainResolver.SearchEditor(0x7C93)] = 0;
			childNames[DomainResolver.SearchEditor(0x7C9E)] = 1;
			childNames[DomainResolver.SearchEditor(0x7CAB)] = 2;
			childNames[DomainResolver.SearchEditor(0x7CBC)] = 3;
			childNames[DomainResolver.SearchEditor(0x7CD1)] = 4;
			childNames[DomainResolver.SearchEditor(0x7CDE)] = 5;
			childNames[DomainResolver.SearchEditor(0x7CED)] = 6;
			childNames[DomainResolver.SearchEditor(0x8002)] = 7;
			childNames[DomainResolver.SearchEditor(0x7D15)] = 8;
			childNames[DomainResolver.SearchEditor(0x7D28)] = 9;
			childNames[DomainResolver.SearchEditor(0x7D3D)] = 10;
			childNames[DomainResolver.SearchEditor(0x7D4E)] = 11;
			childNames[DomainResolver.SearchEditor(0x7D57)] = 12;
			childNames[DomainResolver.SearchEditor(0x7D62)] = 13;
			childNames[DomainResolver.SearchEditor(0x7D6F)] = 14;
			childNames[DomainResolver.SearchEditor(0x7D7C)] = 15;
			childNames[DomainResolver.SearchEditor(0x7D87)] = 16;
			childNames[DomainResolver.SearchEditor(0x7D90)] = 17;
			childNames[DomainResolver.SearchEditor(0x7D97)] = 18;
			childNames[DomainResolver.SearchEditor(0x7D9E)] = 19;
			childNames[DomainResolver.SearchEditor(0x7DA9)] = 20;
			childNames[DomainResolver.SearchEditor(0x7DB2)] = 21;
			childNames[DomainResolver.SearchEditor(0x7DBB)] = 22;
			childNames[DomainResolver.SearchEditor(0x7DC2)] = 23;
			childNames[DomainResolver.SearchEditor(0x7DCD)] = 24;
			childNames[DomainResolver.SearchEditor(0x7DD8)] = 25;
			childNames[DomainResolver.SearchEditor(0x7DE1)] = 26;
			childNames[DomainResolver.SearchEditor(0x7DEC)] = 27;
			childNames[DomainResolver.SearchEditor(0x7DFF)] = 28;
			childNames[DomainResolver.SearchEditor(0x7E08)] = 29;
			childNames[DomainResolver.SearchEditor(0x7E13)] = 30;
			childNames[DomainResolver.SearchEditor(0x7E22)] = 31;
			childNames[DomainResolver.SearchEditor(0x7E33)] = 32;
			childNames[DomainResolver.SearchEditor(0x7E38)] = 33;
			childNames[DomainResolver.SearchEditor(0x7E3B)] = 34;
			childNames[DomainResolver.SearchEditor(0x7E3E)] = 35;
			childNames[DomainResolver.SearchEditor(0x7E41)] = 36;
			childNames[DomainResolver.SearchEditor(0x7E44)] = 37;
			childNames[DomainResolver.SearchEditor(0x7E47)] = 38;
			childNames[DomainResolver.SearchEditor(0x7E4A)] = 39;
			// The argument here is much smaller than its neighbours, but the value is still 40
			// because values follow the order of the lines, not the size of the arguments. Moving
			// this line would change the value stored for its key.
			childNames[DomainResolver.SearchEditor(0xA6)] = 40;
			childNames[DomainResolver.SearchEditor(0x7E4D)] = 41;
			childNames[DomainResolver.SearchEditor(0x7E50)] = 42;
			childNames[DomainResolver.SearchEditor(0x7E53)] = 43;
			childNames[DomainResolver.SearchEditor(0x7E56)] = 44;
			childNames[DomainResolver.SearchEditor(0x7E59)] = 45;
			childNames[DomainResolver.SearchEditor(0x7E5C)] = 46;
			childNames[DomainResolver.SearchEditor(0x7E5F)] = 47;
			childNames[DomainResolver.SearchEditor(0x7E62)] = 48;
			childNames[DomainResolver.SearchEditor(0x7E65)] = 49;
			childNames[DomainResolver.SearchEditor(0x7E68)] = 50;
			childNames[DomainResolver.SearchEditor(0x7E6B)] = 51;
			childNames[DomainResolver.SearchEditor(0x7E6E)] = 52;
			childNames[DomainResolver.SearchEditor(0x7E71)] = 53;
			// The argument drops out of the surrounding range, but the stored value stays 54, the
			// position of this line in the sequence.
			childNames[DomainResolver.SearchEditor(0xA3)] = 54;
			childNames[DomainResolver.SearchEditor(0x7E74)] = 55;
			childNames[DomainResolver.SearchEditor(0x7E77)] = 56;
			childNames[DomainResolver.SearchEditor(0x7E7A)] = 57;
			childNames[DomainResolver.SearchEditor(0x7E7D)] = 58;
			childNames[DomainResolver.SearchEditor(0x7E80)] = 59;
			childNames[DomainResolver.SearchEditor(0x7E97)] = 60;
			childNames[DomainResolver.SearchEditor(0x7EAA)] = 61;
			childNames[DomainResolver.SearchEditor(0x7EC3)] = 62;
			childNames[DomainResolver.SearchEditor(0x7EDA)] = 63;
			// Arguments are not in ascending order from here on. A maintainer can't infer a key's
			// value from its argument and must count lines instead; for example, this argument
			// maps to 64.
			childNames[DomainResolver.SearchEditor(0x81A8)] = 64;
			childNames[DomainResolver.SearchEditor(0x7F02)] = 65;
			childNames[DomainResolver.SearchEditor(0x7F05)] = 66;
			childNames[DomainResolver.SearchEditor(0x7F08)] = 67;
			childNames[DomainResolver.SearchEditor(0x77AA)] = 68;
			childNames[DomainResolver.SearchEditor(0x7F0B)] = 69;
			childNames[DomainResolver.SearchEditor(0x7F0E)] = 70;
			childNames[DomainResolver.SearchEditor(0x7938)] = 71;
			childNames[DomainResolver.SearchEditor(0x7F11)] = 72;
			childNames[DomainResolver.SearchEditor(0x7F14)] = 73;
			childNames[DomainResolver.SearchEditor(0x7F17)] = 74;
			childNames[DomainResolver.SearchEditor(0x7F1A)] = 75;
			childNames[DomainResolver.SearchEditor(0x7F1D)] = 76;
			childNames[DomainResolver.SearchEditor(0x7F20)] = 77;
			childNames[DomainResolver.SearchEditor(0x7F23)] = 78;
			childNames[DomainResolver.SearchEditor(0x7F26)] = 79;
			childNames[DomainResolver.SearchEditor(0x7F29)] = 80;
			childNames[DomainResolver.SearchEditor(0x7F2C)] = 81;
			childNames[DomainResolver.SearchEditor(0x7F2F)] = 82;
			childNames[DomainResolver.SearchEditor(0x7F32)] = 83;
			childNames[DomainResolver.SearchEditor(0x7F35)] = 84;
			childNames[DomainResolver.SearchEditor(0x7F38)] = 85;
			childNames[DomainResolver.SearchEditor(0x7F3B)] = 86;
			childNames[DomainResolver.SearchEditor(0x7F3E)] = 87;
			childNames[DomainResolver.SearchEditor(0x7F41)] = 88;
			childNames[DomainResolver.SearchEditor(0x7F44)] = 89;
			childNames[DomainResolver.SearchEditor(0x7F47)] = 90;
			childNames[DomainResolver.SearchEditor(0x7F4A)] = 91;
			childNames[DomainResolver.SearchEditor(0x7F5D)] = 92;
			childNames[DomainResolver.SearchEditor(0x7F64)] = 93;
			childNames[DomainResolver.SearchEditor(0x7F79)] = 94;
			// This argument appears seven times, at positions 95, 97, 109, 111, 112, 117 and 125.
			// If SearchEditor returns the same string each time, each later assignment overwrites
			// the earlier one, and the key ends up mapped to 125.
			childNames[DomainResolver.SearchEditor(0x80EC)] = 95;
			childNames[DomainResolver.SearchEditor(0x9842)] = 96;
			// Repeats the argument from position 95. If the strings are equal, this assignment
			// replaces 95 with 97, and 95 is left with no key pointing to it.
			childNames[DomainResolver.SearchEditor(0x80EC)] = 97;
			childNames[DomainResolver.SearchEditor(0x80F9)] = 98;
			childNames[DomainResolver.SearchEditor(0x7FD5)] = 99;
			childNames[DomainResolver.SearchEditor(0x8116)] = 100;
			childNames[DomainResolver.SearchEditor(0x8167)] = 101;
			childNames[DomainResolver.SearchEditor(0x809C)] = 102;
			childNames[DomainResolver.SearchEditor(0x80A9)] = 103;
			childNames[DomainResolver.SearchEditor(0x81BE)] = 104;
			childNames[DomainResolver.SearchEditor(0x8178)] = 105;
			childNames[DomainResolver.SearchEditor(0x85BE)] = 106;
			childNames[DomainResolver.SearchEditor(0x804D)] = 107;
			childNames[DomainResolver.SearchEditor(0x82A6)] = 108;
			// Third use of the repeated argument; if the strings are equal, this assignment
			// replaces 97 with 109 for the same key.
			childNames[DomainResolver.SearchEditor(0x80EC)] = 109;
			childNames[DomainResolver.SearchEditor(0x862F)] = 110;
			childNames[DomainResolver.SearchEditor(0x80EC)] = 111;
			// Fourth and fifth uses of the repeated argument come in a row here. The first sets
			// 111 and the next line at once replaces it with 112.
			childNames[DomainResolver.SearchEditor(0x80EC)] = 112;
			childNames[DomainResolver.SearchEditor(0x7EEF)] = 113;
			childNames[DomainResolver.SearchEditor(0x7D00)] = 114;
			childNames[DomainResolver.SearchEditor(0x8019)] = 115;
			childNames[DomainResolver.SearchEditor(0x812F)] = 116;
			// Sixth use of the repeated argument; if the strings are equal, this assignment
			// replaces 112 with 117.
			childNames[DomainResolver.SearchEditor(0x80EC)] = 117;
			childNames[DomainResolver.SearchEditor(0x808F)] = 118;
			childNames[DomainResolver.SearchEditor(0x8263)] = 119;
			childNames[DomainResolver.SearchEditor(0x81D3)] = 120;
			childNames[DomainResolver.SearchEditor(0x833F)] = 121;
			childNames[DomainResolver.SearchEditor(0x878F)] = 122;
			childNames[DomainResolver.SearchEditor(0x8068)] = 123;
			childNames[DomainResolver.SearchEditor(0x82F4)] = 124;
			// Last use of the repeated argument, so its final value is 125. Tracing it: 95, then
			// 97, 109, 111, 112, 117, and finally 125. A lookup for that key returns 125, and
			// under equal strings 95, 97, 109, 111, 112 and 117 remain unused as values.
			childNames[DomainResolver.SearchEditor(0x80EC)] = 125;
			childNames[DomainResolver.SearchEditor(0x8800)] = 126;
			childNames[DomainResolver.SearchEditor(0x861C)] = 127;
			childNames[DomainResolver.SearchEditor(0x7F8E)] = 128;
			childNames[DomainResolver.SearchEditor(0x7FA3)] = 129;
			childNames[DomainResolver.SearchEditor(0x7FAC)] = 130;
			childNames[DomainResolver.SearchEditor(0x7FF1)] = 131;
			childNames[DomainResolver.SearchEditor(0x7FCE)] = 132;
			childNames[DomainResolver.SearchEditor(0x83A8)] = 133;
			childNames[DomainResolver.SearchEditor(0x7FE2)] = 134;
			childNames[DomainResolver.SearchEditor(0x8209)] = 135;
			childNames[DomainResolver.SearchEditor(0x8458)] = 136;
			childNames[DomainResolver.SearchEditor(0x8275)] = 137;
			childNames[DomainResolver.SearchEditor(0x8032)] = 138;
			childNames[DomainResolver.SearchEditor(0x8325)] = 139;
			// Same argument as position 13. If SearchEditor returns the same string, this
			// assignment replaces 13 with 140 and no key maps to 13. Removing this line would make
			// that key's value 13 again.
			childNames[DomainResolver.SearchEditor(0x7D62)] = 140;
			childNames[DomainResolver.SearchEditor(0x8405)] = 141;
			childNames[DomainResolver.SearchEditor(0x81DE)] = 142;
			childNames[DomainResolver.SearchEditor(0x83BB)] = 143;
			childNames[DomainResolver.SearchEditor(0x8368)] = 144;
			childNames[DomainResolver.SearchEditor(0x83EE)] = 145;
			childNames[DomainResolver.SearchEditor(0x843D)] = 146;
			childNames[DomainResolver.SearchEditor(0x81B3)] = 147;
			childNames[DomainResolver.SearchEditor(0x833A)] = 148;
			childNames[DomainResolver.SearchEditor(0x80D9)] = 149;
			childNames[DomainResolver.SearchEditor(0x80BC)] = 150;
			childNames[DomainResolver.SearchEditor(0x8223)] = 151;
			childNames[DomainResolver.SearchEditor(0x830E)] = 152;
			childNames[DomainResolver.SearchEditor(0x82AB)] = 153;
			childNames[DomainResolver.SearchEditor(0x814A)] = 154;
			childNames[DomainResolver.SearchEditor(0x8386)] = 155;
			childNames[DomainResolver.SearchEditor(0x8359)] = 156;
			childNames[DomainResolver.SearchEditor(0x83D3)] = 157;
			childNames[DomainResolver.SearchEditor(0x818F)] = 158;
			childNames[DomainResolver.SearchEditor(0x84A2)] = 159;
			childNames[DomainResolver.SearchEditor(0x846B)] = 160;
			childNames[DomainResolver.SearchEditor(0x8478)] = 161;
			childNames[DomainResolver.SearchEditor(0x84BA)] = 162;
			childNames[DomainResolver.SearchEditor(0x848F)] = 163;
			childNames[DomainResolver.SearchEditor(0x84AF)] = 164;
			childNames[DomainResolver.SearchEditor(0x8270)] = 165;
			childNames[DomainResolver.SearchEditor(0x84C7)] = 166;
			childNames[DomainResolver.SearchEditor(0x850F)] = 167;
			childNames[DomainResolver.SearchEditor(0x84D8)] = 168;
			childNames[DomainResolver.SearchEditor(0x84E5)] = 169;
			childNames[DomainResolver.SearchEditor(0x84FC)] = 170;
			childNames[DomainResolver.SearchEditor(0x8553)] = 171;
			childNames[DomainResolver.SearchEditor(0x851C)] = 172;
			childNames[DomainResolver.SearchEditor(0x8529)] = 173;
			childNames[DomainResolver.SearchEditor(0x8540)] = 174;
			childNames[DomainResolver.SearchEditor(0x8352)] = 175;
			childNames[DomainResolver.SearchEditor(0x8560)] = 176;
			childNames[DomainResolver.SearchEditor(0x85A4)] = 177;
			childNames[DomainResolver.SearchEditor(0x856D)] = 178;
			childNames[DomainResolver.SearchEditor(0x857A)] = 179;
			childNames[DomainResolver.SearchEditor(0x85B1)] = 180;
			childNames[DomainResolver.SearchEditor(0x8591)] = 181;
			childNames[DomainResolver.SearchEditor(0x842C)] = 182;
			childNames[DomainResolver.SearchEditor(0x8299)] = 183;
			childNames[DomainResolver.SearchEditor(0x8602)] = 184;
			childNames[DomainResolver.SearchEditor(0x85CB)] = 185;
			childNames[DomainResolver.SearchEditor(0x85D8)] = 186;
			childNames[DomainResolver.SearchEditor(0x85EF)] = 187;
			childNames[DomainResolver.SearchEditor(0x860F)] = 188;
			childNames[DomainResolver.SearchEditor(0x837B)] = 189;
			childNames[DomainResolver.SearchEditor(0x82F9)] = 190;
			childNames[DomainResolver.SearchEditor(0x8673)] = 191;
			childNames[DomainResolver.SearchEditor(0x863C)] = 192;
			childNames[DomainResolver.SearchEditor(0x8649)] = 193;
			childNames[DomainResolver.SearchEditor(0x868B)] = 194;
			childNames[DomainResolver.SearchEditor(0x8660)] = 195;
			childNames[DomainResolver.SearchEditor(0x8680)] = 196;
			childNames[DomainResolver.SearchEditor(0x82C4)] = 197;
			childNames[DomainResolver.SearchEditor(0x8698)] = 198;
			childNames[DomainResolver.SearchEditor(0x86E0)] = 199;
			childNames[DomainResolver.SearchEditor(0x86A9)] = 200;
			childNames[DomainResolver.SearchEditor(0x86B6)] = 201;
			childNames[DomainResolver.SearchEditor(0x86CD)] = 202;
			childNames[DomainResolver.SearchEditor(0x8724)] = 203;
			childNames[DomainResolver.SearchEditor(0x86ED)] = 204;
			childNames[DomainResolver.SearchEditor(0x86FA)] = 205;
			childNames[DomainResolver.SearchEditor(0x8711)] = 206;
			childNames[DomainResolver.SearchEditor(0x8425)] = 207;
			childNames[DomainResolver.SearchEditor(0x8731)] = 208;
			childNames[DomainResolver.SearchEditor(0x8775)] = 209;
			childNames[DomainResolver.SearchEditor(0x873E)] = 210;
			childNames[DomainResolver.SearchEditor(0x874B)] = 211;
			childNames[DomainResolver.SearchEditor(0x8782)] = 212;
			childNames[DomainResolver.SearchEditor(0x8762)] = 213;
			childNames[DomainResolver.SearchEditor(0x839B)] = 214;
			childNames[DomainResolver.SearchEditor(0x82E7)] = 215;
			childNames[DomainResolver.SearchEditor(0x87D3)] = 216;
			childNames[DomainResolver.SearchEditor(0x879C)] = 217;
			childNames[DomainResolver.SearchEditor(0x87A9)] = 218;
			childNames[DomainResolver.SearchEditor(0x87C0)] = 219;
			childNames[DomainResolver.SearchEditor(0x87E0)] = 220;
			childNames[DomainResolver.SearchEditor(0x83C8)] = 221;
			// Last of the 223 assignments, covering 0 through 222. Counting the repeated arguments
			// (six extra uses of one and one extra use of another), at most 216 distinct keys
			// remain if SearchEditor returns the same string for the same argument. If two
			// different arguments return equal strings, there are even fewer.
			childNames[DomainResolver.SearchEditor(0x87ED)] = 222;
		}

		/// <summary>
		/// Fills containerID with the same argument order and values as GenerateNode uses for
		/// childNames, so the two tables return the same int for the same key. Editing either list
		/// alone, by adding, removing or moving an entry, would make the two tables disagree. Each
		/// call replaces containerID with a new dictionary, and any repeated key keeps only its
		/// last value.
		/// </summary>
		private static void InsertToolbox()
		{
			// As in GenerateNode, the field points at the new dictionary before any entries are
			// added. Code that reads containerID during the fill, or after a SearchEditor call has
			// thrown, sees only part of the table.
			containerID = new Dictionary<string, int>();
			// Each indexer assignment adds or overwrites, so repeated keys cause no exception. The
			// value is the position of the line, 0 for this first entry.
			containerID[DomainResolver.SearchEditor(0x7C93)] = 0;
			containerID[DomainResolver.SearchEditor(0x7C9E)] = 1;
			containerID[DomainResolver.SearchEditor(0x7CAB)] = 2;
			containerID[DomainResolver.SearchEditor(0x7CBC)] = 3;
			containerID[DomainResolver.SearchEditor(0x7CD1)] = 4;
			containerID[DomainResolver.SearchEditor(0x7CDE)] = 5;
			containerID[DomainResolver.SearchEditor(0x7CED)] = 6;
			containerID[DomainResolver.SearchEditor(0x8002)] = 7;
			containerID[DomainResolver.SearchEditor(0x7D15)] = 8;
			containerID[DomainResolver.SearchEditor(0x7D28)] = 9;
			containerID[DomainResolver.SearchEditor(0x7D3D)] = 10;
			containerID[DomainResolver.SearchEditor(0x7D4E)] = 11;
			containerID[DomainResolver.SearchEditor(0x7D57)] = 12;
			containerID[DomainResolver.SearchEditor(0x7D62)] = 13;
			containerID[DomainResolver.SearchEditor(0x7D6F)] = 14;
			containerID[DomainResolver.SearchEditor(0x7D7C)] = 15;
			containerID[DomainResolver.SearchEditor(0x7D87)] = 16;
			containerID[DomainResolver.SearchEditor(0x7D90)] = 17;
			containerID[DomainResolver.SearchEditor(0x7D97)] = 18;
			containerID[DomainResolver.SearchEditor(0x7D9E)] = 19;
			containerID[DomainResolver.SearchEditor(0x7DA9)] = 20;
			containerID[DomainResolver.SearchEditor(0x7DB2)] = 21;
			containerID[DomainResolver.SearchEditor(0x7DBB)] = 22;
			containerID[DomainResolver.SearchEditor(0x7DC2)] = 23;
			containerID[DomainResolver.SearchEditor(0x7DCD)] = 24;
			containerID[DomainResolver.SearchEditor(0x7DD8)] = 25;
			containerID[DomainResolver.SearchEditor(0x7DE1)] = 26;
			containerID[DomainResolver.SearchEditor(0x7DEC)] = 27;
			containerID[DomainResolver.SearchEditor(0x7DFF)] = 28;
			containerID[DomainResolver.SearchEditor(0x7E08)] = 29;
			containerID[DomainResolver.SearchEditor(0x7E13)] = 30;
			containerID[DomainResolver.SearchEditor(0x7E22)] = 31;
			containerID[DomainResolver.SearchEditor(0x7E33)] = 32;
			containerID[DomainResolver.SearchEditor(0x7E38)] = 33;
			containerID[DomainResolver.SearchEditor(0x7E3B)] = 34;
			containerID[DomainResolver.SearchEditor(0x7E3E)] = 35;
			containerID[DomainResolver.SearchEditor(0x7E41)] = 36;
			containerID[DomainResolver.SearchEditor(0x7E44)] = 37;
			containerID[DomainResolver.SearchEditor(0x7E47)] = 38;
			containerID[DomainResolver.SearchEditor(0x7E4A)] = 39;
			// As in the other table, this low argument still gets value 40 from its position. The
			// two methods stay in step only while the lines stay in the same order.
			containerID[DomainResolver.SearchEditor(0xA6)] = 40;
			containerID[DomainResolver.SearchEditor(0x7E4D)] = 41;
			containerID[DomainResolver.SearchEditor(0x7E50)] = 42;
			containerID[DomainResolver.SearchEditor(0x7E53)] = 43;
			containerID[DomainResolver.SearchEditor(0x7E56)] = 44;
			containerID[DomainResolver.SearchEditor(0x7E59)] = 45;
			containerID[DomainResolver.SearchEditor(0x7E5C)] = 46;
			containerID[DomainResolver.SearchEditor(0x7E5F)] = 47;
			containerID[DomainResolver.SearchEditor(0x7E62)] = 48;
			containerID[DomainResolver.SearchEditor(0x7E65)] = 49;
			containerID[DomainResolver.SearchEditor(0x7E68)] = 50;
			containerID[DomainResolver.SearchEditor(0x7E6B)] = 51;
			containerID[DomainResolver.SearchEditor(0x7E6E)] = 52;
			containerID[DomainResolver.SearchEditor(0x7E71)] = 53;
			containerID[DomainResolver.SearchEditor(0xA3)] = 54;
			containerID[DomainResolver.SearchEditor(0x7E74)] = 55;
			containerID[DomainResolver.SearchEditor(0x7E77)] = 56;
			containerID[DomainResolver.SearchEditor(0x7E7A)] = 57;
			containerID[DomainResolver.SearchEditor(0x7E7D)] = 58;
			containerID[DomainResolver.SearchEditor(0x7E80)] = 59;
			containerID[DomainResolver.SearchEditor(0x7E97)] = 60;
			containerID[DomainResolver.SearchEditor(0x7EAA)] = 61;
			containerID[DomainResolver.SearchEditor(0x7EC3)] = 62;
			containerID[DomainResolver.SearchEditor(0x7EDA)] = 63;
			containerID[DomainResolver.SearchEditor(0x81A8)] = 64;
			containerID[DomainResolver.SearchEditor(0x7F02)] = 65;
			containerID[DomainResolver.SearchEditor(0x7F05)] = 66;
			containerID[DomainResolver.SearchEditor(0x7F08)] = 67;
			containerID[DomainResolver.SearchEditor(0x77AA)] = 68;
			containerID[DomainResolver.SearchEditor(0x7F0B)] = 69;
			containerID[DomainResolver.SearchEditor(0x7F0E)] = 70;
			containerID[DomainResolver.SearchEditor(0x7938)] = 71;
			containerID[DomainResolver.SearchEditor(0x7F11)] = 72;
			containerID[DomainResolver.SearchEditor(0x7F14)] = 73;
			containerID[DomainResolver.SearchEditor(0x7F17)] = 74;
			containerID[DomainResolver.SearchEditor(0x7F1A)] = 75;
			containerID[DomainResolver.SearchEditor(0x7F1D)] = 76;
			containerID[DomainResolver.SearchEditor(0x7F20)] = 77;
			containerID[DomainResolver.SearchEditor(0x7F23)] = 78;
			containerID[DomainResolver.SearchEditor(0x7F26)] = 79;
			containerID[DomainResolver.SearchEditor(0x7F29)] = 80;
			containerID[DomainResolver.SearchEditor(0x7F2C)] = 81;
			containerID[DomainResolver.SearchEditor(0x7F2F)] = 82;
			containerID[DomainResolver.SearchEditor(0x7F32)] = 83;
			containerID[DomainResolver.SearchEditor(0x7F35)] = 84;
			containerID[DomainResolver.SearchEditor(0x7F38)] = 85;
			containerID[DomainResolver.SearchEditor(0x7F3B)] = 86;
			containerID[DomainResolver.SearchEditor(0x7F3E)] = 87;
			containerID[DomainResolver.SearchEditor(0x7F41)] = 88;
			containerID[DomainResolver.SearchEditor(0x7F44)] = 89;
			containerID[DomainResolver.SearchEditor(0x7F47)] = 90;
			containerID[DomainResolver.SearchEditor(0x7F4A)] = 91;
			containerID[DomainResolver.SearchEditor(0x7F5D)] = 92;
			containerID[DomainResolver.SearchEditor(0x7F64)] = 93;
			containerID[DomainResolver.SearchEditor(0x7F79)] = 94;
			// First of seven uses of this argument, as in GenerateNode. If SearchEditor returns
			// equal strings each time, positions 97, 109, 111, 112, 117 and 125 overwrite this
			// value in turn.
			containerID[DomainResolver.SearchEditor(0x80EC)] = 95;
			containerID[DomainResolver.SearchEditor(0x9842)] = 96;
			// Repeats the argument from position 95. If the strings are equal, this assignment
			// overwrites 95 with 97.
			containerID[DomainResolver.SearchEditor(0x80EC)] = 97;
			containerID[DomainResolver.SearchEditor(0x80F9)] = 98;
			containerID[DomainResolver.SearchEditor(0x7FD5)] = 99;
			containerID[DomainResolver.SearchEditor(0x8116)] = 100;
			containerID[DomainResolver.SearchEditor(0x8167)] = 101;
			containerID[DomainResolver.SearchEditor(0x809C)] = 102;
			containerID[DomainResolver.SearchEditor(0x80A9)] = 103;
			containerID[DomainResolver.SearchEditor(0x81BE)] = 104;
			containerID[DomainResolver.SearchEditor(0x8178)] = 105;
			containerID[DomainResolver.SearchEditor(0x85BE)] = 106;
			containerID[DomainResolver.SearchEditor(0x804D)] = 107;
			containerID[DomainResolver.SearchEditor(0x82A6)] = 108;
			containerID[DomainResolver.SearchEditor(0x80EC)] = 109;
			containerID[DomainResolver.SearchEditor(0x862F)] = 110;
			containerID[DomainResolver.SearchEditor(0x80EC)] = 111;
			containerID[DomainResolver.SearchEditor(0x80EC)] = 112;
			containerID[DomainResolver.SearchEditor(0x7EEF)] = 113;
			containerID[DomainResolver.SearchEditor(0x7D00)] = 114;
			containerID[DomainResolver.SearchEditor(0x8019)] = 115;
			containerID[DomainResolver.SearchEditor(0x812F)] = 116;
			containerID[DomainResolver.SearchEditor(0x80EC)] = 117;
			containerID[DomainResolver.SearchEditor(0x808F)] = 118;
			containerID[DomainResolver.SearchEditor(0x8263)] = 119;
			containerID[DomainResolver.SearchEditor(0x81D3)] = 120;
			containerID[DomainResolver.SearchEditor(0x833F)] = 121;
			containerID[DomainResolver.SearchEditor(0x878F)] = 122;
			containerID[DomainResolver.SearchEditor(0x8068)] = 123;
			containerID[DomainResolver.SearchEditor(0x82F4)] = 124;
			// Last use of the repeated argument in this table. Its key ends with value 125, the
			// same result as in childNames.
			containerID[DomainResolver.SearchEditor(0x80EC)] = 125;
			containerID[DomainResolver.SearchEditor(0x8800)] = 126;
			containerID[DomainResolver.SearchEditor(0x861C)] = 127;
			containerID[DomainResolver.SearchEditor(0x7F8E)] = 128;
			containerID[DomainResolver.SearchEditor(0x7FA3)] = 129;
			containerID[DomainResolver.SearchEditor(0x7FAC)] = 130;
			containerID[DomainResolver.SearchEditor(0x7FF1)] = 131;
			containerID[DomainResolver.SearchEditor(0x7FCE)] = 132;
			containerID[DomainResolver.SearchEditor(0x83A8)] = 133;
			containerID[DomainResolver.SearchEditor(0x7FE2)] = 134;
			containerID[DomainResolver.SearchEditor(0x8209)] = 135;
			containerID[DomainResolver.SearchEditor(0x8458)] = 136;
			containerID[DomainResolver.SearchEditor(0x8275)] = 137;
			containerID[DomainResolver.SearchEditor(0x8032)] = 138;
			containerID[DomainResolver.SearchEditor(0x8325)] = 139;
			// Repeats the argument from position 13, so under equal strings the key ends with 140
			// here as well.
			containerID[DomainResolver.SearchEditor(0x7D62)] = 140;
			containerID[DomainResolver.SearchEditor(0x8405)] = 141;
			containerID[DomainResolver.SearchEditor(0x81DE)] = 142;
			containerID[DomainResolver.SearchEditor(0x83BB)] = 143;
			containerID[DomainResolver.SearchEditor(0x8368)] = 144;
			containerID[DomainResolver.SearchEditor(0x83EE)] = 145;
			containerID[DomainResolver.SearchEditor(0x843D)] = 146;
			containerID[DomainResolver.SearchEditor(0x81B3)] = 147;
			containerID[DomainResolver.SearchEditor(0x833A)] = 148;
			containerID[DomainResolver.SearchEditor(0x80D9)] = 149;
			containerID[DomainResolver.SearchEditor(0x80BC)] = 150;
			containerID[DomainResolver.SearchEditor(0x8223)] = 151;
			containerID[DomainResolver.SearchEditor(0x830E)] = 152;
			containerID[DomainResolver.SearchEditor(0x82AB)] = 153;
			containerID[DomainResolver.SearchEditor(0x814A)] = 154;
			containerID[DomainResolver.SearchEditor(0x8386)] = 155;
			containerID[DomainResolver.SearchEditor(0x8359)] = 156;
			containerID[DomainResolver.SearchEditor(0x83D3)] = 157;
			containerID[DomainResolver.SearchEditor(0x818F)] = 158;
			containerID[DomainResolver.SearchEditor(0x84A2)] = 159;
			containerID[DomainResolver.SearchEditor(0x846B)] = 160;
			containerID[DomainResolver.SearchEditor(0x8478)] = 161;
			containerID[DomainResolver.SearchEditor(0x84BA)] = 162;
			containerID[DomainResolver.SearchEditor(0x848F)] = 163;
			containerID[DomainResolver.SearchEditor(0x84AF)] = 164;
			containerID[DomainResolver.SearchEditor(0x8270)] = 165;
			containerID[DomainResolver.SearchEditor(0x84C7)] = 166;
			containerID[DomainResolver.SearchEditor(0x850F)] = 167;
			containerID[DomainResolver.SearchEditor(0x84D8)] = 168;
			containerID[DomainResolver.SearchEditor(0x84E5)] = 169;
			containerID[DomainResolver.SearchEditor(0x84FC)] = 170;
			containerID[DomainResolver.SearchEditor(0x8553)] = 171;
			containerID[DomainResolver.SearchEditor(0x851C)] = 172;
			containerID[DomainResolver.SearchEditor(0x8529)] = 173;
			containerID[DomainResolver.SearchEditor(0x8540)] = 174;
			containerID[DomainResolver.SearchEditor(0x8352)] = 175;
			containerID[DomainResolver.SearchEditor(0x8560)] = 176;
			containerID[DomainResolver.SearchEditor(0x85A4)] = 177;
			containerID[DomainResolver.SearchEditor(0x856D)] = 178;
			containerID[DomainResolver.SearchEditor(0x857A)] = 179;
			containerID[DomainResolver.SearchEditor(0x85B1)] = 180;
			containerID[DomainResolver.SearchEditor(0x8591)] = 181;
			containerID[DomainResolver.SearchEditor(0x842C)] = 182;
			containerID[DomainResolver.SearchEditor(0x8299)] = 183;
			containerID[DomainResolver.SearchEditor(0x8602)] = 184;
			containerID[DomainResolver.SearchEditor(0x85CB)] = 185;
			containerID[DomainResolver.SearchEditor(0x85D8)] = 186;
			containerID[DomainResolver.SearchEditor(0x85EF)] = 187;
			containerID[DomainResolver.SearchEditor(0x860F)] = 188;
			containerID[DomainResolver.SearchEditor(0x837B)] = 189;
			containerID[DomainResolver.SearchEditor(0x82F9)] = 190;
			containerID[DomainResolver.SearchEditor(0x8673)] = 191;
			containerID[DomainResolver.SearchEditor(0x863C)] = 192;
			containerID[DomainResolver.SearchEditor(0x8649)] = 193;
			containerID[DomainResolver.SearchEditor(0x868B)] = 194;
			containerID[DomainResolver.SearchEditor(0x8660)] = 195;
			containerID[DomainResolver.SearchEditor(0x8680)] = 196;
			containerID[DomainResolver.SearchEditor(0x82C4)] = 197;
			containerID[DomainResolver.SearchEditor(0x8698)] = 198;
			containerID[DomainResolver.SearchEditor(0x86E0)] = 199;
			containerID[DomainResolver.SearchEditor(0x86A9)] = 200;
			containerID[DomainResolver.SearchEditor(0x86B6)] = 201;
			containerID[DomainResolver.SearchEditor(0x86CD)] = 202;
			containerID[DomainResolver.SearchEditor(0x8724)] = 203;
			containerID[DomainResolver.SearchEditor(0x86ED)] = 204;
			containerID[DomainResolver.SearchEditor(0x86FA)] = 205;
			containerID[DomainResolver.SearchEditor(0x8711)] = 206;
			containerID[DomainResolver.SearchEditor(0x8425)] = 207;
			containerID[DomainResolver.SearchEditor(0x8731)] = 208;
			containerID[DomainResolver.SearchEditor(0x8775)] = 209;
			containerID[DomainResolver.SearchEditor(0x873E)] = 210;
			containerID[DomainResolver.SearchEditor(0x874B)] = 211;
			containerID[DomainResolver.SearchEditor(0x8782)] = 212;
			containerID[DomainResolver.SearchEditor(0x8762)] = 213;
			containerID[DomainResolver.SearchEditor(0x839B)] = 214;
			containerID[DomainResolver.SearchEditor(0x82E7)] = 215;
			containerID[DomainResolver.SearchEditor(0x87D3)] = 216;
			containerID[DomainResolver.SearchEditor(0x879C)] = 217;
			containerID[DomainResolver.SearchEditor(0x87A9)] = 218;
			containerID[DomainResolver.SearchEditor(0x87C0)] = 219;
			containerID[DomainResolver.SearchEditor(0x87E0)] = 220;
			containerID[DomainResolver.SearchEditor(0x83C8)] = 221;
			// Final entry, value 222. The table has at most 216 distinct keys, the same bound as
			// childNames.
			containerID[DomainResolver.SearchEditor(0x87ED)] = 222;
		}

		/// <summary>
		/// Returns the array stored in lineSet. No copy is made, so a caller that changes an
		/// element changes the array this instance holds. If lineSet is null, the property returns
		/// null, and reading Length on the result would throw.
		/// </summary>
		internal override MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable[] DetachReference
		{
			// Reads the field each time the getter runs, so a caller that gets the array after
			// lineSet is reassigned receives the new array. Callers that fetched it earlier keep
			// their old reference.
			get { return this.lineSet; }
		}
	}
}
