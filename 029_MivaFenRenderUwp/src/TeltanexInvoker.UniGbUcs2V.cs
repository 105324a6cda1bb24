/*
 * Builds and returns a new TeltanexInvoker set up with the name "UniGB-UCS2-V", CloseQueue set to
 * true, a single all-zero ReferenceAttribute, one SolutionResolver per row of the table below, and
 * four values appended to InsertStore.
 */
namespace MivaFen.Render.Uwp {
	internal partial class TeltanexInvoker {
		private static TeltanexInvoker CheckDevice() {
			TeltanexInvoker teltanexInvoker = new TeltanexInvoker();
			teltanexInvoker.TestConnection = "UniGB-UCS2-V";
			teltanexInvoker.CloseQueue = true;
			teltanexInvoker.EditAssistant.Add(new ReferenceAttribute(0, 0, 0));
			System.UInt16[,] array = new System.UInt16[22, 3] {
				{
					8212,
					0,
					598
				},
				{
					8230,
					0,
					599
				},
				{
					8741,
					0,
					7708
				},
				{
					12289,
					6,
					0
				},
				{
					12296,
					29,
					584
				},
				{
					12304,
					5,
					594
				},
				{
					12307,
					0,
					7706
				},
				{
					12308,
					5,
					582
				},
				{
					12310,
					5,
					592
				},
				{
					65281,
					0,
					578
				},
				{
					65288,
					5,
					580
				},
				{
					65292,
					0,
					573
				},
				{
					65294,
					0,
					7707
				},
				{
					65306,
					5,
					576
				},
				{
					65309,
					0,
					7708
				},
				{
					65311,
					0,
					579
				},
				{
					65339,
					0,
					7709
				},
				{
					65341,
					0,
					7710
				},
				{
					65343,
					0,
					600
				},
				{
					65371,
					0,
					596
				},
				{
					65373,
					6,
					2
				},
				{
					65507,
					0,
					7711
				}
			};
			// GetLength(0) gives the row count, 22, so the loop adds exactly 22 resolvers in table
			// order.
			System.Int32 num = array.GetLength(0);
			for (
			System.Int32 i = 0;
			i < num;
			i = i + 1) {
				// The middle column packs two values: shifting right by two gives the second
				// argument, and the low two bits become the RegistryDesigner. For the row 12296,
				// 29, 584, 29 >> 2 is 7 and 29 & 3 is 1.
				teltanexInvoker.SearchSolution.Add(new SolutionResolver(array[i, 0], (System.UInt16)(array[i, 1] >> 2
				& 65535), (RegistryDesigner)(array[i, 1]
				& 3), array[i, 2]));
			}
			System.UInt16[] stringInstrumentingTestData = new System.UInt16[4] {
				575,
				574,
				597,
				7704
	       };
			teltanexInvoker.InsertStore.AddRange(stringInstrumentingTestData);
			return teltanexInvoker;
		}
	}
}
