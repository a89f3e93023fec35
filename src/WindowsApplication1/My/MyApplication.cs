/*
 * Starts the Windows Forms application through the Visual Basic application framework. Main hands
 * the arguments to the one MyApplication that MyProject holds, and Run then calls OnCreateMainForm
 * to get the form. The constructor sets the run rules before Run: several copies may run at once,
 * visual styles are on, and the application ends when the main form closes.
 */
namespace WindowsApplication1.My
{
    /// <summary>
    /// The start that the VB application framework generates: it creates the main form and raises
    /// Shutdown, on which MySettings saves itself.
    /// </summary>
    internal partial class MyApplication : global::Microsoft.VisualBasic.ApplicationServices.WindowsFormsApplicationBase
    {
        [global::System.Diagnostics.DebuggerStepThroughAttribute()]
        public MyApplication() : base(global::Microsoft.VisualBasic.ApplicationServices.AuthenticationMode.Windows)
        {
            this.IsSingleInstance = false;
            this.EnableVisualStyles = true;
            this.SaveMySettingsOnExit = true;
            this.ShutdownStyle = global::Microsoft.VisualBasic.ApplicationServices.ShutdownMode.AfterMainFormCloses;
        }

        [global::System.Diagnostics.DebuggerStepThroughAttribute()]
        protected override void OnCreateMainForm()
        {
            // The main form is an instance of the project's Control class.
            this.MainForm = new global::WindowsApplication1.Control();
        }

        [global::System.STAThreadAttribute()]
        internal static void Main(string[] Args)
        {
            MyProject.Application.Run(Args);
        }
    }

    [global::Microsoft.VisualBasic.HideModuleNameAttribute()]
    [global::Microsoft.VisualBasic.CompilerServices.StandardModuleAttribute()]
    internal sealed class MyProject
    {
        /// <summary>
        /// Created once, when MyProject is first used; Application always returns this object.
        /// </summary>
        private static readonly MyApplication m_AppObjectProvider = new MyApplication();

        internal static MyApplication Application
        {
            get { return m_AppObjectProvider; }
        }
    }
}
