using UnityEngine;

public class Init : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
		Ads.Initialize ();
		Game.Initialize ();

		Screen.sleepTimeout = -1;
	}

	// Update is called once per frame
	void Update ()
	{
		if (Application.isShowingSplashScreen == false) {
			UnityEngine.SceneManagement.SceneManager.LoadScene("menu");
		}
	}
}
