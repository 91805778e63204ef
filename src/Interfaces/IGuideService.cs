/*
 * Contract that builds a Word document from a PlaceholderPattern and returns it.
 */
using PlaceKit.Models;
using Word = Microsoft.Office.Interop.Word;

namespace PlaceKit.Interfaces
{
    public interface IGuideService
    {
        Word.Document CreateGuide(PlaceholderPattern pattern);
    }
}
