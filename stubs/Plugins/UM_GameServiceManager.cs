// Stand-in for the sign-in plugin's UM_GameServiceManager and its player type: no one signs in, so
// the player stays null.
using UnityEngine;

public class UM_GameServiceManager : SA_Singleton<UM_GameServiceManager>
{
	public UM_Player player { get; private set; }
}

public class UM_Player
{
	public string PlayerId { get; }
	public string Name { get; }
	public Texture2D Avatar { get; }
}
