// Remplaçant minimal du contrôle Chart de System.Windows.Forms.DataVisualization.Charting :
// lie les séries aux colonnes de la DataTable donnée en DataSource, dessine les points
// (axes, titres, légende, annotation), zoome par sélection à la souris et exporte en PNG.
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Globalization;
using System.Linq;

namespace System.Windows.Forms.DataVisualization.Charting
{
  public class Chart : Control, ISupportInitialize
  {
    private static readonly Color[] Palette =
    {
      Color.FromArgb(65, 140, 240), Color.FromArgb(252, 180, 65), Color.FromArgb(224, 64, 10),
      Color.FromArgb(5, 100, 146), Color.FromArgb(191, 191, 191), Color.FromArgb(26, 59, 105)
    };

    // zone de tracé et bornes du dernier dessin, pour la sélection à la souris
    private Rectangle plot;
    private double x0, x1, y0, y1, z0, z1;
    private Point? selectionStart, selectionEnd;
    private bool bound;

    public Chart()
    {
      SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true);
      BackColor = Color.White;
    }

    public List<ChartArea> ChartAreas { get; } = new List<ChartArea>();
    public List<Legend> Legends { get; } = new List<Legend>();
    public List<Series> Series { get; } = new List<Series>();
    public List<Title> Titles { get; } = new List<Title>();
    public List<TextAnnotation> Annotations { get; } = new List<TextAnnotation>();
    public object DataSource { get; set; }

    public void BeginInit() { }

    public void EndInit() { }

    /// <summary>Remplit les points de chaque série depuis les colonnes X et Y de DataSource.</summary>
    public void DataBind()
    {
      bound = true;
      foreach (Series series in Series)
      {
        series.Points.Clear();
        if (!(DataSource is DataTable table))
          continue;
        foreach (DataRow row in table.Rows)
        {
          double? x = ToDouble(row[series.XValueMember]), y = ToDouble(row[series.YValueMembers]);
          if (x.HasValue && y.HasValue)
            series.Points.Add(new PointF((float)x, (float)y));
        }
      }
    }

    public void SaveImage(string imageFileName, ChartImageFormat format)
    {
      using (var bitmap = new Bitmap(Math.Max(Width, 1), Math.Max(Height, 1)))
      {
        using (Graphics graphics = Graphics.FromImage(bitmap))
          Draw(graphics, bitmap.Size);
        // The format argument is ignored and the file is always written as PNG, whereas the
        // library saves in the format it is given.
        bitmap.Save(imageFileName, ImageFormat.Png);
      }
    }

    protected override void OnPaint(PaintEventArgs e)
    {
      Draw(e.Graphics, ClientSize);
      if (selectionStart.HasValue && selectionEnd.HasValue)
        using (var pen = new Pen(Color.Gray) { DashStyle = DashStyle.Dash })
          e.Graphics.DrawRectangle(pen, Selection());
    }

    protected override void OnMouseDown(MouseEventArgs e)
    {
      base.OnMouseDown(e);
      if (e.Button == MouseButtons.Left && plot.Contains(e.Location))
        selectionStart = e.Location;
    }

    protected override void OnMouseMove(MouseEventArgs e)
    {
      base.OnMouseMove(e);
      if (selectionStart.HasValue)
      {
        selectionEnd = e.Location;
        Invalidate();
      }
    }

    // la sélection zoome les axes dont le curseur et la vue le permettent
    protected override void OnMouseUp(MouseEventArgs e)
    {
      base.OnMouseUp(e);
      if (!selectionStart.HasValue || ChartAreas.Count == 0)
        return;
      selectionEnd = e.Location;
      Rectangle selection = Selection();
      selectionStart = selectionEnd = null;
      ChartArea area = ChartAreas[0];
      if (area.CursorX.IsUserSelectionEnabled && area.AxisX.ScaleView.Zoomable && selection.Width > 2)
        area.AxisX.ScaleView.Zoom(x0 + (selection.Left - plot.Left) * (x1 - x0) / plot.Width, x0 + (selection.Right - plot.Left) * (x1 - x0) / plot.Width);
      if (area.CursorY.IsUserSelectionEnabled && selection.Height > 2)
      {
        double top = (double)(plot.Bottom - selection.Top) / plot.Height, bottom = (double)(plot.Bottom - selection.Bottom) / plot.Height;
        if (area.AxisY.ScaleView.Zoomable)
          area.AxisY.ScaleView.Zoom(y0 + bottom * (y1 - y0), y0 + top * (y1 - y0));
        if (area.AxisY2.ScaleView.Zoomable)
          area.AxisY2.ScaleView.Zoom(z0 + bottom * (z1 - z0), z0 + top * (z1 - z0));
      }
      Invalidate();
    }

