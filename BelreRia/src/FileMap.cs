using System.Collections;

namespace BelreRia
{
	/// <summary>
	/// The staged CD layout: path on the disc (key) to the source file (value), with the total size.
	/// </summary>
	public class FileMap
	{
		private Hashtable htFiles = new Hashtable();
		// sizes of the staged files, by path on the disc
		private Hashtable htSizes = new Hashtable();

		public Hashtable Files
		{
			get { return htFiles; }
		}

		public int Count
		{
			get { return htFiles.Count; }
		}

		/// <summary>
		/// Total bytes of the staged files.
		/// </summary>
		public long DiskSize
		{
			get
			{
				long nSize = 0;
				foreach (long nLength in htSizes.Values)
					nSize += nLength;
				return nSize;
			}
		}

		/// <summary>
		/// Stages a file; bFolder is never set by the callers.
		/// </summary>
		public void Add(string strDiscPath, string strSourcePath, bool bFolder, long nLength)
		{
			htFiles[strDiscPath] = strSourcePath;
			htSizes[strDiscPath] = nLength;
		}

		public void Remove(string strDiscPath)
		{
			htFiles.Remove(strDiscPath);
			htSizes.Remove(strDiscPath);
		}

		public bool IsFilePresented(string strDiscPath)
		{
			return htFiles.ContainsKey(strDiscPath);
		}

		public void Clear()
		{
			htFiles.Clear();
			htSizes.Clear();
		}
	}
}
