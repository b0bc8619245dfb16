// defines the namespace
namespace BelreRia
{
	// import necessary libraries
    using System;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.IO;
    using System.ComponentModel;
    using System.Windows.Forms;
    using System.Resources;

	/// <summary>
	/// Summary description for ImageInfoForm.
	/// </summary>
	public class ImageInfoForm : System.Windows.Forms.Form
	{

		public delegate void DescriptionChanged(object sender, DescriptionChangeEventArgs fe);
		public event DescriptionChanged DescriptionChangedEvent;
		private System.Windows.Forms.ColumnHeader colItemName;
		private System.Windows.Forms.ColumnHeader colItemValue;
		private System.Windows.Forms.ListView lsvPicInfos;
		private System.Windows.Forms.TextBox txtImageDesp;
		/// <summary>
		/// Path of the image on disk; it is shown as the first list row and is the file that
		/// description updates rewrite.
		/// </summary>
		private string m_imageFileName;
		/// <summary>
		/// Filled by MetadataToStrings, either from the file or built from m_image when no file
		/// exists, and compared against the text box before writing.
		/// </summary>
		private ExifMetadata.Metadata m_metadata;
		private Button btnHide;
		private Label labelDescription;
		private Button btnUpdateDesp;
        /// <summary>
        /// In-memory image passed by the caller; it supplies resolution and dimensions when the
        /// file is not on disk.
        /// </summary>
        private Image m_image;
		/// <summary>
		/// Source of every value in the list; it is replaced with a fresh reader after a successful
		/// description write so later reads see the new file.
		/// </summary>
		private ExifReader er;

        // write the description to an image
		public void WriteNewDescriptionInImage(String fileName, String NewDescription)
		{
			try
			{
				// get the message to write
				Byte[] NewData= new Byte[NewDescription.Length];
				// ASCII gives one byte per character, with non-ASCII characters becoming '?', so
				// the byte count equals NewDescription.Length, which is used as Len below.
				System.Text.ASCIIEncoding AE = new System.Text.ASCIIEncoding();
				NewData=AE.GetBytes(NewDescription);
			
				using(Image img = Image.FromFile(fileName))
				{
		
					// set the properties 
					PropertyItem[] propItems=img.PropertyItems;
					// PropertyItem has no public constructor, so the image's first existing item
					// is reused as a template with its id, type, length and value overwritten. An
					// image with no property items throws here and ends in the catch below.
					propItems[0].Id=270;
					propItems[0].Type=2;
					propItems[0].Len=NewDescription.Length;
					propItems[0].Value = NewData;
					img.SetPropertyItem(propItems[0]);			
					// The temporary copy sits beside the original, named as the full original path
					// plus ".temp"; the second pass rebuilds the same name.
					string tmpFileName=fileName+".temp";

					//Save in the file's own format with Transformation
					Encoder encoder = Encoder.Transformation;
					EncoderParameters encoderParams = new EncoderParameters(1);
					// 13 rotates by 90 degrees, 15 rotates by 270 degrees
					EncoderParameter parameter = new EncoderParameter(encoder, (long)13);
					encoderParams.Param[0] = parameter;
					// The encoder is chosen by matching the loaded image's raw format GUID, so the
					// file is re-saved in its own format rather than a fixed one.
					ImageCodecInfo codecInfo = Array.Find(ImageCodecInfo.GetImageEncoders(), codec => codec.FormatID == img.RawFormat.Guid);
					// release the metaddata information and save it
					er.image.Dispose();
					er.image = null;
					img.Save(tmpFileName,codecInfo,encoderParams);
					img.Dispose();
				}

				// now delete the old image and create the new image
				File.Delete(fileName);
				string tmpName = fileName + ".temp";
				// The temporary file is reopened and saved back under the original name with the
				// opposite rotation, so the two passes leave the orientation unchanged while
				// keeping the new description.
				using(Image img = Image.FromFile(tmpName))
				{
					Encoder encoder = Encoder.Transformation;
					EncoderParameters encoderParams = new EncoderParameters(1);
					ImageCodecInfo codecInfo = Array.Find(ImageCodecInfo.GetImageEncoders(), codec => codec.FormatID == img.RawFormat.Guid);
					//Save in the file's own format with the reverse Transformation
					EncoderParameter parameter = new EncoderParameter(encoder, (long)15);
					encoderParams.Param[0] = parameter;
					img.Save(fileName, codecInfo, encoderParams);
				}
				// Removed only after the original name has been rewritten, so at every point one
				// copy of the image exists on disk.
				File.Delete(tmpName);

				// reget the exifreader infomation
				er = new ExifReader(fileName);
			}
				// error condition meaning that this property type is not supported
			catch (Exception)
			{
				// Every failure in the method, including a missing file or an image without
				// property items, ends here with the same message and no rethrow.
				MessageBox.Show("Property not supported");
			}
		}
		
