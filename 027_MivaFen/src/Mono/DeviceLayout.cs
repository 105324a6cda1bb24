/*
 * Wraps an arbitrary object as a COS object, readable and replaceable through SelectDrive. It
 * prints as a fixed string, and SplitAssembly writes nothing to the output.
 */
using MivaFen.Core.Cos;



namespace MivaFen.Mono
{
	internal class DeviceLayout : PdfCosObject
	{

		object versionInstance;



		internal DeviceLayout() { }



		internal DeviceLayout(object activeUserData)

		{
			versionInstance = activeUserData;

		}



		internal object SelectDrive

		{
			get => versionInstance;

			set => versionInstance = value;

		}



		public override string ToString()

		{
			return EmulatorEventArgs.EditComponent(621678);

		}



		internal override void SplitAssembly(AssistantScope activeUserData, long generatorHandle) { }

	}

}
