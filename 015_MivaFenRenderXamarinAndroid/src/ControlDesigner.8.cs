/*
 * Builds a static lookup table that maps strings, each produced by GroupTable.IncreaseToolbox from
 * an integer argument, to consecutive integer positions from 0 through 222. DisconnectOutline is
 * the only member in this part of ControlDesigner. It replaces the shared static field
 * currentOutput with a fresh dictionary and fills it in one fixed order. That order matters
 * because the dictionary indexer overwrites, so where two calls yield the same string, the later
 * position is the one kept. Each call discards the previous table by assigning a new dictionary to
 * the field.
 */
namespace MivaFen.Render.Xamarin.Android
{
    using System.Collections.Generic;

    internal partial class ControlDesigner : BitmapHelper
    {
        /// <summary>
        /// Rebuilds currentOutput from scratch; it takes no input and returns nothing, so its whole
        /// effect is the new dictionary left in the static field. The positions assigned run 0
        /// through 222 without gaps, but the table can hold fewer than 223 entries, because setting
        /// the indexer on an existing key replaces its value instead of adding an entry. The
        /// argument 5160 is passed seven times and 4248 twice, so if IncreaseToolbox gives one
        /// string per argument, those keys end with 125 and 140 and the table holds 216 entries.
        /// </summary>
        private static void DisconnectOutline()
        {
            // A new instance is assigned, so any reference taken from the old table still sees the
            // old contents. The default comparer for string keys matches by exact, case-sensitive
            // ordinal equality, so a string that differs only in case finds no position.
            currentOutput = new Dictionary<string, int>();
            // Each line uses the indexer, not Add, so a repeated key takes the newer position
            // instead of throwing ArgumentException. A null string from IncreaseToolbox would
            // still throw ArgumentNullException and leave the table partly filled, since the field
            // was already replaced on the line above.
            currentOutput[GroupTable.IncreaseToolbox(4041)] = 0;
            currentOutput[GroupTable.IncreaseToolbox(4052)] = 1;
            currentOutput[GroupTable.IncreaseToolbox(4065)] = 2;
            currentOutput[GroupTable.IncreaseToolbox(4082)] = 3;
            currentOutput[GroupTable.IncreaseToolbox(4103)] = 4;
            currentOutput[GroupTable.IncreaseToolbox(4116)] = 5;
            currentOutput[GroupTable.IncreaseToolbox(4131)] = 6;
            currentOutput[GroupTable.IncreaseToolbox(4926)] = 7;
            currentOutput[GroupTable.IncreaseToolbox(4171)] = 8;
            currentOutput[GroupTable.IncreaseToolbox(4190)] = 9;
            currentOutput[GroupTable.IncreaseToolbox(4211)] = 10;
            currentOutput[GroupTable.IncreaseToolbox(4228)] = 11;
            currentOutput[GroupTable.IncreaseToolbox(4237)] = 12;
            // The string from 4248 gets position 13 here, but the same argument is passed again
            // further down with 140. If both calls return equal strings, that later write is the
            // value that stays, and 13 ends up owned by no key.
            currentOutput[GroupTable.IncreaseToolbox(4248)] = 13;
            currentOutput[GroupTable.IncreaseToolbox(4261)] = 14;
            currentOutput[GroupTable.IncreaseToolbox(4274)] = 15;
            currentOutput[GroupTable.IncreaseToolbox(4285)] = 16;
            currentOutput[GroupTable.IncreaseToolbox(4294)] = 17;
            currentOutput[GroupTable.IncreaseToolbox(4301)] = 18;
            currentOutput[GroupTable.IncreaseToolbox(4308)] = 19;
            currentOutput[GroupTable.IncreaseToolbox(4319)] = 20;
            currentOutput[GroupTable.IncreaseToolbox(4328)] = 21;
            currentOutput[GroupTable.IncreaseToolbox(4337)] = 22;
            currentOutput[GroupTable.IncreaseToolbox(4344)] = 23;
            currentOutput[GroupTable.IncreaseToolbox(4355)] = 24;
            currentOutput[GroupTable.IncreaseToolbox(4366)] = 25;
            currentOutput[GroupTable.IncreaseToolbox(4375)] = 26;
            currentOutput[GroupTable.IncreaseToolbox(4386)] = 27;
            currentOutput[GroupTable.IncreaseToolbox(4405)] = 28;
            // Positions are literals, not a running counter, so inserting or removing a line means
            // renumbering every later value to keep the 0 to 222 run unbroken.
            currentOutput[GroupTable.IncreaseToolbox(4414)] = 29;
            currentOutput[GroupTable.IncreaseToolbox(4425)] = 30;
            currentOutput[GroupTable.IncreaseToolbox(4440)] = 31;
            currentOutput[GroupTable.IncreaseToolbox(4457)] = 32;
            currentOutput[GroupTable.IncreaseToolbox(4462)] = 33;
            currentOutput[GroupTable.IncreaseToolbox(4465)] = 34;
            currentOutput[GroupTable.IncreaseToolbox(4468)] = 35;
            currentOutput[GroupTable.IncreaseToolbox(4471)] = 36;
            currentOutput[GroupTable.IncreaseToolbox(4474)] = 37;
            currentOutput[GroupTable.IncreaseToolbox(4477)] = 38;
            currentOutput[GroupTable.IncreaseToolbox(4480)] = 39;
            // Positions follow line order, not argument order: 166 gets 40 between arguments 4480
            // and 4483, so reordering lines would change which string owns which position.
            currentOutput[GroupTable.IncreaseToolbox(166)] = 40;
            currentOutput[GroupTable.IncreaseToolbox(4483)] = 41;
            currentOutput[GroupTable.IncreaseToolbox(4486)] = 42;
            currentOutput[GroupTable.IncreaseToolbox(4489)] = 43;
            currentOutput[GroupTable.IncreaseToolbox(4492)] = 44;
            currentOutput[GroupTable.IncreaseToolbox(4495)] = 45;
            currentOutput[GroupTable.IncreaseToolbox(4498)] = 46;
            currentOutput[GroupTable.IncreaseToolbox(4501)] = 47;
            currentOutput[GroupTable.IncreaseToolbox(4504)] = 48;
            currentOutput[GroupTable.IncreaseToolbox(4507)] = 49;
            currentOutput[GroupTable.IncreaseToolbox(4510)] = 50;
            currentOutput[GroupTable.IncreaseToolbox(4513)] = 51;
            currentOutput[GroupTable.IncreaseToolbox(4516)] = 52;
            currentOutput[GroupTable.IncreaseToolbox(4519)] = 53;
            currentOutput[GroupTable.IncreaseToolbox(163)] = 54;
            currentOutput[GroupTable.IncreaseToolbox(4522)] = 55;
            currentOutput[GroupTable.IncreaseToolbox(4525)] = 56;
            currentOutput[GroupTable.IncreaseToolbox(4528)] = 57;
            currentOutput[GroupTable.IncreaseToolbox(4531)] = 58;
            currentOutput[GroupTable.IncreaseToolbox(4534)] = 59;
            currentOutput[GroupTable.IncreaseToolbox(4557)] = 60;
            currentOutput[GroupTable.IncreaseToolbox(4576)] = 61;
            currentOutput[GroupTable.IncreaseToolbox(4601)] = 62;
            currentOutput[GroupTable.IncreaseToolbox(4624)] = 63;
            // 5348 breaks the rising run of arguments here, yet it still takes 64 simply because
            // of where its line sits.
            currentOutput[GroupTable.IncreaseToolbox(5348)] = 64;
            currentOutput[GroupTable.IncreaseToolbox(4664)] = 65;
            currentOutput[GroupTable.IncreaseToolbox(4667)] = 66;
            currentOutput[GroupTable.IncreaseToolbox(4670)] = 67;
            currentOutput[GroupTable.IncreaseToolbox(4673)] = 68;
            currentOutput[GroupTable.IncreaseToolbox(4676)] = 69;
            currentOutput[GroupTable.IncreaseToolbox(4679)] = 70;
            currentOutput[GroupTable.IncreaseToolbox(4682)] = 71;
            currentOutput[GroupTable.IncreaseToolbox(4685)] = 72;
            currentOutput[GroupTable.IncreaseToolbox(4688)] = 73;
            currentOutput[GroupTable.IncreaseToolbox(4691)] = 74;
            currentOutput[GroupTable.IncreaseToolbox(4694)] = 75;
            currentOutput[GroupTable.IncreaseToolbox(4697)] = 76;
            currentOutput[GroupTable.IncreaseToolbox(4700)] = 77;
            currentOutput[GroupTable.IncreaseToolbox(4703)] = 78;
            currentOutput[GroupTable.IncreaseToolbox(4706)] = 79;
            currentOutput[GroupTable.IncreaseToolbox(4709)] = 80;
            currentOutput[GroupTable.IncreaseToolbox(4712)] = 81;
            currentOutput[GroupTable.IncreaseToolbox(4715)] = 82;
            currentOutput[GroupTable.IncreaseToolbox(4718)] = 83;
            currentOutput[GroupTable.IncreaseToolbox(4721)] = 84;
            currentOutput[GroupTable.IncreaseToolbox(4724)] = 85;
            currentOutput[GroupTable.IncreaseToolbox(4727)] = 86;
            currentOutput[GroupTable.IncreaseToolbox(4730)] = 87;
            currentOutput[GroupTable.IncreaseToolbox(4733)] = 88;
            currentOutput[GroupTable.IncreaseToolbox(4736)] = 89;
            currentOutput[GroupTable.IncreaseToolbox(4739)] = 90;
            currentOutput[GroupTable.IncreaseToolbox(4742)] = 91;
            currentOutput[GroupTable.IncreaseToolbox(4761)] = 92;
            currentOutput[GroupTable.IncreaseToolbox(4768)] = 93;
            currentOutput[GroupTable.IncreaseToolbox(4789)] = 94;
            // This is the first of seven calls with argument 5160. When the strings are equal,
            // position 95 is overwritten by 97 two lines later, so a lookup expecting 95 under
            // this key gets a different number.
            currentOutput[GroupTable.IncreaseToolbox(5160)] = 95;
            currentOutput[GroupTable.IncreaseToolbox(11149)] = 96;
            // For the repeated key, the value after this line is 97. It then becomes 109, 111,
            // 112, 117 and finally 125, with each write replacing the last.
            currentOutput[GroupTable.IncreaseToolbox(5160)] = 97;
            currentOutput[GroupTable.IncreaseToolbox(5173)] = 98;
            currentOutput[GroupTable.IncreaseToolbox(4881)] = 99;
            currentOutput[GroupTable.IncreaseToolbox(5202)] = 100;
            currentOutput[GroupTable.IncreaseToolbox(5283)] = 101;
            currentOutput[GroupTable.IncreaseToolbox(5080)] = 102;
            currentOutput[GroupTable.IncreaseToolbox(5093)] = 103;
            currentOutput[GroupTable.IncreaseToolbox(5370)] = 104;
            currentOutput[GroupTable.IncreaseToolbox(5300)] = 105;
            currentOutput[GroupTable.IncreaseToolbox(6394)] = 106;
            currentOutput[GroupTable.IncreaseToolbox(5001)] = 107;
            currentOutput[GroupTable.IncreaseToolbox(5602)] = 108;
            currentOutput[GroupTable.IncreaseToolbox(5160)] = 109;
            currentOutput[GroupTable.IncreaseToolbox(6507)] = 110;
            // Positions 111 and 112 land on the same key back to back when the calls agree, so 111
            // is replaced at once.
            currentOutput[GroupTable.IncreaseToolbox(5160)] = 111;
            currentOutput[GroupTable.IncreaseToolbox(5160)] = 112;
            currentOutput[GroupTable.IncreaseToolbox(4645)] = 113;
            currentOutput[GroupTable.IncreaseToolbox(4150)] = 114;
            currentOutput[GroupTable.IncreaseToolbox(4949)] = 115;
            currentOutput[GroupTable.IncreaseToolbox(5227)] = 116;
            currentOutput[GroupTable.IncreaseToolbox(5160)] = 117;
            currentOutput[GroupTable.IncreaseToolbox(5067)] = 118;
            currentOutput[GroupTable.IncreaseToolbox(5535)] = 119;
            currentOutput[GroupTable.IncreaseToolbox(5391)] = 120;
            currentOutput[GroupTable.IncreaseToolbox(5755)] = 121;
            currentOutput[GroupTable.IncreaseToolbox(6859)] = 122;
            currentOutput[GroupTable.IncreaseToolbox(5028)] = 123;
            currentOutput[GroupTable.IncreaseToolbox(5680)] = 124;
            // This is the last write with argument 5160, so 125 is the position that key keeps
            // after the method returns.
            currentOutput[GroupTable.IncreaseToolbox(5160)] = 125;
            currentOutput[GroupTable.IncreaseToolbox(6972)] = 126;
            currentOutput[GroupTable.IncreaseToolbox(6488)] = 127;
            // From here on the arguments jump back and forth rather than rising with the position.
            // Each line names its own argument and position, so the argument alone never predicts
            // where a string lands.
            currentOutput[GroupTable.IncreaseToolbox(4810)] = 128;
            currentOutput[GroupTable.IncreaseToolbox(4831)] = 129;
            currentOutput[GroupTable.IncreaseToolbox(4840)] = 130;
            currentOutput[GroupTable.IncreaseToolbox(4909)] = 131;
            currentOutput[GroupTable.IncreaseToolbox(4874)] = 132;
            currentOutput[GroupTable.IncreaseToolbox(5860)] = 133;
            currentOutput[GroupTable.IncreaseToolbox(4894)] = 134;
            currentOutput[GroupTable.IncreaseToolbox(5445)] = 135;
            currentOutput[GroupTable.IncreaseToolbox(6036)] = 136;
            currentOutput[GroupTable.IncreaseToolbox(5553)] = 137;
            currentOutput[GroupTable.IncreaseToolbox(4974)] = 138;
            currentOutput[GroupTable.IncreaseToolbox(5729)] = 139;
            // This is the second use of 4248. When both calls return the same string, it replaces
            // position 13 from earlier with 140, so 13 is gone from the finished table.
            currentOutput[GroupTable.IncreaseToolbox(4248)] = 140;
            currentOutput[GroupTable.IncreaseToolbox(5953)] = 141;
            currentOutput[GroupTable.IncreaseToolbox(5402)] = 142;
            currentOutput[GroupTable.IncreaseToolbox(5879)] = 143;
            currentOutput[GroupTable.IncreaseToolbox(5796)] = 144;
            currentOutput[GroupTable.IncreaseToolbox(5930)] = 145;
            currentOutput[GroupTable.IncreaseToolbox(6009)] = 146;
            currentOutput[GroupTable.IncreaseToolbox(5359)] = 147;
            currentOutput[GroupTable.IncreaseToolbox(5750)] = 148;
            currentOutput[GroupTable.IncreaseToolbox(5141)] = 149;
            currentOutput[GroupTable.IncreaseToolbox(5112)] = 150;
            currentOutput[GroupTable.IncreaseToolbox(5471)] = 151;
            currentOutput[GroupTable.IncreaseToolbox(5706)] = 152;
            currentOutput[GroupTable.IncreaseToolbox(5607)] = 153;
            currentOutput[GroupTable.IncreaseToolbox(5254)] = 154;
            currentOutput[GroupTable.IncreaseToolbox(5826)] = 155;
            currentOutput[GroupTable.IncreaseToolbox(5781)] = 156;
            currentOutput[GroupTable.IncreaseToolbox(5903)] = 157;
            currentOutput[GroupTable.IncreaseToolbox(5323)] = 158;
            currentOutput[GroupTable.IncreaseToolbox(6110)] = 159;
            currentOutput[GroupTable.IncreaseToolbox(6055)] = 160;
            currentOutput[GroupTable.IncreaseToolbox(6068)] = 161;
            currentOutput[GroupTable.IncreaseToolbox(6134)] = 162;
            currentOutput[GroupTable.IncreaseToolbox(6091)] = 163;
            currentOutput[GroupTable.IncreaseToolbox(6123)] = 164;
            // 5548 is an argument below 6000 placed among the 6000s. Its position, 165, comes only
            // from this line, not from where the argument sits numerically.
            currentOutput[GroupTable.IncreaseToolbox(5548)] = 165;
            currentOutput[GroupTable.IncreaseToolbox(6147)] = 166;
            currentOutput[GroupTable.IncreaseToolbox(6219)] = 167;
            currentOutput[GroupTable.IncreaseToolbox(6164)] = 168;
            currentOutput[GroupTable.IncreaseToolbox(6177)] = 169;
            currentOutput[GroupTable.IncreaseToolbox(6200)] = 170;
            currentOutput[GroupTable.IncreaseToolbox(6287)] = 171;
            currentOutput[GroupTable.IncreaseToolbox(6232)] = 172;
            currentOutput[GroupTable.IncreaseToolbox(6245)] = 173;
            currentOutput[GroupTable.IncreaseToolbox(6268)] = 174;
            currentOutput[GroupTable.IncreaseToolbox(5774)] = 175;
            currentOutput[GroupTable.IncreaseToolbox(6300)] = 176;
            currentOutput[GroupTable.IncreaseToolbox(6368)] = 177;
            currentOutput[GroupTable.IncreaseToolbox(6313)] = 178;
            currentOutput[GroupTable.IncreaseToolbox(6326)] = 179;
            currentOutput[GroupTable.IncreaseToolbox(6381)] = 180;
            currentOutput[GroupTable.IncreaseToolbox(6349)] = 181;
            currentOutput[GroupTable.IncreaseToolbox(5992)] = 182;
            currentOutput[GroupTable.IncreaseToolbox(5589)] = 183;
            currentOutput[GroupTable.IncreaseToolbox(6462)] = 184;
            currentOutput[GroupTable.IncreaseToolbox(6407)] = 185;
            currentOutput[GroupTable.IncreaseToolbox(6420)] = 186;
            currentOutput[GroupTable.IncreaseToolbox(6443)] = 187;
            currentOutput[GroupTable.IncreaseToolbox(6475)] = 188;
            currentOutput[GroupTable.IncreaseToolbox(5815)] = 189;
            currentOutput[GroupTable.IncreaseToolbox(5685)] = 190;
            currentOutput[GroupTable.IncreaseToolbox(6575)] = 191;
            currentOutput[GroupTable.IncreaseToolbox(6520)] = 192;
            currentOutput[GroupTable.IncreaseToolbox(6533)] = 193;
            currentOutput[GroupTable.IncreaseToolbox(6599)] = 194;
            currentOutput[GroupTable.IncreaseToolbox(6556)] = 195;
            currentOutput[GroupTable.IncreaseToolbox(6588)] = 196;
            currentOutput[GroupTable.IncreaseToolbox(5632)] = 197;
            currentOutput[GroupTable.IncreaseToolbox(6612)] = 198;
            currentOutput[GroupTable.IncreaseToolbox(6684)] = 199;
            currentOutput[GroupTable.IncreaseToolbox(6629)] = 200;
            currentOutput[GroupTable.IncreaseToolbox(6642)] = 201;
            currentOutput[GroupTable.IncreaseToolbox(6665)] = 202;
            currentOutput[GroupTable.IncreaseToolbox(6752)] = 203;
            currentOutput[GroupTable.IncreaseToolbox(6697)] = 204;
            currentOutput[GroupTable.IncreaseToolbox(6710)] = 205;
            currentOutput[GroupTable.IncreaseToolbox(6733)] = 206;
            currentOutput[GroupTable.IncreaseToolbox(5985)] = 207;
            currentOutput[GroupTable.IncreaseToolbox(6765)] = 208;
            currentOutput[GroupTable.IncreaseToolbox(6833)] = 209;
            currentOutput[GroupTable.IncreaseToolbox(6778)] = 210;
            currentOutput[GroupTable.IncreaseToolbox(6791)] = 211;
            currentOutput[GroupTable.IncreaseToolbox(6846)] = 212;
            currentOutput[GroupTable.IncreaseToolbox(6814)] = 213;
            currentOutput[GroupTable.IncreaseToolbox(5847)] = 214;
            currentOutput[GroupTable.IncreaseToolbox(5667)] = 215;
            currentOutput[GroupTable.IncreaseToolbox(6927)] = 216;
            currentOutput[GroupTable.IncreaseToolbox(6872)] = 217;
            currentOutput[GroupTable.IncreaseToolbox(6885)] = 218;
            currentOutput[GroupTable.IncreaseToolbox(6908)] = 219;
            currentOutput[GroupTable.IncreaseToolbox(6940)] = 220;
            currentOutput[GroupTable.IncreaseToolbox(5892)] = 221;
            // This is the final and highest position, 222, which makes 223 assignments in all, one
            // per position. Nothing after this line checks how many distinct keys the table ended
            // up with.
            currentOutput[GroupTable.IncreaseToolbox(6953)] = 222;
        }
    }
}
