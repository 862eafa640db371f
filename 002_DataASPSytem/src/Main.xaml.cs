using System;
using System.Collections.Generic;
using System.Data;
using System.Management;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using System.Runtime.Remoting;
using System.Security.Permissions;

namespace DataASPSytem
{
    /// <summary>
    /// Main.xaml 的交互逻辑
    /// </summary>
    public partial class Main
    {
        #region 数据波形
        private void ecb_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // ecb picks the range as 8, 10 or 20 percent. For mmHg and kPa the same fraction of
            // mmgh is used, divided by 7.5 for kPa.
            if (ecb.SelectedIndex == 0)
            {
                if (ecbdw.SelectedIndex == 0)
                {
                    etco2.Axes[0].AxisType = Infragistics.Windows.Chart.AxisType.Numeric;
                    etco2.Axes[0].AutoRange = false;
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
                    etco2.Axes[0].Maximum = Math.Ceiling(mmgh * 0.10);
                    etco2.Axes[0].Minimum = 0;
                    etco2.Axes[0].Unit = double.Parse((Math.Ceiling(mmgh * 0.10) / 10).ToString("0.0"));
                }
                else if (ecbdw.SelectedIndex == 2)
                {
                    etco2.Axes[0].AxisType = Infragistics.Windows.Chart.AxisType.Numeric;
                    etco2.Axes[0].AutoRange = false;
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
                    etco2.Axes[0].Maximum = Math.Ceiling(mmgh * 0.20);
                    etco2.Axes[0].Minimum = 0;
                    etco2.Axes[0].Unit = double.Parse((Math.Ceiling(mmgh * 0.20) / 10).ToString("0.0"));
                }
                else if (ecbdw.SelectedIndex == 2)
                {
                    etco2.Axes[0].AxisType = Infragistics.Windows.Chart.AxisType.Numeric;
                    etco2.Axes[0].AutoRange = false;
                    etco2.Axes[0].Maximum = Math.Ceiling(mmgh * 0.20 / 7.5);
                    etco2.Axes[0].Minimum = 0;
                    etco2.Axes[0].Unit = Math.Ceiling(double.Parse((mmgh * 0.20 / 7.5 / 10).ToString("0.00")));
                }
            }
            etco2.Refresh();
            eChart2.Refresh();
        }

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
        private List<Etco2> ChangeK(List<Etco2> tempList)
        {
            for (int a = 0; a < tempList.Count; a++)
            {
                melist.Add(new Etco2(tempList[a].eData / 100 * mmgh/7.5, tempList[a].eTime));
            }
            return melist;
        }
        private void ecbdw_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            comboBoxTrendPageNum.SelectedIndex = 0;
            ecb.SelectedIndex = 0;
            if (ecbdw.SelectedValue != null)
            {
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
                etco2.Axes[1].Maximum = 300;
                etco2.Axes[1].Minimum = 0;
                etco2.Axes[1].Unit = 10;

                // All four charts get the same time window so their traces stay aligned.
                rr.Axes[1].AxisType = Infragistics.Windows.Chart.AxisType.DateTime;
                rr.Axes[1].AutoRange = false;
                rr.Axes[1].Maximum = 300;
                rr.Axes[1].Minimum = 0;
                rr.Axes[1].Unit = 10;

                spo2.Axes[1].AxisType = Infragistics.Windows.Chart.AxisType.DateTime;
                spo2.Axes[1].AutoRange = false;
                spo2.Axes[1].Maximum = 300;
                spo2.Axes[1].Minimum = 0;
                spo2.Axes[1].Unit = 10;

                pr.Axes[1].AxisType = Infragistics.Windows.Chart.AxisType.DateTime;
                pr.Axes[1].AutoRange = false;
                pr.Axes[1].Maximum = 300;
                pr.Axes[1].Minimum = 0;
                pr.Axes[1].Unit = 10;
                edw.Content = "%"; // 考虑到和临床上的交流方便，"%Vol"和"%"均可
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
                ecb.Items.Clear();
                ecb.Items.Add("61");
                ecb.Items.Add("76");
                ecb.Items.Add("152");
                etco2.Axes[0].AxisType = Infragistics.Windows.Chart.AxisType.Numeric;
                etco2.Axes[0].AutoRange = false;
                etco2.Axes[0].Maximum = Math.Ceiling(mmgh * 0.08);
                etco2.Axes[0].Minimum = 0;
                etco2.Axes[0].Unit = Math.Ceiling(mmgh * 0.08 / 10);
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
                nCurrent = nMaxCount;
                pageCurrent = pageCount;
                return;
            }

            // 计算索引
            nCurrent = LineCount * (pageCurrent - 1);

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
                pageCurrent = 0;
                return;
            }

            // 计算索引
            nCurrent = LineCount * (pageCurrent - 1);

            Binding();
        }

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

            // When the chosen interval equals the base interval, every row is kept unchanged.
            if (ntimeslot == nInitTimeSlot)
            {
                datatable = datatableOrg.Copy();
            }
            else
            {
                // 起始时间点
                DateTime datetimeBegin = DateTime.Parse(datatableOrg.Rows[0]["DATETIME"].ToString());
                DateTime datetimeEnd = DateTime.Parse(datatableOrg.Rows[datatableOrg.Rows.Count - 1]["DATETIME"].ToString());
               
                // 时间段内的数据点数
                long diff = (long) datetimeEnd.Subtract(datetimeBegin).TotalSeconds /  nInitTimeSlot;

                int nLoopBeginIndex = 0;
                for (int i = 0; i < diff; i++)
                {
                    DateTime datetimeCur = datetimeBegin.AddSeconds((double)(i * ntimeslot));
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
    }
}
