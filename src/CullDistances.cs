using UnityEngine;

// Класс, задающий дистанцию перекрытия материалов на углу
// Строка в инспекторе:  Layer Cull Distances

public class CullDistances : MonoBehaviour
{
    public float[] distances;

    void Start()
    {
        var cam = GetComponent<Camera>();
        // Unity expects one entry per layer (32); 0 keeps the far clip plane.
        cam.layerCullDistances = distances;
    }
}
