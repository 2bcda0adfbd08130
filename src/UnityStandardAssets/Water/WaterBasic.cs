/*
 * Animates a water material every frame, in edit mode too. It writes _WaveOffset as WaveSpeed
 * times time/20 times _WaveScale, with each component wrapped into 0..1.
 */
using UnityEngine;

namespace UnityStandardAssets.Water
{
    [ExecuteInEditMode]
    public class WaterBasic : MonoBehaviour
    {
        void Update()
        {
            Renderer renderer = GetComponent<Renderer>();
            if (!renderer)
            {
                return;
            }

            // Writes to sharedMaterial, so every renderer using this material gets the offset.
            Material mat = renderer.sharedMaterial;
            if (!mat)
            {
                return;
            }

            Vector4 waveSpeed = mat.GetVector("WaveSpeed");
            float waveScale = mat.GetFloat("_WaveScale");

            // At 40 seconds t is 2, so a WaveSpeed x of 0.5 with scale 0.1 gives an offset of 0.1.
            float t = (Time.time/20.0f);

            Vector4 offset4 = waveSpeed * (t * waveScale);
            Vector4 offsetClamped = new Vector4(Mathf.Repeat(offset4.x, 1.0f), Mathf.Repeat(offset4.y, 1.0f),
                                                Mathf.Repeat(offset4.z, 1.0f), Mathf.Repeat(offset4.w, 1.0f));
            mat.SetVector("_WaveOffset", offsetClamped);
        }

    }
}
