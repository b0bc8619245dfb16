/*
 * Panel that hosts a flat toolbar of new, open, save, copy, paste, print preview, print, undo and
 * redo buttons in three separated groups. The icons come from an image list loaded from the
 * embedded resource stream. ImageToolBar is public so a containing form can reach its buttons and
 * events.
 */
using System.Drawing.Imaging;
using System.Drawing;
using System.IO;
using System.Security.Cryptography;

using System.Runtime.Serialization.Formatters.Soap;
using System.Windows.Forms;
using System.ComponentModel;

namespace BelreRia
{
	public class TBControl : System.Windows.Forms.Panel
	{
        /// <summary>
        /// Public so the owner can handle button clicks; the Open button is a drop-down style
        /// button.
        /// </summary>
        public System.Windows.Forms.ToolBar ImageToolBar;
        private System.Windows.Forms.ToolBarButton toolBarNewButton;
        private System.Windows.Forms.ToolBarButton toolBarFileOpenButton;
        private System.Windows.Forms.ToolBarButton toolBarSaveButton;
        private System.Windows.Forms.ToolBarButton toolBarSeparator0;
        private System.Windows.Forms.ToolBarButton toolBarCopyButton;
        private System.Windows.Forms.ToolBarButton toolBarPasteButton;
        private System.Windows.Forms.ToolBarButton toolBarSeparator1;
        private System.Windows.Forms.ToolBarButton toolBarPrintPreviewButton;
        private System.Windows.Forms.ToolBarButton toolBarPrintButton;
        private System.Windows.Forms.ToolBarButton toolBarSeparator2;
        private System.Windows.Forms.ToolBarButton toolBarUndoButton;
        private System.Windows.Forms.ToolBarButton toolBarRedoButton;
        /// <summary>
        /// Created with the components container, so disposing that container also releases the
        /// image list.
        /// </summary>
        private System.Windows.Forms.ImageList ToolBarImageList;
        private System.ComponentModel.IContainer components = null;

        public TBControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Disposing the components container frees the image list before the base panel disposes
        /// its child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(TBControl));
            this.ImageToolBar = new System.Windows.Forms.ToolBar();
            this.toolBarNewButton = new System.Windows.Forms.ToolBarButton();
            this.toolBarFileOpenButton = new System.Windows.Forms.ToolBarButton();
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
            this.ToolBarImageList = new System.Windows.Forms.ImageList(components);
            // 
            // ImageToolBar
            // 
            this.ImageToolBar.AccessibleRole = System.Windows.Forms.AccessibleRole.ToolBar;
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
                                                                                            this.toolBarRedoButton});
            this.ImageToolBar.ButtonSize = new System.Drawing.Size(18, 22);
            this.ImageToolBar.DropDownArrows = true;
            this.ImageToolBar.ImageList = this.ToolBarImageList;
            this.ImageToolBar.Location = new System.Drawing.Point(17, 17);
            this.ImageToolBar.Name = "ImageToolBar";
            this.ImageToolBar.ShowToolTips = true;
            this.ImageToolBar.Size = new System.Drawing.Size(732, 28);
            this.ImageToolBar.TabIndex = 3;
            // 
            // toolBarNewButton
            // 
            this.toolBarNewButton.ImageIndex = 11;
            this.toolBarNewButton.ToolTipText = "New Image";
            // 
            // toolBarFileOpenButton
            // 
            this.toolBarFileOpenButton.ImageIndex = 0;
            this.toolBarFileOpenButton.Style = System.Windows.Forms.ToolBarButtonStyle.DropDownButton;
            this.toolBarFileOpenButton.ToolTipText = "Open File";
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
            // ToolBarImageList
            // 
            this.ToolBarImageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth24Bit;
            this.ToolBarImageList.ImageSize = new System.Drawing.Size(16, 16);
            this.ToolBarImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ToolBarImageList.ImageStream")));
            this.ToolBarImageList.TransparentColor = System.Drawing.Color.White;
            // 
            // TBControl
            // 
            this.BackColor = System.Drawing.SystemColors.AppWorkspace;
            this.Controls.Add(this.ImageToolBar);
        }
	}
}
