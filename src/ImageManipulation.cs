/*
 * Static helpers that rotate, resize, crop, convert and tile System.Drawing images, either
 * returning a new bitmap or changing one in place. Each method works out a destination rectangle
 * and passes it to Graphics.DrawImage, with bicubic interpolation where that is set. The two
 * resize methods dispose the image they are given, so callers must use only the returned bitmap
 * afterwards. The other methods leave their input alive.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Drawing.Imaging;

namespace Utils {
	public class ImageManipulation {
        /// <summary>
        /// Works in place: the bitmap gets a quarter turn and a horizontal mirror, so its width and
        /// height swap.
        /// </summary>
        public static void Rotate90degreesFlipX(Bitmap img) {
            img.RotateFlip(RotateFlipType.Rotate90FlipX);
        }

        /// <summary>
        /// The result keeps the source's width and height, so the rotated picture is clipped at the
        /// canvas edges and the corners it leaves uncovered stay transparent. The source is neither
        /// changed nor disposed.
        /// </summary>
        public static Image RotateImage(Image img, float rotationAngle) {
            //create an empty Bitmap image
            Bitmap bmp = new Bitmap(img.Width, img.Height);

            //turn the Bitmap into a Graphics object
            Graphics gfx = Graphics.FromImage(bmp);

            //now we set the rotation point to the center of our image
            gfx.TranslateTransform((float)bmp.Width / 2, (float)bmp.Height / 2);

            //now rotate the image
            gfx.RotateTransform(rotationAngle);

            // The translate, rotate, translate-back order makes the rotation pivot on the canvas
            // centre; without this step the picture's corner, not its centre, would sit on the
            // pivot.
            gfx.TranslateTransform(-(float)bmp.Width / 2, -(float)bmp.Height / 2);

            //set the InterpolationMode to HighQualityBicubic so to ensure a high
            //quality image once it is transformed to the specified size
            gfx.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;

            //now draw our new image onto the graphics object, at its pixel size whatever its
            //resolution
            gfx.DrawImage(img, new Rectangle(0, 0, img.Width, img.Height));

            //dispose of our Graphics object
            gfx.Dispose();

            //return the image
            return bmp;
        }

        /// <summary>
        /// Fits the whole image inside newWidth by newHeight without distortion by using the
        /// smaller scale factor and centring the picture, which leaves bands on the other axis.
        /// </summary>
        public static Image ResizeImageKeepAspect(int newWidth, int newHeight, Image img) {
            int origWidth = img.Width;
            int origHeight = img.Height;
            int sourceX = 0;
            int sourceY = 0;
            int destX = 0;
            int destY = 0;

            float ratio  = 0.0f;
            float ratio1 = 0.0f;
            float ratio2 = 0.0f;

            ratio1 = (float)newWidth / origWidth;
            ratio2 = (float)newHeight / origHeight;

            // For a 400x200 image into 100x100, ratio1 is 0.25 and ratio2 is 0.5, so the else
            // branch picks 0.25. The drawn size is then 100x50, and destY is (100 - 50) / 2 = 25,
            // leaving one 25-pixel band above and one below.
            if (ratio2 < ratio1) {
                ratio = ratio2;
                destX = Convert.ToInt16((newWidth - (origWidth * ratio)) / 2);
            }
            else {
                ratio = ratio1;
                destY = Convert.ToInt16((newHeight - (origHeight * ratio)) / 2);
            }

            int destWidth = (int)(origWidth * ratio);
            int destHeight = (int)(origHeight * ratio);

            // The 32-bit ARGB format and the transparent clear keep those bands see-through;
            // copying the source DPI keeps its resolution metadata.
            Bitmap bitmap = new(newWidth, newHeight, PixelFormat.Format32bppArgb);
            bitmap.SetResolution(
                img.HorizontalResolution,
                img.VerticalResolution
            );

            Graphics graphic = Graphics.FromImage(bitmap);
            graphic.Clear(Color.Transparent);
            graphic.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
            graphic.DrawImage(
                img,
                new Rectangle(destX, destY, destWidth, destHeight),
                new Rectangle(sourceX, sourceY, origWidth, origHeight),
                GraphicsUnit.Pixel
            );
            
            graphic.Dispose();
            // The input is disposed here, so the caller must not use it after this call.
            img.Dispose();

            return bitmap;
        }

        /// <summary>
        /// Stretches the image to newWidth by newHeight with a separate factor per axis; for
        /// 400x200 into 100x100 the width is scaled by 0.25 and the height by 0.5. Like the
        /// aspect-keeping version, it disposes the input.
        /// </summary>
        public static Image ResizeImageDoNotKeepAspect(int newWidth, int newHeight, Image img) {
            int origWidth = img.Width;
            int origHeight = img.Height;
            int sourceX = 0;
            int sourceY = 0;
            int destX = 0;
            int destY = 0;

            float ratio1 = 0.0f;
            float ratio2 = 0.0f;

            ratio1 = (float)newWidth / origWidth;
            ratio2 = (float)newHeight / origHeight;

            destX = 0;
            destY = 0;
            int destWidth = (int)(origWidth * ratio1);
            int destHeight  = (int)(origHeight * ratio2);

            // 24-bit RGB has no alpha channel, so any transparent source pixels end up on the
            // black fill.
            Bitmap bitmap = new(newWidth, newHeight, PixelFormat.Format24bppRgb);
            bitmap.SetResolution(
                img.HorizontalResolution,
                img.VerticalResolution
            );

            Graphics graphic = Graphics.FromImage(bitmap);
            graphic.Clear(Color.Black);
            graphic.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
            graphic.DrawImage(
                img,
                new Rectangle(destX, destY, destWidth, destHeight),
                new Rectangle(sourceX, sourceY, origWidth, origHeight),
                GraphicsUnit.Pixel
            );
            
            graphic.Dispose();
            img.Dispose();

            return bitmap;
        }

        /// <summary>
        /// Copies the area from (x0, y0) up to but excluding (x1, y1). x1 must exceed x0 and y1
        /// must exceed y0, because the Bitmap constructor throws on a zero or negative size.
        /// </summary>
        public static Image Crop(Image source, int x0, int x1, int y0, int y1) {
            // Only the size is capped, not the position. For a 100-pixel-wide source with x0 = 10
            // and x1 = 500, x1 becomes 110, and the ten columns past the source's edge stay
            // transparent.
            if (x1 - x0 > source.Width) {
                x1 = x0 + source.Width;
            }
            if (y1 - y0 > source.Height) {
                y1 = y0 + source.Height;
            }
            Rectangle section = new Rectangle(x0, y0, x1 - x0, y1 - y0);
            Bitmap bmp = new(section.Width, section.Height);
            using (Graphics g = Graphics.FromImage(bmp)) {
                g.DrawImage(
                    source,
                    new Rectangle(0, 0, bmp.Width, bmp.Height),
                    section,
                    GraphicsUnit.Pixel
                );
            }
            return bmp;
        }

        /// <summary>
        /// Format16bppRgb555 keeps five bits per colour channel and has no alpha; the source is
        /// left untouched.
        /// </summary>
        public static Bitmap ConvertTo16bpp(Image img) {
            Bitmap copy = new(img.Width, img.Height, PixelFormat.Format16bppRgb555);
            using (Graphics gr = Graphics.FromImage(copy)) {
                gr.DrawImage(img, new Rectangle(0, 0, img.Width, img.Height));
            }
            return copy;
        }

        /// <summary>
        /// Swaps red and blue in place, pixel by pixel, through GetPixel and SetPixel. Every pixel
        /// becomes fully opaque, because the three-argument Color.FromArgb sets alpha to 255.
        /// </summary>
        public static void SwapColorInfoBgrToRgb(Bitmap img) {
            for (int y = 0; y < img.Height; y++) {
                for (int x = 0; x < img.Width; x++) {
                    Color c1 = img.GetPixel(x, y);
                    int blue = c1.B;
                    int green = c1.G;
                    int red = c1.R;
                    Color c2 = Color.FromArgb(blue, green, red);
                    img.SetPixel(x, y, c2);
                }
            }
        }

        public enum ImageStacking {
            Vertical,
            Horizontal
        }

        /// <summary>
        /// Returns false and leaves result null for an empty list or a negative margin. Otherwise
        /// the images are drawn in order on an AppWorkspace-coloured canvas, with margin_px between
        /// them and around the edge. The caller owns result.
        /// </summary>
        public static bool CreateOneImageFromMany(List<Bitmap> source_images, ImageStacking stacking, int margin_px, out Bitmap result) {
            bool success = false;

            result = default(Bitmap);

            if (source_images.Count > 0 && margin_px >= 0) {
                int max_width = 0;
                int max_height = 0;
                foreach(Bitmap img in source_images) {
                    switch(stacking) {
                        case ImageStacking.Vertical:
                            max_width = Math.Max(max_width, img.Width);
                            max_height += img.Height;
                            max_height += margin_px;
                            break;
                        case ImageStacking.Horizontal:
                            max_width += img.Width;
                            max_width += margin_px;
                            max_height = Math.Max(max_height, img.Height);
                            break;
                    }
                }

                // Vertical example: 30x10 and 40x20 images with a 5-pixel margin give 40 wide and
                // 10+5+20+5 = 40 high after the loop. These lines make that 45 by 45, and the
                // switch below adds the far side margin for a 50x45 canvas.
                max_width += margin_px;
                max_height += margin_px;

                switch(stacking) {
                    case ImageStacking.Vertical:
                        max_width += margin_px;
                        break;
                    case ImageStacking.Horizontal:
                        max_height += margin_px;
                        break;
                }

                result = new Bitmap(max_width, max_height);

                Graphics g = Graphics.FromImage(result);
                g.Clear(SystemColors.AppWorkspace);

                // In that example the first image lands at (5, 5) and the second at (5, 20), which
                // leaves rows 40 to 45 as the bottom margin.
                int x_offset = margin_px;
                int y_offset = margin_px;

                foreach(Bitmap img in source_images) {
                    // Drawn at pixel size, as laid out above, whatever the image's resolution.
                    g.DrawImage(img, new Rectangle(x_offset, y_offset, img.Width, img.Height));

                    switch(stacking) {
                        case ImageStacking.Vertical:
                            y_offset += img.Height;
                            y_offset += margin_px;
                            break;
                        case ImageStacking.Horizontal:
                            x_offset += img.Width;
                            x_offset += margin_px;
                            break;
                    }
                }

                g.Dispose();

                success = true;
            }

            return success;
        }

        /// <summary>
        /// ImageConverter encodes the bitmap into a byte array.
        /// </summary>
        static byte[] ImageToByte(Bitmap img) {
            ImageConverter converter = new ImageConverter();
            return (byte[]) converter.ConvertTo(img, typeof(byte[]));
        }
    }
}
