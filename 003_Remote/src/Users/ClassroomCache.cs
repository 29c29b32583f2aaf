/*
 * Caches the classroom list and the current classroom, and raises ClassroomChangedEvent only when
 * CurrentClassroom is set to a different reference. Clear resets the fields directly, so it raises
 * no event. IsCachePopulated then becomes false because it checks only the current classroom.
 */
using System;
using System.Collections.Generic;
using Users.Interfaces;

namespace Users
{
    public class ClassroomCache
    {
        private IClassroom currentClassroom;

        public IEnumerable<IClassroom> Classrooms { get; set; }
        public bool HasUserSelectedClassroom { get; set; }
        public bool IsCachePopulated => currentClassroom != null;

        public IClassroom CurrentClassroom
        {
            get => currentClassroom;
            set
            {
                if (value == currentClassroom) return;
                currentClassroom = value;
                ClassroomChangedEvent?.Invoke(this, EventArgs.Empty);
            }
        }

        public event EventHandler ClassroomChangedEvent;

        public void Clear()
        {
            Classrooms = null;
            HasUserSelectedClassroom = false;
            currentClassroom = null;
        }
    }
}
