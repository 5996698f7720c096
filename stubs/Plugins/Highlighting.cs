// Stand-ins for the HighlightingSystem plug-in's HighlightingController (a script that gives its object a
// HighlightableObject on Awake) and HighlightableObject (holds the object's highlighting state).
using UnityEngine;

public class HighlightableObject : MonoBehaviour
{
    // Whether the object hides highlights behind it.
    public bool occluder;

    public void OccluderOn() { occluder = true; }
}

public class HighlightingController : MonoBehaviour
{
    protected HighlightableObject ho;

    protected void Awake()
    {
        ho = gameObject.AddComponent<HighlightableObject>();
    }
}
