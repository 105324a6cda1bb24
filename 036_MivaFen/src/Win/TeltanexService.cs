/*
 * Holds a character, an integer and a byte array, and IncreaseXmlFile totals the array according
 * to a factor.
 */
namespace MivaFen.Win { internal class TeltanexService {
	#region Variables

protected char versionAvailable;
protected int generator;
protected byte[] parentCaption;
#endregion
//=======================================================
#region Constructors

internal TeltanexService() {}
internal TeltanexService(char versionAvailable, int generator, byte[] parentCaption) {
this.versionAvailable = versionAvailable;
this.generator = generator;
this.parentCaption = parentCaption;
}
#endregion
//=======================================================
#region Properties

internal char NavigateSelection {get{ return versionAvailable;}set{versionAvailable = value;}}
internal int GenerateTreeNode {get{ return generator;}set{generator = value;}}
internal byte[] OrderStub {get{ return parentCaption;}set{parentCaption = value;}}
#endregion
//=======================================================
#region Public

internal virtual double IncreaseXmlFile(double versionAvailable) {
double generator = 0;
double parentCaption = 1;
if (this.parentCaption != null) {
if (versionAvailable == 1) {
for (int ActionTable = 0; ActionTable < this.parentCaption.Length; ActionTable++) {
generator += this.parentCaption[ActionTable];
}
}
else {
for (int ActionTable = 0; ActionTable < this.parentCaption.Length; ActionTable++) {
if (this.parentCaption[ActionTable] > 1) generator += versionAvailable * parentCaption; else generator += parentCaption;
}
}
}
return generator;}
#endregion
}
}
