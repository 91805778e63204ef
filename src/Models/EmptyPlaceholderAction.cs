/*
 * How finalizing treats empty placeholders: keep their markers, which is 0 and the default, or
 * delete them.
 */
namespace PlaceKit.Models
{
    public enum EmptyPlaceholderAction
    {
        KeepMarkers = 0,
        Delete = 1
    }
}
