/*
 * Holds an array of Unicode code points alongside a RegistrySerializer, and can turn the code
 * points back into text split into words.
 */
using System;
using System.Text;

namespace MivaFen.Win
{
    internal class BitmapCollection
    {
        private int[] characters;
        private RegistrySerializer features;

        internal BitmapCollection(int[] characters, RegistrySerializer features)
        {
            this.characters = characters;
            this.features = features;
        }

        internal int[] RegisterClient
        {
            get { return characters; }
        }

        internal RegistrySerializer OrderDockingPane
        {
            get { return features; }
        }

        /// <summary>
        /// Each code point becomes one or two UTF-16 chars; the text is then split on spaces and
        /// newlines with empty entries dropped, so the code points of "ab  \nc" give ["ab","c"].
        /// </summary>
        internal string[] SelectSolution()
        {
            StringBuilder buffer = new StringBuilder();
            for (int i = 0; i < characters.Length; i++)
            {
                StringBuilder sb = buffer.Append(char.ConvertFromUtf32(characters[i]));
            }

            return buffer.ToString().Split(new char[] { ' ', '\n' }, StringSplitOptions.RemoveEmptyEntries);
        }
    }
}
