using UnityEngine;

/// <summary>
/// Makes a one-shot object named "Sonido" at the position and plays the clip. DestroySound then
/// removes it after the clip length, so the clip must not be null.
/// </summary>
public static class SoundManager
{
    //metodo estatico para crear un motor de audio
    public static void CrearSonido(AudioClip sound, Vector3 posicion)
    {
        //crear un objeto
        GameObject prefabSonido = new GameObject("Sonido");

        //añadir un componente audio source
        AudioSource aSource = prefabSonido.AddComponent<AudioSource>();

        //colocar el sonido en su posicion determinada
        prefabSonido.transform.position = posicion;

        //asignar un sonido
        aSource.clip = sound;

        //reproducir el sonido
        aSource.Play();

        //agregar el componente de destruccion
        prefabSonido.AddComponent<DestroySound>();


    }

}
