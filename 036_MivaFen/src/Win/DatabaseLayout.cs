/*
 * Base for these strategies; both hooks refuse by returning false unless overridden.
 */
namespace MivaFen.Win
{
	internal class DatabaseLayout : DirectoryToken
	{
		public DatabaseLayout()
		{
		}
		public virtual bool GeneratePane(FormList activeMessage)
		{
			return false;
		}
		public virtual bool RemoveFunction(ToolboxManager activeMessage)
		{
			return false;
		}
	}
}
