// claims the belreria namespace
namespace BelreRia
{
	// imports necessary libraries
	using System;
	using System.Drawing;
	using System.Collections;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Drawing.Imaging;

	/// <summary>
	/// Summary description for ImageImportForm.
	/// </summary>
	public class ImageImportForm : System.Windows.Forms.Form
	{
		// form controls
		private System.Windows.Forms.ProgressBar progressBar;
		private System.Windows.Forms.Button btnOK;
	    private System.Windows.Forms.Label lbSaving;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label lbSavingImage;
		private System.Windows.Forms.Label lbSavedImages;

		// data members
		private ArrayList pics;
		private int nCompression;
		private ImageFormat imageFormat;
		private string imageDirectory;
		private string imageName;
		private int nImageCounter;
		public MainForm mainForm; 
		public Twain twain;

		// required designer variable.
		private System.ComponentModel.Container components = null;

		
		// constructor
		public ImageImportForm()
		{
			// required for Windows Form Designer support
			InitializeComponent();
			// Starts at zero because Import increments before use, so the first saved image is
			// numbered 1.
			nImageCounter = 0;
		}
		
		
		// when the form is loaded, import the images
		private void ImageImportForm_Load(object sender, System.EventArgs e)
		{
			// Wait for the twain app to send the images through the callback
			Twain.ImageImporter imImporter = new Twain.ImageImporter(Import);
			// The callback must be in place before ImportImages starts the scan, since every
			// scanned image reaches this form only through Import.
			twain.m_Processor = imImporter;

			// call the function to import the images
			ImportImages();		    
		}
		
		
		// import the images
		public void ImportImages()
		{
			// The labels and button switch to the finished state only after SavePictures returns.
			twain.SavePictures();
            lbSavedImages.Visible = false;
            lbSaving.Visible = false;
            btnOK.Text = "OK";
		}

		// the callback function for the scan process. This is where the scanned
		// images come into the system
		// function name is not important. only the Twain.ImageImporter delegate
		// signature is (IntPtr) only
		public void Import(IntPtr imgPtr)
		{
			// increment the image counter
			nImageCounter++;

			// the new image name is the root + the image number
			int nNumber = nImageCounter;
			// Numbers are not padded: with ImageName "scan", the third image is "scan3" and the
			// tenth is "scan10".
			string strName = imageName + nNumber;
			lbSavingImage.Text = strName;
			
			// get the image information via the pointer to the image
			IntPtr ptrGlobalLock = MainForm.GlobalLock(imgPtr);
			IntPtr ptrPixelInfo = mainForm.GetPixelInfo(ptrGlobalLock);
			IntPtr ptrBitmap = IntPtr.Zero;
			// A nonzero GDI+ status or a null bitmap ends the call before anything is saved. The
			// counter has already advanced, so that number is skipped.
			int nStatus = Gdip.GdipCreateBitmapFromGdiDib(ptrGlobalLock, ptrPixelInfo, ref ptrBitmap);
			if (ptrBitmap != IntPtr.Zero)
				Gdip.GdipDisposeImage(ptrBitmap);
			
			// make sure the image is valid
			if (nStatus != 0 || ptrBitmap == IntPtr.Zero)
				return;
			
			// get the streamed image
			Bitmap bitmap = MainForm.WithStream(ptrGlobalLock);
			// The Bitmap is built from the locked memory before the handle is freed. imgPtr is
			// then cleared so it is not used again here.
			MainForm.GlobalFree(imgPtr);
			imgPtr = IntPtr.Zero;

			// set up the image directory and format
			strName = imageDirectory + "\\" + strName + GetExtension();
                                
			// if the format is Jpeg then we need to set the compression parameter
			if (imageFormat == ImageFormat.Jpeg)
			{
				EncoderParameters encoderParameters = new EncoderParameters(1);
				// Compression is passed as the JPEG Quality value, which the encoder takes as a
				// long from 0 to 100.
				EncoderParameter myEncoderParameter = new EncoderParameter(Encoder.Quality, (long)nCompression);
				encoderParameters.Param[0] = myEncoderParameter;
				bitmap.Save(strName, ChildForm.GetEncoderInfo("image/jpeg"), encoderParameters);
			}

			// all other formats just save
			else
				bitmap.Save(strName, imageFormat);
			// Pictures sets Maximum to the list count, so each saved image fills one step.
			progressBar.PerformStep();
            lbSavedImages.Text = nNumber + " Images";
		}


