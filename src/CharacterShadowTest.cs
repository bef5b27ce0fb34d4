/*
 * Casts a character shadow by rendering to a texture and projecting it. OnEnable builds one hidden
 * object with two parts: an orthographic camera that draws only caster-layer renderers with a flat
 * replacement shader onto a white render texture, and a Projector that multiplies that texture
 * onto receiver layers. Each LateUpdate centres both on the combined bounds of the cached renderer
 * list and turns them to lightTrans. OnDisable destroys the object and texture, and OnDestroy
 * frees the lazily built materials; the renderer list changes only when GetAllRender runs.
 */
using System.Collections.Generic;
using UnityEngine;

public class CharacterShadowTest : MonoBehaviour
{
    /// <summary>
    /// Read only in OnEnable, where it adds a ShadowBlur to the shadow camera; a later change takes
    /// effect on the next enable.
    /// </summary>
    public bool isUsedBlur;

    /// <summary>
    /// Built on first use by the properties below and kept across disable and enable until
    /// OnDestroy.
    /// </summary>
    [System.NonSerialized]
    public Material m_ShadowMaterial;
    [System.NonSerialized]
    public Material m_ProjectorMaterial;
    [System.NonSerialized]
    public Material m_ProjectorNoFallOffMaterial;

    /// <summary>
    /// Paints every caster pixel, both faces and without depth writes, in the global
    /// _ShadowLightness color, so silhouettes come out that gray on the camera's white clear.
    /// </summary>
    static string shadowMatString = "Shader \"Hidden/ShadowMat\" {\r\n" +
            "\t\t\tProperties {\r\n" +
            "\t\t\t\t_ShadowLightness (\"_ShadowLightness\", Color) = (0,0,0,0)\r\n" +
            "\t\t\t}\r\n" +
            "\t\t\tSubShader {\r\n" +
            "\t\t\t\tPass {\r\n" +
            "\t\t\t\t\tCull Off ZWrite Off\r\n" +
            "\t\t\t\t\tColor [_ShadowLightness]\r\n" +
            "\t\t\r\n" +
            "\t\t\t\t}\r\n" +
            "\t\t\t}\r\n" +
            "\t\t\tFallback off\r\n" +
            "\t\t}";
    /// <summary>
    /// Multiplies the receivers' existing color (Blend DstColor Zero) by the shadow texture
    /// projected through _Projector, then lerps toward constant white by the falloff texture
    /// through _ProjectorClip. Offset -1, -1 draws it just in front of the receiving surface.
    /// </summary>
    static string projectorMatString = "\tShader \"Hidden/ShadowProjectorMultiply\" { \r\n" +
            "\tProperties {\r\n" +
            "\t\t_ShadowTex (\"Cookie\", 2D) = \"white\" { TexGen ObjectLinear }\r\n" +
            "\t\t_FalloffTex (\"FallOff\", 2D) = \"white\" { TexGen ObjectLinear\t}\r\n" +
            "\t}\r\n" +
            "\tSubshader {\r\n" +
            "\t\tPass {\r\n" +
            "\t\t\tZWrite off\r\n" +
            "\t\t\tOffset -1, -1\r\n" +
            "\t\t\tFog { Color (1, 1, 1) }\r\n" +
            "\t\t\tColorMask RGB\r\n" +
            "\t\t\tBlend DstColor Zero\r\n" +
            "\t\t\tSetTexture [_ShadowTex] {\r\n" +
            "\t\t\t\tcombine texture, ONE - texture\r\n" +
            "\t\t\t\tMatrix [_Projector]\r\n" +
            "\t\t\t}\r\n" +
            "\t\t\tSetTexture [_FalloffTex] {\r\n" +
            "\t\t\t\tconstantColor (1,1,1,0)\r\n" +
            "\t\t\t\tcombine previous lerp (texture) constant\r\n" +
            "\t\t\t\tMatrix [_ProjectorClip]\r\n" +
            "\t\t\t}\r\n" +
            "\t\t}\r\n" +
            "\t}\r\n" +
            "}";
     /// <summary>
     /// The same pass without the falloff stage, so the shadow keeps one strength over the
     /// projector's whole range; chosen when falloffTex is null.
     /// </summary>
     static string projectorMatNoFallOffString = "\tShader \"Hidden/ShadowProjectorMultiply\" { \r\n" +
            "\tProperties {\r\n" +
            "\t\t_ShadowTex (\"Cookie\", 2D) = \"white\" { TexGen ObjectLinear }\r\n" +
            "\t\t_FalloffTex (\"FallOff\", 2D) = \"white\" { TexGen ObjectLinear\t}\r\n" +
            "\t}\r\n" +
            "\tSubshader {\r\n" +
            "\t\tPass {\r\n" +
            "\t\t\tZWrite off\r\n" +
            "\t\t\tOffset -1, -1\r\n" +
            "\t\t\tFog { Color (1, 1, 1) }\r\n" +
            "\t\t\tColorMask RGB\r\n" +
            "\t\t\tBlend DstColor Zero\r\n" +
            "\t\t\tSetTexture [_ShadowTex] {\r\n" +
            "\t\t\t\tcombine texture, ONE - texture\r\n" +
            "\t\t\t\tMatrix [_Projector]\r\n" +
            "\t\t\t}\r\n" +
            "\t\t}\r\n" +
            "\t}\r\n" +
            "}";

