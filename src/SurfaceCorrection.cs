/*
 * Post-processes the attached camera's image through a material built from the assigned shader,
 * passing it the curvature setting every frame.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class SurfaceCorrection : MonoBehaviour
{
    [Range(-1, 1)]
    public float curvature = 0;
    public Shader shader;

    private Material m_material = null;
    private Material aeMaterial
    {
        get
        {
            // The material is created on first use, so the shader must be assigned before the
            // first rendered frame.
            if (m_material == null)
                m_material = new Material(shader);
            return m_material;
        }
    }

    void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        // The sign is flipped, so a curvature of 0.5 reaches the shader as -0.5.
        aeMaterial.SetFloat("_Curvature", -curvature);
        Graphics.Blit(source, destination, aeMaterial);
    }
}
