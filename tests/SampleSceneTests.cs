using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class SampleSceneTests
{
    [Fact]
    public void CrearSonidoPlaysTheClipUntilItsLengthHasPassed()
    {
        SoundManager.CrearSonido(new AudioClip { length = 0.5f }, new Vector3(1, 2));
        var sonido = GameObject.Find("Sonido");
        Assert.True(sonido.GetComponent<AudioSource>().isPlaying);
        Assert.Equal(2, sonido.transform.position.y);
        for (int i = 0; i < 27; i++)
            Motor.Cuadro(1f / 60);
        Assert.True(sonido != null);
        for (int i = 0; i < 6; i++)
            Motor.Cuadro(1f / 60);
        Assert.True(sonido == null);
    }
}