    private Rectangle Selection()
    {
      Rectangle selection = Rectangle.FromLTRB(Math.Min(selectionStart.Value.X, selectionEnd.Value.X), Math.Min(selectionStart.Value.Y, selectionEnd.Value.Y),
        Math.Max(selectionStart.Value.X, selectionEnd.Value.X), Math.Max(selectionStart.Value.Y, selectionEnd.Value.Y));
      return Rectangle.Intersect(selection, plot);
    }

    private void Draw(Graphics g, Size size)
    {
      // liés une fois, au premier dessin, et non à chaque repeinte (sélection à la souris)
      if (!bound)
        DataBind();
      g.Clear(BackColor);
      g.SmoothingMode = SmoothingMode.AntiAlias;
      if (ChartAreas.Count == 0)
        return;
      // Only the first area is drawn, and every series lands in it whatever its ChartArea name,
      // whereas the library places each series in the area it names.
      ChartArea area = ChartAreas[0];

      float top = 5;
      foreach (Title title in Titles)
      {
        SizeF measure = g.MeasureString(title.Text, title.Font);
        g.DrawString(title.Text, title.Font, Brushes.Black, (size.Width - measure.Width) / 2, top);
        top += measure.Height;
      }

      // Only the first legend's font is read, and Series.Legend and IsTextAutoFit are ignored; the
      // library can also shrink legend text to fit.
      Font legendFont = Legends.Count > 0 ? Legends[0].Font : Font;
      List<Series> legendSeries = Series.Where(s => s.IsVisibleInLegend).ToList();
      float legendWidth = legendSeries.Select(s => g.MeasureString(LegendText(s), legendFont).Width + 30).DefaultIfEmpty(0).Max();
      List<Series> secondary = Series.Where(s => s.YAxisType == AxisType.Secondary).ToList();
      plot = Rectangle.FromLTRB(70, (int)top + 40, size.Width - (int)legendWidth - (secondary.Count > 0 ? 70 : 20), size.Height - 50);
      if (plot.Width < 10 || plot.Height < 10)
        return;

      Range(area.AxisX, Series.SelectMany(s => s.Points).Select(p => p.X), out x0, out x1);
      Range(area.AxisY, Series.Except(secondary).SelectMany(s => s.Points).Select(p => p.Y), out y0, out y1);
      Range(area.AxisY2, secondary.SelectMany(s => s.Points).Select(p => p.Y), out z0, out z1);

      foreach (Axis axis in new[] { area.AxisX, area.AxisY, area.AxisY2 })
        axis.ScaleView.Owner = this;
      DrawAxis(g, area.AxisX, x0, x1, 'X');
      DrawAxis(g, area.AxisY, y0, y1, 'Y');
      if (secondary.Count > 0)
        DrawAxis(g, area.AxisY2, z0, z1, '2');
      g.DrawRectangle(Pens.Black, plot);

      g.SetClip(plot);
      for (int i = 0; i < Series.Count; i++)
      {
        Series series = Series[i];
        double min = series.YAxisType == AxisType.Secondary ? z0 : y0, max = series.YAxisType == AxisType.Secondary ? z1 : y1;
        using (var brush = new SolidBrush(SeriesColor(i)))
          foreach (PointF point in series.Points)
          {
            float px = plot.Left + (float)((point.X - x0) / (x1 - x0) * plot.Width);
            float py = plot.Bottom - (float)((point.Y - min) / (max - min) * plot.Height);
            // Each point is drawn as a filled circle whatever the series' ChartType or
            // MarkerStyle, whereas the library draws the chosen chart type and marker shape.
            g.FillEllipse(brush, px - series.MarkerSize / 2f, py - series.MarkerSize / 2f, series.MarkerSize, series.MarkerSize);
          }
      }
      g.ResetClip();

      float y = plot.Top;
      foreach (Series series in legendSeries)
      {
        using (var brush = new SolidBrush(SeriesColor(Series.IndexOf(series))))
          g.FillEllipse(brush, size.Width - legendWidth + 5, y + 3, 10, 10);
        g.DrawString(LegendText(series), legendFont, Brushes.Black, size.Width - legendWidth + 20, y);
        y += legendFont.GetHeight(g) + 4;
      }

      foreach (TextAnnotation annotation in Annotations)
      {
        SizeF measure = g.MeasureString(annotation.Text, Font);
        int alignment = (int)annotation.Alignment;
        float fx = (alignment & 0x111) != 0 ? 0 : (alignment & 0x222) != 0 ? 0.5f : 1;
        float fy = alignment < 0x10 ? 0 : alignment < 0x100 ? 0.5f : 1;
        g.DrawString(annotation.Text, Font, Brushes.Black, (float)(annotation.AnchorX * size.Width / 100) - fx * measure.Width, (float)(annotation.AnchorY * size.Height / 100) - fy * measure.Height);
      }
    }

