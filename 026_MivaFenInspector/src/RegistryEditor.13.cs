/*
 * Builds a set of ready-made RegistryEditor instances, each exposed as a static read-only property
 * whose getter assembles a new object graph every time it is read. Each getter follows the same
 * steps. It creates a FormCollection with true and assigns it a DisposeMethod array of doubles,
 * which is empty or holds one or two computed values. It then creates a ResourceCollection holding
 * an ObjectData XML document as a string in AddAspect and the FormCollection in QuoteComponent,
 * and passes that ResourceCollection to the RegistryEditor constructor. The getters keep no cached
 * instance in any field. The XML comes in two layouts: one with explicit Count and Size attributes
 * and no namespace, and one with a schema-instance namespace, self-closing empty elements and no
 * Size attributes. Most stream texts are short PDF content-stream fragments or single plain words.
 */
namespace MivaFen.Inspector
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;

	/// <summary>
	/// Provides predefined editor instances for the pdf inspector.
	/// </summary>
	public partial class RegistryEditor : ProcessResolver
	{
		/// <summary>
		/// AllocateStub yields eight streams named Stream0 to Stream7. Each holds the same
		/// text-drawing fragment, and only the size passed to the Tf operator for font F1 changes:
		/// 8, 8, 10, 6, 12, 14, 18, 24. Because the getter builds everything anew, two reads return
		/// two distinct RegistryEditor objects that share no FormCollection or ResourceCollection.
		/// </summary>
		public static RegistryEditor AllocateStub
		{
			get
			{
				// Every getter in this class constructs its FormCollection the same way, with
				// true, so the entries differ from one another only in the DisposeMethod array and
				// in the XML text.
				FormCollection forms = new FormCollection(true);

				// An empty array, not null, is assigned here. Entries that need numbers instead
				// assign a one- or two-element array whose elements are computed from literal sums
				// and products.
				forms.DisposeMethod = new double[0];

				// This ResourceCollection is the single argument handed to the RegistryEditor
				// constructor at the end of the getter, and it carries both the XML text and the
				// FormCollection.
				ResourceCollection dependency = new ResourceCollection();

				// The XML is one literal string, and its Count, Size and Length attributes are
				// typed in by hand rather than computed from the CDATA text, so editing a stream's
				// text leaves those attributes as written. In this layout the root has no
				// namespace, empty sections carry Count="0", and each stream carries both Size and
				// Length; the stream texts here end with a tab character inside the CDATA.
				dependency.AddAspect = "<?xml version=\"1.0\" encoding=\"utf-8\"?><ObjectData><ObjectReferences Count=\"0\"></ObjectReferences><Document Count=\"0\"/><Pages Count=\"0\"></Pages><StreamData Count=\"8\" ><Stream Name=\"Stream0\" Size=\"45\" IsObject=\"False\" Length=\"39\"><![CDATA[BT ET\r\n/F1 8 Tf\r\n-3 1 Td (Hello World) Tj	]]></Stream><Stream Name=\"Stream1\" Size=\"45\" IsObject=\"False\" Length=\"39\"><![CDATA[BT ET\r\n/F1 8 Tf\r\n-3 1 Td (Hello World) Tj	]]></Stream><Stream Name=\"Stream2\" Size=\"46\" IsObject=\"False\" Length=\"40\"><![CDATA[BT ET\r\n/F1 10 Tf\r\n-3 1 Td (Hello World) Tj	]]></Stream><Stream Name=\"Stream3\" Size=\"45\" IsObject=\"False\" Length=\"39\"><![CDATA[BT ET\r\n/F1 6 Tf\r\n-3 1 Td (Hello World) Tj	]]></Stream><Stream Name=\"Stream4\" Size=\"47\" IsObject=\"False\" Length=\"41\"><![CDATA[BT ET\r\n/F1 12 Tf\r\n-3 1 Td (Hello World) Tj	]]></Stream><Stream Name=\"Stream5\" Size=\"46\" IsObject=\"False\" Length=\"40\"><![CDATA[BT ET\r\n/F1 14 Tf\r\n-3 1 Td (Hello World) Tj	]]></Stream><Stream Name=\"Stream6\" Size=\"46\" IsObject=\"False\" Length=\"40\"><![CDATA[BT ET\r\n/F1 18 Tf\r\n-3 1 Td (Hello World) Tj	]]></Stream><Stream Name=\"Stream7\" Size=\"47\" IsObject=\"False\" Length=\"41\"><![CDATA[BT ET\r\n/F1 24 Tf\r\n-3 1 Td (Hello World) Tj	]]></Stream></StreamData></ObjectData>";

				// QuoteComponent is assigned before the constructor call, so the RegistryEditor
				// receives a ResourceCollection that already holds both the XML and the forms.
				dependency.QuoteComponent = forms;

				// A new RegistryEditor is returned on every read; nothing is stored in a field, so
				// later reads are unaffected by changes a caller makes to this instance.
				return new RegistryEditor(dependency);
			}
		}

		/// <summary>
		/// SplitPage uses the same unnamespaced layout as AllocateStub but has seven streams. The
		/// 14-point fragment is absent, so the font sizes run 8, 8, 10, 6, 12, 18, 24, and
		/// StreamData declares Count="7".
		/// </summary>
		public static RegistryEditor SplitPage
		{
			get
			{
				FormCollection forms = new FormCollection(true);

				forms.DisposeMethod = new double[0];

				ResourceCollection dependency = new ResourceCollection();

				dependency.AddAspect = "<?xml version=\"1.0\" encoding=\"utf-8\"?><ObjectData><ObjectReferences Count=\"0\"></ObjectReferences><Document Count=\"0\"/><Pages Count=\"0\"></Pages><StreamData Count=\"7\" ><Stream Name=\"Stream0\" Size=\"45\" IsObject=\"False\" Length=\"39\"><![CDATA[BT ET\r\n/F1 8 Tf\r\n-3 1 Td (Hello World) Tj	]]></Stream><Stream Name=\"Stream1\" Size=\"45\" IsObject=\"False\" Length=\"39\"><![CDATA[BT ET\r\n/F1 8 Tf\r\n-3 1 Td (Hello World) Tj	]]></Stream><Stream Name=\"Stream2\" Size=\"46\" IsObject=\"False\" Length=\"40\"><![CDATA[BT ET\r\n/F1 10 Tf\r\n-3 1 Td (Hello World) Tj	]]></Stream><Stream Name=\"Stream3\" Size=\"45\" IsObject=\"False\" Length=\"39\"><![CDATA[BT ET\r\n/F1 6 Tf\r\n-3 1 Td (Hello World) Tj	]]></Stream><Stream Name=\"Stream4\" Size=\"47\" IsObject=\"False\" Length=\"41\"><![CDATA[BT ET\r\n/F1 12 Tf\r\n-3 1 Td (Hello World) Tj	]]></Stream><Stream Name=\"Stream5\" Size=\"46\" IsObject=\"False\" Length=\"40\"><![CDATA[BT ET\r\n/F1 18 Tf\r\n-3 1 Td (Hello World) Tj	]]></Stream><Stream Name=\"Stream6\" Size=\"46\" IsObject=\"False\" Length=\"40\"><![CDATA[BT ET\r\n/F1 24 Tf\r\n-3 1 Td (Hello World) Tj	]]></Stream></StreamData></ObjectData>";

				dependency.QuoteComponent = forms;

				return new RegistryEditor(dependency);
			}
		}

		/// <summary>
		/// CopyToolbar holds eleven streams, each a single plain word rather than a content
		/// fragment, running from test to last. DeployQueue, DisposeRegistry and DisposeCommand
		/// assign exactly the same string, so a change made here is not reflected in them unless it
		/// is repeated there.
		/// </summary>
		public static RegistryEditor CopyToolbar
		{
			get
			{
				FormCollection forms = new FormCollection(true);

				forms.DisposeMethod = new double[0];

				ResourceCollection dependency = new ResourceCollection();

				dependency.AddAspect = "<?xml version=\"1.0\" encoding=\"utf-8\"?><ObjectData><ObjectReferences Count=\"0\"></ObjectReferences><Document Count=\"0\"/><Pages Count=\"0\"></Pages><StreamData Count=\"11\" ><Stream Name=\"Stream0\" Size=\"8\" IsObject=\"False\" Length=\"4\"><![CDATA[test]]></Stream><Stream Name=\"Stream1\" Size=\"9\" IsObject=\"False\" Length=\"4\"><![CDATA[text]]></Stream><Stream Name=\"Stream2\" Size=\"10\" IsObject=\"False\" Length=\"6\"><![CDATA[value0]]></Stream><Stream Name=\"Stream3\" Size=\"10\" IsObject=\"False\" Length=\"7\"><![CDATA[element]]></Stream><Stream Name=\"Stream4\" Size=\"10\" IsObject=\"False\" Length=\"7\"><![CDATA[example]]></Stream><Stream Name=\"Stream5\" Size=\"10\" IsObject=\"False\" Length=\"7\"><![CDATA[readable]]></Stream><Stream Name=\"Stream6\" Size=\"10\" IsObject=\"False\" Length=\"7\"><![CDATA[writable]]></Stream><Stream Name=\"Stream7\" Size=\"8\" IsObject=\"False\" Length=\"5\"><![CDATA[first]]></Stream><Stream Name=\"Stream8\" Size=\"8\" IsObject=\"False\" Length=\"5\"><![CDATA[value]]></Stream><Stream Name=\"Stream9\" Size=\"9\" IsObject=\"False\" Length=\"6\"><![CDATA[char12]]></Stream><Stream Name=\"Stream10\" Size=\"8\" IsObject=\"False\" Length=\"4\"><![CDATA[last]]></Stream></StreamData></ObjectData>";

				dependency.QuoteComponent = forms;

				return new RegistryEditor(dependency);
			}
		}

		/// <summary>
		/// ReduceSymbol is the first entry in the schema-annotated layout. It has one Page entry
		/// with IsObject False and one Content stream that selects F1 at size 8 and moves by 0 10
		/// before showing the text.
		/// </summary>
		public static RegistryEditor ReduceSymbol
		{
			get
			{
				FormCollection forms = new FormCollection(true);

				forms.DisposeMethod = new double[0];

				ResourceCollection dependency = new ResourceCollection();

				// This string starts with the XML declaration and a CR LF, then a root element
				// carrying the XML Schema instance namespace and a no-namespace schema location.
				// Empty sections such as ObjectReferences and Document are self-closing, and
				// streams carry Length but no Size.
				dependency.AddAspect = "<?xml version=\"1.0\" encoding=\"utf-8\"?>\r\n<ObjectData xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xsi:noNamespaceSchemaLocation=\"https://schemas.vendor.example/pdf/support/SchemaV2.xsd\"><ObjectReferences/><Document/><Pages Count=\"1\"><Page IsObject=\"False\"/></Pages><StreamData Count=\"1\"><Stream Name=\"Content\" IsObject=\"False\" Length=\"41\"><![CDATA[BT ET\r\n/F1 8 Tf\r\n0 10 Td (Hello World) Tj	]]></Stream></StreamData></ObjectData>";

				dependency.QuoteComponent = forms;

				return new RegistryEditor(dependency);
			}
		}

		/// <summary>
		/// TestImage has a single Content stream that selects F1 at size 48, moves by 10 20 and
		/// shows the text. It then appends the colour operators RG, G and g with literal operands,
		/// so its declared Length of 74 is larger than that of the plain 48-point entries.
		/// </summary>
		public static RegistryEditor TestImage
		{
			get
			{
				FormCollection forms = new FormCollection(true);

				forms.DisposeMethod = new double[0];

				ResourceCollection dependency = new ResourceCollection();

				dependency.AddAspect = "<?xml version=\"1.0\" encoding=\"utf-8\"?><ObjectData><ObjectReferences Count=\"0\"></ObjectReferences><Document Count=\"0\"/><Pages Count=\"0\"></Pages><StreamData Count=\"1\" ><Stream Name=\"Content\" Size=\"11\" IsObject=\"False\" Length=\"74\"><![CDATA[BT ET\r\n/F1 48 Tf\r\n10 20 Td (Hello World) Tj 1 0 0 RG 0 0 G 0 G 0 g]]></Stream></StreamData></ObjectData>";

				dependency.QuoteComponent = forms;

				return new RegistryEditor(dependency);
			}
		}

		/// <summary>
		/// PrintMemory shows the same 48-point text twice: first with Tj on a plain string, then
		/// with TJ on a one-element array holding that string, after a tab.
		/// </summary>
		public static RegistryEditor PrintMemory
		{
			get
			{
				FormCollection forms = new FormCollection(true);

				forms.DisposeMethod = new double[0];

				ResourceCollection dependency = new ResourceCollection();

				dependency.AddAspect = "<?xml version=\"1.0\" encoding=\"utf-8\"?><ObjectData><ObjectReferences Count=\"0\"></ObjectReferences><Document Count=\"0\"/><Pages Count=\"0\"></Pages><StreamData Count=\"1\" ><Stream Name=\"Content\" Size=\"11\" IsObject=\"False\" Length=\"59\"><![CDATA[BT ET\r\n/F1 48 Tf\r\n10 20 Td (Hello World) Tj	[(Hello World)] TJ]]></Stream></StreamData></ObjectData>";

				dependency.QuoteComponent = forms;

				return new RegistryEditor(dependency);
			}
		}

		/// <summary>
		/// EditProject is the first entry whose DisposeMethod array is not empty. Its five streams
		/// hold the words sum, int, for, main and void, which QuoteDeployment repeats in the schema
		/// layout.
		/// </summary>
		public static RegistryEditor EditProject
		{
			get
			{
				FormCollection forms = new FormCollection(true);

				// Each literal is cast to double, so every operation is done in floating point. 2
				// + 3 gives 5 and 1 + 0.2 gives about 1.2, so the array is {5, 1.2}.
				forms.DisposeMethod = new double[]
					{
						(double)2 + (double)3,
						(double)1 + (double)0.2,
					};

				ResourceCollection dependency = new ResourceCollection();

				dependency.AddAspect = "<?xml version=\"1.0\" encoding=\"utf-8\"?><ObjectData><ObjectReferences Count=\"0\"></ObjectReferences><Document Count=\"0\"/><Pages Count=\"0\"></Pages><StreamData Count=\"5\" ><Stream Name=\"Stream0\" Size=\"6\" IsObject=\"False\" Length=\"3\"><![CDATA[sum]]></Stream><Stream Name=\"Stream1\" Size=\"6\" IsObject=\"False\" Length=\"3\"><![CDATA[int]]></Stream><Stream Name=\"Stream2\" Size=\"6\" IsObject=\"False\" Length=\"3\"><![CDATA[for]]></Stream><Stream Name=\"Stream3\" Size=\"7\" IsObject=\"False\" Length=\"4\"><![CDATA[main]]></Stream><Stream Name=\"Stream4\" Size=\"7\" IsObject=\"False\" Length=\"4\"><![CDATA[void]]></Stream></StreamData></ObjectData>";

				dependency.QuoteComponent = forms;

				return new RegistryEditor(dependency);
			}
		}

		/// <summary>
		/// UpdateEmulator uses the same DisposeMethod values as EditProject, {5, 1.2}, and holds
		/// eight one-word streams from char to const in the unnamespaced layout.
		/// </summary>
		public static RegistryEditor UpdateEmulator
		{
			get
			{
				FormCollection forms = new FormCollection(true);

				// These are the same two sums as in EditProject: 2 + 3 = 5 and 1 + 0.2 ≈ 1.2.
				forms.DisposeMethod = new double[]
					{
						(double)2 + (double)3,
						(double)1 + (double)0.2,
					};

				ResourceCollection dependency = new ResourceCollection();

				dependency.AddAspect = "<?xml version=\"1.0\" encoding=\"utf-8\"?><ObjectData><ObjectReferences Count=\"0\"></ObjectReferences><Document Count=\"0\"/><Pages Count=\"0\"></Pages><StreamData Count=\"8\" ><Stream Name=\"Stream0\" Size=\"7\" IsObject=\"False\" Length=\"4\"><![CDATA[char]]></Stream><Stream Name=\"Stream1\" Size=\"7\" IsObject=\"False\" Length=\"4\"><![CDATA[this]]></Stream><Stream Name=\"Stream2\" Size=\"7\" IsObject=\"False\" Length=\"4\"><![CDATA[true]]></Stream><Stream Name=\"Stream3\" Size=\"7\" IsObject=\"False\" Length=\"4\"><![CDATA[else]]></Stream><Stream Name=\"Stream4\" Size=\"7\" IsObject=\"False\" Length=\"4\"><![CDATA[void]]></Stream><Stream Name=\"Stream5\" Size=\"8\" IsObject=\"False\" Length=\"5\"><![CDATA[class]]></Stream><Stream Name=\"Stream6\" Size=\"8\" IsObject=\"False\" Length=\"5\"><![CDATA[false]]></Stream><Stream Name=\"Stream7\" Size=\"8\" IsObject=\"False\" Length=\"5\"><![CDATA[const]]></Stream></StreamData></ObjectData>";

				dependency.QuoteComponent = forms;

				return new RegistryEditor(dependency);
			}
		}

		/// <summary>
		/// NavigateConnection holds ten one-word streams, from child to default, in the
		/// unnamespaced layout.
		/// </summary>
		public static RegistryEditor NavigateConnection
		{
			get
			{
				FormCollection forms = new FormCollection(true);

				// 10 * 3 gives 30 and 2 + 0.2 gives about 2.2, so the array is {30, 2.2};
				// IncreaseDisk uses the same pair.
				forms.DisposeMethod = new double[]
					{
						(double)10 * (double)3,
						(double)2 + (double)0.2,
					};

				ResourceCollection dependency = new ResourceCollection();

				dependency.AddAspect = "<?xml version=\"1.0\" encoding=\"utf-8\"?><ObjectData><ObjectReferences Count=\"0\"></ObjectReferences><Document Count=\"0\"/><Pages Count=\"0\"></Pages><StreamData Count=\"10\" ><Stream Name=\"Stream0\" Size=\"8\" IsObject=\"False\" Length=\"5\"><![CDATA[child]]></Stream><Stream Name=\"Stream1\" Size=\"9\" IsObject=\"False\" Length=\"5\"><![CDATA[false]]></Stream><Stream Name=\"Stream2\" Size=\"9\" IsObject=\"False\" Length=\"5\"><![CDATA[using]]></Stream><Stream Name=\"Stream3\" Size=\"9\" IsObject=\"False\" Length=\"5\"><![CDATA[where]]></Stream><Stream Name=\"Stream4\" Size=\"9\" IsObject=\"False\" Length=\"5\"><![CDATA[while]]></Stream><Stream Name=\"Stream5\" Size=\"10\" IsObject=\"False\" Length=\"6\"><![CDATA[public]]></Stream><Stream Name=\"Stream6\" Size=\"10\" IsObject=\"False\" Length=\"6\"><![CDATA[select]]></Stream><Stream Name=\"Stream7\" Size=\"10\" IsObject=\"False\" Length=\"6\"><![CDATA[string]]></Stream><Stream Name=\"Stream8\" Size=\"10\" IsObject=\"False\" Length=\"6\"><![CDATA[detach]]></Stream><Stream Name=\"Stream9\" Size=\"11\" IsObject=\"False\" Length=\"7\"><![CDATA[default]]></Stream></StreamData></ObjectData>";

				dependency.QuoteComponent = forms;

				return new RegistryEditor(dependency);
			}
		}

		/// <summary>
		/// IncreaseDisk holds seven one-word streams, including linqasm, together with the same
		/// DisposeMethod pair {30, 2.2} as NavigateConnection.
		/// </summary>
		public static RegistryEditor IncreaseDisk
		{
			get
			{
				FormCollection forms = new FormCollection(true);

				forms.DisposeMethod = new double[]
					{
						(double)10 * (double)3,
						(double)2 + (double)0.2,
					};

				ResourceCollection dependency = new ResourceCollection();

				dependency.AddAspect = "<?xml version=\"1.0\" encoding=\"utf-8\"?><ObjectData><ObjectReferences Count=\"0\"></ObjectReferences><Document Count=\"0\"/><Pages Count=\"0\"></Pages><StreamData Count=\"7\" ><Stream Name=\"Stream0\" Size=\"7\" IsObject=\"False\" Length=\"3\"><![CDATA[get]]></Stream><Stream Name=\"Stream1\" Size=\"8\" IsObject=\"False\" Length=\"5\"><![CDATA[owner]]></Stream><Stream Name=\"Stream2\" Size=\"8\" IsObject=\"False\" Length=\"5\"><![CDATA[value]]></Stream><Stream Name=\"Stream3\" Size=\"9\" IsObject=\"False\" Length=\"6\"><![CDATA[linqasm]]></Stream><Stream Name=\"Stream4\" Size=\"9\" IsObject=\"False\" Length=\"6\"><![CDATA[return]]></Stream><Stream Name=\"Stream5\" Size=\"9\" IsObject=\"False\" Length=\"6\"><![CDATA[select]]></Stream><Stream Name=\"Stream6\" Size=\"10\" IsObject=\"False\" Length=\"7\"><![CDATA[default]]></Stream></StreamData></ObjectData>";

				dependency.QuoteComponent = forms;

				return new RegistryEditor(dependency);
			}
		}

		/// <summary>
		/// IncreaseTextFile holds eleven one-word streams from text to default.
		/// </summary>
		public static RegistryEditor IncreaseTextFile
		{
			get
			{
				FormCollection forms = new FormCollection(true);

				// The first element is 10 * 3 = 30 as in the previous two entries, but the second
				// is 0.2 + 0.2 ≈ 0.4, giving {30, 0.4}.
				forms.DisposeMethod = new double[]
					{
						(double)10 * (double)3,
						(double)0.2 + (double)0.2,
					};

				ResourceCollection dependency = new ResourceCollection();

				dependency.AddAspect = "<?xml version=\"1.0\" encoding=\"utf-8\"?><ObjectData><ObjectReferences Count=\"0\"></ObjectReferences><Document Count=\"0\"/><Pages Count=\"0\"></Pages><StreamData Count=\"11\" ><Stream Name=\"Stream0\" Size=\"9\" IsObject=\"False\" Length=\"4\"><![CDATA[text]]></Stream><Stream Name=\"Stream1\" Size=\"10\" IsObject=\"False\" Length=\"4\"><![CDATA[only]]></Stream><Stream Name=\"Stream2\" Size=\"10\" IsObject=\"False\" Length=\"5\"><![CDATA[false]]></Stream><Stream Name=\"Stream3\" Size=\"10\" IsObject=\"False\" Length=\"5\"><![CDATA[local]]></Stream><Stream Name=\"Stream4\" Size=\"10\" IsObject=\"False\" Length=\"5\"><![CDATA[break]]></Stream><Stream Name=\"Stream5\" Size=\"10\" IsObject=\"False\" Length=\"5\"><![CDATA[class]]></Stream><Stream Name=\"Stream6\" Size=\"10\" IsObject=\"False\" Length=\"5\"><![CDATA[fixed]]></Stream><Stream Name=\"Stream7\" Size=\"10\" IsObject=\"False\" Length=\"5\"><![CDATA[const]]></Stream><Stream Name=\"Stream8\" Size=\"10\" IsObject=\"False\" Length=\"6\"><![CDATA[string]]></Stream><Stream Name=\"Stream9\" Size=\"10\" IsObject=\"False\" Length=\"6\"><![CDATA[lookup]]></Stream><Stream Name=\"Stream10\" Size=\"11\" IsObject=\"False\" Length=\"7\"><![CDATA[default]]></Stream></StreamData></ObjectData>";

				dependency.QuoteComponent = forms;

				return new RegistryEditor(dependency);
			}
		}

		/// <summary>
		/// BatchBuildWindow uses the schema layout with one Page entry and one Content stream that
		/// selects F1 at size 48 and moves by 10 20, with no trailing tab. AttachActivator assigns
		/// exactly the same string.
		/// </summary>
		public static RegistryEditor BatchBuildWindow
		{
			get
			{
				FormCollection forms = new FormCollection(true);

				forms.DisposeMethod = new double[0];

				ResourceCollection dependency = new ResourceCollection();

				dependency.AddAspect = "<?xml version=\"1.0\" encoding=\"utf-8\"?>\r\n<ObjectData xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xsi:noNamespaceSchemaLocation=\"https://schemas.vendor.example/pdf/support/SchemaV2.xsd\"><ObjectReferences/><Document/><Pages Count=\"1\"><Page IsObject=\"False\"/></Pages><StreamData Count=\"1\"><Stream Name=\"Content\" IsObject=\"False\" Length=\"37\"><![CDATA[BT ET\r\n/F1 48 Tf\r\n10 20 Td (Hello World) Tj]]></Stream></StreamData></ObjectData>";

				dependency.QuoteComponent = forms;

				return new RegistryEditor(dependency);
			}
		}

		/// <summary>
		/// SaveFunction has one Content stream in the unnamespaced layout that selects F1 at size 8
		/// and moves by 0 10. JoinIcon has the same stream text, but this entry declares
		/// Length="41" where JoinIcon declares 39.
		/// </summary>
		public static RegistryEditor SaveFunction
		{
			get
			{
				FormCollection forms = new FormCollection(true);

				forms.DisposeMethod = new double[0];

				ResourceCollection dependency = new ResourceCollection();

				dependency.AddAspect = "<?xml version=\"1.0\" encoding=\"utf-8\"?><ObjectData><ObjectReferences Count=\"0\"></ObjectReferences><Document Count=\"0\"/><Pages Count=\"0\"></Pages><StreamData Count=\"1\" ><Stream Name=\"Content\" Size=\"11\" IsObject=\"False\" Length=\"41\"><![CDATA[BT ET\r\n/F1 8 Tf\r\n0 10 Td (Hello World) Tj	]]></Stream></StreamData></ObjectData>";

				dependency.QuoteComponent = forms;

				return new RegistryEditor(dependency);
			}
		}

		/// <summary>
		/// UncheckActivity has one Page entry and no streams at all, with StreamData written as a
		/// self-closing element with Count="0". It is the empty-stream case in the schema layout;
		/// SearchPath covers the unnamespaced equivalent with zero pages.
		/// </summary>
		public static RegistryEditor UncheckActivity
		{
			get
			{
				FormCollection forms = new FormCollection(true);

				forms.DisposeMethod = new double[0];

				ResourceCollection dependency = new ResourceCollection();

				dependency.AddAspect = "<?xml version=\"1.0\" encoding=\"utf-8\"?>\r\n<ObjectData xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xsi:noNamespaceSchemaLocation=\"https://schemas.vendor.example/pdf/support/SchemaV2.xsd\"><ObjectReferences/><Document/><Pages Count=\"1\"><Page IsObject=\"False\"/></Pages><StreamData Count=\"0\"/></ObjectData>";

				dependency.QuoteComponent = forms;

				return new RegistryEditor(dependency);
			}
		}

		/// <summary>
		/// FindTreeNode is the schema-layout counterpart of PrintMemory, with the same Tj-then-TJ
		/// text and zero pages.
		/// </summary>
		public static RegistryEditor FindTreeNode
		{
			get
			{
				FormCollection forms = new FormCollection(true);

				forms.DisposeMethod = new double[0];

				ResourceCollection dependency = new ResourceCollection();

				dependency.AddAspect = "<?xml version=\"1.0\" encoding=\"utf-8\"?>\r\n<ObjectData xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xsi:noNamespaceSchemaLocation=\"https://schemas.vendor.example/pdf/support/SchemaV2.xsd\"><ObjectReferences/><Document/><Pages Count=\"0\"/><StreamData Count=\"1\"><Stream Name=\"Content\" IsObject=\"False\" Length=\"59\"><![CDATA[BT ET\r\n/F1 48 Tf\r\n10 20 Td (Hello World) Tj	[(Hello World)] TJ]]></Stream></StreamData></ObjectData>";

				dependency.QuoteComponent = forms;

				return new RegistryEditor(dependency);
			}
		}

		/// <summary>
		/// SaveCondition mixes streams of different kinds. Its Content stream holds a text fragment
		/// with no BT or ET, and its Resources stream is marked IsObject True and holds a
		/// dictionary that points its Font entry at 3 0 R. The three remaining streams hold
		/// dictionary fragments for an object stream, a Size entry and a font.
		/// </summary>
		public static RegistryEditor SaveCondition
		{
			get
			{
				FormCollection forms = new FormCollection(true);

				// 2 + 2 gives 4 and 0.2 + 1.20 gives about 1.4, so the array is {4, 1.4}.
				forms.DisposeMethod = new double[]
					{
						(double)2 + (double)2,
						(double)0.2 + (double)1.20,
					};

				ResourceCollection dependency = new ResourceCollection();

				dependency.AddAspect = "<?xml version=\"1.0\" encoding=\"utf-8\"?><ObjectData><ObjectReferences Count=\"0\"></ObjectReferences><Document Count=\"0\"/><Pages Count=\"0\"></Pages><StreamData Count=\"6\" ><Stream Name=\"Content\" Size=\"24\" IsObject=\"False\" Length=\"39\"><![CDATA[/F1 8 Tf\r\n-3 1 Td (Hello World) Tj	]]></Stream><Stream Name=\"Resources\" Size=\"38\" IsObject=\"True\" Length=\"38\"><![CDATA[<</Font 3 0 R/ProcSet[/PDF/Text]>>	]]></Stream><Stream Name=\"Stream3\" Size=\"29\" IsObject=\"False\" Length=\"21\"><![CDATA[<</Type/ObjStm/N 3/First 19>>]]></Stream><Stream Name=\"Stream4\" Size=\"17\" IsObject=\"False\" Length=\"9\"><![CDATA[<</Size 8>>]]></Stream><Stream Name=\"Stream5\" Size=\"33\" IsObject=\"False\" Length=\"25\"><![CDATA[<</BaseFont/Helvetica/Type/Font]]></Stream></StreamData></ObjectData>";

				dependency.QuoteComponent = forms;

				return new RegistryEditor(dependency);
			}
		}

		public static RegistryEditor UnregisterComponent
		{
			get
			{
				FormCollection forms = new FormCollection(true);

				// 2 + 2 gives 4 and 3 + 3 gives 6, so the array is {4, 6}; ConnectAssembly uses
				// the same pair.
				forms.DisposeMethod = new double[]
					{
						(double)2 + (double)2,
						(double)3 + (double)3,
					};

				ResourceCollection dependency = new ResourceCollection();

				dependency.AddAspect = "<?xml version=\"1.0\" encoding=\"utf-8\"?><ObjectData><ObjectReferences Count=\"0\"></ObjectReferences><Document Count=\"0\"/><Pages Count=\"0\"></Pages><StreamData Count=\"4\" ><Stream Name=\"Stream0\" Size=\"3\" IsObject=\"False\" Length=\"1\"><![CDATA[!==]]></Stream><Stream Name=\"Stream1\" Size=\"3\" IsObject=\"False\" Length=\"1\"><![CDATA[==/]]></Stream><Stream Name=\"Stream2\" Size=\"3\" IsObject=\"False\" Length=\"1\"><![CDATA[==]]></Stream><Stream Name=\"Stream3\" Size=\"17\" IsObject=\"False\" Length=\"15\"><![CDATA[COMPARE @0, @1]]></Stream></StreamData></ObjectData>";

				dependency.QuoteComponent = forms;

				return new RegistryEditor(dependency);
			}
		}

		/// <summary>
		/// ConnectAssembly carries the same four stream texts and the same {4, 6} array as
		/// UnregisterComponent, but in the schema layout. Its Length values of 3, 3, 3 and 15
		/// differ from the 1, 1, 1 and 15 declared there.
		/// </summary>
		public static RegistryEditor ConnectAssembly
		{
			get
			{
				FormCollection forms = new FormCollection(true);

				forms.DisposeMethod = new double[]
					{
						(double)2 + (double)2,
						(double)3 + (double)3,
					};

				ResourceCollection dependency = new ResourceCollection();

				dependency.AddAspect = "<?xml version=\"1.0\" encoding=\"utf-8\"?>\r\n<ObjectData xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xsi:noNamespaceSchemaLocation=\"https://schemas.vendor.example/pdf/support/SchemaV2.xsd\"><ObjectReferences/><Document/><Pages Count=\"0\"/><StreamData Count=\"4\"><Stream Name=\"Stream0\" IsObject=\"False\" Length=\"3\"><![CDATA[!==]]></Stream><Stream Name=\"Stream1\" IsObject=\"False\" Length=\"3\"><![CDATA[==/]]></Stream><Stream Name=\"Stream2\" IsObject=\"False\" Length=\"3\"><![CDATA[==]]></Stream><Stream Name=\"Stream3\" IsObject=\"False\" Length=\"15\"><![CDATA[COMPARE @0, @1]]></Stream></StreamData></ObjectData>";

				dependency.QuoteComponent = forms;

				return new RegistryEditor(dependency);
			}
		}

		/// <summary>
		/// ClearToolbar holds the same eleven words as CopyToolbar but in the schema layout. Each
		/// Length here takes the value that CopyToolbar gives as Size, for example 8 for test.
		/// RegisterDisk assigns exactly the same string.
		/// </summary>
		public static RegistryEditor ClearToolbar
		{
			get
			{
				FormCollection forms = new FormCollection(true);

				forms.DisposeMethod = new double[0];

				ResourceCollection dependency = new ResourceCollection();

				dependency.AddAspect = "<?xml version=\"1.0\" encoding=\"utf-8\"?>\r\n<ObjectData xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xsi:noNamespaceSchemaLocation=\"https://schemas.vendor.example/pdf/support/SchemaV2.xsd\"><ObjectReferences/><Document/><Pages Count=\"0\"/><StreamData Count=\"11\"><Stream Name=\"Stream0\" IsObject=\"False\" Length=\"8\"><![CDATA[test]]></Stream><Stream Name=\"Stream1\" IsObject=\"False\" Length=\"9\"><![CDATA[text]]></Stream><Stream Name=\"Stream2\" IsObject=\"False\" Length=\"10\"><![CDATA[value0]]></Stream><Stream Name=\"Stream3\" IsObject=\"False\" Length=\"10\"><![CDATA[element]]></Stream><Stream Name=\"Stream4\" IsObject=\"False\" Length=\"10\"><![CDATA[example]]></Stream><Stream Name=\"Stream5\" IsObject=\"False\" Length=\"10\"><![CDATA[readable]]></Stream><Stream Name=\"Stream6\" IsObject=\"False\" Length=\"10\"><![CDATA[writable]]></Stream><Stream Name=\"Stream7\" IsObject=\"False\" Length=\"8\"><![CDATA[first]]></Stream><Stream Name=\"Stream8\" IsObject=\"False\" Length=\"8\"><![CDATA[value]]></Stream><Stream Name=\"Stream9\" IsObject=\"False\" Length=\"9\"><![CDATA[char12]]></Stream><Stream Name=\"Stream10\" IsObject=\"False\" Length=\"8\"><![CDATA[last]]></Stream></StreamData></ObjectData>";

				dependency.QuoteComponent = forms;

				return new RegistryEditor(dependency);
			}
		}

		/// <summary>
		/// OpenBookmark's Content stream opens a text object with BT and has no ET. It selects F1
		/// at size 8, moves by 0 10 and shows a three-character symbol string instead of the usual
		/// text.
		/// </summary>
		public static RegistryEditor OpenBookmark
		{
			get
			{
				FormCollection forms = new FormCollection(true);

				forms.DisposeMethod = new double[0];

				ResourceCollection dependency = new ResourceCollection();

				dependency.AddAspect = "<?xml version=\"1.0\" encoding=\"utf-8\"?>\r\n<ObjectData xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xsi:noNamespaceSchemaLocation=\"https://schemas.vendor.example/pdf/support/SchemaV2.xsd\"><ObjectReferences/><Document/><Pages Count=\"0\"/><StreamData Count=\"1\"><Stream Name=\"Content\" IsObject=\"False\" Length=\"28\"><![CDATA[BT\r\n/F1 8 Tf\r\n0 10 Td (!==) Tj	]]></Stream></StreamData></ObjectData>";

				dependency.QuoteComponent = forms;

				return new RegistryEditor(dependency);
			}
		}

		/// <summary>
		/// CheckBuilder has one Content stream in the schema layout that selects F1 at size 8 and
		/// moves by -3 1, with no trailing tab, and it declares zero pages.
		/// </summary>
		public static RegistryEditor CheckBuilder
		{
			get
			{
				FormCollection forms = new FormCollection(true);

				forms.DisposeMethod = new double[0];

				ResourceCollection dependency = new ResourceCollection();

				dependency.AddAspect = "<?xml version=\"1.0\" encoding=\"utf-8\"?>\r\n<ObjectData xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xsi:noNamespaceSchemaLocation=\"https://schemas.vendor.example/pdf/support/SchemaV2.xsd\"><ObjectReferences/><Document/><Pages Count=\"0\"/><StreamData Count=\"1\"><Stream Name=\"Content\" IsObject=\"False\" Length=\"37\"><![CDATA[BT ET\r\n/F1 8 Tf\r\n-3 1 Td (Hello World) Tj]]></Stream></StreamData></ObjectData>";

				dependency.QuoteComponent = forms;

				return new RegistryEditor(dependency);
			}
		}

		/// <summary>
		/// DeployQueue assigns exactly the same XML string as CopyToolbar, with the same empty
		/// DisposeMethod array.
		/// </summary>
		public static RegistryEditor DeployQueue
		{
			get
			{
				FormCollection forms = new FormCollection(true);

				forms.DisposeMethod = new double[0];

				ResourceCollection dependency = new ResourceCollection();

				dependency.AddAspect = "<?xml version=\"1.0\" encoding=\"utf-8\"?><ObjectData><ObjectReferences Count=\"0\"></ObjectReferences><Document Count=\"0\"/><Pages Count=\"0\"></Pages><StreamData Count=\"11\" ><Stream Name=\"Stream0\" Size=\"8\" IsObject=\"False\" Length=\"4\"><![CDATA[test]]></Stream><Stream Name=\"Stream1\" Size=\"9\" IsObject=\"False\" Length=\"4\"><![CDATA[text]]></Stream><Stream Name=\"Stream2\" Size=\"10\" IsObject=\"False\" Length=\"6\"><![CDATA[value0]]></Stream><Stream Name=\"Stream3\" Size=\"10\" IsObject=\"False\" Length=\"7\"><![CDATA[element]]></Stream><Stream Name=\"Stream4\" Size=\"10\" IsObject=\"False\" Length=\"7\"><![CDATA[example]]></Stream><Stream Name=\"Stream5\" Size=\"10\" IsObject=\"False\" Length=\"7\"><![CDATA[readable]]></Stream><Stream Name=\"Stream6\" Size=\"10\" IsObject=\"False\" Length=\"7\"><![CDATA[writable]]></Stream><Stream Name=\"Stream7\" Size=\"8\" IsObject=\"False\" Length=\"5\"><![CDATA[first]]></Stream><Stream Name=\"Stream8\" Size=\"8\" IsObject=\"False\" Length=\"5\"><![CDATA[value]]></Stream><Stream Name=\"Stream9\" Size=\"9\" IsObject=\"False\" Length=\"6\"><![CDATA[char12]]></Stream><Stream Name=\"Stream10\" Size=\"8\" IsObject=\"False\" Length=\"4\"><![CDATA[last]]></Stream></StreamData></ObjectData>";

				dependency.QuoteComponent = forms;

				return new RegistryEditor(dependency);
			}
		}

		/// <summary>
		/// AttachActivator assigns exactly the same XML string as BatchBuildWindow, including the
		/// one Page entry.
		/// </summary>
		public static RegistryEditor AttachActivator
		{
			get
			{
				FormCollection forms = new FormCollection(true);

				forms.DisposeMethod = new double[0];

				ResourceCollection dependency = new ResourceCollection();

				dependency.AddAspect = "<?xml version=\"1.0\" encoding=\"utf-8\"?>\r\n<ObjectData xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xsi:noNamespaceSchemaLocation=\"https://schemas.vendor.example/pdf/support/SchemaV2.xsd\"><ObjectReferences/><Document/><Pages Count=\"1\"><Page IsObject=\"False\"/></Pages><StreamData Count=\"1\"><Stream Name=\"Content\" IsObject=\"False\" Length=\"37\"><![CDATA[BT ET\r\n/F1 48 Tf\r\n10 20 Td (Hello World) Tj]]></Stream></StreamData></ObjectData>";

				dependency.QuoteComponent = forms;

				return new RegistryEditor(dependency);
			}
		}

		/// <summary>
		/// RegisterDisk assigns exactly the same XML string as ClearToolbar.
		/// </summary>
		public static RegistryEditor RegisterDisk
		{
			get
			{
				FormCollection forms = new FormCollection(true);

				forms.DisposeMethod = new double[0];

				ResourceCollection dependency = new ResourceCollection();

				dependency.AddAspect = "<?xml version=\"1.0\" encoding=\"utf-8\"?>\r\n<ObjectData xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xsi:noNamespaceSchemaLocation=\"https://schemas.vendor.example/pdf/support/SchemaV2.xsd\"><ObjectReferences/><Document/><Pages Count=\"0\"/><StreamData Count=\"11\"><Stream Name=\"Stream0\" IsObject=\"False\" Length=\"8\"><![CDATA[test]]></Stream><Stream Name=\"Stream1\" IsObject=\"False\" Length=\"9\"><![CDATA[text]]></Stream><Stream Name=\"Stream2\" IsObject=\"False\" Length=\"10\"><![CDATA[value0]]></Stream><Stream Name=\"Stream3\" IsObject=\"False\" Length=\"10\"><![CDATA[element]]></Stream><Stream Name=\"Stream4\" IsObject=\"False\" Length=\"10\"><![CDATA[example]]></Stream><Stream Name=\"Stream5\" IsObject=\"False\" Length=\"10\"><![CDATA[readable]]></Stream><Stream Name=\"Stream6\" IsObject=\"False\" Length=\"10\"><![CDATA[writable]]></Stream><Stream Name=\"Stream7\" IsObject=\"False\" Length=\"8\"><![CDATA[first]]></Stream><Stream Name=\"Stream8\" IsObject=\"False\" Length=\"8\"><![CDATA[value]]></Stream><Stream Name=\"Stream9\" IsObject=\"False\" Length=\"9\"><![CDATA[char12]]></Stream><Stream Name=\"Stream10\" IsObject=\"False\" Length=\"8\"><![CDATA[last]]></Stream></StreamData></ObjectData>";

				dependency.QuoteComponent = forms;

				return new RegistryEditor(dependency);
			}
		}

		public static RegistryEditor ResolveWindow
		{
			get
			{
				FormCollection forms = new FormCollection(true);

				// 5 * 3 gives 15 and 3 + 3 gives 6, so the array is {15, 6}.
				forms.DisposeMethod = new double[]
					{
						(double)5 * (double)3,
						(double)3 + (double)3,
					};

				ResourceCollection dependency = new ResourceCollection();

				dependency.AddAspect = "<?xml version=\"1.0\" encoding=\"utf-8\"?>\r\n<ObjectData xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xsi:noNamespaceSchemaLocation=\"https://schemas.vendor.example/pdf/support/SchemaV2.xsd\"><ObjectReferences/><Document/><Pages Count=\"0\"/><StreamData Count=\"1\"><Stream Name=\"Content\" IsObject=\"False\" Length=\"11\"><![CDATA[0123 @0 @1]]></Stream></StreamData></ObjectData>";

				dependency.QuoteComponent = forms;

				return new RegistryEditor(dependency);
			}
		}

		/// <summary>
		/// FormatMemory has one Content stream in the unnamespaced layout that selects F1 at size
		/// 24 and moves by -3 1.
		/// </summary>
		public static RegistryEditor FormatMemory
		{
			get
			{
				FormCollection forms = new FormCollection(true);

				forms.DisposeMethod = new double[0];

				ResourceCollection dependency = new ResourceCollection();

				dependency.AddAspect = "<?xml version=\"1.0\" encoding=\"utf-8\"?><ObjectData><ObjectReferences Count=\"0\"></ObjectReferences><Document Count=\"0\"/><Pages Count=\"0\"></Pages><StreamData Count=\"1\" ><Stream Name=\"Content\" Size=\"11\" IsObject=\"False\" Length=\"40\"><![CDATA[BT ET\r\n/F1 24 Tf\r\n-3 1 Td (Hello World) Tj	]]></Stream></StreamData></ObjectData>";

				dependency.QuoteComponent = forms;

				return new RegistryEditor(dependency);
			}
		}

		/// <summary>
		/// DisposeRegistry assigns exactly the same XML string as CopyToolbar.
		/// </summary>
		public static RegistryEditor DisposeRegistry
		{
			get
			{
				FormCollection forms = new FormCollection(true);

				forms.DisposeMethod = new double[0];

				ResourceCollection dependency = new ResourceCollection();

				dependency.AddAspect = "<?xml version=\"1.0\" encoding=\"utf-8\"?><ObjectData><ObjectReferences Count=\"0\"></ObjectReferences><Document Count=\"0\"/><Pages Count=\"0\"></Pages><StreamData Count=\"11\" ><Stream Name=\"Stream0\" Size=\"8\" IsObject=\"False\" Length=\"4\"><![CDATA[test]]></Stream><Stream Name=\"Stream1\" Size=\"9\" IsObject=\"False\" Length=\"4\"><![CDATA[text]]></Stream><Stream Name=\"Stream2\" Size=\"10\" IsObject=\"False\" Length=\"6\"><![CDATA[value0]]></Stream><Stream Name=\"Stream3\" Size=\"10\" IsObject=\"False\" Length=\"7\"><![CDATA[element]]></Stream><Stream Name=\"Stream4\" Size=\"10\" IsObject=\"False\" Length=\"7\"><![CDATA[example]]></Stream><Stream Name=\"Stream5\" Size=\"10\" IsObject=\"False\" Length=\"7\"><![CDATA[readable]]></Stream><Stream Name=\"Stream6\" Size=\"10\" IsObject=\"False\" Length=\"7\"><![CDATA[writable]]></Stream><Stream Name=\"Stream7\" Size=\"8\" IsObject=\"False\" Length=\"5\"><![CDATA[first]]></Stream><Stream Name=\"Stream8\" Size=\"8\" IsObject=\"False\" Length=\"5\"><![CDATA[value]]></Stream><Stream Name=\"Stream9\" Size=\"9\" IsObject=\"False\" Length=\"6\"><![CDATA[char12]]></Stream><Stream Name=\"Stream10\" Size=\"8\" IsObject=\"False\" Length=\"4\"><![CDATA[last]]></Stream></StreamData></ObjectData>";

				dependency.QuoteComponent = forms;

				return new RegistryEditor(dependency);
			}
		}

		/// <summary>
		/// DisableXmlFile is the schema-layout counterpart of AllocateStub, with the same eight
		/// font sizes but no trailing tabs. Its Length values of 45, 45, 46, 45, 47, 46, 46 and 47
		/// match the Size values declared there.
		/// </summary>
		public static RegistryEditor DisableXmlFile
		{
			get
			{
				FormCollection forms = new FormCollection(true);

				forms.DisposeMethod = new double[0];

				ResourceCollection dependency = new ResourceCollection();

				dependency.AddAspect = "<?xml version=\"1.0\" encoding=\"utf-8\"?>\r\n<ObjectData xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xsi:noNamespaceSchemaLocation=\"https://schemas.vendor.example/pdf/support/SchemaV2.xsd\"><ObjectReferences/><Document/><Pages Count=\"0\"/><StreamData Count=\"8\"><Stream Name=\"Stream0\" IsObject=\"False\" Length=\"45\"><![CDATA[BT ET\r\n/F1 8 Tf\r\n-3 1 Td (Hello World) Tj]]></Stream><Stream Name=\"Stream1\" IsObject=\"False\" Length=\"45\"><![CDATA[BT ET\r\n/F1 8 Tf\r\n-3 1 Td (Hello World) Tj]]></Stream><Stream Name=\"Stream2\" IsObject=\"False\" Length=\"46\"><![CDATA[BT ET\r\n/F1 10 Tf\r\n-3 1 Td (Hello World) Tj]]></Stream><Stream Name=\"Stream3\" IsObject=\"False\" Length=\"45\"><![CDATA[BT ET\r\n/F1 6 Tf\r\n-3 1 Td (Hello World) Tj]]></Stream><Stream Name=\"Stream4\" IsObject=\"False\" Length=\"47\"><![CDATA[BT ET\r\n/F1 12 Tf\r\n-3 1 Td (Hello World) Tj]]></Stream><Stream Name=\"Stream5\" IsObject=\"False\" Length=\"46\"><![CDATA[BT ET\r\n/F1 14 Tf\r\n-3 1 Td (Hello World) Tj]]></Stream><Stream Name=\"Stream6\" IsObject=\"False\" Length=\"46\"><![CDATA[BT ET\r\n/F1 18 Tf\r\n-3 1 Td (Hello World) Tj]]></Stream><Stream Name=\"Stream7\" IsObject=\"False\" Length=\"47\"><![CDATA[BT ET\r\n/F1 24 Tf\r\n-3 1 Td (Hello World) Tj]]></Stream></StreamData></ObjectData>";

				dependency.QuoteComponent = forms;

				return new RegistryEditor(dependency);
			}
		}

		/// <summary>
		/// InsertForm holds three streams. The first sets a black stroking colour and a line width
		/// of 1.75 and moves to 18 792. The second is a complete BT ... ET text object using F0 at
		/// size 12, a leading of 2.2 and a position of 72 720. The third sets a stroking colour of
		/// 0.2 0.4 1, a width of 3, line join 2, line cap 2 and a dash pattern of [5] 0.
		/// </summary>
		public static RegistryEditor InsertForm
		{
			get
			{
				FormCollection forms = new FormCollection(true);

				// 3 + 3 gives 6. The second element adds two slightly different literals, 0.2 +
				// 0.20000000298023224 ≈ 0.40000000298, so it is not the same double as 0.2 + 0.2
				// in IncreaseTextFile.
				forms.DisposeMethod = new double[]
					{
						(double)3 + (double)3,
						(double)0.2 + (double)0.20000000298023224,
					};

				ResourceCollection dependency = new ResourceCollection();

				dependency.AddAspect = "<?xml version=\"1.0\" encoding=\"utf-8\"?>\r\n<ObjectData xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xsi:noNamespaceSchemaLocation=\"https://schemas.vendor.example/pdf/support/SchemaV2.xsd\"><ObjectReferences/><Document/><Pages Count=\"0\"/><StreamData Count=\"3\"><Stream Name=\"Stream0\" IsObject=\"False\" Length=\"29\"><![CDATA[0 0 0 RG\r\n1.75 w\r\n18 792 m\r\n]]></Stream><Stream Name=\"Stream1\" IsObject=\"False\" Length=\"85\"><![CDATA[BT\r\n/F0 12 Tf\r\n2.2 TL\r\n72 720 Td\r\n(Hello World)\r\nTj\r\nET\r\n]]></Stream><Stream Name=\"Stream2\" IsObject=\"False\" Length=\"49\"><![CDATA[0.2 0.4 1 RG\r\n3 w\r\n2 j\r\n2 J\r\n[5] 0 d\r\n]]></Stream></StreamData></ObjectData>";

				dependency.QuoteComponent = forms;

				return new RegistryEditor(dependency);
			}
		}

		/// <summary>
		/// RemoveOptions holds seven unnamespaced streams, starting with Hello World! and followed
		/// by single words such as isTrue and fsWidth.
		/// </summary>
		public static RegistryEditor RemoveOptions
		{
			get
			{
				FormCollection forms = new FormCollection(true);

				// 10 * 4 gives 40 and 1 + 0.2 gives about 1.2, so the array is {40, 1.2}.
				forms.DisposeMethod = new double[]
					{
						(double)10 * (double)4,
						(double)1 + (double)0.2,
					};

				ResourceCollection dependency = new ResourceCollection();

				dependency.AddAspect = "<?xml version=\"1.0\" encoding=\"utf-8\"?><ObjectData><ObjectReferences Count=\"0\"></ObjectReferences><Document Count=\"0\"/><Pages Count=\"0\"></Pages><StreamData Count=\"7\" ><Stream Name=\"Stream0\" Size=\"9\" IsObject=\"False\" Length=\"13\"><![CDATA[Hello World!]]></Stream><Stream Name=\"Stream1\" Size=\"10\" IsObject=\"False\" Length=\"4\"><![CDATA[only]]></Stream><Stream Name=\"Stream2\" Size=\"10\" IsObject=\"False\" Length=\"4\"><![CDATA[isTrue]]></Stream><Stream Name=\"Stream3\" Size=\"11\" IsObject=\"False\" Length=\"6\"><![CDATA[fsWidth]]></Stream><Stream Name=\"Stream4\" Size=\"10\" IsObject=\"False\" Length=\"5\"><![CDATA[Detach]]></Stream><Stream Name=\"Stream5\" Size=\"12\" IsObject=\"False\" Length=\"7\"><![CDATA[default]]></Stream><Stream Name=\"Stream6\" Size=\"11\" IsObject=\"False\" Length=\"7\"><![CDATA[isValue]]></Stream></StreamData></ObjectData>";

				dependency.QuoteComponent = forms;

				return new RegistryEditor(dependency);
			}
		}

		/// <summary>
		/// SplitForm has the same three-stream shape as InsertForm, but it uses a line width of 2.5
		/// in both the first and third streams, keeps a black stroking colour in the third, and
		/// sets an empty dash array [] 0.
		/// </summary>
		public static RegistryEditor SplitForm
		{
			get
			{
				FormCollection forms = new FormCollection(true);

				// Multiplication binds before addition, so 4 + 3 * 1.0 is 4 + 3 = 7. The second
				// element is the same ≈0.40000000298 sum as in InsertForm, giving {7,
				// 0.40000000298}.
				forms.DisposeMethod = new double[]
					{
						(double)4 + (double)3 * (double)1.0,
						(double)0.2 + (double)0.20000000298023224,
					};

				ResourceCollection dependency = new ResourceCollection();

				dependency.AddAspect = "<?xml version=\"1.0\" encoding=\"utf-8\"?>\r\n<ObjectData xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xsi:noNamespaceSchemaLocation=\"https://schemas.vendor.example/pdf/support/SchemaV2.xsd\"><ObjectReferences/><Document/><Pages Count=\"0\"/><StreamData Count=\"3\"><Stream Name=\"Stream0\" IsObject=\"False\" Length=\"29\"><![CDATA[0 0 0 RG\r\n2.5 w\r\n18 792 m\r\n]]></Stream><Stream Name=\"Stream1\" IsObject=\"False\" Length=\"85\"><![CDATA[BT\r\n/F0 12 Tf\r\n2.2 TL\r\n72 720 Td\r\n(Hello World)\r\nTj\r\nET\r\n]]></Stream><Stream Name=\"Stream2\" IsObject=\"False\" Length=\"39\"><![CDATA[0 0 0 RG\r\n2.5 w\r\n2 j\r\n2 J\r\n[] 0 d\r\n]]></Stream></StreamData></ObjectData>";

				dependency.QuoteComponent = forms;

				return new RegistryEditor(dependency);
			}
		}

		/// <summary>
		/// ExitEditor holds two schema-layout streams: a Content stream with 8-point F1 text, and a
		/// Resources stream marked IsObject True whose dictionary points its Font entry at 3 0 R.
		/// AddActivator assigns exactly the same string.
		/// </summary>
		public static RegistryEditor ExitEditor
		{
			get
			{
				FormCollection forms = new FormCollection(true);

				forms.DisposeMethod = new double[0];

				ResourceCollection dependency = new ResourceCollection();

				dependency.AddAspect = "<?xml version=\"1.0\" encoding=\"utf-8\"?>\r\n<ObjectData xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xsi:noNamespaceSchemaLocation=\"https://schemas.vendor.example/pdf/support/SchemaV2.xsd\"><ObjectReferences/><Document/><Pages Count=\"0\"/><StreamData Count=\"2\"><Stream Name=\"Content\" IsObject=\"False\" Length=\"45\"><![CDATA[BT ET\r\n/F1 8 Tf\r\n-3 1 Td (Hello World) Tj	]]></Stream><Stream Name=\"Resources\" IsObject=\"True\" Length=\"38\"><![CDATA[<</Font 3 0 R/ProcSet[/PDF/Text]>>	]]></Stream></StreamData></ObjectData>";

				dependency.QuoteComponent = forms;

				return new RegistryEditor(dependency);
			}
		}

		/// <summary>
		/// SearchPath is the fully empty case of the unnamespaced layout, with zero references,
		/// pages and streams and with every Count set to 0.
		/// </summary>
		public static RegistryEditor SearchPath
		{
			get
			{
				FormCollection forms = new FormCollection(true);

				forms.DisposeMethod = new double[0];

				ResourceCollection dependency = new ResourceCollection();

				dependency.AddAspect = "<?xml version=\"1.0\" encoding=\"utf-8\"?><ObjectData><ObjectReferences Count=\"0\"></ObjectReferences><Document Count=\"0\"/><Pages Count=\"0\"></Pages><StreamData Count=\"0\"></StreamData></ObjectData>";

				dependency.QuoteComponent = forms;

				return new RegistryEditor(dependency);
			}
		}

		/// <summary>
		/// AddActivator assigns exactly the same XML string as ExitEditor.
		/// </summary>
		public static RegistryEditor AddActivator
		{
			get
			{
				FormCollection forms = new FormCollection(true);

				forms.DisposeMethod = new double[0];

				ResourceCollection dependency = new ResourceCollection();

				dependency.AddAspect = "<?xml version=\"1.0\" encoding=\"utf-8\"?>\r\n<ObjectData xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xsi:noNamespaceSchemaLocation=\"https://schemas.vendor.example/pdf/support/SchemaV2.xsd\"><ObjectReferences/><Document/><Pages Count=\"0\"/><StreamData Count=\"2\"><Stream Name=\"Content\" IsObject=\"False\" Length=\"45\"><![CDATA[BT ET\r\n/F1 8 Tf\r\n-3 1 Td (Hello World) Tj	]]></Stream><Stream Name=\"Resources\" IsObject=\"True\" Length=\"38\"><![CDATA[<</Font 3 0 R/ProcSet[/PDF/Text]>>	]]></Stream></StreamData></ObjectData>";

				dependency.QuoteComponent = forms;

				return new RegistryEditor(dependency);
			}
		}

		/// <summary>
		/// PublishTextFile holds three streams whose names contain a space or single quotes, such
		/// as XObject '0'. Single quotes need no escaping inside a double-quoted attribute. The
		/// third stream sets a line width of 1 and moves from 0 0 to 100 100.
		/// </summary>
		public static RegistryEditor PublishTextFile
		{
			get
			{
				FormCollection forms = new FormCollection(true);

				forms.DisposeMethod = new double[0];

				ResourceCollection dependency = new ResourceCollection();

				dependency.AddAspect = "<?xml version=\"1.0\" encoding=\"utf-8\"?>\r\n<ObjectData xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xsi:noNamespaceSchemaLocation=\"https://schemas.vendor.example/pdf/support/SchemaV2.xsd\"><ObjectReferences/><Document/><Pages Count=\"0\"/><StreamData Count=\"3\"><Stream Name=\"Content\" IsObject=\"False\" Length=\"41\"><![CDATA[BT ET\r\n/F1 8 Tf\r\n0 10 Td (Hello World) Tj	]]></Stream><Stream Name=\"Content 0\" IsObject=\"False\" Length=\"42\"><![CDATA[BT\r\n/F1 24 Tf\r\n10 10 Td (Hello ) Tj	]]></Stream><Stream Name=\"XObject '0'\" IsObject=\"False\" Length=\"25\"><![CDATA[1 w\r\n0 0 m\r\n100 100 l	]]></Stream></StreamData></ObjectData>";

				dependency.QuoteComponent = forms;

				return new RegistryEditor(dependency);
			}
		}

		/// <summary>
		/// DisposeCommand assigns exactly the same XML string as CopyToolbar.
		/// </summary>
		public static RegistryEditor DisposeCommand
		{
			get
			{
				FormCollection forms = new FormCollection(true);

				forms.DisposeMethod = new double[0];

				ResourceCollection dependency = new ResourceCollection();

				dependency.AddAspect = "<?xml version=\"1.0\" encoding=\"utf-8\"?><ObjectData><ObjectReferences Count=\"0\"></ObjectReferences><Document Count=\"0\"/><Pages Count=\"0\"></Pages><StreamData Count=\"11\" ><Stream Name=\"Stream0\" Size=\"8\" IsObject=\"False\" Length=\"4\"><![CDATA[test]]></Stream><Stream Name=\"Stream1\" Size=\"9\" IsObject=\"False\" Length=\"4\"><![CDATA[text]]></Stream><Stream Name=\"Stream2\" Size=\"10\" IsObject=\"False\" Length=\"6\"><![CDATA[value0]]></Stream><Stream Name=\"Stream3\" Size=\"10\" IsObject=\"False\" Length=\"7\"><![CDATA[element]]></Stream><Stream Name=\"Stream4\" Size=\"10\" IsObject=\"False\" Length=\"7\"><![CDATA[example]]></Stream><Stream Name=\"Stream5\" Size=\"10\" IsObject=\"False\" Length=\"7\"><![CDATA[readable]]></Stream><Stream Name=\"Stream6\" Size=\"10\" IsObject=\"False\" Length=\"7\"><![CDATA[writable]]></Stream><Stream Name=\"Stream7\" Size=\"8\" IsObject=\"False\" Length=\"5\"><![CDATA[first]]></Stream><Stream Name=\"Stream8\" Size=\"8\" IsObject=\"False\" Length=\"5\"><![CDATA[value]]></Stream><Stream Name=\"Stream9\" Size=\"9\" IsObject=\"False\" Length=\"6\"><![CDATA[char12]]></Stream><Stream Name=\"Stream10\" Size=\"8\" IsObject=\"False\" Length=\"4\"><![CDATA[last]]></Stream></StreamData></ObjectData>";

				dependency.QuoteComponent = forms;

				return new RegistryEditor(dependency);
			}
		}

		/// <summary>
		/// PrintCondition is a schema-layout variant of SaveCondition. Its Content stream shows a
		/// symbol string, its Resources stream points its Font entry at 9 0 R instead of 3 0 R, and
		/// it adds a Stream3 marked IsObject True holding /Type/LinQAsmBase/Parent.
		/// </summary>
		public static RegistryEditor PrintCondition
		{
			get
			{
				FormCollection forms = new FormCollection(true);

				forms.DisposeMethod = new double[0];

				ResourceCollection dependency = new ResourceCollection();

				dependency.AddAspect = "<?xml version=\"1.0\" encoding=\"utf-8\"?>\r\n<ObjectData xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xsi:noNamespaceSchemaLocation=\"https://schemas.vendor.example/pdf/support/SchemaV2.xsd\"><ObjectReferences/><Document/><Pages Count=\"0\"/><StreamData Count=\"7\"><Stream Name=\"Content\" IsObject=\"False\" Length=\"24\"><![CDATA[/F1 8 Tf\r\n0 10 Td (!==) Tj	]]></Stream><Stream Name=\"Resources\" IsObject=\"True\" Length=\"38\"><![CDATA[<</Font 9 0 R/ProcSet[/PDF/Text]>>	]]></Stream><Stream Name=\"Stream3\" IsObject=\"True\" Length=\"24\"><![CDATA[/Type/LinQAsmBase/Parent]]></Stream><Stream Name=\"Stream4\" IsObject=\"False\" Length=\"29\"><![CDATA[<</Type/ObjStm/N 3/First 19>>]]></Stream><Stream Name=\"Stream5\" IsObject=\"False\" Length=\"17\"><![CDATA[<</Size 8>>]]></Stream><Stream Name=\"Stream6\" IsObject=\"False\" Length=\"33\"><![CDATA[<</BaseFont/Helvetica/Type/Font]]></Stream></StreamData></ObjectData>";

				dependency.QuoteComponent = forms;

				return new RegistryEditor(dependency);
			}
		}

		/// <summary>
		/// CleanImage is the first entry whose ObjectReferences section is not empty. It lists
		/// three ObjectReferenceData entries with identifiers 000006, 000008 and 000009 and offsets
		/// 0001008, 0001203 and 0001258, and only the first is marked IsOccupied False. The numbers
		/// are zero-padded text inside attributes.
		/// </summary>
		public static RegistryEditor CleanImage
		{
			get
			{
				FormCollection forms = new FormCollection(true);

				// Multiplication binds first, so 6 + 2 * 1.5 is 6 + 3 = 9. Then 1.2 + 8.2 gives
				// about 9.4, so the array is {9, 9.4}.
				forms.DisposeMethod = new double[]
					{
						(double)6 + (double)2 * (double)1.5,
						(double)1.2 + (double)8.2,
					};

				ResourceCollection dependency = new ResourceCollection();

				dependency.AddAspect = "<?xml version=\"1.0\" encoding=\"utf-8\"?>\r\n<ObjectData xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xsi:noNamespaceSchemaLocation=\"https://schemas.vendor.example/pdf/support/SchemaV2.xsd\"><ObjectReferences><ObjectReferenceData IsObject=\"False\" Offset=\"0001008\" GenerationNumber=\"00000\" Identifier=\"000006\" IsOccupied=\"False\"/><ObjectReferenceData IsObject=\"False\" Offset=\"0001203\" GenerationNumber=\"00000\" Identifier=\"000008\" IsOccupied=\"True\"/><ObjectReferenceData IsObject=\"False\" Offset=\"0001258\" GenerationNumber=\"00000\" Identifier=\"000009\" IsOccupied=\"True\"/></ObjectReferences><Document/><Pages Count=\"0\"/><StreamData Count=\"1\"><Stream Name=\"Content\" IsObject=\"False\" Length=\"11\"><![CDATA[0123 @0 @1]]></Stream></StreamData></ObjectData>";

				dependency.QuoteComponent = forms;

				return new RegistryEditor(dependency);
			}
		}

		/// <summary>
		/// ResolveCommand uses the same DisposeMethod pair {9, 9.4} and the same three reference
		/// identifiers as CleanImage. Its offsets are 0000000, 0001006 and 0001267 instead.
		/// </summary>
		public static RegistryEditor ResolveCommand
		{
			get
			{
				FormCollection forms = new FormCollection(true);

				forms.DisposeMethod = new double[]
					{
						(double)6 + (double)2 * (double)1.5,
						(double)1.2 + (double)8.2,
					};

				ResourceCollection dependency = new ResourceCollection();

				dependency.AddAspect = "<?xml version=\"1.0\" encoding=\"utf-8\"?>\r\n<ObjectData xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xsi:noNamespaceSchemaLocation=\"https://schemas.vendor.example/pdf/support/SchemaV2.xsd\"><ObjectReferences><ObjectReferenceData IsObject=\"False\" Offset=\"0000000\" GenerationNumber=\"00000\" Identifier=\"000006\" IsOccupied=\"False\"/><ObjectReferenceData IsObject=\"False\" Offset=\"0001006\" GenerationNumber=\"00000\" Identifier=\"000008\" IsOccupied=\"True\"/><ObjectReferenceData IsObject=\"False\" Offset=\"0001267\" GenerationNumber=\"00000\" Identifier=\"000009\" IsOccupied=\"True\"/></ObjectReferences><Document/><Pages Count=\"0\"/><StreamData Count=\"1\"><Stream Name=\"Content\" IsObject=\"False\" Length=\"11\"><![CDATA[0123 @0 @1]]></Stream></StreamData></ObjectData>";

				dependency.QuoteComponent = forms;

				return new RegistryEditor(dependency);
			}
		}

		/// <summary>
		/// OpenImage draws the 48-point text at 10 20 with Tj and then appends an empty array []
		/// followed by a tab.
		/// </summary>
		public static RegistryEditor OpenImage
		{
			get
			{
				FormCollection forms = new FormCollection(true);

				forms.DisposeMethod = new double[0];

				ResourceCollection dependency = new ResourceCollection();

				dependency.AddAspect = "<?xml version=\"1.0\" encoding=\"utf-8\"?>\r\n<ObjectData xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xsi:noNamespaceSchemaLocation=\"https://schemas.vendor.example/pdf/support/SchemaV2.xsd\"><ObjectReferences/><Document/><Pages Count=\"0\"/><StreamData Count=\"1\"><Stream Name=\"Content\" IsObject=\"False\" Length=\"55\"><![CDATA[BT ET\r\n/F1 48 Tf\r\n10 20 Td (Hello World) Tj []	]]></Stream></StreamData></ObjectData>";

				dependency.QuoteComponent = forms;

				return new RegistryEditor(dependency);
			}
		}

		/// <summary>
		/// QuoteDeployment holds the five words of EditProject in the schema layout, but its
		/// DisposeMethod array is empty instead of {5, 1.2}.
		/// </summary>
		public static RegistryEditor QuoteDeployment
		{
			get
			{
				FormCollection forms = new FormCollection(true);

				forms.DisposeMethod = new double[0];

				ResourceCollection dependency = new ResourceCollection();

				dependency.AddAspect = "<?xml version=\"1.0\" encoding=\"utf-8\"?>\r\n<ObjectData xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xsi:noNamespaceSchemaLocation=\"https://schemas.vendor.example/pdf/support/SchemaV2.xsd\"><ObjectReferences/><Document/><Pages Count=\"0\"/><StreamData Count=\"5\"><Stream Name=\"Stream0\" IsObject=\"False\" Length=\"3\"><![CDATA[sum]]></Stream><Stream Name=\"Stream1\" IsObject=\"False\" Length=\"3\"><![CDATA[int]]></Stream><Stream Name=\"Stream2\" IsObject=\"False\" Length=\"3\"><![CDATA[for]]></Stream><Stream Name=\"Stream3\" IsObject=\"False\" Length=\"4\"><![CDATA[main]]></Stream><Stream Name=\"Stream4\" IsObject=\"False\" Length=\"4\"><![CDATA[void]]></Stream></StreamData></ObjectData>";

				dependency.QuoteComponent = forms;

				return new RegistryEditor(dependency);
			}
		}

		/// <summary>
		/// ExtractStream shares its XML with ResolveWindow and the entries that follow it.
		/// OpenNetwork, HideContext and EditAddin are identical to it in both the XML and the
		/// DisposeMethod array.
		/// </summary>
		public static RegistryEditor ExtractStream
		{
			get
			{
				FormCollection forms = new FormCollection(true);

				// 12 + 0.20000000298023224 gives about 12.20000000298 and 5 * 3 gives 15, so the
				// array is {12.20000000298, 15}.
				forms.DisposeMethod = new double[]
					{
						(double)12 + (double)0.20000000298023224,
						(double)5 * (double)3,
					};

				ResourceCollection dependency = new ResourceCollection();

				dependency.AddAspect = "<?xml version=\"1.0\" encoding=\"utf-8\"?>\r\n<ObjectData xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xsi:noNamespaceSchemaLocation=\"https://schemas.vendor.example/pdf/support/SchemaV2.xsd\"><ObjectReferences/><Document/><Pages Count=\"0\"/><StreamData Count=\"1\"><Stream Name=\"Content\" IsObject=\"False\" Length=\"11\"><![CDATA[0123 @0 @1]]></Stream></StreamData></ObjectData>";

				dependency.QuoteComponent = forms;

				return new RegistryEditor(dependency);
			}
		}

		/// <summary>
		/// OpenNetwork is identical to ExtractStream in both the DisposeMethod array and the XML
		/// string.
		/// </summary>
		public static RegistryEditor OpenNetwork
		{
			get
			{
				FormCollection forms = new FormCollection(true);

				forms.DisposeMethod = new double[]
					{
						(double)12 + (double)0.20000000298023224,
						(double)5 * (double)3,
					};

				ResourceCollection dependency = new ResourceCollection();

				dependency.AddAspect = "<?xml version=\"1.0\" encoding=\"utf-8\"?>\r\n<ObjectData xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xsi:noNamespaceSchemaLocation=\"https://schemas.vendor.example/pdf/support/SchemaV2.xsd\"><ObjectReferences/><Document/><Pages Count=\"0\"/><StreamData Count=\"1\"><Stream Name=\"Content\" IsObject=\"False\" Length=\"11\"><![CDATA[0123 @0 @1]]></Stream></StreamData></ObjectData>";

				dependency.QuoteComponent = forms;

				return new RegistryEditor(dependency);
			}
		}

		/// <summary>
		/// HideContext is identical to ExtractStream in both the DisposeMethod array and the XML
		/// string.
		/// </summary>
		public static RegistryEditor HideContext
		{
			get
			{
				FormCollection forms = new FormCollection(true);

				forms.DisposeMethod = new double[]
					{
						(double)12 + (double)0.20000000298023224,
						(double)5 * (double)3,
					};

				ResourceCollection dependency = new ResourceCollection();

				dependency.AddAspect = "<?xml version=\"1.0\" encoding=\"utf-8\"?>\r\n<ObjectData xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xsi:noNamespaceSchemaLocation=\"https://schemas.vendor.example/pdf/support/SchemaV2.xsd\"><ObjectReferences/><Document/><Pages Count=\"0\"/><StreamData Count=\"1\"><Stream Name=\"Content\" IsObject=\"False\" Length=\"11\"><![CDATA[0123 @0 @1]]></Stream></StreamData></ObjectData>";

				dependency.QuoteComponent = forms;

				return new RegistryEditor(dependency);
			}
		}

		/// <summary>
		/// EditAddin is identical to ExtractStream in both the DisposeMethod array and the XML
		/// string.
		/// </summary>
		public static RegistryEditor EditAddin
		{
			get
			{
				FormCollection forms = new FormCollection(true);

				forms.DisposeMethod = new double[]
					{
						(double)12 + (double)0.20000000298023224,
						(double)5 * (double)3,
					};

				ResourceCollection dependency = new ResourceCollection();

				dependency.AddAspect = "<?xml version=\"1.0\" encoding=\"utf-8\"?>\r\n<ObjectData xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xsi:noNamespaceSchemaLocation=\"https://schemas.vendor.example/pdf/support/SchemaV2.xsd\"><ObjectReferences/><Document/><Pages Count=\"0\"/><StreamData Count=\"1\"><Stream Name=\"Content\" IsObject=\"False\" Length=\"11\"><![CDATA[0123 @0 @1]]></Stream></StreamData></ObjectData>";

				dependency.QuoteComponent = forms;

				return new RegistryEditor(dependency);
			}
		}

		/// <summary>
		/// CopyPlugin is the only entry whose DisposeMethod array has exactly one element.
		/// </summary>
		public static RegistryEditor CopyPlugin
		{
			get
			{
				FormCollection forms = new FormCollection(true);

				// The single element is 12 + 0.20000000298023224 ≈ 12.20000000298; the 15 that
				// ExtractStream places after it is absent here.
				forms.DisposeMethod = new double[]
					{
						(double)12 + (double)0.20000000298023224,
					};

				ResourceCollection dependency = new ResourceCollection();

				dependency.AddAspect = "<?xml version=\"1.0\" encoding=\"utf-8\"?>\r\n<ObjectData xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xsi:noNamespaceSchemaLocation=\"https://schemas.vendor.example/pdf/support/SchemaV2.xsd\"><ObjectReferences/><Document/><Pages Count=\"0\"/><StreamData Count=\"1\"><Stream Name=\"Content\" IsObject=\"False\" Length=\"11\"><![CDATA[0123 @0 @1]]></Stream></StreamData></ObjectData>";

				dependency.QuoteComponent = forms;

				return new RegistryEditor(dependency);
			}
		}

		/// <summary>
		/// DisposeTreeNode has the same XML as ExtractStream but an empty DisposeMethod array, so
		/// the two differ only in the FormCollection.
		/// </summary>
		public static RegistryEditor DisposeTreeNode
		{
			get
			{
				FormCollection forms = new FormCollection(true);

				forms.DisposeMethod = new double[0];

				ResourceCollection dependency = new ResourceCollection();

				dependency.AddAspect = "<?xml version=\"1.0\" encoding=\"utf-8\"?>\r\n<ObjectData xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xsi:noNamespaceSchemaLocation=\"https://schemas.vendor.example/pdf/support/SchemaV2.xsd\"><ObjectReferences/><Document/><Pages Count=\"0\"/><StreamData Count=\"1\"><Stream Name=\"Content\" IsObject=\"False\" Length=\"11\"><![CDATA[0123 @0 @1]]></Stream></StreamData></ObjectData>";

				dependency.QuoteComponent = forms;

				return new RegistryEditor(dependency);
			}
		}

		/// <summary>
		/// IncreaseActivity uses the same XML as ExtractStream.
		/// </summary>
		public static RegistryEditor IncreaseActivity
		{
			get
			{
				FormCollection forms = new FormCollection(true);

				// These are the same two values as in ExtractStream but in the reverse order: 5 *
				// 3 = 15 comes first, then 12 + 0.20000000298023224 ≈ 12.20000000298, giving {15,
				// 12.20000000298}.
				forms.DisposeMethod = new double[]
					{
						(double)5 * (double)3,
						(double)12 + (double)0.20000000298023224,
					};

				ResourceCollection dependency = new ResourceCollection();

				dependency.AddAspect = "<?xml version=\"1.0\" encoding=\"utf-8\"?>\r\n<ObjectData xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xsi:noNamespaceSchemaLocation=\"https://schemas.vendor.example/pdf/support/SchemaV2.xsd\"><ObjectReferences/><Document/><Pages Count=\"0\"/><StreamData Count=\"1\"><Stream Name=\"Content\" IsObject=\"False\" Length=\"11\"><![CDATA[0123 @0 @1]]></Stream></StreamData></ObjectData>";

				dependency.QuoteComponent = forms;

				return new RegistryEditor(dependency);
			}
		}

		/// <summary>
		/// ToggleAssembly splits the text across two operators. It shows Hello with a trailing
		/// space through Tj, then World through TJ on a one-element array, all at 48 points and
		/// moved by 10 20.
		/// </summary>
		public static RegistryEditor ToggleAssembly
		{
			get
			{
				FormCollection forms = new FormCollection(true);

				forms.DisposeMethod = new double[0];

				ResourceCollection dependency = new ResourceCollection();

				dependency.AddAspect = "<?xml version=\"1.0\" encoding=\"utf-8\"?>\r\n<ObjectData xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xsi:noNamespaceSchemaLocation=\"https://schemas.vendor.example/pdf/support/SchemaV2.xsd\"><ObjectReferences/><Document/><Pages Count=\"0\"/><StreamData Count=\"1\"><Stream Name=\"Content\" IsObject=\"False\" Length=\"56\"><![CDATA[BT ET\r\n/F1 48 Tf\r\n10 20 Td (Hello ) Tj [(World)] TJ]]></Stream></StreamData></ObjectData>";

				dependency.QuoteComponent = forms;

				return new RegistryEditor(dependency);
			}
		}

		/// <summary>
		/// JoinIcon has the same 8-point stream text as SaveFunction, moved by 0 10, but declares
		/// Length="39" where SaveFunction declares 41.
		/// </summary>
		public static RegistryEditor JoinIcon
		{
			get
			{
				FormCollection forms = new FormCollection(true);

				forms.DisposeMethod = new double[0];

				ResourceCollection dependency = new ResourceCollection();

				dependency.AddAspect = "<?xml version=\"1.0\" encoding=\"utf-8\"?><ObjectData><ObjectReferences Count=\"0\"></ObjectReferences><Document Count=\"0\"/><Pages Count=\"0\"></Pages><StreamData Count=\"1\" ><Stream Name=\"Content\" Size=\"11\" IsObject=\"False\" Length=\"39\"><![CDATA[BT ET\r\n/F1 8 Tf\r\n0 10 Td (Hello World) Tj	]]></Stream></StreamData></ObjectData>";

				dependency.QuoteComponent = forms;

				return new RegistryEditor(dependency);
			}
		}
	}
}
