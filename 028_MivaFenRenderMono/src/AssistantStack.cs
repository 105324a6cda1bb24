/*
 * Every member is virtual with an empty body, and EnableFile returns zero without changing its ref
 * arguments, so subclasses supply the behaviour.
 */
namespace MivaFen.Render.Mono
{
	internal class AssistantStack
	{

		internal virtual void DisconnectOptions(double previousName, double idInstance, int variableCache)
		{}

		internal virtual void GenerateControl(int previousName)
		{
		}

		internal virtual int EnableFile(ref double previousName, ref double idInstance)
		{
			return 0;
		}

		internal virtual void OrderDirectory()
		{}
	}
}
