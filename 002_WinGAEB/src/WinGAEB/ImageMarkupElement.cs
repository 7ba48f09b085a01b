using System;
using System.Linq;
using System.Xml.Serialization;

namespace WinGAEB
{
    [XmlType(Namespace = "http://schemas.example/toBeReleased")]
    public class ImageMarkupElement : MarkupElement
    {
		private string _imageType;
		private string _imageFileName;     // in case of internal image: with this name it has been saved or will be saved
		private string _imageFilePath;     // in case of internal image: with this complete path it has been saved or will be saved

		// this property will not be serialized
		[XmlIgnore]
		public string ImageFileName
		{
			get { return _imageFileName; }
			set { _imageFileName = value; }
		}
		// this property will not be serialized
		[XmlIgnore]
		public string ImageFilePath
		{
			get { return _imageFilePath; }
			set { _imageFilePath = value; }
		}
        public string ImageType
        {
            get { return _imageType; }
            set { _imageType = value; }
        }


		/// <summary>
		/// GetImage - move image from Content to ImageFileName and save it to "path"
		/// Warning: the path needs a backslash "\" at the end!
		/// </summary>
		/// <param name="path">WINGAEB_TMP_DIR</param>
		/// <returns>the complete path of the saved file, or null on failure</returns>
		public string GetImage( String path, String prefix, ref Int32 suffix )
		{
			// The name is prefix + suffix + "." + ImageType, e.g. prefix "img", suffix 3 and type
			// "png" give "img3.png". A null ImageType gives "img3.".
			String ret = null;
			// make file name
			ret = String.Format("{0}", ImageType);
			String imageName = String.Format("{0}{1}.{2}", prefix, suffix, ret);
			// set it into our ImageFileName entry
			_imageFileName = imageName;
			// This is plain concatenation, so path must end in a separator: "C:\tmp\" +
			// "img3.png".
			imageName = String.Format("{0}{1}", path, imageName);
			// set it into our ImageFilePath entry
			_imageFilePath = imageName;
			System.IO.FileStream outputStream = null;
			try {
				// This rejects ".", ".." and names holding characters invalid in a file name, such
				// as directory separators, so prefix or ImageType cannot place the file outside
				// path. Both names are already stored and stay set even when this check fails.
				if (!IsPlainFileName(_imageFileName))
					throw new System.IO.IOException("Invalid image file name: " + _imageFileName);
				// Invalid Base64 in Content throws here and ends in the catch with a null result.
				byte[] bytes = Convert.FromBase64String(Content);
				System.IO.FileInfo file = new System.IO.FileInfo(imageName);
				// Create overwrites an existing file of the same name.
				outputStream = file.Create();
				outputStream.Write(bytes, 0, bytes.Length);
				outputStream.Close();
				// The counter advances only after a successful write, so the next call reuses a
				// failed attempt's number.
				suffix++;
			} catch ( Exception e ) {
				WinGAEBGlobals.FileLog.LogException( WinGAEB.Tools.LogLevel.Error, "MarkupElement::GetImage", e);
				if (outputStream != null) outputStream.Close();
				imageName = null;
			}
			return imageName;
		}

		/// <summary>
		/// GetImageAsString - returns the encoded image data from Content
		/// </summary>
		/// <returns>the image data as string</returns>
		public string GetImageAsString()
		{
			return Content;
		}

		public string GiveImageName( String prefix, ref Int32 suffix )
		{
			// make file name
			String ret = String.Format("{0}", ImageType);
			String imageName = String.Format("{0}{1}.{2}", prefix, suffix, ret);
			// set it into our ImageFileName entry
			_imageFileName = imageName;
			// Unlike GetImage, this advances the counter although nothing is written. Pair it with
			// GetImage(path), which reads the name stored here.
			suffix++;
			return _imageFileName;
		}
		/// <summary>
		/// GetImage - move image from Content to ImageFileName and save it to "path"
		/// Warning: the path needs a backslash "\" at the end!
		/// </summary>
		/// <param name="path">WINGAEB_TMP_DIR</param>
		/// <returns>the complete path of the saved file, or null on failure</returns>
		public string GetImage( String path )
		{
			// This relies on _imageFileName having been set earlier, e.g. by GiveImageName. If it
			// is null or empty, the check below fails and null is returned.
			String imageName = String.Format("{0}{1}", path, _imageFileName);
			// set it into our ImageFilePath entry
			_imageFilePath = imageName;
			System.IO.FileStream outputStream = null;
			try {
				if (!IsPlainFileName(_imageFileName))
					throw new System.IO.IOException("Invalid image file name: " + _imageFileName);
				byte[] bytes = Convert.FromBase64String(Content);
				System.IO.FileInfo file = new System.IO.FileInfo(imageName);
				outputStream = file.Create();
				outputStream.Write(bytes, 0, bytes.Length);
				outputStream.Close();
			} catch ( Exception e ) {
				WinGAEBGlobals.FileLog.LogException( WinGAEB.Tools.LogLevel.Error, "MarkupElement::GetImage", e);
				if (outputStream != null) outputStream.Close();
				imageName = null;
			}
			return imageName;
		}

		private static bool IsPlainFileName( String name )
		{
			return !String.IsNullOrEmpty(name)
				&& name != "." && name != ".."
				&& name.IndexOfAny(System.IO.Path.GetInvalidFileNameChars()) < 0;
		}

		/// <summary>
		/// XmlSerializer requires a parameterless constructor. ImageType stays null until set.
		/// </summary>
		public ImageMarkupElement() : base(ElementType.Image)
        {
        }

        public ImageMarkupElement(string imageType) : base(ElementType.Image)
        {
            _imageType = imageType;
        }
    }
}
