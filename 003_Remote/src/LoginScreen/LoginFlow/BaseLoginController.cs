using System;
using RSG;
using UI.Behaviors;

namespace LoginScreen.LoginFlow
{
	/// <summary>
	/// Base class for all current controllers used to manage views of all internal loginflows.
	/// States are managed by the PopupContentSwitcher, BaseLoginController manages the specific logic and view.
	/// </summary>
	public abstract class BaseLoginController<T, TFactory>
		where T : BaseLoginView
		where TFactory : Zenject.PlaceholderFactory<T>
	{
		/// <summary>
		/// Created lazily by CreateView on the first Show; later Shows reuse the same instance.
		/// </summary>
		private readonly TFactory viewFactory;
		protected T view;

		protected BaseLoginController(TFactory viewFactory)
		{
			this.viewFactory = viewFactory;
		}

		/// <summary>
		/// The view is created synchronously; a failure there is logged and rethrown, so the caller
		/// gets an exception rather than a rejected promise.
		/// </summary>
		public virtual IPromise Show()
		{
			try
			{
				CreateView();
			}
			catch (Exception exception)
			{
				UnityEngine.Debug.LogException(exception);
				throw;
			}

			return view.Show();
		}

		protected T CreateView()
		{
			if (view == null)
			{
				view = viewFactory.Create();
			}

			return view;
		}

		/// <summary>
		/// Show must run first, because the view is only created there.
		/// </summary>
		public virtual IPromise Hide()
		{
			return view.Hide();
		}
	}
}
