/*
 * Presents one fixed demo classroom as both the current classroom and the only classroom, behind
 * the IClassroomManager interface. GetMyClassrooms ignores force and resolves at once with a
 * one-item list. ClassroomCount is always 1, and the user counts as having chosen a classroom from
 * construction onward.
 */
using Demo.Data;
using Remote.WebServices.Responses.DataModels;
using Remote.WebServices.Responses.MixedEntities;
using RSG;
using System;
using System.Collections.Generic;
using Remote;
using Users.Interfaces;
using Utils;

namespace Demo.Service
{
    public class DemoClassroomManager : IClassroomManager
    {
        private readonly DemoClassroom demoClassroom;
        private IClassroom classroom;

        public DemoClassroomManager(DemoClassroom demoClassroom)
        {
            HasUserSelectedClassroom = true;
            this.demoClassroom = demoClassroom;
        }

        public int ClassroomCount => 1;

        public IClassroom CurrentClassroom
        {
            get => demoClassroom;
            set => throw new NotImplementedException();
        }

        public IPromise<IList<IClassroom>> GetMyClassrooms(bool force = false)
        {
            // A new list is made on each call, so callers can change it without affecting later
            // calls.
            return PromiseUtil.Resolve<IList<IClassroom>>(new List<IClassroom>{demoClassroom});
        }

        public bool HasUserSelectedClassroom { get; }

        public event EventHandler ClassroomChangedEvent;
    }
}
