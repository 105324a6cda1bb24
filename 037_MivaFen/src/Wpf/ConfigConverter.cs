/*
 * Turns a string of format characters either into a formatted command string or into a scaled
 * numeric total. Each character is looked up in two shared static tables keyed by character, and
 * both methods scale by the constant Coefficient and by num.
 */
using System.Collections.Generic;

namespace MivaFen.Wpf
{
    class ConfigConverter
    {
        /// <summary>
        /// Conversion coefficient
        /// </summary>
        internal const double Coefficient = 0.000488;

        /// <summary>
        /// Shared by all instances and keyed by format character; a character missing from a table
        /// makes its indexer throw KeyNotFoundException.
        /// </summary>
        protected static Dictionary<char, int> values;

        protected static Dictionary<char, string> names;

        /// <summary>
        /// Always 0 here; the property is virtual, so a derived converter can return its own value.
        /// </summary>
        internal virtual double DefaultCoefficient
        {
            get
            {
                return 0;
            }
        }

        /// <summary>
        /// Builds the content for the specified format characters.
        /// </summary>
        /// <param name="format"></param>
        /// <param name="num"></param>
        /// <param name="operand"></param>
        /// <returns></returns>
        internal string BuildCommand(string format, double num, string operand)
        {
            System.Text.StringBuilder result = new System.Text.StringBuilder();

            // Invariant culture keeps the decimal separator independent of the machine's locale.
            result.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, MivaFen.Wpf.MemoryInfo.BatchBuildMethod(89912), new object[] { ConfigConverter.Coefficient });
            result.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, MivaFen.Wpf.MemoryInfo.BatchBuildMethod(89987), new object[] { num });

            // Each format character appends its name, the operand and its value, in that order.
            for (int i = 0; i < format.Length; i++)
            {
                result.Append(ConfigConverter.names[format[i]] + MivaFen.Wpf.MemoryInfo.BatchBuildMethod(24582));
                result.Append(operand + MivaFen.Wpf.MemoryInfo.BatchBuildMethod(24582));
                result.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, MivaFen.Wpf.MemoryInfo.BatchBuildMethod(90026), new object[] { ConfigConverter.values[format[i]] });
            }

            return result.ToString();
        }

        /// <summary>
        /// Sums the values of the format characters and scales the sum.
        /// </summary>
        internal double Calculate(string format, double num)
        {
            double result = 0;

            for (int i = 0; i < format.Length; i++)
            {
                result += ConfigConverter.values[format[i]];
            }

            // Values 3 and 5 for a two-character format with num 100 give 8 × 100 × 0.000488 =
            // 0.3904; an empty format gives 0.
            return result * num * ConfigConverter.Coefficient;
        }
    }
}
