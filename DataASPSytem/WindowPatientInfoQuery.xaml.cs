/*
 * Searches PATIENTINFO for stays that overlap a chosen date range, optionally narrowed by a name
 * fragment, and opens QuertResultWindow on the matches. Window_Loaded presets the range around
 * QueryDateTime in Query mode. btnSet_Click checks that both pickers have dates, builds the select
 * from them and the name box, and closes this window whether or not anything was found.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Data;
namespace DataASPSytem
{
    /// <summary>
    /// WindowPatientInfoQuery.xaml 的交互逻辑
    /// </summary>
    public partial class WindowPatientInfoQuery : Window
    {
      public int PID;
      public Main Parent;
      public PatientInfoOperation OperType=PatientInfoOperation.Query;
       public string PName = string.Empty;
      public DateTime QueryDateTime=DateTime.Now;
        public WindowPatientInfoQuery()
        {
            InitializeComponent();
           
        }
       #region 事件处理
       private void Grid_Initialized(object sender, EventArgs e)
       {

       }
       private void Window_Loaded(object sender, RoutedEventArgs e)
       {
           // Only Query mode presets the range: from three months before QueryDateTime to one
           // month after it.
           if (OperType == PatientInfoOperation.Query)
           {
               datePickerEnd.SelectedDate = QueryDateTime.AddMonths(1);
               datePickerStart.SelectedDate = QueryDateTime.AddMonths(-3);
               btnSet.Visibility = Visibility.Visible;
               textBlockInfo.Visibility = Visibility.Visible;
           }

       }
      
        #endregion
      
       private void btnSet_Click(object sender, RoutedEventArgs e)
       {
           string tempStr = string.Empty;
           // A cleared picker gives no range: the user is asked to choose one.
           if (datePickerStart.SelectedDate == null || datePickerEnd.SelectedDate == null)
           {
               MessageBox.Show("Please choose the inquiry time.", "Error", MessageBoxButton.OK);
               return;
           }
           string beginTimeStr = App.DbOper.GetTimeString(datePickerStart.SelectedDate.Value);
           // A day is added so the bound is the midnight after the chosen end day, which keeps
           // stays that begin during that day.
           string endTimeStr = App.DbOper.GetTimeString(datePickerEnd.SelectedDate.Value.AddDays(1));
           // An empty box or a lone * means no name filter.
           if (string.IsNullOrEmpty(textBoxName.Text) || textBoxName.Text == "*")
           {
               // The where clause keeps stays that overlap the range, ending on or after its start
               // and beginning on or before its end; substr keeps the first ten characters of each
               // stored date.
               tempStr = string.Format(@"select NAME as Name,ID as ID,Age as Age,SEX as Sex,HIGHT as 'Height(cm)',WEIGHT as 
                            'Weight(Kg)',ROOMNUM as 'Room No.', substr(BEGINDATE,1,10)  as 'Start Date',substr(ENDDATE,1,10)  as 'End Date'  from  PATIENTINFO where  ENDDATE>={1} and  BEGINDATE<={2}", textBoxName.Text, beginTimeStr, endTimeStr);
           }
           else
           {
               // Names containing the typed text match; quotes are doubled, but a % or _ typed by
               // the user still acts as a LIKE wildcard.
               tempStr = string.Format(@"select NAME as Name,ID as ID,Age as Age,SEX as Sex,HIGHT as 'Height(cm)',WEIGHT as 
                            'Weight(Kg)',ROOMNUM as 'Room No.', substr(BEGINDATE,1,10)  as 'Start Date',substr(ENDDATE,1,10)  as 'End Date'  from  PATIENTINFO where NAME like '%{0}%' and (ENDDATE>={1} and  BEGINDATE<={2})", textBoxName.Text.Replace("'", "''"), beginTimeStr, endTimeStr);
           }
           DataTable tempTable = App.DbOper.LoadTable(tempStr);
           if (tempTable != null && tempTable.Rows.Count > 0)
           {
               QuertResultWindow showWind = new QuertResultWindow();
               showWind.PInfoTable = tempTable;
               // The result window takes this window's owner, since this window closes right
               // after.
               showWind.Owner = this.Owner;
               showWind.Show();
           }
           else
           {
               MessageBox.Show("Can’t find the patient’s info, please input other patient’s name or re-choose the inquiry time.", "Error", MessageBoxButton.OK);
           }
           // Runs on both the found and the not-found path, after any message box.
           this.Close();
       }
       private void btnCannel_Click(object sender, RoutedEventArgs e)
       {
           this.Close();
       }

       private void comboBoxStartTime_SelectionChanged(object sender, SelectionChangedEventArgs e)
       {
       }
    }
}
