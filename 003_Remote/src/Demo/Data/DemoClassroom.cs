/*
 * Builds the single classroom used in demo mode from fixed data. The constructor parses an
 * embedded student record from JSON, replaces its ID with DemoStudentID, and wraps it as the only
 * Student. It also takes the challenge list from DemoChallenges once. The classroom has no
 * manager, default class rules and an empty language entity, and lookups by user ID always yield
 * that one student.
 */
using System.Collections.Generic;
using System.Linq;
using Database.Rules;
using I2.Loc;
using Newtonsoft.Json;
using Remote.WebServices.Responses.DataModels;
using Users;
using Users.Interfaces;


namespace Demo.Data
{
    public class DemoClassroom : IClassroom
    {
        /// <summary>
        /// Serialized user record in the web-service format, including avatar parts, custom data
        /// and five user challenges. Its own id is overwritten after parsing.
        /// </summary>
        const string STUDENT_JSON = @"{""id"":840,""displayName"":""Jordan"",""firstName"":"""",""lastName"":"""",""type"":""ROLE_STUDENT"",""data"":{""GenericNewsContentHash"":1764972934,""LastSeenPopupVersion"":35,""TutorialPhases"":[1,3]},""username"":""jordan"",""character"":{""HatId"":2116796212,""HairId"":-1430476509,""HairColor"":""#00B4FFFF"",""MetadataId"":0,""Prefab"":null,""AssetBundle"":null,""HeadId"":-1683442909,""BodyId"":-683807109,""BackGearId"":1764830509,""HandGearId"":-269884700,""WeaponId"":0,""HeadColor"":""#FF6363FF""},""money"":0,""equipments"":[],""user_challenges"":[{""id"":1064,""challenge_id"":846,""world_id"":5716,""student_id"":840,""status"":""NEED_REVISION"",""comments"":[{""comment"":""I am a general comment."",""date"":1560866616}],""data"":{""BuildPointCount"":null,""ResetTime"":false,""TimePassed"":0,""WordCount"":22}},{""id"":1054,""challenge_id"":853,""world_id"":5692,""student_id"":840,""status"":""IN_PROGRESS"",""comments"":[],""data"":{""BuildPointCount"":null,""ResetTime"":false,""TimePassed"":0,""WordCount"":0}},{""id"":1053,""challenge_id"":854,""world_id"":5691,""student_id"":840,""status"":""IN_PROGRESS"",""comments"":[],""data"":{""BuildPointCount"":null,""ResetTime"":false,""TimePassed"":0,""WordCount"":0}},{""id"":1052,""challenge_id"":855,""world_id"":5685,""student_id"":840,""status"":""IN_PROGRESS"",""comments"":[],""data"":{""BuildPointCount"":null,""ResetTime"":false,""TimePassed"":0,""WordCount"":0}},{""id"":1063,""challenge_id"":856,""world_id"":5715,""student_id"":840,""status"":""NEED_REVISION"",""comments"":[{""comment"":""Je suis un comment"",""date"":1560864884}],""data"":{""BuildPointCount"":null,""ResetTime"":false,""TimePassed"":0,""WordCount"":0}}]}";
        /// <summary>
        /// Static and writable, so the parsed student gets whatever value this holds when a
        /// DemoClassroom is constructed.
        /// </summary>
        public static int DemoStudentID = 1;
        public const int DEMO_CLASSROOM_ID = 1;

        public DemoClassroom(DemoChallenges demoChallenges)
        {
            ID = DEMO_CLASSROOM_ID;
            Manager = null;
            Rules = new ClassRules();
            // Deserialized anew for each DemoClassroom, so separate instances never share the
            // student object.
            var student = JsonConvert.DeserializeObject<UserEntity>(STUDENT_JSON);
            student.ID = DemoStudentID;
            Students = new List<Student> { new Student(student, null) };
            Language = new LanguageEntity();
            // Keeps the list returned at this moment. A later reset inside DemoChallenges does not
            // replace the entities held here.
            Challenges = demoChallenges.All;
        }
        
        /// <summary>
        /// Translated again on each read, so it follows the current language.
        /// </summary>
        public string Name => LocalizationManager.GetTranslation("demo_ClassroomName");

        public IManager Manager { get; }

        public ClassRules Rules { get; }

        public IList<Student> Students { get; }

        public LanguageEntity Language { get; }

        public ClassroomStatus ClassroomStatus { get; set; }

        public int ID { get; }

        public List<ChallengeEntity> Challenges { get; set; }

        /// <summary>
        /// Ignores id and returns the first and only student, or null if the list were empty.
        /// </summary>
        public IUser GetUser(int id)
        {
            return Students.FirstOrDefault();
        }
    }
}
