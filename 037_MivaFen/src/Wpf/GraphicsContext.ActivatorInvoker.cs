/*
 * Reads a list that starts with a ushort count. ViewDrive stores the count in ClearProject,
 * allocates SplitActivity of that size and fills it with OutlineDesigner records read back to back
 * from the current stream position. DatabaseResolver calls it once per entry.
 */
namespace MivaFen.Wpf
{
    using System.IO;
    using MivaFen.Graphics.Fonts.Otf;

    internal class ActivatorInvoker : OtfTable
    {
        private ushort rootUserData;
        private OutlineDesigner[] urlList;

        internal ActivatorInvoker()
        {
        }

        internal ushort ClearProject
        {
            get
            {
                return this.rootUserData;
            }

            set
            {
                this.rootUserData = value;
            }
        }

        internal OutlineDesigner[] SplitActivity
        {
            get
            {
                return this.urlList;
            }

            set
            {
                this.urlList = value;
            }
        }

        internal static ActivatorInvoker ViewDrive(Stream handlerHeader, int timerID)
        {
            ActivatorInvoker builder = new ActivatorInvoker();

            // With a positive timerID, IsValid records whether that many bytes remain from the
            // current position.
            if (timerID > 0)
            {
                builder.IsValid = (handlerHeader.Position + timerID) <= handlerHeader.Length;
            }

            builder.rootUserData = OtfTable.IncreaseCommand(handlerHeader, ref builder.isValid);
            // A count of 0 gives an empty array, not null.
            builder.urlList = new OutlineDesigner[builder.rootUserData];

            for (int i = 0; i < builder.rootUserData; i++)
            {
                builder.urlList[i] = OutlineDesigner.ViewDrive(handlerHeader, 0);
            }

            return builder;
        }
    }
}
