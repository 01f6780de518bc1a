using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// los trabajos del juego, por la escena SampleScene del programa de inicio
public class SampleSceneTests
{
    public SampleSceneTests()
    {
        PlayerPrefs.path = Path.GetTempFileName();
        PlayerPrefs.SetInt("Record", 3);
        Juego.Iniciar("SampleScene");
    }

    static GameController Control => GameObject.Find("GameCanvas").GetComponent<GameController>();
    static Dino Dino => GameObject.Find("Player").GetComponent<Dino>();
    static float Altura => Dino.transform.position.y;
    static float Subida => Dino.GetComponent<Rigidbody2D>().velocity.y;
    static AudioSource Musica => Control.GetComponent<AudioSource>();
    static bool Activo(string nombre) => GameObject.Find(nombre) != null;
    static string Sonido => GameObject.Find("Sonido").GetComponent<AudioSource>().clip.name;
    static GameObject Prefab(int i) => GameObject.Find("Generator").GetComponent<Generator>().obstaculos[i];

    // pone un obstaculo delante de Dino y deja que lo alcance
    static void Lanzar(int prefab)
    {
        UnityEngine.Object.Instantiate(Prefab(prefab), new Vector3(-5, 0.5f), Quaternion.identity);
        Juego.Comando("wait 0.3");
    }

    static void Hasta(Func<bool> condicion)
    {
        for (int i = 0; i < 600 && !condicion(); i++)
            Motor.Cuadro(Juego.Paso);
    }

    // la altura mayor del salto en curso, hasta que Dino vuelve al suelo
    static float Cima()
    {
        float cima = Altura;
        Hasta(() => (cima = Math.Max(cima, Altura)) > 0 && Altura <= 0.5f);
        return cima;
    }

    [Fact]
    public void TitleScreenShowsIdlePanelMenuMusicAndRecord()
    {
        Assert.True(Activo("UIidle"));
        Assert.False(Activo("UIGameOver") || Activo("UIScore") || Activo("UIPause") || Activo("UIBotonPause") || Activo("panel"));
        Assert.Equal("menu", Musica.clip.name);
        Assert.True(Musica.isPlaying);
        Assert.Equal("Record: 3", Dino.record.text);
    }

    [Fact]
    public void ClickStartsRunAndObstaclesSpawnMoveAndLeave()
    {
        Juego.Comando("Mouse0");
        Assert.False(Activo("UIidle"));
        Assert.True(Activo("UIScore") && Activo("UIBotonPause"));
        Assert.Equal("juego", Musica.clip.name);
        Assert.True(Musica.isPlaying);
        Assert.True(Dino.GetComponent<Animator>().GetBool("Play"));
        var alto = UnityEngine.Object.Instantiate(Prefab(0), new Vector3(0, 4), Quaternion.identity);
        Juego.Comando("wait 2.1");
        var nuevos = GameObject.FindGameObjectsWithTag("Enemy").Concat(GameObject.FindGameObjectsWithTag("Objetivo")).Where(o => o != alto);
        Assert.InRange(Assert.Single(nuevos).transform.position.x, 9f, 9.5f);
        Juego.Comando("wait 0.5");
        Assert.True(alto == null);
        Prefab(2).name = "Ave";
        for (int i = 0; i < 150; i++)
            GameObject.Find("Generator").SendMessage("Generar");
        Assert.Contains(GameObject.FindGameObjectsWithTag("Enemy"), o => o.name == "Ave(Clone)");
    }

    [Fact]
    public void JumpRisesWhileSpaceIsHeldForJumpTimeAtMostAndLands()
    {
        Juego.Comando("Space 0.1");
        Assert.Equal("salto", Sonido);
        float corto = Cima();
        Juego.Comando("Space 0.3");
        float medio = Cima();
        Juego.Comando("Space 0.5");
        float largo = Cima();
        Assert.True(corto < medio - 0.5f);
        Assert.Equal(medio, largo, 0.001f);
        Assert.Equal(0.5f, Altura);
    }

    [Fact]
    public void SecondSpaceInTheAirDoesNotJump()
    {
        Juego.Comando("Space");
        Juego.Comando("Space");
        Assert.True(Subida < 8.5f);
        Hasta(() => Subida < 0);
        Juego.Comando("Space");
        Assert.True(Subida < 0);
    }

    [Fact]
    public void PressKeptInBufferJumpsOnLandingAndAnOlderOneDoesNot()
    {
        Juego.Comando("Space 0.3");
        Hasta(() => Subida < 0 && Altura < 1.2f);
        Juego.Comando("Space 0.3");
        Assert.True(Altura > 1.5f);
        Cima();
        Juego.Comando("Space 0.3");
        Hasta(() => Subida < 0 && Altura < 3.5f);
        Juego.Comando("Space 0.5");
        Assert.Equal(0.5f, Altura);
    }

