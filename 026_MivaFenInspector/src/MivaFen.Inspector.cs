/*
 * Builds three static tables of PathLayout objects when the type is first used, from one integer
 * sequence returned by PaneManagerContextEditor.SaveLine. A single key is shared across the three
 * ReadLayouts calls and advances with each read, so their order fixes which values each table
 * receives. ReadLayouts reads, in a fixed order, a table length, then for each layout its index,
 * value and template count, then each template's index, array length, index/value pairs and a
 * trailing integer.
 */
namespace MivaFen.Inspector
{
    internal class SelectionManager
    {
        internal static PathLayout[] lineAvailable;
        internal static PathLayout[] managerInitialized;
        internal static PathLayout[] activeMessage;

        static SelectionManager()
        {
            int key = 1492242;
            // Each count is the number of templates read for one layout, so this table takes
            // eighteen layouts; its first layout reads five templates, each setting one array
            // entry.
            lineAvailable = ReadLayouts(ref key, new int[] { 5, 3, 5, 3, 1, 1, 1, 1, 1, 1, 1, 14, 5, 4, 4, 1, 4, 2 }, 1);
            managerInitialized = ReadLayouts(ref key, new int[] { 5 }, 1);
            activeMessage = ReadLayouts(ref key, new int[] { 3 }, 2);
        }

        private static int NextValue(ref int key)
        {
            int value = PaneManagerContextEditor.SaveLine(key);
            // Moving the key by 4 after each read, and passing it by ref, makes successive reads
            // take successive values.
            key += 4;
            return value;
        }

        private static PathLayout[] ReadLayouts(ref int key, int[] templateCounts, int entriesPerTemplate)
        {
            // Indices read later must fall below this length, or an IndexOutOfRangeException is
            // thrown; slots never given a layout stay null.
            PathLayout[] layouts = new PathLayout[NextValue(ref key)];
            foreach (int templateCount in templateCounts)
            {
                int layoutIndex = NextValue(ref key);
                int layoutValue = NextValue(ref key);
                TemplateSettings[] templates = new TemplateSettings[NextValue(ref key)];
                for (int i = 0; i < templateCount; i++)
                {
                    int templateIndex = NextValue(ref key);
                    int[] values = new int[NextValue(ref key)];
                    for (int j = 0; j < entriesPerTemplate; j++)
                    {
                        int valueIndex = NextValue(ref key);
                        // If two pairs give the same index, the later value overwrites the earlier
                        // one.
                        values[valueIndex] = NextValue(ref key);
                    }
                    templates[templateIndex] = new TemplateSettings(values, NextValue(ref key));
                }
                layouts[layoutIndex] = new PathLayout(layoutValue, templates);
            }
            return layouts;
        }

        internal class TemplateSettings
        {
            private readonly int[] lineAvailable;
            private readonly int managerInitialized;

            internal TemplateSettings(int[] lineAvailable, int managerInitialized)
            {
                this.lineAvailable = lineAvailable;
                this.managerInitialized = managerInitialized;
            }

            /// <summary>
            /// Returns the stored array itself, so callers can change its elements.
            /// </summary>
            internal int[] SaveLine => lineAvailable;
            internal int RebuildAddin => managerInitialized;
        }

        internal class PathLayout
        {
            private readonly int lineAvailable;
            private readonly TemplateSettings[] managerInitialized;

            internal PathLayout(int lineAvailable, TemplateSettings[] managerInitialized)
            {
                this.lineAvailable = lineAvailable;
                this.managerInitialized = managerInitialized;
            }

            internal int SaveLine => lineAvailable;
            internal TemplateSettings[] RebuildAddin => managerInitialized;
        }
    }
}
