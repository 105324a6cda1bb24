/*
 * Fixed-capacity stack of up to 63 int pairs. DisconnectForm appends a pair and returns 1, or
 * returns 0 when the stack is full. Entry objects are created once per slot and reused after
 * ResolveServer shrinks the count. ResolveServer drops the given number of newest entries,
 * clamping at zero, and EditAspect reads an entry counted back from the top.
 */
namespace MivaFen.Xamarin.iOS
{
    internal class MenuItemResolver
    {
        private PluginEventArgs[] entries;
        private int count;

        internal MenuItemResolver()
        {
            entries = new PluginEventArgs[63];
            count = 0;
        }

        internal int DisconnectForm(int first, int second)
        {
            if (count < 63)
            {
                // Reusing an existing slot object means a pair fetched earlier through EditAspect
                // can be overwritten by a later append.
                if (entries[count] == null)
                {
                    entries[count] = new PluginEventArgs();
                }

                entries[count].DisconnectForm = first;
                entries[count].ResolveServer = second;
                count++;
                return 1;
            }

            return 0;
        }

        internal void ResolveServer(int removed)
        {
            if (count > removed)
            {
                count -= removed;
            }
            else
            {
                count = 0;
            }
        }

        /// <summary>
        /// Distance 1 gives the newest entry. With count 5 and distance 2 it returns entries[3].
        /// When it returns 0, entry is left unchanged.
        /// </summary>
        internal int EditAspect(ref PluginEventArgs entry, int distance)
        {
            int position;
            position = count - distance;

            if (position >= 0)
            {
                entry = entries[position];
                return 1;
            }

            return 0;
        }
    }
}
