/*
 * Pulls its parent's Rigidbody2D toward the player while the player stays inside its trigger with
 * a clear line. Enter latches onto the player, Stay adds force and turns off gravity, and Exit of
 * that same player releases the pull and sets gravity back to 1.
 */
using UnityEngine;

public class Suction : MonoBehaviour
{
	//=== Constants ===============
	const float Power = 20.0f;

	//=== Private Property ===============
	Rigidbody2D _Rigid;
	Transform _Player;
	bool _IsAction;

	//=============================
	//
	//=============================
	void Start()
	{
		_Rigid = transform.parent.GetComponent<Rigidbody2D>();
	}

	void Update()
	{
	}

	public void OnTriggerEnter2D(Collider2D collision)
	{
		if(_IsAction)
		{
			return;
		}
		if(collision.tag.Equals(Define.Tag.Player.ToString()))
		{
			_IsAction = true;
			_Player = collision.transform;
		}
	}
	
	public void OnTriggerStay2D(Collider2D collision)
	{
		// 牙の位置から直接吸ってくる
		if(_IsAction && Singleton<GameManager>.Instance.GameStatus == GameManager.Status.Game && collision.tag.Equals(Define.Tag.Player.ToString()))
		{
			// Only layers 8 and 9 are tested; any hit on them between the two points blocks the
			// pull for that callback.
			int mask = (1 << 8) | (1 << 9);
			if(Physics2D.Linecast(transform.position, collision.transform.position, mask) == false)
			{
				Vector3 vec = _Player.position - transform.position;
				vec.Normalize();

				// The direction is normalized, so the force is always 20 per callback whatever the
				// distance.
				_Rigid.AddForce(vec * Power);
				_Rigid.gravityScale = 0;
			}
		}
	}

	public void OnTriggerExit2D(Collider2D collision)
	{
		// Only the player being pulled ends the suction.
		if(_IsAction && collision.transform == _Player)
		{
			_IsAction = false;
			_Rigid.gravityScale = 1;
		}
	}
}
