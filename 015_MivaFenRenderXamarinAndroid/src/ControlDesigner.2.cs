/*
 * Sets up ControlDesigner, a partial class built on BitmapHelper, in two independent parts. The
 * constructor gives two members fixed starting values. The static ChangeDialog builds a
 * string-to-integer table: each key comes from GroupTable.IncreaseToolbox called with an integer
 * argument, and each value is the entry's position in the list, from 0 to 222. The table is stored
 * in the static field filterToken, so every instance shares one table, and within this file
 * filterToken is only ever filled by ChangeDialog.
 */
using System.Collections.Generic;
using Android.Content.Res;
using Android.Graphics;
using MivaFen.Graphics;
namespace MivaFen.Render.Xamarin.Android
{
    internal partial class ControlDesigner : BitmapHelper
    {
        /// <summary>
        ///     Initializes a new instance of the <see cref="ControlDesigner" /> class.
        /// </summary>
        internal ControlDesigner()
        {
            // Each new ControlDesigner starts with 2048 here. Nothing else in this file writes
            // this member, so any other code that reads it sees 2048 until it assigns a new value.
            // The constructor is internal, so only code in the same assembly can create instances
            // and reach this starting state.
            nextKeywords = 2048;
            // Second fixed starting value, 256, set on every construction. It is independent of
            // the value above, so these two assignments can run in either order.
            DisableProject = 256;
        }
        /// <summary>
        /// Takes no input and returns nothing. Its only effect is to build a new table and store it
        /// in the static filterToken, so it changes state shared by all instances rather than
        /// anything on one object. Calling it again builds the same table from scratch and swaps it
        /// in. Two threads calling it at once could each assign their own table, and either could
        /// end up stored.
        /// </summary>
        private static void ChangeDialog()
        {
            // A fresh dictionary replaces whatever filterToken held before, so entries from an
            // earlier call never carry over. Code that kept a reference to the old dictionary
            // still sees the old one. No comparer is passed, so keys are matched by the default
            // ordinal, case-sensitive string equality.
            filterToken = new Dictionary<string, int>();
            // First entry. A later lookup with the string IncreaseToolbox(4041) returns 0. The
            // indexer getter throws KeyNotFoundException for any string that was never inserted,
            // and TryGetValue returns false for it. If IncreaseToolbox ever returned null, this
            // indexer assignment would throw ArgumentNullException and the rest of the table would
            // not be built.
            filterToken[GroupTable.IncreaseToolbox(4041)] = 0;
            filterToken[GroupTable.IncreaseToolbox(4052)] = 1;
            filterToken[GroupTable.IncreaseToolbox(4065)] = 2;
            filterToken[GroupTable.IncreaseToolbox(4082)] = 3;
            filterToken[GroupTable.IncreaseToolbox(4103)] = 4;
            filterToken[GroupTable.IncreaseToolbox(4116)] = 5;
            filterToken[GroupTable.IncreaseToolbox(4131)] = 6;
            filterToken[GroupTable.IncreaseToolbox(4926)] = 7;
            filterToken[GroupTable.IncreaseToolbox(4171)] = 8;
            filterToken[GroupTable.IncreaseToolbox(4190)] = 9;
            filterToken[GroupTable.IncreaseToolbox(4211)] = 10;
            filterToken[GroupTable.IncreaseToolbox(4228)] = 11;
            filterToken[GroupTable.IncreaseToolbox(4237)] = 12;
            filterToken[GroupTable.IncreaseToolbox(4248)] = 13;
            filterToken[GroupTable.IncreaseToolbox(4261)] = 14;
            filterToken[GroupTable.IncreaseToolbox(4274)] = 15;
            filterToken[GroupTable.IncreaseToolbox(4285)] = 16;
            filterToken[GroupTable.IncreaseToolbox(4294)] = 17;
            filterToken[GroupTable.IncreaseToolbox(4301)] = 18;
            filterToken[GroupTable.IncreaseToolbox(4308)] = 19;
            filterToken[GroupTable.IncreaseToolbox(4319)] = 20;
            filterToken[GroupTable.IncreaseToolbox(4328)] = 21;
            filterToken[GroupTable.IncreaseToolbox(4337)] = 22;
            filterToken[GroupTable.IncreaseToolbox(4344)] = 23;
            filterToken[GroupTable.IncreaseToolbox(4355)] = 24;
            filterToken[GroupTable.IncreaseToolbox(4366)] = 25;
            filterToken[GroupTable.IncreaseToolbox(4375)] = 26;
            filterToken[GroupTable.IncreaseToolbox(4386)] = 27;
            filterToken[GroupTable.IncreaseToolbox(4405)] = 28;
            filterToken[GroupTable.IncreaseToolbox(4414)] = 29;
            filterToken[GroupTable.IncreaseToolbox(4425)] = 30;
            filterToken[GroupTable.IncreaseToolbox(4440)] = 31;
            filterToken[GroupTable.IncreaseToolbox(4457)] = 32;
            filterToken[GroupTable.IncreaseToolbox(4462)] = 33;
            filterToken[GroupTable.IncreaseToolbox(4465)] = 34;
            filterToken[GroupTable.IncreaseToolbox(4468)] = 35;
            filterToken[GroupTable.IncreaseToolbox(4471)] = 36;
            filterToken[GroupTable.IncreaseToolbox(4474)] = 37;
            filterToken[GroupTable.IncreaseToolbox(4477)] = 38;
            filterToken[GroupTable.IncreaseToolbox(4480)] = 39;
            // The arguments do not rise with the indices: 166 here follows 4480 and gets index 40.
            // The value stored comes only from the entry's place in this list, not from the size
            // of its argument. Reordering the lines therefore changes which index each key maps
            // to.
            filterToken[GroupTable.IncreaseToolbox(166)] = 40;
            filterToken[GroupTable.IncreaseToolbox(4483)] = 41;
            filterToken[GroupTable.IncreaseToolbox(4486)] = 42;
            filterToken[GroupTable.IncreaseToolbox(4489)] = 43;
            filterToken[GroupTable.IncreaseToolbox(4492)] = 44;
            filterToken[GroupTable.IncreaseToolbox(4495)] = 45;
            filterToken[GroupTable.IncreaseToolbox(4498)] = 46;
            filterToken[GroupTable.IncreaseToolbox(4501)] = 47;
            filterToken[GroupTable.IncreaseToolbox(4504)] = 48;
            filterToken[GroupTable.IncreaseToolbox(4507)] = 49;
            filterToken[GroupTable.IncreaseToolbox(4510)] = 50;
            filterToken[GroupTable.IncreaseToolbox(4513)] = 51;
            filterToken[GroupTable.IncreaseToolbox(4516)] = 52;
            filterToken[GroupTable.IncreaseToolbox(4519)] = 53;
            // Another small argument, 163, placed among the 45xx run. It gets index 54 purely from
            // its position, in the same way as the entry with 166.
            filterToken[GroupTable.IncreaseToolbox(163)] = 54;
            filterToken[GroupTable.IncreaseToolbox(4522)] = 55;
            filterToken[GroupTable.IncreaseToolbox(4525)] = 56;
            filterToken[GroupTable.IncreaseToolbox(4528)] = 57;
            filterToken[GroupTable.IncreaseToolbox(4531)] = 58;
            filterToken[GroupTable.IncreaseToolbox(4534)] = 59;
            filterToken[GroupTable.IncreaseToolbox(4557)] = 60;
            filterToken[GroupTable.IncreaseToolbox(4576)] = 61;
            filterToken[GroupTable.IncreaseToolbox(4601)] = 62;
            filterToken[GroupTable.IncreaseToolbox(4624)] = 63;
            // The argument 5348 sits between 4624 and 4664. It still maps to 64, the next index in
            // sequence. Inserting a new line anywhere above would shift every later index by one.
            filterToken[GroupTable.IncreaseToolbox(5348)] = 64;
            filterToken[GroupTable.IncreaseToolbox(4664)] = 65;
            filterToken[GroupTable.IncreaseToolbox(4667)] = 66;
            filterToken[GroupTable.IncreaseToolbox(4670)] = 67;
            filterToken[GroupTable.IncreaseToolbox(4673)] = 68;
            filterToken[GroupTable.IncreaseToolbox(4676)] = 69;
            filterToken[GroupTable.IncreaseToolbox(4679)] = 70;
            filterToken[GroupTable.IncreaseToolbox(4682)] = 71;
            filterToken[GroupTable.IncreaseToolbox(4685)] = 72;
            filterToken[GroupTable.IncreaseToolbox(4688)] = 73;
            filterToken[GroupTable.IncreaseToolbox(4691)] = 74;
            filterToken[GroupTable.IncreaseToolbox(4694)] = 75;
            filterToken[GroupTable.IncreaseToolbox(4697)] = 76;
            filterToken[GroupTable.IncreaseToolbox(4700)] = 77;
            filterToken[GroupTable.IncreaseToolbox(4703)] = 78;
            filterToken[GroupTable.IncreaseToolbox(4706)] = 79;
            filterToken[GroupTable.IncreaseToolbox(4709)] = 80;
            filterToken[GroupTable.IncreaseToolbox(4712)] = 81;
            filterToken[GroupTable.IncreaseToolbox(4715)] = 82;
            filterToken[GroupTable.IncreaseToolbox(4718)] = 83;
            filterToken[GroupTable.IncreaseToolbox(4721)] = 84;
            filterToken[GroupTable.IncreaseToolbox(4724)] = 85;
            filterToken[GroupTable.IncreaseToolbox(4727)] = 86;
            filterToken[GroupTable.IncreaseToolbox(4730)] = 87;
            filterToken[GroupTable.IncreaseToolbox(4733)] = 88;
            filterToken[GroupTable.IncreaseToolbox(4736)] = 89;
            filterToken[GroupTable.IncreaseToolbox(4739)] = 90;
            filterToken[GroupTable.IncreaseToolbox(4742)] = 91;
            filterToken[GroupTable.IncreaseToolbox(4761)] = 92;
            filterToken[GroupTable.IncreaseToolbox(4768)] = 93;
            filterToken[GroupTable.IncreaseToolbox(4789)] = 94;
            // First of seven assignments whose argument is 5160. The others are at indices 97,
            // 109, 111, 112, 117 and 125. The indexer setter replaces the value of an existing key
            // instead of throwing as Add would. So if IncreaseToolbox returns the same string each
            // time it gets 5160, each of these lines overwrites the one before.
            filterToken[GroupTable.IncreaseToolbox(5160)] = 95;
            filterToken[GroupTable.IncreaseToolbox(11149)] = 96;
            // Second use of 5160. Under the condition above, index 95 from the earlier line is
            // replaced by 97 here, and 97 is in turn replaced further down.
            filterToken[GroupTable.IncreaseToolbox(5160)] = 97;
            filterToken[GroupTable.IncreaseToolbox(5173)] = 98;
            filterToken[GroupTable.IncreaseToolbox(4881)] = 99;
            filterToken[GroupTable.IncreaseToolbox(5202)] = 100;
            filterToken[GroupTable.IncreaseToolbox(5283)] = 101;
            filterToken[GroupTable.IncreaseToolbox(5080)] = 102;
            filterToken[GroupTable.IncreaseToolbox(5093)] = 103;
            filterToken[GroupTable.IncreaseToolbox(5370)] = 104;
            filterToken[GroupTable.IncreaseToolbox(5300)] = 105;
            filterToken[GroupTable.IncreaseToolbox(6394)] = 106;
            filterToken[GroupTable.IncreaseToolbox(5001)] = 107;
            filterToken[GroupTable.IncreaseToolbox(5602)] = 108;
            // Third use of 5160. Only the last assignment to a key decides what a lookup returns,
            // so whether 109 survives depends on the lines below it.
            filterToken[GroupTable.IncreaseToolbox(5160)] = 109;
            filterToken[GroupTable.IncreaseToolbox(6507)] = 110;
            filterToken[GroupTable.IncreaseToolbox(5160)] = 111;
            // Fifth use of 5160, directly after the fourth one on the line above. With a repeated
            // key, the earlier of two adjacent lines has no lasting effect on the table.
            filterToken[GroupTable.IncreaseToolbox(5160)] = 112;
            filterToken[GroupTable.IncreaseToolbox(4645)] = 113;
            filterToken[GroupTable.IncreaseToolbox(4150)] = 114;
            filterToken[GroupTable.IncreaseToolbox(4949)] = 115;
            filterToken[GroupTable.IncreaseToolbox(5227)] = 116;
            filterToken[GroupTable.IncreaseToolbox(5160)] = 117;
            filterToken[GroupTable.IncreaseToolbox(5067)] = 118;
            filterToken[GroupTable.IncreaseToolbox(5535)] = 119;
            filterToken[GroupTable.IncreaseToolbox(5391)] = 120;
            filterToken[GroupTable.IncreaseToolbox(5755)] = 121;
            filterToken[GroupTable.IncreaseToolbox(6859)] = 122;
            filterToken[GroupTable.IncreaseToolbox(5028)] = 123;
            filterToken[GroupTable.IncreaseToolbox(5680)] = 124;
            // Last assignment with 5160. If that argument always yields one string, a lookup of it
            // returns 125, and no lookup returns 95, 97, 109, 111, 112 or 117.
            filterToken[GroupTable.IncreaseToolbox(5160)] = 125;
            filterToken[GroupTable.IncreaseToolbox(6972)] = 126;
            filterToken[GroupTable.IncreaseToolbox(6488)] = 127;
            filterToken[GroupTable.IncreaseToolbox(4810)] = 128;
            filterToken[GroupTable.IncreaseToolbox(4831)] = 129;
            filterToken[GroupTable.IncreaseToolbox(4840)] = 130;
            filterToken[GroupTable.IncreaseToolbox(4909)] = 131;
            filterToken[GroupTable.IncreaseToolbox(4874)] = 132;
            filterToken[GroupTable.IncreaseToolbox(5860)] = 133;
            filterToken[GroupTable.IncreaseToolbox(4894)] = 134;
            filterToken[GroupTable.IncreaseToolbox(5445)] = 135;
            filterToken[GroupTable.IncreaseToolbox(6036)] = 136;
            filterToken[GroupTable.IncreaseToolbox(5553)] = 137;
            filterToken[GroupTable.IncreaseToolbox(4974)] = 138;
            filterToken[GroupTable.IncreaseToolbox(5729)] = 139;
            // The argument 4248 also appeared at index 13. If both calls yield the same string,
            // this line replaces 13 with 140, and index 13 becomes unreachable through the table.
            // Moving this line above the earlier one would flip the result to 13.
            filterToken[GroupTable.IncreaseToolbox(4248)] = 140;
            filterToken[GroupTable.IncreaseToolbox(5953)] = 141;
            filterToken[GroupTable.IncreaseToolbox(5402)] = 142;
            filterToken[GroupTable.IncreaseToolbox(5879)] = 143;
            filterToken[GroupTable.IncreaseToolbox(5796)] = 144;
            filterToken[GroupTable.IncreaseToolbox(5930)] = 145;
            filterToken[GroupTable.IncreaseToolbox(6009)] = 146;
            filterToken[GroupTable.IncreaseToolbox(5359)] = 147;
            filterToken[GroupTable.IncreaseToolbox(5750)] = 148;
            filterToken[GroupTable.IncreaseToolbox(5141)] = 149;
            filterToken[GroupTable.IncreaseToolbox(5112)] = 150;
            filterToken[GroupTable.IncreaseToolbox(5471)] = 151;
            filterToken[GroupTable.IncreaseToolbox(5706)] = 152;
            filterToken[GroupTable.IncreaseToolbox(5607)] = 153;
            filterToken[GroupTable.IncreaseToolbox(5254)] = 154;
            filterToken[GroupTable.IncreaseToolbox(5826)] = 155;
            filterToken[GroupTable.IncreaseToolbox(5781)] = 156;
            filterToken[GroupTable.IncreaseToolbox(5903)] = 157;
            filterToken[GroupTable.IncreaseToolbox(5323)] = 158;
            filterToken[GroupTable.IncreaseToolbox(6110)] = 159;
            filterToken[GroupTable.IncreaseToolbox(6055)] = 160;
            filterToken[GroupTable.IncreaseToolbox(6068)] = 161;
            filterToken[GroupTable.IncreaseToolbox(6134)] = 162;
            filterToken[GroupTable.IncreaseToolbox(6091)] = 163;
            filterToken[GroupTable.IncreaseToolbox(6123)] = 164;
            filterToken[GroupTable.IncreaseToolbox(5548)] = 165;
            filterToken[GroupTable.IncreaseToolbox(6147)] = 166;
            filterToken[GroupTable.IncreaseToolbox(6219)] = 167;
            filterToken[GroupTable.IncreaseToolbox(6164)] = 168;
            filterToken[GroupTable.IncreaseToolbox(6177)] = 169;
            filterToken[GroupTable.IncreaseToolbox(6200)] = 170;
            filterToken[GroupTable.IncreaseToolbox(6287)] = 171;
            filterToken[GroupTable.IncreaseToolbox(6232)] = 172;
            filterToken[GroupTable.IncreaseToolbox(6245)] = 173;
            filterToken[GroupTable.IncreaseToolbox(6268)] = 174;
            filterToken[GroupTable.IncreaseToolbox(5774)] = 175;
            filterToken[GroupTable.IncreaseToolbox(6300)] = 176;
            filterToken[GroupTable.IncreaseToolbox(6368)] = 177;
            filterToken[GroupTable.IncreaseToolbox(6313)] = 178;
            filterToken[GroupTable.IncreaseToolbox(6326)] = 179;
            filterToken[GroupTable.IncreaseToolbox(6381)] = 180;
            filterToken[GroupTable.IncreaseToolbox(6349)] = 181;
            filterToken[GroupTable.IncreaseToolbox(5992)] = 182;
            filterToken[GroupTable.IncreaseToolbox(5589)] = 183;
            filterToken[GroupTable.IncreaseToolbox(6462)] = 184;
            filterToken[GroupTable.IncreaseToolbox(6407)] = 185;
            filterToken[GroupTable.IncreaseToolbox(6420)] = 186;
            filterToken[GroupTable.IncreaseToolbox(6443)] = 187;
            filterToken[GroupTable.IncreaseToolbox(6475)] = 188;
            filterToken[GroupTable.IncreaseToolbox(5815)] = 189;
            filterToken[GroupTable.IncreaseToolbox(5685)] = 190;
            filterToken[GroupTable.IncreaseToolbox(6575)] = 191;
            filterToken[GroupTable.IncreaseToolbox(6520)] = 192;
            filterToken[GroupTable.IncreaseToolbox(6533)] = 193;
            filterToken[GroupTable.IncreaseToolbox(6599)] = 194;
            filterToken[GroupTable.IncreaseToolbox(6556)] = 195;
            filterToken[GroupTable.IncreaseToolbox(6588)] = 196;
            filterToken[GroupTable.IncreaseToolbox(5632)] = 197;
            filterToken[GroupTable.IncreaseToolbox(6612)] = 198;
            filterToken[GroupTable.IncreaseToolbox(6684)] = 199;
            filterToken[GroupTable.IncreaseToolbox(6629)] = 200;
            // Final entry, so 223 assignments in all, indexed 0 to 222. If the repeated arguments
            // collapse as described above and every other argument yields a distinct string, the
            // table ends with 223 − 6 − 1 = 216 keys. The largest index a lookup can return is
            // 222. Any code that treats the values as a dense range 0 to 222 would meet gaps at
            // the overwritten indices.
            filterToken[GroupTable.IncreaseToolbox(6642)] = 201;
            filterToken[GroupTable.IncreaseToolbox(6665)] = 202;
            filterToken[GroupTable.IncreaseToolbox(6752)] = 203;
            filterToken[GroupTable.IncreaseToolbox(6697)] = 204;
            filterToken[GroupTable.IncreaseToolbox(6710)] = 205;
            filterToken[GroupTable.IncreaseToolbox(6733)] = 206;
            filterToken[GroupTable.IncreaseToolbox(5985)] = 207;
            filterToken[GroupTable.IncreaseToolbox(6765)] = 208;
            filterToken[GroupTable.IncreaseToolbox(6833)] = 209;
            filterToken[GroupTable.IncreaseToolbox(6778)] = 210;
            filterToken[GroupTable.IncreaseToolbox(6791)] = 211;
            filterToken[GroupTable.IncreaseToolbox(6846)] = 212;
            filterToken[GroupTable.IncreaseToolbox(6814)] = 213;
            filterToken[GroupTable.IncreaseToolbox(5847)] = 214;
            filterToken[GroupTable.IncreaseToolbox(5667)] = 215;
            filterToken[GroupTable.IncreaseToolbox(6927)] = 216;
            filterToken[GroupTable.IncreaseToolbox(6872)] = 217;
            filterToken[GroupTable.IncreaseToolbox(6885)] = 218;
            filterToken[GroupTable.IncreaseToolbox(6908)] = 219;
            filterToken[GroupTable.IncreaseToolbox(6940)] = 220;
            filterToken[GroupTable.IncreaseToolbox(5892)] = 221;
            filterToken[GroupTable.IncreaseToolbox(6953)] = 222;
        }
	}
}
