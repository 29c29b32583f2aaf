/*
 * Fetches the list of themes through the cached-entity base class, choosing on each call between a
 * classroom-specific operation and a public one. When the classroom cache is populated, GetEntity
 * points the base at the classroom operation with the current classroom ID; otherwise it uses the
 * public operation. A classroom change clears the cached list and fetches again at once, only
 * logging any failure.
 */
using RSG;
using Remote.WebServices.Operations;
using System.Collections.Generic;
using Remote;
using Remote.WebServices.Responses.DataModels;
using Users;
using UnityEngine;
using Utils;
using Zenject;

namespace SceneObjectManagement
{
	public class ThemesManager : CachedWebEntityManager<List<ThemeEntity>>
	{
		private readonly IGetThemeByClassroomOperation getThemeByClassroomOperation;
		private readonly IGetEntityPromiseOperation<List<ThemeEntity>> publicGetThemeOperation;
		private readonly ClassroomCache classroomCache;

		public ThemesManager(IGetThemeByClassroomOperation getThemeByClassroomOperation, IGetEntityPromiseOperation<List<ThemeEntity>> publicGetThemeOperation, ClassroomCache classroomCache) : base(getThemeByClassroomOperation)
		{
			this.getThemeByClassroomOperation = getThemeByClassroomOperation;
			this.publicGetThemeOperation = publicGetThemeOperation;
			this.classroomCache = classroomCache;
			this.classroomCache.ClassroomChangedEvent += OnClassroomChanged;
		}

		public override IPromise<List<ThemeEntity>> GetEntity()
		{
			if (classroomCache.IsCachePopulated)
			{
				// Reassigning the operation on every call keeps the base class on the right source
				// after the classroom cache fills or empties.
				this.GetEntityOperation = getThemeByClassroomOperation;
				var usingClassroomOperation = GetEntityOperation as IGetThemeByClassroomOperation;
				if (usingClassroomOperation != null)
				{
					usingClassroomOperation.ClassroomId = classroomCache.CurrentClassroom.ID;
				}
			}
			else
			{
				this.GetEntityOperation = publicGetThemeOperation;
			}
			
			return base.GetEntity();
		}
		
		private void OnClassroomChanged(object sender, System.EventArgs e)
		{
			this.ClearCache();
			this.GetEntity()
				.Catch(ex=> {
					Debug.LogException(ex);
				});
		}
	}
}
