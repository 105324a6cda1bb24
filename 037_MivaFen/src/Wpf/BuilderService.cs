/*
 * Chooses ComponentList or BuilderDesigner for a subtable by its leading format number. It is also
 * their shared base, holding the format, a short value and the PathList the subtypes fill.
 */
using System.IO;

using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Wpf
{
    internal class BuilderService : ActivatorScope
    {
        protected short outputHeader;
        protected short idCollection;
        protected PathList handlerCache;

        internal short ViewProject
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

        internal short ReduceFunction
        {
            get
            {
                return idCollection;
            }
        }

        internal PathList DetachMenu
        {
            get
            {
                return handlerCache;
            }
        }

        internal static BuilderService EnableFunction(Stream valuesEnabled)
        {
            // ReSharper disable UnusedVariable
            long position = valuesEnabled.Position;
            // ReSharper restore UnusedVariable

            BuilderService table = null;

            bool validModel = true;
            ushort typeFunction = ExtractLine(valuesEnabled, ref validModel);

            // This runs only when the format was read. The stream steps back two bytes so the
            // chosen parser starts at the format field and measures its offsets from the true
            // subtable start.
            if (validModel)
            {
                // ReSharper disable UnusedVariable
                long relativePosition = valuesEnabled.Seek(-2, SeekOrigin.Current);
                // ReSharper restore UnusedVariable

                switch (typeFunction)
                {
                    // Formats other than 1 and 2 leave table null, as does a failed read of the
                    // format.
                    case 1:
                        {
                            table = ComponentList.RebuildBitmap(valuesEnabled);
                            break;
                        }

                    case 2:
                        {
                            table = BuilderDesigner.ReplaceFunction(valuesEnabled);
                            break;
                        }
                }
            }

            return table;
        }

        /// <summary>
        /// The membership test is delegated to handlerCache, which is filled only when the
        /// subtable's PathList offset was nonzero.
        /// </summary>
        internal override bool CleanNetwork(int valuesEnabled)
        {
            return handlerCache.CleanNetwork(valuesEnabled);
        }
    }
}