    private Color SeriesColor(int index)
    {
      return Series[index].MarkerColor.IsEmpty ? Palette[index % Palette.Length] : Series[index].MarkerColor;
    }

    private static string LegendText(Series series)
    {
      return series.LegendText ?? series.Name ?? "";
    }

    // bornes de l'axe : vue zoomée, sinon Minimum/Maximum, sinon les données
    private static void Range(Axis axis, IEnumerable<float> values, out double min, out double max)
    {
      List<float> list = values.ToList();
      min = axis.ScaleView.IsZoomed ? axis.ScaleView.ViewMinimum : !double.IsNaN(axis.Minimum) ? axis.Minimum : list.Count > 0 ? list.Min() : 0;
      max = axis.ScaleView.IsZoomed ? axis.ScaleView.ViewMaximum : !double.IsNaN(axis.Maximum) ? axis.Maximum : list.Count > 0 ? list.Max() : 1;
      if (max <= min)
        max = min + 1;
    }

    private void DrawAxis(Graphics g, Axis axis, double min, double max, char side)
    {
      double interval = axis.Interval;
      if (interval <= 0)
      {
        double raw = (max - min) / 10, step = Math.Pow(10, Math.Floor(Math.Log10(raw)));
        interval = new[] { 1, 2, 5, 10 }.Select(m => m * step).First(m => m >= raw);
      }
      // Only grid lines and labels are drawn: MajorTickMark is never read, while the library draws
      // major tick marks by default.
      using (var grid = new Pen(axis.MajorGrid.LineColor))
        for (double value = Math.Ceiling(min / interval) * interval; value <= max + interval / 1000; value += interval)
        {
          string label = Label(axis.LabelStyle.Format, Math.Round(value, 10));
          SizeF measure = g.MeasureString(label, Font);
          if (side == 'X')
          {
            float x = plot.Left + (float)((value - min) / (max - min) * plot.Width);
            if (axis.MajorGrid.Enabled)
              g.DrawLine(grid, x, plot.Top, x, plot.Bottom);
            g.DrawString(label, Font, Brushes.Black, x - measure.Width / 2, plot.Bottom + 3);
          }
          else
          {
            float y = plot.Bottom - (float)((value - min) / (max - min) * plot.Height);
            if (axis.MajorGrid.Enabled)
              g.DrawLine(grid, plot.Left, y, plot.Right, y);
            g.DrawString(label, Font, Brushes.Black, side == 'Y' ? plot.Left - measure.Width - 3 : plot.Right + 3, y - measure.Height / 2);
          }
        }
      if (side == 'X')
      {
        SizeF measure = g.MeasureString(axis.Title, Font);
        g.DrawString(axis.Title, Font, Brushes.Black, plot.Left + (plot.Width - measure.Width) / 2, plot.Bottom + 25);
      }
      else
      {
        // titre vertical, à gauche pour l'axe principal, à droite pour le secondaire
        SizeF measure = g.MeasureString(axis.Title, Font);
        g.TranslateTransform(side == 'Y' ? plot.Left - 65 : plot.Right + 50, plot.Top + (plot.Height + measure.Width) / 2);
        g.RotateTransform(-90);
        g.DrawString(axis.Title, Font, Brushes.Black, 0, 0);
        g.ResetTransform();
      }
    }

    private static string Label(string format, double value)
    {
      if (string.IsNullOrEmpty(format))
        return value.ToString(CultureInfo.CurrentCulture);
      return format.Contains("{") ? string.Format(format, value) : value.ToString(format);
    }

    private static double? ToDouble(object cell)
    {
      if (cell is string text)
        return double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out double value) ? value : (double?)null;
      return cell == null || cell == DBNull.Value ? (double?)null : Convert.ToDouble(cell);
    }
  }
}
