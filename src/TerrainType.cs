using UnityEngine;






/// <summary>
/// Marks a ground collider with its terrain. myType is the index into Player.sfxFootstep.
/// </summary>
public class TerrainType : MonoBehaviour
{
	public enum Types
	{
		Grass,
		Stone
	}

	public Types myType;
}
