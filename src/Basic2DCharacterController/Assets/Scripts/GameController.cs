/*
 * Runs a four-state game loop (idle, playing, ended, paused) from Update, which reads Space or
 * left-click. Play starts from idle unless the pointer is over UI marked with MouseCheck; while
 * playing, three background layers scroll, and the run ends when the Player's Dino sets muerto.
 * Starting schedules GameTimeScale to raise Time.timeScale every scaletime seconds, and ending
 * cancels it and restores 1. The public jugando flag is polled by Dino and Generator to know
 * whether play is active. Pause and resume keep the current speed in lastTime, and in the ended
 * state the next input reloads the scene.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public enum GameState
{
    idle,
    playing,
    ended,
    paused

}
public class GameController : MonoBehaviour
{

    [Range(1, 10)]
    public float scaletime = 6f;
    public float scaleinc = 0.25f;

    public float parallaxSpeed = 0.02f;

    public bool jugando;


    public RawImage fondo;
    public RawImage suelo;
    public RawImage bush;


    public GameObject UIidle;
    public GameObject UIGameOver;
    public GameObject UIScore;
    public GameObject UIPause;
    public GameObject UIBotonPause;
    public GameObject panel;

    public GameObject generador;
    public GameObject character;

    public GameState gamestate;


    public AudioClip[] gameClips;
    float lastTime;

    GameObject player;

    AudioSource gAudioSource;

    // Start is called before the first frame update
    void Start()
    {
        gAudioSource = GetComponent<AudioSource>();

        SoundPlay(0);

        panel.SetActive(false);
        UIGameOver.SetActive(false);
        UIScore.SetActive(false);
        UIPause.SetActive(false);
        UIBotonPause.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {



        //detectar la interaccion del usuario para empezar el juego
        bool jump = Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.Mouse0);


        bool isPlayerLose = CheckIfPlayerLose();



        if (gamestate == GameState.idle && (jump) && !MouseOverUI())
        {

            gamestate = GameState.playing;
            jugando = true;

            UIidle.SetActive(false);
            UIScore.SetActive(true);
            UIBotonPause.SetActive(true);
            SoundPlay(1);

            // Invoke timing follows scaled time, so the first raise waits scaletime seconds: with
            // 6 and 0.25, timeScale goes from 1 to 1.25 at 6 s and to 1.5 at 12 s, and later steps
            // come sooner in real time.
            InvokeRepeating("GameTimeScale", scaletime, scaletime);
        }
        else if (gamestate == GameState.playing)
        {
            Parallax();


            if (isPlayerLose)
            {

                gAudioSource.Stop();
                gamestate = GameState.ended;
                jugando = false;

                ResetTimeScale();

            }

        }
        else if (gamestate == GameState.ended)
        {

            //llamar el metodo del generador, para que destruya a los obstaculos
            generador.SendMessage("ClearLevel");

            UIGameOver.SetActive(true); //activar el briefing



            UIBotonPause.SetActive(false);

            //en este estada
            //cuando se da click se reinicia la escena
            if (jump)
            {
                // Time.timeScale is not part of the scene, which is why ResetTimeScale already set
                // it to 1 when the run ended.
                SceneManager.LoadScene("SampleScene");


            }
        }

        else if (gamestate == GameState.paused)
        {

            // Update keeps running at timeScale 0, so input is still read, but Time.deltaTime is 0
            // and physics stops until ReturnToGame.
            Time.timeScale = 0;

        }

    }

    void Parallax()
    {

        // Layers move at 1x, 2x and 4x parallaxSpeed per second: at 0.02 the ground UV offset
        // moves 0.08 per second, scaled by timeScale through deltaTime.
        float rocas = parallaxSpeed * Time.deltaTime;
        float bushes = parallaxSpeed * Time.deltaTime * 2;
        float sueloS = parallaxSpeed * Time.deltaTime * 4;


        //x + 0.02/frame , resultado de parallaxSpeed * Time.deltaTime
        fondo.uvRect = new Rect(fondo.uvRect.x + rocas, 0, 1, 1);
        bush.uvRect = new Rect(bush.uvRect.x + bushes, 0, 1, 1);
        suelo.uvRect = new Rect(suelo.uvRect.x + sueloS, 0, 1, 1);
    }


    void SoundPlay(int i)
    {

        gAudioSource.clip = gameClips[i];
        gAudioSource.Play();
    }

    bool CheckIfPlayerLose()
    {

        player = GameObject.Find("Player");

        // Searched every frame, so an active object named Player carrying Dino must exist.
        return player.GetComponent<Dino>().muerto;
    }

    void GameTimeScale()
    {
        Time.timeScale += scaleinc;

    }

    void ResetTimeScale()
    {
        CancelInvoke("GameTimeScale");
        Time.timeScale = 1;

    }

    float SaveTimeScale()
    {

        return Time.timeScale;
    }






    public void ResetBetter()
    {

        character.SendMessage("ResetRecord");
    }


    public void ReturnToMenu()
    {

        ResetTimeScale();
        gamestate = GameState.playing;
        SceneManager.LoadScene("SampleScene");
    }

    public void ReturnToGame()
    {


        // Restores the speed reached before PauseGame, for example 1.5, rather than 1.
        Time.timeScale = lastTime;

        gAudioSource.Play();

        jugando = true;

        UIPause.SetActive(false);
        UIBotonPause.SetActive(true);

        gamestate = GameState.playing;
    }

    public void PauseGame()
    {
        lastTime = SaveTimeScale();
        gAudioSource.Pause();
        jugando = false;
        UIPause.SetActive(true);
        UIBotonPause.SetActive(false);
        gamestate = GameState.paused;



    }
    public void QuitGame()
    {
        Application.Quit();

    }








    bool MouseOverUI()
    {
        PointerEventData eventData = new PointerEventData(EventSystem.current);

        eventData.position = Input.mousePosition;

        List<RaycastResult> results = new List<RaycastResult>();
        EventSystem.current.RaycastAll(eventData, results);

        // Entries without MouseCheck are removed, and i steps back so the shifted next entry is
        // not skipped. The result is true only if a MouseCheck object is under the pointer.
        for (int i = 0; i < results.Count; i++)
        {

            MouseCheck mouse = results[i].gameObject.GetComponent<MouseCheck>();

            if (mouse == null)
            {

                results.RemoveAt(i);
                i--;

            }
        }

        return results.Count > 0;

    }
}
