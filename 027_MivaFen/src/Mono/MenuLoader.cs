/*
 * ProjectResolver subclass that, for type 3 requests, pulls int samples from the inherited
 * parentReason source and remaps each value with an offset and a doubling derived from a
 * power-of-two range. Type 4 requests get the source's result unchanged, and other types get the
 * caller's object back without a source call. The constructor rejects any rootFilter other than 1
 * or 3.
 */
using System;

namespace MivaFen.Mono
{
    internal class MenuLoader : ProjectResolver
    {
        protected internal MenuLoader(BookmarkSettings source, RegistrySite settings) : base(source, settings)
        {
            // The check runs during construction, so an instance never exists with an unsupported
            // rootFilter.
            ViewIcon();
        }

        internal static BookmarkSettings DetachOutline(BookmarkSettings source, RegistrySite settings)
        {
            return new MenuLoader(source, settings);
        }

        internal override ActionService ListDatabase(ActionService data, int index)
        {
            int type = data.OpenDatabase;
            // Example: an exponent of 8 gives range 256 and offset 96.
            double range = Math.Pow(2.0, (double)this.parentReason.NavigateDeployment(index));
            double offset = range * 0.375;

            if (type == 3)
            {
                QueueInfo samples = (QueueInfo)this.parentReason.ProcessForm(data, index);

                for (int i = 0; i < samples.timerLength.Length; i++)
                {
                    int value = samples.timerLength[i];

                    // The four steps amount to (v + range/2 - offset) * 2 - range/2. With range
                    // 256, v = 100 gives 228, then 132, then 264, then 136, that is 2v - 64. The
                    // (int) casts truncate, so with exponent 0 both range / 2 and offset become 0.
                    value += (int)(range / 2);
                    value -= (int)offset;
                    value *= 2;
                    value -= (int)(range / 2);

                    samples.timerLength[i] = value;
                }

                data = samples;
            }
            else if (type == 4)
            {
                // The cast throws InvalidCastException if the source returns a different
                // ActionService subtype.
                data = (ImageDesigner)this.parentReason.ProcessForm(data, index);
            }

            return data;
        }

        internal override ActionService ProcessForm(ActionService data, int index)
        {
            // Both entry points behave the same, because each ends up calling
            // parentReason.ProcessForm.
            return this.ListDatabase(data, index);
        }

        private void ViewIcon()
        {
            // Any other value throws a plain Exception with no message.
            if (this.rootFilter != 1 && this.rootFilter != 3)
            {
                throw new System.Exception();
            }
        }
    }
}
