using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Init scene: creates the managers kept across scenes, then opens Top.
/// </summary>
public class Init : MonoBehaviour
{
	void Start()
	{
		SoundManager.CreateInstance();
		CollectionManager.CreateInstance();
		VideoManager.CreateInstance();
		SaveManager.CreateInstance();
		new GameObject("FadeManager").AddComponent<FadeManager>();
		SceneManager.LoadScene("Top");
	}
}
