/*
 * Guards the ParamsSet window with a password prompt.
 */
using System.Windows;
using System.Windows.Controls;
namespace DataASPSytem
{
    /// <summary>
    /// WindowSetPassWord.xaml 的交互逻辑
    /// </summary>
    public partial class WindowSetPassWord : Window
    {
        public WindowSetPassWord()
        {
            InitializeComponent();
        }
        public void btnOK_Click(object sender, RoutedEventArgs e)
        {
           
            // The typed password must equal the fixed string exactly; on a match ParamsSet opens
            // and this prompt closes, otherwise it stays open for another try.
            if (passbox.Password == "2468")
            {
               ParamsSet paramSet = new ParamsSet();
                
                paramSet.Show();
                this.Close();
            }
            else
            {
                MessageBox.Show("Error PassWord ", "Error Info.", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        private void btnCannel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
