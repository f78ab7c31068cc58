// Stand-in for the sign-in plugin's UM_GameServiceManager and its player type: no one signs in, so
// the player stays null unless a test's own call to SignIn sets one.
using UnityEngine;

public class UM_GameServiceManager : SA_Singleton<UM_GameServiceManager>
{
	public UM_Player player { get; private set; }

	/// <summary>
	/// For tests only: the given player is signed in.
	/// </summary>
	public void SignIn(UM_Player signedIn) => player = signedIn;
}

public class UM_Player
{
	public UM_Player(string playerId, string name)
	{
		PlayerId = playerId;
		Name = name;
	}

	public string PlayerId { get; }
	public string Name { get; }
	public Texture2D Avatar { get; }
}
