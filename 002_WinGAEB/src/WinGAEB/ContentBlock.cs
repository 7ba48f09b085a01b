using System.Threading;

namespace WinGAEB
{
    /// <summary>
    /// Ein Block der Dokumentansicht: das Markup eines Baumknotens (oder sein Fußteil). Die Ansicht hebt immer
    /// einen Block hervor; der Wurzelknoten merkt sich, welcher es ist.
    /// </summary>
    public class ContentBlock
    {
        private static int _idCounter = 0;

        private readonly string _id;
        private readonly DataClass _dataParent;
        private bool _highlighted;

        public ContentBlock(DataClass dataParent)
        {
            // Interlocked keeps IDs unique when blocks are created on several threads, e.g. "CB1",
            // "CB2".
            _id = "CB" + Interlocked.Increment(ref _idCounter);
            _dataParent = dataParent;
        }

        public string ID
        {
            get { return _id; }
        }

        public DataClass DataParent
        {
            get { return _dataParent; }
        }

        public bool Highlighted
        {
            get { return _highlighted; }
            set
            {
                // Only setting true registers the block at its root. The root then sets the
                // previous block to false, and that call does not reach the root again.
                if (_highlighted != value)
                {
                    _highlighted = value;
                    if (value && _dataParent != null)
                    {
                        _dataParent.Root.CurrentlyHighlighted = this;
                    }
                }
            }
        }
    }
}
