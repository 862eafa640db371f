using System.Configuration;
using System.Windows;
using Echo.EDatabase;

namespace DataASPSytem
{
    /// <summary>
    /// App.xaml 的交互逻辑
    /// </summary>
    public partial class App : Application
    {
        public static IDbOperater DbOper = DbOperFactory.GetDbOper();

        /// <summary>
        /// Main opens only when the stored SystemRegistCode is the code RegistWindow accepts on this
        /// machine; otherwise RegistWindow opens.
        /// </summary>
        private void Application_Startup(object sender, StartupEventArgs e)
        {
            if (ConfigurationManager.AppSettings["SystemRegistCode"] == RegistWindow.RegistCode(RegistWindow.MachineCode()))
            {
                new Main().Show();
            }
            else
            {
                new RegistWindow().Show();
            }
        }
    }
}
