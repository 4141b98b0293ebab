/*
 * Grabs the whole virtual screen, which spans every monitor, into a bitmap and saves it to a
 * folder. Capture names the file with a timestamp and saves JPEG; CaptureScreen takes the name and
 * picks the image format from the extension. Both create the folder outside their try, so a
 * failure there reaches the caller, while capture or save failures are swallowed and the path is
 * returned whether or not a file was written.
 */
namespace IXVATO
{
    using System;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.IO;
    using System.Windows.Forms;

    public static class ScreenShot
    {

        public static string Capture(string folderPath)
        {
            string path = string.Empty;

            DateTime date = DateTime.Now;
            if (!Directory.Exists(folderPath)) Directory.CreateDirectory(folderPath);

            // The stamp has one-second resolution, so two captures within the same second produce
            // the same file name.
            var fileName = "ErrorScreenShot_" +date.ToString("yyyy_MM_dd_HH_mm_ss")+ ".jpeg";
            path = folderPath + "\\"+fileName;

            try
            {
                //Creating a new Bitmap object
                Bitmap captureBitmap = new Bitmap(System.Windows.Forms.SystemInformation.VirtualScreen.Width, System.Windows.Forms.SystemInformation.VirtualScreen.Height);

                Graphics captureGraphics = Graphics.FromImage(captureBitmap);
                // Copying from the virtual screen's origin also covers monitors placed left of or
                // above the primary one, which have negative coordinates.
                captureGraphics.CopyFromScreen(System.Windows.Forms.SystemInformation.VirtualScreen.Location, Point.Empty, captureBitmap.Size);
                captureGraphics.Dispose();

                captureBitmap.Save(path, System.Drawing.Imaging.ImageFormat.Jpeg);
                captureBitmap.Dispose();

            }
            catch { }



            return path;
        }

        public static string CaptureScreen(string folderPath,string fileName,string extension=".jpeg")
        {
            string path = string.Empty;

            if (!Directory.Exists(folderPath)) Directory.CreateDirectory(folderPath);

            // Folder and file are joined with a backslash, and the extension is used as given,
            // leading dot included.
            path = folderPath + "\\" + fileName + extension;
            try
            {
                //Creating a new Bitmap object
                Bitmap captureBitmap = new Bitmap(System.Windows.Forms.SystemInformation.VirtualScreen.Width, System.Windows.Forms.SystemInformation.VirtualScreen.Height);

                Graphics captureGraphics = Graphics.FromImage(captureBitmap);
                captureGraphics.CopyFromScreen(System.Windows.Forms.SystemInformation.VirtualScreen.Location, Point.Empty, captureBitmap.Size);
                captureGraphics.Dispose();

                // Matching is exact and case-sensitive: ".jpeg", ".PNG" or any other value falls
                // to the default and is saved as JPEG under the given extension.
                switch (extension)
                {
                    case ".bmp":
                        captureBitmap.Save(path, System.Drawing.Imaging.ImageFormat.Bmp);
                        break;
                    case ".jpg":
                        captureBitmap.Save(path, System.Drawing.Imaging.ImageFormat.Jpeg);
                        break;
                    case ".gif":
                        captureBitmap.Save(path, System.Drawing.Imaging.ImageFormat.Gif);
                        break;
                    case ".tiff":
                        captureBitmap.Save(path, System.Drawing.Imaging.ImageFormat.Tiff);
                        break;
                    case ".png":
                        captureBitmap.Save(path, System.Drawing.Imaging.ImageFormat.Png);
                        break;
                    default:
                        captureBitmap.Save(path, System.Drawing.Imaging.ImageFormat.Jpeg);
                        break;
                }

                captureBitmap.Dispose();

            }
            catch { }

            return path;
        }

    }


}
