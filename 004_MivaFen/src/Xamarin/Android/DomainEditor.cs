/*
 * Carries a name, a value, a string array and an AssistantLayout through plain properties; the
 * constructor sets the first three and leaves the layout null until CloneImage is assigned.
 */
namespace MivaFen.Xamarin.Android
{	
	internal class DomainEditor
	{
		string name;
		string value;
		string[] items;
		AssistantLayout layout;
			
		internal DomainEditor(string name, string value, string[] items)
		{
			this.name = name;
			this.value = value;
			this.items = items;
		}
		
		internal string ListVector { get => name; set => name = value; }
		internal string ConnectDomain { get => this.value; set => this.value = value; }
		internal string[] DisconnectServer { get => items; set => items = value; }
		internal AssistantLayout CloneImage { get => layout; set => layout = value; }
	}
}
