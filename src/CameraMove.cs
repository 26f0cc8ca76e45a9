/*
 * Scrolls the camera right along x during the Game and ClearEvent states. It stops at a goal taken
 * from the last child of the "Bg" object. Start moves the camera to the left edge and shifts the
 * goal by the same offset. Each frame the camera does one of three things: it warps quickly toward
 * the player's head, jumps forward if it is behind the player, or creeps ahead at a speed scaled
 * by the player's SpeedRate.
 */
using UnityEngine;

/// <summary>
/// カメラ挙動.
/// </summary>
public class CameraMove : MonoBehaviour
{
	/// <summary>
	/// 開始.
	/// </summary>
	private void Start()
	{
		// カメラの移動終点を取っておく.
		GameObject obj = GameObject.Find("Bg");
		if (obj != null)
		{
			Transform tr = obj.transform.GetChild(obj.transform.childCount - 1);
			if (tr != null)
			{
				_GoalPos = tr.position.x;
			}
		}

		// 左端に合わせる.
		float margin = 5.4f; // 端の余白.
		// start_x is the half-width of the orthographic view minus the margin. For example, a
		// 1080x1920 screen with orthographicSize 9.6 gives 0.5625 * 9.6 - 5.4 = 0.
		float start_x = (float)Resolution.width / Resolution.height * Camera.main.orthographicSize - margin;
		Vector3 pos = transform.position;
		pos.x = start_x;
		transform.position = pos;
		_GoalPos -= start_x;
	}

	/// <summary>
	/// 更新.
	/// </summary>
	private void Update()
	{
		MoveCamera();
	}

	/// <summary>
	/// カメラを移動する.
	/// </summary>
	private void MoveCamera()
	{
		// ゲームじゃない時はリターン.
		if (Singleton<GameManager>.Instance.GameStatus != GameManager.Status.Game &&
			Singleton<GameManager>.Instance.GameStatus != GameManager.Status.ClearEvent)
		{
			return;
		}

		// プレイヤー位置.
		float player_x = Singleton<PlayerManager>.Instance.GetHeadPosX();

		// 遷移時のワープカメラ.
		if (Singleton<GameManager>.Instance.IsWarpCamera)
		{
			// 目標位置に速くむかう.
			Vector3 pos = transform.position;
			// The warp ends once the camera reaches the player. Each step is clamped to player_x,
			// so it never overshoots, but it is not clamped to _GoalPos.
			if (pos.x >= player_x)
			{
				Singleton<GameManager>.Instance.IsWarpCamera = false;
			}
			else
			{
				pos.x = Mathf.Min(pos.x + SCROLL_SPEED_WARP * Time.deltaTime, player_x);
				transform.position = pos;
			}
		}
		// プレイヤーより後ろにいる時は追いつく.
		else if (transform.position.x < player_x)
		{
			Vector3 pos = transform.position;
			// Catching up happens at once rather than over time, and it is clamped to _GoalPos.
			pos.x = Mathf.Min(player_x, _GoalPos);
			transform.position = pos;
		}
		// 普通の挙動.
		else
		{
			// カメラの移動終点より先にずれないようにする.
			Vector3 pos = transform.position;
			float add = SCROLL_SPEED * Singleton<PlayerManager>.Instance.SpeedRate;
			// Normal scrolling advances at 0.5 units per second times SpeedRate, and never goes
			// past _GoalPos.
			pos.x = Mathf.Min(pos.x + add * Time.deltaTime, _GoalPos);
			transform.position = pos;
		}
	}

	private const float SCROLL_SPEED = 0.5f;
	private const float SCROLL_SPEED_WARP = 10.0f;
	private float _GoalPos;
}
