using UnityEngine;

/// <summary>
/// This script sets the shader level of detail to match the current Quality Settings.
/// </summary>

[ExecuteInEditMode]
[AddComponentMenu("NGUI/Examples/Shader Quality")]
public class ShaderQuality : MonoBehaviour
{
	int mCurrent = 600;

	void Update ()
	{
		// Quality level 0 maps to LOD 100, level 2 to 300, and so on.
		int val = (QualitySettings.GetQualityLevel() + 1) * 100;

		if (mCurrent != val)
		{
			mCurrent = val;
			Shader.globalMaximumLOD = mCurrent;
		}
	}
}
