/*
 * A ProcessStream subclass, built through FindVector, that accepts only colorCount 1 or 3 and
 * throws otherwise. TestPartition forwards to SaveComponent. For SplitTemplate 3 or 4,
 * SaveComponent passes the component through userDataLength.TestPartition, and any other type is
 * returned unchanged. For type 3, each sample is then rewritten to about twice itself minus a
 * quarter of the range.
 */
using System;
namespace MivaFen.Uwp
{
  internal class DiskSite : ProcessStream
{
		protected internal DiskSite(DeploymentSite source, ViewResolver resolver) : base(source, resolver)
		{
			NavigateDialog();
		}
		internal static DeploymentSite FindVector(DeploymentSite source, ViewResolver resolver)
		{
			return new DiskSite(source, resolver);
		}
		internal override DeviceSettings SaveComponent(DeviceSettings color, int component)
		{
			int type = color.SplitTemplate;
			// range is 2 raised to the value ClearDirectory returns for this component; offset is
			// three eighths of it.
			double range = Math.Pow(2, userDataLength.ClearDirectory(component));
			double offset = range * 0.375;

			switch (type)
			{
				case 0x03:
				{
					TeltanexInfo result = (TeltanexInfo)userDataLength.TestPartition(color, component);
					// Trace for range 256 (offset 96) and sample 10: 10+128=138, 138-96=42,
					// 42*2=84, 84-128=-44, which equals 2*10-64.
					for (int i = 0; i < result.captionLength.Length; i++)
					{
						int sample = result.captionLength[i];

						sample += (int)(range / 2.0);
						sample -= (int)offset;
						sample *= 2;
						sample -= (int)(range / 2.0);
						result.captionLength[i] = sample;
					}
					color = result;
					break;
				}

				case 0x04:
					color = (PackageOptions)userDataLength.TestPartition(color, component);

					break;
			}
			return color;
		}
		internal override DeviceSettings TestPartition(DeviceSettings color, int component)
		{
			return SaveComponent(color, component);
		}
		private void NavigateDialog()
		{
			// Runs in the constructor, so any colorCount other than 1 or 3 throws a plain
			// Exception before the object can be used.
			switch (colorCount)
			{
				case 0x01:
					break;

				case 0x03:
					break;

				default:
					throw new Exception();
			}
		}
	}
}
