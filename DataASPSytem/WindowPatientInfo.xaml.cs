/*
 * Shows, adds or edits a patient's PATIENTINFO stay in one WPF form, and OperType chooses the
 * mode. Window_Loaded sets which controls are visible for that mode. In Alter mode it fills the
 * form from PID's stay that covers QueryDateTime. In Query mode it lists PName's distinct begin
 * dates, and picking one reloads the form through comboBoxStartTime_SelectionChanged. btnSet_Click
 * sends the form either to an insert or to an update of PATIENTINFO and its ID-linked tables, all
 * through App.DbOper. Quoted text values go through EscapeSql, and Parent is refreshed after a
 * successful update when it is set.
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
      /// Owning main window whose Refresh runs after an update; it may stay null, and both refresh
      /// calls check for that first.
      /// </summary>
      public Main Parent;
      /// <summary>
      /// Chooses the mode; Window_Loaded and btnSet_Click both switch on it, so it has to be set
      /// before the window is shown.
      /// </summary>
      public PatientInfoOperation OperType=PatientInfoOperation.Query;
      /// <summary>
      /// Key of the PATIENTINFO row loaded in Alter and Query modes, compared as text with the ID
      /// column.
      /// </summary>
      public string PID=string.Empty;
      /// <summary>
      /// Name whose distinct begin dates fill comboBoxStartTime in Query mode; it must match NAME
      /// exactly.
      /// </summary>
      public string PName = string.Empty;
      /// <summary>
      /// Date the loaded stay has to cover; it defaults to the moment this window object was
      /// constructed.
      /// </summary>
      public DateTime QueryDateTime=DateTime.Now;
        public WindowPatientInfo()
        {
            InitializeComponent();
           
        }
       
       /// <summary>
       /// Doubles each single quote so text can sit inside a '...' SQL literal, e.g. it's becomes
       /// it''s; null stays null, which string.Format writes as an empty string.
       /// </summary>
       static string EscapeSql(string value)
       {
           return value == null ? null : value.Replace("'", "''");
       }

         #region 事件处理
       private void Grid_Initialized(object sender, EventArgs e)
       {

       }
       private void Window_Loaded(object sender, RoutedEventArgs e)
       {
     
           switch (this.OperType)
           {
               // Edit mode hides the begin-date chooser and fills the form from PID's stay that
               // covers QueryDateTime.
               case PatientInfoOperation.Alter:
                   this.labelPtime.Visibility = Visibility.Hidden;
                   this.comboBoxStartTime.Visibility = Visibility.Hidden;
                   this.btnSet.Visibility = Visibility.Visible;
                   this.ShowPatientInfo(this.PID, this.QueryDateTime);
                   // Locking the ID box keeps the key used by UpdatePatientInfoIntoTable equal to
                   // the ID of the row that was loaded.
                   this.textBoxID.IsEnabled = false;
                   this.btnSet.Content="Update";
                   this.textBlockInfo.Visibility = Visibility.Hidden;
                                   break;
               // Add mode reads nothing from the database, so no field is filled by code before
               // the user types.
               case PatientInfoOperation.Add:
                   this.labelPtime.Visibility = Visibility.Hidden;
                   this.comboBoxStartTime.Visibility = Visibility.Hidden;
                   this.btnSet.Visibility = Visibility.Visible;
                   this.btnSet.Content = "添加";
                   break;
               case PatientInfoOperation.Query:
                   this.labelPtime.Content = "开始日期:";
                   this.labelPtime.Visibility = Visibility.Visible;
                   this.comboBoxStartTime.Visibility = Visibility.Visible;
                   // Grouping by BEGINDATE yields one row per distinct begin date of this exact
                   // name.
                   string cmmd=string.Format("select BEGINDATE from  PATIENTINFO where NAME='{0}'  group by BEGINDATE",EscapeSql(PName));
                   DataTable tempTable = App.DbOper.LoadTable(cmmd);
                   if (tempTable != null && tempTable.Rows.Count > 0)
                   {
                       for (int i = 0; i < tempTable.Rows.Count; i++)
                       {
                         // Each begin date is shown as yyyy-MM-dd text with its time dropped;
                         // comboBoxStartTime_SelectionChanged parses that text back into a
                         // midnight DateTime.
                         comboBoxStartTime.Items.Add(DateTime.Parse(tempTable.Rows[i]["BEGINDATE"].ToString()).ToString("yyyy-MM-dd"));
                       }
                   }
                   // When the list has entries, selecting the first one fires
                   // comboBoxStartTime_SelectionChanged, which fills the form before the
                   // ShowPatientInfo call below.
                   comboBoxStartTime.SelectedIndex = 0;
                   
                   // If PID has a row covering QueryDateTime, its values replace what the
                   // selection filled; otherwise the text fields and dates keep them.
                   this.ShowPatientInfo(this.PID, this.QueryDateTime);
                    // With btnSet hidden, this mode only displays data.
                    this.btnSet.Visibility = Visibility.Hidden;
                    this.textBlockInfo.Text = "Please select the date and patient";
                    this.textBlockInfo.Visibility = Visibility.Visible;
                   break;
               default:
                   break;
           }
           
       }
       /// <summary>
       /// 添加病人信息到表格
       /// </summary>
       void AddPatientInfoIntoTable()
       {
           try
           {
               
            
               string tempID = string.Empty;
               int age = 0;
               float tempHight = 0f, tempWeight = 0f;

               // SelectedDate.Value throws when a picker has no date, and the catch then reports a
               // failed add with nothing inserted.
               DateTime dTTime = datePickerStart.SelectedDate.Value;
               // Both times go into the insert unquoted, so the string GetTimeString returns is
               // used as a complete SQL literal on its own.
               string tempStartTime = App.DbOper.GetTimeString(dTTime);
               string tempendTime = App.DbOper.GetTimeString(datePickerEnd.SelectedDate.Value);
               tempID =textBoxID.Text;
                    
               // TryParse leaves 0 when the text isn't a number, so an empty or invalid age,
               // height or weight is stored as 0 instead of being rejected.
               int.TryParse(textBoxAge.Text, out age);
               
               float.TryParse(textBoxHight.Text, out tempHight);
               float.TryParse(textBoxWeight.Text,out tempWeight);
               // Text values are quoted and escaped while numbers are written bare;
               // SelectedValue.ToString throws on a combo with no selection, which also ends in
               // the catch.
               string str2 = string.Format("insert into PATIENTINFO(NAME,ID,TYPE,SEX,Age,HIGHT,WEIGHT,ROOMNUM,BEGINDATE,ENDDATE) Values('{0}','{1}','{2}','{3}',{4},{5},{6},'{7}',{8},{9})"
                   , EscapeSql(textBoxName.Text),  EscapeSql(tempID), EscapeSql(comBoxOldType.SelectedValue.ToString()), EscapeSql(comBoxSex.SelectedValue.ToString()),age,tempHight,tempWeight, EscapeSql(textBoxRoom.Text), tempStartTime, tempendTime);
                   App.DbOper.ExecuteNoQuery(str2);
             
               // The window stays open after a successful add, and Parent isn't refreshed on this
               // path.
               MessageBox.Show("添加病人信息成功", "信息提示", MessageBoxButton.OK, MessageBoxImage.Information);
           }
           catch
           {
               MessageBox.Show("添加病人信息失败", "信息提示", MessageBoxButton.OK, MessageBoxImage.Error);
           }

       }
        /// <summary>
       /// 更新表格数据
       /// </summary>
       void UpdatePatientInfoIntoTable()
       {
           try
           {

               string tempID = string.Empty;
               int age = 0;
               float tempHight = 0f, tempWeight = 0f;
               // TrimEnd trims trailing white space, so "12 " becomes "12" before it is used as the
               // where key.
               tempID = textBoxID.Text.TrimEnd();
            
               // As in the add path, unparsable numbers become 0 and overwrite the stored values.
               int.TryParse(textBoxAge.Text, out age);

               float.TryParse(textBoxHight.Text, out tempHight);
               float.TryParse(textBoxWeight.Text, out tempWeight);
                   // Only the columns listed here change, and every PATIENTINFO row with the old
                   // ID is updated; the ID stays the one in the ID box, and BEGINDATE and ENDDATE
                   // keep their stored values.
                   string str2 = string.Format("update PATIENTINFO set ID='{1}',TYPE='{2}',SEX='{3}',Age={4},HIGHT={5},WEIGHT={6},ROOMNUM='{7}', NAME ='{0}' where (ID='{1}')"
                       , EscapeSql(textBoxName.Text), EscapeSql(tempID), EscapeSql(comBoxOldType.SelectedValue.ToString()), EscapeSql(comBoxSex.SelectedValue.ToString()), age, tempHight, tempWeight, EscapeSql(textBoxRoom.Text));

                   App.DbOper.ExecuteNoQuery(str2);
                   // Each statement runs on its own, so if a later one throws, the earlier updates
                   // stay applied and the catch shows the failure message. The samples and the
                   // machine keep the ID in the ID box, as the patient info does.
                   str2 = string.Format("update PATIENTDATA set ID='{0}' where ID='{1}'", EscapeSql(tempID), EscapeSql(tempID));
                   App.DbOper.ExecuteNoQuery(str2);
                   str2 = string.Format("update PATIENTMACHINE set ID='{0}' where ID='{1}'", EscapeSql(tempID), EscapeSql(tempID));
                   App.DbOper.ExecuteNoQuery(str2);
                   
                 
                   MessageBox.Show("Update patient's info completed", "Info", MessageBoxButton.OK, MessageBoxImage.Information);
                   // Reached only when all three statements ran without throwing.
                   if (this.Parent != null)
                       this.Parent.Refresh();
               
           }
           catch
           {
               MessageBox.Show("Update patient's info failed.", " Error", MessageBoxButton.OK, MessageBoxImage.Error);
           }

       }
       /// <summary>
       /// 显示病人信息
       /// </summary>
       void ShowPatientInfo(int id, DateTime dt)
       {
           string selectTime = App.DbOper.GetTimeString(dt);
           // The int is written straight into the quoted literal, since digits and a sign need no
           // escaping. Unlike the string overload, this one queries before resetting the combos
           // and assigns SEX and TYPE even when they are empty.
           string str = string.Format("select * from  PATIENTINFO where ID='{0}' and BEGINDATE<={1} and  ENDDATE>={1}",id,selectTime );
           DataTable tempTable = App.DbOper.LoadTable(str);
           List<string> tempOType = new List<string>()
           {
               "adult",
               "child"
           };
           this.comBoxOldType.ItemsSource = tempOType;
           comBoxOldType.SelectedIndex = 0;
           List<string> tempSex = new List<string>()
           {
               "male",
               "female"
           };
           this.comBoxSex.ItemsSource = tempSex;
           comBoxSex.SelectedIndex = 0;
           if (tempTable != null && tempTable.Rows.Count > 0)
           {
               DataRow tempRow = tempTable.Rows[0];
               textBoxName.Text = tempRow["NAME"].ToString();
               textBoxID.Text = tempRow["ID"].ToString();
               comBoxSex.SelectedValue = tempRow["SEX"].ToString();
               comBoxOldType.SelectedValue = tempRow["TYPE"].ToString();
               textBoxAge.Text = tempRow["Age"].ToString();
               textBoxWeight.Text = tempRow["WEIGHT"].ToString();
               textBoxHight.Text = tempRow["HIGHT"].ToString();
               textBoxRoom.Text = tempRow["ROOMNUM"].ToString();
               datePickerEnd.SelectedDate = DateTime.Parse(tempRow["ENDDATE"].ToString());
               datePickerStart.SelectedDate = DateTime.Parse(tempRow["BEGINDATE"].ToString());
           }
       }
        /// <summary>
        /// Fills the form from the first PATIENTINFO row whose ID equals the argument and whose
        /// stay covers the date.
        /// </summary>
        void ShowPatientInfo(string id, DateTime dt)
       {
           // The combos are reset to their first items before the lookup, so adult and male stay
           // selected when no row matches or the row's TYPE or SEX is empty.
           List<string> tempOType = new List<string>()
           {
               "adult",
               "child"
           };
           this.comBoxOldType.ItemsSource = tempOType;
           comBoxOldType.SelectedIndex = 0;
           List<string> tempSex = new List<string>()
           {
               "male",
               "female"
           };
           this.comBoxSex.ItemsSource = tempSex;
           comBoxSex.SelectedIndex = 0;
           string selectTime = App.DbOper.GetTimeString(dt);
           // A row matches when its stay spans the date: with BEGINDATE on day 5 and ENDDATE on
           // day 20, a date on day 10 passes both comparisons.
           string str = string.Format("select * from  PATIENTINFO where ID='{0}' and BEGINDATE<={1} and  ENDDATE>={1}",EscapeSql(id), selectTime);
           DataTable tempTable = App.DbOper.LoadTable(str);
           if (tempTable != null && tempTable.Rows.Count > 0)
           {
               // When several stays match, only the first returned row fills the form; with none,
               // the text fields and dates keep their earlier values.
               DataRow tempRow = tempTable.Rows[0];
               textBoxName.Text = tempRow["NAME"].ToString();
               textBoxID.Text = tempRow["ID"].ToString();
               if (!string.IsNullOrEmpty(tempRow["SEX"].ToString()))
               {
                   comBoxSex.SelectedValue = tempRow["SEX"].ToString();

               }
               if (!string.IsNullOrEmpty(tempRow["TYPE"].ToString()))
               {
                   comBoxOldType.SelectedValue = tempRow["TYPE"].ToString();
               }
               textBoxAge.Text = tempRow["Age"].ToString();
               textBoxWeight.Text = tempRow["WEIGHT"].ToString();
               textBoxHight.Text = tempRow["HIGHT"].ToString();
               textBoxRoom.Text = tempRow["ROOMNUM"].ToString();
               // An empty date column gives an empty string, which DateTime.Parse rejects with a
               // FormatException that this method doesn't catch.
               datePickerEnd.SelectedDate = DateTime.Parse(tempRow["ENDDATE"].ToString());
               datePickerStart.SelectedDate = DateTime.Parse(tempRow["BEGINDATE"].ToString());
           }
       }
       
       private void btnSet_Click(object sender, RoutedEventArgs e)
       {
           switch (this.OperType)
           {
               // OK runs the update and closes the window; Cancel leaves it open so the fields can
               // be corrected and submitted again.
               case PatientInfoOperation.Alter:
                   btnSet.Content = "Update";
                   if (MessageBoxResult.OK == MessageBox.Show("if need to add one, please click ‘confirm’, if need to recorrect,please click ‘cancel’, then reset the corresponding information.", "添加信息提示", MessageBoxButton.OKCancel, MessageBoxImage.Information))
                   {
                       this.UpdatePatientInfoIntoTable();
                       this.Close();
                       // OperType is Alter in this branch, so the test reduces to Parent being
                       // set, and this refresh runs even when the update showed its failure
                       // message.
                       if (OperType != PatientInfoOperation.Query && Parent != null)
                       {
                           this.Parent.Refresh();
                       }
                   }
                   break;
               case PatientInfoOperation.Add:
                       // The window stays open after the insert, so another patient can be entered
                       // without reopening it.
                       AddPatientInfoIntoTable();
               break;
               // Updates using whatever ID the form currently shows.
               case PatientInfoOperation.Query:
               btnSet.Content = "Update";
               this.UpdatePatientInfoIntoTable();
               break;
               default:
                   break;
           }
          

       }
       private void btnCannel_Click(object sender, RoutedEventArgs e)
       {
           this.Close();
       }
        #endregion

       /// <summary>
       /// Also runs when Window_Loaded sets SelectedIndex, not only when the user picks a date.
       /// Shows the stay of PName that begins on the picked date, through the ID it has.
       /// </summary>
       private void comboBoxStartTime_SelectionChanged(object sender, SelectionChangedEventArgs e)
       {
           // Parses the yyyy-MM-dd entry back to midnight; the @begin and @end bounds then take
           // any BEGINDATE on that day, e.g. a begin at 14:30 is at or after midnight and before
           // the next midnight.
           DateTime selectTime = DateTime.Parse(comboBoxStartTime.SelectedValue.ToString());
           DataTable ids = App.DbOper.LoadTable("select ID from PATIENTINFO where NAME=@name and BEGINDATE>=@begin and BEGINDATE<@end",
               new[] { App.DbOper.CreateParameter("@name", PName), App.DbOper.CreateParameter("@begin", selectTime), App.DbOper.CreateParameter("@end", selectTime.AddDays(1)) });
           if (ids != null && ids.Rows.Count > 0)
               this.ShowPatientInfo(ids.Rows[0]["ID"].ToString(), selectTime);
       }
    }
}
