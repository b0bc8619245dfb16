/*
 * Exposes TreeView's protected AfterSelect handling publicly; the sender argument is ignored.
 */
using System.Windows.Forms;

namespace BelreRia
{
    public class TreeViewCtl : TreeView
    {
        new public void OnAfterSelect(object sender, TreeViewEventArgs e)
         {
            base.OnAfterSelect(e);
            return;
        }
    }
}
