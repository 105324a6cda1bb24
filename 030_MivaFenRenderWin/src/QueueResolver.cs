/*
 * Every method returns at once: the void ones do nothing, and DisableMenuItem leaves both refs
 * unchanged and returns 0.
 */
namespace MivaFen.Render.Win
{
	class QueueResolver
	{
		internal void Deploy()
		{
			return;
		}
		internal void ProcessConfig(double nodeCount, double colorHeader, int parentPropStore)
		{
			return;
		}
		void RegisterRegistry()
		{
			return;
		}
		void RegisterContext(int nodeCount)
		{
			return;
		}
		internal int DisableMenuItem(ref double nodeCount, ref double colorHeader)
		{
			return 0;
		}
	}
}
