using UnityEngine;

public class FogSettings : MonoBehaviour
{
		
		
		/// <summary>
		/// The fog.
		/// </summary>
		public bool fog;
		
		/// <summary>
		/// The color of the fog.
		/// </summary>
		public Color fogColor;
		
		/// <summary>
		/// The fog density.
		/// </summary>
		public float fogDensity;
		
		/// <summary>
		/// Start this instance.
		/// </summary>
		protected void Start ()
		{
				
				// The serialized values overwrite the scene's fog when this starts.
				RenderSettings.fog = fog;
				
				RenderSettings.fogColor = fogColor;
				
				RenderSettings.fogDensity = fogDensity;
		}
		
		
		/// <summary>
		/// Saves the fog settings.
		/// </summary>
		[ContextMenu("保存雾设定")]
		public void saveFogSettings ()
		{
				// Run from the context menu to capture the current fog into these fields, so Start
				// reapplies it.
				fog = RenderSettings.fog;
				
				fogColor = RenderSettings.fogColor;
				
				fogDensity = RenderSettings.fogDensity;
				
		}
}
