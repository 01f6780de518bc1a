using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Ground check with coyote time and a buffered jump. A subclass must call Start and Update, then
/// Movimiento and SaltoInicial, every frame.
/// </summary>
public class BasicCharacterController2D : MonoBehaviour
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
    [Range(1, 10)] public float jumpPower;
    [Range(0, 1)] public float jumpTime;
    private bool jumping;
    private float jumpCounter;
    private int totalJumps;
    private bool resetJumps;

    [Header("Movimiento")]
    //esta variable sirve para poder controlar la velocidad del personaje
    [Range(1, 10)] public float speed = 7f;
    protected Queue<string> inputBuffer;


    protected Rigidbody2D rb2d;

    // Start is called before the first frame update
    protected void Start()
    {
        inputBuffer = new Queue<string>();
        rb2d = GetComponent<Rigidbody2D>(); //se coloca aqui ya que se le indica al gameobject que esta usando este codigo que es su componente rigidbody

    }

    //Metodo que detecta accioes y teclas del usuario
    protected void Update()
    {
        jump = Input.GetKeyDown(KeyCode.Space);

        if (jump)
        {

            inputBuffer.Enqueue("jump");
            // Each press stays in the buffer for about 0.2 s. A press not used by SaltoInicial in
            // that time is dropped by QuitAction.
            Invoke("QuitAction", 0.2f);
        }

        //detectar si el personaje esta en el suelo
        if (Physics2D.OverlapBox(feets.position, feetsRadius, 0, groundLayer))
        {

            // The jump count is cleared only on a grounded frame after resetJumps was armed, so
            // one jump is allowed per landing.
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
            // Grounded stays true for coyoteTime after leaving the box. With 0.1 at 60 fps, a jump
            // still works for about 6 frames.
            if (noGroundTime > coyoteTime)
            {
                grounded = false;
                resetJumps = true;
            }
        }


    }

    protected void Movimiento()
    {

        // Air control is 5% stronger. Axis 1 with speed 7 gives 7 on the ground and 7.35 in the
        // air.
        float move = grounded ? Input.GetAxis("Horizontal") : Input.GetAxis("Horizontal") * 1.05f;

        //desde que va ser recibido el input horizontal, para que el personaje se mueva horizontalmente
        rb2d.velocity = new Vector2(move * speed, rb2d.velocity.y); //esta linea de codigo cambia la velocidad del personaje, donde la velocidad en X es igual a el valor del 
                                                                    //axis horizontal multiplicado por la velocidad definida anteriormente, y la velocidad en Y se queda igual
        if (move > 0.1f)
        {

            // The 0.1 dead zone keeps the current facing when input is near zero.
            transform.localScale = new Vector3(1, 1, 1);
        }
        else if (move < -0.1f)
        {

            transform.localScale = new Vector3(-1, 1, 1);

        }
    }


    protected void InvertirSprite()
    {


        // Same facing rule as Movimiento, without touching velocity.
        float move = Input.GetAxis("Horizontal");


        if (move > 0.1f)
        {

            transform.localScale = new Vector3(1, 1, 1);
        }
        else if (move < -0.1f)
        {

            transform.localScale = new Vector3(-1, 1, 1);

        }
    }

    protected void SaltoInicial()
    {

        // Only a buffered press counts, and only while grounded with no jump used since the last
        // reset.
        if (grounded && totalJumps < 1 && inputBuffer.Count > 0 && inputBuffer.Peek() == "jump")
        {
            //lo primero que estan comprobando esta funcion es si el personaje esta en el suelo
            totalJumps++;

            // If the character is still grounded 0.12 s later, the reset is re-armed so the jump
            // is not lost.
            Invoke("FixJumps", 0.12f);
            inputBuffer.Dequeue();
            jumping = true;
            jumpCounter = jumpTime;

        }

        // Holding Jump keeps the upward speed at jumpPower for up to jumpTime seconds, so jump
        // height depends on hold time.
        if (Input.GetButton("Jump") && jumping)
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

        if (Input.GetButtonUp("Jump"))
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
