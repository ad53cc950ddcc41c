using System.Collections.Generic;

namespace ZusiMeter.Classes
{
    /// <summary>
    /// Keeps the undo records of one layout; the last record added is the first taken back.
    /// </summary>
    public class UndoManager<T>
    {
        private readonly Stack<UndoItem<T>> _items = new Stack<UndoItem<T>>();

        public bool CanUndo => _items.Count > 0;

        public UndoManager()
        {
        }

        public void Add(UndoItem<T> item) => _items.Push(item);

        /// <summary>
        /// Takes the last record off; null when there is nothing to undo.
        /// </summary>
        public UndoItem<T> Undo() => _items.Count > 0 ? _items.Pop() : null;

        public void Clear() => _items.Clear();
    }
}
