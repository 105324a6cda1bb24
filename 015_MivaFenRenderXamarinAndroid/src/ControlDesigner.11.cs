/*
 * Fills the static nextHandler field with a fresh Dictionary<string, int> that maps strings to
 * small integers. Each key is whatever GroupTable.IncreaseToolbox returns for a fixed integer
 * argument. Each value is that statement's zero-based position in the list, running from 0 to 222.
 * Entries are written through the indexer, so a key that comes up again overwrites its earlier
 * value instead of throwing. The final table therefore depends on the order of the statements as
 * well as on the arguments.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.Android
{
    internal partial class ControlDesigner : BitmapHelper
    {
        /// <summary>
        /// The method is static, takes no arguments and reads nothing back from nextHandler before
        /// replacing it. Calling it again rebuilds the same table from scratch, provided
        /// IncreaseToolbox keeps returning the same strings for the same arguments.
        /// </summary>
        static void DetachOutline()
        {
                    // A new dictionary is created on each call rather than the old one being
                    // cleared. Code still holding a reference to the earlier dictionary keeps its
                    // old contents while the field moves on to the new one. Keys are compared with
                    // the default string comparer, which is ordinal and case-sensitive. The
                    // indexer setter throws ArgumentNullException if IncreaseToolbox ever returns
                    // null, and the rest of the table is then not built.
                    nextHandler = new Dictionary<string, int>();

                    // For an int value, `default` is 0, so this entry stores exactly what a
                    // literal 0 would. From here on, each statement's value is one more than the
                    // previous one. For example, the next line, with argument 4052, stores 1.
                    nextHandler[GroupTable.IncreaseToolbox(4041)] = default;
                    nextHandler[GroupTable.IncreaseToolbox(4052)] = 1;
                    nextHandler[GroupTable.IncreaseToolbox(4065)] = 2;
                    nextHandler[GroupTable.IncreaseToolbox(4082)] = 3;
                    nextHandler[GroupTable.IncreaseToolbox(4103)] = 4;
                    nextHandler[GroupTable.IncreaseToolbox(4116)] = 5;
                    nextHandler[GroupTable.IncreaseToolbox(4131)] = 6;
                    // The arguments are not in ascending order; 4926 sits between 4131 and 4171.
                    // So a value reflects where its line stands in the list, not how large its
                    // argument is.
                    nextHandler[GroupTable.IncreaseToolbox(4926)] = 7;
                    nextHandler[GroupTable.IncreaseToolbox(4171)] = 8;
                    nextHandler[GroupTable.IncreaseToolbox(4190)] = 9;
                    nextHandler[GroupTable.IncreaseToolbox(4211)] = 10;
                    nextHandler[GroupTable.IncreaseToolbox(4228)] = 11;
                    nextHandler[GroupTable.IncreaseToolbox(4237)] = 12;
                    nextHandler[GroupTable.IncreaseToolbox(4248)] = 13;
                    nextHandler[GroupTable.IncreaseToolbox(4261)] = 14;
                    nextHandler[GroupTable.IncreaseToolbox(4274)] = 15;
                    nextHandler[GroupTable.IncreaseToolbox(4285)] = 16;
                    nextHandler[GroupTable.IncreaseToolbox(4294)] = 17;
                    nextHandler[GroupTable.IncreaseToolbox(4301)] = 18;
                    nextHandler[GroupTable.IncreaseToolbox(4308)] = 19;
                    nextHandler[GroupTable.IncreaseToolbox(4319)] = 20;
                    nextHandler[GroupTable.IncreaseToolbox(4328)] = 21;
                    nextHandler[GroupTable.IncreaseToolbox(4337)] = 22;
                    nextHandler[GroupTable.IncreaseToolbox(4344)] = 23;
                    nextHandler[GroupTable.IncreaseToolbox(4355)] = 24;
                    nextHandler[GroupTable.IncreaseToolbox(4366)] = 25;
                    nextHandler[GroupTable.IncreaseToolbox(4375)] = 26;
                    nextHandler[GroupTable.IncreaseToolbox(4386)] = 27;
                    nextHandler[GroupTable.IncreaseToolbox(4405)] = 28;
                    nextHandler[GroupTable.IncreaseToolbox(4414)] = 29;
                    nextHandler[GroupTable.IncreaseToolbox(4425)] = 30;
                    nextHandler[GroupTable.IncreaseToolbox(4440)] = 31;
                    nextHandler[GroupTable.IncreaseToolbox(4457)] = 32;
                    nextHandler[GroupTable.IncreaseToolbox(4462)] = 33;
                    nextHandler[GroupTable.IncreaseToolbox(4465)] = 34;
                    nextHandler[GroupTable.IncreaseToolbox(4468)] = 35;
                    nextHandler[GroupTable.IncreaseToolbox(4471)] = 36;
                    nextHandler[GroupTable.IncreaseToolbox(4474)] = 37;
                    nextHandler[GroupTable.IncreaseToolbox(4477)] = 38;
                    nextHandler[GroupTable.IncreaseToolbox(4480)] = 39;
                    // The argument 166 is far below its neighbours, but it is handled like any
                    // other key. Its value, 40, comes only from its place in the list.
                    nextHandler[GroupTable.IncreaseToolbox(166)] = 40;
                    nextHandler[GroupTable.IncreaseToolbox(4483)] = 41;
                    nextHandler[GroupTable.IncreaseToolbox(4486)] = 42;
                    nextHandler[GroupTable.IncreaseToolbox(4489)] = 43;
                    nextHandler[GroupTable.IncreaseToolbox(4492)] = 44;
                    nextHandler[GroupTable.IncreaseToolbox(4495)] = 45;
                    nextHandler[GroupTable.IncreaseToolbox(4498)] = 46;
                    nextHandler[GroupTable.IncreaseToolbox(4501)] = 47;
                    nextHandler[GroupTable.IncreaseToolbox(4504)] = 48;
                    nextHandler[GroupTable.IncreaseToolbox(4507)] = 49;
                    nextHandler[GroupTable.IncreaseToolbox(4510)] = 50;
                    nextHandler[GroupTable.IncreaseToolbox(4513)] = 51;
                    nextHandler[GroupTable.IncreaseToolbox(4516)] = 52;
                    nextHandler[GroupTable.IncreaseToolbox(4519)] = 53;
                    // As with 166 above, the small argument 163 has no effect on the value; 54 is
                    // simply this line's position.
                    nextHandler[GroupTable.IncreaseToolbox(163)] = 54;
                    nextHandler[GroupTable.IncreaseToolbox(4522)] = 55;
                    nextHandler[GroupTable.IncreaseToolbox(4525)] = 56;
                    nextHandler[GroupTable.IncreaseToolbox(4528)] = 57;
                    nextHandler[GroupTable.IncreaseToolbox(4531)] = 58;
                    nextHandler[GroupTable.IncreaseToolbox(4534)] = 59;
                    nextHandler[GroupTable.IncreaseToolbox(4557)] = 60;
                    nextHandler[GroupTable.IncreaseToolbox(4576)] = 61;
                    nextHandler[GroupTable.IncreaseToolbox(4601)] = 62;
                    nextHandler[GroupTable.IncreaseToolbox(4624)] = 63;
                    nextHandler[GroupTable.IncreaseToolbox(5348)] = 64;
                    nextHandler[GroupTable.IncreaseToolbox(4664)] = 65;
                    nextHandler[GroupTable.IncreaseToolbox(4667)] = 66;
                    nextHandler[GroupTable.IncreaseToolbox(4670)] = 67;
                    nextHandler[GroupTable.IncreaseToolbox(4673)] = 68;
                    nextHandler[GroupTable.IncreaseToolbox(4676)] = 69;
                    nextHandler[GroupTable.IncreaseToolbox(4679)] = 70;
                    nextHandler[GroupTable.IncreaseToolbox(4682)] = 71;
                    nextHandler[GroupTable.IncreaseToolbox(4685)] = 72;
                    nextHandler[GroupTable.IncreaseToolbox(4688)] = 73;
                    nextHandler[GroupTable.IncreaseToolbox(4691)] = 74;
                    nextHandler[GroupTable.IncreaseToolbox(4694)] = 75;
                    nextHandler[GroupTable.IncreaseToolbox(4697)] = 76;
                    nextHandler[GroupTable.IncreaseToolbox(4700)] = 77;
                    nextHandler[GroupTable.IncreaseToolbox(4703)] = 78;
                    nextHandler[GroupTable.IncreaseToolbox(4706)] = 79;
                    nextHandler[GroupTable.IncreaseToolbox(4709)] = 80;
                    nextHandler[GroupTable.IncreaseToolbox(4712)] = 81;
                    nextHandler[GroupTable.IncreaseToolbox(4715)] = 82;
                    nextHandler[GroupTable.IncreaseToolbox(4718)] = 83;
                    nextHandler[GroupTable.IncreaseToolbox(4721)] = 84;
                    nextHandler[GroupTable.IncreaseToolbox(4724)] = 85;
                    nextHandler[GroupTable.IncreaseToolbox(4727)] = 86;
                    nextHandler[GroupTable.IncreaseToolbox(4730)] = 87;
                    nextHandler[GroupTable.IncreaseToolbox(4733)] = 88;
                    nextHandler[GroupTable.IncreaseToolbox(4736)] = 89;
                    nextHandler[GroupTable.IncreaseToolbox(4739)] = 90;
                    nextHandler[GroupTable.IncreaseToolbox(4742)] = 91;
                    nextHandler[GroupTable.IncreaseToolbox(4761)] = 92;
                    nextHandler[GroupTable.IncreaseToolbox(4768)] = 93;
                    nextHandler[GroupTable.IncreaseToolbox(4789)] = 94;
                    // IncreaseToolbox is called with 5160 here and again for the values 97, 109,
                    // 111, 112, 117 and 125. If equal arguments give equal strings, every later
                    // assignment replaces the earlier one. That key then ends up mapped to 125,
                    // and 95, 97, 109, 111, 112 and 117 are left under no key from these calls.
                    nextHandler[GroupTable.IncreaseToolbox(5160)] = 95;
                    nextHandler[GroupTable.IncreaseToolbox(11149)] = 96;
                    // Under that same condition, this second use of 5160 does not add an entry.
                    // The dictionary's Count stays the same, and the stored value changes from 95
                    // to 97.
                    nextHandler[GroupTable.IncreaseToolbox(5160)] = 97;
                    nextHandler[GroupTable.IncreaseToolbox(5173)] = 98;
                    nextHandler[GroupTable.IncreaseToolbox(4881)] = 99;
                    nextHandler[GroupTable.IncreaseToolbox(5202)] = 100;
                    nextHandler[GroupTable.IncreaseToolbox(5283)] = 101;
                    nextHandler[GroupTable.IncreaseToolbox(5080)] = 102;
                    nextHandler[GroupTable.IncreaseToolbox(5093)] = 103;
                    nextHandler[GroupTable.IncreaseToolbox(5370)] = 104;
                    nextHandler[GroupTable.IncreaseToolbox(5300)] = 105;
                    nextHandler[GroupTable.IncreaseToolbox(6394)] = 106;
                    nextHandler[GroupTable.IncreaseToolbox(5001)] = 107;
                    nextHandler[GroupTable.IncreaseToolbox(5602)] = 108;
                    nextHandler[GroupTable.IncreaseToolbox(5160)] = 109;
                    nextHandler[GroupTable.IncreaseToolbox(6507)] = 110;
                    nextHandler[GroupTable.IncreaseToolbox(5160)] = 111;
                    nextHandler[GroupTable.IncreaseToolbox(5160)] = 112;
                    nextHandler[GroupTable.IncreaseToolbox(4645)] = 113;
                    nextHandler[GroupTable.IncreaseToolbox(4150)] = 114;
                    nextHandler[GroupTable.IncreaseToolbox(4949)] = 115;
                    nextHandler[GroupTable.IncreaseToolbox(5227)] = 116;
                    nextHandler[GroupTable.IncreaseToolbox(5160)] = 117;
                    nextHandler[GroupTable.IncreaseToolbox(5067)] = 118;
                    nextHandler[GroupTable.IncreaseToolbox(5535)] = 119;
                    nextHandler[GroupTable.IncreaseToolbox(5391)] = 120;
                    nextHandler[GroupTable.IncreaseToolbox(5755)] = 121;
                    nextHandler[GroupTable.IncreaseToolbox(6859)] = 122;
                    nextHandler[GroupTable.IncreaseToolbox(5028)] = 123;
                    nextHandler[GroupTable.IncreaseToolbox(5680)] = 124;
                    // This is the last assignment made with the argument 5160, so its value, 125,
                    // is the one that remains for that key after the method returns.
                    nextHandler[GroupTable.IncreaseToolbox(5160)] = 125;
                    nextHandler[GroupTable.IncreaseToolbox(6972)] = 126;
                    nextHandler[GroupTable.IncreaseToolbox(6488)] = 127;
                    // Values from 128 onward still fit easily in int. The indexer accepts any int,
                    // so no range check applies to the values stored here.
                    nextHandler[GroupTable.IncreaseToolbox(4810)] = 128;
                    nextHandler[GroupTable.IncreaseToolbox(4831)] = 129;
                    nextHandler[GroupTable.IncreaseToolbox(4840)] = 130;
                    nextHandler[GroupTable.IncreaseToolbox(4909)] = 131;
                    nextHandler[GroupTable.IncreaseToolbox(4874)] = 132;
                    nextHandler[GroupTable.IncreaseToolbox(5860)] = 133;
                    nextHandler[GroupTable.IncreaseToolbox(4894)] = 134;
                    nextHandler[GroupTable.IncreaseToolbox(5445)] = 135;
                    nextHandler[GroupTable.IncreaseToolbox(6036)] = 136;
                    nextHandler[GroupTable.IncreaseToolbox(5553)] = 137;
                    nextHandler[GroupTable.IncreaseToolbox(4974)] = 138;
                    nextHandler[GroupTable.IncreaseToolbox(5729)] = 139;
                    // The argument 4248 was already used for the value 13. If the same string
                    // comes back, this assignment overwrites it, the key maps to 140, and 13 no
                    // longer appears in the table.
                    nextHandler[GroupTable.IncreaseToolbox(4248)] = 140;
                    nextHandler[GroupTable.IncreaseToolbox(5953)] = 141;
                    nextHandler[GroupTable.IncreaseToolbox(5402)] = 142;
                    nextHandler[GroupTable.IncreaseToolbox(5879)] = 143;
                    nextHandler[GroupTable.IncreaseToolbox(5796)] = 144;
                    nextHandler[GroupTable.IncreaseToolbox(5930)] = 145;
                    nextHandler[GroupTable.IncreaseToolbox(6009)] = 146;
                    nextHandler[GroupTable.IncreaseToolbox(5359)] = 147;
                    // Since every value is its line's position, inserting or removing a line
                    // anywhere above shifts the values of all later lines by one. Moving a line
                    // changes the value stored for its key.
                    nextHandler[GroupTable.IncreaseToolbox(5750)] = 148;
                    nextHandler[GroupTable.IncreaseToolbox(5141)] = 149;
                    nextHandler[GroupTable.IncreaseToolbox(5112)] = 150;
                    nextHandler[GroupTable.IncreaseToolbox(5471)] = 151;
                    nextHandler[GroupTable.IncreaseToolbox(5706)] = 152;
                    nextHandler[GroupTable.IncreaseToolbox(5607)] = 153;
                    nextHandler[GroupTable.IncreaseToolbox(5254)] = 154;
                    nextHandler[GroupTable.IncreaseToolbox(5826)] = 155;
                    nextHandler[GroupTable.IncreaseToolbox(5781)] = 156;
                    nextHandler[GroupTable.IncreaseToolbox(5903)] = 157;
                    nextHandler[GroupTable.IncreaseToolbox(5323)] = 158;
                    nextHandler[GroupTable.IncreaseToolbox(6110)] = 159;
                    nextHandler[GroupTable.IncreaseToolbox(6055)] = 160;
                    nextHandler[GroupTable.IncreaseToolbox(6068)] = 161;
                    nextHandler[GroupTable.IncreaseToolbox(6134)] = 162;
                    nextHandler[GroupTable.IncreaseToolbox(6091)] = 163;
                    nextHandler[GroupTable.IncreaseToolbox(6123)] = 164;
                    nextHandler[GroupTable.IncreaseToolbox(5548)] = 165;
                    nextHandler[GroupTable.IncreaseToolbox(6147)] = 166;
                    nextHandler[GroupTable.IncreaseToolbox(6219)] = 167;
                    nextHandler[GroupTable.IncreaseToolbox(6164)] = 168;
                    nextHandler[GroupTable.IncreaseToolbox(6177)] = 169;
                    nextHandler[GroupTable.IncreaseToolbox(6200)] = 170;
                    nextHandler[GroupTable.IncreaseToolbox(6287)] = 171;
                    nextHandler[GroupTable.IncreaseToolbox(6232)] = 172;
                    nextHandler[GroupTable.IncreaseToolbox(6245)] = 173;
                    nextHandler[GroupTable.IncreaseToolbox(6268)] = 174;
                    // The argument 5774 falls among arguments in the 6200 to 6300 range. As
                    // elsewhere, only its position decides its value, 175.
                    nextHandler[GroupTable.IncreaseToolbox(5774)] = 175;
                    nextHandler[GroupTable.IncreaseToolbox(6300)] = 176;
                    nextHandler[GroupTable.IncreaseToolbox(6368)] = 177;
                    nextHandler[GroupTable.IncreaseToolbox(6313)] = 178;
                    nextHandler[GroupTable.IncreaseToolbox(6326)] = 179;
                    nextHandler[GroupTable.IncreaseToolbox(6381)] = 180;
                    nextHandler[GroupTable.IncreaseToolbox(6349)] = 181;
                    nextHandler[GroupTable.IncreaseToolbox(5992)] = 182;
                    nextHandler[GroupTable.IncreaseToolbox(5589)] = 183;
                    nextHandler[GroupTable.IncreaseToolbox(6462)] = 184;
                    nextHandler[GroupTable.IncreaseToolbox(6407)] = 185;
                    nextHandler[GroupTable.IncreaseToolbox(6420)] = 186;
                    nextHandler[GroupTable.IncreaseToolbox(6443)] = 187;
                    nextHandler[GroupTable.IncreaseToolbox(6475)] = 188;
                    nextHandler[GroupTable.IncreaseToolbox(5815)] = 189;
                    nextHandler[GroupTable.IncreaseToolbox(5685)] = 190;
                    // Argument sizes continue to be mixed in this stretch. Each line's value still
                    // goes up by exactly one from the previous line.
                    nextHandler[GroupTable.IncreaseToolbox(6575)] = 191;
                    nextHandler[GroupTable.IncreaseToolbox(6520)] = 192;
                    nextHandler[GroupTable.IncreaseToolbox(6533)] = 193;
                    nextHandler[GroupTable.IncreaseToolbox(6599)] = 194;
                    nextHandler[GroupTable.IncreaseToolbox(6556)] = 195;
                    nextHandler[GroupTable.IncreaseToolbox(6588)] = 196;
                    nextHandler[GroupTable.IncreaseToolbox(5632)] = 197;
                    nextHandler[GroupTable.IncreaseToolbox(6612)] = 198;
                    nextHandler[GroupTable.IncreaseToolbox(6684)] = 199;
                    nextHandler[GroupTable.IncreaseToolbox(6629)] = 200;
                    nextHandler[GroupTable.IncreaseToolbox(6642)] = 201;
                    nextHandler[GroupTable.IncreaseToolbox(6665)] = 202;
                    nextHandler[GroupTable.IncreaseToolbox(6752)] = 203;
                    nextHandler[GroupTable.IncreaseToolbox(6697)] = 204;
                    nextHandler[GroupTable.IncreaseToolbox(6710)] = 205;
                    nextHandler[GroupTable.IncreaseToolbox(6733)] = 206;
                    nextHandler[GroupTable.IncreaseToolbox(5985)] = 207;
                    nextHandler[GroupTable.IncreaseToolbox(6765)] = 208;
                    nextHandler[GroupTable.IncreaseToolbox(6833)] = 209;
                    nextHandler[GroupTable.IncreaseToolbox(6778)] = 210;
                    nextHandler[GroupTable.IncreaseToolbox(6791)] = 211;
                    nextHandler[GroupTable.IncreaseToolbox(6846)] = 212;
                    nextHandler[GroupTable.IncreaseToolbox(6814)] = 213;
                    nextHandler[GroupTable.IncreaseToolbox(5847)] = 214;
                    nextHandler[GroupTable.IncreaseToolbox(5667)] = 215;
                    nextHandler[GroupTable.IncreaseToolbox(6927)] = 216;
                    nextHandler[GroupTable.IncreaseToolbox(6872)] = 217;
                    nextHandler[GroupTable.IncreaseToolbox(6885)] = 218;
                    nextHandler[GroupTable.IncreaseToolbox(6908)] = 219;
                    nextHandler[GroupTable.IncreaseToolbox(6940)] = 220;
                    nextHandler[GroupTable.IncreaseToolbox(5892)] = 221;
                    // This last statement stores 222, the highest value in the table. With 223
                    // assignments, the six repeated uses of 5160 and the one repeat of 4248
                    // collapse if equal arguments give equal strings and distinct arguments give
                    // distinct strings. The dictionary would then hold 216 entries, and 223 minus
                    // 7 gives that count.
                    nextHandler[GroupTable.IncreaseToolbox(6953)] = 222;
        }
    }
}
