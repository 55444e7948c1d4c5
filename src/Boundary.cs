/// <summary>
/// Play field limits on the y = 0 plane, set in the inspector or by PlayerController.boundaryFromFrustrum.
/// </summary>
[System.Serializable]
public class Boundary {
	public float xMin, xMax, zMin, zMax;
}
