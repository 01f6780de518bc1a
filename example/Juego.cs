// Programa de inicio: hace la parte del reproductor de Unity. Monta las escenas en codigo (arte y sonido
// son marcadores en blanco), corre cuadros de paso fijo y toma teclas y clics escritos en la entrada estandar.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public static class Juego
{
    public const float Paso = 1f / 60;
    const int CapaSuelo = 8;
    static Dictionary<string, Button> botones = new Dictionary<string, Button>();
    static bool fin;

    public static void Main(string[] args)
    {
        Application.quitting += () => fin = true;
        Iniciar(args.Length > 0 ? args[0] : "SampleScene");
        Console.WriteLine(Estado());
        for (string linea; !fin && (linea = Console.ReadLine()) != null;)
        {
            Comando(linea);
            Console.WriteLine(Estado());
        }
    }

    public static void Iniciar(string escena)
    {
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Motor.escenas["SampleScene"] = SampleScene;
        Motor.escenas["Character"] = Character;
        Time.timeScale = 1;
        Motor.teclas.Clear();
        SceneManager.LoadScene(escena);
        Correr(Paso);
    }

    // cuadros durante s segundos de tiempo real
    public static void Correr(float s)
    {
        for (float t = Paso / 2; t < s; t += Paso)
            Motor.Cuadro(Paso);
    }

    // "Space 0.3", "wait 2", o el nombre de un boton
    public static void Comando(string linea)
    {
        var p = linea.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        float s = p.Length > 1 ? float.Parse(p[1]) : Paso;
        if (p.Length == 0)
            return;
        if (p[0] == "wait")
            Correr(s);
        else if (botones.TryGetValue(p[0], out var b))
        {
            Motor.raton = new Vector3(b.rect.x + 1, b.rect.y + 1);
            Pulsar(KeyCode.Mouse0, Paso, () =>
            {
                if (b && b.gameObject.activeInHierarchy)
                    b.onClick();
            });
            Motor.raton = default;
        }
        else if (Enum.TryParse(p[0], out KeyCode k))
            Pulsar(k, s, null);
    }

    static void Pulsar(KeyCode k, float s, Action alSoltar)
    {
        Motor.teclas.Add(k);
        Correr(s);
        Motor.teclas.Remove(k);
        alSoltar?.Invoke();
        Correr(Paso);
    }

    public static string Estado()
    {
        var personaje = GameObject.Find("Character");
        if (personaje != null)
            return $"x={personaje.transform.position.x:0.00} y={personaje.transform.position.y:0.00} mira={personaje.transform.localScale.x} " +
                $"suelo={typeof(BasicCharacterController2D).GetField("grounded", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(personaje.GetComponent<Character>())}";
        var control = GameObject.Find("GameCanvas").GetComponent<GameController>();
        var dino = GameObject.Find("Player").GetComponent<Dino>();
        var musica = control.GetComponent<AudioSource>();
        var paneles = new[] { "UIidle", "UIGameOver", "UIScore", "UIPause", "UIBotonPause", "panel" }.Where(n => GameObject.Find(n) != null);
        int obstaculos = GameObject.FindGameObjectsWithTag("Enemy").Length + GameObject.FindGameObjectsWithTag("Objetivo").Length;
        return $"t={Time.time:0.00} {control.gamestate} {dino.puntaje.text} {dino.record.text} y={dino.transform.position.y:0.00} " +
            $"muerto={dino.muerto} obstaculos={obstaculos} timeScale={Time.timeScale} musica={musica.clip.name}" +
            $"{(musica.isPlaying ? "" : "(parada)")} paneles={string.Join(",", paneles)}";
    }

    static void SampleScene()
    {
        var player = Cuerpo("Player", out var pies);
        player.AddComponent<Animator>();
        player.AddComponent<AudioSource>();
        var dino = player.AddComponent<Dino>();
        dino.feets = pies;
        dino.groundLayer = 1 << CapaSuelo;
        dino.jumpPower = 10;
        dino.jumpTime = 0.2f;
        dino.playerSound = new[] { Clip("salto", 0.3f), Clip("muerte", 0.5f), Clip("punto", 0.3f) };
        dino.puntaje = new GameObject("Puntaje").AddComponent<Text>();
        dino.puntaje.text = "Score: 0";
        dino.record = new GameObject("Record").AddComponent<Text>();

        // los prefabs cuelgan de un objeto inactivo: no estan en juego hasta que Instantiate los copia
        var prefabs = new GameObject("Prefabs");
        prefabs.SetActive(false);
        var cactus = Obstaculo("Enemy", prefabs);
        var generador = new GameObject("Generator");
        generador.transform.position = new Vector3(9.5f, 0.5f);
        generador.AddComponent<Generator>().obstaculos = new[] { cactus, Obstaculo("Objetivo", prefabs), Obstaculo("Enemy", prefabs) };

        var canvas = new GameObject("GameCanvas");
        canvas.AddComponent<AudioSource>();
        var control = canvas.AddComponent<GameController>();
        control.gameClips = new[] { Clip("menu", 60), Clip("juego", 60) };
        control.generador = generador;
        control.character = player;
        control.UIidle = new GameObject("UIidle");
        control.UIGameOver = new GameObject("UIGameOver");
        control.UIScore = new GameObject("UIScore");
        control.UIPause = new GameObject("UIPause");
        control.panel = new GameObject("panel");
        control.fondo = new GameObject("fondo").AddComponent<RawImage>();
        control.suelo = new GameObject("suelo").AddComponent<RawImage>();
        control.bush = new GameObject("bush").AddComponent<RawImage>();
        new GameObject("EventSystem").AddComponent<EventSystem>();

        // como el onClick de un Button de Unity; el puntero en reposo (0, 0) no cae sobre ninguno
        control.UIBotonPause = Boton(new GameObject("UIBotonPause"), "pause", 700, 400, control.PauseGame);
        Boton(Hijo("Reset", control.UIidle), "reset", 10, 400, control.ResetBetter);
        Boton(Hijo("Resume", control.UIPause), "resume", 350, 300, control.ReturnToGame);
        Boton(Hijo("Menu", control.UIPause), "menu", 350, 250, control.ReturnToMenu);
        Boton(Hijo("Quit", control.UIPause), "quit", 350, 200, control.QuitGame);
    }

    static void Character()
    {
        var personaje = Cuerpo("Character", out var pies).AddComponent<Character>();
        personaje.feets = pies;
        personaje.groundLayer = 1 << CapaSuelo;
        personaje.speed = 5;
        personaje.jumpPower = 10;
        personaje.jumpTime = 0.2f;
    }

    // el suelo, y un cuerpo sobre el con sus pies
    static GameObject Cuerpo(string nombre, out Transform pies)
    {
        Caja(new GameObject("Suelo"), new Vector3(0, -0.5f), new Vector2(40, 1), false).layer = CapaSuelo;
        var o = Caja(new GameObject(nombre), new Vector3(-6, 0.5f), Vector2.one, false);
        o.AddComponent<Rigidbody2D>().gravityScale = 3;
        pies = Hijo("feets", o).transform;
        pies.localPosition = new Vector3(0, -0.5f);
        return o;
    }

    static GameObject Obstaculo(string tag, GameObject prefabs)
    {
        var o = Caja(Hijo(tag, prefabs), default, new Vector2(0.5f, 1), true);
        o.tag = tag;
        o.AddComponent<Rigidbody2D>().gravityScale = 0;
        o.AddComponent<EnemyController>();
        return o;
    }

    static GameObject Caja(GameObject o, Vector3 posicion, Vector2 tam, bool disparador)
    {
        o.transform.position = posicion;
        var caja = o.AddComponent<BoxCollider2D>();
        caja.size = tam;
        caja.isTrigger = disparador;
        return o;
    }

    static GameObject Hijo(string nombre, GameObject padre)
    {
        var o = new GameObject(nombre);
        o.transform.parent = padre.transform;
        return o;
    }

    static GameObject Boton(GameObject o, string comando, float x, float y, Action clic)
    {
        o.AddComponent<MouseCheck>();
        var boton = o.AddComponent<Button>();
        boton.rect = new Rect(x, y, 90, 40);
        boton.onClick = clic;
        botones[comando] = boton;
        return o;
    }

    static AudioClip Clip(string nombre, float largo) => new AudioClip { name = nombre, length = largo };
}
