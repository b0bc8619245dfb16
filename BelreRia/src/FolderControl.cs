/*
 * Stacks a directory tree above a file list and keeps them in step. Selecting a tree node stores
 * its full path in the current user's registry, remembers it as the selected path and reloads the
 * list for that folder. Mouse handlers on the control and the tree let the user drag the border
 * between the two to resize them: bResize is set on mouse down and cleared on mouse up. Each child
 * has its own context menu, whose items are enabled on popup from the current focus and selection
 * and which pass the chosen action to the tree or the list. Copy and delete build full paths from
 * the selected path and the selected item texts.
 */
namespace BelreRia
{
	using System;
	using System.Drawing;
	using System.Collections;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.IO;
	using System.Threading;
	using System.Resources;
	using Microsoft.Win32;

	/// This FolderControl control displays folders in a treeview and the files that are inside the selected folder.
	public class FolderControl : System.Windows.Forms.UserControl
	{
		public BelreRia.DirTreeCDCtl treeView;
		public BelreRia.FileListControl fileListControl;
		/// <summary>
		/// Full path of the selected tree node, set in treeView_AfterSelect; copy, delete and the
		/// list popup build item paths from it.
		/// </summary>
		private string strSelectedPath;
		private System.Windows.Forms.ImageList imageList1;
		private System.ComponentModel.IContainer components;
		public BelreRia.MainForm mainForm;
		/// <summary>
		/// Aborted and cleared by the tree paste handler when the paste target is the folder on
		/// display.
		/// </summary>
		private System.Threading.Thread trShowImages;
		private System.Windows.Forms.ContextMenu contextMenu;
		private System.Windows.Forms.MenuItem menuItemDelete;
		private System.Windows.Forms.MenuItem menuItemRename;
		private PrilaRen.MenuImage menuImage;
		private System.Windows.Forms.ImageList m_imageListTreeView;
		private System.Windows.Forms.ContextMenu contextMenuDirTree;
		private System.Windows.Forms.MenuItem menuItemPaste;
		private System.Windows.Forms.MenuItem menuItemCopy;
		private System.Windows.Forms.MenuItem menuItemRenameDirectory;
		private System.Windows.Forms.MenuItem menuItemDeleteDirectory;
		private System.Windows.Forms.MenuItem menuItemCopyDirectory;
        private System.Windows.Forms.MenuItem menuItemNewDirectory;
		private System.Windows.Forms.MenuItem menuItemRefresh;
		private System.Windows.Forms.MenuItem menuItemRefreshImages;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.MenuItem menuItemSep;
		public FormView formView;
		private System.Windows.Forms.MenuItem menuItemPasteFiles;
		
		/// <summary>
		/// True while a button is held down on the control's own surface; the mouse-move handlers
		/// then resize the tree and list instead of only updating the cursor.
		/// </summary>
		private bool bResize;
		private bool bSel = false;

		public FolderControl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			treeView.fillTree();

			// Read after fillTree, so the list gets whatever CD drive value the tree holds once
			// filled; the two controls are then linked to each other before any selection event
			// can occur.
			fileListControl.ActiveCDDrive = treeView.ActiveCDDrive;
			fileListControl.ctlDirTreeCD = treeView;
			treeView.fileListCtl = fileListControl;
			bResize = false;

		}

