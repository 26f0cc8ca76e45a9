/*
 * Activates every marker object at start when any cleared stage still has its flag set, or when
 * the current in-range stage is not yet cleared, then removes itself.
 */
using UnityEngine;
using UnityEngine.UI;
public class NewMark : MonoBehaviour
{
    public GameObject[] Mark;
    // Use this for initialization
    void Awake()
    {
    }
    public NewMark()
    {
    }
    void Start()
    {
		var SaveData = Singleton<SaveManager>.Instance.Stage; 
		
		bool IsShowMark = false;
		// Stages are checked from 1 through StageMax inclusive, so slot 0 is never read.
		for (int i = 1; i <= Singleton<StageManager>.Instance.StageMax; i++) {
			if (SaveData [i].IsClear == true && SaveData [i].IsNewMark == true) {
				IsShowMark = true;
				break;
			}
		}
		
		if (!IsShowMark) {
			// The range check on StageNo keeps the lookup inside the same 1..StageMax indices.
			if (Singleton<StageManager>.Instance.StageNo > 0 && Singleton<StageManager>.Instance.StageNo <= Singleton<StageManager>.Instance.StageMax && !Singleton<SaveManager>.Instance.Stage [Singleton<StageManager>.Instance.StageNo].IsClear) {
				IsShowMark = true;
			}
		}
		if (IsShowMark) {
			foreach ( var mark in Mark) {
				mark.SetActive (true);
			}
		}
     	// Only this component is destroyed, so the activated markers stay shown.
     	Destroy(this);
    }

    // Update is called once per frame
    void Update()
    {
    }
}
