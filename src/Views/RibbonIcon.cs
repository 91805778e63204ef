/*
 * Identifies one icon per ribbon command, numbered 0 to 6 in declaration order.
 */
namespace PlaceKit.Views
{
    public enum RibbonIcon
    {
        Create = 0,
        Fill = 1,
        Finalize = 2,
        Guide = 3,
        Settings = 4,
        About = 5,
        Hire = 6
    }
}
