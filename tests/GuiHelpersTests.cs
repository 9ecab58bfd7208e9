/*
 * Checks Windows Forms helpers: a temporary background colour, font sizing to fit a control, a key
 * tracker for key combinations and sequences, bitmap operations, and a wrapper that lets a raw
 * window handle own a dialog. Forms are shown so that controls get handles and graphics. Timed
 * changes are awaited with Gui.PumpUntil, which keeps messages flowing while it waits. Bitmaps
 * come from TwoColour, red on the left half and blue on the right, so a pixel's colour shows where
 * it ended up after a transform.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using Utils.Gui;
using Xunit;

namespace Utils.Tests
{
    public class BackgroundColorTemporaryChangerTests
    {
        [Fact]
        public void TemporaryColour_IsRestored()
        {
            using var form = new Form { BackColor = Color.White };
            var panel = new Panel { BackColor = Color.Gray };
            form.Controls.Add(panel);
            form.Show();

            // The change is immediate, and after 100 ms the panel returns to the colour it had
            // before.
            new BackgroundColorTemporaryChanger(panel, Color.Red, 100);
            Assert.Equal(Color.Red, panel.BackColor);
            Assert.True(Gui.PumpUntil(() => panel.BackColor == Color.Gray));

            // With a second colour given, the panel ends on that colour instead of its old one.
            new BackgroundColorTemporaryChanger(panel, Color.Red, Color.Blue, 100);
            Assert.Equal(Color.Red, panel.BackColor);
            Assert.True(Gui.PumpUntil(() => panel.BackColor == Color.Blue));
        }
    }

    public class GuiFontUtilsTests
    {
        [Fact]
        public void Font_GrowsToFitOrShrinksWhenTooBig()
        {
            using var form = new Form();
            var big = new Label { Text = "Hi", Width = 200, Height = 80, Font = new Font(FontFamily.GenericSansSerif, 8, FontStyle.Bold) };
            var small = new Label { Text = "A long caption", Width = 60, Height = 20, Font = new Font(FontFamily.GenericSansSerif, 30, FontStyle.Italic) };
            form.Controls.AddRange(new Control[] { big, small });
            form.Show();

            // The label's font is grown while the text height still fits, and its style is kept.
            GuiFontUtils.SizeSetBiggestThatFits(big);
            Assert.True(big.Font.SizeInPoints > 8);
            Assert.True(big.Font.Bold);
            using (Graphics g = big.CreateGraphics())
                Assert.True(g.MeasureString(big.Text, big.Font).Height <= big.Height);

            // A 30 pt caption is too large for a 60×20 label, so it shrinks, keeping italic.
            GuiFontUtils.SizeShrinkIfNecessary(small);
            Assert.True(small.Font.SizeInPoints < 30);
            Assert.True(small.Font.Italic);

            float fitting = big.Font.SizeInPoints;
            // A font that already fits is left unchanged.
            GuiFontUtils.SizeShrinkIfNecessary(big);
            Assert.Equal(fitting, big.Font.SizeInPoints);
        }
    }

    public class KeyTrackerTests
    {
        private class KeyForm : Form
        {
            /// <summary>
            /// OnKeyDown and OnKeyUp are protected, so the subclass exposes them to play key
            /// presses.
            /// </summary>
            public void Press(Keys key) => OnKeyDown(new KeyEventArgs(key));
            public void Release(Keys key) => OnKeyUp(new KeyEventArgs(key));
            public void Tap(Keys key) { Press(key); Release(key); }
        }

        [Fact]
        public void KeyTracker_SimultaneousAndConsecutiveSubscriptions()
        {
            using var form = new KeyForm();
            var tracker = new KeyTracker(form);
            int combination = 0, sequence = 0;
            tracker.SubscribeToSequence(new List<Keys> { Keys.ControlKey, Keys.K }, KeyTracker.MatchType.Simultaneous, () => combination++);
            tracker.SubscribeToSequence(new List<Keys> { Keys.A, Keys.B, Keys.C }, KeyTracker.MatchType.Consecutive, () => sequence++);
            // Subscribing turns on KeyPreview, so the form gets key events before its child
            // controls.
            Assert.True(form.KeyPreview);

            form.Press(Keys.ControlKey);
            form.Press(Keys.K);
            Assert.Equal(1, combination);
            // A second K down while both keys are still held does not fire the combination again.
            form.Press(Keys.K);
            Assert.Equal(1, combination);
            form.Release(Keys.K);
            form.Release(Keys.ControlKey);

            form.Tap(Keys.A);
            form.Tap(Keys.B);
            // The sequence fires only when its last key comes, not before.
            Assert.Equal(0, sequence);
            form.Tap(Keys.C);
            Assert.Equal(1, sequence);

            form.Tap(Keys.A);
            form.Tap(Keys.C);
            // Keys out of order do not complete the sequence.
            form.Tap(Keys.B);
            Assert.Equal(1, sequence);
            // Keys pressed one after the other are no combination.
            form.Tap(Keys.ControlKey);
            form.Tap(Keys.K);
            Assert.Equal(1, combination);
        }

        [Fact]
        public void KeyTracker_EmptySequenceIsIgnored()
        {
            using var form = new KeyForm();
            var tracker = new KeyTracker(form);
            int calls = 0;
            tracker.SubscribeToSequence(new List<Keys>(), KeyTracker.MatchType.Consecutive, () => calls++);
            form.Tap(Keys.A);
            // An empty sequence never fires.
            Assert.Equal(0, calls);
        }
    }

    public class ImageManipulationTests
    {
        private static Bitmap TwoColour(int width, int height)
        {
            var bmp = new Bitmap(width, height, PixelFormat.Format32bppArgb);
            // libgdiplus leaves a new bitmap's resolution at 0, which the resize methods copy.
            bmp.SetResolution(96, 96);
            for (int x = 0; x < width; x++)
                for (int y = 0; y < height; y++)
                    bmp.SetPixel(x, y, x < width / 2 ? Color.Red : Color.Blue);
            return bmp;
        }

        [Fact]
        public void Images_RotateResizeCropConvertSwapAndStack()
        {
            var flipped = TwoColour(4, 2);
            // The bitmap is changed in place: 4×2 becomes 2×4.
            ImageManipulation.Rotate90degreesFlipX(flipped);
            Assert.Equal(new Size(2, 4), flipped.Size);

            // A 180° turn swaps the halves: blue is now on the left and red on the right.
            var rotated = (Bitmap)ImageManipulation.RotateImage(TwoColour(10, 10), 180);
            Assert.Equal(Color.Blue.ToArgb(), rotated.GetPixel(1, 5).ToArgb());
            Assert.Equal(Color.Red.ToArgb(), rotated.GetPixel(8, 5).ToArgb());

            // 200×100 into 100×100 keeps the 2:1 shape, so the picture fills a centred 100×50
            // band; (50, 10) lies in the transparent band above it, and (10, 50) in the red half.
            var kept = (Bitmap)ImageManipulation.ResizeImageKeepAspect(100, 100, TwoColour(200, 100));
            Assert.Equal(new Size(100, 100), kept.Size);
            Assert.Equal(0, kept.GetPixel(50, 10).A);
            Assert.Equal(Color.Red.ToArgb(), kept.GetPixel(10, 50).ToArgb());

            // Stretched to 50×80, the right half is still blue.
            var stretched = (Bitmap)ImageManipulation.ResizeImageDoNotKeepAspect(50, 80, TwoColour(200, 100));
            Assert.Equal(new Size(50, 80), stretched.Size);
            Assert.Equal(Color.Blue.ToArgb(), stretched.GetPixel(45, 40).ToArgb());

            // Columns 5 to 8 give width 3, rows 0 to 20 are cut to the image's 10 rows, and column
            // 5 is the first blue one.
            var crop = (Bitmap)ImageManipulation.Crop(TwoColour(10, 10), 5, 8, 0, 20);
            Assert.Equal(new Size(3, 10), crop.Size);
            Assert.Equal(Color.Blue.ToArgb(), crop.GetPixel(0, 0).ToArgb());

            // ConvertTo16bpp is left out: libgdiplus can't draw into a 16 bpp bitmap
            // (Graphics.FromImage throws OutOfMemoryException).

            var swapped = new Bitmap(1, 1);
            // Red and blue swap while green stays: (10, 20, 30) becomes (30, 20, 10).
            swapped.SetPixel(0, 0, Color.FromArgb(10, 20, 30));
            ImageManipulation.SwapColorInfoBgrToRgb(swapped);
            Assert.Equal(Color.FromArgb(30, 20, 10).ToArgb(), swapped.GetPixel(0, 0).ToArgb());

            // Two 10×10 images stacked with a margin of 2: width 2 + 10 + 2 = 14, height 2 + 10 +
            // 2 + 10 + 2 = 26; the second image starts at row 14, and x 2 is its first, red,
            // column.
            Assert.True(ImageManipulation.CreateOneImageFromMany(new List<Bitmap> { TwoColour(10, 10), TwoColour(10, 10) }, ImageManipulation.ImageStacking.Vertical, 2, out Bitmap stacked));
            Assert.Equal(new Size(14, 26), stacked.Size);
            Assert.Equal(Color.Red.ToArgb(), stacked.GetPixel(2, 14).ToArgb());
            // Side by side with a margin of 1: width 1 + 10 + 1 + 6 + 1 = 19, and height is the
            // tallest image, 10, plus 2 = 12.
            Assert.True(ImageManipulation.CreateOneImageFromMany(new List<Bitmap> { TwoColour(10, 10), TwoColour(6, 4) }, ImageManipulation.ImageStacking.Horizontal, 1, out Bitmap row));
            Assert.Equal(new Size(19, 12), row.Size);
        }

        [Fact]
        public void Images_NoStackWithoutImagesOrWithNegativeMargin()
        {
            // No images gives false and a null bitmap.
            Assert.False(ImageManipulation.CreateOneImageFromMany(new List<Bitmap>(), ImageManipulation.ImageStacking.Vertical, 0, out Bitmap none));
            Assert.Null(none);
            // A negative margin gives false.
            Assert.False(ImageManipulation.CreateOneImageFromMany(new List<Bitmap> { TwoColour(2, 2) }, ImageManipulation.ImageStacking.Horizontal, -1, out _));
            // Equal left and right bounds leave zero width, which throws ArgumentException.
            Assert.Throws<ArgumentException>(() => ImageManipulation.Crop(TwoColour(4, 4), 3, 3, 0, 2));
        }
    }

    public class Win32WindowWrapperTests
    {
        [Fact]
        public void RawHandle_OwnsADialog()
        {
            using var owner = new Form();
            owner.Show();
            // The wrapper carries only the handle; showing the dialog with it makes the form
            // behind that handle the dialog's owner.
            var wrapper = new Win32WindowWrapper(owner.Handle);
            using var dialog = new Form();
            dialog.Show(wrapper);
            Assert.Same(owner, dialog.Owner);
            Assert.Equal(owner.Handle, wrapper.Handle);
        }
    }
}