		/// Clean up any resources being used.
		protected override void Dispose( bool disposing )
		{
			// Contained components are disposed only on an explicit Dispose, not from the
			// finalizer path.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		private void InitializeComponent() 
		{
            this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FolderControl));
            this.treeView = new BelreRia.DirTreeCDCtl();
            this.contextMenuDirTree = new System.Windows.Forms.ContextMenu();
            this.menuItemNewDirectory = new System.Windows.Forms.MenuItem();
            this.menuItemCopyDirectory = new System.Windows.Forms.MenuItem();
            this.menuItemPaste = new System.Windows.Forms.MenuItem();
            this.menuItemRenameDirectory = new System.Windows.Forms.MenuItem();
            this.menuItemDeleteDirectory = new System.Windows.Forms.MenuItem();
            this.menuItemSep = new System.Windows.Forms.MenuItem();
            this.menuItemRefresh = new System.Windows.Forms.MenuItem();
            this.fileListControl = new BelreRia.FileListControl();
            this.contextMenu = new System.Windows.Forms.ContextMenu();
            this.menuItemPasteFiles = new System.Windows.Forms.MenuItem();
            this.menuItemRename = new System.Windows.Forms.MenuItem();
            this.menuItemCopy = new System.Windows.Forms.MenuItem();
            this.menuItemDelete = new System.Windows.Forms.MenuItem();
            this.menuItem1 = new System.Windows.Forms.MenuItem();
            this.menuItemRefreshImages = new System.Windows.Forms.MenuItem();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.menuImage = new PrilaRen.MenuImage(this.components);
            this.m_imageListTreeView = new System.Windows.Forms.ImageList(this.components);
            this.SuspendLayout();
            // 
            // treeView
            // 
            this.treeView.ActiveCDDrive = "";
            this.treeView.AllowDrop = true;
            this.treeView.ContextMenu = this.contextMenuDirTree;
            this.treeView.Dock = System.Windows.Forms.DockStyle.Top;
            this.treeView.DriveHighlightColor = System.Drawing.Color.Red;
            this.treeView.FullRowSelect = true;
            this.treeView.HideSelection = false;
            this.treeView.HighlightCD = true;
            this.treeView.HotTracking = true;
            this.treeView.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.treeView.LabelEdit = true;
            this.treeView.Location = new System.Drawing.Point(0, 0);
            this.treeView.Nodes.AddRange(new System.Windows.Forms.TreeNode[] {
                                                                                 new System.Windows.Forms.TreeNode("Node0", new System.Windows.Forms.TreeNode[] {
                                                                                                                                                                     new System.Windows.Forms.TreeNode("Node1", new System.Windows.Forms.TreeNode[] {
                                                                                                                                                                                                                                                         new System.Windows.Forms.TreeNode("Node2")})}),
                                                                                 new System.Windows.Forms.TreeNode("Node3", 0, 1)});
            this.treeView.Name = "treeView";
            this.treeView.Size = new System.Drawing.Size(528, 200);
            this.treeView.TabIndex = 1;
            this.treeView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeView_AfterSelect);
            this.treeView.MouseUp += new System.Windows.Forms.MouseEventHandler(this.treeView_MouseUp);
            this.treeView.MouseMove += new System.Windows.Forms.MouseEventHandler(this.treeView_MouseMove);
            // 
            // contextMenuDirTree
            // 
            this.contextMenuDirTree.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
                                                                                                this.menuItemNewDirectory,
                                                                                                this.menuItemCopyDirectory,
                                                                                                this.menuItemPaste,
                                                                                                this.menuItemRenameDirectory,
                                                                                                this.menuItemDeleteDirectory,
                                                                                                this.menuItemSep,
                                                                                                this.menuItemRefresh});
            this.contextMenuDirTree.Popup += new System.EventHandler(this.contextMenuDirTree_Popup);
            // 
            // menuItemNewDirectory
            // 
            this.menuItemNewDirectory.Index = 0;
            this.menuImage.SetMenuImage(this.menuItemNewDirectory, null);
            this.menuItemNewDirectory.OwnerDraw = true;
            this.menuItemNewDirectory.Text = "New";
            this.menuItemNewDirectory.Click += new System.EventHandler(this.menuItemNewDirectory_Click);
            // 
            // menuItemCopyDirectory
            // 
            this.menuItemCopyDirectory.Index = 1;
            this.menuImage.SetMenuImage(this.menuItemCopyDirectory, null);
            this.menuItemCopyDirectory.OwnerDraw = true;
            this.menuItemCopyDirectory.Text = "Copy";
            this.menuItemCopyDirectory.Click += new System.EventHandler(this.menuItemCopyDirectory_Click);
            // 
            // menuItemPaste
            // 
            this.menuItemPaste.Index = 2;
            this.menuImage.SetMenuImage(this.menuItemPaste, null);
            this.menuItemPaste.OwnerDraw = true;
            this.menuItemPaste.Text = "Paste";
            this.menuItemPaste.Click += new System.EventHandler(this.menuItemPaste_Click);
            // 
            // menuItemRenameDirectory
            // 
            this.menuItemRenameDirectory.Index = 3;
            this.menuImage.SetMenuImage(this.menuItemRenameDirectory, null);
            this.menuItemRenameDirectory.OwnerDraw = true;
            this.menuItemRenameDirectory.Text = "Rename";
            this.menuItemRenameDirectory.Click += new System.EventHandler(this.menuItemRenameDirectory_Click);
            // 
            // menuItemDeleteDirectory
            // 
            this.menuItemDeleteDirectory.Index = 4;
            this.menuImage.SetMenuImage(this.menuItemDeleteDirectory, null);
            this.menuItemDeleteDirectory.OwnerDraw = true;
            this.menuItemDeleteDirectory.Text = "Delete";
            this.menuItemDeleteDirectory.Click += new System.EventHandler(this.menuItemDeleteDirectory_Click);
            // 
            // menuItemSep
            // 
            this.menuItemSep.Index = 5;
            this.menuImage.SetMenuImage(this.menuItemSep, null);
            this.menuItemSep.OwnerDraw = true;
            this.menuItemSep.Text = "-";
            // 
            // menuItemRefresh
            // 
            this.menuItemRefresh.Index = 6;
            this.menuImage.SetMenuImage(this.menuItemRefresh, null);
            this.menuItemRefresh.OwnerDraw = true;
            this.menuItemRefresh.Text = "Refresh";
            this.menuItemRefresh.Click += new System.EventHandler(this.menuItemRefresh_Click);
            // 
            // fileListControl
            // 
            this.fileListControl.ActiveCDDrive = null;
            this.fileListControl.AllowColumnReorder = true;
            this.fileListControl.AutoArrange = false;
            this.fileListControl.BackColor = System.Drawing.SystemColors.Window;
            this.fileListControl.ContextMenu = this.contextMenu;
            this.fileListControl.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.fileListControl.GridLines = true;
            this.fileListControl.LabelEdit = true;
            this.fileListControl.Location = new System.Drawing.Point(0, 204);
            this.fileListControl.Name = "fileListControl";
            this.fileListControl.Path = "";
            this.fileListControl.Size = new System.Drawing.Size(528, 276);
            this.fileListControl.TabIndex = 3;
            this.fileListControl.View = System.Windows.Forms.View.List;
            // 
            // contextMenu
            // 
            this.contextMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
                                                                                        this.menuItemCopy,
                                                                                        this.menuItemPasteFiles,
                                                                                        this.menuItemRename,
                                                                                        this.menuItemDelete,
                                                                                        this.menuItem1,
                                                                                        this.menuItemRefreshImages});
            this.contextMenu.Popup += new System.EventHandler(this.contextMenu_Popup);
            // 
            // menuItemPasteFiles
            // 
            this.menuItemPasteFiles.Index = 1;
            this.menuImage.SetMenuImage(this.menuItemPasteFiles, null);
            this.menuItemPasteFiles.OwnerDraw = true;
            this.menuItemPasteFiles.Text = "Paste";
            this.menuItemPasteFiles.Click += new System.EventHandler(this.menuItemPasteFiles_Click);
            // 
            // menuItemRename
            // 
            this.menuItemRename.Index = 2;
            this.menuImage.SetMenuImage(this.menuItemRename, null);
            this.menuItemRename.OwnerDraw = true;
            this.menuItemRename.Text = "Rename ";
            this.menuItemRename.Click += new System.EventHandler(this.menuItemRename_Click);
            // 
            // menuItemCopy
            // 
            this.menuItemCopy.Index = 0;
            this.menuImage.SetMenuImage(this.menuItemCopy, null);
            this.menuItemCopy.OwnerDraw = true;
            this.menuItemCopy.Text = "Copy";
            this.menuItemCopy.Click += new System.EventHandler(this.menuItemCopy_Click);
            // 
            // menuItemDelete
            // 
            this.menuItemDelete.Index = 3;
            this.menuImage.SetMenuImage(this.menuItemDelete, null);
            this.menuItemDelete.OwnerDraw = true;
            this.menuItemDelete.Text = "Delete";
            this.menuItemDelete.Click += new System.EventHandler(this.menuItemDelete_Click);
            // 
            // menuItem1
            // 
            this.menuItem1.Index = 4;
            this.menuImage.SetMenuImage(this.menuItem1, null);
            this.menuItem1.OwnerDraw = true;
            this.menuItem1.Text = "-";
            // 
            // menuItemRefreshImages
            // 
            this.menuItemRefreshImages.Index = 5;
            this.menuImage.SetMenuImage(this.menuItemRefreshImages, null);
            this.menuItemRefreshImages.OwnerDraw = true;
            this.menuItemRefreshImages.Text = "Refresh";
            this.menuItemRefreshImages.Click += new System.EventHandler(this.menuItemRefreshImages_Click);
            // 
            // imageList1
            // 
            this.imageList1.ImageSize = new System.Drawing.Size(16, 16);
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // menuImage
            // 
            this.menuImage.BarColor = System.Drawing.Color.Silver;
            this.menuImage.ImageList = null;
            // 
            // m_imageListTreeView
            // 
            this.m_imageListTreeView.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            this.m_imageListTreeView.ImageSize = new System.Drawing.Size(16, 16);
            this.m_imageListTreeView.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("m_imageListTreeView.ImageStream")));
            this.m_imageListTreeView.TransparentColor = System.Drawing.Color.White;
            // 
            // FolderControl
            // 
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.fileListControl);
            this.Controls.Add(this.treeView);
            this.Name = "FolderControl";
            this.Size = new System.Drawing.Size(528, 480);
            this.Load += new System.EventHandler(this.FolderControl_Load);
            this.SizeChanged += new System.EventHandler(this.FolderControl_SizeChanged);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.FolderControl_MouseUp);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.FolderControl_MouseMove);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.FolderControl_MouseDown);
            this.ResumeLayout(false);
        }
		#endregion

		private void FolderControl_SizeChanged(object sender, System.EventArgs e)
		{
				// Keeps the list filling the space under the tree, with a 4-pixel gap left as the
				// splitter.
				fileListControl.Height = ClientRectangle.Height - 
					treeView.Height - 4;
				// Toggling AutoArrange on and back off makes the list lay out its items once for
				// the new size while leaving auto-arrange off.
				fileListControl.AutoArrange = true;
				fileListControl.AutoArrange = false;
		}

		
		private void treeView_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			RegistryManager.WriteToRegistry(Registry.CurrentUser,"Software\\SmartDigitalPhoto", "CDLastDirSelection", treeView.SelectedNode.FullPath);
			strSelectedPath = treeView.SelectedNode.FullPath;
			fileListControl.Path = strSelectedPath;
			// Old items are cleared before RefreshContent reloads the list for the new path.
			fileListControl.ClearItems();
			fileListControl.RefreshContent();
		}

		private void FolderControl_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (bResize)
			{
				// While dragging, the tree's bottom follows the pointer and the list takes the
				// rest. For example, with a client height of 480 and the pointer at Y 252, the
				// tree becomes 250 high and the list 480 - 250 - 4 = 226.
				treeView.Height = e.Y - 2;
				fileListControl.Height = ClientRectangle.Height - 
					treeView.Height - 4;
			}
			else
			{
				// Within 12 pixels above or below the list's top edge, the split cursor shows that
				// the border can be dragged.
				if (Math.Abs(e.Y - fileListControl.Top) < 12)
				{
					this.Cursor = Cursors.HSplit;
					fileListControl.Cursor = Cursors.HSplit;
					treeView.Cursor = Cursors.HSplit;
				}
				else
				{
					this.Cursor = Cursors.Arrow;
					fileListControl.Cursor = Cursors.Arrow;
					treeView.Cursor = Cursors.Arrow;
				}
			}
		}

		private void treeView_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (bResize)
			{
				this.Cursor = Cursors.HSplit;
				fileListControl.Cursor = Cursors.HSplit;
				treeView.Cursor = Cursors.HSplit;

				// The tree is docked at the top, so its coordinates start at the control's top and
				// the pointer Y maps straight to the tree height.
				treeView.Height = e.Y; 
				fileListControl.Height = ClientRectangle.Height - 
					treeView.Height - 4;
			}
			else
			{
				// The cursors are reset only when they are not already the arrow.
				if (this.Cursor != Cursors.Arrow)
				{
					this.Cursor = Cursors.Arrow;
					fileListControl.Cursor = Cursors.Arrow;
					treeView.Cursor = Cursors.Arrow;
				}
			}
		}

		private void FolderControl_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// The children cover most of the control, so a mouse down here mainly comes from the
			// gap between them.
			bResize = true;
		}

		private void FolderControl_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			bResize = false;
		}

		private void treeView_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// A mouse up over the tree also ends a drag.
			bResize = false;
		}
		private void fileListControl_AfterLabelEdit(object sender, System.Windows.Forms.LabelEditEventArgs e)
		{
			// Raising MouseUp clears bResize, the same as a real mouse up.
			OnMouseUp(null);
			bSel = false;
		}

		private void menuItemRefreshImages_Click(object sender, System.EventArgs e)
		{
			fileListControl.RefreshContent();
			// After the reload, a full garbage collection is requested.
			GC.Collect();
		}
		private void menuItemRefresh_Click(object sender, System.EventArgs e)
		{
			treeView.RefreshFolder();
		}

		private void contextMenuDirTree_Popup(object sender, System.EventArgs e)
		{
			// With no focused node, every item except Refresh is disabled. Rename, delete and copy
			// also need the focused node to be a folder, and Paste follows the tree's CanPaste.
			if (treeView.FocusedItem != null)
			{
				menuItemNewDirectory.Enabled = true;
				menuItemPaste.Enabled = treeView.CanPaste;
				if (treeView.IsFolder)
				{
					menuItemRenameDirectory.Enabled = true;
					menuItemDeleteDirectory.Enabled = true;
					menuItemCopyDirectory.Enabled = true;
				}
				else
				{
					menuItemRenameDirectory.Enabled = false;
					menuItemDeleteDirectory.Enabled = false;
					menuItemCopyDirectory.Enabled = false;
				}
			}
			else 
			{
				menuItemNewDirectory.Enabled = false;
				menuItemRenameDirectory.Enabled = false;
				menuItemDeleteDirectory.Enabled = false;
				menuItemCopyDirectory.Enabled = false;
				menuItemPaste.Enabled = false;
			}
		}

		private void menuItemNewDirectory_Click(object sender, System.EventArgs e)
		{
			treeView.CreateNewFolder();
		}

		private void menuItemRenameDirectory_Click(object sender, System.EventArgs e)
		{
			treeView.BeginEditItem();
		}

		private void menuItemDeleteDirectory_Click(object sender, System.EventArgs e)
		{
			treeView.DeleteDirectory();
		}

		private void menuItemCopyDirectory_Click(object sender, System.EventArgs e)
		{
			treeView.CopyDirectory();
		}
		private void menuItemCopy_Click(object sender, System.EventArgs e)
		{
			int nCnt = 0;
			string scdDrive = fileListControl.ActiveCDDrive;
			// On a path that contains the active CD drive string, only items drawn in GrayText are
			// copied; elsewhere all selected items are. Counting first sizes the array exactly, so
			// the second loop fills every slot.
			bool cdPath = (scdDrive != "" && strSelectedPath.IndexOf(scdDrive) >= 0);
			if (cdPath == false)
			{
				nCnt = fileListControl.SelectedItems.Count;
			}
			else
			{
				foreach (ListViewItem lvItem in fileListControl.SelectedItems)
				{
					if (lvItem.ForeColor == SystemColors.GrayText)
						nCnt++;
				}
			}

			if (nCnt == 0)
				return;

			string[] strFiles = new string[nCnt];

			int i = 0;

			foreach (ListViewItem lvItem in fileListControl.SelectedItems)
			{
				if (cdPath == false || lvItem.ForeColor == SystemColors.GrayText)
				{
					string strTemp = strSelectedPath + "\\" + lvItem.Text;
					// Collapses a doubled backslash. For example, "C:\" plus "\" plus "a.jpg"
					// gives "C:\\a.jpg", which becomes "C:\a.jpg".
					strFiles[i++] = strTemp.Replace(@"\\",@"\");
				}
			}

			DataObject dataObject = new DataObject();
			dataObject.SetData(DataFormats.FileDrop,true,strFiles);
			// Passing true keeps the file-drop list on the clipboard after the application exits.
			System.Windows.Forms.Clipboard.SetDataObject(dataObject,true);  
		}

		private void menuItemPaste_Click(object sender, System.EventArgs e)
		{
			string curPath = treeView.FocusedPath;
			// Pastes into the focused tree node. If that node is the folder shown in the list, the
			// image thread is stopped and memory collected.
			treeView.DoPaste(true, curPath);
			if (curPath == strSelectedPath)
			{
				if (trShowImages != null)
				{
					trShowImages.Abort();
					trShowImages = null;
				}
				GC.Collect();
			}
		}

		private void contextMenu_Popup(object sender, System.EventArgs e)
		{
			// Rename and delete are disabled for an empty list or when no item has focus. Copy
			// keeps whatever state the previous popup left it in.
			if (fileListControl.Items.Count == 0 || fileListControl.FocusedItem == null)
			{
				menuItemRename.Enabled = false;
				menuItemDelete.Enabled = false;
				return;
			}
			string strPath = strSelectedPath + "\\" 
				+ fileListControl.FocusedItem.Text;
			strPath = strPath.Replace(@"\\",@"\");

			// An item whose path is not an existing file gets rename and delete enabled and copy
			// disabled; an existing file gets the reverse.
			if (!File.Exists(strPath))
			{
				menuItemRename.Enabled = true;
				menuItemDelete.Enabled = true;
				menuItemCopy.Enabled = false;
			}
			else
			{
				menuItemRename.Enabled = false;
				menuItemDelete.Enabled = false;
				menuItemCopy.Enabled = true;
			}
		}

		private void menuItemRename_Click(object sender, System.EventArgs e)
		{
			// Starts an in-place edit of the focused item; the list has LabelEdit enabled.
			fileListControl.FocusedItem.BeginEdit();
		}

		public void menuItemDelete_Click(object sender, System.EventArgs e)
		{
			int nCnt = 0;
			string scdDrive = fileListControl.ActiveCDDrive;
			// This is the reverse of the copy filter: on a CD path, only items not drawn in
			// GrayText are passed to DeleteFiles.
			bool cdPath = (scdDrive != "" && strSelectedPath.IndexOf(scdDrive) >= 0);
			if (cdPath == false)
			{
				nCnt = fileListControl.SelectedItems.Count;
			}
			else
			{
				foreach (ListViewItem lvItem in fileListControl.SelectedItems)
				{
					if (lvItem.ForeColor != SystemColors.GrayText)
						nCnt++;
				}
			}

			if (nCnt == 0)
				return;

			string[] strFiles = new string[nCnt];

			int i = 0;

			foreach (ListViewItem lvItem in fileListControl.SelectedItems)
			{
				if (cdPath == false || lvItem.ForeColor != SystemColors.GrayText)
				{
					string strTemp = strSelectedPath + "\\" + lvItem.Text;
					strFiles[i++] = strTemp.Replace(@"\\",@"\");
				}
			}

			fileListControl.DeleteFiles(strFiles);

		}


		private void FolderControl_Load(object sender, System.EventArgs e)
		{
		}


		public void AddFiles(string[] arFiles)
		{
			fileListControl.AddFiles(arFiles);
		}

		private void menuItemPasteFiles_Click(object sender, System.EventArgs e)
		{
			// Pastes into the folder the list shows.
			fileListControl.PasteFiles(true);
		}

        public System.Collections.Hashtable Files
        {
            // Exposes the file-map table held by the list.
            get { return fileListControl.fileMap.Files; }
        }

	}
}
