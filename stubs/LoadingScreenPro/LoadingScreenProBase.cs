// Stand-in for Loading Screen Pro's LoadingScreenProBase (asset-store loading-screen package, not available here): loads the scene straight away, without a loading screen.
using UnityEngine;

public class LoadingScreenProBase : MonoBehaviour
{
	public static void LoadScene(string sceneName)
	{
		UnityEngine.SceneManagement.SceneManager.LoadScene(sceneName);
	}
}
