using System;
using Xamarin.Forms;

namespace newDiary
{
    /// <summary>
    /// Round button that floats over a page, showing the image ImageName; a tap on it runs
    /// Clicked. The colours are left for a renderer to draw.
    /// </summary>
    public class FloatingActionButtonView : ContentView
    {
        readonly Image image = new Image();

        public string ImageName
        {
            get { return ((FileImageSource)image.Source)?.File; }
            set { image.Source = value; }
        }
        public Color ColorNormal { get; set; }
        public Color ColorPressed { get; set; }
        public Color ColorRipple { get; set; }
        public EventHandler Clicked { get; set; }

        public FloatingActionButtonView()
        {
            Content = image;
            var tap = new TapGestureRecognizer();
            tap.Tapped += (sender, args) => Clicked?.Invoke(this, args);
            GestureRecognizers.Add(tap);
        }
    }
}
