// Stand-in for the XPBurn CD-burning component, which needs a recorder and the Windows burning service.
// One recorder: a folder named by the XPBURN_FOLDER environment variable (default XPBurnDisc under the
// temp folder). RecordDisc copies the staged files into it, Erase empties it; sizes are those of a 650 MB disc.
// Events are posted to the caller's thread and raised after the call returns, as a burner reports while it works.
using System;
using System.Collections;
using System.IO;
using System.Threading;

namespace XPBurn
{
	public delegate void NotifyCDProgress(int nCompletedSteps, int nTotalSteps);
	public delegate void NotifyEstimatedTime(int nEstimatedSeconds);
	public delegate void NotifyCompletionStatus(uint nStatus);

	public enum EraseKind
	{
		edrQuickErase,
		edrFullErase
	}

	/// <summary>
	/// The CD recorder.
	/// </summary>
	public class XPBurnCD : IDisposable
	{
		/// <summary>
		/// A 650 MB disc, in KB.
		/// </summary>
		private const long nDiscKB = 650000;
		private string strFolder;
		// staged files: name on disc, source path
		private ArrayList arStaged = new ArrayList();
		private bool bCancel;

		public event NotifyCDProgress AddProgress;
		public event NotifyCDProgress BlockProgress;
		public event NotifyEstimatedTime PreparingBurn;
		public event NotifyEstimatedTime ClosingDisc;
		public event NotifyCompletionStatus BurnComplete;
		public event NotifyCompletionStatus EraseComplete;

		public XPBurnCD()
		{
			strFolder = Environment.GetEnvironmentVariable("XPBURN_FOLDER");
			if (strFolder == null || strFolder == "")
				strFolder = Path.Combine(Path.GetTempPath(), "XPBurnDisc");
			Directory.CreateDirectory(strFolder);
		}

		/// <summary>
		/// Free space in MB.
		/// </summary>
		public long FreeDiscSpace
		{
			get
			{
				long nUsed = 0;
				foreach (string strFile in Directory.GetFiles(strFolder, "*", SearchOption.AllDirectories))
					nUsed += new FileInfo(strFile).Length;
				return (nDiscKB * 1000 - nUsed) / (1000 * 1000);
			}
		}

		/// <summary>
		/// Disc size in KB.
		/// </summary>
		public long DiscSpace
		{
			get { return nDiscKB; }
		}

		public string[] RecorderDrives
		{
			get { return new string[] { strFolder }; }
		}

		public string BurnerDrive
		{
			get { return strFolder; }
		}

		public int WriteSpeed
		{
			get { return 4; }
		}

		public string ProductID
		{
			get { return "Folder recorder"; }
		}

		public bool Cancel
		{
			set { bCancel = value; }
		}

		public void Eject()
		{
		}

		/// <summary>
		/// Stages a file; strNameOnDisc is its path on the disc, with or without the drive in front.
		/// </summary>
		public void AddFile(string strSourcePath, string strNameOnDisc)
		{
			if (strNameOnDisc.StartsWith(strFolder))
				strNameOnDisc = strNameOnDisc.Substring(strFolder.Length);
			arStaged.Add(new string[] { strNameOnDisc.Trim('\\', '/').Replace('\\', Path.DirectorySeparatorChar), strSourcePath });
		}

		public void RecordDisc(bool bSimulate, bool bEjectAfterBurn)
		{
			SynchronizationContext context = SynchronizationContext.Current ?? new SynchronizationContext();
			string[][] arFiles = (string[][])arStaged.ToArray(typeof(string[]));
			arStaged.Clear();
			bCancel = false;
			context.Post(delegate { if (PreparingBurn != null) PreparingBurn(arFiles.Length); }, null);
			for (int i = 0; i < arFiles.Length; i++)
			{
				int nStep = i + 1;
				context.Post(delegate
				{
					string strTarget = Path.Combine(strFolder, arFiles[nStep - 1][0]);
					if (!bCancel && !bSimulate)
					{
						Directory.CreateDirectory(Path.GetDirectoryName(strTarget));
						File.Copy(arFiles[nStep - 1][1], strTarget, true);
					}
					if (AddProgress != null)
						AddProgress(nStep, arFiles.Length);
				}, null);
			}
			context.Post(delegate { if (BlockProgress != null) BlockProgress(arFiles.Length, arFiles.Length); }, null);
			context.Post(delegate { if (ClosingDisc != null) ClosingDisc(0); }, null);
			context.Post(delegate { if (BurnComplete != null) BurnComplete(0); }, null);
		}

		public void Erase(EraseKind kind)
		{
			SynchronizationContext context = SynchronizationContext.Current ?? new SynchronizationContext();
			context.Post(delegate
			{
				foreach (string strDir in Directory.GetDirectories(strFolder))
					Directory.Delete(strDir, true);
				foreach (string strFile in Directory.GetFiles(strFolder))
					File.Delete(strFile);
				if (EraseComplete != null)
					EraseComplete(0);
			}, null);
		}

		public void Dispose()
		{
			arStaged.Clear();
		}
	}
}
