using System.Collections.Generic;

namespace Utils
{
    /// <summary>
    /// Looparoundlist is used specificalty for the camera list, to move forwards inside the list 
    /// and loop around the list on first or last object.
    /// 
    /// The list and it's index need to be specified so it can be sure that it's valid so there cannot be gap between the views
    /// </summary>
    public class LoopAroundList<T>
    {
        /// <summary>
        /// Replacing or shrinking this list does not re-check the index, so GetCurrent can go out
        /// of range.
        /// </summary>
        public List<T> IndexedList;
        int index = 0;

        /// <summary>
        /// The list is used as given, not copied.
        /// </summary>
        public LoopAroundList(List<T> list)
        {
            IndexedList = list;
        }

        public LoopAroundList()
        {
            IndexedList = new List<T>();
        }

        public void MoveIndexAtValue(T valueToMoveTo)
        {
            // A value that is not in the list resets the position to the first item.
            index = IndexedList.IndexOf(valueToMoveTo);
            if (index == -1)
            {
                index = 0;
            }
        }

        public T GetCurrent()
        {
            // This throws on an empty list.
            return IndexedList[index];
        }

        public T MoveNext()
        {
            // This wraps forward. With 3 items, index 2 moves to 0.
            index++;
            if (index > IndexedList.Count - 1)
            {
                index = 0;
            }
            return IndexedList[index];
        }

        public T MoveBack()
        {
            // This wraps backward. With 3 items, index 0 moves to 2.
            index--;
            if (index < 0)
            {
                index = IndexedList.Count - 1;
            }
            return IndexedList[index];
        }
    }
}
