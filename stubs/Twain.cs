// Stand-in for the TWAIN scanner interface (twain_32.dll and its source manager), which these machines lack:
// a machine with no scanner. Select finds no source; Acquire opens none, so the next message answers
// CloseRequest and the caller ends the scan; there are no pictures to transfer.
using System;
using System.Collections;
using System.Windows.Forms;

namespace BelreRia
{
	/// <summary>
	/// What a window message means to the scan.
	/// </summary>
	public enum TwainCommand
	{
		Not,
		CloseRequest,
		CloseOk,
		TransferReady,
		DeviceEvent
	}

	/// <summary>
	/// The TWAIN session.
	/// </summary>
	public class Twain
	{
		/// <summary>
		/// Receives one scanned picture as a global-memory DIB handle.
		/// </summary>
		public delegate void ImageImporter(IntPtr dibHandle);
		public ImageImporter m_Processor;
		private bool bCloseRequest = false;

		public Twain()
		{
		}

		/// <summary>
		/// Select Source: there is no source to select.
		/// </summary>
		public void Select()
		{
		}

		/// <summary>
		/// No source opens, so the scan is to be closed.
		/// </summary>
		public void Acquire()
		{
			bCloseRequest = true;
		}

		public TwainCommand PassMessage(ref Message m)
		{
			if (!bCloseRequest)
				return TwainCommand.Not;
			bCloseRequest = false;
			return TwainCommand.CloseRequest;
		}

		public void CloseSrc()
		{
		}

		/// <summary>
		/// The DIB handles of the scanned pictures: none.
		/// </summary>
		public ArrayList TransferPictures()
		{
			return new ArrayList();
		}

		/// <summary>
		/// Hands every scanned picture to m_Processor.
		/// </summary>
		public void SavePictures()
		{
			foreach (IntPtr dibHandle in TransferPictures())
				m_Processor(dibHandle);
		}
	}
}
