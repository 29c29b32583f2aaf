/*
 * Per-user custom data carried in a user's data field: tutorial phases plus news and popup markers
 * that start at zero or false.
 */
using System.Collections.Generic;
using Tutorial;

namespace Remote.WebServices.Responses.DataModels
{
    public class UserCustomData
    {
        public List<TutorialPhase> TutorialPhases { get; set; }
        public int GenericNewsContentHash = 0;
        public int LastSeenPopupVersion = 0;
        public bool BlockNews = false;

        public UserCustomData()
        {
            TutorialPhases = new List<TutorialPhase>();
        }
    }
}
