/*
 * Searches the PATIENTINFO table for patients whose stay overlaps a chosen date range, optionally
 * filtered by a name fragment. In Query mode, loading presets the range from three months before
 * to one month after QueryDateTime and shows the query button. Clicking it builds SQL from the
 * pickers and name box, loads a DataTable through App.DbOper, and either opens QuertResultWindow
 * with the rows or shows an error. The window then closes, except when a picker is empty, which
 * returns early so the user can choose a range.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using DataGridView=System.Windows.Controls.DataGrid;
using System.Data;
using System.Data.OleDb;
using DataASPSytem;

namespace DataASPSytem
{
    /// <summary>
    /// WindowPatientInfoQuery.xaml 的交互逻辑
    /// </summary>
    public partial class WindowPatientInfoQuery : Window
    {
        /// <summary>
        /// Only Query triggers setup in Window_Loaded; any other value leaves the pickers and
        /// controls as the markup defines them.
        /// </summary>
        public PatientInfoOperation OperType = PatientInfoOperation.Query;
        public int PID;
        public Main Parent;
        public string PName="";
        /// <summary>
        /// This is read in Window_Loaded, so it must be set before the window is shown to move the
        /// default range.
        /// </summary>
        public DateTime QueryDateTime = DateTime.Now;

        public WindowPatientInfoQuery()
        {
            InitializeComponent();
        }

        private void Grid_Initialized(object sender, EventArgs e)
        {

        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            switch (OperType)
            {
                case PatientInfoOperation.Query:
                    datePickerEnd.SelectedDate = QueryDateTime.AddMonths(1);
                    datePickerStart.SelectedDate = QueryDateTime.AddMonths(-3);
                    btnSet.Visibility = Visibility.Visible;
                    textBlockInfo.Visibility = Visibility.Visible;
                    break;
            }
        }

        private void btnSet_Click(object sender, RoutedEventArgs e)
        {
            string sql = string.Empty;
            // A cleared picker gives no range: the user is asked to choose one.
            if (datePickerStart.SelectedDate == null || datePickerEnd.SelectedDate == null)
            {
                MessageBox.Show("Please choose the inquiry time.", "Error", MessageBoxButton.OK);
                return;
            }
            string timestart = App.DbOper.GetTimeString(datePickerStart.SelectedDate.Value);
            // The upper bound is the day after the chosen end date, so records beginning later on
            // that end day still pass BEGINDATE<= the bound.
            string timeend = App.DbOper.GetTimeString(datePickerEnd.SelectedDate.Value.AddDays(1));
            // Doubling single quotes keeps an apostrophe in a name from ending the SQL string
            // literal.
            string name = (textBoxName.Text ?? string.Empty).Replace("'", "''");
            // An empty box or "*" means no name filter; this query ignores argument {0}.
            if (string.IsNullOrEmpty(textBoxName.Text) || textBoxName.Text == "*")
            {
                // A stay overlaps the range when it ends on or after the start and begins on or
                // before the bound; substr keeps the first 10 characters of each date.
                sql = string.Format(@"select NAME as Name,ID as ID,Age as Age,SEX as Sex,HIGHT as 'Height(cm)',WEIGHT as 
                            'Weight(Kg)',ROOMNUM as 'Room No.', substr(BEGINDATE,1,10)  as 'Start Date',substr(ENDDATE,1,10)  as 'End Date'  from  PATIENTINFO where  ENDDATE>={1} and  BEGINDATE<={2}", name, timestart, timeend);
            }
            else
            {
                // LIKE with % on both sides matches the fragment anywhere in NAME.
                sql = string.Format(@"select NAME as Name,ID as ID,Age as Age,SEX as Sex,HIGHT as 'Height(cm)',WEIGHT as 
                            'Weight(Kg)',ROOMNUM as 'Room No.', substr(BEGINDATE,1,10)  as 'Start Date',substr(ENDDATE,1,10)  as 'End Date'  from  PATIENTINFO where NAME like '%{0}%' and (ENDDATE>={1} and  BEGINDATE<={2})", name, timestart, timeend);
            }
            DataTable table = App.DbOper.LoadTable(sql);
            if (table != null && table.Rows.Count > 0)
            {
                // The result window is owned by this window's owner, not by this window, because
                // this window closes right after.
                QuertResultWindow win = new QuertResultWindow()
                {
                    Owner = this.Owner,
                    PInfoTable = table,
                };
                win.Show();
            }
            else
            {
                MessageBox.Show("Can’t find the patient’s info, please input other patient’s name or re-choose the inquiry time.", "Error", MessageBoxButton.OK);
            }

            this.Close();

        }

        /// <summary>
        /// Cancel closes the window without running a query.
        /// </summary>
        private void btnCannel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void comboBoxStartTime_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

        }

    }
}
