/*
 * Contract for signing users in and out. Username and password, an auth code with redirect URI, a
 * demo or guest session, a family user stub with an optional password, or a support login acting
 * as a target user each resolve a promise with the signed-in player; OnLogin and OnLogout announce
 * the changes, and UpdateUser resolves with a UserEntity.
 */
using System;
using Demo.Service;
using RSG;
using UnityEngine;
using Users.Interfaces;
using Events;
using Guest.Service;
using Remote.Family;
using Remote.WebServices.Responses.DataModels;

namespace Remote
{
	public interface ILoginManager
	{
		bool LoggedIn { get; }
		string LoginToken { get; }

		IPromise<IPlayer> AuthenticateUser(string username, string password);
		IPromise<IPlayer> AuthenticateUserWithAuthCode(string authCode, string redirectURI);
		IPromise<DemoStudent> AuthenticateDemo();
		IPromise<GuestUser> AuthenticateGuest(int classroomID, string classroomCode);
		IPromise<IPlayer> AuthenticateFamilyUser(FamilyUserStub userStub, string password = "");
		void Logout();

		IPromise<UserEntity> UpdateUser(IPlayer user);

		event EventHandler<EventArgs<IPlayer>> OnLogin;
		event EventHandler OnLogout;
		IPromise<IPlayer> AuthenticateSupportUser(string supportUsername,string supportPassword, string targetUsername);
	}
}
