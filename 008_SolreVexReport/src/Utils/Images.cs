/*
 * Bitmap helpers: picking a WPF encoder from a file extension, loading an image lazily from an
 * absolute URI, or loading it fully into memory from a path so the file is released.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Xml.XPath;

namespace SolreVex.Report.Utils
{
	public static class Images
	{
		public static BitmapEncoder CreateImageEncoder(string imageExtension)
		{
			BitmapEncoder encoder = null;
			// Matching ignores case; an empty, null or unlisted extension gives null.
			if (false == string.IsNullOrEmpty(imageExtension))
			{
				switch(imageExtension.ToLower())
				{
					case ".bmp":
						encoder = new BmpBitmapEncoder();
						break;
					case ".gif":
						encoder = new GifBitmapEncoder();
						break;
					case ".jpeg":
					case ".jpg":
					case ".jpe":
					case ".jfif":
						encoder = new JpegBitmapEncoder();
						break;
					case ".png":
						encoder = new PngBitmapEncoder();
						break;
					case ".tiff":
					case ".tif":
						encoder = new TiffBitmapEncoder();
						break;
					case ".wdp":
						encoder = new WmpBitmapEncoder();
						break;
				}
			}
			return encoder;
		}

		public static BitmapImage LoadBitmapImage(Uri imageAbsoluteUri)
		{
			// A relative URI gives null; a null URI throws here.
			if (false == imageAbsoluteUri.IsAbsoluteUri)
			{
				return null;
			}
			BitmapImage im = new BitmapImage();
			im.BeginInit();
			im.UriSource = imageAbsoluteUri;
			im.EndInit();
			return im;
		}
		/// <summary>
		/// https://stackoverflow.com/questions/3353055/how-to-free-an-image-when-binding-to-the-image-source-using-bitmapimage
		/// </summary>
		public static BitmapImage MakeCachedBitmapImage(string imagePath, Rotation rotation)
		{
			BitmapImage b = new BitmapImage();
			FileStream fs = File.OpenRead(imagePath);
			b.BeginInit();
			// OnLoad reads the whole stream during EndInit, which is what lets the stream be
			// closed right after. Freeze then makes the image read-only and usable across threads.
			b.CacheOption = BitmapCacheOption.OnLoad;
			b.StreamSource = fs;
			b.Rotation = rotation;
			b.EndInit();
			b.Freeze();
			fs.Close();
			fs.Dispose();
			return b;
		}
	}
}
