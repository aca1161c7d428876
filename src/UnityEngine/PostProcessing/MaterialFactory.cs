/*
 * Caches one Material per shader name. Get builds it from Shader.Find on the first request and
 * returns the same instance afterwards. Dispose destroys every cached material through
 * GraphicsUtils.Destroy and empties the cache, so later Get calls rebuild them.
 */
using System;
using System.Collections.Generic;

namespace UnityEngine.PostProcessing
{
    // Simple material cache and destructor; don't use it for anything else as
    // materials are not guaranteed to stay around forever (and they shouldn't
    // anyway)
    public sealed class MaterialFactory : IDisposable
    {
        Dictionary<string, Material> m_Materials;

        public MaterialFactory()
        {
            m_Materials = new Dictionary<string, Material>();
        }

        public Material Get(string shaderName)
        {
            Material material;

            if (!m_Materials.TryGetValue(shaderName, out material))
            {
                var shader = Shader.Find(shaderName);

                // Nothing is cached on failure, so a later call tries the lookup again.
                if (shader == null)
                    throw new ArgumentException(string.Format("Shader not found ({0})", shaderName));

                material = new Material(shader)
                {
                    name = string.Format("PostFX - {0}", shaderName.Substring(shaderName.LastIndexOf("/") + 1)),
                    hideFlags = HideFlags.DontSave
                };

                m_Materials.Add(shaderName, material);
            }

            return material;
        }

        public void Dispose()
        {
            foreach (var mat in m_Materials.Values)
                GraphicsUtils.Destroy(mat);

            m_Materials.Clear();
        }
    }
}
