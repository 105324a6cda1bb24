/*
 * Parses a ushort count followed by that many MenuDesigner records, read back to back from the
 * current stream position, and exposes both through settable properties.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.iOS
{
    internal class ControlSettings : OtfTable
    {
        private ushort _featureCount;

        private MenuDesigner[] _lookupList;

        internal ControlSettings()
        {
        }

        internal ushort ShowForm
        {
            get { return _featureCount; }
            set { this._featureCount = value; }
        }

        internal MenuDesigner[] EditToolbox
        {
            get { return _lookupList; }
            set { this._lookupList = value; }
        }


        internal static ControlSettings PublishMenuItem(Stream mdsf, int length)
        {
            ControlSettings otl = new ControlSettings();
            // Here length is an int, so zero or a negative value skips the fit check.
            if (length > 0)
            {
                //check if there enough data
                otl.IsValid = mdsf.Position + length <= mdsf.Length;
            }

            otl._featureCount = OtfTable.DeleteView(mdsf, ref otl.isValid);

            // The array is sized directly from the count in the stream, at most 65535 entries.
            // Each MenuDesigner is parsed with length 0, and each read continues from wherever the
            // previous record stopped.
            otl._lookupList = new MenuDesigner[otl._featureCount];
            for (int i = 0; i < otl._featureCount; i++)
            {
                otl._lookupList[i] = MenuDesigner.PublishMenuItem(mdsf, 0);
            }

            return otl;
        }

    }
}
