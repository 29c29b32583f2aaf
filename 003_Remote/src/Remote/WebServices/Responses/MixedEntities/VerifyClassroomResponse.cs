using Newtonsoft.Json;

namespace Remote.WebServices.Responses.MixedEntities
{
	public class VerifyClassroomResponse
	{
		[JsonProperty("id")]
		public int ClassroomID { get; set; }

		[JsonProperty("name")]
		public string ClassroomName { get; set; }
		
		[JsonProperty("teacher_name")]
		public string TeacherName { get; set; }
	}
}
