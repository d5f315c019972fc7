/*
 * Shows one logged data table as a zoomable scatter chart and lets the user reset the zoom or save
 * the picture as PNG. The constructor picks one of four layouts from graphType, binds the table as
 * the chart's DataSource and adds point series. Every series takes column 0 as X and finds its Y
 * column by name or by position. The reset and export buttons are wired in InitializeComponent and
 * act later on the chart the constructor built.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;

namespace Velrotor
{
  public class FormChart : Form
  {
    private IContainer components;

    private Chart chart1;

    private Panel panelGraphBottom;

    private Button buttonReset;

    private Panel panelMain;

    private Button buttonExport;

    public DataTable dataTable { get; set; }

    public int graphType { get; set; }

    public string path { get; set; }

    /// <summary>
    /// Builds the whole chart once. graphType 1 plots the primary/ambient difference with
    /// ventilation, 2 plots four temperatures, 3 plots dew point with secondary temperature and
    /// heating flags, and 4 plots humidity with pressure on a second axis. Any other value returns
    /// right after the common setup. A layout throws if a column it names is missing, because
    /// DataColumnCollection returns null for an unknown name and ColumnName is then read on that
    /// null.
    /// </summary>
    public FormChart(int graphType, DataTable dataTable, string path)
    {
      InitializeComponent();
      ChartArea chartArea = chart1.ChartAreas[0];
      // Mouse selection zooms on X and on both Y axes, and ButtonReset_Click undoes it; only
      // layout 4 puts data on AxisY2.
      chartArea.AxisX.ScaleView.Zoomable = true;
      chartArea.CursorX.AutoScroll = true;
      chartArea.CursorX.IsUserSelectionEnabled = true;
      chartArea.AxisY.ScaleView.Zoomable = true;
      chartArea.AxisY2.ScaleView.Zoomable = true;
      chartArea.CursorY.AutoScroll = true;
      chartArea.CursorY.IsUserSelectionEnabled = true;
      // Replaces the designer's "Temps (sec)" title; X values are plotted from column 0 as they
      // are.
      chartArea.AxisX.Title = "temps (min.)";
      chartArea.AxisX.LabelStyle.Format = "{0}";
      chartArea.AxisX.MajorGrid.LineColor = Color.LightGray;
      chartArea.AxisY.MajorGrid.LineColor = Color.LightGray;
      chartArea.AxisX.ScrollBar.BackColor = Color.White;
      chartArea.AxisY.ScrollBar.BackColor = Color.White;
      chartArea.AxisX.ScrollBar.ButtonColor = Color.LightGray;
      chartArea.AxisY.ScrollBar.ButtonColor = Color.LightGray;
      chartArea.AxisX.ScrollBar.LineColor = Color.LightGray;
      chartArea.AxisY.ScrollBar.LineColor = Color.LightGray;
      // Caption shows the file name without its directory. Its anchor is in chart-relative
      // percentages: 50 centres it horizontally, and BottomCenter puts its lower edge at the
      // anchor.
      TextAnnotation textAnnotation = new TextAnnotation();
      textAnnotation.Text = "fichier : " + Path.GetFileName(path);
      textAnnotation.AnchorX = 50.0;
      textAnnotation.AnchorY = 9.0;
      textAnnotation.Alignment = ContentAlignment.BottomCenter;
      chart1.Annotations.Add(textAnnotation);
      if (graphType == 1)
      {
        chart1.DataSource = dataTable;
        // Removes the designer's Series1 so that only the series added below are bound to the
        // table.
        chart1.Series.Clear();
        Title title = new Title();
        title.Font = new Font("Arial", 12f, FontStyle.Bold);
        title.Text = "Différence de Température Primaire / Ambiance";
        chart1.Titles.Add(title);
        chartArea.AxisY.Title = "delta Température (°C)";
        // Fixed range that is not derived from the data; points beyond ±15.1 fall outside the plot
        // area.
        chartArea.AxisY.Minimum = -15.1;
        chartArea.AxisY.Maximum = 15.1;
        Series series = new Series();
        series.XValueMember = dataTable.Columns[0].ColumnName;
        series.YValueMembers = dataTable.Columns["différence Primaire/Ambiance"].ColumnName;
        series.ChartType = SeriesChartType.Point;
        series.IsVisibleInLegend = true;
        series.MarkerStyle = MarkerStyle.Circle;
        series.MarkerSize = 9;
        series.MarkerColor = Color.CornflowerBlue;
        series.LegendText = "Différence Primaire / Ambiance";
        Series seriesVentilation = new Series();
        seriesVentilation.XValueMember = dataTable.Columns[0].ColumnName;
        seriesVentilation.YValueMembers = dataTable.Columns["ventilation"].ColumnName;
        seriesVentilation.MarkerSize = 14;
        seriesVentilation.ChartType = SeriesChartType.Point;
        seriesVentilation.MarkerStyle = MarkerStyle.Circle;
        seriesVentilation.IsVisibleInLegend = true;
        seriesVentilation.MarkerColor = Color.Crimson;
        seriesVentilation.LegendText = "Ventilation ON";
        // Series are drawn in collection order, so the size-14 crimson ventilation markers go down
        // first. The size-9 difference markers are then painted over any ventilation marker at the
        // same spot.
        chart1.Series.Add(seriesVentilation);
        chart1.Series.Add(series);
        chart1.Update();
      }
      else if (graphType == 2)
      {
        chart1.DataSource = dataTable;
        chart1.Series.Clear();
        Title title2 = new Title();
        title2.Font = new Font("Arial", 12f, FontStyle.Bold);
        title2.Text = "Evolution des Températures";
        chart1.Titles.Add(title2);
        chartArea.AxisY.Title = "Températures (°C)";
        chartArea.AxisY.Minimum = -20.0;
        chartArea.AxisY.Maximum = 50.0;
        // Columns 1 to 4 are taken by position rather than by name, so the table needs at least
        // five columns in this order. The legend names are tied to those positions. No marker
        // colour is set, so the chart palette picks the colours.
        for (int i = 1; i < 5; i++)
        {
          Series seriesTemperature = new Series();
          seriesTemperature.XValueMember = dataTable.Columns[0].ColumnName;
          seriesTemperature.YValueMembers = dataTable.Columns[i].ColumnName;
          seriesTemperature.ChartType = SeriesChartType.Point;
          seriesTemperature.IsVisibleInLegend = true;
          seriesTemperature.MarkerSize = 9;
          if (i == 1)
          {
            seriesTemperature.LegendText = "T Ambiance";
          }
          else if (i == 2)
          {
            seriesTemperature.LegendText = "T Primaire";
          }
          else if (i == 3)
          {
            seriesTemperature.LegendText = "T Secondaire";
          }
          else if (i == 4)
          {
            seriesTemperature.LegendText = "T Araignée";
          }
          chart1.Series.Add(seriesTemperature);
        }
      }
      else if (graphType == 3)
      {
        chart1.DataSource = dataTable;
        chart1.Series.Clear();
        Title title3 = new Title();
        title3.Font = new Font("Arial", 12f, FontStyle.Bold);
        title3.Text = "Point de Rosée Vs Température Secondaire";
        chart1.Titles.Add(title3);
        chartArea.AxisY.Title = "Températures (°C)";
        chartArea.AxisY.Minimum = -20.0;
        chartArea.AxisY.Maximum = 50.0;
        Series seriesRosee = new Series();
        seriesRosee.XValueMember = dataTable.Columns[0].ColumnName;
        seriesRosee.YValueMembers = dataTable.Columns["Point de rosee"].ColumnName;
        seriesRosee.ChartType = SeriesChartType.Point;
        seriesRosee.IsVisibleInLegend = true;
        seriesRosee.MarkerStyle = MarkerStyle.Circle;
        seriesRosee.MarkerSize = 10;
        seriesRosee.MarkerColor = Color.DeepSkyBlue;
        seriesRosee.LegendText = "Point de Rosée";
        Series seriesSecondaire = new Series();
        seriesSecondaire.XValueMember = dataTable.Columns[0].ColumnName;
        seriesSecondaire.YValueMembers = dataTable.Columns["T secondaire"].ColumnName;
        seriesSecondaire.MarkerSize = 11;
        seriesSecondaire.ChartType = SeriesChartType.Point;
        seriesSecondaire.MarkerStyle = MarkerStyle.Circle;
        seriesSecondaire.IsVisibleInLegend = true;
        seriesSecondaire.MarkerColor = Color.Gold;
        seriesSecondaire.LegendText = "T Secondaire";
        Series seriesChauffageSecondaire = new Series();
        seriesChauffageSecondaire.XValueMember = dataTable.Columns[0].ColumnName;
        seriesChauffageSecondaire.YValueMembers = dataTable.Columns["chauffage secondaire"].ColumnName;
        seriesChauffageSecondaire.MarkerSize = 6;
        seriesChauffageSecondaire.ChartType = SeriesChartType.Point;
        seriesChauffageSecondaire.MarkerStyle = MarkerStyle.Circle;
        seriesChauffageSecondaire.IsVisibleInLegend = true;
        seriesChauffageSecondaire.MarkerColor = Color.Crimson;
        seriesChauffageSecondaire.LegendText = "Chauffage Secondaire ON";
        Series seriesChauffageCorrecteur = new Series();
        seriesChauffageCorrecteur.XValueMember = dataTable.Columns[0].ColumnName;
        seriesChauffageCorrecteur.YValueMembers = dataTable.Columns["chauffage correcteur"].ColumnName;
        seriesChauffageCorrecteur.MarkerSize = 15;
        seriesChauffageCorrecteur.ChartType = SeriesChartType.Point;
        seriesChauffageCorrecteur.MarkerStyle = MarkerStyle.Circle;
        seriesChauffageCorrecteur.IsVisibleInLegend = true;
        seriesChauffageCorrecteur.MarkerColor = Color.DarkOliveGreen;
        seriesChauffageCorrecteur.LegendText = "Chauffage Correcteur ON";
        // The size-15 correcteur markers go in first and lie beneath the rest, and the size-6
        // chauffage secondaire markers go last and are drawn on top.
        chart1.Series.Add(seriesChauffageCorrecteur);
        chart1.Series.Add(seriesRosee);
        chart1.Series.Add(seriesSecondaire);
        chart1.Series.Add(seriesChauffageSecondaire);
        chart1.Update();
      }
      else
      {
        // An unknown type stops here with the annotation and axis settings applied but no data
        // bound.
        if (graphType != 4)
        {
          return;
        }
        chart1.DataSource = dataTable;
        chart1.Series.Clear();
        Title title4 = new Title();
        title4.Font = new Font("Arial", 12f, FontStyle.Bold);
        title4.Text = "Evolution Pression et Humidité";
        chart1.Titles.Add(title4);
        // The primary axis is a fixed 0–100 scale for humidity; pressure gets its own secondary
        // axis below.
        chartArea.AxisY.Minimum = 0.0;
        chartArea.AxisY.Maximum = 100.0;
        try
        {
          // Centres the secondary axis on the mean pressure with 10 hPa either side. For example,
          // an average of 1013.2 gives a range of 1003.2 to 1023.2, labelled every 2 as set
          // further down.
          object value = dataTable.Compute("Avg(Pression)", "");
          chartArea.AxisY2.Minimum = Convert.ToDouble(value) - 10.0;
          chartArea.AxisY2.Maximum = Convert.ToDouble(value) + 10.0;
        }
        catch
        {
          chartArea.AxisY2.Minimum = 800.0;
          chartArea.AxisY2.Maximum = 1300.0;
        }
        Series seriesHumidite = new Series();
        seriesHumidite.XValueMember = dataTable.Columns[0].ColumnName;
        seriesHumidite.YValueMembers = dataTable.Columns["Humidite"].ColumnName;
        seriesHumidite.ChartType = SeriesChartType.Point;
        chartArea.AxisY.Title = "Humidité relative (%)";
        // Only the primary axis draws grid lines, so the two scales do not overlay two grids.
        chartArea.AxisY2.MajorGrid.Enabled = false;
        seriesHumidite.IsVisibleInLegend = true;
        seriesHumidite.LegendText = "Humidité";
        Series seriesPression = new Series();
        // Binds pressure to AxisY2; without this it would be plotted on the 0–100 humidity scale.
        seriesPression.YAxisType = AxisType.Secondary;
        seriesPression.XValueMember = dataTable.Columns[0].ColumnName;
        seriesPression.YValueMembers = dataTable.Columns["Pression"].ColumnName;
        seriesPression.ChartType = SeriesChartType.Point;
        chartArea.AxisY2.Title = "Pression (hPa)";
        chartArea.AxisY2.Interval = 2.0;
        chartArea.AxisY2.LabelStyle.Format = "{0}";
        seriesPression.IsVisibleInLegend = true;
        seriesPression.LegendText = dataTable.Columns["Pression"].ColumnName;
        chart1.Series.Add(seriesPression);
        chart1.Series.Add(seriesHumidite);
      }
    }

    /// <summary>
    /// Undoes every stacked zoom level on all three axes at once; ZoomReset(0) returns each axis to
    /// its full view.
    /// </summary>
    private void ButtonReset_Click(object sender, EventArgs e)
    {
      chart1.ChartAreas[0].AxisX.ScaleView.ZoomReset(0);
      chart1.ChartAreas[0].AxisY.ScaleView.ZoomReset(0);
      chart1.ChartAreas[0].AxisY2.ScaleView.ZoomReset(0);
    }

    /// <summary>
    /// Asks for a PNG destination. Returns null when the dialog closes any way other than OK, and
    /// the dialog is disposed on both paths.
    /// </summary>
    private string SaveFile()
    {
      using (SaveFileDialog saveFileDialog = new SaveFileDialog())
      {
        saveFileDialog.InitialDirectory = "c:\\";
        saveFileDialog.Filter = "png file|*.png";
        if (saveFileDialog.ShowDialog() == DialogResult.OK)
        {
          return saveFileDialog.FileName;
        }
        return null;
      }
    }

    private void ButtonExport_Click(object sender, EventArgs e)
    {
      string filePath = SaveFile();
      if (filePath != null)
      {
        // Always writes PNG data whatever extension was typed, and renders the chart as currently
        // displayed, including any zoom.
        chart1.SaveImage(filePath, ChartImageFormat.Png);
      }
    }

    /// <summary>
    /// Disposes designer components when present. base.Dispose also disposes the chart, panels and
    /// buttons, because they sit in the form's Controls.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Designer layout: the chart fills panelMain and the buttons sit in a 38-pixel bottom strip.
    /// panelGraphBottom is added to Controls after panelMain, so it is docked first and panelMain
    /// fills what remains. The Series1 and the "Temps (sec)" title made here are replaced by the
    /// constructor.
    /// </summary>
    private void InitializeComponent()
    {
      ChartArea chartArea = new ChartArea();
      Legend legend = new Legend();
      Series series = new Series();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormChart));
      chart1 = new Chart();
      panelGraphBottom = new Panel();
      buttonExport = new Button();
      buttonReset = new Button();
      panelMain = new Panel();
      ((System.ComponentModel.ISupportInitialize)chart1).BeginInit();
      panelGraphBottom.SuspendLayout();
      panelMain.SuspendLayout();
      SuspendLayout();
      chartArea.AxisX.Title = "Temps (sec)";
      chartArea.AxisX2.LabelStyle.Format = "0";
      chartArea.AxisX2.MajorGrid.Enabled = false;
      chartArea.AxisX2.MajorTickMark.Enabled = false;
      chartArea.Name = "ChartArea1";
      chart1.ChartAreas.Add(chartArea);
      chart1.Dock = DockStyle.Fill;
      legend.Font = new Font("Microsoft Sans Serif", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
      legend.IsTextAutoFit = false;
      legend.Name = "Legend1";
      chart1.Legends.Add(legend);
      chart1.Location = new Point(0, 0);
      chart1.Margin = new Padding(2);
      chart1.Name = "chart1";
      series.ChartArea = "ChartArea1";
      series.Legend = "Legend1";
      series.Name = "Series1";
      chart1.Series.Add(series);
      chart1.Size = new Size(1183, 657);
      chart1.TabIndex = 0;
      chart1.Text = "chart1";
      panelGraphBottom.BackColor = Color.White;
      panelGraphBottom.Controls.Add(buttonExport);
      panelGraphBottom.Controls.Add(buttonReset);
      panelGraphBottom.Dock = DockStyle.Bottom;
      panelGraphBottom.Location = new Point(0, 657);
      panelGraphBottom.Name = "panelGraphBottom";
      panelGraphBottom.Size = new Size(1183, 38);
      panelGraphBottom.TabIndex = 1;
      buttonExport.BackColor = Color.Gray;
      buttonExport.FlatStyle = FlatStyle.Flat;
      buttonExport.ForeColor = Color.White;
      buttonExport.Location = new Point(893, 6);
      buttonExport.Name = "buttonExport";
      buttonExport.Size = new Size(106, 24);
      buttonExport.TabIndex = 1;
      buttonExport.Text = "Export (.png)";
      buttonExport.UseVisualStyleBackColor = false;
      buttonExport.Click += new EventHandler(ButtonExport_Click);
      buttonReset.BackColor = Color.Crimson;
      buttonReset.FlatStyle = FlatStyle.Flat;
      buttonReset.ForeColor = Color.White;
      buttonReset.Location = new Point(1019, 6);
      buttonReset.Name = "buttonReset";
      buttonReset.Size = new Size(106, 24);
      buttonReset.TabIndex = 0;
      buttonReset.Text = "Reset";
      buttonReset.UseVisualStyleBackColor = false;
      buttonReset.Click += new EventHandler(ButtonReset_Click);
      panelMain.Controls.Add(chart1);
      panelMain.Dock = DockStyle.Fill;
      panelMain.Location = new Point(0, 0);
      panelMain.Name = "panelMain";
      panelMain.Size = new Size(1183, 657);
      panelMain.TabIndex = 2;
      AutoScaleDimensions = new SizeF(6f, 13f);
      AutoScaleMode = AutoScaleMode.Font;
      ClientSize = new Size(1183, 695);
      Controls.Add(panelMain);
      Controls.Add(panelGraphBottom);
      Icon = (Icon)resources.GetObject("$this.Icon");
      Margin = new Padding(2);
      Name = "FormChart";
      Text = "Graphique Sysaria";
      ((System.ComponentModel.ISupportInitialize)chart1).EndInit();
      panelGraphBottom.ResumeLayout(false);
      panelMain.ResumeLayout(false);
      ResumeLayout(false);
    }
  }
}
