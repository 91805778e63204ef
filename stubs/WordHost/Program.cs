// Stand-in Word (stubs/WordHost): the host's part. It opens a document holding a text file's lines,
// loads PlaceKit as Word's VSTO runtime does, clicks the named ribbon buttons in order and prints
// the active document after each click. It keeps running while a task pane is shown.
//   WordHost <text file> <button>...     buttons: Create Fill Finalize Guide Settings About Hire
using System;
using System.IO;
using System.Linq;
using System.Threading;
using Microsoft.Office.Tools;
using Microsoft.Office.Tools.Ribbon;
using Microsoft.Office.Tools.Word;
using PlaceKit;
using StandInWord;

internal static class Program
{
    [STAThread]
    private static int Main(string[] args)
    {
        if (args.Length == 0)
        {
            Console.Error.WriteLine("usage: WordHost <text file> <button>...");
            return 2;
        }

        var word = new StandInApplication();
        word.Documents.Add(Type.Missing, Type.Missing, Type.Missing, Type.Missing).Content.Text =
            string.Join("\r", File.ReadAllLines(args[0]));
        Print(word);
        var panes = new CustomTaskPaneCollection();
        var addIn = new ThisAddIn(new ApplicationFactory(), new HostItems(word, panes));
        var buttons = addIn.Start().OfType<RibbonBase>()
            .SelectMany(ribbon => ribbon.Tabs).SelectMany(tab => tab.Groups).SelectMany(group => group.Items).ToList();

        foreach (string name in args.Skip(1))
        {
            var button = buttons.FirstOrDefault(item => item.Name == "btn" + name || item.Label == name);
            if (button == null)
            {
                Console.Error.WriteLine("no button " + name);
                return 2;
            }

            Console.WriteLine("== " + button.Label);
            button.PerformClick();
            Print(word);
        }

        while (panes.Panes.Any(pane => pane.Visible))
        {
            System.Windows.Forms.Application.DoEvents();
            Thread.Sleep(20);
        }

        addIn.Shutdown();
        return 0;
    }

    private static void Print(StandInApplication word)
    {
        Console.Write(word.Documents.Count == 0 ? "(no document)\n" : ((StandInDocument)word.ActiveDocument).Render());
    }

    /// <summary>The host items that the runtime hands the add-in.</summary>
    private sealed class HostItems : IServiceProvider
    {
        private readonly StandInApplication _word;
        private readonly CustomTaskPaneCollection _panes;

        public HostItems(StandInApplication word, CustomTaskPaneCollection panes)
        {
            _word = word;
            _panes = panes;
        }

        public object GetService(Type serviceType)
        {
            return serviceType == typeof(CustomTaskPaneCollection) ? _panes : (object)_word;
        }
    }
}
