/*
 * Shows one PATIENTINFO record and, depending on OperType set before the window loads, lets the
 * user browse a patient's stays by start date, add a record or change one. Window_Loaded lays out
 * the controls for the mode and loads the record for PID that covers QueryDateTime. In Query mode
 * it also lists the distinct start dates recorded under PName. btnSet_Click sends the form to an
 * insert or an update, and the update also rewrites PATIENTDATA and refreshes Parent. Text values
 * go into SQL through EscapeSql, which doubles single quotes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Data;
namespace DataASPSytem
{
    /// <summary>
    /// WindowPatientInfo.xaml 的交互逻辑
    /// </summary>
    public partial class WindowPatientInfo : Window
    {
        /// <summary>
        /// Read once in Window_Loaded to lay out the controls and again on each btnSet click to
        /// choose between insert and update, so it must be set before the window is shown.
        /// </summary>
        public PatientInfoOperation OperType = PatientInfoOperation.Query;
        /// <summary>
        /// Matched as quoted text against the ID column.
        /// </summary>
        public string PID = string.Empty;
        public string PName = string.Empty;
        /// <summary>
        /// The record shown on load is the one whose BEGINDATE to ENDDATE range contains this
        /// instant.
        /// </summary>
        public DateTime QueryDateTime = DateTime.Now;
        public Main Parent;
        public WindowPatientInfo()
        {
            InitializeComponent();

        }

        /// <summary>
        /// Doubles each single quote, so it's becomes it''s inside a SQL literal; null stays null.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        private void Grid_Initialized(object sender, EventArgs e)
        {
           

        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
           
            // Each mode sets which controls are visible and what btnSet says. A value outside the
            // three listed modes leaves the layout unchanged.
            switch (OperType)
            {
                case PatientInfoOperation.Alter:
                    labelPtime.Visibility = Visibility.Hidden;
                    comboBoxStartTime.Visibility = Visibility.Hidden;
                    this.btnSet.Visibility = Visibility.Visible;
                    // Alter loads the record first and then locks the ID box, because the update
                    // finds rows by that ID and would otherwise follow an edited value.
                    ShowPatientInfo(this.PID, this.QueryDateTime);
                    textBoxID.IsEnabled = false;
                    btnSet.Content = "Update";
                    textBlockInfo.Visibility = Visibility.Hidden;
                    break;
                // Add loads nothing, so the form starts empty and btnSet inserts.
                case PatientInfoOperation.Add:
                    labelPtime.Visibility = Visibility.Hidden;
                    comboBoxStartTime.Visibility= Visibility.Hidden;
                    this.btnSet.Visibility = Visibility.Visible;
                    this.btnSet.Content = "添加";
                    break;

                case PatientInfoOperation.Query:
                    {
                        #region 根据PID + DateTime!!!! 
                        this.labelPtime.Content = "开始日期:";
                        this.labelPtime.Visibility = Visibility.Visible;
                        this.comboBoxStartTime.Visibility = Visibility.Visible;
                        string time = App.DbOper.GetTimeString(this.QueryDateTime);
                        // Grouping gives one row per distinct start date among the records named
                        // PName.
                        string sql = string.Format("select BEGINDATE from  PATIENTINFO where NAME='{0}'  group by BEGINDATE", EscapeSql(this.PName));
                        DataTable tablestarttime = App.DbOper.LoadTable(sql);
                        if (tablestarttime != null)
                        {
                            if (tablestarttime.Rows.Count > 0)
                            {
                                for (int i = 0; i < tablestarttime.Rows.Count; i++)
                                {
                                    // Each date is written as "yyyy-MM-dd", the text that
                                    // comboBoxStartTime_SelectionChanged parses back into a
                                    // DateTime.
                                    comboBoxStartTime.Items.Add(DateTime.Parse(tablestarttime.Rows[i]["BEGINDATE"].ToString()).ToString("yyyy-MM-dd"));
                                }
                            }

                        }
                        // When the list has items, selecting the first start date raises
                        // SelectionChanged. The ShowPatientInfo call after it then fills the form
                        // with the PID record at QueryDateTime, replacing whatever that selection
                        // displayed.
                        this.comboBoxStartTime.SelectedIndex = 0;
                        this.ShowPatientInfo(this.PID, this.QueryDateTime);
                        this.btnSet.Visibility = Visibility.Hidden;
                        textBlockInfo.Text = "Please select the date and patient";
                        textBlockInfo.Visibility = Visibility.Visible;
                        #endregion

                    }
                    break;
                default:
                    break;
            }

        }

        /// <summary>
        /// Inserts the form as a new record with no checks on name or dates. A non-numeric age,
        /// height or weight is stored as 0 by TryParse. A missing date or combo selection throws
        /// and ends in the failure message.
        /// </summary>
        private void AddPatientInfoIntoTable()//操作数据库
        {
            try
            {
                string tmpid = string.Empty;
                int tmpage = 0;
                float tmphight = 0, tmpweight = 0;
                DateTime startDate = this.datePickerStart.SelectedDate.Value;
                string tmpstartDate = App.DbOper.GetTimeString(startDate);
                string tmpendDate = App.DbOper.GetTimeString(this.datePickerEnd.SelectedDate.Value);
                tmpid =  this.textBoxID.Text ;
                int .TryParse(this.textBoxAge.Text, out tmpage);
                float.TryParse(this.textBoxHight.Text, out tmphight);
                float.TryParse(this.textBoxWeight.Text, out tmpweight);
                string sql = string.Format("insert into PATIENTINFO(NAME,ID,TYPE,SEX,Age,HIGHT,WEIGHT,ROOMNUM,BEGINDATE,ENDDATE) Values('{0}','{1}','{2}','{3}',{4},{5},{6},'{7}',{8},{9})"
                    , EscapeSql(this.textBoxName.Text), EscapeSql(tmpid), EscapeSql(this.comBoxOldType.SelectedValue.ToString()), EscapeSql(this.comBoxSex.SelectedValue.ToString()), tmpage, tmphight, tmpweight, EscapeSql(this.textBoxRoom.Text), tmpstartDate, tmpendDate);
                App.DbOper.ExecuteNoQuery(sql);
                MessageBox.Show("添加病人信息成功", "信息提示", MessageBoxButton.OK, MessageBoxImage.Information);

            }
            catch
            {
                MessageBox.Show("添加病人信息失败", "信息提示", MessageBoxButton.OK, MessageBoxImage.Error);

            }
        }

        /// <summary>
        /// Applies the form to every record with the ID in the box whose BEGINDATE is on or after
        /// the start picker's value. For example, with records for one ID starting on day A and on
        /// a later day B, a start of A changes both, while a start of B changes only the second.
        /// BEGINDATE is never rewritten.
        /// </summary>
        private void UpdatePatientInfoIntoTable()
        {
            try
            {
                string tmpid =string.Empty;
                int tmpage = 0; 
                float tmphight = 0, tmpweight = 0;
                DateTime startDate = this.datePickerStart.SelectedDate.Value;
                string tmpstartDate = App.DbOper.GetTimeString(startDate);
                string tmpendDate = App.DbOper.GetTimeString(this.datePickerEnd.SelectedDate.Value);
                tmpid =  this.textBoxID.Text ;
                 int .TryParse(this.textBoxAge.Text, out tmpage);
                float.TryParse(this.textBoxHight.Text, out tmphight);
                float.TryParse(this.textBoxWeight.Text, out tmpweight);

                // NAME is written from argument {0}, the name text box, while {1}, the ID text
                // box, selects the rows and stays their ID.
                string sql = string.Format("update PATIENTINFO set ID='{1}',TYPE='{2}',SEX='{3}',Age={4},HIGHT={5},WEIGHT={6},ROOMNUM='{7}',ENDDATE={9}, NAME ='{0}' where (ID='{1}' and BEGINDATE>= {8})"
                                    , EscapeSql(this.textBoxName.Text), EscapeSql(tmpid), EscapeSql(this.comBoxOldType.SelectedValue.ToString()), EscapeSql(this.comBoxSex.SelectedValue.ToString()), tmpage, tmphight, tmpweight, EscapeSql(this.textBoxRoom.Text), tmpstartDate, tmpendDate);
                App.DbOper.ExecuteNoQuery(sql);
                // The measurement table keeps the same ID as the patient record. Both updates have
                // to agree, or the measurements lose their link to the patient record.
                sql = string.Format("update PATIENTDATA set ID='{0}' where ID='{1}'", EscapeSql(tmpid), EscapeSql(tmpid));
               App.DbOper. ExecuteNoQuery(sql);//同时修改测量表的ID
                MessageBox.Show("Update patient's info completed", "Info", MessageBoxButton.OK, MessageBoxImage.Information);//病人信息修改成功
                // Without a Parent there is nothing to refresh.
                if (Parent != null)
                    Parent.Refresh();
            }
            catch
            {
                MessageBox.Show("Update patient's info failed.", " Error", MessageBoxButton.OK, MessageBoxImage.Error);//病人信息修改失败

            }
        }
        /// <summary>
        /// Matches the numeric id as quoted text. The type and sex lists are rebuilt and reset to
        /// their first items before any row is read, so a missing record leaves them at adult and
        /// male.
        /// </summary>
        private void ShowPatientInfo(int id, DateTime dt)
        {
            string tmpStr = App.DbOper.GetTimeString(dt);
            string sql = string.Format("select * from  PATIENTINFO where ID='{0}' and BEGINDATE<={1} and  ENDDATE>={1}", id, tmpStr);
            DataTable table = App.DbOper.LoadTable(sql);
            List<string> mListType = new List<string>(){ "adult","child"};
            this.comBoxOldType.ItemsSource = mListType;
            this.comBoxOldType.SelectedIndex = 0;
            List<string> mListSex = new List<string>() { "male", "female" };
            this.comBoxSex.ItemsSource = mListSex;
            this.comBoxSex.SelectedIndex = 0;
            if (table != null)
            {
                if (table.Rows.Count > 0)
                {
                    // Only the first matching row is shown when ranges overlap.
                    DataRow dr = table.Rows[0];
                    textBoxName.Text = dr["NAME"].ToString();
                    textBoxID.Text = dr["ID"].ToString();
                    this.comBoxSex.SelectedValue = dr["SEX"].ToString();
                    this.comBoxOldType.SelectedValue = dr["TYPE"].ToString();
                    textBoxAge.Text = dr["Age"].ToString();
                    textBoxWeight.Text = dr["WEIGHT"].ToString();
                    textBoxHight.Text = dr["HIGHT"].ToString();
                    textBoxRoom.Text = dr["ROOMNUM"].ToString();
                    this.datePickerEnd.SelectedDate = DateTime.Parse(dr["ENDDATE"].ToString());
                    this.datePickerStart.SelectedDate = DateTime.Parse(dr["BEGINDATE"].ToString());
                }
            }
        }

        /// <summary>
        /// The value is matched against the ID column. When SEX or TYPE is empty, the default first
        /// item stays selected.
        /// </summary>
        private void ShowPatientInfo(string id, DateTime dt)
        {
            List<string> mListType = new List<string>(){ "adult","child"};
            this.comBoxOldType.ItemsSource = mListType;
            this.comBoxOldType.SelectedIndex = 0;
            List<string> mListSex = new List<string>() { "male", "female" };
            this.comBoxSex.ItemsSource = mListSex;
            this.comBoxSex.SelectedIndex = 0;
            // dt is formatted once by GetTimeString and used as both bounds, so a matching record
            // must start no later than dt and end no earlier than dt.
            string tmpStr = App.DbOper.GetTimeString(dt);
            string sql = string.Format("select * from  PATIENTINFO where ID='{0}' and BEGINDATE<={1} and  ENDDATE>={1}", EscapeSql(id), tmpStr);
            DataTable table = App.DbOper.LoadTable(sql);
            if (table != null)
            {
                if (table.Rows.Count > 0)
                {
                    DataRow dr = table.Rows[0];
                    textBoxName.Text = dr["NAME"].ToString();
                    textBoxID.Text = dr["ID"].ToString();
                    if (!string.IsNullOrEmpty(dr["SEX"].ToString()))
                    {
                        this.comBoxSex.SelectedValue = dr["SEX"].ToString();
                    }
                    if (!string.IsNullOrEmpty(dr["TYPE"].ToString()))
                    {
                        this.comBoxOldType.SelectedValue = dr["TYPE"].ToString();
                    }
                    textBoxAge.Text = dr["Age"].ToString();
                    textBoxWeight.Text = dr["WEIGHT"].ToString();
                    textBoxHight.Text = dr["HIGHT"].ToString();
                    textBoxRoom.Text =dr["ROOMNUM"].ToString();
                    this.datePickerEnd.SelectedDate = DateTime.Parse(dr["ENDDATE"].ToString());
                    this.datePickerStart.SelectedDate = DateTime.Parse(dr["BEGINDATE"].ToString());
                }
            }
        }

        /// <summary>
        /// Alter asks for OK before updating and closes only then, so Cancel leaves the form open
        /// for corrections. Add inserts at once and keeps the window open, and Query updates at
        /// once.
        /// </summary>
        private void btnSet_Click(object sender, RoutedEventArgs e)
        {
            switch (OperType)
            {
                case PatientInfoOperation.Alter:
                    btnSet.Content = "Update";
                    //判定是否需要修改病人信息！                  
                    if (MessageBoxResult.OK == MessageBox.Show("if need to add one, please click ‘confirm’, if need to recorrect,please click ‘cancel’, then reset the corresponding information.", "添加信息提示", MessageBoxButton.OKCancel, MessageBoxImage.Information))
                    {
                        this.UpdatePatientInfoIntoTable();
                        Close();

                        //修改病人信息
                        if (this.OperType != PatientInfoOperation.Query && Parent != null)
                        {
                            Parent.Refresh();
                        }
                    }
                    break;
                case PatientInfoOperation.Add:
                    //增加病人信息
                    AddPatientInfoIntoTable();
                    break;
                case PatientInfoOperation.Query:
                    btnSet.Content = "Update";
                    //修改病人信息
                    UpdatePatientInfoIntoTable();
                    break;


                default:
                    break;
            }

        }

        /// <summary>
        /// Closes without refreshing Parent.
        /// </summary>
        private void btnCannel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void comboBoxStartTime_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The item text is the "yyyy-MM-dd" string added on load. The stay of PName that
            // begins on it is shown through the ID it has.
            DateTime time = DateTime.Parse(comboBoxStartTime.SelectedValue.ToString());
            // The range runs from midnight of the chosen day up to, but not including, the next
            // midnight, so it catches a start stored at any time that day. For an item D, the
            // bounds are D 00:00 and D+1 00:00. Only the first matching ID is shown, and the form
            // stays as it was when none match.
            DataTable ids = App.DbOper.LoadTable("select ID from PATIENTINFO where NAME=@name and BEGINDATE>=@begin and BEGINDATE<@end",
                new[] { App.DbOper.CreateParameter("@name", PName), App.DbOper.CreateParameter("@begin", time), App.DbOper.CreateParameter("@end", time.AddDays(1)) });
            if (ids != null && ids.Rows.Count > 0)
                ShowPatientInfo(ids.Rows[0]["ID"].ToString(), time);
        }

    }
}
