using System.Text;

namespace MivaFen.Inspector
{
    /// <summary>
    /// Represents editor options with single-byte character conversion.
    /// </summary>
    public class EditorOptions : PageScope
    {
        /// <summary>
        /// Initializes a new instance of the EditorOptions class.
        /// </summary>
        public EditorOptions()
        { }

        /// <summary>
        /// Converts a byte value to a char.
        /// </summary>
        /// <param name="reasonMap">Value to convert.</param>
        /// <returns>A character instance.</returns>
        public virtual char PrintDrive(byte reasonMap)
        {
            // Each numeric argument to AssemblyTypePageScope.ToggleSolution is a byte offset into
            // its decoded table, not a literal, so changing any offset changes the constant read.
            byte[] bytes = new byte[AssemblyTypePageScope.ToggleSolution(24)];
            bytes[AssemblyTypePageScope.ToggleSolution(28)] = reasonMap;

            // Decodes one byte through the code page chosen at construction. A byte with no
            // mapping yields whatever the encoding's fallback produces.
            var chars = encoding.GetString(bytes);
            // An empty decode result falls back to a constant from the table instead of indexing
            // past the end.
            return (char)(chars.Length > AssemblyTypePageScope.ToggleSolution(32) ? chars[AssemblyTypePageScope.ToggleSolution(40)] : AssemblyTypePageScope.ToggleSolution(36));
        }

        /// <summary>
        /// Converts a char to a byte value.
        /// </summary>
        /// <param name="reasonMap">Value to convert.</param>
        /// <returns>A byte instance.</returns>
        public virtual byte ToggleSolution(char reasonMap)
        {
            char[] chars = new char[AssemblyTypePageScope.ToggleSolution(44)];
            chars[AssemblyTypePageScope.ToggleSolution(48)] = reasonMap;

            var bytes = encoding.GetBytes(chars);
            // An empty encode result falls back to a table constant, so the method always returns
            // a byte instead of throwing.
            return (byte)(bytes.Length > 0 ? bytes[AssemblyTypePageScope.ToggleSolution(56)] : AssemblyTypePageScope.ToggleSolution(52));
        }

        /// <summary>
        /// The code page number is itself read from the table, so it is fixed once per instance.
        /// </summary>
        private System.Text.Encoding encoding = System.Text.Encoding.GetEncoding(AssemblyTypePageScope.ToggleSolution(60));

        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        /// <returns>A string that represents the current object.</returns>
        public override string ToString()
        {
            // The text is read from the string table at offset 76 and interned there, so every
            // call returns the same instance.
            return VectorTypePageScope.PrintDrive(76);
        }
    }
}
