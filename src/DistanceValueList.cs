using UnityEngine;

/// <summary>
/// Values by run distance: distances[i] holds values[i]. getValue interpolates between the two
/// nearest entries and keeps the first or last value outside them.
/// </summary>
[System.Serializable]
public class DistanceValueList {
	public float[] distances = new float[0];
	public float[] values = new float[0];

	public void init() {
		System.Array.Sort(distances, values);
	}

	public int count() {
		return distances.Length;
	}

	public float getValue(float distance) {
		int n = count();
		if (n == 0) return 0;
		if (distance <= distances[0]) return values[0];
		for (int i = 1; i < n; i++) {
			if (distance < distances[i]) {
				return Mathf.Lerp(values[i - 1], values[i], (distance - distances[i - 1]) / (distances[i] - distances[i - 1]));
			}
		}
		return values[n - 1];
	}
}
