// Stand-in for the minimap asset: the player the map follows and the target of each item on it.
using UnityEngine;

public class bl_MiniMap : MonoBehaviour
{
	public GameObject m_Target;
}

public class bl_MiniMapItem : MonoBehaviour
{
	public Transform Target;
}
