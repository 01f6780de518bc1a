using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DestroySound : MonoBehaviour
{
    AudioSource audioSource;
    // Start is called before the first frame update
    void Start()
    {
        audioSource = GetComponent<AudioSource>();
        // The object lives exactly as long as its clip. An AudioSource with a clip must exist when
        // Start runs.
        StartCoroutine(DestruirSonido(audioSource.clip.length));
    }

   

    IEnumerator DestruirSonido(float s)
    {
        //espera hasta destruir el objeto
        yield return new WaitForSeconds(s);
        Destroy(gameObject);
    }
}
