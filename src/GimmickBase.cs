using UnityEngine;

public class GimmickBase : MonoBehaviour
{
	//=== Public Property =========
	/// <summary>
	/// Velocity of its own body, zero without one (Player's crush test).
	/// </summary>
	public Vector2 Velocity
	{
		get
		{
			Rigidbody2D rigid = GetComponent<Rigidbody2D>();
			return rigid != null ? rigid.velocity : Vector2.zero;
		}
	}

	//=============================
	//
	//=============================
	protected virtual void Start()
	{
	}

	protected virtual void Update()
	{
	}

	protected bool IsHitPlayer(Collider2D collision)
	{
		return collision.tag.Equals(Define.Tag.Player.ToString());
	}
}
