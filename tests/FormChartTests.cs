/*
 * Checks FormChart's four graph types against a three-row table built by FormMain's private
 * CreateTable and filled the way measurement loading fills it. Every test runs on the shared UI
 * thread. One test binds the chart and compares series columns and points. Another exports the
 * drawn chart through the file dialog and scans the PNG, and the last zooms with simulated mouse
 * input before pressing reset.
 */
using System;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using Xunit;

namespace Velrotor.Tests
{
  // Les quatre graphiques de FormChart sur une petite table Sysaria, telle que DisplayGraph la laisse.
  public class FormChartTests
  {
    private static DataTable Table()
    {
      // CreateTable is private and static, so it is reached by reflection and invoked with no
      // instance and no arguments.
      var table = (DataTable)typeof(FormMain).GetMethod("CreateTable", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).Invoke(null, null);
      // temps(min), T ambiance, T primaire, T secondaire, T araignee, Humidite, Pression, Point de rosee, Altitude, V,
      // chauffage secondaire, ventilation, chauffage correcteur (vides si OFF), différence Primaire/Ambiance
      table.Rows.Add(0f, 8f, 9.5f, 9f, 8.3f, 60f, 1013f, 1f, 152f, 12.4f, "9", "-1.5", null, -1.5f);
      // Null cells in the text columns become DBNull, meaning a heater or fan that is OFF, so this
      // middle row gives no point in those series.
      table.Rows.Add(2f, 7f, 8f, 7.5f, 7.2f, 65f, 1012f, 1.5f, 152f, 12.3f, null, null, null, -1f);
      table.Rows.Add(4f, 6f, 6.5f, 6.2f, 6.1f, 70f, 1011f, 2f, 152f, 12.2f, "6.2", null, "6.2", -0.5f);
      return table;
    }

    private static Chart Chart(FormChart form) => Ui.Get<Chart>(form, "chart1");

    [Theory]
    [InlineData(1, "ventilation|différence Primaire/Ambiance")]
    [InlineData(2, "T ambiance|T primaire|T secondaire|T araignee")]
    [InlineData(3, "chauffage correcteur|Point de rosee|T secondaire|chauffage secondaire")]
    [InlineData(4, "Pression|Humidite")]
    public void Graphique_LieSesSeriesAuxColonnesDeLaTable(int graphType, string columns)
    {
      Ui.Run(() =>
      {
        DataTable table = Table();
        Chart chart = Chart(new FormChart(graphType, table, "mesures.csv"));
        // DataBind fills the series points from the table before they are compared.
        chart.DataBind();
        Assert.Equal(columns.Split('|'), chart.Series.Select(s => s.YValueMembers));
        foreach (Series series in chart.Series)
        {
          // une cellule vide ne donne pas de point, une cellule texte se lit avec '.'
          var expected = table.Rows.Cast<DataRow>().Where(r => r[series.YValueMembers] != DBNull.Value)
            .Select(r => new PointF((float)r[0], Convert.ToSingle(r[series.YValueMembers], CultureInfo.InvariantCulture)));
          Assert.Equal(expected, series.Points);
        }
        // Of the four graphs, only graph 4 puts its first series, Pression, on the secondary Y
        // axis.
        Assert.Equal(graphType == 4 ? AxisType.Secondary : AxisType.Primary, chart.Series[0].YAxisType);
      });
    }

    [Fact]
    public void Export_EcritLeGraphiqueDessineEnPng()
    {
      // The image is read only after Ui.Run has disposed the form, once the export has written it.
      string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".png");
      Ui.Run(() =>
      {
        var form = new FormChart(1, Table(), "mesures.csv");
        form.Show();
        Ui.OnDialog(dialog => Ui.ChooseFile(dialog, path));
        Ui.Get<Button>(form, "buttonExport").PerformClick();
      });
      using (var image = new Bitmap(path))
      {
        Assert.Equal(ImageFormat.Png, image.RawFormat);
        // Pixels are read row by row, so index i maps to x = i % width and y = i / width; with a
        // width of 800, index 801 is pixel (1, 1).
        var colors = Enumerable.Range(0, image.Width * image.Height).Select(i => image.GetPixel(i % image.Width, i / image.Width).ToArgb()).ToList();
        // points de la ventilation et de la différence Primaire/Ambiance
        Assert.Contains(Color.Crimson.ToArgb(), colors);
        Assert.Contains(Color.CornflowerBlue.ToArgb(), colors);
      }
    }

    [Fact]
    public void Reset_RendLaPlageEntiereApresUnZoom()
    {
      Ui.Run(() =>
      {
        // Graph 4 is used because its Pression series sits on the secondary axis, so AxisY2 also
        // takes part in the zoom.
        var form = new FormChart(4, Table(), "mesures.csv");
        form.Show();
        Chart chart = Chart(form);
        // Paints the chart synchronously so the plot area is laid out before the mouse coordinates
        // below are applied to it.
        chart.Refresh();
        // sélection à la souris au milieu de la zone de tracé
        foreach (var (name, x, y) in new[] { ("OnMouseDown", 300, 250), ("OnMouseMove", 600, 400), ("OnMouseUp", 600, 400) })
          typeof(Control).GetMethod(name, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
            .Invoke(chart, new object[] { new MouseEventArgs(MouseButtons.Left, 1, x, y, 0) });
        ChartArea area = chart.ChartAreas[0];
        Axis[] axes = { area.AxisX, area.AxisY, area.AxisY2 };
        // The protected mouse handlers invoked above drag a selection from (300, 250) to (600,
        // 400), after which every axis must report a zoomed view.
        Assert.All(axes, axis => Assert.True(axis.ScaleView.IsZoomed));
        // The zoomed X view must start at or after 0 and no later than its own end.
        Assert.InRange(area.AxisX.ScaleView.ViewMinimum, 0, area.AxisX.ScaleView.ViewMaximum);
        Ui.Get<Button>(form, "buttonReset").PerformClick();
        Assert.All(axes, axis => Assert.False(axis.ScaleView.IsZoomed));
      });
    }
  }
}
