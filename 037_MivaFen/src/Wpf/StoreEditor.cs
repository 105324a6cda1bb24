/*
 * Chooses PathSerializer or PackageConverter for a record by its leading format number, and serves
 * as their base type.
 */
using System.IO;

using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Wpf
{
    internal class StoreEditor : OtfTable
    {
        protected ushort outputHeader;

        internal ushort ViewProject
        {
            get
            {
                return outputHeader;
            }

            set
            {
                outputHeader = value;
            }
        }

        internal static StoreEditor EnableFunction(Stream valuesEnabled)
        {
            bool validNode = true;
            StoreEditor table = null;

            // Unlike BuilderService, this does not rewind the stream, so the chosen parser starts
            // just past the format field. Any other format gives null.
            ushort typeFunction = ExtractLine(valuesEnabled, ref validNode);
            switch (typeFunction)
            {
                case 1:
                    {
                        table = PathSerializer.RebuildBitmap(valuesEnabled);
                        break;
                    }

                case 2:
                    {
                        table = PackageConverter.ReplaceFunction(valuesEnabled);
                        break;
                    }

                default:
                    {
                        validNode = false;
                        break;
                    }
            }

            return table;
        }

        /// <summary>
        /// The base lookup answers -1 for every input; subtypes may override it.
        /// </summary>
        internal virtual int LoadPane(int valuesEnabled)
        {
            return -1;
        }
    }
}