		// function to get the image name extension
		protected string GetExtension()
		{
			if (imageFormat == ImageFormat.Jpeg)
				return ".jpg";
			if (imageFormat == ImageFormat.Tiff)
				return ".tif";
			if (imageFormat == ImageFormat.Bmp)
				return ".bmp";
			if (imageFormat == ImageFormat.Png)
				return ".png";
			if (imageFormat == ImageFormat.Gif)
				return ".gif";
			// Any format not listed falls back to ".jpg", though the file is still written in that
			// format.
			return ".jpg";
		}
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code

		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ImageImportForm));
			this.progressBar = new System.Windows.Forms.ProgressBar();
			this.btnOK = new System.Windows.Forms.Button();
			this.lbSaving = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.lbSavingImage = new System.Windows.Forms.Label();
			this.lbSavedImages = new System.Windows.Forms.Label();
			this.SuspendLayout();
			this.progressBar.Location = new System.Drawing.Point(14, 75);
			this.progressBar.Name = "progressBar";
			this.progressBar.Size = new System.Drawing.Size(264, 13);
			this.progressBar.TabIndex = 0;
			this.btnOK.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnOK.Location = new System.Drawing.Point(214, 104);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(64, 23);
			this.btnOK.TabIndex = 1;
			this.btnOK.Text = "Cancel";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			this.lbSaving.AutoSize = true;
			this.lbSaving.Location = new System.Drawing.Point(14, 12);
			this.lbSaving.Name = "lbSaving";
			this.lbSaving.Size = new System.Drawing.Size(39, 16);
			this.lbSaving.TabIndex = 2;
			this.lbSaving.Text = "Saving";
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(14, 39);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(36, 16);
			this.label1.TabIndex = 2;
			this.label1.Text = "Saved";
			this.lbSavingImage.AutoSize = true;
			this.lbSavingImage.Location = new System.Drawing.Point(67, 12);
			this.lbSavingImage.Name = "lbSavingImage";
			this.lbSavingImage.Size = new System.Drawing.Size(0, 16);
			this.lbSavingImage.TabIndex = 2;
			this.lbSavedImages.AutoSize = true;
			this.lbSavedImages.Location = new System.Drawing.Point(67, 39);
			this.lbSavedImages.Name = "lbSavedImages";
			this.lbSavedImages.Size = new System.Drawing.Size(0, 16);
			this.lbSavedImages.TabIndex = 2;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(292, 139);
			this.Controls.Add(this.lbSaving);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.progressBar);
			this.Controls.Add(this.lbSavingImage);
			this.Controls.Add(this.lbSavedImages);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "ImageImportForm";
			this.Text = "ImageImportForm";
			this.Load += new System.EventHandler(this.ImageImportForm_Load);
			this.ResumeLayout(false);

		}
		#endregion

		// the button has been pressed, so return OK
		private void btnOK_Click(object sender, System.EventArgs e)
		{
			// The same button reads "Cancel" during import and "OK" afterwards, but a click always
			// returns OK.
			DialogResult = DialogResult.OK;
			Close();
		}


		// PROPERTIES
		public ArrayList Pictures { set { pics = value; progressBar.Maximum = pics.Count; }}
		public int Compression { set { nCompression = value;}}
		/// <summary>
		/// Format, ImageDirectory and ImageName are read in Import, so they must be set before the
		/// form is shown.
		/// </summary>
		public ImageFormat Format { set { imageFormat = value;}}
		public string ImageDirectory {set { imageDirectory = value;}}
		public string ImageName { set { imageName = value; }}
	}
}
