// Stand-in for the Unity engine (part SocialPlatforms): a social platform whose local user never signs in.
using System;

namespace UnityEngine.SocialPlatforms
{
	/// <summary>
	/// Always calls back false; Unity's default local platform signs the user in and calls back
	/// true.
	/// </summary>
	public interface IUserProfile { string userName { get; } string id { get; } }
	public interface ILocalUser : IUserProfile { bool authenticated { get; } void Authenticate(Action<bool> callback); }
	public interface ISocialPlatform { ILocalUser localUser { get; } }

	internal sealed class StandInPlatform : ISocialPlatform, ILocalUser
	{
		public ILocalUser localUser => this;
		public string userName => "";
		public string id => "0";
		public bool authenticated => false;
		public void Authenticate(Action<bool> callback) => callback?.Invoke(false);
	}
}

namespace UnityEngine
{
	public static class Social
	{
		public static SocialPlatforms.ISocialPlatform Active { get; set; } = new SocialPlatforms.StandInPlatform();
		public static SocialPlatforms.ILocalUser localUser => Active.localUser;
	}
}

namespace UnityEngine.Networking
{
	internal static class Unused { }
}
