/*
 * Declares the state and startup and teardown code of a Windows Forms main window for an
 * image-editing application. Its menus, toolbar buttons, print dialogs, docking manager and
 * scanner object are held as fields. The constructor sets a default instrument, lens factor and
 * refresh target, runs the designer's InitializeComponent, then builds the status bar by hand and
 * adds it to the form. Dispose releases the designer's component container before the base form
 * cleans up. Native imports from gdi32 and kernel32 draw device-independent bitmaps and manage
 * global memory handles, and three entry points come from a native Filters.dll.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Management;
using Microsoft.Win32;
using System.ServiceProcess;
using System.Runtime.InteropServices;




using Microsoft.Samples.AppUpdater;


namespace BelreRia
{
    public partial class MainForm : System.Windows.Forms.Form, IMessageFilter
    {
        /// <summary>
        /// This field is public, unlike most of the menu items, so code outside this class can
        /// reach the main menu through the form.
        /// </summary>
        public MainMenu mainMenu;
        private System.Windows.Forms.MenuItem menuItemNew;
        private System.Windows.Forms.MenuItem menuItemFile;
        private System.Windows.Forms.MenuItem menuItemOpen;
        private System.Windows.Forms.MenuItem menuItemClose;
        private System.Windows.Forms.MenuItem menuItemExit;
        private System.Windows.Forms.MenuItem menuItemHelp;
        private System.Windows.Forms.MenuItem menuItemAbout;
        private System.Windows.Forms.MenuItem menuItemNormal;
        private System.Windows.Forms.MenuItem menuItemZoomIn;
        private System.Windows.Forms.MenuItem menuItemZoomOut;
        private System.Windows.Forms.MenuItem menuItemToolBars;
        private System.Windows.Forms.MenuItem menuItemZoomIn21;
        private System.Windows.Forms.MenuItem menuItemZoomIn31;
        private System.Windows.Forms.MenuItem menuItemZoomIn41;
        private System.Windows.Forms.MenuItem menuItemZoomIn51;
        private System.Windows.Forms.MenuItem menuItemZoomIn61;
        private System.Windows.Forms.MenuItem menuItemZoomIn71;
        private System.Windows.Forms.MenuItem menuItemZoomIn81;
        private System.Windows.Forms.MenuItem menuItemZoomIn91;
        private System.Windows.Forms.MenuItem menuItemZoomIn101;
        private System.Windows.Forms.MenuItem menuItemZoomOut12;
        private System.Windows.Forms.MenuItem menuItemZoomOut13;
        private System.Windows.Forms.MenuItem menuItemZoomOut14;
        private System.Windows.Forms.MenuItem menuItemZoomOut15;
        private System.Windows.Forms.MenuItem menuItemZoomOut16;
        private System.Windows.Forms.MenuItem menuItemZoomOut17;
        private System.Windows.Forms.MenuItem menuItemZoomOut18;
        private System.Windows.Forms.MenuItem menuItemZoomOut19;
        private System.Windows.Forms.MenuItem menuItemZoomOut110;
        private System.Windows.Forms.MenuItem menuItemView;
        private System.Windows.Forms.MenuItem menuItemEdit;
        private System.Windows.Forms.MenuItem menuItemUndo;
        private System.Windows.Forms.MenuItem menuItemRedo;
        /// <summary>
        /// The status bar is created in the constructor after InitializeComponent returns, not in
        /// designer code, so this field is still null while the designer setup runs.
        /// </summary>
        public DPStatusBar statusBar;
        private System.Windows.Forms.MenuItem menuItemCapture;
        private System.Windows.Forms.MenuItem menuItemCaptureStart;
        private System.Windows.Forms.MenuItem menuItemCopy;
        private System.Windows.Forms.MenuItem menuItemPaste;
        private System.Windows.Forms.MenuItem menuItemSave;
        private System.Windows.Forms.MenuItem menuItemSaveAs;
        private System.Windows.Forms.MenuItem menuItemSepSave;
        private System.Windows.Forms.MenuItem menuItemSepExit;

        private System.Windows.Forms.MenuItem menuItemFile1;
        private System.Windows.Forms.MenuItem menuItemFile2;
        private System.Windows.Forms.MenuItem menuItemFile3;
        private System.Windows.Forms.MenuItem menuItemFile4;
        private System.Windows.Forms.MenuItem menuItemFileSep;
        private System.Windows.Forms.MenuItem menuItemSepPrint;
        private System.Windows.Forms.MenuItem menuItemPageSetup;
        private System.Windows.Forms.MenuItem menuItemPrintPreview;
        private System.Windows.Forms.MenuItem menuItemPrint;
        private System.Windows.Forms.PrintPreviewDialog ThePrintPreviewDialog;
        private System.Windows.Forms.PrintDialog ThePrintDialog;
        /// <summary>
        /// The print document is public, so other classes can reach it and the print dialogs held
        /// as fields here can share it.
        /// </summary>
        public System.Drawing.Printing.PrintDocument ThePrintDocument;
        private System.Windows.Forms.PageSetupDialog ThePageSetupDialog;
        public System.Windows.Forms.ToolBar ImageToolBar;
        private System.Windows.Forms.ToolBarButton toolBarUndoButton;
        private System.Windows.Forms.ToolBarButton toolBarRedoButton;
        private System.Windows.Forms.ToolBarButton toolBarFileOpenButton;
        private System.Windows.Forms.ToolBarButton toolBarSaveButton;
        private System.Windows.Forms.ToolBarButton toolBarPrintPreviewButton;
        private System.Windows.Forms.ToolBarButton toolBarPrintButton;
        private System.Windows.Forms.ToolBarButton toolBarSeparator1;
        private System.Windows.Forms.ToolBarButton toolBarSeparator2;
        private System.Windows.Forms.ContextMenu OpenFileButtonDropDownMenu;
        private System.Windows.Forms.MenuItem menuItemFile1DDB;
        private System.Windows.Forms.MenuItem menuItemFile2DDB;
        private System.Windows.Forms.MenuItem menuItemFile3DDB;
        private System.Windows.Forms.MenuItem menuItemFile4DDB;
        private System.Windows.Forms.MenuItem menuItemLens;
        private System.Windows.Forms.MenuItem menuItemCaptureAcquire;
        private System.Windows.Forms.MenuItem menuItemCaptureSelectSource;
        private System.Windows.Forms.MenuItem menuItemTwain;
        private System.Windows.Forms.MenuItem menuItemShowHelp;
        /// <summary>
        /// The designer registers the components it creates in this container, and Dispose releases
        /// them through it in one call.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// This field is static, so a file name stored here is shared by every MainForm instance
        /// rather than kept per window.
        /// </summary>
        private static string strOpenFileName;

        private Instruments nActiveInstrument;		// currently active instrument
        private int nLensFactor;					// zoom lens factor

        private ChildForm frmRefreshForm;			// form to be refreshed after OK or CANCEL actions
        private System.Windows.Forms.ToolBarButton toolBarCopyButton;
        private System.Windows.Forms.ToolBarButton toolBarPasteButton;
        private System.Windows.Forms.ToolBarButton toolBarNewButton;
        private System.Windows.Forms.ToolBarButton toolBarSeparator0;
        private System.Windows.Forms.ImageList InstrumentsImageList;
        private System.Windows.Forms.ImageList ToolBarImageList;
        /// <summary>
        /// The constructor sets this to Cursors.Default as its last step, so it never starts out
        /// null once construction has finished.
        /// </summary>
        private System.Windows.Forms.Cursor currentCursor;

        public System.Windows.Forms.ContextMenu LensMenu;
        private System.Windows.Forms.MenuItem menuItemFactor2;
        private System.Windows.Forms.MenuItem menuItemFactor3;
        private System.Windows.Forms.MenuItem menuItemFactor4;
        private System.Windows.Forms.MenuItem menuItemFactor5;
        private System.Windows.Forms.MenuItem menuItemFactor6;
        private System.Windows.Forms.MenuItem menuItemFactor7;
        private System.Windows.Forms.MenuItem menuItemFactor8;
        private System.Windows.Forms.MenuItem menuItemFactor9;
        private System.Windows.Forms.MenuItem menuItemFactor10;
        private PrilaRen.MenuImage menuImage;

        private System.Windows.Forms.ImageList menuImageList;
        private System.Windows.Forms.MenuItem menuItemToolBar;
        private System.Windows.Forms.MenuItem menuItemToolPalette;
        private System.Windows.Forms.ImageList imageList;
        private System.Windows.Forms.MenuItem menuItem7;
        private System.Windows.Forms.MenuItem menuItem9;
        private System.Windows.Forms.MenuItem menuItem12;
        private System.Windows.Forms.MenuItem menuItem18;

		private System.Windows.Forms.MenuItem menuItemFlip;
		private System.Windows.Forms.MenuItem menuItemRotate;
		private System.Windows.Forms.MenuItem menuItemResize;
		private System.Windows.Forms.MenuItem menuItemCrop;
		private System.Windows.Forms.MenuItem menuItemArithmetic;
		private System.Windows.Forms.MenuItem menuItemAlphaBlending;
		private System.Windows.Forms.MenuItem menuItemBlurSelect;
		private System.Windows.Forms.MenuItem menuItemSmooth;
		private System.Windows.Forms.MenuItem menuItemBlur;
		private System.Windows.Forms.MenuItem menuItemBlurMore;
		private System.Windows.Forms.MenuItem menuItemGaussianBlur;
		private System.Windows.Forms.MenuItem menuItemAverageCustom;
		private System.Windows.Forms.MenuItem menuItemBlurCustom;
		private System.Windows.Forms.MenuItem menuItemGaussianBlurCustom;
		private System.Windows.Forms.MenuItem menuItemSharpenMore;
		private System.Windows.Forms.MenuItem menuItemUnsharpMask;
		private System.Windows.Forms.MenuItem menuItemEdgeDetection;
		private System.Windows.Forms.MenuItem menuItemEdgeThreshold;
		private System.Windows.Forms.MenuItem menuItemEdgeEnhance;
		private System.Windows.Forms.MenuItem menuItemDirectional;
		private System.Windows.Forms.MenuItem menuItemEdgeHorizontal;
		private System.Windows.Forms.MenuItem menuItemEdgeVertical;
		private System.Windows.Forms.MenuItem menuItemEdgeAll;
		private System.Windows.Forms.MenuItem menuItemKirsh;
		private System.Windows.Forms.MenuItem menuItemPrewitt;
		private System.Windows.Forms.MenuItem menuItemSobel;
		private System.Windows.Forms.MenuItem menuItemEmbossLaplacian;
		private System.Windows.Forms.MenuItem menuItemMedian;
		private System.Windows.Forms.MenuItem menuItemFlipHorizontal;
		private System.Windows.Forms.MenuItem menuItemVertical;
		private System.Windows.Forms.MenuItem menuItemSharpenSelect;
		private System.Windows.Forms.MenuItem menuItemSharpen;
		private System.Windows.Forms.MenuItem menuItemMedianCut;
		private System.Windows.Forms.MenuItem menuItemMedianVertical;
		private System.Windows.Forms.MenuItem menuItemMedianHorizontal;
		private System.Windows.Forms.MenuItem menuItemMedianCustom;
		private System.Windows.Forms.MenuItem menuItemDistortion;
		private System.Windows.Forms.MenuItem menuItemMosaic;
		private System.Windows.Forms.MenuItem menuItemTwirl;
		private System.Windows.Forms.MenuItem menuItemCylinder;
		private System.Windows.Forms.MenuItem menuItemRiples;

        private System.Windows.Forms.MenuItem menuItemUserDefined;
		private System.Windows.Forms.MenuItem menuItemColors;
		private System.Windows.Forms.MenuItem menuItemAdjust;
		private System.Windows.Forms.MenuItem menuItemBrightness;
		private System.Windows.Forms.MenuItem menuItemContrast;
		private System.Windows.Forms.MenuItem menuItemHSL;
		private System.Windows.Forms.MenuItem menuItemColorBalance;
		private System.Windows.Forms.MenuItem menuItemGamma;
		private System.Windows.Forms.MenuItem menuItemPosterize;
		private System.Windows.Forms.MenuItem menuItemSolarize;
		private System.Windows.Forms.MenuItem menuItemGrayScale;
		private System.Windows.Forms.MenuItem menuItemInvert;
		private System.Windows.Forms.MenuItem menuItemHisto;
		private System.Windows.Forms.MenuItem menuItemHistogram;
		private System.Windows.Forms.MenuItem menuItemHistogramThreshold;
		private System.Windows.Forms.MenuItem menuItemCurves;
		private System.Windows.Forms.MenuItem menuItemLevels;
		private System.Windows.Forms.MenuItem menuItemEqualization;
		private System.Windows.Forms.MenuItem menuItemStretch;
		private System.Windows.Forms.MenuItem menuItemPseudoColoring;
		private System.Windows.Forms.MenuItem menuItemRedEye;
		private System.Windows.Forms.MenuItem menuItemImage;
        /// <summary>
        /// The docking manager is public, like ImageListControl and dockContent, so code outside
        /// this class can add and reach docked content.
        /// </summary>
        public Crownwood.DotNetMagic.Docking.DockingManager _manager;
        private Bitmap bgImage;
        public FolderControl ImageListControl;
        public Crownwood.DotNetMagic.Docking.Content dockContent;
        private MenuItem menuItemImagePreview;
        private MenuItem menuItem1;
        private MenuItem menuItemProperty;
        private FormCDWriter formCDWr;
        private System.Windows.Forms.MenuItem menuItemSeparatorCD;
        private System.Windows.Forms.MenuItem menuItemWriteToCD;
        private System.Windows.Forms.MenuItem menuItemInstrumentPalette;
        private Twain twain;
        /// <summary>
        /// This starts false, and nothing in this class's constructor changes it.
        /// </summary>
        private bool bMsgFilter = false;
        private MenuItem menuItemRegister;

        public ToolForm toolForm;

        bool bEnableCD = false;
        /// <summary>
        /// A field initializer runs before the constructor body, so this import dialog already
        /// exists before InitializeComponent runs, and one is created for every MainForm.
        /// </summary>
        private ImageImportForm dlgImaport = new ImageImportForm();
        private AppUpdater appUpdater;
        ChangeDetectionModes changeDMode = ChangeDetectionModes.DirectFileCheck;

        private ToolBarButton toolSeparatorEndFile;
        private ToolBarButton toolBarSeparatorTolls;
        private ToolBarButton toolBarRedEyeButton;
        private ToolBarButton toolBarHistoButton;
        private ToolBarButton toolBarRotateButton;
        private ToolBarButton toolBarRotateLeftButton;
        private ToolBarButton toolBarDsktopImage;
        private ToolBarButton toolBarProparties;
        private MenuItem menuItemFit;
        private ToolBarButton toolBarFit;
        private bool bDefUI = true;
        private MenuItem menuItemAuto;
        private bool bDirectFileLoad = false;
        private bool bCheckAssembly = false;
        private MenuItem menuItem2;
        private MenuItem menuItemAutoLevels;
        private MenuItem menuItemAutoNoise;
        public bool modePurpleFringing = false;
        private MenuItem menuItemAutoSeparator;
        /// <summary>
        /// These three public flags are declared together and start false, the default for bool
        /// fields, until other code sets them.
        /// </summary>
        public bool
            bFit2Page,
            bCenterVertically,
            bCenterHorizontally;

        /// <summary>
        /// The IntPtr fields below are the kind of value that GlobalLock returns and that
        /// SetDIBitsToDevice takes for its pixel-bits and bitmap-header arguments, which lets a
        /// header, its pixels and a target rectangle be held between calls.
        /// </summary>
        MainForm.BITMAPINFOHEADER bmi;
        Rectangle bmprect;
        IntPtr dibhand, bmpptr, pixptr;

        /// <summary>
        /// The order of steps matters: the plain fields are set first, then the designer's controls
        /// are built, and the status bar comes last so it is added after them.
        /// </summary>
        public MainForm() {
            // These defaults are assigned before InitializeComponent, so they already hold their
            // starting values while the designer code runs. No form is marked for refresh at
            // start, and the lens factor begins at 2.
            frmRefreshForm = null;
            nLensFactor = 2;
            nActiveInstrument = Instruments.Pointer;

            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            // The status bar exposes its progress control as a separate control, and both must be
            // added to the form's Controls to be shown.
            statusBar = new DPStatusBar();
            // AddRange adds the two controls in array order, progress control first, after every
            // control that InitializeComponent has already added.
            Controls.AddRange(new Control[] { statusBar.progressCtrl, statusBar });
            
            // Cursor
            currentCursor = Cursors.Default;
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing) {
            // disposing is true when Dispose() is called directly and false when it is called from
            // a finalizer. Managed components are released only in the first case and only if the
            // designer created a container.
            if (disposing && (components != null)) {
                components.Dispose();
            }
            // The base form is always disposed, whatever the value of disposing, so its own handle
            // and resources are still released.
            base.Dispose(disposing);
        }

        /// <summary>
        /// SetDIBitsToDevice copies lines of device-independent bitmap pixels from bitsptr straight
        /// to the device context, using the header at bmiptr. It returns the number of scan lines
        /// set, or 0 on failure. The color argument picks RGB colors (0) or palette indexes (1).
        /// ExactSpelling is possible because the function takes no strings, so there is no A or W
        /// variant.
        /// </summary>
        [DllImport("gdi32.dll", ExactSpelling = true)]
        internal static extern int SetDIBitsToDevice(IntPtr hdc, int xdst, int ydst, int width, int height, int xsrc, int ysrc, int start, int lines, IntPtr bitsptr, IntPtr bmiptr, int color);

        /// <summary>
        /// GlobalLock turns a global memory handle into a pointer to the first byte of its block
        /// and raises the lock count. It returns IntPtr.Zero on failure.
        /// </summary>
        [DllImport("kernel32.dll", ExactSpelling = true)]
        internal static extern IntPtr GlobalLock(IntPtr handle);

        /// <summary>
        /// GlobalFree releases a global memory handle. It returns IntPtr.Zero on success and
        /// returns the handle itself on failure, so a non-zero result means the block was not
        /// freed.
        /// </summary>
        [DllImport("kernel32.dll", ExactSpelling = true)]
        internal static extern IntPtr GlobalFree(IntPtr handle);


        /// <summary>
        /// With CharSet.Auto the string is marshaled as UTF-16 and the wide entry point is used on
        /// current Windows. The text goes to an attached debugger and is silently dropped when none
        /// is attached.
        /// </summary>
        [DllImport("kernel32.dll", CharSet = CharSet.Auto)]
        public static extern void OutputDebugString(string outstr);


        /// <summary>
        /// The entry point is looked up in Filters.dll by exactly this name, and its result is read
        /// as an unsigned 32-bit integer.
        /// </summary>
        [DllImport("Filters.dll", ExactSpelling = true, CharSet = CharSet.Unicode)]
        public static extern uint GetFilterID();
        /// <summary>
        /// CharSet.Unicode marshals both string arguments as UTF-16 pointers, and the bool result
        /// is marshaled by default as a 4-byte Win32 BOOL, so any non-zero native value reads as
        /// true.
        /// </summary>
        [DllImport("Filters.dll", ExactSpelling = true, CharSet = CharSet.Unicode)]
        public static extern bool GetTest1(string strUserKey, string strRegKeyToRead);
        /// <summary>
        /// This has the same signature and marshaling as GetTest1, with two UTF-16 strings in and a
        /// 4-byte BOOL out, but it binds to its own exact entry point in Filters.dll.
        /// </summary>
        [DllImport("Filters.dll", ExactSpelling = true, CharSet = CharSet.Unicode)]
        public static extern bool GetTest2(string strUserKey, string strRegKeyToRead);

        #endregion
    }
}
