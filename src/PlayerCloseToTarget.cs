/*
 * Hides this object's mesh while a collider tagged Player is inside its trigger and shows the mesh
 * again when that collider leaves; the renderer is looked up once in Start.
 */
using UnityEngine;

public class PlayerCloseToTarget : MonoBehaviour
{
    MeshRenderer mesh;
    // Start is called before the first frame update
    void Start()
    {
        mesh = GetComponent<MeshRenderer>();
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            mesh.enabled = false;
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.tag == "Player")
        {
            mesh.enabled = true;
        }
    }
}
