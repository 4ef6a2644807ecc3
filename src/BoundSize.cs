using UnityEngine;

public class BoundSize : MonoBehaviour
{
    [SerializeField] private Vector3 sizeBounds = Contains.Vector3Zero;
    public Vector3 GetSizeBounds()
    {
        // A zero x and y means not yet measured; the size from child renderers is then computed
        // once and cached.
        if(sizeBounds.x == 0 && sizeBounds.y == 0)
        {
            var renderers = GetComponentsInChildren<Renderer>();
            // The box starts at the first renderer, so only the renderers' own extent is measured.
            var bound = renderers.Length > 0 ? renderers[0].bounds : new Bounds(Contains.Vector3Zero, Contains.Vector3Zero);
            for (int i = 0; i < renderers.Length; i++)
            {
                bound.Encapsulate(renderers[i].bounds);
            }
            sizeBounds = bound.size;
        }

        return sizeBounds;
    }
}
