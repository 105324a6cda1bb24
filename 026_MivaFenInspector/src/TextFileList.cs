/*
 * Static helpers. reasonMap returns the fixed description stored for a BookmarkList value, or an
 * empty string for keys without one. PrintDrive formats text and writes it to a stream as ASCII
 * bytes.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;

namespace MivaFen.Inspector
{
    class TextFileList
    {

        public TextFileList()
        {
        }

        /// <summary>
        /// Each of the six keys maps to one PrintDrive string, built once when the class is first
        /// used.
        /// </summary>
        private static Dictionary<BookmarkList, string> descriptions = new Dictionary<BookmarkList, string>()
        {
            {
                BookmarkList.reasonMap, VectorTypePageScope.PrintDrive(660437) },
            {
                BookmarkList.childGenerator, VectorTypePageScope.PrintDrive(660446) },
            {
                BookmarkList.propStoreAvailable, VectorTypePageScope.PrintDrive(660455) },
            {
                BookmarkList.previousId, VectorTypePageScope.PrintDrive(660464) },
            {
                BookmarkList.outputMap, VectorTypePageScope.PrintDrive(660473) },
            {
                BookmarkList.optionsMap,        VectorTypePageScope.PrintDrive(702848)}
        };

        /// <summary>
        /// Keys missing from descriptions give String.Empty rather than null or an exception.
        /// </summary>
        public static string reasonMap(BookmarkList key)
        {
            string description;
            if (descriptions.TryGetValue(key, out description))
                return description;
            return String.Empty;
        }

        public static void PrintDrive(Stream stream, string format, params object[] args)
        {
            System.Text.ASCIIEncoding encoding = new System.Text.ASCIIEncoding();
            // ASCIIEncoding replaces every character outside 0 to 127 with '?', and string.Format
            // without a provider uses the current culture.
            byte[] bytes = encoding.GetBytes(String.Format(format, args));
            // Writes the full encoded length from a ToggleSolution offset and does not flush the
            // stream.
            stream.Write(bytes, AssemblyTypePageScope.ToggleSolution(2490608), bytes.Length);
        }
    }
}
