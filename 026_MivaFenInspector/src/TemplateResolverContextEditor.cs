/*
 * Builds, once per type initialization, the static lookup tables held in the fields rf, rg, rt,
 * tl, tm, tn, to, tp, tx and ty. Every array length, slot index and numeric field comes from
 * PaneManagerContextEditor.SaveLine by an integer key, or is bulk-filled by
 * PaneManagerContextEditor.ToggleDatabase from a key. Every string comes from
 * IconConverterContextEditor.NavigateXmlFile by a key of its own. The two
 * FunctionInvokerContextEditor tables are filled through CreateFunctionInvoker, which turns seven
 * keys into one record plus a name. The data keys rise through the constructor in one run: each
 * table's length key sits just before its entries or contents, and the last key of one table sits
 * just before the length key of the next.
 */
using System;
using System.Text;

namespace MivaFen.Inspector
{
    internal partial class TemplateResolverContextEditor : IDisposable
	{
        /// <summary>
        /// The CLR runs this at most once, before the first use of any static member or the first
        /// instance. If any step throws, for example an unknown encoding name or a slot index
        /// outside an array, the runtime wraps the error in a TypeInitializationException. Every
        /// later use of the type then fails with that same exception, so each read below has to
        /// succeed for the class to be usable at all.
        /// </summary>
        static TemplateResolverContextEditor()
		{
			// The length of rf is itself read from SaveLine, at key 2746676, four below the first
			// index key 2746680. Nothing checks it against the 172 slot assignments that follow. A
			// smaller length throws IndexOutOfRangeException, and a larger one leaves the trailing
			// slots null.
			FunctionInvokerContextEditor[] array = new FunctionInvokerContextEditor[PaneManagerContextEditor.SaveLine(2746676)];
			// Each entry uses eight keys spaced by four. SaveLine(2746680) gives the slot index,
			// and CreateFunctionInvoker reads seven fields from 2746684 through 2746708. The next
			// entry's index key is therefore 2746712, 32 above this one.
			array[PaneManagerContextEditor.SaveLine(2746680)] = CreateFunctionInvoker(2746684, IconConverterContextEditor.NavigateXmlFile(758813));
			// This entry passes the same name key, 758813, as the entry above. Both records get
			// the string NavigateXmlFile returns for that key, while their numeric fields come
			// from different keys. The same pairing recurs wherever a name key repeats in these
			// tables.
			array[PaneManagerContextEditor.SaveLine(2746712)] = CreateFunctionInvoker(2746716, IconConverterContextEditor.NavigateXmlFile(758813));
			// The 32-key step holds for every entry of this table. This third entry reads its
			// index at 2746744 and its fields at 2746748 through 2746772.
			array[PaneManagerContextEditor.SaveLine(2746744)] = CreateFunctionInvoker(2746748, IconConverterContextEditor.NavigateXmlFile(758836));
			array[PaneManagerContextEditor.SaveLine(2746776)] = CreateFunctionInvoker(2746780, IconConverterContextEditor.NavigateXmlFile(758865));
			array[PaneManagerContextEditor.SaveLine(2746808)] = CreateFunctionInvoker(2746812, IconConverterContextEditor.NavigateXmlFile(758865));
			array[PaneManagerContextEditor.SaveLine(2746840)] = CreateFunctionInvoker(2746844, IconConverterContextEditor.NavigateXmlFile(750829));
			array[PaneManagerContextEditor.SaveLine(2746872)] = CreateFunctionInvoker(2746876, IconConverterContextEditor.NavigateXmlFile(750829));
			array[PaneManagerContextEditor.SaveLine(2746904)] = CreateFunctionInvoker(2746908, IconConverterContextEditor.NavigateXmlFile(665446));
			array[PaneManagerContextEditor.SaveLine(2746936)] = CreateFunctionInvoker(2746940, IconConverterContextEditor.NavigateXmlFile(665446));
			array[PaneManagerContextEditor.SaveLine(2746968)] = CreateFunctionInvoker(2746972, IconConverterContextEditor.NavigateXmlFile(757872));
			array[PaneManagerContextEditor.SaveLine(2747000)] = CreateFunctionInvoker(2747004, IconConverterContextEditor.NavigateXmlFile(757872));
			array[PaneManagerContextEditor.SaveLine(2747032)] = CreateFunctionInvoker(2747036, IconConverterContextEditor.NavigateXmlFile(757325));
			array[PaneManagerContextEditor.SaveLine(2747064)] = CreateFunctionInvoker(2747068, IconConverterContextEditor.NavigateXmlFile(757325));
			array[PaneManagerContextEditor.SaveLine(2747096)] = CreateFunctionInvoker(2747100, IconConverterContextEditor.NavigateXmlFile(758886));
			array[PaneManagerContextEditor.SaveLine(2747128)] = CreateFunctionInvoker(2747132, IconConverterContextEditor.NavigateXmlFile(758913));
			array[PaneManagerContextEditor.SaveLine(2747160)] = CreateFunctionInvoker(2747164, IconConverterContextEditor.NavigateXmlFile(758932));
			array[PaneManagerContextEditor.SaveLine(2747192)] = CreateFunctionInvoker(2747196, IconConverterContextEditor.NavigateXmlFile(758953));
			array[PaneManagerContextEditor.SaveLine(2747224)] = CreateFunctionInvoker(2747228, IconConverterContextEditor.NavigateXmlFile(758972));
			array[PaneManagerContextEditor.SaveLine(2747256)] = CreateFunctionInvoker(2747260, IconConverterContextEditor.NavigateXmlFile(758997));
			array[PaneManagerContextEditor.SaveLine(2747288)] = CreateFunctionInvoker(2747292, IconConverterContextEditor.NavigateXmlFile(759030));
			array[PaneManagerContextEditor.SaveLine(2747320)] = CreateFunctionInvoker(2747324, IconConverterContextEditor.NavigateXmlFile(759039));
			// This entry and the next two all pass name key 750951. The runs starting at name keys
			// 751692, 759720, 759977, 760006, 760967, 761133 and 761168 are likewise three entries
			// long.
			array[PaneManagerContextEditor.SaveLine(2747352)] = CreateFunctionInvoker(2747356, IconConverterContextEditor.NavigateXmlFile(750951));
			array[PaneManagerContextEditor.SaveLine(2747384)] = CreateFunctionInvoker(2747388, IconConverterContextEditor.NavigateXmlFile(750951));
			array[PaneManagerContextEditor.SaveLine(2747416)] = CreateFunctionInvoker(2747420, IconConverterContextEditor.NavigateXmlFile(750951));
			array[PaneManagerContextEditor.SaveLine(2747448)] = CreateFunctionInvoker(2747452, IconConverterContextEditor.NavigateXmlFile(652770));
			array[PaneManagerContextEditor.SaveLine(2747480)] = CreateFunctionInvoker(2747484, IconConverterContextEditor.NavigateXmlFile(759050));
			array[PaneManagerContextEditor.SaveLine(2747512)] = CreateFunctionInvoker(2747516, IconConverterContextEditor.NavigateXmlFile(759081));
			array[PaneManagerContextEditor.SaveLine(2747544)] = CreateFunctionInvoker(2747548, IconConverterContextEditor.NavigateXmlFile(759081));
			// Three entries in a row share name key 751692. Each still has its own slot index, so
			// rf holds three records with that name at whatever positions the index keys give.
			array[PaneManagerContextEditor.SaveLine(2747576)] = CreateFunctionInvoker(2747580, IconConverterContextEditor.NavigateXmlFile(751692));
			array[PaneManagerContextEditor.SaveLine(2747608)] = CreateFunctionInvoker(2747612, IconConverterContextEditor.NavigateXmlFile(751692));
			array[PaneManagerContextEditor.SaveLine(2747640)] = CreateFunctionInvoker(2747644, IconConverterContextEditor.NavigateXmlFile(751692));
			array[PaneManagerContextEditor.SaveLine(2747672)] = CreateFunctionInvoker(2747676, IconConverterContextEditor.NavigateXmlFile(759106));
			array[PaneManagerContextEditor.SaveLine(2747704)] = CreateFunctionInvoker(2747708, IconConverterContextEditor.NavigateXmlFile(759135));
			array[PaneManagerContextEditor.SaveLine(2747736)] = CreateFunctionInvoker(2747740, IconConverterContextEditor.NavigateXmlFile(759164));
			array[PaneManagerContextEditor.SaveLine(2747768)] = CreateFunctionInvoker(2747772, IconConverterContextEditor.NavigateXmlFile(759187));
			array[PaneManagerContextEditor.SaveLine(2747800)] = CreateFunctionInvoker(2747804, IconConverterContextEditor.NavigateXmlFile(759210));
			array[PaneManagerContextEditor.SaveLine(2747832)] = CreateFunctionInvoker(2747836, IconConverterContextEditor.NavigateXmlFile(759249));
			array[PaneManagerContextEditor.SaveLine(2747864)] = CreateFunctionInvoker(2747868, IconConverterContextEditor.NavigateXmlFile(759266));
			array[PaneManagerContextEditor.SaveLine(2747896)] = CreateFunctionInvoker(2747900, IconConverterContextEditor.NavigateXmlFile(759285));
			array[PaneManagerContextEditor.SaveLine(2747928)] = CreateFunctionInvoker(2747932, IconConverterContextEditor.NavigateXmlFile(759304));
			array[PaneManagerContextEditor.SaveLine(2747960)] = CreateFunctionInvoker(2747964, IconConverterContextEditor.NavigateXmlFile(759327));
			array[PaneManagerContextEditor.SaveLine(2747992)] = CreateFunctionInvoker(2747996, IconConverterContextEditor.NavigateXmlFile(759356));
			array[PaneManagerContextEditor.SaveLine(2748024)] = CreateFunctionInvoker(2748028, IconConverterContextEditor.NavigateXmlFile(759389));
			array[PaneManagerContextEditor.SaveLine(2748056)] = CreateFunctionInvoker(2748060, IconConverterContextEditor.NavigateXmlFile(759424));
			// Name keys need not rise with the entries. This one, 495727, is far below its
			// neighbours, because each name is fetched by its own key, independent of the field
			// keys.
			array[PaneManagerContextEditor.SaveLine(2748088)] = CreateFunctionInvoker(2748092, IconConverterContextEditor.NavigateXmlFile(495727));
			array[PaneManagerContextEditor.SaveLine(2748120)] = CreateFunctionInvoker(2748124, IconConverterContextEditor.NavigateXmlFile(759453));
			array[PaneManagerContextEditor.SaveLine(2748152)] = CreateFunctionInvoker(2748156, IconConverterContextEditor.NavigateXmlFile(759488));
			array[PaneManagerContextEditor.SaveLine(2748184)] = CreateFunctionInvoker(2748188, IconConverterContextEditor.NavigateXmlFile(759521));
			array[PaneManagerContextEditor.SaveLine(2748216)] = CreateFunctionInvoker(2748220, IconConverterContextEditor.NavigateXmlFile(759538));
			array[PaneManagerContextEditor.SaveLine(2748248)] = CreateFunctionInvoker(2748252, IconConverterContextEditor.NavigateXmlFile(759555));
			array[PaneManagerContextEditor.SaveLine(2748280)] = CreateFunctionInvoker(2748284, IconConverterContextEditor.NavigateXmlFile(759568));
			// Name key 55343 is the lowest passed in either table. It shows again that the name
			// keys and the slot and field keys form separate sequences.
			array[PaneManagerContextEditor.SaveLine(2748312)] = CreateFunctionInvoker(2748316, IconConverterContextEditor.NavigateXmlFile(55343));
			array[PaneManagerContextEditor.SaveLine(2748344)] = CreateFunctionInvoker(2748348, IconConverterContextEditor.NavigateXmlFile(759593));
			array[PaneManagerContextEditor.SaveLine(2748376)] = CreateFunctionInvoker(2748380, IconConverterContextEditor.NavigateXmlFile(759636));
			array[PaneManagerContextEditor.SaveLine(2748408)] = CreateFunctionInvoker(2748412, IconConverterContextEditor.NavigateXmlFile(759653));
			array[PaneManagerContextEditor.SaveLine(2748440)] = CreateFunctionInvoker(2748444, IconConverterContextEditor.NavigateXmlFile(759680));
			array[PaneManagerContextEditor.SaveLine(2748472)] = CreateFunctionInvoker(2748476, IconConverterContextEditor.NavigateXmlFile(759680));
			array[PaneManagerContextEditor.SaveLine(2748504)] = CreateFunctionInvoker(2748508, IconConverterContextEditor.NavigateXmlFile(759699));
			array[PaneManagerContextEditor.SaveLine(2748536)] = CreateFunctionInvoker(2748540, IconConverterContextEditor.NavigateXmlFile(759699));
			array[PaneManagerContextEditor.SaveLine(2748568)] = CreateFunctionInvoker(2748572, IconConverterContextEditor.NavigateXmlFile(750976));
			array[PaneManagerContextEditor.SaveLine(2748600)] = CreateFunctionInvoker(2748604, IconConverterContextEditor.NavigateXmlFile(750976));
			array[PaneManagerContextEditor.SaveLine(2748632)] = CreateFunctionInvoker(2748636, IconConverterContextEditor.NavigateXmlFile(759720));
			array[PaneManagerContextEditor.SaveLine(2748664)] = CreateFunctionInvoker(2748668, IconConverterContextEditor.NavigateXmlFile(759720));
			array[PaneManagerContextEditor.SaveLine(2748696)] = CreateFunctionInvoker(2748700, IconConverterContextEditor.NavigateXmlFile(759720));
			// From here through three lines down, four consecutive entries pass name key 759749,
			// the longest run of one repeated name key in rf.
			array[PaneManagerContextEditor.SaveLine(2748728)] = CreateFunctionInvoker(2748732, IconConverterContextEditor.NavigateXmlFile(759749));
			array[PaneManagerContextEditor.SaveLine(2748760)] = CreateFunctionInvoker(2748764, IconConverterContextEditor.NavigateXmlFile(759749));
			array[PaneManagerContextEditor.SaveLine(2748792)] = CreateFunctionInvoker(2748796, IconConverterContextEditor.NavigateXmlFile(759749));
			array[PaneManagerContextEditor.SaveLine(2748824)] = CreateFunctionInvoker(2748828, IconConverterContextEditor.NavigateXmlFile(759749));
			array[PaneManagerContextEditor.SaveLine(2748856)] = CreateFunctionInvoker(2748860, IconConverterContextEditor.NavigateXmlFile(757790));
			array[PaneManagerContextEditor.SaveLine(2748888)] = CreateFunctionInvoker(2748892, IconConverterContextEditor.NavigateXmlFile(759762));
			array[PaneManagerContextEditor.SaveLine(2748920)] = CreateFunctionInvoker(2748924, IconConverterContextEditor.NavigateXmlFile(759779));
			array[PaneManagerContextEditor.SaveLine(2748952)] = CreateFunctionInvoker(2748956, IconConverterContextEditor.NavigateXmlFile(759804));
			array[PaneManagerContextEditor.SaveLine(2748984)] = CreateFunctionInvoker(2748988, IconConverterContextEditor.NavigateXmlFile(759804));
			array[PaneManagerContextEditor.SaveLine(2749016)] = CreateFunctionInvoker(2749020, IconConverterContextEditor.NavigateXmlFile(759821));
			array[PaneManagerContextEditor.SaveLine(2749048)] = CreateFunctionInvoker(2749052, IconConverterContextEditor.NavigateXmlFile(759848));
			array[PaneManagerContextEditor.SaveLine(2749080)] = CreateFunctionInvoker(2749084, IconConverterContextEditor.NavigateXmlFile(759848));
			array[PaneManagerContextEditor.SaveLine(2749112)] = CreateFunctionInvoker(2749116, IconConverterContextEditor.NavigateXmlFile(759873));
			array[PaneManagerContextEditor.SaveLine(2749144)] = CreateFunctionInvoker(2749148, IconConverterContextEditor.NavigateXmlFile(759898));
			array[PaneManagerContextEditor.SaveLine(2749176)] = CreateFunctionInvoker(2749180, IconConverterContextEditor.NavigateXmlFile(759929));
			array[PaneManagerContextEditor.SaveLine(2749208)] = CreateFunctionInvoker(2749212, IconConverterContextEditor.NavigateXmlFile(759960));
			array[PaneManagerContextEditor.SaveLine(2749240)] = CreateFunctionInvoker(2749244, IconConverterContextEditor.NavigateXmlFile(759977));
			array[PaneManagerContextEditor.SaveLine(2749272)] = CreateFunctionInvoker(2749276, IconConverterContextEditor.NavigateXmlFile(759977));
			array[PaneManagerContextEditor.SaveLine(2749304)] = CreateFunctionInvoker(2749308, IconConverterContextEditor.NavigateXmlFile(759977));
			array[PaneManagerContextEditor.SaveLine(2749336)] = CreateFunctionInvoker(2749340, IconConverterContextEditor.NavigateXmlFile(760006));
			array[PaneManagerContextEditor.SaveLine(2749368)] = CreateFunctionInvoker(2749372, IconConverterContextEditor.NavigateXmlFile(760006));
			array[PaneManagerContextEditor.SaveLine(2749400)] = CreateFunctionInvoker(2749404, IconConverterContextEditor.NavigateXmlFile(760006));
			array[PaneManagerContextEditor.SaveLine(2749432)] = CreateFunctionInvoker(2749436, IconConverterContextEditor.NavigateXmlFile(760035));
			array[PaneManagerContextEditor.SaveLine(2749464)] = CreateFunctionInvoker(2749468, IconConverterContextEditor.NavigateXmlFile(760070));
			array[PaneManagerContextEditor.SaveLine(2749496)] = CreateFunctionInvoker(2749500, IconConverterContextEditor.NavigateXmlFile(760103));
			array[PaneManagerContextEditor.SaveLine(2749528)] = CreateFunctionInvoker(2749532, IconConverterContextEditor.NavigateXmlFile(760136));
			array[PaneManagerContextEditor.SaveLine(2749560)] = CreateFunctionInvoker(2749564, IconConverterContextEditor.NavigateXmlFile(760136));
			array[PaneManagerContextEditor.SaveLine(2749592)] = CreateFunctionInvoker(2749596, IconConverterContextEditor.NavigateXmlFile(760175));
			array[PaneManagerContextEditor.SaveLine(2749624)] = CreateFunctionInvoker(2749628, IconConverterContextEditor.NavigateXmlFile(760194));
			array[PaneManagerContextEditor.SaveLine(2749656)] = CreateFunctionInvoker(2749660, IconConverterContextEditor.NavigateXmlFile(760211));
			array[PaneManagerContextEditor.SaveLine(2749688)] = CreateFunctionInvoker(2749692, IconConverterContextEditor.NavigateXmlFile(760228));
			array[PaneManagerContextEditor.SaveLine(2749720)] = CreateFunctionInvoker(2749724, IconConverterContextEditor.NavigateXmlFile(760228));
			array[PaneManagerContextEditor.SaveLine(2749752)] = CreateFunctionInvoker(2749756, IconConverterContextEditor.NavigateXmlFile(760249));
			array[PaneManagerContextEditor.SaveLine(2749784)] = CreateFunctionInvoker(2749788, IconConverterContextEditor.NavigateXmlFile(760249));
			array[PaneManagerContextEditor.SaveLine(2749816)] = CreateFunctionInvoker(2749820, IconConverterContextEditor.NavigateXmlFile(760268));
			array[PaneManagerContextEditor.SaveLine(2749848)] = CreateFunctionInvoker(2749852, IconConverterContextEditor.NavigateXmlFile(760297));
			array[PaneManagerContextEditor.SaveLine(2749880)] = CreateFunctionInvoker(2749884, IconConverterContextEditor.NavigateXmlFile(760328));
			array[PaneManagerContextEditor.SaveLine(2749912)] = CreateFunctionInvoker(2749916, IconConverterContextEditor.NavigateXmlFile(760355));
			array[PaneManagerContextEditor.SaveLine(2749944)] = CreateFunctionInvoker(2749948, IconConverterContextEditor.NavigateXmlFile(760388));
			array[PaneManagerContextEditor.SaveLine(2749976)] = CreateFunctionInvoker(2749980, IconConverterContextEditor.NavigateXmlFile(760429));
			array[PaneManagerContextEditor.SaveLine(2750008)] = CreateFunctionInvoker(2750012, IconConverterContextEditor.NavigateXmlFile(760468));
			array[PaneManagerContextEditor.SaveLine(2750040)] = CreateFunctionInvoker(2750044, IconConverterContextEditor.NavigateXmlFile(760507));
			array[PaneManagerContextEditor.SaveLine(2750072)] = CreateFunctionInvoker(2750076, IconConverterContextEditor.NavigateXmlFile(760526));
			array[PaneManagerContextEditor.SaveLine(2750104)] = CreateFunctionInvoker(2750108, IconConverterContextEditor.NavigateXmlFile(760551));
			array[PaneManagerContextEditor.SaveLine(2750136)] = CreateFunctionInvoker(2750140, IconConverterContextEditor.NavigateXmlFile(760570));
			array[PaneManagerContextEditor.SaveLine(2750168)] = CreateFunctionInvoker(2750172, IconConverterContextEditor.NavigateXmlFile(760597));
			array[PaneManagerContextEditor.SaveLine(2750200)] = CreateFunctionInvoker(2750204, IconConverterContextEditor.NavigateXmlFile(760620));
			array[PaneManagerContextEditor.SaveLine(2750232)] = CreateFunctionInvoker(2750236, IconConverterContextEditor.NavigateXmlFile(760645));
			array[PaneManagerContextEditor.SaveLine(2750264)] = CreateFunctionInvoker(2750268, IconConverterContextEditor.NavigateXmlFile(760660));
			array[PaneManagerContextEditor.SaveLine(2750296)] = CreateFunctionInvoker(2750300, IconConverterContextEditor.NavigateXmlFile(760711));
			array[PaneManagerContextEditor.SaveLine(2750328)] = CreateFunctionInvoker(2750332, IconConverterContextEditor.NavigateXmlFile(760732));
			array[PaneManagerContextEditor.SaveLine(2750360)] = CreateFunctionInvoker(2750364, IconConverterContextEditor.NavigateXmlFile(760769));
			array[PaneManagerContextEditor.SaveLine(2750392)] = CreateFunctionInvoker(2750396, IconConverterContextEditor.NavigateXmlFile(760804));
			array[PaneManagerContextEditor.SaveLine(2750424)] = CreateFunctionInvoker(2750428, IconConverterContextEditor.NavigateXmlFile(760804));
			array[PaneManagerContextEditor.SaveLine(2750456)] = CreateFunctionInvoker(2750460, IconConverterContextEditor.NavigateXmlFile(760845));
			array[PaneManagerContextEditor.SaveLine(2750488)] = CreateFunctionInvoker(2750492, IconConverterContextEditor.NavigateXmlFile(760872));
			array[PaneManagerContextEditor.SaveLine(2750520)] = CreateFunctionInvoker(2750524, IconConverterContextEditor.NavigateXmlFile(760891));
			array[PaneManagerContextEditor.SaveLine(2750552)] = CreateFunctionInvoker(2750556, IconConverterContextEditor.NavigateXmlFile(760928));
			array[PaneManagerContextEditor.SaveLine(2750584)] = CreateFunctionInvoker(2750588, IconConverterContextEditor.NavigateXmlFile(760967));
			array[PaneManagerContextEditor.SaveLine(2750616)] = CreateFunctionInvoker(2750620, IconConverterContextEditor.NavigateXmlFile(760967));
			array[PaneManagerContextEditor.SaveLine(2750648)] = CreateFunctionInvoker(2750652, IconConverterContextEditor.NavigateXmlFile(760967));
			array[PaneManagerContextEditor.SaveLine(2750680)] = CreateFunctionInvoker(2750684, IconConverterContextEditor.NavigateXmlFile(760988));
			array[PaneManagerContextEditor.SaveLine(2750712)] = CreateFunctionInvoker(2750716, IconConverterContextEditor.NavigateXmlFile(761021));
			array[PaneManagerContextEditor.SaveLine(2750744)] = CreateFunctionInvoker(2750748, IconConverterContextEditor.NavigateXmlFile(761054));
			array[PaneManagerContextEditor.SaveLine(2750776)] = CreateFunctionInvoker(2750780, IconConverterContextEditor.NavigateXmlFile(761054));
			array[PaneManagerContextEditor.SaveLine(2750808)] = CreateFunctionInvoker(2750812, IconConverterContextEditor.NavigateXmlFile(761075));
			array[PaneManagerContextEditor.SaveLine(2750840)] = CreateFunctionInvoker(2750844, IconConverterContextEditor.NavigateXmlFile(761100));
			array[PaneManagerContextEditor.SaveLine(2750872)] = CreateFunctionInvoker(2750876, IconConverterContextEditor.NavigateXmlFile(761133));
			array[PaneManagerContextEditor.SaveLine(2750904)] = CreateFunctionInvoker(2750908, IconConverterContextEditor.NavigateXmlFile(761133));
			array[PaneManagerContextEditor.SaveLine(2750936)] = CreateFunctionInvoker(2750940, IconConverterContextEditor.NavigateXmlFile(761133));
			array[PaneManagerContextEditor.SaveLine(2750968)] = CreateFunctionInvoker(2750972, IconConverterContextEditor.NavigateXmlFile(761168));
			array[PaneManagerContextEditor.SaveLine(2751000)] = CreateFunctionInvoker(2751004, IconConverterContextEditor.NavigateXmlFile(761168));
			array[PaneManagerContextEditor.SaveLine(2751032)] = CreateFunctionInvoker(2751036, IconConverterContextEditor.NavigateXmlFile(761168));
			array[PaneManagerContextEditor.SaveLine(2751064)] = CreateFunctionInvoker(2751068, IconConverterContextEditor.NavigateXmlFile(761199));
			array[PaneManagerContextEditor.SaveLine(2751096)] = CreateFunctionInvoker(2751100, IconConverterContextEditor.NavigateXmlFile(761224));
			array[PaneManagerContextEditor.SaveLine(2751128)] = CreateFunctionInvoker(2751132, IconConverterContextEditor.NavigateXmlFile(761249));
			array[PaneManagerContextEditor.SaveLine(2751160)] = CreateFunctionInvoker(2751164, IconConverterContextEditor.NavigateXmlFile(761286));
			array[PaneManagerContextEditor.SaveLine(2751192)] = CreateFunctionInvoker(2751196, IconConverterContextEditor.NavigateXmlFile(761323));
			array[PaneManagerContextEditor.SaveLine(2751224)] = CreateFunctionInvoker(2751228, IconConverterContextEditor.NavigateXmlFile(761356));
			array[PaneManagerContextEditor.SaveLine(2751256)] = CreateFunctionInvoker(2751260, IconConverterContextEditor.NavigateXmlFile(761389));
			array[PaneManagerContextEditor.SaveLine(2751288)] = CreateFunctionInvoker(2751292, IconConverterContextEditor.NavigateXmlFile(761416));
			array[PaneManagerContextEditor.SaveLine(2751320)] = CreateFunctionInvoker(2751324, IconConverterContextEditor.NavigateXmlFile(761416));
			array[PaneManagerContextEditor.SaveLine(2751352)] = CreateFunctionInvoker(2751356, IconConverterContextEditor.NavigateXmlFile(761443));
			array[PaneManagerContextEditor.SaveLine(2751384)] = CreateFunctionInvoker(2751388, IconConverterContextEditor.NavigateXmlFile(761470));
			array[PaneManagerContextEditor.SaveLine(2751416)] = CreateFunctionInvoker(2751420, IconConverterContextEditor.NavigateXmlFile(761503));
			array[PaneManagerContextEditor.SaveLine(2751448)] = CreateFunctionInvoker(2751452, IconConverterContextEditor.NavigateXmlFile(761530));
			array[PaneManagerContextEditor.SaveLine(2751480)] = CreateFunctionInvoker(2751484, IconConverterContextEditor.NavigateXmlFile(761565));
			array[PaneManagerContextEditor.SaveLine(2751512)] = CreateFunctionInvoker(2751516, IconConverterContextEditor.NavigateXmlFile(761596));
			array[PaneManagerContextEditor.SaveLine(2751544)] = CreateFunctionInvoker(2751548, IconConverterContextEditor.NavigateXmlFile(761635));
			array[PaneManagerContextEditor.SaveLine(2751576)] = CreateFunctionInvoker(2751580, IconConverterContextEditor.NavigateXmlFile(761672));
			array[PaneManagerContextEditor.SaveLine(2751608)] = CreateFunctionInvoker(2751612, IconConverterContextEditor.NavigateXmlFile(761689));
			array[PaneManagerContextEditor.SaveLine(2751640)] = CreateFunctionInvoker(2751644, IconConverterContextEditor.NavigateXmlFile(761722));
			array[PaneManagerContextEditor.SaveLine(2751672)] = CreateFunctionInvoker(2751676, IconConverterContextEditor.NavigateXmlFile(761757));
			array[PaneManagerContextEditor.SaveLine(2751704)] = CreateFunctionInvoker(2751708, IconConverterContextEditor.NavigateXmlFile(761780));
			array[PaneManagerContextEditor.SaveLine(2751736)] = CreateFunctionInvoker(2751740, IconConverterContextEditor.NavigateXmlFile(761809));
			array[PaneManagerContextEditor.SaveLine(2751768)] = CreateFunctionInvoker(2751772, IconConverterContextEditor.NavigateXmlFile(761840));
			array[PaneManagerContextEditor.SaveLine(2751800)] = CreateFunctionInvoker(2751804, IconConverterContextEditor.NavigateXmlFile(761885));
			array[PaneManagerContextEditor.SaveLine(2751832)] = CreateFunctionInvoker(2751836, IconConverterContextEditor.NavigateXmlFile(761930));
			array[PaneManagerContextEditor.SaveLine(2751864)] = CreateFunctionInvoker(2751868, IconConverterContextEditor.NavigateXmlFile(761961));
			array[PaneManagerContextEditor.SaveLine(2751896)] = CreateFunctionInvoker(2751900, IconConverterContextEditor.NavigateXmlFile(761961));
			array[PaneManagerContextEditor.SaveLine(2751928)] = CreateFunctionInvoker(2751932, IconConverterContextEditor.NavigateXmlFile(762000));
			array[PaneManagerContextEditor.SaveLine(2751960)] = CreateFunctionInvoker(2751964, IconConverterContextEditor.NavigateXmlFile(762039));
			array[PaneManagerContextEditor.SaveLine(2751992)] = CreateFunctionInvoker(2751996, IconConverterContextEditor.NavigateXmlFile(762039));
			array[PaneManagerContextEditor.SaveLine(2752024)] = CreateFunctionInvoker(2752028, IconConverterContextEditor.NavigateXmlFile(762060));
			array[PaneManagerContextEditor.SaveLine(2752056)] = CreateFunctionInvoker(2752060, IconConverterContextEditor.NavigateXmlFile(762083));
			array[PaneManagerContextEditor.SaveLine(2752088)] = CreateFunctionInvoker(2752092, IconConverterContextEditor.NavigateXmlFile(762116));
			array[PaneManagerContextEditor.SaveLine(2752120)] = CreateFunctionInvoker(2752124, IconConverterContextEditor.NavigateXmlFile(762161));
			// This is the last entry of rf. Its seven fields use keys 2752156 through 2752180, so
			// the next key, 2752184, is the length key for rg, and the two tables form one
			// unbroken run of keys.
			array[PaneManagerContextEditor.SaveLine(2752152)] = CreateFunctionInvoker(2752156, IconConverterContextEditor.NavigateXmlFile(762196));
			// rf is assigned only after every slot has been set. If any read above throws, rf
			// keeps its default null instead of holding a half-filled array.
			TemplateResolverContextEditor.rf = array;
			// rg uses the same layout as rf. Length key 2752184 sits four below the first index
			// key 2752188, and 58 slots are set below, again with no check against the length read
			// here.
			FunctionInvokerContextEditor[] array2 = new FunctionInvokerContextEditor[PaneManagerContextEditor.SaveLine(2752184)];
			// Entries keep the same 32-key step. This first slot of rg reads its index at 2752188
			// and its fields at 2752192 through 2752216.
			array2[PaneManagerContextEditor.SaveLine(2752188)] = CreateFunctionInvoker(2752192, IconConverterContextEditor.NavigateXmlFile(762243));
			array2[PaneManagerContextEditor.SaveLine(2752220)] = CreateFunctionInvoker(2752224, IconConverterContextEditor.NavigateXmlFile(762268));
			array2[PaneManagerContextEditor.SaveLine(2752252)] = CreateFunctionInvoker(2752256, IconConverterContextEditor.NavigateXmlFile(762283));
			array2[PaneManagerContextEditor.SaveLine(2752284)] = CreateFunctionInvoker(2752288, IconConverterContextEditor.NavigateXmlFile(762314));
			array2[PaneManagerContextEditor.SaveLine(2752316)] = CreateFunctionInvoker(2752320, IconConverterContextEditor.NavigateXmlFile(762353));
			array2[PaneManagerContextEditor.SaveLine(2752348)] = CreateFunctionInvoker(2752352, IconConverterContextEditor.NavigateXmlFile(762384));
			array2[PaneManagerContextEditor.SaveLine(2752380)] = CreateFunctionInvoker(2752384, IconConverterContextEditor.NavigateXmlFile(762441));
			array2[PaneManagerContextEditor.SaveLine(2752412)] = CreateFunctionInvoker(2752416, IconConverterContextEditor.NavigateXmlFile(762464));
			array2[PaneManagerContextEditor.SaveLine(2752444)] = CreateFunctionInvoker(2752448, IconConverterContextEditor.NavigateXmlFile(762497));
			array2[PaneManagerContextEditor.SaveLine(2752476)] = CreateFunctionInvoker(2752480, IconConverterContextEditor.NavigateXmlFile(762532));
			array2[PaneManagerContextEditor.SaveLine(2752508)] = CreateFunctionInvoker(2752512, IconConverterContextEditor.NavigateXmlFile(762579));
			array2[PaneManagerContextEditor.SaveLine(2752540)] = CreateFunctionInvoker(2752544, IconConverterContextEditor.NavigateXmlFile(762624));
			array2[PaneManagerContextEditor.SaveLine(2752572)] = CreateFunctionInvoker(2752576, IconConverterContextEditor.NavigateXmlFile(762659));
			array2[PaneManagerContextEditor.SaveLine(2752604)] = CreateFunctionInvoker(2752608, IconConverterContextEditor.NavigateXmlFile(762686));
			array2[PaneManagerContextEditor.SaveLine(2752636)] = CreateFunctionInvoker(2752640, IconConverterContextEditor.NavigateXmlFile(762717));
			array2[PaneManagerContextEditor.SaveLine(2752668)] = CreateFunctionInvoker(2752672, IconConverterContextEditor.NavigateXmlFile(762752));
			array2[PaneManagerContextEditor.SaveLine(2752700)] = CreateFunctionInvoker(2752704, IconConverterContextEditor.NavigateXmlFile(762785));
			array2[PaneManagerContextEditor.SaveLine(2752732)] = CreateFunctionInvoker(2752736, IconConverterContextEditor.NavigateXmlFile(762816));
			array2[PaneManagerContextEditor.SaveLine(2752764)] = CreateFunctionInvoker(2752768, IconConverterContextEditor.NavigateXmlFile(762841));
			array2[PaneManagerContextEditor.SaveLine(2752796)] = CreateFunctionInvoker(2752800, IconConverterContextEditor.NavigateXmlFile(762864));
			array2[PaneManagerContextEditor.SaveLine(2752828)] = CreateFunctionInvoker(2752832, IconConverterContextEditor.NavigateXmlFile(762875));
			array2[PaneManagerContextEditor.SaveLine(2752860)] = CreateFunctionInvoker(2752864, IconConverterContextEditor.NavigateXmlFile(762898));
			array2[PaneManagerContextEditor.SaveLine(2752892)] = CreateFunctionInvoker(2752896, IconConverterContextEditor.NavigateXmlFile(762921));
			array2[PaneManagerContextEditor.SaveLine(2752924)] = CreateFunctionInvoker(2752928, IconConverterContextEditor.NavigateXmlFile(762940));
			array2[PaneManagerContextEditor.SaveLine(2752956)] = CreateFunctionInvoker(2752960, IconConverterContextEditor.NavigateXmlFile(762963));
			array2[PaneManagerContextEditor.SaveLine(2752988)] = CreateFunctionInvoker(2752992, IconConverterContextEditor.NavigateXmlFile(762984));
			array2[PaneManagerContextEditor.SaveLine(2753020)] = CreateFunctionInvoker(2753024, IconConverterContextEditor.NavigateXmlFile(763021));
			array2[PaneManagerContextEditor.SaveLine(2753052)] = CreateFunctionInvoker(2753056, IconConverterContextEditor.NavigateXmlFile(763060));
			// Name key 101814 again lies far outside the rising run around it. The slot and field
			// keys for this entry still follow the 32-key step.
			array2[PaneManagerContextEditor.SaveLine(2753084)] = CreateFunctionInvoker(2753088, IconConverterContextEditor.NavigateXmlFile(101814));
			// This slot and the next share name key 763091, and the two after that share 763122.
			// These are the only repeated name keys in rg.
			array2[PaneManagerContextEditor.SaveLine(2753116)] = CreateFunctionInvoker(2753120, IconConverterContextEditor.NavigateXmlFile(763091));
			array2[PaneManagerContextEditor.SaveLine(2753148)] = CreateFunctionInvoker(2753152, IconConverterContextEditor.NavigateXmlFile(763091));
			array2[PaneManagerContextEditor.SaveLine(2753180)] = CreateFunctionInvoker(2753184, IconConverterContextEditor.NavigateXmlFile(763122));
			array2[PaneManagerContextEditor.SaveLine(2753212)] = CreateFunctionInvoker(2753216, IconConverterContextEditor.NavigateXmlFile(763122));
			array2[PaneManagerContextEditor.SaveLine(2753244)] = CreateFunctionInvoker(2753248, IconConverterContextEditor.NavigateXmlFile(763153));
			array2[PaneManagerContextEditor.SaveLine(2753276)] = CreateFunctionInvoker(2753280, IconConverterContextEditor.NavigateXmlFile(763186));
			array2[PaneManagerContextEditor.SaveLine(2753308)] = CreateFunctionInvoker(2753312, IconConverterContextEditor.NavigateXmlFile(763209));
			array2[PaneManagerContextEditor.SaveLine(2753340)] = CreateFunctionInvoker(2753344, IconConverterContextEditor.NavigateXmlFile(763258));
			array2[PaneManagerContextEditor.SaveLine(2753372)] = CreateFunctionInvoker(2753376, IconConverterContextEditor.NavigateXmlFile(763301));
			array2[PaneManagerContextEditor.SaveLine(2753404)] = CreateFunctionInvoker(2753408, IconConverterContextEditor.NavigateXmlFile(763344));
			array2[PaneManagerContextEditor.SaveLine(2753436)] = CreateFunctionInvoker(2753440, IconConverterContextEditor.NavigateXmlFile(763393));
			array2[PaneManagerContextEditor.SaveLine(2753468)] = CreateFunctionInvoker(2753472, IconConverterContextEditor.NavigateXmlFile(763424));
			array2[PaneManagerContextEditor.SaveLine(2753500)] = CreateFunctionInvoker(2753504, IconConverterContextEditor.NavigateXmlFile(763451));
			array2[PaneManagerContextEditor.SaveLine(2753532)] = CreateFunctionInvoker(2753536, IconConverterContextEditor.NavigateXmlFile(763478));
			array2[PaneManagerContextEditor.SaveLine(2753564)] = CreateFunctionInvoker(2753568, IconConverterContextEditor.NavigateXmlFile(763499));
			array2[PaneManagerContextEditor.SaveLine(2753596)] = CreateFunctionInvoker(2753600, IconConverterContextEditor.NavigateXmlFile(763518));
			array2[PaneManagerContextEditor.SaveLine(2753628)] = CreateFunctionInvoker(2753632, IconConverterContextEditor.NavigateXmlFile(763539));
			array2[PaneManagerContextEditor.SaveLine(2753660)] = CreateFunctionInvoker(2753664, IconConverterContextEditor.NavigateXmlFile(763568));
			array2[PaneManagerContextEditor.SaveLine(2753692)] = CreateFunctionInvoker(2753696, IconConverterContextEditor.NavigateXmlFile(763593));
			array2[PaneManagerContextEditor.SaveLine(2753724)] = CreateFunctionInvoker(2753728, IconConverterContextEditor.NavigateXmlFile(763618));
			array2[PaneManagerContextEditor.SaveLine(2753756)] = CreateFunctionInvoker(2753760, IconConverterContextEditor.NavigateXmlFile(763651));
			array2[PaneManagerContextEditor.SaveLine(2753788)] = CreateFunctionInvoker(2753792, IconConverterContextEditor.NavigateXmlFile(763694));
			array2[PaneManagerContextEditor.SaveLine(2753820)] = CreateFunctionInvoker(2753824, IconConverterContextEditor.NavigateXmlFile(763727));
			array2[PaneManagerContextEditor.SaveLine(2753852)] = CreateFunctionInvoker(2753856, IconConverterContextEditor.NavigateXmlFile(763750));
			array2[PaneManagerContextEditor.SaveLine(2753884)] = CreateFunctionInvoker(2753888, IconConverterContextEditor.NavigateXmlFile(763767));
			array2[PaneManagerContextEditor.SaveLine(2753916)] = CreateFunctionInvoker(2753920, IconConverterContextEditor.NavigateXmlFile(763788));
			array2[PaneManagerContextEditor.SaveLine(2753948)] = CreateFunctionInvoker(2753952, IconConverterContextEditor.NavigateXmlFile(763807));
			array2[PaneManagerContextEditor.SaveLine(2753980)] = CreateFunctionInvoker(2753984, IconConverterContextEditor.NavigateXmlFile(763856));
			// This is the last entry of rg. Its fields end at key 2754040, and the very next key,
			// 2754044, is the length of tl.
			array2[PaneManagerContextEditor.SaveLine(2754012)] = CreateFunctionInvoker(2754016, IconConverterContextEditor.NavigateXmlFile(763897));
			// rg is stored only after all 58 slots are set, the same way rf is published.
			TemplateResolverContextEditor.rg = array2;
			// rt is looked up by the name string NavigateXmlFile returns.
			// Encoding.GetEncoding(string) throws ArgumentException for a name the runtime does
			// not recognise. On .NET Core and later, most code-page encodings resolve only after a
			// CodePagesEncodingProvider has been registered, so such a name fails type
			// initialization if no provider is registered.
			TemplateResolverContextEditor.rt = Encoding.GetEncoding(IconConverterContextEditor.NavigateXmlFile(763924));
			// tl, tm, tx and ty are not filled slot by slot. Each array is allocated from a length
			// key and handed to ToggleDatabase together with the key right after it; here that is
			// 2754044 for the length and 2754048 for the contents.
			uint[] array3 = new uint[PaneManagerContextEditor.SaveLine(2754044)];
			// ToggleDatabase writes into the array passed in, so the array has to exist at its
			// final length before this call. The next key this constructor reads, 2754125, lies 77
			// above the content key.
			PaneManagerContextEditor.ToggleDatabase(array3, 2754048);
			// As with rf and rg, tl is set only after ToggleDatabase returns, so it is never
			// assigned an array that has not been filled.
			TemplateResolverContextEditor.tl = array3;
			// tm repeats the pattern with a signed int array: length from key 2754125, contents
			// from 2754129. Again 77 keys pass before the next read, at 2754206.
			int[] array4 = new int[PaneManagerContextEditor.SaveLine(2754125)];
			PaneManagerContextEditor.ToggleDatabase(array4, 2754129);
			TemplateResolverContextEditor.tm = array4;
			// tn gets only a length, from key 2754206, and no fill call. Every element therefore
			// starts at zero, as in any new int array, and the next key, 2754210, follows
			// directly.
			TemplateResolverContextEditor.tn = new int[PaneManagerContextEditor.SaveLine(2754206)];
			// The length of to comes from key 2754210, and nine slots are then set by index keys
			// 2754214 through 2754246. The index keys are four apart because each string needs
			// only its index key; its text comes from NavigateXmlFile by a separate key. With a
			// length above nine, the remaining slots stay null.
			string[] array5 = new string[PaneManagerContextEditor.SaveLine(2754210)];
			// Slot positions come from SaveLine, not from the order of these lines, so the written
			// order need not match the array order. If two index keys gave the same slot, the
			// later string would overwrite the earlier one.
			array5[PaneManagerContextEditor.SaveLine(2754214)] = IconConverterContextEditor.NavigateXmlFile(763937);
			array5[PaneManagerContextEditor.SaveLine(2754218)] = IconConverterContextEditor.NavigateXmlFile(763962);
			array5[PaneManagerContextEditor.SaveLine(2754222)] = IconConverterContextEditor.NavigateXmlFile(763987);
			array5[PaneManagerContextEditor.SaveLine(2754226)] = IconConverterContextEditor.NavigateXmlFile(764006);
			array5[PaneManagerContextEditor.SaveLine(2754230)] = IconConverterContextEditor.NavigateXmlFile(764073);
			array5[PaneManagerContextEditor.SaveLine(2754234)] = IconConverterContextEditor.NavigateXmlFile(764108);
			array5[PaneManagerContextEditor.SaveLine(2754238)] = IconConverterContextEditor.NavigateXmlFile(764127);
			array5[PaneManagerContextEditor.SaveLine(2754242)] = IconConverterContextEditor.NavigateXmlFile(764138);
			array5[PaneManagerContextEditor.SaveLine(2754246)] = IconConverterContextEditor.NavigateXmlFile(764153);
			// to is assigned once all nine slots are written, as with the other tables.
			TemplateResolverContextEditor.to = array5;
			// tp is built the same way as to: length key 2754250, nine index keys 2754254 through
			// 2754286, and name keys rising from 764174 to 764494.
			string[] array6 = new string[PaneManagerContextEditor.SaveLine(2754250)];
			array6[PaneManagerContextEditor.SaveLine(2754254)] = IconConverterContextEditor.NavigateXmlFile(764174);
			array6[PaneManagerContextEditor.SaveLine(2754258)] = IconConverterContextEditor.NavigateXmlFile(764189);
			array6[PaneManagerContextEditor.SaveLine(2754262)] = IconConverterContextEditor.NavigateXmlFile(764230);
			array6[PaneManagerContextEditor.SaveLine(2754266)] = IconConverterContextEditor.NavigateXmlFile(764271);
			array6[PaneManagerContextEditor.SaveLine(2754270)] = IconConverterContextEditor.NavigateXmlFile(764318);
			array6[PaneManagerContextEditor.SaveLine(2754274)] = IconConverterContextEditor.NavigateXmlFile(764365);
			array6[PaneManagerContextEditor.SaveLine(2754278)] = IconConverterContextEditor.NavigateXmlFile(764406);
			array6[PaneManagerContextEditor.SaveLine(2754282)] = IconConverterContextEditor.NavigateXmlFile(764447);
			array6[PaneManagerContextEditor.SaveLine(2754286)] = IconConverterContextEditor.NavigateXmlFile(764494);
			// tp is stored after its nine strings are in place.
			TemplateResolverContextEditor.tp = array6;
			// tx is a byte array whose length is read at key 2754290 and whose contents
			// ToggleDatabase fills from key 2754294. The next key used, 2754552, is 258 above the
			// content key.
			byte[] array7 = new byte[PaneManagerContextEditor.SaveLine(2754290)];
			PaneManagerContextEditor.ToggleDatabase(array7, 2754294);
			TemplateResolverContextEditor.tx = array7;
			// ty's length key, 2754552, comes right after tx's content range, and its content key
			// is 2754556, four above.
			byte[] array8 = new byte[PaneManagerContextEditor.SaveLine(2754552)];
			PaneManagerContextEditor.ToggleDatabase(array8, 2754556);
			// This is the last assignment of the constructor. Once it returns, all ten static
			// fields set here are non-null, because GetEncoding either returns an encoding or
			// throws.
			TemplateResolverContextEditor.ty = array8;
		}

