/*
 * Sets inherited fields when the base class calls RegisterProcess, taking every value from
 * PaneManagerContextEditor or IconConverterContextEditor by fixed numeric offset. Four single
 * fields are set first, then twelve ServerScope entries go into variableCache, each keyed by a
 * char, with ReadBytes supplying each entry's byte payload.
 */
using DevExpress.XtraTreeList;

namespace MivaFen.Inspector
{
    public class StreamContext : CommanselneNoer
    {
        public StreamContext()
        {

        }

        /// <summary>
        /// Passes lineAvailable straight to the base constructor and adds no setup of its own.
        /// </summary>
        public StreamContext(string lineAvailable) : base(lineAvailable)
        {

        }
        protected override void RegisterProcess()
        {
            // Casting the SaveLine result to char keeps only its low 16 bits, since the cast is
            // unchecked by default.
            timerEnabled = (char)PaneManagerContextEditor.SaveLine(1285940);
            parentManager = (char)PaneManagerContextEditor.SaveLine(1285944);
            activeLog = IconConverterContextEditor.NavigateXmlFile(54307);
            valuesEnabled = PaneManagerContextEditor.AttachDrive(1285948);
            // Each entry reads five offsets four apart: key, char, value, payload length and
            // payload start, here 1285956, 1285960, 1285964, then ReadBytes(1285968, 1285972). The
            // next entry's key begins six past the payload start, at 1285978.
            variableCache[(char)PaneManagerContextEditor.SaveLine(1285956)] = new ServerScope((char)PaneManagerContextEditor.SaveLine(1285960), PaneManagerContextEditor.SaveLine(1285964), ReadBytes(1285968, 1285972));
            variableCache[(char)PaneManagerContextEditor.SaveLine(1285978)] = new ServerScope((char)PaneManagerContextEditor.SaveLine(1285982), PaneManagerContextEditor.SaveLine(1285986), ReadBytes(1285990, 1285994));
            variableCache[(char)PaneManagerContextEditor.SaveLine(1286000)] = new ServerScope((char)PaneManagerContextEditor.SaveLine(1286004), PaneManagerContextEditor.SaveLine(1286008), ReadBytes(1286012, 1286016));
            variableCache[(char)PaneManagerContextEditor.SaveLine(1286022)] = new ServerScope((char)PaneManagerContextEditor.SaveLine(1286026), PaneManagerContextEditor.SaveLine(1286030), ReadBytes(1286034, 1286038));
            variableCache[(char)PaneManagerContextEditor.SaveLine(1286044)] = new ServerScope((char)PaneManagerContextEditor.SaveLine(1286048), PaneManagerContextEditor.SaveLine(1286052), ReadBytes(1286056, 1286060));
            variableCache[(char)PaneManagerContextEditor.SaveLine(1286066)] = new ServerScope((char)PaneManagerContextEditor.SaveLine(1286070), PaneManagerContextEditor.SaveLine(1286074), ReadBytes(1286078, 1286082));
            variableCache[(char)PaneManagerContextEditor.SaveLine(1286088)] = new ServerScope((char)PaneManagerContextEditor.SaveLine(1286092), PaneManagerContextEditor.SaveLine(1286096), ReadBytes(1286100, 1286104));
            variableCache[(char)PaneManagerContextEditor.SaveLine(1286110)] = new ServerScope((char)PaneManagerContextEditor.SaveLine(1286114), PaneManagerContextEditor.SaveLine(1286118), ReadBytes(1286122, 1286126));
            variableCache[(char)PaneManagerContextEditor.SaveLine(1286132)] = new ServerScope((char)PaneManagerContextEditor.SaveLine(1286136), PaneManagerContextEditor.SaveLine(1286140), ReadBytes(1286144, 1286148));
            variableCache[(char)PaneManagerContextEditor.SaveLine(1286154)] = new ServerScope((char)PaneManagerContextEditor.SaveLine(1286158), PaneManagerContextEditor.SaveLine(1286162), ReadBytes(1286166, 1286170));
            variableCache[(char)PaneManagerContextEditor.SaveLine(1286176)] = new ServerScope((char)PaneManagerContextEditor.SaveLine(1286180), PaneManagerContextEditor.SaveLine(1286184), ReadBytes(1286188, 1286192));
            // This last key sits four past the previous payload start (1286192 to 1286196), not
            // six.
            variableCache[(char)PaneManagerContextEditor.SaveLine(1286196)] = new ServerScope((char)PaneManagerContextEditor.SaveLine(1286200), PaneManagerContextEditor.SaveLine(1286204), ReadBytes(1286208, 1286212));
        }

        /// <summary>
        /// Sizes a new array from the value read at lengthOffset, then passes that same array
        /// reference and dataOffset to ToggleDatabase. A zero length yields an empty array; a
        /// negative one makes the allocation throw OverflowException.
        /// </summary>
        private static byte[] ReadBytes(int lengthOffset, int dataOffset)
        {
            byte[] bytes = new byte[PaneManagerContextEditor.SaveLine(lengthOffset)];
            PaneManagerContextEditor.ToggleDatabase(bytes, dataOffset);
            return bytes;
        }
    }
}
