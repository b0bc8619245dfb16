using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace BelreRia
{
	/// <summary>
	/// Folder tree of the drives, the active CD drive among them in the highlight colour. A folder's subfolders
	/// load when it opens. On the CD drive the tree shows the staged layout: its folders exist only as nodes.
	/// </summary>
	public class DirTreeCDCtl : TreeViewCtl
	{
		private string strActiveCDDrive = "";
		private Color colorDriveHighlight = Color.Red;
		private bool bHighlightCD = true;
		public FileListControl fileListCtl;
		public FormCDWriter formCDWriter;

		public DirTreeCDCtl()
		{
			// FullPath joins the folders as the system does (a backslash on Windows)
			this.PathSeparator = Path.DirectorySeparatorChar.ToString();
			this.BeforeExpand += new TreeViewCancelEventHandler(this.DirTreeCDCtl_BeforeExpand);
			this.AfterLabelEdit += new NodeLabelEditEventHandler(this.DirTreeCDCtl_AfterLabelEdit);
		}

		#region Properties
		public string ActiveCDDrive
		{
			get { return strActiveCDDrive; }
			set { strActiveCDDrive = value; }
		}

		public Color DriveHighlightColor
		{
			set { colorDriveHighlight = value; }
		}

		public bool HighlightCD
		{
			set { bHighlightCD = value; }
		}

		public TreeNode FocusedItem
		{
			get { return SelectedNode; }
		}

		public string FocusedPath
		{
			get { return NodePath(SelectedNode); }
		}

		/// <summary>
		/// A folder, not a drive.
		/// </summary>
		public bool IsFolder
		{
			get { return SelectedNode != null && SelectedNode.Parent != null; }
		}

		/// <summary>
		/// The clipboard holds files or a copied folder.
		/// </summary>
		public bool CanPaste
		{
			get
			{
				IDataObject data = Clipboard.GetDataObject();
				return data != null && (data.GetDataPresent(DataFormats.FileDrop) || data.GetDataPresent(DataFormats.StringFormat));
			}
		}
		#endregion

		/// <summary>
		/// One node a drive; the first CD drive becomes the active one.
		/// </summary>
		public void fillTree()
		{
			Nodes.Clear();
			foreach (DriveInfo drive in DriveInfo.GetDrives())
			{
				// Unix's root is named "/.", so that the backslash FileListControl adds to a folder ("/.\") keeps a path
				TreeNode node = AddFolderNode(Nodes, drive.Name == "/" ? "/." : drive.Name);
				if (drive.DriveType == DriveType.CDRom && strActiveCDDrive == "")
				{
					strActiveCDDrive = drive.Name;
					if (bHighlightCD)
						node.ForeColor = colorDriveHighlight;
				}
			}
		}

		/// <summary>
		/// Makes the recorder drive of the CD writer's list the CD drive; -1 = none.
		/// </summary>
		public void SetActiveBurnDrive(int nIndex)
		{
			strActiveCDDrive = nIndex < 0 ? "" : formCDWriter.xpBurn.RecorderDrives[nIndex];
			TreeNode nodeCD = null;
			foreach (TreeNode node in Nodes)
			{
				node.ForeColor = Color.Empty;
				if (node.Text == strActiveCDDrive)
					nodeCD = node;
			}
			if (nodeCD == null && strActiveCDDrive != "")
				nodeCD = AddFolderNode(Nodes, strActiveCDDrive);
			if (nodeCD != null && bHighlightCD)
				nodeCD.ForeColor = colorDriveHighlight;
			fileListCtl.ActiveCDDrive = strActiveCDDrive;
		}

		/// <summary>
		/// Adds the folders of a file staged on the CD to the CD's layout.
		/// </summary>
		public void CreateDirectory(string strStagedFilePath)
		{
			TreeNode nodeParent = null;
			foreach (TreeNode node in Nodes)
				if (node.Text == strActiveCDDrive)
					nodeParent = node;
			if (nodeParent == null || !strStagedFilePath.StartsWith(strActiveCDDrive))
				return;
			string[] arNames = strStagedFilePath.Substring(strActiveCDDrive.Length).Split('\\', '/');
			for (int i = 0; i < arNames.Length - 1; i++)
			{
				if (arNames[i] == "")
					continue;
				LoadFolders(nodeParent);
				TreeNode nodeChild = null;
				foreach (TreeNode node in nodeParent.Nodes)
					if (node.Text == arNames[i])
						nodeChild = node;
				nodeParent = nodeChild != null ? nodeChild : nodeParent.Nodes.Add(arNames[i]);
			}
		}

		/// <summary>
		/// Reloads the subfolders of the selected folder, and its files.
		/// </summary>
		public void RefreshFolder()
		{
			if (SelectedNode == null)
			{
				fillTree();
				return;
			}
			SelectedNode.Nodes.Clear();
			SelectedNode.Nodes.Add("");
			LoadFolders(SelectedNode);
			SelectedNode.Expand();
			fileListCtl.RefreshContent();
		}

		/// <summary>
		/// Adds "New Folder" under the selected folder and starts its rename; on the CD only in the layout.
		/// </summary>
		public void CreateNewFolder()
		{
			TreeNode nodeParent = SelectedNode;
			LoadFolders(nodeParent);
			try
			{
				if (!IsOnCD(nodeParent))
					Directory.CreateDirectory(NodePath(nodeParent) + "\\New Folder");
				SelectedNode = nodeParent.Nodes.Add("New Folder");
				SelectedNode.BeginEdit();
			}
			catch (Exception exception)
			{
				MessageBox.Show(this, exception.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		public void BeginEditItem()
		{
			SelectedNode.BeginEdit();
		}

		/// <summary>
		/// Deletes the selected folder; on the CD, its staged files leave the layout.
		/// </summary>
		public void DeleteDirectory()
		{
			TreeNode node = SelectedNode;
			string strPath = NodePath(node);
			if (MessageBox.Show(this, "Do you want to delete folder " + strPath + " ?", "", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
				return;
			try
			{
				if (IsOnCD(node))
				{
					foreach (string strKey in new ArrayList(fileListCtl.fileMap.Files.Keys))
						if (strKey.StartsWith(strPath + "\\"))
							fileListCtl.fileMap.Remove(strKey);
				}
				else
				{
					Directory.Delete(strPath, true);
				}
				node.Remove();
			}
			catch (Exception exception)
			{
				MessageBox.Show(this, exception.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Puts the selected folder's path on the clipboard, as FileListControl.PasteFiles reads a folder.
		/// </summary>
		public void CopyDirectory()
		{
			Clipboard.SetDataObject(FocusedPath, true);
		}

		public void DoPaste(bool bCopy, string strPath)
		{
			fileListCtl.DoPasteFiles(bCopy, strPath);
			if (!IsOnCD(SelectedNode))
				RefreshFolder();
		}

		private TreeNode AddFolderNode(TreeNodeCollection nodes, string strName)
		{
			TreeNode node = nodes.Add(strName);
			// a placeholder, so that the folder can open
			node.Nodes.Add("");
			return node;
		}

		/// <summary>
		/// Replaces the placeholder of a folder not yet opened by its subfolders.
		/// </summary>
		private void LoadFolders(TreeNode node)
		{
			if (node.Nodes.Count != 1 || node.Nodes[0].Text != "")
				return;
			node.Nodes.Clear();
			try
			{
				foreach (string strDir in Directory.GetDirectories(NodePath(node)))
					AddFolderNode(node.Nodes, Path.GetFileName(strDir));
			}
			catch (Exception exception)
			{
				MessageBox.Show(this, exception.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		private bool IsOnCD(TreeNode node)
		{
			return strActiveCDDrive != "" && NodePath(node).StartsWith(strActiveCDDrive);
		}

		private static string NodePath(TreeNode node)
		{
			return node.FullPath.Replace("\\\\", "\\");
		}

		private void DirTreeCDCtl_BeforeExpand(object sender, TreeViewCancelEventArgs e)
		{
			LoadFolders(e.Node);
		}

		/// <summary>
		/// Renames the folder on disk; on the CD only the layout's node.
		/// </summary>
		private void DirTreeCDCtl_AfterLabelEdit(object sender, NodeLabelEditEventArgs e)
		{
			if (e.Label == null || e.Label == e.Node.Text || IsOnCD(e.Node))
				return;
			try
			{
				Directory.Move(NodePath(e.Node), NodePath(e.Node.Parent) + "\\" + e.Label);
			}
			catch (Exception exception)
			{
				e.CancelEdit = true;
				MessageBox.Show(this, exception.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}
	}
}
