using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ボタン用の押した時の色に.
/// </summary>
public class ButtonCustom : MonoBehaviour
{
	/// <summary>
	/// 開始.
	/// </summary>
	private void Start()
	{
		Button btn = GetComponent<Button>();
		if (btn != null)
		{
			ColorBlock block = btn.colors;
			block.pressedColor = new Color(0.2118f, 0.2118f, 0.2118f);
			// ColorBlock is a struct, so the edited copy must be assigned back.
			btn.colors = block;
		}
		// The component is one-shot and removes itself after its first Start.
		Destroy(this);
	}

	/// <summary>
	/// 更新.
	/// </summary>
	private void Update()
	{
	}
}