    /// <summary>
    /// Silhouette gray after clamping to 0–1; because the projector multiplies, 0 gives black
    /// shadows and 1 leaves receivers unchanged.
    /// </summary>
    public float lightNess = 0.7f;
    public float castingDistance = 10.0f;
    [System.NonSerialized]
    public int textureSize = 512;
    /// <summary>
    /// A caster mask of 0 makes OnEnable switch the component off; the receiver default of -1 takes
    /// every layer, less the caster layers removed in OnEnable.
    /// </summary>
    public LayerMask shadowCasterLayer = 0;
    public LayerMask shadowReceiverLayer = -1;

    public Transform lightTrans;
    public Texture falloffTex;
    List<Renderer> mRenderList;
    /// <summary>
    /// Last value pushed to the global _ShadowLightness, so the global is set only when lightNess
    /// changes.
    /// </summary>
    float mLightNess;
    RenderTexture mShadowmap;
    [System.NonSerialized]
    public Camera mShadowCamera;
    [System.NonSerialized]
    public Projector mShowProjector;
    [System.NonSerialized]
    public Transform mShowProjectorTrans;
    [System.NonSerialized]
    public Transform parentTransform;
    [System.NonSerialized]
    public Shader mShowShader;

    /// <summary>
    /// Compiles the shader from source on first access; DontSave keeps material and shader out of
    /// saved scenes, so only OnDestroy frees them.
    /// </summary>
    Material shadowMaterial
    {
        get
        {
            if (m_ShadowMaterial == null)
            {
                m_ShadowMaterial = new Material(shadowMatString);
                m_ShadowMaterial.shader.hideFlags = HideFlags.DontSave;
                m_ShadowMaterial.hideFlags = HideFlags.DontSave;
            }
            return m_ShadowMaterial;
        }
    }

    Material projectorMaterial
    {
        get
        {
            if (m_ProjectorMaterial == null)
            {
                m_ProjectorMaterial = new Material(projectorMatString);
                m_ProjectorMaterial.shader.hideFlags = HideFlags.DontSave;
                m_ProjectorMaterial.hideFlags = HideFlags.DontSave;
            }
            return m_ProjectorMaterial;
        }
    }
    Material projectorNoFallOffMaterial
    {
        get
        {
            if (m_ProjectorNoFallOffMaterial == null)
            {
                m_ProjectorNoFallOffMaterial = new Material(projectorMatNoFallOffString);
                m_ProjectorNoFallOffMaterial.shader.hideFlags = HideFlags.DontSave;
                m_ProjectorNoFallOffMaterial.hideFlags = HideFlags.DontSave;
            }
            return m_ProjectorNoFallOffMaterial;
        }
    }

    /// <summary>
    /// 显示特效
    /// </summary>
    public void Show()
    {
        // Enabling a disabled component runs OnEnable, which already gathers renderers; the call
        // below is what refreshes the list when the component was already on.
        if (QualityManager.isShowShadowAndOutline())
        {

            base.enabled = true;
            GetAllRender();
        }
        else
        {
            base.enabled = false;
        }
    }

    void Awake()
    {
        mRenderList = new List<Renderer>();
        parentTransform = transform;

        // Awake runs before the first OnEnable, so this size is the one the render texture gets:
        // 1024 for ShopRoot at any quality, 2048 at High, 1024 otherwise.
        if (name == "ShopRoot")
        {
            textureSize = 1024;
        }
        else if (QualityManager.CurrentQuality == Quality.High)
        {
            textureSize = 2048;
        }
        else
        {
            textureSize = 1024;
        }
    }

