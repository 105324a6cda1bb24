/*
 * Parses a header of four ushort fields and then a run of ControlSettings records that follow it
 * directly in the stream. All five values are exposed through settable properties.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.iOS
{
    internal class FormLoader : OtfTable
    {
        private ushort _scriptListOffset;
        private ushort _featureListOffset;
        private ushort _lookupListOffset;

        private ushort _featureVariationsOffset;

        private ControlSettings[] ExplorerTrigger;

        internal FormLoader()
        {
            this.tag = 0x61766172;
        }

        internal ushort SearchPane
        {
            get { return _scriptListOffset; }
            set { this._scriptListOffset = value; }
        }

        internal ushort SaveOptions
        {
            get { return _featureListOffset; }
            set { this._featureListOffset = value; }
        }

        internal ushort ResolveWindow
        {
            get { return _lookupListOffset; }
            set { this._lookupListOffset = value; }
        }

        internal ushort DisableProject
        {
            get { return _featureVariationsOffset; }
            set { this._featureVariationsOffset = value; }
        }

        internal ControlSettings[] BatchBuildView
        {
            get { return ExplorerTrigger; }
            set { this.ExplorerTrigger = value; }
        }

        internal static FormLoader PublishMenuItem(Stream mdsf, uint length)
        {
            FormLoader otl = new FormLoader();
            // A length of 0 skips the fit check; a positive length requires the whole table to fit
            // before the end of the stream.
            if (length > 0)
            {
                //check if there enough data
                otl.IsValid = mdsf.Position + length <= mdsf.Length;
            }

            // The four header reads must stay in this order, because each one consumes the next
            // value in the stream and they share one isValid flag.
            otl._scriptListOffset = OtfTable.DeleteView(mdsf, ref otl.isValid);
            otl._featureListOffset = OtfTable.DeleteView(mdsf, ref otl.isValid);
            otl._lookupListOffset = OtfTable.DeleteView(mdsf, ref otl.isValid);
            otl._featureVariationsOffset = OtfTable.DeleteView(mdsf, ref otl.isValid);

            // The fourth header value, which DisableProject also returns, sets how many
            // ControlSettings records follow. A value of 3 reads three records one after another,
            // starting where the header ends. Each record is read with length 0.
            otl.ExplorerTrigger = new ControlSettings[otl._featureVariationsOffset];

            for (int i = 0; i < otl._featureVariationsOffset; i++)
            {
                otl.ExplorerTrigger[i] = ControlSettings.PublishMenuItem(mdsf, 0);
            }

            return otl;
        }
    }
}
