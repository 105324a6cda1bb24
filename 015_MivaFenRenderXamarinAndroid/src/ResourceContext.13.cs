/*
 * Builds a shared lookup table from strings to small integers. A static method replaces the
 * containerHeader dictionary with a new one and fills it with 223 assignments. Each key is the
 * string that ClientSettings.UnregisterIcon returns for an integer argument, and each value is
 * that entry's position, counting from 0 to 222 in source order. Entries are written with the
 * indexer, so a key that comes back again takes the later position instead of raising an error.
 * Code that reads containerHeader before this method has run sees whatever the field held before.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.Android
{
	internal partial class ResourceContext : QueueCollection
	{
		/// <summary>
		/// Takes no input and returns nothing; its only effect is the reassignment and filling of
		/// the static field. Calling it again discards every mapping built earlier and rebuilds the
		/// table from the same UnregisterIcon calls. The new dictionary is stored in the field
		/// before any entry is written, so a reader running during the call sees only the entries
		/// added so far.
		/// </summary>
		private static void DisconnectImage()
		{
			// The default string comparer is used, so key matching is ordinal and case-sensitive,
			// and a lookup must pass exactly the string UnregisterIcon produced. A Dictionary
			// rejects a null key with ArgumentNullException. A null result from any call below
			// would therefore stop the method part-way, leaving the field with only the earlier
			// entries.
			containerHeader = new Dictionary<string, int>();
			// Each line gets one key by calling UnregisterIcon with the integer shown and stores
			// the line's running index. For example, after the method finishes, looking up the
			// string returned for 0x78CA gives 0, and the one for 0x78D5 gives 1.
			containerHeader[ClientSettings.UnregisterIcon(0x78CA)] = 0;
			containerHeader[ClientSettings.UnregisterIcon(0x78D5)] = 1;
			containerHeader[ClientSettings.UnregisterIcon(0x78E2)] = 2;
			containerHeader[ClientSettings.UnregisterIcon(0x78F3)] = 3;
			containerHeader[ClientSettings.UnregisterIcon(0x7908)] = 4;
			containerHeader[ClientSettings.UnregisterIcon(0x7915)] = 5;
			containerHeader[ClientSettings.UnregisterIcon(0x7924)] = 6;
			// The arguments need not rise in step with the values. Each value comes from the
			// line's position alone, so inserting, removing or moving a line shifts the index that
			// every later key returns, and anything that compares these integers depends on this
			// exact order.
			containerHeader[ClientSettings.UnregisterIcon(0x7C3F)] = 7;
			containerHeader[ClientSettings.UnregisterIcon(0x794C)] = 8;
			containerHeader[ClientSettings.UnregisterIcon(0x795F)] = 9;
			containerHeader[ClientSettings.UnregisterIcon(0x7974)] = 10;
			containerHeader[ClientSettings.UnregisterIcon(0x7985)] = 11;
			containerHeader[ClientSettings.UnregisterIcon(0x798E)] = 12;
			containerHeader[ClientSettings.UnregisterIcon(0x7999)] = 13;
			containerHeader[ClientSettings.UnregisterIcon(0x79A6)] = 14;
			containerHeader[ClientSettings.UnregisterIcon(0x79B3)] = 15;
			containerHeader[ClientSettings.UnregisterIcon(0x79BE)] = 16;
			containerHeader[ClientSettings.UnregisterIcon(0x79C7)] = 17;
			containerHeader[ClientSettings.UnregisterIcon(0x79CE)] = 18;
			containerHeader[ClientSettings.UnregisterIcon(0x79D5)] = 19;
			containerHeader[ClientSettings.UnregisterIcon(0x79E0)] = 20;
			containerHeader[ClientSettings.UnregisterIcon(0x79E9)] = 21;
			containerHeader[ClientSettings.UnregisterIcon(0x79F2)] = 22;
			containerHeader[ClientSettings.UnregisterIcon(0x79F9)] = 23;
			containerHeader[ClientSettings.UnregisterIcon(0x7A04)] = 24;
			containerHeader[ClientSettings.UnregisterIcon(0x7A0F)] = 25;
			containerHeader[ClientSettings.UnregisterIcon(0x7A18)] = 26;
			containerHeader[ClientSettings.UnregisterIcon(0x7A23)] = 27;
			containerHeader[ClientSettings.UnregisterIcon(0x7A36)] = 28;
			containerHeader[ClientSettings.UnregisterIcon(0x7A3F)] = 29;
			containerHeader[ClientSettings.UnregisterIcon(0x7A4A)] = 30;
			containerHeader[ClientSettings.UnregisterIcon(0x7A59)] = 31;
			containerHeader[ClientSettings.UnregisterIcon(0x7A6A)] = 32;
			containerHeader[ClientSettings.UnregisterIcon(0x7A6F)] = 33;
			containerHeader[ClientSettings.UnregisterIcon(0x7A72)] = 34;
			containerHeader[ClientSettings.UnregisterIcon(0x7A75)] = 35;
			containerHeader[ClientSettings.UnregisterIcon(0x7A78)] = 36;
			containerHeader[ClientSettings.UnregisterIcon(0x7A7B)] = 37;
			containerHeader[ClientSettings.UnregisterIcon(0x7A7E)] = 38;
			containerHeader[ClientSettings.UnregisterIcon(0x7A81)] = 39;
			// This argument is far smaller than its neighbours, yet it is handled the same way:
			// the value 40 comes only from this line's place in the sequence, not from the
			// argument.
			containerHeader[ClientSettings.UnregisterIcon(0xA6)] = 40;
			containerHeader[ClientSettings.UnregisterIcon(0x7A84)] = 41;
			containerHeader[ClientSettings.UnregisterIcon(0x7A87)] = 42;
			containerHeader[ClientSettings.UnregisterIcon(0x7A8A)] = 43;
			containerHeader[ClientSettings.UnregisterIcon(0x7A8D)] = 44;
			containerHeader[ClientSettings.UnregisterIcon(0x7A90)] = 45;
			containerHeader[ClientSettings.UnregisterIcon(0x7A93)] = 46;
			containerHeader[ClientSettings.UnregisterIcon(0x7A96)] = 47;
			containerHeader[ClientSettings.UnregisterIcon(0x7A99)] = 48;
			containerHeader[ClientSettings.UnregisterIcon(0x7A9C)] = 49;
			containerHeader[ClientSettings.UnregisterIcon(0x7A9F)] = 50;
			containerHeader[ClientSettings.UnregisterIcon(0x7AA2)] = 51;
			containerHeader[ClientSettings.UnregisterIcon(0x7AA5)] = 52;
			containerHeader[ClientSettings.UnregisterIcon(0x7AA8)] = 53;
			// The same holds here: the small argument still receives index 54 purely by position.
			containerHeader[ClientSettings.UnregisterIcon(0xA3)] = 54;
			containerHeader[ClientSettings.UnregisterIcon(0x7AAB)] = 55;
			containerHeader[ClientSettings.UnregisterIcon(0x7AAE)] = 56;
			containerHeader[ClientSettings.UnregisterIcon(0x7AB1)] = 57;
			containerHeader[ClientSettings.UnregisterIcon(0x7AB4)] = 58;
			containerHeader[ClientSettings.UnregisterIcon(0x7AB7)] = 59;
			containerHeader[ClientSettings.UnregisterIcon(0x7ACE)] = 60;
			containerHeader[ClientSettings.UnregisterIcon(0x7AE1)] = 61;
			containerHeader[ClientSettings.UnregisterIcon(0x7AFA)] = 62;
			containerHeader[ClientSettings.UnregisterIcon(0x7B11)] = 63;
			containerHeader[ClientSettings.UnregisterIcon(0x7DE5)] = 64;
			containerHeader[ClientSettings.UnregisterIcon(0x7B39)] = 65;
			containerHeader[ClientSettings.UnregisterIcon(0x7B3C)] = 66;
			containerHeader[ClientSettings.UnregisterIcon(0x7B3F)] = 67;
			containerHeader[ClientSettings.UnregisterIcon(0x7B42)] = 68;
			containerHeader[ClientSettings.UnregisterIcon(0x7B45)] = 69;
			containerHeader[ClientSettings.UnregisterIcon(0x7B48)] = 70;
			containerHeader[ClientSettings.UnregisterIcon(0x7B4B)] = 71;
			containerHeader[ClientSettings.UnregisterIcon(0x7B4E)] = 72;
			containerHeader[ClientSettings.UnregisterIcon(0x7B51)] = 73;
			containerHeader[ClientSettings.UnregisterIcon(0x7B54)] = 74;
			containerHeader[ClientSettings.UnregisterIcon(0x7B57)] = 75;
			containerHeader[ClientSettings.UnregisterIcon(0x7B5A)] = 76;
			containerHeader[ClientSettings.UnregisterIcon(0x7B5D)] = 77;
			containerHeader[ClientSettings.UnregisterIcon(0x7B60)] = 78;
			containerHeader[ClientSettings.UnregisterIcon(0x7B63)] = 79;
			containerHeader[ClientSettings.UnregisterIcon(0x7B66)] = 80;
			containerHeader[ClientSettings.UnregisterIcon(0x7B69)] = 81;
			containerHeader[ClientSettings.UnregisterIcon(0x7B6C)] = 82;
			containerHeader[ClientSettings.UnregisterIcon(0x7B6F)] = 83;
			containerHeader[ClientSettings.UnregisterIcon(0x7B72)] = 84;
			containerHeader[ClientSettings.UnregisterIcon(0x7B75)] = 85;
			containerHeader[ClientSettings.UnregisterIcon(0x7B78)] = 86;
			containerHeader[ClientSettings.UnregisterIcon(0x7B7B)] = 87;
			containerHeader[ClientSettings.UnregisterIcon(0x7B7E)] = 88;
			containerHeader[ClientSettings.UnregisterIcon(0x7B81)] = 89;
			containerHeader[ClientSettings.UnregisterIcon(0x7B84)] = 90;
			containerHeader[ClientSettings.UnregisterIcon(0x7B87)] = 91;
			containerHeader[ClientSettings.UnregisterIcon(0x7B9A)] = 92;
			containerHeader[ClientSettings.UnregisterIcon(0x7BA1)] = 93;
			containerHeader[ClientSettings.UnregisterIcon(0x7BB6)] = 94;
			// 0x7D29 is passed here and again for indexes 97, 109, 111, 112, 117 and 125. If
			// UnregisterIcon returns the same string each time, the indexer overwrites the stored
			// value at every repeat instead of throwing as Add would. After the method ends, that
			// key maps to 125, and 95, 97, 109, 111, 112 and 117 cannot be reached through it.
			containerHeader[ClientSettings.UnregisterIcon(0x7D29)] = 95;
			// Between the repeats, other arguments still get their own index. Unless its string
			// matches another key, the key for 0x947F keeps 96 regardless of the overwriting
			// around it.
			containerHeader[ClientSettings.UnregisterIcon(0x947F)] = 96;
			// Second use of 0x7D29: at this point its key moves from 95 to 97.
			containerHeader[ClientSettings.UnregisterIcon(0x7D29)] = 97;
			containerHeader[ClientSettings.UnregisterIcon(0x7D36)] = 98;
			containerHeader[ClientSettings.UnregisterIcon(0x7C12)] = 99;
			containerHeader[ClientSettings.UnregisterIcon(0x7D53)] = 100;
			containerHeader[ClientSettings.UnregisterIcon(0x7DA4)] = 101;
			containerHeader[ClientSettings.UnregisterIcon(0x7CD9)] = 102;
			containerHeader[ClientSettings.UnregisterIcon(0x7CE6)] = 103;
			containerHeader[ClientSettings.UnregisterIcon(0x7DFB)] = 104;
			containerHeader[ClientSettings.UnregisterIcon(0x7DB5)] = 105;
			containerHeader[ClientSettings.UnregisterIcon(0x81FB)] = 106;
			containerHeader[ClientSettings.UnregisterIcon(0x7C8A)] = 107;
			containerHeader[ClientSettings.UnregisterIcon(0x7EE3)] = 108;
			// Third use of 0x7D29: the key moves from 97 to 109, and the two lines after it move
			// it again to 111 and 112.
			containerHeader[ClientSettings.UnregisterIcon(0x7D29)] = 109;
			containerHeader[ClientSettings.UnregisterIcon(0x826C)] = 110;
			containerHeader[ClientSettings.UnregisterIcon(0x7D29)] = 111;
			containerHeader[ClientSettings.UnregisterIcon(0x7D29)] = 112;
			containerHeader[ClientSettings.UnregisterIcon(0x7B26)] = 113;
			containerHeader[ClientSettings.UnregisterIcon(0x7937)] = 114;
			containerHeader[ClientSettings.UnregisterIcon(0x7C56)] = 115;
			containerHeader[ClientSettings.UnregisterIcon(0x7D6C)] = 116;
			// Another repeat of 0x7D29, setting 117. This is still not the value that lasts,
			// because one more write follows.
			containerHeader[ClientSettings.UnregisterIcon(0x7D29)] = 117;
			containerHeader[ClientSettings.UnregisterIcon(0x7CCC)] = 118;
			containerHeader[ClientSettings.UnregisterIcon(0x7EA0)] = 119;
			containerHeader[ClientSettings.UnregisterIcon(0x7E10)] = 120;
			containerHeader[ClientSettings.UnregisterIcon(0x7F7C)] = 121;
			containerHeader[ClientSettings.UnregisterIcon(0x83CC)] = 122;
			containerHeader[ClientSettings.UnregisterIcon(0x7CA5)] = 123;
			containerHeader[ClientSettings.UnregisterIcon(0x7F31)] = 124;
			// Last write for the 0x7D29 key, so 125 is the value a lookup finally returns for it.
			containerHeader[ClientSettings.UnregisterIcon(0x7D29)] = 125;
			containerHeader[ClientSettings.UnregisterIcon(0x843D)] = 126;
			containerHeader[ClientSettings.UnregisterIcon(0x8259)] = 127;
			containerHeader[ClientSettings.UnregisterIcon(0x7BCB)] = 128;
			containerHeader[ClientSettings.UnregisterIcon(0x7BE0)] = 129;
			containerHeader[ClientSettings.UnregisterIcon(0x7BE9)] = 130;
			containerHeader[ClientSettings.UnregisterIcon(0x7C2E)] = 131;
			containerHeader[ClientSettings.UnregisterIcon(0x7C0B)] = 132;
			containerHeader[ClientSettings.UnregisterIcon(0x7FE5)] = 133;
			containerHeader[ClientSettings.UnregisterIcon(0x7C1F)] = 134;
			containerHeader[ClientSettings.UnregisterIcon(0x7E46)] = 135;
			containerHeader[ClientSettings.UnregisterIcon(0x8095)] = 136;
			containerHeader[ClientSettings.UnregisterIcon(0x7EB2)] = 137;
			containerHeader[ClientSettings.UnregisterIcon(0x7C6F)] = 138;
			containerHeader[ClientSettings.UnregisterIcon(0x7F62)] = 139;
			// 0x7999 was already used for index 13. Under the same overwrite rule, the key from
			// that call ends at 140, so 13 is no longer returned for it.
			containerHeader[ClientSettings.UnregisterIcon(0x7999)] = 140;
			containerHeader[ClientSettings.UnregisterIcon(0x8042)] = 141;
			containerHeader[ClientSettings.UnregisterIcon(0x7E1B)] = 142;
			containerHeader[ClientSettings.UnregisterIcon(0x7FF8)] = 143;
			containerHeader[ClientSettings.UnregisterIcon(0x7FA5)] = 144;
			containerHeader[ClientSettings.UnregisterIcon(0x802B)] = 145;
			containerHeader[ClientSettings.UnregisterIcon(0x807A)] = 146;
			containerHeader[ClientSettings.UnregisterIcon(0x7DF0)] = 147;
			containerHeader[ClientSettings.UnregisterIcon(0x7F77)] = 148;
			containerHeader[ClientSettings.UnregisterIcon(0x7D16)] = 149;
			containerHeader[ClientSettings.UnregisterIcon(0x7CF9)] = 150;
			containerHeader[ClientSettings.UnregisterIcon(0x7E60)] = 151;
			containerHeader[ClientSettings.UnregisterIcon(0x7F4B)] = 152;
			containerHeader[ClientSettings.UnregisterIcon(0x7EE8)] = 153;
			containerHeader[ClientSettings.UnregisterIcon(0x7D87)] = 154;
			containerHeader[ClientSettings.UnregisterIcon(0x7FC3)] = 155;
			containerHeader[ClientSettings.UnregisterIcon(0x7F96)] = 156;
			containerHeader[ClientSettings.UnregisterIcon(0x8010)] = 157;
			containerHeader[ClientSettings.UnregisterIcon(0x7DCC)] = 158;
			containerHeader[ClientSettings.UnregisterIcon(0x80DF)] = 159;
			containerHeader[ClientSettings.UnregisterIcon(0x80A8)] = 160;
			containerHeader[ClientSettings.UnregisterIcon(0x80B5)] = 161;
			containerHeader[ClientSettings.UnregisterIcon(0x80F7)] = 162;
			containerHeader[ClientSettings.UnregisterIcon(0x80CC)] = 163;
			containerHeader[ClientSettings.UnregisterIcon(0x80EC)] = 164;
			containerHeader[ClientSettings.UnregisterIcon(0x7EAD)] = 165;
			containerHeader[ClientSettings.UnregisterIcon(0x8104)] = 166;
			containerHeader[ClientSettings.UnregisterIcon(0x814C)] = 167;
			containerHeader[ClientSettings.UnregisterIcon(0x8115)] = 168;
			containerHeader[ClientSettings.UnregisterIcon(0x8122)] = 169;
			containerHeader[ClientSettings.UnregisterIcon(0x8139)] = 170;
			containerHeader[ClientSettings.UnregisterIcon(0x8190)] = 171;
			containerHeader[ClientSettings.UnregisterIcon(0x8159)] = 172;
			containerHeader[ClientSettings.UnregisterIcon(0x8166)] = 173;
			containerHeader[ClientSettings.UnregisterIcon(0x817D)] = 174;
			containerHeader[ClientSettings.UnregisterIcon(0x7F8F)] = 175;
			containerHeader[ClientSettings.UnregisterIcon(0x819D)] = 176;
			containerHeader[ClientSettings.UnregisterIcon(0x81E1)] = 177;
			containerHeader[ClientSettings.UnregisterIcon(0x81AA)] = 178;
			containerHeader[ClientSettings.UnregisterIcon(0x81B7)] = 179;
			containerHeader[ClientSettings.UnregisterIcon(0x81EE)] = 180;
			containerHeader[ClientSettings.UnregisterIcon(0x81CE)] = 181;
			containerHeader[ClientSettings.UnregisterIcon(0x8069)] = 182;
			containerHeader[ClientSettings.UnregisterIcon(0x7ED6)] = 183;
			containerHeader[ClientSettings.UnregisterIcon(0x823F)] = 184;
			containerHeader[ClientSettings.UnregisterIcon(0x8208)] = 185;
			containerHeader[ClientSettings.UnregisterIcon(0x8215)] = 186;
			containerHeader[ClientSettings.UnregisterIcon(0x822C)] = 187;
			containerHeader[ClientSettings.UnregisterIcon(0x824C)] = 188;
			containerHeader[ClientSettings.UnregisterIcon(0x7FB8)] = 189;
			containerHeader[ClientSettings.UnregisterIcon(0x7F36)] = 190;
			containerHeader[ClientSettings.UnregisterIcon(0x82B0)] = 191;
			containerHeader[ClientSettings.UnregisterIcon(0x8279)] = 192;
			containerHeader[ClientSettings.UnregisterIcon(0x8286)] = 193;
			containerHeader[ClientSettings.UnregisterIcon(0x82C8)] = 194;
			containerHeader[ClientSettings.UnregisterIcon(0x829D)] = 195;
			containerHeader[ClientSettings.UnregisterIcon(0x82BD)] = 196;
			containerHeader[ClientSettings.UnregisterIcon(0x7F01)] = 197;
			containerHeader[ClientSettings.UnregisterIcon(0x82D5)] = 198;
			containerHeader[ClientSettings.UnregisterIcon(0x831D)] = 199;
			containerHeader[ClientSettings.UnregisterIcon(0x82E6)] = 200;
			containerHeader[ClientSettings.UnregisterIcon(0x82F3)] = 201;
			containerHeader[ClientSettings.UnregisterIcon(0x830A)] = 202;
			containerHeader[ClientSettings.UnregisterIcon(0x8361)] = 203;
			containerHeader[ClientSettings.UnregisterIcon(0x832A)] = 204;
			containerHeader[ClientSettings.UnregisterIcon(0x8337)] = 205;
			containerHeader[ClientSettings.UnregisterIcon(0x834E)] = 206;
			containerHeader[ClientSettings.UnregisterIcon(0x8062)] = 207;
			containerHeader[ClientSettings.UnregisterIcon(0x836E)] = 208;
			containerHeader[ClientSettings.UnregisterIcon(0x83B2)] = 209;
			containerHeader[ClientSettings.UnregisterIcon(0x837B)] = 210;
			containerHeader[ClientSettings.UnregisterIcon(0x8388)] = 211;
			containerHeader[ClientSettings.UnregisterIcon(0x83BF)] = 212;
			containerHeader[ClientSettings.UnregisterIcon(0x839F)] = 213;
			containerHeader[ClientSettings.UnregisterIcon(0x7FD8)] = 214;
			containerHeader[ClientSettings.UnregisterIcon(0x7F24)] = 215;
			containerHeader[ClientSettings.UnregisterIcon(0x8410)] = 216;
			containerHeader[ClientSettings.UnregisterIcon(0x83D9)] = 217;
			containerHeader[ClientSettings.UnregisterIcon(0x83E6)] = 218;
			containerHeader[ClientSettings.UnregisterIcon(0x83FD)] = 219;
			containerHeader[ClientSettings.UnregisterIcon(0x841D)] = 220;
			containerHeader[ClientSettings.UnregisterIcon(0x8005)] = 221;
			// Final entry, at index 222. If each repeated argument yields the same string, the 223
			// writes leave at most 216 distinct keys while the values still reach 222. So Count
			// cannot be taken as one more than the highest value, and some integers in the range
			// have no key.
			containerHeader[ClientSettings.UnregisterIcon(0x842A)] = 222;
		}
	}
}
