/*
 * A text item placed in a sub-world, with its history of Revision objects. Latest finds the
 * revision with the greatest Date. NeedsRevision and ContainsComment check that revision's teacher
 * fields. AddStudentRevision either edits the front revision or starts a new one, depending on
 * whether the teacher has responded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace Remote.WebServices.Responses.DataModels
{
	public class TextEntry
	{
		public TextEntry()
		{
			Revisions = new List<Revision>();
		}

		[JsonProperty("id")]
		public int ID { get; set; }
		
		[JsonProperty("subWorldId")]
		public int SubWorldId { get; set; }
		
		[JsonProperty("instanceId")]
		public Guid InstanceId { get; set; }

		[JsonProperty("prefabId")]
		public int PrefabId { get; set; }

		[JsonProperty("revisions")]
		public List<Revision> Revisions { get; set; }

		[JsonProperty("isConclusion")]
		public bool IsConclusion { get; set; }
		
		[JsonProperty("isIntroduction")]
		public bool IsIntroduction { get; set; }
		
		[JsonIgnore]
		public bool NeedsRevision
		{
			get
			{
				var latest = Latest();
				return latest != null && !string.IsNullOrEmpty(latest.TeacherCorrection);
			}
		}
		
		[JsonIgnore]
		public bool ContainsComment
		{
			get
			{
				var latest = Latest();
				return latest != null && !string.IsNullOrEmpty(latest.TeacherComment);
			}
		}

		/// <summary>
		/// Filters by the predicate (all revisions when none is given) and keeps the one with the
		/// greatest Date. Because the comparison is strict, a tie keeps the earlier revision in the
		/// list. Returns null for an empty list or when nothing matches.
		/// </summary>
		public Revision Latest(Func<Revision, bool> predicate = null)
		{
			if (Revisions.Count > 0)
			{
				if (predicate == null)
				{
					predicate = x => true;
				}

				Revision latest = null;
				var revisions = Revisions.Where(revision => predicate(revision));
				foreach (var revision in revisions)
				{
					if (latest == null)
					{
						latest = revision;
					}
					else if (revision.Date > latest.Date)
					{
						latest = revision;
					}
				}

				return latest;
			}

			return null;
		}

		/// <summary>
		/// If the latest revision has neither a correction nor a comment, the text overwrites
		/// Revisions[0]. Otherwise a new revision is inserted at index 0. Either way, setting
		/// StudentText stamps Date with the current UTC time. Example: if the newest revision
		/// carries a teacher comment, a fresh revision is added in front and the reviewed one stays
		/// unchanged.
		/// </summary>
		public void AddStudentRevision(string text)
		{
			var latest = Latest();
			if (latest != null && string.IsNullOrEmpty(latest.TeacherCorrection) && string.IsNullOrEmpty(latest.TeacherComment))
			{
				Revisions[0].StudentText = text;
			}
			else
			{
				Revisions.Insert(0, new Revision {StudentText = text});
			}
		}
	}
}
