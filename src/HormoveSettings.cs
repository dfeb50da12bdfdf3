using UnityEngine;

/// <summary>
/// Serializable so the two values appear as nested fields in the Inspector of the component that
/// holds them.
/// </summary>
[System.Serializable]
public class HormoveSettings
{
		
		
		/// <summary>
		/// The abs accelerate.
		/// </summary>
		public float absAccelerate;
		
		/// <summary>
		/// The abs range.
		/// </summary>
		public float absRange;
}
