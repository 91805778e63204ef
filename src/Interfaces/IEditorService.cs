/*
 * Contract for three steps on a Word document: open it in an editor, refresh it, and finalize it.
 */
using Word = Microsoft.Office.Interop.Word;

namespace PlaceKit.Interfaces
{
    public interface IEditorService
    {
        void Open(Word.Document document);
        void Refresh(Word.Document document);
        void FinalizeDocument(Word.Document document);
    }
}
