/*
 * Builds a lookup from characters to character arrays, then uses it to turn an input string into a
 * new string. CopyAssembly fills the lookup with every key, length, index and character taken from
 * PaneScopeAspectDesigner.HideSolution at ids that step by 8. DeleteResource reads the lookup, so
 * it depends on CopyAssembly having run first.
 */
using System.Collections.Generic;
using System.Text;

namespace MivaFen.Inspector
{
    public class SolutionScope : DatabaseSet
    {
        private Dictionary<char, char[]> colorID;

        public SolutionScope()
        {
        }

        public SolutionScope(string firstContainer)
            : base(firstContainer)
        {
        }

        protected override void CopyAssembly()
        {
            base.CopyAssembly();
            currentManager = ImageOptionsAspectDesigner.BuildDomain(54170);
            colorID = new Dictionary<char, char[]>();
            int nextId = 1283339;
            // Each entry uses 8 ids for its key and length, plus 8 per slot. So 32 entries with 2
            // slots advance the id by 32 × 24 = 768.
            nextId = AddColors(nextId, 32, 2);
            nextId = AddColors(nextId, 1, 1);
            nextId = AddColors(nextId, 15, 2);
            nextId = AddColors(nextId, 10, 1);
            nextId = AddColors(nextId, 7, 2);
            nextId = AddColors(nextId, 26, 1);
            AddColors(nextId, 37, 2);
        }

        private int AddColors(int firstId, int count, int slots)
        {
            int id = firstId;
            for (int n = 0; n < count; n++)
            {
                char key = (char)PaneScopeAspectDesigner.HideSolution(id);
                // Array positions that no slot writes keep the default '\0'.
                char[] chars = new char[PaneScopeAspectDesigner.HideSolution(id + 4)];
                id += 8;
                for (int s = 0; s < slots; s++)
                {
                    chars[PaneScopeAspectDesigner.HideSolution(id)] = (char)PaneScopeAspectDesigner.HideSolution(id + 4);
                    id += 8;
                }
                // A repeated key replaces the earlier array.
                colorID[key] = chars;
            }
            return id;
        }

        protected override string DeleteResource(string firstContainer)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = PaneScopeAspectDesigner.HideSolution(1286115); i < firstContainer.Length; i += PaneScopeAspectDesigner.HideSolution(1286127))
            {
                // The dictionary indexer throws KeyNotFoundException for a character that has no
                // entry.
                char[] c = colorID[firstContainer[i]];
                if (c != null)
                {
                    for (int j = PaneScopeAspectDesigner.HideSolution(1286119); j < c.Length; j += PaneScopeAspectDesigner.HideSolution(1286123))
                    {
                        sb.Append(c[j]);
                    }
                }
            }
            return sb.ToString();
        }
    }
}
