/*
 * Converts three-component colour data from luma and chroma into red, green and blue, using the
 * inverse-transform coefficients held in the static fields. ProcessPane first refreshes every
 * component from parentSession. It then branches on the data's UpdateGroup: 3 selects the integer
 * CommandProvider buffers and 4 selects the double OptionsManager buffers. A single component is
 * passed straight through, while three components are rebuilt together by InverseTransform.
 * SaveMenu is the factory, and the constructor accepts only one or three components.
 */
namespace MivaFen.Xamarin.iOS
{
	using System;

	internal class ProjectSet : ConditionProvider
	{		
		/// <summary>
		/// The fields form R = Y + 1.402 Cr, G = Y - 0.34413 Cb - 0.71414 Cr and B = Y + 1.772 Cb.
		/// They are static and mutable, so all instances share them.
		/// </summary>
		internal static double CbToRed = 0f;
		internal static double LumaToRed = 1F;
		internal static double CrToRed = 1.4019999504089355;
		
		internal static double CrToBlue = 0f;
		
		internal static double LumaToGreen = 1F;
		internal static double CbToGreen = -0.3441300094127655;
		internal static double CrToGreen = -0.714139997959137;
		
		internal static double LumaToBlue = 1F;
		internal static double CbToBlue = 1.7719999551773071;
		
		
		protected internal ProjectSet(ActivatorContext source, ConditionDictionary parameters) : base(source, parameters)
		{
			this.ValidateComponentCount();
		}
		
		internal override StubSettings ProcessPane(StubSettings data, int component)
		{
			int num = data.UpdateGroup;
			for (
				int i = 0;
				(i < this.rootWrapper);
				i++)
			{
				// Each per-component buffer is first passed through GenerateXmlFile with data.
				// Only currentNames is then refilled from parentSession, and this is done for
				// every component, not only the one requested.
				ConditionProvider.GenerateXmlFile(this.managerDisposed[i], data);
				ConditionProvider.GenerateXmlFile(this.activeWrapper[i], data);
				ConditionProvider.GenerateXmlFile(this.currentNames[i], data);
				ConditionProvider.GenerateXmlFile(this.fontToken[i], data);
				this.currentNames[i] = ((CommandProvider)(this.parentSession.IncreaseTemplate(this.currentNames[i], i)));
			}
			if ((num == 3))
			{
				if ((this.rootWrapper == 1))
				{
					// With a single component there is nothing to combine, so the fetched samples
					// are used unchanged.
					this.managerDisposed[component] = this.currentNames[component];
				}
				else
				{
					this.managerDisposed = ProjectSet.InverseTransform(this.currentNames);
				}
				// The output takes valuesEnabled from the fetched input but ExitGroup from the
				// converted buffer of the requested component.
				data.valuesEnabled = this.currentNames[component].valuesEnabled;
				data.ExitGroup = this.managerDisposed[component].ExitGroup;
			}
			if ((num == 4))
			{
				if ((this.rootWrapper == 1))
				{
					this.activeWrapper[component] = this.fontToken[component];
				}
				else
				{
					this.activeWrapper = ProjectSet.InverseTransform(this.fontToken);
				}
				data.valuesEnabled = this.fontToken[component].valuesEnabled;
				data.ExitGroup = this.activeWrapper[component].ExitGroup;
			}
			// The converted arrays start at index 0, so the offset is reset to 0, and parentCancel
			// is set to syncObjectSet.
			data.userDataHeader = 0;
			data.parentCancel = data.syncObjectSet;
			return data;
		}
		
		internal override StubSettings IncreaseTemplate(StubSettings data, int component)
		{
			return this.ProcessPane(data, component);
		}
		
		internal static ActivatorContext SaveMenu(ActivatorContext source, ConditionDictionary parameters)
		{
			return new ProjectSet(source, parameters);
		}
		
