using UnityEngine;

//=================================================================================
// GameObject拡張
//=================================================================================
public static class GameObjectExtension
{
	/// <summary>
	/// Finds a descendant by name, depth first, inactive ones too; null when none.
	/// </summary>
	public static GameObject FindObject(this GameObject obj, string name)
	{
		for(int i = 0; i < obj.transform.childCount; ++i)
		{
			GameObject child = obj.transform.GetChild(i).gameObject;
			if(child.name == name)
			{
				return child;
			}
			GameObject found = child.FindObject(name);
			if(found != null)
			{
				return found;
			}
		}
		return null;
	}
}
