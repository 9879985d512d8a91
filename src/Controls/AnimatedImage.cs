using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Media.Imaging;
using Image = System.Windows.Controls.Image;

namespace GrapeCity.Apps.Tools.SamplesExplorer.Controls
{
    /// <summary>An Image that plays the frames of an animated GIF.</summary>
    public class AnimatedImage : Image
    {
        private Bitmap _animatedBitmap;

        public Bitmap AnimatedBitmap
        {
            get { return _animatedBitmap; }
            set
            {
                if (_animatedBitmap != null)
                {
                    // Stop the old bitmap first, or it keeps animating and keeps raising
                    // OnFrameChanged after it is replaced.
                    ImageAnimator.StopAnimate(_animatedBitmap, OnFrameChanged);
                }
                _animatedBitmap = value;
                ShowFrame();
                ImageAnimator.Animate(_animatedBitmap, OnFrameChanged);
            }
        }

        private void OnFrameChanged(object sender, EventArgs e)
        {
            // ImageAnimator calls this on its own thread.
            Dispatcher.BeginInvoke(new Action(ShowFrame));
        }

        private void ShowFrame()
        {
            // Advances the bitmap to the frame due now, so the Save below writes that frame.
            ImageAnimator.UpdateFrames(_animatedBitmap);
            using (MemoryStream frame = new MemoryStream())
            {
                _animatedBitmap.Save(frame, ImageFormat.Png);
                // Rewind after Save, or Create reads from the end of the stream.
                frame.Position = 0;
                // OnLoad reads the whole stream now, so disposing it afterwards is allowed.
                Source = BitmapFrame.Create(frame, BitmapCreateOptions.None, BitmapCacheOption.OnLoad);
            }
        }
    }
}