		private static OptionsManager[] InverseTransform(OptionsManager[] components)
		{
			if ((components.Length != 3))
			{
				throw new System.ArgumentException(SelectionResolver.NavigateProcess(519689));
			}
			int i;
			int j;
			// The sample count is containerSet times syncObjectSet of component 0; for example, 8
			// by 8 gives 64. Every input must hold at least userDataHeader plus that many samples.
			int num = (components[0].containerSet * components[0].syncObjectSet);
			OptionsManager[] result = new OptionsManager[3];
			double[][] array = new double[3][];
			double[][] array2 = new double[3][];
			for (i = 0; (i < 3); i++)
			{
				array2[i] = components[i].PrintControl;
				result[i] = new OptionsManager();
				ConditionProvider.GenerateXmlFile(result[i], components[i]);
				result[i].userDataHeader = components[i].userDataHeader;
				array[i] = new double[num];
				result[i].ExitGroup = array[i];
			}
			for (j = 0; (j < num); j++)
			{
				// Trace: Y 128, Cb 0, Cr 10 gives R 142.02, G 120.8586 and B 128.
				array[0][j] = (ProjectSet.LumaToRed * array2[0][(components[0].userDataHeader + j)]) + (ProjectSet.CbToRed * array2[1][(components[1].userDataHeader + j)]) + (ProjectSet.CrToRed * array2[2][(components[2].userDataHeader + j)]);
				array[1][j] = (ProjectSet.LumaToGreen * array2[0][(components[0].userDataHeader + j)]) + (ProjectSet.CbToGreen * array2[1][(components[1].userDataHeader + j)]) + (ProjectSet.CrToGreen * array2[2][(components[2].userDataHeader + j)]);
				array[2][j] = (ProjectSet.LumaToBlue * array2[0][(components[0].userDataHeader + j)]) + (ProjectSet.CbToBlue * array2[1][(components[1].userDataHeader + j)]) + (ProjectSet.CrToBlue * array2[2][(components[2].userDataHeader + j)]);
			}
			return result;
		}
		
		private static CommandProvider[] InverseTransform(CommandProvider[] components)
		{
			if ((components.Length != 3))
			{
				throw new System.ArgumentException(SelectionResolver.NavigateProcess(519689));
			}
			int i;
			int j;
			int num = (components[0].containerSet * components[0].syncObjectSet);
			CommandProvider[] result = new CommandProvider[3];
			int[][] array = new int[3][];
			int[][] array2 = new int[3][];
			for (i = 0; (i < 3); i++)
			{
				array2[i] = components[i].OrderForm;
				result[i] = new CommandProvider();
				ConditionProvider.GenerateXmlFile(result[i], components[i]);
				result[i].userDataHeader = components[i].userDataHeader;
				array[i] = new int[num];
				result[i].ExitGroup = array[i];
			}
			for (j = 0; (j < num); j++)
			{
				// The cast truncates toward zero instead of rounding, so 142.02 becomes 142 and
				// -0.6 becomes 0. No clamping is applied.
				array[0][j] = ((int)((ProjectSet.LumaToRed * array2[0][(components[0].userDataHeader + j)]) + (ProjectSet.CbToRed * array2[1][(components[1].userDataHeader + j)]) + (ProjectSet.CrToRed * array2[2][(components[2].userDataHeader + j)])));
				array[1][j] = ((int)((ProjectSet.LumaToGreen * array2[0][(components[0].userDataHeader + j)]) + (ProjectSet.CbToGreen * array2[1][(components[1].userDataHeader + j)]) + (ProjectSet.CrToGreen * array2[2][(components[2].userDataHeader + j)])));
				array[2][j] = ((int)((ProjectSet.LumaToBlue * array2[0][(components[0].userDataHeader + j)]) + (ProjectSet.CbToBlue * array2[1][(components[1].userDataHeader + j)]) + (ProjectSet.CrToBlue * array2[2][(components[2].userDataHeader + j)])));
			}
			return result;
		}
		
		private void ValidateComponentCount()
		{
			// The two zero coefficients are written again on every construction, which undoes any
			// change made to them elsewhere.
			ProjectSet.CbToRed = 0f;
			ProjectSet.CrToBlue = 0f;
			if ((this.rootWrapper != 1 && this.rootWrapper != 3))
			{
				throw new System.Exception();
			}
		}
	}
}