    void OnEnable()
    {
        // Without a light or a caster layer nothing is created and the component turns itself off.
        if (lightTrans == null || shadowCasterLayer == 0)
        {
            Debug.Log("No shadow caster layer assigned! Disabling CharacterShadow script");
            base.enabled = false;
            return;
        }
        // Keeps casters from receiving their own shadow; e.g. casters on layer 8 (mask 256) with
        // receiver -1 leave every layer but 8.
        shadowReceiverLayer = shadowReceiverLayer & ~shadowCasterLayer;

        // No depth buffer is requested, since the replacement shader writes no depth.
        mShadowmap = new RenderTexture(textureSize, textureSize, 0);
        if (SystemInfo.SupportsRenderTextureFormat(RenderTextureFormat.ARGB32))
            mShadowmap.format = RenderTextureFormat.ARGB32;
        mShadowmap.hideFlags = HideFlags.DontSave;
        mShadowmap.name = " _Shadowmap";
        mShadowmap.useMipMap = false;
        // Camera and projector share this object, so the single position and rotation set in
        // LateUpdate aim both; this downward rotation lasts only until lightTrans is copied.
        GameObject showProjectorGO = new GameObject("_ShadowProjector");
        showProjectorGO.hideFlags = HideFlags.DontSave;
        mShowProjectorTrans = showProjectorGO.transform;
        mShowProjectorTrans.localRotation = Quaternion.AngleAxis(90, Vector3.right);
        mShowShader = shadowMaterial.shader;
        mShadowCamera = showProjectorGO.AddComponent<Camera>();
        // Texels with no caster stay white and multiply receivers by 1.
        mShadowCamera.clearFlags = CameraClearFlags.SolidColor;
        mShadowCamera.backgroundColor = Color.white;
        mShadowCamera.cullingMask = shadowCasterLayer;
        mShadowCamera.orthographic = true;
        mShadowCamera.aspect = 1.0f;
        mShadowCamera.renderingPath = RenderingPath.VertexLit;
        mShadowCamera.targetTexture = mShadowmap;
        if (isUsedBlur)
        {
            mShadowCamera.gameObject.AddComponent<ShadowBlur>();
        }

        // A null tag makes every caster render with the shadow shader.
        mShadowCamera.SetReplacementShader(mShowShader, null);

        Material projectMaterial = falloffTex == null ? projectorNoFallOffMaterial : projectorMaterial;
        projectMaterial.shader.hideFlags = HideFlags.DontSave;
        projectMaterial.hideFlags = HideFlags.DontSave;
        projectMaterial.SetTexture("_ShadowTex", mShadowmap);
        if (falloffTex != null)
            projectMaterial.SetTexture("_FalloffTex", falloffTex);

        mShowProjector = showProjectorGO.AddComponent<Projector>();
        mShowProjector.orthographic = true;
        // Inverting the receiver mask means receivers set to all but layer 8 make the projector
        // skip only layer 8.
        mShowProjector.ignoreLayers = ~(int)shadowReceiverLayer;
        mShowProjector.material = projectMaterial;

        GetAllRender();
    }

    // Has to be last thing to update before render loop
    void LateUpdate()
    {
        Vector3 center;
        Vector3 extents;
        // Skipped when no live renderer is cached, leaving the last placement in place.
        if (GetAllRendereBounds(out center,out extents))
        {
            // Uses the largest padded half-size, e.g. renderers spanning 2 × 4 × 1 give 51.2, 52.4
            // and 50.6, so dis is 52.4.
            float dis = extents.x;
            if (extents.y > dis)
                dis = extents.y;
            if (extents.z > dis)
                dis = extents.z;

            if (name == "ShopRoot")
            {
                dis = 50;
            }
            mShowProjectorTrans.position = center;
            if (lightTrans != null)
            {
                mShowProjectorTrans.rotation = lightTrans.rotation;
            }

            // The camera depth runs from -dis to dis around the centre and covers the padded
            // bounds; with dis 52.4 and castingDistance 10 the projector spans -10.48 to -0.48.
            mShadowCamera.orthographicSize = dis;
            mShadowCamera.nearClipPlane = -dis;
            mShadowCamera.farClipPlane = dis;
            mShowProjector.orthoGraphicSize = dis;
            mShowProjector.nearClipPlane = -dis * 0.2f;
            mShowProjector.farClipPlane = mShowProjector.nearClipPlane + castingDistance;

            lightNess = Mathf.Clamp01(lightNess);
            if (lightNess != mLightNess)
            {
                mLightNess = lightNess;
                Shader.SetGlobalColor("_ShadowLightness", new Color(mLightNess, mLightNess, mLightNess, 0));
            }
        }
    }

