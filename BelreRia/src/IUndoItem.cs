using System;

namespace BelreRia
{
	/// <summary>
	/// An item of the Undo and Redo lists; disposed when the list drops it.
	/// </summary>
	public interface IUndoItem : IDisposable
	{
		/// <summary>
		/// The name of the operation the item undoes (shown on the Edit menu).
		/// </summary>
		string OperationName { get; set; }
	}
}
