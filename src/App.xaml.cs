/*
 * Decides at startup whether to run the WPF window or a command-line job, based on the arguments.
 * With no arguments, or only "--debug", it opens MainWindow modally and hides the console unless
 * "--debug" was given. Any other argument hands every argument to CommandLineProcessor, whose
 * result becomes the process exit code. Unhandled dispatcher exceptions are marked handled and
 * reported in a Yes/No box, where No shuts the application down.
 */
using System;
using System.Windows;
using System.Windows.Threading;

using System.Runtime.InteropServices;


namespace IxdeLio
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        [DllImport("kernel32.dll")]
        static extern IntPtr GetConsoleWindow();

        [DllImport("user32.dll")]
        static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);

        const int SW_HIDE = 0;
        const int SW_SHOW = 5;

        /// <summary>
        /// Assigned only when at least one argument was passed, so it stays null on a plain GUI
        /// start.
        /// </summary>
        public static string[] mArgs;

        public static ApplicationExitCode exitCode;

        private void App_Startup(object sender, StartupEventArgs e)
        {
            bool debugMode = false;
            bool startGUI = true;

            Current.DispatcherUnhandledException += new DispatcherUnhandledExceptionEventHandler(AppDispatcherUnhandledException);

          

            if (e.Args.Length > 0)
            {
                mArgs = e.Args;
                // A single non-"--debug" argument is enough to choose command-line mode; "--debug
                // file.txt", for example, runs the processor, and the debug flag then has no
                // effect.
                foreach(string arg in e.Args)
                {
                    switch (arg)
                    {
                        case "--debug":
                            debugMode = true;
                            break;
                        default:
                            startGUI = false;
                            break;

                    }

                }
            }

            if(startGUI)
            {
                MainWindow wnd = new MainWindow();
                if(!debugMode)
                {
                    var handle = GetConsoleWindow();
                    // The console is hidden only in GUI mode, so command-line runs keep their
                    // console output visible.
                    ShowWindow(handle, SW_HIDE);
                }
                // Blocks until the window closes.
                wnd.ShowDialog();
                return;
            }
            else
            {
                CommandLineProcessor processor = new CommandLineProcessor(e.Args);
                // Kept in a static field as well as passed to Shutdown, so the cast enum value
                // becomes the process exit code.
                exitCode = processor.Execute();
                Application.Current.Shutdown((int)exitCode);
                return;
            }


        }

        private void App_Exit(object sender, ExitEventArgs e)
        {

        }



        private void AppDispatcherUnhandledException(object sender,System.Windows.Threading.DispatcherUnhandledExceptionEventArgs e)
        {
          
            ShowUnhandledException(e);
        }

        private void ShowUnhandledException(System.Windows.Threading.DispatcherUnhandledExceptionEventArgs e)
        {
            // Setting Handled first stops WPF from ending the process, so only a No answer below
            // closes the application.
            e.Handled = true;

            // The inner exception's message is added on its own line when present; otherwise
            // concatenating null adds nothing.
            string msg = String.Format("An application error occurred.\nPlease check whether your data is correct and" +
                                       " repeat the action. If this error occurs again there seems to be a more serious" +
                                       " malfunction in the application, and you better close it." +
                                       "\n\nError: {0}\n\nDo you want to continue?\n(if you click Yes you will continue with your" +
                                       " work if possible, if you click No the application will close)",
                                         e.Exception.Message + (e.Exception.InnerException != null ? "\n" + e.Exception.InnerException.Message : null));
            if (MessageBox.Show(msg, "Application Error", MessageBoxButton.YesNo, MessageBoxImage.Error) == MessageBoxResult.No)
            {
                Application.Current.Shutdown();
            }


        }

        private void Application_Exit(object sender, ExitEventArgs e)
        {

        }


    }
}