		// finds the encoder information for the specificed mime type
		private static ImageCodecInfo GetEncoderInfo(string mimeType)
		{
			// Linear search over the installed encoders; the first exact, case-sensitive MIME
			// match wins, and null means no encoder handles that type.
			int j;
			// get the encoders
			ImageCodecInfo[] encoders;
			encoders = ImageCodecInfo.GetImageEncoders();
			for(j = 0; j < encoders.Length; ++j)
			{
				if(encoders[j].MimeType == mimeType)
				{
					return encoders[j];
				}
			}
			return null;
		}

		private System.ComponentModel.Container components = null;

		// constructor
		public ImageInfoForm(string imageFile, Image image)
		{
			// required for Windows Form Designer support
			InitializeComponent();
			m_imageFileName = imageFile;

			// get the image information
            m_image = image;			
			// Existence is checked before the reader is built; when there is no file, the reader
			// gets a clone of the in-memory image so it still has data to read.
			bool bExists = File.Exists(imageFile) ;
			er = new ExifReader(imageFile);
			// The clone leaves the caller's image untouched when the reader's image is disposed on
			// close.
			if (!bExists)
                er.image = (Image) image.Clone();

			// turn on the updating
			if (er.MyPropertyIdList.Length > 0 )
				EnableUpdate(bExists);
			
		}


