using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;


/// <summary>
/// Player with the same jump rules as BasicCharacterController2D, plus score, record, sounds and
/// animation.
/// </summary>
public class Dino : MonoBehaviour
{
    [Header("Acciones")]
    protected bool grounded;//indica si el personaje esta en el suelo o no, utiliza un bool
    protected bool jump;


    public Transform feets; //variable auxiliar para tener la posicion de los pies del personaje
    public LayerMask groundLayer; //variable que determina la capa de unity que se considerara como suelo
    private float noGroundTime;

    [Header("Deteccion de suelo")]
    //este aspecto es para comprobar si el personjae esta cerca del suelo y evitar situacion en la que el personaje no puede brincar aun estando cerca
    public Vector2 feetsRadius = new Vector2(0.55f, 0.7f);
    [Range(0, 0.3f)] public float coyoteTime = 0.1f;

    [Header("Salto")]
    //estas son las variables para el salto
    [Range(1, 20)] public float jumpPower;
    [Range(0, 1)] public float jumpTime;
    private bool jumping;
    private float jumpCounter;
    private int totalJumps;
    private bool resetJumps;


    [Header("Movimiento")]
    //esta variable sirve para poder controlar la velocidad del personaje
    [Range(1, 20)] public float speed = 7f;
    protected Queue<string> inputBuffer;


    protected Rigidbody2D rb2d;
    public bool muerto;
    public Text puntaje;
    public Text record;
    public AudioClip[] playerSound;
    public GameObject boton;

    int puntos;
    Animator animador;

    AudioSource pAudioSource;

    float startY;


    GameObject control;


    void Start()
    {
        animador = GetComponent<Animator>();
        pAudioSource = GetComponent<AudioSource>();

        startY = transform.position.y;

        // The record is kept in PlayerPrefs under "Record", 0 when never saved.
        record.text = "Record: " + MaxScore().ToString();
        inputBuffer = new Queue<string>();
        rb2d = GetComponent<Rigidbody2D>();

    }

    void Update()
    {
        animador.SetFloat("Speed Y", rb2d.velocity.y);


        bool jump = Input.GetKeyDown(KeyCode.Space);

        // Looks up "GameCanvas" every frame. It must exist and carry a GameController.
        bool isStarted = CheckIfGameStart();

        if (Input.GetKeyDown(KeyCode.F1))
        {

            // F1 clears the saved record at any time.
            ResetRecord();
        }

        if (isStarted)
        {
            animador.SetBool("Play", true);
        }

        if (jump)
        {



            inputBuffer.Enqueue("jump");
            Invoke("QuitAction", 0.2f);
        }

        //detectar si el personaje esta en el suelo
        if (Physics2D.OverlapBox(feets.position, feetsRadius, 0, groundLayer))
        {

            if (resetJumps)
            {
                totalJumps = 0;
                resetJumps = false;
            }
            noGroundTime = 0;
            grounded = true;
        }
        else
        {
            noGroundTime += Time.deltaTime;
            if (noGroundTime > coyoteTime)
            {
                grounded = false;
                resetJumps = true;
            }
        }

        // Drives the animator "ground" parameter after the coyote-time check, not the raw overlap.
        animador.SetBool("ground", grounded);

        SaltoInicial();
    }




    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == "Enemy")
        {
            animador.SetTrigger("Lose");
            // GameController polls this flag to end the game.
            muerto = true;

            // playerSound must hold at least 3 clips: 0 jump, 1 hit, 2 score.
            SoundManager.CrearSonido(playerSound[1], transform.position);
        }
        else if (other.gameObject.tag == "Objetivo")
        {
            puntos++;
            puntaje.text = "Score: " + puntos.ToString();
            // Ties count, and the record is saved again on every point while at or above it.
            if (puntos >= MaxScore())
            {
                record.text = "Record: " + puntos.ToString();
                SaveScore(puntos);

            }

            SoundManager.CrearSonido(playerSound[2], transform.position);

            // Removed so the same target cannot score twice.
            Destroy(other.gameObject);
        }
    }

    int MaxScore()
    {

        return PlayerPrefs.GetInt("Record", 0);

    }

    void SaveScore(int current)
    {

        PlayerPrefs.SetInt("Record", current);
    }

    public void ResetRecord()
    {
        SaveScore(0);
        record.text = "Record: " + 0;


    }




    void SoundPlay(int i)
    {

        pAudioSource.clip = playerSound[i];
        pAudioSource.Play();

    }


    bool CheckIfGameStart()
    {
        control = GameObject.Find("GameCanvas");

        return control.GetComponent<GameController>().jugando;
    }


    bool MouseOverUI()
    {
        PointerEventData eventData = new PointerEventData(EventSystem.current);

        eventData.position = Input.mousePosition;

        List<RaycastResult> results = new List<RaycastResult>();
        EventSystem.current.RaycastAll(eventData, results);

        for (int i = 0; i < results.Count; i++)
        {

            MouseCheck mouse = results[i].gameObject.GetComponent<MouseCheck>();

            if (mouse == null)
            {

                // Results without MouseCheck are removed and i steps back so the next one is not
                // skipped. The method is true only over a marked UI object.
                results.RemoveAt(i);
                i--;

            }
        }

        return results.Count > 0;

    }



    protected void SaltoInicial()
    {

        if (grounded && totalJumps < 1 && inputBuffer.Count > 0 && inputBuffer.Peek() == "jump")
        {
            //lo primero que estan comprobando esta funcion es si el personaje esta en el suelo
            totalJumps++;

            Invoke("FixJumps", 0.12f);
            inputBuffer.Dequeue();
            jumping = true;
            jumpCounter = jumpTime;
            SoundManager.CrearSonido(playerSound[0], transform.position);



        }
        // Reads Space directly, not the Jump button used by the base controller.
        if (Input.GetKey(KeyCode.Space) && jumping)
        {
            if (jumpCounter > 0)
            {
                rb2d.velocity = new Vector2(rb2d.velocity.x, jumpPower);
                jumpCounter -= Time.deltaTime;
            }
            else
            {
                jumping = false;
            }
        }

        if (Input.GetKeyUp(KeyCode.Space))
        {
            jumping = false;
        }
    }

    void FixJumps()
    {
        if (grounded)
        {
            resetJumps = true;
        }

    }
    void QuitAction()
    {

        if (inputBuffer.Count > 0)
        {

            inputBuffer.Dequeue();
        }
    }


    //dibuja una linea extra en la hierba del personaje, para poder ver su area de colision, que sirve para saber si esta en el suelo o no
    protected void OnDrawGizmosSelected()
    {
        Gizmos.DrawWireCube(feets.position, feetsRadius);
    }


}