    [Fact]
    public void ObjetivoScoresAndTheRecordFollowsOnlyFromTheRecordOn()
    {
        Juego.Comando("Mouse0");
        Lanzar(1);
        Assert.Equal("Score: 1", Dino.puntaje.text);
        Assert.Equal("punto", Sonido);
        Assert.Empty(GameObject.FindGameObjectsWithTag("Objetivo"));
        Assert.Equal("Record: 3", Dino.record.text);
        Lanzar(1);
        Lanzar(1);
        Lanzar(1);
        Assert.Equal("Record: 4", Dino.record.text);
        Assert.Equal(4, PlayerPrefs.GetInt("Record"));
    }

    [Fact]
    public void EnemyEndsTheRunAndSpaceReloadsTheTitleWithTheRecordKept()
    {
        Juego.Comando("Mouse0");
        Lanzar(0);
        Assert.True(Dino.GetComponent<Animator>().GetBool("Lose"));
        Assert.Equal("muerte", Sonido);
        Assert.Equal(GameState.ended, Control.gamestate);
        Assert.False(Musica.isPlaying);
        Assert.Empty(GameObject.FindGameObjectsWithTag("Enemy"));
        Assert.True(Activo("UIGameOver"));
        Assert.False(Activo("UIBotonPause"));
        Juego.Comando("Space");
        Assert.Equal(GameState.idle, Control.gamestate);
        Assert.True(Activo("UIidle"));
        Assert.Equal("Record: 3", Dino.record.text);
    }

    [Fact]
    public void TimeScaleRisesEveryScaletimeAndLosingPutsItBack()
    {
        var cactus = Prefab(0);
        GameObject.Find("Generator").SetActive(false);
        Juego.Comando("Mouse0");
        Juego.Comando("wait 6.1");
        Assert.Equal(1.25f, Time.timeScale);
        UnityEngine.Object.Instantiate(cactus, new Vector3(-5, 0.5f), Quaternion.identity);
        Juego.Comando("wait 0.3");
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void ParallaxScrollsBackBushAndGroundAtOneTwoAndFourTimes()
    {
        Juego.Comando("Mouse0");
        Juego.Comando("wait 1");
        Assert.Equal(0.02f, Control.fondo.uvRect.x, 0.001f);
        Assert.Equal(0.04f, Control.bush.uvRect.x, 0.002f);
        Assert.Equal(0.08f, Control.suelo.uvRect.x, 0.004f);
    }

    [Fact]
    public void PauseResumeMenuAndQuitButtons()
    {
        bool salio = false;
        Application.quitting += () => salio = true;
        Juego.Comando("Mouse0");
        Juego.Comando("pause");
        Assert.Equal(0f, Time.timeScale);
        Assert.False(Musica.isPlaying);
        Assert.True(Activo("UIPause"));
        float t = Time.time;
        Juego.Comando("wait 1");
        Assert.Equal(t, Time.time);
        Juego.Comando("resume");
        Assert.Equal(1f, Time.timeScale);
        Assert.True(Musica.isPlaying);
        Assert.False(Activo("UIPause"));
        Juego.Comando("pause");
        Juego.Comando("menu");
        Assert.Equal(1f, Time.timeScale);
        Assert.True(Activo("UIidle"));
        Juego.Comando("Mouse0");
        Juego.Comando("pause");
        Juego.Comando("quit");
        Assert.True(salio);
    }

    [Fact]
    public void F1AndTheResetButtonZeroTheRecordWithoutStartingARun()
    {
        Juego.Comando("reset");
        Assert.Equal("Record: 0", Dino.record.text);
        Assert.Equal(GameState.idle, Control.gamestate);
        PlayerPrefs.SetInt("Record", 3);
        Juego.Comando("F1");
        Assert.Equal(0, PlayerPrefs.GetInt("Record"));
    }

    [Fact]
    public void CrearSonidoPlaysTheClipUntilItsLengthHasPassed()
    {
        SoundManager.CrearSonido(new AudioClip { length = 0.5f }, new Vector3(1, 2));
        var sonido = GameObject.Find("Sonido");
        Assert.True(sonido.GetComponent<AudioSource>().isPlaying);
        Assert.Equal(2, sonido.transform.position.y);
        Juego.Comando("wait 0.45");
        Assert.True(sonido != null);
        Juego.Comando("wait 0.1");
        Assert.True(sonido == null);
    }

    [Fact]
    public void TheRecordLastsInThePlayerPrefsFile()
    {
        File.Delete(PlayerPrefs.path);
        Juego.Iniciar("SampleScene");
        Assert.Equal("Record: 0", Dino.record.text);
        Juego.Comando("Mouse0");
        Lanzar(1);
        Juego.Iniciar("SampleScene");
        Assert.Equal("Record: 1", Dino.record.text);
    }
}
