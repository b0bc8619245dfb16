using System;

namespace BelreRia
{
	/// <summary>
	/// The main facts of a picture file, each with its caption, for ImageInfoForm.
	/// </summary>
	public class ExifMetadata : IDisposable
	{
		/// <summary>
		/// One fact: its caption and the value shown.
		/// </summary>
		public struct MetadataItem
		{
			public string Caption;
			public string DisplayValue;
		}

		/// <summary>
		/// The facts are fields, so that callers can set their parts in place.
		/// </summary>
		public struct Metadata
		{
			public MetadataItem Resolution;
			public MetadataItem ImageDimensions;
			public MetadataItem ViewerComments;
			public MetadataItem EquipmentMake;
			public MetadataItem CameraModel;
			public MetadataItem DatePictureTaken;
			public MetadataItem MeteringMode;
			public MetadataItem Flash;
			public MetadataItem ExposureTime;
			public MetadataItem Fstop;
			public MetadataItem ShutterSpeed;
			public MetadataItem ExposureCompensation;
		}

		public ExifMetadata()
		{
		}

		/// <summary>
		/// Reads the facts of an existing picture file.
		/// </summary>
		public Metadata GetExifMetadata(string fileName)
		{
			ExifReader er = new ExifReader(fileName);
			Metadata metadata = new Metadata();
			metadata.Resolution = Item("Resolution", er.image.HorizontalResolution + ":" + er.image.VerticalResolution);
			metadata.ImageDimensions = Item("Dimensions", er.image.Width + ":" + er.image.Height);
			metadata.ViewerComments = Item("Viewer Comments", er.GetImageDescription());
			metadata.EquipmentMake = Item("Equipment Make", er.GetMake());
			metadata.CameraModel = Item("Camera Model", er.GetModel());
			metadata.DatePictureTaken = Item("Date Picture Taken", er.GetDateTimeOriginal());
			metadata.MeteringMode = Item("Metering Mode", er.GetMeteringMode());
			metadata.Flash = Item("Flash", er.GetFlash());
			metadata.ExposureTime = Item("Exposure Time", er.GetExposureTime());
			metadata.Fstop = Item("Fstop", er.GetFNumber());
			metadata.ShutterSpeed = Item("Shutter Speed:", er.GetShutterSpeedValue());
			metadata.ExposureCompensation = Item("ExposureCompensation", er.GetExposureBiasValue());
			er.image.Dispose();
			return metadata;
		}

		private static MetadataItem Item(string strCaption, string strValue)
		{
			MetadataItem item = new MetadataItem();
			item.Caption = strCaption;
			item.DisplayValue = strValue;
			return item;
		}

		#region IDisposable Members
		public void Dispose()
		{
		}
		#endregion
	}
}
