using System;
using System.Drawing;
using System.Timers;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using System.IO.IsolatedStorage;
using System.Runtime.InteropServices;
using System.Drawing.Imaging;
using PrilaRen;
using System.Media;
using System.Management;

namespace BelreRia
{
	public partial class MainForm : System.Windows.Forms.Form, IMessageFilter
	{
		/// <summary>
		/// Builds menus, toolbar and dialogs; several items stay hidden here, and the four
		/// recent-file entries in both menus share menuItemUsedFile_Click.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(MainForm));
			this.mainMenu = new System.Windows.Forms.MainMenu();
			this.menuItemFile = new System.Windows.Forms.MenuItem();
			this.menuItemNew = new System.Windows.Forms.MenuItem();
			this.menuItemOpen = new System.Windows.Forms.MenuItem();
			this.menuItemClose = new System.Windows.Forms.MenuItem();
			this.menuItemSepPrint = new System.Windows.Forms.MenuItem();
			this.menuItemPageSetup = new System.Windows.Forms.MenuItem();
			this.menuItemPrintPreview = new System.Windows.Forms.MenuItem();
			this.menuItemPrint = new System.Windows.Forms.MenuItem();
			this.menuItemSepSave = new System.Windows.Forms.MenuItem();
			this.menuItemSave = new System.Windows.Forms.MenuItem();
			this.menuItemSaveAs = new System.Windows.Forms.MenuItem();
			this.menuItemFileSep = new System.Windows.Forms.MenuItem();
			this.menuItemFile1 = new System.Windows.Forms.MenuItem();
			this.menuItemFile2 = new System.Windows.Forms.MenuItem();
			this.menuItemFile3 = new System.Windows.Forms.MenuItem();
			this.menuItemFile4 = new System.Windows.Forms.MenuItem();
			this.menuItemSeparatorCD = new System.Windows.Forms.MenuItem();
			this.menuItemWriteToCD = new System.Windows.Forms.MenuItem();
			this.menuItemSepExit = new System.Windows.Forms.MenuItem();
			this.menuItemExit = new System.Windows.Forms.MenuItem();
			this.menuItemEdit = new System.Windows.Forms.MenuItem();
			this.menuItemUndo = new System.Windows.Forms.MenuItem();
			this.menuItemRedo = new System.Windows.Forms.MenuItem();
			this.menuItemCopy = new System.Windows.Forms.MenuItem();
			this.menuItemPaste = new System.Windows.Forms.MenuItem();
			this.menuItemView = new System.Windows.Forms.MenuItem();
			this.menuItemNormal = new System.Windows.Forms.MenuItem();
			this.menuItemZoomIn = new System.Windows.Forms.MenuItem();
			this.menuItemZoomIn21 = new System.Windows.Forms.MenuItem();
			this.menuItemZoomIn31 = new System.Windows.Forms.MenuItem();
			this.menuItemZoomIn41 = new System.Windows.Forms.MenuItem();
			this.menuItemZoomIn51 = new System.Windows.Forms.MenuItem();
			this.menuItemZoomIn61 = new System.Windows.Forms.MenuItem();
			this.menuItemZoomIn71 = new System.Windows.Forms.MenuItem();
			this.menuItemZoomIn81 = new System.Windows.Forms.MenuItem();
			this.menuItemZoomIn91 = new System.Windows.Forms.MenuItem();
			this.menuItemZoomIn101 = new System.Windows.Forms.MenuItem();
			this.menuItemZoomOut = new System.Windows.Forms.MenuItem();
			this.menuItemZoomOut12 = new System.Windows.Forms.MenuItem();
			this.menuItemZoomOut13 = new System.Windows.Forms.MenuItem();
			this.menuItemZoomOut14 = new System.Windows.Forms.MenuItem();
			this.menuItemZoomOut15 = new System.Windows.Forms.MenuItem();
			this.menuItemZoomOut16 = new System.Windows.Forms.MenuItem();
			this.menuItemZoomOut17 = new System.Windows.Forms.MenuItem();
			this.menuItemZoomOut18 = new System.Windows.Forms.MenuItem();
			this.menuItemZoomOut19 = new System.Windows.Forms.MenuItem();
			this.menuItemZoomOut110 = new System.Windows.Forms.MenuItem();
			this.menuItemFit = new System.Windows.Forms.MenuItem();
			this.menuItemToolBars = new System.Windows.Forms.MenuItem();
			this.menuItemToolBar = new System.Windows.Forms.MenuItem();
			this.menuItemToolPalette = new System.Windows.Forms.MenuItem();
			this.menuItemImagePreview = new System.Windows.Forms.MenuItem();
			this.menuItemInstrumentPalette = new System.Windows.Forms.MenuItem();
			this.menuItemLens = new System.Windows.Forms.MenuItem();
			this.menuItemImage = new System.Windows.Forms.MenuItem();
			this.menuItemFlip = new System.Windows.Forms.MenuItem();
			this.menuItemFlipHorizontal = new System.Windows.Forms.MenuItem();
			this.menuItemVertical = new System.Windows.Forms.MenuItem();
			this.menuItemRotate = new System.Windows.Forms.MenuItem();
			this.menuItemResize = new System.Windows.Forms.MenuItem();
			this.menuItem7 = new System.Windows.Forms.MenuItem();
			this.menuItemCrop = new System.Windows.Forms.MenuItem();
			this.menuItem9 = new System.Windows.Forms.MenuItem();
			this.menuItemArithmetic = new System.Windows.Forms.MenuItem();
			this.menuItemAlphaBlending = new System.Windows.Forms.MenuItem();
			this.menuItem12 = new System.Windows.Forms.MenuItem();
			this.menuItemBlurSelect = new System.Windows.Forms.MenuItem();
			this.menuItemSmooth = new System.Windows.Forms.MenuItem();
			this.menuItemBlur = new System.Windows.Forms.MenuItem();
			this.menuItemBlurMore = new System.Windows.Forms.MenuItem();
			this.menuItemGaussianBlur = new System.Windows.Forms.MenuItem();
			this.menuItem18 = new System.Windows.Forms.MenuItem();
			this.menuItemAverageCustom = new System.Windows.Forms.MenuItem();
			this.menuItemBlurCustom = new System.Windows.Forms.MenuItem();
			this.menuItemGaussianBlurCustom = new System.Windows.Forms.MenuItem();
			this.menuItemSharpenSelect = new System.Windows.Forms.MenuItem();
			this.menuItemSharpen = new System.Windows.Forms.MenuItem();
			this.menuItemSharpenMore = new System.Windows.Forms.MenuItem();
			this.menuItemUnsharpMask = new System.Windows.Forms.MenuItem();
			this.menuItemEdgeDetection = new System.Windows.Forms.MenuItem();
			this.menuItemEdgeThreshold = new System.Windows.Forms.MenuItem();
			this.menuItemEdgeEnhance = new System.Windows.Forms.MenuItem();
			this.menuItemDirectional = new System.Windows.Forms.MenuItem();
			this.menuItemEdgeHorizontal = new System.Windows.Forms.MenuItem();
			this.menuItemEdgeVertical = new System.Windows.Forms.MenuItem();
			this.menuItemEdgeAll = new System.Windows.Forms.MenuItem();
			this.menuItemKirsh = new System.Windows.Forms.MenuItem();
			this.menuItemPrewitt = new System.Windows.Forms.MenuItem();
			this.menuItemSobel = new System.Windows.Forms.MenuItem();
			this.menuItemEmbossLaplacian = new System.Windows.Forms.MenuItem();
			this.menuItemMedian = new System.Windows.Forms.MenuItem();
			this.menuItemMedianCut = new System.Windows.Forms.MenuItem();
			this.menuItemMedianVertical = new System.Windows.Forms.MenuItem();
			this.menuItemMedianHorizontal = new System.Windows.Forms.MenuItem();
			this.menuItemMedianCustom = new System.Windows.Forms.MenuItem();
			this.menuItemDistortion = new System.Windows.Forms.MenuItem();
			this.menuItemMosaic = new System.Windows.Forms.MenuItem();
			this.menuItemTwirl = new System.Windows.Forms.MenuItem();
			this.menuItemCylinder = new System.Windows.Forms.MenuItem();
			this.menuItemRiples = new System.Windows.Forms.MenuItem();
			this.menuItemUserDefined = new System.Windows.Forms.MenuItem();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.menuItemProperty = new System.Windows.Forms.MenuItem();
			this.menuItemAuto = new System.Windows.Forms.MenuItem();
			this.menuItem2 = new System.Windows.Forms.MenuItem();
			this.menuItemAutoLevels = new System.Windows.Forms.MenuItem();
			this.menuItemAutoNoise = new System.Windows.Forms.MenuItem();
			this.menuItemColors = new System.Windows.Forms.MenuItem();
			this.menuItemAdjust = new System.Windows.Forms.MenuItem();
			this.menuItemBrightness = new System.Windows.Forms.MenuItem();
			this.menuItemContrast = new System.Windows.Forms.MenuItem();
			this.menuItemHSL = new System.Windows.Forms.MenuItem();
			this.menuItemColorBalance = new System.Windows.Forms.MenuItem();
			this.menuItemGamma = new System.Windows.Forms.MenuItem();
			this.menuItemPosterize = new System.Windows.Forms.MenuItem();
			this.menuItemSolarize = new System.Windows.Forms.MenuItem();
			this.menuItemGrayScale = new System.Windows.Forms.MenuItem();
			this.menuItemInvert = new System.Windows.Forms.MenuItem();
			this.menuItemHisto = new System.Windows.Forms.MenuItem();
			this.menuItemHistogram = new System.Windows.Forms.MenuItem();
			this.menuItemHistogramThreshold = new System.Windows.Forms.MenuItem();
			this.menuItemCurves = new System.Windows.Forms.MenuItem();
			this.menuItemLevels = new System.Windows.Forms.MenuItem();
			this.menuItemEqualization = new System.Windows.Forms.MenuItem();
			this.menuItemStretch = new System.Windows.Forms.MenuItem();
			this.menuItemPseudoColoring = new System.Windows.Forms.MenuItem();
			this.menuItemRedEye = new System.Windows.Forms.MenuItem();
			this.menuItemCapture = new System.Windows.Forms.MenuItem();
			this.menuItemCaptureStart = new System.Windows.Forms.MenuItem();
			this.menuItemTwain = new System.Windows.Forms.MenuItem();
			this.menuItemCaptureAcquire = new System.Windows.Forms.MenuItem();
			this.menuItemCaptureSelectSource = new System.Windows.Forms.MenuItem();
			this.menuItemHelp = new System.Windows.Forms.MenuItem();
			this.menuItemAbout = new System.Windows.Forms.MenuItem();
			this.menuItemShowHelp = new System.Windows.Forms.MenuItem();
			this.menuItemRegister = new System.Windows.Forms.MenuItem();
			this.ThePrintPreviewDialog = new System.Windows.Forms.PrintPreviewDialog();
			this.ThePrintDocument = new System.Drawing.Printing.PrintDocument();
			this.ThePrintDialog = new System.Windows.Forms.PrintDialog();
			this.ThePageSetupDialog = new System.Windows.Forms.PageSetupDialog();
			this.ImageToolBar = new System.Windows.Forms.ToolBar();
			this.toolBarNewButton = new System.Windows.Forms.ToolBarButton();
			this.toolBarFileOpenButton = new System.Windows.Forms.ToolBarButton();
			this.OpenFileButtonDropDownMenu = new System.Windows.Forms.ContextMenu();
			this.menuItemFile1DDB = new System.Windows.Forms.MenuItem();
			this.menuItemFile2DDB = new System.Windows.Forms.MenuItem();
			this.menuItemFile3DDB = new System.Windows.Forms.MenuItem();
			this.menuItemFile4DDB = new System.Windows.Forms.MenuItem();
			this.toolBarSaveButton = new System.Windows.Forms.ToolBarButton();
			this.toolBarSeparator0 = new System.Windows.Forms.ToolBarButton();
			this.toolBarCopyButton = new System.Windows.Forms.ToolBarButton();
			this.toolBarPasteButton = new System.Windows.Forms.ToolBarButton();
			this.toolBarSeparator1 = new System.Windows.Forms.ToolBarButton();
			this.toolBarPrintPreviewButton = new System.Windows.Forms.ToolBarButton();
			this.toolBarPrintButton = new System.Windows.Forms.ToolBarButton();
			this.toolBarSeparator2 = new System.Windows.Forms.ToolBarButton();
			this.toolBarUndoButton = new System.Windows.Forms.ToolBarButton();
			this.toolBarRedoButton = new System.Windows.Forms.ToolBarButton();
			this.toolSeparatorEndFile = new System.Windows.Forms.ToolBarButton();
			this.toolBarSeparatorTolls = new System.Windows.Forms.ToolBarButton();
			this.toolBarRedEyeButton = new System.Windows.Forms.ToolBarButton();
			this.toolBarRotateLeftButton = new System.Windows.Forms.ToolBarButton();
			this.toolBarRotateButton = new System.Windows.Forms.ToolBarButton();
			this.toolBarHistoButton = new System.Windows.Forms.ToolBarButton();
			this.toolBarDsktopImage = new System.Windows.Forms.ToolBarButton();
			this.toolBarProparties = new System.Windows.Forms.ToolBarButton();
			this.toolBarFit = new System.Windows.Forms.ToolBarButton();
			this.ToolBarImageList = new System.Windows.Forms.ImageList(this.components);
			this.LensMenu = new System.Windows.Forms.ContextMenu();
			this.menuItemFactor2 = new System.Windows.Forms.MenuItem();
			this.menuItemFactor3 = new System.Windows.Forms.MenuItem();
			this.menuItemFactor4 = new System.Windows.Forms.MenuItem();
			this.menuItemFactor5 = new System.Windows.Forms.MenuItem();
			this.menuItemFactor6 = new System.Windows.Forms.MenuItem();
			this.menuItemFactor7 = new System.Windows.Forms.MenuItem();
			this.menuItemFactor8 = new System.Windows.Forms.MenuItem();
			this.menuItemFactor9 = new System.Windows.Forms.MenuItem();
			this.menuItemFactor10 = new System.Windows.Forms.MenuItem();
			this.InstrumentsImageList = new System.Windows.Forms.ImageList(this.components);
			this.menuImage = new PrilaRen.MenuImage(this.components);
			this.menuImageList = new System.Windows.Forms.ImageList(this.components);
			this.imageList = new System.Windows.Forms.ImageList(this.components);
			this.menuItemAutoSeparator = new System.Windows.Forms.MenuItem();
			this.SuspendLayout();
			// 
			// mainMenu
			// 
			this.mainMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					 this.menuItemFile,
																					 this.menuItemEdit,
																					 this.menuItemView,
																					 this.menuItemImage,
																					 this.menuItemColors,
																					 this.menuItemCapture,
																					 this.menuItemHelp});
			// 
			// menuItemFile
			// 
			this.menuItemFile.Index = 0;
			this.menuItemFile.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						 this.menuItemNew,
																						 this.menuItemOpen,
																						 this.menuItemClose,
																						 this.menuItemSepPrint,
																						 this.menuItemPageSetup,
																						 this.menuItemPrintPreview,
																						 this.menuItemPrint,
																						 this.menuItemSepSave,
																						 this.menuItemSave,
																						 this.menuItemSaveAs,
																						 this.menuItemFileSep,
																						 this.menuItemFile1,
																						 this.menuItemFile2,
																						 this.menuItemFile3,
																						 this.menuItemFile4,
																						 this.menuItemSeparatorCD,
																						 this.menuItemWriteToCD,
																						 this.menuItemSepExit,
																						 this.menuItemExit});
			this.menuItemFile.Text = "File";
			this.menuItemFile.Popup += new System.EventHandler(this.menuItemFile_Popup);
			// 
			// menuItemNew
			// 
			this.menuItemNew.Index = 0;
			this.menuImage.SetMenuImage(this.menuItemNew, "0");
			this.menuItemNew.OwnerDraw = true;
			this.menuItemNew.Text = "New";
			this.menuItemNew.Click += new System.EventHandler(this.menuItemNew_Click);
			// 
			// menuItemOpen
			// 
			this.menuItemOpen.Index = 1;
			this.menuImage.SetMenuImage(this.menuItemOpen, "1");
			this.menuItemOpen.OwnerDraw = true;
			this.menuItemOpen.Shortcut = System.Windows.Forms.Shortcut.CtrlO;
			this.menuItemOpen.Text = "Open";
			this.menuItemOpen.Click += new System.EventHandler(this.menuItemOpen_Click);
			// 
			// menuItemClose
			// 
			this.menuItemClose.Index = 2;
			this.menuImage.SetMenuImage(this.menuItemClose, "4");
			this.menuItemClose.OwnerDraw = true;
			this.menuItemClose.Shortcut = System.Windows.Forms.Shortcut.CtrlW;
			this.menuItemClose.Text = "Close";
			this.menuItemClose.Click += new System.EventHandler(this.menuItemClose_Click);
			// 
			// menuItemSepPrint
			// 
			this.menuItemSepPrint.Index = 3;
			this.menuImage.SetMenuImage(this.menuItemSepPrint, null);
			this.menuItemSepPrint.OwnerDraw = true;
			this.menuItemSepPrint.Text = "-";
			this.menuItemSepPrint.Visible = false;
			// 
			// menuItemPageSetup
			// 
			this.menuItemPageSetup.Index = 4;
			this.menuImage.SetMenuImage(this.menuItemPageSetup, "5");
			this.menuItemPageSetup.OwnerDraw = true;
			this.menuItemPageSetup.Shortcut = System.Windows.Forms.Shortcut.CtrlShiftP;
			this.menuItemPageSetup.Text = "Page Setup";
			this.menuItemPageSetup.Visible = false;
			this.menuItemPageSetup.Click += new System.EventHandler(this.menuItemPageSetup_Click);
			// 
			// menuItemPrintPreview
			// 
			this.menuItemPrintPreview.Index = 5;
			this.menuImage.SetMenuImage(this.menuItemPrintPreview, "6");
			this.menuItemPrintPreview.OwnerDraw = true;
			this.menuItemPrintPreview.Shortcut = System.Windows.Forms.Shortcut.CtrlR;
			this.menuItemPrintPreview.Text = "Print Preview";
			this.menuItemPrintPreview.Visible = false;
			this.menuItemPrintPreview.Click += new System.EventHandler(this.menuItemPrintPreview_Click);
			// 
			// menuItemPrint
			// 
			this.menuItemPrint.Index = 6;
			this.menuImage.SetMenuImage(this.menuItemPrint, "7");
			this.menuItemPrint.OwnerDraw = true;
			this.menuItemPrint.Shortcut = System.Windows.Forms.Shortcut.CtrlP;
			this.menuItemPrint.Text = "Print";
			this.menuItemPrint.Visible = false;
			this.menuItemPrint.Click += new System.EventHandler(this.menuItemPrint_Click);
			// 
			// menuItemSepSave
			// 
			this.menuItemSepSave.Index = 7;
			this.menuImage.SetMenuImage(this.menuItemSepSave, null);
			this.menuItemSepSave.OwnerDraw = true;
			this.menuItemSepSave.Text = "-";
			// 
			// menuItemSave
			// 
			this.menuItemSave.Index = 8;
			this.menuImage.SetMenuImage(this.menuItemSave, "3");
			this.menuItemSave.OwnerDraw = true;
			this.menuItemSave.Shortcut = System.Windows.Forms.Shortcut.CtrlS;
			this.menuItemSave.Text = "Save";
			this.menuItemSave.Click += new System.EventHandler(this.menuItemSave_Click);
			// 
			// menuItemSaveAs
			// 
			this.menuItemSaveAs.Index = 9;
			this.menuImage.SetMenuImage(this.menuItemSaveAs, "2");
			this.menuItemSaveAs.OwnerDraw = true;
			this.menuItemSaveAs.Shortcut = System.Windows.Forms.Shortcut.CtrlShiftS;
			this.menuItemSaveAs.Text = "Save As";
			this.menuItemSaveAs.Click += new System.EventHandler(this.menuItemSaveAs_Click);
			// 
			// menuItemFileSep
			// 
			this.menuItemFileSep.Index = 10;
			this.menuImage.SetMenuImage(this.menuItemFileSep, null);
			this.menuItemFileSep.OwnerDraw = true;
			this.menuItemFileSep.Text = "-";
			this.menuItemFileSep.Visible = false;
			// 
			// menuItemFile1
			// 
			this.menuItemFile1.Index = 11;
			this.menuImage.SetMenuImage(this.menuItemFile1, "20");
			this.menuItemFile1.OwnerDraw = true;
			this.menuItemFile1.Text = "File1";
			this.menuItemFile1.Visible = false;
			this.menuItemFile1.Click += new System.EventHandler(this.menuItemUsedFile_Click);
			// 
			// menuItemFile2
			// 
			this.menuItemFile2.Index = 12;
			this.menuImage.SetMenuImage(this.menuItemFile2, "20");
			this.menuItemFile2.OwnerDraw = true;
			this.menuItemFile2.Text = "File2";
			this.menuItemFile2.Visible = false;
			this.menuItemFile2.Click += new System.EventHandler(this.menuItemUsedFile_Click);
			// 
			// menuItemFile3
			// 
			this.menuItemFile3.Index = 13;
			this.menuImage.SetMenuImage(this.menuItemFile3, "20");
			this.menuItemFile3.OwnerDraw = true;
			this.menuItemFile3.Text = "File3";
			this.menuItemFile3.Visible = false;
			this.menuItemFile3.Click += new System.EventHandler(this.menuItemUsedFile_Click);
			// 
			// menuItemFile4
			// 
			this.menuItemFile4.Index = 14;
			this.menuImage.SetMenuImage(this.menuItemFile4, "20");
			this.menuItemFile4.OwnerDraw = true;
			this.menuItemFile4.Text = "File4";
			this.menuItemFile4.Visible = false;
			this.menuItemFile4.Click += new System.EventHandler(this.menuItemUsedFile_Click);
			// 
			// menuItemSeparatorCD
			// 
			this.menuItemSeparatorCD.Index = 15;
			this.menuImage.SetMenuImage(this.menuItemSeparatorCD, null);
			this.menuItemSeparatorCD.OwnerDraw = true;
			this.menuItemSeparatorCD.Text = "-";
			// 
			// menuItemWriteToCD
			// 
			this.menuItemWriteToCD.Index = 16;
			this.menuImage.SetMenuImage(this.menuItemWriteToCD, null);
			this.menuItemWriteToCD.OwnerDraw = true;
			this.menuItemWriteToCD.Text = "Write to CD";
			this.menuItemWriteToCD.Click += new System.EventHandler(this.menuItemWriteToCD_Click);
			// 
			// menuItemSepExit
			// 
			this.menuItemSepExit.Index = 17;
			this.menuImage.SetMenuImage(this.menuItemSepExit, null);
			this.menuItemSepExit.OwnerDraw = true;
			this.menuItemSepExit.Text = "-";
			// 
			// menuItemExit
			// 
			this.menuItemExit.Index = 18;
			this.menuImage.SetMenuImage(this.menuItemExit, "8");
			this.menuItemExit.OwnerDraw = true;
			this.menuItemExit.Shortcut = System.Windows.Forms.Shortcut.CtrlQ;
			this.menuItemExit.Text = "Exit";
			this.menuItemExit.Click += new System.EventHandler(this.menuItemExit_Click);
			// 
			// menuItemEdit
			// 
			this.menuItemEdit.Index = 1;
			this.menuItemEdit.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						 this.menuItemUndo,
																						 this.menuItemRedo,
																						 this.menuItemCopy,
																						 this.menuItemPaste});
			this.menuItemEdit.Text = "Edit";
			this.menuItemEdit.Popup += new System.EventHandler(this.menuItemEdit_Popup);
			// 
			// menuItemUndo
			// 
			this.menuItemUndo.Index = 0;
			this.menuImage.SetMenuImage(this.menuItemUndo, "9");
			this.menuItemUndo.OwnerDraw = true;
			this.menuItemUndo.Shortcut = System.Windows.Forms.Shortcut.CtrlZ;
			this.menuItemUndo.Text = "Undo";
			this.menuItemUndo.Click += new System.EventHandler(this.menuItemUndo_Click);
			this.menuItemUndo.MeasureItem += new System.Windows.Forms.MeasureItemEventHandler(this.menuItemUndo_MeasureItem);
			// 
			// menuItemRedo
			// 
			this.menuItemRedo.Index = 1;
			this.menuImage.SetMenuImage(this.menuItemRedo, "10");
			this.menuItemRedo.OwnerDraw = true;
			this.menuItemRedo.Shortcut = System.Windows.Forms.Shortcut.CtrlY;
			this.menuItemRedo.Text = "Redo";
			this.menuItemRedo.Click += new System.EventHandler(this.menuItemRedo_Click);
			// 
			// menuItemCopy
			// 
			this.menuItemCopy.Index = 2;
			this.menuImage.SetMenuImage(this.menuItemCopy, "11");
			this.menuItemCopy.OwnerDraw = true;
			this.menuItemCopy.Shortcut = System.Windows.Forms.Shortcut.CtrlC;
			this.menuItemCopy.Text = "Copy";
			this.menuItemCopy.Click += new System.EventHandler(this.menuItemCopy_Click);
			// 
			// menuItemPaste
			// 
			this.menuItemPaste.Index = 3;
			this.menuImage.SetMenuImage(this.menuItemPaste, "12");
			this.menuItemPaste.OwnerDraw = true;
			this.menuItemPaste.Shortcut = System.Windows.Forms.Shortcut.CtrlV;
			this.menuItemPaste.Text = "Paste";
			this.menuItemPaste.Click += new System.EventHandler(this.menuItemPaste_Click);
			// 
			// menuItemView
			// 
			this.menuItemView.Index = 2;
			this.menuItemView.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						  this.menuItemNormal,
																						  this.menuItemZoomIn,
																						  this.menuItemZoomOut,
																						  this.menuItemFit,
																						  this.menuItemToolBars,
																						  this.menuItemLens});
			this.menuItemView.RadioCheck = true;
			this.menuItemView.Text = "View";
			this.menuItemView.Popup += new System.EventHandler(this.menuItemView_Popup);
			// 
			// menuItemNormal
			// 
			this.menuItemNormal.Index = 0;
			this.menuImage.SetMenuImage(this.menuItemNormal, "13");
			this.menuItemNormal.OwnerDraw = true;
			this.menuItemNormal.Shortcut = System.Windows.Forms.Shortcut.CtrlF1;
			this.menuItemNormal.Text = "Normal Viewing (1:1)";
			this.menuItemNormal.Click += new System.EventHandler(this.menuItemZoom_Click);
			// 
			// menuItemZoomIn
			// 
			this.menuItemZoomIn.Index = 1;
			this.menuImage.SetMenuImage(this.menuItemZoomIn, "14");
			this.menuItemZoomIn.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																							this.menuItemZoomIn21,
																							this.menuItemZoomIn31,
																							this.menuItemZoomIn41,
																							this.menuItemZoomIn51,
																							this.menuItemZoomIn61,
																							this.menuItemZoomIn71,
																							this.menuItemZoomIn81,
																							this.menuItemZoomIn91,
																							this.menuItemZoomIn101});
			this.menuItemZoomIn.OwnerDraw = true;
			this.menuItemZoomIn.Text = "Zoom In";
			// 
			// menuItemZoomIn21
			// 
			this.menuItemZoomIn21.Index = 0;
			this.menuImage.SetMenuImage(this.menuItemZoomIn21, null);
			this.menuItemZoomIn21.OwnerDraw = true;
			this.menuItemZoomIn21.Text = "2:1";
			this.menuItemZoomIn21.Click += new System.EventHandler(this.menuItemZoom_Click);
			// 
			// menuItemZoomIn31
			// 
			this.menuItemZoomIn31.Index = 1;
			this.menuImage.SetMenuImage(this.menuItemZoomIn31, null);
			this.menuItemZoomIn31.OwnerDraw = true;
			this.menuItemZoomIn31.Text = "3:1";
			this.menuItemZoomIn31.Click += new System.EventHandler(this.menuItemZoom_Click);
			// 
			// menuItemZoomIn41
			// 
			this.menuItemZoomIn41.Index = 2;
			this.menuImage.SetMenuImage(this.menuItemZoomIn41, null);
			this.menuItemZoomIn41.OwnerDraw = true;
			this.menuItemZoomIn41.Text = "4:1";
			this.menuItemZoomIn41.Click += new System.EventHandler(this.menuItemZoom_Click);
			// 
			// menuItemZoomIn51
			// 
			this.menuItemZoomIn51.Index = 3;
			this.menuImage.SetMenuImage(this.menuItemZoomIn51, null);
			this.menuItemZoomIn51.OwnerDraw = true;
			this.menuItemZoomIn51.Text = "5:1";
			this.menuItemZoomIn51.Click += new System.EventHandler(this.menuItemZoom_Click);
			// 
			// menuItemZoomIn61
			// 
			this.menuItemZoomIn61.Index = 4;
			this.menuImage.SetMenuImage(this.menuItemZoomIn61, null);
			this.menuItemZoomIn61.OwnerDraw = true;
			this.menuItemZoomIn61.Text = "6:1";
			this.menuItemZoomIn61.Click += new System.EventHandler(this.menuItemZoom_Click);
			// 
			// menuItemZoomIn71
			// 
			this.menuItemZoomIn71.Index = 5;
			this.menuImage.SetMenuImage(this.menuItemZoomIn71, null);
			this.menuItemZoomIn71.OwnerDraw = true;
			this.menuItemZoomIn71.Text = "7:1";
			this.menuItemZoomIn71.Click += new System.EventHandler(this.menuItemZoom_Click);
			// 
			// menuItemZoomIn81
			// 
			this.menuItemZoomIn81.Index = 6;
			this.menuImage.SetMenuImage(this.menuItemZoomIn81, null);
			this.menuItemZoomIn81.OwnerDraw = true;
			this.menuItemZoomIn81.Text = "8:1";
			this.menuItemZoomIn81.Click += new System.EventHandler(this.menuItemZoom_Click);
			// 
			// menuItemZoomIn91
			// 
			this.menuItemZoomIn91.Index = 7;
			this.menuImage.SetMenuImage(this.menuItemZoomIn91, null);
			this.menuItemZoomIn91.OwnerDraw = true;
			this.menuItemZoomIn91.Text = "9:1";
			this.menuItemZoomIn91.Click += new System.EventHandler(this.menuItemZoom_Click);
			// 
			// menuItemZoomIn101
			// 
			this.menuItemZoomIn101.Index = 8;
			this.menuImage.SetMenuImage(this.menuItemZoomIn101, null);
			this.menuItemZoomIn101.OwnerDraw = true;
			this.menuItemZoomIn101.Text = "10:1";
			this.menuItemZoomIn101.Click += new System.EventHandler(this.menuItemZoom_Click);
			// 
			// menuItemZoomOut
			// 
			this.menuItemZoomOut.Index = 2;
			this.menuImage.SetMenuImage(this.menuItemZoomOut, "15");
			this.menuItemZoomOut.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																							 this.menuItemZoomOut12,
																							 this.menuItemZoomOut13,
																							 this.menuItemZoomOut14,
																							 this.menuItemZoomOut15,
																							 this.menuItemZoomOut16,
																							 this.menuItemZoomOut17,
																							 this.menuItemZoomOut18,
																							 this.menuItemZoomOut19,
																							 this.menuItemZoomOut110});
			this.menuItemZoomOut.OwnerDraw = true;
			this.menuItemZoomOut.Text = "Zoom Out";
			// 
			// menuItemZoomOut12
			// 
			this.menuItemZoomOut12.Index = 0;
			this.menuImage.SetMenuImage(this.menuItemZoomOut12, null);
			this.menuItemZoomOut12.OwnerDraw = true;
			this.menuItemZoomOut12.Text = "1:2";
			this.menuItemZoomOut12.Click += new System.EventHandler(this.menuItemZoom_Click);
			// 
			// menuItemZoomOut13
			// 
			this.menuItemZoomOut13.Index = 1;
			this.menuImage.SetMenuImage(this.menuItemZoomOut13, null);
			this.menuItemZoomOut13.OwnerDraw = true;
			this.menuItemZoomOut13.Text = "1:3";
			this.menuItemZoomOut13.Click += new System.EventHandler(this.menuItemZoom_Click);
			// 
			// menuItemZoomOut14
			// 
			this.menuItemZoomOut14.Index = 2;
			this.menuImage.SetMenuImage(this.menuItemZoomOut14, null);
			this.menuItemZoomOut14.OwnerDraw = true;
			this.menuItemZoomOut14.Text = "1:4";
			this.menuItemZoomOut14.Click += new System.EventHandler(this.menuItemZoom_Click);
			// 
			// menuItemZoomOut15
			// 
			this.menuItemZoomOut15.Index = 3;
			this.menuImage.SetMenuImage(this.menuItemZoomOut15, null);
			this.menuItemZoomOut15.OwnerDraw = true;
			this.menuItemZoomOut15.Text = "1:5";
			this.menuItemZoomOut15.Click += new System.EventHandler(this.menuItemZoom_Click);
			// 
			// menuItemZoomOut16
			// 
			this.menuItemZoomOut16.Index = 4;
			this.menuImage.SetMenuImage(this.menuItemZoomOut16, null);
			this.menuItemZoomOut16.OwnerDraw = true;
			this.menuItemZoomOut16.Text = "1:6";
			this.menuItemZoomOut16.Click += new System.EventHandler(this.menuItemZoom_Click);
			// 
			// menuItemZoomOut17
			// 
			this.menuItemZoomOut17.Index = 5;
			this.menuImage.SetMenuImage(this.menuItemZoomOut17, null);
			this.menuItemZoomOut17.OwnerDraw = true;
			this.menuItemZoomOut17.Text = "1:7";
			this.menuItemZoomOut17.Click += new System.EventHandler(this.menuItemZoom_Click);
			// 
			// menuItemZoomOut18
			// 
			this.menuItemZoomOut18.Index = 6;
			this.menuImage.SetMenuImage(this.menuItemZoomOut18, null);
			this.menuItemZoomOut18.OwnerDraw = true;
			this.menuItemZoomOut18.Text = "1:8";
			this.menuItemZoomOut18.Click += new System.EventHandler(this.menuItemZoom_Click);
			// 
			// menuItemZoomOut19
			// 
			this.menuItemZoomOut19.Index = 7;
			this.menuImage.SetMenuImage(this.menuItemZoomOut19, null);
			this.menuItemZoomOut19.OwnerDraw = true;
			this.menuItemZoomOut19.Text = "1:9";
			this.menuItemZoomOut19.Click += new System.EventHandler(this.menuItemZoom_Click);
			// 
			// menuItemZoomOut110
			// 
			this.menuItemZoomOut110.Index = 8;
			this.menuImage.SetMenuImage(this.menuItemZoomOut110, null);
			this.menuItemZoomOut110.OwnerDraw = true;
			this.menuItemZoomOut110.Text = "1:10";
			this.menuItemZoomOut110.Click += new System.EventHandler(this.menuItemZoom_Click);
			// 
			// menuItemFit
			// 
			this.menuItemFit.Index = 3;
			this.menuImage.SetMenuImage(this.menuItemFit, "54");
			this.menuItemFit.OwnerDraw = true;
			this.menuItemFit.Shortcut = System.Windows.Forms.Shortcut.CtrlF;
			this.menuItemFit.Text = "Fit to work area";
			this.menuItemFit.Click += new System.EventHandler(this.menuItemFit_Click);
			// 
			// menuItemToolBars
			// 
			this.menuItemToolBars.Index = 4;
			this.menuImage.SetMenuImage(this.menuItemToolBars, "16");
			this.menuItemToolBars.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																							  this.menuItemToolBar,
																							  this.menuItemToolPalette,
																							  this.menuItemImagePreview,
																							  this.menuItemInstrumentPalette});
			this.menuItemToolBars.OwnerDraw = true;
			this.menuItemToolBars.Text = "Tool Bars and Panels";
			this.menuItemToolBars.Popup += new System.EventHandler(this.menuItemToolBars_Popup);
			// 
			// menuItemToolBar
			// 
			this.menuItemToolBar.Checked = true;
			this.menuItemToolBar.Index = 0;
			this.menuImage.SetMenuImage(this.menuItemToolBar, null);
			this.menuItemToolBar.OwnerDraw = true;
			this.menuItemToolBar.Text = "Tool Bar";
			this.menuItemToolBar.Click += new System.EventHandler(this.menuItemToolBar_Click);
			// 
			// menuItemToolPalette
			// 
			this.menuItemToolPalette.Checked = true;
			this.menuItemToolPalette.Index = 1;
			this.menuImage.SetMenuImage(this.menuItemToolPalette, null);
			this.menuItemToolPalette.OwnerDraw = true;
			this.menuItemToolPalette.Text = "Tool Palette";
			this.menuItemToolPalette.Click += new System.EventHandler(this.menuItemToolPalette_Click);
			// 
			// menuItemImagePreview
			// 
			this.menuItemImagePreview.Checked = true;
			this.menuItemImagePreview.Index = 2;
			this.menuImage.SetMenuImage(this.menuItemImagePreview, null);
			this.menuItemImagePreview.OwnerDraw = true;
			this.menuItemImagePreview.Text = "Image Preview";
			this.menuItemImagePreview.Click += new System.EventHandler(this.menuItemImagePreview_Click);
			// 
			// menuItemInstrumentPalette
			// 
			this.menuItemInstrumentPalette.Index = 3;
			this.menuImage.SetMenuImage(this.menuItemInstrumentPalette, null);
			this.menuItemInstrumentPalette.OwnerDraw = true;
			this.menuItemInstrumentPalette.Text = "Brush Palette";
			this.menuItemInstrumentPalette.Visible = false;
			this.menuItemInstrumentPalette.Click += new System.EventHandler(this.menuItemInstrumentPalette_Click);
			// 
			// menuItemLens
			// 
			this.menuItemLens.Index = 5;
			this.menuImage.SetMenuImage(this.menuItemLens, null);
			this.menuItemLens.OwnerDraw = true;
			this.menuItemLens.Text = "Lens";
			this.menuItemLens.Visible = false;
			this.menuItemLens.Click += new System.EventHandler(this.menuItemLens_Click);
			// 
			// menuItemImage
			// 
			this.menuItemImage.Index = 3;
			this.menuItemImage.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						   this.menuItemAuto,
																						   this.menuItemAutoSeparator,
																						   this.menuItemFlip,
																						   this.menuItemRotate,
																						   this.menuItemResize,
																						   this.menuItem7,
																						   this.menuItemCrop,
																						   this.menuItem9,
																						   this.menuItemArithmetic,
																						   this.menuItemAlphaBlending,
																						   this.menuItem12,
																						   this.menuItemBlurSelect,
																						   this.menuItemSharpenSelect,
																						   this.menuItemEdgeDetection,
																						   this.menuItemMedian,
																						   this.menuItemDistortion,
																						   this.menuItemUserDefined,
																						   this.menuItem1,
																						   this.menuItemProperty});
			this.menuItemImage.Text = "Image";
			this.menuItemImage.Popup += new System.EventHandler(this.menuItemImage_Popup);
			// 
			// menuItemFlip
			// 
			this.menuItemFlip.Index = 2;
			this.menuImage.SetMenuImage(this.menuItemFlip, "20");
			this.menuItemFlip.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						  this.menuItemFlipHorizontal,
																						  this.menuItemVertical});
			this.menuItemFlip.OwnerDraw = true;
			this.menuItemFlip.Text = "Flip";
			// 
			// menuItemFlipHorizontal
			// 
			this.menuItemFlipHorizontal.Index = 0;
			this.menuImage.SetMenuImage(this.menuItemFlipHorizontal, "21");
			this.menuItemFlipHorizontal.OwnerDraw = true;
			this.menuItemFlipHorizontal.Text = "Horizontal";
			this.menuItemFlipHorizontal.Click += new System.EventHandler(this.menuItemImage_Click);
			// 
			// menuItemVertical
			// 
			this.menuItemVertical.Index = 1;
			this.menuImage.SetMenuImage(this.menuItemVertical, "22");
			this.menuItemVertical.OwnerDraw = true;
			this.menuItemVertical.Text = "Vertical";
			this.menuItemVertical.Click += new System.EventHandler(this.menuItemImage_Click);
			// 
			// menuItemRotate
			// 
			this.menuItemRotate.Index = 3;
			this.menuImage.SetMenuImage(this.menuItemRotate, "23");
			this.menuItemRotate.OwnerDraw = true;
			this.menuItemRotate.Text = "Rotate";
			this.menuItemRotate.Click += new System.EventHandler(this.menuItemImage_Click);
			// 
			// menuItemResize
			// 
			this.menuItemResize.Index = 4;
			this.menuImage.SetMenuImage(this.menuItemResize, "24");
			this.menuItemResize.OwnerDraw = true;
			this.menuItemResize.Text = "Resize";
			this.menuItemResize.Click += new System.EventHandler(this.menuItemImage_Click);
			// 
			// menuItem7
			// 
			this.menuItem7.Index = 5;
			this.menuImage.SetMenuImage(this.menuItem7, null);
			this.menuItem7.OwnerDraw = true;
			this.menuItem7.Text = "-";
			// 
			// menuItemCrop
			// 
			this.menuItemCrop.Index = 6;
			this.menuImage.SetMenuImage(this.menuItemCrop, "25");
			this.menuItemCrop.OwnerDraw = true;
			this.menuItemCrop.Text = "Crop";
			this.menuItemCrop.Click += new System.EventHandler(this.menuItemImage_Click);
			// 
			// menuItem9
			// 
			this.menuItem9.Index = 7;
			this.menuImage.SetMenuImage(this.menuItem9, null);
			this.menuItem9.OwnerDraw = true;
			this.menuItem9.Text = "-";
			// 
			// menuItemArithmetic
			// 
			this.menuItemArithmetic.Index = 8;
			this.menuImage.SetMenuImage(this.menuItemArithmetic, "26");
			this.menuItemArithmetic.OwnerDraw = true;
			this.menuItemArithmetic.Text = "Arithmetic";
			this.menuItemArithmetic.Click += new System.EventHandler(this.menuItemImage_Click);
			// 
			// menuItemAlphaBlending
			// 
			this.menuItemAlphaBlending.Index = 9;
			this.menuImage.SetMenuImage(this.menuItemAlphaBlending, "27");
			this.menuItemAlphaBlending.OwnerDraw = true;
			this.menuItemAlphaBlending.Text = "Alpha Blending";
			this.menuItemAlphaBlending.Click += new System.EventHandler(this.menuItemImage_Click);
			// 
			// menuItem12
			// 
			this.menuItem12.Index = 10;
			this.menuImage.SetMenuImage(this.menuItem12, null);
			this.menuItem12.OwnerDraw = true;
			this.menuItem12.Text = "-";
			// 
			// menuItemBlurSelect
			// 
			this.menuItemBlurSelect.Index = 11;
			this.menuImage.SetMenuImage(this.menuItemBlurSelect, "28");
			this.menuItemBlurSelect.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																								this.menuItemSmooth,
																								this.menuItemBlur,
																								this.menuItemBlurMore,
																								this.menuItemGaussianBlur,
																								this.menuItem18,
																								this.menuItemAverageCustom,
																								this.menuItemBlurCustom,
																								this.menuItemGaussianBlurCustom});
			this.menuItemBlurSelect.OwnerDraw = true;
			this.menuItemBlurSelect.Text = "Blur";
			// 
			// menuItemSmooth
			// 
			this.menuItemSmooth.Index = 0;
			this.menuImage.SetMenuImage(this.menuItemSmooth, null);
			this.menuItemSmooth.OwnerDraw = true;
			this.menuItemSmooth.Text = "Smooth";
			this.menuItemSmooth.Click += new System.EventHandler(this.menuItemImage_Click);
			// 
			// menuItemBlur
			// 
			this.menuItemBlur.Index = 1;
			this.menuImage.SetMenuImage(this.menuItemBlur, null);
			this.menuItemBlur.OwnerDraw = true;
			this.menuItemBlur.Text = "Blur";
			this.menuItemBlur.Click += new System.EventHandler(this.menuItemImage_Click);
			// 
			// menuItemBlurMore
			// 
			this.menuItemBlurMore.Index = 2;
			this.menuImage.SetMenuImage(this.menuItemBlurMore, null);
			this.menuItemBlurMore.OwnerDraw = true;
			this.menuItemBlurMore.Text = "Blur More";
			this.menuItemBlurMore.Click += new System.EventHandler(this.menuItemImage_Click);
			// 
			// menuItemGaussianBlur
			// 
			this.menuItemGaussianBlur.Index = 3;
			this.menuImage.SetMenuImage(this.menuItemGaussianBlur, null);
			this.menuItemGaussianBlur.OwnerDraw = true;
			this.menuItemGaussianBlur.Text = "Gausian Blur";
			this.menuItemGaussianBlur.Click += new System.EventHandler(this.menuItemImage_Click);
			// 
			// menuItem18
			// 
			this.menuItem18.Index = 4;
			this.menuImage.SetMenuImage(this.menuItem18, null);
			this.menuItem18.OwnerDraw = true;
			this.menuItem18.Text = "-";
			// 
			// menuItemAverageCustom
			// 
			this.menuItemAverageCustom.Index = 5;
			this.menuImage.SetMenuImage(this.menuItemAverageCustom, null);
			this.menuItemAverageCustom.OwnerDraw = true;
			this.menuItemAverageCustom.Text = "Average Custom";
			this.menuItemAverageCustom.Click += new System.EventHandler(this.menuItemImage_Click);
			// 
			// menuItemBlurCustom
			// 
			this.menuItemBlurCustom.Index = 6;
			this.menuImage.SetMenuImage(this.menuItemBlurCustom, null);
			this.menuItemBlurCustom.OwnerDraw = true;
			this.menuItemBlurCustom.Text = "Blur Custom";
			this.menuItemBlurCustom.Click += new System.EventHandler(this.menuItemImage_Click);
			// 
			// menuItemGaussianBlurCustom
			// 
			this.menuItemGaussianBlurCustom.Index = 7;
			this.menuImage.SetMenuImage(this.menuItemGaussianBlurCustom, null);
			this.menuItemGaussianBlurCustom.OwnerDraw = true;
			this.menuItemGaussianBlurCustom.Text = "Gausian Blur Custom";
			this.menuItemGaussianBlurCustom.Click += new System.EventHandler(this.menuItemImage_Click);
			// 
			// menuItemSharpenSelect
			// 
			this.menuItemSharpenSelect.Index = 12;
			this.menuImage.SetMenuImage(this.menuItemSharpenSelect, "29");
			this.menuItemSharpenSelect.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																								   this.menuItemSharpen,
																								   this.menuItemSharpenMore,
																								   this.menuItemUnsharpMask});
			this.menuItemSharpenSelect.OwnerDraw = true;
			this.menuItemSharpenSelect.Text = "Sharpen";
			// 
			// menuItemSharpen
			// 
			this.menuItemSharpen.Index = 0;
			this.menuImage.SetMenuImage(this.menuItemSharpen, null);
			this.menuItemSharpen.OwnerDraw = true;
			this.menuItemSharpen.Text = "Sharpen";
			this.menuItemSharpen.Click += new System.EventHandler(this.menuItemImage_Click);
			// 
			// menuItemSharpenMore
			// 
			this.menuItemSharpenMore.Index = 1;
			this.menuImage.SetMenuImage(this.menuItemSharpenMore, null);
			this.menuItemSharpenMore.OwnerDraw = true;
			this.menuItemSharpenMore.Text = "Sharpen More";
			this.menuItemSharpenMore.Click += new System.EventHandler(this.menuItemImage_Click);
			// 
			// menuItemUnsharpMask
			// 
			this.menuItemUnsharpMask.Index = 2;
			this.menuImage.SetMenuImage(this.menuItemUnsharpMask, null);
			this.menuItemUnsharpMask.OwnerDraw = true;
			this.menuItemUnsharpMask.Text = "Unsharp Mask";
			this.menuItemUnsharpMask.Click += new System.EventHandler(this.menuItemImage_Click);
			// 
			// menuItemEdgeDetection
			// 
			this.menuItemEdgeDetection.Index = 13;
			this.menuImage.SetMenuImage(this.menuItemEdgeDetection, "30");
			this.menuItemEdgeDetection.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																								   this.menuItemEdgeThreshold,
																								   this.menuItemEdgeEnhance,
																								   this.menuItemDirectional,
																								   this.menuItemKirsh,
																								   this.menuItemPrewitt,
																								   this.menuItemSobel,
																								   this.menuItemEmbossLaplacian});
			this.menuItemEdgeDetection.OwnerDraw = true;
			this.menuItemEdgeDetection.Text = "Edge Detection";
			// 
			// menuItemEdgeThreshold
			// 
			this.menuItemEdgeThreshold.Index = 0;
			this.menuImage.SetMenuImage(this.menuItemEdgeThreshold, null);
			this.menuItemEdgeThreshold.OwnerDraw = true;
			this.menuItemEdgeThreshold.Text = "Edge Threshold";
			this.menuItemEdgeThreshold.Click += new System.EventHandler(this.menuItemImage_Click);
			// 
			// menuItemEdgeEnhance
			// 
			this.menuItemEdgeEnhance.Index = 1;
			this.menuImage.SetMenuImage(this.menuItemEdgeEnhance, null);
			this.menuItemEdgeEnhance.OwnerDraw = true;
			this.menuItemEdgeEnhance.Text = "Edge Enhance";
			this.menuItemEdgeEnhance.Click += new System.EventHandler(this.menuItemImage_Click);
			// 
			// menuItemDirectional
			// 
			this.menuItemDirectional.Index = 2;
			this.menuImage.SetMenuImage(this.menuItemDirectional, null);
			this.menuItemDirectional.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																								 this.menuItemEdgeHorizontal,
																								 this.menuItemEdgeVertical,
																								 this.menuItemEdgeAll});
			this.menuItemDirectional.OwnerDraw = true;
			this.menuItemDirectional.Text = "Directional";
			// 
			// menuItemEdgeHorizontal
			// 
			this.menuItemEdgeHorizontal.Index = 0;
			this.menuImage.SetMenuImage(this.menuItemEdgeHorizontal, null);
			this.menuItemEdgeHorizontal.OwnerDraw = true;
			this.menuItemEdgeHorizontal.Text = "Edge Horizontal";
			this.menuItemEdgeHorizontal.Click += new System.EventHandler(this.menuItemImage_Click);
			// 
			// menuItemEdgeVertical
			// 
			this.menuItemEdgeVertical.Index = 1;
			this.menuImage.SetMenuImage(this.menuItemEdgeVertical, null);
			this.menuItemEdgeVertical.OwnerDraw = true;
			this.menuItemEdgeVertical.Text = "Edge Vertical";
			this.menuItemEdgeVertical.Click += new System.EventHandler(this.menuItemImage_Click);
			// 
			// menuItemEdgeAll
			// 
			this.menuItemEdgeAll.Index = 2;
			this.menuImage.SetMenuImage(this.menuItemEdgeAll, null);
			this.menuItemEdgeAll.OwnerDraw = true;
			this.menuItemEdgeAll.Text = "Find All";
			this.menuItemEdgeAll.Click += new System.EventHandler(this.menuItemImage_Click);
			// 
			// menuItemKirsh
			// 
			this.menuItemKirsh.Index = 3;
			this.menuImage.SetMenuImage(this.menuItemKirsh, null);
			this.menuItemKirsh.OwnerDraw = true;
			this.menuItemKirsh.Text = "Kirsh";
			this.menuItemKirsh.Click += new System.EventHandler(this.menuItemImage_Click);
			// 
			// menuItemPrewitt
			// 
			this.menuItemPrewitt.Index = 4;
			this.menuImage.SetMenuImage(this.menuItemPrewitt, null);
			this.menuItemPrewitt.OwnerDraw = true;
			this.menuItemPrewitt.Text = "Prewitt";
			this.menuItemPrewitt.Click += new System.EventHandler(this.menuItemImage_Click);
			// 
			// menuItemSobel
			// 
			this.menuItemSobel.Index = 5;
			this.menuImage.SetMenuImage(this.menuItemSobel, null);
			this.menuItemSobel.OwnerDraw = true;
			this.menuItemSobel.Text = "Sobel";
			this.menuItemSobel.Click += new System.EventHandler(this.menuItemImage_Click);
			// 
			// menuItemEmbossLaplacian
			// 
			this.menuItemEmbossLaplacian.Index = 6;
			this.menuImage.SetMenuImage(this.menuItemEmbossLaplacian, null);
			this.menuItemEmbossLaplacian.OwnerDraw = true;
			this.menuItemEmbossLaplacian.Text = "Emboss Laplacian";
			this.menuItemEmbossLaplacian.Click += new System.EventHandler(this.menuItemImage_Click);
			// 
			// menuItemMedian
			// 
			this.menuItemMedian.Index = 14;
			this.menuImage.SetMenuImage(this.menuItemMedian, "31");
			this.menuItemMedian.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																							this.menuItemMedianCut,
																							this.menuItemMedianVertical,
																							this.menuItemMedianHorizontal,
																							this.menuItemMedianCustom});
			this.menuItemMedian.OwnerDraw = true;
			this.menuItemMedian.Text = "Median";
			// 
			// menuItemMedianCut
			// 
			this.menuItemMedianCut.Index = 0;
			this.menuImage.SetMenuImage(this.menuItemMedianCut, null);
			this.menuItemMedianCut.OwnerDraw = true;
			this.menuItemMedianCut.Text = "Median Cut";
			this.menuItemMedianCut.Click += new System.EventHandler(this.menuItemImage_Click);
			// 
			// menuItemMedianVertical
			// 
			this.menuItemMedianVertical.Index = 1;
			this.menuImage.SetMenuImage(this.menuItemMedianVertical, null);
			this.menuItemMedianVertical.OwnerDraw = true;
			this.menuItemMedianVertical.Text = "Median Vertical";
			this.menuItemMedianVertical.Click += new System.EventHandler(this.menuItemImage_Click);
			// 
			// menuItemMedianHorizontal
			// 
			this.menuItemMedianHorizontal.Index = 2;
			this.menuImage.SetMenuImage(this.menuItemMedianHorizontal, null);
			this.menuItemMedianHorizontal.OwnerDraw = true;
			this.menuItemMedianHorizontal.Text = "Median Horizontal";
			this.menuItemMedianHorizontal.Click += new System.EventHandler(this.menuItemImage_Click);
			// 
			// menuItemMedianCustom
			// 
			this.menuItemMedianCustom.Index = 3;
			this.menuImage.SetMenuImage(this.menuItemMedianCustom, null);
			this.menuItemMedianCustom.OwnerDraw = true;
			this.menuItemMedianCustom.Text = "Median Custom";
			this.menuItemMedianCustom.Click += new System.EventHandler(this.menuItemImage_Click);
			// 
			// menuItemDistortion
			// 
			this.menuItemDistortion.Index = 15;
			this.menuImage.SetMenuImage(this.menuItemDistortion, null);
			this.menuItemDistortion.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																								this.menuItemMosaic,
																								this.menuItemTwirl,
																								this.menuItemCylinder,
																								this.menuItemRiples});
			this.menuItemDistortion.OwnerDraw = true;
			this.menuItemDistortion.Text = "Distortion";
			// 
			// menuItemMosaic
			// 
			this.menuItemMosaic.Index = 0;
			this.menuImage.SetMenuImage(this.menuItemMosaic, "32");
			this.menuItemMosaic.OwnerDraw = true;
			this.menuItemMosaic.Text = "Mosaic";
			this.menuItemMosaic.Click += new System.EventHandler(this.menuItemImage_Click);
			// 
			// menuItemTwirl
			// 
			this.menuItemTwirl.Index = 1;
			this.menuImage.SetMenuImage(this.menuItemTwirl, "33");
			this.menuItemTwirl.OwnerDraw = true;
			this.menuItemTwirl.Text = "Twirl";
			this.menuItemTwirl.Click += new System.EventHandler(this.menuItemImage_Click);
			// 
			// menuItemCylinder
			// 
			this.menuItemCylinder.Index = 2;
			this.menuImage.SetMenuImage(this.menuItemCylinder, "34");
			this.menuItemCylinder.OwnerDraw = true;
			this.menuItemCylinder.Text = "Cylinder";
			this.menuItemCylinder.Click += new System.EventHandler(this.menuItemImage_Click);
			// 
			// menuItemRiples
			// 
			this.menuItemRiples.Index = 3;
			this.menuImage.SetMenuImage(this.menuItemRiples, "35");
			this.menuItemRiples.OwnerDraw = true;
			this.menuItemRiples.Text = "Ripples";
			this.menuItemRiples.Click += new System.EventHandler(this.menuItemImage_Click);
			// 
			// menuItemUserDefined
			// 
			this.menuItemUserDefined.Index = 16;
			this.menuImage.SetMenuImage(this.menuItemUserDefined, "36");
			this.menuItemUserDefined.OwnerDraw = true;
			this.menuItemUserDefined.Text = "User Defined";
			this.menuItemUserDefined.Click += new System.EventHandler(this.menuItemImage_Click);
			// 
			// menuItem1
			// 
			this.menuItem1.Index = 17;
			this.menuImage.SetMenuImage(this.menuItem1, null);
			this.menuItem1.OwnerDraw = true;
			this.menuItem1.Text = "-";
			// 
			// menuItemProperty
			// 
			this.menuItemProperty.Index = 18;
			this.menuImage.SetMenuImage(this.menuItemProperty, null);
			this.menuItemProperty.OwnerDraw = true;
			this.menuItemProperty.Text = "Properties";
			this.menuItemProperty.Click += new System.EventHandler(this.menuItemProperty_Click);
			// 
			// menuItemAuto
			// 
			this.menuItemAuto.Index = 0;
			this.menuImage.SetMenuImage(this.menuItemAuto, null);
			this.menuItemAuto.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						 this.menuItem2,
																						 this.menuItemAutoLevels,
																						 this.menuItemAutoNoise});
			this.menuItemAuto.OwnerDraw = true;
			this.menuItemAuto.Text = "Auto";
			// 
			// menuItem2
			// 
			this.menuItem2.Index = 0;
			this.menuImage.SetMenuImage(this.menuItem2, null);
			this.menuItem2.OwnerDraw = true;
			this.menuItem2.Text = "Purple Fringing";
			this.menuItem2.Click += new System.EventHandler(this.menuItemImage_Click);
			// 
			// menuItemAutoLevels
			// 
			this.menuItemAutoLevels.Index = 1;
			this.menuImage.SetMenuImage(this.menuItemAutoLevels, null);
			this.menuItemAutoLevels.OwnerDraw = true;
			this.menuItemAutoLevels.Text = "Levels";
			this.menuItemAutoLevels.Click += new System.EventHandler(this.menuItemImage_Click);
			// 
			// menuItemAutoNoise
			// 
			this.menuItemAutoNoise.Index = 2;
			this.menuImage.SetMenuImage(this.menuItemAutoNoise, null);
			this.menuItemAutoNoise.OwnerDraw = true;
			this.menuItemAutoNoise.Text = "Noise Reduction";
			this.menuItemAutoNoise.Click += new System.EventHandler(this.menuItemImage_Click);
			// 
			// menuItemColors
			// 
			this.menuItemColors.Index = 4;
			this.menuItemColors.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																							this.menuItemAdjust,
																							this.menuItemGrayScale,
																							this.menuItemInvert,
																							this.menuItemHisto,
																							this.menuItemPseudoColoring,
																							this.menuItemRedEye});
			this.menuItemColors.Text = "Colors";
			// 
			// menuItemAdjust
			// 
			this.menuItemAdjust.Index = 0;
			this.menuImage.SetMenuImage(this.menuItemAdjust, null);
			this.menuItemAdjust.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																							this.menuItemBrightness,
																							this.menuItemContrast,
																							this.menuItemHSL,
																							this.menuItemColorBalance,
																							this.menuItemGamma,
																							this.menuItemPosterize,
																							this.menuItemSolarize});
			this.menuItemAdjust.OwnerDraw = true;
			this.menuItemAdjust.Text = "Adjust";
			// 
			// menuItemBrightness
			// 
			this.menuItemBrightness.Index = 0;
			this.menuImage.SetMenuImage(this.menuItemBrightness, "37");
			this.menuItemBrightness.OwnerDraw = true;
			this.menuItemBrightness.Text = "Brightness";
			this.menuItemBrightness.Click += new System.EventHandler(this.menuItemColors_Click);
			// 
			// menuItemContrast
			// 
			this.menuItemContrast.Index = 1;
			this.menuImage.SetMenuImage(this.menuItemContrast, "38");
			this.menuItemContrast.OwnerDraw = true;
			this.menuItemContrast.Text = "Contrast";
			this.menuItemContrast.Click += new System.EventHandler(this.menuItemColors_Click);
			// 
			// menuItemHSL
			// 
			this.menuItemHSL.Index = 2;
			this.menuImage.SetMenuImage(this.menuItemHSL, "39");
			this.menuItemHSL.OwnerDraw = true;
			this.menuItemHSL.Text = "Hue/Saturation/Lightness";
			this.menuItemHSL.Click += new System.EventHandler(this.menuItemColors_Click);
			// 
			// menuItemColorBalance
			// 
			this.menuItemColorBalance.Index = 3;
			this.menuImage.SetMenuImage(this.menuItemColorBalance, "40");
			this.menuItemColorBalance.OwnerDraw = true;
			this.menuItemColorBalance.Text = "Color Balance";
			this.menuItemColorBalance.Click += new System.EventHandler(this.menuItemColors_Click);
			// 
			// menuItemGamma
			// 
			this.menuItemGamma.Index = 4;
			this.menuImage.SetMenuImage(this.menuItemGamma, "41");
			this.menuItemGamma.OwnerDraw = true;
			this.menuItemGamma.Text = "Gamma";
			this.menuItemGamma.Click += new System.EventHandler(this.menuItemColors_Click);
			// 
			// menuItemPosterize
			// 
			this.menuItemPosterize.Index = 5;
			this.menuImage.SetMenuImage(this.menuItemPosterize, "42");
			this.menuItemPosterize.OwnerDraw = true;
			this.menuItemPosterize.Text = "Posterize";
			this.menuItemPosterize.Click += new System.EventHandler(this.menuItemColors_Click);
			// 
			// menuItemSolarize
			// 
			this.menuItemSolarize.Index = 6;
			this.menuImage.SetMenuImage(this.menuItemSolarize, "43");
			this.menuItemSolarize.OwnerDraw = true;
			this.menuItemSolarize.Text = "Solarize";
			this.menuItemSolarize.Click += new System.EventHandler(this.menuItemColors_Click);
			// 
			// menuItemGrayScale
			// 
			this.menuItemGrayScale.Index = 1;
			this.menuImage.SetMenuImage(this.menuItemGrayScale, "44");
			this.menuItemGrayScale.OwnerDraw = true;
			this.menuItemGrayScale.Text = "Gray Scale";
			this.menuItemGrayScale.Click += new System.EventHandler(this.menuItemColors_Click);
			// 
			// menuItemInvert
			// 
			this.menuItemInvert.Index = 2;
			this.menuImage.SetMenuImage(this.menuItemInvert, "45");
			this.menuItemInvert.OwnerDraw = true;
			this.menuItemInvert.Text = "Invert Image";
			this.menuItemInvert.Click += new System.EventHandler(this.menuItemColors_Click);
			// 
			// menuItemHisto
			// 
			this.menuItemHisto.Index = 3;
			this.menuImage.SetMenuImage(this.menuItemHisto, null);
			this.menuItemHisto.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						   this.menuItemHistogram,
																						   this.menuItemHistogramThreshold,
																						   this.menuItemCurves,
																						   this.menuItemLevels,
																						   this.menuItemEqualization,
																						   this.menuItemStretch});
			this.menuItemHisto.OwnerDraw = true;
			this.menuItemHisto.Text = "Histogram";
			// 
			// menuItemHistogram
			// 
			this.menuItemHistogram.Index = 0;
			this.menuImage.SetMenuImage(this.menuItemHistogram, "46");
			this.menuItemHistogram.OwnerDraw = true;
			this.menuItemHistogram.Text = "Histogram";
			this.menuItemHistogram.Click += new System.EventHandler(this.menuItemColors_Click);
			// 
			// menuItemHistogramThreshold
			// 
			this.menuItemHistogramThreshold.Index = 1;
			this.menuImage.SetMenuImage(this.menuItemHistogramThreshold, "47");
			this.menuItemHistogramThreshold.OwnerDraw = true;
			this.menuItemHistogramThreshold.Text = "Threshold";
			this.menuItemHistogramThreshold.Click += new System.EventHandler(this.menuItemColors_Click);
			// 
			// menuItemCurves
			// 
			this.menuItemCurves.Index = 2;
			this.menuImage.SetMenuImage(this.menuItemCurves, "48");
			this.menuItemCurves.OwnerDraw = true;
			this.menuItemCurves.Text = "Curves";
			this.menuItemCurves.Click += new System.EventHandler(this.menuItemColors_Click);
			// 
			// menuItemLevels
			// 
			this.menuItemLevels.Index = 3;
			this.menuImage.SetMenuImage(this.menuItemLevels, "49");
			this.menuItemLevels.OwnerDraw = true;
			this.menuItemLevels.Text = "Levels";
			this.menuItemLevels.Click += new System.EventHandler(this.menuItemColors_Click);
			// 
			// menuItemEqualization
			// 
			this.menuItemEqualization.Index = 4;
			this.menuImage.SetMenuImage(this.menuItemEqualization, "50");
			this.menuItemEqualization.OwnerDraw = true;
			this.menuItemEqualization.Text = "Equalization";
			this.menuItemEqualization.Click += new System.EventHandler(this.menuItemColors_Click);
			// 
			// menuItemStretch
			// 
			this.menuItemStretch.Index = 5;
			this.menuImage.SetMenuImage(this.menuItemStretch, "51");
			this.menuItemStretch.OwnerDraw = true;
			this.menuItemStretch.Text = "Stretch";
			this.menuItemStretch.Click += new System.EventHandler(this.menuItemColors_Click);
			// 
			// menuItemPseudoColoring
			// 
			this.menuItemPseudoColoring.Index = 4;
			this.menuImage.SetMenuImage(this.menuItemPseudoColoring, "52");
			this.menuItemPseudoColoring.OwnerDraw = true;
			this.menuItemPseudoColoring.Text = "Pseudo Coloring";
			this.menuItemPseudoColoring.Click += new System.EventHandler(this.menuItemColors_Click);
			// 
			// menuItemRedEye
			// 
			this.menuItemRedEye.Index = 5;
			this.menuImage.SetMenuImage(this.menuItemRedEye, null);
			this.menuItemRedEye.OwnerDraw = true;
			this.menuItemRedEye.Text = "Red Eye Remover";
			this.menuItemRedEye.Click += new System.EventHandler(this.menuItemColors_Click);
			// 
			// menuItemCapture
			// 
			this.menuItemCapture.Index = 5;
			this.menuItemCapture.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																							 this.menuItemCaptureStart,
																							 this.menuItemTwain});
			this.menuItemCapture.MergeOrder = 2;
			this.menuItemCapture.Text = "Capture";
			// 
			// menuItemCaptureStart
			// 
			this.menuItemCaptureStart.Index = 0;
			this.menuImage.SetMenuImage(this.menuItemCaptureStart, "17");
			this.menuItemCaptureStart.MergeOrder = 2;
			this.menuItemCaptureStart.OwnerDraw = true;
			this.menuItemCaptureStart.Shortcut = System.Windows.Forms.Shortcut.CtrlIns;
			this.menuItemCaptureStart.Text = "Capture Screen";
			this.menuItemCaptureStart.Click += new System.EventHandler(this.menuItemCaptureStart_Click);
			// 
			// menuItemTwain
			// 
			this.menuItemTwain.Index = 1;
			this.menuImage.SetMenuImage(this.menuItemTwain, "8");
			this.menuItemTwain.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						   this.menuItemCaptureAcquire,
																						   this.menuItemCaptureSelectSource});
			this.menuItemTwain.MergeOrder = 2;
			this.menuItemTwain.OwnerDraw = true;
			this.menuItemTwain.Text = "TWAIN";
			// 
			// menuItemCaptureAcquire
			// 
			this.menuItemCaptureAcquire.Index = 0;
			this.menuImage.SetMenuImage(this.menuItemCaptureAcquire, "18");
			this.menuItemCaptureAcquire.MergeOrder = 2;
			this.menuItemCaptureAcquire.OwnerDraw = true;
			this.menuItemCaptureAcquire.Text = "Acquire";
			this.menuItemCaptureAcquire.Click += new System.EventHandler(this.menuItemCaptureAcquire_Click);
			// 
			// menuItemCaptureSelectSource
			// 
			this.menuItemCaptureSelectSource.Index = 1;
			this.menuImage.SetMenuImage(this.menuItemCaptureSelectSource, "19");
			this.menuItemCaptureSelectSource.MergeOrder = 2;
			this.menuItemCaptureSelectSource.OwnerDraw = true;
			this.menuItemCaptureSelectSource.Text = "SelectSource";
			this.menuItemCaptureSelectSource.Click += new System.EventHandler(this.menuItemCaptureSelectSource_Click);
			// 
			// menuItemHelp
			// 
			this.menuItemHelp.Index = 6;
			this.menuItemHelp.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						  this.menuItemAbout,
																						  this.menuItemShowHelp,
																						  this.menuItemRegister});
			this.menuItemHelp.MergeOrder = 2;
			this.menuItemHelp.Text = "Help";
			this.menuItemHelp.Popup += new System.EventHandler(this.menuItemHelp_Popup);
			// 
			// menuItemAbout
			// 
			this.menuItemAbout.Index = 0;
			this.menuImage.SetMenuImage(this.menuItemAbout, null);
			this.menuItemAbout.MergeOrder = 2;
			this.menuItemAbout.OwnerDraw = true;
			this.menuItemAbout.Text = "About Smart Digital Photo";
			this.menuItemAbout.Click += new System.EventHandler(this.menuItemAbout_Click);
			// 
			// menuItemShowHelp
			// 
			this.menuItemShowHelp.Index = 1;
			this.menuImage.SetMenuImage(this.menuItemShowHelp, null);
			this.menuItemShowHelp.MergeOrder = 2;
			this.menuItemShowHelp.OwnerDraw = true;
			this.menuItemShowHelp.Shortcut = System.Windows.Forms.Shortcut.F1;
			this.menuItemShowHelp.Text = "Smart Digital Photo Help";
			this.menuItemShowHelp.Click += new System.EventHandler(this.menuItemShowHelp_Click);
			// 
			// menuItemRegister
			// 
			this.menuItemRegister.Index = 2;
			this.menuImage.SetMenuImage(this.menuItemRegister, null);
			this.menuItemRegister.OwnerDraw = true;
			this.menuItemRegister.Text = "Register";
			this.menuItemRegister.Visible = false;
			this.menuItemRegister.Click += new System.EventHandler(this.menuItemRegister_Click);
			// 
			// ThePrintPreviewDialog
			// 
			this.ThePrintPreviewDialog.AutoScrollMargin = new System.Drawing.Size(0, 0);
			this.ThePrintPreviewDialog.AutoScrollMinSize = new System.Drawing.Size(0, 0);
			this.ThePrintPreviewDialog.ClientSize = new System.Drawing.Size(400, 300);
			this.ThePrintPreviewDialog.Document = this.ThePrintDocument;
			this.ThePrintPreviewDialog.Enabled = true;
			this.ThePrintPreviewDialog.Icon = ((System.Drawing.Icon)(resources.GetObject("ThePrintPreviewDialog.Icon")));
			this.ThePrintPreviewDialog.Location = new System.Drawing.Point(644, 54);
			this.ThePrintPreviewDialog.MinimumSize = new System.Drawing.Size(375, 250);
			this.ThePrintPreviewDialog.Name = "ThePrintPreviewDialog";
			this.ThePrintPreviewDialog.TransparencyKey = System.Drawing.Color.Empty;
			this.ThePrintPreviewDialog.Visible = false;
			// 
			// ThePrintDocument
			// 
			this.ThePrintDocument.PrintPage += new System.Drawing.Printing.PrintPageEventHandler(this.ThePrintDocument_PrintPage);
			// 
			// ThePrintDialog
			// 
			this.ThePrintDialog.Document = this.ThePrintDocument;
			// 
			// ThePageSetupDialog
			// 
			this.ThePageSetupDialog.Document = this.ThePrintDocument;
			// 
			// ImageToolBar
			// 
			this.ImageToolBar.AccessibleRole = System.Windows.Forms.AccessibleRole.ToolBar;
			this.ImageToolBar.AllowDrop = true;
			this.ImageToolBar.Appearance = System.Windows.Forms.ToolBarAppearance.Flat;
			this.ImageToolBar.BackColor = System.Drawing.SystemColors.ControlDark;
			this.ImageToolBar.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
																							 this.toolBarNewButton,
																							 this.toolBarFileOpenButton,
																							 this.toolBarSaveButton,
																							 this.toolBarSeparator0,
																							 this.toolBarCopyButton,
																							 this.toolBarPasteButton,
																							 this.toolBarSeparator1,
																							 this.toolBarPrintPreviewButton,
																							 this.toolBarPrintButton,
																							 this.toolBarSeparator2,
																							 this.toolBarUndoButton,
																							 this.toolBarRedoButton,
																							 this.toolSeparatorEndFile,
																							 this.toolBarSeparatorTolls,
																							 this.toolBarRedEyeButton,
																							 this.toolBarRotateLeftButton,
																							 this.toolBarRotateButton,
																							 this.toolBarHistoButton,
																							 this.toolBarDsktopImage,
																							 this.toolBarProparties,
																							 this.toolBarFit});
			this.ImageToolBar.ButtonSize = new System.Drawing.Size(18, 22);
			this.ImageToolBar.DropDownArrows = true;
			this.ImageToolBar.ImageList = this.ToolBarImageList;
			this.ImageToolBar.Location = new System.Drawing.Point(0, 0);
			this.ImageToolBar.Name = "ImageToolBar";
			this.ImageToolBar.ShowToolTips = true;
			this.ImageToolBar.Size = new System.Drawing.Size(732, 28);
			this.ImageToolBar.TabIndex = 3;
			this.ImageToolBar.ButtonDropDown += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.ImageToolBar_ButtonDropDown);
			this.ImageToolBar.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.ImageToolBar_ButtonClick);
			this.ImageToolBar.ParentChanged += new System.EventHandler(this.ImageToolBar_ParentChanged);
			// 
			// toolBarNewButton
			// 
			this.toolBarNewButton.ImageIndex = 11;
			this.toolBarNewButton.ToolTipText = "New Image";
			// 
			// toolBarFileOpenButton
			// 
			this.toolBarFileOpenButton.DropDownMenu = this.OpenFileButtonDropDownMenu;
			this.toolBarFileOpenButton.ImageIndex = 0;
			this.toolBarFileOpenButton.Style = System.Windows.Forms.ToolBarButtonStyle.DropDownButton;
			this.toolBarFileOpenButton.ToolTipText = "Open File";
			// 
			// OpenFileButtonDropDownMenu
			// 
			this.OpenFileButtonDropDownMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																										this.menuItemFile1DDB,
																										this.menuItemFile2DDB,
																										this.menuItemFile3DDB,
																										this.menuItemFile4DDB});
			// 
			// menuItemFile1DDB
			// 
			this.menuItemFile1DDB.Index = 0;
			this.menuImage.SetMenuImage(this.menuItemFile1DDB, null);
			this.menuItemFile1DDB.OwnerDraw = true;
			this.menuItemFile1DDB.Text = "File1";
			this.menuItemFile1DDB.Visible = false;
			this.menuItemFile1DDB.Click += new System.EventHandler(this.menuItemUsedFile_Click);
			// 
			// menuItemFile2DDB
			// 
			this.menuItemFile2DDB.Index = 1;
			this.menuImage.SetMenuImage(this.menuItemFile2DDB, null);
			this.menuItemFile2DDB.OwnerDraw = true;
			this.menuItemFile2DDB.Text = "File2";
			this.menuItemFile2DDB.Visible = false;
			this.menuItemFile2DDB.Click += new System.EventHandler(this.menuItemUsedFile_Click);
			// 
			// menuItemFile3DDB
			// 
			this.menuItemFile3DDB.Index = 2;
			this.menuImage.SetMenuImage(this.menuItemFile3DDB, null);
			this.menuItemFile3DDB.OwnerDraw = true;
			this.menuItemFile3DDB.Text = "File3";
			this.menuItemFile3DDB.Visible = false;
			this.menuItemFile3DDB.Click += new System.EventHandler(this.menuItemUsedFile_Click);
			// 
			// menuItemFile4DDB
			// 
			this.menuItemFile4DDB.Index = 3;
			this.menuImage.SetMenuImage(this.menuItemFile4DDB, null);
			this.menuItemFile4DDB.OwnerDraw = true;
			this.menuItemFile4DDB.Text = "File4";
			this.menuItemFile4DDB.Visible = false;
			this.menuItemFile4DDB.Click += new System.EventHandler(this.menuItemUsedFile_Click);
			// 
			// toolBarSaveButton
			// 
			this.toolBarSaveButton.ImageIndex = 1;
			this.toolBarSaveButton.ToolTipText = "Save";
			// 
			// toolBarSeparator0
			// 
			this.toolBarSeparator0.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// toolBarCopyButton
			// 
			this.toolBarCopyButton.ImageIndex = 9;
			this.toolBarCopyButton.ToolTipText = "Copy";
			// 
			// toolBarPasteButton
			// 
			this.toolBarPasteButton.ImageIndex = 12;
			this.toolBarPasteButton.ToolTipText = "Paste";
			// 
			// toolBarSeparator1
			// 
			this.toolBarSeparator1.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// toolBarPrintPreviewButton
			// 
			this.toolBarPrintPreviewButton.ImageIndex = 2;
			this.toolBarPrintPreviewButton.ToolTipText = "Print Preview";
			// 
			// toolBarPrintButton
			// 
			this.toolBarPrintButton.ImageIndex = 3;
			this.toolBarPrintButton.ToolTipText = "Print";
			// 
			// toolBarSeparator2
			// 
			this.toolBarSeparator2.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// toolBarUndoButton
			// 
			this.toolBarUndoButton.ImageIndex = 4;
			this.toolBarUndoButton.ToolTipText = "Undo";
			// 
			// toolBarRedoButton
			// 
			this.toolBarRedoButton.ImageIndex = 5;
			this.toolBarRedoButton.ToolTipText = "Redo";
			// 
			// toolSeparatorEndFile
			// 
			this.toolSeparatorEndFile.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// toolBarSeparatorTolls
			// 
			this.toolBarSeparatorTolls.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// toolBarRedEyeButton
			// 
			this.toolBarRedEyeButton.ImageIndex = 13;
			this.toolBarRedEyeButton.ToolTipText = "Red Eye Remover";
			// 
			// toolBarRotateLeftButton
			// 
			this.toolBarRotateLeftButton.ImageIndex = 16;
			this.toolBarRotateLeftButton.ToolTipText = "Rotate Left";
			// 
			// toolBarRotateButton
			// 
			this.toolBarRotateButton.ImageIndex = 14;
			this.toolBarRotateButton.ToolTipText = "Rotate Right";
			// 
			// toolBarHistoButton
			// 
			this.toolBarHistoButton.ImageIndex = 15;
			this.toolBarHistoButton.ToolTipText = "Histogram";
			// 
			// toolBarDsktopImage
			// 
			this.toolBarDsktopImage.ImageIndex = 17;
			this.toolBarDsktopImage.ToolTipText = "Set as desktop image";
			// 
			// toolBarProparties
			// 
			this.toolBarProparties.ImageIndex = 18;
			this.toolBarProparties.ToolTipText = "Image Properties";
			// 
			// toolBarFit
			// 
			this.toolBarFit.ImageIndex = 19;
			this.toolBarFit.ToolTipText = "Zoom to fit in work area";
			// 
			// ToolBarImageList
			// 
			this.ToolBarImageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth24Bit;
			this.ToolBarImageList.ImageSize = new System.Drawing.Size(16, 16);
			this.ToolBarImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ToolBarImageList.ImageStream")));
			this.ToolBarImageList.TransparentColor = System.Drawing.Color.White;
			// 
			// LensMenu
			// 
			this.LensMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					 this.menuItemFactor2,
																					 this.menuItemFactor3,
																					 this.menuItemFactor4,
																					 this.menuItemFactor5,
																					 this.menuItemFactor6,
																					 this.menuItemFactor7,
																					 this.menuItemFactor8,
																					 this.menuItemFactor9,
																					 this.menuItemFactor10});
			this.LensMenu.Popup += new System.EventHandler(this.LensMenu_Popup);
			// 
			// menuItemFactor2
			// 
			this.menuItemFactor2.DefaultItem = true;
			this.menuItemFactor2.Index = 0;
			this.menuImage.SetMenuImage(this.menuItemFactor2, null);
			this.menuItemFactor2.OwnerDraw = true;
			this.menuItemFactor2.Text = "2:1";
			this.menuItemFactor2.Click += new System.EventHandler(this.menuItemLensFactor_Click);
			// 
			// menuItemFactor3
			// 
			this.menuItemFactor3.Index = 1;
			this.menuImage.SetMenuImage(this.menuItemFactor3, null);
			this.menuItemFactor3.OwnerDraw = true;
			this.menuItemFactor3.Text = "3:1";
			this.menuItemFactor3.Click += new System.EventHandler(this.menuItemLensFactor_Click);
			// 
			// menuItemFactor4
			// 
			this.menuItemFactor4.Index = 2;
			this.menuImage.SetMenuImage(this.menuItemFactor4, null);
			this.menuItemFactor4.OwnerDraw = true;
			this.menuItemFactor4.Text = "4:1";
			this.menuItemFactor4.Click += new System.EventHandler(this.menuItemLensFactor_Click);
			// 
			// menuItemFactor5
			// 
			this.menuItemFactor5.Index = 3;
			this.menuImage.SetMenuImage(this.menuItemFactor5, null);
			this.menuItemFactor5.OwnerDraw = true;
			this.menuItemFactor5.Text = "5:1";
			this.menuItemFactor5.Click += new System.EventHandler(this.menuItemLensFactor_Click);
			// 
			// menuItemFactor6
			// 
			this.menuItemFactor6.Index = 4;
			this.menuImage.SetMenuImage(this.menuItemFactor6, null);
			this.menuItemFactor6.OwnerDraw = true;
			this.menuItemFactor6.Text = "6:1";
			this.menuItemFactor6.Click += new System.EventHandler(this.menuItemLensFactor_Click);
			// 
			// menuItemFactor7
			// 
			this.menuItemFactor7.Index = 5;
			this.menuImage.SetMenuImage(this.menuItemFactor7, null);
			this.menuItemFactor7.OwnerDraw = true;
			this.menuItemFactor7.Text = "7:1";
			this.menuItemFactor7.Click += new System.EventHandler(this.menuItemLensFactor_Click);
			// 
			// menuItemFactor8
			// 
			this.menuItemFactor8.Index = 6;
			this.menuImage.SetMenuImage(this.menuItemFactor8, null);
			this.menuItemFactor8.OwnerDraw = true;
			this.menuItemFactor8.Text = "8:1";
			this.menuItemFactor8.Click += new System.EventHandler(this.menuItemLensFactor_Click);
			// 
			// menuItemFactor9
			// 
			this.menuItemFactor9.Index = 7;
			this.menuImage.SetMenuImage(this.menuItemFactor9, null);
			this.menuItemFactor9.OwnerDraw = true;
			this.menuItemFactor9.Text = "9:1";
			this.menuItemFactor9.Click += new System.EventHandler(this.menuItemLensFactor_Click);
			// 
			// menuItemFactor10
			// 
			this.menuItemFactor10.Index = 8;
			this.menuImage.SetMenuImage(this.menuItemFactor10, null);
			this.menuItemFactor10.OwnerDraw = true;
			this.menuItemFactor10.Text = "10:1";
			this.menuItemFactor10.Click += new System.EventHandler(this.menuItemLensFactor_Click);
			// 
			// InstrumentsImageList
			// 
			this.InstrumentsImageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth24Bit;
			this.InstrumentsImageList.ImageSize = new System.Drawing.Size(16, 16);
			this.InstrumentsImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("InstrumentsImageList.ImageStream")));
			this.InstrumentsImageList.TransparentColor = System.Drawing.Color.White;
			// 
			// menuImage
			// 
			this.menuImage.BarColor = System.Drawing.Color.Silver;
			this.menuImage.ImageList = this.menuImageList;
			// 
			// menuImageList
			// 
			this.menuImageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth24Bit;
			this.menuImageList.ImageSize = new System.Drawing.Size(16, 16);
			this.menuImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("menuImageList.ImageStream")));
			this.menuImageList.TransparentColor = System.Drawing.Color.White;
			// 
			// imageList
			// 
			this.imageList.ImageSize = new System.Drawing.Size(16, 16);
			this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
			this.imageList.TransparentColor = System.Drawing.Color.Silver;
			// 
			// menuItemAutoSeparator
			// 
			this.menuItemAutoSeparator.Index = 1;
			this.menuImage.SetMenuImage(this.menuItemAutoSeparator, null);
			this.menuItemAutoSeparator.Text = "-";
			// 
			// MainForm
			// 
			this.AllowDrop = true;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackColor = System.Drawing.SystemColors.Control;
			this.ClientSize = new System.Drawing.Size(732, 308);
			this.Controls.Add(this.ImageToolBar);
			this.Font = new System.Drawing.Font("Times New Roman", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.HelpButton = true;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.IsMdiContainer = true;
			this.Menu = this.mainMenu;
			this.Name = "MainForm";
			this.Text = "Smart Digital Photo";
			this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.MainForm_KeyDown);
			this.Resize += new System.EventHandler(this.MainForm_Resize);
			this.Closing += new System.ComponentModel.CancelEventHandler(this.MainForm_Closing);
			this.MdiChildActivate += new System.EventHandler(this.MainForm_MdiChildActivate);
			this.Load += new System.EventHandler(this.MainForm_Load);
			this.DragOver += new System.Windows.Forms.DragEventHandler(this.MainForm_DragOver);
			this.DragDrop += new System.Windows.Forms.DragEventHandler(this.MainForm_DragDrop);
			this.Closed += new System.EventHandler(this.MainForm_Closed);
			this.Activated += new System.EventHandler(this.MainForm_Activated);
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.MainForm_Paint);
			this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.MainForm_MouseMove);
			this.DragEnter += new System.Windows.Forms.DragEventHandler(this.MainForm_DragEnter);
			this.Deactivate += new System.EventHandler(this.MainForm_Deactivate);
			this.ResumeLayout(false);

		}
	}
}
