/*
 * Holds two floats and an int; both constructors are private, so only code inside this class can
 * create an instance.
 */
using MivaFen.Content;
namespace MivaFen.Render.Mono
{
 internal class ActionEditor
 {
 internal float activeNode;
 internal float sessionEnabled;
 internal int syncObjectID;

 private ActionEditor() { }

 private ActionEditor(float x, float y,
 int value = 0)
 {
 this.activeNode = x;
 this.sessionEnabled = y;
 this.syncObjectID = value;
 }
 }
}
