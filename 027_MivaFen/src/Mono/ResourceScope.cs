/*
 * Base for subtables that start with a 16-bit format value. LoadGroup peeks at that value to pick
 * the concrete parser: format 1 goes to ActivatorService.OrderOptions and format 2 to
 * ConnectionList.ReduceVector. The derived parsers fill the shared header fields and the
 * VectorSettings used by FormatConnection.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Mono
{
    internal class ResourceScope : BuilderScope
    {
        /// <summary>
        /// ConnectionList stores the first and third signed header values here as rootLog and
        /// urlHeader.
        /// </summary>
        protected short rootLog;
        protected short urlHeader;
        protected VectorSettings outputAvailable;

        public ResourceScope()
        {
        }

        internal short SelectConfig
        {
            get { return this.rootLog; }
            set { this.rootLog = value; }
        }

        internal short ShowStream
        {
            get { return this.urlHeader; }
        }

        internal VectorSettings GenerateEditor
        {
            get { return this.outputAvailable; }
        }

        internal static ResourceScope LoadGroup(System.IO.Stream activeUserData)
        {
            long sessionReason = activeUserData.Position;
            ResourceScope hStyle = null;
            bool isValid = true;

            ushort fromServerMenu = ExitBitmap(activeUserData, ref isValid);

            // A failed read, or a format other than 1 or 2, returns null.
            if (isValid)
            {
                // Steps back over the format value, so the chosen parser starts at the subtable's
                // beginning and its relative offsets measure from the right place.
                long outputRegistry = activeUserData.Seek(-2, SeekOrigin.Current);
                switch (fromServerMenu)
                {
                    case 1:
                        {
                            hStyle = ActivatorService.OrderOptions(activeUserData);
                            break;
                        }
                    case 2:
                        {
                            hStyle = ConnectionList.ReduceVector(activeUserData);
                            break;
                        }
                }
            }
            return hStyle;
        }

        /// <summary>
        /// Requires outputAvailable. ConnectionList sets it only for a nonzero offset.
        /// </summary>
        internal override bool FormatConnection(int activeUserData)
        {
            return this.outputAvailable.FormatConnection(activeUserData);
        }
    }
}
