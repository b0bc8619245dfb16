using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Text;

namespace BelreRia
{
	/// <summary>
	/// Reads the EXIF tags of a picture file from its property items. Every Get* answers "" when the tag is absent.
	/// </summary>
	public class ExifReader
	{
		/// <summary>
		/// The picture the tags are read from; null when the file does not exist.
		/// </summary>
		public Image image;

		/// <summary>
		/// Image.FromFile throws OutOfMemoryException for a file that is not a picture GDI+ can
		/// read.
		/// </summary>
		public ExifReader(string fileName)
		{
			if (File.Exists(fileName))
				image = Image.FromFile(fileName);
		}

		/// <summary>
		/// The ids of the picture's property items.
		/// </summary>
		public int[] MyPropertyIdList
		{
			// Read anew on every call; GetTag uses it once per tag.
			get { return image == null ? new int[0] : image.PropertyIdList; }
		}

		#region Tags
		public string GetImageDescription() { return GetTag(0x010E); }
		public string GetMake() { return GetTag(0x010F); }
		public string GetModel() { return GetTag(0x0110); }
		public string GetImageWidth() { return GetTag(0x0100); }
		public string GetImageLength() { return GetTag(0x0101); }
		public string GetBitsPerSample() { return GetTag(0x0102); }
		public string GetCompression() { return GetTag(0x0103); }
		public string GetOrientation() { return GetTag(0x0112); }
		public string GetXResolution() { return GetTag(0x011A); }
		public string GetYResolution() { return GetTag(0x011B); }
		public string GetSoftware() { return GetTag(0x0131); }
		public string GetDateTime() { return GetTag(0x0132); }
		public string GetArtist() { return GetTag(0x013B); }
		public string GetCopyright() { return GetTag(0x8298); }
		public string GetExifIFD() { return GetTag(0x8769); }
		public string GetExposureTime() { return GetTag(0x829A); }
		public string GetFNumber() { return GetTag(0x829D); }
		public string GetExposureProgram() { return GetTag(0x8822); }
		public string GetSpectralSensitivity() { return GetTag(0x8824); }
		public string GetISO() { return GetTag(0x8827); }
		public string GetExifVersion() { return GetTag(0x9000); }
		public string GetDateTimeOriginal() { return GetTag(0x9003); }
		public string GetDateTimeDigitized() { return GetTag(0x9004); }
		public string GetShutterSpeedValue() { return GetTag(0x9201); }
		public string GetApertureValue() { return GetTag(0x9202); }
		public string GetExposureBiasValue() { return GetTag(0x9204); }
		public string GetMaxApertureValue() { return GetTag(0x9205); }
		public string GetSubjectDistance() { return GetTag(0x9206); }
		public string GetMeteringMode() { return GetTag(0x9207); }
		public string GetLightSource() { return GetTag(0x9208); }
		public string GetFlash() { return GetTag(0x9209); }
		public string GetFocalLength() { return GetTag(0x920A); }
		public string GetSubjectArea() { return GetTag(0x9214); }
		public string GetColorSpace() { return GetTag(0xA001); }
		public string GetSubjectLocation() { return GetTag(0xA214); }
		public string GetExposureIndex() { return GetTag(0xA215); }
		public string GetFileSource() { return GetTag(0xA300); }
		public string GetScenType() { return GetTag(0xA301); }
		public string GetExposureMode() { return GetTag(0xA402); }
		public string GetWhiteBalance() { return GetTag(0xA403); }
		public string GetDigitalZoomRatio() { return GetTag(0xA404); }
		public string GetFocalLengthIn35mmFilm() { return GetTag(0xA405); }
		public string GetSceneCaptureType() { return GetTag(0xA406); }
		public string GetGainControl() { return GetTag(0xA407); }
		public string GetContrast() { return GetTag(0xA408); }
		public string GetSaturation() { return GetTag(0xA409); }
		public string GetSharpness() { return GetTag(0xA40A); }
		public string GetSubjectDistanceRange() { return GetTag(0xA40C); }
		public string GetImageUniqueID() { return GetTag(0xA420); }
		#endregion

		/// <summary>
		/// The tag's value as text, by its EXIF type: ASCII as it is; SHORT, LONG and the rationals as numbers,
		/// several separated by spaces (a fraction under one as "1/n"); UNDEFINED as text, or a number when it is one byte.
		/// </summary>
		private string GetTag(int nId)
		{
			if (Array.IndexOf(MyPropertyIdList, nId) < 0)
				return "";
			PropertyItem item = image.GetPropertyItem(nId);
			byte[] arValue = item.Value;
			// && binds tighter than ||: ASCII (type 2) always, UNDEFINED (7) only when longer than
			// one byte.
			if (item.Type == 2 || item.Type == 7 && arValue.Length > 1)
				return Encoding.ASCII.GetString(arValue).TrimEnd('\0', ' ');
			// Bytes per value: SHORT 2, LONG and SLONG 4, RATIONAL and SRATIONAL 8; BYTE,
			// UNDEFINED and any other type 1.
			int nSize = 1;
			if (item.Type == 3)
				nSize = 2;
			else if (item.Type == 4 || item.Type == 9)
				nSize = 4;
			else if (item.Type == 5 || item.Type == 10)
				nSize = 8;
			string strValue = "";
			// Trailing bytes too few for a whole value are ignored; an empty value gives "".
			for (int i = 0; i + nSize <= arValue.Length; i += nSize)
			{
				double dNum, dDen = 1;
				if (nSize == 1)
					dNum = arValue[i];
				else if (nSize == 2)
					dNum = BitConverter.ToUInt16(arValue, i);
				else if (item.Type == 4 || item.Type == 5)
					dNum = BitConverter.ToUInt32(arValue, i);
				else
					dNum = BitConverter.ToInt32(arValue, i);
				// A rational's denominator follows its numerator within the same 8 bytes.
				if (item.Type == 5)
					dDen = BitConverter.ToUInt32(arValue, i + 4);
				else if (item.Type == 10)
					dDen = BitConverter.ToInt32(arValue, i + 4);

				if (strValue != "")
					strValue += " ";
				// A zero denominator shows "0" rather than dividing.
				if (dDen == 0)
					strValue += "0";
				else if (dNum > 0 && dNum < dDen)
					strValue += "1/" + Math.Round(dDen / dNum);
				else
					strValue += Math.Round(dNum / dDen, 2);
			}
			return strValue;
		}
	}
}
