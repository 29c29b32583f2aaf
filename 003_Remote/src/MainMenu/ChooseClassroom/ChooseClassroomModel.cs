/*
 * Tracks the state of the classroom-choosing flow: the chosen classroom, the current step and the
 * last verify response. Both setters ignore assignments of the value already held, so listeners
 * hear only real changes.
 */
using System;
using Remote.WebServices.Operations;
using Remote.WebServices.Responses.MixedEntities;
using Users.Interfaces;
using Utils;
using Events;


namespace MainMenu.ChooseClassroom
{
    public class ChooseClassroomModel
    {
        private IClassroom chosenClassroom;
        private ChooseClassroomState currentState;
        
        public VerifyClassroomResponse VerifyClassroomResponse { get; set; }
        
        public IClassroom ChosenClassroom
        {
            get => chosenClassroom;
            set
            {
                // A null value that differs from the current choice gets past this check and then
                // throws NullReferenceException on the status read below.
                if (value == chosenClassroom)
                {
                    return;
                }

                // A closed classroom is rejected before anything is stored, so the previous choice
                // stays in place and no change event is raised.
                if (value.ClassroomStatus == Users.ClassroomStatus.store_closed)
                {
                    throw new ClassroomOverflowException();
                }

                chosenClassroom = value;
                ChosenClassroomChangedEvent?.Invoke(this, chosenClassroom);
            }
        }
        public ChooseClassroomState CurrentState
        {
            get => currentState;
            set
            {
                if (currentState == value)
                {
                    return;
                }

                currentState = value;
                StateChangeEvent?.Invoke(this, currentState);
            }
        }

        public enum ChooseClassroomState
        {
            ClassroomCode,
            ClassroomAdded,
            ChooseClassroom,
            ClassroomSelected
        }

        public event EventHandler<IClassroom> ChosenClassroomChangedEvent;
        public event EventHandler<ChooseClassroomState> StateChangeEvent;
    }
}
