using UnityEngine;

public class Generator : MonoBehaviour
{

    public GameObject[] obstaculos;

    GameObject control;

    float maxtime;
    float currentime;

    int lastR;

    // Start is called before the first frame update
    void Start()
    {
        lastR = 0;
        maxtime = 2f;
    }

    // Update is called once per frame
    void Update()
    {

        bool isStarted = Check();


        if (isStarted)
        {

            //la variable se iguala que el tiempo
            currentime += Time.deltaTime;

            //si la variable se vuelve mayor o igual que el tiempo maximo
            if (currentime >= maxtime)
            {

                print(maxtime);
                //se reinicia el tiempo actual
                currentime = 0;

                maxtime = 2f;


                Generar();


            }

        }
    }

    /// <summary>
    /// Random.Range with ints excludes the upper bound. The last obstacle can come only every fifth
    /// spawn. With 3 obstacles, four picks use 0–1, then one uses 0–2.
    /// </summary>
    void Generar()
    {

        if (lastR == 4)
        {
            int index = Random.Range(0, obstaculos.Length);

            Instantiate(obstaculos[index], transform.position, Quaternion.identity);
            lastR = 0;



        }
        else
        {

            int index = Random.Range(0, obstaculos.Length - 1);

            Instantiate(obstaculos[index], transform.position, Quaternion.identity);
            lastR++;


        }

    }


    public void ClearLevel()
    {

        // Only objects tagged "Enemy" are removed.
        var temp = GameObject.FindGameObjectsWithTag("Enemy");
        foreach (GameObject t in temp)
            Destroy(t);
    }


    bool Check()
    {
        // Looks up "GameCanvas" every frame. It must exist and carry a GameController.
        control = GameObject.Find("GameCanvas");

        return control.GetComponent<GameController>().jugando;
    }

}
