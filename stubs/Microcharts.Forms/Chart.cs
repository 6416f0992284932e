// Stands in for the Microcharts package (Entry, Chart, DonutChart), which is not served here.
// Charts only hold their entries; nothing is drawn.
using System.Collections.Generic;
using SkiaSharp;

namespace Microcharts
{
    public class Entry
    {
        public Entry(float value)
        {
            Value = value;
        }

        public float Value { get; }

        public SKColor Color { get; set; }
    }

    public abstract class Chart
    {
        public IEnumerable<Entry> Entries { get; set; }
    }

    public class DonutChart : Chart
    {
    }
}
