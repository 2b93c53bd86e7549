// Stand-in for System.Windows.Forms.DataVisualization, written for this project because Mono's own
// copy of that assembly throws NotImplementedException on ChartAreas.Add.
// This file: the enumerations the program's callers name (chart types, dash and gradient styles,
// value types, area orientation, hit-test element kinds).
using System;

namespace System.Windows.Forms.DataVisualization.Charting
{
    /// <summary>How a series is drawn.</summary>
    public enum SeriesChartType
    {
        Point = 0,
        FastLine = 1,
        Line = 2,
        Spline = 3,
        Column = 4
    }

    /// <summary>Type of the values of a series (kept, not used for drawing).</summary>
    public enum ChartValueType
    {
        Auto = 0,
        Double = 1
    }

    /// <summary>Dash style of an axis line.</summary>
    public enum ChartDashStyle
    {
        NotSet = 0,
        Dash = 1,
        DashDot = 2,
        DashDotDot = 3,
        Dot = 4,
        Solid = 5
    }

    /// <summary>Background gradient of a chart area.</summary>
    public enum GradientStyle
    {
        None = 0,
        TopBottom = 1
    }

    /// <summary>Alignment orientation of chart areas (kept, not used for layout).</summary>
    [Flags]
    public enum AreaAlignmentOrientations
    {
        None = 0,
        Vertical = 1,
        Horizontal = 2
    }

    /// <summary>What a <see cref="Chart.HitTest(int, int)"/> found.</summary>
    public enum ChartElementType
    {
        Nothing = 0,
        PlottingArea = 1,
        LegendArea = 2,
        LegendItem = 3
    }
}
