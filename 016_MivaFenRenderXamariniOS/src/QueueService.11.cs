/*
 * Builds a shared lookup table that maps strings to the whole numbers 0 through 222. Each string
 * is whatever SymbolLoader.DisableDevice returns for a fixed integer constant. InsertIcon creates
 * a new Dictionary, stores it in the static field messageInstance, and then fills it with one
 * indexer assignment per line, so the numbers follow the order of the lines. The table exists only
 * after InsertIcon has run, and each call rebuilds it from scratch. Because every entry goes
 * through the indexer, a string that comes up more than once keeps the number from its last line
 * instead of causing an exception.
 */
namespace MivaFen.Render.Xamarin.iOS
{
    using System.Collections.Generic;
    using MivaFen;
    using MivaFen.VectorGraphics;
    internal partial class QueueService : PaneService
    {
        /// <summary>
        /// Shared by every QueueService instance. It stays null until InsertIcon runs, and each
        /// later call replaces the whole table rather than clearing it. Keys are compared with the
        /// default string comparer, so a lookup must match the stored string exactly, including
        /// case.
        /// </summary>
        static Dictionary<string, int> messageInstance;
        /// <summary>
        /// Takes no input and returns nothing; its only effect is the table it leaves in
        /// messageInstance. The field is assigned before the first entry is added, so
        /// messageInstance already points at the table while it is still being filled.
        /// </summary>
        static void InsertIcon()
        {
            // A fresh empty Dictionary replaces any earlier one, so entries from a previous call
            // are never merged with these. Code that kept a reference to the old table still holds
            // the old object.
            messageInstance = new Dictionary<string, int>();
            // Each line passes a constant to SymbolLoader.DisableDevice and uses the returned
            // string as a key. The number on the right is the line's position in the sequence,
            // starting at 0 here. If DisableDevice returned null, the Dictionary indexer would
            // throw ArgumentNullException, and the lines after it would never run, leaving
            // messageInstance only partly filled.
            messageInstance[SymbolLoader.DisableDevice(0x78CA)] = 0;
            messageInstance[SymbolLoader.DisableDevice(0x78D5)] = 1;
            messageInstance[SymbolLoader.DisableDevice(0x78E2)] = 2;
            messageInstance[SymbolLoader.DisableDevice(0x78F3)] = 3;
            messageInstance[SymbolLoader.DisableDevice(0x7908)] = 4;
            messageInstance[SymbolLoader.DisableDevice(0x7915)] = 5;
            messageInstance[SymbolLoader.DisableDevice(0x7924)] = 6;
            messageInstance[SymbolLoader.DisableDevice(0x7C3F)] = 7;
            messageInstance[SymbolLoader.DisableDevice(0x794C)] = 8;
            messageInstance[SymbolLoader.DisableDevice(0x795F)] = 9;
            messageInstance[SymbolLoader.DisableDevice(0x7974)] = 10;
            messageInstance[SymbolLoader.DisableDevice(0x7985)] = 11;
            messageInstance[SymbolLoader.DisableDevice(0x798E)] = 12;
            messageInstance[SymbolLoader.DisableDevice(0x7999)] = 13;
            messageInstance[SymbolLoader.DisableDevice(0x79A6)] = 14;
            messageInstance[SymbolLoader.DisableDevice(0x79B3)] = 15;
            messageInstance[SymbolLoader.DisableDevice(0x79BE)] = 16;
            messageInstance[SymbolLoader.DisableDevice(0x79C7)] = 17;
            messageInstance[SymbolLoader.DisableDevice(0x79CE)] = 18;
            messageInstance[SymbolLoader.DisableDevice(0x79D5)] = 19;
            messageInstance[SymbolLoader.DisableDevice(0x79E0)] = 20;
            messageInstance[SymbolLoader.DisableDevice(0x79E9)] = 21;
            messageInstance[SymbolLoader.DisableDevice(0x79F2)] = 22;
            messageInstance[SymbolLoader.DisableDevice(0x79F9)] = 23;
            messageInstance[SymbolLoader.DisableDevice(0x7A04)] = 24;
            messageInstance[SymbolLoader.DisableDevice(0x7A0F)] = 25;
            messageInstance[SymbolLoader.DisableDevice(0x7A18)] = 26;
            messageInstance[SymbolLoader.DisableDevice(0x7A23)] = 27;
            messageInstance[SymbolLoader.DisableDevice(0x7A36)] = 28;
            messageInstance[SymbolLoader.DisableDevice(0x7A3F)] = 29;
            messageInstance[SymbolLoader.DisableDevice(0x7A4A)] = 30;
            messageInstance[SymbolLoader.DisableDevice(0x7A59)] = 31;
            messageInstance[SymbolLoader.DisableDevice(0x7A6A)] = 32;
            messageInstance[SymbolLoader.DisableDevice(0x7A6F)] = 33;
            messageInstance[SymbolLoader.DisableDevice(0x7A72)] = 34;
            messageInstance[SymbolLoader.DisableDevice(0x7A75)] = 35;
            messageInstance[SymbolLoader.DisableDevice(0x7A78)] = 36;
            messageInstance[SymbolLoader.DisableDevice(0x7A7B)] = 37;
            messageInstance[SymbolLoader.DisableDevice(0x7A7E)] = 38;
            messageInstance[SymbolLoader.DisableDevice(0x7A81)] = 39;
            messageInstance[SymbolLoader.DisableDevice(0xA6)] = 40;
            messageInstance[SymbolLoader.DisableDevice(0x7A84)] = 41;
            messageInstance[SymbolLoader.DisableDevice(0x7A87)] = 42;
            messageInstance[SymbolLoader.DisableDevice(0x7A8A)] = 43;
            messageInstance[SymbolLoader.DisableDevice(0x7A8D)] = 44;
            messageInstance[SymbolLoader.DisableDevice(0x7A90)] = 45;
            messageInstance[SymbolLoader.DisableDevice(0x7A93)] = 46;
            messageInstance[SymbolLoader.DisableDevice(0x7A96)] = 47;
            messageInstance[SymbolLoader.DisableDevice(0x7A99)] = 48;
            messageInstance[SymbolLoader.DisableDevice(0x7A9C)] = 49;
            messageInstance[SymbolLoader.DisableDevice(0x7A9F)] = 50;
            messageInstance[SymbolLoader.DisableDevice(0x7AA2)] = 51;
            messageInstance[SymbolLoader.DisableDevice(0x7AA5)] = 52;
            messageInstance[SymbolLoader.DisableDevice(0x7AA8)] = 53;
            messageInstance[SymbolLoader.DisableDevice(0xA3)] = 54;
            messageInstance[SymbolLoader.DisableDevice(0x7AAB)] = 55;
            messageInstance[SymbolLoader.DisableDevice(0x7AAE)] = 56;
            messageInstance[SymbolLoader.DisableDevice(0x7AB1)] = 57;
            messageInstance[SymbolLoader.DisableDevice(0x7AB4)] = 58;
            messageInstance[SymbolLoader.DisableDevice(0x7AB7)] = 59;
            messageInstance[SymbolLoader.DisableDevice(0x7ACE)] = 60;
            messageInstance[SymbolLoader.DisableDevice(0x7AE1)] = 61;
            messageInstance[SymbolLoader.DisableDevice(0x7AFA)] = 62;
            messageInstance[SymbolLoader.DisableDevice(0x7B11)] = 63;
            messageInstance[SymbolLoader.DisableDevice(0x7DE5)] = 64;
            messageInstance[SymbolLoader.DisableDevice(0x7B39)] = 65;
            messageInstance[SymbolLoader.DisableDevice(0x7B3C)] = 66;
            messageInstance[SymbolLoader.DisableDevice(0x7B3F)] = 67;
            messageInstance[SymbolLoader.DisableDevice(0x7B42)] = 68;
            messageInstance[SymbolLoader.DisableDevice(0x7B45)] = 69;
            messageInstance[SymbolLoader.DisableDevice(0x7B48)] = 70;
            messageInstance[SymbolLoader.DisableDevice(0x7B4B)] = 71;
            messageInstance[SymbolLoader.DisableDevice(0x7B4E)] = 72;
            messageInstance[SymbolLoader.DisableDevice(0x7B51)] = 73;
            messageInstance[SymbolLoader.DisableDevice(0x7B54)] = 74;
            messageInstance[SymbolLoader.DisableDevice(0x7B57)] = 75;
            messageInstance[SymbolLoader.DisableDevice(0x7B5A)] = 76;
            messageInstance[SymbolLoader.DisableDevice(0x7B5D)] = 77;
            messageInstance[SymbolLoader.DisableDevice(0x7B60)] = 78;
            messageInstance[SymbolLoader.DisableDevice(0x7B63)] = 79;
            messageInstance[SymbolLoader.DisableDevice(0x7B66)] = 80;
            messageInstance[SymbolLoader.DisableDevice(0x7B69)] = 81;
            messageInstance[SymbolLoader.DisableDevice(0x7B6C)] = 82;
            messageInstance[SymbolLoader.DisableDevice(0x7B6F)] = 83;
            messageInstance[SymbolLoader.DisableDevice(0x7B72)] = 84;
            messageInstance[SymbolLoader.DisableDevice(0x7B75)] = 85;
            messageInstance[SymbolLoader.DisableDevice(0x7B78)] = 86;
            messageInstance[SymbolLoader.DisableDevice(0x7B7B)] = 87;
            messageInstance[SymbolLoader.DisableDevice(0x7B7E)] = 88;
            messageInstance[SymbolLoader.DisableDevice(0x7B81)] = 89;
            messageInstance[SymbolLoader.DisableDevice(0x7B84)] = 90;
            messageInstance[SymbolLoader.DisableDevice(0x7B87)] = 91;
            messageInstance[SymbolLoader.DisableDevice(0x7B9A)] = 92;
            messageInstance[SymbolLoader.DisableDevice(0x7BA1)] = 93;
            messageInstance[SymbolLoader.DisableDevice(0x7BB6)] = 94;
            // The argument 0x7D29 first appears here with 95 and comes back with 97, 109, 111,
            // 112, 117 and 125. If DisableDevice returns equal strings for equal arguments, these
            // lines all write the same key. The indexer overwrites an existing key instead of
            // throwing as Add would, so that key goes from 95 to 97 and so on, ending at 125.
            messageInstance[SymbolLoader.DisableDevice(0x7D29)] = 95;
            messageInstance[SymbolLoader.DisableDevice(0x947F)] = 96;
            // This is the second use of 0x7D29. Under the overwrite rule above, the 97 stored here
            // is replaced again at value 109.
            messageInstance[SymbolLoader.DisableDevice(0x7D29)] = 97;
            messageInstance[SymbolLoader.DisableDevice(0x7D36)] = 98;
            messageInstance[SymbolLoader.DisableDevice(0x7C12)] = 99;
            messageInstance[SymbolLoader.DisableDevice(0x7D53)] = 100;
            messageInstance[SymbolLoader.DisableDevice(0x7DA4)] = 101;
            messageInstance[SymbolLoader.DisableDevice(0x7CD9)] = 102;
            messageInstance[SymbolLoader.DisableDevice(0x7CE6)] = 103;
            messageInstance[SymbolLoader.DisableDevice(0x7DFB)] = 104;
            messageInstance[SymbolLoader.DisableDevice(0x7DB5)] = 105;
            messageInstance[SymbolLoader.DisableDevice(0x81FB)] = 106;
            messageInstance[SymbolLoader.DisableDevice(0x7C8A)] = 107;
            messageInstance[SymbolLoader.DisableDevice(0x7EE3)] = 108;
            // This is the third use of 0x7D29, replacing 97 with 109. The same key is written
            // again at 111 and 112 two lines below.
            messageInstance[SymbolLoader.DisableDevice(0x7D29)] = 109;
            messageInstance[SymbolLoader.DisableDevice(0x826C)] = 110;
            // This line and the next both pass 0x7D29. The 111 written here is overwritten by 112
            // on the very next line.
            messageInstance[SymbolLoader.DisableDevice(0x7D29)] = 111;
            messageInstance[SymbolLoader.DisableDevice(0x7D29)] = 112;
            messageInstance[SymbolLoader.DisableDevice(0x7B26)] = 113;
            messageInstance[SymbolLoader.DisableDevice(0x7937)] = 114;
            messageInstance[SymbolLoader.DisableDevice(0x7C56)] = 115;
            messageInstance[SymbolLoader.DisableDevice(0x7D6C)] = 116;
            // This is the sixth use of 0x7D29, so the key now holds 117 until the final
            // reassignment further down.
            messageInstance[SymbolLoader.DisableDevice(0x7D29)] = 117;
            messageInstance[SymbolLoader.DisableDevice(0x7CCC)] = 118;
            messageInstance[SymbolLoader.DisableDevice(0x7EA0)] = 119;
            messageInstance[SymbolLoader.DisableDevice(0x7E10)] = 120;
            messageInstance[SymbolLoader.DisableDevice(0x7F7C)] = 121;
            messageInstance[SymbolLoader.DisableDevice(0x83CC)] = 122;
            messageInstance[SymbolLoader.DisableDevice(0x7CA5)] = 123;
            messageInstance[SymbolLoader.DisableDevice(0x7F31)] = 124;
            // This is the last line that passes 0x7D29. Given the same string each time, 125 is
            // the value a later lookup of that key finds after InsertIcon returns.
            messageInstance[SymbolLoader.DisableDevice(0x7D29)] = 125;
            messageInstance[SymbolLoader.DisableDevice(0x843D)] = 126;
            messageInstance[SymbolLoader.DisableDevice(0x8259)] = 127;
            messageInstance[SymbolLoader.DisableDevice(0x7BCB)] = 128;
            messageInstance[SymbolLoader.DisableDevice(0x7BE0)] = 129;
            messageInstance[SymbolLoader.DisableDevice(0x7BE9)] = 130;
            messageInstance[SymbolLoader.DisableDevice(0x7C2E)] = 131;
            messageInstance[SymbolLoader.DisableDevice(0x7C0B)] = 132;
            messageInstance[SymbolLoader.DisableDevice(0x7FE5)] = 133;
            messageInstance[SymbolLoader.DisableDevice(0x7C1F)] = 134;
            messageInstance[SymbolLoader.DisableDevice(0x7E46)] = 135;
            messageInstance[SymbolLoader.DisableDevice(0x8095)] = 136;
            messageInstance[SymbolLoader.DisableDevice(0x7EB2)] = 137;
            messageInstance[SymbolLoader.DisableDevice(0x7C6F)] = 138;
            messageInstance[SymbolLoader.DisableDevice(0x7F62)] = 139;
            messageInstance[SymbolLoader.DisableDevice(0x8057)] = 140;
            messageInstance[SymbolLoader.DisableDevice(0x8042)] = 141;
            messageInstance[SymbolLoader.DisableDevice(0x7E1B)] = 142;
            messageInstance[SymbolLoader.DisableDevice(0x7FF8)] = 143;
            messageInstance[SymbolLoader.DisableDevice(0x7FA5)] = 144;
            messageInstance[SymbolLoader.DisableDevice(0x802B)] = 145;
            messageInstance[SymbolLoader.DisableDevice(0x807A)] = 146;
            messageInstance[SymbolLoader.DisableDevice(0x7DF0)] = 147;
            messageInstance[SymbolLoader.DisableDevice(0x7F77)] = 148;
            messageInstance[SymbolLoader.DisableDevice(0x7D16)] = 149;
            messageInstance[SymbolLoader.DisableDevice(0x7CF9)] = 150;
            messageInstance[SymbolLoader.DisableDevice(0x7E60)] = 151;
            messageInstance[SymbolLoader.DisableDevice(0x7F4B)] = 152;
            messageInstance[SymbolLoader.DisableDevice(0x7EE8)] = 153;
            messageInstance[SymbolLoader.DisableDevice(0x7D87)] = 154;
            messageInstance[SymbolLoader.DisableDevice(0x7FC3)] = 155;
            messageInstance[SymbolLoader.DisableDevice(0x7F96)] = 156;
            messageInstance[SymbolLoader.DisableDevice(0x8010)] = 157;
            messageInstance[SymbolLoader.DisableDevice(0x7DCC)] = 158;
            messageInstance[SymbolLoader.DisableDevice(0x80DF)] = 159;
            messageInstance[SymbolLoader.DisableDevice(0x80A8)] = 160;
            messageInstance[SymbolLoader.DisableDevice(0x80B5)] = 161;
            messageInstance[SymbolLoader.DisableDevice(0x80F7)] = 162;
            messageInstance[SymbolLoader.DisableDevice(0x80CC)] = 163;
            messageInstance[SymbolLoader.DisableDevice(0x80EC)] = 164;
            messageInstance[SymbolLoader.DisableDevice(0x7EAD)] = 165;
            messageInstance[SymbolLoader.DisableDevice(0x8104)] = 166;
            messageInstance[SymbolLoader.DisableDevice(0x814C)] = 167;
            messageInstance[SymbolLoader.DisableDevice(0x8115)] = 168;
            messageInstance[SymbolLoader.DisableDevice(0x8122)] = 169;
            messageInstance[SymbolLoader.DisableDevice(0x8139)] = 170;
            messageInstance[SymbolLoader.DisableDevice(0x8190)] = 171;
            messageInstance[SymbolLoader.DisableDevice(0x8159)] = 172;
            messageInstance[SymbolLoader.DisableDevice(0x8166)] = 173;
            messageInstance[SymbolLoader.DisableDevice(0x817D)] = 174;
            messageInstance[SymbolLoader.DisableDevice(0x7F8F)] = 175;
            messageInstance[SymbolLoader.DisableDevice(0x819D)] = 176;
            messageInstance[SymbolLoader.DisableDevice(0x81E1)] = 177;
            messageInstance[SymbolLoader.DisableDevice(0x81AA)] = 178;
            messageInstance[SymbolLoader.DisableDevice(0x81B7)] = 179;
            messageInstance[SymbolLoader.DisableDevice(0x81EE)] = 180;
            messageInstance[SymbolLoader.DisableDevice(0x81CE)] = 181;
            messageInstance[SymbolLoader.DisableDevice(0x8069)] = 182;
            messageInstance[SymbolLoader.DisableDevice(0x7ED6)] = 183;
            messageInstance[SymbolLoader.DisableDevice(0x823F)] = 184;
            messageInstance[SymbolLoader.DisableDevice(0x8208)] = 185;
            messageInstance[SymbolLoader.DisableDevice(0x8215)] = 186;
            messageInstance[SymbolLoader.DisableDevice(0x822C)] = 187;
            messageInstance[SymbolLoader.DisableDevice(0x824C)] = 188;
            messageInstance[SymbolLoader.DisableDevice(0x7FB8)] = 189;
            messageInstance[SymbolLoader.DisableDevice(0x7F36)] = 190;
            messageInstance[SymbolLoader.DisableDevice(0x82B0)] = 191;
            messageInstance[SymbolLoader.DisableDevice(0x8279)] = 192;
            messageInstance[SymbolLoader.DisableDevice(0x8286)] = 193;
            messageInstance[SymbolLoader.DisableDevice(0x82C8)] = 194;
            messageInstance[SymbolLoader.DisableDevice(0x829D)] = 195;
            messageInstance[SymbolLoader.DisableDevice(0x82BD)] = 196;
            messageInstance[SymbolLoader.DisableDevice(0x7F01)] = 197;
            messageInstance[SymbolLoader.DisableDevice(0x82D5)] = 198;
            messageInstance[SymbolLoader.DisableDevice(0x831D)] = 199;
            messageInstance[SymbolLoader.DisableDevice(0x82E6)] = 200;
            messageInstance[SymbolLoader.DisableDevice(0x82F3)] = 201;
            messageInstance[SymbolLoader.DisableDevice(0x830A)] = 202;
            messageInstance[SymbolLoader.DisableDevice(0x8361)] = 203;
            messageInstance[SymbolLoader.DisableDevice(0x832A)] = 204;
            messageInstance[SymbolLoader.DisableDevice(0x8337)] = 205;
            messageInstance[SymbolLoader.DisableDevice(0x834E)] = 206;
            messageInstance[SymbolLoader.DisableDevice(0x8062)] = 207;
            messageInstance[SymbolLoader.DisableDevice(0x836E)] = 208;
            messageInstance[SymbolLoader.DisableDevice(0x83B2)] = 209;
            messageInstance[SymbolLoader.DisableDevice(0x837B)] = 210;
            messageInstance[SymbolLoader.DisableDevice(0x8388)] = 211;
            messageInstance[SymbolLoader.DisableDevice(0x83BF)] = 212;
            messageInstance[SymbolLoader.DisableDevice(0x839F)] = 213;
            messageInstance[SymbolLoader.DisableDevice(0x7FD8)] = 214;
            messageInstance[SymbolLoader.DisableDevice(0x7F24)] = 215;
            messageInstance[SymbolLoader.DisableDevice(0x8410)] = 216;
            messageInstance[SymbolLoader.DisableDevice(0x83D9)] = 217;
            messageInstance[SymbolLoader.DisableDevice(0x83E6)] = 218;
            messageInstance[SymbolLoader.DisableDevice(0x83FD)] = 219;
            messageInstance[SymbolLoader.DisableDevice(0x841D)] = 220;
            messageInstance[SymbolLoader.DisableDevice(0x8005)] = 221;
            // This is the final entry, so the stored values run from 0 to 222 across 223
            // assignments. An entry added after this one would continue the run at 223. Inserting
            // one in the middle while keeping each value equal to its position would mean
            // renumbering every later value.
            messageInstance[SymbolLoader.DisableDevice(0x842A)] = 222;
        }
    }
}
