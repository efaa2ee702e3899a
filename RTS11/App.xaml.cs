using System;
using System.Windows;
using System.Windows.Browser;
using System.Windows.Threading;
using IxdaBex.Players;

namespace RTS11
{
    public partial class App : Application
    {

        public App()
        {
            // Handlers are attached before InitializeComponent so that startup and exit events are
            // not missed.
            this.Startup += this.Application_Startup;
            this.Exit += this.Application_Exit;
            this.DispatcherUnhandledException += this.Application_UnhandledException;
            this.InitializeComponent();
        }

        private void Application_Startup(object sender, StartupEventArgs e)
        {
            Controller.Init();
            // The window has to be shown between the two init stages; Init must create mainPage
            // first, and Init2 runs once the page is attached.
            new Window { Content = Controller.mainPage, SizeToContent = SizeToContent.WidthAndHeight }.Show();
            Controller.Init2();
        }

        private void Application_Exit(object sender, EventArgs e)
        {
            // Exit is the only place the game writes preferences, so a volume change is kept
            // only when the application closes normally.
            Players.UserPreference.Save();
        }

        private void Application_UnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            // If the app is running outside of the debugger then report the exception using
            // the browser's exception mechanism.
            if (!System.Diagnostics.Debugger.IsAttached)
            {

                // NOTE: This will allow the application to continue running after an exception has been thrown
                // but not handled. 
                e.Handled = true;
                // The report is deferred through the dispatcher so that it runs after the
                // exception handling has returned.
                Dispatcher.BeginInvoke(delegate { ReportErrorToDOM(e); });
            }
        }

        private void ReportErrorToDOM(DispatcherUnhandledExceptionEventArgs e)
        {
            try
            {
                string errorMsg = e.Exception.Message + e.Exception.StackTrace;
                // Backslashes are escaped first and double quotes become single quotes so the text
                // can sit inside a JavaScript string literal; line breaks become \n escapes.
                errorMsg = errorMsg.Replace("\\", "\\\\").Replace('"', '\'').Replace("\r\n", @"\n").Replace("\n", @"\n").Replace("\r", @"\n");

                // Any failure while reporting is swallowed so the error reporting cannot raise a
                // second unhandled exception.
                System.Windows.Browser.HtmlPage.Window.Eval("throw new Error(\"Unhandled Error in Silverlight Application " + errorMsg + "\");");
            }
            catch (Exception)
            {
            }
        }
    }
}
