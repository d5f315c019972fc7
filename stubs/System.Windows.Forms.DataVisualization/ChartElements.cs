// Remplaçant minimal de System.Windows.Forms.DataVisualization.Charting (l'assembly de Mono
// est une coquille vide et aucun paquet NuGet ne la sert) : les éléments du graphique,
// avec les seuls membres qu'appelle FormChart. Le dessin est dans Chart.cs.
using System.Collections.Generic;
using System.Drawing;

namespace System.Windows.Forms.DataVisualization.Charting
{
  public enum SeriesChartType { Point }

  public enum MarkerStyle { None, Circle }

  public enum AxisType { Primary, Secondary }

  public enum ChartImageFormat { Png }

  public class ChartArea
  {
    public string Name { get; set; }
    public Axis AxisX { get; } = new Axis();
    public Axis AxisX2 { get; } = new Axis();
    public Axis AxisY { get; } = new Axis();
    public Axis AxisY2 { get; } = new Axis();
    public Cursor CursorX { get; } = new Cursor();
    public Cursor CursorY { get; } = new Cursor();
  }

  public class Axis
  {
    public string Title { get; set; } = "";
    /// <summary>NaN : bornes prises dans les données.</summary>
    public double Minimum { get; set; } = double.NaN;
    public double Maximum { get; set; } = double.NaN;
    /// <summary>0 : intervalle choisi automatiquement.</summary>
    public double Interval { get; set; }
    public LabelStyle LabelStyle { get; } = new LabelStyle();
    public Grid MajorGrid { get; } = new Grid();
    public Grid MajorTickMark { get; } = new Grid();
    public AxisScrollBar ScrollBar { get; } = new AxisScrollBar();
    public AxisScaleView ScaleView { get; } = new AxisScaleView();
  }

  public class LabelStyle
  {
    public string Format { get; set; } = "";
  }

  public class Grid
  {
    public Color LineColor { get; set; } = Color.Black;
    public bool Enabled { get; set; } = true;
  }

  /// <summary>
  /// These colours are stored but never used, since this stub draws no scroll bar, whereas the
  /// library shows one on a zoomed axis.
  /// </summary>
  public class AxisScrollBar
  {
    public Color BackColor { get; set; }
    public Color ButtonColor { get; set; }
    public Color LineColor { get; set; }
  }

  public class AxisScaleView
  {
    internal Control Owner;

    public bool Zoomable { get; set; } = true;
    /// <summary>Bornes de la vue zoomée, NaN sans zoom.</summary>
    public double ViewMinimum { get; private set; } = double.NaN;
    public double ViewMaximum { get; private set; } = double.NaN;
    public bool IsZoomed => !double.IsNaN(ViewMinimum);

    public void Zoom(double viewStart, double viewEnd)
    {
      ViewMinimum = Math.Min(viewStart, viewEnd);
      ViewMaximum = Math.Max(viewStart, viewEnd);
      Owner?.Invalidate();
    }

    /// <summary>
    /// numberOfViews is ignored and the whole zoom is dropped at once, whereas the library keeps a
    /// history of views and undoes that many of them, with 0 resetting all.
    /// </summary>
    public void ZoomReset(int numberOfViews)
    {
      ViewMinimum = ViewMaximum = double.NaN;
      Owner?.Invalidate();
    }
  }

  public class Cursor
  {
    public bool AutoScroll { get; set; }
    public bool IsUserSelectionEnabled { get; set; }
  }

  public class Series
  {
    public string Name { get; set; }
    public string ChartArea { get; set; }
    public string Legend { get; set; }
    public string XValueMember { get; set; }
    public string YValueMembers { get; set; }
    public SeriesChartType ChartType { get; set; }
    public AxisType YAxisType { get; set; }
    public bool IsVisibleInLegend { get; set; } = true;
    public MarkerStyle MarkerStyle { get; set; }
    public int MarkerSize { get; set; } = 5;
    public Color MarkerColor { get; set; }
    public string LegendText { get; set; }
    /// <summary>Points liés depuis DataSource par Chart.DataBind.</summary>
    public List<PointF> Points { get; } = new List<PointF>();
  }

  public class Title
  {
    public string Text { get; set; }
    public Font Font { get; set; } = SystemFonts.DefaultFont;
  }

  public class Legend
  {
    public string Name { get; set; }
    public Font Font { get; set; } = SystemFonts.DefaultFont;
    public bool IsTextAutoFit { get; set; } = true;
  }

  public class TextAnnotation
  {
    public string Text { get; set; }
    /// <summary>Ancrage en pourcentage de la largeur et de la hauteur du graphique.</summary>
    public double AnchorX { get; set; }
    public double AnchorY { get; set; }
    public ContentAlignment Alignment { get; set; } = ContentAlignment.MiddleCenter;
  }
}