		/// <summary>
		/// Builds one FunctionInvokerContextEditor from seven integers, read through SaveLine at
		/// key, key + 4, key + 8, key + 12, key + 16, key + 20 and key + 24, plus the name the
		/// caller passes. The caller's slot index key is four below key, so each table entry spans
		/// 32 keys in all.
		/// </summary>
		private static FunctionInvokerContextEditor CreateFunctionInvoker(int key, string name)
		{
			// C# evaluates arguments left to right, so SaveLine is called in rising key order. The
			// first value becomes a ComponentResolverContextEditor by a plain enum cast. The
			// second, third and fifth are cast to short, which in an unchecked context keeps only
			// the low 16 bits, so 70000 would arrive as 4464. The fourth passes through short
			// before becoming a ProjectTypeContextEditor, so it is cut the same way. The last two
			// become true for any nonzero value, such as 1 or -1, and false only for 0.
			return new FunctionInvokerContextEditor(
				(ComponentResolverContextEditor)PaneManagerContextEditor.SaveLine(key),
				(short)PaneManagerContextEditor.SaveLine(key + 4),
				(short)PaneManagerContextEditor.SaveLine(key + 8),
				(ProjectTypeContextEditor)(short)PaneManagerContextEditor.SaveLine(key + 12),
				(short)PaneManagerContextEditor.SaveLine(key + 16),
				PaneManagerContextEditor.SaveLine(key + 20) != 0,
				PaneManagerContextEditor.SaveLine(key + 24) != 0,
				name);
		}
	}
}
