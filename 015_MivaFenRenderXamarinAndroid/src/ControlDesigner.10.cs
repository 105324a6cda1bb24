/*
 * Builds a lookup table from strings to small integers and stores it in the static field
 * managerToken, which the class shares with its other parts. Each key comes from
 * GroupTable.IncreaseToolbox given an integer argument, and each value is that line's position in
 * the list, counting up from 0 to 222. Entries are written with the dictionary indexer, so a key
 * that comes back a second time replaces its earlier value instead of raising an error. The table
 * exists only after ProcessBookmark has run, so code that reads managerToken depends on that call
 * coming first.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.Android
{
    internal partial class ControlDesigner : BitmapHelper
    {
        /// <summary>
        /// Rebuilds managerToken from scratch on every call, then makes 223 calls to
        /// GroupTable.IncreaseToolbox, one per entry. If one of those calls throws, the method
        /// stops there and the field keeps a partly filled dictionary holding only the entries
        /// written before the failure. The method takes no input and returns nothing; its only
        /// effect is the new contents of managerToken.
        /// </summary>
        static void ProcessBookmark()
        {
            // No comparer is passed, so keys are matched with the default string equality, which
            // is ordinal and case-sensitive. The new dictionary is stored in the field before any
            // entry is added, so anything that reads managerToken while this method is still
            // running sees only the entries written so far. Any table built by an earlier call is
            // dropped, not merged.
            managerToken = new Dictionary<string, int>();
            // Values go up by exactly one on each line, so a value is that line's index in this
            // list. The values do not follow the size of the argument passed to IncreaseToolbox. A
            // null key would make the indexer throw ArgumentNullException.
            managerToken[GroupTable.IncreaseToolbox(4041)] = 0;
            managerToken[GroupTable.IncreaseToolbox(4052)] = 1;
            // The same argument, 4248, is passed again for value 140. If both calls return the
            // same string, that later write replaces this one, and the key ends up mapped to 140
            // rather than 13.
            managerToken[GroupTable.IncreaseToolbox(4065)] = 2;
            managerToken[GroupTable.IncreaseToolbox(4082)] = 3;
            managerToken[GroupTable.IncreaseToolbox(4103)] = 4;
            managerToken[GroupTable.IncreaseToolbox(4116)] = 5;
            managerToken[GroupTable.IncreaseToolbox(4131)] = 6;
            // The argument 4926 breaks the rising run of arguments around it, but the value is
            // still 7 because values come only from line order.
            managerToken[GroupTable.IncreaseToolbox(4926)] = 7;
            managerToken[GroupTable.IncreaseToolbox(4171)] = 8;
            managerToken[GroupTable.IncreaseToolbox(4190)] = 9;
            managerToken[GroupTable.IncreaseToolbox(4211)] = 10;
            managerToken[GroupTable.IncreaseToolbox(4228)] = 11;
            managerToken[GroupTable.IncreaseToolbox(4237)] = 12;
            managerToken[GroupTable.IncreaseToolbox(4248)] = 13;
            managerToken[GroupTable.IncreaseToolbox(4261)] = 14;
            managerToken[GroupTable.IncreaseToolbox(4274)] = 15;
            managerToken[GroupTable.IncreaseToolbox(4285)] = 16;
            managerToken[GroupTable.IncreaseToolbox(4294)] = 17;
            // From here the gaps between arguments get smaller, but nothing in the method uses the
            // arguments for anything except producing keys.
            managerToken[GroupTable.IncreaseToolbox(4301)] = 18;
            managerToken[GroupTable.IncreaseToolbox(4308)] = 19;
            managerToken[GroupTable.IncreaseToolbox(4319)] = 20;
            managerToken[GroupTable.IncreaseToolbox(4328)] = 21;
            managerToken[GroupTable.IncreaseToolbox(4337)] = 22;
            managerToken[GroupTable.IncreaseToolbox(4344)] = 23;
            managerToken[GroupTable.IncreaseToolbox(4355)] = 24;
            managerToken[GroupTable.IncreaseToolbox(4366)] = 25;
            managerToken[GroupTable.IncreaseToolbox(4375)] = 26;
            managerToken[GroupTable.IncreaseToolbox(4386)] = 27;
            managerToken[GroupTable.IncreaseToolbox(4405)] = 28;
            managerToken[GroupTable.IncreaseToolbox(4414)] = 29;
            managerToken[GroupTable.IncreaseToolbox(4425)] = 30;
            managerToken[GroupTable.IncreaseToolbox(4440)] = 31;
            managerToken[GroupTable.IncreaseToolbox(4457)] = 32;
            // From this line the arguments rise in steps of 3. This has no effect on the values,
            // which keep counting up by one.
            managerToken[GroupTable.IncreaseToolbox(4462)] = 33;
            managerToken[GroupTable.IncreaseToolbox(4465)] = 34;
            managerToken[GroupTable.IncreaseToolbox(4468)] = 35;
            managerToken[GroupTable.IncreaseToolbox(4471)] = 36;
            managerToken[GroupTable.IncreaseToolbox(4474)] = 37;
            managerToken[GroupTable.IncreaseToolbox(4477)] = 38;
            managerToken[GroupTable.IncreaseToolbox(4480)] = 39;
            // The argument 166 is much smaller than its neighbours, yet it still gets the next
            // value in sequence, 40.
            managerToken[GroupTable.IncreaseToolbox(166)] = 40;
            managerToken[GroupTable.IncreaseToolbox(4483)] = 41;
            managerToken[GroupTable.IncreaseToolbox(4486)] = 42;
            managerToken[GroupTable.IncreaseToolbox(4489)] = 43;
            managerToken[GroupTable.IncreaseToolbox(4492)] = 44;
            managerToken[GroupTable.IncreaseToolbox(4495)] = 45;
            managerToken[GroupTable.IncreaseToolbox(4498)] = 46;
            managerToken[GroupTable.IncreaseToolbox(4501)] = 47;
            managerToken[GroupTable.IncreaseToolbox(4504)] = 48;
            managerToken[GroupTable.IncreaseToolbox(4507)] = 49;
            managerToken[GroupTable.IncreaseToolbox(4510)] = 50;
            managerToken[GroupTable.IncreaseToolbox(4513)] = 51;
            managerToken[GroupTable.IncreaseToolbox(4516)] = 52;
            managerToken[GroupTable.IncreaseToolbox(4519)] = 53;
            // Like 166 above, 163 falls outside the nearby run of arguments and still takes the
            // next value in sequence, 54.
            managerToken[GroupTable.IncreaseToolbox(163)] = 54;
            managerToken[GroupTable.IncreaseToolbox(4522)] = 55;
            managerToken[GroupTable.IncreaseToolbox(4525)] = 56;
            managerToken[GroupTable.IncreaseToolbox(4528)] = 57;
            managerToken[GroupTable.IncreaseToolbox(4531)] = 58;
            managerToken[GroupTable.IncreaseToolbox(4534)] = 59;
            managerToken[GroupTable.IncreaseToolbox(4557)] = 60;
            managerToken[GroupTable.IncreaseToolbox(4576)] = 61;
            managerToken[GroupTable.IncreaseToolbox(4601)] = 62;
            managerToken[GroupTable.IncreaseToolbox(4624)] = 63;
            // The run of steps by 3 is broken here by 5348 and resumes on the following lines.
            managerToken[GroupTable.IncreaseToolbox(5348)] = 64;
            managerToken[GroupTable.IncreaseToolbox(4664)] = 65;
            managerToken[GroupTable.IncreaseToolbox(4667)] = 66;
            managerToken[GroupTable.IncreaseToolbox(4670)] = 67;
            managerToken[GroupTable.IncreaseToolbox(4673)] = 68;
            managerToken[GroupTable.IncreaseToolbox(4676)] = 69;
            managerToken[GroupTable.IncreaseToolbox(4679)] = 70;
            managerToken[GroupTable.IncreaseToolbox(4682)] = 71;
            managerToken[GroupTable.IncreaseToolbox(4685)] = 72;
            managerToken[GroupTable.IncreaseToolbox(4688)] = 73;
            managerToken[GroupTable.IncreaseToolbox(4691)] = 74;
            managerToken[GroupTable.IncreaseToolbox(4694)] = 75;
            managerToken[GroupTable.IncreaseToolbox(4697)] = 76;
            managerToken[GroupTable.IncreaseToolbox(4700)] = 77;
            managerToken[GroupTable.IncreaseToolbox(4703)] = 78;
            managerToken[GroupTable.IncreaseToolbox(4706)] = 79;
            managerToken[GroupTable.IncreaseToolbox(4709)] = 80;
            managerToken[GroupTable.IncreaseToolbox(4712)] = 81;
            managerToken[GroupTable.IncreaseToolbox(4715)] = 82;
            managerToken[GroupTable.IncreaseToolbox(4718)] = 83;
            managerToken[GroupTable.IncreaseToolbox(4721)] = 84;
            managerToken[GroupTable.IncreaseToolbox(4724)] = 85;
            managerToken[GroupTable.IncreaseToolbox(4727)] = 86;
            managerToken[GroupTable.IncreaseToolbox(4730)] = 87;
            managerToken[GroupTable.IncreaseToolbox(4733)] = 88;
            managerToken[GroupTable.IncreaseToolbox(4736)] = 89;
            managerToken[GroupTable.IncreaseToolbox(4739)] = 90;
            managerToken[GroupTable.IncreaseToolbox(4742)] = 91;
            managerToken[GroupTable.IncreaseToolbox(4761)] = 92;
            managerToken[GroupTable.IncreaseToolbox(4768)] = 93;
            managerToken[GroupTable.IncreaseToolbox(4789)] = 94;
            // This is the first of seven calls with argument 5160. The others are for values 97,
            // 109, 111, 112, 117 and 125. If they all return the same key, each write replaces the
            // one before it.
            managerToken[GroupTable.IncreaseToolbox(5160)] = 95;
            // 11149 is the largest argument in the list; it is mapped like any other entry.
            managerToken[GroupTable.IncreaseToolbox(11149)] = 96;
            // Second use of 5160. With matching keys, 97 replaces the 95 written two lines above.
            managerToken[GroupTable.IncreaseToolbox(5160)] = 97;
            managerToken[GroupTable.IncreaseToolbox(5173)] = 98;
            managerToken[GroupTable.IncreaseToolbox(4881)] = 99;
            managerToken[GroupTable.IncreaseToolbox(5202)] = 100;
            managerToken[GroupTable.IncreaseToolbox(5283)] = 101;
            managerToken[GroupTable.IncreaseToolbox(5080)] = 102;
            managerToken[GroupTable.IncreaseToolbox(5093)] = 103;
            managerToken[GroupTable.IncreaseToolbox(5370)] = 104;
            managerToken[GroupTable.IncreaseToolbox(5300)] = 105;
            managerToken[GroupTable.IncreaseToolbox(6394)] = 106;
            managerToken[GroupTable.IncreaseToolbox(5001)] = 107;
            managerToken[GroupTable.IncreaseToolbox(5602)] = 108;
            // Third use of 5160. With matching keys, the stored value becomes 109.
            managerToken[GroupTable.IncreaseToolbox(5160)] = 109;
            managerToken[GroupTable.IncreaseToolbox(6507)] = 110;
            managerToken[GroupTable.IncreaseToolbox(5160)] = 111;
            // Fifth use of 5160, right after the fourth. With matching keys, 112 replaces 111
            // before any other entry is written in between.
            managerToken[GroupTable.IncreaseToolbox(5160)] = 112;
            managerToken[GroupTable.IncreaseToolbox(4645)] = 113;
            managerToken[GroupTable.IncreaseToolbox(4150)] = 114;
            managerToken[GroupTable.IncreaseToolbox(4949)] = 115;
            managerToken[GroupTable.IncreaseToolbox(5227)] = 116;
            // Sixth use of 5160. With matching keys, the stored value becomes 117.
            managerToken[GroupTable.IncreaseToolbox(5160)] = 117;
            managerToken[GroupTable.IncreaseToolbox(5067)] = 118;
            managerToken[GroupTable.IncreaseToolbox(5535)] = 119;
            managerToken[GroupTable.IncreaseToolbox(5391)] = 120;
            managerToken[GroupTable.IncreaseToolbox(5755)] = 121;
            managerToken[GroupTable.IncreaseToolbox(6859)] = 122;
            managerToken[GroupTable.IncreaseToolbox(5028)] = 123;
            managerToken[GroupTable.IncreaseToolbox(5680)] = 124;
            // Last use of 5160, so with matching keys the final value for it is 125. Looking that
            // key up never returns 95, 97, 109, 111, 112 or 117.
            managerToken[GroupTable.IncreaseToolbox(5160)] = 125;
            managerToken[GroupTable.IncreaseToolbox(6972)] = 126;
            managerToken[GroupTable.IncreaseToolbox(6488)] = 127;
            managerToken[GroupTable.IncreaseToolbox(4810)] = 128;
            managerToken[GroupTable.IncreaseToolbox(4831)] = 129;
            managerToken[GroupTable.IncreaseToolbox(4840)] = 130;
            managerToken[GroupTable.IncreaseToolbox(4909)] = 131;
            managerToken[GroupTable.IncreaseToolbox(4874)] = 132;
            managerToken[GroupTable.IncreaseToolbox(5860)] = 133;
            managerToken[GroupTable.IncreaseToolbox(4894)] = 134;
            managerToken[GroupTable.IncreaseToolbox(5445)] = 135;
            managerToken[GroupTable.IncreaseToolbox(6036)] = 136;
            managerToken[GroupTable.IncreaseToolbox(5553)] = 137;
            managerToken[GroupTable.IncreaseToolbox(4974)] = 138;
            managerToken[GroupTable.IncreaseToolbox(5729)] = 139;
            // Second use of 4248, first seen for value 13. With matching keys, this write replaces
            // 13 with 140.
            managerToken[GroupTable.IncreaseToolbox(4248)] = 140;
            managerToken[GroupTable.IncreaseToolbox(5953)] = 141;
            managerToken[GroupTable.IncreaseToolbox(5402)] = 142;
            managerToken[GroupTable.IncreaseToolbox(5879)] = 143;
            managerToken[GroupTable.IncreaseToolbox(5796)] = 144;
            managerToken[GroupTable.IncreaseToolbox(5930)] = 145;
            managerToken[GroupTable.IncreaseToolbox(6009)] = 146;
            managerToken[GroupTable.IncreaseToolbox(5359)] = 147;
            managerToken[GroupTable.IncreaseToolbox(5750)] = 148;
            managerToken[GroupTable.IncreaseToolbox(5141)] = 149;
            managerToken[GroupTable.IncreaseToolbox(5112)] = 150;
            managerToken[GroupTable.IncreaseToolbox(5471)] = 151;
            managerToken[GroupTable.IncreaseToolbox(5706)] = 152;
            managerToken[GroupTable.IncreaseToolbox(5607)] = 153;
            managerToken[GroupTable.IncreaseToolbox(5254)] = 154;
            managerToken[GroupTable.IncreaseToolbox(5826)] = 155;
            managerToken[GroupTable.IncreaseToolbox(5781)] = 156;
            managerToken[GroupTable.IncreaseToolbox(5903)] = 157;
            managerToken[GroupTable.IncreaseToolbox(5323)] = 158;
            // From here on the arguments come in no clear order, so a value cannot be worked out
            // from its argument; it only shows where the entry sits in this list.
            managerToken[GroupTable.IncreaseToolbox(6110)] = 159;
            managerToken[GroupTable.IncreaseToolbox(6055)] = 160;
            managerToken[GroupTable.IncreaseToolbox(6068)] = 161;
            managerToken[GroupTable.IncreaseToolbox(6134)] = 162;
            managerToken[GroupTable.IncreaseToolbox(6091)] = 163;
            managerToken[GroupTable.IncreaseToolbox(6123)] = 164;
            managerToken[GroupTable.IncreaseToolbox(5548)] = 165;
            managerToken[GroupTable.IncreaseToolbox(6147)] = 166;
            managerToken[GroupTable.IncreaseToolbox(6219)] = 167;
            managerToken[GroupTable.IncreaseToolbox(6164)] = 168;
            managerToken[GroupTable.IncreaseToolbox(6177)] = 169;
            managerToken[GroupTable.IncreaseToolbox(6200)] = 170;
            managerToken[GroupTable.IncreaseToolbox(6287)] = 171;
            managerToken[GroupTable.IncreaseToolbox(6232)] = 172;
            managerToken[GroupTable.IncreaseToolbox(6245)] = 173;
            managerToken[GroupTable.IncreaseToolbox(6268)] = 174;
            managerToken[GroupTable.IncreaseToolbox(5774)] = 175;
            managerToken[GroupTable.IncreaseToolbox(6300)] = 176;
            managerToken[GroupTable.IncreaseToolbox(6368)] = 177;
            managerToken[GroupTable.IncreaseToolbox(6313)] = 178;
            managerToken[GroupTable.IncreaseToolbox(6326)] = 179;
            managerToken[GroupTable.IncreaseToolbox(6381)] = 180;
            managerToken[GroupTable.IncreaseToolbox(6349)] = 181;
            managerToken[GroupTable.IncreaseToolbox(5992)] = 182;
            managerToken[GroupTable.IncreaseToolbox(5589)] = 183;
            managerToken[GroupTable.IncreaseToolbox(6462)] = 184;
            managerToken[GroupTable.IncreaseToolbox(6407)] = 185;
            managerToken[GroupTable.IncreaseToolbox(6420)] = 186;
            managerToken[GroupTable.IncreaseToolbox(6443)] = 187;
            managerToken[GroupTable.IncreaseToolbox(6475)] = 188;
            // The number of entries when the method ends is 223 minus the number of repeated keys.
            // For example, if the seven 5160 calls and the two 4248 calls each return one shared
            // key, 7 entries are lost and the count is 216.
            managerToken[GroupTable.IncreaseToolbox(5815)] = 189;
            managerToken[GroupTable.IncreaseToolbox(5685)] = 190;
            managerToken[GroupTable.IncreaseToolbox(6575)] = 191;
            managerToken[GroupTable.IncreaseToolbox(6520)] = 192;
            managerToken[GroupTable.IncreaseToolbox(6533)] = 193;
            managerToken[GroupTable.IncreaseToolbox(6599)] = 194;
            managerToken[GroupTable.IncreaseToolbox(6556)] = 195;
            managerToken[GroupTable.IncreaseToolbox(6588)] = 196;
            managerToken[GroupTable.IncreaseToolbox(5632)] = 197;
            managerToken[GroupTable.IncreaseToolbox(6612)] = 198;
            managerToken[GroupTable.IncreaseToolbox(6684)] = 199;
            managerToken[GroupTable.IncreaseToolbox(6629)] = 200;
            managerToken[GroupTable.IncreaseToolbox(6642)] = 201;
            managerToken[GroupTable.IncreaseToolbox(6665)] = 202;
            managerToken[GroupTable.IncreaseToolbox(6752)] = 203;
            managerToken[GroupTable.IncreaseToolbox(6697)] = 204;
            managerToken[GroupTable.IncreaseToolbox(6710)] = 205;
            managerToken[GroupTable.IncreaseToolbox(6733)] = 206;
            managerToken[GroupTable.IncreaseToolbox(5985)] = 207;
            managerToken[GroupTable.IncreaseToolbox(6765)] = 208;
            managerToken[GroupTable.IncreaseToolbox(6833)] = 209;
            managerToken[GroupTable.IncreaseToolbox(6778)] = 210;
            managerToken[GroupTable.IncreaseToolbox(6791)] = 211;
            managerToken[GroupTable.IncreaseToolbox(6846)] = 212;
            managerToken[GroupTable.IncreaseToolbox(6814)] = 213;
            managerToken[GroupTable.IncreaseToolbox(5847)] = 214;
            managerToken[GroupTable.IncreaseToolbox(5667)] = 215;
            managerToken[GroupTable.IncreaseToolbox(6927)] = 216;
            managerToken[GroupTable.IncreaseToolbox(6872)] = 217;
            managerToken[GroupTable.IncreaseToolbox(6885)] = 218;
            managerToken[GroupTable.IncreaseToolbox(6908)] = 219;
            managerToken[GroupTable.IncreaseToolbox(6940)] = 220;
            managerToken[GroupTable.IncreaseToolbox(5892)] = 221;
            // Highest value written. The values used span 0 to 222, but a value whose key was
            // later overwritten, such as 13 in the 4248 case, is no longer stored in the table.
            managerToken[GroupTable.IncreaseToolbox(6953)] = 222;
        }
    }
}
