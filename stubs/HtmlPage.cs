// Replaces Silverlight's System.Windows.Browser.HtmlPage (the web page that hosted the plug-in). There
// is no browser here: Window.Eval writes the script text to the trace output.
using System.Diagnostics;

namespace System.Windows.Browser
{
    public static class HtmlPage
    {
        public static readonly HtmlWindow Window = new HtmlWindow();
    }

    public class HtmlWindow
    {
        public void Eval(string code)
        {
            Trace.WriteLine(code);
        }
    }
}
