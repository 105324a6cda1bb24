/*
 * Builds a ConfigAttribute from a stream in three steps: it reads a short header, parses an
 * AspectSite that immediately follows the header, and can then seek to a DriveToken subtable whose
 * offset is relative to the record start.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.Android
{
    internal class ConfigAttribute : StoreManager
    {
        private AspectSite urlCollection;

        internal ConfigAttribute()
        {
        }

        internal AspectSite ResolveNode
        {
            get { return urlCollection; }
        }

        internal static ConfigAttribute RegisterServer(Stream rootSyncObject)
        {
            long position = rootSyncObject.Position;

            ConfigAttribute scriptFromLogger = new ConfigAttribute();
            scriptFromLogger.addressSet = OtfTable.EditTextFile(rootSyncObject, ref scriptFromLogger.isValid);
            ushort sdkVersionCode = OtfTable.EnableProject(rootSyncObject, ref scriptFromLogger.isValid);
            // logPosition must be read before the AspectSite call, which receives it as an
            // argument and parses from the current stream position just after the header.
            scriptFromLogger.logPosition = OtfTable.EditTextFile(rootSyncObject, ref scriptFromLogger.isValid);

            scriptFromLogger.urlCollection = AspectSite.GenerateDockingPane(rootSyncObject, scriptFromLogger.logPosition);

            // A zero offset leaves parentFilter unset, and the stream is not returned to any
            // earlier position.
            if (sdkVersionCode > 0)
            {
                long seek = rootSyncObject.Seek(position + sdkVersionCode, SeekOrigin.Begin);
                scriptFromLogger.parentFilter = DriveToken.UnregisterDomain(rootSyncObject);
            }

            return scriptFromLogger;
        }

        public override string ToString()
        {
            return MivaFen.Xamarin.Android.TemplateToken.ListMethod(131711);
        }
    }
}
