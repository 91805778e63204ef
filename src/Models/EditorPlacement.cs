/*
 * Where an editor is shown: a side panel, which is 0 and the default, or its own window.
 */
namespace PlaceKit.Models
{
    public enum EditorPlacement
    {
        SidePanel = 0,
        Window = 1
    }
}
