using System;
using System.Windows;
using System.Windows.Media.Animation;

namespace GrapeCity.Apps.Tools.SamplesExplorer.Operations
{
    public static class GraphicOps
    {
        /// <summary>Animates the main window's height and width to the given values.</summary>
        public static void AnimateSize(int height, int width)
        {
            Window window = Application.Current.MainWindow;
            // Height and width share one duration, so they change together.
            Duration duration = new Duration(TimeSpan.FromMilliseconds(300));
            // By default the end value is held, so later direct sets of Height or Width show no
            // effect.
            window.BeginAnimation(FrameworkElement.HeightProperty, new DoubleAnimation(height, duration));
            window.BeginAnimation(FrameworkElement.WidthProperty, new DoubleAnimation(width, duration));
        }
    }
}
