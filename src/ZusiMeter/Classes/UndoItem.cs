/*
 * Immutable undo record pairing an action type with its target object and an untyped state, all
 * fixed at construction.
 */
namespace ZusiMeter.Classes
{
    public class UndoItem<T>
    {
        private readonly T _object;
        private readonly UndoActionType _action;
        private readonly object _state;

        public T Object => _object;
        public UndoActionType Action => _action;
        public object State => _state;

        public UndoItem(UndoActionType action, T obj, object state)
        {
            _action = action;
            _object = obj;
            _state = state;
        }
    }
}
