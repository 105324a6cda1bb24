/*
 * Two private static factories each build a new TemplateTree from literal tables and return it.
 * Each one sets a name string and a true flag, then adds one OutlineTable of zeros. Next it adds
 * DomainService entries unpacked row by row from a three-column ushort table. Last, it appends a
 * flat ushort array to DisconnectDatabase. The two methods share no state, and both split the
 * packed middle column the same way.
 */
using System.Collections.Generic;
namespace  MivaFen.Render.Uwp {internal partial class TemplateTree{private static TemplateTree ConnectToolbox(){TemplateTree created;
		// created and provider refer to the same new object, and every setting below goes through
		// provider.
		TemplateTree provider;
		created = new TemplateTree ();
		provider = created;
		// The name is stored exactly as written; DisableAddin sets a different string and
		// otherwise follows the same steps.
		provider . OrderStore = "UniJIS-UCS2-V";
		provider . CloseServer = true;
		// A single OutlineTable built from three zeros is added before any DomainService rows, and
		// this method adds no other OutlineTable.
		provider . ReplaceTreeNode . Add (new OutlineTable(0,0,0));
		// Each row holds a first column, a packed middle column and a third column, and rows
		// ascend by first column. In rows whose middle value has low bits 2, the third column
		// climbs 0, 2, 4, 6, 10, 13, 17, 40, and so on. Each step equals the previous such row's
		// third value plus its shifted middle value plus one. The last such row, 113 with shifted
		// value 3, reaches 116, the final index of the 117-entry cursor array below.
		ushort[,]record;record=new ushort[,]
		{{(ushort)176,(ushort)0,(ushort)8269},
		{(ushort)8208,(ushort)0,(ushort)7893},
		{(ushort)8213,(ushort)6,(ushort)0},
		{(ushort)8216,(ushort)5,(ushort)8281},
		{(ushort)8220,(ushort)5,(ushort)8279},
		{(ushort)8229,(ushort)6,(ushort)2},
		{(ushort)8242,(ushort)6,(ushort)4},
		{(ushort)8592,(ushort)14,(ushort)6},
		{(ushort)8597,(ushort)0,(ushort)12214},
		{(ushort)8644,(ushort)10,(ushort)10},
		{(ushort)8678,(ushort)14,(ushort)13},
		{(ushort)8741,(ushort)0,(ushort)7895},
		{(ushort)8764,(ushort)0,(ushort)7894},
		{(ushort)8943,(ushort)0,(ushort)7897},
		{(ushort)9472,(ushort)5,(ushort)7481},
		{(ushort)9474,(ushort)5,(ushort)7479},
		{(ushort)9476,(ushort)5,(ushort)7485},
		{(ushort)9478,(ushort)5,(ushort)7483},
		{(ushort)9480,(ushort)5,(ushort)7489},
		{(ushort)9482,(ushort)5,(ushort)7487},
		{(ushort)9484,(ushort)90,(ushort)17},
		{(ushort)9507,(ushort)5,(ushort)7530},
		{(ushort)9509,(ushort)30,(ushort)40},
		{(ushort)9517,(ushort)9,(ushort)7517},
		{(ushort)9520,(ushort)0,(ushort)7516},
		{(ushort)9521,(ushort)9,(ushort)7520},
		{(ushort)9524,(ushort)0,(ushort)7507},
		{(ushort)9525,(ushort)9,(ushort)7509},
		{(ushort)9528,(ushort)0,(ushort)7508},
		{(ushort)9529,(ushort)9,(ushort)7512},
		{(ushort)9533,(ushort)9,(ushort)7543},
		{(ushort)9536,(ushort)34,(ushort)48},
		{(ushort)9545,(ushort)5,(ushort)7550},
		{(ushort)9756,(ushort)14,(ushort)57},
		{(ushort)9986,(ushort)0,(ushort)12178},
		{(ushort)10145,(ushort)0,(ushort)8209},
		{(ushort)12289,(ushort)5,(ushort)7887},
		{(ushort)12296,(ushort)37,(ushort)7907},
		{(ushort)12307,(ushort)0,(ushort)8270},
		{(ushort)12308,(ushort)5,(ushort)7901},
		{(ushort)12316,(ushort)6,(ushort)61},
		{(ushort)12319,(ushort)0,(ushort)7957},
		{(ushort)12353,(ushort)0,(ushort)7918},
		{(ushort)12355,(ushort)0,(ushort)7919},
		{(ushort)12357,(ushort)0,(ushort)7920},
		{(ushort)12359,(ushort)0,(ushort)7921},
		{(ushort)12361,(ushort)0,(ushort)7922},
		{(ushort)12387,(ushort)0,(ushort)7923},
		{(ushort)12419,(ushort)0,(ushort)7924},
		{(ushort)12421,(ushort)0,(ushort)7925},
		{(ushort)12423,(ushort)0,(ushort)7926},
		{(ushort)12430,(ushort)0,(ushort)7927},
		{(ushort)12443,(ushort)6,(ushort)63},
		{(ushort)12449,(ushort)0,(ushort)7928},
		{(ushort)12451,(ushort)0,(ushort)7929},
		{(ushort)12453,(ushort)0,(ushort)7930},
		{(ushort)12455,(ushort)0,(ushort)7931},
		{(ushort)12457,(ushort)0,(ushort)7932},
		{(ushort)12483,(ushort)0,(ushort)7933},
		{(ushort)12515,(ushort)0,(ushort)7934},
		{(ushort)12517,(ushort)0,(ushort)7935},
		{(ushort)12519,(ushort)0,(ushort)7936},
		{(ushort)12526,(ushort)0,(ushort)7937},
		{(ushort)12533,(ushort)5,(ushort)7938},
		{(ushort)12540,(ushort)0,(ushort)7891},
		{(ushort)13056,(ushort)0,(ushort)8350},
		{(ushort)13057,(ushort)5,(ushort)11958},
		{(ushort)13059,(ushort)42,(ushort)65},
		{(ushort)13070,(ushort)21,(ushort)11973},
		{(ushort)13076,(ushort)22,(ushort)76},
		{(ushort)13082,(ushort)13,(ushort)11984},
		{(ushort)13086,(ushort)0,(ushort)8353},
		{(ushort)13087,(ushort)9,(ushort)11988},
		{(ushort)13090,(ushort)22,(ushort)82},
		{(ushort)13096,(ushort)5,(ushort)11996},
		{(ushort)13098,(ushort)6,(ushort)88},
		{(ushort)13101,(ushort)0,(ushort)11999},
		{(ushort)13102,(ushort)9,(ushort)12002},
		{(ushort)13105,(ushort)10,(ushort)90},
		{(ushort)13108,(ushort)5,(ushort)12008},
		{(ushort)13110,(ushort)30,(ushort)93},
		{(ushort)13118,(ushort)9,(ushort)12020},
		{(ushort)13121,(ushort)6,(ushort)101},
		{(ushort)13123,(ushort)13,(ushort)12023},
		{(ushort)13127,(ushort)14,(ushort)103},
		{(ushort)13131,(ushort)5,(ushort)12028},
		{(ushort)13133,(ushort)6,(ushort)107},
		{(ushort)13135,(ushort)5,(ushort)12030},
		{(ushort)13137,(ushort)14,(ushort)109},
		{(ushort)13141,(ushort)5,(ushort)12039},
		{(ushort)13143,(ushort)0,(ushort)8344},
		{(ushort)13183,(ushort)0,(ushort)8324},
		{(ushort)65288,(ushort)5,(ushort)7899},
		{(ushort)65292,(ushort)0,(ushort)8268},
		{(ushort)65294,(ushort)0,(ushort)8274},
		{(ushort)65309,(ushort)0,(ushort)7917},
		{(ushort)65339,(ushort)0,(ushort)7903},
		{(ushort)65341,(ushort)0,(ushort)7904},
		{(ushort)65343,(ushort)0,(ushort)7890},
		{(ushort)65371,(ushort)14,(ushort)113},
		{(ushort)65507,(ushort)0,(ushort)7889},
		};
		int count;
		{
		// GetLength(0) gives the row count, 101 here; an empty table would add no DomainService
		// entries.
		count = record . GetLength (0);
		// For row {9484, 90, 17}, 90 >> 2 = 22 and 90 & 3 = 2, giving DomainService(9484, 22,
		// (MethodCollection)2, 17); row {8216, 5, 8281} gives 1 and 1. The shift leaves at most 14
		// bits, so the 0xffff mask and ushort cast lose nothing, and only MethodCollection values
		// 0 to 3 can arise.
		for (int index = 0; index < count; index ++) provider . DisconnectStream . Add (new DomainService(record[index, 0],(ushort) ((int)record[index, 1] >> 2 & (int) 0xffff),(MethodCollection) ((int)record[index, 1] & 3),record[index, 2]));
		}
		ushort[]cursor;cursor=new ushort[]{
		(ushort) 7892,
		(ushort) 7895,
		(ushort) 7898,
		(ushort) 7897,
		(ushort) 8273,
		(ushort) 8283,
		(ushort) 738,
		(ushort) 736,
		(ushort) 739,
		(ushort) 737,
		(ushort) 8311,
		(ushort) 8310,
		(ushort) 8312,
		(ushort) 8012,
		(ushort) 8014,
		(ushort) 8011,
		(ushort) 8013,
		(ushort) 7495,
		(ushort) 7497,
		(ushort) 7496,
		(ushort) 7498,
		(ushort) 7503,
		(ushort) 7505,
		(ushort) 7504,
		(ushort) 7506,
		(ushort) 7491,
		(ushort) 7493,
		(ushort) 7492,
		(ushort) 7494,
		(ushort) 7499,
		(ushort) 7501,
		(ushort) 7500,
		(ushort) 7502,
		(ushort) 7523,
		(ushort) 7527,
		(ushort) 7525,
		(ushort) 7524,
		(ushort) 7526,
		(ushort) 7529,
		(ushort) 7528,
		(ushort) 7535,
		(ushort) 7533,
		(ushort) 7532,
		(ushort) 7534,
		(ushort) 7537,
		(ushort) 7536,
		(ushort) 7538,
		(ushort) 7515,
		(ushort) 7541,
		(ushort) 7540,
		(ushort) 7542,
		(ushort) 7547,
		(ushort) 7549,
		(ushort) 7546,
		(ushort) 7548,
		(ushort) 7553,
		(ushort) 7552,
		(ushort) 8221,
		(ushort) 8219,
		(ushort) 8222,
		(ushort) 8220,
		(ushort) 7894,
		(ushort) 7956,
		(ushort) 8272,
		(ushort) 8271,
		(ushort) 8338,
		(ushort) 11960,
		(ushort) 8333,
		(ushort) 11961,
		(ushort) 11965,
		(ushort) 11963,
		(ushort) 11968,
		(ushort) 11966,
		(ushort) 11970,
		(ushort) 11972,
		(ushort) 7950,
		(ushort) 7941,
		(ushort) 8340,
		(ushort) 8330,
		(ushort) 11980,
		(ushort) 8339,
		(ushort) 11982,
		(ushort) 8329,
		(ushort) 8348,
		(ushort) 11991,
		(ushort) 11993,
		(ushort) 7951,
		(ushort) 7945,
		(ushort) 8356,
		(ushort) 7953,
		(ushort) 8358,
		(ushort) 12005,
		(ushort) 8334,
		(ushort) 7947,
		(ushort) 12014,
		(ushort) 12016,
		(ushort) 8343,
		(ushort) 12017,
		(ushort) 8349,
		(ushort) 12010,
		(ushort) 12018,
		(ushort) 12019,
		(ushort) 8347,
		(ushort) 8357,
		(ushort) 12027,
		(ushort) 7940,
		(ushort) 7954,
		(ushort) 7943,
		(ushort) 8337,
		(ushort) 7948,
		(ushort) 12034,
		(ushort) 12038,
		(ushort) 12035,
		(ushort) 7905,
		(ushort) 7896,
		(ushort) 7906,
		(ushort) 7894
		};
		// AddRange appends all 117 values in array order, after the DomainService rows, keeping
		// 7894, which appears twice, in both of its places.
		provider . DisconnectDatabase . AddRange(cursor);
		return provider;
		}
		/// <summary>
		/// Follows the same construction steps as ConnectToolbox, with a four-row table and a
		/// one-value cursor array.
		/// </summary>
		private static TemplateTree DisableAddin(){TemplateTree created;
		TemplateTree provider;
		created = new TemplateTree ();
		provider = created;
		provider . OrderStore = "UniJIS-UCS2-HW-H";
		provider . CloseServer = true;
		provider . ReplaceTreeNode . Add (new OutlineTable(0,0,0));
		// Row {32, 237, 231} unpacks to 237 >> 2 = 59 and 237 & 3 = 1, row {93, 133, 292} to 33
		// and 1, and rows {92, 0, 8719} and {165, 0, 291} to 0 and 0. No row here has low bits 2.
		ushort[,]record;record=new ushort[,]
		{{(ushort)32,(ushort) 237,(ushort)231},
		{(ushort)92,(ushort) 0,(ushort)8719},
		{(ushort)93,(ushort) 133,(ushort)292},
		{(ushort)165,(ushort) 0,(ushort)291},
		};
		int count;
		{
		count = record . GetLength (0);
		// The unpacking matches ConnectToolbox, so a change to the packed layout must be made in
		// both loops.
		for (int index = 0; index < count; index ++) provider . DisconnectStream . Add (new DomainService(record[index, 0],(ushort) ((int)record[index, 1] >> 2 & (int) 0xffff),(MethodCollection) ((int)record[index, 1] & 3),record[index, 2]));
		}
		// The single value is 0, so DisconnectDatabase receives exactly one entry.
		ushort[]cursor;cursor=new ushort[]{
		(ushort) 0
		};
		provider . DisconnectDatabase . AddRange(cursor);
		// Neither method caches its result, so each call rebuilds the tables and returns a
		// separate object.
		return provider;
		}}}
