/*
 * Lets the user pick a patient ID from a list supplied by the caller, shows the patient record
 * that covers the query day for that ID, and either inserts a new PATIENTINFO record or updates
 * the existing one. Window_Loaded fills the sex, type and ID combos. Picking an ID reloads the
 * form and shows the add button only when no record covers the day. Insert and update both read
 * the same controls and build their SQL through App.DbOper, with EscapeSql doubling single quotes
 * in text values. Each reports its outcome in a message box and shows any exception as a failure.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Data;
using System.Globalization;
namespace DataASPSytem
{
    /// <summary>
    /// WindowAddPatientInfo.xaml 的交互逻辑
    /// </summary>
    public partial class WindowAddPatientInfo : Window
    {
        public int PID = 0;
        public PatientInfoOperation OperType = PatientInfoOperation.Query;
        public string PName = string.Empty;
        /// <summary>
        /// Held as a "yyyy-MM-dd" string of today's date. Window_Loaded and
        /// comBoxID_SelectionChanged parse it with DateTime.Parse and append " 00:00:00" and "
        /// 23:59:59" to it, so a caller that replaces it must keep a date-only form that
        /// DateTime.Parse accepts.
        /// </summary>
        public string QueryDateTime = DateTime.Now.ToString("yyyy-MM-dd");
        List<DateTime> DateTimeList = new List<System.DateTime>();
        /// <summary>
        /// The caller fills this before the window loads, and Window_Loaded copies each entry, in
        /// order, into comBoxID.
        /// </summary>
        public List<String> IDS = new List<string>();
        public Main Parent;
        public WindowAddPatientInfo()
        {
            InitializeComponent();         
        }

        /// <summary>
        /// Doubles every single quote, so it's becomes it''s and stays one SQL string literal; null
        /// passes through as null.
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
            // Both pickers start on the query day, so a new record spans just that day unless the
            // user changes them.
            datePickerStart.SelectedDate = DateTime.Parse(this.QueryDateTime);
            datePickerEnd.SelectedDate = DateTime.Parse(this.QueryDateTime);
            List<string> mListType = new List<string>(){ "adult","child"};
            List<string> mListSex = new List<string>() { "male", "female" };
            comBoxSex.ItemsSource = mListSex;
            comBoxSex.SelectedIndex = 0;
            comBoxType.ItemsSource = mListType;
            comBoxType.SelectedIndex =0;
            // The day's bounds are the query date joined with 00:00:00 and 23:59:59, each turned
            // into a database literal by GetTimeString.
            string sql = string.Format("select  a.ID as ID  from PATIENTDATA a where  a.DATETIME>={0} and a.DATETIME<={1}  group by a.ID order by a.ID ", App.DbOper.GetTimeString(DateTime.Parse(QueryDateTime + " 00:00:00")), App.DbOper.GetTimeString(DateTime.Parse(QueryDateTime + " 23:59:59")));
            App.DbOper.LoadTable(sql);
            // Clearing first keeps IDs from an earlier load out of the list.
            this.comBoxID.Items.Clear();
            foreach (string str in this.IDS )
            {
                this.comBoxID.Items.Add(str);
            }          
            // Selecting the first ID raises SelectionChanged on comBoxID, which fills the form for
            // that ID.
            this.comBoxID.SelectedIndex = 0;
        }
        /// <summary>
        /// The checks run in order: first a non-empty name, then an end date not before the start
        /// date. Either failure shows a message and writes nothing. The ID is the selected combo
        /// value with trailing spaces trimmed. Any exception ends in the failure message instead,
        /// for example a picker with no date, where SelectedDate.Value throws, or no selected ID.
        /// </summary>
        private void AddPatientInfoIntoTable() //增加
        {
            try
            {
                string tmpid = "UNNAME";
                int tmpage = 0;
                float tmphight = 0, tmpweight = 0;
                if (string.IsNullOrEmpty(this.textBoxNP.Text))
                {
                    MessageBox.Show( "Please input the new user’s name!", "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }
                DateTime startDate = this.datePickerStart.SelectedDate.Value;
                if ( this.datePickerEnd.SelectedDate.Value < this.datePickerStart.SelectedDate.Value)
                {
                    MessageBox.Show( "End Date must be earlier than or equal to Start Date.!", "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }
               
                string tmpstartDate = App.DbOper.GetTimeString(startDate);
                string tmpendDate = App.DbOper.GetTimeString(this.datePickerEnd.SelectedDate.Value);
                tmpid = this.comBoxID.SelectedValue.ToString().TrimEnd();
                   
                
                // Each TryParse leaves 0 when the text is empty or not a number, so "abc" in the
                // age box stores Age 0. Parsing uses the current culture, and the invariant format
                // below writes the value back with a point: in a culture with a decimal comma,
                // "1,75" becomes 1.75 in the SQL.
                int .TryParse(this.textBoxAge.Text, out tmpage);
                float.TryParse(this.textBoxHight.Text, out tmphight);
                float.TryParse(this.textBoxWeight.Text, out tmpweight);
                if (!string.IsNullOrEmpty(this.textBoxNP.Text))
                {
                    // ID, type, sex, name and room are written as quoted text. Age, height and
                    // weight go in unquoted, with a decimal point whatever the culture. The two
                    // dates go in exactly as GetTimeString formats them.
                    string sql = string.Format(CultureInfo.InvariantCulture, "insert into PATIENTINFO(NAME,ID,TYPE,SEX,Age,HIGHT,WEIGHT,ROOMNUM,BEGINDATE,ENDDATE) Values('{0}','{1}','{2}','{3}',{4},{5},{6},'{7}',{8},{9})"
                    , EscapeSql(this.textBoxNP.Text), EscapeSql(tmpid), EscapeSql(this.comBoxType.SelectedValue.ToString()), EscapeSql(this.comBoxSex.SelectedValue.ToString()), tmpage, tmphight, tmpweight, EscapeSql(this.textBoxRoom.Text), tmpstartDate, tmpendDate);
                    App.DbOper.ExecuteNoQuery(sql);
                    MessageBox.Show("Adding patient’s info completes.", "Error", MessageBoxButton.OK, MessageBoxImage.Information);
                }
                else
                {
                    MessageBox.Show("Please input patient’s name then, click Adding Button.", "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
            catch
            {
                MessageBox.Show("Adding patient’s info fails.", "Info.", MessageBoxButton.OK, MessageBoxImage.Error);               
            }
        }

        /// <summary>
        /// Updates the record whose ID equals the selected ID and whose BEGINDATE equals the start
        /// picker's date as GetTimeString formats it. BEGINDATE itself is never changed, so moving
        /// the start picker away from the stored start makes the update match no row. NAME, TYPE,
        /// SEX, age, height, weight, room and ENDDATE take the form values.
        /// </summary>
        private void UpdatePatientInfoIntoTable()//修改
        {
            try
            {
                int tmpid = 0;
                int tmpage = 0;
                float tmphight = 0, tmpweight = 0;
                DateTime startDate = this.datePickerStart.SelectedDate.Value;
                if (this.datePickerEnd.SelectedDate.Value < this.datePickerStart.SelectedDate.Value)
                {
                    MessageBox.Show("End Date must be earlier than or equal to Start Date.!", "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }
                string tmpstartDate = App.DbOper.GetTimeString(startDate);           
                string tmpendDate = App.DbOper.GetTimeString(this.datePickerEnd.SelectedDate.Value);
                // The ID is parsed as an integer and written unquoted, so "007" becomes 7. Text
                // that is not a whole number leaves 0, and the update then targets ID 0.
                int .TryParse(this.comBoxID.SelectedValue.ToString(), out tmpid);
                int .TryParse(this.textBoxAge.Text, out tmpage);
                float.TryParse(this.textBoxHight.Text, out tmphight);
                float.TryParse(this.textBoxWeight.Text, out tmpweight);
                if (!string.IsNullOrEmpty(this.textBoxNP.Text))
                {
                    string sql = string.Format(CultureInfo.InvariantCulture, "update PATIENTINFO set NAME='{0}',TYPE='{2}',SEX='{3}',Age={4},HIGHT={5},WEIGHT={6},ROOMNUM='{7}',ENDDATE={9}  where (ID={1} and BEGINDATE={8}) "
                   , EscapeSql(this.textBoxNP.Text), tmpid, EscapeSql(this.comBoxType.SelectedValue.ToString()), EscapeSql(this.comBoxSex.SelectedValue.ToString()), tmpage, tmphight, tmpweight, EscapeSql(this.textBoxRoom.Text), tmpstartDate, tmpendDate);
                    App.DbOper.ExecuteNoQuery(sql);
                    MessageBox.Show("Update patient’s info completes.", "Inof.", MessageBoxButton.OK, MessageBoxImage.Information);//病人信息修改成功
                }
                else
                {
                    MessageBox.Show("Please input patient’s name", "Error.", MessageBoxButton.OK, MessageBoxImage.Error);//请输入病人名，再点击修改！
                }
            }
            catch
            {
                MessageBox.Show("Update patient’s info fails.", "Error.", MessageBoxButton.OK, MessageBoxImage.Error);//病人信息修改失败
            }
        }

        /// <summary>
        /// Looks up the records for a numeric ID whose BEGINDATE to ENDDATE range includes dt. dt
        /// is formatted once and used for both bounds.
        /// </summary>
        private void ShowPatientInfo(int id, DateTime dt) //增加显示
        {
            string tmpStr = App.DbOper.GetTimeString(dt);
            string sql = string.Format("select * from  PATIENTINFO where ID={0} and BEGINDATE<={1} and  ENDDATE>={1}", id, tmpStr);
            DataTable table = App.DbOper.LoadTable(sql);
            if (table != null)
            {
                if (table.Rows.Count > 0)
                {
                    
                }
            }
        }

        /// <summary>
        /// The same range lookup, keyed on the patient name, which is escaped and written as quoted
        /// text.
        /// </summary>
        private void ShowPatientInfo(string name, DateTime dt)//增加 显示
        {
            string tmpStr = App.DbOper.GetTimeString(dt);

            string sql = string.Format("select * from  PATIENTINFO where NAME='{0}' and BEGINDATE<={1} and  ENDDATE>={1}", EscapeSql(name), tmpStr);
            DataTable table = App.DbOper.LoadTable(sql);
            if (table != null)
            {
                if (table.Rows.Count > 0)
                {
                   
                }
            }
        }


        #region Controls事件
        //修改
        private void btnSet_Click(object sender, RoutedEventArgs e)
        {
            // The update runs directly, with no confirmation step, unlike adding.
            this.UpdatePatientInfoIntoTable();
        }
        //取消
        private void btnCannel_Click(object sender, RoutedEventArgs e)
        {
    
            // The window closes before the owner refreshes, and the refresh is reached only
            // through casting Owner to Main, so the owner is expected to be a Main window.
            this.Close();
            if (this.Owner != null)
            {
                (this.Owner as Main).Refresh();
            }

        }

        private void comboBoxStartTime_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The selected item text must be a date that DateTime.Parse accepts. The lookup is
            // then by PName, not by ID.
            DateTime time = DateTime.Parse(comboBoxStartTime.SelectedValue.ToString());
            ShowPatientInfo(PName, time);
        }

        private void comBoxID_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                string tmpid = this.comBoxID.SelectedValue.ToString(); //判定当前录入的ID是否为已经retrieve的ID
                // Finds a record for this ID that covers the query day: it starts no later than
                // 23:59:59 and ends no earlier than 00:00:00.
                string sql = string.Format("select  *   from PATIENTINFO a where  a.BEGINDATE<={2} and  a.ENDDATE >={0}  and a.ID='{1}' ", App.DbOper.GetTimeString(DateTime.Parse(QueryDateTime + " 00:00:00")), EscapeSql(tmpid), App.DbOper.GetTimeString(DateTime.Parse(QueryDateTime + " 23:59:59")));
                DataTable tmptable = App.DbOper.LoadTable(sql);
                // Any exception here, including a failed query, is reported and leaves the form as
                // it was.
                this.DateTimeList.Clear();
                // Only the first row is used when several records cover the day. When a record is
                // found, the form is filled and the add button hidden, so only updating is
                // offered. When none is found, the text boxes are emptied and the add button
                // shown, so a record can be created for this ID.
                if (tmptable.Rows.Count > 0)
                {
                    textBoxNP.Text = tmptable.Rows[0]["NAME"].ToString();
                    textBoxAge.Text = tmptable.Rows[0]["Age"].ToString();
                    // SelectedValue picks the list item equal to the stored text, such as
                    // "female". A stored value not in the list leaves no item selected.
                    comBoxSex.SelectedValue = tmptable.Rows[0]["SEX"].ToString();
                    textBoxHight.Text = tmptable.Rows[0]["HIGHT"].ToString();
                    textBoxRoom.Text = tmptable.Rows[0]["ROOMNUM"].ToString();
                    textBoxWeight.Text = tmptable.Rows[0]["WEIGHT"].ToString();
                    // .Date drops the time part, so the picker holds midnight of the stored day,
                    // which is the value the update later compares with BEGINDATE.
                    datePickerStart.SelectedDate = DateTime.Parse(tmptable.Rows[0]["BEGINDATE"].ToString()).Date;
                    datePickerEnd.SelectedDate = DateTime.Parse(tmptable.Rows[0]["ENDDATE"].ToString()).Date;
                    this.btnAdd.Visibility = Visibility.Hidden;
                }
                else
                {
                    this.btnAdd.Visibility = Visibility.Visible;
                    this.comBoxID.SelectedValue = tmpid;
                    textBoxNP.Text = string.Empty;
                    textBoxAge.Text = string.Empty;
                    textBoxAge.Text = string.Empty;
                    textBoxHight.Text = string.Empty;
                    textBoxRoom.Text = string.Empty;
                    textBoxWeight.Text = string.Empty;
                }
            }
            catch (Exception)
            {
                MessageBox.Show("Reading patient’s info fails.", "Error", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Nothing is written unless the user answers Yes.
        /// </summary>
        private void btnAdd_Click(object sender, RoutedEventArgs e)
        {
            //增加病人信息
            if (MessageBoxResult.Yes == MessageBox.Show(" During the time set Test Start Date and End Test Date, the same ID should match the same patient, if to confirm, please click ’Yes’, if to correct, to click ‘No’.", "Confirm", MessageBoxButton.YesNo, MessageBoxImage.Information))
            {
                this.AddPatientInfoIntoTable();

            }
        }
        #endregion
    }
}