		// this is a central point for updating the file name in the image form
        public void SetNewImageFile(string newFileName)
        {
            // Only the name shown in the list changes; er is not rebuilt, so the remaining rows
            // keep the reader's current values.
            m_imageFileName = newFileName;
            resetInfos();
        }
		
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ImageInfoForm));
			this.btnUpdateDesp = new Button();
			this.btnHide = new Button();
			this.lsvPicInfos = new ListView();
			this.colItemName = new ColumnHeader();
			this.colItemValue = new ColumnHeader();
			this.labelDescription = new Label();
			this.txtImageDesp = new TextBox();
			this.SuspendLayout();
			this.btnUpdateDesp.Anchor = AnchorStyles.Top;
			this.btnUpdateDesp.FlatStyle = FlatStyle.System;
			this.btnUpdateDesp.Location = new System.Drawing.Point(264, 465);
			this.btnUpdateDesp.Name = "btnUpdateDesp";
			this.btnUpdateDesp.Size = new System.Drawing.Size(117, 24);
			this.btnUpdateDesp.TabIndex = 1;
			this.btnUpdateDesp.Text = "Update Description";
			this.btnUpdateDesp.Click += new System.EventHandler(this.ImageDescription_Changed);
			this.btnHide.Anchor = AnchorStyles.Top;
			this.btnHide.FlatStyle = FlatStyle.System;
			this.btnHide.Location = new System.Drawing.Point(394, 465);
			this.btnHide.Name = "btnHide";
			this.btnHide.Size = new System.Drawing.Size(64, 24);
			this.btnHide.TabIndex = 2;
			this.btnHide.Text = "Close";
			this.btnHide.Click += new System.EventHandler(this.btnHide_Click);
			this.lsvPicInfos.Anchor = AnchorStyles.Top;
			this.lsvPicInfos.Columns.AddRange(new ColumnHeader[] {
																	 this.colItemName,
																	 this.colItemValue});
			this.lsvPicInfos.FullRowSelect = true;
			this.lsvPicInfos.Location = new System.Drawing.Point(8, 72);
			this.lsvPicInfos.Name = "lsvPicInfos";
			this.lsvPicInfos.Size = new System.Drawing.Size(449, 383);
			this.lsvPicInfos.TabIndex = 3;
			this.lsvPicInfos.View = System.Windows.Forms.View.Details;
			this.colItemName.Text = "Property";
			this.colItemName.Width = 160;
			this.colItemValue.Text = "Value";
			this.colItemValue.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.colItemValue.Width = 265;
			this.labelDescription.FlatStyle = FlatStyle.System;
			this.labelDescription.Location = new System.Drawing.Point(8, 7);
			this.labelDescription.Name = "labelDescription";
			this.labelDescription.Size = new System.Drawing.Size(61, 16);
			this.labelDescription.TabIndex = 4;
			this.labelDescription.Text = "Description";
			this.txtImageDesp.Anchor = AnchorStyles.Top;
			this.txtImageDesp.Location = new System.Drawing.Point(8, 24);
			this.txtImageDesp.Multiline = true;
			this.txtImageDesp.Name = "txtImageDesp";
			this.txtImageDesp.Size = new System.Drawing.Size(449, 38);
			this.txtImageDesp.TabIndex = 5;
			this.txtImageDesp.Text = "";
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(467, 496);
			this.Controls.Add(this.txtImageDesp);
			this.Controls.Add(this.labelDescription);
			this.Controls.Add(this.lsvPicInfos);
			this.Controls.Add(this.btnHide);
			this.Controls.Add(this.btnUpdateDesp);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ImageInfoForm";
			this.SizeGripStyle = SizeGripStyle.Show;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Image Information";
			this.TopMost = true;
			this.Closing += new System.ComponentModel.CancelEventHandler(ImageInfoForm_Closing);
			this.Load += new System.EventHandler(this.exif_Load);
			this.ResumeLayout(false);

		}
		#endregion

		// refresh the information. 
		private void exif_Load(object sender, System.EventArgs e)
		{
			// The list is filled on Load rather than in the constructor, so it reflects er as it
			// is when the form is first shown.
			resetInfos();
		}

		// add a line to the list view box
		private void AddLine(string strCaption, string strValue)
		{
			// Empty values are skipped, so rows exist only for tags the reader returned.
			if (strValue != "") 
			{
				ListViewItem item1 = lsvPicInfos.Items.Add(strCaption);
				item1.SubItems.Add(strValue);
				// The count includes the row just added, so rows 2, 4, 6 and so on are grey. The
				// unstriped File Name row is row 1, which makes the first added line grey.
				if (lsvPicInfos.Items.Count % 2 == 0) 
				{
					item1.BackColor = Color.FromArgb(128,128,128);
					item1.ForeColor = Color.White;
				}
			}
		}

		// add a line 
		private void AddOneLine(ExifMetadata.MetadataItem item) 
		{
			// add an item to the window
			ListViewItem item1 = lsvPicInfos.Items.Add(item.Caption);
			// Unlike AddLine, an empty DisplayValue is still added as a row.
			item1.SubItems.Add(item.DisplayValue);
			// change the formatting so that it looks nice
			if (lsvPicInfos.Items.Count % 2 == 0) 
			{
				item1.BackColor = Color.FromArgb(128,128,128);
				item1.ForeColor = Color.White;
			}
		}

		// reset the information in the fomr after the file name changes.
		private void resetInfos()
		{


			ListViewItem item1;
			// The list is cleared first, so repeated calls rebuild it instead of appending.
			lsvPicInfos.Items.Clear();
			// first add the file name
			item1 = lsvPicInfos.Items.Add("File Name");
			// The file name row is always present and always first, even when the reader returns
			// nothing.
			item1.SubItems.Add(m_imageFileName);

			txtImageDesp.Text = er.GetImageDescription();
			AddLine("EXIF Version: ", er.GetExifVersion()); 
			AddLine("Make: ", er.GetMake()); 
			AddLine("Model: ", er.GetModel()); 
			AddLine("White Balance: ", er.GetWhiteBalance()); 

			// add the fstop
			AddLine("FStop",er.GetFNumber());

			// add Exposure Time
			if (er.GetExposureTime()!="")
				AddLine("Exposure Time: ", er.GetExposureTime() + " Sec" ); 

			// add shutter speed
			if (er.GetShutterSpeedValue()!="")
				AddLine("Shutter Speed Value: ", er.GetShutterSpeedValue() + " Sec" ); 
			AddLine("Exposure Program: ", er.GetExposureProgram()); 
			AddLine("ISO: ", er.GetISO()); 
			AddLine("ExposureIndex: ", er.GetExposureIndex()); 
			AddLine("Exposure Bias Value: ", er.GetExposureBiasValue() ); 
			AddLine("Aperture Value: ", er.GetApertureValue()); 
            AddLine("Max Aperture Value: ", er.GetMaxApertureValue()); 
			AddLine("Exif IFD: ", er.GetExifIFD()); 
			AddLine("Subject Distance: ", er.GetSubjectDistance() ); 

			// add focal length
			AddLine("FocalLength: ", er.GetFocalLength()); 

			AddLine("Flash: ", er.GetFlash());

			AddLine("Exposure Mode: ", er.GetExposureMode()); 

			AddLine("DateTime: ", er.GetDateTime() );
			AddLine("DateTimeOriginal: ", er.GetDateTimeOriginal() );
			
			AddLine("Artist: ", er.GetArtist()); 
			AddLine("Copyright: ", er.GetCopyright()); 
			AddLine("Software: ", er.GetSoftware()); 
			AddLine("SpectralSensitivity: ", er.GetSpectralSensitivity()); 


			AddLine("DateTimeDigitized: ",er.GetDateTimeDigitized()); 
			AddLine("ColorSpace: ", er.GetColorSpace()); 
			AddLine("LightSource: ", er.GetLightSource()); 

			AddLine("ImageWidth: ", er.GetImageWidth()); 
			AddLine("ImageLength: ", er.GetImageLength()); 
			AddLine("X Resolution: ", er.GetXResolution() ); 
			AddLine("Y Resolution: "	, er.GetYResolution() ); 



			AddLine("BitsPerSample: ", er.GetBitsPerSample()); 
			AddLine("Compression: ", er.GetCompression() ); 
			AddLine("Orientation: ", er.GetOrientation()); 
			AddLine("SubjectArea: ", er.GetSubjectArea()); 

			AddLine("SubjectLocation: ", er.GetSubjectLocation()); 


			AddLine("FocalLengthIn35mmFilm: ",er.GetFocalLengthIn35mmFilm()); 
			AddLine("Scene Capture Type: ", er.GetSceneCaptureType()); 
			AddLine("Scene Type: ", er.GetScenType() ); 
			AddLine("Gain Control: ", er.GetGainControl()); 
			AddLine("Contrast: ", er.GetContrast()); 
			AddLine("Saturation: ", er.GetSaturation()); 
			AddLine("Sharpness: ", er.GetSharpness()); 
			AddLine("SubjectDistanceRange: ", er.GetSubjectDistanceRange()); 

			AddLine("MeteringMode: ", er.GetMeteringMode()); 

			AddLine("DigitalZoomRatio: ", er.GetDigitalZoomRatio()); 

			AddLine("ImageUniqueID: ", er.GetImageUniqueID()); 



			AddLine("File Source: ", er.GetFileSource()); 
		}

        // update the image description
        private void ImageDescription_Changed(object sender, System.EventArgs ee)
		{
        	// Metadata is refreshed first so the comparison uses the file's current comment; the
        	// file is rewritten only when the text actually differs.
        	MetadataToStrings();
        	if (m_metadata.ViewerComments.DisplayValue != txtImageDesp.Text)
        		WriteNewDescriptionInImage(m_imageFileName, txtImageDesp.Text);
		}
		// distill the metadat to a nice format for the list box
        private void MetadataToStrings()
        {
            // With a file on disk, metadata comes from the file through an ExifMetadata instance
            // disposed straight after reading. Otherwise it is built from m_image.
            if (File.Exists(m_imageFileName))
            {
                // use the nice exiflibrary to get the nice metadata
                using (ExifMetadata em = new ExifMetadata())
                {
                    m_metadata = em.GetExifMetadata(m_imageFileName);
                }
            }
            else
            {
                m_metadata = new ExifMetadata.Metadata();
                if (m_image != null)
                {
                    // set the captions for the image
                    m_metadata.Resolution.Caption = "Resolution";
                    // Values are joined with a colon; for example, a 300x200 image gives "300:200"
                    // for dimensions. Only resolution and dimensions get values, and the other
                    // entries below receive captions alone.
                    m_metadata.Resolution.DisplayValue = m_image.HorizontalResolution + ":" + m_image.VerticalResolution;
                    m_metadata.ImageDimensions.Caption = "Dimensions";
                    m_metadata.ImageDimensions.DisplayValue = m_image.Size.Width + ":" + m_image.Size.Height;
                    m_metadata.ViewerComments.Caption = "Viewer Comments";
                    m_metadata.EquipmentMake.Caption = "Equipment Make";
                    m_metadata.CameraModel.Caption = "Camera Model";
                    m_metadata.DatePictureTaken.Caption = "Date Picture Taken";
                    m_metadata.MeteringMode.Caption = "Metering Mode";
                    m_metadata.Flash.Caption = "Flash";
                    m_metadata.ExposureTime.Caption = "Exposure Time";
                    m_metadata.Fstop.Caption = "Fstop";
                    m_metadata.ShutterSpeed.Caption = "Shutter Speed:";
                    m_metadata.ExposureCompensation.Caption = "ExposureCompensation";
                }
            }
        }

        // hide the form
		private void btnHide_Click(object sender, System.EventArgs e)
		{
			// The reader's image is released before closing. Close then raises Closing, which
			// finds it already null and does nothing.
			if( er.image != null ) 
			{
				er.image.Dispose();
				er.image = null;
			}
			Close();
		}

		// enable or disable the updatee functtions
        public void EnableUpdate(bool bEnable)
        {
            // Both controls switch together, so a description can be neither edited nor saved when
            // updating is off.
            btnUpdateDesp.Enabled = bEnable;
            txtImageDesp.Enabled = bEnable;
        }

		// the form is closing so clean things up
        private void ImageInfoForm_Closing(object sender, CancelEventArgs e)
        {
			// Closing by other means than the button still disposes the reader's image; the null
			// check keeps a second dispose from happening.
			if( er.image != null ) 
			{
				er.image.Dispose();
				er.image = null;
			}
        }
    }
}
