/*
 * Builds the main window in code: a ribbon across the top, a left column with the hospital name,
 * patient tree and patient info, a splitter, and a right tab control with Trend, Data, Histogram
 * and Statistics pages. Small factory helpers create each control, wire its handler and append it
 * to a panel, so a panel's visual order is the order of the calls. The nested classes are row
 * shapes for chart points, histogram percentages, statistics and patient records. The handlers
 * here set fixed chart y-axis ranges and export a DataTable to CSV, PDF or XLSX.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Management;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

using Echo.EDatabase;
using Echo;

using CALDERIA.Trend;

using log4net;
using Spire.Xls;
using Syncfusion.Pdf;
using Syncfusion.Pdf.Grid;
using System.Windows.Input;
using Infragistics.Windows.Chart;
using Infragistics.Windows.Ribbon;
using Label = System.Windows.Controls.Label;

namespace DataASPSytem
{
    public partial class Main : Window
    {
        static readonly ILog _logger = LogManager.GetLogger(typeof(Main));

        public class Etco2
        {
            public Double eData { get; set; }

            public string eTime { get; set; }

            public Etco2(double edata, string etime)
            {
                this.eData = edata;
                this.eTime = etime;
            }
        }

        public class Histogram
        {
            public string rData { get; set; }

            public Double percentage { get; set; }

            public Histogram(string rdata, double rpercentage)
            {
                this.rData = rdata;
                this.percentage = rpercentage;
            }
        }

        public class RR
        {
            public Double rData { get; set; }

            public string rTime { get; set; }

            public RR(double rdata, string rtime)
            {
                this.rData = rdata;
                this.rTime = rtime;
            }
        }

        public class Spo2
        {
            public Double sData { get; set; }

            public string sTime { get; set; }

            public Spo2(double sdata, string stime)
            {
                this.sData = sdata;
                this.sTime = stime;
            }
        }

        public class PR
        {
            public Double pData { get; set; }

            public string pTime { get; set; }

            public PR(double pdata, string ptime)
            {
                this.pData = pdata;
                this.pTime = ptime;
            }
        }

        public class Member
        {
            public string Name { get; set; }

            public string Avg { get; set; }

            public string Stdev { get; set; }

            public string Min { get; set; }

            public string Max { get; set; }

            public string Unit { get; set; }

            public string MaxTime { get; set; }

            public string MinTime { get; set; }
        }

        public class PatientData
        {
            public string ID { get; set; }

            public string Time { get; set; }

            public string ETCO2 { get; set; }

            public string RR { get; set; }

            public string SPO2 { get; set; }

            public string PR { get; set; }
        }

        /// <summary>
        /// The outer grid has a fixed 220-wide left column, an auto-sized column for the splitter
        /// and a star column for the tabs, and the ribbon spans all three. UniformGrid fills its
        /// children row by row, so each caption label in the patient panel sits beside the value
        /// label added right after it, and the statistics charts land in the order rChart2,
        /// sChart2, pChart2, eChart2. The tree view is added to the DockPanel last, so as the last
        /// child it fills the space left between the top and bottom docks.
        /// </summary>
        public void InitializeComponent()
        {
            this.Loaded += Window_Loaded;
            this.Closed += Window_Closed;

            grid = new Grid();
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition());
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(220) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            grid.ColumnDefinitions.Add(new ColumnDefinition());
            this.Content = grid;

            // ribbon
            xamRibbon1 = new XamRibbon();
            RibbonTabItem ribbonTab = new RibbonTabItem();
            RibbonGroup ribbonGroup = new RibbonGroup();
            ribbonGroup.Items.Add(CreateTool(ButtonTool_Click));
            ribbonGroup.Items.Add(CreateTool(ButtonTool_Click_DeleteData));
            Btn_Clear_Data = CreateTool(Btn_Clear_Data_Click);
            ribbonGroup.Items.Add(Btn_Clear_Data);
            ribbonGroup.Items.Add(CreateTool(ButtonTool_Click_1));
            ribbonGroup.Items.Add(CreateTool(ButtonTool_Click_2));
            ribbonGroup.Items.Add(CreateTool(ButtonTool_Click_7));
            ribbonTab.RibbonGroups.Add(ribbonGroup);
            xamRibbon1.Tabs.Add(ribbonTab);
            Grid.SetColumnSpan(xamRibbon1, 3);
            grid.Children.Add(xamRibbon1);

            // patient tree
            DockPanel leftPanel = new DockPanel();
            Grid.SetRow(leftPanel, 1);
            grid.Children.Add(leftPanel);

            treeViewDateName = new TreeView();
            treeViewDateName.SelectedItemChanged += treeViewDateName_SelectedItemChanged;
            treeViewDateName.GotFocus += treeViewDateName_GotFocus;

            // trend tab
            tabControl1 = new TabControl();
            Grid.SetRow(tabControl1, 1);
            Grid.SetColumn(tabControl1, 2);
            grid.Children.Add(tabControl1);

            tabItem1 = new TabItem { Header = "Trend" };
            tabControl1.Items.Add(tabItem1);
            Grid trendGrid = CreateTwoRowGrid();
            tabItem1.Content = trendGrid;

            UniformGrid trendCharts = new UniformGrid { Rows = 2, Columns = 2 };
            trendGrid.Children.Add(trendCharts);
            set = new Series();
            etco2 = AddChart(trendCharts, set, etco2_MouseDown);
            srr = new Series();
            rr = AddChart(trendCharts, srr, rr_MouseDown);
            ssp = new Series();
            spo2 = AddChart(trendCharts, ssp, spo2_MouseDown);
            spr = new Series();
            pr = AddChart(trendCharts, spr, pr_MouseDown);

            expander2 = new Expander { IsExpanded = true };
            Grid.SetRow(expander2, 1);
            trendGrid.Children.Add(expander2);
            WrapPanel trendSettings = new WrapPanel();
            expander2.Content = trendSettings;
            label1 = AddLabel(trendSettings);
            label3 = AddLabel(trendSettings);
            comboBoxhc = AddComboBox(trendSettings, comboBoxhc_SelectionChanged);
            comboBoxTrendPageNum = AddComboBox(trendSettings, comboBoxTrendPageNum_SelectionChanged);
            label20 = AddLabel(trendSettings);
            label22 = AddLabel(trendSettings);
            ecb = AddComboBox(trendSettings, ecb_SelectionChanged);
            label4 = AddLabel(trendSettings);
            scb = AddComboBox(trendSettings, scb_SelectionChanged);
            label5 = AddLabel(trendSettings);
            rcb = AddComboBox(trendSettings, rcb_SelectionChanged);
            label7 = AddLabel(trendSettings);
            pcb = AddComboBox(trendSettings, pcb_SelectionChanged);
            label8 = AddLabel(trendSettings);
            ecbdw = AddComboBox(trendSettings, ecbdw_SelectionChanged);
            label16 = AddLabel(trendSettings);
            label28 = AddLabel(trendSettings);
            label30 = AddLabel(trendSettings);
            bottomRightTitle = AddLabel(trendSettings);
            bottomLeftTitle = AddLabel(trendSettings);
            elabels = AddLabel(trendSettings);
            elabele = AddLabel(trendSettings);
            label33 = AddLabel(trendSettings);
            label34 = AddLabel(trendSettings);
            edw = AddLabel(trendSettings);
            rdw = AddLabel(trendSettings);
            sdw = AddLabel(trendSettings);
            bottomRightUnit = AddLabel(trendSettings);
            rrRangeMaxValue = AddTextBox(trendSettings);
            button1 = AddButton(trendSettings, "Set", button1_Click);
            button2 = AddButton(trendSettings, "Set", button2_Click_1);
            etco2RangeMaxValue = AddTextBox(trendSettings);
            button3 = AddButton(trendSettings, "Set", button3_Click_1);
            spo2RangeMaxValue = AddTextBox(trendSettings);
            button4 = AddButton(trendSettings, "Set", button4_Click_1);
            prRangeMaxValue = AddTextBox(trendSettings);
            etco2RangeMinValue = AddTextBox(trendSettings);
            spo2RangeMinValue = AddTextBox(trendSettings);
            rrRangeMinValue = AddTextBox(trendSettings);
            prRangeMinValue = AddTextBox(trendSettings);

            // data tab
            TabItem dataTab = new TabItem { Header = "Data" };
            tabControl1.Items.Add(dataTab);
            Grid dataGridPanel = CreateTwoRowGrid();
            dataTab.Content = dataGridPanel;

            dataGrid2 = new DataGrid();
            dataGridPanel.Children.Add(dataGrid2);
            WrapPanel dataSettings = new WrapPanel();
            Grid.SetRow(dataSettings, 1);
            dataGridPanel.Children.Add(dataSettings);
            label14 = AddLabel(dataSettings);
            label18 = AddLabel(dataSettings);
            comboBox1 = AddComboBox(dataSettings, comboBox1_SelectionChanged);
            label24 = AddLabel(dataSettings);
            label25 = AddLabel(dataSettings);
            comboBoxPageNum = AddComboBox(dataSettings, comboBoxPageNum_SelectionChanged);
            exportCurrentPageOfData = AddButton(dataSettings, "Export Current Page", ExportCurrentPage2Excel);
            exportAllData = AddButton(dataSettings, "Export All", ExportAllPages2Excel);

            // histogram tab
            TabItem histogramTab = new TabItem { Header = "Histogram" };
            tabControl1.Items.Add(histogramTab);
            Grid histogramGrid = CreateTwoRowGrid();
            histogramTab.Content = histogramGrid;

            UniformGrid histogramCharts = new UniformGrid { Rows = 2, Columns = 2 };
            histogramGrid.Children.Add(histogramCharts);
            set2 = new Series();
            etco22 = AddChart(histogramCharts, set2, etco22_MouseDown);
            srr2 = new Series();
            rr2 = AddChart(histogramCharts, srr2, rr2_MouseDown);
            ssp2 = new Series();
            spo22 = AddChart(histogramCharts, ssp2, spo22_MouseDown);
            spr2 = new Series();
            pr2 = AddChart(histogramCharts, spr2, pr2_MouseDown_1);

            WrapPanel histogramSettings = new WrapPanel();
            Grid.SetRow(histogramSettings, 1);
            histogramGrid.Children.Add(histogramSettings);
            comboBox2 = AddComboBox(histogramSettings, comboBox2_SelectionChanged);
            label26 = AddLabel(histogramSettings);
            label27 = AddLabel(histogramSettings);
            label29 = AddLabel(histogramSettings);
            comboBox3 = AddComboBox(histogramSettings, comboBox3_SelectionChanged);
            labelss = AddLabel(histogramSettings);
            labelee = AddLabel(histogramSettings);
            label37 = AddLabel(histogramSettings);
            label38 = AddLabel(histogramSettings);
            label35 = AddLabel(histogramSettings);
            label36 = AddLabel(histogramSettings);
            histogramBottomRightTitle = AddLabel(histogramSettings);
            histogramBottomLeftTitle = AddLabel(histogramSettings);
            edw2 = AddLabel(histogramSettings);
            label42 = AddLabel(histogramSettings);
            label43 = AddLabel(histogramSettings);
            label44 = AddLabel(histogramSettings);
            label46 = AddLabel(histogramSettings);
            label47 = AddLabel(histogramSettings);
            label48 = AddLabel(histogramSettings);
            histogramBottomRightUnit = AddLabel(histogramSettings);

            // statistics tab
            TabItem statisticsTab = new TabItem { Header = "Statistics" };
            tabControl1.Items.Add(statisticsTab);
            Grid statisticsGrid = new Grid();
            statisticsGrid.RowDefinitions.Add(new RowDefinition());
            statisticsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            statisticsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            statisticsTab.Content = statisticsGrid;

            UniformGrid statisticsCharts = new UniformGrid { Rows = 2, Columns = 2 };
            statisticsGrid.Children.Add(statisticsCharts);
            rChart2 = AddChart(statisticsCharts, null, null);

            dataGrid1 = new DataGrid();
            Grid.SetRow(dataGrid1, 1);
            statisticsGrid.Children.Add(dataGrid1);

            WrapPanel statisticsSettings = new WrapPanel();
            Grid.SetRow(statisticsSettings, 2);
            statisticsGrid.Children.Add(statisticsSettings);
            label10 = AddLabel(statisticsSettings);
            qs = AddTextBox(statisticsSettings);
            label12 = AddLabel(statisticsSettings);
            label2 = AddLabel(statisticsSettings);
            jl = AddTextBox(statisticsSettings);
            yw = AddTextBox(statisticsSettings);
            sChart2 = AddChart(statisticsCharts, null, null);
            pChart2 = AddChart(statisticsCharts, null, null);
            eChart2 = AddChart(statisticsCharts, null, null);
            pedw = AddLabel(statisticsSettings);
            prdw = AddLabel(statisticsSettings);
            label50 = AddLabel(statisticsSettings);
            label51 = AddLabel(statisticsSettings);

            textBlockHospitalName = new TextBlock();
            DockPanel.SetDock(textBlockHospitalName, Dock.Top);
            leftPanel.Children.Add(textBlockHospitalName);

            // patient info
            tabControl2 = new TabControl();
            tabItem2 = new TabItem { Header = "Patient Info" };
            tabControl2.Items.Add(tabItem2);
            UniformGrid patientPanel = new UniformGrid { Columns = 2 };
            tabItem2.Content = patientPanel;
            label6 = AddLabel(patientPanel);
            labelNameValue = AddLabel(patientPanel);
            label9 = AddLabel(patientPanel);
            labelAgeValue = AddLabel(patientPanel);
            label11 = AddLabel(patientPanel);
            labelSexValue = AddLabel(patientPanel);
            label13 = AddLabel(patientPanel);
            labelHightValue = AddLabel(patientPanel);
            label15 = AddLabel(patientPanel);
            labelWeightValue = AddLabel(patientPanel);
            label17 = AddLabel(patientPanel);
            labelRoomValue = AddLabel(patientPanel);
            label19 = AddLabel(patientPanel);
            labelNumValue = AddLabel(patientPanel);
            label21 = AddLabel(patientPanel);
            labelStartTime = AddLabel(patientPanel);
            label23 = AddLabel(patientPanel);
            labelEndTime = AddLabel(patientPanel);
            label41 = AddLabel(patientPanel);
            label45 = AddLabel(patientPanel);
            DockPanel.SetDock(tabControl2, Dock.Bottom);
            leftPanel.Children.Add(tabControl2);

            leftPanel.Children.Add(treeViewDateName);

            gridSplitter = new GridSplitter { Width = 5, HorizontalAlignment = HorizontalAlignment.Stretch };
            Grid.SetRow(gridSplitter, 1);
            Grid.SetColumn(gridSplitter, 1);
            grid.Children.Add(gridSplitter);
        }

        /// <summary>
        /// Row 0 takes all remaining height and row 1 sizes to its content. Children added without
        /// Grid.SetRow land in row 0, which is how each tab's chart area fills the page while its
        /// settings panel sits below.
        /// </summary>
        private static Grid CreateTwoRowGrid()
        {
            Grid panel = new Grid();
            panel.RowDefinitions.Add(new RowDefinition());
            panel.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            return panel;
        }

        private static ButtonTool CreateTool(RoutedEventHandler handler)
        {
            ButtonTool tool = new ButtonTool();
            tool.Click += handler;
            return tool;
        }

        private static Label AddLabel(Panel panel)
        {
            Label label = new Label();
            panel.Children.Add(label);
            return label;
        }

        private static TextBox AddTextBox(Panel panel)
        {
            TextBox textBox = new TextBox { MinWidth = 50 };
            panel.Children.Add(textBox);
            return textBox;
        }

        private static ComboBox AddComboBox(Panel panel, SelectionChangedEventHandler handler)
        {
            ComboBox comboBox = new ComboBox { MinWidth = 80 };
            comboBox.SelectionChanged += handler;
            panel.Children.Add(comboBox);
            return comboBox;
        }

        private static Button AddButton(Panel panel, string content, RoutedEventHandler handler)
        {
            Button button = new Button { Content = content };
            button.Click += handler;
            panel.Children.Add(button);
            return button;
        }

        /// <summary>
        /// The series and the handler may each be null; the statistics charts pass both as null, so
        /// they start with no series and no mouse handler.
        /// </summary>
        private static XamChart AddChart(Panel panel, Series series, MouseButtonEventHandler handler)
        {
            XamChart chart = new XamChart();
            if (series != null)
            {
                chart.Series.Add(series);
            }
            if (handler != null)
            {
                chart.MouseDown += handler;
            }
            panel.Children.Add(chart);
            return chart;
        }

        /// <summary>
        /// If TryReadRange returns false, the axis is left unchanged. Otherwise AutoRange is
        /// switched off so the chart uses the typed Maximum and Minimum instead of fitting its
        /// data, and Refresh redraws it with the new bounds.
        /// </summary>
        private void button3_Click_1(object sender, RoutedEventArgs e)//set params for spo2
        {
            double max, min;
            if (!TryReadRange(spo2RangeMaxValue, spo2RangeMinValue, out max, out min))
                return;
            spo2.Axes[0].AxisType = AxisType.PrimaryY;
            spo2.Axes[0].AutoRange = false;
            spo2.Axes[0].Maximum = max;
            spo2.Axes[0].Minimum = min;
            spo2.Axes[0].Unit = 10;
            spo2.Refresh();
        }

        /// <summary>
        /// Same steps as the SpO2 button, applied to the PR chart and its two text boxes.
        /// </summary>
        private void button4_Click_1(object sender, RoutedEventArgs e) //set params for pr
        {
            double max, min;
            if (!TryReadRange(prRangeMaxValue, prRangeMinValue, out max, out min))
                return;
            pr.Axes[0].AxisType = AxisType.PrimaryY;
            pr.Axes[0].AutoRange = false;
            pr.Axes[0].Maximum = max;
            pr.Axes[0].Minimum = min;
            pr.Axes[0].Unit = 10;
            pr.Refresh();
        }

        /// <summary>
        /// Expects the selected tree node to be a patient node whose DisplayName is the PID and
        /// whose first child's DisplayName parses as a date and time. If nothing is selected, the
        /// node has no children, or the text does not parse, the exception is caught and no dialog
        /// opens.
        /// </summary>
        private void ModifyPatientInfoClicked(object sender, RoutedEventArgs e)
        {
            try
            {
                WindowPatientInfo pi = new WindowPatientInfo();
                PropertyNodeItem cur_item = this.treeViewDateName.SelectedItem as PropertyNodeItem;
                PropertyNodeItem child_item = cur_item.Children.First();
                pi.PID = cur_item.DisplayName;
                pi.QueryDateTime = DateTime.Parse(child_item.DisplayName);
                pi.Parent = this;
                pi.OperType = PatientInfoOperation.Alter;
                pi.ShowDialog();
            }
            catch { }
        }

        /// <summary>
        /// Exports only dt, the table for the page on screen. A fresh workbook is built each time,
        /// and the table is inserted at row 1, column 1 with its column names as the header row.
        /// spireSheet must be set before SaveExcelToFile runs, because that method styles this
        /// sheet.
        /// </summary>
        private void ExportCurrentPage2Excel(object sender, RoutedEventArgs e)
        {
            spireBook = new Workbook();
            spireSheet = spireBook.Worksheets[0];
            spireSheet.InsertDataTable(dt, true, 1, 1);

            SaveExcelToFile(dt);
        }

        /// <summary>
        /// Same as the current-page export, but uses allDT, the table holding every page.
        /// </summary>
        private void ExportAllPages2Excel(object sender, RoutedEventArgs e)
        {
            spireBook = new Workbook();
            spireSheet = spireBook.Worksheets[0];
            spireSheet.InsertDataTable(allDT, true, 1, 1);

            SaveExcelToFile(allDT);
        }

        private void SaveExcelToFile(DataTable dataTable)
        {
            // Row 1 is the header, so the widths and the date format start at row 2, and column 2
            // is shown as a date and time. These styles touch only the workbook; the PDF is drawn
            // straight from the DataTable.
            spireSheet.Range[1, 1, spireSheet.LastDataRow, spireSheet.LastDataColumn].Style.HorizontalAlignment = HorizontalAlignType.Center;
            spireSheet.Range[2, 2, spireSheet.LastDataRow, 2].ColumnWidth = 20;
            spireSheet.Range[2, 4, spireSheet.LastDataRow, 4].ColumnWidth = 20;
            spireSheet.Range[2, 2, spireSheet.LastDataRow, 2].Style.NumberFormat = "mm/dd/yyyy h:mm:ss";


            Microsoft.Win32.SaveFileDialog dlg = new Microsoft.Win32.SaveFileDialog();
            dlg.DefaultExt = ".csv";
            dlg.Filter = "CSV files (*.csv)|*.csv|PDF files (*.pdf)|*.pdf|Excel files (*.xlsx)|*.xlsx";
            // ShowDialog returns a nullable bool, and comparing it with true treats both cancel
            // and null as no save.
            if (dlg.ShowDialog() == true)
            {
                // Only a name ending in .pdf, in any letter case, takes the PDF route; every other
                // name is saved by Spire.XLS from the styled workbook.
                if (dlg.FileName.EndsWith(".pdf", StringComparison.OrdinalIgnoreCase))
                {
                    //Create a new PDF document
                    PdfDocument document = new PdfDocument();

                    //Add the first page
                    PdfPage page1 = document.Pages.Add();

                    //Creates a PDF grid
                    PdfGrid pdfGrid = new PdfGrid();

                    //Add list to PDF grid.
                    pdfGrid.DataSource = dataTable;

                    //Draw grid to the page of PDF document.
                    pdfGrid.Style = new PdfGridStyle() { CellPadding = new PdfPaddings(5, 5, 5, 5) };
                    pdfGrid.Draw(page1, new System.Drawing.PointF(10, 10));

                    document.Save(dlg.FileName);
                    document.Close(true);
                }
                else
                {
                    spireBook.SaveToFile(dlg.FileName);
                }
                
            }
        }
    }
}
