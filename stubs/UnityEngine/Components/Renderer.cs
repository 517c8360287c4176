// Stand-in for Unity's UnityEngine.Renderer and its mesh/sprite kinds (engine not available here).
namespace UnityEngine
{
    public class Renderer : Component
    {
        private Material[] _materials = new Material[0];

        public bool enabled { get; set; } = true;

        // As in Unity a renderer always has a material: a blank one until one is set.
        public Material material
        {
            get
            {
                if (_materials.Length == 0) _materials = new[] { new Material() };
                return _materials[0];
            }
            set => _materials = new[] { value };
        }

        public Material[] materials
        {
            get => (Material[])_materials.Clone();
            set => _materials = value != null ? (Material[])value.Clone() : new Material[0];
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SkinnedMeshRenderer : Renderer
    {
        public Mesh sharedMesh { get; set; }
    }

    public class SpriteRenderer : Renderer
    {
    }
}
