/*
 * Blinks the arrow's alpha until the player's head reaches its x position, then hides it.
 */
using UnityEngine;

public class TutorialArrow : MonoBehaviour
{
	SpriteRenderer _Sprite;

	float _Timer;

	void Start()
	{
		_Sprite = GetComponent<SpriteRenderer>();
	}

	void Update()
	{
		// ギミックポイントを通り過ぎたらオブジェクトごと消してしまう
		if(Singleton<PlayerManager>.Instance.GetHeadPosX() >= transform.position.x)
		{
			gameObject.SetActive(false);
		}
		else
		{
			_Timer += Time.deltaTime * 0.5f;
			var alpha = Mathf.Cos(_Timer);

			Color color = _Sprite.color;
			// |cos| runs from 0 to 1, so alpha runs from 0.5 to 1. At half speed one blink lasts π
			// / 0.5, about 6.3 seconds.
			color.a = Mathf.Lerp(0.5f, 1.0f, Mathf.Abs(alpha));
			_Sprite.color = color;
		}
	}
}
