/*
 * Internal interface; Register takes a FormLoader, an OtfFont and a TeltanexTree and returns a
 * bool.
 */
namespace MivaFen.Mono
{
internal interface AssemblyProvider
{
bool Register(FormLoader syncObjectHandle, Graphics.Fonts.Otf.OtfFont firstNode, TeltanexTree nodeInstance);
}
}
