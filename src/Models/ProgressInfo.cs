/*
 * Immutable pair of a current count and a total, used to report progress.
 */
namespace PlaceKit.Models;

public sealed class ProgressInfo
{
    public ProgressInfo(int current, int total)
    {
        Current = current;
        Total = total;
    }

    public int Current { get; }

    public int Total { get; }
}
