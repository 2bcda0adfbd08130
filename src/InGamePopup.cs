/*
 * Floating world-space text shown by Show. It rises at speed, turns each frame to face the main
 * camera, fades out over its last fade_time seconds, then returns itself to the pool under
 * "Popup".
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class InGamePopup : MonoBehaviour
{
    public TextMesh text;
    public float TTL;
    public float speed;

    private Color color;
    private float special_ttl;

    public float fade_time = 1f;

    public void Show(Vector3 point, Color col, string val, float ttl = 0f)
    {
        this.gameObject.SetActive(true);

        transform.position = point;
        this.text.color = col;
        this.text.text = val;

        this.color = col;
        // A ttl of 0 means the TTL field's default is used.
        this.special_ttl = ttl == 0 ? this.TTL : ttl;

        StartCoroutine("cr_Flash");

        text.GetComponent<Renderer>().sortingOrder = 10;
    }

    IEnumerator cr_Flash()
    {
        float t = 0f;

        Color col = this.color;
        while (t < special_ttl)
        {
            yield return null;

            transform.LookAt(Camera.main.transform);
            transform.rotation = Quaternion.Euler(0, transform.eulerAngles.y + 180, 0);//it`s very crutchy

            t += Time.deltaTime;

            transform.Translate(0, speed * Time.deltaTime, 0);

            // With special_ttl 3 and fade_time 1, alpha stays 1 until t=2 and is 0.5 at t=2.5.
            col.a = t < (special_ttl - fade_time) ? 1f : (special_ttl - t) / fade_time;
            text.color = col;
        }

        MonoPull.Instance.Return( this.gameObject, "Popup" );
    }
}
