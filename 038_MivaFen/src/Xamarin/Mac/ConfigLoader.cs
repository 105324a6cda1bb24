/*
 * Reads three 32-bit values, seeks to the third one added to a caller-supplied base, and parses a
 * ToolbarSettings record there. All four results have internal setters, so callers can replace
 * them after BuildComponent. Unlike most readers here, the length argument is an int and the base
 * a long.
 */
using MivaFen.Graphics.Fonts.Otf;
using System.IO;

namespace MivaFen.Xamarin.Mac
{
    internal class ConfigLoader : OtfTable
    {
        private uint variableCollection;
        private uint childPath;
        private uint filterID;
        private ToolbarSettings currentSyncObject;

        internal ConfigLoader()
        {
        }//constructor

        internal uint AllocateDirectory
        {
            get { return this.variableCollection; }
            set { this.variableCollection = value; }
        }

        internal uint DetachRegistry
        {
            get { return this.childPath; }
            set { this.childPath = value; }
        }

        internal uint OpenPlugin
        {
            get { return this.filterID; }
            set { this.filterID = value; }
        }

        internal ToolbarSettings TogglePlugin
        {
            get { return this.currentSyncObject; }
            set { this.currentSyncObject = value; }
        }

        internal static ConfigLoader BuildComponent(Stream addressInstance, int queryHeader, long currentCategory)
        {
            ConfigLoader map = new ConfigLoader();

            if (queryHeader > 0)
            {
                // The fit check uses the live position, since this reader keeps no saved start
                // position.
                map.IsValid = ((addressInstance.Position + queryHeader) <= addressInstance.Length);
            }//if

            map.variableCollection = DeletePackage(addressInstance, ref map.isValid);
            map.childPath = DeletePackage(addressInstance, ref map.isValid);
            map.filterID = DeletePackage(addressInstance, ref map.isValid);

            // Only filterID serves as an offset; the other two values are just stored. With base
            // 1000 and filterID 24, ToolbarSettings is read from byte 1024.
            long map_pos = addressInstance.Seek(currentCategory + map.filterID, SeekOrigin.Begin);

            map.currentSyncObject = ToolbarSettings.BuildComponent(addressInstance, 0);

            return map;
        }//method
    }//class
}//namespace
