/*
 * Fetches a component from parentSession. For integer data (UpdateGroup 3), each sample is
 * rescaled in place around a level derived from ExitPackage for that component. Double data
 * (UpdateGroup 4) passes through unchanged. The constructor accepts one or three components only.
 */
namespace MivaFen.Xamarin.iOS
{
	using System;

	internal class ServerSet : ConditionProvider
	{		
		protected internal ServerSet(ActivatorContext source, ConditionDictionary parameters) : base(source, parameters)
		{
			this.ValidateComponentCount();
		}
		
		internal override StubSettings ProcessPane(StubSettings data, int component)
		{
			int num = data.UpdateGroup;
			// num2 is 2 raised to ExitPackage(component). A value of 8 gives num2 256 and num3 96.
			double num2 = System.Math.Pow(2, this.parentSession.ExitPackage(component));
			double num3 = (num2 * 0.375);
			if ((num == 3))
			{
				int i = 0;
				CommandProvider commandProvider = ((CommandProvider)(this.parentSession.IncreaseTemplate(data, component)));
				while ((i < commandProvider.valuesList.Length))
				{
					int num4 = commandProvider.valuesList[i];
					// Trace with num2 256: a sample of 100 becomes 228, then 132, then 264, then
					// 136. Overall the result is 2v - 64.
					num4 = num4 + (int)(num2 / 2);
					num4 = num4 - (int)num3;
					num4 = (num4 * 2);
					num4 = num4 - (int)(num2 / 2);
					commandProvider.valuesList[i] = num4;
					i++;
				}
				data = commandProvider;
			}
			else if ((num == 4))
			{
				data = ((OptionsManager)(this.parentSession.IncreaseTemplate(data, component)));
			}
			// For any other UpdateGroup, data is returned untouched without calling parentSession.
			return data;
		}
		
		internal override StubSettings IncreaseTemplate(StubSettings data, int component)
		{
			return this.ProcessPane(data, component);
		}
		
		internal static ActivatorContext SaveMenu(ActivatorContext source, ConditionDictionary parameters)
		{
			return new ServerSet(source, parameters);
		}
		
		private void ValidateComponentCount()
		{
			if ((this.rootWrapper != 1 && this.rootWrapper != 3))
			{
				throw new System.Exception();
			}
		}
	}
}
