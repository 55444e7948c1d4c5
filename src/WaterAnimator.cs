using UnityEngine;

public class WaterAnimator : MonoBehaviour {

	Mesh mesh;
	Vector3[] verts0;
	Vector3[] verts;

	bool flip = false;

	float pos;
	float step;

	float speed = 0.02f;
	float height = 1.7f; // PERLIN does not work to produce pseudo-random values so we use SIN, making the water look like it's moving to one side.
	float shoreHeight = 0.1f;
	float shift = 0.04f;
	
	int rowSize = 11;
	int periodic = 8; // how many verts in each loop/period? (assuming all periods are same length)

	void Awake()
	{
		step = 2 * Mathf.PI / periodic;
		mesh = GetComponent<MeshFilter>().mesh;
		// Rest heights are kept apart so wave offsets never build up on the mesh.
		verts0 = mesh.vertices;
		verts = mesh.vertices;
	}

	void FixedUpdate()
	{
		int v = 0;
		bool finish = false;
		float shiftCount = 0;
		while (!finish)
		{
			for (int j = v; j < v + rowSize; j++)
			{
				// Each row starts shift*π further back, so the crests run diagonally. step spreads
				// one sine period over eight columns.
				float rad = (-shiftCount) * Mathf.PI + pos + step * ((j - v) % (periodic));
				//foam
				float distanceToCenterFactor = (j - v);
				float rowSizeReal = rowSize;
				float distanceToCenterFactorNormalized = distanceToCenterFactor/rowSizeReal;
				// Amplitude rises from the shore column to 0.1 + (10/11)*1.6 ≈ 1.55 at column 10,
				// never the full height.
				float heightValue = Mathf.Lerp(shoreHeight, height, distanceToCenterFactorNormalized);

				verts[j].y = verts0[j].y + Mathf.Sin(rad) * heightValue;
			}
			
			shiftCount = shiftCount + shift;
			// Vertices are read in rows of 11, and the first row is always written.
			if(v+rowSize<verts.Length) {
				v = v + rowSize;
			}
			else {
				finish = true;
			}
		}
		movePos();


		mesh.vertices = verts;
		mesh.RecalculateNormals();
		mesh.RecalculateBounds();
	}

	void movePos()
	{
		pos = pos + speed;
		// Keeps the phase within 0 to 2π.
		while (pos > 2 * Mathf.PI) { pos = pos - 2 * Mathf.PI; }
	}

	public float getPos() {
		// 10*0.04*π ≈ 1.257 is already below π, so the loop leaves it alone. The returned phase
		// may pass 2π until movePos wraps it.
		float wavell = 10f*shift*Mathf.PI;
		while(wavell > Mathf.PI) {
			wavell = wavell - Mathf.PI;
		}
		return pos+wavell;
	}

	public void setPos(float p) {
		pos = p;
	}
}
