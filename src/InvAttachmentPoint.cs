using UnityEngine;

/// <summary>
/// Attachment point should be attached to game objects that act as attachment points.
/// Other game objects, such as armor or weapons, can then find them and copy their own contents onto them.
/// You can think of it as a hierarchy-based approach to describing inherited properties.
/// </summary>

[AddComponentMenu("NGUI/Examples/Item Attachment Point")]
public class InvAttachmentPoint : MonoBehaviour
{
	public InvBaseItem.Slot slot;

	GameObject mPrefab;
	GameObject mChild;

	/// <summary>
	/// Destroy any previously referenced child object.
	/// </summary>

	public GameObject Attach (GameObject prefab)
	{
		if (mPrefab != prefab)
		{
			mPrefab = prefab;

			if (mChild != null)
			{
				Destroy(mChild);
			}

			if (mPrefab != null)
			{
				Transform t = transform;
				mChild = Instantiate(mPrefab, t.position, t.rotation);
#if UNITY_EDITOR
				mChild.name = mPrefab.name;
#endif
				Transform c = mChild.transform;
				c.parent = t;
				c.localPosition = Vector3.zero;
				c.localRotation = Quaternion.identity;
				c.localScale = Vector3.one;
			}
		}
		return mChild;
	}
}
