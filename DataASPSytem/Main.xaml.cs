/*
 * Shows stored monitor samples one patient-day at a time. A tree built from PATIENTDATA lists
 * patients and their days; picking one, or arriving through LocationName and LocationDate, runs
 * LoadDay. LoadDay fills datatableOrg, then builds in order the trend charts, the paged table, the
 * histograms and the statistics. Trend pages come from trendRows, a thinned copy of the day, and
 * table pages come from datatable, resampled at ntimeslot and rendered by Binding. EtCO2 is stored
 * in percent and converted to mmHg or kPa with mmgh. Many handlers raise one another by setting
 * SelectedIndex, so the order of those assignments decides what is redrawn.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.IO.Ports;
using System.Linq;
using System.Management;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using System.Runtime.Remoting;
using System.Security.Permissions;
using System.Windows.Input;
using CALDERIA.Trend.Data;
using CALDERIA.Trend.Device;
using Infragistics.Windows.Chart;
using Infragistics.Windows.Ribbon;
using Spire.Xls;

namespace DataASPSytem
{
    /// <summary>
    /// Main.xaml 的交互逻辑
    /// </summary>
    public partial class Main
    {
        #region 控件与状态
        private Grid grid;
        private XamRibbon xamRibbon1;
        private ButtonTool Btn_Clear_Data;
        private TreeView treeViewDateName;
        private TabControl tabControl1, tabControl2;
        private TabItem tabItem1, tabItem2;
        private Expander expander2;
        private GridSplitter gridSplitter;
        private TextBlock textBlockHospitalName;
        private DataGrid dataGrid1, dataGrid2;
        /// <summary>
        /// set, srr, ssp and spr carry the current trend page's lists; set2, srr2, ssp2 and spr2
        /// carry the histogram bands built by ShowHistograms.
        /// </summary>
        private Series set, srr, ssp, spr, set2, srr2, ssp2, spr2;
        private XamChart etco2, rr, spo2, pr, etco22, rr2, spo22, pr2, rChart2, sChart2, pChart2, eChart2;
        private ComboBox comboBoxhc, comboBoxTrendPageNum, ecb, scb, rcb, pcb, ecbdw, comboBox1, comboBoxPageNum, comboBox2, comboBox3;
        private TextBox rrRangeMaxValue, etco2RangeMaxValue, spo2RangeMaxValue, prRangeMaxValue;
        private TextBox etco2RangeMinValue, spo2RangeMinValue, rrRangeMinValue, prRangeMinValue, qs, jl, yw;
        private Button button1, button2, button3, button4, exportCurrentPageOfData, exportAllData;
        private Label label1, label2, label3, label4, label5, label6, label7, label8, label9, label10, label11, label12, label13;
        private Label label14, label15, label16, label17, label18, label19, label20, label21, label22, label23, label24, label25;
        private Label label26, label27, label28, label29, label30, label33, label34, label35, label36, label37, label38, label41;
        private Label label42, label43, label44, label45, label46, label47, label48, label50, label51;
        private Label bottomRightTitle, bottomLeftTitle, bottomRightUnit, elabels, elabele, edw, rdw, sdw, edw2, labelss, labelee, pedw, prdw;
        private Label histogramBottomRightTitle, histogramBottomLeftTitle, histogramBottomRightUnit;
        private Label labelNameValue, labelAgeValue, labelSexValue, labelHightValue, labelWeightValue, labelRoomValue, labelNumValue, labelStartTime, labelEndTime;

        /// <summary>Atmospheric pressure in mmHg, for EtCO2 in % to mmHg and kPa.</summary>
        private double mmgh = 760;
        /// <summary>Rows a table page, points a trend page, seconds between the monitor's samples.</summary>
        private const int LineCount = 25;
        private const int TrendPageSize = 300;
        private const int nInitTimeSlot = 12;
        /// <summary>
        /// Table interval in seconds, taken from comboBox1. It starts equal to the base interval,
        /// so the first InitDataSet copies every row unchanged.
        /// </summary>
        private int ntimeslot = nInitTimeSlot;
        /// <summary>
        /// nCurrent is the index in allDT of the first row on the table page, pageCount the number
        /// of table pages, nMaxCount the row count of datatable, and pageCurrent the 1-based page
        /// number that the Next and Previous buttons step.
        /// </summary>
        private int nMaxPage, nCurrent, pageCount, nMaxCount, pageCurrent;
        /// <summary>The loaded day's rows, those at the table's interval, its current page and all its rows.</summary>
        private DataTable datatableOrg, datatable, dt, allDT;
        /// <summary>
        /// Rows of datatableOrg kept by InitTrend at its row step; comboBoxTrendPageNum pages
        /// through this list TrendPageSize rows at a time.
        /// </summary>
        private List<DataRow> trendRows = new List<DataRow>();
        /// <summary>
        /// yselist holds a trend page's EtCO2 in %, and elist holds the same points in the chosen
        /// unit. melist is the one list that ChangeM and ChangeK append to, and templiste keeps the
        /// last list they returned.
        /// </summary>
        private List<Etco2> elist = new List<Etco2>(), yselist, melist = new List<Etco2>(), templiste;
        private List<RR> rlist;
        private List<Spo2> slist;
        private List<PR> plist;
        /// <summary>
        /// Statistics rows from ShowStatistics, bound to dataGrid1 and handed to the print window.
        /// </summary>
        private List<Member> members;
        /// <summary>
        /// Receives the Min./Max. column captions with the unit each time ecbdw changes.
        /// </summary>
        private ChangedValue _changedValue = new ChangedValue();
        private Workbook spireBook;
        private Worksheet spireSheet;
        /// <summary>
        /// Day text of the last LoadDay, as shown in the tree; the patient info and print windows
        /// use it.
        /// </summary>
        private string loadedDay;

        /// <summary>
        /// Set by QuertResultWindow: the patient's name and the day its stay begins, which the next
        /// Refresh loads; cleared once loaded.
        /// </summary>
        public string LocationDate;
        public string LocationName;

        public Main()
        {
            InitializeComponent();
        }
        #endregion

        #region 数据波形
        private void ecb_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // ecb picks the range as 8, 10 or 20 percent. For mmHg and kPa the same fraction of
            // mmgh is used, divided by 7.5 for kPa.
            if (ecb.SelectedIndex == 0)
            {
                // The inner branch follows ecbdw: index 0 is %, 1 is mmHg and 2 is kPa. An index
                // outside 0–2 in either box leaves the axis unchanged, but the charts are still
                // refreshed at the end.
                if (ecbdw.SelectedIndex == 0)
                {
                    etco2.Axes[0].AxisType = Infragistics.Windows.Chart.AxisType.Numeric;
                    etco2.Axes[0].AutoRange = false;
                    // In percent, the maximum is the picked range itself, with ticks of 1.
                    etco2.Axes[0].Maximum = 8;
                    etco2.Axes[0].Minimum = 0;
                    etco2.Axes[0].Unit = 1;
                }
                else if (ecbdw.SelectedIndex == 1)
                {
                    etco2.Axes[0].AxisType = Infragistics.Windows.Chart.AxisType.Numeric;
                    etco2.Axes[0].AutoRange = false;
                    // With mmgh at 760, the maximum is Ceiling(60.8) = 61, matching the "61" item,
                    // and the tick is 6.1.
                    etco2.Axes[0].Maximum = Math.Ceiling(mmgh*0.08);
                    etco2.Axes[0].Minimum = 0;
                    etco2.Axes[0].Unit = double.Parse((Math.Ceiling(mmgh * 0.08) / 10).ToString("0.0"));
                }
                else if (ecbdw.SelectedIndex == 2)
                {
                    etco2.Axes[0].AxisType = Infragistics.Windows.Chart.AxisType.Numeric;
                    etco2.Axes[0].AutoRange = false;
                    etco2.Axes[0].Maximum = Math.Ceiling(mmgh * 0.08 / 7.5);
                    etco2.Axes[0].Minimum = 0;
                    // Rounding to two decimals and then taking the ceiling gives a whole tick of
                    // at least 1 for any positive mmgh. With mmgh at 760, the maximum is
                    // Ceiling(8.107) = 9 and the tick is Ceiling(0.81) = 1.
                    etco2.Axes[0].Unit = Math.Ceiling(double.Parse((mmgh * 0.08 / 7.5 / 10).ToString("0.00")));
                }
            }
            else if (ecb.SelectedIndex == 1)
            {
                if (ecbdw.SelectedIndex == 0)
                {
                    etco2.Axes[0].AxisType = Infragistics.Windows.Chart.AxisType.Numeric;
                    etco2.Axes[0].AutoRange = false;
                    etco2.Axes[0].Maximum = 10;
                    etco2.Axes[0].Minimum = 0;
                    etco2.Axes[0].Unit = 1;
                }
                else if (ecbdw.SelectedIndex == 1)
                {
                    etco2.Axes[0].AxisType = Infragistics.Windows.Chart.AxisType.Numeric;
                    etco2.Axes[0].AutoRange = false;
                    // With mmgh at 760, the maximum is 76 and the tick is 7.6.
                    etco2.Axes[0].Maximum = Math.Ceiling(mmgh * 0.10);
                    etco2.Axes[0].Minimum = 0;
                    etco2.Axes[0].Unit = double.Parse((Math.Ceiling(mmgh * 0.10) / 10).ToString("0.0"));
                }
                else if (ecbdw.SelectedIndex == 2)
                {
                    etco2.Axes[0].AxisType = Infragistics.Windows.Chart.AxisType.Numeric;
                    etco2.Axes[0].AutoRange = false;
                    // With mmgh at 760, 760 × 0.10 / 7.5 = 10.13, so the axis tops at 11. The tick
                    // 1.013 is formatted to "1.0", and its ceiling gives 1.
                    etco2.Axes[0].Maximum = Math.Ceiling(mmgh * 0.10 / 7.5);
                    etco2.Axes[0].Minimum = 0;
                    etco2.Axes[0].Unit = Math.Ceiling(double.Parse((mmgh * 0.10 / 7.5 / 10).ToString("0.0")));
                }
            }
            else if (ecb.SelectedIndex == 2)
            {
                if (ecbdw.SelectedIndex == 0)
                {
                    etco2.Axes[0].AxisType = Infragistics.Windows.Chart.AxisType.Numeric;
                    etco2.Axes[0].AutoRange = false;
                    etco2.Axes[0].Maximum = 20;
                    etco2.Axes[0].Minimum = 0;
                    etco2.Axes[0].Unit = 1;
                }
                else if (ecbdw.SelectedIndex == 1)
                {
                    etco2.Axes[0].AxisType = Infragistics.Windows.Chart.AxisType.Numeric;
                    etco2.Axes[0].AutoRange = false;
                    // With mmgh at 760, the maximum is 152 and the tick is 15.2, matching the
                    // "152" item.
                    etco2.Axes[0].Maximum = Math.Ceiling(mmgh * 0.20);
                    etco2.Axes[0].Minimum = 0;
                    etco2.Axes[0].Unit = double.Parse((Math.Ceiling(mmgh * 0.20) / 10).ToString("0.0"));
                }
                else if (ecbdw.SelectedIndex == 2)
                {
                    etco2.Axes[0].AxisType = Infragistics.Windows.Chart.AxisType.Numeric;
                    etco2.Axes[0].AutoRange = false;
                    // With mmgh at 760, 20.27 rounds up to 21. The tick 2.027 becomes "2.03", and
                    // its ceiling gives 3.
                    etco2.Axes[0].Maximum = Math.Ceiling(mmgh * 0.20 / 7.5);
                    etco2.Axes[0].Minimum = 0;
                    etco2.Axes[0].Unit = Math.Ceiling(double.Parse((mmgh * 0.20 / 7.5 / 10).ToString("0.00")));
                }
            }
            // Both the trend chart and eChart2 are redrawn, whichever branch ran.
            etco2.Refresh();
            eChart2.Refresh();
        }

        /// <summary>
        /// Index 0, 1 and 2 give 50, 100 and 150 rpm, in the order Window_Loaded adds the items.
        /// The 150 range uses ticks of 15, so it keeps ten divisions like the others.
        /// </summary>
        private void rcb_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (rcb.SelectedIndex == 0)
            {
                rr.Axes[0].AxisType = Infragistics.Windows.Chart.AxisType.Numeric;
                rr.Axes[0].AutoRange = false;
                rr.Axes[0].Maximum = 50;
                rr.Axes[0].Minimum = 0;
                rr.Axes[0].Unit = 10;
            }
            else if (rcb.SelectedIndex == 1)
            {
                rr.Axes[0].AxisType = Infragistics.Windows.Chart.AxisType.Numeric;
                rr.Axes[0].AutoRange = false;
                rr.Axes[0].Maximum = 100;
                rr.Axes[0].Minimum = 0;
                rr.Axes[0].Unit = 10;
            }
            else if (rcb.SelectedIndex == 2)
            {
                rr.Axes[0].AxisType = Infragistics.Windows.Chart.AxisType.Numeric;
                rr.Axes[0].AutoRange = false;
                rr.Axes[0].Maximum = 150;
                rr.Axes[0].Minimum = 0;
                rr.Axes[0].Unit = 15;
            }
            rr.Refresh();
        }

        private void scb_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Every choice gives the same 0–100 range.
            spo2.Axes[0].AxisType = Infragistics.Windows.Chart.AxisType.Numeric;
            spo2.Axes[0].AutoRange = false;
            spo2.Axes[0].Maximum = 100;
            spo2.Axes[0].Minimum = 0;
            spo2.Axes[0].Unit = 10;
            spo2.Refresh();
        }

        /// <summary>
        /// Index 0, 1 and 2 give 150, 300 and 450 bpm, with ticks of 10, 20 and 30.
        /// </summary>
        private void pcb_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (pcb.SelectedIndex == 0)
            {
                pr.Axes[0].AxisType = Infragistics.Windows.Chart.AxisType.Numeric;
                pr.Axes[0].AutoRange = false;
                pr.Axes[0].Maximum = 150;
                pr.Axes[0].Minimum = 0;
                pr.Axes[0].Unit = 10;
            }
            else if (pcb.SelectedIndex == 1)
            {
                pr.Axes[0].AxisType = Infragistics.Windows.Chart.AxisType.Numeric;
                pr.Axes[0].AutoRange = false;
                pr.Axes[0].Maximum = 300;
                pr.Axes[0].Minimum = 0;
                pr.Axes[0].Unit = 20;
            }
            else if (pcb.SelectedIndex == 2)
            {
                pr.Axes[0].AxisType = Infragistics.Windows.Chart.AxisType.Numeric;
                pr.Axes[0].AutoRange = false;
                pr.Axes[0].Maximum = 450;
                pr.Axes[0]. Minimum = 0;
                pr.Axes[0].Unit = 30;
            }
            pr.Refresh();
        }

        /// <summary>
        /// For example, 5 % at mmgh 760 gives 5 / 100 × 760 = 38 mmHg.
        /// </summary>
        private List<Etco2> ChangeM(List<Etco2> tempList)
        {
            // Appends to the melist field and returns that same list, so the result grows on every
            // call unless melist is emptied first.
            for (int a = 0; a < tempList.Count; a++)
            {
                // Percent values are scaled by mmgh/100. ChangeK further divides by 7.5, the usual
                // mmHg-to-kPa factor.
                melist.Add(new Etco2(tempList[a].eData/100*mmgh,tempList[a].eTime));
            }
            return melist;
        }
        /// <summary>
        /// Same as ChangeM, but in kPa and appending to the same melist. For example, 5 % at mmgh
        /// 760 gives 38 / 7.5 ≈ 5.07 kPa.
        /// </summary>
        private List<Etco2> ChangeK(List<Etco2> tempList)
        {
            for (int a = 0; a < tempList.Count; a++)
            {
                melist.Add(new Etco2(tempList[a].eData / 100 * mmgh/7.5, tempList[a].eTime));
            }
            return melist;
        }
        /// <summary>
        /// Switches the EtCO2 unit. It goes back to the first trend page and range, refills ecb's
        /// items for the unit, converts the % points, then redraws and rebuilds the table from its
        /// first row.
        /// </summary>
        private void ecbdw_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // If the index actually changes, comboBoxTrendPageNum_SelectionChanged reloads the
            // page lists, and it already converts for the new ecbdw index. The code below converts
            // again from yselist after clearing melist.
            comboBoxTrendPageNum.SelectedIndex = 0;
            ecb.SelectedIndex = 0;
            if (ecbdw.SelectedValue != null)
            {
                // SelectedValue is the item string, so the captions read, for example,
                // "Min.(mmHg)".
                _changedValue.SelectMinValue = string.Format("Min.({0})", ecbdw.SelectedValue.ToString());
                _changedValue.SelectMaxValue = string.Format("Max.({0})", ecbdw.SelectedValue.ToString());
            }
            if (templiste != null)
            {
                // templiste holds the list that ChangeM or ChangeK returned, which is the melist
                // field itself, and elist may point to it too. Clearing it here empties melist, so
                // the next conversion does not append onto points from an earlier unit change.
                templiste.Clear();
            }
            if (ecbdw.SelectedIndex == 0)
            {
                if (yselist != null)
                {
                    // elist may be the list that was just cleared, so it is reset to yselist
                    // before charting or converting. If yselist is null, elist keeps whatever it
                    // last held.
                    elist = yselist;
                }
                ecb.IsEnabled = true;
                // Items cannot be changed while ItemsSource is set, so it is detached before
                // clearing.
                ecb.ItemsSource = null;
                ecb.Items.Clear();
                ecb.Items.Add("8");
                ecb.Items.Add("10");
                ecb.Items.Add("20");
                etco2.Axes[0].AxisType = Infragistics.Windows.Chart.AxisType.Numeric;
                etco2.Axes[0].AutoRange = false;
                etco2.Axes[0].Maximum = 8;
                etco2.Axes[0].Minimum = 0;
                etco2.Axes[0].Unit = 1;
                etco2.Axes[1].AxisType = Infragistics.Windows.Chart.AxisType.DateTime;
                etco2.Axes[1].AutoRange = false;
                etco2.Axes[1].Maximum = TrendPageSize;
                etco2.Axes[1].Minimum = 0;
                etco2.Axes[1].Unit = 10;

                // All four charts get the same time window so their traces stay aligned.
                rr.Axes[1].AxisType = Infragistics.Windows.Chart.AxisType.DateTime;
                rr.Axes[1].AutoRange = false;
                rr.Axes[1].Maximum = TrendPageSize;
                rr.Axes[1].Minimum = 0;
                rr.Axes[1].Unit = 10;

                spo2.Axes[1].AxisType = Infragistics.Windows.Chart.AxisType.DateTime;
                spo2.Axes[1].AutoRange = false;
                spo2.Axes[1].Maximum = TrendPageSize;
                spo2.Axes[1].Minimum = 0;
                spo2.Axes[1].Unit = 10;

                pr.Axes[1].AxisType = Infragistics.Windows.Chart.AxisType.DateTime;
                pr.Axes[1].AutoRange = false;
                pr.Axes[1].Maximum = TrendPageSize;
                pr.Axes[1].Minimum = 0;
                pr.Axes[1].Unit = 10;
                edw.Content = "%"; // 考虑到和临床上的交流方便，"%Vol"和"%"均可
                pedw.Content = "%";
                etco2.Series[0].DataSource = elist;
            }
            else if (ecbdw.SelectedIndex == 1)
            {
                edw.Content = "mmHg";
                pedw.Content = "mmHg";
                if (yselist != null)
                {
                    elist = yselist;
                }
                // 61, 76 and 152 are the mmHg values of 8, 10 and 20 % at mmgh 760. Clearing the
                // items drops ecb's selection, so the axis set next is replaced once
                // ecb.SelectedIndex is set to 0 below.
                ecb.Items.Clear();
                ecb.Items.Add("61");
                ecb.Items.Add("76");
                ecb.Items.Add("152");
                etco2.Axes[0].AxisType = Infragistics.Windows.Chart.AxisType.Numeric;
                etco2.Axes[0].AutoRange = false;
                etco2.Axes[0].Maximum = Math.Ceiling(mmgh * 0.08);
                etco2.Axes[0].Minimum = 0;
                etco2.Axes[0].Unit = Math.Ceiling(mmgh * 0.08 / 10);
                // ChangeM returns melist itself. From here, templiste, elist and melist are one
                // list until the next unit change clears it.
                templiste = ChangeM(elist);
                elist = templiste;
                etco2.Series[0].DataSource = elist;
            }
            else if (ecbdw.SelectedIndex == 2)
            {
                edw.Content = "kPa";
                pedw.Content = "kPa";
                if (yselist != null)
                {
                    elist = yselist;
                }
                ecb.Items.Clear();
                // The kPa ranges keep the percent labels, because ecb_SelectionChanged works from
                // the selected index, not the item text.
                ecb.Items.Add("8");
                ecb.Items.Add("10");
                ecb.Items.Add("20");
                etco2.Axes[0].AxisType = Infragistics.Windows.Chart.AxisType.Numeric;
                etco2.Axes[0].AutoRange = false;
                etco2.Axes[0].Maximum = Math.Ceiling(mmgh * 0.08 / 7.5);
                etco2.Axes[0].Minimum = 0;
                etco2.Axes[0].Unit = Math.Ceiling(mmgh * 0.08 / 7.5 / 10);
                templiste = ChangeK(elist);
                elist = templiste;
                etco2.Series[0].DataSource = elist;
            }
            // comboBox3 follows ecbdw, so the histograms switch to the same unit through
            // comboBox3_SelectionChanged when the index changes.
            comboBox3.SelectedIndex = ecbdw.SelectedIndex;
            // The items have just been refilled, so the first range is selected again.
            // ecb_SelectionChanged then sets the CO2 axis for the new unit.
            ecb.SelectedIndex = 0;
            etco2.DataSourceRefresh();
            etco2.Refresh();
            etco22.DataSourceRefresh();
            etco22.Refresh();
            // The table is rebuilt from the first record.
            nCurrent = 0;
            Binding();
        }
        #endregion
        

        #region 趋势界面的翻页模块
        private void btnTableNext_Click(object sender, RoutedEventArgs e)
        {
            // 判断是否为最后一页，如果是则给出提示信息
            pageCurrent++;
            // pageCurrent is raised before the check, so it has to be put back when it goes past
            // the end. No rebinding is done, so the shown rows stay the same.
            if (pageCurrent > pageCount)
            {
                MessageBox.Show("Already last page, please click \"up page\" to check!");
                // nCurrent is left one past the last row. Since nothing is rebound, the table
                // keeps showing the last page.
                nCurrent = nMaxCount;
                pageCurrent = pageCount;
                return;
            }

            // 计算索引
            nCurrent = LineCount * (pageCurrent - 1);

            // For page 3, nCurrent is 25 × 2 = 50, so Binding shows rows 50 to 74.
            // comboBoxPageNum's selection is not moved here.
            Binding();
        }

        private void btnTablePre_Click(object sender, RoutedEventArgs e)
        {
            // 判断是否为第一页，如果是则给出提示信息
            pageCurrent--;
            // Returns without rebinding, so the table keeps its current rows.
            if (pageCurrent <= 0)
            {
                MessageBox.Show("已经是第一页,请点击\"下一页\"查看!");
                pageCurrent = 1;
                return;
            }

            // 计算索引
            nCurrent = LineCount * (pageCurrent - 1);

            // Going back from page 3 to page 2 sets nCurrent to 25 and shows rows 25 to 49.
            Binding();
        }

        /// <summary>
        /// Builds datatable from datatableOrg at the interval ntimeslot and resets paging to page
        /// 1. Binding has to run afterwards to show the rows.
        /// </summary>
        private void InitDataSet()
        {
            // Cleared first so that a null source table leaves no pages and no records.
            nMaxPage = 0;
            nCurrent = 0;
            pageCount = 0;
            nMaxCount = 0;

            if (datatableOrg == null)
            {
                return;
            }

            // Clone copies only the schema; rows are then imported or copied in.
            datatable = datatableOrg.Clone();
            List<DataRow> list = new List<DataRow>();

            // When the chosen interval equals the base interval, every row is kept unchanged; a
            // table with no rows leaves datatable empty.
            if (ntimeslot == nInitTimeSlot)
            {
                datatable = datatableOrg.Copy();
            }
            else if (datatableOrg.Rows.Count > 0)
            {
                // 起始时间点
                DateTime datetimeBegin = DateTime.Parse(datatableOrg.Rows[0]["DATETIME"].ToString());
                // Start and end come from the first and last rows, so the rows must be in
                // ascending DATETIME order, as LoadDay's query gives them.
                DateTime datetimeEnd = DateTime.Parse(datatableOrg.Rows[datatableOrg.Rows.Count - 1]["DATETIME"].ToString());
               
                // 时间段内的数据点数
                long diff = (long) datetimeEnd.Subtract(datetimeBegin).TotalSeconds /  nInitTimeSlot;

                // Index in datatableOrg where each target's scan begins. It only moves forward, so
                // each row is compared with later targets at most until they pass it.
                int nLoopBeginIndex = 0;
                // The count of targets is the span divided by the base 12 s, not by ntimeslot. For
                // a one-hour day at a 60 s interval, there are 300 targets, and those past the
                // last row match nothing and add no row.
                for (int i = 0; i < diff; i++)
                {
                    // Target time for step i on the current grid. For example, with ntimeslot 60,
                    // target 3 is 180 s after datetimeBegin.
                    DateTime datetimeCur = datetimeBegin.AddSeconds(i * ntimeslot);
                    for (int j = nLoopBeginIndex; j < datatableOrg.Rows.Count; j++)
                    {
                        DateTime datetimeOrgCur = DateTime.Parse(datatableOrg.Rows[j]["DATETIME"].ToString());

                        // 第一个数据点就等于目标分钟点直接添加记录
                        if (datetimeOrgCur == datetimeCur)
                        {
                            nLoopBeginIndex = j;
                            list.Add(datatableOrg.Rows[j]);
                            break;
                        }
                        // 最接近的数据点但不等于目标分钟点直接添加记录
                        else if (datetimeOrgCur > datetimeCur)
                        {
                            list.Add(datatableOrg.Rows[j]);
                            // Moves the time grid so that target i falls on the row just taken,
                            // and later targets step from that row's time. For example, with a 300
                            // s slot, if the target is 10:05:00 and the first later row is
                            // 10:05:20, the next targets become 10:10:20 and 10:15:20.
                            datetimeBegin = DateTime.Parse(datatableOrg.Rows[j]["DATETIME"].ToString()).AddSeconds((0 - i)*ntimeslot);
                            // Scanning resumes from this row rather than from the start, which
                            // relies on rows being in ascending DATETIME order.
                            nLoopBeginIndex = j;
                            break;
                        }
                    }
                }


                foreach (DataRow row in list)
                {
                    datatable.ImportRow(row);
                }
            }

            // Rows of the interval table, which the page count is computed from.
            nMaxCount = datatable.Rows.Count;
            // Ceiling division: 51 rows at 25 per page give 3 pages, and 0 rows give 0 pages.
            if (nMaxCount % LineCount == 0)
            {
                pageCount = nMaxCount / LineCount;
            }
            else
            {
                pageCount = nMaxCount / LineCount + 1;
            }

            // Clearing drops the selection to -1, which comboBoxPageNum_SelectionChanged ignores.
            // Selecting index 0 below then binds page 1 through that handler, as long as there is
            // at least one page.
            comboBoxPageNum.Items.Clear();
            for (int i = 0; i < pageCount; i++)
            {
                comboBoxPageNum.Items.Add(i + 1);
            }

            // 当前页数自动设置为第一页
            pageCurrent = 1;
      
            // 当前焦点自动设置为第一页
            comboBoxPageNum.SelectedIndex = 0;

            // 当前记录值自动设置为第一条
            nCurrent = 0;
        }
        #endregion

        #region 窗口与病人树
        /// <summary>
        /// Fills the unit, range, interval and band boxes, selects each box's first item, then
        /// builds the patient tree.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            textBlockHospitalName.Text = Common.HospitalName;
            foreach (string unit in new[] { "%", "mmHg", "kPa" })
            {
                ecbdw.Items.Add(unit);
                comboBox3.Items.Add(unit);
            }
            foreach (int range in new[] { 50, 100, 150 })
                rcb.Items.Add(range);
            scb.Items.Add(100);
            foreach (int range in new[] { 150, 300, 450 })
                pcb.Items.Add(range);
            // 12 s is the base interval, and the others are multiples of it. InitTrend divides by
            // 12 to get its row step, for example 300 / 12 = 25.
            foreach (int seconds in new[] { 12, 24, 36, 60, 120, 300 })
            {
                comboBoxhc.Items.Add(seconds);
                comboBox1.Items.Add(seconds);
            }
            foreach (int bands in new[] { 5, 10, 20 })
                comboBox2.Items.Add(bands);
            // Each selection raises its handler before any day is loaded. With datatableOrg still
            // null, the histogram, trend and table handlers leave empty views, and ecbdw, set
            // last, applies the % unit to the charts.
            foreach (ComboBox box in new[] { comboBox2, comboBox3, rcb, scb, pcb, comboBoxhc, comboBox1, ecbdw })
                box.SelectedIndex = 0;
            Refresh();
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            // Closing this window shuts the whole application down, including the windows it owns.
            Application.Current.Shutdown();
        }

        /// <summary>
        /// Rebuilds the tree from PATIENTDATA: a node a patient ID, under it a node a day. Where a
        /// PATIENTINFO row named LocationName begins on LocationDate, its ID's day LocationDate (or,
        /// with no samples that day, its first later day) is loaded, and the two are cleared.
        /// </summary>
        public void Refresh()
        {
            List<PropertyNodeItem> patients = new List<PropertyNodeItem>();
            // The day is the first ten characters of DATETIME as the database returns it.
            // DayParameters later parses that text back with DateTime.Parse.
            DataTable table = App.DbOper.LoadTable("select distinct ID, substr(DATETIME,1,10) as DAY from PATIENTDATA order by ID, DAY");
            if (table != null)
            {
                foreach (DataRow row in table.Rows)
                {
                    string id = row["ID"].ToString();
                    // Rows are ordered by ID, so comparing with the last node is enough to gather
                    // all of a patient's days under one node.
                    if (patients.Count == 0 || patients[patients.Count - 1].Name != id)
                        patients.Add(new PropertyNodeItem { Name = id, DisplayName = id });
                    // A day node also carries the patient ID in Name, so LoadDay gets the ID from
                    // either kind of node. Patient nodes are told apart by having children.
                    patients[patients.Count - 1].Children.Add(new PropertyNodeItem { Name = id, DisplayName = row["DAY"].ToString() });
                }
            }
            // The template shows DisplayName on each node and takes the child nodes from Children,
            // giving the two-level patient/day tree.
            HierarchicalDataTemplate template = new HierarchicalDataTemplate { ItemsSource = new System.Windows.Data.Binding("Children") };
            FrameworkElementFactory text = new FrameworkElementFactory(typeof(TextBlock));
            text.SetBinding(TextBlock.TextProperty, new System.Windows.Data.Binding("DisplayName"));
            template.VisualTree = text;
            treeViewDateName.ItemTemplate = template;
            treeViewDateName.ItemsSource = patients;

            PropertyNodeItem located = null;
            if (LocationName != null && LocationDate != null)
            {
                // @begin and @end cover the whole LocationDate day and @name matches the patient
                // name. No @id is added, since id is null.
                DbParameter[] parameters = DayParameters(null, LocationDate).Concat(new[] { App.DbOper.CreateParameter("@name", LocationName) }).ToArray();
                DataTable found = App.DbOper.LoadTable("select ID from PATIENTINFO where NAME=@name and BEGINDATE>=@begin and BEGINDATE<@end", parameters);
                // Matches the found IDs to patient nodes, in the order the query returns them, and
                // takes the first day node at or after LocationDate. An ordinal compare of
                // "yyyy-MM-dd" text orders like the dates themselves.
                located = found == null ? null : found.Rows.Cast<DataRow>().Join(patients, r => r["ID"].ToString(), p => p.Name, (r, p) => p)
                    .SelectMany(p => p.Children).FirstOrDefault(d => string.CompareOrdinal(d.DisplayName, LocationDate) >= 0);
            }
            if (located != null)
            {
                // Cleared before loading, so later Refresh calls, for example after reading the
                // monitor, keep whatever day is loaded instead of loading this one again.
                LocationName = LocationDate = null;
                LoadDay(located.Name, located.DisplayName);
            }
        }

        /// <summary>A day loads that patient's day, a patient its first day.</summary>
        private void treeViewDateName_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            PropertyNodeItem item = treeViewDateName.SelectedItem as PropertyNodeItem;
            if (item != null)
                LoadDay(item.Name, item.Children.Count > 0 ? item.Children[0].DisplayName : item.DisplayName);
        }

        private void treeViewDateName_GotFocus(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// The ID's rows in [@begin, @end), the day given as "yyyy-MM-dd"; no ID, rows of any ID.
        /// </summary>
        private static DbParameter[] DayParameters(string id, string day)
        {
            // The day text must parse as a date, or DateTime.Parse throws and the query is not
            // run.
            DateTime begin = DateTime.Parse(day);
            // The range is half-open: a sample at exactly midnight of the next day belongs to the
            // next day.
            List<DbParameter> parameters = new List<DbParameter> { App.DbOper.CreateParameter("@begin", begin), App.DbOper.CreateParameter("@end", begin.AddDays(1)) };
            if (id != null)
                parameters.Add(App.DbOper.CreateParameter("@id", id));
            return parameters.ToArray();
        }

        private static DateTime TimeOf(DataRow row)
        {
            // Parses the DATETIME column through its string form, as the current culture reads it.
            return DateTime.Parse(row["DATETIME"].ToString());
        }

        private static string DateText(DataRow info, string column)
        {
            // An empty string when the day has no patient info row.
            return info == null ? string.Empty : DateTime.Parse(info[column].ToString()).ToString("yyyy-MM-dd");
        }

        /// <summary>EtCO2 in % in the unit of ecbdw's items: %, mmHg, kPa.</summary>
        private double ToUnit(double percent, int unit)
        {
            // Unit 1 gives mmHg and 2 gives kPa, for example 5 % is 38 or 5.07 at mmgh 760. Any
            // other index, including -1, leaves the value in %.
            return unit == 1 ? percent / 100 * mmgh : unit == 2 ? percent / 100 * mmgh / 7.5 : percent;
        }

        private void LoadDay(string id, string day)
        {
            // Rows come ordered by DATETIME. InitDataSet's forward scan, the trend time labels and
            // the first and last times shown all depend on that order.
            datatableOrg = App.DbOper.LoadTable("select * from PATIENTDATA where ID=@id and DATETIME>=@begin and DATETIME<@end order by DATETIME", DayParameters(id, day));
            loadedDay = day;
            // A stay counts when it begins before the day ends and ends on or after the day's
            // start. The first such row fills the labels, and none leaves them empty.
            DataTable infos = App.DbOper.LoadTable("select * from PATIENTINFO where ID=@id and BEGINDATE<@end and ENDDATE>=@begin", DayParameters(id, day));
            DataRow info = infos != null && infos.Rows.Count > 0 ? infos.Rows[0] : null;
            labelNameValue.Content = info == null ? string.Empty : info["NAME"];
            labelAgeValue.Content = info == null ? string.Empty : info["Age"];
            labelSexValue.Content = info == null ? string.Empty : info["SEX"];
            labelHightValue.Content = info == null ? string.Empty : info["HIGHT"];
            labelWeightValue.Content = info == null ? string.Empty : info["WEIGHT"];
            labelRoomValue.Content = info == null ? string.Empty : info["ROOMNUM"];
            labelNumValue.Content = id;
            labelStartTime.Content = DateText(info, "BEGINDATE");
            labelEndTime.Content = DateText(info, "ENDDATE");

            // Each step reads datatableOrg, just set above. InitDataSet has to come before
            // Binding, which renders the datatable it builds.
            InitTrend();
            InitDataSet();
            Binding();
            ShowHistograms();
            ShowStatistics();
        }
        #endregion

        #region 趋势
        /// <summary>Trend points comboBoxhc seconds apart, in pages of TrendPageSize points.</summary>
        private void InitTrend()
        {
            // Step in rows, assuming rows 12 s apart: for example, 60 s gives 5 and keeps rows 0,
            // 5, 10 and so on. With nothing selected it falls back to 12, giving 1, and Max keeps
            // the step at least 1.
            int step = Math.Max(1, Convert.ToInt32(comboBoxhc.SelectedItem ?? nInitTimeSlot) / nInitTimeSlot);
            trendRows = datatableOrg == null ? new List<DataRow>() : datatableOrg.Rows.Cast<DataRow>().Where((row, i) => i % step == 0).ToList();
            // Clearing the items drops a selected page to -1, which raises
            // comboBoxTrendPageNum_SelectionChanged. That handler treats -1 as page 0, so the
            // charts redraw even when there are no pages.
            comboBoxTrendPageNum.Items.Clear();
            // One page per started block of TrendPageSize: for example, 301 rows give 2 pages and
            // 0 rows give none.
            for (int i = 0; i * TrendPageSize < trendRows.Count; i++)
                comboBoxTrendPageNum.Items.Add(i + 1);
            comboBoxTrendPageNum.SelectedIndex = 0;
        }

        /// <summary>
        /// A new trend interval thins the day again and goes back to its first trend page.
        /// </summary>
        private void comboBoxhc_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            InitTrend();
        }

        /// <summary>
        /// Shows a trend page: yselist holds its EtCO2 in %, elist the same in ecbdw's unit.
        /// </summary>
        private void comboBoxTrendPageNum_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Max maps a -1 selection to page 0. The last page may hold fewer than TrendPageSize
            // rows.
            List<DataRow> page = trendRows.Skip(Math.Max(0, comboBoxTrendPageNum.SelectedIndex) * TrendPageSize).Take(TrendPageSize).ToList();
            List<string> times = page.Select(r => TimeOf(r).ToString("HH:mm:ss")).ToList();
            // A fresh list each time, so unit conversions never change the % values kept in
            // yselist.
            yselist = page.Select((r, i) => new Etco2(Convert.ToDouble(r["ETCO2"]), times[i])).ToList();
            rlist = page.Select((r, i) => new RR(Convert.ToDouble(r["RR"]), times[i])).ToList();
            slist = page.Select((r, i) => new Spo2(Convert.ToDouble(r["SPO2"]), times[i])).ToList();
            plist = page.Select((r, i) => new PR(Convert.ToDouble(r["PR"]), times[i])).ToList();
            // melist is emptied first, so the conversion below holds only this page's points.
            melist.Clear();
            elist = yselist;
            if (ecbdw.SelectedIndex == 1)
            {
                templiste = ChangeM(yselist);
                elist = templiste;
            }
            else if (ecbdw.SelectedIndex == 2)
            {
                templiste = ChangeK(yselist);
                elist = templiste;
            }
            set.DataSource = elist;
            srr.DataSource = rlist;
            ssp.DataSource = slist;
            spr.DataSource = plist;
            // First and last times of the page, or empty text when the page has no rows.
            elabels.Content = times.FirstOrDefault() ?? string.Empty;
            elabele.Content = times.LastOrDefault() ?? string.Empty;
            foreach (XamChart chart in new[] { etco2, rr, spo2, pr })
            {
                chart.DataSourceRefresh();
                chart.Refresh();
            }
        }

        /// <summary>
        /// The range in the two boxes; false, after saying so, when either is not a number.
        /// </summary>
        private static bool TryReadRange(TextBox max, TextBox min, out double maxValue, out double minValue)
        {
            // The out value must be assigned even when the first TryParse fails and the second is
            // skipped.
            minValue = 0;
            if (double.TryParse(max.Text, out maxValue) && double.TryParse(min.Text, out minValue))
                return true;
            MessageBox.Show("Please input numbers for the range!");
            return false;
        }

        private static void SetValueAxis(XamChart chart, TextBox max, TextBox min)
        {
            double maxValue, minValue;
            if (!TryReadRange(max, min, out maxValue, out minValue))
                return;
            chart.Axes[0].AxisType = AxisType.PrimaryY;
            chart.Axes[0].AutoRange = false;
            chart.Axes[0].Maximum = maxValue;
            chart.Axes[0].Minimum = minValue;
            // The tick is a tenth of the span: for example, a maximum of 50 and a minimum of 10
            // give ticks of 4.
            chart.Axes[0].Unit = (chart.Axes[0].Maximum - chart.Axes[0].Minimum) / 10;
            chart.Refresh();
        }

        private void button1_Click(object sender, RoutedEventArgs e)//set params for etco2
        {
            SetValueAxis(etco2, etco2RangeMaxValue, etco2RangeMinValue);
        }

        private void button2_Click_1(object sender, RoutedEventArgs e)//set params for rr
        {
            SetValueAxis(rr, rrRangeMaxValue, rrRangeMinValue);
        }
        #endregion

        #region 数据表
        private void comboBox1_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // A new table interval rebuilds datatable and shows its first page.
            ntimeslot = Convert.ToInt32(comboBox1.SelectedItem);
            InitDataSet();
            Binding();
        }

        private void comboBoxPageNum_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // -1 occurs while InitDataSet clears the items, and it is ignored there.
            if (comboBoxPageNum.SelectedIndex < 0)
                return;
            pageCurrent = comboBoxPageNum.SelectedIndex + 1;
            // For index 2, nCurrent is 50 and pageCurrent is 3.
            nCurrent = LineCount * comboBoxPageNum.SelectedIndex;
            Binding();
        }

        /// <summary>
        /// Fills allDT with every row of datatable and dt with the page from nCurrent, EtCO2 in
        /// ecbdw's unit and the time in column 2, and shows dt.
        /// </summary>
        private void Binding()
        {
            allDT = new DataTable();
            allDT.Columns.Add("ID");
            allDT.Columns.Add("Time", typeof(DateTime));
            // The column title carries the unit, for example "EtCO2(mmHg)", and falls back to "%"
            // before a unit is chosen.
            allDT.Columns.Add(string.Format("EtCO2({0})", ecbdw.SelectedValue ?? "%"), typeof(double));
            allDT.Columns.Add("RR", typeof(double));
            allDT.Columns.Add("SpO2", typeof(double));
            allDT.Columns.Add("PR", typeof(double));
            if (datatable != null)
            {
                foreach (DataRow row in datatable.Rows)
                    allDT.Rows.Add(row["ID"], TimeOf(row), Math.Round(ToUnit(Convert.ToDouble(row["ETCO2"]), ecbdw.SelectedIndex), 1), row["RR"], row["SPO2"], row["PR"]);
            }
            // Clone copies only the columns; the page rows are imported next.
            dt = allDT.Clone();
            // Math.Min caps the page at the last row. If nCurrent is at or past the row count, the
            // page is empty.
            for (int i = nCurrent; i < Math.Min(nCurrent + LineCount, allDT.Rows.Count); i++)
                dt.ImportRow(allDT.Rows[i]);
            dataGrid2.ItemsSource = dt.DefaultView;
        }
        #endregion

        #region 直方图与统计
        private List<double> ColumnValues(string column)
        {
            // Callers first check that datatableOrg is non-null and has rows.
            return datatableOrg.Rows.Cast<DataRow>().Select(r => Convert.ToDouble(r[column])).ToList();
        }

        /// <summary>
        /// The share of the values in each of the given number of equal bands between their
        /// minimum and maximum; the last band takes the maximum.
        /// </summary>
        private static List<Histogram> Histograms(List<double> values, int bands)
        {
            // values must not be empty, since Min and Max throw on an empty list.
            double min = values.Min();
            // If all values are equal the width is 0. Then only the last band matches, holding 100
            // %, and every other band shows 0 %.
            double width = (values.Max() - min) / bands;
            List<Histogram> list = new List<Histogram>();
            for (int b = 0; b < bands; b++)
            {
                double low = min + b * width;
                // Bands are half-open except the last. For example, values from 0 to 10 in 5 bands
                // give [0,2) up to [8,10].
                int count = values.Count(v => v >= low && (b == bands - 1 || v < low + width));
                // The share is a percentage of all values, so the bands add up to 100.
                list.Add(new Histogram(string.Format("{0:0.0}-{1:0.0}", low, low + width), 100.0 * count / values.Count));
            }
            return list;
        }

        private void ShowHistograms()
        {
            if (datatableOrg == null || datatableOrg.Rows.Count == 0)
                return;
            int bands = Convert.ToInt32(comboBox2.SelectedItem);
            // EtCO2 is converted into comboBox3's unit before banding, so the band labels are in
            // that unit.
            set2.DataSource = Histograms(ColumnValues("ETCO2").Select(v => ToUnit(v, comboBox3.SelectedIndex)).ToList(), bands);
            srr2.DataSource = Histograms(ColumnValues("RR"), bands);
            ssp2.DataSource = Histograms(ColumnValues("SPO2"), bands);
            spr2.DataSource = Histograms(ColumnValues("PR"), bands);
            edw2.Content = comboBox3.SelectedValue;
            labelss.Content = TimeOf(datatableOrg.Rows[0]).ToString("HH:mm:ss");
            labelee.Content = TimeOf(datatableOrg.Rows[datatableOrg.Rows.Count - 1]).ToString("HH:mm:ss");
            foreach (XamChart chart in new[] { etco22, rr2, spo22, pr2 })
            {
                chart.DataSourceRefresh();
                chart.Refresh();
            }
        }

        private void comboBox2_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ShowHistograms();
        }

        private void comboBox3_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ShowHistograms();
        }

        /// <summary>
        /// values and times must share the row order. The deviation divides by n − 1: for 2, 4 and
        /// 6 the average is 4 and the deviation is 2, and a single value gives 0.
        /// </summary>
        private static Member Statistic(string name, string unit, List<double> values, List<DateTime> times)
        {
            double avg = values.Average();
            double stdev = values.Count > 1 ? Math.Sqrt(values.Sum(v => (v - avg) * (v - avg)) / (values.Count - 1)) : 0;
            // IndexOf finds the first occurrence, so a repeated maximum or minimum reports its
            // earliest time.
            int max = values.IndexOf(values.Max());
            int min = values.IndexOf(values.Min());
            return new Member
            {
                Name = name,
                Avg = avg.ToString("0.0"),
                Stdev = stdev.ToString("0.0"),
                Min = values[min].ToString("0.0"),
                Max = values[max].ToString("0.0"),
                Unit = unit,
                MaxTime = times[max].ToString("HH:mm:ss"),
                MinTime = times[min].ToString("HH:mm:ss"),
            };
        }

        /// <summary>Average, deviation, minimum and maximum of each parameter of the day.</summary>
        private void ShowStatistics()
        {
            if (datatableOrg == null || datatableOrg.Rows.Count == 0)
                return;
            List<DateTime> times = datatableOrg.Rows.Cast<DataRow>().Select(TimeOf).ToList();
            string unit = ecbdw.SelectedValue.ToString();
            // EtCO2 is in ecbdw's unit here, while the histograms follow comboBox3.
            members = new List<Member>
            {
                Statistic("EtCO2", unit, ColumnValues("ETCO2").Select(v => ToUnit(v, ecbdw.SelectedIndex)).ToList(), times),
                Statistic("RR", "rpm", ColumnValues("RR"), times),
                Statistic("SpO2", "%", ColumnValues("SPO2"), times),
                Statistic("PR", "bpm", ColumnValues("PR"), times),
            };
            dataGrid1.ItemsSource = members;
            pedw.Content = unit;
            prdw.Content = "bpm";
        }
        #endregion

        #region 放大图
        /// <summary>
        /// Opens a separate window with the chart's axis settings and series. show.xamChart1 needs
        /// at least as many axes as the source chart, or the indexing throws.
        /// </summary>
        private void ShowChartOf(XamChart chart, object unit)
        {
            ShowChart show = new ShowChart();
            for (int i = 0; i < chart.Axes.Count; i++)
            {
                show.xamChart1.Axes[i].AxisType = chart.Axes[i].AxisType;
                show.xamChart1.Axes[i].AutoRange = chart.Axes[i].AutoRange;
                show.xamChart1.Axes[i].Maximum = chart.Axes[i].Maximum;
                show.xamChart1.Axes[i].Minimum = chart.Axes[i].Minimum;
                show.xamChart1.Axes[i].Unit = chart.Axes[i].Unit;
            }
            foreach (Series series in chart.Series)
                show.xamChart1.Series.Add(new Series { DataSource = series.DataSource });
            show.ydw.Content = unit;
            show.Owner = this;
            show.Show();
        }

        private void etco2_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // The unit comes from edw, so the enlarged chart shows the EtCO2 unit currently
            // chosen.
            ShowChartOf(etco2, edw.Content);
        }

        private void rr_MouseDown(object sender, MouseButtonEventArgs e)
        {
            ShowChartOf(rr, "rpm");
        }

        private void spo2_MouseDown(object sender, MouseButtonEventArgs e)
        {
            ShowChartOf(spo2, "%");
        }

        private void pr_MouseDown(object sender, MouseButtonEventArgs e)
        {
            ShowChartOf(pr, "bpm");
        }

        private void etco22_MouseDown(object sender, MouseButtonEventArgs e)
        {
            ShowChartOf(etco22, edw2.Content);
        }

        private void rr2_MouseDown(object sender, MouseButtonEventArgs e)
        {
            ShowChartOf(rr2, "rpm");
        }

        private void spo22_MouseDown(object sender, MouseButtonEventArgs e)
        {
            ShowChartOf(spo22, "%");
        }

        private void pr2_MouseDown_1(object sender, MouseButtonEventArgs e)
        {
            ShowChartOf(pr2, "bpm");
        }
        #endregion

        #region 功能区
        /// <summary>
        /// Reads the monitor's trend over the serial port and stores each sample in PATIENTDATA
        /// and the patient in PATIENTMACHINE. A failed read is reported and stores nothing.
        /// </summary>
        private void ButtonTool_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                SerialPortInfo info = Common.serialInfo;
                // The port settings are read from the config file each time, so a change saved
                // with SetConfig applies to the next read.
                SerialPort port = new SerialPort(info.PortName, info.BaudRate, info.PortParity, info.DataBits, info.StopBit);
                // ReadFrame reads one byte at a time. A monitor that stays silent for 5 s raises a
                // timeout, which ends in the catch below.
                port.ReadTimeout = 5000;
                port.Open();
                byte[] frame;
                // Disposing the reader disposes its transport and stream resource once the frame
                // is read.
                using (TrendSerialReader reader = new TrendSerialReader(port))
                {
                    // The serial transport drops pending input, writes the two request bytes, then
                    // keeps bytes from the first 0xFE through the next 0xFF.
                    frame = reader.ReadTrendData(0xFE, 0xFF, new byte[] { 0x55, 0xAA });
                }
                PatientAcquisitionData acquisition = PatientDataCellFactory.CreatePatientDataCellAcq<PatientAcquisitionData>(frame);
                PatientInfoData patient = new PatientInfoData(frame[1], frame[2].ToString(), frame[3], acquisition);
                foreach (KeyValuePair<string, PatientAcquisitionData> pair in patient.DicPatientAcqData)
                {
                    foreach (DataCell cell in pair.Value.DataCellList)
                    {
                        // One row per sample, with the dictionary key as the patient ID.
                        App.DbOper.ExecuteNonQuery("insert into PATIENTDATA(ID,DATETIME,ETCO2,RR,SPO2,PR) values(@id,@time,@etco2,@rr,@spo2,@pr)", new[]
                        {
                            App.DbOper.CreateParameter("@id", pair.Key), App.DbOper.CreateParameter("@time", cell.AcqTime),
                            App.DbOper.CreateParameter("@etco2", cell.EtCO2), App.DbOper.CreateParameter("@rr", cell.RR),
                            App.DbOper.CreateParameter("@spo2", cell.SPO2), App.DbOper.CreateParameter("@pr", cell.PR),
                        });
                    }
                    // One PATIENTMACHINE row per patient key, written after that patient's
                    // samples.
                    App.DbOper.ExecuteNonQuery("insert into PATIENTMACHINE(ID,DEVICEID,TYPE) values(@id,@device,@type)", new[]
                    {
                        App.DbOper.CreateParameter("@id", pair.Key), App.DbOper.CreateParameter("@device", patient.DeviceID),
                        App.DbOper.CreateParameter("@type", patient.PatientType),
                    });
                }
                // Rebuilds the tree so that new IDs and days appear.
                Refresh();
            }
            catch (Exception ex)
            {
                // Exceptions from the port, the frame or the inserts all end here. Rows inserted
                // before the failure are not removed by this method.
                _logger.Error("ButtonTool_Click:" + ex.Message);
                MessageBox.Show("Reading the monitor fails: " + ex.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>Deletes the selected day's rows, or all the selected patient's rows.</summary>
        private void ButtonTool_Click_DeleteData(object sender, RoutedEventArgs e)
        {
            PropertyNodeItem item = treeViewDateName.SelectedItem as PropertyNodeItem;
            if (item == null || MessageBoxResult.Yes != MessageBox.Show("Delete the data of " + item.DisplayName + "?", "Confirm", MessageBoxButton.YesNo, MessageBoxImage.Question))
                return;
            // A patient node deletes all of that ID's samples, and a day node only that day's.
            // PATIENTINFO and PATIENTMACHINE rows stay.
            if (item.Children.Count > 0)
                App.DbOper.ExecuteNonQuery("delete from PATIENTDATA where ID=@id", new[] { App.DbOper.CreateParameter("@id", item.Name) });
            else
                App.DbOper.ExecuteNonQuery("delete from PATIENTDATA where ID=@id and DATETIME>=@begin and DATETIME<@end", DayParameters(item.Name, item.DisplayName));
            Refresh();
        }

        private void Btn_Clear_Data_Click(object sender, RoutedEventArgs e)
        {
            if (MessageBoxResult.Yes == MessageBox.Show("Delete all data and patient info?", "Confirm", MessageBoxButton.YesNo, MessageBoxImage.Question))
            {
                // Empties all three tables, then rebuilds the tree, which is empty afterwards.
                App.DbOper.ExecuteNoQuerys(new[] { "delete from PATIENTDATA", "delete from PATIENTINFO", "delete from PATIENTMACHINE" });
                Refresh();
            }
        }

        /// <summary>Patient info of the loaded day, for the patients recorded that day.</summary>
        private void ButtonTool_Click_1(object sender, RoutedEventArgs e)
        {
            WindowAddPatientInfo win = new WindowAddPatientInfo();
            // Falls back to the window's own QueryDateTime when no day has been loaded.
            win.QueryDateTime = loadedDay ?? win.QueryDateTime;
            // IDs with samples on that day, for the window to choose from.
            DataTable ids = App.DbOper.LoadTable("select distinct ID from PATIENTDATA where DATETIME>=@begin and DATETIME<@end order by ID", DayParameters(null, win.QueryDateTime));
            if (ids != null)
                win.IDS = ids.Rows.Cast<DataRow>().Select(r => r["ID"].ToString()).ToList();
            win.Parent = this;
            win.Owner = this;
            win.ShowDialog();
        }

        private void ButtonTool_Click_2(object sender, RoutedEventArgs e)
        {
            WindowPatientInfoQuery win = new WindowPatientInfoQuery();
            win.Owner = this;
            win.ShowDialog();
        }

        /// <summary>The report and trend table of the loaded day.</summary>
        private void ButtonTool_Click_7(object sender, RoutedEventArgs e)
        {
            Print print = new Print();
            print.xm.Content = labelNameValue.Content;
            print.qsbxm.Content = labelNameValue.Content;
            print.xb.Content = labelSexValue.Content;
            print.id.Content = labelNumValue.Content;
            print.nl.Content = labelAgeValue.Content;
            print.rq.Content = loadedDay;
            print.sg.Content = labelHightValue.Content;
            print.tz.Content = labelWeightValue.Content;
            print.qs.Content = qs.Text;
            print.yw.Content = yw.Text;
            print.jl.Content = jl.Text;
            // The print window gets the statistics, every table row at the table interval, and the
            // shown trend page's lists, with EtCO2 in the current unit.
            print.dataGrid2.ItemsSource = members;
            print.dataGrid1.ItemsSource = allDT.DefaultView;
            print.etco22.Series.Add(new Series { DataSource = elist });
            print.rr2.Series.Add(new Series { DataSource = rlist });
            print.spo22.Series.Add(new Series { DataSource = slist });
            print.pr2.Series.Add(new Series { DataSource = plist });
            print.Owner = this;
            print.ShowDialog();
        }
        #endregion
    }
}
