/*
 * Holds the build point count and raises BpChangeEvent on every assignment, even when the value
 * does not change.
 */
using System;

namespace WorldEditing.WriteAsYouBuild
{
    public class WriteAsYouBuildModel
    {
        private int bpCount;

        public event EventHandler BpChangeEvent;

        public int BpCount
        {
            get => bpCount;
            set
            {
                bpCount = value;
                BpChangeEvent?.Invoke(this, EventArgs.Empty);
            }
        }
    }
}
