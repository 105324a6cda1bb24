/*
 * Parses fixed-layout binary headers from a byte array and builds buffer objects from them,
 * alongside several small field-holder types. QuoteMenu reads a 7-byte header of flag bits, two
 * single-byte values and a four-byte count, and checks it against the total length recorded on the
 * PaneQueueAddinService. It then passes the remaining bytes to EditPlugin. EditPlugin allocates
 * one wide ReferenceFactoryAddinService and fills it by one of two decode paths chosen by the
 * header's low flag bit. OpenClient then splits that buffer into count + 1 entries. AddAddin reads
 * a longer descriptor at a caller-given offset, checking the remaining length before each field
 * group, and hands the decoded fields to DisconnectForm.
 */
using System.Collections.Generic;
using System.Security;
using System.Security.Cryptography;
using System.Security.Cryptography.Xml;
using System.Drawing.Imaging;

namespace MivaFen.Win
{
internal class ToolbarCollectionAddinService
{
internal const int uriHeader = 1;
internal const int keywordsCollection = 2;
internal const int versionToken = 4;
internal uint dataHeader;
internal uint currentCaption;
internal int namesInstance;
internal int currentName;
internal byte[] parentOutput;
public ToolbarCollectionAddinService()
:
base() { }
}
internal class IconEventArgsAddinService
{
internal int uriHeader;
/// <summary>
/// Points back to a FormAttributeAddinService, whose keywordsCollection array holds
/// IconEventArgsAddinService entries, so the two types can reference each other.
/// </summary>
internal FormAttributeAddinService keywordsCollection;
internal byte versionToken;
internal byte dataHeader;
internal byte currentCaption;
public IconEventArgsAddinService()
:
base() { }
}
internal class FormAttributeAddinService
{
internal int uriHeader;
internal IconEventArgsAddinService[] keywordsCollection;
public FormAttributeAddinService()
:
base() { }
}
internal class ServerScopeAddinService
{
internal int uriHeader;
internal int keywordsCollection;
internal int versionToken;
internal ServerScopeAddinService()
:
base() { }
internal ServerScopeAddinService(int uriHeader, int keywordsCollection, int versionToken)
:
base()
{
this.uriHeader = uriHeader;
this.keywordsCollection = keywordsCollection;
this.versionToken = versionToken;
}
}
internal class VectorStackAddinService
{
internal bool uriHeader;
internal int keywordsCollection;
internal List<ServerScopeAddinService> versionToken;
internal VectorStackAddinService()
:
base() { }
internal VectorStackAddinService(bool uriHeader, int keywordsCollection, ServerScopeAddinService[] versionToken)
:
base()
{
this.uriHeader = uriHeader;
this.keywordsCollection = keywordsCollection;
// The List constructor copies the array, so later changes to the caller's array are not seen here;
// a null array makes it throw ArgumentNullException.
this.versionToken = new List<ServerScopeAddinService>(versionToken);
}
}
internal class GroupSerializerAddinService
{
public GroupSerializerAddinService()
:
base()
{
}
/// <summary>
/// Builds dataHeader + 1 buffers, each allocated with the header's keywordsCollection and
/// versionToken values, and fills each one from the wide buffer versionToken through
/// ReferenceFactoryAddinService.EditNetwork.
/// </summary>
internal static StoreDesignerAddinService OpenClient(ConnectionTreeAddinService uriHeader, NodeProviderAddinService keywordsCollection, ReferenceFactoryAddinService versionToken)
{
// This is uint arithmetic, so a count of uint.MaxValue would wrap to zero entries; QuoteMenu
// rejects that value before this is reached.
uint dataHeader = (uint) (keywordsCollection.dataHeader + 1);
uint currentCaption = keywordsCollection.keywordsCollection;
uint namesInstance = keywordsCollection.versionToken;
int currentName;
StoreDesignerAddinService parentOutput = new StoreDesignerAddinService();
parentOutput.keywordsCollection = new ReferenceFactoryAddinService[dataHeader];
parentOutput.uriHeader = (int) dataHeader;
parentOutput.versionToken = (int) currentCaption;
parentOutput.dataHeader = (int) namesInstance;
for (currentName = 0; ((long) currentName) < dataHeader; currentName++)
{
parentOutput.keywordsCollection[currentName] = ReferenceFactoryAddinService.AddAddin(uriHeader, (int) currentCaption, (int) namesInstance);
// The offset passed shrinks by one entry width per index: with width 4 and three entries, it is 0,
// -4 and -8.
ReferenceFactoryAddinService.EditNetwork(uriHeader, parentOutput.keywordsCollection[currentName], versionToken, - currentName * ((int) currentCaption), 0, TreeNodeCollectionAddinService.currentCaption);
}
return parentOutput;
}
/// <summary>
/// Decodes the data range into one wide buffer, then splits it into per-entry buffers with
/// OpenClient.
/// </summary>
internal static StoreDesignerAddinService EditPlugin(ConnectionTreeAddinService uriHeader, PaneQueueAddinService keywordsCollection, NodeProviderAddinService versionToken, byte[] dataHeader, int currentCaption, int namesInstance, byte[] currentName)
{
StoreDesignerAddinService parentOutput = null;
ReferenceFactoryAddinService activeManager;
DatabaseTableAddinService variableEnabled = new DatabaseTableAddinService();
int currentOutput;
// The width is the per-entry value times the entry count, for example 4 * (2 + 1) = 12; QuoteMenu
// has already checked that this product fits in int.
activeManager = ReferenceFactoryAddinService.AddAddin(uriHeader, (int) versionToken.keywordsCollection * (((int) versionToken.dataHeader) + 1), (int) versionToken.versionToken);
variableEnabled.uriHeader = versionToken.uriHeader;
variableEnabled.keywordsCollection = versionToken.currentCaption;
variableEnabled.versionToken = false;
variableEnabled.dataHeader = false;
// Only the first of these eight bytes depends on the header: it holds the negated value truncated
// to a byte, so 4 gives 252.
variableEnabled.currentCaption[0] = (byte) (-(int) versionToken.keywordsCollection);
variableEnabled.currentCaption[1] = 0;
variableEnabled.currentCaption[2] = 253;
variableEnabled.currentCaption[3] = 255;
variableEnabled.currentCaption[4] = 2;
variableEnabled.currentCaption[5] = 254;
variableEnabled.currentCaption[6] = 254;
variableEnabled.currentCaption[7] = 254;
// When the low flag bit is set, the data range goes through ComponentListAddinService.Detach. When
// it is clear, a ToolbarManagerAddinService is built over the same range and decoded using the
// scratch buffer currentName.
if (versionToken.uriHeader)
{
currentOutput = ComponentListAddinService.Detach(uriHeader, keywordsCollection, variableEnabled, dataHeader, currentCaption, namesInstance, activeManager);
}
else
{
ToolbarManagerAddinService propStoreInitialized = WindowAttributeAddinService.QuoteMenu(dataHeader, currentCaption);
PathScopeAddinService.DisableToolbar(uriHeader, keywordsCollection, variableEnabled, propStoreInitialized, activeManager, currentName);
}
parentOutput = OpenClient(uriHeader, versionToken, activeManager);
return parentOutput;
}
internal static int QuoteMenu(ConnectionTreeAddinService uriHeader, PaneQueueAddinService keywordsCollection, byte[] versionToken)
{
NodeProviderAddinService variableEnabled = new NodeProviderAddinService();
byte[] propStoreInitialized = null;
byte activeManager;
int currentOutput = 0;
// The header needs 7 bytes: one flag byte, two single-byte values and a four-byte value read from
// offset 3.
if (keywordsCollection.dataHeader < 7) throw new SelectionScopeAddinService(string.Format(VectorSiteAddinService.EditPlugin(111426), keywordsCollection.uriHeader));
activeManager = versionToken[0];
// Bit 0 is a flag and bits 1–2 give a value from 0 to 3; for example, byte 0x05 gives flag true
// and value 2.
variableEnabled.uriHeader = (activeManager & 1) == 0 ? false : true;
variableEnabled.currentCaption = (activeManager & 6) >> 1;
variableEnabled.keywordsCollection = versionToken[1];
variableEnabled.versionToken = versionToken[2];
variableEnabled.dataHeader = (uint) PluginDesignerAddinService.EditPlugin(versionToken, 3);
// Rejecting uint.MaxValue keeps the count + 1 in OpenClient from wrapping. The long product keeps
// EditPlugin's allocation width within int: a value of 255 with a count of 16,777,216 gives
// 4,278,190,335 and is rejected.
if (variableEnabled.dataHeader == uint.MaxValue || ((long) variableEnabled.keywordsCollection) * (((long) variableEnabled.dataHeader) + 1) > int.MaxValue) throw new SelectionScopeAddinService(string.Format(VectorSiteAddinService.EditPlugin(111426), keywordsCollection.uriHeader));
currentOutput += 7;
// The scratch buffer is needed only by the clear-flag decode path and is sized by
// PathScopeAddinService.OpenClient from the two-bit value.
if (!variableEnabled.uriHeader)
{
int packageDesigner = PathScopeAddinService.OpenClient(variableEnabled.currentCaption);
propStoreInitialized = new byte[packageDesigner];
}
// The 7 header bytes are skipped, and the length passed is what remains of the recorded total.
keywordsCollection.currentName = EditPlugin(uriHeader, keywordsCollection, variableEnabled, versionToken, currentOutput, (int) (keywordsCollection.dataHeader - currentOutput), propStoreInitialized);
// The built buffers are stored on keywordsCollection; the return value reports only whether that
// result is null.
if (keywordsCollection.currentName == null) return 1;
else return 0;
}
internal static int DisconnectForm(ConnectionTreeAddinService uriHeader, PaneQueueAddinService keywordsCollection, WindowTypeAddinService versionToken, byte[] dataHeader, int currentCaption, int namesInstance, ReferenceFactoryAddinService currentName, byte[] parentOutput)
{
int variableEnabled = 0;
return variableEnabled;
}
internal static int AddAddin(ConnectionTreeAddinService uriHeader, PaneQueueAddinService keywordsCollection, byte[] versionToken, int dataHeader)
{
int currentCaption = dataHeader;
FileSiteAddinService namesInstance = new FileSiteAddinService();
WindowTypeAddinService currentName = new WindowTypeAddinService();
ReferenceFactoryAddinService parentOutput = null;
byte[] variableEnabled = null;
// This first check is against the total recorded length; Unregister then decodes the leading
// 17-byte block at the caller's offset into namesInstance.
if (keywordsCollection.dataHeader < 17) throw new SelectionScopeAddinService(string.Format(VectorSiteAddinService.EditPlugin(111426), keywordsCollection.uriHeader));
PaneQueueAddinService.Unregister(namesInstance, versionToken, dataHeader);
currentCaption += 17;
if (keywordsCollection.dataHeader < 18) throw new SelectionScopeAddinService(string.Format(VectorSiteAddinService.EditPlugin(111426), keywordsCollection.uriHeader));
currentName.uriHeader = versionToken[currentCaption];
// Flag byte layout is bit 0, bits 1–2, bit 3, bits 4–6 and bit 7. For example, 0xA5 gives
// parentOutput true, variableEnabled 2, currentOutput false, propStoreInitialized 2 and
// activeManager true.
currentName.parentOutput = (currentName.uriHeader & 1) == 0 ? false : true;
currentName.variableEnabled = (currentName.uriHeader & 6) >> 1;
currentName.currentOutput = (currentName.uriHeader & 8) >> 3 == 0 ? false : true;
currentName.propStoreInitialized = (TreeNodeCollectionAddinService) (((currentName.uriHeader & 112) >> 4) % 256);
currentName.activeManager = (currentName.uriHeader & 128) >> 7 == 0 ? false : true;
currentCaption++;
// From here on, checks are relative to the running offset; the next four four-byte values need 16
// bytes.
if (keywordsCollection.dataHeader - currentCaption < 16) throw new SelectionScopeAddinService(string.Format(VectorSiteAddinService.EditPlugin(111426), keywordsCollection.uriHeader));
currentName.keywordsCollection = (uint) PluginDesignerAddinService.EditPlugin(versionToken, currentCaption);
currentName.versionToken = (uint) PluginDesignerAddinService.EditPlugin(versionToken, currentCaption + 4);
currentName.dataHeader = PluginDesignerAddinService.EditPlugin(versionToken, currentCaption + 8);
currentName.currentCaption = PluginDesignerAddinService.EditPlugin(versionToken, currentCaption + 12);
currentCaption += 16;
// Two two-byte values follow, 4 bytes in all.
if (keywordsCollection.dataHeader - currentCaption < 4) throw new SelectionScopeAddinService(string.Format(VectorSiteAddinService.EditPlugin(111426), keywordsCollection.uriHeader));
currentName.namesInstance = (uint) PluginDesignerAddinService.QuoteMenu(versionToken, currentCaption);
currentName.currentName = (uint) PluginDesignerAddinService.QuoteMenu(versionToken, currentCaption + 2);
currentCaption += 4;
// As in QuoteMenu, a scratch buffer is allocated only when the low flag bit is clear.
if (!currentName.parentOutput)
{
int currentOutput = PathScopeAddinService.OpenClient(currentName.variableEnabled);
variableEnabled = new byte[currentOutput];
}
// The buffer is sized from the two values that Unregister decoded from the leading block.
parentOutput = ReferenceFactoryAddinService.AddAddin(uriHeader, namesInstance.uriHeader, namesInstance.keywordsCollection);
// Passes the offset just past the descriptor and the length remaining after it.
int activeManager = DisconnectForm(uriHeader, keywordsCollection, currentName, versionToken, currentCaption, (int) (keywordsCollection.dataHeader - currentCaption), parentOutput, variableEnabled);
return activeManager;
}
}
}
