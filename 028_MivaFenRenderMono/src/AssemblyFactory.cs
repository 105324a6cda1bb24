/*
 * Hands out TemplateProvider cells from a chain linked through lastCaption. It reuses cells
 * already allocated and appends new ones only when the chain runs out. DeployDatabase rewinds the
 * cursor to the head so later Register calls overwrite earlier cells, and AddOutline drops the
 * whole chain.
 */
namespace MivaFen.Render.Mono
{
	internal class AssemblyFactory
	{
		private TemplateProvider span_pool;
		private TemplateProvider span_free_list;

		internal AssemblyFactory()
		{
			AddOutline();
		}

		internal TemplateProvider Register(int x, int y, int cover, int area)
		{
			TemplateProvider spanTemplateProvider = this.span_free_list.lastCaption;
			if (spanTemplateProvider == null)
			{
				spanTemplateProvider = new TemplateProvider(x, y, cover, area);
				this.span_free_list.lastCaption = spanTemplateProvider;
			}
			else
			{
				spanTemplateProvider.syncObjectHandle = x;
				spanTemplateProvider.firstNode = y;
				spanTemplateProvider.nodeInstance = cover;
				spanTemplateProvider.handlerID = area;
				// Reused cells lose their row and list links.
				spanTemplateProvider.nodeID = null;
				spanTemplateProvider.optionsLength = null;
			}
			this.span_free_list = this.span_free_list.lastCaption;
			return spanTemplateProvider;
		}

		internal void DeployDatabase()
		{
			span_free_list = span_pool;
		}

		internal void AddOutline()
		{
			span_pool = span_free_list = new TemplateProvider(32767, 32767, 0, 0);
		}
	}
}
