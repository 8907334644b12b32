// Stands in for the Aga.Controls tree list: a ListView that shows a tree model's nodes in order.
using System.Collections;
using System.Windows.Controls;

namespace Aga.Controls.Tree
{
    public interface ITreeModel
    {
        // A null parent asks for the roots.
        IEnumerable GetChildren(object parent);
        bool HasChildren(object parent);
    }

    public class TreeList : ListView
    {
        private ITreeModel _model;

        public ITreeModel Model
        {
            get
            {
                return _model;
            }
            set
            {
                _model = value;
                Items.Clear();
                if (_model != null)
                {
                    AddNodes(null);
                }
            }
        }

        // Each node is followed by its children.
        private void AddNodes(object a_parent)
        {
            foreach (object node in _model.GetChildren(a_parent))
            {
                Items.Add(node);
                if (_model.HasChildren(node))
                {
                    AddNodes(node);
                }
            }
        }
    }
}
