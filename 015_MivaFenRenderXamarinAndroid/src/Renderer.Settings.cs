/*
 * Builds a lookup from string keys to small integer indices. DisposeDockingPane replaces the
 * static field urlInitialized with a fresh Dictionary<string, int> and fills it with 223
 * assignments. Each assignment pairs the string that GroupTable.IncreaseToolbox returns for a
 * fixed integer argument with an index that counts up from 0 to 222 in line order. Because entries
 * are written through the indexer, a key that comes back more than once keeps the index of its
 * last assignment. The map can therefore hold fewer than 223 entries, and some indices in that
 * range may end up with no key.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.Android
{
    internal partial class ControlDesigner : BitmapHelper
    {
        /// <summary>
        /// The method takes no arguments and returns nothing, so its only result is the map left in
        /// urlInitialized, and the field holds that map only after this method has run. Each call
        /// rebuilds the map from nothing. A second call gives the same contents as long as
        /// GroupTable.IncreaseToolbox returns the same strings for the same arguments.
        /// </summary>
        private static void DisposeDockingPane()
        {
            // A new dictionary is created instead of clearing the existing one, so entries from an
            // earlier call are dropped, and code that kept a reference to the earlier dictionary
            // still holds that old object. The default string comparer is used, so keys match by
            // exact, case-sensitive ordinal value. The field is assigned before any entry is
            // added, so it points at the partly filled dictionary while the lines below run.
            urlInitialized = new Dictionary<string, int>();
            // Every line below follows one pattern: the integer argument selects the key through
            // GroupTable.IncreaseToolbox, and the right-hand side is the index. The indexer adds a
            // missing key and silently overwrites an existing one, whereas Dictionary.Add would
            // throw ArgumentException on a repeat. A null key would make the indexer throw
            // ArgumentNullException, ending the method with only the earlier entries in the field.
            // Here the string returned for 4041 is stored under index 0.
            urlInitialized[GroupTable.IncreaseToolbox(4041)] = 0;
            urlInitialized[GroupTable.IncreaseToolbox(4052)] = 1;
            urlInitialized[GroupTable.IncreaseToolbox(4065)] = 2;
            urlInitialized[GroupTable.IncreaseToolbox(4082)] = 3;
            urlInitialized[GroupTable.IncreaseToolbox(4103)] = 4;
            urlInitialized[GroupTable.IncreaseToolbox(4116)] = 5;
            urlInitialized[GroupTable.IncreaseToolbox(4131)] = 6;
            // Indices follow line position, not argument size: 4926 sits between 4131 and 4171 yet
            // takes index 7. Moving a line changes which string maps to which index, so each pair
            // must stay where it is.
            urlInitialized[GroupTable.IncreaseToolbox(4926)] = 7;
            urlInitialized[GroupTable.IncreaseToolbox(4171)] = 8;
            urlInitialized[GroupTable.IncreaseToolbox(4190)] = 9;
            urlInitialized[GroupTable.IncreaseToolbox(4211)] = 10;
            urlInitialized[GroupTable.IncreaseToolbox(4228)] = 11;
            urlInitialized[GroupTable.IncreaseToolbox(4237)] = 12;
            urlInitialized[GroupTable.IncreaseToolbox(4248)] = 13;
            urlInitialized[GroupTable.IncreaseToolbox(4261)] = 14;
            urlInitialized[GroupTable.IncreaseToolbox(4274)] = 15;
            urlInitialized[GroupTable.IncreaseToolbox(4285)] = 16;
            urlInitialized[GroupTable.IncreaseToolbox(4294)] = 17;
            urlInitialized[GroupTable.IncreaseToolbox(4301)] = 18;
            urlInitialized[GroupTable.IncreaseToolbox(4308)] = 19;
            urlInitialized[GroupTable.IncreaseToolbox(4319)] = 20;
            urlInitialized[GroupTable.IncreaseToolbox(4328)] = 21;
            urlInitialized[GroupTable.IncreaseToolbox(4337)] = 22;
            urlInitialized[GroupTable.IncreaseToolbox(4344)] = 23;
            urlInitialized[GroupTable.IncreaseToolbox(4355)] = 24;
            urlInitialized[GroupTable.IncreaseToolbox(4366)] = 25;
            urlInitialized[GroupTable.IncreaseToolbox(4375)] = 26;
            urlInitialized[GroupTable.IncreaseToolbox(4386)] = 27;
            urlInitialized[GroupTable.IncreaseToolbox(4405)] = 28;
            urlInitialized[GroupTable.IncreaseToolbox(4414)] = 29;
            urlInitialized[GroupTable.IncreaseToolbox(4425)] = 30;
            urlInitialized[GroupTable.IncreaseToolbox(4440)] = 31;
            urlInitialized[GroupTable.IncreaseToolbox(4457)] = 32;
            urlInitialized[GroupTable.IncreaseToolbox(4462)] = 33;
            // From index 33 on, consecutive arguments rise by 3 (4462, 4465, 4468), while the
            // index still rises by exactly 1 per line. The argument cannot be worked out from the
            // index or the other way round, so each pair has to be kept as written.
            urlInitialized[GroupTable.IncreaseToolbox(4465)] = 34;
            urlInitialized[GroupTable.IncreaseToolbox(4468)] = 35;
            urlInitialized[GroupTable.IncreaseToolbox(4471)] = 36;
            urlInitialized[GroupTable.IncreaseToolbox(4474)] = 37;
            urlInitialized[GroupTable.IncreaseToolbox(4477)] = 38;
            urlInitialized[GroupTable.IncreaseToolbox(4480)] = 39;
            // The argument 166 breaks the rising run of arguments, but its index, 40, still
            // matches its line position like every other entry.
            urlInitialized[GroupTable.IncreaseToolbox(166)] = 40;
            urlInitialized[GroupTable.IncreaseToolbox(4483)] = 41;
            urlInitialized[GroupTable.IncreaseToolbox(4486)] = 42;
            urlInitialized[GroupTable.IncreaseToolbox(4489)] = 43;
            urlInitialized[GroupTable.IncreaseToolbox(4492)] = 44;
            urlInitialized[GroupTable.IncreaseToolbox(4495)] = 45;
            urlInitialized[GroupTable.IncreaseToolbox(4498)] = 46;
            urlInitialized[GroupTable.IncreaseToolbox(4501)] = 47;
            urlInitialized[GroupTable.IncreaseToolbox(4504)] = 48;
            urlInitialized[GroupTable.IncreaseToolbox(4507)] = 49;
            urlInitialized[GroupTable.IncreaseToolbox(4510)] = 50;
            urlInitialized[GroupTable.IncreaseToolbox(4513)] = 51;
            urlInitialized[GroupTable.IncreaseToolbox(4516)] = 52;
            urlInitialized[GroupTable.IncreaseToolbox(4519)] = 53;
            // As with 166 above, the small argument 163 changes nothing about indexing: it takes
            // index 54 because of where the line sits.
            urlInitialized[GroupTable.IncreaseToolbox(163)] = 54;
            urlInitialized[GroupTable.IncreaseToolbox(4522)] = 55;
            urlInitialized[GroupTable.IncreaseToolbox(4525)] = 56;
            urlInitialized[GroupTable.IncreaseToolbox(4528)] = 57;
            urlInitialized[GroupTable.IncreaseToolbox(4531)] = 58;
            urlInitialized[GroupTable.IncreaseToolbox(4534)] = 59;
            urlInitialized[GroupTable.IncreaseToolbox(4557)] = 60;
            urlInitialized[GroupTable.IncreaseToolbox(4576)] = 61;
            urlInitialized[GroupTable.IncreaseToolbox(4601)] = 62;
            urlInitialized[GroupTable.IncreaseToolbox(4624)] = 63;
            urlInitialized[GroupTable.IncreaseToolbox(5348)] = 64;
            urlInitialized[GroupTable.IncreaseToolbox(4664)] = 65;
            urlInitialized[GroupTable.IncreaseToolbox(4667)] = 66;
            urlInitialized[GroupTable.IncreaseToolbox(4670)] = 67;
            urlInitialized[GroupTable.IncreaseToolbox(4673)] = 68;
            urlInitialized[GroupTable.IncreaseToolbox(4676)] = 69;
            urlInitialized[GroupTable.IncreaseToolbox(4679)] = 70;
            urlInitialized[GroupTable.IncreaseToolbox(4682)] = 71;
            urlInitialized[GroupTable.IncreaseToolbox(4685)] = 72;
            urlInitialized[GroupTable.IncreaseToolbox(4688)] = 73;
            urlInitialized[GroupTable.IncreaseToolbox(4691)] = 74;
            urlInitialized[GroupTable.IncreaseToolbox(4694)] = 75;
            urlInitialized[GroupTable.IncreaseToolbox(4697)] = 76;
            urlInitialized[GroupTable.IncreaseToolbox(4700)] = 77;
            urlInitialized[GroupTable.IncreaseToolbox(4703)] = 78;
            urlInitialized[GroupTable.IncreaseToolbox(4706)] = 79;
            urlInitialized[GroupTable.IncreaseToolbox(4709)] = 80;
            urlInitialized[GroupTable.IncreaseToolbox(4712)] = 81;
            urlInitialized[GroupTable.IncreaseToolbox(4715)] = 82;
            urlInitialized[GroupTable.IncreaseToolbox(4718)] = 83;
            urlInitialized[GroupTable.IncreaseToolbox(4721)] = 84;
            urlInitialized[GroupTable.IncreaseToolbox(4724)] = 85;
            urlInitialized[GroupTable.IncreaseToolbox(4727)] = 86;
            urlInitialized[GroupTable.IncreaseToolbox(4730)] = 87;
            urlInitialized[GroupTable.IncreaseToolbox(4733)] = 88;
            urlInitialized[GroupTable.IncreaseToolbox(4736)] = 89;
            urlInitialized[GroupTable.IncreaseToolbox(4739)] = 90;
            urlInitialized[GroupTable.IncreaseToolbox(4742)] = 91;
            urlInitialized[GroupTable.IncreaseToolbox(4761)] = 92;
            urlInitialized[GroupTable.IncreaseToolbox(4768)] = 93;
            urlInitialized[GroupTable.IncreaseToolbox(4789)] = 94;
            // The argument 5160 first appears here with index 95 and recurs with indices 97, 109,
            // 111, 112, 117 and 125. If IncreaseToolbox returns the same string each time, each
            // later line overwrites the previous value. After the method ends, that string maps to
            // 125, and 95, 97, 109, 111, 112 and 117 are not stored under it.
            urlInitialized[GroupTable.IncreaseToolbox(5160)] = 95;
            urlInitialized[GroupTable.IncreaseToolbox(11149)] = 96;
            // Second write for argument 5160: if the key is equal, 97 replaces 95 and the entry
            // count does not grow.
            urlInitialized[GroupTable.IncreaseToolbox(5160)] = 97;
            urlInitialized[GroupTable.IncreaseToolbox(5173)] = 98;
            urlInitialized[GroupTable.IncreaseToolbox(4881)] = 99;
            urlInitialized[GroupTable.IncreaseToolbox(5202)] = 100;
            urlInitialized[GroupTable.IncreaseToolbox(5283)] = 101;
            urlInitialized[GroupTable.IncreaseToolbox(5080)] = 102;
            urlInitialized[GroupTable.IncreaseToolbox(5093)] = 103;
            urlInitialized[GroupTable.IncreaseToolbox(5370)] = 104;
            urlInitialized[GroupTable.IncreaseToolbox(5300)] = 105;
            urlInitialized[GroupTable.IncreaseToolbox(6394)] = 106;
            urlInitialized[GroupTable.IncreaseToolbox(5001)] = 107;
            urlInitialized[GroupTable.IncreaseToolbox(5602)] = 108;
            // Third write for argument 5160; index 109 lasts only until the writes with indices
            // 111, 112, 117 and 125 further down.
            urlInitialized[GroupTable.IncreaseToolbox(5160)] = 109;
            urlInitialized[GroupTable.IncreaseToolbox(6507)] = 110;
            urlInitialized[GroupTable.IncreaseToolbox(5160)] = 111;
            // Two writes for 5160 in a row: 112 replaces 111 at once, so under the same-string
            // case 111 is never what a lookup for that key returns.
            urlInitialized[GroupTable.IncreaseToolbox(5160)] = 112;
            urlInitialized[GroupTable.IncreaseToolbox(4645)] = 113;
            urlInitialized[GroupTable.IncreaseToolbox(4150)] = 114;
            urlInitialized[GroupTable.IncreaseToolbox(4949)] = 115;
            urlInitialized[GroupTable.IncreaseToolbox(5227)] = 116;
            // Sixth write for argument 5160, giving index 117, which is again replaced by the
            // final write with index 125.
            urlInitialized[GroupTable.IncreaseToolbox(5160)] = 117;
            urlInitialized[GroupTable.IncreaseToolbox(5067)] = 118;
            urlInitialized[GroupTable.IncreaseToolbox(5535)] = 119;
            urlInitialized[GroupTable.IncreaseToolbox(5391)] = 120;
            urlInitialized[GroupTable.IncreaseToolbox(5755)] = 121;
            urlInitialized[GroupTable.IncreaseToolbox(6859)] = 122;
            urlInitialized[GroupTable.IncreaseToolbox(5028)] = 123;
            urlInitialized[GroupTable.IncreaseToolbox(5680)] = 124;
            // Last write for argument 5160 in the method, so with equal keys, 125 is the index
            // that lookups for that string see once the method returns.
            urlInitialized[GroupTable.IncreaseToolbox(5160)] = 125;
            urlInitialized[GroupTable.IncreaseToolbox(6972)] = 126;
            urlInitialized[GroupTable.IncreaseToolbox(6488)] = 127;
            urlInitialized[GroupTable.IncreaseToolbox(4810)] = 128;
            urlInitialized[GroupTable.IncreaseToolbox(4831)] = 129;
            urlInitialized[GroupTable.IncreaseToolbox(4840)] = 130;
            urlInitialized[GroupTable.IncreaseToolbox(4909)] = 131;
            urlInitialized[GroupTable.IncreaseToolbox(4874)] = 132;
            urlInitialized[GroupTable.IncreaseToolbox(5860)] = 133;
            urlInitialized[GroupTable.IncreaseToolbox(4894)] = 134;
            urlInitialized[GroupTable.IncreaseToolbox(5445)] = 135;
            urlInitialized[GroupTable.IncreaseToolbox(6036)] = 136;
            urlInitialized[GroupTable.IncreaseToolbox(5553)] = 137;
            urlInitialized[GroupTable.IncreaseToolbox(4974)] = 138;
            urlInitialized[GroupTable.IncreaseToolbox(5729)] = 139;
            urlInitialized[GroupTable.IncreaseToolbox(5974)] = 140;
            urlInitialized[GroupTable.IncreaseToolbox(5953)] = 141;
            urlInitialized[GroupTable.IncreaseToolbox(5402)] = 142;
            urlInitialized[GroupTable.IncreaseToolbox(5879)] = 143;
            urlInitialized[GroupTable.IncreaseToolbox(5796)] = 144;
            urlInitialized[GroupTable.IncreaseToolbox(5930)] = 145;
            urlInitialized[GroupTable.IncreaseToolbox(6009)] = 146;
            urlInitialized[GroupTable.IncreaseToolbox(5359)] = 147;
            urlInitialized[GroupTable.IncreaseToolbox(5750)] = 148;
            urlInitialized[GroupTable.IncreaseToolbox(5141)] = 149;
            urlInitialized[GroupTable.IncreaseToolbox(5112)] = 150;
            urlInitialized[GroupTable.IncreaseToolbox(5471)] = 151;
            urlInitialized[GroupTable.IncreaseToolbox(5706)] = 152;
            urlInitialized[GroupTable.IncreaseToolbox(5607)] = 153;
            urlInitialized[GroupTable.IncreaseToolbox(5254)] = 154;
            urlInitialized[GroupTable.IncreaseToolbox(5826)] = 155;
            urlInitialized[GroupTable.IncreaseToolbox(5781)] = 156;
            urlInitialized[GroupTable.IncreaseToolbox(5903)] = 157;
            urlInitialized[GroupTable.IncreaseToolbox(5323)] = 158;
            urlInitialized[GroupTable.IncreaseToolbox(6110)] = 159;
            urlInitialized[GroupTable.IncreaseToolbox(6055)] = 160;
            urlInitialized[GroupTable.IncreaseToolbox(6068)] = 161;
            urlInitialized[GroupTable.IncreaseToolbox(6134)] = 162;
            urlInitialized[GroupTable.IncreaseToolbox(6091)] = 163;
            urlInitialized[GroupTable.IncreaseToolbox(6123)] = 164;
            urlInitialized[GroupTable.IncreaseToolbox(5548)] = 165;
            urlInitialized[GroupTable.IncreaseToolbox(6147)] = 166;
            urlInitialized[GroupTable.IncreaseToolbox(6219)] = 167;
            urlInitialized[GroupTable.IncreaseToolbox(6164)] = 168;
            urlInitialized[GroupTable.IncreaseToolbox(6177)] = 169;
            urlInitialized[GroupTable.IncreaseToolbox(6200)] = 170;
            urlInitialized[GroupTable.IncreaseToolbox(6287)] = 171;
            urlInitialized[GroupTable.IncreaseToolbox(6232)] = 172;
            urlInitialized[GroupTable.IncreaseToolbox(6245)] = 173;
            urlInitialized[GroupTable.IncreaseToolbox(6268)] = 174;
            urlInitialized[GroupTable.IncreaseToolbox(5774)] = 175;
            urlInitialized[GroupTable.IncreaseToolbox(6300)] = 176;
            urlInitialized[GroupTable.IncreaseToolbox(6368)] = 177;
            urlInitialized[GroupTable.IncreaseToolbox(6313)] = 178;
            urlInitialized[GroupTable.IncreaseToolbox(6326)] = 179;
            urlInitialized[GroupTable.IncreaseToolbox(6381)] = 180;
            urlInitialized[GroupTable.IncreaseToolbox(6349)] = 181;
            urlInitialized[GroupTable.IncreaseToolbox(5992)] = 182;
            urlInitialized[GroupTable.IncreaseToolbox(5589)] = 183;
            urlInitialized[GroupTable.IncreaseToolbox(6462)] = 184;
            urlInitialized[GroupTable.IncreaseToolbox(6407)] = 185;
            urlInitialized[GroupTable.IncreaseToolbox(6420)] = 186;
            urlInitialized[GroupTable.IncreaseToolbox(6443)] = 187;
            urlInitialized[GroupTable.IncreaseToolbox(6475)] = 188;
            urlInitialized[GroupTable.IncreaseToolbox(5815)] = 189;
            urlInitialized[GroupTable.IncreaseToolbox(5685)] = 190;
            urlInitialized[GroupTable.IncreaseToolbox(6575)] = 191;
            urlInitialized[GroupTable.IncreaseToolbox(6520)] = 192;
            urlInitialized[GroupTable.IncreaseToolbox(6533)] = 193;
            urlInitialized[GroupTable.IncreaseToolbox(6599)] = 194;
            urlInitialized[GroupTable.IncreaseToolbox(6556)] = 195;
            urlInitialized[GroupTable.IncreaseToolbox(6588)] = 196;
            urlInitialized[GroupTable.IncreaseToolbox(5632)] = 197;
            urlInitialized[GroupTable.IncreaseToolbox(6612)] = 198;
            urlInitialized[GroupTable.IncreaseToolbox(6684)] = 199;
            urlInitialized[GroupTable.IncreaseToolbox(6629)] = 200;
            urlInitialized[GroupTable.IncreaseToolbox(6642)] = 201;
            urlInitialized[GroupTable.IncreaseToolbox(6665)] = 202;
            urlInitialized[GroupTable.IncreaseToolbox(6752)] = 203;
            urlInitialized[GroupTable.IncreaseToolbox(6697)] = 204;
            urlInitialized[GroupTable.IncreaseToolbox(6710)] = 205;
            urlInitialized[GroupTable.IncreaseToolbox(6733)] = 206;
            urlInitialized[GroupTable.IncreaseToolbox(5985)] = 207;
            urlInitialized[GroupTable.IncreaseToolbox(6765)] = 208;
            urlInitialized[GroupTable.IncreaseToolbox(6833)] = 209;
            urlInitialized[GroupTable.IncreaseToolbox(6778)] = 210;
            urlInitialized[GroupTable.IncreaseToolbox(6791)] = 211;
            urlInitialized[GroupTable.IncreaseToolbox(6846)] = 212;
            urlInitialized[GroupTable.IncreaseToolbox(6814)] = 213;
            urlInitialized[GroupTable.IncreaseToolbox(5847)] = 214;
            urlInitialized[GroupTable.IncreaseToolbox(5667)] = 215;
            urlInitialized[GroupTable.IncreaseToolbox(6927)] = 216;
            urlInitialized[GroupTable.IncreaseToolbox(6872)] = 217;
            urlInitialized[GroupTable.IncreaseToolbox(6885)] = 218;
            urlInitialized[GroupTable.IncreaseToolbox(6908)] = 219;
            urlInitialized[GroupTable.IncreaseToolbox(6940)] = 220;
            urlInitialized[GroupTable.IncreaseToolbox(5892)] = 221;
            // Final entry, index 222, the highest value stored. If IncreaseToolbox returns the
            // same string for the same argument, the seven calls with 5160 collapse into one key.
            // The map then holds at most 217 entries, exactly 217 when the other 216 arguments all
            // give different strings.
            urlInitialized[GroupTable.IncreaseToolbox(6953)] = 222;
        }
    }
}
