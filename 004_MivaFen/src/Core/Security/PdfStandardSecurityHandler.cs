/*
 * Derives, checks and writes the password-based keys of a PDF standard security handler, keeping
 * passwords, permission bits, key length and revision in fields. ListEditor gets a filled handler
 * from DeleteLine, which reads the encryption dictionary and picks PdfAesSecurityHandler or
 * PdfRc4SecurityHandler. It then tries the user password with ReduceAction and falls back to the
 * owner password with ReplacePath. FreeConfig runs FreeSelection, NavigateToolbar, SortProject and
 * ConnectToolbar in that order, because each step reads buffers the one before it filled. stateRC4
 * is one shared permutation that every RC4 step overwrites.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Exceptions;
using MivaFen.Xamarin.Android;
using System;
using System.IO;
using System.Text;

namespace MivaFen.Core.Security
{
/// <summary>
/// Subclasses supply the real transforms; the four overrides at the end of this class return the
/// byte arrays unchanged and return null for streams.
/// </summary>
public abstract class PdfStandardSecurityHandler : PdfSecurityHandler
{
/// <summary>
/// Every padded password buffer is cut or filled to this many bytes.
/// </summary>
private const int _km_padding_length = 32;

/// <summary>
/// Backs EncryptMetadata; when it is false, SortProject appends four 0xFF bytes to the file-key
/// input.
/// </summary>
private bool parentValues;

/// <summary>
/// Permission bits, written as the P entry. The constructor's value sets every bit the Enable
/// properties test, so each of them reads true until it is cleared.
/// </summary>
private long nodeID;

private byte[] _empity_password;
/// <summary>
/// SetupRC4 rebuilds this from scratch on each call, so an EncryptRC4 call must directly follow the
/// SetupRC4 that holds its key.
/// </summary>
protected byte[] stateRC4;
/// <summary>
/// The 32-byte O entry, computed by NavigateToolbar or copied from an existing document.
/// </summary>
protected byte[] ownerKey;

/// <summary>
/// Padded owner password, filled by FreeSelection and hashed by NavigateToolbar and ReplacePath.
/// </summary>
private byte[] _id_buffer;
/// <summary>
/// The 32-byte U entry, built by ConnectToolbar and compared in ReduceAction.
/// </summary>
protected byte[] userKey;
private string nextOptions;
private string nextManager;

/// <summary>
/// Key length in bits. A value of 40 with a revision other than 3 selects the single-pass RC4
/// steps, and 256 selects the salted hash checks.
/// </summary>
private int messageCount;

/// <summary>
/// Revision number from the dictionary; 3 forces the iterated steps even at 40 bits, and 6 adds
/// ComputeStrongHash.
/// </summary>
private int lastGenerator;

private bool address;

/// <summary>
/// File key of messageCount/8 bytes, made by SortProject and read by ConnectToolbar and
/// GetObjectEncryptionKey.
/// </summary>
private byte[] generatorEnabled;

/// <summary>
/// Byte length of each per-object key, set at the end of FreeConfig.
/// </summary>
private int namePosition;

/// <summary>
/// Digest helper used by the hashing steps outside the 256-bit path; FreeConfig and ReplacePath
/// each create a fresh one before use.
/// </summary>
internal MivaFen.Xamarin.Android.XmlFileHelper childSession;

/// <summary>
/// User password bytes, from the UserPassword setter or, after ReplacePath, the 32 bytes recovered
/// from the O entry.
/// </summary>
private byte[] passwordDev;

/// <summary>
/// Padded user password, always 32 bytes, used as RC4 input for O and as the first part of the
/// file-key input.
/// </summary>
private byte[] fontCache;

public PdfStandardSecurityHandler()
{
// The key buffers are allocated once at fixed sizes and later filled by copying into them. Only
// passwordDev and generatorEnabled are replaced with new arrays.
_empity_password = new byte[] { 40, 191, 78, 94, 78, 117, 138, 65, 100, 0, 78, 86, 255, 250, 1, 8, 46, 46, 0, 182, 208, 104, 62, 128, 47, 12, 169, 254, 100, 83, 105, 122 };
this.stateRC4 = new byte[256];
this.ownerKey = new byte[32];
_id_buffer = new byte[32];
userKey = new byte[32];
fontCache = new byte[32];


nodeID = 0xfffffffc;
nextOptions = null;
nextManager = null;
// A new handler defaults to a 128-bit key with the metadata encrypted.
this.messageCount = 128;
this.parentValues = true;
}


/// <summary>
/// Gets or sets value that indicates whether security handler should encrypt or decrypt the document
/// metadata. This value is applicable to Standard securty handlers revision 4 and later.
/// </summary>
public bool EncryptMetadata
{
get
{
return this.parentValues;
}
set
{
parentValues = value;
// Turning metadata encryption on raises a shorter key to 128 bits, so 40 becomes 128. Turning it
// off leaves the key length unchanged.
if (parentValues)
{
if (messageCount < 128)
{
this.messageCount = 128;
}
}
}
}


/// <summary>
/// Gets or sets value of "user" password.
/// </summary>
public string UserPassword
{
get
{
return nextOptions;
}
set
{
this.nextOptions = value;
{
// Caches the converted bytes, which FreeSelection pads. A null value clears them, so FreeSelection
// uses the padding table alone. The owner password is converted again on every FreeSelection call
// instead.
this.passwordDev = (nextOptions == null) ? null : MivaFen.Xamarin.Android.MenuItemSet.SplitXmlFile.AttachAspect(nextOptions);
}
}
}


/// <summary>
/// Gets or sets value of "owner" password.
/// </summary>
public string OwnerPassword
{
get
{
return this.nextManager;
}
set
{
this.nextManager = value;
}
}


/// <summary>
/// Gets or sets length in bits of encryption key.
/// </summary>
public virtual int KeySize
{
get
{
return this.messageCount;
}
set
{
// Stored without checks; DeleteLine checks the range only after assigning it.
this.messageCount = value;
}
}


/// <summary>
/// Gets or sets a value indicating whether printing is allowed.
/// </summary>
public bool EnablePrint
{
get
{
// Each permission is one bit of nodeID. Clearing EnablePrint from the initial mask 0xfffffffc
// gives 0xfffffff8.
return (nodeID & 4) == 4;
}
set
{
if (value)
{
nodeID = nodeID | 4;
}
else
{
// Widening to long before the complement keeps every higher bit of nodeID set, and only the
// targeted bit is cleared.
nodeID = nodeID & ~((long)4);
}
}
}


public bool HighQualityPrint
{
get
{
return (nodeID & 2048) == 2048;
}
set
{
if (value)
{
nodeID = nodeID | 2048;
}
else
{
nodeID = nodeID & ~((long)2048);
}
}
}


public bool EnableDocumentChange
{
get
{
return (nodeID & 8) == 8;
}
set
{
if (value)
{
nodeID = nodeID | 8;
}
else
{
nodeID = nodeID & ~((long)8);
}
}
}


public bool EnableAnnotationsAndFieldsEdit
{
get
{
return (nodeID & 32) == 32;
}
set
{
if (value)
{
nodeID = nodeID | 32;
}
else
{
nodeID = nodeID & ~((long)32);
}
}
}


public bool EnableFormsFill
{
get
{
return (nodeID & 256) == 256;
}
set
{
if (value)
{
nodeID = nodeID | 256;
}
else
{
nodeID = nodeID & ~((long)256);
}
}
}


public bool EnableDocumentAssembly
{
get
{
return (nodeID & 1024) == 1024;
}
set
{
if (value)
{
nodeID = nodeID | 1024;
}
else
{
nodeID = nodeID & ~((long)1024);
}
}
}


public bool EnableContentExtraction
{
get
{
return (nodeID & 16) == 16;
}
set
{
if (value)
{
nodeID = nodeID | 16;
}
else
{
nodeID = nodeID & ~((long)16);
}
}
}


public bool EnableContentExtractionForAccessibility
{
get
{
return (nodeID & 512) == 512;
}
set
{
if (value)
{
nodeID = nodeID | 512;
}
else
{
nodeID = nodeID & ~((long)512);
}
}
}

internal int IncreaseIcon
{
get
{
return this.lastGenerator;
}
set
{
this.lastGenerator = value;
}
}

internal bool ConnectRegistry
{
get
{
return this.address;
}
set
{
this.address = value;
}
}

/// <summary>
/// Raw permission bits; SortProject hashes their low four bytes, and AttachPartition writes them
/// truncated to int.
/// </summary>
internal long ResolveOutline
{
get
{
return this.nodeID;
}
set
{
this.nodeID = value;
}
}

internal override void SearchConnection()
{
// Passing null makes NavigateToolbar compute the O entry from the passwords instead of copying one
// in.
this.FreeConfig(null);
}

/// <summary>
/// A non-null versionCache is copied in as the existing O entry. The order matters: SortProject
/// hashes ownerKey, so the O entry must exist first, and ConnectToolbar needs the file key.
/// </summary>
internal virtual void FreeConfig(byte[] versionCache)
{
this.childSession = new MivaFen.Xamarin.Android.XmlFileHelper();
FreeSelection();
NavigateToolbar(versionCache);
SortProject();
ConnectToolbar();
if (this.messageCount == 128)
{
this.namePosition = 16;
}
else
{
{
// Per-object key length is the key bytes plus 5, capped at 16: 40 bits gives 10, 64 gives 13, and
// anything from 88 bits up gives 16.
this.namePosition = Math.Min((this.messageCount / 8) + 5, 16);
}
}
}

/// <summary>
/// Pads each password to 32 bytes with the padding table. A 5-byte password fills bytes 0..4 and
/// the first 27 table bytes fill 5..31. A null or empty user password becomes the table alone, and
/// a null or empty owner password takes the padded user password.
/// </summary>
private void FreeSelection()
{
if (this.passwordDev == null)
{
Array.Copy(this._empity_password, 0, fontCache, 0, _km_padding_length);
}
else
{
Array.Copy(this.passwordDev, 0, fontCache, 0, Math.Min(this.passwordDev.Length, _km_padding_length));

if (this.passwordDev.Length < _km_padding_length)
{
Array.Copy(this._empity_password, 0, fontCache, nextOptions.Length, _km_padding_length - this.passwordDev.Length);
}
}

byte[] owner = nextManager == null ? null : MivaFen.Xamarin.Android.MenuItemSet.SplitXmlFile.AttachAspect(nextManager);

// An empty owner password falls back to the padded user password, so O is then derived from the
// user password.
if (owner == null || owner.Length == 0)
{
Array.Copy(this.fontCache, 0, this._id_buffer, 0, _km_padding_length);
}
else
{
Array.Copy(owner, 0, this._id_buffer, 0, Math.Min(owner.Length, _km_padding_length));

if (nextManager.Length < _km_padding_length)
{
Array.Copy(this._empity_password, 0, this._id_buffer, nextManager.Length, _km_padding_length - nextManager.Length);
}
}
}

/// <summary>
/// File-key input is the padded user password, the O entry, the permissions, the documentID when it
/// is set, and the optional 0xFF marker. Its digest, rehashed 50 times outside 40-bit
/// non-revision-3 mode, gives the first keyLength bytes.
/// </summary>
private void SortProject()
{
int keyLength = this.messageCount / 8;
this.generatorEnabled = new byte[keyLength];

MemoryStream ownerPasswordProcessStream = new MemoryStream();
ownerPasswordProcessStream.Write(this.fontCache, 0, this.fontCache.Length);
ownerPasswordProcessStream.Write(ownerKey, 0, ownerKey.Length);

long tmp = this.ResolveOutline;
byte[] buffer = new byte[4];
// Low 32 bits of the permissions, least significant byte first: 0xfffffffc is written as FC FF FF
// FF.
buffer[0] = (byte)tmp;
buffer[1] = (byte)(tmp >> 8);
buffer[2] = (byte)(tmp >> 16);
buffer[3] = (byte)(tmp >> 24);
ownerPasswordProcessStream.Write(buffer, 0, 4);
if (this.documentID != null)
{
ownerPasswordProcessStream.Write(this.documentID, 0, this.documentID.Length);
}

if (parentValues == false)
{
ownerPasswordProcessStream.WriteByte(0xFF);
ownerPasswordProcessStream.WriteByte(0xFF);
ownerPasswordProcessStream.WriteByte(0xFF);
ownerPasswordProcessStream.WriteByte(0xFF);
}

byte[] tempValues = this.childSession.SortProject(ownerPasswordProcessStream.ToArray());

if (this.messageCount != 40 || lastGenerator == 3)
{
for (int i = 0; i < 50; i++)
{
// Each extra round hashes only the first keyLength bytes of the previous digest, not the whole
// digest.
tempValues = this.childSession.SortProject(tempValues, 0, keyLength);
childSession.DisposeIcon();
}
}

Array.Copy(tempValues, 0, this.generatorEnabled, 0, this.generatorEnabled.Length);
}


/// <summary>
/// Without an existing entry, the O value comes from RC4-encrypting the padded user password. The
/// key is the digest of the padded owner password, cut to the key length.
/// </summary>
private void NavigateToolbar(byte[] versionCache)
{
if (versionCache == null)
{
byte[] processValue = childSession.SortProject(this._id_buffer);

if (this.messageCount != 40 || lastGenerator == 3)
{
for (var i = 0; i < 50; i++)
{
processValue = childSession.SortProject(processValue);
}
}

byte[] key = new byte[this.messageCount / 8];
Array.Copy(processValue, 0, key, 0, key.Length);

SetupRC4(key, 0, key.Length);
// Input and output can be the same array here because EncryptRC4 reads each byte before writing
// that same index when the offset is 0.
EncryptRC4(this.fontCache, 0, this.ownerKey.Length, this.ownerKey);

if (this.messageCount != 40 || lastGenerator == 3)
{
for (var i = 1; i < 20; i++)
{
for (var j = 0; j < key.Length; j++)
{
// Each pass XORs the unchanged digest with the pass number, so pass 3 flips the low two bits of
// every key byte. Passes run from 1 to 19, and ReplacePath undoes them in reverse.
key[j] = (byte)(processValue[j] ^ i);
}
SetupRC4(key, 0, key.Length);

EncryptRC4(this.ownerKey, 0, this.ownerKey.Length, this.ownerKey);
}
}
}
else
{
Array.Copy(versionCache, 0, this.ownerKey, 0, Math.Min(this.ownerKey.Length, versionCache.Length));
}
}


/// <summary>
/// In iterated mode, U is the digest of the padding table and documentID, cut to 16 bytes and
/// encrypted 20 times. Otherwise U is the padding table encrypted once with the file key.
/// </summary>
private void ConnectToolbar()
{
if (this.messageCount != 40 || lastGenerator == 3)
{
MemoryStream mstream = new MemoryStream();
mstream.Write(this._empity_password, 0, this._empity_password.Length);

if (this.documentID != null)
{
mstream.Write(this.documentID, 0, this.documentID.Length);
}

byte[] processValue = childSession.SortProject(mstream.ToArray());

// Only the first 16 digest bytes are kept; ReduceAction compares just these 16 bytes in this mode.
Array.Copy(processValue, 0, this.userKey, 0, 16);

SetupRC4(this.generatorEnabled, 0, this.generatorEnabled.Length);
EncryptRC4(this.userKey, 0, this.userKey.Length, this.userKey);

for (int i = 1; i < 20; i++)
{
for (int j = 0; j < this.generatorEnabled.Length; j++)
{
// The digest buffer is reused as scratch space for each pass key, which needs the digest to be at
// least as long as the file key.
processValue[j] = (byte)(this.generatorEnabled[j] ^ i);
}

SetupRC4(processValue, 0, this.generatorEnabled.Length);

EncryptRC4(this.userKey, 0, 16, this.userKey);
}

// copy random value into the rest of the user key buffer
var random = new System.Random();

// The random tail never takes part in the password check, because only the first 16 bytes are
// compared.
for (int i = 16; i < 32; i++)
{
this.userKey[i] = (byte)random.Next(256);
}
}
else
{
this.SetupRC4(this.generatorEnabled, 0, this.generatorEnabled.Length);
this.EncryptRC4(this._empity_password, 0, this._empity_password.Length, this.userKey);
}
}


/// <summary>
/// Key input is the file key, the low three bytes of the object ID and low two bytes of the
/// generation (least significant first), then the optional salt. Object 10, generation 0 adds 0A 00
/// 00 00 00, and the digest is cut to namePosition bytes. FreeConfig must have run first.
/// </summary>
protected byte[] GetObjectEncryptionKey(int objectID, int generationNumber, byte[] salt)
{
var objectIDMISC = new byte[]
{
(byte)objectID,
(byte)(objectID >> 8),
(byte)(objectID >> 16),
(byte)generationNumber,
(byte)(generationNumber >> 8)
};

var md5IN = new MemoryStream();

md5IN.Write(this.generatorEnabled, 0, this.generatorEnabled.Length);
md5IN.Write(objectIDMISC, 0, objectIDMISC.Length);

if (salt != null)
{
md5IN.Write(salt, 0, salt.Length);
}

var hashValue = this.childSession.SortProject(md5IN.ToArray());

var result = new byte[this.namePosition];

Array.Copy(hashValue, 0, result, 0, this.namePosition);

return result;
}

protected void SetupRC4(byte[] key, int offset, int length)
{
int keyIndex = 0;
int stateIndex = 0;

for (int i = 0; i < 256; i++)
{
this.stateRC4[i] = (byte)i;
}

for (int i = 0; i < 256; i++)
{
// Key bytes repeat in a cycle, so a 5-byte key supplies the swap for every fifth slot of the 256.
// A zero length throws on the modulo after the first swap.
stateIndex = (int)((key[keyIndex + offset] + this.stateRC4[i] + stateIndex) & 255);

byte tmp = this.stateRC4[i];
this.stateRC4[i] = this.stateRC4[stateIndex];
this.stateRC4[stateIndex] = tmp;

keyIndex = (keyIndex + 1) % length;
}
}


/// <summary>
/// Output is written from index 0 no matter what the offset is. Because the keystream is XORed in,
/// the same call both encrypts and decrypts.
/// </summary>
protected void EncryptRC4(byte[] dataIn, int offset, int length, byte[] dataOut)
{
length = length + offset;

// Both indexes restart at zero on every call, so each call assumes a freshly keyed stateRC4.
int j = 0;
int stateIndex = 0;
byte tmp;

for (int i = offset; i < length; i++)
{
j = (j + 1) & 255;

stateIndex = (this.stateRC4[j] + stateIndex) & 255;

tmp = this.stateRC4[j];
this.stateRC4[j] = this.stateRC4[stateIndex];
this.stateRC4[stateIndex] = tmp;

dataOut[i - offset] = (byte)(dataIn[i] ^ this.stateRC4[(this.stateRC4[j] + this.stateRC4[stateIndex]) & 255]);
}
}

/// <summary>
/// Tests the user password. On the 256-bit path it checks U directly: bytes 32..39 of U are the
/// validation salt, and U's first 32 bytes must match the hash. Otherwise it rebuilds U with
/// rootContainer as the O entry and compares the two.
/// </summary>
internal bool ReduceAction(byte[] versionCache, byte[] rootContainer)
{
bool result = true;

if (this.messageCount == 256)
{
// revision 5 and 6

if (versionCache == null || versionCache.Length < 48)
{
return false;
}

var validationSalt = new byte[8];
var keySalt = new byte[8];

Array.Copy(versionCache, 32, validationSalt, 0, 8);
Array.Copy(versionCache, 40, keySalt, 0, 8);

var passwordbytes = Encoding.UTF8.GetBytes(MivaFen.Xamarin.Android.ImageQueue.FreeDialog(nextOptions ?? ""));
// UTF-8 input is capped at 127 bytes, so a 200-byte password hashes only its first 127.
var passwordLength = passwordbytes.Length > 127 ? 127 : passwordbytes.Length;

var containerCache = new byte[passwordLength + 8];

Array.Copy(passwordbytes, 0, containerCache, 0, passwordLength);
Array.Copy(validationSalt, 0, containerCache, passwordLength, 8);

var keyProcess = new MivaFen.Xamarin.Android.TextFileList();
byte[] hash = keyProcess.RegisterTreeNode(containerCache);

if (lastGenerator == 6)
{
if (passwordLength < passwordbytes.Length)
{
byte[] copy = new byte[passwordLength];
System.Buffer.BlockCopy(passwordbytes, 0, copy, 0, passwordLength);
passwordbytes = copy;
}

// Revision 6 feeds the first hash into ComputeStrongHash, with no U bytes added.
hash = this.ComputeStrongHash(passwordbytes, hash, null);
}

for (int i = 0; i < 32; i++)
{
if (versionCache[i] != hash[i])
{
result = false;
break;
}
}
}
else
{
this.FreeConfig(rootContainer);

// A 40-bit key at a revision other than 3 compares all 32 bytes; every other case compares the
// first 16.
int length = this.messageCount != 40 || lastGenerator == 3 ? 16 : 32;

if (versionCache == null || versionCache.Length < length)
{
return false;
}

for (int i = 0; i < length; i++)
{
if (versionCache[i] != userKey[i])
{
result = false;
break;
}
}
}

return result;
}


/// <summary>
/// Tests the owner password. On the 256-bit path it hashes that password with O's validation salt
/// and all 48 bytes of U, then compares the result with O's first 32 bytes. Otherwise it decrypts O
/// back into a user password and checks that with ReduceAction.
/// </summary>
internal bool ReplacePath(byte[] versionCache, byte[] rootContainer)
{
if (this.messageCount == 256)
{
// revision 5 and 6

if (versionCache == null || versionCache.Length < 48 || rootContainer == null || rootContainer.Length < 48)
{
return false;
}

var validationSalt = new byte[8];
var keySalt = new byte[8];

Array.Copy(rootContainer, 32, validationSalt, 0, 8);
Array.Copy(rootContainer, 40, keySalt, 0, 8);

var passwordbytes = Encoding.UTF8.GetBytes(MivaFen.Xamarin.Android.ImageQueue.FreeDialog(nextManager ?? ""));
var passwordLength = passwordbytes.Length > 127 ? 127 : passwordbytes.Length;

var containerCache = new byte[passwordLength + 8 + 48];

Array.Copy(passwordbytes, 0, containerCache, 0, passwordLength);
Array.Copy(validationSalt, 0, containerCache, passwordLength, 8);
Array.Copy(versionCache, 0, containerCache, passwordLength + 8, 48);

var keyProcess = new MivaFen.Xamarin.Android.TextFileList();
byte[] hash = keyProcess.RegisterTreeNode(containerCache);

if (lastGenerator == 6)
{
// Only the first 48 bytes of U take part in the revision 6 hash, so a longer entry is cut down.
if (versionCache.Length > 48)
{
byte[] copy = new byte[48];
System.Buffer.BlockCopy(versionCache, 0, copy, 0, 48);
versionCache = copy;
}

if (passwordLength < passwordbytes.Length)
{
byte[] copy = new byte[passwordLength];
System.Buffer.BlockCopy(passwordbytes, 0, copy, 0, passwordLength);
passwordbytes = copy;
}

hash = this.ComputeStrongHash(passwordbytes, hash, versionCache);
}

bool result = true;

for (int i = 0; i < 32; i++)
{
if (rootContainer[i] != hash[i])
{
result = false;
break;
}
}

return result;
}
else
{
if (rootContainer == null)
{
return false;
}

childSession = new MivaFen.Xamarin.Android.XmlFileHelper();
FreeSelection();
// The owner password is padded into _id_buffer first, so this matches the key NavigateToolbar used
// to build O.
byte[] processValue = childSession.SortProject(this._id_buffer);

if (this.messageCount != 40 || lastGenerator == 3)
{
for (int i = 0; i < 50; i++)
{
processValue = childSession.SortProject(processValue);
}
}

byte[] key = new byte[this.messageCount / 8];
Array.Copy(processValue, 0, key, 0, key.Length);

byte[] temp = new byte[32];

if (this.messageCount == 40 && lastGenerator != 3)
{
this.SetupRC4(key, 0, key.Length);
this.EncryptRC4(rootContainer, 0, Math.Min(temp.Length, rootContainer.Length), temp);
}
else
{
Array.Copy(rootContainer, 0, temp, 0, Math.Min(temp.Length, rootContainer.Length));

// Passes run from 19 down to 0, undoing NavigateToolbar. Pass 0 XORs with zero, so it uses the
// plain key of the first encryption.
for (int i = 19; i >= 0; i--)
{
for (int j = 0; j < key.Length; j++)
{
key[j] = (byte)(processValue[j] ^ i);
}

this.SetupRC4(key, 0, key.Length);
this.EncryptRC4(temp, 0, temp.Length, temp);
}
}

// The recovered 32 bytes replace the user password bytes, which FreeSelection then copies whole.
// UserPassword keeps its old string.
this.passwordDev = temp;
return this.ReduceAction(versionCache, rootContainer);
}
}


/// <summary>
/// Each round repeats password‖k‖u 64 times and encrypts the result with PluginConverter, keyed by
/// k's two 16-byte halves. It then hashes the output with one of three helpers. There are at least
/// 64 rounds, and the final value is cut to 32 bytes.
/// </summary>
protected byte[] ComputeStrongHash(byte[] password, byte[] k, byte[] u)
{
var hash = new MivaFen.Xamarin.Android.VectorFactory[3];

hash[0] = new MivaFen.Xamarin.Android.TextFileList();
hash[1] = new MivaFen.Xamarin.Android.FormScope(384);
hash[2] = new MivaFen.Xamarin.Android.FormScope(512);

var k1 = new byte[65536];

var tempKey = new byte[16];
var tempKeyBlock = new byte[16];
int k1Length = 0;
int messageDigestLength = 1;
var e = new byte[65536];

// After round 63 the loop keeps going while the last encrypted byte exceeds the round number minus
// 32. At round 64 it stops once that byte is 32 or less.
for (int roundNumber = 0; roundNumber < 64 || roundNumber - 32 < e[messageDigestLength - 1]; roundNumber++)
{
k1Length = 0;

for (int i = 0; i < 64; i++)
{
System.Buffer.BlockCopy(password, 0, k1, k1Length, password.Length);
k1Length += password.Length;

System.Buffer.BlockCopy(k, 0, k1, k1Length, k.Length);
k1Length += k.Length;

if (u != null)
{
System.Buffer.BlockCopy(u, 0, k1, k1Length, u.Length);
k1Length += u.Length;
}
}

messageDigestLength = k1Length;

System.Buffer.BlockCopy(k, 0, tempKey, 0, 16);
System.Buffer.BlockCopy(k, 16, tempKeyBlock, 0, 16);

var aes = new MivaFen.Xamarin.Android.PluginConverter();
aes.RebuildToolbar(true, tempKeyBlock, tempKey);

k1Length = 0;

// The length is 64 times one block, so it is always a multiple of 16 and every 16-byte step stays
// inside the data. Its worst case of 64 × (127 + 64 + 48) = 15296 fits in 65536.
for (; k1Length < messageDigestLength; k1Length += 16)
{
int encrypedLentgh = aes.SplitTextFile(k1, k1Length, e, k1Length);
}

int modNumber = 0;

// This equals the sum of the first 16 encrypted bytes mod 3; if every byte is 1, 16 mod 3 = 1
// selects hash[1].
for (int i = 0; i < 16; i++)
{
modNumber = modNumber % 3;
modNumber += e[i] % 3;
modNumber = modNumber % 3;
}

k = hash[modNumber].RegisterTreeNode(e, 0, messageDigestLength);
}

if (k.Length > 32)
{
byte[] tmp = new byte[32];

System.Buffer.BlockCopy(k, 0, tmp, 0, 32);

k = tmp;
}

return k;
}


internal override byte[] AllocateDevice(byte[] versionCache, int rootContainer, int containerCache)
{
return versionCache;
}

internal override byte[] DisableOptions(byte[] versionCache, int rootContainer, int containerCache)
{
return versionCache;
}

internal override System.IO.Stream AllocateDevice(System.IO.Stream versionCache, int rootContainer, int containerCache)
{
return null;
}

internal override System.IO.Stream DisableOptions(System.IO.Stream versionCache, int rootContainer, int containerCache)
{
return null;
}


internal override MivaFen.Core.Cos.PdfCosDictionaryContainer AttachPartition()
{
var encryptionDictionary = new MivaFen.Core.Cos.PdfCosDictionaryContainer();

encryptionDictionary[PdfNames.Filter] = PdfNames.Standard;
encryptionDictionary[PdfNames.Length] = new PdfCosNumber(this.messageCount);
encryptionDictionary[PdfNames.O] = new PdfCosString(this.ownerKey);
encryptionDictionary[PdfNames.U] = new PdfCosString(this.userKey);
// The cast keeps the low 32 bits, so 0xfffffffc is written as -4.
encryptionDictionary[PdfNames.P] = new PdfCosNumber((int)this.ResolveOutline);

return encryptionDictionary;
}

internal static PdfSecurityHandler ListEditor(MivaFen.Core.Cos.PdfCosDictionary versionCache, byte[] rootContainer, string containerCache)
{
// A missing dictionary gives a ResourceProvider handler without any password check.
if (versionCache == null)
return new MivaFen.Xamarin.Android.ResourceProvider();

byte[] tmp, tmp2, tmp3, tmp4, tmp7;

var securityHandler = PdfStandardSecurityHandler.DeleteLine(versionCache, rootContainer, containerCache, out tmp, out tmp2, out tmp3, out tmp4, out tmp7);

// DeleteLine puts the same string in both password fields, so one input is tried as the user
// password and then as the owner password.
var isUserPasswordValid = securityHandler.ReduceAction(tmp, tmp2);

if (false == isUserPasswordValid)
{
var isOwnerAccessGranted = securityHandler.ReplacePath(tmp, tmp2);

if (false == isOwnerAccessGranted)
{
throw new PdfInvalidPasswordException(MivaFen.Xamarin.Android.FunctionResolver.OpenNode(488050));
}
}

if (securityHandler.KeySize == 256)
{
(securityHandler as PdfAesSecurityHandler).OrderTeltanex(isUserPasswordValid, tmp, tmp3, tmp2, tmp4, tmp7);
}

return securityHandler;
}

/// <summary>
/// Accepts only the version and revision pairs (1,2), (1,3), (2,2), (2,3), (4,4), (5,5) and (5,6).
/// It returns the first byte entry, which is required, and four optional ones. Pairs 4/4, 5/5 and
/// 5/6 take their length and method from the crypt filter that StmF names.
/// </summary>
internal static PdfStandardSecurityHandler DeleteLine(MivaFen.Core.Cos.PdfCosDictionary versionCache, byte[] rootContainer, string containerCache, out byte[] cancelEnabled, out byte[] outputList, out byte[] activeCancel, out byte[] optionsMap, out byte[] reasonHeader)
{
var filter = versionCache.NavigateControl(MivaFen.Xamarin.Android.FunctionResolver.OpenNode(25088), "");
if (filter != MivaFen.Xamarin.Android.FunctionResolver.OpenNode(457004))
{
throw new PdfEncryptionException(MivaFen.Xamarin.Android.FunctionResolver.OpenNode(488137));
}

var version = versionCache.PublishPartition(MivaFen.Xamarin.Android.FunctionResolver.OpenNode(26030), -1);
var revision = versionCache.PublishPartition(MivaFen.Xamarin.Android.FunctionResolver.OpenNode(13133), -1);

if
(
(
version != 1 ||
revision != 2
)
&&
(
version != 1 ||
revision != 3
)
&&
(
version != 2 ||
revision != 3
)
&&
(
version != 2 ||
revision != 2
)
&&
(
version != 5 ||
revision != 5
)
&&
(
version != 5 ||
revision != 6
)
&&
(
version != 4 ||
revision != 4
)
)
{
throw new PdfEncryptionException(MivaFen.Xamarin.Android.FunctionResolver.OpenNode(488190));
}

// The number is read as a double and cast to long; when it is absent the default is -1.
long handlerPermissions = (long)versionCache.ListRegistry(MivaFen.Xamarin.Android.FunctionResolver.OpenNode(820), -1d);

var length = 0;

cancelEnabled = versionCache.HidePage(MivaFen.Xamarin.Android.FunctionResolver.OpenNode(23542), null);
if (cancelEnabled == null)
{
throw new PdfEncryptionException(MivaFen.Xamarin.Android.FunctionResolver.OpenNode(488249));
}

outputList = versionCache.HidePage(MivaFen.Xamarin.Android.FunctionResolver.OpenNode(12787), null);
activeCancel = versionCache.HidePage(MivaFen.Xamarin.Android.FunctionResolver.OpenNode(487697), null);
optionsMap = versionCache.HidePage(MivaFen.Xamarin.Android.FunctionResolver.OpenNode(487690), null);
reasonHeader = versionCache.HidePage(MivaFen.Xamarin.Android.FunctionResolver.OpenNode(455590), null);

PdfStandardSecurityHandler securityHandler = null;

if
(
(
version == 4 &&
revision == 4
)
||
(
version == 5 &&
revision == 6
)
||
(
version == 5 &&
revision == 5
)
)
{
// encryption revision 4, 5, 6
var standardCryptFilterName = versionCache.GetKeyValueAsString(PdfNames.StmF, "");

var cryptFilters = versionCache[PdfNames.CF] as MivaFen.Core.Cos.PdfCosDictionary;

if (cryptFilters != null)
{
var standardCryptFilter = cryptFilters[standardCryptFilterName] as MivaFen.Core.Cos.PdfCosDictionary;

if (standardCryptFilter != null)
{
length = standardCryptFilter.PublishPartition(PdfNames.Length, 0);
var method = standardCryptFilter.GetKeyValueAsString(PdfNames.CFM, "");

if (method == MivaFen.Xamarin.Android.FunctionResolver.OpenNode(450998) || method == MivaFen.Xamarin.Android.FunctionResolver.OpenNode(451011))
{
securityHandler = new PdfAesSecurityHandler();

// Revision 6 turns on enhanced validation in the AES-type handler.
if (revision == 6)
{
(securityHandler as PdfAesSecurityHandler).UseEnhancedPasswordValidation = true;
}
}
else
{
securityHandler = new PdfRc4SecurityHandler();
}
}
}
securityHandler.EncryptMetadata = versionCache.GetKeyValueAsBool(PdfNames.EncryptMetadata, true);
}
else
{
securityHandler = new PdfRc4SecurityHandler();
}

if (length == 0)
{
length = versionCache.PublishPartition(PdfNames.Length, 0);
}

securityHandler.ResolveOutline = handlerPermissions;
securityHandler.IncreaseIcon = revision;
securityHandler.UserPassword = containerCache;
securityHandler.OwnerPassword = containerCache;
securityHandler.TestContext = rootContainer;

// A length of 32 or less is taken as bytes: 16 becomes 128 and 5 becomes 40. Larger values are
// already in bits.
if (length <= 32)
{
length *= 8;
}

if (version == 1)
{
// Version 1 uses 40 bits regardless of any length entry.
securityHandler.KeySize = 40;
}
else
{
securityHandler.KeySize = length;
}

int keySize = securityHandler.KeySize;
// Allowed sizes are 40 to 128 bits, or 256 only with revision 5 or later. For example, 32 bytes
// becomes 256 bits, which revision 4 rejects.
if (!((keySize >= 40 && keySize <= 128) || (keySize == 256 && revision >= 5)))
{
throw new PdfEncryptionException(MivaFen.Xamarin.Android.FunctionResolver.OpenNode(488190));
}

return securityHandler;
}
}
}