    void OnDisable()
    {
        if (mRenderList != null)
        {
            mRenderList.Clear();
        }
        if (mShowProjectorTrans != null)
        {
            mShowProjectorTrans.parent = null;
            // Destroys the shared camera and projector object at once; the materials are kept for
            // a later OnEnable.
            DestroyImmediate(mShowProjectorTrans.gameObject);
        }
        mShowProjectorTrans = null;
        mShadowCamera = null;
        mShowProjector = null;

        if (mShadowmap != null)
        {
            DestroyImmediate(mShadowmap);
        }
        mShadowmap = null;
    }

    /// <summary>
    /// The DontSave materials and the shaders compiled for them go with the component.
    /// </summary>
    void OnDestroy()
    {
        // Each shader was compiled from its string along with its material, so both go; materials
        // never built are null and skipped.
        foreach (Material mat in new Material[] { m_ShadowMaterial, m_ProjectorMaterial, m_ProjectorNoFallOffMaterial })
        {
            if (mat != null)
            {
                DestroyImmediate(mat.shader);
                DestroyImmediate(mat);
            }
        }
    }

    /// <summary>
    /// Gathers renderers on parentTransform and its active children whose layer bit is set in
    /// shadowCasterLayer, e.g. layer 8 needs bit 256. Run it again after casters are added or
    /// removed.
    /// </summary>
    public void GetAllRender()
    {
        mRenderList.Clear();
        Transform list = parentTransform;
        Renderer[] renderers = list.GetComponentsInChildren<Renderer>();
        for (int i = 0; i < renderers.Length; i++)
        {
            Renderer item = renderers[i];
            if (item != null && ((1 << item.gameObject.layer) & shadowCasterLayer.value) != 0)
            {
                mRenderList.Add(item);
            }
        }

    }
    /// <summary>
    /// Unions the world boxes of the live cached renderers axis by axis, skipping destroyed ones.
    /// Each half-size is 0.6 of the full span plus 50, i.e. 20% over the true half-size plus a
    /// fixed margin. With nothing live, false is returned.
    /// </summary>
    bool GetAllRendereBounds(out Vector3 center,out Vector3 extents)
    {
        int count = mRenderList.Count;
        bool find = false;
        Vector3 min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
        Vector3 max = new Vector3(float.MinValue, float.MinValue, float.MinValue);
        float tempMin, tempMax;
        for (int i = 0; i < count; i++) 
        {
            Renderer item = mRenderList[i];
            if (item != null)
            {
                Bounds bounds = item.bounds;
                var tempCenter = bounds.center;
                var tempExtents = bounds.extents;

                tempMin = tempCenter.x - tempExtents.x;
                if (tempMin < min.x)
                {
                    min.x = tempMin;
                }
                tempMax = tempCenter.x + tempExtents.x;
                if (tempMax > max.x)
                {
                    max.x = tempMax;
                }

                tempMin = tempCenter.y - tempExtents.y;
                if (tempMin < min.y)
                {
                    min.y = tempMin;
                }
                tempMax = tempCenter.y + tempExtents.y;
                if (tempMax > max.y)
                {
                    max.y = tempMax;
                }

                tempMax = tempCenter.z + tempExtents.z;
                if (tempMax > max.z)
                {
                    max.z = tempMax;
                }
                tempMin = tempCenter.z - tempExtents.z;
                if (tempMin < min.z)
                {
                    min.z = tempMin;
                }
                find = true;
            }
        }
        center.x = (0.5f * (max.x + min.x));
        center.y = (0.5f * (max.y + min.y));
        center.z = (0.5f * (max.z + min.z));
        extents.x = (0.6f * (max.x - min.x)) + 50;
        extents.y = (0.6f * (max.y - min.y)) + 50;
        extents.z = (0.6f * (max.z - min.z)) + 50;

        return find;
    }
}
