/*
 * Fills the shared static field nextWrapper with a new string-to-int lookup, numbering 0 through
 * 222 in line order. Each key is whatever GroupTable.IncreaseToolbox returns for a numeric
 * argument. The values are fixed literals, so the table's contents depend on that call alone.
 * Within this code, the method's only effect is replacing the field, so anything that reads
 * nextWrapper sees this table only after IncreaseAddin has run. When the same key is written more
 * than once, the last value written stays.
 */
namespace MivaFen.Render.Xamarin.Android
{
    /// <summary>
    /// Control designer.
    /// </summary>
    internal partial class ControlDesigner : BitmapHelper
    {
        #region Methods (Static) (1)

        // Static Methods (1) 

        private static void IncreaseAddin()
        {
            // A new Dictionary is built with the default comparer rather than clearing the old
            // one. Keys therefore match only by exact, case-sensitive string equality. Any
            // reference to an earlier table held elsewhere keeps its old contents once the field
            // points here. Because the field is assigned before it is filled, code reading
            // nextWrapper from another thread while this runs could see a partly filled table.
            nextWrapper = new System.Collections.Generic.Dictionary<string, int>();
            // Each line stores one call's string under the next integer, starting at 0. The value
            // is a literal set by position, not computed from the argument: 4041 maps to 0 and
            // 4052 maps to 1. The indexer is used instead of Add, so an equal key written later
            // replaces the earlier value instead of throwing. A null key would still throw
            // ArgumentNullException.
            nextWrapper[GroupTable.IncreaseToolbox(4041)] = 0;
            nextWrapper[GroupTable.IncreaseToolbox(4052)] = 1;
            nextWrapper[GroupTable.IncreaseToolbox(4065)] = 2;
            nextWrapper[GroupTable.IncreaseToolbox(4082)] = 3;
            nextWrapper[GroupTable.IncreaseToolbox(4103)] = 4;
            nextWrapper[GroupTable.IncreaseToolbox(4116)] = 5;
            nextWrapper[GroupTable.IncreaseToolbox(4131)] = 6;
            nextWrapper[GroupTable.IncreaseToolbox(4926)] = 7;
            nextWrapper[GroupTable.IncreaseToolbox(4171)] = 8;
            nextWrapper[GroupTable.IncreaseToolbox(4190)] = 9;
            nextWrapper[GroupTable.IncreaseToolbox(4211)] = 10;
            nextWrapper[GroupTable.IncreaseToolbox(4228)] = 11;
            nextWrapper[GroupTable.IncreaseToolbox(4237)] = 12;
            nextWrapper[GroupTable.IncreaseToolbox(4248)] = 13;
            nextWrapper[GroupTable.IncreaseToolbox(4261)] = 14;
            nextWrapper[GroupTable.IncreaseToolbox(4274)] = 15;
            nextWrapper[GroupTable.IncreaseToolbox(4285)] = 16;
            nextWrapper[GroupTable.IncreaseToolbox(4294)] = 17;
            nextWrapper[GroupTable.IncreaseToolbox(4301)] = 18;
            nextWrapper[GroupTable.IncreaseToolbox(4308)] = 19;
            nextWrapper[GroupTable.IncreaseToolbox(4319)] = 20;
            nextWrapper[GroupTable.IncreaseToolbox(4328)] = 21;
            nextWrapper[GroupTable.IncreaseToolbox(4337)] = 22;
            nextWrapper[GroupTable.IncreaseToolbox(4344)] = 23;
            nextWrapper[GroupTable.IncreaseToolbox(4355)] = 24;
            nextWrapper[GroupTable.IncreaseToolbox(4366)] = 25;
            nextWrapper[GroupTable.IncreaseToolbox(4375)] = 26;
            nextWrapper[GroupTable.IncreaseToolbox(4386)] = 27;
            nextWrapper[GroupTable.IncreaseToolbox(4405)] = 28;
            nextWrapper[GroupTable.IncreaseToolbox(4414)] = 29;
            nextWrapper[GroupTable.IncreaseToolbox(4425)] = 30;
            nextWrapper[GroupTable.IncreaseToolbox(4440)] = 31;
            nextWrapper[GroupTable.IncreaseToolbox(4457)] = 32;
            nextWrapper[GroupTable.IncreaseToolbox(4462)] = 33;
            nextWrapper[GroupTable.IncreaseToolbox(4465)] = 34;
            nextWrapper[GroupTable.IncreaseToolbox(4468)] = 35;
            nextWrapper[GroupTable.IncreaseToolbox(4471)] = 36;
            nextWrapper[GroupTable.IncreaseToolbox(4474)] = 37;
            nextWrapper[GroupTable.IncreaseToolbox(4477)] = 38;
            nextWrapper[GroupTable.IncreaseToolbox(4480)] = 39;
            // This argument is far below its neighbours, but it only chooses the key. The stored
            // value 40 still follows 39 purely by position.
            nextWrapper[GroupTable.IncreaseToolbox(166)] = 40;
            nextWrapper[GroupTable.IncreaseToolbox(4483)] = 41;
            nextWrapper[GroupTable.IncreaseToolbox(4486)] = 42;
            nextWrapper[GroupTable.IncreaseToolbox(4489)] = 43;
            nextWrapper[GroupTable.IncreaseToolbox(4492)] = 44;
            nextWrapper[GroupTable.IncreaseToolbox(4495)] = 45;
            nextWrapper[GroupTable.IncreaseToolbox(4498)] = 46;
            nextWrapper[GroupTable.IncreaseToolbox(4501)] = 47;
            nextWrapper[GroupTable.IncreaseToolbox(4504)] = 48;
            nextWrapper[GroupTable.IncreaseToolbox(4507)] = 49;
            nextWrapper[GroupTable.IncreaseToolbox(4510)] = 50;
            nextWrapper[GroupTable.IncreaseToolbox(4513)] = 51;
            nextWrapper[GroupTable.IncreaseToolbox(4516)] = 52;
            nextWrapper[GroupTable.IncreaseToolbox(4519)] = 53;
            // As with value 40, this low argument does not break the sequence; 54 follows 53.
            nextWrapper[GroupTable.IncreaseToolbox(163)] = 54;
            nextWrapper[GroupTable.IncreaseToolbox(4522)] = 55;
            nextWrapper[GroupTable.IncreaseToolbox(4525)] = 56;
            nextWrapper[GroupTable.IncreaseToolbox(4528)] = 57;
            nextWrapper[GroupTable.IncreaseToolbox(4531)] = 58;
            nextWrapper[GroupTable.IncreaseToolbox(4534)] = 59;
            nextWrapper[GroupTable.IncreaseToolbox(4557)] = 60;
            nextWrapper[GroupTable.IncreaseToolbox(4576)] = 61;
            nextWrapper[GroupTable.IncreaseToolbox(4601)] = 62;
            nextWrapper[GroupTable.IncreaseToolbox(4624)] = 63;
            nextWrapper[GroupTable.IncreaseToolbox(5348)] = 64;
            // From here to value 91, the arguments step by 3 (4664, 4667 and on to 4742) while the
            // values step by 1. This shows again that values follow line order, not the argument.
            nextWrapper[GroupTable.IncreaseToolbox(4664)] = 65;
            nextWrapper[GroupTable.IncreaseToolbox(4667)] = 66;
            nextWrapper[GroupTable.IncreaseToolbox(4670)] = 67;
            nextWrapper[GroupTable.IncreaseToolbox(4673)] = 68;
            nextWrapper[GroupTable.IncreaseToolbox(4676)] = 69;
            nextWrapper[GroupTable.IncreaseToolbox(4679)] = 70;
            nextWrapper[GroupTable.IncreaseToolbox(4682)] = 71;
            nextWrapper[GroupTable.IncreaseToolbox(4685)] = 72;
            nextWrapper[GroupTable.IncreaseToolbox(4688)] = 73;
            nextWrapper[GroupTable.IncreaseToolbox(4691)] = 74;
            nextWrapper[GroupTable.IncreaseToolbox(4694)] = 75;
            nextWrapper[GroupTable.IncreaseToolbox(4697)] = 76;
            nextWrapper[GroupTable.IncreaseToolbox(4700)] = 77;
            nextWrapper[GroupTable.IncreaseToolbox(4703)] = 78;
            nextWrapper[GroupTable.IncreaseToolbox(4706)] = 79;
            nextWrapper[GroupTable.IncreaseToolbox(4709)] = 80;
            nextWrapper[GroupTable.IncreaseToolbox(4712)] = 81;
            nextWrapper[GroupTable.IncreaseToolbox(4715)] = 82;
            nextWrapper[GroupTable.IncreaseToolbox(4718)] = 83;
            nextWrapper[GroupTable.IncreaseToolbox(4721)] = 84;
            nextWrapper[GroupTable.IncreaseToolbox(4724)] = 85;
            nextWrapper[GroupTable.IncreaseToolbox(4727)] = 86;
            nextWrapper[GroupTable.IncreaseToolbox(4730)] = 87;
            nextWrapper[GroupTable.IncreaseToolbox(4733)] = 88;
            nextWrapper[GroupTable.IncreaseToolbox(4736)] = 89;
            nextWrapper[GroupTable.IncreaseToolbox(4739)] = 90;
            nextWrapper[GroupTable.IncreaseToolbox(4742)] = 91;
            nextWrapper[GroupTable.IncreaseToolbox(4761)] = 92;
            nextWrapper[GroupTable.IncreaseToolbox(4768)] = 93;
            nextWrapper[GroupTable.IncreaseToolbox(4789)] = 94;
            // Argument 5160 first appears here with value 95. It recurs for 97, 109, 111, 112, 117
            // and 125. If IncreaseToolbox returns the same string for the same argument, each
            // repeat overwrites this entry and the key ends holding 125. No key would then map to
            // 95, 97, 109, 111, 112 or 117.
            nextWrapper[GroupTable.IncreaseToolbox(5160)] = 95;
            // This is the largest argument passed, yet its value 96 is still just its position,
            // between two writes for argument 5160.
            nextWrapper[GroupTable.IncreaseToolbox(11149)] = 96;
            // This is the second write for argument 5160. Under the same-string condition, it
            // replaces the 95 set two lines above.
            nextWrapper[GroupTable.IncreaseToolbox(5160)] = 97;
            nextWrapper[GroupTable.IncreaseToolbox(5173)] = 98;
            nextWrapper[GroupTable.IncreaseToolbox(4881)] = 99;
            nextWrapper[GroupTable.IncreaseToolbox(5202)] = 100;
            nextWrapper[GroupTable.IncreaseToolbox(5283)] = 101;
            nextWrapper[GroupTable.IncreaseToolbox(5080)] = 102;
            nextWrapper[GroupTable.IncreaseToolbox(5093)] = 103;
            nextWrapper[GroupTable.IncreaseToolbox(5370)] = 104;
            nextWrapper[GroupTable.IncreaseToolbox(5300)] = 105;
            nextWrapper[GroupTable.IncreaseToolbox(6394)] = 106;
            nextWrapper[GroupTable.IncreaseToolbox(5001)] = 107;
            nextWrapper[GroupTable.IncreaseToolbox(5602)] = 108;
            // This is another repeat of argument 5160. Under the same-string condition, 109
            // replaces 97 and is itself replaced two lines below.
            nextWrapper[GroupTable.IncreaseToolbox(5160)] = 109;
            nextWrapper[GroupTable.IncreaseToolbox(6507)] = 110;
            nextWrapper[GroupTable.IncreaseToolbox(5160)] = 111;
            nextWrapper[GroupTable.IncreaseToolbox(5160)] = 112;
            nextWrapper[GroupTable.IncreaseToolbox(4645)] = 113;
            nextWrapper[GroupTable.IncreaseToolbox(4150)] = 114;
            nextWrapper[GroupTable.IncreaseToolbox(4949)] = 115;
            nextWrapper[GroupTable.IncreaseToolbox(5227)] = 116;
            // Argument 5160 again. Under the same-string condition, 117 replaces the 112 written a
            // few lines above.
            nextWrapper[GroupTable.IncreaseToolbox(5160)] = 117;
            nextWrapper[GroupTable.IncreaseToolbox(5067)] = 118;
            nextWrapper[GroupTable.IncreaseToolbox(5535)] = 119;
            nextWrapper[GroupTable.IncreaseToolbox(5391)] = 120;
            nextWrapper[GroupTable.IncreaseToolbox(5755)] = 121;
            nextWrapper[GroupTable.IncreaseToolbox(6859)] = 122;
            nextWrapper[GroupTable.IncreaseToolbox(5028)] = 123;
            nextWrapper[GroupTable.IncreaseToolbox(5680)] = 124;
            // This is the last write for argument 5160, so under the same-string condition 125 is
            // the value that key keeps. Those seven writes for one argument leave at most one
            // entry.
            nextWrapper[GroupTable.IncreaseToolbox(5160)] = 125;
            nextWrapper[GroupTable.IncreaseToolbox(6972)] = 126;
            nextWrapper[GroupTable.IncreaseToolbox(6488)] = 127;
            // Each value is a literal, so inserting or removing a line here does not renumber the
            // lines after it. Adding an entry that reuses an existing number would make two keys
            // share that value.
            nextWrapper[GroupTable.IncreaseToolbox(4810)] = 128;
            nextWrapper[GroupTable.IncreaseToolbox(4831)] = 129;
            nextWrapper[GroupTable.IncreaseToolbox(4840)] = 130;
            nextWrapper[GroupTable.IncreaseToolbox(4909)] = 131;
            nextWrapper[GroupTable.IncreaseToolbox(4874)] = 132;
            nextWrapper[GroupTable.IncreaseToolbox(5860)] = 133;
            nextWrapper[GroupTable.IncreaseToolbox(4894)] = 134;
            nextWrapper[GroupTable.IncreaseToolbox(5445)] = 135;
            nextWrapper[GroupTable.IncreaseToolbox(6036)] = 136;
            nextWrapper[GroupTable.IncreaseToolbox(5553)] = 137;
            nextWrapper[GroupTable.IncreaseToolbox(4974)] = 138;
            nextWrapper[GroupTable.IncreaseToolbox(5729)] = 139;
            // Argument 4248 was already used for value 13. Under the same-string condition, this
            // line replaces 13 with 140 for that key, and no entry keeps 13. With the repeats of
            // 5160, these two arguments alone take seven of the 223 writes away from the final
            // entry count.
            nextWrapper[GroupTable.IncreaseToolbox(4248)] = 140;
            nextWrapper[GroupTable.IncreaseToolbox(5953)] = 141;
            nextWrapper[GroupTable.IncreaseToolbox(5402)] = 142;
            nextWrapper[GroupTable.IncreaseToolbox(5879)] = 143;
            nextWrapper[GroupTable.IncreaseToolbox(5796)] = 144;
            nextWrapper[GroupTable.IncreaseToolbox(5930)] = 145;
            nextWrapper[GroupTable.IncreaseToolbox(6009)] = 146;
            nextWrapper[GroupTable.IncreaseToolbox(5359)] = 147;
            nextWrapper[GroupTable.IncreaseToolbox(5750)] = 148;
            nextWrapper[GroupTable.IncreaseToolbox(5141)] = 149;
            nextWrapper[GroupTable.IncreaseToolbox(5112)] = 150;
            nextWrapper[GroupTable.IncreaseToolbox(5471)] = 151;
            nextWrapper[GroupTable.IncreaseToolbox(5706)] = 152;
            nextWrapper[GroupTable.IncreaseToolbox(5607)] = 153;
            nextWrapper[GroupTable.IncreaseToolbox(5254)] = 154;
            nextWrapper[GroupTable.IncreaseToolbox(5826)] = 155;
            nextWrapper[GroupTable.IncreaseToolbox(5781)] = 156;
            nextWrapper[GroupTable.IncreaseToolbox(5903)] = 157;
            nextWrapper[GroupTable.IncreaseToolbox(5323)] = 158;
            nextWrapper[GroupTable.IncreaseToolbox(6110)] = 159;
            // The arguments here are not sorted, but that has no effect. A Dictionary keeps no
            // meaningful order, and each value comes from its own literal.
            nextWrapper[GroupTable.IncreaseToolbox(6055)] = 160;
            nextWrapper[GroupTable.IncreaseToolbox(6068)] = 161;
            nextWrapper[GroupTable.IncreaseToolbox(6134)] = 162;
            nextWrapper[GroupTable.IncreaseToolbox(6091)] = 163;
            nextWrapper[GroupTable.IncreaseToolbox(6123)] = 164;
            nextWrapper[GroupTable.IncreaseToolbox(5548)] = 165;
            nextWrapper[GroupTable.IncreaseToolbox(6147)] = 166;
            nextWrapper[GroupTable.IncreaseToolbox(6219)] = 167;
            nextWrapper[GroupTable.IncreaseToolbox(6164)] = 168;
            nextWrapper[GroupTable.IncreaseToolbox(6177)] = 169;
            nextWrapper[GroupTable.IncreaseToolbox(6200)] = 170;
            nextWrapper[GroupTable.IncreaseToolbox(6287)] = 171;
            nextWrapper[GroupTable.IncreaseToolbox(6232)] = 172;
            nextWrapper[GroupTable.IncreaseToolbox(6245)] = 173;
            nextWrapper[GroupTable.IncreaseToolbox(6268)] = 174;
            nextWrapper[GroupTable.IncreaseToolbox(5774)] = 175;
            nextWrapper[GroupTable.IncreaseToolbox(6300)] = 176;
            nextWrapper[GroupTable.IncreaseToolbox(6368)] = 177;
            nextWrapper[GroupTable.IncreaseToolbox(6313)] = 178;
            nextWrapper[GroupTable.IncreaseToolbox(6326)] = 179;
            nextWrapper[GroupTable.IncreaseToolbox(6381)] = 180;
            nextWrapper[GroupTable.IncreaseToolbox(6349)] = 181;
            nextWrapper[GroupTable.IncreaseToolbox(5992)] = 182;
            nextWrapper[GroupTable.IncreaseToolbox(5589)] = 183;
            // Lookups use the strings, not these arguments. Reading through the indexer with a
            // string that no call produced throws KeyNotFoundException, while TryGetValue returns
            // false.
            nextWrapper[GroupTable.IncreaseToolbox(6462)] = 184;
            nextWrapper[GroupTable.IncreaseToolbox(6407)] = 185;
            nextWrapper[GroupTable.IncreaseToolbox(6420)] = 186;
            nextWrapper[GroupTable.IncreaseToolbox(6443)] = 187;
            nextWrapper[GroupTable.IncreaseToolbox(6475)] = 188;
            nextWrapper[GroupTable.IncreaseToolbox(5815)] = 189;
            nextWrapper[GroupTable.IncreaseToolbox(5685)] = 190;
            nextWrapper[GroupTable.IncreaseToolbox(6575)] = 191;
            nextWrapper[GroupTable.IncreaseToolbox(6520)] = 192;
            nextWrapper[GroupTable.IncreaseToolbox(6533)] = 193;
            nextWrapper[GroupTable.IncreaseToolbox(6599)] = 194;
            nextWrapper[GroupTable.IncreaseToolbox(6556)] = 195;
            nextWrapper[GroupTable.IncreaseToolbox(6588)] = 196;
            nextWrapper[GroupTable.IncreaseToolbox(5632)] = 197;
            nextWrapper[GroupTable.IncreaseToolbox(6612)] = 198;
            nextWrapper[GroupTable.IncreaseToolbox(6684)] = 199;
            nextWrapper[GroupTable.IncreaseToolbox(6629)] = 200;
            nextWrapper[GroupTable.IncreaseToolbox(6642)] = 201;
            nextWrapper[GroupTable.IncreaseToolbox(6665)] = 202;
            nextWrapper[GroupTable.IncreaseToolbox(6752)] = 203;
            nextWrapper[GroupTable.IncreaseToolbox(6697)] = 204;
            nextWrapper[GroupTable.IncreaseToolbox(6710)] = 205;
            // This is the second-to-last entry. Like the rest, it depends on its call returning a
            // non-null string, or the method stops here with an exception and leaves the table
            // partly filled.
            nextWrapper[GroupTable.IncreaseToolbox(6733)] = 206;
            nextWrapper[GroupTable.IncreaseToolbox(5985)] = 207;
            nextWrapper[GroupTable.IncreaseToolbox(6765)] = 208;
            nextWrapper[GroupTable.IncreaseToolbox(6833)] = 209;
            nextWrapper[GroupTable.IncreaseToolbox(6778)] = 210;
            nextWrapper[GroupTable.IncreaseToolbox(6791)] = 211;
            nextWrapper[GroupTable.IncreaseToolbox(6846)] = 212;
            nextWrapper[GroupTable.IncreaseToolbox(6814)] = 213;
            nextWrapper[GroupTable.IncreaseToolbox(5847)] = 214;
            nextWrapper[GroupTable.IncreaseToolbox(5667)] = 215;
            nextWrapper[GroupTable.IncreaseToolbox(6927)] = 216;
            nextWrapper[GroupTable.IncreaseToolbox(6872)] = 217;
            nextWrapper[GroupTable.IncreaseToolbox(6885)] = 218;
            nextWrapper[GroupTable.IncreaseToolbox(6908)] = 219;
            nextWrapper[GroupTable.IncreaseToolbox(6940)] = 220;
            nextWrapper[GroupTable.IncreaseToolbox(5892)] = 221;
            // Value 222 closes the sequence, for 223 writes in all, with each number from 0 to 222
            // written once. Under the same-string condition, values whose keys were overwritten
            // cannot be found by key afterwards.
            nextWrapper[GroupTable.IncreaseToolbox(6953)] = 222;
        }

        #endregion Methods 
    }
}
