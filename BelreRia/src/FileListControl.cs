/*
 * Shows the files of one folder in a details list with shell icons and type names. It turns paste,
 * drag-and-drop, rename and delete into either real file-system operations or entries in fileMap,
 * depending on whether Path lies on the active CD drive. A staged CD entry pairs a target name
 * under the CD drive with a source file on disk. RefreshContent lists the real files of Path and,
 * on the CD, adds the staged entries that sit directly in Path. Setting Path normalizes it but
 * never refreshes, so DoPasteFiles and FileListControl_DoDragDrop retarget Path for one operation
 * with bRefresh cleared, then restore it. The owner must assign formCDWriter and ctlDirTreeCD,
 * because the edit operations call into them.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Drawing;
using Microsoft.Win32;
using System.Management;
using System.Collections;
using System.Runtime.InteropServices;
namespace BelreRia
{
	/// <summary>
	/// The columns are Name, Size, Type and Date Modified in that order. Every item built in
	/// RefreshContent adds its sub-items in the same order after the name.
	/// </summary>
	public class FileListControl : System.Windows.Forms.ListView
	{
        /// <summary>
        /// Image index for the next icon added to imageList1. Each icon appended there takes the
        /// next value; RefreshContent clears imageList1 and resets the counter on each refresh.
        /// </summary>
        int nIndex = 0;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ColumnHeader colFileName;
        private System.Windows.Forms.ColumnHeader colSize;
        private System.Windows.Forms.ColumnHeader colDateModified;
        /// <summary>
        /// Current folder. It is set through Path, which gives any non-empty value a trailing
        /// backslash; RefreshContent replaces an empty value with the C drive root.
        /// </summary>
        private string strPath;
        /// <summary>
        /// Holds the 16x16 icons for the current listing. It is emptied on every RefreshContent, so
        /// image indexes are valid only until the next refresh.
        /// </summary>
        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.ColumnHeader colFileType;
        /// <summary>
        /// Cached CD test, recomputed only in the Path setter. RefreshContent reads it to gray real
        /// files and to decide whether to list staged entries.
        /// </summary>
        bool bActiveCDDrive;
        /// <summary>
        /// Root of the CD drive being written, set through ActiveCDDrive; it is null until
        /// assigned.
        /// </summary>
        string strActiveCDDrive;
        /// <summary>
        /// Staged CD contents. RefreshContent reads Files with each key as a target path on the CD
        /// and each value as the source file path on disk.
        /// </summary>
        public FileMap fileMap;
        /// <summary>
        /// Item text captured in BeforeLabelEdit, so that AfterLabelEdit can build the old path.
        /// </summary>
        private string strOldFileName;
        /// <summary>
        /// Must be assigned by the owner, because AddFilesAndDir calls into it for every staged
        /// file.
        /// </summary>
        public DirTreeCDCtl ctlDirTreeCD;
        /// <summary>
        /// Must be assigned by the owner, because the edit methods call its RefreshSelectedSpace
        /// when they finish.
        /// </summary>
        public FormCDWriter formCDWriter;
        /// <summary>
        /// True from the start of a drag in MouseMove until MouseUp or DoubleClick, so one held
        /// button starts at most one drag.
        /// </summary>
        private bool bDragDrop = false;
        /// <summary>
        /// When false, AddFiles and AddFilesAndDir skip their own RefreshContent. DoPasteFiles and
        /// FileListControl_DoDragDrop clear it while Path points at a temporary target.
        /// </summary>
        bool bRefresh = true;
        /// <summary>
        /// Set on MouseDown and cleared on MouseUp; MouseMove starts a drag only while it is set.
        /// </summary>
        bool bButtonDown = false;

		public FileListControl()
		{
			strPath = "";

            InitializeComponent();
            
            fileMap = new FileMap();

            this.HeaderStyle = ColumnHeaderStyle.Clickable;

		}
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && (components != null) )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}
        
        
        private void GetFules()
        {


        }

        public void ClearItems()
        {
            Items.Clear();
        }

        /// <summary>
        /// Rebuilds the list from scratch. It adds the real files of Path first, then, only when
        /// bActiveCDDrive is set, the staged fileMap entries that lie directly in Path. Any
        /// exception, such as an unreadable drive, stops the listing where it is and is shown in a
        /// message box, and the items added so far stay.
        /// </summary>
        public void RefreshContent()
        {
            ClearItems();
            if (strPath == "")
            {
                strPath = "c:\\";
            }

            // Clearing the image list and resetting nIndex together keeps each item's image index
            // equal to the position of its icon in imageList1.
            SmallImageList = imageList1;
            LargeImageList = imageList1;
            imageList1.Images.Clear();
            nIndex = 0;

            try
            {

            // A missing folder gives no real files and no error, and the staged entries below are
            // still added.
            DirectoryInfo dInfo = new DirectoryInfo(strPath);
            if(dInfo.Exists)
            {     
          		FileInfo[] fileInfos = dInfo.GetFiles("*.*");

                foreach (FileInfo fInfo in fileInfos)
                {
                    SHFILEINFO shfi = new SHFILEINFO();
                    string strFileName;

                    // Path ends in a backslash, so the join doubles it. With Path "C:\Pics\" and
                    // a.jpg this yields "C:\Pics\\a.jpg", which the Replace turns into
                    // "C:\Pics\a.jpg".
                    strFileName = this.strPath + "\\" + fInfo.Name;
                    strFileName = strFileName.Replace("\\\\", "\\");

                    // SHGFI_ICON | SHGFI_TYPENAME | SHGFI_SMALLICON
                    Win32Api.SHGetFileInfo(strFileName,
                        0,
                        ref shfi,
                        (uint)Marshal.SizeOf(shfi),
                        0x501);

                    ListViewItem item = null;
                    // SHGetFileInfo with the icon flag returns an icon handle that the caller must
                    // free. It is added to imageList1 before DestroyIcon releases it. A file with
                    // no icon gets image index -1, and nIndex does not advance.
                    if(shfi.hIcon != IntPtr.Zero)
                    {
       
                        System.Drawing.Icon myIcon  = Icon.FromHandle(shfi.hIcon);
                        imageList1.Images.Add(myIcon);
                        Win32Api.DestroyIcon(shfi.hIcon);

                        item = Items.Add(fInfo.Name, nIndex++);
                    }
                    else
                    {
                        item = Items.Add(fInfo.Name, -1);
                    }

                    // Files already present on the CD drive are grayed, while the staged entries
                    // added below keep the default color.
                    if (bActiveCDDrive)
                    {
                        item.ForeColor = System.Drawing.SystemColors.GrayText;
                    }

                    // Size is the raw byte count as text. It is followed by the shell type name
                    // and the last-write time, matching the column order.
                    item.SubItems.Add(Convert.ToString(fInfo.Length));
                    item.SubItems.Add(shfi.szTypeName);
                    item.SubItems.Add(fInfo.LastWriteTime.ToString());
                }
            }

            if (!bActiveCDDrive)
                return;
            
            // Keys in fileMap may lie in any folder on the CD, so each key is filtered to those
            // directly inside Path.
            IDictionaryEnumerator en = fileMap.Files.GetEnumerator();
            while (en.MoveNext() == true)
            {
                string strFileName = (string) en.Key;
                string strFilePath = (string) en.Value;

                strFileName = strFileName.Replace("\\\\", "\\");

                if (strFileName.LastIndexOf(strPath) >= 0)
                {
                    // With Path "D:\", the key "D:\a.jpg" leaves "a.jpg" and is listed. The key
                    // "D:\Trip\a.jpg" leaves "Trip\a.jpg", which still holds a backslash, so it
                    // belongs to a subfolder and is skipped.
                    string strTempFileName = strFileName.Replace(strPath, "");
                    if (strTempFileName.LastIndexOf("\\") < 0)
                    {
  
                        // An entry whose source file is no longer on disk is left out of the list
                        // but stays in fileMap.
                        if (File.Exists(strFilePath))
                        {
                            SHFILEINFO shfi = new SHFILEINFO();


                            // SHGFI_ICON | SHGFI_TYPENAME | SHGFI_SMALLICON
                            Win32Api.SHGetFileInfo(strFilePath,
                                0,
                                ref shfi,
                                (uint)Marshal.SizeOf(shfi),
                                0x501);

                            // Size and date are taken from the source file on disk.
                            FileInfo fInfo = new FileInfo(strFilePath);

                            ListViewItem item = null;
                            if (shfi.hIcon != IntPtr.Zero)
                            {

                                System.Drawing.Icon myIcon = Icon.FromHandle(shfi.hIcon);
                                imageList1.Images.Add(myIcon);
                                Win32Api.DestroyIcon(shfi.hIcon);

                                item = Items.Add(strTempFileName, nIndex++);
                            }
                            else
                            {
                                item = Items.Add(strTempFileName, nIndex++);
                            }

                            item.SubItems.Add(Convert.ToString(fInfo.Length));
                            item.SubItems.Add(shfi.szTypeName);
                            item.SubItems.Add(fInfo.LastWriteTime.ToString());
                        }
                    }

               }
            }

            }
            catch (Exception exception)
            {
                MessageBox.Show(this, exception.Message, "Smart Digital Photo", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            


      
        }

        /// <summary>
        /// Stages files into the current CD folder by recording each existing source in fileMap
        /// under Path plus its own name. Sources that do not exist are skipped silently. A name
        /// that already exists as a real file at the target is refused with a message. An exception
        /// stops the remaining files, but the refresh and space update below still run.
        /// </summary>
        public void AddFiles(string[] arFiles)
        {
            try
            {
                // The loop variable hides the strPath field, so the target folder is reached
                // through this.strPath.
                foreach (string strPath in arFiles)
                {
                    FileInfo fInfo = new FileInfo(strPath);
                    if (fInfo.Exists)
                    {
                        string strFileName = this.strPath + "\\" + fInfo.Name;
                        strFileName = strFileName.Replace("\\\\", "\\");

                        // The name clash is tested on disk through File.Exists.
                        if (!System.IO.File.Exists(strFileName))
                        {
                            fileMap.Add(strFileName, fInfo.FullName, false, fInfo.Length);
                        }
                        else
                        {
                            string strMessage = "File with name " + strFileName + " allready exist!";
                            MessageBox.Show(this, strMessage, "Smart Digital Photo", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }

                    }

                }
            }
            catch (Exception exception)
            {
                MessageBox.Show(this, exception.Message, "Smart Digital Photo", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            if (arFiles.Length > 0 && bRefresh)
            {
                RefreshContent();
            }
            // Runs even when nothing was added, so formCDWriter must already be assigned.
            formCDWriter.RefreshSelectedSpace();
        }


        /// <summary>
        /// Stages the files of the folder strSourcePath under its name, keeping their folder
        /// structure: with the folder "C:\Pics\Trip", "C:\Pics\Trip\Sub\a.jpg" becomes
        /// "Trip\Sub\a.jpg" appended to Path.
        /// </summary>
        public void AddFilesAndDir(string[] arFiles, string strSourcePath)
        {
            try
            {
                foreach (string strPath in arFiles)
                {
                    FileInfo fInfo = new FileInfo(strPath);
                    if (fInfo.Exists)
                    {
                        // nIndx is the last backslash of the source folder, so the rest of each
                        // file path after it starts with the folder's own name. This needs every
                        // path in arFiles to begin with strSourcePath, as the lists built by
                        // CopyDirectoryNames do.
                        int nIndx = strSourcePath.LastIndexOf("\\");
                        string strSubPath = strPath.Substring(nIndx + 1);

                        string strFileName = this.strPath + "\\" + strSubPath;


                        strFileName = strFileName.Replace("\\\\", "\\");

                        if (!System.IO.File.Exists(strFileName))
                        {
                            fileMap.Add(strFileName, fInfo.FullName, false, fInfo.Length);
                            // Called once for each staged file, with that file's full target path.
                            ctlDirTreeCD.CreateDirectory(strFileName);

                        }
                        else
                        {
                            string strMessage = "File with name " + strFileName + " allready exist!";
                            MessageBox.Show(this, strMessage, "Smart Digital Photo", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }

                    }

                }
            }
            catch (Exception exception)
            {
                MessageBox.Show(this, exception.Message, "Smart Digital Photo", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            if (arFiles.Length > 0 && bRefresh)
            {
                RefreshContent();
            }
            formCDWriter.RefreshSelectedSpace();
        }
        
        /// <summary>
        /// Pastes into strPath instead of the folder on show. bRefresh is cleared so that the
        /// staging methods do not redraw the temporary folder. The Path setter never refreshes, so
        /// switching back is silent, and the RefreshContent below redraws the folder on show.
        /// </summary>
        public void DoPasteFiles(bool bCopy, string strPath)
        {
            bRefresh = false;
            string strOldPath = Path;
            Path = strPath;

            PasteFiles(bCopy);

            bRefresh = true;
            
            // Both sides hold normalized paths, so an argument such as "C:\Pics", which differs
            // from "C:\Pics\" only by the trailing backslash, compares equal to the old folder.
            if (Path != strOldPath)
            {
                Path = strOldPath;
            }
            else
            {
                RefreshContent();
            }       

            RefreshContent();
            formCDWriter.RefreshSelectedSpace();
        }


        /// <summary>
        /// Handles two clipboard formats: a string is taken as a folder path, and a file drop as a
        /// list of files. On the CD both become fileMap entries, through AddFilesAndDir or
        /// AddFiles. Elsewhere bCopy chooses whether items are copied or moved on disk. Every
        /// question answered No returns at once, which also skips the final RefreshSelectedSpace.
        /// </summary>
        public void PasteFiles(bool bCopy)
        {
            try
            {
                if (Clipboard.GetDataObject().GetDataPresent(DataFormats.StringFormat))
                {
                    string strDistPath = this.Path;
                    strDistPath = strDistPath.Replace("\\\\", "\\");

                    // On the CD a pasted folder is always staged as a copy, whatever bCopy says.
                    if (this.IsCDSelected)
                    {  
                        string strSourcePath = (string) Clipboard.GetDataObject().GetData(DataFormats.StringFormat);
                        strSourcePath = strSourcePath.Replace("\\\\", "\\");

                        if (strDistPath == strSourcePath)
                        {
                            return;
                        }

                        string strMsg = "Do you want to copy folder " + strSourcePath + " to " + strDistPath + " ?";
                        if (MessageBox.Show(this, strMsg, "", MessageBoxButtons.YesNo, MessageBoxIcon.Question)	== DialogResult.No)
                        {
                            return;
                        }

                        // With source "C:\Pics\Trip" and Path "D:\", strFolder is "\Trip". The
                        // target becomes "D:\\Trip", which the Replace below collapses to
                        // "D:\Trip".
                        int nPos = strSourcePath.LastIndexOf("\\");
                        string strFolder = strSourcePath.Substring(nPos);

                        strDistPath += strFolder;
                        strDistPath = strDistPath.Replace("\\\\", "\\");

                        string strFiles = "";
                        // CopyDirectoryNames copies nothing. It only gathers the comma-separated
                        // source file paths that AddFilesAndDir then stages under the folder's
                        // name.
                        CopyDirectoryNames(strSourcePath, strDistPath, ref strFiles);

                        string[] arFiles = strFiles.Split(new char[] {','});
                        AddFilesAndDir(arFiles, strSourcePath);
                    }
                    else
                    {
                        string strSourcePath = (string) Clipboard.GetDataObject().GetData(DataFormats.StringFormat);
                        strSourcePath = strSourcePath.Replace("\\\\", "\\");
                        if (strDistPath == strSourcePath)
                        {
                            return;
                        }
                        if (bCopy)
                        {
                            string strMsg = "Do you want to copy folder " + strSourcePath + " to " + strDistPath + " ?";
                            if (MessageBox.Show(this, strMsg, "", MessageBoxButtons.YesNo, MessageBoxIcon.Question)	== DialogResult.No)
                            {
                                return;
                            }

                            int nPos = strSourcePath.LastIndexOf("\\");
                            string strFolder = strSourcePath.Substring(nPos);

                            strDistPath += strFolder;
                            // CopyDirectory copies the whole tree and overwrites files of the same
                            // name at the destination.
                            CopyDirectory(strSourcePath, strDistPath);
                        }
                        else
                        {
                            string strMsg = "Do you want to move folder " + strSourcePath + " to " + strDistPath + " ?";
                            if (MessageBox.Show(this, strMsg, "", MessageBoxButtons.YesNo, MessageBoxIcon.Question)	== DialogResult.No)
                            {
                                return;
                            }

                            int nPos = strSourcePath.LastIndexOf("\\");
                            string strFolder = strSourcePath.Substring(nPos);

                            strDistPath += strFolder;
                            // Directory.Move throws if the target folder already exists, and the
                            // catch below reports the error.
                            System.IO.Directory.Move(strSourcePath, strDistPath);
                        }
                    }
                }

                // This format is tested separately from the string format, so clipboard data
                // holding both runs both branches in turn unless the first one returns.
                if (Clipboard.GetDataObject().GetDataPresent(DataFormats.FileDrop))
                {
                    if (this.IsCDSelected)
                    {
                        string[] arFiles = (string[]) Clipboard.GetDataObject().GetData(DataFormats.FileDrop);
                        string strFileNames = "";
                        foreach (string strPath in arFiles)
                        {
                            FileInfo fInfo = new FileInfo(strPath);
                            // Builds a display list such as "a.jpg, b.jpg" from the file names
                            // only.
                            if (strFileNames != "")
                            {
                                strFileNames = strFileNames + ", " + fInfo.Name;
                            }
                            else
                            {
                                strFileNames = fInfo.Name;
                            }

                        }
                        string strFiles = "";
                        if (arFiles.Length > 1)
                        {
                            strFiles = " files: ";
                        }
                        else
                        {
                            strFiles = " file: ";
                        }
                        strFiles = "Do you want to paste" + strFiles + strFileNames + " to " + this.Path + " ?";
                        if (MessageBox.Show(this, strFiles, "", MessageBoxButtons.YesNo, MessageBoxIcon.Question)	== DialogResult.No)
                        {
                            return;
                        }

                        // AddFiles does the staging, the refresh and the space update itself. The
                        // return skips the rest of this method.
                        AddFiles(arFiles);
                        return;
                    }



                    string[] arFiles1 = (string[]) Clipboard.GetDataObject().GetData(DataFormats.FileDrop);
                    string strFileNames1 = "";
                    foreach (string strPath in arFiles1)
                    {
                        FileInfo fInfo = new FileInfo(strPath);
                        if (strFileNames1 != "")
                        {
                            strFileNames1 = strFileNames1 + ", " + fInfo.Name;
                        }
                        else
                        {
                            strFileNames1 = fInfo.Name;
                        }

                    }
                    string strFiles1 = "";
                    if (arFiles1.Length > 1)
                    {
                        strFiles1 = " files: ";
                    }
                    else
                    {
                        strFiles1 = " file: ";
                    }

                    if (bCopy)
                    {
                        strFiles1 = "Do you want to copy" + strFiles1 + strFileNames1 + " to " + this.Path + " ?";
                    }
                    else
                    {
                        strFiles1 = "Do you want to move" + strFiles1 + strFileNames1 + " to " + this.Path + " ?";
                    }
                    if (MessageBox.Show(this, strFiles1, "", MessageBoxButtons.YesNo, MessageBoxIcon.Question)	== DialogResult.No)
                    {
                        return;
                    }


                    foreach (string strPath in arFiles1)
                    {
                        FileInfo fInfo = new FileInfo(strPath);

                        string strDir = fInfo.DirectoryName;
                        if (strDir != this.Path)
                        {
                            string strFileName = this.Path + "\\" + fInfo.Name;
                            strFileName = strFileName.Replace("\\\\", "\\");
                            if (bCopy)
                            {
                                // A copy overwrites an existing target. MoveTo throws when the
                                // target exists, and the catch then stops the remaining files.
                                fInfo.CopyTo(strFileName, true);
                            }
                            else
                            {
                                fInfo.MoveTo(strFileName);
                            }
                        }
                    }
                
                    // This refresh runs even when bRefresh is false.
                    RefreshContent();
                }
            }
            catch (Exception exception)
            {
                MessageBox.Show(this, exception.Message, "Smart Digital Photo", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            formCDWriter.RefreshSelectedSpace();
        }

        /// <summary>
        /// Deletes the given paths after a single confirmation. On the CD only the entries that
        /// fileMap reports as present are removed from it. Elsewhere the files are deleted from
        /// disk, and the first failure stops the rest.
        /// </summary>
        public void DeleteFiles(string[] arFiles)
        {
            // An empty array returns before any dialog and skips the space update.
            if (arFiles.Length == 0)
            {
                return;
            }
            try
            {
                string strFiles = "";
                foreach (string strFile in arFiles)
                {
                    if (strFiles != "")
                    {
                        strFiles = strFiles + ", " + strFile;
                    }
                    else
                    {

                        strFiles = strFile;
                    }
                }
                string strMessage = "";
                if (arFiles.Length == 1)
                {
                    strMessage = "Do you want to delete file " + strFiles + "?";
                }
                else
                {
                    strMessage = "Do you want to delete files " + strFiles + " from " + Path + "?";
                }

                // Any answer other than Yes cancels.
                if (MessageBox.Show(this, strMessage, "", MessageBoxButtons.YesNo, MessageBoxIcon.Question)	!= DialogResult.Yes)
                {
                    return;
                }

                if (this.IsCDSelected)
                {
                    foreach (string strFile in arFiles)
                    {
                        if (fileMap.IsFilePresented(strFile))
                        {
                            fileMap.Remove(strFile);
                        }
                    }
                }
                else
                {
                    foreach (string strFile in arFiles)
                    {
                        File.Delete(strFile);
                    }
                }
            }
            catch (Exception exception)
            {
                MessageBox.Show(this, exception.Message, "Smart Digital Photo", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            if (arFiles.Length > 0)
            {
                RefreshContent();
            }

            formCDWriter.RefreshSelectedSpace();
        }

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            this.colFileName = new System.Windows.Forms.ColumnHeader();
            this.colSize = new System.Windows.Forms.ColumnHeader();
            this.colDateModified = new System.Windows.Forms.ColumnHeader();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.colFileType = new System.Windows.Forms.ColumnHeader();
            // 
            // colFileName
            // 
            this.colFileName.Text = "Name";
            this.colFileName.Width = 200;
            // 
            // colSize
            // 
            this.colSize.Text = "Size";
            this.colSize.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // colDateModified
            // 
            this.colDateModified.Text = "Date Modified";
            this.colDateModified.Width = 140;
            // 
            // imageList1
            // 
            this.imageList1.ImageSize = new System.Drawing.Size(16, 16);
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // colFileType
            // 
            this.colFileType.Text = "Type";
            this.colFileType.Width = 120;
            // 
            // FileListControl
            // 
            this.AllowDrop = true;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colFileName,
            this.colSize,
            this.colFileType,
            this.colDateModified});
            this.Size = new System.Drawing.Size(336, 320);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.FileListControl_MouseDown);
            this.DoubleClick += new System.EventHandler(this.FileListControl_DoubleClick);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.FileListControl_MouseUp);
            this.DragOver += new System.Windows.Forms.DragEventHandler(this.FileListControl_DragOver);
            this.DragDrop += new System.Windows.Forms.DragEventHandler(this.FileListControl_DragDrop);
            this.AfterLabelEdit += new System.Windows.Forms.LabelEditEventHandler(this.FileListControl_AfterLabelEdit);
            this.DragEnter += new System.Windows.Forms.DragEventHandler(this.FileListControl_DragEnter);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.FileListControl_MouseMove);
            this.BeforeLabelEdit += new System.Windows.Forms.LabelEditEventHandler(this.FileListControl_BeforeLabelEdit);

        }
		#endregion

        /// <summary>
        /// Applies an in-place rename. OnMouseUp raises MouseUp, whose handler clears the drag
        /// flags set by the click that started the edit. Off the CD the file is renamed on disk; on
        /// the CD the staged entry is re-added under the new name with the same source. CancelEdit
        /// keeps the old text when the user declines, when the entry is not staged, or when the
        /// rename throws.
        /// </summary>
        private void FileListControl_AfterLabelEdit(object sender, System.Windows.Forms.LabelEditEventArgs e)
        {
            try
            {
                this.OnMouseUp(null);
                string StrPathNew = Path + "\\" + e.Label;
                string StrPathOld = Path + "\\" + strOldFileName;

                StrPathNew = StrPathNew.Replace("\\\\", "\\");
                StrPathOld = StrPathOld.Replace("\\\\", "\\");
                // Label is null when the text was not changed, and in that case, as with an
                // unchanged path, nothing happens.
                if (StrPathNew == StrPathOld || e.Label == null)
                {
                    return;
                }

                string strMessage = "Do you want to rename file " + StrPathOld + " to " + StrPathNew + "?";
                if (MessageBox.Show(this, strMessage, "Smart Digital Photo", MessageBoxButtons.YesNo, MessageBoxIcon.Question)	== DialogResult.Yes)
                {
                    if (!IsCDSelected)
                    {
                        System.IO.File.Move(StrPathOld, StrPathNew);
                    }
                    else 
                    {
                        if (fileMap.IsFilePresented(StrPathOld))
                        {
                            // The source path is read before Remove and then re-added under the
                            // new key, with the source file's current length.
                            string strSourcePath = fileMap.Files[StrPathOld].ToString();
                            fileMap.Remove(StrPathOld);

                            FileInfo fInfo = new FileInfo(strSourcePath);

                            fileMap.Add(StrPathNew, strSourcePath, false, fInfo.Length);
                        }
                        else
                        {
                            e.CancelEdit = true;
                        }
                    }
                }
                else
                {
                    e.CancelEdit = true;
                }

                formCDWriter.RefreshSelectedSpace();
            }
            catch (Exception exception)
            {
                MessageBox.Show(this, exception.Message, "Smart Digital Photo", MessageBoxButtons.OK, MessageBoxIcon.Error);
                e.CancelEdit = true;
            }      
        }

        private void FileListControl_BeforeLabelEdit(object sender, System.Windows.Forms.LabelEditEventArgs e)
        {
            // Remembers the focused item's text as the old name for AfterLabelEdit.
            strOldFileName = FocusedItem.Text;   
        }

        /// <summary>
        /// Sets the drop effect for file drops and for folder paths passed as strings; other data
        /// is left alone.
        /// </summary>
        private void FileListControl_DragEnter(object sender, System.Windows.Forms.DragEventArgs e)
        {
            this.Focus();
            if (e.Data.GetDataPresent(DataFormats.FileDrop) ||
                e.Data.GetDataPresent(DataFormats.StringFormat)
                )
            {
                // The order of steps matters. Move is the default, the CD turns it into Copy, and
                // a held Ctrl key (KeyState bit 8) forces Copy when the source allows it. For
                // example, a source that offers Copy and Move gives Move onto a disk folder, or
                // Copy with Ctrl, and always Copy onto the CD.
                if ((e.AllowedEffect & DragDropEffects.Move) != 0)
                    e.Effect = DragDropEffects.Move;
                if ((e.AllowedEffect & DragDropEffects.Move) != 0 && IsCDSelected)
                {
                    e.Effect = DragDropEffects.Copy;
                }
                if ((e.AllowedEffect & DragDropEffects.Copy) != 0 && ((e.KeyState & 8) != 0))
                    e.Effect = DragDropEffects.Copy;
           }
        }

        private void FileListControl_DragOver(object sender, System.Windows.Forms.DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.FileDrop) ||
                e.Data.GetDataPresent(DataFormats.StringFormat)
                )
            {
                if ((e.AllowedEffect & DragDropEffects.Move) != 0)
                    e.Effect = DragDropEffects.Move;
                if ((e.AllowedEffect & DragDropEffects.Move) != 0 && IsCDSelected)
                {
                    e.Effect = DragDropEffects.Copy;
                }
                // Unlike DragEnter, a source that offers Copy but not Move also gets Copy; drags
                // started from this control on the CD are of that kind. The check runs again on
                // every move, so pressing or releasing Ctrl switches the effect during the drag.
                if (((e.AllowedEffect & DragDropEffects.Copy) != 0 && (e.KeyState & 8) != 0) ||
                    ((e.AllowedEffect & DragDropEffects.Copy) != 0 && (e.AllowedEffect & DragDropEffects.Move) == 0))
                    e.Effect = DragDropEffects.Copy;
            }
        }

        /// <summary>
        /// Runs a drop against strPath instead of the folder on show, in the same way that
        /// DoPasteFiles handles a paste.
        /// </summary>
        public void FileListControl_DoDragDrop(object sender, System.Windows.Forms.DragEventArgs e, string strPath)
        {
            bRefresh = false;
            string strOldPath = Path;
            this.Path = strPath;

            FileListControl_DragDrop(sender, e);

            bRefresh = true;
            if (Path != strOldPath)
            {
                Path = strOldPath;
            }
            RefreshContent();
            
            formCDWriter.RefreshSelectedSpace();
        }

        /// <summary>
        /// Uses the same two-format handling as PasteFiles, but whether to copy or move comes from
        /// the drop effect instead of a parameter.
        /// </summary>
        public void FileListControl_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
        {
            try
            {
                if (e.Data.GetDataPresent(DataFormats.StringFormat))
                {
                    // e.Effect holds the last effect chosen by DragOver.
                    bool bCopy = (e.Effect == DragDropEffects.Copy);
                    string strDistPath = this.Path;
                    strDistPath = strDistPath.Replace("\\\\", "\\");

                    if (this.IsCDSelected)
                    {  
                        string strSourcePath = (string) e.Data.GetData(DataFormats.StringFormat);
                        strSourcePath = strSourcePath.Replace("\\\\", "\\");

                        if (strDistPath == strSourcePath)
                        {
                            return;
                        }

                        string strMsg = "Do you want to copy folder " + strSourcePath + " to " + strDistPath + " ?";
                        if (MessageBox.Show(this, strMsg, "", MessageBoxButtons.YesNo, MessageBoxIcon.Question)	== DialogResult.No)
                        {
                            return;
                        }

                        int nPos = strSourcePath.LastIndexOf("\\");
                        string strFolder = strSourcePath.Substring(nPos);

                        strDistPath += strFolder;
                        strDistPath = strDistPath.Replace("\\\\", "\\");

                        string strFiles = "";
                        CopyDirectoryNames(strSourcePath, strDistPath, ref strFiles);

                        string[] arFiles = strFiles.Split(new char[] {','});
                        AddFilesAndDir(arFiles, strSourcePath);
                    }
                    else
                    {
                        string strSourcePath = (string) e.Data.GetData(DataFormats.StringFormat);
                        strSourcePath = strSourcePath.Replace("\\\\", "\\");
                        if (strDistPath == strSourcePath)
                        {
                            return;
                        }
                        if (bCopy)
                        {
                            string strMsg = "Do you want to copy folder " + strSourcePath + " to " + strDistPath + " ?";
                            if (MessageBox.Show(this, strMsg, "", MessageBoxButtons.YesNo, MessageBoxIcon.Question)	== DialogResult.No)
                            {
                                return;
                            }

                            int nPos = strSourcePath.LastIndexOf("\\");
                            string strFolder = strSourcePath.Substring(nPos);

                            strDistPath += strFolder;
                            CopyDirectory(strSourcePath, strDistPath);
                        }
                        else
                        {
                            string strMsg = "Do you want to move folder " + strSourcePath + " to " + strDistPath + " ?";
                            if (MessageBox.Show(this, strMsg, "", MessageBoxButtons.YesNo, MessageBoxIcon.Question)	== DialogResult.No)
                            {
                                return;
                            }

                            int nPos = strSourcePath.LastIndexOf("\\");
                            string strFolder = strSourcePath.Substring(nPos);

                            strDistPath += strFolder;
                            System.IO.Directory.Move(strSourcePath, strDistPath);
                        }
                    }
                }

                if (e.Data.GetDataPresent(DataFormats.FileDrop))
                {
                    bool bCopy = (e.Effect == DragDropEffects.Copy);

                    string[] arFiles = (string[]) e.Data.GetData(DataFormats.FileDrop);
                    
                    if (this.IsCDSelected)
                    {
                        string strFileNames = "";
                        foreach (string strPath in arFiles)
                        {
                            FileInfo fInfo = new FileInfo(strPath);
                            if (strFileNames != "")
                            {
                                strFileNames = strFileNames + ", " + fInfo.Name;
                            }
                            else
                            {
                                strFileNames = fInfo.Name;
                            }

                        }
                        string strFiles = "";
                        if (arFiles.Length > 1)
                        {
                            strFiles = " files: ";
                        }
                        else
                        {
                            strFiles = " file: ";
                        }
                        // On the CD the question always says copy, because staging through
                        // AddFiles leaves the source in place.
                        strFiles = "Do you want to copy" + strFiles + strFileNames + " to " + this.Path + " ?";
                        if (MessageBox.Show(this, strFiles, "", MessageBoxButtons.YesNo, MessageBoxIcon.Question)	== DialogResult.No)
                        {
                            return;
                        }

                        AddFiles(arFiles);
                        return;
                    }

                    string strFileNames1 = "";
                    foreach (string strPath in arFiles)
                    {
                        FileInfo fInfo = new FileInfo(strPath);
                        if (strFileNames1 != "")
                        {
                            strFileNames1 = strFileNames1 + ", " + fInfo.Name;
                        }
                        else
                        {
                            strFileNames1 = fInfo.Name;
                        }

                    }
                    string strFiles1 = "";
                    if (arFiles.Length > 1)
                    {
                        strFiles1 = " files: ";
                    }
                    else
                    {
                        strFiles1 = " file: ";
                    }

                    if (bCopy)
                    {
                        strFiles1 = "Do you want to copy" + strFiles1 + strFileNames1 + " to " + this.Path + " ?";
                    }
                    else
                    {
                        strFiles1 = "Do you want to move" + strFiles1 + strFileNames1 + " to " + this.Path + " ?";
                    }
                    if (MessageBox.Show(this, strFiles1, "", MessageBoxButtons.YesNo, MessageBoxIcon.Question)	== DialogResult.No)
                    {
                        return;
                    }


                    foreach (string strPath in arFiles)
                    {
                        FileInfo fInfo = new FileInfo(strPath);

                        string strDir = fInfo.DirectoryName;
                        if (strDir != this.Path)
                        {
                            string strFileName = this.Path + "\\" + fInfo.Name;
                            strFileName = strFileName.Replace("\\\\", "\\");
                            if (bCopy)
                            {
                                fInfo.CopyTo(strFileName, true);
                            }
                            else
                            {
                                fInfo.MoveTo(strFileName);
                            }
                        }
                    }
                
                    RefreshContent();
                }
            }
            catch (Exception exception)
            {
                MessageBox.Show(this, exception.Message, "Smart Digital Photo", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            formCDWriter.RefreshSelectedSpace();
        }

        /// <summary>
        /// Copies a folder tree depth-first, creating subfolders and overwriting files of the same
        /// name.
        /// </summary>
        public void CopyDirectory(string strSource, string strDestination)
        {
            // A trailing separator is added so that names can be appended directly. "D:\Data\Trip"
            // becomes "D:\Data\Trip\", and its subfolder Sub is copied to "D:\Data\Trip\Sub".
            if (strDestination[strDestination.Length - 1] != System.IO.Path.DirectorySeparatorChar)
                strDestination = strDestination + System.IO.Path.DirectorySeparatorChar;

            if (!Directory.Exists(strDestination)) 
                Directory.CreateDirectory(strDestination);
            String[] fileEntries = Directory.GetFileSystemEntries(strSource);

            foreach (string fileSourceName in fileEntries) 
            {
                if (Directory.Exists(fileSourceName)) 
                    CopyDirectory(fileSourceName, strDestination + System.IO.Path.GetFileName(fileSourceName));
                else 
                    File.Copy(fileSourceName, strDestination + System.IO.Path.GetFileName(fileSourceName), true);
            }
        }

        /// <summary>
        /// Walks the same tree as CopyDirectory without copying anything. It appends each file's
        /// full source path to strFiles, with commas between them. strDestination only follows the
        /// matching target through the recursion, and empty folders add nothing.
        /// </summary>
        public void CopyDirectoryNames(string strSource, string strDestination, ref string strFiles)
        {
            if (strDestination[strDestination.Length - 1] != System.IO.Path.DirectorySeparatorChar)
                strDestination = strDestination + System.IO.Path.DirectorySeparatorChar;
            String[] fileEntries = Directory.GetFileSystemEntries(strSource);

            foreach (string fileSourceName in fileEntries) 
            {
                if (Directory.Exists(fileSourceName)) 
                    CopyDirectoryNames(fileSourceName, strDestination + System.IO.Path.GetFileName(fileSourceName), ref strFiles);
                else 
                {
                    if (strFiles != "")
                        strFiles = strFiles + "," + fileSourceName;
                    else
                        strFiles = fileSourceName;
                }
            }
        }

        public void ClearSelection()
        {
            // Drops every staged entry, not the list selection, and then redraws.
            fileMap.Clear();
            RefreshContent();
        }



        /// <summary>
        /// Starts at most one drag for each button press, carrying the selected items that exist as
        /// files under Path.
        /// </summary>
        private void FileListControl_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (!bDragDrop && bButtonDown)
            {
                // && binds tighter than ||. The drag is refused when nothing is selected, or when
                // the button is not the left one and Clicks is 0.
                if (this.SelectedItems.Count == 0 || e.Button != MouseButtons.Left && e.Clicks == 0)
                    return;

                bDragDrop = true;
                string[] arFiles = new string[this.SelectedItems.Count];
                System.Windows.Forms.DataObject doFiles = new DataObject();
                // Local count of the paths collected, separate from the image-index field of the
                // same name.
                int nIndex = 0;
                foreach (ListViewItem item in this.SelectedItems)
                {
                    string strFileName = Path + "\\" + item.Text;
                    strFileName = strFileName.Replace("\\\\", "\\");
                    // Items with no real file under Path, such as staged CD entries, are left out.
                    // With three items selected and one of them staged, nIndex ends at 2, and
                    // arDropFiles holds the two real paths.
                    if (System.IO.File.Exists(strFileName))
                    {
                        arFiles[nIndex++] = strFileName;
                    }
                }
                string[] arDropFiles = new string[nIndex];
                Array.Copy(arFiles, arDropFiles, nIndex);
                // The true argument lets the data be converted to other compatible formats.
                doFiles.SetData(DataFormats.FileDrop, true, arDropFiles);
                if (IsCDSelected)
                {
                    // Only Copy is offered from the CD, so a drop elsewhere never moves these
                    // files. DoDragDrop returns once the drop has finished.
                    DoDragDrop(doFiles, DragDropEffects.Copy);
                    return;
                }
                else
                {
                    DoDragDrop(doFiles, DragDropEffects.Copy|DragDropEffects.Move);
                }
            }
        }

        private void FileListControl_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // Ends both the button press and any drag, so the next press can start a new drag.
            bDragDrop = false;
            bButtonDown = false;
        }

        private void FileListControl_DoubleClick(object sender, System.EventArgs e)
        {
            // A double-click clears bDragDrop, so a later move with the button down can start a
            // new drag.
            bDragDrop = false;
        }

        private void FileListControl_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            bButtonDown = true;
        }

        /// <summary>
        /// Computed from the fields on every read, unlike bActiveCDDrive, which only the Path
        /// setter updates.
        /// </summary>
        public bool IsCDSelected
        {
            get
            {
                // This is a substring test on the whole path: with ActiveCDDrive "D:\", any path
                // containing "D:\", such as "D:\Photos\", counts as the CD. With no CD drive ("")
                // no path does.
                return this.strActiveCDDrive != "" && this.strPath.IndexOf(this.strActiveCDDrive) >= 0;
            }
        }

        /// <summary>
        /// Setting appends a backslash unless the value already ends with one, then collapses
        /// doubled backslashes, so "C:\Pics" and "C:\Pics\" both give "C:\Pics\". An empty value
        /// stays empty and leaves bActiveCDDrive unchanged. Setting never refreshes the list.
        /// </summary>
        public string	Path 
        {
            get
            {
                return strPath;
            }

            set
            {
                if (value.LastIndexOf("\\") != (value.Length - 1))
                {
                    strPath = value + "\\";
                }
                else
                {
                    strPath =  value;
                }
                strPath = strPath.Replace("\\\\", "\\");

                if (strPath != "")
                {
                    // Uses the same substring test as IsCDSelected, cached for RefreshContent.
                    bActiveCDDrive = strActiveCDDrive != "" && strPath.IndexOf(strActiveCDDrive) >= 0;
                }
            }
        }


        public string	ActiveCDDrive 
        {
            get
            {
                return strActiveCDDrive;
            }

            // bActiveCDDrive is not recomputed here; it changes only when Path is set again.
            set
            {
                strActiveCDDrive = value;
                // The null test comes first, so IsCDSelected, whose IndexOf call would throw on a
                // null drive, is never reached with null. The list is redrawn only when the
                // current path falls under the new drive.
                if (strActiveCDDrive != null && IsCDSelected)
                {
                    RefreshContent();
                }
            }
        }

        // Get the free space from window managemanet object
        public long UsedSize
        {
            // Queries WMI Win32_LogicalDisk and returns the FreeSpace value of the first
            // enumerated drive whose DriveType is 5, a compact disc drive. It returns 0 when no
            // such drive is found or when that drive reports no Size. Getting the class may wait
            // up to 10 seconds, and the forward-only enumeration times out after 400 ms.
            get
            {
                long lSize = 0;

                ObjectGetOptions ogo = new ObjectGetOptions(null, new System.TimeSpan(0,0,10), false);
                ManagementClass manage = new ManagementClass("Win32_LogicalDisk", ogo);
                object attribute; 

                System.Management.EnumerationOptions enumOption = new System.Management.EnumerationOptions();
                enumOption.Rewindable = false;
                enumOption.Timeout = new System.TimeSpan(0, 0, 0, 0, 400);

                foreach (ManagementObject wmi_HD in manage.GetInstances(enumOption)) 
                { 
 
                    // Get the "DriveType" property 
                    attribute = wmi_HD["DriveType"]; 
                    if (attribute != null) 
                    {
                        int nDriveType = Convert.ToInt16(attribute.ToString()); 

                        // Check to see if the drive is a compact disc drive 
                        if (nDriveType == 5)
                        { 
 
                            // Get the "Size" property 
                            attribute = wmi_HD["Size"]; 
                            if (attribute == null)
                                return 0;
                            lSize = Convert.ToInt64(attribute.ToString());
                            // Get the "FreeSpace" propety 
                            attribute = wmi_HD["FreeSpace"]; 
                            lSize = Convert.ToInt64(attribute.ToString());
                           

                            return lSize;
                        } 
                    }
                    attribute = null; 
                }

                return 0;
            }
        }
 
	}
}
