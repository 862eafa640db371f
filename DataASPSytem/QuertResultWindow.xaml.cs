/*
 * Shows a DataTable of query results in a list and hands the double-clicked row back to the owning
 * Main window. The caller sets PInfoTable before the grid loads. A double-click copies the row's
 * "Start Date" and "Name" into the owner, closes this window, and then asks the owner to refresh.
 */
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace DataASPSytem
{
    /// <summary>
    /// QuertResultWindow.xaml 的交互逻辑
    /// </summary>
    public partial class QuertResultWindow : Window
    {
        public System.Data.DataTable PInfoTable = null;
        public QuertResultWindow()
        {
            InitializeComponent();
        }
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void Grid_Loaded(object sender, RoutedEventArgs e)
        {
            // PInfoTable must be assigned before the grid loads, because a later assignment is
            // never bound and a null table leaves the list empty.
            if (PInfoTable != null)
            {
                listView1.ItemsSource = PInfoTable.AsDataView();
            }
        }

        private void listView1_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Any failure, such as no selection, a missing column or an owner that is not Main, is
            // swallowed. If it happens before Close, the window stays open.
            try
            {
                DataRowView v = (DataRowView)listView1.SelectedItem;
                ((Main)this.Owner).LocationDate = v["Start Date"].ToString();
                ((Main)this.Owner).LocationName = v["Name"].ToString();
                this.Close();
                if (this.Owner != null)
                {
                    ((Main)this.Owner).Refresh();
                }
            }
            catch
            {

            }
        }
    }
}
